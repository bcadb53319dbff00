/*
 * Registers this object with TrackManager as a start position in Awake, so TrackManager.Instance
 * must already exist.
 */
using UnityEngine;

public class StartPositionScript : MonoBehaviour
{

    void Awake()
    {
        TrackManager.Instance.AddStartPosition(this);
    }

}
