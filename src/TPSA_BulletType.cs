using UnityEngine;
using System.Collections;

/// <summary>
/// What a weapon fires. None is a melee weapon; Bullet is a gun that aims and reloads from
/// bullet boxes.
/// </summary>
public class TPSA_BulletType {

	public enum Type {
		None,
		Bullet,
		Grenade,
		RocketLauncher
	}
}
