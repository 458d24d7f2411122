/*
 * After a random delay, steers the enemy's NavMeshAgent toward shootingPoint with the run
 * animation on. Within one unit it stops and goes back to shooting or throwing, with
 * ArmedEnemyShootingPoint enabled again. Start runs the one-shot timer that sets changeNow, and
 * Update does nothing until then.
 */
using UnityEngine;
using System.Collections;

public class ChangeShootingPoint : MonoBehaviour {

	[HideInInspector]
	public Transform shootingPoint;
	private NavMeshAgent agent;
	public float timeForChange = 8;
	private bool changeNow;
	// Use this for initialization
	void Start () {
		agent = GetComponent<NavMeshAgent>();
		timeForChange = GetRandomChangeTime();
		StartCoroutine(WaitForPositionChange(timeForChange));
	}
	// Update is called once per frame
	void Update () {
		if (!shootingPoint || !changeNow) {
			return;
		}
		float distanceToPoint = Vector3.Distance(transform.position , shootingPoint.position);
		if (distanceToPoint < 1) { 
			agent.Stop( );
			ToggleAnimation(false);
			changeNow = false;
		}
		else
		{
			transform.LookAt(shootingPoint.position);
			agent.SetDestination(shootingPoint.position);
			agent.Resume();
			ToggleAnimation(true);
		}
	}

	void ToggleAnimation (bool on) {
		GetComponent<Animator>().SetBool("run", on );
		if (GetComponent<EnemyShooting>()) GetComponent<Animator>().SetBool("shoot", !on );
		else GetComponent<Animator>().SetBool("throw", !on );
		GetComponent<ArmedEnemyShootingPoint>().enabled = !on;
	}

	IEnumerator WaitForPositionChange(float time) {
		yield return new WaitForSeconds(time);
		changeNow = true;
	}
	
	float GetRandomChangeTime () {
		// With integer arguments the upper bound is exclusive, so the delay is a whole 3 to 7
		// seconds.
		return Random.Range(3,8);
	}
}
