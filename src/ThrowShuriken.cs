/*
 * Gives a shuriken one forward push on spawn, then destroys it after 6 seconds or when it hits a
 * Player-tagged collider, dealing 10 damage.
 */
using System;
using UnityEngine;

public class ThrowShuriken : MonoBehaviour
{
	private void Start()
	{
	}

	private void Awake()
	{
		GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 130f);
		Destroy(gameObject, 6f);
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player")
		{
			col.GetComponent<PlayerHealth>().TakeDamage(10f);
			Destroy(gameObject);
		}
	}
}
