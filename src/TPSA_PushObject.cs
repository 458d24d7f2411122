using UnityEngine;
using System.Collections;

/// <summary>
/// A pushable object. The player controller places the hands on LeftHandPosition and
/// RightHandPosition by IK and gives ParentRigidbody its own velocity while pushing.
/// </summary>
public class TPSA_PushObject : MonoBehaviour {

	public Transform LeftHandPosition;
	public Transform RightHandPosition;
	public Rigidbody ParentRigidbody;
}
