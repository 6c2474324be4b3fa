/*
 * When the player enters, tells OpController that a cliff section begins or ends, as set by type.
 */
using UnityEngine;

public class CliffTrigger : MonoBehaviour
{

    public enum CliffTriggerType
    {
        Enter,
        Exit
    }

    public CliffTriggerType type;

    private OpController opController_;

    // Use this for initialization
    void Start()
    {
        opController_ = GlobalRef.GetOpController();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Enter and Exit map one-to-one to EnterCliff and ExitCliff; any other collider is
            // ignored.
            switch (type)
            {
                case CliffTriggerType.Enter:
                    opController_.EnterCliff();
                    break;
                case CliffTriggerType.Exit:
                    opController_.ExitCliff();
                    break;
            }
        }
    }
}
