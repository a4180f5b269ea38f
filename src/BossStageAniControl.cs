using UnityEngine;

public class BossStageAniControl : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// This can be called by name, for example from an animation event.
	/// </summary>
	public void HideAni()
	{
		gameObject.SetActiveRecursively( false );
	}
}
