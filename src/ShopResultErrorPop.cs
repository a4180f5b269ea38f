/*
 * Shows a shop error popup by moving its local x to 0 and playing the appear animation; its labels
 * are not changed here. The yes button starts the disappear animation, and HidePop, invoked by
 * name 0.4 seconds later, moves it back to WaitUIPosX. The instance property finds the scene
 * object once and logs a message when there is none.
 */
using UnityEngine;

public class ShopResultErrorPop : MonoBehaviour {

	public static ShopResultErrorPop s_instance = null;
	
	public static ShopResultErrorPop instance
	{
		get
		{
			if( null == s_instance )
			{
				s_instance = (ShopResultErrorPop)FindObjectOfType( typeof( ShopResultErrorPop ) );
				
				if( null == s_instance )
				{
					Debug.Log( "Fail to get GameCrystalShopPop Manager Instance" );
				}
			}
			return s_instance;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	public bool m_bShow;
	public float WaitUIPosX = 3000.0f;
	public GameObject MainAni;
	public UILabel Contents;
	public UILabel ContentsBG;
	public void ClickYesBTN()
	{
		SoundManager.instance.PlaySound ("ClickNormal", false);
		
		//UI 위치 잡기
		Invoke("HidePop",0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	public void ShowPop(bool isGame)
	{	
		m_bShow = true;
		
		transform.localPosition = new Vector3(0.0f, transform.localPosition.y, transform.localPosition.z);
		MainAni.animation.Play("Appear_scaleMax1.1");
	}

	public void HidePop()
	{
		m_bShow = false;
		
		transform.localPosition = new Vector3(WaitUIPosX, transform.localPosition.y, transform.localPosition.z);
	}
}
