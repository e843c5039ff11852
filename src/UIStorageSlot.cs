using UnityEngine;

/// <summary>
/// A Storage slot via which the user can store or remove items.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	/// <summary>
	/// Storage that will contain and receive the items.
	/// </summary>

	public UIItemStorage storage;

	/// <summary>
	/// Storage slot that this component will be observing.
	/// </summary>

	public int slot;

	protected override InvGameItem observedItem
	{
		// The slot reads as empty when no storage is assigned.
		get { return (storage != null) ? storage.GetItem(slot) : null; }
	}

	/// <summary>
	/// Retrieve an item from the slot.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without storage, the item is handed back unchanged, so nothing is lost.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
