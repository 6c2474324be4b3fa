/*
 * Each OnSpawned starts a coroutine that waits lifeSpan seconds, then despawns the cached
 * transform into the pool passed in.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class SelfDespawn : MonoBehaviour {
	public float lifeSpan;

	Transform selfTrans_;
	// Use this for initialization
	void Start () {		
		this.selfTrans_ = this.transform;
	}
	
	void OnSpawned(SpawnPool pool){
		StartCoroutine(TimedDespawn(pool));	
	}

	private IEnumerator TimedDespawn (SpawnPool pool) {
		yield return new WaitForSeconds(this.lifeSpan);
		pool.Despawn(selfTrans_);
	}
}
