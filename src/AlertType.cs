using UnityEngine;

/// <summary>
/// The two shortage alerts share PlayerDataType's Coin and Diamond values, so a price type casts
/// straight to its alert.
/// </summary>
public enum AlertType
{
  None = -1,
  InSufficientCoin = (int)PlayerDataType.Coin,
  InSufficientDiamond = (int)PlayerDataType.Diamond,
  RoleLocked = 2,
  RoleMaxLevel = 3
}
