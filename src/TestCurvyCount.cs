/*
 * Once the target spline has initialized, logs its Count, its segment count and its control point
 * count. It then logs the position of every segment, followed by the position of every control
 * point.
 */
using System.Collections;
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using UnityEngine;

public class TestCurvyCount : MonoBehaviour {

    public CurvySpline target;

	// Use this for initialization
	IEnumerator Start () 
    {
        while (!target.IsInitialized)
        {
            yield return null;
        }

        Debug.Log(target.Count);

        Debug.Log(target.Segments.Count);

        Debug.Log(target.ControlPoints.Count);

        foreach (var item in target.Segments)
        {
            Debug.Log(item.Position);
        }

        foreach(var item in target.ControlPoints)
        {
            Debug.Log(item.Position);
        }

	}
	
	// Update is called once per frame
	void Update () {

        
		
	}
}
