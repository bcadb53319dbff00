/*
 * Shop scene controls. Awake resets the time scale to 1. Both handlers load the Menu scene, but
 * OnPlay first requires an equipped car and sets LoadLevels.
 */
using UnityEngine;

public class ShopMenu : MonoBehaviour
{

    public static ShopMenu Instance;

    public GameObject ShopPanel;

    void Awake()
    {
        Instance = this;

        Time.timeScale = 1;
    }

    public void OnBack()
    {
        Application.LoadLevel("Menu");
    }


    public void OnPlay()
    {
        if (!PlayerProfiler.IsCarEquiped)
        {
            return;
        }

        PlayerProfiler.LoadLevels = true;
        Application.LoadLevel("Menu");
    }

}
