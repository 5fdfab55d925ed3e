// Replacement for NGUI's example inventory (asset-store code that no registry serves), written from
// its two callers EquipItems and EquipRandomItem: item databases that register themselves, look-up by
// ID, game items with a quality and a level, and equipment that really holds one item per slot.
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
	public enum Slot { None, Weapon, Armor, Trinket }

	public int id16;
	public string name;
	public Slot slot;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

public class InvGameItem
{
	public enum Quality { Worn, Common, Fine, Rare, _LastDoNotUse }

	public readonly int id;
	public readonly InvBaseItem baseItem;
	public Quality quality = Quality.Common;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem baseItem)
	{
		this.id = id;
		this.baseItem = baseItem;
	}
}

public class InvDatabase : MonoBehaviour
{
	static readonly List<InvDatabase> databases = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	/// <summary>Every database in the scene, in the order they were added.</summary>
	public static InvDatabase[] list { get { lock (databases) return databases.ToArray(); } }

	void Awake() { lock (databases) databases.Add(this); }

	public static InvBaseItem FindByID(int id)
	{
		foreach (InvDatabase db in list)
			foreach (InvBaseItem item in db.items)
				if (item.id16 == id) return item;
		return null;
	}
}

public class InvEquipment : MonoBehaviour
{
	/// <summary>One item a slot, indexed by InvBaseItem.Slot.</summary>
	public InvGameItem[] equippedItems = new InvGameItem[4];

	/// <summary>Puts the item in its slot and gives back the one it replaced.</summary>
	public InvGameItem Equip(InvGameItem item)
	{
		int slot = (int)item.baseItem.slot;
		InvGameItem previous = equippedItems[slot];
		equippedItems[slot] = item;
		return previous;
	}
}
