using UnityEngine;

/// <summary>
/// EndStartSkill does nothing and can be named as an animation event.
/// </summary>
public class StartSkill : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void EndStartSkill()
	{
	}
}
