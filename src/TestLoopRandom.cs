/*
 * Builds a LoopRandom over three new named GameObjects. Pressing T logs the name of the element
 * GetNextElement returns, followed by the LoopRandom's ToString. Pressing A adds another object
 * named go4.
 */
using UnityEngine;

public class TestLoopRandom : MonoBehaviour {

    GameObject go1;
    GameObject go2;
    GameObject go3;

    LoopRandom<GameObject> lr;

	// Use this for initialization
	void Start () 
    {
        go1 = new GameObject();
        go1.name = "go1";
        go2 = new GameObject();
        go2.name = "go2";
        go3 = new GameObject();
        go3.name = "go3";

        lr = new LoopRandom<GameObject>(new GameObject[] { go1, go2, go3 });
	}
	
	// Update is called once per frame
	void Update () 
    {
	    if (Input.GetKeyDown(KeyCode.T))
        {
            TestLoopRandom1();
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            AddElement();
        }
	}


    void TestLoopRandom1()
    {
        GameObject go = lr.GetNextElement();

        Debug.Log(go.name);

        Debug.Log(lr.ToString());
        
    }

    void AddElement()
    {
        GameObject go = new GameObject();
        // Each A press creates a new object, and all of them are named go4, so the names repeat in
        // the logs.
        go.name = "go4";
        lr.AddElement(go);
    }
}
