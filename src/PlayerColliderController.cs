/*
 * Switches single-lane mode on the operation controller when the player's collider enters tagged
 * trigger volumes.
 */
using UnityEngine;

public class PlayerColliderController : MonoBehaviour {
	private PlayerController playerController_;
	private OpController opController_;
	private DeathController deathController_;
	void Start() {
		playerController_ = GlobalRef.GetPlayerController();
		opController_ = GlobalRef.GetOpController();
		deathController_ = GlobalRef.GetDeathController();
	}

	/// <summary>
	/// //OnTriggerEnter与OnCollisionEnter的区别
	/// //最主要区别：Trigger方法只有在击发后才会停止2个rigidbody的碰撞。而collision在碰撞/穿透时vector给阻止了，然后在停止碰撞时发出OnCollisionExit事件。
	/// //OnTriggerEnter适用于触发一个事件。如Detect一个玩家是否经过了某一点。OnCollisionEnter则适用于无缝连接的碰撞反应，如横穿马路时的车辆；
	/// //OnTriggerEnteri应用于Collider.isTrigger状态而OnCollisionEnter应用于当Collider.isTrigger关闭时。   //判断触发方法及使用还是一定区别的。
	/// </summary>
	void OnTriggerEnter(Collider other) {
		// A start-tagged trigger sets IsSingleLane and an end-tagged one clears it. Other tags are
		// ignored, so the mode holds until the matching end trigger.
		if (other.CompareTag("SingleLaneStartTrigger")) {
			opController_.IsSingleLane = true;
		} else if (other.CompareTag("SingleLaneEndTrigger")) {
			opController_.IsSingleLane = false;
		}
	}

}
