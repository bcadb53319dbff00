/*
 * Draws the minimap. Awake caches the map rect size and the terrain size. Start picks a track
 * sprite from the scene name and GameManager's track index. Update moves and rotates the player
 * and AI pointer icons every frame. Cars register through SetPlayerCar and AddAICar, and the
 * player car must be registered before the first Update. SetCheckpoints places the two checkpoint
 * icons with the same world-to-map mapping.
 */
using System.Collections.Generic;

using UnityEngine;

public class MinimapScript : MonoBehaviour {

    public static MinimapScript Instance;

    public RectTransform PointerPlayer;

    public RectTransform[] PointerAIs;

    public RectTransform MapImage;
    private UnityEngine.UI.Image _mapImage;

    public RectTransform[] Checkpoints;

    private float _mapWidth;
    private float _mapHeight;

    private Transform _playerCar;
    private List<Transform> _aiCars = new List<Transform>();

    public Terrain Track;
    private float _terrainWidth;
    private float _terrainHeight;

    public Sprite[] Level1Tracks;
    public Sprite[] Level2Tracks;
    public Sprite[] Level3Tracks;

    void Awake()
    {
        Instance = this;

        _mapImage = MapImage.GetComponent<UnityEngine.UI.Image>();

        _mapWidth = MapImage.rect.width;
        _mapHeight = MapImage.rect.height;

        _terrainWidth = Track.terrainData.size.x;
        _terrainHeight = Track.terrainData.size.z;
    }

    void Start()
    {
        var mapSprite = new Sprite();
        var index = GameManager.Instance.TrackIndex;

        // Pairs of track presets share one map sprite: indices 0 and 1 use sprite 0, and 2 and 3
        // use sprite 1.
        index /= 2;

        switch (Application.loadedLevelName)
        {
            case "Level1":
                mapSprite = Level1Tracks[index];
                break;
            case "Level2":
                mapSprite = Level2Tracks[index];
                break;
            case "Level3":
                mapSprite = Level3Tracks[index];
                break;
            default:
                break;
        }

        _mapImage.sprite = mapSprite;
    }

    public void SetPlayerCar(Transform playerCar)
    {
        _playerCar = playerCar;
    }

    public void AddAICar(Transform aiCar)
    {
        _aiCars.Add(aiCar);
    }

    public void SetCheckpoints(Vector3 nearCheckpoint, Vector3 farCheckpoint)
    {
        var relativeCheckpoints = new List<Vector2>()
        {
            CalculateRelativePosition(nearCheckpoint),
            CalculateRelativePosition(farCheckpoint)
        };

        for(var i = 0; i < relativeCheckpoints.Count; i ++)
        {
            // Checkpoints needs at least two icons: 0 for the near checkpoint and 1 for the far
            // one.
            SetUiItemPosition(Checkpoints[i], relativeCheckpoints[i]);
        }
    }

	void Update () {
        SetPlayerPointer();
        SetAiPointers();
	}

    private void SetPlayerPointer()
    {
        var relativePlayerPos = CalculateRelativePosition(_playerCar.position);

        SetUiItemPosition(PointerPlayer, relativePlayerPos);
        SetUiItemRotation(PointerPlayer, _playerCar);
    }

    private void SetAiPointers()
    {
        for (var i = 0; i < _aiCars.Count; i++)
        {
            // PointerAIs needs one icon for each registered AI car, in the order the cars were
            // registered.
            SetUiItemPosition(PointerAIs[i], CalculateRelativePosition(_aiCars[i].position));
            SetUiItemRotation(PointerAIs[i], _aiCars[i]);
        }
    }

    private Vector2 CalculateRelativePosition(Vector3 globalPosition)
    {
        // World X and Z are divided by the terrain size without subtracting the terrain's own
        // position. For example, x = 250 on a terrain 500 wide gives 0.5.
        var relativeX = globalPosition.x / _terrainWidth;
        var relativeY = globalPosition.z / _terrainHeight;

        return new Vector2(relativeX, relativeY);
    }

    private void SetUiItemPosition(RectTransform item, Vector2 relativePosition)
    {
        // A fraction is scaled to the map rect and measured from the icon's anchor: 0.5 on a map
        // 200 wide gives 100 pixels.
        item.anchoredPosition = new Vector2(relativePosition.x * _mapWidth, relativePosition.y * _mapHeight); 
    }

    private void SetUiItemRotation(RectTransform mapItem, Transform gameItem)
    {
        var angles = mapItem.rotation.eulerAngles;
        // World yaw becomes negative Z on the UI, because yaw turns clockwise seen from above
        // while UI Z rotation turns counterclockwise.
        angles.z = -gameItem.rotation.eulerAngles.y;
        mapItem.rotation = Quaternion.Euler(angles);
    }
}
