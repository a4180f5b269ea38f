/*
 * Runs the login screen. StartLogin splits the newline-separated key:value text in
 * zalvanor.instance.PlayerInfo, posts the parsed ids to the server's login.php and waits for the
 * reply. Depending on the JSON "result", it either auto-logs in or slides in a nickname popup with
 * join and restore tabs, from which the player can also open an e-mail login popup. Each later
 * request goes through ServerManager with this GameObject and a callback method name. Each
 * Receive_ handler branches on "result" and fills CMData, PageManager, InventoryManager and
 * MissionQuestManager on success. Success then sets mReserveNextPage and starts
 * StartPageAllObjPadeOutAni, whose tween completion calls GoNextPage to open that page and
 * deactivate this one.
 */
using UnityEngine;
using System;
using System.Text;
using LitJson;
using System.Data;

/// <summary>
/// Many methods here are passed around as string names to ServerManager calls, Obj_Popup.ShowPopup
/// and iTween "oncomplete", so renaming one breaks the matching strings.
/// </summary>
public class Page_Login : MonoBehaviour {
	
	/// <summary>
	/// Title bar that slides between x=-750 (off screen) and x=0. Its tween carries the oncomplete
	/// callback in every slide-out.
	/// </summary>
	public GameObject mParent_Title;
	public GameObject mbtn_Back;
	public MultiLanguageLabel mlb_TitleName;
	public UIInput mObj_Input;
	
	/// <summary>
	/// Nickname popup, parked at x=750 and tweened to x=0. ShowNickNameInputPopup resizes
	/// mimg_PopupBg and moves mbtn_GoEMailPopup inside it.
	/// </summary>
	public GameObject mParent_NickNameInputPopup;
	public GameObject mimg_PopupBg;
	public GameObject mbtn_GoEMailPopup;
	public MultiLanguageLabel mlb_Warnning;
	
	/// <summary>
	/// Join and restore tab widgets. The two Click handlers push one tab to z=-1 and the other to
	/// z=1 to choose which is drawn in front.
	/// </summary>
	public GameObject mbtn_TabJoin;
	public MultiLanguageLabel mlb_TabJoin;
	public GameObject mP_JoinContents;
	public GameObject mbtn_TabRestore;
	public MultiLanguageLabel mlb_TabRestore;
	public GameObject mP_RestoreContents;
	public UIInput mInput_RestoreNickName;
	
	/// <summary>
	/// E-mail login popup. ServerCall_LoginByEMail reads both inputs directly when it sends the
	/// request.
	/// </summary>
	public GameObject mParent_EMailLoginPopup;
	public UIInput mObj_EmailInput;
	public UIInput mObj_EmailPassInput;
	
	/// <summary>
	/// Shared popups. Their button arguments are method names on this object, such as a retry call
	/// or ClickPopupClose_FromPopup, which does nothing.
	/// </summary>
	public Obj_Popup mComfirmPopup_yesno ;
	public Obj_Popup mErrorPopup_retrycancel ;
	public Obj_Popup mWarning_Ok;
	
	
	/// <summary>
	/// Set only by OnSubmit and reused by the overlap check, join and re-join calls, so every retry
	/// resends the same name.
	/// </summary>
	string mNickName;
	/// <summary>
	/// Either "selectmainchar" or "pagemanager", read by GoNextPage. If neither value was set,
	/// GoNextPage opens no page but still hides this one.
	/// </summary>
	string mReserveNextPage ;
	
	public GameObject mNextPage_SelectMainChar;
	public GameObject mNextPage_PageManger;
	
	/// <summary>
	/// True only when login.php answered result "1" in StartLogin. It chooses auto-login over the
	/// join popup.
	/// </summary>
	public bool bCheckID=false;
	/// <summary>
	/// Set when login.php answers "-999", in either StartLogin or CheckMaintenanceServer. It is
	/// never cleared here.
	/// </summary>
	public bool bServerChecking=false;
    public static Page_Login s_instance = null;
    /// <summary>
    /// Lazy lookup: the first call searches the scene and caches the result. If nothing is found it
    /// logs and returns null, and it searches again on the next call.
    /// </summary>
    public static Page_Login instance {
        get {
			if (s_instance == null) {
                s_instance = FindObjectOfType(typeof(Page_Login)) as Page_Login;
                if (s_instance == null)
                    Debug.Log("Fail to get Page_Login Instance");
            }
            return s_instance;
        }
    }
	
