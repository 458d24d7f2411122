// Stand-in for the bl_MiniMap marker component (not the library): a marker on the minimap that DestroyItem removes; nothing is drawn.
using UnityEngine;

/// <summary>
/// A minimap marker for its object. <see cref="Icon"/> is the marker's icon object, if the scene gives
/// it one. DestroyItem removes the marker: the icon object is destroyed and the component disabled
/// (the object it marks stays).
/// </summary>
public class bl_MiniMapItem : MonoBehaviour
{
	public GameObject Icon;

	/// <param name="immediate">Callers pass true; with no fade to show, both values remove the marker at once.</param>
	public void DestroyItem(bool immediate)
	{
		if (Icon != null)
		{
			Destroy(Icon);
			Icon = null;
		}
		enabled = false;
	}
}
