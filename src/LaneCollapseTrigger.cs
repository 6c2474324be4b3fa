using UnityEngine;

public class LaneCollapseTrigger : MonoBehaviour {

    public Animator laneCollapseAnimator;

    public string triggerName;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The state must exist on the Base Layer under triggerName.
            laneCollapseAnimator.Play("Base Layer." + triggerName);
        }
    }

    /// <summary>
    /// The pool sends OnDespawned, so a reused lane starts whole again.
    /// </summary>
    void OnDespawned()
    {
        laneCollapseAnimator.Play("Base Layer.Idle");
    }

}
