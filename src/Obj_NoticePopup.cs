using UnityEngine;

/// <summary>
/// Same flow as the mail popup, but always shows the GM thumbnail icon.
/// </summary>
public class Obj_NoticePopup : MonoBehaviour {
	
	public	UIDraggablePanel		mObj_DragPanel;					// 드래그 패널
	public	MultiLanguageLabel		mlb_Contents;					// 메일 내용
	public	UISprite				mimg_GM;						// GM 아이콘 이미지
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
	public void ShowMailReadPopup(string contents, GameObject ftarget, string fname, object fparam = null)
	{
		gameObject.SetActiveRecursively(true);
		mObjParant_AppearAni.gameObject.animation.Play("Appear_scaleMax1.1");
		
		mFunctionTarget		= ftarget;
		mFunctionName		= fname;
		mFunctionParma 		= fparam;

		// The atlas must be set before the sprite name, since the name is looked up in that atlas.
		mimg_GM.atlas		= GameManager.instance.GetAtlasName("ThumbnailAtlas");					// 아틀라스 이름에 대한 id 값을 이름으로 변경!
		mimg_GM.spriteName	= "walnut_thm";

		mlb_Contents.SetText_String(contents);
		
		BoxCollider b_ContentsBoxCol= (BoxCollider)mlb_Contents.GetComponent<BoxCollider>();
		// Height follows the text so the drag panel can scroll through long notices.
		b_ContentsBoxCol.size		= new Vector3(532f, mlb_Contents.GetLabelSize_y(), 0);
		
		mObj_DragPanel.ResetPosition();
	}
	
	private void ClickOk()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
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
