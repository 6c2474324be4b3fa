/*
 * Moves the runner's character model and keeps its shadow and the camera height in step with the
 * ground below it. Each frame LateUpdate casts a ray down onto the terrain layer and applies its
 * own vertical speed and gravity, so jumps, falls and landings are worked out here rather than by
 * physics forces. Lane changes, wall bumps, the stun period and special moves run through HOTween
 * tweens and Animator parameters, and several state properties are read back from those Animator
 * bools. SetAnimatorComponent must supply the Animator before any other call, and SetCameraPos
 * must run before SetCanMoveCamera, which reads the camera position transform.
 */
using UnityEngine;

/*
 *  OP由动作动画驱动
 */
public class OpController : MonoBehaviour {
    /// <summary>
    /// Handler signature for onLaneChanged; it receives the lane already stored in LanePos.
    /// </summary>
    public delegate void OnLaneChanged(LanePosition newPos);

    public event OnLaneChanged onLaneChanged; // 换道后触发事件

    /// <summary>
    /// Initial upward speed set by Up, in units per second; with gravity 3, a jumpForce of 1 peaks
    /// after 1/3 s at about 1 × 1 / (2 × 3) ≈ 0.17 units above the ground.
    /// </summary>
    public float jumpForce = 1f; //跳起力度
    /// <summary>
    /// Downward acceleration added to ySpeed_ each airborne frame; QuickGround raises the working
    /// copy curGravity_ to five times this until the next landing.
    /// </summary>
    public float gravity = 3f; //重力
    /// <summary>
    /// On the ground, the op counts as airborne once it is more than this far above the ray hit,
    /// for example after running off a ledge; smaller gaps are snapped to the terrain.
    /// </summary>
    public float inAirDisThreshold = 0.1f; //判断在空中的高度差
    /// <summary>
    /// Used as rate × deltaTime in Mathf.Lerp: at 60 fps, 15 / 60 = 0.25 of the remaining camera
    /// height gap is closed per frame.
    /// </summary>
    public float cameraFollowOpPosYDamp = 15f;

    /// <summary>
    /// Maximum ray distance; terrain more than about 4.94 units below the centre (5 minus the 0.06
    /// start offset) is not found, and the shadow is hidden.
    /// </summary>
    private float rayLength_ = 5f;
    /// <summary>
    /// Starts the ray slightly above the centre so terrain at the centre's own height is still hit.
    /// </summary>
    private Vector3 rayVec3 = Vector3.up * 0.06f;

    /// <summary>
    /// True for the 3 seconds after a non-lethal bump; while it is set, a move blocked by a wall
    /// sets the death flag in MoveLanePos.
    /// </summary>
    private bool _isDizziness = false; //撞击眩晕
    /// <summary>
    /// Carries the death decision from a bump into the delayed StartXuanyunFx call.
    /// </summary>
    bool _DizzToDeath = false;
    /// <summary>
    /// Set by AniStartRun; cleared by Reset, or by LateUpdate once the root has shrunk back to unit
    /// scale.
    /// </summary>
    bool _changeLocalScale = false;

    //animator
    private Animator playerAnimator;
    public Animator bigBallAnimator;

    // tweener
    private Holoville.HOTween.IHOTweenComponent turnTweener_;
    private Holoville.HOTween.IHOTweenComponent cameraTurnTweener_;
    private Holoville.HOTween.IHOTweenComponent bumpTweener_;

    //selftrans
    private Transform selfTrans_;
    private Transform opTrans_;
    private Transform colliderTrans_;
    private Transform centerTrans_;
    private Transform shadowTrans_;

    private AnimatorStateInfo animatorStateInfo_ = new AnimatorStateInfo();

    private CameraController cameraController_;
    private Transform cameraTrans_;
    private Transform cameraPosTrans_;

    /// <summary>
    /// Gates camera height following; SetCanMoveCamera sets it and records the origin height, and
    /// Reset clears it.
    /// </summary>
    private bool canMoveCamera = false;

    //controller
    private GameManager gameManager_;
    private PlayerController playerController_;
    private PlayerFXController playerFxController_;

    //cachevariable
    private Vector3 curOpPos_;
    private Vector3 cameraPosLocalPos_;
    /// <summary>
    /// Camera position's local y captured when following is enabled; the follow code aims at the
    /// op's local y plus this value.
    /// </summary>
    private float cameraPosOriginLocalY_;

