/*
 * Runs an enemy that either patrols between two waypoints or chases and shoots the player,
 * switched by FollowNAttack. Every frame, Update raycasts from Origin toward the player to set
 * inRange. It then runs the patrol logic or the follow logic and halts the agent when the player
 * or this enemy is dead. Patrol arrival starts SetSecondPos, which pauses for 5 seconds before
 * heading to the other waypoint. Follow mode starts StartShooting once close, and the Shooting
 * flag keeps volleys from overlapping.
 */
using UnityEngine;
using System.Collections;

public class EnemyBaseFight : MonoBehaviour
{
	//Agent
	public NavMeshAgent nma;
	public bool canWalk = true;
	private Animator animator;
	private float dist;

	//Walk & Stop
	public GameObject[] walkPos;
	/// <summary>
	/// This is the index of the current waypoint and toggles between 0 and 1.
	/// </summary>
	public int temp;
	public bool walking = true;

	//Sneak & Shoot
	public bool SneakAndShoot;

	//Run & Shoot 
	public bool RunAndShoot;

	//Object to follow
	private GameObject Player;
	public bool FollowObject;
	private MyGameManager GM;
	
	//Shooting
	public Transform Origin;

	// Bullet
	public GameObject Bullet;

	//EnemyAI Component 
	private MyEnemyAI EAI;  
	public bool Shooting;
	private bool inRange;

	//Walk the agent to a point
	IEnumerator SetSecondPos()
	{
		walking = false;
		yield return new WaitForSeconds (5);
		walking = true;
		// The index has already been flipped on arrival, so this resumes toward the other
		// waypoint.
		if (!EAI.isDead)
		{
			nma.SetDestination (walkPos [temp].transform.position);
			nma.Resume ();
		}
	}

	void  Update()
	{

		Vector3 forward = Player.transform.position - transform.position; //we get the direction
		RaycastHit hit;
		// The ray reaches 100 units. inRange is true only if the first thing hit carries the
		// "Player" tag.
		if (!Player.GetComponent<TPSA_PlayerController> ().IsDead && Physics.Raycast (Origin.position, forward, out hit, 100)) {
			
			Debug.DrawRay (Origin.position, forward);
			if (hit.transform.tag == "Player") {
				inRange = true;
			} else {
				inRange = false;
			}
			
			// While the enemy is moving (AxisY above 0) and not shooting, inRange is forced true
			// and it does not turn to face the player.
			if (animator.GetFloat ("AxisY") <= 0 || Shooting) {
				transform.LookAt (Player.transform);
			} else
				inRange = true;

		} 



		// For Walk & Stop

		if (canWalk && !FollowObject && !EAI.isDead) {
			if (walkPos [temp]) {
				dist = Vector3.Distance (gameObject.transform.position, walkPos [temp].transform.position);
			}

			nma.SetDestination (walkPos [temp].transform.position);

			if (dist > nma.stoppingDistance && walking) {
				print ("walking");
				nma.speed = 3.5f;
				animator.SetFloat ("AxisY", 1);
			}

			// Flipping temp here makes the next frame measure the distance to the other waypoint,
			// so arrival fires once per leg instead of every frame.
			if (dist < nma.stoppingDistance) {
				if (temp == 0) {
					temp = 1;
				} else {
					temp = 0;
				}
				print ("stop walk" );
				nma.speed = 0;
				nma.Stop ();
				animator.SetFloat ("AxisY", 0);
				StartCoroutine (SetSecondPos ());
			}

		}
	
		//Stop if player is dead

		if (Player.GetComponent<TPSA_PlayerController> ().IsDead) {
			FollowObject = false;
			canWalk = true;
			walking = true;
			nma.Stop ();
			nma.speed = 0;
			animator.SetBool ("Attack1", false);
			animator.SetFloat ("AxisY", 0); 
		}
		//Stop if Enemy is dead 
		if (EAI.isDead) {
			// Both waypoints were detached in Start, so they are destroyed explicitly when the
			// enemy dies.
			Destroy (walkPos [0]);
			Destroy (walkPos [1]);
			nma.Stop ();
			inRange = false;
			animator.SetBool ("Attack1", false);
		}

		// For Follow Object
		if(FollowObject && !EAI.isDead && Player)
		{
			nma.SetDestination(Player.transform.position);
			dist = Vector3.Distance(gameObject.transform.position,Player.transform.position);

			//Chasing the player
			if (dist > nma.stoppingDistance) {
				nma.speed = 3f;
				animator.SetFloat ("AxisY", 1);
			}

			// A volley starts only when the enemy is close, has line of sight, is not already
			// shooting and the game is not paused. The agent halts either way.
			if (dist < nma.stoppingDistance && !EAI.isDead&& !Shooting && inRange) { 
				if(!GM.UIM.PauseFlag)
				{
				StartCoroutine (StartShooting ());}
				nma.speed = 0;
				animator.SetFloat ("AxisY", 0);
				
			}
		}
	}


	void  Start()
	{
		GM = GameObject.Find ("GameManager").GetComponent<MyGameManager> ();
		Player = GM.HERO [1];
		nma= GetComponent<NavMeshAgent>();
		animator = GetComponent<Animator> ();
		EAI = GetComponent<MyEnemyAI> ();

		// Detaching the waypoints keeps them fixed in the world instead of moving with the enemy.
		walkPos [0].transform.parent = null;
		walkPos [1].transform.parent = null;

		nma.destination = walkPos [0].transform.position;

		temp = 0;

		
	}
	//Coroutine for Bullet Firing
	IEnumerator StartShooting()
	{  
		if (!EAI.isDead && nma.enabled) {
						Shooting = true;
						nma.Stop ();
						yield return new WaitForSeconds (1f);
						if (!EAI.isDead) {
								animator.SetBool ("Attack1", true);
						}
						yield return new WaitForSeconds (0.4f);
						// The counter rises by 2 per pass (i=i+1 and i++), so at most 8 bullets
						// spawn, 0.2 s apart. The whole volley lasts about 1 + 0.4 + 1.6 + 2 = 5
						// seconds.
						for (int i=0; i<16; i=i+1) {

								print ("Enemy is Firing!");
								if (!EAI.isDead) {
										Instantiate (Bullet, Origin.position, Origin.rotation);
								}
								yield return new WaitForSeconds (0.2f);
								i++;
						}
						yield return new WaitForSeconds (2);
						animator.SetBool ("Attack1", false);
						Shooting = false;
						if (nma.enabled) {
								nma.Resume ();
						}
				}

	}
    
	/// <summary>
	/// Each call toggles between patrol mode and follow-and-attack mode.
	/// </summary>
	public void FollowNAttack()
	{
		if (canWalk) {
			canWalk = false;
			FollowObject = true;
			walking = false;
		} else {
			FollowObject = false;
			canWalk = true;
			walking = true;
		}
		}
}
