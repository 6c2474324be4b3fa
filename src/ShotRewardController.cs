/*
 * Runs a timing mini-game. autoSlider sweeps back and forth, indicatorSlider loops at a speed set
 * by the win count, and Update measures the gap between them. Shot freezes both sliders and judges
 * the gap against deltaThreshold. Win or Lose runs 2 seconds later, and 3 seconds after that the
 * game restarts the sweep or ends through ShotOver. Enter and Exit move the main camera between
 * cameraPos and the player's CameraPos and swap its field of view.
 */
using UnityEngine;
using Holoville.HOTween;
using UnityEngine.UI;

public class ShotRewardController : MonoBehaviour
{
    public delegate void OnShotRewardOver();
    public event OnShotRewardOver onShotRewardOver;

    public Slider autoSlider;
    public Slider indicatorSlider;
    public Image indicatorSprite;
    public GameObject winDisplayGo;
    public GameObject loseDisplayGo;
    public GameObject overDisplayGo;
    public Button shotButton;
    public Button resetButton;

    public ShotAnimationController shotAnimationController;

    public Transform cameraPos;

    public float deltaThreshold = 0.15f;
    public int maxWinCount = 3;
    public float maxOneShotTime = 10.0f;

    private IHOTweenComponent autoSliderTweener_;
    private IHOTweenComponent indicatorSliderTweener_;
    private float deltaValue_;
    private bool tweenPause_;
    private int winCount_;
    /// <summary>
    /// Seconds for one full 0-to-1 indicator sweep, indexed by winCount_, so each win speeds it up.
    /// It needs an entry for every win count below maxWinCount.
    /// </summary>
    private float[] diffucluty_ = new float[] { 3.0f, 2.0f, 1.0f };
    private RewardSceneManager rewardSceneManager_;
    private Transform playerRoot_;
    private Transform playerCameraPos_;

    private Transform mainCameraTrans_;
    private Camera mainCamera_;

    private TweenParms tweenParams_;
    private float prevFieldOfView_;

    void Update()
    {
        // Once Shot sets tweenPause_, deltaValue_ and the tint stop changing, and Shot judges the
        // gap measured on the last frame.
        if (!tweenPause_)
        {
            deltaValue_ = Mathf.Abs(autoSlider.value - indicatorSlider.value);

            if (deltaValue_ < deltaThreshold)
            {
                // The tint moves toward green as the gap closes: with threshold 0.15 and a gap of
                // 0.05, the lerp factor is 1 - 0.05/0.15, about 0.67.
                indicatorSprite.color = Color.Lerp(Color.white, Color.green, (1.0f - deltaValue_ / deltaThreshold));
            }
        }
    }

    /// <summary>
    /// The indicator starts at a random value, and every leg moves at 1/tweenEndVal units per
    /// second. With winCount_ 0 and a start of 0.4, it falls to 0 in 1.2 s, rises to 1 in 3 s and
    /// returns to 0.4 in 1.8 s, so each restart of the loop is seamless.
    /// </summary>
    private void CreateIndicatorTween()
    {
        if (indicatorSliderTweener_ != null)
        {
            indicatorSliderTweener_.Kill();
        }

        tweenParams_ = new TweenParms().Prop("value", 1.0f).Ease(EaseType.Linear);

        indicatorSprite.color = Color.white;
        indicatorSlider.value = Random.Range(0.0f, 1.0f);
        float tweenEndVal = diffucluty_[winCount_];
        float tweenToStartVal = tweenEndVal * indicatorSlider.value;
        float tweenToStartDelta = tweenEndVal - tweenToStartVal;

        Sequence s = new Sequence(new SequenceParms()
            .Loops(-1, LoopType.Restart));
        s.Append(HOTween.To(indicatorSlider, tweenToStartVal, tweenParams_.NewProp("value", 0.0f)));
        s.Append(HOTween.To(indicatorSlider, tweenEndVal, tweenParams_.NewProp("value", 1.0f)));
        s.Append(HOTween.To(indicatorSlider, tweenToStartDelta, tweenParams_.NewProp("value", indicatorSlider.value)));
        s.Play();
        indicatorSliderTweener_ = s;
    }

    private void Lose()
    {
        loseDisplayGo.SetActive(true);
        this.Invoke("ShotOver", 3.0f);

        AudioManager.Instanse().SetGameSoundEffect("Lose");
    }

