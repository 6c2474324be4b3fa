/*
 * When the player enters, stops the monkey's run and tweens rootTrans in a straight line, over
 * duration seconds with linear easing, to a point kickDis ahead along its forward axis and raised
 * by kickAngle.
 */
using UnityEngine;

using Holoville.HOTween;

using Holoville.HOTween.Plugins.Core;

using Holoville.HOTween.Plugins;


public class HouziRunKickTrigger : MonoBehaviour {
    public Transform rootTrans;
    public Animator animator;

    public HouziRunTrigger houziRunTrigger;

    public float kickDis = 50.0f;
    public float kickAngle = 15.0f;

    public float duration = 2.5f;


    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Stopping the run coroutine first keeps it from overwriting the position this tween
            // drives.
            houziRunTrigger.StopMove();

            // The direction is normalized before it is scaled, so the horizontal reach is exactly
            // kickDis whatever the transform's scale.
            Vector3 kickDir = rootTrans.TransformDirection(Vector3.forward).normalized * kickDis;
            // The rise follows kickAngle. For example, kickDis 50 at 15 degrees rises about 50 × 0.268 ≈
            // 13.4 units.
            Vector3 targetPos = rootTrans.position + kickDir + Vector3.up * kickDir.magnitude * Mathf.Tan(kickAngle * Mathf.Deg2Rad);

            // Loops(1) plays the kick once; nothing here resets rootTrans afterward.
            HOTween.To(rootTrans, 
            			duration, 					
            			new TweenParms().
            						Prop("position", targetPos).
            						Ease(EaseType.Linear).
            						Loops(1));
        }
    }
}
