using UnityEngine;
using System.Collections;

/// <summary>
/// On enemies tagged EnemyShuriken; AIEnemyHit calls ThrowShuriken1 on each attack. The prefab
/// carries ThrowShuriken, which pushes it along its own forward axis.
/// </summary>
public class Shuriken_Enemy : MonoBehaviour {

	public GameObject Shuriken;
	// Where the shuriken leaves the hand.
	public Transform ThrowPoint;

	public void ThrowShuriken1(){
		// The enemy's own rotation, so the shuriken flies where the enemy faces.
		Instantiate(Shuriken, ThrowPoint.position, transform.rotation);
	}
}
