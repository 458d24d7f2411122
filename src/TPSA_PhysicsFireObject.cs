using UnityEngine;
using System.Collections;

/// <summary>
/// A fired grenade or rocket. The weapon controller sets DamageInformation and pushes
/// SelfRigidBody; the first thing it hits, other than the player who fired it, receives the damage
/// as "ReceiveDamage", and the object is then removed.
/// </summary>
public class TPSA_PhysicsFireObject : MonoBehaviour {

	public Rigidbody SelfRigidBody;
	public TPSA_Damage DamageInformation;

	private bool hasHit;

	void OnCollisionEnter(Collision collision)
	{
		Hit(collision.collider);
	}

	void Hit(Collider other)
	{
		if (hasHit)
		{
			return;
		}

		if (other.GetComponentInParent<TPSA_PlayerController>() != null)
		{
			return;
		}

		hasHit = true;
		other.SendMessageUpwards("ReceiveDamage", DamageInformation, SendMessageOptions.DontRequireReceiver);

		Destroy(gameObject);
	}
}
