/*
 * Tracks one enemy's health, hit reactions and death. Start caches the generator and game manager
 * by object name and sets health to 300 for objects tagged Boss. EnemyDamage is the entry point:
 * hitting a Civillian-tagged object shows the level-fail screen, and other hits count only while
 * GM.HERO[1] is attacking or shooting. Once health drops below 1, DieEnemy disables movement,
 * colliders and the forearm weapon, reports the kill and destroys the object after 6 seconds.
 */
using UnityEngine;
using System.Collections;

public class MyEnemyAI : MonoBehaviour {
	public GameObject bloodParticle;
	public GameObject forearm;
	public bool isDead;
	public NavMeshAgent nma;
	
	private Animator animator;
	Generate_Prisoner GP;
	MyGameManager GM;

	public float CurrentHealth;
	public GameObject HealthBar;
	public bool CanHit;
	private float maxhealth =100f;
	public GameObject Money;
	public GameObject moneyParticle;

	void Start () {
		GP = GameObject.Find ("EnemyGenerator").GetComponent<Generate_Prisoner> ();
		GM = GameObject.Find ("GameManager").GetComponent<MyGameManager>();

		CanHit = true;
		CurrentHealth = maxhealth;
		animator = GetComponent<Animator>();
		nma = GetComponent<NavMeshAgent> ();

		if(transform.gameObject.transform.tag == "Boss")
		{
			print ("Boss Aagayaa!");
			CurrentHealth = 300f;
		}
	}
	
	/// <summary>
	/// Stops the agent for 0.8 seconds while the hit animation plays. CanHit stays false until
	/// then, so further hits still deal damage but do not retrigger the animation.
	/// </summary>
	IEnumerator SetHit()
	{
		nma.Stop();
		yield return new WaitForSeconds(0.8f);
		CanHit = true;
		nma.Resume();

	}

	public void EnemyDamage(float Damage)
	{
		if(transform.gameObject.transform.tag == "Civillian")
		{
			print ("Civilian ko maar dia");
			GM.UIM.ShowLevelFail();
			//Game Over
		}

		else
		{

			if (!isDead)
			{

			if(CurrentHealth>0)
			{
				if(GM.HERO[1].GetComponent<TPSA_PlayerController>().IsAttacking || GM.HERO[1].GetComponent<TPSA_PlayerController>().IsShooting )
				{
					print("Enemy Damage Called!");
					if(CanHit)
					{
						CanHit = false;
						animator.SetTrigger("GetHit");
						StartCoroutine(SetHit());
					}

					CurrentHealth -= Damage;
					// The scale is relative to maxhealth (100), so a boss starting at 300 has a scale
					// of 3.
					HealthBar.transform.localScale = new Vector3 (1, CurrentHealth/maxhealth, 1);

					// Only health strictly between 10 and 100 draws aggro. For example, 100 minus
					// 25 leaves 75, so this enemy and nearby agents start following the hero. A
					// boss at 300 that takes 25 is left at 275 and does not.
					if(CurrentHealth<100 && CurrentHealth>10)
					{

							if(GetComponent<NavAgentMove>())
							{
								GetComponent<NavAgentMove>().FollowObject = GM.HERO[1];
							}
							SetEnemyTarget();
	
					}
				}
			}	

			}

			// This check sits outside the isDead guard, so DieEnemy relies on its own guard to run
			// only once.
			if(CurrentHealth<1)
			{
				DieEnemy();
				print ("Enemy Died"+CurrentHealth);

			}


		}	
	}


	public void DieEnemy()
	{
		if (!isDead)
		{
			
			if(GetComponent<NavAgentMove>())
			{
				GetComponent<NavAgentMove>().enabled = false;
			}
			
			HealthBar.transform.parent.gameObject.SetActive(false);
			isDead = true;
			print ("Enemy Dead");
			
			forearm.SetActive(false);
			
			if(forearm.GetComponent<SphereCollider>())
			{
				forearm.GetComponent<SphereCollider>().enabled = false;
			}
			
			if(forearm.GetComponent<BoxCollider>())
			{
				forearm.GetComponent<BoxCollider>().enabled = false;
			}
			
			if(forearm.GetComponent<WeaponHit>())
			{
				forearm.GetComponent<WeaponHit>().enabled = false;
			}
			
			isDead = true;
			GetComponent<NavMeshAgent> ().speed = 0;
			GetComponent<CapsuleCollider> ().enabled = false;

			if(GetComponent<bl_MiniMapItem>())
			{
				GetComponent<bl_MiniMapItem>().DestroyItem(true);
				print ("Destroyed minimap item civillian");
			}
			
			animator.SetBool("Dead", true);
			animator.SetBool("PersonDead", true);
			GP.EnemyKillCount();
			Destroy(gameObject, 6f);
			print ("Enemy Died");

			StartCoroutine(setMoney());
		}
	}

	/// <summary>
	/// The 4-second wait falls inside the 6-second destroy delay. Unparenting Money keeps it from
	/// being destroyed along with this object.
	/// </summary>
	IEnumerator setMoney()
	{
		yield return new WaitForSeconds (4f);
		if (Money) {
			Money.SetActive (true);
			Money.transform.parent = null;
			GameObject mParticle = Instantiate (moneyParticle, Money.transform.position, Money.transform.rotation);
			mParticle.transform.parent = Money.transform;
		}
	}

	public void SetEnemyTarget()
	{
		NavAgentMove[] mylist = (NavAgentMove[])FindObjectsOfType(typeof(NavAgentMove));
		
		foreach(NavAgentMove agent in mylist)
		{
			// Any agent within 15 units of the hero switches to following it, even one that was
			// never hit.
			float distance = Vector3.Distance(GM.HERO[1].transform.position , agent.transform.position);
			
			if(distance < 15)
			{
				agent.FollowObject = GM.HERO[1];
			}
			
			print ("Distance:  " + distance);
		}
	}
	
}
