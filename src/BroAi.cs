/*
 * Walks the agent through the KillPosition waypoints in order, using a coroutine that restarts
 * itself roughly every 0.1 seconds. On arriving within stopping distance it snaps to the
 * waypoint's position and rotation and advances i. It hides the PCODE child after the third
 * waypoint and disables the agent after the last.
 */
using UnityEngine;
using System.Collections;

public class BroAi : MonoBehaviour
{

	private Animator anim;
	public GameObject[] KillPosition;
	private NavMeshAgent nma;

	float dist;
	bool reached;
	/// <summary>
	/// Index of the waypoint currently being approached; it starts at 0.
	/// </summary>
	int i;



	void Start ()
	{
		reached = false;
		anim = GetComponent<Animator> ();
		nma = GetComponent<NavMeshAgent> ();
       
		StartCoroutine (SetPos ());
	
	}

	IEnumerator SetPos ()
	{
		anim.SetBool ("Walking", true);
		anim.SetFloat ("AxisY", 1);
		yield return new WaitForSeconds (0.1f);

		if (i < KillPosition.Length) {
            
			nma.SetDestination (KillPosition [i].transform.position);
			dist = Vector3.Distance (gameObject.transform.position, KillPosition [i].transform.position);


		}
		// Once i reaches the end of KillPosition, dist keeps its last value because the block
		// above is skipped.
		if (dist < nma.stoppingDistance && !reached) {
			reached = true;

			nma.SetDestination (KillPosition [i].transform.position);
			print ("Enter 0");
			anim.SetBool ("Walking", false);
			anim.SetFloat ("AxisY", 0);
            
			gameObject.transform.position = KillPosition [i].transform.position;
			gameObject.transform.rotation = KillPosition [i].transform.rotation;
            
			print ("I value:" + i);
			i++;

			// After the third arrival i is 3, so PCODE hides only then.
			if (i == 3) {

				if (gameObject.transform.FindChild ("PCODE")) {
					gameObject.transform.FindChild ("PCODE").gameObject.SetActive (false);
				}
			}


			if (i == KillPosition.Length) {
				nma.enabled = false;
				reached = true;
				anim.SetBool ("Walking", false);
				anim.SetFloat ("AxisY", 0);


				yield return new WaitForSeconds (1f);
				print ("REached to last postion");
			}
		}


		// Clearing reached lets the next pass detect arrival at the new waypoint; once i equals
		// KillPosition.Length no new pass starts, which ends the loop.
		if (i < KillPosition.Length) {

			reached = false;
			if (!reached) {
                StartCoroutine(SetPos());        
			}

		}

	}
       
}
