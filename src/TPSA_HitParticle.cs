using UnityEngine;
using System.Collections;

/// <summary>
/// Scene-wide hit particles for the weapons, reached through Instance (set in Awake).
/// </summary>
public class TPSA_HitParticle : MonoBehaviour {

	public static TPSA_HitParticle Instance;

	/// <summary>
	/// Particles[i] is the particle prefab for colliders tagged HitTags[i].
	/// </summary>
	public string[] HitTags;
	public GameObject[] Particles;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The particle prefab for a collider's tag, or null when the tag has none.
	/// </summary>
	public GameObject SelectHitParticle(string tag)
	{
		for (int i = 0; i < HitTags.Length; i++)
		{
			if (HitTags[i] == tag)
			{
				return Particles[i];
			}
		}

		return null;
	}
}
