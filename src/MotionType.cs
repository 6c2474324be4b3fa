using UnityEngine;

public enum MotionType
{
  //开始 Roll Run
  Run = 0,
  TurnLeft = 1,
  TurnRight = 2,
  //闪避
  Roll = 3,
  Jump = 4,
  /// <summary>
  /// Dead, following Slide at 5, implicitly takes 6; NONE is pinned at 7.
  /// </summary>
  Slide = 5,
  //死亡
  Dead,

  //空
  NONE = 7
}
