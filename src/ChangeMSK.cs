/*
 * Shows GM's ChangeMSKBtn while the player is inside this trigger, then polls once per second. The
 * button stays visible only while the root Rigidbody moves slower than 5 and either the player is
 * inside or GM.MSKActivated is set.
 */
using UnityEngine;
using System.Collections;

public class ChangeMSK : MonoBehaviour
{
	public MyGameManager GM;

	bool PlayerEnter;
	bool CheckSpeed;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	

	}

	void StartCheckSpeed()
	{
		StartCoroutine (SetDoorActive ());
	}
	void OnTriggerEnter (Collider col)
	{

		if (col.tag == "MyPlayer") {
			GM.ChangeMSKBtn.SetActive (true);
			PlayerEnter = true;
			CheckSpeed = true;

			if(CheckSpeed)
			{
				StartCheckSpeed ();

			}

			CheckSpeed = false;
		}
	}
	void OnTriggerExit (Collider col)
	{

		if (col.tag == "MyPlayer") {
			GM.ChangeMSKBtn.SetActive (false);
			PlayerEnter = false;


		}
	}


	IEnumerator SetDoorActive ()
	{

		yield return new WaitForSeconds (1);
			// At a speed of 6 the button hides even with the player inside; at 4 it shows when
			// either condition holds.
			if ((transform.root.GetComponent<Rigidbody> ().velocity.magnitude < 5 && PlayerEnter)
			    || GM.MSKActivated && transform.root.GetComponent<Rigidbody> ().velocity.magnitude < 5) {
				GM.ChangeMSKBtn.SetActive (true);
			
			} else {
				GM.ChangeMSKBtn.SetActive (false);
			
			}

		// The poll restarts itself, so it stops only after the player has left and MSKActivated is
		// false.
		if (PlayerEnter || GM.MSKActivated) {
			StartCoroutine (SetDoorActive ());
		
		}

	}

}
