/*
 * Two-step continue dialog. Each time it is enabled it resets to FirstPanel. Watching a rewarded
 * video to its end switches to SecondPanel, whose ContinueButton calls GameMenu.OnContinue.
 * CancelButton goes straight to GameMenu.ShowLostMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueMenu : MonoBehaviour
{

    public Button VideoAdButton;
    public Button CancelButton;
    public Button ContinueButton;
    
    public GameObject FirstPanel;
    public GameObject SecondPanel;

    void OnEnable()
    {
        FirstPanel.SetActive(true);
        SecondPanel.SetActive(false);
    }

    void Start()
    {
        VideoAdButton.onClick.AddListener(OnVideoAd);
        // GameMenu.Instance must already exist here, because its methods are bound to that
        // instance at this point.
        CancelButton.onClick.AddListener(GameMenu.Instance.ShowLostMenu);
        ContinueButton.onClick.AddListener(GameMenu.Instance.OnContinue);
    }

    void OnVideoAd()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowRewardedVideo(OnVideoWatched);
        }
    }

    void OnVideoWatched()
    {
        FirstPanel.SetActive(false);
        SecondPanel.SetActive(true);
    }

}
