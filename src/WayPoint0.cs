/// <summary>
/// The waypoint chain that AI_0Script follows.
/// </summary>
[System.Serializable]
public class WayPoint0 : WayPointChain<WayPoint0> {
}