	void Awake ()
	{
	}
	// Use this for initialization
	void Start () {
		// Start immediately runs the whole blocking login request.
		StartLogin();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Blocks until login.php responds, then picks one of three outcomes: maintenance popup and
	/// return, auto-login, or the join popup. An empty response also requests Application.Quit.
	/// </summary>
	public void StartLogin()
	{
		// Stays true until StartPageAllObjPadeOutAni sets it back to false.
		VoiceManager.instance.m_bWaitVoice = true;
		// Pulls the page to z=-50. GoNextPage later moves it to x=3000 and deactivates it.
		this.gameObject.transform.localPosition = new Vector3(0f,0f,-50f);
		
		#region TEST_ACCOUNT
		// On iPhone with no player info, fixed text in the same key:value format is used, so the
		// parse below still yields state 2 and the ids.
		if(Application.platform == RuntimePlatform.IPhonePlayer && string.IsNullOrEmpty(zalvanor.instance.PlayerInfo))
		{
			zalvanor.instance.PlayerInfo = "state:2\nsoc-user-id:YOUR_SOC_USER_ID\nuser-platform-id:YOUR_USER_PLATFORM_ID\nsession-key:YOUR_SESSION_KEY";
		}
		#endregion

		
		// Each line is split at every ':' and only piece [1] is kept, so a value containing ':' is
		// cut at its first colon. Lines without a colon are skipped. For example, "state:2" gives
		// tempStateNum 2, and "session-key:ab:cd" keeps only "ab".
		string[] checkArr = zalvanor.instance.PlayerInfo.Split( '\n' ) ;
		int tempStateNum = 0 ;
		string platform1 = string.Empty;
		string userPlatfromID = string.Empty ;
		string session = string.Empty ;
		string token = string.Empty ;
		
		Debug.Log("Fucking: " + checkArr.Length + " lines");
		
		for(int i=0; i<checkArr.Length; i++)
		{
			string [] typeChecker = checkArr[i].Split( ':' ) ;
			
			if(typeChecker.Length > 1 )
			{
				switch( typeChecker[0] )
				{
				case "state" : 
					// int.Parse throws on a non-numeric state value, which aborts StartLogin
					// before any request is sent.
					tempStateNum = int.Parse(typeChecker[1] );
					break;
				case "user-id" : 
					// "user-id" and "soc-user-id" both write platform1, so whichever line comes
					// later wins.
					platform1 = typeChecker[1] ;
					break;
				case "soc-user-id" : 
					platform1 = typeChecker[1] ;
					break;
				case "access-token" : 
					token = typeChecker[1] ;
					break;
				case "user-platform-id" : 
					userPlatfromID = typeChecker[1] ;
					break;
				case "session-key" : 
					session = typeChecker[1] ;
					break;
				}
				
			}			
			
		}
		
		// Stored even when no "state" line was found, in which case it is 0.
		zalvanor.instance.KindLogin = tempStateNum;
		
		string memberURL = ServerManager.instance.mUseURL + "/loginout_part/login.php";
		
		
		// mem_cd and wsb_pid both carry the user-platform-id. mem_auth is the Md5Sum of the
		// device's unique identifier, and ses_key is the session key.
		WWWForm form = new WWWForm();
		form.AddField("mem_cd", userPlatfromID);
		form.AddField("mem_auth", GameManager.instance.Md5Sum(SystemInfo.deviceUniqueIdentifier));
		form.AddField("wsb_pid", userPlatfromID);
		form.AddField("ses_key", session);
		
		
		WWW www = new WWW(memberURL, form);
		
		string resultText = string.Empty;
		// Spins until the request finishes, so everything below runs with the complete response in
		// the same call.
		while(!www.isDone) 
		{
			//로딩중...
		}
		
		
		// Any transport error leaves resultText empty, which sends control to the quit branch
		// below.
		if(www.isDone && string.IsNullOrEmpty(www.error))
		{
			resultText = www.text; 
		}	
		
		if(resultText !=string.Empty)
		{
			JsonData jData = JsonMapper.ToObject(resultText);
			if( jData["result"].ToString() =="1" )
			{
				MenuQuickMenuPop.instance.StartZalvanor();
				bCheckID=true;
				
				// Set before InsertMember so the user code exists for the member insert.
				// ServerCall_AutoLogin later sends this value.
				CMData.instance.mPlayerInfo.m_sUserCode = userPlatfromID;
				
				
				CMData.instance.InsertMember(resultText);
				MissionQuestManager.instance.InsertMyMissionQuestInfo(resultText);//mission, quest table update
				MissionQuestManager.instance.SetMissionCount();
				
				
				// On iPhone, the first MEM_CD row of the local TBMB_MEMBER table replaces the user
				// code. With no rows, the platform id set above stays.
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					string sqlstr = "select MEM_CD from TBMB_MEMBER";
					dbAccess db = dbAccess.instance;
					System.Data.IDataReader _dbRead = db.BasicQuery(sqlstr);
					
					Debug.Log("page_loadin -> db.read");
					
					bool bql = true;
					if (_dbRead.Read()) {
						bql=false;
						CMData.instance.mPlayerInfo.m_sUserCode = _dbRead.GetString(0);
					}
					
				}
			}
			else 
			{
				
				// "-999" shows popup 100400 and returns before any popup is positioned, so neither
				// the join flow nor auto-login starts.
				if(jData["result"].ToString() == "-999" )
				{
					bServerChecking= true;
					ItemResultPop.instance.ShowPopElse(100400);	
					return ;
				}				
				// Every other non-"1" result routes to the nickname join popup.
				bCheckID=false;
			}
		}
		else
		{
			Debug.Log("no result value");
			Application.Quit();
		}
		
		
		//닉네임과 part 입력부터 시작.
		mParent_NickNameInputPopup.transform.localPosition = new Vector3(750f,mParent_NickNameInputPopup.transform.localPosition.y, mParent_NickNameInputPopup.transform.localPosition.z);	
		// Parks both popups off screen to the right and the title to the left, so the slide-in
		// tweens move them to x=0.
		mParent_EMailLoginPopup.transform.localPosition = new Vector3(750f,mParent_EMailLoginPopup.transform.localPosition.y, mParent_EMailLoginPopup.transform.localPosition.z);
		mParent_Title.transform.localPosition = new Vector3(-750f,mParent_Title.transform.localPosition.y, mParent_Title.transform.localPosition.z);
		
		
		// bCheckID false opens the join tab and slides the nickname popup in. True shows the
		// stand-by overlay and auto-logs in with m_sUserCode.
		if(!bCheckID)
		{
			ClickTab_Join();
			
			StartNickNameInputPopup_ShowInAni();
		}
		else
		{
			Debug.Log("ServerCall_AutoLogin call");
			
			Page_StandBy.instance.Show();
			ServerCall_AutoLogin();
		}
	}
	
	
	/// <summary>
	/// Repeats StartLogin's parse and blocking login.php post, but only acts on "-999": it shows
	/// the maintenance popup. An empty response or any other result does nothing beyond setting
	/// KindLogin.
	/// </summary>
	public void CheckMaintenanceServer(){
		string[] checkArr = zalvanor.instance.PlayerInfo.Split( '\n' ) ;
		int tempStateNum = 0 ;
		string platform1 = string.Empty;
		string userPlatfromID = string.Empty ;
		string session = string.Empty ;
		string token = string.Empty ;
		
		Debug.Log("Fucking: " + checkArr.Length + " lines");
		
		for(int i=0; i<checkArr.Length; i++)
		{
			string [] typeChecker = checkArr[i].Split( ':' ) ;
			
			if(typeChecker.Length > 1 )
			{
				switch( typeChecker[0] )
				{
				case "state" : 
					tempStateNum = int.Parse(typeChecker[1] );
					break;
				case "user-id" : 
					platform1 = typeChecker[1] ;
					break;
				case "soc-user-id" : 
					platform1 = typeChecker[1] ;
					break;
				case "access-token" : 
					token = typeChecker[1] ;
					break;
				case "user-platform-id" : 
					userPlatfromID = typeChecker[1] ;
					break;
				case "session-key" : 
					session = typeChecker[1] ;
					break;
				}
				
			}			
			
		}
		
		zalvanor.instance.KindLogin = tempStateNum;
		
		string memberURL = ServerManager.instance.mUseURL + "/loginout_part/login.php";
		
		
		WWWForm form = new WWWForm();
		form.AddField("mem_cd", userPlatfromID);
		form.AddField("mem_auth", GameManager.instance.Md5Sum(SystemInfo.deviceUniqueIdentifier));
		form.AddField("wsb_pid", userPlatfromID);
		form.AddField("ses_key", session);
		
		
		WWW www = new WWW(memberURL, form);
		
		string resultText = string.Empty;
		while(!www.isDone) 
		{
			//로딩중...
		}
		
		
		if(www.isDone && string.IsNullOrEmpty(www.error))
		{
			resultText = www.text; 
		}	
		
		if(resultText !=string.Empty)
		{
			JsonData jData = JsonMapper.ToObject(resultText);
			if( jData["result"].ToString() =="-999" )
			{
				bServerChecking= true;
				ItemResultPop.instance.ShowPopElse(100400);
				return ;
			}	
		}
	}
	
	
	
