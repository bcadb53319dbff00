using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour
{

    void Start()
    {
        // Plays the AudioSource's clip beside the button at the sound volume; silent at 0.
        var source = GetComponent<AudioSource>();
        GetComponent<Button>().onClick.AddListener(() =>
        {
            // Full volume is used when no SoundManager instance exists.
            var volume = SoundManager.Instance ? SoundManager.Instance.SoundVolume : 1f;
            if (volume > 0f)
            {
                source.PlayOneShot(source.clip, volume);
            }
        });
    }

    void Update()
    {
    }
}
