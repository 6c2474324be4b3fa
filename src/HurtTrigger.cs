/*
 * When the player enters, hurts them through PlayerController.GetHurt and passes this trigger's
 * type along.
 */
using UnityEngine;

public class HurtTrigger : MonoBehaviour
{

    public enum HurtTriggerType
    {
        Normal,
        Roll,
        HitFly,
        CarHit
    }

    public HurtTriggerType type;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerController playerController = GlobalRef.GetPlayerController();
            // A Roll hazard is avoided by sliding: while OpController reports IsSliding, no hurt
            // is applied. Every other type always hurts.
            if (type == HurtTriggerType.Roll)
            {
                if (!GlobalRef.GetOpController().IsSliding)
                {
                    playerController.GetHurt(type);
                }
            }
            else
            {
                playerController.GetHurt(type);
            }

        }
    }
}