    /// <summary>
    /// Vertical speed with down as positive: Up makes it negative, gravity adds to it, and the op
    /// moves by −ySpeed_ × deltaTime.
    /// </summary>
    private float ySpeed_;
    /// <summary>
    /// Working gravity, put back to gravity on each landing.
    /// </summary>
    private float curGravity_;
    private Vector3 terrainPosition_;
    private RaycastHit rayCastHit_;
    private LayerMask terrainLayerMask_;
    private LayerMask wallLayerMask;
    /// <summary>
    /// Remembered by Die so Revive and Reset know to put the HitFly child back.
    /// </summary>
    private DeathType dieType_;

    // attributes
    public bool IsOpInAir {
        // Set by Up, or by LateUpdate when the ground falls away; cleared by LateUpdate on landing
        // and by Init.
        get;
        private set;
    }

    public bool IsSliding {
        get {
            // True only while layer 0's current state hash is the slide state.
            animatorStateInfo_ = playerAnimator.GetCurrentAnimatorStateInfo(0);
            return animatorStateInfo_.nameHash == NameHashUtil.slideHash;
        }
    }

    public bool IsBigJumping {
        // This and the following flags read Animator bools rather than fields, so they report
        // whatever those parameters currently hold.
        get { return playerAnimator.GetBool("BigJump"); }
    }

    public bool IsClimbing {
        get { return playerAnimator.GetBool("Climb"); }
    }

    public bool IsSpeedUp {
        get { return playerAnimator.GetBool("SpeedUp"); }
    }

    public bool IsBigBallFly {
        get { return playerAnimator.GetBool("Fly"); }
    }

    public bool IsInHuasuo {
        get { return playerAnimator.GetBool("HuaSuo"); }
    }

    public bool IsFly {
        // Own flag for the fly move, kept alongside the Animator's Fly bool so StartFly and
        // StopFlyFly each act only once.
        get;
        private set;
    }

    public bool IsSingleLane {
        // When true, MoveLanePos refuses every lane change.
        get;
        set;
    }

    public LanePosition LanePos {
        // Lane as a single-bit value; MoveLanePos shifts it by one bit to move, while Revive and
        // StartHuaSuo set it directly.
        get;
        set;
    }

    //Use This For Initialization
    void Start() {
        // Caches the player transforms and controllers; the camera transforms come later from
        // SetCameraPos.
        selfTrans_ = GlobalRef.GetPlayerRoot();
        opTrans_ = GlobalRef.GetPlayerOp();
        colliderTrans_ = GlobalRef.GetPlayerCollider();
        centerTrans_ = GlobalRef.GetPlayerCenter();
        shadowTrans_ = GlobalRef.GetPlayerRoot().Find("Shadow");

        gameManager_ = GlobalRef.GetGameManager();
        playerController_ = GlobalRef.GetPlayerController();
        playerFxController_ = GlobalRef.GetPlayerFXController();

        // Single-layer bit masks used by the terrain ray and the wall linecasts.
        terrainLayerMask_ = 1 << LayerMask.NameToLayer("TerrainLayer");
        wallLayerMask = 1 << LayerMask.NameToLayer("WallLayer");

        curGravity_ = gravity;
    }

    /// <summary>
    /// Must run before SetCanMoveCamera and before LateUpdate can move the camera; until then
    /// cameraPosTrans_ is null.
    /// </summary>
    public void SetCameraPos() {
        cameraController_ = GlobalRef.GetCameraController();
        cameraPosTrans_ = CameraController.Instanse().CameraPos;
        cameraTrans_ = CameraController.Instanse().SelfTrans;
    }


    #region animator

    public void AniStartRun() {
        playerAnimator.SetBool("run", true);
        // This also starts the shrink of the root from the 1.3 scale that Reset sets.
        _changeLocalScale = true;
    }
    #region animator

    public void AniStopRun() {
        playerAnimator.SetBool("run", false);
    }

    #endregion

    #endregion

    #region life_cycle