	/* *******************************************************************************
	 * 
	 *  Server call
	 *  
	 * */
	
	void ShowNickNameInputPopup ( int errorNum )
	{
		Debug.Log("Show nick name input popup : " + errorNum);
		// Caps the nickname input length before each layout change.
		mObj_Input.maxChars = CMDefineData.CM_MAXCHAR_NICKNAME;

		// Mode 1 is the compact layout: a 370-high background, the e-mail button at y=-139 and the
		// warning hidden. Mode 2 is 460 high with warning text 92059 and the button at y=-1.
		if ( errorNum == 1 )
		{
			mimg_PopupBg.transform.localScale = new Vector3 (640 , 370 , 1);
			mbtn_GoEMailPopup.transform.localPosition = new Vector3 (0f, -139f, 0f);
			mlb_Warnning.gameObject.SetActiveRecursively(false);
		}
		else if ( errorNum == 2 )
		{
			mimg_PopupBg.transform.localScale = new Vector3 (640 , 460 , 1);
			mbtn_GoEMailPopup.transform.localPosition = new Vector3 (0f, -1f, 0f);
			mlb_Warnning.gameObject.SetActiveRecursively(true);
			mlb_Warnning.SetText_String( CMData.instance.GetText(92059 ));
		}
		else 
		{
			// Any other mode uses the 460-high layout with the button at y=-235. Only mode 3
			// replaces the warning text, so other values keep whatever text was shown last.
			mimg_PopupBg.transform.localScale = new Vector3 (640 , 460 , 1);
			mbtn_GoEMailPopup.transform.localPosition = new Vector3 (0f, -235f, 0f);
			mlb_Warnning.gameObject.SetActiveRecursively(true);
			if ( errorNum == 3 )
			{
				mlb_Warnning.SetText_String( CMData.instance.GetText(92005));
			}
		}
	}
	
	void ClickNickNameOverlapCheck ()
	{
		SoundManager.instance.PlaySound("ClickNormal" );
		Debug.Log("ClickNickNameOverlapCheck");
		// Runs the same validation as a submitted input, using the current input text.
		OnSubmit(mObj_Input.text);
	}
	
	
	/// <summary>
	/// An empty name gives layout 3. A name containing any listed symbol, including a space, gives
	/// layout 2. For example, "ab c" fails on the space. Otherwise a yes/no popup quotes the name,
	/// and "yes" calls CallServer_NickNameOverlapCheck.
	/// </summary>
	void OnSubmit (string name) {
		Debug.Log("Onsubmit : " + name);
		
		mNickName = name ;
		
		Debug.Log("NickName : " + mNickName);
		
		if ( mNickName != string.Empty )
		{
			Debug.Log ("CallServer -> SendNickNameOverlapCheck");
			if ( mNickName.IndexOfAny("~`!@#$%^&*()-_=+\\|[{]};:'\",<.>/? ".ToCharArray() ) >= 0 ){
				ShowNickNameInputPopup ( 2 );
			}else{
				mComfirmPopup_yesno.ShowPopup( "\"" + mNickName + "\"" + "\n"+  CMData.instance.GetText(92003) , this.gameObject  , "CallServer_NickNameOverlapCheck" , "ClickPopupClose_FromPopup" , string.Empty , string.Empty , string.Empty) ;
			}
		}
		else
		{
			ShowNickNameInputPopup( 3 );
		}
	}
	
	
	void CallServer_NickNameOverlapCheck ()
	{
		// The stand-by overlay stays up until Receive_NeckNameOverlapCheck hides it.
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_NickNameOverlapCheck ( mNickName , this.gameObject , "Receive_NeckNameOverlapCheck");
	}
	
