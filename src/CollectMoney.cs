/*
 * Pickup that, when the player enters, plays its sound if the Sound preference is 1 (the default),
 * adds 25 to the static total and saves it. It then updates GM's dollar text and destroys itself.
 */
using UnityEngine;

public class CollectMoney : MonoBehaviour
{
	MyGameManager GM;

	int dollar = 25;

	void Start ()
	{
		if (GameObject.Find ("GameManager")) {
			
			GM = GameObject.Find ("GameManager").GetComponent<MyGameManager> ();
		}
	}


	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "MyPlayer") {

			if (PlayerPrefs.GetInt ("Sound", 1) == 1) {

				GetComponent<AudioSource> ().Play ();
				
			}
			MyGameManager.TotalMoney += dollar;
			PlayerPrefs.SetInt ("TotalMoney", MyGameManager.TotalMoney);
			// Reads back the value just saved, so the static total matches PlayerPrefs.
			MyGameManager.TotalMoney = PlayerPrefs.GetInt ("TotalMoney");
			GM.DollarText.text = "$" + MyGameManager.TotalMoney;

			print (MyGameManager.TotalMoney + " : is player money");
			Destroy (gameObject);
            
			// This still runs after Destroy, because Unity destroys the object only at the end of
			// the frame.
			GM.CollectMoney ();
		
		}
	
		// Only the player's collecting removes the minimap marker.
		if (other.gameObject.tag == "MyPlayer" && GetComponent<bl_MiniMapItem> ()) {
			GetComponent<bl_MiniMapItem> ().DestroyItem (true);
			print ("Destroyed minimap item civillian");
		}
	}
	
}
