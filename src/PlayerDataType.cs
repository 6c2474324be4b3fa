using UnityEngine;

/// <summary>
/// Explicit values keep each stored item kind's integer fixed if reordered.
/// </summary>
public enum PlayerDataType
{
  Coin = 0,
  Diamond = 1,
  Baohudun = 2,
  Citie = 3,
  Shaozi = 4,
  /// <summary>
  /// 现金 (paid through billing, never a balance)
  /// </summary>
  Money = 5
}
