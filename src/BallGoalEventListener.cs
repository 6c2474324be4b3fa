/*
 * Forwards the door-start animation event to onDoorAnimStart subscribers; with none attached it
 * does nothing.
 */
using UnityEngine;

/// <summary>
/// 获取animation中的事件
/// </summary>
public class BallGoalEventListener : AnimatorEventListener 
{
    public event AnimatorEventListener.OnAnimatorEventFired onDoorAnimStart;

    void OnDoorAnimStart()
    {
        if (onDoorAnimStart != null)
        {
            onDoorAnimStart();
        }
    }
}
