using UnityEngine;
using System.Collections;
using ControlFreak2;

/// <summary>
/// Third person camera on the object that holds the Camera. It orbits LookAt (a point on the
/// player) by the mouse axes while CanControll is set, comes closer while IsAimed, drops lower while
/// IsCrouched, and keeps AimTarget on what the centre of the view looks at. With CanControll false
/// the camera stays where it is.
/// </summary>
public class TPSA_PlayerCamera : MonoBehaviour {

	public bool CanControll = true;
	public bool IsAimed;
	public bool IsCrouched;

	// The camera's transform (the player turns toward its yaw) and its Camera component.
	public Transform MCamera;
	public Camera CameraObject;
	// The point the camera orbits and the point the player aims and throws at.
	public Transform LookAt;
	public Transform AimTarget;

	public float Distance = 3.5f;
	public float AimDistance = 1.6f;
	public float Height = 0.3f;
	public float CrouchHeight = -0.6f;
	public float ShoulderOffset = 0.5f;
	public float SensitivityX = 3f;
	public float SensitivityY = 2f;
	public float MinPitch = -40f;
	public float MaxPitch = 70f;
	public float ZoomSpeed = 10f;
	public float AimTargetDistance = 50f;

	private float yaw;
	private float pitch;
	private float currentDistance;
	private float currentHeight;

	void Awake()
	{
		Vector3 angles = MCamera.eulerAngles;
		yaw = angles.y;
		pitch = angles.x > 180f ? angles.x - 360f : angles.x;
		pitch = Mathf.Clamp(pitch, MinPitch, MaxPitch);
		currentDistance = Distance;
		currentHeight = Height;
	}

	/// <summary>
	/// Runs after the player has moved this frame, so the camera follows its final position.
	/// </summary>
	void LateUpdate()
	{
		if (!CanControll)
		{
			return;
		}

		yaw += CF2Input.GetAxis("Mouse X") * SensitivityX;
		pitch -= CF2Input.GetAxis("Mouse Y") * SensitivityY;
		pitch = Mathf.Clamp(pitch, MinPitch, MaxPitch);

		float blend = Mathf.Clamp01(Time.deltaTime * ZoomSpeed);
		currentDistance = Mathf.Lerp(currentDistance, IsAimed ? AimDistance : Distance, blend);
		currentHeight = Mathf.Lerp(currentHeight, IsCrouched ? Height + CrouchHeight : Height, blend);

		Quaternion rotation = Quaternion.Euler(pitch, yaw, 0);
		Vector3 pivot = LookAt.position + Vector3.up * currentHeight + rotation * Vector3.right * ShoulderOffset;

		MCamera.rotation = rotation;
		MCamera.position = pivot - rotation * Vector3.forward * currentDistance;

		UpdateAimTarget(pivot);
	}

	/// <summary>
	/// Casts along the view centre from the pivot, which lies on that line, so the player's own
	/// body between the camera and the pivot is never the target; with nothing hit the target is
	/// AimTargetDistance ahead of the pivot.
	/// </summary>
	void UpdateAimTarget(Vector3 pivot)
	{
		Vector3 forward = MCamera.forward;
		RaycastHit hit;

		if (Physics.Raycast(pivot, forward, out hit, AimTargetDistance))
		{
			AimTarget.position = hit.point;
		}
		else
		{
			AimTarget.position = pivot + forward * AimTargetDistance;
		}
	}
}
