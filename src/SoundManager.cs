/*
 * Plays sound effects and music through two AudioSources added to its own GameObject. Both volumes
 * are stored in PlayerPrefs, and clips are looked up by SoundType in the Clips array.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager> {

    public AudioSource SfxEffect { get; set; }
    public AudioSource SfxMusic { get; set; }

    public const string KEY_SOUND_VOLUME = "SoundVolume";
    public const string KEY_MUSIC_VOLUME = "MusicVolume";

    public Sound[] Clips;

    public override void Awake()
    {
        // base.Awake registers the instance before Init adds the two sources.
        base.Awake();
        Init();
    }

    public void PlayOneShot(AudioClip clip, float pitch = 1)
    {
        SfxEffect.pitch = pitch;
        SfxEffect.PlayOneShot(clip);
    }

    /// <summary>
    /// Creates each source only if none is assigned, then applies the saved volumes, which default
    /// to 1.
    /// </summary>
    void Init()
    {
        if (SfxEffect == null)
            SfxEffect = gameObject.AddComponent<AudioSource>();

        if (SfxMusic == null)
            SfxMusic = gameObject.AddComponent<AudioSource>();

        SfxEffect.volume = SfxEffectVolume;
        SfxMusic.volume = SfxMusicVolume;
    }

    /// <summary>
    /// Setups the level volume.
    /// </summary>
    public float SfxMusicVolume
    {
        get
        {
            return PlayerPrefs.GetFloat(KEY_MUSIC_VOLUME, 1);
        }
        set
        {
            Debug.Log("SetMusicVolume: " + value);
            // Clamps the value to 0..1 before it is applied and saved: 1.5 becomes 1 and -0.2
            // becomes 0.
            value = (value < 0) ? 0 : value;
            value = (value > 1) ? 1 : value;
            SfxMusic.volume = value;
            PlayerPrefs.SetFloat(KEY_MUSIC_VOLUME, value);
        }
    }

    /// <summary>
    /// Setups the sound volume.
    /// </summary>
    public float SfxEffectVolume
    {
        get
        {
            return PlayerPrefs.GetFloat(KEY_SOUND_VOLUME, 1);
        }
        set
        {
            Debug.Log("SetSFXSoundVolume: " + value);
            value = (value < 0) ? 0 : value;
            value = (value > 1) ? 1 : value;
            // Updates the live source and the stored value, so the setting also holds after a
            // restart.
            SfxEffect.volume = value;
            PlayerPrefs.SetFloat(KEY_SOUND_VOLUME, value);
        }
    }

    /// <summary>
    /// Linear search in array order. The first entry with a matching type wins, later duplicates
    /// are ignored, and null is returned if nothing matches.
    /// </summary>
    public AudioClip GetSoundByType(SoundType type)
    {
        foreach(Sound snd in Clips)
        {
            if(snd.type == type )
            {
                return snd.clip;
            }
        }
        return null;
    }
    /// <summary>
    /// Write-only switch that pauses or resumes the music source only. Sound effects are not
    /// affected.
    /// </summary>
    public bool Pause
    {
        set
        {
            if(value)
                SfxMusic.Pause();
            else
                SfxMusic.UnPause();
        }
    }
    public void StopAll()
    {
        SfxEffectStop();
        SfxMusicStop();
    }
    public void SfxEffectStop()
    {
        SfxEffect.Stop();
    }
    public void SfxMusicStop()
    {
        SfxMusic.Stop();
    }

    /// <summary>
    /// Missing clips are skipped silently here, unlike the music overload, which logs.
    /// </summary>
    public void PlayOneShot(SoundType type, float pitch = 1)
    {
        AudioClip sound = GetSoundByType(type);
        if (sound != null)
            PlayOneShot(sound, pitch);
    }
    /// <summary>
    /// fromTime sets where playback starts, in seconds. loop defaults to true for background music.
    /// </summary>
    public void PlayMusic(AudioClip clip, float fromTime = 0, bool loop = true)
    {
        SfxMusic.Stop();
        if(SfxMusic == null)
        {
            Debug.Log("Null pointer...");
        }
        SfxMusic.clip = clip;
        SfxMusic.time = fromTime;
        SfxMusic.loop = loop;
        SfxMusic.Play();
    }
    /// <summary>
    /// Returns without changing the current music when no clip is registered for the type.
    /// </summary>
    public void PlayMusic(SoundType type, bool loop = true)
    {
        AudioClip clip = GetSoundByType(type);
        if (clip == null)
        {
            Debug.Log("Clip null. Please recheck...");
            return;
        }
        if (SfxMusic == null)
        {
            Debug.Log("Null pointer...");
        }
        SfxMusic.loop = loop;
        SfxMusic.clip = clip;
        SfxMusic.Play();
    }
}

/// <summary>
/// Colour stored as h, s, l and alpha fields. Conversions in both directions go through Game.Utils,
/// and the implicit operators let Color and StackColor be assigned to each other directly.
/// </summary>
[System.Serializable]
public struct StackColor
{
    public float h;
    public float s;
    public float l;
    public float a;
    public StackColor(float h, float s, float l, float a = 1)
    {
        this.h = h;
        this.s = s;
        this.l = l;
        this.a = a;
    }
    public StackColor(Color c)
    {
        var stc = Game.Utils.FromColor(c);
        h = stc.h;
        s = stc.s;
        l = stc.l;
        a = stc.a;
    }

    public static implicit operator StackColor(Color src)
    {
        return Game.Utils.FromColor(src);
    }
    public static implicit operator Color(StackColor src)
    {
        return Game.Utils.ToColor(src);
    }
}
