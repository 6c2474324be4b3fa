/*
 * Passes a death to the operation controller, forcing the climb death type while climbing, then
 * tells the game manager.
 */
using UnityEngine;

// 死亡控制器
public class DeathController : MonoBehaviour {

	private GameManager gameManager_;
	private OpController opController_;

	void Start() {
		gameManager_ = GlobalRef.GetGameManager();
		opController_ = GlobalRef.GetOpController();
	}

	public void Die(DeathType type) {
		if (opController_.IsClimbing) {
			opController_.Die(DeathType.Climb);
		} else {
			opController_.Die(type);
		}
		gameManager_.Die();
	}
}