    //Update is called once per frame
    void LateUpdate() {
        // Runs before the status check, so the shrink also proceeds when the game is not in Play.
        if (_changeLocalScale) {
            // The scale shrinks gradually, by 0.9 of itself per second (from 1.3 about a third of a
            // second), until the branch below settles it at one.
            selfTrans_.localScale = Vector3.one * selfTrans_.localScale.x * (1f - 0.9f * Time.deltaTime);
            if (selfTrans_.localScale.x < 1) {
                selfTrans_.localScale = Vector3.one;
                _changeLocalScale = false;
            }
        }
        // Outside Play, no vertical motion, shadow update or camera follow is computed.
        if (gameManager_.Status != GameStatus.Play) {
            return;
        }

        // During these moves the op's height is left to their tweens and animations: ground
        // snapping, gravity and the shadow are all skipped.
        if (IsClimbing || IsBigJumping || IsBigBallFly || IsInHuasuo) {
            shadowTrans_.gameObject.SetActive(false);
            return;
        }

        // With no terrain hit, the op's position is left untouched and the shadow is hidden.
        if (Physics.Raycast(centerTrans_.position + rayVec3, Vector3.down, out rayCastHit_, rayLength_,
                terrainLayerMask_)) {
            terrainPosition_ = rayCastHit_.point;

            if (!IsClimbing && !IsBigJumping && !IsInHuasuo) {
                shadowTrans_.gameObject.SetActive(true);
            }

            curOpPos_ = opTrans_.position;
            bool canDoCamera = true;
            if (cameraPosTrans_ == null) {
                canDoCamera = false;
            }
            // Without a camera position (SetCameraPos not run yet) the camera steps below are skipped.
            if (canDoCamera) {
                cameraPosLocalPos_ = cameraPosTrans_.localPosition;
            }
            // Airborne: ySpeed_ grows by gravity each frame. With jumpForce 1 and gravity 3 at 60
            // fps, the first frame gives ySpeed_ = −1 + 0.05 = −0.95 and raises y by 0.95 / 60 ≈
            // 0.016.
            if (IsOpInAir) {
                ySpeed_ += curGravity_ * Time.deltaTime;
                float desYPos = curOpPos_.y - ySpeed_ * Time.deltaTime;
                // Landing happens when the next step would go below the hit point: snap to it,
                // reset the speed and the QuickGround gravity, and clear the Jump bool that Up
                // set.
                if (desYPos < terrainPosition_.y) {
                    ySpeed_ = 0;
                    curGravity_ = gravity;
                    // 解决速度崩坏问题
                    opTrans_.position = new Vector3(curOpPos_.x, terrainPosition_.y, curOpPos_.z);
                    playerFxController_.PlayFootDustFx();
                    IsOpInAir = false;
                    playerAnimator.SetBool("Jump", false);
                } else {
                    opTrans_.position = new Vector3(curOpPos_.x, desYPos, curOpPos_.z);

                    // 相机跟随Op Y轴位置移动
                    if (canMoveCamera && canDoCamera) {
                        // In the air the camera only moves down: it follows when its offset above
                        // its origin exceeds the op's local height, so it never rises with a jump.
                        if ((cameraPosLocalPos_.y - cameraPosOriginLocalY_)
                            > opTrans_.localPosition.y) {
                            // 强制拉近与Lane的距离
                            float newY = Mathf.Lerp(cameraPosLocalPos_.y,
                                opTrans_.localPosition.y + cameraPosOriginLocalY_,
                                cameraFollowOpPosYDamp * Time.deltaTime);
                            // Within 0.001 of the origin the lerp is finished exactly, so the
                            // camera settles instead of creeping toward it.
                            if (Mathf.Abs(newY - cameraPosOriginLocalY_) < 0.001f) {
                                newY = cameraPosOriginLocalY_;
                            }
                            cameraPosTrans_.localPosition = new Vector3(cameraPosLocalPos_.x, newY, cameraPosLocalPos_.z);
                        }
                    }
                }
            } else {
                // On the ground, a gap above the threshold starts a fall on the next frame using
                // the current ySpeed_, which is 0 after a normal landing.
                if (curOpPos_.y - terrainPosition_.y > inAirDisThreshold) {
                    IsOpInAir = true;
                } else {
                    // 解决速度崩坏问题
                    opTrans_.position = new Vector3(curOpPos_.x, terrainPosition_.y,
                        curOpPos_.z);

                    // 相机跟随Op Y轴位置移动
                    if (canMoveCamera && canDoCamera) {
                        // On the ground the camera follows in both directions, toward the op's
                        // local y plus the origin height.
                        float newY = Mathf.Lerp(cameraPosLocalPos_.y,
                            opTrans_.localPosition.y + cameraPosOriginLocalY_,
                            cameraFollowOpPosYDamp * Time.deltaTime);
                        if (Mathf.Abs(newY - cameraPosOriginLocalY_) < 0.001f) {
                            newY = cameraPosOriginLocalY_;
                        }
                        cameraPosTrans_.localPosition =
                            new Vector3(cameraPosLocalPos_.x, newY, cameraPosLocalPos_.z);
                    }
                }
            }

            // The shadow takes the op's x and z but stays 0.01 above the terrain hit, even
            // mid-jump.
            shadowTrans_.position = new Vector3(opTrans_.position.x, terrainPosition_.y + 0.01f,
                opTrans_.position.z);
        } else {
            shadowTrans_.gameObject.SetActive(false);
        }
    }

    #endregion

    #region animator_control

    /// <summary>
    /// Speeds up a fall after Down by making gravity five times stronger; the value holds until
    /// LateUpdate resets it on landing, and nothing changes on the ground.
    /// </summary>
    void QuickGround() {
        if (IsOpInAir) {
            curGravity_ = 5.0f * gravity;
        }
    }

