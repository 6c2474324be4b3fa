/*
 * Plays a shot sequence across four animators. PlayShotAnimation picks a random direction from 0
 * to 2 and triggers the shooter. Animation events passed on by the two listeners then call
 * OnKeeperKeepDoor, OnPlayerShotBall and OnDoorGoal, and each picks its clips from shotDir_ and
 * success_. The ball callback also pushes the camera to advancePos and schedules OnCelebrate 1.5 s
 * later, which cuts to celebratePos. Reset sends every animator back to idle and the camera to its
 * parent origin.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// 进球动画控制
/// </summary>
public class ShotAnimationController : MonoBehaviour
{
    public Animator shoterAnimator;
    public Animator keeperAnimator;
    public Animator ballAnimator;
    public Animator doorAnimator;

    public Transform advancePos;//镜头推进
    public Transform celebratePos;//庆祝镜头位置

    public PlayerShotEventListener playerShotEventListener;
    public BallGoalEventListener ballGoalEventListener;

    /// <summary>
    /// 0左 1中 2右
    /// </summary>
    private int shotDir_;

    /// <summary>
    /// 是否进球
    /// </summary>
    private bool success_;

    /// <summary>
    /// Start overwrites this with Camera.main's transform, so any value set in the Inspector is
    /// replaced.
    /// </summary>
    public Transform mainCamera_;

    /// <summary>
    /// Subscribes to the listeners set in the Inspector; SetPlayerEventListener subscribes again on
    /// each call, so giving it the same listener twice makes the callbacks fire twice.
    /// </summary>
    void Start()
    {
        if (playerShotEventListener != null)
        {
            playerShotEventListener.onKeeperAnimStart += OnKeeperKeepDoor;
            playerShotEventListener.onBallAnimStart += OnPlayerShotBall;
        }
        if (ballGoalEventListener != null)
        {
            ballGoalEventListener.onDoorAnimStart += OnDoorGoal;
        }

        mainCamera_ = Camera.main.transform;
    }

    /// <summary>
    /// Key hooks: T plays a shot with a 50% goal chance, R resets, and P logs five
    /// GetRandomOtherDir samples for each direction.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            if (Random.Range(0.0f, 1.0f) > 0.5f)
            {
                PlayShotAnimation(true);
            }
            else
            {
                PlayShotAnimation(false);
            }
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            Reset();
        }
        if (Input.GetKeyDown(KeyCode.P))
        {
            Debug.Log("shotDir: 0");
            for (int i = 0; i < 5; i++)
            {
                Debug.Log(GetRandomOtherDir(0));
            }
            Debug.Log("shotDir: 1");
            for (int i = 0; i < 5; i++)
            {
                Debug.Log(GetRandomOtherDir(1));
            }
            Debug.Log("shotDir: 2");
            for (int i = 0; i < 5; i++)
            {
                Debug.Log(GetRandomOtherDir(2));
            }
        }
    }

    /// <summary>
    /// On a goal the keeper dives to one of the two other directions, and on a miss he dives toward
    /// shotDir_.
    /// </summary>
    void OnKeeperKeepDoor()
    {
        if (success_)//进球，守门员往其他方向扑
        {
            keeperAnimator.SetFloat("KeepType", GetRandomOtherDir(shotDir_));
            keeperAnimator.SetTrigger("Keep");
        }
        else
        {
            keeperAnimator.SetFloat("KeepType", shotDir_);
            keeperAnimator.SetTrigger("Keep");
        }
    }

    void OnPlayerShotBall()
    {
        if (success_)//进球，进球动画
        {
            ballAnimator.SetFloat("ShezhongType", shotDir_);
            ballAnimator.SetTrigger("Shezhong");
        }
        else
        {
            // 随机投中其他动画
            int rand = Random.Range(0, 3);
            // The integer Random.Range excludes 3, so each of the three miss animations has an
            // equal chance.
            if (rand == 0)
            {
                ballAnimator.SetFloat("PianType", shotDir_);
                ballAnimator.SetTrigger("Pian");
            }
            else if (rand == 1)
            {
                ballAnimator.SetFloat("MenzhuType", shotDir_);
                ballAnimator.SetTrigger("Menzhu");
            }
            else if (rand == 2)
            {
                ballAnimator.SetFloat("PuchuType", shotDir_);
                ballAnimator.SetTrigger("Puchu");
            }
        }
        // The push-in tweens only local position, over 0.4 s.
        HOTween.To(mainCamera_, 0.4f, new TweenParms().Prop("localPosition", advancePos.localPosition));
        Invoke("OnCelebrate", 1.5f);
    }

    /// <summary>
    /// The door reacts only on a goal.
    /// </summary>
    void OnDoorGoal()
    {
        if (success_)//进球，球门动画
        {
            doorAnimator.SetFloat("GoalType", shotDir_);
            doorAnimator.SetTrigger("Goal");
        }
    }

    /// <summary>
    /// 庆祝镜头
    /// </summary>
    void OnCelebrate()
    {
        mainCamera_.localPosition = celebratePos.localPosition;
        mainCamera_.localRotation = celebratePos.localRotation;

        if (success_)
        {
            shoterAnimator.SetFloat("CelebrateType", 0);
        }
        else
        {
            shoterAnimator.SetFloat("CelebrateType", 1);
        }
        shoterAnimator.SetTrigger("Celebrate");
    }

    /// <summary>
    /// Removes curShotDir from {0,1,2} and picks one of the two left at 50/50; for example, 1
    /// leaves {0,2}. A value outside 0 to 2 removes nothing, so the result is 0 or 1.
    /// </summary>
    int GetRandomOtherDir(int curShotDir)
    {
        List<int> dirList = new List<int> { 0, 1, 2 };
        dirList.Remove(curShotDir);

        if (Random.Range(0.0f, 1.0f) < 0.5f)
        {
            return dirList[0];
        }
        else
        {
            return dirList[1];
        }
    }

    /// <summary>
    /// 射门动画
    /// </summary>
    /// <param name="success"></param>
    public void PlayShotAnimation(bool success)
    {
        // The integer Random.Range excludes the max, which gives 0, 1 or 2.
        shotDir_ = Random.Range(0, 3);
        shoterAnimator.SetFloat("PlayerShotType", shotDir_);
        shoterAnimator.SetTrigger("Shot");
        // Setting success_ after the trigger is enough, because the animator handles the trigger
        // only after this method returns.
        success_ = success;
    }

    public void SetPlayerEventListener(PlayerShotEventListener eventListener)
    {
        if (eventListener != null)
        {
            this.playerShotEventListener = eventListener;
            playerShotEventListener.onKeeperAnimStart += OnKeeperKeepDoor;
            playerShotEventListener.onBallAnimStart += OnPlayerShotBall;
        }
    }

    /// <summary>
    /// 恢复镜头
    /// </summary>
    public void Reset()
    {
        // Playing the shared idle hash jumps each animator straight to its idle state.
        shoterAnimator.Play(NameHashUtil.idleHash);
        keeperAnimator.Play(NameHashUtil.idleHash);
        ballAnimator.Play(NameHashUtil.idleHash);
        doorAnimator.Play(NameHashUtil.idleHash);

        // Puts the camera back at its parent origin, undoing the push-in and celebration moves; a
        // pending push-in or celebration cut is dropped.
        CancelInvoke("OnCelebrate");
        HOTween.Kill(mainCamera_);
        mainCamera_.localPosition = Vector3.zero;
        mainCamera_.localRotation = Quaternion.identity;
    }
}
