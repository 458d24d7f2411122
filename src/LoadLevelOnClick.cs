using UnityEngine;

public class LoadLevelOnClick : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
	
		// Any click or tap in any frame triggers the load.
		if (Input.GetMouseButtonDown(0))
		{
			// Needs a component on this same object with a LoadNextLevel method.
			gameObject.SendMessage("LoadNextLevel");
		}
	}
}
