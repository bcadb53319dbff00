/*
 * Runs the main menu as a panel state machine: button handlers show one panel, hide the main panel
 * and record the new State. BackButton, also reached with Escape, reverses that step. Start resets
 * panels and time, keeps menu music playing, and opens the level list directly when
 * PlayerProfiler.LoadLevels was set beforehand. Playing requires an equipped car; without one the
 * Shop scene loads instead. LoadLevel is the shared path into a level and is also called by level
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public GameObject mainPanel;
    public GameObject settingsPanel;
    public GameObject levelsPanel;
    public GameObject exitPanel;
    public GameObject loadingPanel;
    public GameObject tutorialPanel;
    public GameObject shopPanel;
    public bool tutorial;
    public Image Logo;
    public Sprite RuLogo;
    public Sprite EnLogo;
    public GameObject VkButton;
    public GameObject VkPanel;
    public State state;
    public static MainMenu Instance;
    public enum State { Menu, Tutorial, Settings, Levels, Loading, Shop, Exit };

    void Awake()
    {
        Instance = this;
        // The logo and VkButton depend on the system language; the button stays only on Russian
        // systems with network access.
        Logo.sprite = Application.systemLanguage == SystemLanguage.Russian ? RuLogo : EnLogo;
        if (Application.systemLanguage != SystemLanguage.Russian || Application.internetReachability == NetworkReachability.NotReachable)
        {
            VkButton.SetActive(false);
        }
    }

    void Start ()
    {
        Loading();
        if (SoundManager.Instance)
        {
            // Music restarts only when it is not the menu clip or has stopped, so returning to the
            // menu does not restart a running track.
            if (SoundManager.Instance.MusicSource.clip != SoundManager.Instance.MenuClip || !SoundManager.Instance.MusicSource.isPlaying)
            {
                SoundManager.Instance.SetMusicClip(SoundManager.Instance.MenuClip);
                SoundManager.Instance.MusicSource.Play();
            }
        }
        if (PlayerProfiler.LoadLevels)
        {
            LevelsButton();
            // Cleared after use so the level list opens only once per request.
            PlayerProfiler.LoadLevels = false;
        }
    }

    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackButton();
        }
    }

    void Loading()
    {
        // Resetting the time scale undoes a zero scale left by a paused or ended game.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.runInBackground = false;
        Time.timeScale = 1.0f;
        mainPanel.SetActive(true);
        settingsPanel.SetActive(false);
        levelsPanel.SetActive(false);
        exitPanel.SetActive(false);
    }

    public void PlayButton ()
    {
        if (!PlayerProfiler.IsCarEquiped)
        {
            Application.LoadLevel("Shop");
            return;
        }
        if (!LevelsInfo.HasLevels)
        {
            // With the tutorial enabled, the first press shows the tutorial panel, and a press
            // while in Tutorial state loads level 1.
            if (tutorial && state != State.Tutorial)
            {
                tutorialPanel.SetActive(true);
                mainPanel.SetActive(false);
                state = State.Tutorial;
            }
            else 
            {
                LoadLevel(1);
            }
        }
        else
        {
            LevelsButton();
        }
    }

    public void LoadLevel(int id)
    {
        // Loading has no BackButton case, so Escape does nothing once a load starts.
        state = State.Loading;
        loadingPanel.SetActive(true);
        mainPanel.SetActive(false);
        levelsPanel.SetActive(false);
        tutorialPanel.SetActive(false);
        LevelsInfo.LoadLevel(id);
    }

    public void OnVkButton()
    {
        // Subscribed players are sent to the external page; others see VkPanel, and the click is
        // reported to analytics.
        if (PlayerProfiler.IsVkSubscribed)
        {
            Application.OpenURL("http://vk.com/sample_community");
        }
        else
        {
            VkPanel.SetActive(true);
            mainPanel.SetActive(false);
            AnalyticManager.Instance.VkClick();
        }
    }

    public void ShopButton()
    {
        Application.LoadLevel("Shop");
    }

    public void AchievementsButton()
    {
        AchievementsManager.Instance.ShowAchievePanel();
    }

    public void LevelsButton ()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowAdMobInterstitial();
        }
        mainPanel.SetActive(false);
        levelsPanel.SetActive(true);
        state = State.Levels;
    }

    public void SettingsButton ()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowAdMobInterstitial();
        }
        mainPanel.SetActive(false);
        settingsPanel.SetActive(true);
        state = State.Settings;
        AnalyticManager.Instance.SettingsClick();
    }

    public void ExitButton ()
    {
        Application.Quit();
    }

    public void BackButton ()
    {
        // Tutorial and Loading have no case here. From Menu, Back opens the exit confirmation, and
        // from Exit it closes it again.
        switch (state)
        {
            case State.Menu :
                mainPanel.SetActive(false);
                exitPanel.SetActive(true);
                state = State.Exit;
            break;
            case State.Shop:
                mainPanel.SetActive(true);
                shopPanel.SetActive(false);
                state = State.Menu;
            break;
            case State.Levels:
                mainPanel.SetActive(true);
                levelsPanel.SetActive(false);
                state = State.Menu;
            break;
            case State.Settings:
                mainPanel.SetActive(true);
                settingsPanel.SetActive(false);
                state = State.Menu;
            break;
            case State.Exit:
                mainPanel.SetActive(true);
                exitPanel.SetActive(false);
                state = State.Menu;
            break;
        }
    }
}
