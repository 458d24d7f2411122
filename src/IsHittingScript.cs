using UnityEngine;
using System.Collections;

public class IsHittingScript : MonoBehaviour {
	
	public bool  isHitting;
	
	bool ifhit;
	
	// Update is called once per frame
	void Update () {
	
		// isHitting turns on while Attack1 is set and stays on for one second after it clears; a
		// new attack cancels the earlier attack's StopHit.
		if(GetComponent<Animator>().GetBool("Attack1"))
		{
			StopAllCoroutines();
			isHitting = true;
			ifhit = true;

		}		
		else if(ifhit)
		{
			// ifhit makes sure only one StopHit starts per attack.
			StartCoroutine(StopHit());
			ifhit = false;
		}

	}
	IEnumerator StopHit(){
		
		
		
		yield return new WaitForSeconds(1);
		isHitting = false;
		
	}
}
