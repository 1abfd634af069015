// Stand-in for the car pack's SoundController: plain, muting and impact sounds do nothing.
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public void MuteAudio(bool mute)
    {
    }

    public void PlayImpactSound()
    {
    }
}
