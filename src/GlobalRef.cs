/*
 * Static registry that gives the rest of the game lazy, cached access to scene components,
 * transforms and the path pool, plus shared name constants and lookup tables. Each getter runs
 * GameObject.Find on a fixed hierarchy path only while its cached field is null, then keeps the
 * component in a static field. If the object is missing or inactive, the getter returns null and
 * tries again on the next call. Because Unity's == treats destroyed objects as null, a reference
 * cached in one scene is looked up again after that scene's objects are destroyed. LoadScene sends
 * scene changes through a shared "Loading" scene and leaves the target name in loadName.
 */
using UnityEngine;
using PathologicalGames;
using UnityEngine.SceneManagement;

public class GlobalRef {
	public static LanePosition revivePos = LanePosition.Middle;
	/// <summary>
	/// Object-name fragments matched against scene objects; ContainsPathMoveTrigger tests three of
	/// them as substrings, so a name that only contains a fragment, such as a "(Clone)" instance,
	/// still matches.
	/// </summary>
	public static string tantiaobanName = "O_tantiaoban_01";
	public static string pathMove_chuanshanjiaName = "O_chuanshanjia_shang";
	public static string pathMove_kuangcheName = "O_kuangche_shang_02";
	public static string pathMove_yidongjinzhiName = "O_yidong_jinzhi_01";
	public static string pathMove_houzirunName = "O_houzi_run";
	public static string pathMove_shiqiu_dong = "O_shiqiu_dong";
	public static string pathMove_Che_da_dong = "O_Che_da_dong";
	public static string pathMove_Che_xiao_dong = "O_Che_xiao_dong";
	public static string pathMove_shiqiuName = "O_shiqiu_jinzhi";
	public static string pathMove_yidongshangName = "O_za_yidong_shang_d";
	public static string huaSuoEnterTriggerName = "HuaSuoEnterTrigger";
	public static string huaSuoExitTriggerName = "HuaSuoExitTrigger";
	public static string horizontalSwitcherName = "HorizontalSwitcher";
	public static string tantiaoTriggerName = "TantiaoTrigger";
	public static string[] itemNames = new string[]{"01","z1","06","04","05"};
	/// <summary>
	/// Eleven distances in ascending order, from 500 up to 10000.
	/// </summary>
	public static int[] distanceHintArr = new int[]{ 500, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000 };
	/// <summary>
	/// Sprite names indexed by number, so index 7 gives "num_7"; both this array and
	/// numberForeground hold 11 entries covering 0 through 10.
	/// </summary>
	public static string[] numberBackground = new string[]{ "num_0", "num_1", "num_2", "num_3", "num_4", "num_5", "num_6", "num_7", "num_8", "num_9", "num_10", };
	public static string[] numberForeground = new string[]{ "n_0", "n_1", "n_2", "n_3", "n_4", "n_5", "n_6", "n_7", "n_8", "n_9", "n_10", };
	/// <summary>
	/// Static, so it outlives the scene switch in LoadScene and can be read from the "Loading"
	/// scene.
	/// </summary>
	public static string loadName;
	/// <summary>
	/// Each cached reference stays null until its getter first finds the object, and it compares
	/// equal to null again once that object is destroyed.
	/// </summary>
	private static GameAttribute gameAttribute_;
	private static GameManager gameManager_;
	private static PlayerDataManager playerDataManager_;
	private static RunnerEngine runnerEngine_;
	private static UIManager uiManager_;
	private static PlayerController playerController_;
	private static InputController inputController_;
	private static PlayerFXController playerFXController_;
	private static DeathController deathController_;
	private static BackdropManager backdropManager_;
	private static CameraFollow cameraFollow_;
	private static OpController opController_;
	private static CameraController cameraController_;
	private static PowerupController powerupController_;
	private static RewardSceneManager rewardSceneManager_;
	private static ScreenFadeController screenFadeController_;
	private static Transform playerRoot_;
	private static Transform playerOp_;
	private static Transform playerCenter_;
	private static Transform playerCollider_;
	private static Transform cameraPosTrans_;
	private static SpawnPool pathPool_;

