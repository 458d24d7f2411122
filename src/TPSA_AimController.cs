using UnityEngine;
using System.Collections;

/// <summary>
/// Aim state of the character: the controller sets Active while aiming, the weapon controller
/// sets the selected weapon's right hand rotation adjust and measures the aim distance from
/// Character.
/// </summary>
public class TPSA_AimController : MonoBehaviour {

	public bool Active;
	public Vector3 RightHandRotationAdjust;
	public Transform Character;
}
