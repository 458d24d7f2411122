using UnityEngine;
using System.Collections;

/// <summary>
/// Scene-wide impact sounds for the weapons, reached through Instance (set in Awake).
/// </summary>
public class TPSA_Sounds : MonoBehaviour {

	public static TPSA_Sounds Instance;

	/// <summary>
	/// Ricochet and impact effects, one picked at random per call.
	/// </summary>
	public AudioClip[] FxAudios;

	/// <summary>
	/// HitAudios[i] is the hit sound for colliders tagged HitTags[i]; any other tag gets
	/// DefaultHitAudio.
	/// </summary>
	public string[] HitTags;
	public AudioClip[] HitAudios;
	public AudioClip DefaultHitAudio;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// A random clip of FxAudios.
	/// </summary>
	public AudioClip SelectRandomFxAudio()
	{
		return FxAudios[Random.Range(0, FxAudios.Length)];
	}

	/// <summary>
	/// The hit sound for a collider's tag.
	/// </summary>
	public AudioClip SelectHitAudio(string tag)
	{
		for (int i = 0; i < HitTags.Length; i++)
		{
			if (HitTags[i] == tag)
			{
				return HitAudios[i];
			}
		}

		return DefaultHitAudio;
	}
}
