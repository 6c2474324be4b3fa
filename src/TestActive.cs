using UnityEngine;


/// <summary>
/// The nested type Tee is referenced from outside as TestActive.Tee.
/// </summary>
public class TestActive : MonoBehaviour
{

    public class Tee
    {
        public int id;
    }


    // Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
