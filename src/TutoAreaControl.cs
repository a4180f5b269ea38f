using UnityEngine;

/// <summary>
/// Holds tutorial panel, label and arrow references for other scripts to use.
/// </summary>
public class TutoAreaControl : MonoBehaviour {

	public GameObject Tutorial;
	public UILabel TutoText;
	public UILabel TutoTextBG;
	public GameObject TutorialContents;
	public GameObject TutorialArrow;
	public GameObject tuto_arrow01_total;
	public GameObject tuto_arrow02_total;
	public GameObject tuto_arrow03_total;
	public GameObject tuto_arrow05_total;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
