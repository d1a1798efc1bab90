/// <summary>
/// The waypoint chain that AI_Car_M2 follows.
/// </summary>
[System.Serializable]
public class WayPoint : WayPointChain<WayPoint> {
}
