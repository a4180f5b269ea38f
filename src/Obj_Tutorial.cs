using UnityEngine;

public class Obj_Tutorial : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
	
	void ClickMe()
	{	
		// Closes the overlay by deactivating it and all of its children.
		gameObject.SetActiveRecursively(false);
	}
}
