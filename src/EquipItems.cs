using UnityEngine;

/// <summary>
/// Sample script showing how items can be easily equipped.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// List of items that will be either retrieved from the database or created.
	/// </summary>

	public int[] itemIDs;

	/// <summary>
	/// Equip all specified items to the specified game object.
	/// </summary>

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			// The equipment component is created if the object has none.
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			// The integer Random.Range excludes its upper bound, so quality is drawn from 0 to 11.
			const int qualityCount = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(id);

				if (baseItem != null)
				{
					InvGameItem gItem = new InvGameItem(id, baseItem);
					gItem.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);
					gItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					eq.Equip(gItem);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// The script removes itself after one run whether or not any item resolved. The equipment
		// component stays.
		Destroy(this);
	}
}
