using UnityEngine;
using System.Collections;

/// <summary>
/// How a weapon fires: a ray from the shoot origin, a physics object pushed while it flies, or
/// an object thrown on the aimed trajectory.
/// </summary>
public class TPSA_FireType {

	public enum Type {
		Raycast,
		Physics,
		Trajectory
	}
}
