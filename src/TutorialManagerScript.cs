using UnityEngine;

/// <summary>
/// The race scene's tutorial panel; its end text shows when the last level is won.
/// </summary>
public class TutorialManagerScript : MonoBehaviour
{
    public static TutorialManagerScript Instance;

    public GameObject TutorialPanel;

    void Awake()
    {
        Instance = this;
    }

    public void ShowEndText()
    {
        TutorialPanel.SetActive(true);
    }
}
