/*
 * Holds the role chosen for the session: SetGameRole stores the id, looks up the matching Role
 * through PlayerDataManager, and saves the id to PlayerPrefs.
 */
using UnityEngine;

public class GameAttribute : MonoBehaviour {
	private bool firstLoadHome;

	public void SetGameRole(int id){
		GamePlayerId = id;
		SelectedRole = GlobalRef.GetPlayerDataManager ().GetRoleById (GamePlayerId);
		PlayerPrefs.SetInt (PlayerPrefKeyName.SelectRole, GamePlayerId);
	}
	public int GamePlayerId { get; set; }
	public Role SelectedRole{ get; set; }


	// Use this for initialization
	void Start () {
		firstLoadHome = true;
	}

	void ShowBannerAd(){
	}
}
