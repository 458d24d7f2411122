// Stand-in for the ControlFreak2 input library (not the library): hands every call on to UnityEngine.Input.
using UnityEngine;

namespace ControlFreak2
{
	/// <summary>The touch-control input front the player controller reads; here each call is UnityEngine.Input's.</summary>
	public static class CF2Input
	{
		public static bool GetMouseButton(int button) { return Input.GetMouseButton(button); }

		public static bool GetMouseButtonDown(int button) { return Input.GetMouseButtonDown(button); }

		public static bool GetKey(KeyCode key) { return Input.GetKey(key); }

		public static bool GetKeyDown(KeyCode key) { return Input.GetKeyDown(key); }

		public static float GetAxis(string axisName) { return Input.GetAxis(axisName); }

		public static bool GetButton(string buttonName) { return Input.GetButton(buttonName); }
	}
}
