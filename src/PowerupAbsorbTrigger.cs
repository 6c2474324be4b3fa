/*
 * A powerup pickup. On first contact with a "Player"-tagged collider it hides its renderers and
 * objects and reports its powerupType to the powerup controller. OnDespawned shows them again and
 * clears the eaten flag so the pickup can be reused. While it is uneaten, it spins its effect
 * transform around the root's forward axis.
 */
using UnityEngine;

public class PowerupAbsorbTrigger : MonoBehaviour {
	public static Transform RoleItem;
    public Transform rootTrans;
    public Renderer[] renderers;
    public GameObject[] rendererObs;
    public Transform texiaoTrans;

    public PowerupType powerupType;
    public bool HasBeenEaten {get; set;}

    private PowerupController powerupController_;

    void Start() {
        HasBeenEaten = false;
        powerupController_ = GlobalRef.GetPowerupController();
    }

    void Update() {
        if(texiaoTrans != null && !HasBeenEaten) {
            // The rotation is in degrees per second of scaled time, around rootTrans's forward
            // direction in world space.
            texiaoTrans.Rotate(rootTrans.TransformDirection(Vector3.forward), GameConfig.PowerupTexiaoRotSpeed * Time.deltaTime, Space.World);
        }
    }
    void OnTriggerEnter(Collider other) {
        if (!other.CompareTag("Player") || HasBeenEaten) {
            return;
        }
        for (int i = 0; i < renderers.Length; ++i) {
            renderers[i].enabled = false;
        }
        for (int i = 0; i < rendererObs.Length; ++i) {
            rendererObs[i].SetActive(false);
        }
        powerupController_.CollectPowerup(powerupType);
        HasBeenEaten = true;
    }

    void OnDespawned() {
        HasBeenEaten = false;
        for (int i = 0; i < renderers.Length; ++i) {
            renderers[i].enabled = true;
        }
        for (int i = 0; i < rendererObs.Length; ++i) {
            rendererObs[i].SetActive(true);
        }
    }
    void OnEnable()
    {
		// Types whose value is above 10 record their grandparent transform in the shared static
		// RoleItem; the most recently enabled one wins.
		if ((int) (powerupType) > 10){
			RoleItem = transform.parent.parent;
		}
    }
}