    /// <summary>
    /// Returns the lane to move to, or None when the move is refused: single-lane mode, a
    /// wall-layer hit within one lane width of the centre, an input other than left or right, or a
    /// shift past the lane range. death is true only when a wall blocks the move while the stun
    /// from an earlier bump is still running.
    /// </summary>
    private LanePosition MoveLanePos(DirectionInput dirInput, out bool death) {
        death = false;
        if (IsSingleLane) {
            return LanePosition.None;
        }
        LanePosition targetPos;
        switch (dirInput) {
            case DirectionInput.Left:
                Vector3 leftPos = centerTrans_.position;
                if (Physics.Linecast(leftPos, leftPos + new Vector3(-GameConfig.LaneWidth, 0, 0), out rayCastHit_, wallLayerMask)) {
                    if (_isDizziness) {
                        death = true;
                    }
                    return LanePosition.None;
                }
                // Left moves the lane bit one place up and Right one place down; the range check
                // below treats Left as the highest allowed value.
                targetPos = (LanePosition)((int)LanePos << 1);
                break;
            case DirectionInput.Right:
                Vector3 rightPos = centerTrans_.position;
                if (Physics.Linecast(rightPos, rightPos + new Vector3(GameConfig.LaneWidth, 0, 0), out rayCastHit_, wallLayerMask)) {
                    if (_isDizziness) {
                        death = true;
                    }
                    return LanePosition.None;
                }
                targetPos = (LanePosition)((int)LanePos >> 1);
                break;
            default:
                return LanePosition.None;
        }

        // A left move from Left goes past Left and becomes None, which Left() then treats as
        // reaching the edge.
        if ((int)targetPos > (int)LanePosition.Left || (int)targetPos < 0) {
            targetPos = LanePosition.None;
        }

        return targetPos;
    }

    /// <summary>
    /// Kills any bump sequence so its snap-back to the old lane x does not fight the new move, then
    /// tweens the op's and the camera's local x to the target over 0.4 s; foot dust plays when the
    /// op tween completes.
    /// </summary>
    void Turn(float dstPosX, DirectionInput dir) { // #3 通过这个地方改P角色转向动画
        if (bumpTweener_ != null) {
            bumpTweener_.Kill();
        }
        Holoville.HOTween.TweenParms moveParms = new Holoville.HOTween.TweenParms()
            .Prop("localPosition", new Holoville.HOTween.Plugins.PlugVector3X(dstPosX))
            .Ease(Holoville.HOTween.EaseType.EaseOutCubic)
            .OnComplete(() => { playerFxController_.PlayFootDustFx(); });

        turnTweener_ = Holoville.HOTween.HOTween.To(opTrans_, 0.4f, moveParms);

        //camera角度也不应该跟随基准线偏移
        cameraTurnTweener_ = Holoville.HOTween.HOTween.To(cameraTrans_, 0.4f,
            moveParms.NewProp("localPosition",
                new Holoville.HOTween.Plugins.PlugVector3X(dstPosX * 1f)));
        // TurnType selects the turn blend: 2 while climbing, 0 otherwise.
        if (IsClimbing) {
            playerAnimator.SetFloat("TurnType", 2);
        } else {
            playerAnimator.SetFloat("TurnType", 0);
        }

        //如果大头状态，播放大头相关的转身
        if (IsBigBallFly) {
            if (dir == DirectionInput.Left) {
                playerAnimator.CrossFade(NameHashUtil.turnLeftHashFly, 0.05f);
            } else if (dir == DirectionInput.Right) {
                playerAnimator.CrossFade(NameHashUtil.turnRightHashFly, 0.05f);
            }
            return;
        }

        // Big jump, slide and speed-up keep their own animation; the sideways move still happens
        // through the tweens above.
        if (IsBigJumping || IsSliding || IsSpeedUp) {
            return;
        }
        // In the air the sideways move happens without a turn animation.
        if (!IsOpInAir) {
            if (dir == DirectionInput.Left) {
                playerAnimator.CrossFade(NameHashUtil.turnLeftHash, 0.05f);
            } else if (dir == DirectionInput.Right) {
                playerAnimator.CrossFade(NameHashUtil.turnRightHash, 0.05f);
            }
        }
    }

