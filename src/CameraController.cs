/*
 * Drives the main camera through a scripted intro, a gameplay rig and several situational views.
 * StartRun fires the animator trigger, and 2.5 seconds later SetParent moves cameraParent onto the
 * camera, parents the camera under it, turns off the animator and tweens the rig to the game pose.
 * It then tells the op controller, game manager and player controller to begin play. The
 * Enter/Exit view methods tween the camera's local pose toward marker children found in Awake, or
 * back to the rig origin. SetRevive and Update fade the quadmat overlay from opaque black to
 * clear, then notify the game manager.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Set by the latest Awake; Instanse() returns null before any instance has woken.
    /// </summary>
    static CameraController _instanse;

    Transform selfTrans_;

    /// <summary>
    /// Markers are children of cameraParent found by name in Awake; Find returns null for a missing
    /// name, and the view method that reads it would then throw.
    /// </summary>
    Transform initViewPos_;
    Transform xuanyaViewPos_;
    Transform sideViewPos_;
    Transform FlyViewPos;
    Transform pitDieViewPos_;
    Transform huaSuoViewPos_;
    Transform _homeViewPos;

    IHOTweenComponent turnTweener_;
    /// <summary>
    /// Keep the sequences started by TweenCameraY so that the next call can kill them before it
    /// builds new ones.
    /// </summary>
    IHOTweenComponent cameraYPosTweener_;
    IHOTweenComponent cameraYRotTweener_;
    Vector3 _localHomePos = new Vector3(0.0f, 0.25f, 124.912f);
    Vector3 _localGamePos = new Vector3(0.0f, 0.25f, -0.45f);
    /// <summary>
    /// With _cameraPosx and _cameraPosy as Euler x and y angles, this is the local pose SetPot
    /// tweens the rig to.
    /// </summary>
    Vector3 _cameraGamePos = new Vector3(0.0f, 0.408f, -0.472f);

    const float _cameraPosx = 16.668f;
    const float _cameraPosy = -0.059f;

    Transform _cameraPos;
    Animator _ani;

    /// <summary>
    /// Must be assigned before Awake runs, because Awake searches it for every view marker.
    /// </summary>
    public Transform cameraParent;

    public static CameraController Instanse()
    {
        return _instanse;
    }

    public Transform SelfTrans
    {
        get
        {
            return selfTrans_;
        }
        private set
        {
            selfTrans_ = value;
        }
    }

    public Transform CameraPos
    {
        get { return _cameraPos; }
        private set { _cameraPos = value; }
    }

    public Renderer quadmat;
    Camera _camera;
    bool _revive;
    float _reviveTime;

    void Awake()
    {
        _instanse = this;
        selfTrans_ = transform;
        _camera = GetComponent<Camera>();
        _ani = GetComponent<Animator>();
        initViewPos_ = cameraParent.Find("InitViewPos");
        xuanyaViewPos_ = cameraParent.Find("XuanyaViewPos");
        sideViewPos_ = cameraParent.Find("SideViewPos");
        FlyViewPos = cameraParent.Find("FlyViewPos");
        pitDieViewPos_ = cameraParent.Find("PitDieViewPos");
        huaSuoViewPos_ = cameraParent.Find("HuaSuoViewPos");
        _homeViewPos = cameraParent.Find("HomeViewPos");
    }

    /// <summary>
    /// Started by StartRun; waits for the intro animation, then puts cameraParent on the camera's
    /// world pose so that parenting keeps the camera where it is. The animator is turned off after
    /// parenting so it no longer writes the camera transform.
    /// </summary>
    IEnumerator SetParent()
    {
        yield return new WaitForSeconds(2.5f);  
        cameraParent.position = selfTrans_.position;
        cameraParent.rotation = selfTrans_.rotation;
        selfTrans_.SetParent(cameraParent);
        // _cameraPos is now cameraParent itself, the object SetPot tweens.
        _cameraPos = selfTrans_.parent;
        _ani.enabled = false;
        SetPot();
        GlobalRef.GetOpController().SetCameraPos();
        // Waits one frame after placing the camera before the game switches to Play and the player
        // starts running.
        yield return null;
        GlobalRef.GetGameManager().StartControllerStatus(GameStatus.Play);
        GlobalRef.GetPlayerController().StartNormalRun();
    }

    /// <summary>
    /// Turns input on and starts the run, then glides the camera back to its parent origin over 0.5
    /// s.
    /// </summary>
    void OnTweenToPlayViewFinished()
    {
        GlobalRef.GetInputController().SetInputEnable(true);
        GlobalRef.GetGameManager().StartToRun();
        HOTween.To(selfTrans_, 0.5f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear));
        HOTween.To(selfTrans_, 0.5f, new TweenParms().Prop("localRotation", Quaternion.identity).Ease(EaseType.Linear));
    }

    /// <summary>
    /// Moves the rig to the game pose in 0.4 s and schedules SetOpCanMoveCameraa for the same
    /// moment, so the op controller may move the camera only once the rig arrives; the method is
    /// invoked by its name string, so a rename would stop the call.
    /// </summary>
    void SetPot()
    {
        Invoke("SetOpCanMoveCameraa", 0.4f);
        HOTween.To(_cameraPos, 0.4f, new TweenParms().Prop("localPosition", _cameraGamePos).Ease(EaseType.Linear));
        HOTween.To(_cameraPos, 0.4f, new TweenParms().Prop("localRotation", Quaternion.Euler(_cameraPosx, _cameraPosy, 0)).Ease(EaseType.Linear));
    }

    /// <summary>
    /// Detaches the camera, sets a fixed world pose and a 50 degree field of view, and turns the
    /// animator back on through StopRun. Turning the GameObject off and on also stops running
    /// coroutines, so a pending SetParent is dropped.
    /// </summary>
    public void ResetCameraPos()
    {
        selfTrans_.SetParent(null);
        selfTrans_.position = new Vector3(-9.352f, 0.249f, -1.906f);
        selfTrans_.rotation = Quaternion.Euler(-0.486f, 270f, 0);
        _camera.fieldOfView = 50;
        StopRun();
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    void SetOpCanMoveCameraa()
    {
        GlobalRef.GetOpController().SetCanMoveCamera();
    }

    /// <summary>
    /// The "ani" trigger plays the intro; SetParent takes over after 2.5 s.
    /// </summary>
    public void StartRun()
    {
        _ani.SetTrigger("ani");
        StartCoroutine(SetParent());
    }

    public void StopRun()
    {
        _ani.enabled = true;
    }

    /// <summary>
    /// Snaps the camera to its parent origin at once; any tween still running on selfTrans_ can
    /// move it again.
    /// </summary>
    public void Reset()
    {
        selfTrans_.localPosition = Vector3.zero;
        selfTrans_.localRotation = Quaternion.identity;
    }

    public void TweenToPlayView()
    {
    }

    /// <summary>
    /// Raises the camera by deltaHeight and pitches it by deltaAngle over transitionTime, holds for
    /// duration, then returns to y 0 and identity rotation over transitionTime. Example: (0.1, 10,
    /// 2, 0.5) reaches y 0.1 at 0.5 s, holds until 2.5 s and is back at 3 s. Position and rotation
    /// run as two parallel sequences, and earlier sequences are killed first so the tweens don't
    /// fight.
    /// </summary>
    public void TweenCameraY(float deltaHeight, float deltaAngle, float duration, float transitionTime)
    {
        if (cameraYPosTweener_ != null)
        {
            cameraYPosTweener_.Kill();
        }
        if (cameraYRotTweener_ != null)
        {
            cameraYRotTweener_.Kill();
        }

        TweenParms posTweenParams = new TweenParms().Prop("localPosition", new PlugVector3Y(deltaHeight)).Ease(EaseType.Linear);
        TweenParms rotTweenParams = new TweenParms().Prop("localRotation", new PlugQuaternion(new Vector3(deltaAngle, 0.0f, 0.0f))).Ease(EaseType.Linear);

        Sequence cameraYPosSequence = new Sequence();
        cameraYPosSequence.Append(HOTween.To(selfTrans_, transitionTime, posTweenParams));
        cameraYPosSequence.AppendInterval(duration);
        // The return legs reuse the same parameter objects, with NewProp swapping in the new
        // target.
        cameraYPosSequence.Append(HOTween.To(selfTrans_, transitionTime, posTweenParams.NewProp("localPosition", new PlugVector3Y(0))));
        cameraYPosSequence.Play();

        Sequence cameraYRotSequence = new Sequence();
        cameraYRotSequence.Append(HOTween.To(selfTrans_, transitionTime, rotTweenParams));
        cameraYRotSequence.AppendInterval(duration);
        cameraYRotSequence.Append(HOTween.To(selfTrans_, transitionTime, rotTweenParams.NewProp("localRotation", Quaternion.identity)));
        cameraYRotSequence.Play();

        cameraYPosTweener_ = cameraYPosSequence;
        cameraYRotTweener_ = cameraYRotSequence;
    }

    /// <summary>
    /// Tweens only local y and z toward the Xuanya marker, through separate Y and Z plugins, and
    /// leaves x where it is.
    /// </summary>
    public void EnterXuanyaView(float trasitionTime)
    {
        HOTween.To(selfTrans_, trasitionTime, new TweenParms().Prop("localPosition", new PlugVector3Y(xuanyaViewPos_.localPosition.y)).Ease(EaseType.Linear));
        HOTween.To(selfTrans_, trasitionTime, new TweenParms().Prop("localPosition", new PlugVector3Z(xuanyaViewPos_.localPosition.z)).Ease(EaseType.Linear));
        HOTween.To(selfTrans_, trasitionTime, new TweenParms().Prop("localRotation", xuanyaViewPos_.localRotation).Ease(EaseType.Linear));
    }

    /// <summary>
    /// Brings y and z back to 0 and rotation to identity; x is not touched.
    /// </summary>
    public void ExitXuanyaView(float trasitionTime)
    {
        HOTween.To(selfTrans_, trasitionTime, new TweenParms().Prop("localPosition", new PlugVector3Y(0.0f)).Ease(EaseType.Linear));
        HOTween.To(selfTrans_, trasitionTime, new TweenParms().Prop("localPosition", new PlugVector3Z(0.0f)).Ease(EaseType.Linear));
        HOTween.To(selfTrans_, trasitionTime, new TweenParms().Prop("localRotation", Quaternion.identity).Ease(EaseType.Linear));
    }

    /// <summary>
    /// The side, pit-die, huasuo and home views tween the full local pose to their marker, and
    /// their Exit methods go back to zero position and identity rotation.
    /// </summary>
    public void EnterSideView(float trasitionTime)
    {
        HOTween.To(selfTrans_, trasitionTime, new TweenParms().Prop("localPosition", sideViewPos_.localPosition).Ease(EaseType.Linear));
        HOTween.To(selfTrans_, trasitionTime, new TweenParms().Prop("localRotation", sideViewPos_.localRotation).Ease(EaseType.Linear));
    }

    public void ExitSideView(float trasitionTime)
    {
        HOTween.To(selfTrans_, trasitionTime, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear));
        HOTween.To(selfTrans_, trasitionTime, new TweenParms().Prop("localRotation", Quaternion.identity).Ease(EaseType.Linear));
    }

    /// <summary>
    /// Keeps the camera's current local x, read once when the tween starts; y, z and rotation come
    /// from the fly marker.
    /// </summary>
    public void EnterBigBallView(float transitionTime = 1.0f)
    {
        HOTween.To(selfTrans_, transitionTime, new TweenParms().Prop("localPosition", new Vector3(selfTrans_.localPosition.x, FlyViewPos.localPosition.y, FlyViewPos.localPosition.z)).Ease(EaseType.Linear));
        HOTween.To(selfTrans_, transitionTime, new TweenParms().Prop("localRotation", FlyViewPos.localRotation).Ease(EaseType.Linear));
    }

    /// <summary>
    /// Brings y and z back to 0 and keeps the current x.
    /// </summary>
    public void ExitBigBallView(float transitionTime = 1.0f)
    {
        HOTween.To(selfTrans_, transitionTime, new TweenParms().Prop("localPosition", Vector3.right * selfTrans_.localPosition.x).Ease(EaseType.Linear));
        HOTween.To(selfTrans_, transitionTime, new TweenParms().Prop("localRotation", Quaternion.identity).Ease(EaseType.Linear));
    }

    public void EnterPitDieView(float transitionTime = 1.0f)
    {
        HOTween.To(selfTrans_, transitionTime, new TweenParms().Prop("localPosition", pitDieViewPos_.localPosition).Ease(EaseType.Linear));
        HOTween.To(selfTrans_, transitionTime, new TweenParms().Prop("localRotation", pitDieViewPos_.localRotation).Ease(EaseType.Linear));
    }

    public void ExitPitDieView(float transitionTime = 1.0f)
    {
        HOTween.To(selfTrans_, transitionTime, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear));
        HOTween.To(selfTrans_, transitionTime, new TweenParms().Prop("localRotation", Quaternion.identity).Ease(EaseType.Linear));
    }

    public void EnterHuaSuoView(float transitionTime = 1.0f)
    {
        HOTween.To(selfTrans_, transitionTime, new TweenParms().Prop("localPosition", huaSuoViewPos_.localPosition).Ease(EaseType.Linear));
        HOTween.To(selfTrans_, transitionTime, new TweenParms().Prop("localRotation", huaSuoViewPos_.localRotation).Ease(EaseType.Linear));
    }

    public void ExitHuaSuoView(float transitionTime = 1.0f)
    {
        HOTween.To(selfTrans_, transitionTime, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear));
        HOTween.To(selfTrans_, transitionTime, new TweenParms().Prop("localRotation", Quaternion.identity).Ease(EaseType.Linear));
    }

    public void EnterHomeView(float transitionTime = 1.0f)
    {
        HOTween.To(selfTrans_, transitionTime, new TweenParms().Prop("localPosition", _homeViewPos.localPosition).Ease(EaseType.Linear));
        HOTween.To(selfTrans_, transitionTime, new TweenParms().Prop("localRotation", _homeViewPos.localRotation).Ease(EaseType.Linear));
    }

    /// <summary>
    /// Uses fixed durations of 0.5 s for position and 0.4 s for rotation, whatever transitionTime
    /// is passed.
    /// </summary>
    public void ExitHomeView(float transitionTime = 1.0f)
    {
        HOTween.To(selfTrans_, 0.5f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear));
        HOTween.To(selfTrans_, 0.4f, new TweenParms().Prop("localRotation", Quaternion.identity).Ease(EaseType.Linear));
    }

    /// <summary>
    /// Makes the overlay opaque black and records the start time that Update fades from.
    /// </summary>
    public void SetRevive()
    {
        quadmat.material.color = new Color(0, 0, 0, 1);
        _revive = true;
        _reviveTime = Time.time;
    }

    void Update()
    {
        if (!_revive)
        {
            return;
        }
        // Alpha falls by 5 per second: after 0.1 s it is 1 - 0.5 = 0.5, and it reaches 0 at 0.2 s.
        quadmat.material.color = new Color(0, 0, 0, 1 - (Time.time - _reviveTime) * 5);
        // Past 0.2 s the overlay is made fully clear and EndofRevive is called; clearing _revive
        // makes that happen only once per SetRevive.
        if (Time.time - _reviveTime > 0.2f)
        {
            quadmat.material.color = new Color(0, 0, 0, 0);
            _revive = false;
            GlobalRef.GetGameManager().EndofRevive();
        }
    }
}
