/*
 * Chooses which menu panel shows at start. Once Level1 or Level2 is owned, VkPanel appears once
 * for players who are online, use Russian and are not subscribed; everyone else sees the levels
 * panel. Before either level is owned, the controls panel shows until CloseControlsPanel saves the
 * choice and switches to the levels panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelsManagerScript : MonoBehaviour {

    public GameObject LevelsPanel;
    public GameObject ControlsPanel;
    public GameObject VkPanel;

    void Start() {
        if (PlayerProfiler.GetItem(TabNumber.Levels, Large.Level1)
            || PlayerProfiler.GetItem(TabNumber.Levels, Large.Level2))
        {
            var skipVkPanel = PlayerProfiler.IsVkShowed
                || PlayerProfiler.IsVkSubscribed
                || Application.internetReachability == NetworkReachability.NotReachable
                || Application.systemLanguage != SystemLanguage.Russian;

            if (skipVkPanel)
            {
                LevelsPanel.SetActive(true);
            }

            else
            {
                // The shown flag is set before the panel is displayed, so it is not shown again on
                // a later Start.
                PlayerProfiler.IsVkShowed = true;
                VkPanel.SetActive(true);
                LevelsPanel.SetActive(false);
            }
        }

        else
        {
            if (!ControlsManager.IsControlsSet)
            {
                ControlsPanel.SetActive(true);
                LevelsPanel.SetActive(false);
            }

            else
            {
                ControlsPanel.SetActive(false);
                LevelsPanel.SetActive(true);
            }
        }
    }

    public void CloseControlsPanel()
    {
        ControlsManager.IsControlsSet = true;
        ControlsPanel.SetActive(false);
        LevelsPanel.SetActive(true);
    }
}
