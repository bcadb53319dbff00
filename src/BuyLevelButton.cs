/*
 * Buy button for a level. It shows the cost and can be clicked only if the saved score covers that
 * cost. A click deducts the cost, records the level as owned in the profile and in LevelsInfo,
 * then calls GetLevelInfo on the linked Level.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BuyLevelButton : MonoBehaviour
{

    [SerializeField] private Level _linkedLevel;
    [SerializeField] private int _cost;

    private Button _button;

    [SerializeField] private Text _costText;

    void Awake()
    {
        _button = GetComponent<Button>();

        _button.onClick.AddListener(OnBuyClick);

        _costText.text = _cost.ToString();

        // Checked only once in Awake, so later changes to the score do not change whether the
        // button can be clicked.
        _button.interactable = PlayerProfiler.Score >= _cost;
    }

    private void OnBuyClick()
    {
        PlayerProfiler.Score -= _cost;
        PlayerProfiler.SetItem(TabNumber.Levels, _linkedLevel.levelID);
        LevelsInfo.SetStatus(_linkedLevel.levelID, true);
        _linkedLevel.GetLevelInfo();
    }
}
