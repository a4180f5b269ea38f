/*
 * Shows a shared message popup with up to five reply buttons and calls back the caller by message
 * name. ShowPopup stores one callback name per button and shows the text. Each Click handler
 * records its button's name in mReturnFunctionName, registers DisAppearAni_end on the animation
 * parent and plays the disappear animation. When that animation ends, the popup deactivates and
 * sends the recorded name, with no argument, to the stored target.
 */
using UnityEngine;

public class Obj_Popup : MonoBehaviour {
	/// <summary>
	/// Cached instance; the getter fills it on first use.
	/// </summary>
	public	static	Obj_Popup	s_instance = null;
	public static Obj_Popup instance
	{
		get
		{
			if(	null == s_instance)
			{
				//if this is null
				//get our instance from scene, and assign it
				s_instance = FindObjectOfType(typeof(Obj_Popup)) as Obj_Popup ;
				// If no Obj_Popup exists in the scene, only a message is printed and the getter
				// returns null, so callers receive null.
				if( null == s_instance )
				{
					print("Fail to get Obj_Popup Manager Instance");
				}
			}
			return s_instance;
		}
	}
	
	public MultiLanguageLabel		mlb_GuideMessage;
	
	GameObject 	mFunctionTarget;
	public	Controller_DisAppearAni	mObjParant_AppearAni;


	string 	mFunctionName_Yes;
	string 	mFunctionName_No;
	string 	mFunctionName_Ok;
	string	mFunctionName_Retry;
	string 	mFunctionName_Cancel;
	/// <summary>
	/// Set by whichever button was clicked and read in DisAppearAni_end once the disappear
	/// animation ends.
	/// </summary>
	string 	mReturnFunctionName;
	
	
	/// <summary>
	/// Use this for initialization
	/// </summary>
	private void Start() 
	{
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	private void Update() 
	{
	}
	
	/* ---- 메세지 팝업 표시 방식 ----
	  - yes, no => yes/no clicked
	  - ok => ok clicked
	  - retry, cancel => retry/cancel clicked
	  
	*/
	public void ShowPopup(string msg, GameObject ftarget, string fname_yes, string fname_no, string fname_ok = "", string fname_retry = "", string fname_cancel = "")
	{
		mFunctionTarget = ftarget;
		
		mFunctionName_Yes		= fname_yes;
		mFunctionName_No 		= fname_no;
		mFunctionName_Ok 		= fname_ok;
		mFunctionName_Retry 	= fname_retry;
		mFunctionName_Cancel 	= fname_cancel;
		
		gameObject.SetActiveRecursively(true);		//true일때 스트링이 나오지 않음.
		
		mlb_GuideMessage.SetText_String(msg);

		// Only the popup object with this exact name gets its retry button rewritten: both the
		// lb_contents and lb_contents_s labels get the main font and text 91001.
		if(gameObject.name == "Obj_Popup_RetryCancel")							// 인벤토리 페이지에서 예/아니오, 등용문에서는 다시시도/돌아가기
		{		
			Transform	tempTransform =  gameObject.transform.FindChild("pParent/btn_Retry/lb_shawdow/lb_contents");
			tempTransform.GetComponent<UILabel>().font 		= GameManager.instance.MainFont;			// 폰트 강제 셋팅
			tempTransform.GetComponent<UILabel>().text 		= CMData.instance.GetText(91001);
			UILabel	tempUILabel = tempTransform.GetComponent<UILabel>();
			
			Transform	tempTransform_2 =  gameObject.transform.FindChild("pParent/btn_Retry/lb_shawdow/lb_contents_s");
			tempTransform_2.GetComponent<UILabel>().font 		= GameManager.instance.MainFont;		// 폰트 강제 셋팅
			tempTransform_2.GetComponent<UILabel>().text 		= CMData.instance.GetText(91001);
		}
		
		mObjParant_AppearAni.gameObject.animation.Play("Appear_scaleMax1.1");
	}
	
	private void ClickRetry()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);

		// Recorded before the animation starts so the end callback sees this choice rather than an
		// earlier one.
		mReturnFunctionName = mFunctionName_Retry;	
		mObjParant_AppearAni.SetFunctionInfo(gameObject, "DisAppearAni_end", null);
		
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
	}
	
	private void ClickCancel()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		mReturnFunctionName = mFunctionName_Cancel;				
		mObjParant_AppearAni.SetFunctionInfo(gameObject, "DisAppearAni_end", null);
		
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
	}
	
	private void ClickOk()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		mReturnFunctionName = mFunctionName_Ok;				
		mObjParant_AppearAni.SetFunctionInfo(gameObject, "DisAppearAni_end", null);
		
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
	}
	
	private void ClickYes()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		Debug.Log("yesnopopup target : " + (mFunctionTarget != null ? mFunctionTarget.name : "null")  + ", function name : " + mFunctionName_Yes);
	
		mReturnFunctionName = mFunctionName_Yes;				
		mObjParant_AppearAni.SetFunctionInfo(gameObject, "DisAppearAni_end", null);
		
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
	}
	
	private void ClickNo()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
	
		mReturnFunctionName = mFunctionName_No;					
		mObjParant_AppearAni.SetFunctionInfo(gameObject, "DisAppearAni_end", null);
		
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
	}
	
	private void DisAppearAni_end()
	{
		gameObject.SetActiveRecursively(false);
		// Empty names are skipped. For example, ShowPopup(msg, target, "A", "B") leaves the ok,
		// retry and cancel names as "", so ClickOk only closes the popup and sends nothing.
		if(mFunctionTarget != null && mReturnFunctionName != string.Empty)
		{
			mFunctionTarget.SendMessage(mReturnFunctionName);
		}
	}
}
