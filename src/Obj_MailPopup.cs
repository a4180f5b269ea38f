/*
 * Shows a scrollable mail-read popup and, once the user closes it, reports back to the caller.
 * ShowMailReadPopup plays the appear animation and stores the target, message name and parameter.
 * ClickOk registers DisAppearAni_end on the animation parent before playing the disappear
 * animation, so the popup deactivates and sends the stored message and parameter only after that
 * animation ends.
 */
using UnityEngine;

public class Obj_MailPopup : MonoBehaviour {
	
	public	UIDraggablePanel		mObj_DragPanel;					// 드래그 패널
	public	MultiLanguageLabel		mlb_Contents;					// 메일 내용
	public	Controller_DisAppearAni mObjParant_AppearAni;			// 에니메이션 용 부모
	
	GameObject 	mFunctionTarget;
	string 		mFunctionName;
	object 		mFunctionParma;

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
	
	/// <summary>
	/// 메일보기 팝업 을 보여준다.
	/// </summary>
	public void ShowMailReadPopup(string contents, GameObject ftarget = null, string fname = "", object fparam = null)
	{
		gameObject.SetActiveRecursively(true);
		mObjParant_AppearAni.gameObject.animation.Play("Appear_scaleMax1.1");
		
		mFunctionTarget 	= ftarget;
		mFunctionName 		= fname;
		mFunctionParma		= fparam;
		
		
		mlb_Contents.SetText_String(contents);
		// When the mailbox has set bAllRead, the given contents are replaced by the second line
		// (index 1) of the "myletter" text asset, and the flag is cleared so only this one showing
		// is affected.
		if(Page_MailBox.instance.bAllRead)
		{
			TextAsset binAsset = (TextAsset)Resources.Load("myletter");
			string text = binAsset.text;
			string[] lines = text.Split('\n');
			 mlb_Contents.SetText_String(lines[1]);
			Page_MailBox.instance.bAllRead = false;
		}
		mlb_Contents.HideShadow();
		
		BoxCollider b_ContentsBoxCol = (BoxCollider)mlb_Contents.GetComponent<BoxCollider>();

		// The collider is sized after the text is set, so its height follows the final label
		// height and the drag panel can scroll over the whole text.
		b_ContentsBoxCol.size = new Vector3(532f, mlb_Contents.GetLabelSize_y(), 0);
		
		
		mObj_DragPanel.ResetPosition();
	}
	
	private void ClickOk()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		// Must be registered before Play so that the end of this animation triggers
		// DisAppearAni_end.
		mObjParant_AppearAni.SetFunctionInfo(gameObject, "DisAppearAni_end", null);
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
	}
	
	private void DisAppearAni_end() 
	{
		gameObject.SetActiveRecursively(false);
		if(mFunctionTarget != null)
		{
			mFunctionTarget.SendMessage(mFunctionName, mFunctionParma);
		}
	}
}
