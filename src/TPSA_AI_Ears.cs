/*
 * Tracks whether a Player-tagged collider is inside this trigger, recording its transform and
 * position every step it stays, and clears the flag on exit.
 */
using UnityEngine;

public class TPSA_AI_Ears : MonoBehaviour {

	public bool HearSteps;
	public Vector3 SoundSourcePosition;
	public Transform SoundSource;
	public bool Active=true;

	void OnTriggerStay(Collider other)
	{
			if(other.tag=="Player")
			{
				HearSteps=true;
				SoundSource=other.transform;
				SoundSourcePosition=SoundSource.position;
			}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag=="Player")
		{
			HearSteps=false;
		}
	}
}
