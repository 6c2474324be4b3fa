/*
 * Holds the PlayerPrefs key strings as constants, so every read and write of a saved value spells
 * its key the same way. Changing a value here leaves data already saved under the old key unread.
 */
using UnityEngine;

/// <summary>
/// 存档键名
/// </summary>
public static class PlayerPrefKeyName {
	public const string GameMultiple = "GameMultiple";
	public const string Coin = "Coin";
	public const string Diamond = "Diamond";
	public const string HighScore = "HighScore";
	public const string GameTotalScore = "GameTotalScore";
	public const string BaohudunCount = "BaohudunCount";
	public const string CitieCount = "CitieCount";
	public const string ShaoziCount = "ShaoziCount";
	public const string SelectRole = "SelectRole";
	public const string SelectGameScene = "SelectGameScene";
	public const string LoginRewardIdx = "LoginRewardIdx";
	public const string LoginRewardRecievedFlag = "LoginRewardRecievedFlag";
	public const string LoginRewardRecievedDay = "LoginRewardRecievedDay";
}
