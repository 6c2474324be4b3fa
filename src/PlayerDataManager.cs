/*
 * Loads the player's persistent progress from PlayerPrefs in Awake and keeps it in properties
 * whose Set methods write back and call PlayerPrefs.Save at once. AddItem and UseItem change a
 * counter and then persist it through the matching Set method. It also builds four Role objects
 * with ids 1 to 4, stored at index id − 1. Each Role reads and writes its own PlayerPrefs keys
 * under a "Role_<id>_" prefix.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerDataManager : MonoBehaviour
{
	public int GameMultiple{ get; private set; }
	public int Coin{ get; private set; }
	/// <summary>
	/// Values below 10000 are shown in full; larger values are shown as thousands with one
	/// truncated decimal, e.g. 12345 gives "12" + ".3" + "k" = "12.3k", 10050 gives "10.0k" because
	/// the remainder 50 is nonzero, and 20000 gives "20k".
	/// </summary>
	public string GetCoinNumString(){
		if (Coin < 10000) {
			return Coin.ToString ();
		} else {
			string result1 = (Coin / 1000).ToString ();
			string result2 = string.Empty;
			int remainder = Coin % 1000;
			if (remainder > 0) {
				result2 = result2 + "." + (remainder / 100).ToString ();
			}
			return result1 + result2 + "k";
		}
	}
	public int Diamond{ get; private set; }
	public int HighScore{ get; private set; }
	public int BaohudunCount{ get; private set; }
	public int CitieCount{ get; private set; }
	public int ShaoziCount{ get; private set; }
	public int UnlockItemXiaoai{ get; private set; }
	public int UnlockItemDuoduo{ get; private set; }
	public int UnlockItemKufei{ get; private set; }
	/// <summary>
	/// Each of three item types counts toward unlocking one role, ids 2, 3 and 4, using the
	/// threshold at roleUnLockItemNum[id − 1]. Nothing is counted once that role is unlocked, and
	/// other types are ignored.
	/// </summary>
	public void AddUnlockItem(PowerupType itemType){
		switch (itemType) {
		case PowerupType.DizzyItem:
			if (GlobalRef.GetPlayerDataManager ().GetRoleById (2).UnLocked == 0) {
				UnlockItemXiaoai++;
				PlayerPrefs.SetInt ("UnlockItemXiaoai", UnlockItemXiaoai);
				if (UnlockItemXiaoai >= RoleGameValue.roleUnLockItemNum [1]) {
					GlobalRef.GetPlayerDataManager ().GetRoleById (2).UnLock ();
				}
			}
			break;
		case PowerupType.DonnieItem:
			if (GlobalRef.GetPlayerDataManager ().GetRoleById (3).UnLocked == 0) {
				UnlockItemDuoduo++;
				PlayerPrefs.SetInt ("UnlockItemDuoduo", UnlockItemDuoduo);
				if (UnlockItemDuoduo >= RoleGameValue.roleUnLockItemNum [2]) {
					GlobalRef.GetPlayerDataManager ().GetRoleById (3).UnLock ();
				}
			}
			break;
		case PowerupType.JeromeItem:
			if (GlobalRef.GetPlayerDataManager ().GetRoleById (4).UnLocked == 0) {
				UnlockItemKufei++;
				PlayerPrefs.SetInt ("UnlockItemKufei", UnlockItemKufei);
				if (UnlockItemKufei >= RoleGameValue.roleUnLockItemNum [3]) {
					GlobalRef.GetPlayerDataManager ().GetRoleById (4).UnLock ();
				}
			}
			break;
		}
	}

	static PlayerDataManager single;

	/// <summary>
	/// Returns null until Awake has run on this component.
	/// </summary>
	public static PlayerDataManager Instance ()
	{
		return single;
	}

	void Awake ()
	{
		single = this;
		Init ();
	}

	/// <summary>
	/// First-run defaults are a multiple of 1, 500 coins, 20 diamonds, and zero for the other
	/// counters.
	/// </summary>
	void Init ()
	{
		GameMultiple = PlayerPrefsUtil.GetIntFromPlayerPrefs (PlayerPrefKeyName.GameMultiple, 1);
		Coin = PlayerPrefsUtil.GetIntFromPlayerPrefs (PlayerPrefKeyName.Coin, 500);
		Diamond = PlayerPrefsUtil.GetIntFromPlayerPrefs (PlayerPrefKeyName.Diamond, 20);
		HighScore = PlayerPrefsUtil.GetIntFromPlayerPrefs (PlayerPrefKeyName.HighScore, 0);
		BaohudunCount = PlayerPrefsUtil.GetIntFromPlayerPrefs (PlayerPrefKeyName.BaohudunCount, 0);
		CitieCount = PlayerPrefsUtil.GetIntFromPlayerPrefs (PlayerPrefKeyName.CitieCount, 0);
		ShaoziCount = PlayerPrefsUtil.GetIntFromPlayerPrefs (PlayerPrefKeyName.ShaoziCount, 0);
		UnlockItemXiaoai = PlayerPrefsUtil.GetIntFromPlayerPrefs ("UnlockItemXiaoai", 0);
		UnlockItemDuoduo = PlayerPrefsUtil.GetIntFromPlayerPrefs ("UnlockItemDuoduo", 0);
		UnlockItemKufei = PlayerPrefsUtil.GetIntFromPlayerPrefs ("UnlockItemKufei", 0);
		// The total score is kept as a string because PlayerPrefs integers are 32-bit;
		// SetGameTotalScore writes the same key in the same form.
		GameTotalScore = long.Parse(PlayerPrefs.GetString (PlayerPrefKeyName.GameTotalScore, 0.ToString ()));
		roleList_ = new List<Role> ();
		for (int i = 0; i < 4; ++i) {
			var player = new Role (i + 1);
			player.Init ();
			roleList_.Add (player);
		}
	}

	/// <summary>
	/// Each setter persists and saves immediately, so a value survives even if the app is closed
	/// right after the call.
	/// </summary>
	public void SetCoin (int coin)
	{
		Coin = coin;
		PlayerPrefs.SetInt (PlayerPrefKeyName.Coin, Coin);
		PlayerPrefs.Save ();
	}

	public void SetDiamond (int diamond)
	{
		Diamond = diamond;
		PlayerPrefs.SetInt (PlayerPrefKeyName.Diamond, Diamond);
		PlayerPrefs.Save ();
	}

	public void SetHighScore (int highScore)
	{
		HighScore = highScore;
		PlayerPrefs.SetInt (PlayerPrefKeyName.HighScore, HighScore);
		PlayerPrefs.Save ();
	}

	public void SetBaohudunCount (int baohudunCount)
	{
		BaohudunCount = baohudunCount;
		PlayerPrefs.SetInt (PlayerPrefKeyName.BaohudunCount, BaohudunCount);
		PlayerPrefs.Save ();
	}

	public void SetCitieCount (int citieCount)
	{
		CitieCount = citieCount;
		PlayerPrefs.SetInt (PlayerPrefKeyName.CitieCount, CitieCount);
		PlayerPrefs.Save ();
	}

	public void SetShaoziCount (int shaoziCount)
	{
		ShaoziCount = shaoziCount;
		PlayerPrefs.SetInt (PlayerPrefKeyName.ShaoziCount, ShaoziCount);
		PlayerPrefs.Save ();
	}

	public void SetGameTotalScore (long gameTotalScore)
	{
		GameTotalScore = gameTotalScore;
		PlayerPrefs.SetString (PlayerPrefKeyName.GameTotalScore, gameTotalScore.ToString());
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Types with no case here report 0.
	/// </summary>
	public int GetItemCount(PlayerDataType type){
		switch (type) {
		case PlayerDataType.Coin:
			return Coin;
		case PlayerDataType.Diamond:
			return Diamond;
		case PlayerDataType.Baohudun:
			return BaohudunCount;
		case PlayerDataType.Citie:
			return CitieCount;
		case PlayerDataType.Shaozi:
			return ShaoziCount;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Adds to the in-memory counter, then passes the new total to the matching setter to persist
	/// it; types without a case are ignored.
	/// </summary>
	public void AddItem(PlayerDataType type, int count){
		switch (type) {
		case PlayerDataType.Coin:
			Coin += count;
			SetCoin (Coin);
			break;
		case PlayerDataType.Diamond:
			Diamond += count;
			SetDiamond (Diamond);
			break;
		case PlayerDataType.Baohudun:
			BaohudunCount += count;
			SetBaohudunCount (BaohudunCount);
			break;
		case PlayerDataType.Citie:
			CitieCount += count;
			SetCitieCount (CitieCount);
			break;
		case PlayerDataType.Shaozi:
			ShaoziCount += count;
			SetShaoziCount (ShaoziCount);
			break;
		}
	}

	/// <summary>
	/// Spends only when the balance covers the cost, e.g. 300 coins and a cost of 500 returns false
	/// and leaves the balance as it is; unhandled types also return false.
	/// </summary>
	public bool UseItem(PlayerDataType type, int count){
		switch (type) {
		case PlayerDataType.Coin:
			if (count <= Coin) {
				Coin -= count;
				SetCoin (Coin);
				return true;
			}
			break;
		case PlayerDataType.Diamond:
			if (count <= Diamond) {
				Diamond -= count;
				SetDiamond (Diamond);
				return true;
			}
			break;
		case PlayerDataType.Baohudun:
			if (count <= BaohudunCount) {
				BaohudunCount -= count;
				SetBaohudunCount (BaohudunCount);
				return true;
			}
			break;
		case PlayerDataType.Citie:
			if (count <= CitieCount) {
				CitieCount -= count;
				SetCitieCount (CitieCount);
				return true;
			}
			break;
		case PlayerDataType.Shaozi:
			if (count <= ShaoziCount) {
				ShaoziCount -= count;
				SetShaoziCount (ShaoziCount);
				return true;
			}
			break;
		}
		return false;
	}

	private List<Role> roleList_;
	/// <summary>
	/// Ids 1 to 4 map to list indices 0 to 3; any other id throws from the List indexer.
	/// </summary>
	public Role GetRoleById(int id){
		return roleList_ [id - 1];
	}

	public List<Role> GetAllRoles(){
		return roleList_;
	}

	/// <summary>
	/// Thresholds are checked from highest to lowest, so a score reaching SceneNeedScore[2] gives 3
	/// and one reaching only [1] gives 2; index 0 is never consulted.
	/// </summary>
	public int GetSceneUnlockLevel(){
		if (GameTotalScore >= RoleGameValue.SceneNeedScore [2]) {
			return 3;
		} else if (GameTotalScore >= RoleGameValue.SceneNeedScore [1]) {
			return 2;
		} else {
			return 1;
		}
	}

	/// <summary>
	/// Setting this directly does not persist it; only SetGameTotalScore writes it to PlayerPrefs.
	/// </summary>
	public long GameTotalScore{ get; set; }
}

public class Role{
	public Role(int id){
		Id = id;
		FreeReviveCount = 0;
	}

	public int Id { get; private set; }
	public string Name{ get; private set; }
	public string Description{ get; private set; }
	public int UnLocked { get; private set; }
	public int Price{ get; private set;}
	public int FreeReviveCount{ get; private set;}

	/// <summary>
	/// Slots 0 to 3 hold the Citie, Toukui, Fly and DoubleCoin levels, matching the key suffixes
	/// used in AddItemLevel and Init.
	/// </summary>
	public byte[] ItemsLevel = new byte[4];

	/// <summary>
	/// Init sets it to "Role_&lt;Id&gt;_", e.g. "Role_2_", and every PlayerPrefs key of this role
	/// starts with it.
	/// </summary>
	private string RoleKeyStr = string.Empty;

	/// <summary>
	/// The index must be 0 to 3 for the four-slot array; the byte level wraps from 255 back to 0.
	/// </summary>
	public void AddItemLevel(byte index){
		ItemsLevel [index]++;
		switch (index) {
		case 0:
			PlayerPrefs.SetInt (RoleKeyStr + "CitieKey", ItemsLevel [index]);
			break;
		case 1:
			PlayerPrefs.SetInt (RoleKeyStr + "ToukuiKey", ItemsLevel [index]);
			break;
		case 2:
			PlayerPrefs.SetInt (RoleKeyStr + "FlyKey", ItemsLevel [index]);
			break;
		case 3:
			PlayerPrefs.SetInt (RoleKeyStr + "DoubleCoinKey", ItemsLevel [index]);
			break;
		}
		PlayerPrefs.Save ();
	}

	public float CitieAddition{ get; private set;}
	public float ToukuiAddition{ get; private set;}
	public float FlyAddition{ get; private set;}
	public float DoubleCoinAddition{ get; private set;}

	/// <summary>
	/// Only role 1 defaults to unlocked, and a saved unlock flag overrides that default. Price,
	/// name and default item levels come from RoleGameValue arrays at index Id − 1.
	/// </summary>
	public void Init(){

		RoleKeyStr = "Role_" + Id + "_";

		Price = RoleGameValue.rolePrice [Id - 1];
		if (Id == 1) {
			UnLocked = 1;
		} else {
			UnLocked = 0;
		}

		UnLocked = PlayerPrefsUtil.GetIntFromPlayerPrefs (RoleKeyStr + "unLockedKey", UnLocked);

		ItemsLevel [0] = (byte)PlayerPrefsUtil.GetIntFromPlayerPrefs (RoleKeyStr + "CitieKey", RoleGameValue.PlayersCitieDefaltTimeArr [Id - 1] );
		ItemsLevel [1] = (byte)PlayerPrefsUtil.GetIntFromPlayerPrefs (RoleKeyStr + "ToukuiKey", RoleGameValue.PlayersToukuiDefaltTimeArr [Id - 1] );
		ItemsLevel [2] = (byte)PlayerPrefsUtil.GetIntFromPlayerPrefs (RoleKeyStr + "FlyKey", RoleGameValue.PlayersFlyDefaltTimeArr [Id - 1] );
		ItemsLevel [3] = (byte)PlayerPrefsUtil.GetIntFromPlayerPrefs (RoleKeyStr + "DoubleCoinKey", RoleGameValue.PlayersDoublCoineDefaltTimeArr [Id - 1] );

		Name = RoleGameValue.roleName [Id - 1];
	}

	/// <summary>
	/// Rereads the four levels from PlayerPrefs, then maps level L to entry L − 1 of each addition
	/// array, so level 1 selects the first entry and every level must be at least 1.
	/// </summary>
	public void UpdateItemTime(){
		ItemsLevel [0] = (byte)PlayerPrefsUtil.GetIntFromPlayerPrefs (RoleKeyStr + "CitieKey", RoleGameValue.PlayersCitieDefaltTimeArr [Id - 1] );
		ItemsLevel [1] = (byte)PlayerPrefsUtil.GetIntFromPlayerPrefs (RoleKeyStr + "ToukuiKey", RoleGameValue.PlayersToukuiDefaltTimeArr [Id - 1] );
		ItemsLevel [2] = (byte)PlayerPrefsUtil.GetIntFromPlayerPrefs (RoleKeyStr + "FlyKey", RoleGameValue.PlayersFlyDefaltTimeArr [Id - 1] );
		ItemsLevel [3] = (byte)PlayerPrefsUtil.GetIntFromPlayerPrefs (RoleKeyStr + "DoubleCoinKey", RoleGameValue.PlayersDoublCoineDefaltTimeArr [Id - 1] );
		Debug.Log("citie:"+ItemsLevel [0]);
		Debug.Log("toukui:"+ItemsLevel [1]);
		Debug.Log("fly:"+ItemsLevel [2]);
		Debug.Log("double:"+ItemsLevel [3]);
		CitieAddition = RoleGameValue.CitieAdditionTimeArr [ItemsLevel [0] - 1];
		ToukuiAddition = RoleGameValue.ToukuiAdditionTimeArr [ItemsLevel [1] - 1];
		FlyAddition = RoleGameValue.FlyAdditionTimeArr [ItemsLevel [2] - 1];
		DoubleCoinAddition = RoleGameValue.DoubleCoinAdditionTimeArr [ItemsLevel [3] - 1];
	}

	/// <summary>
	/// PowerupType values below 10 are used directly as indices into the four-slot level array;
	/// values of 10 or more return level 1.
	/// </summary>
	public byte GetItemLevel(PowerupType item){
		if ((int)item < 10) {
			return ItemsLevel [(int)item];
		}
		return 1;
	}

	/// <summary>
	/// Returns AlreadyUnLock without writing anything if the role is already unlocked; otherwise it
	/// stores the flag under this role's key and returns OK.
	/// </summary>
	public int UnLock(){
		if (UnLocked == 1) {
			return (int)UnLockResultCode.AlreadyUnLock;
		}
		UnLocked = 1;
		PlayerPrefs.SetInt (RoleKeyStr + "unLockedKey", UnLocked);
		return (int)UnLockResultCode.OK;
	}

	public int UpgradeRole(){
		return 0;
	}

	public int UpgradeRoleToMaxLevel(){
		return (int)UnLockResultCode.AlreadyUnLock;
	}


}
