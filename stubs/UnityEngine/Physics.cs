// Plain stand-in for the Unity engine: bodies move by their velocity, which forces and wheel torque change,
// less drag; colliders overlap as boxes and report triggers and collisions. No gravity, turning or friction.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Each step moves every non-kinematic body, takes an axis-aligned box around each collider,
	/// and turns overlapping pairs into trigger and collision messages, in place of Unity's physics
	/// engine.
	/// </summary>
	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationY = 32, FreezeAll = 126
	}

	public sealed class Rigidbody : Component
	{
		bool kinematic;
		Vector3 force;
		public Vector3 velocity, centerOfMass, inertiaTensor;
		public Quaternion inertiaTensorRotation;
		public float mass = 1, drag;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		/// <summary>A kinematic body stands still; it starts again from rest.</summary>
		public bool isKinematic
		{
			get { return kinematic; }
			set { kinematic = value; velocity = Vector3.zero; }
		}
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void AddRelativeForce(float x, float y, float z) { force += transform.rotation * new Vector3(x, y, z); }

		internal void Step(float dt)
		{
			foreach (var wheel in Physics.Colliders().OfType<WheelCollider>().Where(w => w.attachedRigidbody == this))
				force += transform.forward * (wheel.motorTorque / wheel.radius);
			velocity += force * (dt / mass);
			velocity *= Math.Max(0, 1 - drag * dt);
			force = Vector3.zero;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			position += velocity * dt;
		}
	}

	public class Collider : Component
	{
		public Vector3 center;
		public bool isTrigger;
		internal Vector3 min, max;

		internal virtual Vector3 extent { get { return Vector3.zero; } }
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() != null)
						return t.GetComponent<Rigidbody>();
				return null;
			}
		}

		internal void Bounds()
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				var corner = transform.TransformPoint(new Vector3(center.x + ((i & 1) - 0.5f) * extent.x,
					center.y + ((i >> 1 & 1) - 0.5f) * extent.y, center.z + ((i >> 2 & 1) - 0.5f) * extent.z));
				min = new Vector3(Math.Min(min.x, corner.x), Math.Min(min.y, corner.y), Math.Min(min.z, corner.z));
				max = new Vector3(Math.Max(max.x, corner.x), Math.Max(max.y, corner.y), Math.Max(max.z, corner.z));
			}
		}

		internal bool Overlaps(Collider o)
		{
			return min.x <= o.max.x && o.min.x <= max.x && min.y <= o.max.y && o.min.y <= max.y && min.z <= o.max.z && o.min.z <= max.z;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Vector3 extent { get { return size; } }
	}

	public struct WheelHit { }

	/// <summary>A wheel overlaps as a box as wide, high and long as its diameter.</summary>
	public sealed class WheelCollider : Collider
	{
		public float radius = 0.5f, suspensionDistance, motorTorque, steerAngle;
		public float rpm { get; internal set; }
		internal bool grounded;
		internal override Vector3 extent { get { return new Vector3(2, 2, 2) * radius; } }
		/// <summary>
		/// The hit is always empty; Unity's WheelHit gives the contact point, normal, force and
		/// slip.
		/// </summary>
		public bool GetGroundHit(out WheelHit hit) { hit = new WheelHit(); return grounded; }
	}

	public struct ContactPoint
	{
		/// <summary>
		/// Carries only thisCollider; Unity's ContactPoint also gives the point, normal and
		/// otherCollider.
		/// </summary>
		public Collider thisCollider { get; internal set; }
	}

	public sealed class Collision
	{
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Physics
	{
		static HashSet<(Object, Object)> triggers = new HashSet<(Object, Object)>();
		static Dictionary<(GameObject, Collider), Collision> touching = new Dictionary<(GameObject, Collider), Collision>();

		internal static IEnumerable<Collider> Colliders() { return Engine.Live<Collider>(); }
		internal static void Clear() { triggers.Clear(); touching.Clear(); }

		/// <summary>The object that hears a collider's messages: its body's, or its own.</summary>
		static GameObject Owner(Collider c) { return c.attachedRigidbody?.gameObject ?? c.gameObject; }

		internal static void Step(float dt)
		{
			foreach (var body in Engine.Live<Rigidbody>().Where(b => !b.isKinematic))
				body.Step(dt);
			var all = Colliders().ToList();
			foreach (var c in all)
				c.Bounds();
			var nowTriggers = new Dictionary<(Object, Object), (Collider, Collider)>();
			var nowTouching = new Dictionary<(GameObject, Collider), List<ContactPoint>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || (ra != null && ra == rb) || !a.Overlaps(b))
						continue;
					if (a.isTrigger || b.isTrigger)
					{
						if (b.isTrigger && !a.isTrigger)
							(a, b) = (b, a);
						// Once a body: its own collider speaks for it, since its object carries the tag.
						nowTriggers[(a, (Object)b.attachedRigidbody ?? b)] = (a, Owner(b).GetComponent<Collider>() ?? b);
						continue;
					}
					Touch(nowTouching, a, b);
					Touch(nowTouching, b, a);
				}
			// Only OnTriggerEnter is sent, for a pair new this step; Unity also sends
			// OnTriggerStay and OnTriggerExit.
			foreach (var pair in nowTriggers)
				if (!triggers.Contains(pair.Key))
				{
					var (trigger, other) = pair.Value;
					Engine.Send(trigger.gameObject, "OnTriggerEnter", other);
					Engine.Send(Owner(other), "OnTriggerEnter", trigger);
				}
			triggers = new HashSet<(Object, Object)>(nowTriggers.Keys);
			var previous = touching;
			touching = nowTouching.ToDictionary(p => p.Key, p => new Collision { collider = p.Key.Item2, contacts = p.Value.ToArray() });
			foreach (var pair in touching)
				Engine.Send(pair.Key.Item1, previous.ContainsKey(pair.Key) ? "OnCollisionStay" : "OnCollisionEnter", pair.Value);
			foreach (var pair in previous)
				if (!touching.ContainsKey(pair.Key))
					Engine.Send(pair.Key.Item1, "OnCollisionExit", pair.Value);
			foreach (var wheel in all.OfType<WheelCollider>())
			{
				var body = wheel.attachedRigidbody;
				wheel.grounded = touching.Values.Any(t => t.contacts.Any(p => p.thisCollider == wheel));
				if (body != null)
					wheel.rpm = Vector3.Dot(body.velocity, body.transform.forward) / (2 * (float)Math.PI * wheel.radius) * 60;
			}
		}

		static void Touch(Dictionary<(GameObject, Collider), List<ContactPoint>> now, Collider self, Collider other)
		{
			var key = (Owner(self), other);
			if (!now.ContainsKey(key))
				now[key] = new List<ContactPoint>();
			now[key].Add(new ContactPoint { thisCollider = self });
		}

		/// <summary>The nearest solid box the ray meets, leaving out any the ray starts in.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float best = distance;
			bool found = false;
			// Only solid BoxColliders are hit; Unity's Raycast meets every collider shape and, by
			// default, triggers too.
			foreach (var c in Colliders().OfType<BoxCollider>().Where(c => !c.isTrigger))
			{
				c.Bounds();
				float near = 0, far = distance;
				bool inside = true;
				for (int axis = 0; axis < 3; axis++)
				{
					float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
					float d = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
					float lo = axis == 0 ? c.min.x : axis == 1 ? c.min.y : c.min.z;
					float hi = axis == 0 ? c.max.x : axis == 1 ? c.max.y : c.max.z;
					inside &= o >= lo && o <= hi;
					if (Math.Abs(d) < 1e-6f)
					{
						if (o < lo || o > hi) far = -1;
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (!inside && near <= far && near < best)
				{
					best = near;
					found = true;
					hit.point = origin + direction * near;
				}
			}
			return found;
		}
	}
}
