using UnityEngine;

/// <summary>
/// Follows the track's waypoints in order, from lap 1 aiming at waypoint 1. Only the target counts
/// when reached; waypoint 0 ends a lap, and on the last lap the race. There are no trigger colliders,
/// so the target is reached by coming near it.
/// </summary>
public class WaypointsTracker : MonoBehaviour
{
    private const float ReachDistance = 10f;

    public Waypoint Target { get; private set; }
    public Transform Trns { get; private set; }
    public Rigidbody Rig { get; private set; }
    public Vector3 LastWpPosition { get; private set; }
    public bool IsFinished { get; private set; }
    public int LapNumber { get; private set; }
    public int RacePosition { get; set; }

    public Transform TargetTrns
    {
        get { return Target.transform; }
    }

    protected virtual void Awake()
    {
        Trns = transform;
        Rig = GetComponent<Rigidbody>();
        TrackManager.Instance.AddTracker(this);
    }

    protected virtual void Start()
    {
        LapNumber = 1;
        LastWpPosition = Trns.position;
        Target = TrackManager.Instance.GetNextWaypoint(this);
    }

    void Update()
    {
        if (!IsFinished && Vector3.Distance(Trns.position, TargetTrns.position) < ReachDistance)
        {
            OnTargetReached();
        }
    }

    public virtual void Respawn()
    {
        Trns.position = LastWpPosition;
    }

    protected virtual void OnTargetReached()
    {
        LastWpPosition = TargetTrns.position;

        if (Target.Index == 0)
        {
            if (LapNumber == GameManager.Instance.MaxLapsCount)
            {
                IsFinished = true;
                return;
            }

            LapNumber++;
        }

        Target = TrackManager.Instance.GetNextWaypoint(this);
    }
}
