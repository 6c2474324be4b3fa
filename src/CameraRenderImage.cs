using UnityEngine;

/// <summary>
/// 镜头渲染效果, on the main camera; HomeManager turns it on while the home scene is locked.
/// </summary>
public class CameraRenderImage : MonoBehaviour {
}
