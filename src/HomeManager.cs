/*
 * Runs the home screen through a singleton set in Awake. In Start, it reads the scene name list,
 * restores the selected scene from PlayerPrefs and builds that scene's home model. It then
 * refreshes the home UI, clears spawned paths, reinitialises the backdrop manager and starts
 * listening for swipes. Swipes change the selected scene or role depending on CurrentType, and
 * StartGame hands control to the GameManager, hides the home object and stops listening.
 * BackdropManager reads SelectGameScene and GetSceneNum when it picks the path scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// 主页管理器
/// </summary>
public class HomeManager : MonoBehaviour
{
    private EHomeType _currentType;

    public enum EHomeType
    {
        None = 0,       // 空状态
        HomeScene = 1,  // 主场景
        SelectRole = 2, // 选择角色
        Store = 3,      // 商店
        ShowDeath = 4, // 秀死亡动作
        Setting = 5,    // 设置
        Kefu = 6,       //客服
        Max = 7,
    }

    public EHomeType CurrentType
    {
        get;
        set;
    }

    public Text nameLabel;

    public Text priceLabel;

    public AlertController alertController;

    public Text coinLabel;

    public Text diamondLabel;

    public PlayerUpgradeManager playerUpgradeManager;

    PlayerDataManager playerDataManager_; // 保存数据

    GameAttribute gameAttribute_; // 游戏属性

    /// <summary>
    /// 选择的场景
    /// </summary>
    int _selectGameScene;

    /// <summary>
    /// ChangeSelectScene keeps this between 0 and the last scene index. The value read from
    /// PlayerPrefs in Start is used without a range check.
    /// </summary>
    public int SelectGameScene
    {
        get
        {
            return _selectGameScene;
        }
        private set
        {
            _selectGameScene = value;

        }
    }

    /// <summary>
    /// 获取场景个数
    /// </summary>
    /// <returns></returns>
    public int GetSceneNum()
    {
        return _gameSceneNames.Length;

    }

    public Transform sceneParent;
    /// <summary>
    /// 游戏的场景名称
    /// </summary>
    String[] _gameSceneNames;

    GameObject _currentHomeSceneModle;

    private static HomeManager single;
    public static HomeManager Instance()
    {
        return single;
    }
    private HomeManager() { }

    private void Awake()
    {
        single = this;
    }



    void Start()
    {
       
        
        // The data manager and attributes are fetched lazily here and in UpdateRoleInfo, and
        // UpdateCoinAndDiamond relies on one of these having run first.
        if (gameAttribute_ == null)
        {
            playerDataManager_ = GlobalRef.GetPlayerDataManager();
            gameAttribute_ = GlobalRef.GetGameAttribute();
        }

        GameSettingManager.Instanse().InitSetting(HomeUIManager.Instance().MTransform);
        /**
         * 播放背景音乐
         */
        AudioManager.Instanse().SetGameMusic("UI_Bg_Music");
        _selectGameScene = PlayerPrefs.GetInt(PlayerPrefKeyName.SelectGameScene, 0);
        
        // Scene names must be loaded before SetHomeSceneModle indexes them. InitSceneData also
        // loads the backdrop path table used later when paths are spawned.
        InitSceneData();
        SetHomeSceneModle();
        HomeUIManager.Instance().SetChangeSceneButtonInfo();
        
        HomeUIManager.Instance().UpdateGameMultiple();
		HomeUIManager.Instance().UpdateGameHighScore();
        GlobalRef.GetRunnerEngine().ClearSpawnedPathSync();
        // Init runs after _selectGameScene has been read above, so the first path scene matches
        // the home selection.
        GlobalRef.GetBackdropManager().Init();
        CurrentType = HomeManager.EHomeType.HomeScene;
       
        AddTouch();

        Holoville.HOTween.HOTween.Init(true, true, true); // 开启缓动动画

    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        UIRoot.Instanse().SetUIType(false);
        GlobalRef.GetGameManager().InitGameManager();
        gameObject.SetActive(false);
        if (GlobalRef.GetPlayerController())
        {
            GlobalRef.GetPlayerController().gameObject.SetActive(true);
        }
        // Removing the swipe handler keeps in-game swipes from changing the home selection.
        // AddTouch adds it back, and each AddTouch adds one more subscription.
        GlobalRef.GetInputController().dirInputHandler -= TouchInput;
        GlobalRef.GetGameAttribute().SelectedRole.UpdateItemTime(); // 开始游戏道具才开始计算
        PlayerSelectorController.Instance().CloseRoleDlg();
    }
    

    public void AddTouch()
    {

        GlobalRef.GetInputController().dirInputHandler += TouchInput;


    }

    public void UpdateCoinAndDiamond()
    {
        coinLabel.text = playerDataManager_.GetCoinNumString();
        diamondLabel.text = playerDataManager_.Diamond.ToString();
    }

    public void UpdateRoleInfo(Role roleInfo)
    {

        if (gameAttribute_ == null)
        {
            playerDataManager_ = GlobalRef.GetPlayerDataManager();
            gameAttribute_ = GlobalRef.GetGameAttribute();
        }
        nameLabel.text = roleInfo.Name;

        if (roleInfo.UnLocked == 0)
        {
            if(roleInfo.Price <= 0)
            {
            }
            else
            {
            }   
        }
        else
        {
        }
    }

    public void OnBuyOrUpgradeButton()
    {
        if (gameAttribute_.SelectedRole.UnLocked == 0)
        {
        }
        else
        {
            playerUpgradeManager.OpenUpgradeWindow();
        }
    }

    /// <summary>
    /// 初始化场景数据
    /// </summary>
    private void InitSceneData()
    {
        string file = "Data/SceneNames";
        TextAsset ta = Resources.Load<TextAsset>(file);
        _gameSceneNames = JsonMapper.ToObject<String[]>(ta.text);
        GlobalRef.GetBackdropManager().InitBackDropData(); // 提前加载好数据，生成路径的时候再用
    }

    /// <summary>
    /// 选择场景
    /// </summary>
    /// <param name="left"></param>
    public void ChangeSelectScene(bool left)
    {
        // Out-of-range moves are clamped and return early without saving or rebuilding the model.
        // For example, at index 0 a left move computes -1, resets to 0 and stops. A valid move
        // saves the index and rebuilds the home model.
        _selectGameScene = _selectGameScene + (left ? -1 : 1);
        if (_selectGameScene < 0)
        {
            _selectGameScene = 0;
            return;
        }
        if (_selectGameScene >= _gameSceneNames.Length)
        {
            _selectGameScene = _gameSceneNames.Length - 1;
            return;
        }
        PlayerPrefs.SetInt(PlayerPrefKeyName.SelectGameScene, _selectGameScene);
        SetHomeSceneModle();
    }

    /// <summary>
    /// 设置首页场景模型
    /// </summary>
    private void SetHomeSceneModle()
    {
        if (_currentHomeSceneModle != null)
        {
            Destroy(_currentHomeSceneModle);
        }
        // The previous model is destroyed first. The prefab is found by scene name under
        // GamePrefabs/HomeScene and parented to sceneParent. RoleGameValue.SceneNeedScore and
        // SceneNames use the same index, so they need at least as many entries as the name list.
        _currentHomeSceneModle = GameObject.Instantiate(Resources.Load<GameObject>("GamePrefabs/HomeScene/" + _gameSceneNames[_selectGameScene]), sceneParent);
        
        
        // isSceneUnlocked is true when the total score reaches the scene's required score. When true,
        // the player root and the idle animator are shown and CameraRenderImage is turned off.
        bool isSceneUnlocked = GlobalRef.GetPlayerDataManager().GameTotalScore >= RoleGameValue.SceneNeedScore[_selectGameScene];
        string needMile = RoleGameValue.SceneNeedScore[_selectGameScene].ToString();
        // Index 3 is always shown as locked, with a fixed label in place of the required score.
        if(_selectGameScene == 3)
        {
            //是鬼怪船画面，暂不开放
            isSceneUnlocked = false;
            needMile = "暂未开放";
        }

        HomeUIManager.Instance().SetSceneEnableUI(isSceneUnlocked, GlobalRef.GetPlayerDataManager().GameTotalScore.ToString(), needMile, RoleGameValue.SceneNames[_selectGameScene], _selectGameScene);
        GlobalRef.GetPlayerRoot().gameObject.SetActive(isSceneUnlocked);
        GlobalRef.GetCameraController().GetComponent<CameraRenderImage>().enabled = !isSceneUnlocked;

        if (yeshunAni != null)
        {
            yeshunAni.gameObject.SetActive(isSceneUnlocked);
        }
    }


    /// <summary>
