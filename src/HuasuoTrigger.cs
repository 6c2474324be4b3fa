/*
 * Starts or ends a huasuo ride when the player enters, as set by type. Enter marks the current
 * RunnerPath as on a sub spline, starts the ride through OpController and attaches the handle to
 * the player. Exit stops the ride through OpController and detaches the handle.
 */
using UnityEngine;

public class HuasuoTrigger : MonoBehaviour
{
    public enum HuasuoTriggerType
    {
        Enter,
        Exit
    }

    public HuasuoTriggerType type;

    public HuasuoHandleController huasuoHandleController;

    private RunnerPath curPath_;

    private Transform playerRoot_;
    private PlayerController playerController_;
    private OpController opController_;

    // Use this for initialization
    void Start()
    {
        playerRoot_ = GlobalRef.GetPlayerRoot();
        playerController_ = GlobalRef.GetPlayerController();
        opController_ = GlobalRef.GetOpController();
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        if (type == HuasuoTriggerType.Enter)
        {
            curPath_ = GlobalRef.GetRunnerEngine().GetCurPath();
            // Setting this flag tells the path it is on a sub spline before OpController starts
            // the ride.
            curPath_.IsInSubSpline = true;

            opController_.StartHuaSuo();
            huasuoHandleController.AttachHandleToPlayer();
        }
        else
        {
            // Exit leaves IsInSubSpline as it is in this method.
            opController_.StopHuoSuo();
            huasuoHandleController.UnAttachHandleFromPlayer();
        }
    }
}
