/*
 * Keeps one analytics reporter alive across scene loads and turns game events into Unity Analytics
 * custom events. The first instance to wake becomes Instance and survives loads. Any later copy,
 * such as the one the menu builds again on return, destroys its own object. Each public method
 * sends one named event through Report.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Reports the game's events, each with the level it happened on and its value.
/// </summary>
public class AnalyticManager : MonoBehaviour
{
    public static AnalyticManager Instance;

    void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void OnStart()
    {
        Report("RaceStart");
    }

    public void OnFinish(int place)
    {
        Report("RaceFinish", place);
    }

    public void CamChanged()
    {
        Report("CameraChanged");
    }

    public void OnRescueClick()
    {
        Report("Respawn");
    }

    public void Pause()
    {
        Report("Pause");
    }

    public void VkClick()
    {
        Report("VkClick");
    }

    public void SettingsClick()
    {
        Report("Settings");
    }

    public void PromoClick()
    {
        Report("PromoClick");
    }

    public void PromoClose()
    {
        Report("PromoClose");
    }

    public void ScoreSpent(int score)
    {
        Report("ScoreSpent", score);
    }

    /// <summary>
    /// Every event carries the loaded scene's name as "level" and a value, which is 0 for events
    /// that have no number.
    /// </summary>
    private void Report(string eventName, int value = 0)
    {
        Analytics.CustomEvent(eventName, new Dictionary<string, object>
        {
            { "level", Application.loadedLevelName },
            { "value", value }
        });
    }
}
