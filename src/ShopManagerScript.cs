/*
 * Runs the shop screen: item prefabs and a cost table are grouped by ItemType. Init fills the
 * ShopItems slots for one type and sheet, then updates the title, the score and the sheet buttons.
 * The arrow buttons and SheetButtonScript both go through SetSheet, which runs Init again for the
 * current type. Purchases in ShopItemScript call OnBuyButtonClick, which refreshes the score and
 * raises BuyButtonClick so every slot rechecks itself. On Start the video-reward offer is shown
 * first, but only when online and a car is equipped.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShopManagerScript : MonoBehaviour {

    /// <summary>
    /// One item per sheet, so a sheet index equals an item index; the scroll methods rely on this
    /// by using the item count as the sheet count.
    /// </summary>
    private const int SheetSize = 1;

    public Text ScoreText;
    public Text TitleText;

    public Button LeftButton;
    public Button RightButton;
    public Button[] SheetButtons;

    public GameObject[] CarPrefs;
    public GameObject[] TrackPrefs;

    public GameObject VideoAdPanel;
    public GameObject ShopPanel;

    [SerializeField] private int _videoReward;

    public ShopItemScript[] ShopItems;

    public enum ItemType
    {
        Cars = 0,
        Tracks = 1
    }

    private ItemType _currentType;
    private int _currentSheet;

    private List<GameObject[]> _itemPrefs = new List<GameObject[]>();

    /// <summary>
    /// The row is the ItemType value and the column the item index; e.g. tracks item 2 costs 300.
    /// Each prefab array may have no more entries than its row has columns.
    /// </summary>
    private int[,] _itemCosts = new int[,] 
    {   {5000, 10000, 25000, 40000, 50000},
        {100, 200, 300, 400, 500}
    };

    public delegate void BuyButtonClickHandler();
    public event BuyButtonClickHandler BuyButtonClick;

    private void Awake()
    {
        LeftButton.onClick.AddListener(SheetScrollLeft);
        RightButton.onClick.AddListener(SheetScrollRight);
        // PreInit runs in Awake, so the prefab list is filled before Start calls Init.
        PreInit();
    }

    private void Start()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable ||!PlayerProfiler.IsCarEquiped)
        {
            ShopPanel.SetActive(true);
        }
        else
        {
            VideoAdPanel.SetActive(true);
        }
        Init(ItemType.Cars, 0);
    }

    public void PreInit()
    {
        // The order of adding sets each type's list index: Cars at 0 and Tracks at 1, matching the
        // enum values.
        _itemPrefs.Add(CarPrefs);
        _itemPrefs.Add(TrackPrefs);
    }

    public void Init(ItemType type, int sheetIndex)
    {
        _currentType = type;
        _currentSheet = sheetIndex;
        foreach (ShopItemScript item in ShopItems)
        {
            item.gameObject.SetActive(false);
        }

        int itemCount = _itemPrefs[(int)_currentType].Length;
        int firstItemIndex = sheetIndex * SheetSize;
        // The last sheet may be partial; e.g. with 5 cars, sheet 4 gives first index 4 and
        // loopSize 1.
        int loopSize = itemCount - firstItemIndex > SheetSize ? SheetSize : itemCount - firstItemIndex;
        for (int i = firstItemIndex, j = 0; i < firstItemIndex + loopSize; i++, j++)
        {
            ShopItems[j].Init(_currentType, i, _itemPrefs[(int)_currentType][i], _itemCosts[(int)_currentType, i]);
            ShopItems[j].gameObject.SetActive(true);
        }
        TitleText.text = _currentType.ToString();
        ScoreText.text = PlayerProfiler.Score.ToString();

        // Integer division happens before 0.5 is added, so this equals itemCount / SheetSize; with
        // SheetSize 1, five items give five buttons.
        int btnCount = (int)(itemCount / SheetSize + 0.5f);
        foreach (Button btn in SheetButtons)
        {
            btn.gameObject.SetActive(false);
            btn.interactable = true;
        }
        for (int i = 0; i < btnCount; i++)
        {
            SheetButtons[i].gameObject.SetActive(true);
            if (i == _currentSheet)
            {
                SheetButtons[i].interactable = false;
            }
        }
    }

    void TypeScrollLeft()
    {
        int type = (int)_currentType - 1;
        if (type < 0)
        {
            type = _itemPrefs.Count - 1;
        }
        Init((ItemType)type, 0);
    }

    void TypeScrollRight()
    {
        int type = (int)_currentType + 1;
        if (type >= _itemPrefs.Count)
        {
            type = 0;
        }
        Init((ItemType)type, 0);
    }

    void SheetScrollLeft()
    {
        int itemCount = _itemPrefs[(int)_currentType].Length;
        if (itemCount < 2)
            return;
        int sheetIndex = _currentSheet - 1;
        if (sheetIndex < 0)
        {
            sheetIndex = itemCount - 1;
        }
        SetSheet(sheetIndex);
    }

    void SheetScrollRight()
    {
        int itemCount = _itemPrefs[(int)_currentType].Length;
        if (itemCount < 2)
            return;
        int sheetIndex = _currentSheet + 1;
        if (sheetIndex >= itemCount)
        {
            sheetIndex = 0;
        }
        SetSheet(sheetIndex);
    }

    public void SetSheet(int index)
    {
        Init(_currentType, index);
    }

    public void OnBuyButtonClick()
    {
        ScoreText.text = PlayerProfiler.Score.ToString();
        BuyButtonClick.Invoke();
    }

    public void OnAdClick()
    {
        if (AdsManager.Instance)
        {
            // The reward is added only when the ads manager runs the callback; the panels switch
            // right away.
            AdsManager.Instance.ShowRewardedVideo(() => PlayerProfiler.Score += _videoReward);
        }
        VideoAdPanel.SetActive(false);
        ShopPanel.SetActive(true);
    }

    public void OnCancelClick()
    {
        VideoAdPanel.SetActive(false);
        ShopPanel.SetActive(true);
    }
}
