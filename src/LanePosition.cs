/*
 * Gives each lane a single-bit value: Left 4, Middle 2, Right 1, None 0.
 */
using UnityEngine;

public enum LanePosition
{
  Left = 4,
  Middle = 2,
  Right = 1,
  None = 0
}
