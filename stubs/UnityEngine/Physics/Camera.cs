// Stand-in for the engine (not the engine): a perspective camera's rays and screen mapping, from its pose; nothing is drawn.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public int cullingMask { get; set; } = -1;

		// The first enabled camera on an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.ActiveObjects())
				{
					if (!go.CompareTag("MainCamera")) continue;
					foreach (Camera cam in go.GetComponents<Camera>())
						if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		float Aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
		float TanHalf => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		// A point at depth 1 in camera space for the viewport point (0..1 across the screen).
		Vector3 ViewDirection(float vx, float vy) => new Vector3((2f * vx - 1f) * TanHalf * Aspect, (2f * vy - 1f) * TanHalf, 1f);

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 local = ViewDirection(position.x, position.y);
			Quaternion rot = transform.rotation;
			// The ray starts on the near clip plane, 0.3 in front of the camera.
			return new Ray(transform.position + rot * (local * 0.3f), rot * local);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(new Vector3(position.x / Math.Max(1, Screen.width), position.y / Math.Max(1, Screen.height), 0f));
		}
	}
}
