using UnityEngine;

/// <summary>
/// A numbered point of a track preset; it registers when its preset is activated.
/// </summary>
public class Waypoint : MonoBehaviour
{
    public int Index;

    [SerializeField] private GameObject _checkpoint;
    [SerializeField] private GameObject _finish;

    void Awake()
    {
        TrackManager.Instance.AddWaypoint(this);
    }

    public void SetUI(bool isShown)
    {
        _checkpoint.SetActive(isShown);
    }

    public void SetAsFinish()
    {
        _finish.SetActive(true);
    }
}
