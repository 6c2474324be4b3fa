using UnityEngine;

public class TestBitOp : MonoBehaviour {

    /// <summary>
    /// Each named member is a separate bit (4, 2, 1), so values combine with | and test with &amp;.
    /// </summary>
    public enum TestEnum
    {
        Left = (1 << 2),
        Middle = (1 << 1),
        Right = (1 << 0),
        None = 0,
    }

	// Use this for initialization
	void Start () 
    {
        TestEnum ss = TestEnum.Middle;
        ss = TestEnum.Left;

        Debug.Log(ss);

        // Left | Left is still Left, so this logs true.
        Debug.Log((TestEnum.Left & (TestEnum.Left | TestEnum.Left)) == TestEnum.Left);

    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
