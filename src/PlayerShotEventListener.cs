/*
 * Relays the keeper and ball animation-start callbacks to their events, skipping any event that
 * has no subscriber.
 */
using UnityEngine;

public class PlayerShotEventListener : AnimatorEventListener {
	public event OnAnimatorEventFired onKeeperAnimStart;
	public event OnAnimatorEventFired onBallAnimStart;

	void OnKeeperAnimStart() {
		if (onKeeperAnimStart != null) {
			onKeeperAnimStart();
		}
	}

	private void OnBallAnimStart() {
		if (onBallAnimStart != null) {
			onBallAnimStart();
		}
	}
}
