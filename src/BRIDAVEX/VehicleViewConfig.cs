using UnityEngine;

namespace BRIDAVEX
{
	/// <summary>
	/// Components that holds the view settings for a camera attached to a specific Vehicle.
	/// </summary>
	public class VehicleViewConfig : MonoBehaviour
	{
		/// <summary>
		/// The point the camera will look at.
		/// </summary>
		public Transform lookAtPoint;
		/// <summary>
		/// The driver view reference.
		/// </summary>
		public Transform driverView;
		/// <summary>
		/// The view distance.
		/// </summary>
		public float viewDistance = 10.0f;
		/// <summary>
		/// The height of the view.
		/// </summary>
		public float viewHeight = 3.5f;
		/// <summary>
		/// How fast the camera will follow.
		/// </summary>
		public float viewDamping = 3.0f;
		/// <summary>
		/// The minimum distance from the target where the camera won't be displaced.
		/// </summary>
		public float viewMinDistance = 3.8f;
		/// <summary>
		/// The minimum height of the view.
		/// </summary>
		public float viewMinHeight;
	}
}
