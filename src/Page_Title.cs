using UnityEngine;

public class Page_Title : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// A click anywhere on the title turns the whole title object off.
	/// </summary>
	void ClickMe()
	{
		gameObject.SetActiveRecursively( false );
	}
}
