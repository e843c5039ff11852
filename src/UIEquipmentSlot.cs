using UnityEngine;

/// <summary>
/// An Equipment slot via which the user can equip or remove items.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// Equipment that will contain and receive the items.
	/// </summary>

	public InvEquipment equipment;

	/// <summary>
	/// Equipment slot that this component will be observing.
	/// </summary>

	public InvBaseItem.Slot slot;

	/// <summary>
	/// The slot reads as empty when no equipment is assigned.
	/// </summary>
	protected override InvGameItem observedItem
	{
		get { return (equipment != null) ? equipment.GetItem(slot) : null; }
	}

	/// <summary>
	/// Retrieve an item from the slot.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without equipment, the item is handed back unchanged, so the caller keeps holding it.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