    void BumpLeft(bool isdeath) {
        if (IsBigBallFly) return;
        // Nudges 0.02 toward the blocked side and returns to the lane centre, playing the stun
        // animation alongside.
        _DizzToDeath = isdeath;
        Holoville.HOTween.Sequence sequence = new Holoville.HOTween.Sequence();
        sequence.Append(Holoville.HOTween.HOTween.To(opTrans_, 0.06f,
              new Holoville.HOTween.TweenParms()
                    .Prop("localPosition", new Holoville.HOTween.Plugins.PlugVector3X(
                        -0.02f + GameUtil.GetLaneLocalPosX(LanePos)))
                    .Ease(Holoville.HOTween.EaseType.EaseOutSine)));
        sequence.Append(Holoville.HOTween.HOTween.To(opTrans_, 0.06f,
                new Holoville.HOTween.TweenParms()
                    .Prop("localPosition",
                        new Holoville.HOTween.Plugins.PlugVector3X(GameUtil.GetLaneLocalPosX(LanePos)))
                    .Ease(Holoville.HOTween.EaseType.EaseInSine)));
        sequence.Play();
        bumpTweener_ = sequence;
        playerAnimator.CrossFade(NameHashUtil.stunHash, 0.05f);
        // The stun or death check runs at 0.06 s, when the nudge reaches its farthest point.
        Invoke("StartXuanyunFx", 0.06f);
    }

    /// <summary>
    /// The same bump to the right, but slower at 0.15 s per leg, and when the bump is lethal the
    /// return leg is left out, so the op stays 0.02 to the side.
    /// </summary>
    void BumpRight(bool isdeath) {
        if (IsBigBallFly) return;

        _DizzToDeath = isdeath;
        Holoville.HOTween.Sequence sequence = new Holoville.HOTween.Sequence();
        sequence.Append(Holoville.HOTween.HOTween.To(opTrans_, 0.15f,
           new Holoville.HOTween.TweenParms()
                 .Prop("localPosition", new Holoville.HOTween.Plugins.PlugVector3X(
                     0.02f + GameUtil.GetLaneLocalPosX(LanePos)))
                 .Ease(Holoville.HOTween.EaseType.EaseOutSine)));
        if (!isdeath) {
            sequence.Append(Holoville.HOTween.HOTween.To(opTrans_, 0.15f,
                        new Holoville.HOTween.TweenParms()
                            .Prop("localPosition",
                                new Holoville.HOTween.Plugins.PlugVector3X(GameUtil.GetLaneLocalPosX(LanePos)))
                            .Ease(Holoville.HOTween.EaseType.EaseInSine)));
        }
        sequence.Play();
        bumpTweener_ = sequence;

        playerAnimator.CrossFade(NameHashUtil.stunHash, 0.1f);

        Invoke("StartXuanyunFx", 0.15f);
    }

    /*
  * 开启眩晕效果，但是3秒钟频繁点击方向键无限加3秒，在小于3秒时点击方向键不加
  */
    void StartXuanyunFx() {
        // A lethal bump uses up the Toukui powerup if it is active, granting 1 s of agelessness
        // and a camera revive; otherwise the player dies with Hurt. Either way the stun is then
        // cleared.
        if (_DizzToDeath) { //撞到宝箱
            if (GlobalRef.GetPowerupController().IsPowerupActive(PowerupType.Toukui)) {
                GlobalRef.GetPowerupController().StopPowerup(PowerupType.Toukui);
                GlobalRef.GetPlayerController().SetAgeless(true, 1f);
                GlobalRef.GetGameManager().ReviveCamera();
            } else {
                GlobalRef.GetDeathController().Die(DeathType.Hurt);
            }
            StopXuanyunFx();
        } else {
            if (_isDizziness) {
                // A second bump while dizzy cancels the earlier stop, so the 3-second dizzy period
                // starts over.
                CancelInvoke("StopXuanyunFx");
            }
            GlobalRef.GetPlayerFXController().PlayXuanyunFx();
            _isDizziness = true;
            // Each non-lethal bump schedules the end 3 s later; while it is pending, another move
            // blocked by a wall is lethal.
            Invoke("StopXuanyunFx", 3);
        }
    }

    /*
     * 关闭眩晕效果
     */
    void StopXuanyunFx() {
        // The guard keeps the effect stop from running twice, for example after a lethal bump when
        // no stun was active.
        if (!_isDizziness) { return; }
        _isDizziness = false;
        GlobalRef.GetPlayerFXController().StopXuanyunFx();
    }

    void DisableBigBall() {
    }
    #endregion

    #region method

    public void Init() {
        LanePos = LanePosition.Middle;
        IsOpInAir = false;
        IsSingleLane = false;
        _isDizziness = false;
        _DizzToDeath = false;
        // CancelInvoke with no arguments drops every pending Invoke on this component, including
        // StopXuanyunFx, delayPlayFly and EndofDisableOb.
        CancelInvoke();
    }

    public void StartToRun() {
        playerAnimator.SetTrigger("Run");
    }

