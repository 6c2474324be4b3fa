/*
 * Moves the player between a lane-based main spline and side splines. A head switcher acts when
 * the player leaves it: from the left or right lane it moves the player onto the matching side
 * spline, and from the middle lane it only locks lane changes. A tail switcher acts when the
 * player enters it: coming from a side spline, it returns the player to the main spline in the
 * matching lane; otherwise it just unlocks lanes. The RunnerPath is fetched from the runner engine
 * at trigger time, and both switches write into it.
 */
using UnityEngine;

public class HorizontalSplineSwitcher : MonoBehaviour {

    public enum HorizontalSwitcherType
    {
        HeadSwitcher,
        TailSwitcher
    }

    public HorizontalSwitcherType type;

    /// <summary>
    /// Left and right may be left unset; the head switcher then keeps a player in that lane on the
    /// main spline.
    /// </summary>
    public CurvySplineBase mainSpline;
    public CurvySplineBase leftSpline;
    public CurvySplineBase rightSpline;

    private Transform playerRoot_;
    private Transform playerOp_;
    private Transform cameraTrans_;

    private OpController opController_;

    private RunnerPath curPath_;

    // Use this for initialization
    void Start()
    {
        playerRoot_ = GlobalRef.GetPlayerRoot();
        playerOp_ = GlobalRef.GetPlayerOp();
        cameraTrans_ = Camera.main.transform;
        opController_ = GlobalRef.GetOpController();
    }

    /// <summary>
    /// The player's TF on the side spline is the point nearest the body, so the player joins where
    /// they stand. Lanes are set to Middle and locked because the side spline has a single lane.
    /// </summary>
    void ChangeFromMainSpline(CurvySplineBase to)
    {
        curPath_.CurSpline = to;
        curPath_.CurTF = to.GetNearestPointTF(playerOp_.position);
        opController_.LanePos = LanePosition.Middle;

        // The lane offset moves from the body into the root. The root jumps to the body's world
        // position, then the body and camera are set to X 0 under it.
        playerRoot_.position = playerOp_.position;

        Vector3 opLocalPos = playerOp_.localPosition;
        playerOp_.localPosition = new Vector3(0.0f, opLocalPos.y, opLocalPos.z);

        Vector3 camLocalPos = cameraTrans_.localPosition;
        cameraTrans_.localPosition = new Vector3(0.0f, camLocalPos.y, camLocalPos.z);

        opController_.IsSingleLane = true;
        curPath_.IsInSubSpline = true;
    }

    /// <summary>
    /// This undoes ChangeFromMainSpline. TF is the main spline point nearest the body, the root
    /// goes onto that point, and the body and camera move sideways by the lane's local X.
    /// </summary>
    void ChangeToMainSpline(LanePosition lanePos)
    {
        Vector3 curPos = playerOp_.position;

        curPath_.CurSpline = mainSpline;
        curPath_.CurTF = mainSpline.GetNearestPointTF(curPos);
        opController_.LanePos = lanePos;

        float targetLocalX = GameUtil.GetLaneLocalPosX(lanePos);

        playerRoot_.position = mainSpline.Interpolate(curPath_.CurTF);

        Vector3 opLocalPos = playerOp_.localPosition;
        playerOp_.localPosition = new Vector3(targetLocalX, opLocalPos.y, opLocalPos.z);

        Vector3 camLocalPos = cameraTrans_.localPosition;
        // The camera X is the lane X times 1.0, so the camera lines up with the body.
        cameraTrans_.localPosition = new Vector3(targetLocalX * 1.0f, camLocalPos.y, camLocalPos.z);

        opController_.IsSingleLane = false;
        curPath_.IsInSubSpline = false;
    }

    /// <summary>
    /// Which side spline the player is on decides the lane to rejoin: left returns to Left and
    /// right to Right.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (type == HorizontalSwitcherType.TailSwitcher)
            {
                curPath_ = GlobalRef.GetRunnerEngine().GetCurPath();
                if (curPath_.CurSpline == leftSpline)
                {
                    ChangeToMainSpline(LanePosition.Left);
                }
                else if (curPath_.CurSpline == rightSpline)
                {
                    ChangeToMainSpline(LanePosition.Right);
                }
                else
                {
                    // A player who stayed on the main spline, for example one who was in the
                    // middle lane, only gets lanes unlocked here.
                    opController_.IsSingleLane = false;
                    curPath_.IsInSubSpline = false;
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (type == HorizontalSwitcherType.HeadSwitcher)
            {
                curPath_ = GlobalRef.GetRunnerEngine().GetCurPath();

                // Middle keeps the main spline and only locks lanes. A side lane switches spline
                // only if that side spline is set.
                if (opController_.LanePos == LanePosition.Middle)
                {
                    opController_.IsSingleLane = true;
                }
                else if (opController_.LanePos == LanePosition.Left)
                {
                    if (null != leftSpline)
                    {
                        ChangeFromMainSpline(leftSpline);
                    }
                }
                else if (opController_.LanePos == LanePosition.Right)
                {
                    if (null != rightSpline)
                    {
                        ChangeFromMainSpline(rightSpline);
                    }
                }
            }
        }

    }
}
