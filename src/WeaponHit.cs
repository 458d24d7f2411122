using UnityEngine;
using System.Collections;

/// <summary>
/// On a melee enemy's forearm (MyEnemyAI.forearm), whose collider touches the player during the
/// swing. Each swing, while the enemy's IsHittingScript.isHitting is on, hurts the player once by
/// the enemy's AIEnemyHit.healthDecValue. MyEnemyAI switches this off when the enemy dies.
/// </summary>
public class WeaponHit : MonoBehaviour {

	private IsHittingScript hitScript;
	private AIEnemyHit enemyHit;
	private bool hasHit;

	void Start () {
		hitScript = GetComponentInParent<IsHittingScript>();
		enemyHit = GetComponentInParent<AIEnemyHit>();
	}

	void Update () {
		// A new swing may hit again once the last one has ended.
		if(hitScript && !hitScript.isHitting)
		{
			hasHit = false;
		}
	}

	void OnTriggerEnter(Collider col){
		Hit(col);
	}

	void OnTriggerStay(Collider col){
		Hit(col);
	}

	void Hit(Collider col){
		// Trigger messages reach disabled scripts too, so a dead enemy's forearm is stopped here.
		if(!enabled || hasHit || !hitScript.isHitting)
		{
			return;
		}
		PlayerHealth playerHealth = col.GetComponent<PlayerHealth>();
		if(playerHealth)
		{
			hasHit = true;
			playerHealth.TakeDamage(enemyHit.healthDecValue);
		}
	}
}
