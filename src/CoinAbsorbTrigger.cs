/*
 * Shows a coin as either its single or double model. On first contact with a "Player"-tagged
 * collider it hides that model, reports a JinBi pickup to the powerup controller and tells the
 * paired rotate trigger to stop. While enabled it is registered with the powerup controller, which
 * switches it between single and double through SetDouble. OnDespawned returns it to a single,
 * uneaten coin at its starting local pose so it can be reused.
 */
using UnityEngine;

public class CoinAbsorbTrigger : MonoBehaviour {
    public CoinRotateTrigger rotate;
    public bool HasBeenEaten { get; set; }
    private bool isDdoubleCoin = false;
    public Transform rootTrans;
    public GameObject singleCoin;
    public GameObject doubleCoin;

    /// <summary>
    /// Captured once in Start; the magnet trigger moves rootTrans in world space, so OnDespawned
    /// restores these values to undo that pull.
    /// </summary>
    private Vector3 originLocalPos_;
    private Quaternion originLocalRot_;
	// Use this for initialization
	void Start () {
        originLocalPos_ = rootTrans.localPosition;
        originLocalRot_ = rootTrans.localRotation;
        HasBeenEaten = false;
    }

    void OnEnable()
    {
        singleCoin.SetActive(!isDdoubleCoin);
        doubleCoin.SetActive(isDdoubleCoin);
        if (GlobalRef.GetPowerupController() != null)
        {
            GlobalRef.GetPowerupController().AddEnableCoin(this);
        }
    }
    void OnDisable()
    {
        if (GlobalRef.GetPowerupController() != null)
        {
            GlobalRef.GetPowerupController().DelEnableCoin(this);
        }
    }

    void OnTriggerEnter(Collider other) {
        if (HasBeenEaten) {
            return;
        }
        if (!other.CompareTag("Player")) {
            return;
        }
        if (isDdoubleCoin)
        {
            doubleCoin.SetActive(false);
        }
        else
        {
            singleCoin.SetActive(false);
        }

        GlobalRef.GetPowerupController().CollectPowerup(PowerupType.JinBi);
        HasBeenEaten = true;

        rotate.SetEat();
    }

    public void SetDouble(bool isdoubleCoin)
    {
        // An eaten coin ignores the toggle, so the start or end of double coin cannot show a model
        // that was hidden on pickup.
        if (HasBeenEaten)
        {
            return;
        }
        isDdoubleCoin = isdoubleCoin;
        singleCoin.SetActive(!isdoubleCoin);
        doubleCoin.SetActive(isdoubleCoin);
    }

    void OnDespawned() {
        isDdoubleCoin = false;
        rootTrans.localPosition = originLocalPos_;
        rootTrans.localRotation = originLocalRot_;
        HasBeenEaten = false;
        singleCoin.SetActive(!isDdoubleCoin);
        doubleCoin.SetActive(isDdoubleCoin);
    }
}
