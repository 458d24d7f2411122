using UnityEngine;
using System.Collections;

/// <summary>
/// What a hit carries to its "ReceiveDamage" receiver: the ray hit and collider (empty for a
/// fired physics object until it lands), the ray it came along, and the weapon's damage and power.
/// </summary>
public class TPSA_Damage {

	public RaycastHit hit;
	public Collider collider;
	public Ray ray;
	public float Damage;
	public float Power;
}
