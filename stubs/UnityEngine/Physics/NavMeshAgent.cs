// Stand-in for the engine (not the engine): a navigation agent that walks straight to its destination on the XZ plane.
using System;

namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		Vector3 destinationValue, velocityValue;

		public float speed { get; set; } = 3.5f;
		public float stoppingDistance { get; set; }
		public bool isStopped { get; set; }
		public bool hasPath { get; private set; }
		public Vector3 velocity => enabled && gameObject.activeInHierarchy ? velocityValue : Vector3.zero;
		public Vector3 destination { set { SetDestination(value); } }

		/// <summary>
		/// Always true, with no path search or navmesh check. Unity's agent returns false when the
		/// destination cannot be requested.
		/// </summary>
		public bool SetDestination(Vector3 target)
		{
			destinationValue = target;
			hasPath = true;
			return true;
		}
		public void Stop() { isStopped = true; velocityValue = Vector3.zero; }
		public void Resume() { isStopped = false; }

		static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

		protected internal override void EngineUpdate(float deltaTime)
		{
			velocityValue = Vector3.zero;
			if (!hasPath || isStopped || speed <= 0f || deltaTime <= 0f) return;
			Vector3 to = Flat(destinationValue - transform.position);
			float dist = to.magnitude;
			if (dist <= stoppingDistance || dist < 1e-4f) return;
			Vector3 dir = to / dist;
			float step = Math.Min(speed * deltaTime, dist);
			transform.position += dir * step;
			velocityValue = dir * (step / deltaTime);
			transform.rotation = Quaternion.LookRotation(dir);
		}
	}
}
