using UnityEngine;

using Holoville.HOTween;

using Holoville.HOTween.Plugins.Core;

using Holoville.HOTween.Plugins;

/// <summary>
/// Moves opTrans sideways in a loop once the player reaches the trigger.
/// </summary>
public class HorizontalMoveTrigger : MonoBehaviour {

    public float loopTime = 2.0f;
    public Transform opTrans;

    private IHOTweenComponent moveTweener_;

    private Vector3 originOpLocalPos_;

    private bool isMoving_;

    // Use this for initialization
    void Start()
    {
        originOpLocalPos_ = opTrans.localPosition;
        float x = opTrans.localPosition.x;
        Vector3[] path = null;
        // A piece in the middle lane sways 0.2 either way, and the direction is picked at random.
        // A piece in a side lane only moves 0.2 toward the middle. The points are offsets from the
        // piece's own position.
        if (x == 0)
        {
            if (Random.Range(0.0f, 1.0f) < 0.5f)
            {
                path = new Vector3[] { new Vector3(-GameConfig.LaneWidth, 0, 0), new Vector3(GameConfig.LaneWidth, 0, 0)};
            }
            else
            {
                path = new Vector3[] { new Vector3(GameConfig.LaneWidth, 0, 0), new Vector3(-GameConfig.LaneWidth, 0, 0)};
            }
        }
        else if (x > 0)
        {
            path = new Vector3[] { new Vector3(-GameConfig.LaneWidth, 0, 0)};
        }
        else if (x < 0)
        {
            path = new Vector3[] { new Vector3(GameConfig.LaneWidth, 0, 0)};
        }
        for (int i = 0; i < path.Length; ++i)
        {
            path[i] += originOpLocalPos_;
        }

        // ClosePath brings the tween back to its start point each loop. AutoKill(false) keeps the
        // tweener alive so it can be restarted after pooling.
        moveTweener_ = HOTween.To(opTrans, loopTime, new TweenParms()
                    .Prop("localPosition", new PlugVector3Path(path, PathType.Linear).ClosePath())
                    .Ease(EaseType.Linear).Loops(-1).AutoKill(false));

        // The tween stays idle until the player reaches the trigger.
        moveTweener_.Pause();
    }

    void OnEnable()
    {
        GameManager gameManager = GlobalRef.GetGameManager();
        if(null != gameManager)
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
        if (null != moveTweener_)
        {
            moveTweener_.Pause();
        }
    }

    void ResumeMove()
    {
        // Only a tween that the player has started, and that is paused, is resumed.
        if (null != moveTweener_ && isMoving_ && moveTweener_.isPaused)
        {
            moveTweener_.Play();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        moveTweener_.Restart();
        isMoving_ = true;

    }

	/// <summary>
	/// The pool calls this on despawn. Resetting the position lets the piece be reused from its
	/// starting state.
	/// </summary>
	void OnDespawned() {
		moveTweener_.Pause();
		isMoving_ = false;
		opTrans.localPosition = originOpLocalPos_;
	}
}
