/*
 * Turns each frame to face the target given by SetTarget, then clears the X (pitch) angle so the
 * arrow stays level. With no target it keeps its last rotation.
 */
using UnityEngine;

public class NavigationArrow : MonoBehaviour {

    private Transform _trns;

    private Transform _target;

	void Awake () {
        _trns = transform;
	}

	void Update () {
        if (!_target)
        {
            return;
        }

        _trns.LookAt(_target);

        var angles = _trns.rotation.eulerAngles;
        angles.x = 0.0f;
        _trns.rotation = Quaternion.Euler(angles);
	}

    public void SetTarget(Transform target)
    {
        _target = target;
    }

}
