/*
 * Waits for mainCurvy to initialize, forces an immediate refresh, and only then enables
 * followSpline, so the follower starts on the refreshed spline.
 */
using System.Collections;
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using UnityEngine;

public class TestCurvyResfresh : MonoBehaviour {

    public CurvySpline mainCurvy;

    public FluffyUnderware.Curvy.FollowSpline followSpline;

	// Use this for initialization
	IEnumerator Start () {

        while (!mainCurvy.IsInitialized)
        {
            yield return null;
        }

        mainCurvy.RefreshImmediately(true, true, true);

        followSpline.enabled = true;
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
