/*
 * When the player enters, passes deltaHeight, deltaAngle, duration and transitionTime unchanged to
 * CameraController.TweenCameraY.
 */
using UnityEngine;

public class LowCameraTrigger : MonoBehaviour {
    public float deltaHeight;
    public float deltaAngle;
    public float duration;
    public float transitionTime;

    private CameraController cameraController_;

    // Use this for initialization
    void Start()
    {
        cameraController_ = GlobalRef.GetCameraController();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            cameraController_.TweenCameraY(deltaHeight, deltaAngle, duration, transitionTime);
        }
    }  
}
