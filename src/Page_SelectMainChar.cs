/*
 * Runs the one-time choice of a starting character among three. The page slides in, the player
 * taps a portrait to move the selection frame and dark overlays, confirms in a yes/no popup, and
 * the choice goes to the server. mSelectCharIndex carries the pick from the click handlers to the
 * confirm text and the request, while misServerCall blocks clicks and repeat requests while a
 * reply is pending. Popup callbacks are passed as method-name strings, so renaming those methods
 * breaks the popups.
 */
using UnityEngine;
using LitJson;

public class Page_SelectMainChar : MonoBehaviour
{
	#region Public Variable
	public GameObject mSelectChar1;
	public GameObject mSelectChar2;
	public GameObject mSelectChar3;

	public GameObject mSelectFrame; // 선택 프레임 효과

	public GameObject mimg_UnSelect_black_1; // 선택하지 않을 아이들에게 덮어씌우는 블랙
	public GameObject mimg_UnSelect_black_2;

	public UISprite mimg_Aria; // 좋아하는 아이들 이미지
	public UISprite mimg_Leen;
	public UISprite mimg_Sopia;


	public Obj_Popup mSelectConfirmPopup_yesno; // 선택확정창
	public Obj_Popup mErrorPopup_retrycancel; // 팝업
	public Obj_Popup mWarningPopup_ok;

	/// <summary>
	/// The values 1, 2 and 3 are set by the Aria, Leen and Sopia handlers and choose text ids 1–3
	/// for the confirm message; this same index is what gets sent to the server.
	/// </summary>
	public int mSelectCharIndex = 1;

	public GameObject mAniObj_Title; // 타이틀
	public GameObject mAniObj_RightAppear; // 신화의 아이들

