using UnityEngine;

public class TestAnimatorEvent : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Public and parameterless, so an animation event can call it; logs this object's name.
    /// </summary>
    public void Print()
    {
        Debug.Log(name);
    }
}
