/*
 * When the player enters, asks GameManager to pick a new random backdrop unit index.
 */
using UnityEngine;

using PathologicalGames;

public class BackdropUnitRndTrigger : MonoBehaviour 
{
    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }
        GameManager.RandomBackdropUnitIdx();
    }
}
