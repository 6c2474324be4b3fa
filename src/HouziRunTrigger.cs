/*
 * When the player enters, starts a monkey running along its path: it sets the Animator's Play
 * flag, plays the "Monkey" effect and starts the StartMove coroutine. StartMove moves rootTrans
 * along the path's main spline and then its next spline. While this component is enabled, it is
 * subscribed to the game's pause and resume events, which freeze the walk and disable the
 * animator. StopMove, which HouziRunKickTrigger calls, and OnDespawned both stop the coroutine by
 * name.
 */
using UnityEngine;
using System.Collections;

public class HouziRunTrigger : MonoBehaviour
{
    public Transform rootTrans;
    public Animator animator;

    public RunnerPath ownerPath;

    /// <summary>
    /// Read by StartMove each frame; while true, the walk waits without moving.
    /// </summary>
    private bool isPaused_;

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        animator.SetBool("Play", true);

        // Started by its name so that StopCoroutine("StartMove") in StopMove and OnDespawned can
        // stop it.
        StartCoroutine("StartMove");

        AudioManager.Instanse().SetGameSoundEffect("Monkey");
    }

    void OnDespawned()
    {
        animator.SetBool("Play", false);
        // Stops the walk and clears the pause flag, but the monkey's position and rotation are
        // left where the walk reached.
        StopCoroutine("StartMove");

        isPaused_ = false;

    }

    void OnEnable()
    {
        GameManager gameManager = GlobalRef.GetGameManager();
        if (null != gameManager)
        {
            gameManager.OnGamePause += PauseMove;
            gameManager.OnGameResume += ResumeMove;
        }
    }

    void OnDisable()
    {
        GameManager gameManager = GlobalRef.GetGameManager();
        if (null != gameManager)
        {
            gameManager.OnGamePause -= PauseMove;
            gameManager.OnGameResume -= ResumeMove;
        }
    }

    void PauseMove()
    {
        isPaused_ = true;
        if (null != animator)
        {
            animator.enabled = false;
        }
    }

    void ResumeMove()
    {
        isPaused_ = false;
        if (null != animator)
        {
            animator.enabled = true;
        }
    }

    IEnumerator StartMove()
    {
        CurvySplineBase curSpline = ownerPath.mainSpline;
        CurvySplineBase nextSpline = ownerPath.nextSpline;

        // The walk begins at the main spline point nearest the monkey, not at TF 0.
        float curTF_ = curSpline.GetNearestPointTF(rootTrans.position);

        int curDir_ = 1;

        Vector3 newPos = Vector3.zero;

        // A pause holds the monkey where it is until the game resumes.
        while (null != curSpline)
        {
            if (isPaused_)
            {
                yield return null;
                continue;
            }
            // The step follows each frame's deltaTime.
            float deltaDis = 0.2f * Time.deltaTime;
            // At 30 frames per second, deltaDis is about 0.2 × 0.033 ≈ 0.0067 per frame.
            newPos = curSpline.MoveBy(ref curTF_, ref curDir_, deltaDis, CurvyClamping.PingPong);

            // A direction of -1 after MoveBy means PingPong clamping has turned the move back at
            // the spline's end. The walk then continues from TF 0 of the next spline, going
            // forward.
            if (curDir_ == -1)
            {
                curTF_ = 0.0f;
                curDir_ = 1;
                curSpline = nextSpline;
                // With no next spline, the coroutine ends and the monkey stays at the last
                // position set.
                if (null == curSpline)
                {
                    yield return null;
                    yield break;
                }
                newPos = curSpline.MoveBy(ref curTF_, ref curDir_, deltaDis, CurvyClamping.PingPong);
            }
            rootTrans.position = newPos;
            // The rotation follows the spline's orientation at the current TF, so the monkey faces
            // along its path.
            rootTrans.rotation = curSpline.GetOrientationFast(curTF_);
            yield return null;
        }

		yield return null;
    }

    public void StopMove()
    {
        StopCoroutine("StartMove");
    }
}
