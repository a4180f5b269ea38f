using UnityEngine;

/// <summary>
/// Sample script showing how items can be easily equipped.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	// The equipment script that will receive the item
	public InvEquipment equipment;

	// Call this function when the button is clicked
	void OnClick()
	{
		if (equipment == null) return;
		// Only the first database in InvDatabase.list is used, and at least one database must
		// exist.
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;
		const int qualityCount = 12;

		int index			= Random.Range(0, items.Count);
		InvBaseItem baseItem	= items[index];
		// The position in that database's item list is passed as the item ID.
		InvGameItem gItem	= new InvGameItem(index, baseItem);
		gItem.quality		= (InvGameItem.Quality)Random.Range(0, qualityCount);
		gItem.itemLevel		= NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(gItem);
	}
}
