/*
 * When the player enters, kills them with DeathType.Pit unless PlayerController's Ageless flag is
 * set.
 */
using UnityEngine;

public class PitTrigger : MonoBehaviour
{
    private PlayerController playerController_;
    private OpController opController_;
    private DeathController deathController_;
	
	// Use this for initialization
	void Start () {
        playerController_ = GlobalRef.GetPlayerController();
        opController_ = GlobalRef.GetOpController();
        deathController_ = GlobalRef.GetDeathController();
	}

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        // Death happens only if Start found both controllers and the player is not Ageless;
        // otherwise entering does nothing.
        if (null != opController_ && null != deathController_ && !playerController_.Ageless)
        {
            deathController_.Die(DeathType.Pit);
        }
    }
	
}
