/// <summary>
/// An opponent: it follows the waypoints, takes its place in the race order and shows on the minimap.
/// </summary>
public class AICar : WaypointsTracker
{
    protected override void Start()
    {
        base.Start();

        MinimapScript.Instance.AddAICar(transform);
    }
}
