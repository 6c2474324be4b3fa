using UnityEngine;

/// <summary>
/// Init is 0, so an unassigned status starts as Init.
/// </summary>
public enum GameStatus : int
{
  /// <summary>
  /// 无 (never set by GameManager; below Init and Idle)
  /// </summary>
  None = -1,

  /// <summary>
  /// 初始化
  /// </summary>
  Init = 0,

  /// <summary>
  /// 场景切换 显示Go！
  /// </summary>
  Idle = 1,

  /// <summary>
  /// 正式游戏
  /// </summary>
  Play = 2,

  /// <summary>
  /// 章鱼哥追赶
  /// </summary>
  Octopus = 3,

  /// <summary>
  /// 暂停
  /// </summary>
  Pause = 4,

  /// <summary>
  /// 游戏结束
  /// </summary>
  Over = 5
}
