// Stand-in for Unity's AudioClip, AudioSource, AudioListener: playback state only, no sound output.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length = 1f)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public bool bypassEffects;
        public bool bypassReverbZones;
        public bool bypassListenerEffects;
        public float spatialBlend;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        [System.NonSerialized] public AudioClip lastOneShot;
        [System.NonSerialized] public int oneShotCount;
        [System.NonSerialized] private bool playing;

        /// <summary>
        /// Stays true after Play until Pause or Stop, even after a non-looping clip has ended,
        /// unlike Unity, where it turns false at the clip's end.
        /// </summary>
        public bool isPlaying => playing;

        public void Play() { playing = true; }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; }

        /// <summary>
        /// No sound plays and volumeScale is ignored; only the clip and a count are kept.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            lastOneShot = clip;
            oneShotCount++;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Destroy(go, clip.length);
        }
    }
}
