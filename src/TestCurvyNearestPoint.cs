/*
 * Draws a two-point LineRenderer line from this object to the closest point on spline, recomputed
 * every physics step. Start waits for the spline to initialize and fetches the LineRenderer before
 * setting isReady_, which FixedUpdate checks first.
 */
using System.Collections;
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using UnityEngine;

public class TestCurvyNearestPoint : MonoBehaviour {


    public CurvySpline spline;

    private Transform selfTrans_;
    private bool isReady_  = false;

    private LineRenderer lineRenderer_;


	// Use this for initialization
	IEnumerator Start () 
    {
        while (!spline.IsInitialized)
        {
            yield return null;
        }
        selfTrans_ = transform;
        lineRenderer_ = GetComponent<LineRenderer>();

        isReady_ = true;
	}
	
	void FixedUpdate () 
    {
        if (isReady_)
        {
            // The nearest TF is turned back into a world position with Interpolate.
            Vector3 pos = spline.Interpolate(spline.GetNearestPointTF(selfTrans_.position));

            lineRenderer_.SetPosition(0, selfTrans_.position);
            lineRenderer_.SetPosition(1, pos);


        }
	}
}
