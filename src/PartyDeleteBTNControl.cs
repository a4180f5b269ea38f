using UnityEngine;

public class PartyDeleteBTNControl : MonoBehaviour {
	public UILabel Label;
	
	// Use this for initialization
	void Start ()
    {
	   
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
