/*
 * When the player enters, locks or unlocks lane changes on OpController, as set by type.
 */
using UnityEngine;

public class SingleLaneTrigger : MonoBehaviour {
    public enum SingleLaneTriggerType
    {
        Start,
        End
    }

    public SingleLaneTriggerType type;

    private OpController opController_;

    // Use this for initialization
    void Start()
    {
        opController_ = GlobalRef.GetOpController();
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        // If Start found no OpController, entering does nothing.
        if (null != opController_)
        {
            if (type == SingleLaneTriggerType.Start)
            {
                opController_.IsSingleLane = true;
            }
            else if (type == SingleLaneTriggerType.End)
            {
                opController_.IsSingleLane = false;
            }
        }
    }
}