	/// <summary>
	/// Reads the same top-level "GameAttribute" object that GetPlayerDataManager uses, so both
	/// components must sit on that one object.
	/// </summary>
	public static GameAttribute GetGameAttribute(){
		if (gameAttribute_ == null) {
			var ga = GameObject.Find ("GameAttribute");
			if (ga != null) {
				gameAttribute_ = ga.GetComponent<GameAttribute> ();
			}
		}
		return gameAttribute_;
	}

	/// <summary>
	/// "PlayGame/GameManager" is a hierarchy path; the same object also supplies RunnerEngine,
	/// UIManager, InputController, BackdropManager and ScreenFadeController, each cached
	/// separately.
	/// </summary>
	public static GameManager GetGameManager(){
		if (gameManager_ == null) {
			var go = GameObject.Find ("PlayGame/GameManager");
			if (go != null) {
				gameManager_ = go.GetComponent<GameManager> ();
			}
		}
		return gameManager_;
	}

	public static PlayerDataManager GetPlayerDataManager(){
		if (playerDataManager_ == null) {
			var go = GameObject.Find ("GameAttribute");
			if (go != null) {
				playerDataManager_ = go.GetComponent<PlayerDataManager> ();
			}
		}
		return playerDataManager_;
	}

	public static RunnerEngine GetRunnerEngine(){
		if (runnerEngine_ == null) {
			var go = GameObject.Find ("PlayGame/GameManager");
			if (go != null) {
				runnerEngine_ = go.GetComponent<RunnerEngine> ();
			}
		}
		return runnerEngine_;
	}

	public static UIManager GetUIManager(){
		if (uiManager_ == null) {
			var go = GameObject.Find ("PlayGame/GameManager");
			if (go != null) {
				uiManager_ = go.GetComponent<UIManager> ();
			}
		}
		return uiManager_;
	}

	/// <summary>
	/// The "Player" object supplies PlayerController, DeathController, PlayerFXController,
	/// OpController and PowerupController, each found and cached on its own.
	/// </summary>
	public static PlayerController GetPlayerController(){
		if (playerController_ == null) {
			var go = GameObject.Find ("Player");
			if (go != null) {
				playerController_ = go.GetComponent<PlayerController> ();
			}
		}
		return playerController_;
	}

	public static InputController GetInputController(){
		if (inputController_ == null) {
			var go = GameObject.Find ("PlayGame/GameManager");
			if (go != null) {
				inputController_ = go.GetComponent<InputController> ();
			}
		}
		return inputController_;
	}

	public static DeathController GetDeathController(){
		if (deathController_ == null) {
			var go = GameObject.Find ("Player");
			if (go != null) {
				deathController_ = go.GetComponent<DeathController> ();
			}
		}
		return deathController_;
	}

	public static PlayerFXController GetPlayerFXController(){
		if (playerFXController_ == null) {
			var go = GameObject.Find ("Player");
			if (go != null) {
				playerFXController_ = go.GetComponent<PlayerFXController> ();
			}
		}
		return playerFXController_;
	}

	public static OpController GetOpController(){
		if (opController_ == null) {
			var go = GameObject.Find ("Player");
			if (go != null) {
				opController_ = go.GetComponent<OpController> ();
			}
		}
		return opController_;
	}

	public static PowerupController GetPowerupController(){
		if (powerupController_ == null) {
			var go = GameObject.Find ("Player");
			if (go != null) {
				powerupController_ = go.GetComponent<PowerupController> ();
			}
		}
		return powerupController_;
	}

	public static BackdropManager GetBackdropManager(){
		if (backdropManager_ == null) {
			var go = GameObject.Find ("PlayGame/GameManager");
			if (go != null) {
				backdropManager_ = go.GetComponent<BackdropManager> ();
			}
		}
		return backdropManager_;
	}

