// Stand-in for the engine (not the engine): a rigid body integrated each fixed step, without contact response.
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
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		Vector3 velocityValue, angularVelocityValue;
		Vector3 pendingAcceleration, pendingVelocityChange; // applied at the next fixed step, as the engine does
		bool sleeping;

		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 velocity { get { return velocityValue; } set { velocityValue = value; sleeping = false; } }
		public Vector3 angularVelocity { get { return angularVelocityValue; } set { angularVelocityValue = value; sleeping = false; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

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
			sleeping = false;
		}
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * force, mode); }
		// Only the linear part: no torque is made here.
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void Sleep() { sleeping = true; velocityValue = angularVelocityValue = Vector3.zero; pendingAcceleration = pendingVelocityChange = Vector3.zero; }
		public void WakeUp() { sleeping = false; }

		internal void Integrate(float dt)
		{
			if (isKinematic) { pendingAcceleration = pendingVelocityChange = Vector3.zero; return; }
			if (sleeping) return;
			Vector3 acc = pendingAcceleration;
			if (useGravity) acc += new Vector3(0f, Physics.GravityY, 0f);
			Vector3 v = velocityValue + pendingVelocityChange + acc * dt;
			pendingAcceleration = pendingVelocityChange = Vector3.zero;
			v *= Math.Max(0f, 1f - drag * dt);
			RigidbodyConstraints c = constraints;
			if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			velocityValue = v;
			if (v != Vector3.zero) transform.position += v * dt;

			Vector3 w = angularVelocityValue;
			if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
			angularVelocityValue = w;
			float rate = w.magnitude;
			if (rate > 0f) transform.rotation = Quaternion.AngleAxis(rate * dt * Mathf.Rad2Deg, w / rate) * transform.rotation;
		}
	}
}
