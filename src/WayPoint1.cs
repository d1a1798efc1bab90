/// <summary>
/// The waypoint chain that AI_1Script follows.
/// </summary>
[System.Serializable]
public class WayPoint1 : WayPointChain<WayPoint1> {
}
