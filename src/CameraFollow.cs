/*
 * A chase camera: each LateUpdate places itself distance behind the player root along the root's
 * facing, at half the op's local x offset. Its height eases toward root height plus height, and it
 * is pitched by angle while yawing with the root. It does nothing if either player transform was
 * missing at Awake.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public enum CameraState
    {
        Idle,
        Run,
        Die,
    }

    public float distance = 10.0f;
    public float height = 5.0f;
    public float angle = 15.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;

    Transform selfTrans_;
    Transform playerRoot_;
    Transform playerOp_;

    Vector3 currentCameraPosition_;
    Quaternion curRootRot;
    Vector3 curOpLocalPos;

    void Awake()
    {
        selfTrans_ = transform;
        playerRoot_ = GlobalRef.GetPlayerRoot();
        playerOp_ = GlobalRef.GetPlayerOp();
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the player has already moved this frame when the
    /// camera follows.
    /// </summary>
    void LateUpdate()
    {
        if (playerRoot_ == null || playerOp_ == null)
        {
            return;
        }

        curRootRot = playerRoot_.rotation;
        curOpLocalPos = playerOp_.localPosition;

        float targetCameraHeight = playerRoot_.position.y + height;
        float currentCameraHeight = selfTrans_.position.y;
        // Lerp by heightDamping * deltaTime: at 2.0 and 60 fps, each frame closes about 3.3% of
        // the remaining height gap.
        currentCameraHeight = Mathf.Lerp(currentCameraHeight, targetCameraHeight, heightDamping * Time.deltaTime);

        // Halving x makes the camera follow only half of the op's sideways offset.
        currentCameraPosition_ = playerRoot_.TransformPoint(curOpLocalPos.x / 2, curOpLocalPos.y, curOpLocalPos.z);
        currentCameraPosition_ -= curRootRot * Vector3.forward * distance;
        currentCameraPosition_.y = currentCameraHeight;

        selfTrans_.position = currentCameraPosition_;

        selfTrans_.rotation = Quaternion.Euler(angle, curRootRot.eulerAngles.y, 0);
    }
}
