using UnityEngine;

public enum PowerupType
{
  /// <summary>
  /// 磁铁
  /// </summary>
  Citie = 0,
  /// <summary>
  /// 头盔
  /// </summary>
  Toukui = 1,
  /// <summary>
  /// 滑翔
  /// </summary>
  Fly = 2,
  /// <summary>
  /// 金币三倍
  /// </summary>
  DoubleCoin = 3,
  //--------------------
  //临时道具 指 火把 金币
  /// <summary>
  /// 金币 临时给火把用
  /// </summary>
  JinBi = 10,
  DizzyItem = 11,
  DonnieItem = 12,
  JeromeItem = 13,
  /// <summary>
  /// None is 20, outside both ranges; default(PowerupType) is Citie, not None.
  /// </summary>
  None = 20
}
