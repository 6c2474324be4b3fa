using UnityEngine;

public class TestInstatiate : MonoBehaviour {

    public GameObject goPref;

	// Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.T))
        {
            Test();
        }
	}


    void Test()
    {
        // The copy is active while Instantiate runs, so its Awake and OnEnable still run.
        GameObject go = Instantiate(goPref);
        go.SetActive(false);
    }
}