	public static CameraFollow GetCameraFollow(){
		if (cameraFollow_ == null) {
			var go = GameObject.Find ("Main Camera");
			if (go != null) {
				cameraFollow_ = go.GetComponent<CameraFollow> ();
			}
		}
		return cameraFollow_;
	}

	/// <summary>
	/// These Transform getters cache the object's transform instead of a component; the slash paths
	/// below it require PlayerOp, PlayerCenter, Colliders and CameraPos to keep their exact names
	/// and nesting under "Player".
	/// </summary>
	public static Transform GetPlayerRoot(){
		if (playerRoot_ == null) {
			var go = GameObject.Find ("Player");
			if (go != null) {
				playerRoot_ = go.transform;
			}
		}
		return playerRoot_;
	}

	public static Transform GetPlayerOp(){
		if (playerOp_ == null) {
			var go = GameObject.Find ("Player/PlayerOp");
			if (go != null) {
				playerOp_ = go.transform;
			}
		}
		return playerOp_;
	}

	public static Transform GetPlayerCenter(){
		if (playerCenter_ == null) {
			var go = GameObject.Find ("Player/PlayerOp/PlayerCenter");
			if (go != null) {
				playerCenter_ = go.transform;
			}
		}
		return playerCenter_;
	}

	public static Transform GetPlayerCollider(){
		if (playerCollider_ == null) {
			var go = GameObject.Find ("Player/PlayerOp/Colliders");
			if (go != null) {
				playerCollider_ = go.transform;
			}
		}
		return playerCollider_;
	}

	public static Transform GetCameraPos(){
		if (cameraPosTrans_ == null) {
			var go = GameObject.Find ("Player/CameraPos");
			if (go != null) {
				cameraPosTrans_ = go.transform;
			}
		}
		return cameraPosTrans_;
	}

	/// <summary>
	/// Nothing is cached here; every call goes through CameraController.Instanse, so the camera
	/// controller's own accessor decides what is returned.
	/// </summary>
	public static CameraController GetCameraController(){
		return CameraController.Instanse ();
	}

	/// <summary>
	/// The ContainsKey check keeps the indexer from throwing when the "PathPool" pool has not been
	/// created yet; in that case the method returns null and retries on the next call.
	/// </summary>
	public static SpawnPool GetPathPool(){
		if (pathPool_ == null && PoolManager.Pools.ContainsKey ("PathPool")) {
			pathPool_ = PoolManager.Pools ["PathPool"];
		}

		return pathPool_;
	}

	public static RewardSceneManager GetRewardSceneManager(){
		if (rewardSceneManager_ == null) {
			var go = GameObject.Find ("RewardScene");
			if (go != null) {
				rewardSceneManager_ = go.GetComponent<RewardSceneManager> ();
			}
		}
		return rewardSceneManager_;
	}

	public static ScreenFadeController GetScreenFadeController(){
		if (screenFadeController_ == null) {
			var go = GameObject.Find ("PlayGame/GameManager");
			if (go != null) {
				screenFadeController_ = go.GetComponent<ScreenFadeController> ();
			}
		}
		return screenFadeController_;
	}

	/// <summary>
	/// Uses substring search, so "O_Che_da_dong_02" matches the O_Che_da_dong fragment; none of the
	/// other name constants are tested here.
	/// </summary>
	public static bool ContainsPathMoveTrigger(string objName){
		return objName.IndexOf (pathMove_shiqiu_dong) >= 0 || objName.IndexOf (pathMove_Che_da_dong) >= 0 || objName.IndexOf (pathMove_Che_xiao_dong) >= 0;
	}

	/// <summary>
	/// Stores the destination before loading the fixed "Loading" scene, so loadName must be set
	/// first for the loading scene to know where to go.
	/// </summary>
	public static void LoadScene(string name){
		loadName = name;

		SceneManager.LoadScene ("Loading");
	}
}
