/*
 * Orders guide steps with explicit values from 1 to 17; None is -1, below every step.
 */
using UnityEngine;

public enum GuideStep
{
  None = -1,

  /// <summary>
  /// Values skip zero, so a default GuideStep matches no named member.
  /// </summary>
  Go = 1,
  Victory = 2,

  /// <summary>
  /// 提示签到按钮亮了
  /// </summary>
  SignInButton = 3,
  SignIn = 4,
  CloseSignIn = 5,

  LotteryButton = 6,
  Lottery = 7,
  CloseLottery = 8,

  HeroButton = 9,
  HeroUp = 10,
  HeroTalk1 = 11,
  HeroTalk2 = 12,
  CloseHero = 13,

  RightScene = 14,
  SceneHeroTalk1 = 15,
  SceneHeroTalk2 = 16,

  LeftScene = 17,
}
