/*
 * When a vehicle or the player touches this trigger, it stops the root's navigation movement,
 * makes its Rigidbody kinematic and shows the level-fail screen through the UIManager found by
 * name in Start.
 */
using UnityEngine;

public class Busted : MonoBehaviour
{
	UIManager UIM;


	void Start ()
	{

		UIM = GameObject.Find ("UIManager").GetComponent<UIManager> ();
	}
	
	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.tag == "Vehicle" || col.gameObject.tag == "MyPlayer") {
			print ("b U s t e d");

			transform.root.GetComponent<NavAgentMove> ().enabled = false;
			transform.root.GetComponent<NavMeshAgent> ().Stop ();
			UIM.ShowLevelFail ();

			gameObject.transform.root.GetComponent<Rigidbody> ().isKinematic = true;


		}
       
	}

}
