/*
 * Drives the runner each frame during Play or Idle. It advances the runner along the current
 * path's spline by run speed, adds up distance and score, and switches to the main spline or a
 * newly spawned path when a spline ends. It also turns the player to the spline's yaw. Swipes
 * arrive through the input controller's dirInputHandler and go to the OpController, and while a
 * guide step is active only the expected direction is allowed. Hits pass through invulnerability,
 * the shield powerup and Life before DeathController is called, and Init/Reset restore run state
 * between games.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class PlayerController : MonoBehaviour {
    public CoinRotateManager CoinRotateManager;
    private RunnerPath curPath_;
    private CurvySplineBase curSpline_;
    private Transform selfTrans_;
    private Transform opTrans_;
    private GameObject selfOpGo_;
    private Renderer[] renderers_;
    private Vector3 posBackup_;
    private Quaternion rotBackup_;
    private RunnerEngine runnerEngine_;
    private GameManager gameManager_;
    private InputController inputController_;
    private OpController opController_;
    private PlayerFXController playerFXController_;
    private PowerupController powerupController_;
    private DeathController deathController_;
    private DirectionInput directionInput = DirectionInput.None;


    private Vector3 curPosition_;
    private Vector3 newPosition_;
    private Vector3 newRotation_;
    private float curTF_;
    private int curDir_;

    private float deltaDis;       //本帧移动的距离
    private float oldDis;
    public float CurRunSpeed {get; set;}
    /// <summary>
    /// Single slot written by BackupRunSpeed; a second backup before RestoreRunSpeed overwrites the
    /// first saved speed.
    /// </summary>
    public float BackupedRunSpeed { get; set; }

    public float Distance {get; set;}
    public float GameDistance {
        get { return Distance * GameConfig.distanceMultiper; }
    }

    public float Score { get; set; }

    public float Coin { get; set; }

    public int CoinMultiple { get; set; }

    public int Life { get; set; }

    public int BaoxiangCount { get; set; }

    public bool Ageless { get; set; }

    public int ReviveCount { get; set; }

    private AnimationCurve curAnimationCurve_;

    /// <summary>
    /// Distance thresholds in GameDistance units, set by Init, each raised by its configured step
    /// once it is crossed.
    /// </summary>
    private float nextHintDistance_;
    private float nextAccelerateDistance_;

    void Start () {
        selfTrans_ = transform;
        opTrans_ = selfTrans_.Find("PlayerOp");
        selfOpGo_ = opTrans_.gameObject;

        runnerEngine_ = GlobalRef.GetRunnerEngine();

        gameManager_ = GlobalRef.GetGameManager();
        inputController_ = GlobalRef.GetInputController();
        opController_ = GlobalRef.GetOpController();
        playerFXController_ = GlobalRef.GetPlayerFXController();
        powerupController_ = GlobalRef.GetPowerupController();
        deathController_ = GlobalRef.GetDeathController();

        // 添加事件回调
        inputController_.dirInputHandler += TouchInput;

        // Any manager assigned to the public field beforehand is replaced here.
        CoinRotateManager =  new CoinRotateManager();
    }
    public void SetRender()
    {
        if(opTrans_ == null)
        {
            selfTrans_ = transform;
            opTrans_ = selfTrans_.Find("PlayerOp");
        }
        // StartAgeless blinks the renderers gathered here; until this runs, renderers_ is null and
        // no blinking happens.
        renderers_ = opTrans_.GetComponentsInChildren<Renderer>();
    }
    private void Update () {
        // 测试的时候，gameManager_可能是null
        if (gameManager_ == null) {
            return;
        }
        // Movement and coin rotation advance only in Play or Idle; in other statuses the player
        // stays in place.
        if(gameManager_.Status == GameStatus.Play || gameManager_.Status == GameStatus.Idle)
        {
            UpdateRoot();
            CoinRotateManager.OnUpdate();
        }
        else if (gameManager_.Status == GameStatus.Octopus)
        {
            UpdateOctupsFIght();
        }
    }
    void LateUpdate() {
        directionInput = DirectionInput.None;
    }
    private void UpdateRoot() {
        curPath_ = runnerEngine_.GetCurPath();
        curSpline_ = curPath_.CurSpline;
        curTF_ = curPath_.CurTF;

        curAnimationCurve_ = curPath_.CurAnimationCurve;
        if (curAnimationCurve_ != null) {
            // The path's curve scales speed by position along the spline; for example, curve 0.5
            // at this TF, speed 10 and deltaTime 0.02 give deltaDis 0.1.
            deltaDis = curAnimationCurve_.Evaluate(curTF_) * CurRunSpeed * Time.deltaTime;
        } else {
            deltaDis = CurRunSpeed * Time.deltaTime;
        }
        // PingPong clamping turns curDir_ to -1 when the move reaches the spline's end, and the
        // check below uses that as the end-of-spline signal.
        newPosition_ = curSpline_.MoveBy(ref curTF_, ref curDir_, deltaDis, CurvyClamping.PingPong);

        Distance += deltaDis;
        // Score grows five points per unit moved, times the game multiple: deltaDis 0.1 with
        // multiple 2 adds 1.
        Score = Score + deltaDis * 5.0f * GlobalRef.GetPlayerDataManager().GameMultiple;
        GameUIManager.Instance().SetGameScore((int)Score);
        if (curDir_ == -1) {  // 到了终点了。
            // 分两种情况： 子路径 或者 主路劲。
            if (curPath_.IsInSubSpline) {  // 如果是子路劲。
                curPath_.ChangeToMainSpline();  // 回到主路劲。
                curSpline_ = curPath_.CurSpline;
                // Rejoins the main spline at the point nearest the player rather than at its
                // start, so the position does not jump.
                curTF_ = curSpline_.GetNearestPointTF(selfTrans_.position);
                if (opController_.IsBigJumping)
                {
                    opController_.StopBigJump();
                }
            } else {
                runnerEngine_.SpawnNewPath();
                curPath_ = runnerEngine_.GetCurPath();
                curSpline_ = curPath_.CurSpline;
                curTF_ = 0f;
            }

            // Direction is reset and the same deltaDis is applied again from the new TF, so this
            // frame's movement lands on the new spline; Distance and Score were already counted
            // once above.
            curDir_ = 1;
            newPosition_ = curSpline_.MoveBy(ref curTF_, ref curDir_, deltaDis, CurvyClamping.PingPong);
        }
        // Writes the TF back to the path, because the next frame reads CurTF from the path rather
        // than from curTF_.
        curPath_.CurTF = curTF_;
        selfTrans_.position = newPosition_;
        newRotation_ = curSpline_.GetOrientationFast(curTF_).eulerAngles;
        // Only yaw is kept from the spline orientation, so slopes and banking never tilt the
        // player.
        newRotation_.x = 0f;
        newRotation_.z = 0f;
        selfTrans_.rotation = Quaternion.Euler(newRotation_);
        if (GameDistance > nextHintDistance_) {
            // A hint is shown only when the crossed threshold appears in distanceHintArr; the
            // threshold advances either way, by at most one step per frame.
            if (System.Array.IndexOf(GlobalRef.distanceHintArr, (int)nextHintDistance_) >= 0) {
                GlobalRef.GetUIManager().HintDistance((int)nextHintDistance_);
            }
            nextHintDistance_ += GameConfig.hintEveryDistance;
        }
        if (GameDistance > nextAccelerateDistance_) {
            // Each crossing tweens speed up by accelerateRate over 0.2 seconds; for example, rate
            // 0.1 at speed 10 targets 11.
            Accelerate(GameConfig.accelerateRate, 0.2f);
            nextAccelerateDistance_ += GameConfig.accelerateEveryDistance;
        }
    }

    private void UpdateOctupsFIght()
    {
      
    }

    // 滑动回调
    private void TouchInput(DirectionInput dirInput){
        if(gameManager_.Status != GameStatus.Play)
        {
            return;
        }

        if(GuideManager.Instase().GetCureentTriggerType() == GuideTrigger.GuideRunType.None)
        {
            switch (dirInput)
            {
                case DirectionInput.Left:
                    opController_.Left();
                    break;
                case DirectionInput.Right:
                    opController_.Right();
                    break;
                case DirectionInput.Up:
                    opController_.Up();
                    break;
                case DirectionInput.Down:
                    opController_.Down();
                    break;
            }
        }
        else
        {
            // While a guide step is active, only the swipe that matches its expected direction
            // acts: it disables input, sets timeScale back to 1 and clears the guide UI. Any other
            // swipe is ignored.
            switch (dirInput)
            {
                case DirectionInput.Left:
                    if (GuideManager.Instase().GetCureentTriggerType() == GuideTrigger.GuideRunType.Left)
                    {
                        GlobalRef.GetInputController().SetInputEnable(false);
                        opController_.Left();
                        Time.timeScale = 1;
                        GameUIManager.Instance().SetGuideType(GuideTrigger.GuideRunType.None);
                    }
                    break;
                case DirectionInput.Right:
                    if (GuideManager.Instase().GetCureentTriggerType() == GuideTrigger.GuideRunType.Right)
                    {
                        GlobalRef.GetInputController().SetInputEnable(false);
                        opController_.Right();
                        Time.timeScale = 1;
                        GameUIManager.Instance().SetGuideType(GuideTrigger.GuideRunType.None);
                    }
                    break;
                case DirectionInput.Up:
                    if (GuideManager.Instase().GetCureentTriggerType() == GuideTrigger.GuideRunType.Up)
                    {
                        GlobalRef.GetInputController().SetInputEnable(false);
                        opController_.Up();
                        Time.timeScale = 1;
                        GameUIManager.Instance().SetGuideType(GuideTrigger.GuideRunType.None);
                    }
                    break;
                case DirectionInput.Down:
                    if (GuideManager.Instase().GetCureentTriggerType() == GuideTrigger.GuideRunType.Down)
                    {
                        GlobalRef.GetInputController().SetInputEnable(false);
                        opController_.Down();
                        Time.timeScale = 1;
                        GameUIManager.Instance().SetGuideType(GuideTrigger.GuideRunType.None);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Blinks every 0.15 seconds of scaled time by setting all renderers to the opposite of the
    /// first renderer's state, and subtracts 0.15 from duration per blink. A duration of 1 gives
    /// seven blinks (1 - 7×0.15 = -0.05) before all renderers are shown and Ageless is cleared.
    /// </summary>
    private IEnumerator StartAgeless(float duration) {
        if (renderers_ != null && renderers_.Length > 0) {
            while (duration > 0) {
                yield return new WaitForSeconds(0.15f);
                bool status = renderers_[0].enabled;
                for (int i = 0; i < renderers_.Length; ++i) {
                    renderers_[i].enabled = !status;
                }
                duration = duration - 0.15f;
            }
            for (int i = 0; i < renderers_.Length; ++i) {
                renderers_[i].enabled = true;
            }
            Ageless = false;
        }
        yield return null;
    }

    /// <summary>
    /// Needs Start to have run, since it uses runnerEngine_ and selfTrans_; the spline position and
    /// rotation come from the path's own CurTF.
    /// </summary>
    public void Init() {
        curPath_ = runnerEngine_.GetCurPath();
        //基本
        CurRunSpeed = 0.7f;
        Distance = 0f;
        Score = 0f;

        Coin = 0f;
        CoinMultiple = 1;
        BaoxiangCount = 0;
        //跑动
        Life = 1;
        ReviveCount = 0;

        nextHintDistance_ = GameConfig.hintEveryDistance;
        nextAccelerateDistance_ = GameConfig.accelerateEveryDistance;

        curPosition_ = selfTrans_.position;
        newPosition_ = curPosition_;
        curDir_ = 1;
        // curTF_ is reloaded from the path at the next UpdateRoot, while curDir_ = 1 carries over
        // as the starting direction.
        curTF_ = 0.1f;
        selfTrans_.position = curPath_.CurSpline.Interpolate(curPath_.CurTF);
        selfTrans_.rotation = curPath_.CurSpline.GetOrientationFast(curPath_.CurTF);

        directionInput = DirectionInput.None;
    }
    public void StartNormalRun() {
        // Replaces the 0.7 speed set by Init with the configured starting speed.
        CurRunSpeed = GameConfig.InitRunSpeed;
    }
    public void Pause() {
        opController_.SetAnimatorEnable(false);
    }
    public void Resume() {
        opController_.SetAnimatorEnable(true);
    }
    /// <summary>
    /// Coroutines are stopped before Init so a blink cannot clear Ageless or hide the model after
    /// reset; a blink cut short leaves the player mortal and shown.
    /// </summary>
    public void Reset() {
        StopAllCoroutines();
        Ageless = false;
        for (int i = 0; renderers_ != null && i < renderers_.Length; ++i) {
            renderers_[i].enabled = true;
        }
        Init();
        //----------------重置Op------------------------
         opController_.Reset();
        //----------------重置Powerup------------------------
        powerupController_.Reset();
        CoinRotateManager.Clear();
    }

    // 是否处于免死状态
    public void SetAgeless(bool flag, float duration = 1f) {
        if (flag) {
            if (!Ageless) {
                Ageless = true;
                StartCoroutine("StartAgeless", duration);
            }
        } else {
            StopCoroutine("StartAgeless");
            Ageless = false;
        }
    }
    public void GetHurt(HurtTrigger.HurtTriggerType type) {
        // The checks run in order: invulnerability, big-ball flight, then the shield, and each of
        // them absorbs the hit before any Life is spent.
        if (Ageless) {
            return;
        }
        // 如果处于大球飞行状态，免死。
        if (opController_.IsBigBallFly) {
            return;
        }
        if (powerupController_.IsPowerupActive(PowerupType.Toukui)) {
            // The shield is used up and turned into the default one second of invulnerability.
            powerupController_.StopPowerup(PowerupType.Toukui);
            SetAgeless(true);
			GlobalRef.GetGameManager().ReviveCamera();

            return;
        }
        if (Life > 0) {
            Life--;
            // The death type follows the hurt type: Normal and Roll map to Hurt, HitFly to HitFly,
            // CarHit to HitCar.
            if (Life <= 0) {  // 被碰死
                //Die等需要时间，所以最好还是写在主控制器中
                if (type == HurtTrigger.HurtTriggerType.Normal || type == HurtTrigger.HurtTriggerType.Roll) {
                    deathController_.Die(DeathType.Hurt);
                } else if (type == HurtTrigger.HurtTriggerType.HitFly) {
                    deathController_.Die(DeathType.HitFly);
                } else if (type == HurtTrigger.HurtTriggerType.CarHit) {
                    deathController_.Die(DeathType.HitCar);
                }
            } else {  // 被碰一下
                SetAgeless(true);
                AudioManager.Instanse().SetGameSoundEffect("Hurt");
            }
        }
    }
    public void Revive() {
        // From the dead state Life goes from 0 to 1, and the revived player gets five seconds of
        // invulnerability.
        Life++;
        opController_.Revive();
        SetAgeless(true, 5f);
    }

    public void Over() {
        PlayerDataManager pc = GlobalRef.GetPlayerDataManager();
        if (Score > pc.HighScore) {
            //New Highscore
            pc.SetHighScore((int)Score);
        }
        // Coins are truncated to an int before they are stored.
        pc.AddItem(PlayerDataType.Coin, (int)Coin);
        HomeUIManager.Instance().UpdateGameHighScore();
    }
    public void Accelerate(float percent, float duration) {
        // HOTween drives CurRunSpeed by property name; the target is computed from the speed at
        // the moment of the call.
        HOTween.To(this, duration,
            new TweenParms().Prop("CurRunSpeed", CurRunSpeed * (1f + percent))
            .Ease(EaseType.Linear));
    }

    public void BackupRunSpeed(float newRunSpeed) {
        BackupedRunSpeed = CurRunSpeed;
        CurRunSpeed = newRunSpeed;
    }

    public void RestoreRunSpeed() {
        CurRunSpeed = BackupedRunSpeed;
    }
    public void BackupPosAndRot() {
        // Single slot, like the run-speed backup: a second call before RestorePosAndRot overwrites
        // the saved pose.
        posBackup_ = selfTrans_.position;
        rotBackup_ = selfTrans_.rotation;
    }
    public void RestorePosAndRot() {
        selfTrans_.position = posBackup_;
        selfTrans_.rotation = rotBackup_;
    }
}
