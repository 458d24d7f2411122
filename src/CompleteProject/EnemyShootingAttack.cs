/*
 * Drives an enemy's ranged attack from a trigger volume on a child of the enemy. Entering or
 * leaving the trigger flips playerInRange, switches the root Animator between walking and pistol
 * poses, shows or hides the gun mesh after a delay, and sets the root NavMeshAgent's stopping
 * distance. A self-restarting coroutine checks once per second whether to fire, and each shot
 * waits a further 1.8 seconds. The shot happens only if the player is still in range at that
 * moment.
 */
using UnityEngine;
using System.Collections;
namespace CompleteProject
{
	public class EnemyShootingAttack: MonoBehaviour
	{
		public Animator anim;
		public EnemyShooting EnemyShoots;
	

		private GameObject player;                  
		private PlayerHealth playerHealth;           
		private bool playerInRange;                 
		private float timer;
		private MyEnemyAI MEA;
		private MyGameManager GM;
		public GameObject Gun;

		public float timeBetweenAttacks = 0.5f;     
		public int attackDamage = 10;              




		void Awake ()
		{

			player = GameObject.FindGameObjectWithTag ("Player"); 
			playerHealth = player.GetComponent<PlayerHealth>();

			anim = transform.root.GetComponent<Animator>();

			// This resolves the EnemyShooting from the object assigned in the inspector, so that
			// field must be set before Awake runs.
			EnemyShoots = EnemyShoots.GetComponent <EnemyShooting>();
			anim.SetFloat ("AxisY", 1f);
			MEA = transform.root.GetComponent< MyEnemyAI>();
			// The once-per-second attack loop begins here and restarts itself, so it lasts as long
			// as this component is active.
			StartCoroutine(MyFixedUpdate());
			if (GameObject.Find ("GameManager")) {
				GM = GameObject.Find("GameManager").GetComponent<MyGameManager>();
			}
		}
		IEnumerator setGun(bool isActive)
		{
			// The renderer change happens 0.8 s after the call. If the player enters and leaves
			// quickly, both coroutines are pending and the one started later is applied last.
			yield return new WaitForSeconds(0.8f);
			Gun.GetComponent<MeshRenderer> ().enabled = isActive;
		}

		void OnTriggerEnter (Collider other)
		{
			print ("Trigger Enter tag : " + other.tag);
			// If the entering collider is the player...
			if(other.gameObject.tag=="MyPlayer" && playerHealth.CurrentHealth>-3 )
			{
				print ("Player in Range!");
				anim.SetFloat ("AxisY",0f);
				anim.SetBool ("Pistol", true);
				StartCoroutine(setGun(true));
                // A stopping distance of 8 makes the agent halt short of its target while aiming.
                // The exit handler puts it back to 0.
                transform.root.GetComponent<NavMeshAgent>().stoppingDistance = 8;
				playerInRange = true;
			}
		}
		
		void OnTriggerExit (Collider other)
		{
			// If the exiting collider is the player...
			if(other.gameObject.tag=="MyPlayer")
			{
				print ("Player not in Range!");
				anim.SetBool ("Pistol", false);
				StartCoroutine(setGun(false));
				// ... the player is no longer in range.
				playerInRange = false;
                transform.root.GetComponent<NavMeshAgent>().stoppingDistance = 0;
				anim.SetFloat ("AxisY", 1);
			}
		}

		IEnumerator ShootPlayer()
		{
			// The 1.8 s delay is checked against playerInRange again, so a player who leaves
			// during the wait is not shot.
			yield return new WaitForSeconds (1.8f);
			if (playerInRange) {
				EnemyShoots.Shoot ();
			}
		}
		IEnumerator MyFixedUpdate ()
		{
			// Each pass waits one second, which is why the timer below grows by exactly 1.
			yield return new WaitForSeconds (1);
			print ("Player is in Range:  "+ playerInRange);
			if (!playerInRange) {
				print ("Player not in Range");
			}
			// Add the second waited above to the timer.
			timer += 1f;
			
			// If the timer exceeds the time between attacks, the player is in range and this enemy is alive...
			if(timer >= timeBetweenAttacks && playerInRange && playerHealth.CurrentHealth>-3 && MEA.CurrentHealth>1 && !GM.CarActivated) 
			{
				StartCoroutine(ShootPlayer());
				print ("Enemy Shooting Starts");
				// ... attack.
				Attack ();
			}
			// Restarting instead of looping chains a new coroutine each second.
			StartCoroutine(MyFixedUpdate ());
		}
		void Attack () 
		{
			// Reset the timer.
			timer = 0f;

		}
	}
}
