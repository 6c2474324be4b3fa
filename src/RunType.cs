/*
 * Lists run modes; Slow and Climb take implicit values 1 and 2.
 */
using UnityEngine;

public enum RunType
{
  Normal = 0,
  Slow,
  Climb
}
