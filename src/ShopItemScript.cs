/*
 * Shows one shop slot: Init replaces the preview object and records type, index and cost, then
 * CheckAvailable sets the lock, label and button from PlayerProfiler. BuyClick pays for an unowned
 * item, equips it and tells the shop. The shop's BuyButtonClick event then calls CheckAvailable on
 * every subscribed slot, so all slots refresh against the new score and equipped item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemScript : MonoBehaviour
{
    public Transform ItemPosition;
    private GameObject _currentItem;
    public Text ItemCostText;
    public Button BuyButton;
    public GameObject LockImage;

    private ShopManagerScript.ItemType _currentType;
    private int _currentIndex;
    private int _cost;

    private ShopManagerScript _shop;

    private void Start ()
    {
        BuyButton.onClick.AddListener(BuyClick);
        // Every slot subscribes here, so a purchase in any slot refreshes all of them.
        ShopMenu.Instance.ShopPanel.GetComponent<ShopManagerScript>().BuyButtonClick += CheckAvailable;
    }

    public void Init(ShopManagerScript.ItemType type, int index, GameObject itemPrefab, int cost)
    {
        if (_currentItem)
        {
            // The previous preview is destroyed, so reusing the slot for another sheet leaves only
            // one model.
            Destroy(_currentItem);
        }
        _shop = ShopMenu.Instance.ShopPanel.GetComponent<ShopManagerScript>();
        _currentType = type;
        _currentIndex = index;
        _cost = cost;
        _currentItem = Instantiate(itemPrefab, ItemPosition.position, ItemPosition.rotation) as GameObject;
        _currentItem.transform.SetParent(ItemPosition);
        CheckAvailable();
    }

    void OnDestroy()
    {
        if (_shop)
        {
            _shop.BuyButtonClick -= CheckAvailable;
        }
    }

    void BuyClick()
    {
        var isAvail = PlayerProfiler.GetItem((int)_currentType, _currentIndex);
        if (!isAvail)
        {
            // Cost is deducted only for items not yet owned; owned items are just equipped again
            // below.
            PlayerProfiler.Score -= _cost;
            PlayerProfiler.SetItem((int)_currentType, _currentIndex);
            // Getting car 0 also marks a car as equipped, which MainMenu.PlayButton requires.
            if (_currentType == ShopManagerScript.ItemType.Cars && _currentIndex == 0)
            {
                PlayerProfiler.IsCarEquiped = true;
            }
            if (AnalyticManager.Instance)
            {
                AnalyticManager.Instance.ScoreSpent(_cost);
            }
        }

        PlayerProfiler.SetEquipedItem((int)_currentType, _currentIndex);
        _shop.OnBuyButtonClick();
    }

    void CheckAvailable()
    {
        var isAvail = PlayerProfiler.GetItem((int)_currentType, _currentIndex);
        if (isAvail)
        {
            LockImage.SetActive(false);
            bool isEquiped = PlayerProfiler.GetEquipedItem((int)_currentType) == _currentIndex;
            ItemCostText.color = Color.white;
            ItemCostText.text = isEquiped ? string.Empty : LocalizationManager.GetText(LocalizationManager.TextItems.Take);
            BuyButton.interactable = !isEquiped;
        }
        else
        {
            // E.g. cost 200 with score 150 shows the lock, a grey price and a disabled button; at
            // score 200 the item becomes buyable.
            LockImage.SetActive(_cost > PlayerProfiler.Score);
            ItemCostText.text = _cost.ToString();
            BuyButton.interactable = _cost <= PlayerProfiler.Score;
            ItemCostText.color = _cost <= PlayerProfiler.Score ? Color.white : Color.grey;
        }
    }
}
