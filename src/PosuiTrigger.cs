/*
 * When the player enters, fires the animator's "Posui" trigger and, if tantaFxPos is set, places a
 * TantaFx effect spawned from the "FxPool" pool at that spot.
 */
using UnityEngine;

using PathologicalGames;

public class PosuiTrigger : MonoBehaviour {

    public Animator animator;
    public Transform tantaFxPos;
    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }
        animator.SetTrigger("Posui");
        if (null != tantaFxPos)
        {
            // The "FxPool" pool must already be registered with PoolManager for this lookup to
            // find it.
            Transform tantaTrans = PoolManager.Pools["FxPool"].Spawn("TantaFx");
            if (null != tantaTrans)
            {
                tantaTrans.position = tantaFxPos.position;
                tantaTrans.rotation = tantaFxPos.rotation;
            }
        }
    }

    /// <summary>
    /// Puts the animator back in idle so the reused piece starts unbroken.
    /// </summary>
    void OnDespawned()
    {
        animator.Play("Base Layer.idle");
    }
}
