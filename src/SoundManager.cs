/*
 * Keeps the music and sound volumes in PlayerPrefs, each defaulting to 1, and drives one music
 * source. The first instance survives scene loads, and later copies destroy themselves. Music
 * volume reaches the source at once, while sound volume is only stored for readers of SoundVolume.
 * Pausing records each source it pauses, so resuming restarts just those.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Music and sound volumes, kept in PlayerPrefs, and the music source with the menu and race clips.
/// Pausing pauses every playing source until resumed. One instance lives from the first menu on.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioSource MusicSource;
    public AudioClip MenuClip;
    public AudioClip Gameclip;

    private readonly List<AudioSource> _pausedSources = new List<AudioSource>();

    public float MusicVolume
    {
        get { return PlayerPrefs.GetFloat("MusicVolume", 1f); }
    }

    public float SoundVolume
    {
        get { return PlayerPrefs.GetFloat("SoundVolume", 1f); }
    }

    void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            // Only the kept instance applies the saved music volume when it wakes.
            MusicSource.volume = MusicVolume;
        }

        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void SetMusicClip(AudioClip clip)
    {
        MusicSource.clip = clip;
    }

    public void SetMusicVolume(float volume)
    {
        MusicSource.volume = volume;
        PlayerPrefs.SetFloat("MusicVolume", volume);
        PlayerPrefs.Save();
    }

    public void SetSoundVolume(float volume)
    {
        PlayerPrefs.SetFloat("SoundVolume", volume);
        PlayerPrefs.Save();
    }

    public void PauseAllAudio()
    {
        foreach (var source in FindObjectsOfType<AudioSource>())
        {
            if (source.isPlaying)
            {
                source.Pause();
                _pausedSources.Add(source);
            }
        }
    }

    public void ResumePausedAudio()
    {
        foreach (var source in _pausedSources)
        {
            // Sources destroyed since the pause, such as those of an unloaded scene, test false
            // and are skipped.
            if (source)
            {
                source.UnPause();
            }
        }

        // Clearing the list keeps a later resume from restarting sources that were paused earlier.
        _pausedSources.Clear();
    }
}
