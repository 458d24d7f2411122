// Stand-in for the bl_MiniMap minimap (not the library): keeps the object the minimap follows; nothing is drawn.
using UnityEngine;

/// <summary>
/// The minimap's target, set by MyGameManager to whatever the player drives or walks with. The stand-in
/// draws no map and has no camera, so there is nothing to move after it: the field is all there is.
/// </summary>
public class bl_MiniMap : MonoBehaviour
{
	public GameObject m_Target;
}
