// Stand-in for the engine (not the engine): a rigid body integrated each fixed step; its only contact response is landing on a collider with no body.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		Vector3 velocityValue;
		Vector3 pendingAcceleration, pendingVelocityChange; // applied at the next fixed step, as the engine does

		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 velocity { get { return velocityValue; } set { velocityValue = value; } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: pendingAcceleration += force / m; break;
				case ForceMode.Acceleration: pendingAcceleration += force; break;
				case ForceMode.Impulse: pendingVelocityChange += force / m; break;
				case ForceMode.VelocityChange: pendingVelocityChange += force; break;
			}
		}
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * force, mode); }
		// Only the linear part: no torque is made here.
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }

		/// <summary>
		/// No spin, drag or push-apart from other bodies is simulated here, so the FreezeRotation
		/// flags change nothing. Unity's body also turns, slows by drag and is pushed out of other
		/// colliders.
		/// </summary>
		internal void Integrate(float dt)
		{
			if (isKinematic) { pendingAcceleration = pendingVelocityChange = Vector3.zero; return; }
			Vector3 acc = pendingAcceleration;
			if (useGravity) acc += new Vector3(0f, Physics.GravityY, 0f);
			Vector3 v = velocityValue + pendingVelocityChange + acc * dt;
			pendingAcceleration = pendingVelocityChange = Vector3.zero;
			RigidbodyConstraints c = constraints;
			if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			Vector3 step = v * dt;
			float drop = v.y < 0f ? Physics.Drop(this, step.y) : step.y;
			if (drop > step.y) { step.y = drop; v.y = 0f; }
			velocityValue = v;
			if (step != Vector3.zero) transform.position += step;
		}
	}
}
