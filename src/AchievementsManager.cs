/*
 * A single persistent instance that owns the achievement sprites and titles and passes achievement
 * events to the banner, the saved profile and the list panel. AchievesCount is set from the sprite
 * array length in Start, so ShowAchievePanel before Start builds no rows.
 */
using UnityEngine;

public class AchievementsManager : MonoBehaviour
{
    public static AchievementsManager Instance;

    [SerializeField] private GameObject _achievePrefab;
    [SerializeField] private AchieveBanner _banner;
    [SerializeField] private Sprite[] _achieveImages;
    [SerializeField] private string[] _achieveTexts;
    [SerializeField] private AchievePanel _achievePanel;

    public int AchievesCount
    {
        get;
        private set;
    }

    void Awake()
    {
        // Unity treats a destroyed object as false, so a new copy takes over only when no instance
        // is alive; other copies destroy themselves.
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

    void Start()
    {
        AchievesCount = _achieveImages.Length;
    }

    public void ShowAchievementBanner(int achieveIndex)
    {
        // achieveIndex must be valid for both the sprite and the text arrays.
        _banner.Show(_achieveImages[achieveIndex], _achieveTexts[achieveIndex]);

        SetAchieveState(achieveIndex, true);
    }

    public void ShowAchievePanel()
    {
        _achievePanel.Initialize(AchievesCount, _achievePrefab, _achieveImages, _achieveTexts);
    }

    private void SetAchieveState(int achieveIndex, bool state)
    {
        PlayerProfiler.SetAchieve(achieveIndex);
        _achievePanel.SetAchieveState(achieveIndex, state);
    }

}
