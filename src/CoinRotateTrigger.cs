/*
 * Hands the coin model to the player's CoinRotateManager when the player touches it, and takes it
 * back once, when the coin is eaten or disabled; the rotate flag keeps Remove from running for a
 * model that was never added or was already removed.
 */
using UnityEngine;

public class CoinRotateTrigger : MonoBehaviour {
    private bool rotate;
    public Transform modelTrans;

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        GlobalRef.GetPlayerController().CoinRotateManager.AddRotate(modelTrans);
        rotate = true;
    }

    void OnDisable()
    {
        if (rotate)
        {
            GlobalRef.GetPlayerController().CoinRotateManager.Remove(modelTrans);
            rotate = false;
        }
    }

    public void SetEat()
    {
        if (rotate)
        {
            GlobalRef.GetPlayerController().CoinRotateManager.Remove(modelTrans);
            rotate = false;
        }
    }
}
