/*
 * Moves a piece back along its RunnerPath when the player enters. It sets the animator's Play flag
 * and starts StartMove by name, which moves rootTrans from the nearest main spline point toward TF
 * 0 and then along the previous spline. While this component is enabled, it is subscribed to the
 * pause and resume events, which halt the walk and set the animator's speed to 0. OnDespawned,
 * which the pool sends, stops the walk and restores the pose saved when the walk began.
 */
using UnityEngine;
using System.Collections;

public class PathMoveTrigger : MonoBehaviour
{
    public Transform rootTrans;
    public Animator animator;

    public RunnerPath ownerPath;

	/// <summary>
	/// The pose at the start of StartMove; _startSaved says whether OnDespawned should restore it.
	/// </summary>
	private Vector3 _startPos;
	private Quaternion _startRot;
	private bool _startSaved;
	
    private bool isPaused_;

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        if (null != animator)
        {
            animator.SetBool("Play", true);
        }

        StartCoroutine("StartMove");
    }

    void OnDespawned()
    {
        if (null != animator)
        {
            animator.SetBool("Play", false);
            animator.speed = 1.0f;
        }

        StopCoroutine("StartMove");

        isPaused_ = false;
		
		// Restores the pose saved in StartMove so the pooled piece starts fresh; a piece that never
		// moved keeps its pose.
		if (_startSaved)
		{
			rootTrans.position = _startPos;
			rootTrans.rotation = _startRot;
			_startSaved = false;
		}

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
            animator.speed = 0.0f;
        }
    }

    void ResumeMove()
    {
        isPaused_ = false;
        if (null != animator)
        {
            animator.speed = 1.0f;
        }
    }

    IEnumerator StartMove()
    {
		_startPos = rootTrans.position;
		_startRot = rootTrans.rotation;
		_startSaved = true;
		
        // The pose is saved before this check, so even a piece without a path is restored on
        // despawn.
        if (null == ownerPath)
        {
            yield break;
        }
        CurvySplineBase curSpline = ownerPath.mainSpline;
        CurvySplineBase preSpline = ownerPath.prevSpline;

        float curTF_ = curSpline.GetNearestPointTF(rootTrans.position);

        // Direction -1 moves toward TF 0, the reverse of HouziRunTrigger's walk.
        int curDir_ = -1;

        Vector3 newPos = Vector3.zero;

        // -100 marks xLen as not yet measured. The first step stores the X gap between the piece
        // and the spline point: a piece at x 3 with the point at x 1 gives 2, and the piece keeps
        // that sideways offset.
        float xLen = -100.0f;

        // A pause holds the piece where it is until the game resumes.
        while (null != curSpline)
        {
            if (isPaused_)
            {
                yield return null;
                continue;
            }
            // The step follows each frame's deltaTime.
            float deltaDis = 0.7f * Time.deltaTime;
            newPos = curSpline.MoveBy(ref curTF_, ref curDir_, deltaDis, CurvyClamping.PingPong);

            if (xLen < -99.0f)
            {
                xLen = rootTrans.position.x - newPos.x;
            }

            // Direction 1 after MoveBy means PingPong has turned the move back past TF 0. The walk
            // continues from TF 1 of the previous spline, still heading toward its start.
            if (curDir_ == 1)
            {
                curTF_ = 1.0f;
                curDir_ = -1;
                curSpline = preSpline;
                if (null == curSpline)
                {
                    // With no previous spline, the walk ends where the piece stands.
                    yield break;
                }
                newPos = curSpline.MoveBy(ref curTF_, ref curDir_, deltaDis, CurvyClamping.PingPong);
            }
            // The offset is added along world X, whatever the spline's orientation.
            rootTrans.position = newPos + Vector3.right * xLen;
            rootTrans.rotation = curSpline.GetOrientationFast(curTF_);
            yield return null;
        }
    }	
}
