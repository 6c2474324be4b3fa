/*
 * Logs whether a TestLocalAndWorld is found on this object or any ancestor.
 */
using UnityEngine;

public class TestGetComponentInParent : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        TestLocalAndWorld tp = GetComponentInParent<TestLocalAndWorld>();

        Debug.Log(tp == null);
	}
}
