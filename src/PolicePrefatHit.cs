/*
 * When StartHit gets an object not tagged Player, enables this object's NavAgentMove and sets it
 * to follow that object.
 */
using UnityEngine;

public class PolicePrefatHit : MonoBehaviour
{
	private GameObject FollowObject;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void StartHit(GameObject followObj)
	{
		if (followObj.tag != "Player")
		{
			GetComponent<NavAgentMove>().FollowObject = followObj;
			GetComponent<NavAgentMove>().enabled = true;
		}
	}
}
