using UnityEngine;

/// <summary>
/// Music and sound volumes, kept in PlayerPrefs, and the music source with the menu and race clips.
/// One instance lives from the first menu on.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioSource MusicSource;
    public AudioClip MenuClip;
    public AudioClip Gameclip;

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
        AudioListener.pause = true;
    }

    public void ResumePausedAudio()
    {
        AudioListener.pause = false;
    }
}
