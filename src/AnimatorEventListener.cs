using UnityEngine;

/// <summary>
/// 动画事件监听基类
/// </summary>
public class AnimatorEventListener : MonoBehaviour {
	public delegate void OnAnimatorEventFired();
}
