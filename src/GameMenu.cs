/*
 * Drives the in-game menus: Escape and button handlers switch panels, pause and resume time and
 * audio, and load levels through LevelsInfo. OnPause saves the current time scale in tScale and
 * OnBack restores it, so the two calls must pair. OnEnd starts a delayed end sequence once per
 * level, guarded by the static IsEnd flag and the Complete state. After endDelay it either offers
 * the continue panel or shows results at once. ShowLostMenu and OnContinue finish the continue
 * path, and each results path adds the round's scores to PlayerProfiler.Score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour
{
    /// <summary>
    /// Static so other scripts reach the menu without a reference; it is set in Awake.
    /// </summary>
    public static GameMenu Instance;
    /// <summary>
    /// Static, so it outlives scene loads; Start clears it for each loaded level.
    /// </summary>
    public static bool IsEnd = false;

    public GameObject gamePanel;
    public GameObject pausePanel;
    public GameObject endPanel;
    public GameObject userPanel;
    public GameObject loadingPanel;
    public GameObject continuePanel;
    public Text finalLabel;
    public Text scoresLabel;
    public Text positionLabel;
    public string winMessage = "Complete";
    public string lostMessage = "Complete";
    public float endDelay = 3f;
    int scores;
    int position;
    int progress;
    /// <summary>
    /// OnPause saves the scale here, so resuming returns to the speed in effect before the pause
    /// rather than always to 1.
    /// </summary>
    float tScale = 1.0f;
    public bool debug = false;
    public State state;
    public bool CanContinue = false;

    public enum State 
    {
        Normal,
        Pause,
        Complete,
        Loading
    };

    void Awake()
    {
        Instance = this;
    }

    void Start ()
    {
        if (SoundManager.Instance)
        {
            SoundManager.Instance.SetMusicClip(SoundManager.Instance.Gameclip);
            SoundManager.Instance.MusicSource.Play();
        }
        IsEnd = false;
        if (!TutorialManagerScript.Instance || !TutorialManagerScript.Instance.TutorialPanel.activeSelf)
        {
            Time.timeScale = 1.0f;
        }
        // Offline play never offers the continue panel.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            CanContinue = false;
        }
    }

    void Update ()
	{
        if (Input.GetKeyDown(KeyCode.Escape)) 
        {
            // Escape resumes from Pause, pauses from Normal and goes to the menu from Complete; in
            // Loading it does nothing.
            switch (state)
            {
                case State.Pause :
                OnBack();
                break;

                case State.Normal :
                OnPause();
                break;

                case State.Complete :
                OnMenu();
                break;
            }
        }
	}

    bool isLastLevel
    {
        // Compares the current index with LevelsCount, so with 5 levels only level 5 counts as
        // last.
        get { return LevelsInfo.GetCurrentLevel() == LevelsInfo.LevelsCount; }
    }

    public void OnPause ()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowInterstitial();
        }
        if (SoundManager.Instance)
        {
            SoundManager.Instance.PauseAllAudio();
        }
        tScale = Time.timeScale;
        Time.timeScale = 0f;
        gamePanel.SetActive(false);
        pausePanel.SetActive(true);
        userPanel.SetActive(false);
        state = State.Pause;
        AnalyticManager.Instance.Pause();
    }

    public void OnBack ()
    {
        if (SoundManager.Instance)
        {
            SoundManager.Instance.ResumePausedAudio();
        }
        Time.timeScale = tScale;
        gamePanel.SetActive(true);
        pausePanel.SetActive(false);
        userPanel.SetActive(true);
        state = State.Normal;
    }

    public void OnRestart ()
    {
        if (SoundManager.Instance)
        {
            SoundManager.Instance.ResumePausedAudio();
        }
        LevelsInfo.LoadLevel(LevelsInfo.GetCurrentLevel());
    }

    public void OnNextLevel ()
    {
        if (!isLastLevel)
        {
            LevelsInfo.LoadLevel(LevelsInfo.GetCurrentLevel() + 1);
        }
    }

    public void OnShop()
    {
        Application.LoadLevel("Shop");
    }

    public void OnMenu()
    {
        if (SoundManager.Instance)
        {
            SoundManager.Instance.ResumePausedAudio();
        }
        LevelsInfo.LoadLevel(0);
        state = State.Loading;
        endPanel.SetActive(false);
        pausePanel.SetActive(false);
        loadingPanel.SetActive(true);
    }

    public void OnEnd (int scores, int position)
    {
        // Either guard stops a second finish report from restarting the coroutine or overwriting
        // the stored scores.
        if (state == State.Complete || IsEnd)
        {
            return;
        }
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowInterstitial();
        }
        IsEnd = true;
        // The scores are stored after the coroutine starts; this still works because the
        // coroutine's first step is the delay, and it reads them only afterwards.
        StartCoroutine(WaitForEndGame(true));
        this.scores = scores;
        this.position = position;
    }

    public void ShowLostMenu()
    {
        continuePanel.SetActive(false);
        endPanel.SetActive(true);
        scoresLabel.text = scores.ToString();
        // Shown as the position out of 5, e.g. position 2 becomes "2/5".
        positionLabel.text = position + "/5";
        PlayerProfiler.Score += scores;
    }

    public void OnContinue()
    {
        // Doubles the pending reward before it is added, e.g. 150 becomes 300 added to
        // PlayerProfiler.Score.
        scores *= 2;
        ShowLostMenu();
    }

    private IEnumerator WaitForEndGame(bool won)
    {
        // WaitForSeconds uses scaled time, so a pause during the delay holds the end sequence
        // until time runs again.
        yield return new WaitForSeconds(endDelay);
        if (position == 1 && Application.loadedLevelName == "Level3" && TutorialManagerScript.Instance)
        {
            TutorialManagerScript.Instance.ShowEndText();
        }
        state = State.Complete;
        Time.timeScale = 0;
        gamePanel.SetActive(false);
        pausePanel.SetActive(false);
        userPanel.SetActive(false);
        if (CanContinue)
        {
            continuePanel.SetActive(true);
        }
        else 
        {
            endPanel.SetActive(true);
            scoresLabel.text = scores.ToString();
            positionLabel.text = position + "/5";
            PlayerProfiler.Score += scores;
        }
    }
}