/// 输入控制器
/// </summary>
/// <param name="dirInput">方向</param>
void TouchInput(DirectionInput dirInput)
    {
        // On the home scene, Left passes false to ChangeScene and Right passes true. On role
        // selection, Left selects the next role and Right the previous one. Other directions, and
        // swipes on any other screen, are ignored.
        switch (dirInput)
        {
            case DirectionInput.Left:
                if (CurrentType == EHomeType.HomeScene)
                {
                    HomeUIManager.Instance().ChangeScene(false);
                }
                else if (CurrentType == EHomeType.SelectRole)
                {

                    PlayerSelectorController.Instance().SelectNextPlayer();
                }
                break;
            case DirectionInput.Right:
                if (CurrentType == EHomeType.HomeScene)
                {
                    HomeUIManager.Instance().ChangeScene(true);
                }
                else if (CurrentType == EHomeType.SelectRole)
                {

                    PlayerSelectorController.Instance().SelectPrevPlayer();
                }
                break;
        }
       
    }

    public Animator yeshunAni;
    float _yeshunActionTime = 0;
    private void Update()
    {
        if(CurrentType == EHomeType.HomeScene)
        {
            // A new idle clip is chosen when game time passes _yeshunActionTime, which starts at
            // 0, so the first clip plays at once. The state name ends in a random digit from 1 to
            // 6, and the next change comes 4 to 8 seconds later.
            if (yeshunAni != null && yeshunAni.gameObject.activeSelf && Time.time > _yeshunActionTime)
            {
                yeshunAni.Play("xiaoshun_idle_0"+ UnityEngine.Random.Range(1,7));
                _yeshunActionTime = Time.time + UnityEngine.Random.Range(4.0f, 8.0f);
            }
        }
    }





 
}