    public void Up() {
        if (IsOpInAir || IsClimbing || IsBigBallFly || IsSpeedUp || IsInHuasuo) {
            return;
        }
        // A negative speed makes LateUpdate move the op upward; the Jump bool set below is cleared
        // on landing.
        ySpeed_ = -jumpForce;
        playerAnimator.CrossFade(NameHashUtil.jumpHash, 0.05f);
        IsOpInAir = true;
        playerAnimator.SetBool("Jump", true);
        AudioManager.Instanse().SetGameSoundEffect("Jump");
    }

    /// <summary>
    /// The slide plays even on the ground; QuickGround changes something only mid-air.
    /// </summary>
    public void Down() {
        if (IsClimbing || IsBigJumping || IsBigBallFly || IsSpeedUp || IsInHuasuo) {
            return;
        }
        QuickGround();
        playerAnimator.CrossFade(NameHashUtil.slideHash, 0.05f);
    }

    /// <summary>
    /// On success, LanePos is updated before the turn and the event, so handlers see the new lane.
    /// A refused move bumps, except in the leftmost lane, where it causes neither a bump nor a
    /// death.
    /// </summary>
    public void Left() {
        if (IsInHuasuo)
            return;//特效出现没有反应能换车道
        bool death;
        LanePosition targetLane = MoveLanePos(DirectionInput.Left, out death);
        if (targetLane != LanePosition.None) {
            LanePos = targetLane;
            Turn(GameUtil.GetLaneLocalPosX(LanePos), DirectionInput.Left);

            if (onLaneChanged != null) {
                onLaneChanged(LanePos);
            }

            AudioManager.Instanse().SetGameSoundEffect("LaneChange");
        } else {
            if (LanePos != LanePosition.Left) {
                BumpLeft(death);
            }
        }
    }

    /// <summary>
    /// Mirror of Left, with the rightmost lane as the edge.
    /// </summary>
    public void Right() {
        if (IsInHuasuo)
            return;//特效出现没有反应能换车道
        bool death;
        LanePosition targetLane = MoveLanePos(DirectionInput.Right, out death);
        if (targetLane != LanePosition.None) {
            LanePos = targetLane;
            Turn(GameUtil.GetLaneLocalPosX(LanePos), DirectionInput.Right);

            if (onLaneChanged != null) {
                onLaneChanged(LanePos);
            }

            AudioManager.Instanse().SetGameSoundEffect("LaneChange");
        } else {
            if (LanePos != LanePosition.Right) {
                BumpRight(death);
            }
        }
    }

    public void SetAnimatorEnable(bool flag) {
        playerAnimator.enabled = flag;
    }

    /*
     *  角色死亡动画
     */
    public void Die(DeathType type) {
        // Stops the lane-change tweens so the body and camera freeze at their current x; an
        // airborne op is dropped to local y 0 in 0.1 s. The DieType integer selects the death
        // animation: 0 for Hurt, 1 for HitCar, 2 for HitFly.
        if (turnTweener_ != null) {
            turnTweener_.Kill();
        }
        if (cameraTurnTweener_ != null) {
            cameraTurnTweener_.Kill();
        }
        if (IsOpInAir) {
            Holoville.HOTween.HOTween.To(opTrans_, 0.1f,
                         new Holoville.HOTween.TweenParms()
                               .Prop("localPosition", new Holoville.HOTween.Plugins.PlugVector3Y(0f))
                               .Ease(Holoville.HOTween.EaseType.Linear));
        }
        switch (type) {
            case DeathType.Hurt:
                playerAnimator.SetInteger("DieType", 0);
                playerFxController_.PlayDieFx();
                break;
            case DeathType.HitFly:
                playerAnimator.SetInteger("DieType", 2);
                // HitFly also moves the op's last child back and up; Revive and Reset return it to
                // zero.
                var child = GlobalRef.GetPlayerOp().GetChild(GlobalRef.GetPlayerOp().childCount - 1);
                Holoville.HOTween.HOTween.To(child, 0.2f,
                        new Holoville.HOTween.TweenParms()
                                .Prop("localPosition", new Vector3(0, 0.24f, -0.3f))
                                .Ease(Holoville.HOTween.EaseType.Linear));
                break;
            case DeathType.HitCar:
                playerAnimator.SetInteger("DieType", 1);
                break;
        }
        playerAnimator.SetTrigger("Die");
        dieType_ = type;
    }

