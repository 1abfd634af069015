/*
 * Owns three child AudioSources for music, effects and voice, and keeps their levels and the
 * on/off switch in an AudioManagerData object persisted as XML in PlayerPrefs. With a mixer
 * assigned, channel levels go to its exposed Music, Voice and FX parameters; without one, they are
 * multiplied into each play call's volume. Master volume and the enabled flag act through
 * AudioListener.volume. Awake builds the sources and loads settings, and Start applies the stored
 * mixer levels again.
 */
using UnityEngine;
using UnityEngine.Audio;
using WelbeVel;
using WelbeVel.Serialize;

public class AudioManager : Singleton<AudioManager>
{
    public enum AudioType { FX, Voice }

    public AudioClip defaultMusic;
    public AudioMixer masterMixer;

    [HideInInspector]
    public AudioSource musicAudioSource, fxAudioSource, voiceAudioSource;

	public bool audioEnable 
	{
		get 
		{
			return audioData.audioEnable;
		}
	}

	public float masterVolume 
	{
		get 
		{
			return audioData.masterVolume;			
		}
		set 
		{
            // Master volume is clamped to 0 to 1 and stored even while audio is off; it reaches
            // the listener only when enabled, or later through SetAudioActive(true).
            float volume = Mathf.Clamp01(value);
            audioData.masterVolume = volume;
			if (audioEnable)
            {
                AudioListener.volume = volume;
            }
		}
	}

	public float fxVolume 
	{
		get 
		{
			return audioData.fxVolume;
		}
		set
        {
            // The mixer gets the clamped value, but the raw value is what is stored and returned.
            SetVolumeMixer("FX", value);
			audioData.fxVolume = value;
		}
	}

	public float voiceVolume 
	{
		get 
		{
            return audioData.voiceVolume;
		}
		set 
		{
            SetVolumeMixer("Voice", value);
			audioData.voiceVolume  = value;
		}
	}

	public float musicVolume 
	{
		get 
		{           
            return audioData.musicVolume;   
		}
		set 
		{
            SetVolumeMixer("Music", value);
            audioData.musicVolume = value;
		}
	}
    protected override void Awake()
    {
        musicAudioSource = CreateAudioAudioSource("Music");
        fxAudioSource = CreateAudioAudioSource("FX");
        voiceAudioSource = CreateAudioAudioSource("Voice");

        Load();
    }
    void Start()
    {
        // Re-applies the stored levels once the scene has started, after the mixer calls made
        // during Load in Awake.
        ResetVolumeMixer();
    }

    void SetVolumeMixer(string name, float volume)
    {
        volume = Mathf.Clamp01(volume);
        // A linear 0 to 1 level maps onto -80 to 0 dB, so 0.5 becomes -40 dB; the mixer must
        // expose parameters under these exact names.
        if (masterMixer != null)
            masterMixer.SetFloat(name, Mathf.Lerp(-80.0f, 0, volume));
    }
    public void SetAudioActive(bool value)
    {
        audioData.audioEnable = value;
        // Enabling restarts music only if it was marked playing; disabling pauses music so it can
        // resume, stops effects and mutes the listener.
        if (value)
        {
            if (musicPlaying)
                musicAudioSource.Play();
            AudioListener.volume = masterVolume;
        }
        else
        {
            musicAudioSource.Pause();
            fxAudioSource.Stop();
            AudioListener.volume = 0.0f;
        }
    }

    private AudioSource CreateAudioAudioSource(string Name)
    {
        GameObject gameObj = new GameObject(Name);
        // Sources are children of this object at its origin with spatial blend 0, so they play as
        // 2D sound unaffected by position.
        gameObj.transform.parent = gameObject.transform;
        gameObj.transform.localPosition = Vector3.zero;
        AudioSource audio = gameObj.AddComponent<AudioSource>();
        audio.playOnAwake = false;
        audio.bypassEffects = true;
        audio.bypassReverbZones = true;
        audio.bypassListenerEffects = true;
        audio.spatialBlend = 0;
        // Each source routes to the first mixer group matching its name, so the mixer must contain
        // Music, FX and Voice groups or the index throws.
        if (masterMixer != null)
            audio.outputAudioMixerGroup = masterMixer.FindMatchingGroups(Name)[0];
        return audio;
    }
    /// <summary>
    /// Static, so the playing state is shared across instances; PlayMusic sets it even while audio
    /// is off, so enabling later starts the track.
    /// </summary>
    static bool musicPlaying = false;
	public static void SetMusicPouseFX(bool value)
	{
	}
    void Ondestroy()
    {
        if (fxAudioSource != null && fxAudioSource.gameObject != null)
            Destroy(fxAudioSource.gameObject);
        if (musicAudioSource != null && musicAudioSource.gameObject != null)
            Destroy(musicAudioSource.gameObject);
        if (voiceAudioSource != null && voiceAudioSource.gameObject != null)
            Destroy(voiceAudioSource.gameObject);
    }

