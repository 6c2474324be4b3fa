/*
 * Makes a handle follow the player's HandlePos child while attached, copying that child's world
 * pose every Update. It puts the handle back to its starting local pose when despawned.
 */
using UnityEngine;

public class HuasuoHandleController : MonoBehaviour 
{
    private Transform selfTrans_;
    private Vector3 originLocalPos_;
    private Quaternion originLocalRot_;

    private Transform handTrans_;

    private bool attached_;

	// Use this for initialization
	void Start () 
    {
        selfTrans_ = transform;
        originLocalPos_ = selfTrans_.localPosition;
        originLocalRot_ = selfTrans_.localRotation;

        // Found once in Start, so GlobalRef's player root must already exist at that point.
        handTrans_ = GlobalRef.GetPlayerRoot().Find("HandlePos");

        attached_ = false;
	}

    void Update()
    {
        if (attached_)
        {
            selfTrans_.position = handTrans_.position;
            selfTrans_.rotation = handTrans_.rotation;
        }
    }

    /// <summary>
    /// Restores the pose captured in Start and detaches, so the next use begins from that pose.
    /// </summary>
    void OnDespawned()
    {
        selfTrans_.localPosition = originLocalPos_;
        selfTrans_.localRotation = originLocalRot_;
        attached_ = false;
    }

    public void AttachHandleToPlayer()
    {
        attached_ = true;
    }

    public void UnAttachHandleFromPlayer()
    {
        attached_ = false;
    }
}
