// Stand-in for NGUI's inventory example (InvBaseItem, InvGameItem, InvEquipment, InvDatabase,
// UIItemSlot, UIItemStorage) that EquipItems, EquipRandomItem, InvAttachmentPoint, UIEquipmentSlot and
// UIStorageSlot use: only what those files call, written from them.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }

	public int id16;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

[System.Serializable]
public class InvGameItem
{
	// Twelve grades; the callers draw one with Random.Range(0, 12).
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

	int mBaseItemID;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;
	InvBaseItem mBaseItem;

	public InvGameItem(int id, InvBaseItem bi) { mBaseItemID = id; mBaseItem = bi; }

	public int baseItemID { get { return mBaseItemID; } }
	public InvBaseItem baseItem { get { return mBaseItem; } }
}

public class InvDatabase : MonoBehaviour
{
	// Every database in the scene, in the order they woke.
	public static List<InvDatabase> list = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	void Awake() { if (!list.Contains(this)) list.Add(this); }
	void OnDestroy() { list.Remove(this); }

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
	InvGameItem[] mItems;

	// Puts the item in its base item's slot and returns what was there (or the item itself when it has
	// no slot).
	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null || item.baseItem == null) return item;
		return Replace(item.baseItem.slot, item);
	}

	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (slot == InvBaseItem.Slot.None) return item;
		if (item != null && item.baseItem != null && item.baseItem.slot != slot) return item;
		if (mItems == null) mItems = new InvGameItem[System.Enum.GetValues(typeof(InvBaseItem.Slot)).Length];
		InvGameItem prev = mItems[(int)slot];
		mItems[(int)slot] = item;
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		if (mItems == null || slot == InvBaseItem.Slot.None) return null;
		return mItems[(int)slot];
	}
}

public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;
	List<InvGameItem> mItems = new List<InvGameItem>();

	public InvGameItem GetItem(int slot) { return (slot >= 0 && slot < mItems.Count) ? mItems[slot] : null; }

	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0 || slot >= maxItemCount) return item;
		while (mItems.Count <= slot) mItems.Add(null);
		InvGameItem prev = mItems[slot];
		mItems[slot] = item;
		return prev;
	}
}

// A slot shows what it observes; a click swaps the item in hand with the slot's item.
public abstract class UIItemSlot : MonoBehaviour
{
	static InvGameItem mHeld;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	public static InvGameItem held { get { return mHeld; } }

	void OnClick()
	{
		if (mHeld == null && observedItem == null) return;
		mHeld = Replace(mHeld);
	}
}
