using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class TestQueue : MonoBehaviour {

    public enum TestEnum
    {
        Test1,
        Test2,
    }

    // Use this for initialization
    void Start () 
    {

        // Three distinct values, so the set starts with three entries.
        HashSet<int> eSet = new HashSet<int>();
        eSet.Add(1);
        eSet.Add(2);
        eSet.Add(3);
        foreach (int e in eSet.ToList())
        {
            eSet.Remove(e);
        }

        Debug.Log(eSet.Count);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
