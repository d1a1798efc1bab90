/// <summary>
/// The waypoint chain that AI_2Script follows.
/// </summary>
[System.Serializable]
public class WayPoint2 : WayPointChain<WayPoint2> {
}
