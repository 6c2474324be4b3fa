/*
 * Names four screen corners for an arrow; None is zero, the default value.
 */
using UnityEngine;

public enum GuideArrowPosType
{
  None = 0,
  LeftBottom = 1,
  LeftTop = 2,
  RightBottom = 3,
  RightTop = 4
}
