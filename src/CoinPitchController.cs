/*
 * Pitch for quick pickups: each IncreasePitchLevel call within pitchDeltaTime of the last one adds
 * a level, capped at 5, and a slower call resets it to 0.
 */
using UnityEngine;

public class CoinPitchController : MonoBehaviour
{
    public int PitchLevel { get; set; }

    public float pitchStep = 0.1f;
    public float pitchDeltaTime = 0.4f;

    private float lastIncreaseTime_;

    private void Start()
    {
        this.PitchLevel = 0;
        this.lastIncreaseTime_ = Time.time;
    }

    public void IncreasePitchLevel()
    {
        if (Time.time - lastIncreaseTime_ < pitchDeltaTime)// 连续吃金币累积pitch
        {
            this.PitchLevel++;
            if (this.PitchLevel > 5)
            {
                this.PitchLevel = 5;
            }
        }
        else
        {
            this.PitchLevel = 0;
        }

        this.lastIncreaseTime_ = Time.time;
    }

    public float GetCurrentPitch()
    {
        // Level 0 gives 1.0; with a step of 0.1, the cap of 5 gives 1.5.
        return 1.0f + this.PitchLevel * pitchStep;
    }
}
