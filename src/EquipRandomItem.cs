using UnityEngine;

/// <summary>
/// Whenever the attached button is clicked this script will equip a random item on the specified piece of equipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Only the first database is used. The index within its list is passed as the item ID.
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		const int maxQuality = (int)InvGameItem.Quality._LastDoNotUse;

		// The upper bound is exclusive, so every index stays within items.
		int id = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[id];
		InvGameItem item = new InvGameItem(id, baseItem);
		item.quality	 = (InvGameItem.Quality)Random.Range(0, maxQuality);
		item.itemLevel	 = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
