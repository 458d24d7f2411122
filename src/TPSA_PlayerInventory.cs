using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's items. An item is known by its Id and Type together, so a bullet box for weapon 1
/// and one for weapon 2 are two items. Used up items stay in the list with Qtd 0.
/// </summary>
public class TPSA_PlayerInventory : MonoBehaviour {

	public List<TPSA_InventoryItem> items = new List<TPSA_InventoryItem>();

	/// <summary>
	/// Adds qty to the item with the same id and type, or adds a new item holding qty.
	/// </summary>
	public void AddItem(string name, int id, TPSA_Object.Type type, string description, int qty, Texture texture)
	{
		TPSA_InventoryItem item = GetIInventoryItemByType(type, id);

		if (item != null)
		{
			item.Qtd += qty;
			return;
		}

		item = new TPSA_InventoryItem();
		item.Name = name;
		item.Id = id;
		item.Type = type;
		item.Description = description;
		item.Qtd = qty;
		item.Texture = texture;
		items.Add(item);
	}

	/// <summary>
	/// A weapon is held once: picking up the same weapon again adds nothing.
	/// </summary>
	public void AddWeapon(int id, string description, Texture texture)
	{
		if (GetIInventoryItemByType(TPSA_Object.Type.Weapon, id) != null)
		{
			return;
		}

		AddItem(description, id, TPSA_Object.Type.Weapon, description, 1, texture);
	}

	/// <summary>
	/// Changes the quantity of the item with this id and type by qty, so the default -1 uses one.
	/// The name is not part of the match.
	/// </summary>
	public void UseItem(string name, int id, TPSA_Object.Type type, int qty = -1)
	{
		GetIInventoryItemByType(type, id).Qtd += qty;
	}

	/// <summary>
	/// Returns the item with this type and id, or null when the player has none.
	/// </summary>
	public TPSA_InventoryItem GetIInventoryItemByType(TPSA_Object.Type type, int id)
	{
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].Type == type && items[i].Id == id)
			{
				return items[i];
			}
		}

		return null;
	}
}
