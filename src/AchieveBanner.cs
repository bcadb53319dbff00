/*
 * Shows a pop-up banner with an achievement's sprite and title by activating its own GameObject.
 * The banner stays visible until OnAnimEnd deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchieveBanner : MonoBehaviour
{
    [SerializeField] private Image _achievementImage;
    [SerializeField] private Text _achievementText;

    public void Show(Sprite achievementImage, string achieveTitle)
    {
        gameObject.SetActive(true);

        _achievementImage.sprite = achievementImage;
        _achievementText.text = achieveTitle;
    }

    public void OnAnimEnd()
    {
        gameObject.SetActive(false);
    }
}
