/*
 * Makes a level-select button: on Start it hooks its click and shows the lock and buy objects when
 * the level is locked. Clicking loads the level through MainMenu only if it is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class Level : MonoBehaviour
{
    public int levelID;
    public bool unlocked;
    public GameObject LockObject;
    public bool useStars;
    Button _levelButton;
    public GameObject BuyButton;
	
    void Start ()
    {
        _levelButton = GetComponent<Button>();
        _levelButton.onClick.AddListener(OnClick);
        GetLevelInfo();
    }

    public void GetLevelInfo ()
    {
        // Level 1 and below are always open.
        if (levelID > 1)
        {
            unlocked = LevelsInfo.GetStatus(levelID);
        }
        else
        {
            unlocked = true;
        }
        LockObject.SetActive(!unlocked);
        BuyButton.SetActive(!unlocked);
    }

    void OnClick()
    {
        if (unlocked)
        MainMenu.Instance.LoadLevel(levelID);
    }
}
