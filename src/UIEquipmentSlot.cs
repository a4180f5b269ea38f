using UnityEngine;

/// <summary>
/// UIItemSlot will show the contents of its Equipment.slot contents (shown as an icon).
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// Equipment is the source of the item information.
	/// </summary>

	public InvEquipment equipment;

	/// <summary>
	/// Which equipment slot's contents are we interested in?
	/// </summary>

	public InvBaseItem.Slot slot;

	/// <summary>
	/// Retrieve the observed item.
	/// </summary>

	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	/// <summary>
	/// Replace the currently present item with the new one ('item' can be null).
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no equipment assigned, the given item is handed back unchanged, so the caller keeps
		// what it tried to place.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
