using UnityEngine;
using System.Collections;

/// <summary>
/// One entry of the player's inventory. Bullet boxes carry the Id of the weapon they load, weapons
/// their weapon id, bandages 0; Qtd is how many the player holds.
/// </summary>
[System.Serializable]
public class TPSA_InventoryItem {

	public string Name;
	public int Id;
	public TPSA_Object.Type Type;
	public string Description;
	public int Qtd;
	public Texture Texture;
}
