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
    /// The name uses a capital S, so the pool's OnDespawned message does not reach this method.
    /// </summary>
    void OnDeSpawned()
    {
        laneCollapseAnimator.Play("Base Layer.Idle");
    }

}
