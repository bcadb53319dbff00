/*
 * The player's car, built on WaypointsTracker. Awake links the RCC camera to this car and applies
 * the saved steering mode. Start points the navigation arrow and the minimap checkpoints at the
 * current and next waypoints. Each waypoint reached hides its marker, advances through the base
 * class, adds one score point and highlights the next two waypoints. On the last lap the final
 * waypoint is marked as the finish. When the base class reports the race finished, control is
 * disabled and GameManager.OnEnd runs. ChangeCamera switches between the main camera and the
 * in-car camera.
 */
using UnityEngine;

public class PlayerCar : WaypointsTracker
{
    private const float ArrowCockpitScaleFactor = 0.3f;

    private NavigationArrow _arrow;

    private RCCCarControllerV2 _carController;
    private RCCCarCamera _cam;
    private Camera _mainCam;
    private Camera _carCam;

    [SerializeField] private Vector3 _arrowCockpitPosition;
    private Vector3 _arrowNormalPosition;

    private bool _isCockpitCam;

    protected override void Awake()
    {
        base.Awake();

        _arrow = GetComponentInChildren<NavigationArrow>();

        _carController = GetComponent<RCCCarControllerV2>();
        _cam = Camera.main.GetComponent<RCCCarCamera>();
        _mainCam = Camera.main;
        _carCam = GetComponentInChildren<Camera>();

        _arrowNormalPosition = _arrow.transform.localPosition;

        _cam.playerCar = transform;

        // Arrows sets neither flag.
        if (ControlsManager.ControlTypeValue == (int)ControlsManager.ControlType.Accelerometer)
        {
            _carController.useAccelerometerForSteer = true;
        }

        else if (ControlsManager.ControlTypeValue == (int)ControlsManager.ControlType.SteeringWheel)
        {
            _carController.steeringWheelControl = true;
        }
    }

    protected override void Start()
    {
        base.Start();

        _arrow.SetTarget(Target.transform);
        MinimapScript.Instance.SetPlayerCar(transform);
        MinimapScript.Instance.SetCheckpoints(TargetTrns.position, TrackManager.Instance.GetNextWaypoint(this).transform.position);

        Target.SetUI(true);
        TrackManager.Instance.GetNextWaypoint(this).SetUI(true);
    }

    public override void Respawn()
    {
        // The body is kinematic during the teleport, then released facing the current target.
        Rig.isKinematic = true;
        Trns.position = LastWpPosition;

        Trns.LookAt(TargetTrns);

        Rig.isKinematic = false;
    }

    protected override void OnTargetReached()
    {
        Target.SetUI(false);

        base.OnTargetReached();

        if (IsFinished)
        {
            OnFinish();
            return;
        }

        _arrow.SetTarget(Target.transform);

        GameManager.Instance.AddScore(1);

        // On the last lap, when the waypoint after the new target is index 0, that waypoint is
        // marked as the finish instead of being highlighted, and the minimap checkpoints stay
        // where they are.
        if ((LapNumber == GameManager.Instance.MaxLapsCount)
            && (TrackManager.Instance.GetNextWaypoint(this).Index == 0))
        {
            Target.SetUI(true);
            TrackManager.Instance.GetNextWaypoint(this).SetAsFinish();
            return;
        }

        // On the last lap, if the target itself is index 0, it was already marked as the finish,
        // so nothing further is highlighted.
        if ((LapNumber == GameManager.Instance.MaxLapsCount) && (Target.Index == 0))
        {
            return;
        }

        MinimapScript.Instance.SetCheckpoints(TargetTrns.position, TrackManager.Instance.GetNextWaypoint(this).transform.position);
        Target.SetUI(true);
        TrackManager.Instance.GetNextWaypoint(this).SetUI(true);
    }

    public void ChangeCamera()
    {
        if (_isCockpitCam)
        {
            _isCockpitCam = false;
            _carCam.enabled = false;
            _mainCam.enabled = true;
            // Position and scale go back to their normal values, which undoes the cockpit shrink.
            _arrow.transform.localPosition = _arrowNormalPosition;
            _arrow.transform.localScale = Vector3.one;
        }

        else
        {
            _isCockpitCam = true;
            _carCam.enabled = true;
            _mainCam.enabled = false;
            _arrow.transform.localPosition = _arrowCockpitPosition;
            // Scale is multiplied rather than set; because the normal view resets it to one, the
            // cockpit scale is 0.3.
            _arrow.transform.localScale *= ArrowCockpitScaleFactor;
        }
    }

    private void OnFinish()
    {
        _carController.canControl = false;
        _arrow.gameObject.SetActive(false);

        GameManager.Instance.OnEnd();
    }
}
