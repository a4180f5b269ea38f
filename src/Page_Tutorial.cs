/*
 * Handles the tutorial page. Entering only places it on-screen at x 0; EndTutorial moves it off to
 * x 3000, deactivates it and opens the mission menu through PageManager.
 */
using UnityEngine;

public class Page_Tutorial : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void EndTutorial()
	{
		StartSceneOutAni();
	}

	void PageInit()
	{
		gameObject.transform.localPosition = new Vector3( 0,0,-50 );

	}

	public void StartSceneInAni()
	{
		PageInit();
	}

	public void StartSceneOutAni()
	{
		gameObject.transform.localPosition = new Vector3( 3000,0,-50 );
		gameObject.SetActiveRecursively( false );
		PageManager.instance.ShowMissionMenu();
	}
}
