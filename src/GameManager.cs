/*
 * Drives a run from start to restart. Start loads the game data and caches the engine, player,
 * backdrop, op and camera controllers. The other methods move Status between Init, Idle, Play,
 * Pause, Octopus and Over while calling those controllers in a fixed order. InitGameManager runs
 * InitGame as a coroutine, which prepares the controllers, starts the intro animation and music,
 * and after a delay either opens the guide story dialog or starts the runner. Pause, Resume, Die
 * and Revive raise the pause and resume events for listeners, and Reset raises OnReset before
 * rebuilding the path state.
 */
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 游戏管理器
/// </summary>
public class GameManager : MonoBehaviour
{
    /*
     *游戏本身的系统性数据
     */

    /// <summary>
    /// 数据管理器组件
    /// </summary>
    GameDataManager _dataManager = new GameDataManager();
    /// <summary>
    /// 动画管理器
    /// </summary>
    private StartAniManager _startAniManager;

    /// <summary>
    /// 跑步引擎
    /// </summary>
    RunnerEngine runnerEngine_;
    /// <summary>
    /// 主角色控制器
    /// </summary>
    PlayerController playerController_;
    /// <summary>
    /// 背景管理器
    /// </summary>
    BackdropManager backdropManager_;
    OpController opController_;

    /// <summary>
    /// 摄像机控制器
    /// </summary>
    CameraController cameraController_;

    /// <summary>
    /// 随机背景
    /// </summary>
    public static bool randomBackDrop = false;

    public GameDataManager GetDataManager()
    {
        return _dataManager;
    }
    /// <summary>
    /// 中心Transform
    /// </summary>
    /// 
    public Transform playerTra;
    /// <summary>
    /// 角色Transform
    /// </summary>
    private Transform _playerOpTra;


    public delegate void GamePause();

    public delegate void GameResume();

    public delegate void ResetGame();

    /// <summary>
    /// 暂停事件
    /// </summary>
    public event GamePause OnGamePause;
    /// <summary>
    /// 恢复游戏事件
    /// </summary>
    public event GameResume OnGameResume;
    /// <summary>
    /// 重新开始游戏
    /// </summary>
    public event ResetGame OnReset;
    /// <summary>
    /// 游戏状态
    /// </summary>
    public GameStatus Status { get; private set; }

    /// <summary>
    /// Resume restores whatever status Pause last stored here.
    /// </summary>
    GameStatus _tempGameStatus = GameStatus.Idle;

    void Start()
    {

        _dataManager.Init();

        _startAniManager = GetComponent<StartAniManager>();
        runnerEngine_ = GlobalRef.GetRunnerEngine();

        playerController_ = GlobalRef.GetPlayerController();
        backdropManager_ = GlobalRef.GetBackdropManager();
        opController_ = GlobalRef.GetOpController();
        cameraController_ = GlobalRef.GetCameraController();
    }
    /// <summary>
    /// 初始化游戏
    /// </summary>
    public void InitGameManager()
    {
        StartCoroutine(StartGame());
    }
    IEnumerator StartGame()
    {
        GameUIManager.Instance().ResetScoreNum();
        yield return StartCoroutine(InitGame()); // 第一次初始化，会全部Pool生成
    }
    int _tempPlayerID = 0;
    /// <summary>
    /// 初始化角色数据
    /// </summary>
    /// <param name="id"></param>
    public void InitPlayer(int id)
    {
        // Because _tempPlayerID starts at 0, a call with id 0 before any other id returns without
        // binding an animator. Repeated calls with the current id also do nothing.
        if (_tempPlayerID == id)
        {
            return;
        }
        _tempPlayerID = id;
        _playerOpTra = playerTra.Find("PlayerOp");
        // The Animator is taken from the first child of the last child under PlayerOp, so the
        // current role model must be the last child there.
        playerTra.GetComponent<OpController>().SetAnimatorComponent( _playerOpTra.GetChild(_playerOpTra.childCount - 1).GetChild(0).GetComponent<Animator>());

        GlobalRef.GetPlayerController().SetRender();
    }
    /// <summary>
    /// 初始化所有游戏
    /// </summary>
    IEnumerator InitGame()
    {
        Status = GameStatus.Init;
        opController_.Init();
        yield return null;
        playerController_.Init();

        _startAniManager.StartAni();
        GameUIManager.Instance().SetParseEnable(false);
        StartToRun();
        cameraController_.StartRun();
        yield return new WaitForSeconds(1.5f); // 第一个平台有7秒自动跑步动作，将一点时间
        if (GuideManager.Instase().GetGuide())
        {
            // In the guide branch the game is frozen with a time scale of 0 and StartRoleRun is
            // not called, so Status stays Init until another call starts the run.
            Time.timeScale = 0;
            GameUIManager.Instance().OpenPlotDlg(1,9);
         
        }
        else
        {
            
            StartRoleRun();
        }
    }

    /// <summary>
    /// 开始跑步
    /// </summary>
    public void StartRoleRun()
    {
        // StartRoleRun sets Status to Idle, not Play; in this class only Revive sets Play.
        StartControllerStatus(GameStatus.Idle);
        GlobalRef.GetOpController().AniStartRun();
        GameUIManager.Instance().SetParseEnable(true);
    }
    /// <summary>
    /// 重新开始游戏
    /// </summary>
    /// <returns></returns>
    IEnumerator ReInit()
    {
        Status = GameStatus.Init;
        runnerEngine_.Reset();
        while (!runnerEngine_.IsReady) // 应对可能play状态还没达到
        {
            yield return null;
        }
        // The player is reset only after the engine reports ready.
        playerController_.Reset();
    }
    /// <summary>
    /// 开始跑步
    /// </summary>
    public void StartToRun()
    {
        AudioManager.Instanse().SetGameMusic("Game_Bg_Music");

    }