    /*
     *  复活回复动作
     */
    public void Revive() {
        // HOTween.Pause with no arguments pauses every running tween, not only this component's,
        // before the op is placed on the revive lane: Middle at x 0, Left at −LaneWidth, Right at
        // +LaneWidth.
        if (dieType_ == DeathType.HitFly) {
            Transform dest = GlobalRef.GetPlayerOp().GetChild(GlobalRef.GetPlayerOp().childCount - 1);
            dest.localPosition = Vector3.zero;
        }
        playerAnimator.Play("Run");
        Holoville.HOTween.HOTween.Pause();
        if (GlobalRef.revivePos == LanePosition.Middle) {
            opTrans_.localPosition = Vector3.zero;
        } else if (GlobalRef.revivePos == LanePosition.Left) {
            opTrans_.localPosition = new Vector3(-GameConfig.LaneWidth, 0f, 0f);
        } else if (GlobalRef.revivePos == LanePosition.Right) {
            opTrans_.localPosition = new Vector3(GameConfig.LaneWidth, 0f, 0f);
        }
        LanePos = GlobalRef.revivePos;
        opTrans_.localRotation = Quaternion.identity;
        cameraController_.Reset();
        IsSingleLane = false;
        GlobalRef.revivePos = LanePosition.Middle; //将复活位置修改为默认中间的位置
    }

    /*
     *  重置动作
     */
    public void Reset() {
        // Returns the player to its start pose: the stun and pending invokes are cleared, the
        // animator is rebound, the root goes to a fixed position and rotation at scale 1.3 until
        // AniStartRun shrinks it, and camera following stays off until SetCanMoveCamera.
        if (dieType_ == DeathType.HitFly) {
            Transform dest = GlobalRef.GetPlayerOp().GetChild(GlobalRef.GetPlayerOp().childCount - 1);
            dest.localPosition = Vector3.zero;
        }
        CancelInvoke();
        _isDizziness = false;
        _DizzToDeath = false;
        IsFly = false;
        opTrans_.localPosition = Vector3.zero;
        opTrans_.localRotation = Quaternion.identity;
        // The camera height goes back to the origin recorded by SetCanMoveCamera.
        if (cameraPosTrans_) {
            cameraPosTrans_.localPosition = new Vector3(cameraPosTrans_.localPosition.x, cameraPosOriginLocalY_,
                cameraPosTrans_.localPosition.z);
        }

        if (!playerAnimator.enabled) {
            SetAnimatorEnable(true);
        }
        playerAnimator.Rebind();

        if (IsClimbing) {
            playerAnimator.SetFloat("RunType", (int)RunType.Normal);
            playerAnimator.SetBool("Climb", false);
            playerController_.RestoreRunSpeed();
        }
        IsSingleLane = false;
        opTrans_.localPosition = Vector3.zero;
        selfTrans_.localScale = Vector3.one * 1.3f;
        _changeLocalScale = false;
        shadowTrans_.localPosition = Vector3.zero;
        selfTrans_.position = new Vector3(-10.165f, 0.0267f, -1.984f);
        selfTrans_.rotation = Quaternion.Euler(0f, 90f, 0f);
        selfTrans_.gameObject.SetActive(false);
        selfTrans_.gameObject.SetActive(true);
        SetCantMoveCamera();
    }

    public void StartBigJump() {
        // The spring sound plays even when a big jump is already running. The op's local y is
        // pulled to 0 in 0.1 s, and LateUpdate leaves the height alone while BigJump is set.
        AudioManager.Instanse().SetGameSoundEffect("Spring");
        if (IsBigJumping) {
            return;
        }
        playerAnimator.SetBool("BigJump", true);
        playerAnimator.CrossFade(NameHashUtil.bigJumpStartHash, 0.05f);

        Holoville.HOTween.HOTween.To(opTrans_, 0.1f,
                  new Holoville.HOTween.TweenParms()
                        .Prop("localPosition", new Holoville.HOTween.Plugins.PlugVector3Y(0f))
                        .Ease(Holoville.HOTween.EaseType.Linear));
    }

    public void StopBigJump() {
        if (!IsBigJumping) {
            return;
        }
        playerAnimator.SetBool("BigJump", false);
    }

    public void StartFly() {
        // Both IsFly and the Animator's Fly bool guard against a second start. The op rises to
        // local y 0.8 over 0.5 s, and 0.4 s in, delayPlayFly passes 3 to BackupRunSpeed and starts
        // the fly effect.
        if (IsBigBallFly) {
            return;
        }
        if (IsFly) {
            return;
        }
        playerAnimator.SetBool("Fly", true);
        cameraController_.EnterBigBallView(0.5f);
        Invoke("delayPlayFly", 0.4f);
        Holoville.HOTween.HOTween.To(opTrans_, 0.5f,
                         new Holoville.HOTween.TweenParms()
                               .Prop("localPosition", new Holoville.HOTween.Plugins.PlugVector3Y(0.8f)));

        IsFly = true;
    }

