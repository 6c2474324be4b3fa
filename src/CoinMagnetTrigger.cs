/*
 * Once a "Magnet"-tagged collider touches it, pulls the coin's root toward the player center every
 * frame until the absorb trigger reports it eaten, and the pull grows each frame.
 */
using UnityEngine;
using System.Collections;

public class CoinMagnetTrigger : MonoBehaviour {
    private Transform playerCenter_;
    private PowerupController powerupController_;
    public Transform rootTrans;
    public CoinAbsorbTrigger coinAbsorbTrigger;
    private float _MoveSpeed = 0.1f;
    private float _MoveSpeedAdd = 0.3f;
    void Start() {
        playerCenter_ = GlobalRef.GetPlayerCenter();
        powerupController_ = GlobalRef.GetPowerupController();
    }

    IEnumerator StartMagnet() {
        while (!coinAbsorbTrigger.HasBeenEaten) {
            // The lerp factor is _MoveSpeed*deltaTime, and the increment grows by 1.8 each frame:
            // speed goes 0.1, 0.4, 0.94, 1.91, 3.66, 6.81, 12.48, 22.68, then stops growing once
            // it passes 20.
            rootTrans.position = Vector3.Lerp(rootTrans.position, playerCenter_.position, _MoveSpeed *Time.deltaTime);
            if (_MoveSpeed < 20)
            {
                _MoveSpeed += _MoveSpeedAdd;
                _MoveSpeedAdd *= 1.8f;
            }
            yield return null;
        }
    }

    void OnDespawned() {
        _MoveSpeed = 0.1f;
        _MoveSpeedAdd = 0.3f;
    }

    void OnTriggerEnter(Collider other) {
        if (!other.CompareTag("Magnet")) {
            return;
        }
        StartCoroutine("StartMagnet");
    }

}
