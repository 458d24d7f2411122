// Stand-in for the Simple Waypoint System's splineMove (not the library): moves its object from waypoint to waypoint at a set speed each frame until Pause() stops it.
using UnityEngine;

namespace SWS
{
	/// <summary>
	/// Each Update (game time) the object moves speed units per second straight towards the next
	/// waypoint's position; after the last waypoint it goes on to the first again. Pause() stops it
	/// where it is.
	/// </summary>
	public class splineMove : MonoBehaviour
	{
		public Transform[] waypoints;
		public float speed = 5f;

		int next;
		bool paused;

		public void Pause()
		{
			paused = true;
		}

		void Update()
		{
			if (paused || waypoints == null || waypoints.Length == 0)
				return;
			if (next >= waypoints.Length)
				next = 0;
			Transform target = waypoints[next];
			if (target == null)
			{
				next = (next + 1) % waypoints.Length;
				return;
			}
			float step = speed * Time.deltaTime;
			Vector3 way = target.position - transform.position;
			float distance = way.magnitude;
			if (distance <= step)
			{
				transform.position = target.position;
				next = (next + 1) % waypoints.Length;
			}
			else
			{
				transform.position = transform.position + way * (step / distance);
			}
		}
	}
}
