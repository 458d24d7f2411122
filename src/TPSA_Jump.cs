using UnityEngine;
using System.Collections;

/// <summary>
/// Ways over an obstacle. Each name is also the animator bool the controller sets.
/// </summary>
public class TPSA_Jump {

	public enum Type {
		JumpOver,
		StepUp,
		JumpWall
	}
}
