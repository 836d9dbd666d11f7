using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds and its music. The clips are set on the component and found by
/// name: a sound clip is named after its SoundName member, a music clip after its MusicName
/// member. Each sound gets its own AudioSource, so one can be stopped by name; the music loops on
/// one more source.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public AudioClip[] soundClips;
    public AudioClip[] musicClips;

    private readonly Dictionary<string, AudioClip> clipDict = new Dictionary<string, AudioClip>();
    private readonly Dictionary<SoundName, AudioSource> soundSourceDict = new Dictionary<SoundName, AudioSource>();
    private AudioSource musicSource;

    private float soundVolume = 1f;
    private float musicVolume = 1f;

    /// <summary>
    /// Volume of the sounds. The settings panel sets 100 for on and 0.001 for off; the value is
    /// also kept in PlayerData's Setting/SoundVolume.
    /// </summary>
    public float SoundVolume
    {
        get
        {
            return soundVolume;
        }
        set
        {
            soundVolume = value;
            foreach (AudioSource source in soundSourceDict.Values)
            {
                source.volume = soundVolume;
            }
            SingletonBase<PlayerData>.Instance.SetSoundVolume(value);
        }
    }

    /// <summary>
    /// Volume of the music, kept in PlayerData's Setting/MusicVolume as well.
    /// </summary>
    public float MusicVolume
    {
        get
        {
            return musicVolume;
        }
        set
        {
            musicVolume = value;
            if (musicSource != null)
            {
                musicSource.volume = musicVolume;
            }
            SingletonBase<PlayerData>.Instance.SetMusicVolume(value);
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Reads the saved volumes and indexes the clips by name.
    /// </summary>
    public void JustInit()
    {
        soundVolume = SingletonBase<PlayerData>.Instance.GetSoundVolume();
        musicVolume = SingletonBase<PlayerData>.Instance.GetMusicVolume();
        IndexClips();
        if (musicSource != null)
        {
            musicSource.volume = musicVolume;
        }
        foreach (AudioSource source in soundSourceDict.Values)
        {
            source.volume = soundVolume;
        }
    }

    /// <summary>
    /// Plays the sound once from its start.
    /// </summary>
    public void PlaySound(SoundName soundName)
    {
        AudioClip clip = GetClip(soundName.ToString());
        if (clip == null)
        {
            return;
        }

        AudioSource source;
        if (!soundSourceDict.TryGetValue(soundName, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.loop = false;
            soundSourceDict.Add(soundName, source);
        }
        source.clip = clip;
        source.volume = soundVolume;
        source.Play();
    }

    /// <summary>
    /// Stops the sound if it is playing.
    /// </summary>
    public void StopSound(SoundName soundName)
    {
        AudioSource source;
        if (soundSourceDict.TryGetValue(soundName, out source))
        {
            source.Stop();
        }
    }

    /// <summary>
    /// Plays the music in a loop, in place of the music playing.
    /// </summary>
    public void PlayMusic(MusicName musicName)
    {
        AudioClip clip = GetClip(musicName.ToString());
        if (clip == null)
        {
            return;
        }

        if (musicSource == null)
        {
            musicSource = gameObject.AddComponent<AudioSource>();
        }
        musicSource.loop = true;
        musicSource.clip = clip;
        musicSource.volume = musicVolume;
        musicSource.Play();
    }

    private AudioClip GetClip(string clipName)
    {
        if (clipDict.Count == 0)
        {
            IndexClips();
        }

        AudioClip clip;
        if (!clipDict.TryGetValue(clipName, out clip))
        {
            Debug.LogWarning("AudioManager has no clip " + clipName);
            return null;
        }
        return clip;
    }

    private void IndexClips()
    {
        clipDict.Clear();
        AddClips(soundClips);
        AddClips(musicClips);
    }

    private void AddClips(AudioClip[] clips)
    {
        if (clips == null)
        {
            return;
        }
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i] != null)
            {
                clipDict[clips[i].name] = clips[i];
            }
        }
    }
}
