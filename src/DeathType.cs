/*
 * Names five ways a run can end, with explicit values zero through four.
 */
using UnityEngine;

public enum DeathType
{
  Hurt = 0,
  HitFly = 1,
  HitCar = 2,
  Pit = 3,
  Climb = 4
}
