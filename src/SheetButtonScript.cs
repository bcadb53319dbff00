/*
 * Sends its serialized _index to the shop's SetSheet when clicked; at Start it finds the
 * ShopManagerScript on ShopMenu.Instance.ShopPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SheetButtonScript : MonoBehaviour {

    [SerializeField] private int _index;

    private Button _btn;
    private ShopManagerScript _shop;

    private void Start()
    {
        _btn = GetComponent<Button>(); 
        _shop = ShopMenu.Instance.ShopPanel.GetComponent<ShopManagerScript>();
        _btn.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        _shop.SetSheet(_index);
    }
}
