/*
 * The first Player to enter this trigger becomes the follow target of the root's NavAgentMove, and
 * then the trigger disables itself.
 */
using UnityEngine;

public class EnemyVision : MonoBehaviour {
	

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider col){
		if(col.gameObject.tag == "Player"){

			if(transform.root.GetComponent<NavAgentMove>()){
				transform.root.GetComponent<NavAgentMove>().FollowObject = col.gameObject;
			}

			GetComponent<BoxCollider>().enabled = false;
		}
	}
}
