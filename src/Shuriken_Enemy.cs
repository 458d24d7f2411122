using UnityEngine;
using System.Collections;

/// <summary>
/// On enemies tagged EnemyShuriken; AIEnemyHit calls ThrowShuriken1 on each attack. The prefab
/// carries ThrowShuriken, which pushes it along its own forward axis.
/// </summary>
public class Shuriken_Enemy : MonoBehaviour {

	public GameObject Shuriken;
	// Where the shuriken leaves the hand; without one it starts 1.2 units above the enemy's pivot.
	public Transform ThrowPoint;

	public void ThrowShuriken1(){
		Vector3 pos = ThrowPoint ? ThrowPoint.position : transform.position + Vector3.up * 1.2f;
		// The enemy's own rotation, so the shuriken flies where the enemy faces.
		GameObject obj = Instantiate(Shuriken, pos, transform.rotation) as GameObject;
		obj.SetActive(true);
	}
}
