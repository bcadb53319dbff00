/*
 * Binds the sound and music buttons and sliders to SoundManager volumes. InitInterface reads the
 * current volumes, shows sprite 0 for on and sprite 1 for off, and sets the slider positions
 * before adding listeners. The slider handlers treat any value above 0 as on; the button handlers
 * toggle between full volume 1 and mute 0. Without a SoundManager nothing is wired.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanel : MonoBehaviour
{
    public Button SoundButton;
    public Button MusicButton;
    public Slider SoundSlider;
    public Slider MusicSlider;
    public Sprite[] SoundButtonSprites;
    public Sprite[] MusicButtonSprites;

    /// <summary>
    /// Track whether each channel is audible; the button handlers read them to decide which way to
    /// toggle.
    /// </summary>
    bool _isSound;
    bool _isMusic;
	
    void Start ()
    {
        InitInterface();
    }
	
    void InitInterface()
    {
        if (SoundManager.Instance)
        {
            _isMusic = SoundManager.Instance.MusicVolume == 0f ? false : true;
            _isSound = SoundManager.Instance.SoundVolume == 0f ? false : true;

            SoundButton.image.sprite = SoundButtonSprites[_isSound ? 0 : 1];
            MusicButton.image.sprite = MusicButtonSprites[_isMusic ? 0 : 1];
            // Set before the listeners are added, so these assignments do not call back into
            // SoundManager.
            SoundSlider.value = SoundManager.Instance.SoundVolume;
            MusicSlider.value = SoundManager.Instance.MusicVolume;

            SoundSlider.onValueChanged.AddListener(OnSoundSlider);
            MusicSlider.onValueChanged.AddListener(OnMusicSlider);

            SoundButton.onClick.AddListener(OnSound);
            MusicButton.onClick.AddListener(OnMusic);
        }
    }

    void OnMusicSlider (float volume)
    {
        // Dragging to 0 mutes and shows the off sprite; e.g. 0.4 sets the volume to 0.4 and shows
        // sprite 0.
        if (volume > 0f)
        {
            _isMusic = true;
            SoundManager.Instance.SetMusicVolume(volume);
            MusicButton.image.sprite = MusicButtonSprites[0];
        }
        else
        {
            _isMusic = false;
            SoundManager.Instance.SetMusicVolume(0f);
            MusicButton.image.sprite = MusicButtonSprites[1];
        }
    }

    void OnSoundSlider (float volume)
    {
        if (volume > 0f)
        {
            _isSound = true;
            SoundManager.Instance.SetSoundVolume(volume);
            SoundButton.image.sprite = SoundButtonSprites[0];
        }
        else
        {
            _isSound = false;
            SoundManager.Instance.SetSoundVolume(0f);
            SoundButton.image.sprite = SoundButtonSprites[1];
        }
    }

    void OnMusic()
    {
        if (_isMusic)
        {
            _isMusic = false;
            SoundManager.Instance.SetMusicVolume(0f);
            MusicButton.image.sprite = MusicButtonSprites[1];
            // Changing the slider value also fires OnMusicSlider, which applies the same volume
            // and sprite again.
            MusicSlider.value = 0f;
        }
        else
        {
            _isMusic = true;
            SoundManager.Instance.SetMusicVolume(1f);
            MusicButton.image.sprite = MusicButtonSprites[0];
            MusicSlider.value = 1f;
        }
    }

    void OnSound()
    {
        if (_isSound)
        {
            _isSound = false;
            SoundManager.Instance.SetSoundVolume(0f);
            SoundButton.image.sprite = SoundButtonSprites[1];
            SoundSlider.value = 0f;
        }
        else
        {
            _isSound = true;
            SoundManager.Instance.SetSoundVolume(1f);
            SoundButton.image.sprite = SoundButtonSprites[0];
            SoundSlider.value = 1f;
        }
    }
}
