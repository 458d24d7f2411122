using UnityEngine;
using System.Collections;

/// <summary>
/// An object the player can pick up with E while inside its trigger. The player controller's
/// PickUpEnd reads these fields: weapons are equipped by Id, bullet boxes are stored under the
/// weapon that uses BulletType, anything else is added to the inventory by Id and Type.
/// </summary>
public class TPSA_PickObject : MonoBehaviour {

	public string Name;
	public int Id;
	public TPSA_Object.Type Type;
	public TPSA_BulletType.Type BulletType;
	public string Description;
	public int Quantity = 1;
	public Texture Texture;

	/// <summary>
	/// The height the pick animation reaches for ("PickDown", "PickMiddle", "PickUp").
	/// </summary>
	public TPSA_PickPosition.Position PickPosition;
	public bool ShowPickupMessage = true;

	void OnTriggerEnter(Collider col)
	{
		TPSA_PlayerController player = col.GetComponent<TPSA_PlayerController>();

		if (player != null)
		{
			player.CanPickup = true;
			player.SetPickObject(this);
		}
	}

	void OnTriggerExit(Collider col)
	{
		TPSA_PlayerController player = col.GetComponent<TPSA_PlayerController>();

		if (player != null)
		{
			player.CanPickup = false;
		}
	}
}
