using UnityEngine;
using PathologicalGames;

public class TestSpawnPool : MonoBehaviour {

    public Transform pref;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Requires a pool registered under the name TestPool.
            PoolManager.Pools["TestPool"].Spawn(pref);
        }
	}
}
