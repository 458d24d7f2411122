/*
 * Ends a level when the player or a vehicle enters this trigger. It freezes vehicles right away,
 * then half a second later shows the success screen and locks player and camera control.
 */
using UnityEngine;
using System.Collections;

public class EndPoint : MonoBehaviour {

	public MyGameManager GM;
	public UIManager UIM;

	void DestroyCanvasIcon(){
		if(GetComponent<bl_MiniMapItem>())
		{
			GetComponent<bl_MiniMapItem>().DestroyItem(true);
			print ("Destroyed minimap item civillian");
		}
		
	}
	void OnTriggerEnter(Collider col){
		if(col.tag == "MyPlayer" || col.tag == "Vehicle"){
			print ("Player Enter");

			// The current level is read now and checked later in SetEnd, which acts only for
			// levels below 11.
			StartCoroutine(SetEnd(GM.CurrentLevel));
			if(col.tag == "Vehicle" && GM.CurrentLevel != 8){
				col.transform.root.GetComponent<Rigidbody>().isKinematic = true;
			}



		}

		
	}

	public void LevelSuccess(){
		UIM.ShowLevelSuccess();
		UIM.TurnOnOffCanvas(false);
		print ("Level Success From EndPOINT");
				
		
	}

	void OnTriggerExit(Collider col){
	}


	IEnumerator SetEnd(int CurrentLvl){
		yield return new WaitForSeconds(0.5f);
		if(CurrentLvl < 11){
			DestroyCanvasIcon();
			LevelSuccess();
			// Disabling the collider stops later entries from rerunning the success sequence.
			GetComponent<BoxCollider>().enabled = false;
			GM.HERO[1].GetComponent<TPSA_PlayerController>().CanControll = false;
			GM.TPSCam.GetComponent<TPSA_PlayerCamera>().CanControll = false;			
		}
	}
}
