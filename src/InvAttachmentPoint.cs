using UnityEngine;

/// <summary>
/// Attach this script to objects within the skeleton in order to make it possible to attach game objects to it.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified prefab to this game object.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Passing the current prefab again returns the existing model without rebuilding it.
		// Passing null removes the current model.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;
			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				Transform myTrans = transform;
				mChild = Instantiate(mPrefab, myTrans.position, myTrans.rotation) as GameObject;
				Transform t = mChild.transform;
				// Resetting the local transform after parenting puts the model exactly on the
				// attachment point, unrotated and at unit local scale.
				t.parent = myTrans;
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
				t.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
