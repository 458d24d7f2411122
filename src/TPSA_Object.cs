using UnityEngine;
using System.Collections;

/// <summary>
/// Kinds of object the player picks up and keeps in the inventory.
/// </summary>
public class TPSA_Object {

	public enum Type {
		BulletBox,
		Weapon,
		Bandage
	}
}
