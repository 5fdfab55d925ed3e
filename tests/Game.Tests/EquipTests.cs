using UnityEngine;
using Xunit;

public class EquipTests
{
	[Fact]
	public void EquipItemsEquipsItsListOnStartAndRandomItemEquipsOnClick()
	{
		// Clearing the engine keeps objects from other tests out of this one; it is cleared again
		// at the end.
		Engine.Clear();
		GameObject db = new GameObject("Database");
		InvDatabase database = db.AddComponent<InvDatabase>();
		// Equal minimum and maximum levels fix the rolled level at 3.
		database.items.Add(new InvBaseItem { id16 = 7, slot = InvBaseItem.Slot.Weapon, minItemLevel = 3, maxItemLevel = 3 });
		database.items.Add(new InvBaseItem { id16 = 8, slot = InvBaseItem.Slot.Armor });

		GameObject hero = new GameObject("Hero");
		EquipItems equipItems = hero.AddComponent<EquipItems>();
		// ID 99 has no database entry and is skipped without failing.
		equipItems.itemIDs = new[] { 7, 99 };
		Engine.Frame();
		InvEquipment equipment = hero.GetComponent<InvEquipment>();
		Assert.Equal(7, equipment.equippedItems[(int)InvBaseItem.Slot.Weapon].id);
		Assert.Equal(3, equipment.equippedItems[(int)InvBaseItem.Slot.Weapon].itemLevel);
		// EquipItems removes itself once it has equipped its list.
		Assert.False(hero.TryGetComponent(out equipItems));

		// The list index picked is also the item's ID; the item goes into its base item's slot.
		hero.AddComponent<EquipRandomItem>().equipment = equipment;
		hero.SendMessage("OnClick");
		InvGameItem weapon = equipment.equippedItems[(int)InvBaseItem.Slot.Weapon], armor = equipment.equippedItems[(int)InvBaseItem.Slot.Armor];
		// Only indexes 0 and 1 exist, so the armor slot being filled shows which index was picked.
		Assert.True(armor != null ? armor.id == 1 : weapon.id == 0);
		Engine.Clear();
	}
}
