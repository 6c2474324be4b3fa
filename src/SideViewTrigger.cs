/*
 * When the player enters, switches the camera to side view and switches back after duration
 * seconds, using transitionTime for both changes.
 */
using UnityEngine;

public class SideViewTrigger : MonoBehaviour
{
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
        if (other.CompareTag("Player") && null != cameraController_)
        {
            cameraController_.EnterSideView(transitionTime);

            // Invoke waits in scaled time, so a timeScale of 0 delays the return. A second entry
            // schedules a second exit.
            this.Invoke("ExitSideView", duration);
        }
    }

    void ExitSideView()
    {
        cameraController_.ExitSideView(transitionTime);
    }
}
