/*
 * Shows a server message in a one-button popup and quits the application when it is dismissed.
 * ShowPop moves its local x to 0, plays the appear animation and writes the message to both
 * labels. The yes button starts the disappear animation, and HidePop, invoked by name 0.4 seconds
 * later, moves it to WaitUIPosX and calls Application.Quit.
 */
using UnityEngine;

public class ServerCheckPop : MonoBehaviour {

	public static ServerCheckPop s_instance = null;
	
	public static ServerCheckPop instance
	{
		get
		{
			if( null == s_instance )
			{
				s_instance = (ServerCheckPop)FindObjectOfType( typeof( ServerCheckPop ) );
				
				if( null == s_instance )
				{
					Debug.Log( "Fail to get ServerCheckPop Manager Instance" );
				}
			}
			return s_instance;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		// Both labels take GameManager's main font once, at start.
		Contents.font = GameManager.instance.MainFont;
		ContentsBG.font = GameManager.instance.MainFont;
	}
	
	public bool m_bShow;
	public float WaitUIPosX = 3000.0f;
	public GameObject MainAni;
	public UILabel Contents;
	public UILabel ContentsBG;

	public void ClickYesBTN()
	{
		SoundManager.instance.PlaySound ("ClickNormal", false);
		
		Invoke("HidePop",0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	public void ShowPop(string sMessage)
	{	
		m_bShow = true;
		
		transform.localPosition = new Vector3(0.0f, transform.localPosition.y, transform.localPosition.z);
		MainAni.animation.Play("Appear_scaleMax1.1");
		
		Contents.text = sMessage;
		ContentsBG.text = sMessage;
	}
	
	public void HidePop()
	{
		m_bShow = false;
		
		transform.localPosition = new Vector3(WaitUIPosX, transform.localPosition.y, transform.localPosition.z);
		Application.Quit ();
	}

}
