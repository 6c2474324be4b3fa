/*
 * Reports how far an AudioSource has played as a percentage of its clip length, and treats a
 * stopped source past zero as paused.
 */
using UnityEngine;

public static class AudioUtil
{
    public static float GetAudioPlayedPercentage(AudioSource source)
    {
        if (source.clip == null || source.time == 0)
        {
            return 0;
        }
        else
        {
            return (source.time / source.clip.length) * 100;
        }
    }
    public static bool IsAudioPaused(AudioSource source)
    {
        float currentPos = GetAudioPlayedPercentage(source);
        return ((!source.isPlaying) && currentPos > 0);
    }
}
