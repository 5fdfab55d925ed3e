using UnityEngine;

/// <summary>
/// Very simple script that just adds some items to the inventory component.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equipment = GetComponent<InvEquipment>();
			// An InvEquipment component is added if the object has none.
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			// The int maximum of Random.Range is exclusive, so _LastDoNotUse itself is never
			// assigned as a quality.
			int maxQuality = (int)InvGameItem.Quality._LastDoNotUse;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int ii = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(ii);

				if (baseItem != null)
				{
					// Create an item of random quality.
					InvGameItem item = new InvGameItem(ii, baseItem);
					
					// This is debug only to allow quick testing of items of various quality
					item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					equipment.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + ii);
			}
		}

		// Don't retain this script, as it's only needed on start
		Destroy(this);
	}
}
