using UnityEngine;
using System.Collections;

/// <summary>
/// Height of an object to pick up; the controller sets the animator bool "Pick" + the name.
/// </summary>
public class TPSA_PickPosition {

	public enum Position {
		Down,
		Middle,
		Up
	}
}
