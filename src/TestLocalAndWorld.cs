using UnityEngine;

public class TestLocalAndWorld : MonoBehaviour
{
    public Transform parent;
    public Transform child;

	// Use this for initialization
	void Start () 
    {
        Debug.Log("Start");
	}
	
	// Update is called once per frame
	void Update () 
    {

        // The second and third logs match when child sits directly under parent.
        if (Input.GetKeyDown(KeyCode.O))
        {
            Debug.Log(child.localPosition);

            Debug.Log(child.position);

            Debug.Log(parent.TransformPoint(child.localPosition));
        }
		
	}
}
