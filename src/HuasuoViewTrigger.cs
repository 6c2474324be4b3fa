/*
 * When a collider enters, moves the camera into or out of the huasuo view over 1.0 seconds, as set
 * by type.
 */
using UnityEngine;

public class HuasuoViewTrigger : MonoBehaviour {
    public enum HuasuoViewTirggerType
    {
        Enter,
        Exit
    }

    public HuasuoViewTirggerType type;


    private CameraController cameraController_;
    // Use this for initialization
    void Start()
    {
        cameraController_ = GlobalRef.GetCameraController();
    }

    /// <summary>
    /// No tag is checked, so any collider entering fires the camera change.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (type == HuasuoViewTirggerType.Enter)
        {
            cameraController_.EnterHuaSuoView(1.0f);
        }
        else if (type == HuasuoViewTirggerType.Exit)
        {
            cameraController_.ExitHuaSuoView(1.0f);
        }
    }
}
