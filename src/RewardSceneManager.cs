/*
 * Switches the game into and out of the ShotReward reward scene behind a screen fade. Start waits
 * until the game status leaves None, then hides the ShotReward child and gathers managers, polling
 * each frame until the player and camera controllers exist. Entering or exiting starts a fade and
 * attaches a one-shot handler to the fade-out-finished event. On entry the handler backs up the
 * player pose, pauses, and shows the reward UI and scene. On exit it restores the pose and
 * resumes.
 */
using System.Collections;
using UnityEngine;

public class RewardSceneManager : MonoBehaviour
{
    
  
    /// <summary>
    /// Root of the ShotReward child; kept inactive except while the reward scene is shown.
    /// </summary>
    private GameObject shotRewardSceneRoot_;

    private GameManager gameManager_;
    private UIManager uiManager_;
    private RunnerEngine runnerEngine_;
    private PlayerController playerController_;
    private CameraController cameraController_;
    private ScreenFadeController screenFadeController_;
    private ShotRewardController shotRewardController_;

    public RunnerPath SkyRunnerPath { get; private set; }

    public RewardSceneType CurRewardSceneType { get; private set; }

    IEnumerator Start()
    {
        gameManager_ = GlobalRef.GetGameManager();
        // GlobalRef managers are read only after the game manager leaves None status.
        while (gameManager_.Status == GameStatus.None)
        {
            yield return null;
        }
        Transform myTrans = transform.Find("ShotReward");
        shotRewardController_ = myTrans.GetComponent<ShotRewardController>();
        shotRewardSceneRoot_ = myTrans.gameObject;
        shotRewardSceneRoot_.SetActive(false);

        CurRewardSceneType = RewardSceneType.None;
        uiManager_ = GlobalRef.GetUIManager();
        runnerEngine_ = GlobalRef.GetRunnerEngine();
        screenFadeController_ = GlobalRef.GetScreenFadeController();
        // Retries every frame until both controllers are available.
        while (playerController_ == null || cameraController_ == null)
        {
            playerController_ = GlobalRef.GetPlayerController();
            cameraController_ = GlobalRef.GetCameraController();
            yield return null;
        }
    }


    void Update()
    {
        // Q enters and W exits without checking CurRewardSceneType.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            EnterRewardScene(RewardSceneType.ShotReward);
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            ExitRewardScene(RewardSceneType.ShotReward);
        }
    }

    void EnterShotReward()
    {
        screenFadeController_.FadeOutInScreen();
        // Handler is attached after the fade starts and runs once the screen is fully faded out.
        screenFadeController_.onScreenFadeOutFinished += OnShotRewardEntered;

        // The type changes at once, before the fade finishes.
        CurRewardSceneType = RewardSceneType.ShotReward;
    }

    void OnShotRewardEntered()
    {
        // Unsubscribing first makes the handler run once per entry.
        screenFadeController_.onScreenFadeOutFinished -= OnShotRewardEntered;
        // Pose is saved before pausing so OnShotRewardExited can put the player back.
        playerController_.BackupPosAndRot();
        
        gameManager_.Pause();
        uiManager_.SetToShotRewardUI();
        shotRewardSceneRoot_.SetActive(true);
        shotRewardController_.Enter();
    }

    void ExitShotReward()
    {
        screenFadeController_.FadeOutInScreen();
        screenFadeController_.onScreenFadeOutFinished += OnShotRewardExited;

        CurRewardSceneType = RewardSceneType.None;
    }

    void OnShotRewardExited()
    {
        screenFadeController_.onScreenFadeOutFinished -= OnShotRewardExited;
     
        playerController_.RestorePosAndRot();
        playerController_.SetAgeless(true, 1.0f);
        gameManager_.Resume();

        uiManager_.SetToGameUI();
        shotRewardSceneRoot_.SetActive(false);
        shotRewardController_.Exit();
       
    }

    public void EnterRewardScene(RewardSceneType type)
    {
        switch (type)
        {
            // None is accepted and does nothing.
            case RewardSceneType.None:
                break;
            case RewardSceneType.ShotReward:
                EnterShotReward();
                break;
        }
    }

    public void ExitRewardScene(RewardSceneType type)
    {
        switch (type)
        {
            // None is accepted and does nothing.
            case RewardSceneType.None:
                break;
            case RewardSceneType.ShotReward:
                ExitShotReward();
                break;
        }

      

    }
}
