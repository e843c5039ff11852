// Part of the NGUI replacement (stubs/NGUI): the small inventory system of NGUI's examples, as used
// by src's UIEquipmentSlot, UIStorageSlot, EquipItems and EquipRandomItem.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket, _LastDoNotUse }

	/// <summary>Item id within its database (the low 16 bits of a full item id).</summary>
	public int id16;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

public class InvGameItem
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Magical, Legendary, _LastDoNotUse }

	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	readonly int mBaseItemID;
	readonly InvBaseItem mBaseItem;

	public InvGameItem(int id, InvBaseItem baseItem)
	{
		mBaseItemID = id;
		mBaseItem = baseItem;
	}

	public InvBaseItem baseItem { get { return mBaseItem; } }
}

/// <summary>Items a character wears, one per slot.</summary>
public class InvEquipment : MonoBehaviour
{
	readonly InvGameItem[] mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse];

	/// <summary>Puts item in slot and returns what was there.</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		int i = (int)slot;
		if (i <= 0 || i >= mItems.Length) return item;
		InvGameItem previous = mItems[i];
		mItems[i] = item;
		return previous;
	}

	/// <summary>Wears item in its own slot and returns what was there.</summary>
	public InvGameItem Equip(InvGameItem item)
	{
		return (item != null && item.baseItem != null) ? Replace(item.baseItem.slot, item) : item;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		int i = (int)slot;
		return (i > 0 && i < mItems.Length) ? mItems[i] : null;
	}
}

/// <summary>A list of base items; every database in the scene is in the static list.</summary>
public class InvDatabase : MonoBehaviour
{
	static readonly List<InvDatabase> mAll = new List<InvDatabase>();

	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvDatabase[] list { get { mAll.RemoveAll(d => d == null); return mAll.ToArray(); } }

	void Awake() { mAll.Add(this); }

	void OnDestroy() { mAll.Remove(this); }

	/// <summary>Item by full id: database id in the high 16 bits, item id16 in the low 16.</summary>
	public static InvBaseItem FindByID(int id32)
	{
		int dbID = id32 >> 16, id16 = id32 & 0xFFFF;
		foreach (InvDatabase db in list)
			if (db.databaseID == dbID)
				foreach (InvBaseItem item in db.items)
					if (item.id16 == id16) return item;
		return null;
	}
}

/// <summary>Numbered storage slots for items.</summary>
public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;

	readonly List<InvGameItem> mItems = new List<InvGameItem>();

	public InvGameItem GetItem(int slot)
	{
		return (slot >= 0 && slot < mItems.Count) ? mItems[slot] : null;
	}

	/// <summary>Puts item in slot and returns what was there (the item itself if the slot does not exist).</summary>
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0 || slot >= maxItemCount) return item;
		while (mItems.Count <= slot) mItems.Add(null);
		InvGameItem previous = mItems[slot];
		mItems[slot] = item;
		return previous;
	}
}

/// <summary>A slot showing an item; clicking it swaps the item in hand with the slot's.</summary>
public abstract class UIItemSlot : MonoBehaviour
{
	static InvGameItem mHeld;

	protected abstract InvGameItem observedItem { get; }

	protected abstract InvGameItem Replace(InvGameItem item);

	protected void OnClick()
	{
		mHeld = Replace(mHeld);
	}
}
