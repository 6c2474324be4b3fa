/*
 * Lists four directions plus None; implicit values run from zero to four.
 */
using UnityEngine;

public enum DirectionInput
{
  Left,
  Right,
  Up,
  Down,
  None
}