	/// <summary>
	/// jData is null only when the response is empty, and that branch never reads it.
	/// </summary>
	void Receive_NeckNameOverlapCheck ( string result )
	{
		Page_StandBy.instance.Hide();
		JsonData jData = result != string.Empty ? JsonMapper.ToObject(result) : null;
		
		Debug.Log("Receive_NeckNameOverlapCheck Data : " + result);
		
		
		if(result != string.Empty)
		{
			// "1" means the name is free, so the join request starts right away.
			if(jData[ "result"].ToString() == "1" )
			{
				ServerCall_NickNameJoinMembershipTry ();
			}
			else if(jData[ "result"].ToString() == "-11" || jData[ "result"].ToString() == string.Empty )
			{
				mWarning_Ok.ShowPopup(jData[ "err"].ToString().Trim() , this.gameObject  , string.Empty  , string.Empty  , "CallServer_NickNameOverlapCheck" , string.Empty , string.Empty) ;
			}
			else if(jData[ "result"].ToString() == "-201" )
			{
				ServerCheckPop.instance.ShowPop(jData[ "msg"].ToString().Trim());
			}
			else
			{
				mWarning_Ok.ShowPopup(jData[ "err"].ToString().Trim() , this.gameObject  , string.Empty  , string.Empty  , "ClickPopupClose_FromPopup" , string.Empty , string.Empty) ;
			}
		}
		else
		{
			// An empty response offers retry, which reruns the check, or cancel.
			mErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062 ) , this.gameObject  , string.Empty  , string.Empty  , string.Empty  , "CallServer_NickNameOverlapCheck" ,"ClickPopupClose_FromPopup") ;
		}
		
	}
	
	/// <summary>
	/// Sends mNickName to the member-join call. Receive_JoinMembershipTry handles the reply.
	/// </summary>
	void ServerCall_NickNameJoinMembershipTry ()
	{
		Page_StandBy.instance.Show();
		
		Debug.Log ("ServerCall_NickNameJoinMembershipTry");
		
		ServerManager.instance.SCall_MemberJoin ( mNickName , this.gameObject , "Receive_JoinMembershipTry");
	}
	
	void Receive_JoinMembershipTry ( string data )
	{
		Page_StandBy.instance.Hide();
		
		Debug.Log("JoinMembership data : " + data);
		
		if ( data != string.Empty )
		{
			JsonData jData = JsonMapper.ToObject (data) ;
			
			// Both "1" and "-82" take the success path.
			if ( jData["result"].ToString() == "1"  || jData["result"].ToString() == "-82" )
			{
				
				// InsertMember must run before LoadMainCharInfo below, which reads m_nMainCharSQ
				// from the player info it fills.
				CMData.instance.InsertMember(data);
				MissionQuestManager.instance.InsertMyMissionQuestInfo(data);//mission, quest table update
				Debug.Log(CMData.instance.mPlayerInfo.m_nQuestRank);
				if(CMDefineData.OPT_Game_tuto == "Y" && CMData.instance.mPlayerInfo.m_nQuestRank == 1)
				{
					PageManager.instance.SetBottomBtn_TutorialMode(false);
				}
				else
				{
					PageManager.instance.SetBottomBtn_TutorialMode(false);
				}
				
				//시스텝 메시지 입력
				for ( int i=0 ; i<jData["mnotice"].Count ; i++)
				{
					// Notices are appended to PageManager's lists without clearing them first.
					// Only the display index is reset to 0.
					PageManager.instance.mMini_NoticeList.Add(jData["mnotice"][i].ToString().Trim());
				}
				PageManager.instance.mMini_NoticeList_index = 0 ;
				PageManager.instance.ShowMiniNotice();
				
				//공지사항 입력
				for ( int i=0 ; i<jData["notice"].Count ; i++)
				{
					PageManager.instance.mNoticeList.Add(jData["notice"][i].ToString().Trim());
				}
				PageManager.instance.mNoticeList_index = 0 ;
				
				// Counts go through CMFunction.GetJsonStringToInt. A missing key throws here,
				// because indexing jData fails before the conversion runs.
				CMData.instance.mNewMailCount = CMFunction.GetJsonStringToInt(jData["new_mail"].ToString().Trim() );
				CMData.instance.mNewGiftMailCount = CMFunction.GetJsonStringToInt(jData["t_mail_cnt"].ToString().Trim() );
				CMData.instance.mNewFriendRequestCount = CMFunction.GetJsonStringToInt(jData["f_mail_cnt"].ToString().Trim() );
				CMData.instance.mAppear_cnt = CMFunction.GetJsonStringToInt(jData["mem_data"]["appear_cnt"].ToString().Trim() );
				
				CMData.instance.LoadMainCharInfo(CMData.instance.mPlayerInfo.m_nMainCharSQ);
				PlayerPanelControl.instance.SetPlayerInfo();
				MissionQuestManager.instance.SetMissionCount();
				
				// A fresh join always leads to the main-character selection page.
				mReserveNextPage = "selectmainchar";
				
				StartPageAllObjPadeOutAni();

			}
			else if(jData[ "result"].ToString() == "-11" || jData[ "result"].ToString() == string.Empty)
			{
				mWarning_Ok.ShowPopup(jData[ "err"].ToString().Trim() , this.gameObject  , string.Empty  , string.Empty  ,  "ServerCall_NickNameJoinMembershipTry" , string.Empty , string.Empty) ;
			}
			else if(jData[ "result"].ToString() == "-201" )
			{
				ServerCheckPop.instance.ShowPop(jData[ "msg"].ToString().Trim());
			}
			else
			{
				mWarning_Ok.ShowPopup(jData[ "err"].ToString().Trim() , this.gameObject  , string.Empty  , string.Empty  , "ClickPopupClose_FromPopup" , string.Empty , string.Empty) ;
			}
			
			
		}
		else
		{
			// An empty response offers only the re-join call, SReCall_MemberJoin, not the original
			// join request.
			mWarning_Ok.ShowPopup(CMData.instance.GetText(92062) , this.gameObject  , string.Empty  , string.Empty  ,  "CallServer_ReMemberJoin" , string.Empty , string.Empty) ;
		}
	}	
	
	/// <summary>
	/// Retries membership with the same mNickName through a separate ServerManager call.
	/// </summary>
	void CallServer_ReMemberJoin ()
	{
		Page_StandBy.instance.Show();
		ServerManager.instance.SReCall_MemberJoin ( mNickName , this.gameObject , "Receive_ReMemberJoin");
	}
	
	void TempMessage (string data )
	{
		Debug.Log ("TempMessage");
	}
	
	/// <summary>
	/// Public, unlike the other handlers. Success accepts only "1" and also hides LoadingPop. It
	/// sets only the new-mail count, does not insert mission or quest info, and always continues to
	/// main-character selection.
	/// </summary>
	public void Receive_ReMemberJoin ( string data )
	{
		Page_StandBy.instance.Hide();
		if ( data != string.Empty )
		{
			JsonData jData = JsonMapper.ToObject (data) ;
			
			if ( jData["result"].ToString() == "1" )
			{
				CMData.instance.InsertMember(data);
				LoadingPop.instance.Hide();
				
				Debug.Log(CMData.instance.mPlayerInfo.m_nQuestRank);
				if(CMDefineData.OPT_Game_tuto == "Y" && CMData.instance.mPlayerInfo.m_nQuestRank == 1)
				{
					PageManager.instance.SetBottomBtn_TutorialMode(false);
				}
				else
				{
					PageManager.instance.SetBottomBtn_TutorialMode(false);
				}
				
				//시스텝 메시지 입력
				for ( int i=0 ; i<jData["mnotice"].Count ; i++)
				{
					PageManager.instance.mMini_NoticeList.Add(jData["mnotice"][i].ToString().Trim());
				}
				PageManager.instance.mMini_NoticeList_index = 0 ;
				PageManager.instance.ShowMiniNotice();
				
				//공지사항 입력
				for ( int i=0 ; i<jData["notice"].Count ; i++)
				{
					PageManager.instance.mNoticeList.Add(jData["notice"][i].ToString().Trim());
				}
				PageManager.instance.mNoticeList_index = 0 ;
				
				CMData.instance.mNewMailCount = CMFunction.GetJsonStringToInt(jData["new_mail"].ToString().Trim() );
				
				CMData.instance.LoadMainCharInfo(CMData.instance.mPlayerInfo.m_nMainCharSQ);
				PlayerPanelControl.instance.SetPlayerInfo();
				MissionQuestManager.instance.SetMissionCount();
				
				mReserveNextPage = "selectmainchar";
				
				StartPageAllObjPadeOutAni();
				
			}
			else if(jData[ "result"].ToString() == "-11" || jData[ "result"].ToString() == string.Empty)
			{
				// "-11" or an empty result retries the re-join. An empty response below does the
				// same.
				mWarning_Ok.ShowPopup(jData[ "err"].ToString().Trim() , this.gameObject  , string.Empty  , string.Empty  , "CallServer_ReMemberJoin" , string.Empty, string.Empty) ;
			}
			else if(jData[ "result"].ToString() == "-201" )
			{
				ServerCheckPop.instance.ShowPop(jData[ "msg"].ToString().Trim());
			}
			else
			{
				mWarning_Ok.ShowPopup(jData[ "err"].ToString().Trim() , this.gameObject  , string.Empty  , string.Empty  , "ClickPopupClose_FromPopup" , string.Empty, string.Empty) ;
			}
		}
		else
		{
			mWarning_Ok.ShowPopup(CMData.instance.GetText(92062) , this.gameObject  , string.Empty  , string.Empty  ,  "CallServer_ReMemberJoin" , string.Empty, string.Empty) ;
		}
	}
	
	
	/// <summary>
	/// Sends the current text of both e-mail inputs. Receive_LoginByEMail handles the reply and can
	/// retry through this method.
	/// </summary>
	void ServerCall_LoginByEMail ()
	{
		SoundManager.instance.PlaySound("ClickNormal" );
		
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_EMailLogin ( mObj_EmailInput.text , mObj_EmailPassInput.text , this.gameObject , "Receive_LoginByEMail");
	}
	
	void Receive_LoginByEMail ( string data )
	{
		Page_StandBy.instance.Hide();
		
		if ( data != string.Empty )
		{
			JsonData jData = JsonMapper.ToObject (data) ;

			if ( jData["result"].ToString() == "1" )
			{
				// Member data is stored first. InHeroDelete(null) then runs before InsertHero,
				// which fills the inventory from the same response.
				CMData.instance.InsertMember(data);
				
				InventoryManager.instance.InHeroDelete(null);
				InventoryManager.instance.InsertHero(data);
				
				//시스텝 메시지 입력
				for ( int i=0 ; i<jData["mnotice"].Count ; i++)
				{
					PageManager.instance.mMini_NoticeList.Add(jData["mnotice"][i].ToString().Trim());
				}
				PageManager.instance.mMini_NoticeList_index = 0 ;
				PageManager.instance.ShowMiniNotice();
				
				//공지사항 입력
				for ( int i=0 ; i<jData["notice"].Count ; i++)
				{
					PageManager.instance.mNoticeList.Add(jData["notice"][i].ToString().Trim());
				}
				PageManager.instance.mNoticeList_index = 0 ;
				
				CMData.instance.mNewMailCount = CMFunction.GetJsonStringToInt(jData["new_mail"].ToString().Trim() );
				
				
				MissionQuestManager.instance.InsertMyMissionQuestInfo(data);//mission, quest table update
				MissionQuestManager.instance.SetMissionCount();
				
				// m_nMainCharSQ 0 means no main character, so the selection page is reserved.
				// Otherwise the main character is loaded, the selection page is deactivated and
				// the page manager is reserved.
				if ( CMData.instance.mPlayerInfo.m_nMainCharSQ == 0 )
				{
					mReserveNextPage = "selectmainchar";
				}
				else
				{
					CMData.instance.LoadMainCharInfo(CMData.instance.mPlayerInfo.m_nMainCharSQ);
					PlayerPanelControl.instance.SetPlayerInfo();
					mNextPage_SelectMainChar.SetActiveRecursively(false);

					mReserveNextPage = "pagemanager";
				}
				Debug.Log(CMData.instance.mPlayerInfo.m_nQuestRank);
				if(CMDefineData.OPT_Game_tuto == "Y" && CMData.instance.mPlayerInfo.m_nQuestRank == 1)
				{
					PageManager.instance.SetBottomBtn_TutorialMode(false);
				}
				else
				{
					PageManager.instance.SetBottomBtn_TutorialMode(false);
				}

				
				StartPageAllObjPadeOutAni();
			}
			else if(jData[ "result"].ToString() == "-11" || jData[ "result"].ToString() == string.Empty)
			{
				mWarning_Ok.ShowPopup(jData[ "err"].ToString().Trim() , this.gameObject  , string.Empty  , string.Empty  , "ServerCall_LoginByEMail" , string.Empty , string.Empty) ;
			}
			else if(jData[ "result"].ToString() == "-201" )
			{
				ServerCheckPop.instance.ShowPop(jData[ "msg"].ToString().Trim());
			}
			else
			{
				mWarning_Ok.ShowPopup(jData[ "err"].ToString().Trim() , this.gameObject  , string.Empty  , string.Empty  , "ClickPopupClose_FromPopup" , string.Empty , string.Empty) ;
			}
		}
		else
		{
			// An empty response offers retry, which resends the e-mail login, or cancel.
			mErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062) , this.gameObject  , string.Empty  , string.Empty  , string.Empty  , "ServerCall_LoginByEMail" ,"ClickPopupClose_FromPopup") ;
			
		}
	}	
	
	
	/// <summary>
	/// Uses the restore tab's own input, not mNickName, so the join name is left untouched.
	/// </summary>
	void ServerCall_Restore ()
	{
		string tempNickName = mInput_RestoreNickName.text;
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_Restore ( tempNickName , this.gameObject , "Receive_Restore");
	}
	
	/// <summary>
	/// Success rebuilds local data from the response and finishes through
	/// AutoLogin_LastStep_NextPageSetting, which chooses the next page and checks for a saved
	/// battle. Every failure code, including "-11", offers only close; there is no retry.
	/// </summary>
	void Receive_Restore ( string result )
	{
		Debug.Log ("ServerCall_AutoLogin return data : " + result);
		Page_StandBy.instance.Hide();
		JsonData jData = JsonMapper.ToObject(result);

		if ( result != string.Empty )
		{
			if ( jData[ "result"].ToString() == "1" )
			{
				CMData.instance.InsertMember(result);
				
				// Passes "-1" as the hero list before inserting the restored heroes from the
				// response.
				InventoryManager.instance.ServerSyncProccess_DeleteNotinHero("-1");
				InventoryManager.instance.InsertHero(result);
				
				Debug.Log(CMData.instance.mPlayerInfo.m_nQuestRank);
				if(CMDefineData.OPT_Game_tuto == "Y" && CMData.instance.mPlayerInfo.m_nQuestRank == 1)
				{
					PageManager.instance.SetBottomBtn_TutorialMode(false);
				}
				else
				{
					PageManager.instance.SetBottomBtn_TutorialMode(false);
				}
				//시스텝 메시지 입력
				for ( int i=0 ; i<jData["mnotice"].Count ; i++)
				{
					PageManager.instance.mMini_NoticeList.Add(jData["mnotice"][i].ToString().Trim());
				}
				PageManager.instance.mMini_NoticeList_index = 0 ;
				PageManager.instance.ShowMiniNotice();

				//공지사항 입력
				for ( int i=0 ; i<jData["notice"].Count ; i++)
				{
					PageManager.instance.mNoticeList.Add(jData["notice"][i].ToString().Trim());
				}
				PageManager.instance.mNoticeList_index = 0 ;
				
				CMData.instance.mNewMailCount = CMFunction.GetJsonStringToInt(jData["new_mail"].ToString().Trim() );
				CMData.instance.mNewGiftMailCount = CMFunction.GetJsonStringToInt(jData["t_mail_cnt"].ToString().Trim() );
				CMData.instance.mNewFriendRequestCount = CMFunction.GetJsonStringToInt(jData["f_mail_cnt"].ToString().Trim() );
				CMData.instance.mAppear_cnt = CMFunction.GetJsonStringToInt(jData["mem_data"]["appear_cnt"].ToString().Trim() );
				
				
				CMData.instance.LoadMainCharInfo(CMData.instance.mPlayerInfo.m_nMainCharSQ);
				PlayerPanelControl.instance.SetPlayerInfo();

				
				// The local mission and quest tables are emptied first, so the restored data
				// replaces them instead of being added to them.
				dbAccess _db = dbAccess.instance;
				_db.DeleteAllMyMission();
				_db.DeleteAllMyQuest();
				
				MissionQuestManager.instance.InsertMyMissionQuestInfo(result);//mission, quest table update
				MissionQuestManager.instance.SetMissionCount();
				
				AutoLogin_LastStep_NextPageSetting();
				
			}
			else if(jData[ "result"].ToString() == "-11" || jData[ "result"].ToString() == string.Empty)
			{
				mWarning_Ok.ShowPopup(jData[ "err"].ToString().Trim() , this.gameObject  , string.Empty  , string.Empty  , "ClickPopupClose_FromPopup" , string.Empty , string.Empty) ;
			}
			else if(jData[ "result"].ToString() == "-201" )
			{
				ServerCheckPop.instance.ShowPop(jData[ "msg"].ToString().Trim());
			}
			else
			{
				mWarning_Ok.ShowPopup(jData[ "err"].ToString().Trim() , this.gameObject  , string.Empty  , string.Empty  , "ClickPopupClose_FromPopup" , string.Empty , string.Empty) ;
			}
		}
		else
		{
			mErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062) , this.gameObject  , string.Empty  , string.Empty  , string.Empty  , "ClickPopupClose_FromPopup" ,"ClickPopupClose_FromPopup") ;
		}
		
	}
	
	/// <summary>
	/// Sends the user code that StartLogin stored in CMData. Receive_AutoLogin handles the reply.
	/// </summary>
	void ServerCall_AutoLogin ()
	{
		Debug.Log("ServerCall_AutoLogin call");
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_AutoLogin ( CMData.instance.mPlayerInfo.m_sUserCode , this.gameObject , "Receive_AutoLogin");
	}
	
	
	/// <summary>
	/// Run through Invoke 0.5 s after a successful auto-login, whichever hero branch was taken.
	/// </summary>
	void Delaygomainpage_home(){
		Page_Home.instance.SetMenu("gomainpage_home");
	}
	/// <summary>
	/// On "1" the handler fills player info, notices and counts, then syncs heroes with the server.
	/// It finishes directly if no hero is missing locally, or after CallServer_GiveMeHero
	/// otherwise.
	/// </summary>
	void Receive_AutoLogin ( string result )
	{
		Debug.Log ("ServerCall_AutoLogin return data : " + result);
		Page_StandBy.instance.Hide();
		JsonData jData = JsonMapper.ToObject(result);
		
		if ( result != string.Empty )
		{
			if ( jData[ "result"].ToString() == "1" )
			{
				CMData.instance.AutoLoginSuccess_SetPlayerInfo(result);

				MissionQuestManager.instance.SetMissionCount();
				
				for ( int i=0 ; i<jData["mnotice"].Count ; i++)
				{
					PageManager.instance.mMini_NoticeList.Add(jData["mnotice"][i].ToString().Trim());
				}
				PageManager.instance.mMini_NoticeList_index = 0 ;
				PageManager.instance.ShowMiniNotice();
				
				//공지사항 입력
				int cnttemp = jData["notice"].Count;
				for ( int i=0 ; i<jData["notice"].Count   ; i++)
				{
					PageManager.instance.mNoticeList.Add(jData["notice"][i].ToString().Trim());
				}
				PageManager.instance.mNoticeList_index = 0 ;

				// Unlike the other handlers, a missing count key is swallowed here. Counts
				// assigned before the failing key keep their new values, and later ones keep their
				// earlier values.
				try
				{
				
					CMData.instance.mNewMailCount = CMFunction.GetJsonStringToInt(jData["new_mail"].ToString().Trim() );
					CMData.instance.mNewGiftMailCount = CMFunction.GetJsonStringToInt(jData["t_mail_cnt"].ToString().Trim() );
					CMData.instance.mNewFriendRequestCount = CMFunction.GetJsonStringToInt(jData["f_mail_cnt"].ToString().Trim() );
					CMData.instance.mAppear_cnt = CMFunction.GetJsonStringToInt(jData["mem_data"]["appear_cnt"].ToString().Trim() );
				}
				catch{}
				
				// The comma-separated active_hero list drives the sync. For example, "12,15,20"
				// becomes three ids: local heroes not in it are dropped, hero_data entries are
				// updated, and ids without a local hero are collected.
				InventoryManager.instance.ServerSyncProccess_DeleteNotinHero(jData["mem_data"]["active_hero"].ToString().Trim());
				if ( jData["hero_data"].Count > 0 )
				{
					InventoryManager.instance.ServerSyncProccess_UpdateHero(jData);
				}
				
				mServerCall_data = string.Empty;
				string [] tempArr = jData["mem_data"]["active_hero"].ToString().Trim().Split(',');
				// The value is stored in a field so CallServer_GiveMeHero and its retry popups
				// resend the same request.
				mServerCall_data = InventoryManager.instance.ServerSyncProccess_SearchNoHero(tempArr);
				
				if ( mServerCall_data == string.Empty )
				{
					AutoLogin_LastStep_NextPageSetting();					
				}
				else
				{
					CallServer_GiveMeHero();
				}
				Invoke("Delaygomainpage_home",0.5f);
			}
			else if(jData[ "result"].ToString() == "-11" || jData[ "result"].ToString() == string.Empty)
			{
				mWarning_Ok.ShowPopup(jData[ "err"].ToString().Trim() , this.gameObject  , string.Empty  , string.Empty  , "ServerCall_AutoLogin" , string.Empty , string.Empty) ;
			}
			else if(jData[ "result"].ToString() == "-201" )
			{
				ServerCheckPop.instance.ShowPop(jData[ "msg"].ToString().Trim());
			}
			else
			{
				mWarning_Ok.ShowPopup(jData[ "err"].ToString().Trim() , this.gameObject  , string.Empty  , string.Empty  , "ClickPopupClose_FromPopup" , string.Empty, string.Empty) ;
			}
		}
		else
		{
			// An empty response wires both popup buttons to ServerCall_AutoLogin, so the only way
			// out is another attempt.
			mErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062) , this.gameObject  , string.Empty  , string.Empty  , string.Empty  , "ServerCall_AutoLogin" ,"ServerCall_AutoLogin") ;
		}
		
		
	}	
	
	/// <summary>
	/// Requests the heroes listed in mServerCall_data. Receive_GiveMeHero inserts them and then
	/// finishes the auto-login.
	/// </summary>
	void CallServer_GiveMeHero ()
	{
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_GiveMeHero ( mServerCall_data , this.gameObject , "Receive_GiveMeHero");
	}
	
	void Receive_GiveMeHero ( string result )
	{
		Page_StandBy.instance.Hide();
		if ( result != string.Empty )
		{
			JsonData jData = JsonMapper.ToObject(result);
			if ( jData[ "result"].ToString() == "1" )
			{
				Debug.Log("result : " + result);
				InventoryManager.instance.InsertHero(result);
				AutoLogin_LastStep_NextPageSetting();
			}
			else if(jData[ "result"].ToString() == "-11" || jData[ "result"].ToString() == string.Empty)
			{
				mWarning_Ok.ShowPopup(jData[ "err"].ToString().Trim() , this.gameObject  , string.Empty  , string.Empty  , "CallServer_GiveMeHero" , string.Empty , string.Empty) ;
			}
			else if(jData[ "result"].ToString() == "-201" )
			{
				ServerCheckPop.instance.ShowPop(jData[ "msg"].ToString().Trim());
			}
			else
			{
				mWarning_Ok.ShowPopup(jData[ "err"].ToString().Trim() , this.gameObject  , string.Empty  , string.Empty  , "ClickPopupClose_FromPopup" , string.Empty , string.Empty) ;
			}
		}
		else
		{
			// Both buttons of the empty-response popup resend the hero request.
			mErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062) , this.gameObject  , string.Empty  , string.Empty  , string.Empty  , "CallServer_GiveMeHero" ,"CallServer_GiveMeHero") ;
		}
	}
	
	/// <summary>
	/// Shared final step of auto-login, restore and hero delivery. m_nMainCharSQ 0 reserves
	/// character selection; otherwise it reloads the held-hero list, destroys the selection page
	/// and reserves the page manager.
	/// </summary>
	void AutoLogin_LastStep_NextPageSetting ()
	{
		if ( CMData.instance.mPlayerInfo.m_nMainCharSQ == 0 )
		{
			mReserveNextPage = "selectmainchar";
		}
		else
		{
			//홀드 영웅 다시 로드
			InventoryManager.instance.DBLoad_HoldHeroList();
			
			Destroy(mNextPage_SelectMainChar);
			mReserveNextPage = "pagemanager";
		}
		
		
		Debug.Log(CMData.instance.mPlayerInfo.m_nQuestRank);
		if(CMDefineData.OPT_Game_tuto == "Y" && CMData.instance.mPlayerInfo.m_nQuestRank == 1)
		{
			PageManager.instance.SetBottomBtn_TutorialMode(false);
		}
		else
		{
			PageManager.instance.SetBottomBtn_TutorialMode(false);
		}
		
		Page_StandBy.instance.Show();
		// When LoadSaveState reports a saved state, LoadBattleData is tried. If it fails,
		// MenuGameLoadPop is shown and the fade-out is not started here. If it succeeds,
		// UpdateGameEnd runs and the page fades out.
		bool bResult = SaveLoadManager.instance.LoadSaveState();
		if(bResult)
		{//이어하기가 필요한 경우
			bResult = SaveLoadManager.instance.LoadBattleData();
			if(!bResult)
			{
				Page_StandBy.instance.Hide();
				MenuGameLoadPop.instance.ShowPop(this.gameObject);
			}
			else
			{
				SaveLoadManager.instance.UpdateGameEnd();
				Page_StandBy.instance.Hide();
				StartPageAllObjPadeOutAni();
			}
		}else{
			Page_StandBy.instance.Hide();
			StartPageAllObjPadeOutAni();
		}
		
	}
	
	/// <summary>
	/// Public entry for starting the fade-out with the currently reserved page.
	/// </summary>
	public void LoadMenuPage()
	{
		StartPageAllObjPadeOutAni();
	}
	
	/* *******************************************************************************
	 * 
	 *  Delegator
	 *  
	 * */
	
	void ClickPopupClose_FromPopup ()
	{
		
	}
	
	void ClickTab_Join ()
	{
		// Brings the join tab forward at z=-1 and deactivates the restore tab button. The popup
		// returns to layout 1.
		mbtn_TabJoin.transform.localPosition = new Vector3(-192f , 250f , -1);
		mlb_TabJoin.SetColor_white();
		
		mlb_TabRestore.SetColor_gray();

		mbtn_TabJoin.SetActiveRecursively(true);
		mbtn_TabRestore.SetActiveRecursively(false);
		
		mP_JoinContents.SetActiveRecursively(true);
		mP_RestoreContents.SetActiveRecursively(false);
		
		ShowNickNameInputPopup ( 1 );
	}
	
	void ClickTab_Restore ()
	{
		// Pushes the join tab back to z=1 and brings the restore tab forward at z=-1. The restore
		// input is cleared and the background uses the 460-high size.
		mbtn_TabJoin.transform.localPosition = new Vector3(-192f , 250f , 1);
		mlb_TabJoin.SetColor_gray();
		
		mbtn_TabRestore.transform.localPosition = new Vector3(10f , 250f , -1);
		mlb_TabRestore.SetColor_white();

		mP_JoinContents.SetActiveRecursively(false);
		
		mInput_RestoreNickName.text = string.Empty;
		mimg_PopupBg.transform.localScale = new Vector3 (640 , 460 , 1);
		mP_RestoreContents.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Uses the same symbol set as OnSubmit. An empty name shows text 92230, and a name with a
	/// symbol shows 92229 and 92230. Otherwise a yes/no popup runs ServerCall_Restore on yes.
	/// </summary>
	void ClickBtn_Restore ()
	{
		string tempNickName = mInput_RestoreNickName.text;
		if ( tempNickName != string.Empty )
		{
			if ( tempNickName.IndexOfAny("~`!@#$%^&*()-_=+\\|[{]};:'\",<.>/? ".ToCharArray() ) >= 0 )
			{
				mWarning_Ok.ShowPopup(CMData.instance.GetText(92229 ) + "\n" + CMData.instance.GetText(92230) , this.gameObject  , string.Empty  , string.Empty  , "ClickPopupClose_FromPopup" , string.Empty, string.Empty) ;
			}
			else
			{
				string restoreMsg = CMData.instance.GetText(92226) + "\n";
				restoreMsg += CMData.instance.GetText(92227);
				mComfirmPopup_yesno.ShowPopup( restoreMsg , this.gameObject  , "ServerCall_Restore" , "ClickPopupClose_FromPopup" , string.Empty , string.Empty , string.Empty) ;
			}
		}
		else
		{
			mWarning_Ok.ShowPopup(CMData.instance.GetText(92230) , this.gameObject  , string.Empty  , string.Empty  , "ClickPopupClose_FromPopup" , string.Empty, string.Empty) ;
		}
	}
	
	
	
	
	
	
	void StartNickNameInputPopup_ShowInAni ()
	{
		Debug.Log("StartNickNameInputPopup_ShowInAni");
		// The back button is hidden on the nickname step and shown again on the e-mail step.
		mbtn_Back.SetActiveRecursively(false);
		mlb_TitleName.transform.localPosition = new Vector3(-310 , -2 , -1 );
		mlb_TitleName.SetText_String(CMData.instance.GetText(90000));
			
		// Both tweens use CM_PageAniSpeed with timescale ignored, so the slides still run while
		// the game is paused.
		iTween.MoveTo(mParent_Title,iTween.Hash( "islocal",true,"position",new Vector3(0f,mParent_Title.transform.localPosition.y, 0f),"ignoretimescale", true,"time",CMDefineData.CM_PageAniSpeed,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.none));
		iTween.MoveTo(mParent_NickNameInputPopup,iTween.Hash( "islocal",true,"position",new Vector3(0f,mParent_NickNameInputPopup.transform.localPosition.y, 0f),"ignoretimescale", true,"time",CMDefineData.CM_PageAniSpeed,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.none));

		
		ShowNickNameInputPopup ( 1 );
	}
	
	void StartNickNameInputPopup_ShowOutAni()
	{
		SoundManager.instance.PlaySound("ClickNormal" );
		
		
		// Only the title tween carries oncomplete, so the e-mail popup opens exactly once, after
		// the title leaves.
		iTween.MoveTo(mParent_Title,iTween.Hash( "islocal",true,"position",new Vector3(-750f,mParent_Title.transform.localPosition.y, 0f),"ignoretimescale", true,"time",CMDefineData.CM_PageAniSpeed,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.none,"oncomplete", "StartEMailLoginPopup_ShowInAni","oncompletetarget",this.gameObject));
		iTween.MoveTo(mParent_NickNameInputPopup,iTween.Hash( "islocal",true,"position",new Vector3(750f,mParent_NickNameInputPopup.transform.localPosition.y, 0f),"ignoretimescale", true,"time",CMDefineData.CM_PageAniSpeed,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.none));
	}
	
	
	
	void StartEMailLoginPopup_ShowInAni ()
	{
		mbtn_Back.SetActiveRecursively(true);
		mlb_TitleName.transform.localPosition = new Vector3(-239 , -2 , -1 );
		mlb_TitleName.SetText_String(CMData.instance.GetText(91048));
			
		iTween.MoveTo(mParent_Title,iTween.Hash( "islocal",true,"position",new Vector3(0f,mParent_Title.transform.localPosition.y, 0f),"ignoretimescale", true,"time",CMDefineData.CM_PageAniSpeed,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.none));
		iTween.MoveTo(mParent_EMailLoginPopup,iTween.Hash( "islocal",true,"position",new Vector3(0f,mParent_EMailLoginPopup.transform.localPosition.y, 0f),"ignoretimescale", true,"time",CMDefineData.CM_PageAniSpeed,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.none));
	
	}
	
	void StartEMailLoginPopup_ShowOutAni ()
	{
		SoundManager.instance.PlaySound("ButtonBack");
		
		// Mirrors the nickname slide-out. The title's completion reopens the nickname popup, which
		// also resets it to layout 1.
		iTween.MoveTo(mParent_Title,iTween.Hash( "islocal",true,"position",new Vector3(-750f,mParent_Title.transform.localPosition.y, 0f),"ignoretimescale", true,"time",CMDefineData.CM_PageAniSpeed,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.none,"oncomplete", "StartNickNameInputPopup_ShowInAni","oncompletetarget",this.gameObject));
		iTween.MoveTo(mParent_EMailLoginPopup,iTween.Hash( "islocal",true,"position",new Vector3(750f,mParent_EMailLoginPopup.transform.localPosition.y, 0f),"ignoretimescale", true,"time",CMDefineData.CM_PageAniSpeed,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.none));
	}
	
	/// <summary>
	/// Slides everything off screen. GoNextPage runs once, from the title tween's completion.
	/// </summary>
	void StartPageAllObjPadeOutAni ()
	{
		VoiceManager.instance.m_bWaitVoice = false;
		iTween.MoveTo(mParent_Title,iTween.Hash( "islocal",true,"position",new Vector3(-750f,mParent_Title.transform.localPosition.y, 0f),"ignoretimescale", true,"time",CMDefineData.CM_PageAniSpeed,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.none,"oncomplete", "GoNextPage","oncompletetarget",this.gameObject));
		iTween.MoveTo(mParent_EMailLoginPopup,iTween.Hash( "islocal",true,"position",new Vector3(750f,mParent_EMailLoginPopup.transform.localPosition.y, 0f),"ignoretimescale", true,"time",CMDefineData.CM_PageAniSpeed,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.none));
		iTween.MoveTo(mParent_NickNameInputPopup,iTween.Hash( "islocal",true,"position",new Vector3(750f,mParent_NickNameInputPopup.transform.localPosition.y, 0f),"ignoretimescale", true,"time",CMDefineData.CM_PageAniSpeed,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.none));
	}
	
	/// <summary>
	/// The reserved page decides whether character selection starts its scene animation or the page
	/// manager opens the home page. Mail data is then requested, and this page is moved to x=3000
	/// and deactivated.
	/// </summary>
	void GoNextPage ()
	{
		if ( mReserveNextPage == "selectmainchar" )
		{
			mNextPage_SelectMainChar.SendMessage("StartSceneInAni");
		}
		else if ( mReserveNextPage == "pagemanager" )
		{
			// The field is nulled after Destroy so no later code reaches the destroyed selection
			// page through it.
			Destroy(this.mNextPage_SelectMainChar);
			mNextPage_SelectMainChar = null;
			PageManager.instance.SetNowPageName("gomainpage_home");
			PageManager.instance.Click_MainBtn ("gomainpage_home");
		}

		Page_MailBox.instance.GetMailData();
		this.gameObject.transform.position = new Vector3(3000f,0f,-50f);	
		this.gameObject.SetActiveRecursively(false);
	}
	
	
	/// <summary>
	/// Hero ids missing locally, as returned by ServerSyncProccess_SearchNoHero. Empty means there
	/// is nothing to request.
	/// </summary>
	string mServerCall_data = string.Empty;
}
