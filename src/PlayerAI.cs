/*
 * Deals melee damage from a trigger on the player: while the root's IsHittingScript reports a hit
 * in progress, an enemy inside the trigger takes 20 damage and gets a random hit particle, a blood
 * particle and a random hit sound. The effects come from the ParticleList object found by name in
 * Start.
 */
using UnityEngine;

public class PlayerAI : MonoBehaviour {
	public GameObject[] particlesList;
	private GameObject _particleList;

	private bool canhit;

	// Use this for initialization
	void Start () {
		 _particleList = GameObject.Find ("ParticleList");
		canhit = true;
	}
	
	void OnTriggerStay(Collider col)
    { 
		// canhit allows one hit per contact. It clears on the hit and is set again when the enemy
		// leaves the trigger.
		if (col.gameObject.GetComponent<MyEnemyAI>() && transform.root.GetComponent<IsHittingScript>().isHitting && canhit)
        {
			canhit = false;
			col.gameObject.GetComponent<MyEnemyAI>().EnemyDamage(20.0f);
			GettingHitEffect(col);
        }

    }

    void OnTriggerExit(Collider col)
    {
		if (col.gameObject.GetComponent<MyEnemyAI>() && !canhit)
        {
			canhit = true;

        }



    }

	void GettingHitEffect(Collider col)
    {
		// Effects spawn one unit above the enemy's pivot, and both clones are destroyed after
		// three seconds.
		Vector3 pos = new Vector3(col.transform.position.x,col.transform.position.y+1.0f,col.transform.position.z);

        // Random.Range(0,3) on ints returns 0, 1 or 2, so particlesList and soundList each need at
        // least three entries.
        GameObject particles = _particleList.GetComponent<AssignPArticleList>().particlesList[Random.Range(0,3)].gameObject;
		GameObject bloodParticle = _particleList.GetComponent<AssignPArticleList>().bloodParticle;

		GameObject clone = Instantiate(particles, pos, col.transform.rotation);
		GameObject clone2 = Instantiate(bloodParticle, pos, col.transform.rotation);

		_particleList.GetComponent<AssignPArticleList>().HitSound.clip = _particleList.GetComponent<AssignPArticleList> ().soundList [Random.Range (0, 3)];
		_particleList.GetComponent<AssignPArticleList>().HitSound.Play();
		
		Destroy(clone, 3);
		Destroy(clone2, 3);
    }
}
