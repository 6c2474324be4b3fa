/*
 * Logs each Unity lifecycle callback as it fires. Update, FixedUpdate and LateUpdate each log only
 * once, each guarded by its own flag, while Awake, Start, OnEnable, OnDisable and OnDestroy log on
 * every call.
 */
using UnityEngine;

public class TestLifeCycle : MonoBehaviour {

    /// <summary>
    /// One-shot flags that keep the per-frame messages from flooding the console.
    /// </summary>
    private bool update = false;
    private bool fixedUpdate = false;
    private bool lateUpdate = false;

	// Use this for initialization
	void Awake () {

        Debug.Log("Awake");
	}

    void Start()
    {
        Debug.Log("Start");

    }

    // Update is called once per frame
    void Update () 
    {
        if (!update)
        {
            Debug.Log("Update");
            update = true;
        }
		
	}

    void FixedUpdate()
    {
        if (!fixedUpdate)
        {
            Debug.Log("FixedUpdate");
            fixedUpdate = true;
        }
    }

    void LateUpdate()
    {
        if (!lateUpdate)
        {
            Debug.Log("LateUpdate");
            lateUpdate = true;
        }
    }

    void OnEnable()
    {
        Debug.Log("OnEnable");
    }

    void OnDisable()
    {
        Debug.Log("OnDisable");
    }

    void OnDestroy()
    {
        Debug.Log("OnDestroy");
    }



}
