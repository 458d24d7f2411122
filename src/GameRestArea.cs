/*
 * Counts Player entries into a trigger and, on the third one, shows a locked-area message for two
 * seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameRestArea : MonoBehaviour {

	
	private MyGameManager GM;
	public GameObject  MessageUI;
	public Text MessageText;
	int count;

	// Use this for initialization
	void Start () {
		 GM = GameObject.Find("GameManager").GetComponent<MyGameManager>();
	
	}

	 void OnTriggerEnter(Collider col){
	
		if(col.tag == "Player")
		{   count ++;

			if(count == 3)
			{
			  MessageUI.SetActive(true);
			  MessageText.text = "AREA UNAVAILABLE/LOCKED!" ; 
			  StartCoroutine(SetOff());
			}		
		}	
	}
	IEnumerator SetOff(){
			yield return new WaitForSeconds(2);
			MessageUI.SetActive(false);
	}
	 void OnTriggerExit(Collider col){
		 // The count resets only on the exit that follows the third entry, so the message shows on
		 // every third visit.
		 if(col.tag == "Player" && count == 3)
		 {
			count = 0;
		 }
	 }
}
