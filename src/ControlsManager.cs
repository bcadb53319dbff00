/*
 * Stores the chosen steering mode and a "controls chosen" flag in PlayerPrefs through static
 * properties. On Start it shows only the child panel of _rootPanel whose index matches the mode,
 * so the child order must follow ControlType: Accelerometer 0, SteeringWheel 1, Arrows 2.
 */
using UnityEngine;

public class ControlsManager : MonoBehaviour
{
    public enum ControlType
    {
        Accelerometer,
        SteeringWheel,
        Arrows,
    }

    public static ControlsManager Instance;

    [SerializeField] private GameObject _rootPanel;

    public static int ControlTypeValue
    {
        get
        {
            // Returns Arrows (2) when nothing has been saved.
            return PlayerPrefs.GetInt("ControlType", (int)ControlType.Arrows);
        }

        set
        {
            // Clamped to 0..2, so 5 is saved as 2 (Arrows) and -1 is saved as 0 (Accelerometer).
            PlayerPrefs.SetInt("ControlType", Mathf.Clamp(value, 0, (int)ControlType.Arrows));
            PlayerPrefs.Save();
        }
    }

    public static bool IsControlsSet
    {
        get
        {
            return PlayerPrefs.GetInt("ControlsSet", 0) == 1;
        }

        set
        {
            PlayerPrefs.SetInt("ControlsSet", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    void Awake()
    {
        // A plain assignment, so a later instance replaces the earlier reference.
        Instance = this;
    }

    void Start()
    {
        InitializeControls();
    }

    void InitializeControls()
    {
        for(var i = 0; i < _rootPanel.transform.childCount; i ++)
        {
            var panel = _rootPanel.transform.GetChild(i).gameObject;
            panel.SetActive(i == ControlTypeValue);
        }
    }
}
