/*
 * Spawns path prefabs that carry a RunnerPath and chains them by calling Append on each new path
 * with the path before it. Both coroutines wait until every new path reports IsReady before
 * appending. Both leave the last path in curPath_, so later N presses keep extending the same
 * chain.
 */
using System.Collections;
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using UnityEngine;

public class TestAppendPath : MonoBehaviour {

    public GameObject pathPref1;
    public GameObject pathPref2;

    private RunnerPath curPath_;

	void Start () {
		
	}
	
	void Update () 
    {
        if (Input.GetKeyDown(KeyCode.N))
        {
            StartCoroutine(GenerateNextPath());
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            StartCoroutine(Test01());
        }
	}

    IEnumerator GenerateNextPath()
    {
        GameObject newPath = Instantiate(UnityEngine.Random.value <= 0.5f ? pathPref2 : pathPref1);
        RunnerPath path = newPath.GetComponent<RunnerPath>();
        while (!path.IsReady)
        {
            yield return null;
        }
        // On the first N press, before any path exists, curPath_ is still null and that null is
        // what gets passed to Append.
        path.Append(curPath_);
        curPath_ = path;

    }

    IEnumerator Test01()
    {
        GameObject go = Instantiate(pathPref1);
        GameObject go2 = Instantiate(pathPref1);
        GameObject go3 = Instantiate(pathPref2);

        RunnerPath path = go.GetComponent<RunnerPath>();
        RunnerPath path2 = go2.GetComponent<RunnerPath>();
        RunnerPath path3 = go3.GetComponent<RunnerPath>();
        while (!path.IsReady || !path2.IsReady || !path3.IsReady)
        {
            Debug.Log("init curvySpline...");
            yield return null;
        }

        // Only the first path is reset to the origin before the other two are appended in order.
        go.transform.position = Vector3.zero;
        go.transform.rotation = Quaternion.identity;

        path2.Append(path);
        path3.Append(path2);

        curPath_ = path3;

    }
}
