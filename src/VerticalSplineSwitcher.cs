/*
 * When the player enters, moves the player onto a vertical spline and starts a big jump. The
 * current RunnerPath gets the spline, the TF nearest the player root and this object's animation
 * curve, and is marked as on a sub spline.
 */
using UnityEngine;

public class VerticalSplineSwitcher : MonoBehaviour {


    public CurvySpline verticalSpline;

    public AnimationCurve verticalAnimationCurve;


    private RunnerPath curPath_;

    private Transform playerRoot_;
    private PlayerController playerController_;
    private OpController opController_;

    // Use this for initialization
    void Start()
    {
        playerRoot_ = GlobalRef.GetPlayerRoot();
        playerController_ = GlobalRef.GetPlayerController();
        opController_ = GlobalRef.GetOpController();
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        curPath_ = GlobalRef.GetRunnerEngine().GetCurPath();

        curPath_.CurSpline = verticalSpline;
        // The nearest TF lets the player join the spline at their current spot instead of at its
        // start.
        curPath_.CurTF = verticalSpline.GetNearestPointTF(playerRoot_.position);

        curPath_.CurAnimationCurve = verticalAnimationCurve;

        // This is set before StartBigJump, so OpController sees the path already on the sub
        // spline.
        curPath_.IsInSubSpline = true;

        //make big jump
        opController_.StartBigJump();
    }
}
