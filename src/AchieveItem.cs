/*
 * One row of the achievements list. Initialize sets its sprite and title once, and SetState shows
 * a reached achievement fully opaque and an unreached one at half alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchieveItem : MonoBehaviour
{
    [SerializeField] private Image _image;
    [SerializeField] private Text _text;

    public void Initialize(Sprite image, string title, bool isReached)
    {
        _image.sprite = image;
        _text.text = title;

        SetState(isReached);
    }

    public void SetState(bool isReached)
    {
        // Color is a struct, so it is copied, changed and assigned back; only alpha changes and
        // the tint's RGB is kept.
        var color = _image.color;
        color.a = isReached ? 1 : 0.5f;
        _image.color = color;
    }
}
