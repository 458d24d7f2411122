using UnityEngine;
using System.Collections;

/// <summary>
/// On the object named "ParticleList": the hit effects PlayerAI picks from. particlesList and
/// soundList need at least three entries each.
/// </summary>
public class AssignPArticleList : MonoBehaviour {

	public GameObject[] particlesList;
	public GameObject bloodParticle;
	public AudioSource HitSound;
	public AudioClip[] soundList;
}