    private void Win()
    {
        // winCount_ rises before the check, so with maxWinCount 3 the third win ends the game.
        ++winCount_;
        winDisplayGo.SetActive(true);
        if (winCount_ < maxWinCount)
        {
            this.Invoke("ShotAgain", 3.0f);
        }
        else
        {
            this.Invoke("ShotOver", 3.0f);
        }
        GlobalRef.GetPlayerController().Score += GameConfig.scoreEveryShot;
        GlobalRef.GetPlayerController().Coin += GameConfig.coinEveryShot;
        AudioManager.Instanse().SetGameSoundEffect("Cheer");
    }

    private void ShotAgain()
    {
        winDisplayGo.SetActive(false);
        shotButton.gameObject.SetActive(true);
        // Resumes the paused sweep and builds a fresh, faster indicator loop for the new win
        // count.
        autoSliderTweener_.Play();
        CreateIndicatorTween();
        shotAnimationController.Reset();
        tweenPause_ = false;
    }

    private void ShotOver()
    {
        winDisplayGo.gameObject.SetActive(false);
        loseDisplayGo.gameObject.SetActive(false);
        overDisplayGo.SetActive(true);
        rewardSceneManager_.ExitRewardScene(RewardSceneType.ShotReward);
    }

    public void Init()
    {
        deltaValue_ = 0.0f;
        tweenPause_ = false;
        winCount_ = 0;

        winDisplayGo.gameObject.SetActive(false);
        loseDisplayGo.gameObject.SetActive(false);
        overDisplayGo.gameObject.SetActive(false);
        resetButton.gameObject.SetActive(false);
        autoSlider.value = 0.0f;
        if (autoSliderTweener_ != null)
        {
            autoSliderTweener_.Kill();
        }
        autoSliderTweener_ = HOTween.To(autoSlider, 2.0f, new TweenParms().Prop("value", 1.0f)
            .Ease(EaseType.Linear).Loops(-1, LoopType.Yoyo));

        CreateIndicatorTween();
        shotButton.gameObject.SetActive(true);
        rewardSceneManager_ = GlobalRef.GetRewardSceneManager(); 
        playerRoot_ = GlobalRef.GetPlayerRoot();
        // The camera references are read here. Enter must run Init before moving the camera, and
        // Exit relies on these references and on prevFieldOfView_ saved by Enter.
        playerCameraPos_ = playerRoot_.Find("CameraPos");

        mainCamera_ = Camera.main;
        mainCameraTrans_ = Camera.main.transform;
    }

    public void Enter()
    {
        Init();

        if (mainCameraTrans_ != null && cameraPos != null)
        {
            mainCameraTrans_.parent = cameraPos;
            mainCameraTrans_.localPosition = Vector3.zero;
            mainCameraTrans_.localRotation = Quaternion.identity;

            prevFieldOfView_ = mainCamera_.fieldOfView;
            mainCamera_.fieldOfView = 35.0f;
        }
    }

    public void Exit()
    {
        if (mainCameraTrans_ != null && playerCameraPos_ != null)
        {
            mainCameraTrans_.parent = playerCameraPos_;
            mainCameraTrans_.localPosition = Vector3.zero;
            mainCameraTrans_.localRotation = Quaternion.identity;

            Transform playerOp = GlobalRef.GetPlayerOp();
            Vector3 op = playerOp.localPosition;
            // Only the x offset of the GetPlayerOp transform is reset; y and z are kept.
            playerOp.localPosition = new Vector3(0, op.y, op.z);

            mainCamera_.fieldOfView = prevFieldOfView_;
        }
    }

    public void Reset()
    {
        Init();
        shotAnimationController.Reset();
    }
    public void Shot()
    {
        tweenPause_ = true;
        autoSliderTweener_.Pause();
        indicatorSliderTweener_.Pause();

        if (deltaValue_ < deltaThreshold)
        {
            shotAnimationController.PlayShotAnimation(true);
            this.Invoke("Win", 2.0f);
        }
        else
        {
            shotAnimationController.PlayShotAnimation(false);
            this.Invoke("Lose", 2.0f);
        }
        // The button stays hidden until ShotAgain or Init shows it again, so it cannot start
        // another shot while one is pending.
        shotButton.gameObject.SetActive(false);
    }
}
