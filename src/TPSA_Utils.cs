using UnityEngine;
using System.Collections;

/// <summary>
/// Helpers the weapons use for one-off sounds and effects.
/// </summary>
public class TPSA_Utils {

	/// <summary>
	/// Plays clip once at position from a new object under parent, removed when the clip has
	/// played at that pitch. A null clip plays nothing.
	/// </summary>
	public static void PlaySoundAtPosition(AudioClip clip, Vector3 position, float volume, Transform parent, float pitch = 1f)
	{
		if (clip == null)
		{
			return;
		}

		GameObject go = new GameObject("One shot audio");
		go.transform.position = position;
		SetParentToObject(go, parent);

		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();

		Object.Destroy(go, clip.length / pitch);
	}

	/// <summary>
	/// Puts obj under parent, keeping its world position and rotation.
	/// </summary>
	public static void SetParentToObject(GameObject obj, Transform parent)
	{
		obj.transform.parent = parent;
	}
}
