using UnityEngine;

/// <summary>
/// Holds popup references but does no work of its own.
/// </summary>
public class PopupAniControl : MonoBehaviour {

	public FriendAddMercRewardPop FriendAddMercReward;
	public InventoryWarringPop InventoryWarring;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// Empty on purpose: called as an animation hook.
	/// </summary>
	public void StopAniFriendAddMerc()
	{
	}
}
