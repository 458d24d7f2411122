/*
 * Ends the level or stops a civilian when certain objects touch this trigger, depending on this
 * object's name. "PCODE" fails on the player and "Civilian" fails on an "EnemyDestination" object.
 * A Civilian touched by the player freezes instead. CanEnter makes only the first matching contact
 * count.
 */
using UnityEngine;

public class EnterFail : MonoBehaviour {

	private UIManager UIM;
	private bool CanEnter = true;
	// Use this for initialization
	void Start () {
		UIM = GameObject.Find ("UIManager").GetComponent<UIManager> ();
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.transform.tag == "MyPlayer" && CanEnter && this.gameObject.name=="PCODE") {
			CanEnter = false;
			UIM.ShowLevelFail();
			print ("Level failed from EnterFail");
		}
		if (col.transform.tag == "EnemyDestination" && CanEnter && this.gameObject.name=="Civilian") {
			CanEnter = false;
			UIM.ShowLevelFail();
			print ("Level failed from EnterFail");
		}
		if (col.transform.tag == "MyPlayer" && CanEnter && this.gameObject.name=="Civilian") {
			print ("Grabbed MyPlayer ");
			CanEnter=false;
			// The agent, AI script and Animator are all turned off, so the civilian stays where it
			// was grabbed.
			GetComponent<NavMeshAgent>().Stop();
			GetComponent<NavMeshAgent>().enabled = false;
			GetComponent<BroAi>().enabled=false;
			GetComponent<Animator>().SetBool("Walking",false);
			GetComponent<Animator>().SetFloat("AxisY",0);
			GetComponent<Animator>().enabled=false;
				}
	}
}