    private void delayPlayFly() {
        playerController_.BackupRunSpeed(3f);
        playerFxController_.PlayFlyFx();
    }

    public void StopFlyFly() {
        // Needs both fly flags to be set. Turns on the child object named
        // SetObstacleDisableCollider for 0.3 s, restores the run speed and lowers the op back to
        // local y 0 over 0.5 s.
        if (!IsBigBallFly) {
            return;
        }
        if (!IsFly) {
            return;
        }
        GlobalRef.GetPlayerCollider().Find("SetObstacleDisableCollider").gameObject.SetActive(true);
        Invoke("EndofDisableOb", 0.3f);
        playerAnimator.SetBool("Fly", false);
        cameraController_.ExitBigBallView(0.5f);
        playerFxController_.StopFlyFx();
        playerController_.RestoreRunSpeed();
        Holoville.HOTween.HOTween.To(opTrans_, 0.5f,
                         new Holoville.HOTween.TweenParms()
                               .Prop("localPosition", new Holoville.HOTween.Plugins.PlugVector3Y(0.0f)));

        IsFly = false;
    }

    private void EndofDisableOb() {
        GlobalRef.GetPlayerCollider().Find("SetObstacleDisableCollider").gameObject.SetActive(false);
    }

    public void EnterCliff() {
        // Climbing passes 30% of the current run speed to BackupRunSpeed; ExitCliff, and Reset
        // when still climbing, call RestoreRunSpeed.
        playerAnimator.SetFloat("RunType", (int)RunType.Climb);
        playerAnimator.SetBool("Climb", true);
        playerAnimator.CrossFade(NameHashUtil.climbStartHash, 0.05f);
        cameraController_.EnterXuanyaView(2.5f);
        playerController_.BackupRunSpeed(playerController_.CurRunSpeed * 0.3f);
    }

    public void ExitCliff() {
        playerAnimator.SetFloat("RunType", (int)RunType.Normal);
        playerAnimator.SetBool("Climb", false);
        cameraController_.ExitXuanyaView(1.5f);
        playerController_.RestoreRunSpeed();
    }

    public void StartSpeedUp() {
        // Only the start is guarded; EndSpeedUp always stops the effect and restores the run
        // speed.
        if (IsSpeedUp) {
            return;
        }
        playerAnimator.SetBool("SpeedUp", true);
        playerController_.BackupRunSpeed(GameConfig.JiasudaoSpeed);
        playerFxController_.PlayBoostFx();
        AudioManager.Instanse().SetGameSoundEffect("Boost");
    }

    public void EndSpeedUp() {
        playerAnimator.SetBool("SpeedUp", false);
        playerFxController_.StopBoostFx();
        playerController_.RestoreRunSpeed();
    }

    public void StartHuaSuo() {
        // Centres the op and the camera over 0.2 s and locks the lane to Middle with IsSingleLane,
        // so Left and Right do nothing until StopHuoSuo.
        if (turnTweener_ != null) {
            turnTweener_.Kill();
        }
        Holoville.HOTween.HOTween.To(opTrans_, 0.2f,
            new Holoville.HOTween.TweenParms().Prop("localPosition", Vector3.zero));
        Holoville.HOTween.HOTween.To(cameraTrans_, 0.2f,
            new Holoville.HOTween.TweenParms().Prop("localPosition", Vector3.zero));
        Holoville.HOTween.HOTween.To(cameraTrans_, 0.2f,
            new Holoville.HOTween.TweenParms().Prop("localRotation", Vector3.zero));
        LanePos = LanePosition.Middle;
        IsSingleLane = true;
        playerAnimator.SetBool("HuaSuo", true);
        playerAnimator.CrossFade(NameHashUtil.huaSuoHash, 0.1f);
    }



    public void StopHuoSuo() {
        // LanePos stays at Middle, which matches the op's centred x.
        IsSingleLane = false;
        playerAnimator.SetBool("HuaSuo", false);
    }

    public void SetOctupsState(bool inFight) {
        // Turns the run animation off while inFight is true.
        playerAnimator.SetBool("run", !inFight);
    }
    #region animator

    public void SetThrow() {
        playerAnimator.SetTrigger("Throw");
    }

    public void SetAnimatorComponent(Animator ani) {
        // Must be called before any method or property that reads playerAnimator.
        playerAnimator = ani;
    }

    #endregion
    /// <summary>
    /// Records the camera's current local y as the origin for height following; SetCameraPos must
    /// have run first.
    /// </summary>
    public void SetCanMoveCamera() {
        canMoveCamera = true;
        cameraPosOriginLocalY_ = cameraPosTrans_.localPosition.y;
    }

    public void SetCantMoveCamera() {
        canMoveCamera = false;
    }

    #endregion
}
