using UnityEngine;

public enum RewardSceneType
{
  /// <summary>
  /// 天空拳击抽奖
  /// </summary>
  SkyReward = 0,

  /// <summary>
  /// 终点抽奖房子里投篮
  /// </summary>
  ShotReward,

  /// <summary>
  /// None implicitly takes 2; a default value is SkyReward, not None.
  /// </summary>
  None
}
