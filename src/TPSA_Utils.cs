using UnityEngine;
using System.Collections;

/// <summary>
/// Helpers the weapons use for one-off sounds and effects.
/// </summary>
public class TPSA_Utils {

	/// <summary>
	/// Plays clip once at position from a new object under parent (kept in place when parent is
	/// null), removed when the clip has played at that pitch. A null clip plays nothing.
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

		float length = clip.length;
		if (Mathf.Abs(pitch) > 0.01f)
		{
			length = clip.length / Mathf.Abs(pitch);
		}
		Object.Destroy(go, length);
	}

	/// <summary>
	/// Puts obj under parent, keeping its world position and rotation.
	/// </summary>
	public static void SetParentToObject(GameObject obj, Transform parent)
	{
		if (obj == null || parent == null)
		{
			return;
		}

		obj.transform.parent = parent;
	}
}
