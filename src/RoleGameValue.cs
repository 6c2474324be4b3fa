using UnityEngine;

/// <summary>
/// 角色与场景数值. Role tables are indexed by role id - 1 (four roles, role 1 free and unlocked).
/// Every powerup starts at level 1 and tops out at level 5: the added-seconds tables hold one
/// entry per level, the coin tables one per upgrade (level - 1 indexes the next upgrade's cost).
/// </summary>
public static class RoleGameValue {
	public static string[] roleName = { "乐迪", "小爱", "多多", "酷飞" };
	public static int[] rolePrice = { 0, 100, 200, 300 };
	public static int[] roleUnLockDiamondNum = { 0, 100, 200, 300 };
	public static int[] roleUnLockItemNum = { 0, 10, 20, 30 };

	public static byte[] PlayersCitieDefaltTimeArr = { 1, 1, 1, 1 };
	public static byte[] PlayersToukuiDefaltTimeArr = { 1, 1, 1, 1 };
	public static byte[] PlayersFlyDefaltTimeArr = { 1, 1, 1, 1 };
	public static byte[] PlayersDoublCoineDefaltTimeArr = { 1, 1, 1, 1 };

	public static byte[] PlayersCitieMaxLevelArr = { 5, 5, 5, 5 };
	public static byte[] PlayersToukuiMaxLevelArr = { 5, 5, 5, 5 };
	public static byte[] PlayersFlyMaxLevelArr = { 5, 5, 5, 5 };
	public static byte[] PlayersDoublCoineMaxLevelArr = { 5, 5, 5, 5 };

	public static int[] CitieUpLevelNeedAArr = { 100, 200, 400, 800 };
	public static int[] ToukuiUpLevelNeedAArr = { 100, 200, 400, 800 };
	public static int[] FlyUpLevelNeedAArr = { 100, 200, 400, 800 };
	public static int[] DoublUpLevelNeedAArr = { 100, 200, 400, 800 };

	public static float[] CitieAdditionTimeArr = { 0f, 1f, 2f, 3f, 4f };
	public static float[] ToukuiAdditionTimeArr = { 0f, 1f, 2f, 3f, 4f };
	public static float[] FlyAdditionTimeArr = { 0f, 1f, 2f, 3f, 4f };
	public static float[] DoubleCoinAdditionTimeArr = { 0f, 1f, 2f, 3f, 4f };

	/// <summary>
	/// 场景: index 3 is shown as not yet open whatever the score (HomeManager).
	/// </summary>
	public static string[] SceneNames = { "场景1", "森林", "沙漠", "鬼怪船" };
	public static long[] SceneNeedScore = { 0, 5000, 20000, 50000 };
}
