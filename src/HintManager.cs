/*
 * A one-shot hint trigger: when MyPlayer enters, it shows HintText in a panel, freezes any active
 * bike, pauses the game and destroys itself. HintOKButtonPressed undoes the pause and the freeze
 * and restores the resume buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintManager : MonoBehaviour {

	public GameObject HintPanel , HintRotator;
	public string HintText;
	public Text HintPanelText;
	public MyGameManager GM;
	public AudioSource btnTap;
	public UIManager UIM;

	
	// Use this for initialization
	void Start () {
		GM = GameObject.Find("GameManager").GetComponent<MyGameManager>();
		UIM = GameObject.Find("UIManager").GetComponent<UIManager>();
	
	}

	void OnTriggerEnter(Collider col){
		if(col.tag == "MyPlayer"){
			if(GM.MSKBike[0].activeInHierarchy){
				GM.MSKPlayerPos.transform.root.GetComponent<Rigidbody>().isKinematic = true;
			}
			btnTap.Play();
			UIM.TurnOnOffCanvas(false);
			if(GetComponent<bl_MiniMapItem>())
			{
				GetComponent<bl_MiniMapItem>().DestroyItem(true);
				print ("Destroyed minimap item civillian");
			}

			print ("Enter Hint");
			HintPanelText.text = HintText; 
			HintPanel.SetActive(true);
			gameObject.GetComponent<BoxCollider>().enabled = false;
			HintRotator.SetActive(false);
			// Setting timeScale to 0 stops scaled time until HintOKButtonPressed sets it back to
			// 1.
			Time.timeScale = 0;
			print ("Trigger Enter");
			Destroy(gameObject, 1);

		
		}
	}

	public void HintOKButtonPressed(){
		Time.timeScale = 1;
		if(GM.MSKBike[0].activeInHierarchy){
			GM.MSKPlayerPos.transform.root.GetComponent<Rigidbody>().isKinematic = false;
		}

		HintPanel.SetActive(false);

		print ("Destroyhint1");
		btnTap.Play();
	
		// setResumeBtns runs as a coroutine on this component, not on UIM.
		StartCoroutine(UIM.setResumeBtns());
	}
}
