/*
 * Builds the achievements list panel. Each Initialize call destroys the earlier rows, activates
 * the panel and creates one row per achievement under _basePanel, filled from parallel image and
 * text arrays and the saved reached flag. Rows are kept in _achieves so SetAchieveState can update
 * one by index while they exist; the back button only hides the panel and leaves the rows in
 * place.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievePanel : MonoBehaviour
{
    [SerializeField] private Button _backButton;
    [SerializeField] private Transform _basePanel;

    private List<AchieveItem> _achieves = new List<AchieveItem>();

    void Start()
    {
        _backButton.onClick.AddListener(OnBack);
    }

    void OnBack()
    {
        gameObject.SetActive(false);
    }

    public void Initialize(int achievesCount, GameObject achievePrefab, Sprite[] images, string[] texts)
    {
        ClearItems();

        gameObject.SetActive(true);

        // images and texts must each have at least achievesCount entries.
        for (var i = 0; i < achievesCount; i++)
        {
            var achieveGo = Instantiate(achievePrefab);
            var achieveTrns = achieveGo.transform;
            // worldPositionStays false keeps the prefab's local values, so the row takes its place
            // under the layout parent.
            achieveTrns.SetParent(_basePanel, false);

            var achieve = achieveGo.GetComponent<AchieveItem>();
            achieve.Initialize(images[i], texts[i], PlayerProfiler.GetAchieve(i));

            _achieves.Add(achieve);
        }
    }

    public void SetAchieveState(int index, bool state)
    {
        // Before the panel is first opened there are no items; Initialize reads the saved state.
        if (index < _achieves.Count)
        {
            _achieves[index].SetState(state);
        }
    }

    private void ClearItems()
    {
        foreach(var achieve in _achieves)
        {
            Destroy(achieve.gameObject);
        }

        _achieves.Clear();
    }
}
