// Stand-in for the engine (not the engine): box raycasts, capsule checks, body integration and trigger/collision messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct RaycastHit
	{
		Collider colliderValue;
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get { return colliderValue; } internal set { colliderValue = value; } }
		public Rigidbody rigidbody => colliderValue != null ? colliderValue.attachedRigidbody : null;
		// The body's transform when the collider belongs to one, else the collider's.
		public Transform transform
		{
			get
			{
				Rigidbody body = rigidbody;
				if (body != null) return body.transform;
				return colliderValue != null ? colliderValue.transform : null;
			}
		}
	}

	/// <summary>
	/// Only the other collider is carried here. Unity's Collision also gives contact points,
	/// impulse and relative velocity.
	/// </summary>
	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider != null ? collider.gameObject : null;
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		internal const float GravityY = -9.81f;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, maxDistance, layerMask, out hitInfo);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, maxDistance, layerMask, out _);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray.origin, ray.direction, maxDistance, layerMask, out hitInfo);
		}

		// True when the capsule from start to end with the radius touches any collider's box on the mask.
		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = DefaultRaycastLayers)
		{
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				if (SegmentBoxDistance(start, end, b.min, b.max) <= radius) return true;
			}
			return false;
		}

		static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			if (direction.sqrMagnitude == 0f || maxDistance < 0f) return false;
			Vector3 dir = direction.normalized;
			float best = float.PositiveInfinity;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				if (!RayBox(origin, dir, b.min, b.max, out float t, out Vector3 n) || t > maxDistance || t >= best) continue;
				best = t;
				hit = new RaycastHit { collider = c, distance = t, point = origin + dir * t, normal = n };
			}
			return hit.collider != null;
		}

		// Slab test from outside the box; a ray starting inside (or on) the box does not hit it.
		static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter, out Vector3 normal)
		{
			tEnter = 0f; normal = Vector3.zero;
			if (o.x >= min.x && o.x <= max.x && o.y >= min.y && o.y <= max.y && o.z >= min.z && o.z <= max.z) return false;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = -1; float sign = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				float s = -1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
				if (t1 > near) { near = t1; axis = i; sign = s; }
				if (t2 < far) far = t2;
				if (near > far) return false;
			}
			if (axis < 0 || near < 0f) return false;
			tEnter = near;
			normal[axis] = sign;
			return true;
		}

		static float PointBoxDistance(Vector3 p, Vector3 min, Vector3 max)
		{
			Vector3 q = Vector3.Max(min, Vector3.Min(max, p));
			return (p - q).magnitude;
		}

		// The distance to a box along a segment is convex, so a ternary search finds its least value.
		static float SegmentBoxDistance(Vector3 a, Vector3 b, Vector3 min, Vector3 max)
		{
			float lo = 0f, hi = 1f;
			for (int i = 0; i < 60; i++)
			{
				float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
				if (PointBoxDistance(a + (b - a) * m1, min, max) <= PointBoxDistance(a + (b - a) * m2, min, max)) hi = m2; else lo = m1;
			}
			float best = PointBoxDistance(a + (b - a) * ((lo + hi) * 0.5f), min, max);
			return Math.Min(best, Math.Min(PointBoxDistance(a, min, max), PointBoxDistance(b, min, max)));
		}

		// How far a body may drop (`drop` is negative) before one of its solid colliders lands on the top of a
		// solid collider with no body below it; a collider that reaches through such a top holds the body there.
		internal static float Drop(Rigidbody body, float drop)
		{
			foreach (Collider own in body.gameObject.GetComponents<Collider>())
			{
				if (own == null || !own.enabled || own.isTrigger) continue;
				Bounds a = own.bounds;
				foreach (Collider c in LiveColliders())
				{
					if (c.isTrigger || c.attachedRigidbody != null) continue;
					Bounds b = c.bounds;
					bool under = a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.z <= b.max.z && a.max.z >= b.min.z;
					if (under && a.max.y > b.max.y) drop = Math.Max(drop, Math.Min(0f, b.max.y - a.min.y));
				}
			}
			return drop;
		}

		static List<Collider> LiveColliders()
		{
			var list = new List<Collider>();
			foreach (GameObject go in Host.ActiveObjects())
				foreach (Collider c in go.GetComponents<Collider>())
					if (c != null && c.enabled) list.Add(c);
			return list;
		}

		// ---- fixed step ----

		enum Kind { Trigger, Collision }

		sealed class Contact
		{
			public Collider a, b;
			public Kind kind;
		}

		sealed class PairComparer : IEqualityComparer<(Collider, Collider, Kind)>
		{
			public bool Equals((Collider, Collider, Kind) p, (Collider, Collider, Kind) q) =>
				p.Item3 == q.Item3 && (ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2)
					|| ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1));
			public int GetHashCode((Collider, Collider, Kind) p) =>
				RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2) ^ (int)p.Item3;
		}

		static Dictionary<(Collider, Collider, Kind), Contact> contacts = new Dictionary<(Collider, Collider, Kind), Contact>(new PairComparer());

		internal static void Simulate(float dt)
		{
			var bodies = new List<Rigidbody>();
			foreach (GameObject go in Host.ActiveObjects())
				foreach (Rigidbody rb in go.GetComponents<Rigidbody>())
					if (rb != null) bodies.Add(rb);
			foreach (Rigidbody rb in bodies)
				if (rb != null && rb.gameObject.activeInHierarchy) rb.Integrate(dt);

			List<Collider> cols = LiveColliders();
			int n = cols.Count;
			var boxes = new Bounds[n];
			var owners = new Rigidbody[n];
			for (int i = 0; i < n; i++) { boxes[i] = cols[i].bounds; owners[i] = cols[i].attachedRigidbody; }

			var now = new Dictionary<(Collider, Collider, Kind), Contact>(new PairComparer());
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					Rigidbody ra = owners[i], rb = owners[j];
					if (ra == null && rb == null) continue;
					if (ReferenceEquals(ra, rb)) continue; // colliders of one body do not meet each other
					if (!Overlap(boxes[i], boxes[j])) continue;
					Kind kind;
					if (cols[i].isTrigger || cols[j].isTrigger) kind = Kind.Trigger;
					else if ((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic)) kind = Kind.Collision;
					else continue;
					var key = (cols[i], cols[j], kind);
					now[key] = contacts.TryGetValue(key, out Contact old) ? old : new Contact { a = cols[i], b = cols[j], kind = kind };
				}

			var previous = contacts;
			contacts = now;
			// Collisions send only OnCollisionEnter here. Unity also sends OnCollisionStay while
			// the contact lasts and OnCollisionExit when it ends.
			foreach (var pair in now)
			{
				Contact c = pair.Value;
				bool stays = previous.ContainsKey(pair.Key);
				if (c.kind == Kind.Trigger) SendBoth(c, stays ? "OnTriggerStay" : "OnTriggerEnter", false);
				else if (!stays) SendBoth(c, "OnCollisionEnter", true);
			}
			foreach (var pair in previous)
				if (pair.Value.kind == Kind.Trigger && !now.ContainsKey(pair.Key)) SendBoth(pair.Value, "OnTriggerExit", false);
		}

		static bool Overlap(Bounds p, Bounds q)
		{
			Vector3 a0 = p.min, a1 = p.max, b0 = q.min, b1 = q.max;
			return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
		}

		static void SendBoth(Contact c, string message, bool collision)
		{
			Send(c.a, c.b, message, collision);
			Send(c.b, c.a, message, collision);
		}

		// Tells `self`'s object (and its body's object, when that is another one) about `other`.
		static void Send(Collider self, Collider other, string message, bool collision)
		{
			if (self == null) return;
			object arg = other;
			Rigidbody body = self.attachedRigidbody;
			if (collision)
			{
				arg = new Collision { collider = other };
			}
			GameObject go = self.gameObject;
			if (go != null) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (body != null && body.gameObject != null && !ReferenceEquals(body.gameObject, go))
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
