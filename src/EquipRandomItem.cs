using UnityEngine;

/// <summary>
/// Very simple script that just adds some items to the inventory component.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Only the first database is used. An empty list returns early, before Random.Range(0, 0)
		// is called.
		var list = InvDatabase.list[0].items;
		if (list.Count == 0) return;

		// NOTE: You can also use Enum.GetValues and System.Random for this somewhat simpler version of randomness
		int maxQuality = (int)InvGameItem.Quality._LastDoNotUse;

		// Pick a random inventory item
		int randomItem = UnityEngine.Random.Range(0, list.Count);
		// The list index picked here is also passed on as the item ID.
		InvBaseItem baseItem = list[randomItem];

		// Create an item of random quality.
		InvGameItem item = new InvGameItem(randomItem, baseItem);
		
		// This is debug only to allow quick testing of items of various quality
		item.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, maxQuality);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		// Equip a random item
		equipment.Equip(item);
	}
}
