/*
 * When the player enters, starts OpController's speed-up and ends it after duration seconds.
 */
using UnityEngine;

public class SpeedUpTrigger : MonoBehaviour
{

    public float duration;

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
            opController_.StartSpeedUp();
            // The end is scheduled with Invoke in scaled time, so every entry schedules its own
            // EndSpeedUp.
            this.Invoke("EndSpeedUp", duration);
        }
    }

    void EndSpeedUp()
    {
        opController_.EndSpeedUp();
    }
}
