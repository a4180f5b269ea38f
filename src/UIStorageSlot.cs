using UnityEngine;

/// <summary>
/// UIItemSlot will show the contents of its Equipment.slot contents (shown as an icon).
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	/// <summary>
	/// Equipment is the source of the item information.
	/// </summary>

	public UIItemStorage storage;

	/// <summary>
	/// Which equipment slot's contents are we interested in?
	/// </summary>

	public int slot;

	/// <summary>
	/// Retrieve the observed item.
	/// </summary>

	protected override InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// Replace the currently present item with the new one ('item' can be null).
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// slot indexes into the storage. With no storage assigned, the given item is returned
		// unchanged to the caller.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
