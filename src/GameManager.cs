/*
 * Sets up and runs one race. Awake picks a random track preset and activates it. Start spawns the
 * player's equipped car and OpponentsCount random AI cars on free start positions, shows an
 * interstitial and reports the start to analytics. Until GameMenu reports the end, each frame asks
 * TrackManager to recompute positions and then refreshes the lap and position labels. Score builds
 * up through AddScore and is multiplied by a position factor in OnEnd before it goes to GameMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// The race has OpponentsCount + 1 cars, so the position label reads, for example, "2/5".
    /// </summary>
    public const int OpponentsCount = 4;

    public static GameManager Instance;

    public Button RespawnButton;
    public Button CamButton;
    public Text LapsTitle;
    public Text PositionTitle;
    [SerializeField] private GameObject[] _carAIPrefabs;
    [SerializeField] private GameObject[] _carPlayerPrefabs;
    [SerializeField] private GameObject[] _trackPresets;

    private GameObject _playerCar;
    private PlayerCar _playerCarScript;
    private int _currentScore;

    public int TrackIndex
    {
        get;
        private set;
    }

    public int MaxLapsCount
    {
        get;
        private set;
    }

    void Awake()
    {
        Instance = this;

        // With int arguments Random.Range excludes the maximum, so the index runs from 0 to
        // Length-1. MinimapScript reads TrackIndex in its Start, so it must be set here.
        TrackIndex = Random.Range(0, _trackPresets.Length);
        _trackPresets[TrackIndex].SetActive(true);

        MaxLapsCount = 3;
    }

    void Start()
    {
        RespawnButton.onClick.AddListener(RespawnPlayerCar);
        CamButton.onClick.AddListener(ChangeCamera);

        SetCars();

        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowInterstitial();
        }

        AnalyticManager.Instance.OnStart();
    }

    public void AddScore(int score)
    {
        _currentScore += score;
    }

    public void OnEnd()
    {
        // The factor is 6 minus the position: first place gives 5 and fifth gives 1. For example,
        // 7 points at second place become 28.
        var multiply = 6 - _playerCarScript.RacePosition;

        _currentScore *= multiply;

        GameMenu.Instance.OnEnd(_currentScore, _playerCarScript.RacePosition);

        AnalyticManager.Instance.OnFinish(_playerCarScript.RacePosition);
    }

    void Update()
    {
        if (GameMenu.IsEnd)
        {
            return;
        }

        // Positions are recomputed first, so UpdateUI reads this frame's RacePosition.
        TrackManager.Instance.CalculatePositions();

        UpdateUI();
    }

    private void UpdateUI()
    {
        LapsTitle.text = _playerCarScript.LapNumber + "/" + MaxLapsCount;
        PositionTitle.text = _playerCarScript.RacePosition + "/" + (OpponentsCount + 1);
    }

    private void ChangeCamera()
    {
        if (GameMenu.IsEnd)
        {
            return;
        }

        _playerCarScript.ChangeCamera();

        AnalyticManager.Instance.CamChanged();
    }

    private void RespawnPlayerCar()
    {
        if (GameMenu.IsEnd)
        {
            return;
        }

        _playerCarScript.Respawn();

        AnalyticManager.Instance.OnRescueClick();
    }

    private void SetCars()
    {
        // The equipped car's item index selects the player prefab, so the prefab order must match
        // the shop's car items.
        _playerCar = Instantiate(_carPlayerPrefabs[PlayerProfiler.GetEquipedItem((int)ShopManagerScript.ItemType.Cars)]);
        _playerCarScript = _playerCar.GetComponent<PlayerCar>();

        var playerStartPos = TrackManager.Instance.GetEmptyStartPosition();

        // If no free start position is left, an error is logged and the car stays where the prefab
        // placed it.
        if (!playerStartPos.HasValue)
        {
            Debug.LogError("No empty start positions.");
        }

        else
        {
            _playerCar.transform.position = playerStartPos.Value;
        }

        for(var i = 0; i < OpponentsCount; i ++)
        {
            var aiCar = Instantiate(_carAIPrefabs[Random.Range(0, _carAIPrefabs.Length)]);

            var aiStartPos = TrackManager.Instance.GetEmptyStartPosition();
            if (!aiStartPos.HasValue)
            {
                Debug.LogError("No empty start positions.");
            }

            else
            {
                aiCar.transform.position = aiStartPos.Value;
            }
        }
    }

}
