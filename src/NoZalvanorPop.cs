/*
 * Shows a one-button message popup by moving its root to x = 0 and playing the appear animation,
 * and hides it by moving it back out to WaitUIPosX. ShowPop picks its text from a state code and
 * ShowPopElse from a text id; both write the same string to Contents and ContentsBG. The yes
 * button starts the disappear animation and calls HidePop by name through Invoke 0.4 seconds
 * later.
 */
using UnityEngine;

public class NoZalvanorPop : MonoBehaviour {

	public static NoZalvanorPop s_instance = null;
	
	public static NoZalvanorPop instance
	{
		get
		{
			if( null == s_instance )
			{
				s_instance = (NoZalvanorPop)FindObjectOfType( typeof( NoZalvanorPop ) );
				
				if( null == s_instance )
				{
					Debug.Log( "Fail to get Page_Login Instance" );
				}
			}
			return s_instance;
		}
	}
	
	
	private void Start()
	{


		// Raises only the sibling of Contents named "SlicedSprite (bg_gacha)" to depth 4; siblings
		// with other names keep their depth.
		foreach(Transform child in Contents.transform.parent)
		{
			if(child.name == "SlicedSprite (bg_gacha)")
			{
				child.GetComponent<UISlicedSprite>().depth = 4;
			}
		}
	}

	public bool m_bShow;
	public float WaitUIPosX = 750.0f;
	public GameObject MainAni;
	public UILabel Contents;
	public UILabel ContentsBG;
	
	private void Update () 
	{

		
	}


	public void ClickYesBTN()
	{
		SoundManager.instance.PlaySound ("ClickNormal", false);
		
		
		//UI 위치 잡기
		Invoke("HidePop",0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}

	public void ShowPop(int nCrystal, string sState)
	{
		// "F" and "C" each use a fixed text; any other state nests nCrystal into text 90107 and
		// that into text 92090, so 5 fills the slot of 90107.
		if(sState == "F")
		{
			Contents.text = CMData.instance.GetText(92092);
			ContentsBG.text = CMData.instance.GetText(92092);
		}
		else if(sState == "C")
		{
			Contents.text = CMData.instance.GetText(92091);
			ContentsBG.text = CMData.instance.GetText(92091);
		}
		else
		{
		string m_sNumStr = string.Format(CMData.instance.GetText(90107), nCrystal.ToString());
		Contents.text = string.Format(CMData.instance.GetText(92090), m_sNumStr);
		ContentsBG.text = string.Format(CMData.instance.GetText(92090), m_sNumStr);
		}
		m_bShow = true;

		transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);
		MainAni.animation.Play("Appear_scaleMax1.1");
	}

	public void ShowPopElse(int index)
	{
		Contents.text = CMData.instance.GetText(index);
		ContentsBG.text = CMData.instance.GetText(index);
		m_bShow = true;
		
		transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);
		MainAni.animation.Play("Appear_scaleMax1.1");
	}
	
	public void HidePop()
	{
		m_bShow = false;
		
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
	}
}
