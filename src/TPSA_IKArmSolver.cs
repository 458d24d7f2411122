using UnityEngine;
using System.Collections;

/// <summary>
/// Arm IK settings: the weapon controller sets the selected weapon's hand target, and the
/// controller sets IsActive while the player holds a weapon.
/// </summary>
public class TPSA_IKArmSolver : MonoBehaviour {

	public Transform Target;
	public bool IsActive;
}
