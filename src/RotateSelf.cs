/*
 * Spins the object about axis at rotSpeed degrees per second, scaled by frame time.
 */
using UnityEngine;

public class RotateSelf : MonoBehaviour {
	public float rotSpeed = 100f;
	
	public Vector3 axis;
	
	Transform selfTrans_;
	
	void Start() {
		selfTrans_ = this.transform;
	}
	
	void Update() {
		selfTrans_.Rotate(axis, rotSpeed * Time.deltaTime);
	}
}
