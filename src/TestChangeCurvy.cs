/*
 * Moves a player's SplineWalker along mainCurvy and switches it onto subCurvy when the player
 * comes within 0.1 units of subCurvy's first control point. At subCurvy's last control point it
 * switches back to mainCurvy. Start waits for both splines to initialize and caches the two
 * endpoint positions, and Update does nothing until IsReady is set. While on subCurvy, the speed
 * is subCurvySpeed scaled by subSpeedAnimationCurve evaluated at the walker's TF.
 */
using System.Collections;
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using UnityEngine;

public class TestChangeCurvy : MonoBehaviour {

    public CurvySpline mainCurvy;
    public CurvySpline subCurvy;
    public Transform player;

    public float deltaDis = 0.01f;
    public float mainCurvySpeed = 4.0f;
    public float subCurvySpeed = 10.0f;

    public AnimationCurve subSpeedAnimationCurve;

    private SplineWalker splineWalker_;
    private Vector3 subCurvyStartPos_;
    private Vector3 subCurvyEndPos_;

    /// <summary>
    /// True while the walker is on subCurvy, so the start check doesn't fire again while the player
    /// is still near the start point.
    /// </summary>
    private bool inSubCurvy_ = false;

    private bool IsReady = false;
	// Use this for initialization
	IEnumerator Start () 
    {
        while (!mainCurvy.IsInitialized)
        {
            yield return null;
        }
        while (!subCurvy.IsInitialized)
        {
            yield return null;
        }

        splineWalker_ = player.GetComponent<SplineWalker>();
        splineWalker_.Speed = mainCurvySpeed;

        subCurvyStartPos_ = subCurvy.ControlPoints[0].Position;

        subCurvyEndPos_ = subCurvy.ControlPoints[subCurvy.ControlPoints.Count - 1].Position;

        inSubCurvy_ = false;
        IsReady = true;

    }
	
	// Update is called once per frame
	void Update () 
    {
        if (!IsReady)
            return;
        
		if (inSubCurvy_ == false && AtSubCurvyStart())
        {
            inSubCurvy_ = true;
            splineWalker_.Spline = subCurvy;
            splineWalker_.TF = 0;
        }
        if (inSubCurvy_)
        {
            if (AtSubCurvyEnd())
            {
                inSubCurvy_ = false;
                splineWalker_.Spline = mainCurvy;
                // Resumes at the mainCurvy TF nearest the player, so the walker carries on from
                // where the sub path ended instead of jumping back to TF 0.
                splineWalker_.TF = mainCurvy.GetNearestPointTF(player.transform.position);
                splineWalker_.Speed = mainCurvySpeed;
            }
            else
            {
                splineWalker_.Speed = subSpeedAnimationCurve.Evaluate(splineWalker_.TF) * subCurvySpeed;
            }
        }
	}

    private bool AtSubCurvyStart()
    {
        // A squared distance below 0.01 means the player is less than 0.1 units away.
        return (player.position - subCurvyStartPos_).sqrMagnitude < 0.01f;
    }

    private bool AtSubCurvyEnd()
    {
        return (player.position - subCurvyEndPos_).sqrMagnitude < 0.01f;
    }
}
