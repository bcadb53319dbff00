// Stand-in for the RCC vehicle package (not on NuGet): only the switches the game sets. There are no
// physics here, so the controller drives nothing and the camera follows nothing.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool useAccelerometerForSteer;
    public bool steeringWheelControl;
    public bool canControl = true;
}

public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;
}
