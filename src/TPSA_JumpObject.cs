using UnityEngine;
using System.Collections;

/// <summary>
/// An obstacle the player can pass with E; JumpType's name is the animator bool that plays.
/// </summary>
public class TPSA_JumpObject : MonoBehaviour {

	public TPSA_Jump.Type JumpType;
}