    public void StopMusic()
    {
        musicAudioSource.Stop();
        musicPlaying = false;
    }
    public void PlayMusic(AudioClip clip, float volume = 1)
    {
        if (masterMixer != null)
        {
            musicAudioSource.volume = volume;
        }
        else
        {
            musicAudioSource.volume = volume * musicVolume;
        }
        musicAudioSource.clip = clip;
        musicAudioSource.loop = true;
        // The clip becomes defaultMusic, which the parameterless PlayMusic replays.
        defaultMusic = clip;
        if (audioEnable)
            musicAudioSource.Play();
        musicPlaying = true;
    }

    public void SetMusicVolume(float volume = 1)
    {
        musicAudioSource.volume = masterMixer != null ? volume : volume * audioData.musicVolume;
    }
    public void PlayMusic()
    {
        if (audioEnable && defaultMusic != null)
            PlayMusic(defaultMusic, 1);
        musicPlaying = true;
    }
    public void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
    {
        // This path always scales by the stored FX level, mixer or not, and plays through a
        // temporary source rather than fxAudioSource.
        if (audioEnable)
            AudioSource.PlayClipAtPoint(clip, position, volume * audioData.fxVolume);
    }
    public void PlayOneShot(AudioClip audioClip, float volume = 1, AudioType audioType = AudioType.FX)
    {
        if (audioEnable)
            if (audioType == AudioType.FX)
            {
                if (masterMixer != null)
                {
                    fxAudioSource.PlayOneShot(audioClip, volume);
                }
                else
                {
                    fxAudioSource.PlayOneShot(audioClip, volume * audioData.fxVolume);
                }
            }
            else
            {
                if (masterMixer != null)
                {
                    voiceAudioSource.PlayOneShot(audioClip, volume);
                }
                else
                {
                    voiceAudioSource.PlayOneShot(audioClip, volume * audioData.voiceVolume);
                }
            }
    }
    public void PlayRandomOneShot(AudioClip[] audioClip, float volume = 1, AudioType audioType = AudioType.FX)
    {
        // The integer Random.Range excludes its upper bound, so each index is valid for a
        // non-empty array.
        int i = Random.Range(0, audioClip.Length);
        PlayOneShot(audioClip[i], volume, audioType);
    }

    /// <summary>
    /// Setters change only this in-memory object; Save must be called to persist it.
    /// </summary>
    public AudioManagerData audioData;

    public void Save()
    {
        PlayerPrefs.SetString("AudioManagerData", SerializeToString.XmlSerializeToString(audioData));
    }
    public void Load()
    {
        // Falls back to the inspector-assigned data, then to defaults of audio on and every level
        // at 1.
        audioData = SerializeToString.XmlDeserializeFromString<AudioManagerData>(PlayerPrefs.GetString("AudioManagerData", string.Empty)) ?? audioData ?? new AudioManagerData();
        AudioListener.volume = audioEnable ? masterVolume : 0.0f;
        ResetVolumeMixer();
    }

    private void ResetVolumeMixer()
    {
        SetVolumeMixer("Music", audioData.musicVolume);
        SetVolumeMixer("Voice", audioData.voiceVolume);
        SetVolumeMixer("FX", audioData.fxVolume);
    }

    [System.Serializable]
    public class AudioManagerData
    {
        public bool audioEnable = true;
        public float masterVolume = 1;
        public float fxVolume = 1;
        public float voiceVolume = 1;
        public float musicVolume = 1;
    }
}
