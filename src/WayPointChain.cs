using UnityEngine;

/// <summary>
/// A waypoint of one chain. Each class that derives from this is a chain of its own, with its own
/// start (marked in the inspector) and each waypoint's next; the AI scripts never check next for
/// null, so the last one points on, e.g. back to the start.
/// </summary>
[System.Serializable]
public class WayPointChain<T> : MonoBehaviour where T : WayPointChain<T>
{
	[System.NonSerialized]
	public static T start;
	public bool isStart;
	public T next;

	public virtual void Awake () {
		// Awake runs before any Start, so the cars find the start of a freshly loaded scene.
		if (isStart)
			start = (T)this;
	}

	/// <summary>
	/// The point a car at carPosition steers at.
	/// </summary>
	public virtual Vector3 CalculateTargetPosition ( Vector3 carPosition ) {
		return transform.position;
	}

	/// <summary>
	/// The rotation that faces this waypoint from carPosition.
	/// </summary>
	public virtual Quaternion CalculateTargetRotation ( Vector3 carPosition ) {
		return Quaternion.LookRotation(transform.position - carPosition);
	}

	/// <summary>
	/// The rotation that faces the next waypoint from carPosition, for a car already close to this one.
	/// </summary>
	public virtual Quaternion CalculateTargetRotation2 ( Vector3 carPosition ) {
		return Quaternion.LookRotation(next.transform.position - carPosition);
	}
}
