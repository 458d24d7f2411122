/*
 * Turns the first hit on this head collider into a kill. The Damage argument is not used: the hit
 * applies 100 damage to the root MyEnemyAI, calls DieEnemy and shows text that is destroyed after
 * 3 seconds. The shot flag blocks repeats.
 */
using UnityEngine;

public class HeadShot : MonoBehaviour {

	public GameObject HeadShotText;

	private GameObject temp;
	private bool shot;
	// Use this for initialization
	void Start () {
		shot = false;
	}

	public void EnemyDamage (float Damage){
		if (!shot) {
			shot = true;
			print("Head-Shot Called!");
			transform.root.GetComponent<MyEnemyAI>().EnemyDamage(100f);
			transform.root.GetComponent<MyEnemyAI>().DieEnemy();
			temp = Instantiate (HeadShotText, transform.position, transform.rotation); 
			Destroy(temp,3f);
		}
	}
}
