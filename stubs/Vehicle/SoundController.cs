// Stand-in for the car pack's SoundController: state only (muted flag, count of impact sounds).
using UnityEngine;

public class SoundController : MonoBehaviour
{
    [System.NonSerialized] public bool muted;
    [System.NonSerialized] public int impactCount;

    public void MuteAudio(bool mute)
    {
        muted = mute;
    }

    public void PlayImpactSound()
    {
        impactCount++;
    }
}
