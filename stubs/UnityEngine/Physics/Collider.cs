// Stand-in for the engine (not the engine): colliders as world axis-aligned boxes (rotation ignored).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 a = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
				return new Bounds(transform.position + Vector3.Scale(LocalCenter, s), WorldExtents(a) * 2f);
			}
		}
		internal virtual Vector3 LocalCenter => Vector3.zero;
		// Half size in world units for the given absolute lossy scale.
		internal virtual Vector3 WorldExtents(Vector3 scale) => Vector3.zero;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 LocalCenter => center;
		internal override Vector3 WorldExtents(Vector3 scale) =>
			new Vector3(Math.Abs(size.x) * scale.x, Math.Abs(size.y) * scale.y, Math.Abs(size.z) * scale.z) * 0.5f;
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		// The sphere stays round: its radius scales by the largest axis.
		internal override Vector3 WorldExtents(Vector3 scale) =>
			Vector3.one * (Math.Abs(radius) * Math.Max(scale.x, Math.Max(scale.y, scale.z)));
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		internal override Vector3 LocalCenter => center;
		// Upright (Y axis): the radius scales by the larger of X and Z, the length by Y.
		internal override Vector3 WorldExtents(Vector3 scale)
		{
			float r = Math.Max(scale.x, scale.z) * Math.Abs(radius);
			return new Vector3(r, Math.Max(Math.Abs(height) * 0.5f * scale.y, r), r);
		}
	}
}
