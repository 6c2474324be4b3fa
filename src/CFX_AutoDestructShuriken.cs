using UnityEngine;
using System.Collections;

//Auto-destruction script for the demo (Shuriken System)
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour {

	public bool OnlyDeactivate;

	void OnEnable() {
        StartCoroutine("CheckIfAlive");
    }
	
	// ReSharper disable Unity.PerformanceAnalysis
    IEnumerator CheckIfAlive () {

        do
        {
	        yield return new WaitForSeconds(0.5f);
        }
        while ((GetComponent<ParticleSystem>().IsAlive(true)));

        if (OnlyDeactivate) {
            #if UNITY_3_5
            this.gameObject.SetActive(false);
            #else
            gameObject.SetActive(false);
            #endif
        } else {
            Destroy(gameObject);
        }
    }

}