	public GameObject mNextPage_PageManager; // 다음 로딩페이지
	#endregion
	#region Singleton
	public static Page_SelectMainChar s_instance = null;
	/// <summary>
	/// The instance is found lazily with FindObjectOfType and cached. If none is in the scene, the
	/// getter logs a message and returns null.
	/// </summary>
	public static Page_SelectMainChar instance
	{
		get
		{
			if (null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(Page_SelectMainChar)) as Page_SelectMainChar;
				if (null == s_instance)
				{
					Debug.Log("Fail to get Page_Login Instance");
				}
			}

			return s_instance;
		}
	}
	#endregion

	private bool misServerCall = false;

	#region Base Function
	void Awake()
	{
		SetCharName();
	}

	void SetCharName()
	{
		// Searches the portrait's siblings for the name label, then that label's "lb_contents"
		// child. If an object is renamed in the hierarchy, the label is silently left unchanged.
		foreach( Transform child in mimg_Aria.gameObject.transform.parent )
		{
			if( child.name == "lb_char1_name" )
			{
				foreach( Transform childchild in child )
				{
					if( childchild.name == "lb_contents" )
					{
						childchild.GetComponent<UILabel>().font = GameManager.instance.MainFont;
						childchild.GetComponent<UILabel>().text = CMData.instance.GetText(1);
					}
				}
			}
		}

		foreach( Transform child in mimg_Sopia.gameObject.transform.parent )
		{
			if( child.name == "lb_char3_name" )
			{
				foreach( Transform childchild in child )
				{
					if( childchild.name == "lb_contents" )
					{
						childchild.GetComponent<UILabel>().font = GameManager.instance.MainFont;
						childchild.GetComponent<UILabel>().text = CMData.instance.GetText(3);
					}
				}
			}
		}
	}

	void ClickChar_Aria()
	{
		if( misServerCall ) // 서버콜 중일때
			return;

		SoundManager.instance.PlaySound("ClickNormal");
		SoundManager_TW.instance.PlaySound_Kind(43,4,false);

		// The frame moves to the chosen portrait's x, and the two overlays move onto the other two
		// portraits, keeping their own y and sitting at z -5.
		mSelectFrame.transform.localPosition = new Vector3( mSelectChar1.transform.localPosition.x, 0 ,0);
		mimg_UnSelect_black_1.transform.localPosition = new Vector3( mSelectChar2.transform.localPosition.x, mimg_UnSelect_black_1.transform.localPosition.y ,-5);
		mimg_UnSelect_black_2.transform.localPosition = new Vector3( mSelectChar3.transform.localPosition.x, mimg_UnSelect_black_2.transform.localPosition.y ,-5);
		mSelectCharIndex = 1;
	}
	void ClickChar_Leen()
	{
		if( misServerCall ) // 서버콜 중일때
			return;

		SoundManager.instance.PlaySound("ClickNormal");
		SoundManager_TW.instance.PlaySound_Kind(43,4,false);

		mSelectFrame.transform.localPosition = new Vector3( mSelectChar2.transform.localPosition.x, 0 ,0);
		mimg_UnSelect_black_1.transform.localPosition = new Vector3( mSelectChar1.transform.localPosition.x, mimg_UnSelect_black_1.transform.localPosition.y ,-5);
		mimg_UnSelect_black_2.transform.localPosition = new Vector3( mSelectChar3.transform.localPosition.x, mimg_UnSelect_black_2.transform.localPosition.y ,-5);
		mSelectCharIndex = 2;
	}
	void ClickChar_Sopia()
	{
		if( misServerCall ) // 서버콜 중일때
			return;

		SoundManager.instance.PlaySound("ClickNormal");
		SoundManager_TW.instance.PlaySound_Kind(43,4,false);

		mSelectFrame.transform.localPosition = new Vector3( mSelectChar3.transform.localPosition.x, 0 ,0);
		mimg_UnSelect_black_1.transform.localPosition = new Vector3( mSelectChar1.transform.localPosition.x, mimg_UnSelect_black_1.transform.localPosition.y ,-5);
		mimg_UnSelect_black_2.transform.localPosition = new Vector3( mSelectChar2.transform.localPosition.x, mimg_UnSelect_black_2.transform.localPosition.y ,-5);
		mSelectCharIndex = 3;
	}

	void ClickSelectCheck() // 선택시 팝업
	{
		if( misServerCall ) // 서버콜 중일때
			return;

		string ClickService_Name = string.Empty;

		// An index outside 1–3 leaves the name empty, so "[r]" is replaced with nothing.
		if( mSelectCharIndex == 1 )
			ClickService_Name = CMData.instance.GetText(1);
		else if( mSelectCharIndex == 2 )
			ClickService_Name = CMData.instance.GetText(2);
		else if( mSelectCharIndex == 3 )
			ClickService_Name = CMData.instance.GetText(3);

		string Explain = string.Empty;
		Explain = CMData.instance.GetText(92006); // 92006 텍스트 : 92006	[r]을(를) 선택하시겠습니까?\n\n한번 선택한 신화의 아이들은 고칠수 없습니다.
		Explain = Explain.Replace( "[r]", ClickService_Name );
		// The yes button calls CallServer_MainCharSelect and the no button calls the empty
		// ClickPopupClose, both by name on this object.
		mSelectConfirmPopup_yesno.ShowPopup( Explain , gameObject , "CallServer_MainCharSelect", "ClickPopupClose" );
	}

	void ClickPopupClose()
	{
	}
	void CallServer_MainCharSelect()
	{
		if( misServerCall ) // 서버콜 중일때
			return;

		// The flag is set before anything is sent, so a second tap during the request is ignored.
		// Receive_MainCharSelectComplete is the only method that clears it.
		misServerCall = true;
		// standby
		Page_StandBy.instance.Show();

		zalvanor.instance.bCallServer_MainCharSelect = true;
		zalvanor.instance.JogetPlayerInfo();
		
		// SCall_MainCharSelect is called directly only in the Windows editor. On other platforms
		// the request goes only through the zalvanor flag and JogetPlayerInfo, and the reply must
		// still arrive at Receive_MainCharSelectComplete, or misServerCall stays true and the page
		// stays locked.
		if( Application.platform == RuntimePlatform.WindowsEditor )
			ServerManager.instance.SCall_MainCharSelect( mSelectCharIndex , gameObject , "Receive_MainCharSelectComplete" );
		
	}
	void Receive_MainCharSelectComplete(string result)
	{
		// The flag is cleared first, so every branch below, including the retry popups, can send
		// the request again.
		misServerCall = false;

		// standbye
		Page_StandBy.instance.Hide();

		Debug.Log ("Receive_MainCharSelectComplete -> result : " + result);

		// An empty reply shows the retry/cancel popup, whose retry calls CallServer_MainCharSelect
		// again. Any other reply is parsed as JSON, and its "result" field chooses the branch.
		if(result != string.Empty)
		{
			JsonData data = JsonMapper.ToObject(result);
			if (data["result"].ToString () == "1") 
			{
				// The same reply string goes to both CMData and InventoryManager, and the
				// slide-out starts only after both have taken it.
				CMData.instance.MainCharSelectSuccess_SetPlayerInfo( result );
				InventoryManager.instance.InitHeroDelete();
				InventoryManager.instance.InsertHero( result );

				StartSceneOutAni();
			}
			else if (data["result"].ToString () == "0") // 로그인해야함 ( 30분뒤에
			{
				// Code "0" refreshes player info and logs in again. Receive_ReLogin then shows the
				// retry popup, so the choice is re-sent only if the player taps retry.
				zalvanor.instance.JogetPlayerInfo();
				CallServer_ReLogin();
			}
			else if (data["result"].ToString () == "-11" || data["result"].ToString () == string.Empty) // 튜토리얼이 이상하게 진행됨
			{
				// The OK button on this warning calls CallServer_MainCharSelect, so acknowledging
				// it resends the current index.
				mWarningPopup_ok.ShowPopup(data["err"].ToString().Trim() , gameObject , "" , string.Empty, "CallServer_MainCharSelect" , string.Empty ,string.Empty);
			}
			else if (data["result"].ToString () == "-201") // 해킹서버 점검
			{
				// Code "-201" shows the reply's "msg" text through ServerCheckPop and leaves the
				// page as it is.
				ServerCheckPop.instance.ShowPop(data["msg"].ToString().Trim());
			}
			else
			{
				// For any other code, OK only closes the popup, so the player can pick again and
				// resend.
				mWarningPopup_ok.ShowPopup( data["err"].ToString().Trim() ,gameObject, string.Empty, string.Empty, "ClickPopupClose" , string.Empty, string.Empty );
			}
		}
		else
		{
			mErrorPopup_retrycancel.ShowPopup( CMData.instance.GetText(92062) , gameObject , string.Empty , string.Empty , string.Empty ,"CallServer_MainCharSelect" , "ClickPopupClose");
		}
	}

	#region 서버 CallServer_ReLogin
	/// <summary>
	/// The stand-by overlay stays up until Receive_ReLogin hides it.
	/// </summary>
	void CallServer_ReLogin()
	{
		Page_StandBy.instance.Show();
		ServerManager.instance.CallServer_LiteLogin( this.gameObject, "Receive_ReLogin" );
	}
	void Receive_ReLogin()
	{
		Page_StandBy.instance.Hide();
		mErrorPopup_retrycancel.ShowPopup( CMData.instance.GetText(92062) , gameObject , string.Empty , string.Empty , string.Empty ,"CallServer_MainCharSelect" , "ClickPopupClose");
	}
	#endregion
	/// <summary>
	/// Writes the partner label under the portrait's parent: two texts separated by a blank line,
	/// then a level line where "Lv" + 1 concatenates to "Lv1". Each block runs only when the parent
	/// name matches "pChar1", "pChar2" or "pChar3".
	/// </summary>
	public void SetForceLvAndName(GameObject t)
	{
		if( t.transform.parent.name == "pChar1" )
		{
			foreach( Transform child in t.transform.parent )
			{
				if( child.name == "lb_char1_partner" )
				{
					child.FindChild("lb_contents").GetComponent<UILabel>().text = CMData.instance.GetText(90007) + "\n\n" + CMData.instance.GetText(100026) + "\n" + "Lv" + 1;
				}
			}
		}
		
		if( t.transform.parent.name == "pChar2" )
		{
			foreach( Transform child in t.transform.parent )
			{
				if( child.name == "lb_Char3_partner" )
				{
					child.FindChild("lb_contents").GetComponent<UILabel>().text = CMData.instance.GetText(90007) + "\n\n" + CMData.instance.GetText(100031) + "\n" + "Lv" + 1;
				}
			}
		}

		if( t.transform.parent.name == "pChar3" )
		{
			foreach( Transform child in t.transform.parent )
			{
				if( child.name == "lb_char3_partner" )
				{
					child.FindChild("lb_contents").GetComponent<UILabel>().text = CMData.instance.GetText(90007) + "\n\n" + CMData.instance.GetText(100036) + "\n" + "Lv" + 1;
				}
			}
		}
	}

	public void PageInit()
	{
		// Parks the page off to the right at x 3000, sets the three portrait sprites, puts the
		// title and side panel at ±750, and hides the selectable portraits so none can be tapped
		// before the slide-in ends.
		gameObject.transform.localPosition = new Vector3( 3000.0f , 0 , -50);
		mimg_Aria.atlas		=	GameManager.instance.GetAtlasName("ThumbnailAtlas");
		mimg_Aria.spriteName	=	"F_gods_02_T2_thm";
		SetForceLvAndName(mimg_Aria.gameObject);

		mimg_Leen.atlas		=	GameManager.instance.GetAtlasName("ThumbnailAtlas");
		mimg_Leen.spriteName	=	"W_gods_02_T2_thm";
		SetForceLvAndName(mimg_Leen.gameObject);

		mimg_Sopia.atlas	=	GameManager.instance.GetAtlasName("ThumbnailAtlas");
		mimg_Sopia.spriteName	=	"T_gods_02_T3_thm";
		SetForceLvAndName(mimg_Sopia.gameObject);

		mAniObj_RightAppear.transform.localPosition = new Vector3( 750 , 0.0f , 0 );
		mAniObj_Title.transform.localPosition = new Vector3( -750 , 578 , 0 );
		mSelectChar1.active = false;
		mSelectChar2.active = false;
		mSelectChar3.active = false;
	}
	#region Page 이펙트 관련 함수
	public void StartSceneInAni()
	{
		PageInit();
		// PageInit puts the panels at their start positions first; the page then moves on-screen,
		// so the tweens start from ±750.
		gameObject.transform.localPosition = new Vector3( 0 , 0 , -50);
		
		// Only the title tween has an oncomplete, so EndSceneInAni runs once, after
		// CM_PageAniSpeed seconds of unscaled time.
		iTween.MoveTo( mAniObj_Title , iTween.Hash( "islocal" , true, "position" , new Vector3( 0 , mAniObj_Title.transform.localPosition.y , 0) , "ignoretimescale" , true , "time" , CMDefineData.CM_PageAniSpeed , "easetype" ,iTween.EaseType.linear , "looptype" , iTween.LoopType.none , "oncomplete", "EndSceneInAni" , "oncompletetarget" , gameObject ));
		
		iTween.MoveTo( mAniObj_RightAppear , iTween.Hash( "islocal" , true, "position" , new Vector3( 0 , mAniObj_RightAppear.transform.localPosition.y , 0) , "ignoretimescale" , true , "time" , CMDefineData.CM_PageAniSpeed , "easetype" ,iTween.EaseType.linear , "looptype" , iTween.LoopType.none ));
	}
	public void EndSceneInAni()
	{
		mSelectChar1.active = true;
		mSelectChar2.active = true;
		mSelectChar3.active = true;
	}


	public void StartSceneOutAni()
	{
		// The portraits are hidden before the slide-out, so no further pick can be made.
		mSelectChar1.active = false;
		mSelectChar2.active = false;
		mSelectChar3.active = false;
		
		iTween.MoveTo( mAniObj_Title , iTween.Hash( "islocal" , true, "position" , new Vector3( -750 , mAniObj_Title.transform.localPosition.y , 0) , "ignoretimescale" , true , "time" , CMDefineData.CM_PageAniSpeed , "easetype" ,iTween.EaseType.linear , "looptype" , iTween.LoopType.none , "oncomplete", "EndSceneOutAni" , "oncompletetarget" , gameObject ));
		
		iTween.MoveTo( mAniObj_RightAppear , iTween.Hash( "islocal" , true, "position" , new Vector3( 750 , mAniObj_RightAppear.transform.localPosition.y , 0) , "ignoretimescale" , true , "time" , CMDefineData.CM_PageAniSpeed , "easetype" ,iTween.EaseType.linear , "looptype" , iTween.LoopType.none ));
	}
	public void EndSceneOutAni()
	{
		// PageInit resets the page for a later visit before control passes to the tutorial or the
		// next page.
		PageInit();

		// 튜토리얼이면
		if( CMDefineData.OPT_Game_tuto == "Y" )
			UIManager.instance.TutoAutoEnter(gameObject);
		else
			mNextPage_PageManager.SendMessage("StartSceneInAni");

		// Deactivation comes last, after the tutorial or the next page has been started.
		gameObject.SetActiveRecursively(false);
	}
	#endregion
	#endregion
}
