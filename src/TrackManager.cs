using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The active track's start positions and waypoints, which register in their Awake, and the race
/// order of every car that follows them. Waypoint 0 is the start and finish line.
/// </summary>
public class TrackManager : MonoBehaviour
{
    public static TrackManager Instance;

    private readonly List<Vector3> _startPositions = new List<Vector3>();
    private readonly List<Waypoint> _waypoints = new List<Waypoint>();
    private readonly List<WaypointsTracker> _trackers = new List<WaypointsTracker>();

    void Awake()
    {
        Instance = this;
    }

    public void AddStartPosition(StartPositionScript startPosition)
    {
        _startPositions.Add(startPosition.transform.position);
    }

    public void AddWaypoint(Waypoint waypoint)
    {
        _waypoints.Add(waypoint);
        _waypoints.Sort((a, b) => a.Index.CompareTo(b.Index));
    }

    public void AddTracker(WaypointsTracker tracker)
    {
        _trackers.Add(tracker);
    }

    /// <summary>
    /// Hands out each start position once; null when all are taken.
    /// </summary>
    public Vector3? GetEmptyStartPosition()
    {
        if (_startPositions.Count == 0)
        {
            return null;
        }

        var position = _startPositions[0];
        _startPositions.RemoveAt(0);
        return position;
    }

    /// <summary>
    /// The waypoint after the tracker's target, wrapping; a tracker with no target yet stands at the
    /// start line.
    /// </summary>
    public Waypoint GetNextWaypoint(WaypointsTracker tracker)
    {
        var index = tracker.Target ? tracker.Target.Index : 0;
        return _waypoints[(index + 1) % _waypoints.Count];
    }

    /// <summary>
    /// Ranks the cars by laps and waypoints reached, then by distance to their target.
    /// </summary>
    public void CalculatePositions()
    {
        var ranked = _trackers.OrderByDescending(Progress)
            .ThenBy(t => Vector3.Distance(t.Trns.position, t.TargetTrns.position)).ToList();

        for (var i = 0; i < ranked.Count; i++)
        {
            ranked[i].RacePosition = i + 1;
        }
    }

    private int Progress(WaypointsTracker tracker)
    {
        // Aiming at waypoint 0 means the whole lap but the line is behind.
        var target = tracker.Target.Index == 0 ? _waypoints.Count : tracker.Target.Index;
        return tracker.LapNumber * _waypoints.Count + target;
    }
}