    /// <summary>
    /// 修改游戏状态
    /// </summary>
    /// <param name="status"></param>
	public void StartControllerStatus(GameStatus status)
    {
        Status = status;
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
	public void TapToPlay()
    {
        cameraController_.TweenToPlayView();
        opController_.StartToRun();
    }

    /// <summary>
    /// 暂停游戏
    /// </summary>
    public void Pause()
    {
        // Status is saved before it becomes Pause, so Resume can return to the earlier state, such
        // as Play or Octopus.
        _tempGameStatus = Status;
        Status = GameStatus.Pause;
		playerController_.Pause();
        if (OnGamePause != null)
        {
            OnGamePause.Invoke();
        }
    }
    /// <summary>
    /// 恢复暂停游戏
    /// </summary>
    public void Resume()
    {
		Status = _tempGameStatus;
		playerController_.Resume();
        if (OnGameResume != null)
        {
            OnGameResume.Invoke();
        }
    }

    /// <summary>
    /// 角色死亡
    /// </summary>
    public void Die()
    {
        
        // Invoke finds the method by name, so renaming delayOpenDeathUI breaks both death paths.
        // The delay runs on scaled time, and ResetTimeScale below sets the scale back to 1, so the
        // 2 seconds pass at normal speed.
        Invoke("delayOpenDeathUI", 2.0f);

        Status = GameStatus.Over;
        // Death raises the pause event rather than a separate one, so pause listeners also react
        // to game over.
        if (OnGamePause != null)
        {
            OnGamePause.Invoke();
        }
        AudioManager.Instanse().SetGameSoundEffect("Die");
        GlobalRef.GetBackdropManager().ResetTimeScale();
       
       
        GameUIManager.Instance().SetParseEnable(false);
    }

    /// <summary>
    /// Works like Die, but with a 0.2-second delay and no death sound.
    /// </summary>
    public void GuideDie()
    {
        Invoke("delayOpenDeathUI", 0.2f);
        Status = GameStatus.Over;
        if (OnGamePause != null)
        {
            OnGamePause.Invoke();
        }
        GlobalRef.GetBackdropManager().ResetTimeScale();
        GameUIManager.Instance().SetParseEnable(false);
    }

    public void SetOver()
    {
        Status = GameStatus.Over;
    }

  void delayOpenDeathUI()
    {
        // Until the game-over guide step is done, the store guide opens instead of the death
        // screen.
        if (!GuideManager.Instase().GetGuideIsDoneGameOver())
        {
           
            GameUIManager.Instance().GuideToOpenStore();
        }
        else
        {
            GameUIManager.Instance().SetDeath();

        }
    }
    /// <summary>
    /// 重新开始游戏
    /// </summary>
    public void Reset()
    {
        //重置UI
        if (OnReset != null)
        {
            OnReset();
        }
        //重置后台
        GlobalRef.GetBackdropManager().Reset();
        // 重置角色



        GlobalRef.GetPlayerController().Over(); // 重新开始，动作清零

        UIRoot.Instanse().SetUIType(true);
        GameUIManager.Instance().SetGuideType(GuideTrigger.GuideRunType.None);
        GlobalRef.GetInputController().SetInputEnable(true);
        cameraController_.ResetCameraPos();
        playerController_.Reset();
        GlobalRef.GetRunnerEngine().ClearSpawnedPathSync(); // 要先清掉自己生产的，不然下面会导致MagicPool提示重复加入
        // BackdropManager.Reset above zeroed the path counters and the time scale. Init here then
        // sets the scene index from the home selection and a new switch count of 2 or 3.
        GlobalRef.GetBackdropManager().Init();
        GlobalRef.GetRunnerEngine().StartInit();
    }
    /// <summary>
    /// 角色复活
    /// </summary>
    public void Revive()
    {
        playerController_.Revive();
        Status = GameStatus.Play;
        if (OnGameResume != null)
        {
            OnGameResume.Invoke();
        }
        ReviveCamera();
        GameUIManager.Instance().SetParseEnable(true);
    }

    public void ReviveCamera()
    {
        GlobalRef.GetPlayerCollider().Find("SetObstacleDisableCollider").gameObject.SetActive(true); // 隧道场景等内容不会产生从天而降的障碍
        GlobalRef.GetCameraController().SetRevive(); // 角色复活摄像机拉回
    }
    /// <summary>
    /// 退出
    /// </summary>
    public void Quit()
    {

    }



    /// <summary>
    /// 随机背景
    /// </summary>
    public static void RandomBackdropUnitIdx()
    {
        // Random.Range(0, 2) returns 0 or 1, so the flag is true about half the time.
        randomBackDrop = UnityEngine.Random.Range(0, 2) == 0;
    }

    public void StartOctups()
    {
        Status = GameStatus.Octopus;
        OctupsManager.Instanse().Init();

    }

    public void EndofRevive()
    {
        GlobalRef.GetPlayerCollider().Find("SetObstacleDisableCollider").gameObject.SetActive(false); // 隧道场景等内容不会产生从天而降的障碍
    }
}
