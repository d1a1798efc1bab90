/// <summary>
/// The waypoint chain that AI_3Script follows.
/// </summary>
[System.Serializable]
public class WayPoint3 : WayPointChain<WayPoint3> {
}
