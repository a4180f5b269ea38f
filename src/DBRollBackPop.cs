/*
 * Singleton popup that slides on screen with an appear animation. When confirmed, it plays a
 * disappear animation, parks itself off screen at WaitUIPosX and quits the application.
 */
using UnityEngine;

public class DBRollBackPop : MonoBehaviour
{
	static public DBRollBackPop s_instance = null;
	
	static public DBRollBackPop instance
	{
		get{
			// The instance is looked up once. If none exists in the scene it stays null and the
			// failure is logged.
			if(null == s_instance)
			{ 
				s_instance = FindObjectOfType(typeof(DBRollBackPop)) as DBRollBackPop;
			
				if(null == s_instance)
				{
					Debug.Log("Fail to get DBRollBackPop Manager Instance");
				}
			}
			return s_instance;
		}
	}
	
	public bool m_bShow = false;
	
	public GameObject MainAni;
	
	public UILabel Contents;
	public UILabel ContentsBG;
	
	public float WaitUIPosX = 3000f;
	
	void Start ()
	{	
	}
	
	void Update ()
	{
	}
	
	
	public void ClickYesBTN()
	{
			SoundManager.instance.PlaySound( "ClickNormal", false);
			
			// The 0.4 second delay lets the disappear animation play before HidePop moves the
			// panel away and calls Application.Quit.
			Invoke("HidePop", 0.4F);
			MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	public void ShowPop()
	{
		m_bShow = true;
		transform.localPosition = new Vector3( 0, transform.localPosition.y, transform.localPosition.z ); 
		
		MainAni.animation.Play("Appear_scaleMax1.1");
	}
	
	public void HidePop()
	{
		m_bShow = false;
		transform.localPosition = new Vector3( WaitUIPosX, transform.localPosition.y, transform.localPosition.z ); 
		Application.Quit();
		
	}
	
	
}
