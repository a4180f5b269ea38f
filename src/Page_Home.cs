/*
 * Builds, animates and tears down the home page's title bar and content panel, and forwards other
 * menu names to their pages. SetMenu stores a name and ChangePage either slides the current home
 * content out or, once none is shown, acts on that name. When the slide-out ends, SeanOutAniEnd
 * destroys both objects and calls ChangePage again, so the stored name is acted on only after the
 * old page is gone. The "title" path builds the widgets and starts an event-banner atlas load.
 * Only when that load completes does the content slide in and a dashboard request go to the
 * server. Recv_Dashboard writes the reply into shared player data and refreshes this page's labels
 * if the page still exists.
 */
using UnityEngine;

using LitJson;

public class Page_Home : MonoBehaviour {

	/// <summary>
	/// Kept in a field rather than passed along, because ChangePage reads it a second time from
	/// SeanOutAniEnd after the slide-out animation.
	/// </summary>
	private string mMenuName;

	/// <summary>
	/// A non-null mObj_PageTitle is how ChangePage tells that the home page is on screen; it and
	/// mObj_Parent are created together in ShowMenu_HomeTitle and destroyed together.
	/// </summary>
	private GameObject mObj_PageTitle;
	private GameObject mObj_Parent;

	private MultiLanguageLabel mlb_GoldCount;
	/// <summary>
	/// Right-aligned value labels on the panel; both start empty and are filled only by
	/// Recv_Dashboard.
	/// </summary>
	private MultiLanguageLabel mlb_HeroStatus;
	private MultiLanguageLabel mlb_Dungeon;
	
	/// <summary>
	/// Its label is rewritten by UpdateMailCount, and it becomes the parent of the new-mail badge
	/// while the count is above zero.
	/// </summary>
	private Controller_Button mbtn_gift;			//선물함!!
	/// <summary>
	/// Created with a plain label; Recv_Dashboard replaces the text with one that includes the
	/// special mission count.
	/// </summary>
	private Controller_Button mbtn_specialmission;					// 특수 퀘스트 진입 버튼

	// 2016-09-12 : 중앙 공지 관련 변수들
	private int mNoticeIndex;
	/// <summary>
	/// Its ShowMailReadPopup is given ShowNextNotice as the callback, which walks mNoticeIndex
	/// through PageManager's notice list.
	/// </summary>
	public Obj_NoticePopup mPopup_Notice;

	// 2017-03-07 버튼 클릭 중복 제한
	public bool mIsAni;

	#region Singleton static var instance property as Accesor
	/// <summary>
	/// Filled lazily by the instance getter and then reused.
	/// </summary>
	private	static Page_Home	s_instance = null;	//	Singleton
	//--------------------------------------------
	/// <summary>
	/// 	This class instance
	/// </summary>  
	public static Page_Home instance
	{
		get
		{
		   	if(null == s_instance)
			{
				// If no active Page_Home is loaded, this stays null, the message below is logged
				// and callers receive null.
				s_instance = FindObjectOfType(typeof(Page_Home)) as Page_Home;
				
				//	Find 했으나 그래도 없으면
				if(null == s_instance)
				{
					Debug.Log("Fail to get ServerManager Manager Instance");
				}
			}
			
			return	s_instance;
		}
	}
	#endregion

	// Use this for initialization
	void Start () {
	}

	//---------------------------------
	// 메뉴 설정
	//---------------------------------
	public void SetMenu(string menu)
	{
		// The name must be stored before ChangePage runs, since ChangePage takes no argument and
		// reads mMenuName.
		mMenuName = menu;
		ChangePage ();
	}

	//---------------------------------
	// 전투 페이지 교체
	//---------------------------------
	public void ChangePage()
	{
		// 2017-03-07 버튼 클릭 중복 제한
		if(mIsAni)
		{
			// While a transition or the banner load is still pending, the page is removed at once
			// without animation, doing the same cleanup as SeanOutAniEnd. That leaves
			// mObj_PageTitle null, so the new menu is acted on immediately below.
			Destroy(mObj_PageTitle);
			mObj_PageTitle = null;
			
			Destroy(mObj_Parent);
			mObj_Parent = null;

			GameManager.instance.DestoryAtlas("HomeBanner_Event");
			Page_StandBy.instance.Hide();
		}

		// A shown page is slid out first. For example, with the home page up,
		// SetMenu("gomainpage_shop") slides it out for 0.2 s, then SeanOutAniEnd destroys it and
		// calls ChangePage again, which reaches Page_CommonMenuBtnList.SetMenu("shop").
		if(mObj_PageTitle != null)
		{
			SeaneInOutAni(false);
		}
		else
		{
			// Names that match none of these branches do nothing here beyond the removal above.
			if(mMenuName == "title")
			{
				ShowMenu_HomeTitle ();
			}
			else if(mMenuName == "gacha_ani")
			{
				// Nothing is shown for this name; the home page stays removed.
				return;
			}
			else if(mMenuName == "nextmission")
			{
				UIManager.instance.GoMercenaryList();
			}
			else if(mMenuName == "specialmission")
			{
				UIManager.instance.GoSpecialMissionList();
			}
			else if(mMenuName == "receivegift")
			{
				Page_MailBox.instance.SetMenu("giftbox_popup");
			}
			else if(mMenuName == "gomainpage_home")
			{
				Debug.Log ("home showtitle------");
				// Re-enters SetMenu with "title"; mObj_PageTitle is null on this path, so the home
				// page is rebuilt.
				instance.SetMenu("title");
			}
			else if(mMenuName == "gomainpage_play")
			{
				// The UIManager flag picks the special mission list or the regular one, and the
				// menu name is passed through unchanged.
				if(UIManager.instance.m_bCurrentSpecialMission)
				{
					SpecialMissionListPanelControl.instance.SetMenu(mMenuName);
					SpecialMissionListPanelControl.instance.ShowIn(true);
				}
				else
				{
					MissionListPanelControl.instance.SetMenu(mMenuName);
					MissionListPanelControl.instance.ShowIn(true);
				}
			}
			else if(mMenuName == "gomainpage_hero")
			{
				Page_CommonMenuBtnList.instance.SetMenu("title");
			}
			else if(mMenuName == "gomainpage_shop")
			{
				Page_CommonMenuBtnList.instance.SetMenu("shop");
			}
			else if(mMenuName == "gomainpage_gacha")
			{
				Page_Gacha.instance.SetMenu("title");
			}
			else if(mMenuName == "gomainpage_etc")
			{
				Page_ETC.instance.SetMenu("title");
			}
			else if(mMenuName == "gomainpage_mail")
			{
				Page_MailBox.instance.SetMenu("title");
			}
			else if(mMenuName == "gomainpage_friend")
			{
				Page_FriendList.instance.SetMenu("title");
			}
		}
	}

	// 2017-03-07 버튼 클릭 중복 제한, 페이지 전환 연출
	private void SeaneInOutAni(bool isIn)
	{
		// The target x is 0 for slide-in and 750 for slide-out. The panel moves to +aValue and the
		// title to -aValue. ShowMenu_HomeTitle places them at 750 and -750, so sliding in brings
		// both to 0 and sliding out sends them back off opposite sides.
		float aValue = 0.0f;

		if(!isIn)
			aValue = 750.0f;

		// Set before the tweens start, so a ChangePage arriving during the 0.2 s move takes the
		// immediate-removal path.
		mIsAni = true;

		Page_MailBox.instance.SetMenu (string.Empty);

		if(isIn)
		{
			// Only the panel's tween carries a completion callback. Both tweens use the same time
			// and easing, so one callback marks the end of both. ignoretimescale keeps them
			// running when Time.timeScale is zero.
			iTween.MoveTo(mObj_Parent, iTween.Hash("islocal",true,
			                                       "position", new Vector3(aValue, mObj_Parent.transform.localPosition.y, mObj_Parent.transform.localPosition.z),
			                                       "ignoretimescale",true,
			                                       "time", 0.2f,
			                                       "easetype", iTween.EaseType.linear,
			                                       "looptype", iTween.LoopType.none,
			                                       "oncomplete", "SeanInAniEnd", "oncompletetarget", this.gameObject  )	);
		}
		else
		{
			iTween.MoveTo(mObj_Parent, iTween.Hash("islocal",true,
			                                       "position", new Vector3(aValue, mObj_Parent.transform.localPosition.y, mObj_Parent.transform.localPosition.z),
			                                       "ignoretimescale",true,
			                                       "time", 0.2f,
			                                       "easetype", iTween.EaseType.linear,
			                                       "looptype", iTween.LoopType.none,
			                                       "oncomplete", "SeanOutAniEnd", "oncompletetarget", this.gameObject  )	);
		}

		// The title moves to the mirror x of the panel, keeping its own y and z.
		iTween.MoveTo(mObj_PageTitle, iTween.Hash("islocal",true,
		                                          "position", new Vector3(aValue * -1.0f, mObj_PageTitle.transform.localPosition.y, mObj_PageTitle.transform.localPosition.z),
		                                          "ignoretimescale",true,
		                                          "time", 0.2f,
		                                          "easetype", iTween.EaseType.linear,
		                                          "looptype", iTween.LoopType.none )	);
	}
	
	// 2017-03-07 버튼 클릭 중복 제한, 페이지 전환 연출
	private void SeanInAniEnd()
	{
		// Slide-in finished; the page is ready for the next ChangePage to animate it out.
		mIsAni = false;
	}
	
	// 2017-03-07 버튼 클릭 중복 제한, 페이지 전환 연출
	private void SeanOutAniEnd()
	{
		// The flag is cleared before ChangePage is called, and the objects are nulled before it,
		// so ChangePage takes the dispatch branch instead of starting another slide-out.
		mIsAni = false;
		
		Destroy(mObj_PageTitle);
		mObj_PageTitle = null;
		
		Destroy(mObj_Parent);
		mObj_Parent = null;

		GameManager.instance.DestoryAtlas("HomeBanner_Event");
		// Hides the standby overlay that CallServer_Dashboard shows, in case that reply has not
		// come back before the page leaves.
		Page_StandBy.instance.Hide();			//2017-05-04 지연 이슈로 인하여 한번더 사용

		ChangePage();
	}



	#region SubFunction

	//	홈 - 타이틀
	//---------------------------------
	// 타이틀 표시
	//---------------------------------
	private void ShowMenu_HomeTitle()
	{
		// Stays true through the whole build and the asynchronous banner load, and is cleared only
		// by SeanInAniEnd after the slide-in.
		mIsAni = true;

		// UI 오브젝트 추가
		mObj_PageTitle = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
		mObj_PageTitle.transform.parent = gameObject.transform;
		// Starts at x -750, off to the left; the panel below starts at +750 so the two slide in
		// from opposite sides.
		mObj_PageTitle.transform.localPosition = new Vector3(-750.0f,395.0f,-5.0f);
		
		// 제목
		Obj_PageTitle TitleObj = mObj_PageTitle.GetComponent<Obj_PageTitle>();
		
		TitleObj.SetTitle(false, CMData.instance.GetText(DataTable.NTEXT.T92270), null, string.Empty, null);	// 2016-07-13 팝업창에서 타이틀창으로 리소스 교체가 발생해 아틀라스를 수정.

		mObj_Parent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
		mObj_Parent.transform.parent = gameObject.transform;
		mObj_Parent.transform.localPosition = new Vector3(750.0f,0.0f,0.0f);
		
		UIPanel aPanel_Parent = mObj_Parent.GetComponent<UIPanel>();
		// Clips the panel to a 750 by 1280 area centred on its origin, so children outside that
		// area are not drawn.
		aPanel_Parent.clipRange = new Vector4(0,0,750,1280);
		
		UISlicedSprite Base = (UISlicedSprite)Instantiate(Resources.Load("UI_OBJ/ObjSliceSprite_BG2Atlas", typeof(UISlicedSprite)));
		Base.spriteName = "popup_bg";
		Base.MakePixelPerfect();
		Base.gameObject.transform.parent = mObj_Parent.transform;
		// For these sliced sprites localScale sets the drawn size in pixels, here 670 by 165.
		Base.gameObject.transform.localScale = new Vector3(670.0f, 165.0f, 0.0f);
		Base.gameObject.transform.localPosition = new Vector3(0.0f, 265.0f, 0.0f);
		
		UISlicedSprite LabelBack1 = (UISlicedSprite)Instantiate(Resources.Load("UI_OBJ/ObjSliceSprite_SummonUI", typeof(UISlicedSprite)));
		LabelBack1.spriteName = "info_box";
		LabelBack1.gameObject.transform.parent = mObj_Parent.transform;
		LabelBack1.gameObject.transform.localScale = new Vector3(444.0f, 55.0f, 0.0f);
		LabelBack1.gameObject.transform.localPosition = new Vector3(97.0f, 303.0f , 0.0f);
		
		// 친구 / 레벨
		// 인벤 마나
		// 비용
		UISlicedSprite LabelBack2 = (UISlicedSprite)Instantiate(Resources.Load("UI_OBJ/ObjSliceSprite_SummonUI", typeof(UISlicedSprite)));
		LabelBack2.spriteName = "info_box";
		LabelBack2.gameObject.transform.parent = mObj_Parent.transform;
		LabelBack2.gameObject.transform.localScale = new Vector3(444.0f, 55.0f, 0.0f);
		LabelBack2.gameObject.transform.localPosition = new Vector3(97.0f, 245.0f , 0.0f);
		
		// 동료,  인벤토리
		MultiLanguageLabel aLable1 = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
		aLable1.transform.parent = mObj_Parent.transform;
		aLable1.transform.localPosition = new Vector3(-217.0f,299.0f,0.0f);
		aLable1.SetFontSize(26);
		aLable1.SetText_String(CMData.instance.GetText(DataTable.NTEXT.T91056));
		
		// 비용
		MultiLanguageLabel aLable2 = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
		aLable2.transform.parent = mObj_Parent.transform;
		aLable2.transform.localPosition = new Vector3(-217.0f,239.0f,0.0f);
		aLable2.SetFontSize(26);
		aLable2.SetText_String(CMData.instance.GetText(DataTable.NTEXT.T91057));
		
		mlb_HeroStatus = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
		mlb_HeroStatus.transform.parent = mObj_Parent.transform;
		mlb_HeroStatus.transform.localPosition = new Vector3(300.0f,299.0f,0.0f);
		// With a right pivot, the value text grows leftward from x 300, opposite the captions at x
		// -217.
		mlb_HeroStatus.SetLabelPivot(UIWidget.Pivot.Right);
		mlb_HeroStatus.SetFontSize(26);
		mlb_HeroStatus.SetText_String(string.Empty);
		
		mlb_Dungeon = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
		mlb_Dungeon.transform.parent = mObj_Parent.transform;
		mlb_Dungeon.transform.localPosition = new Vector3(300.0f,239.0f,0.0f);
		mlb_Dungeon.SetLabelPivot(UIWidget.Pivot.Right);
		mlb_Dungeon.SetFontSize(26);
		mlb_Dungeon.SetText_String(string.Empty);
		
		// 다음 스테이지 바로가기 버튼
		Controller_Button NextStageBtn = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
		NextStageBtn.transform.parent = mObj_Parent.transform;
		NextStageBtn.transform.localPosition = new Vector3(0.0f,120.0f,0.0f);
		// The click handler is given by method name with this gameObject as target, so renaming
		// Click_GoNextNormalMission means changing this string too.
		NextStageBtn.SetButtonFunction(gameObject,"Click_GoNextNormalMission",string.Empty, string.Empty, string.Empty);
		NextStageBtn.SetLabelFontSize(32);
		string aString = string.Empty;

		// The caption text is joined with a space to the current mission text from GameManager.
		aString = CMData.instance.GetText(DataTable.NTEXT.T92271) + " " +GameManager.instance.GetCurrentMissionQuest();

		NextStageBtn.SetButtonInfo(aString, 670.0f, 130.0f, false, "btn02", "btn02_over", "btn02");
		
		//스페셜 미션 냥이의 모험 바로가기
		mbtn_specialmission = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
		mbtn_specialmission.transform.parent = mObj_Parent.transform;
		mbtn_specialmission.transform.localPosition = new Vector3(0.0f,-10.0f,0.0f);
		mbtn_specialmission.SetLabelFontSize(32);
		aString = string.Empty;
		aString = CMData.instance.GetText(DataTable.NTEXT.T90101);
		mbtn_specialmission.SetButtonFunction(gameObject,"Click_GoSpecialMission",string.Empty, string.Empty, string.Empty);
		mbtn_specialmission.SetButtonInfo(aString, 670.0f, 130.0f, false, "btn02", "btn02_over", "btn02");
		

		//선물함 순서 바꿔봄
		mbtn_gift = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
		mbtn_gift.transform.parent = mObj_Parent.transform;
		// Vertical layout of the lower part: notice button at -260, event banner at -145 (placed
		// in LoadComplete_EventBanner), gift button at -375.
		mbtn_gift.transform.localPosition = new Vector3(0,-375.0f,0.0f);
		mbtn_gift.SetLabelFontSize(26);
		mbtn_gift.SetButtonFunction(gameObject,"Click_ReceiveGift",string.Empty, string.Empty, string.Empty);

		// 보유한 선물이 몇 개인지 알림
		aString = string.Format("{0}\n({1})",CMData.instance.GetText(DataTable.NTEXT.T91040), CMData.instance.mNewGiftMailCount);

		mbtn_gift.SetButtonInfo(aString, 670.0f, 130.0f, false, "btn", "btn_over", "btn");
		
		// 공지 버튼		
		Controller_Button NoticeBtn = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
		NoticeBtn.transform.parent = mObj_Parent.transform;
		NoticeBtn.transform.localPosition = new Vector3(0,-260.0f,0.0f);
		NoticeBtn.SetLabelFontSize(26);
		NoticeBtn.SetButtonFunction(gameObject,"Click_ShowNotice",string.Empty, string.Empty, string.Empty);
		// The count comes from the notice list stored by an earlier dashboard reply;
		// Recv_Dashboard refreshes the list but not this label.
		aString = string.Format("{0} ({1})",CMData.instance.GetText(DataTable.NTEXT.T91058), PageManager.instance.mNoticeList.Count.ToString());
		NoticeBtn.SetButtonInfo(aString, 680.0f, 100.0f, false, "popup_bg", "popup_bg", "popup_bg");
		
		UISprite aSprite_NoticeIcon = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite)));
		aSprite_NoticeIcon.spriteName = "icon_notice";
		aSprite_NoticeIcon.MakePixelPerfect ();
		aSprite_NoticeIcon.gameObject.transform.parent = mObj_Parent.transform;
		aSprite_NoticeIcon.gameObject.transform.localPosition = new Vector3(-276.0f,-279.0f,0.0f);
		aSprite_NoticeIcon.depth = 5;
		
		// 이벤트 배너 로딩
		DownLoadAssetBudle.instance.LoadAtlas("HomeBanner_Event",gameObject,"LoadComplete_EventBanner");
	}

	// 일반 던전 버튼 클릭
	private void Click_GoNextNormalMission()
	{
		// Marks the play tab as active, then leaves via SetMenu, which slides the home page out
		// before opening the mercenary list.
		PageManager.instance.mMainBtn.BtnActive_All("gomainpage_play");
		SetMenu("nextmission");
	}

	private void Click_GoSpecialMission()
	{
		PageManager.instance.mMainBtn.BtnActive_All("gomainpage_play");
		SetMenu("specialmission");
	}

	// 선물함 버튼 클릭
	private void Click_ReceiveGift()
	{
		// Opens the gift box popup directly, without leaving the home page.
		Page_MailBox.instance.SetMenu("giftbox_popup");
	}

	// 공지 버튼 클릭 
	private void Click_ShowNotice()
	{
		// 2016-09-12 : 중앙 공지가 1개이상일 수 있으니 ShowNextNotice로 처리하도록 수정
		mNoticeIndex = 0;
		// The index restarts at 0 on each click. With three notices the popup shows index 0; each
		// close calls ShowNextNotice, which shows 1, then 2, and at 3 hides the popup. An empty
		// list shows nothing.
		if(PageManager.instance.mNoticeList.Count == 0)
			return;
		mPopup_Notice.ShowMailReadPopup((string)PageManager.instance.mNoticeList[mNoticeIndex], gameObject, "ShowNextNotice", null);
	}

	// 2016-09-12 : 중앙 공지가 1개이상일 수 있으니 다음공지 보여주기
	private void ShowNextNotice()
	{
		mNoticeIndex++;
		// Past the last notice, the popup object and its children are deactivated.
		if(mNoticeIndex >= PageManager.instance.mNoticeList.Count)
		{
			mPopup_Notice.gameObject.SetActiveRecursively(false);
		}
		else
		{
			mPopup_Notice.ShowMailReadPopup((string)PageManager.instance.mNoticeList[mNoticeIndex], gameObject, "ShowNextNotice", null);
		}
	}

	//----------------------------------------------
	//	이벤트 배너 로딩 완료
	//----------------------------------------------
	private void LoadComplete_EventBanner()
	{
		// A banner is added only when the atlas loaded and the page has not been torn down while
		// waiting.
		UIAtlas aAtlas = GameManager.instance.LoadAtlas("HomeBanner_Event");
		
		if(aAtlas != null && mObj_Parent != null)
		{
			Obj_RollingBanner aBanner = (Obj_RollingBanner)Instantiate(Resources.Load("UI_OBj/Obj_Banner", typeof(Obj_RollingBanner)));
			aBanner.gameObject.transform.parent = mObj_Parent.transform;
			aBanner.gameObject.transform.localPosition = new Vector3(0.0f,-145.0f,0.0f);				
			aBanner.ShowRollingBanner(aAtlas,5,gameObject,"Click_EventBanner");
		}

		// The slide in and the dashboard call run even when no banner could be made, so the page
		// still appears. Nothing runs when the page was already torn down.
		if(mObj_Parent == null)
			return;
		SeaneInOutAni(true);	//2017-03-07 바뀐 순서 적용해줌.
		CallServer_Dashboard ();
	}

	private void Click_AD()
	{
	}

	private void Click_EventBanner()
	{
	}

	// DashBoard 호출
	private void CallServer_Dashboard()
	{
		// 대기 화면
		Page_StandBy.instance.Show();

		ServerManager.instance.SCall_DashBoard(gameObject, "Recv_Dashboard");
	}

	// DashBoard 결과 
	private void Recv_Dashboard(string result)
	{
		// Hidden before parsing, so it goes away for every outcome; an empty reply changes no
		// data.
		Page_StandBy.instance.Hide();

		if(result != string.Empty)
		{
			JsonData json = JsonMapper.ToObject(result);

			// "1" means success. "0" runs a lite login with CallServer_Dashboard as its callback,
			// so the request is repeated after login. "-201" shows the server's message. Any other
			// value is ignored.
			if(json["result"].ToString() == "1")
			{
				// 플레이어 정보
				CMData.instance.mPlayerInfo.m_nCurrentGold = CMFunction.GetJsonStringToInt( json["mem_data"]["mem_gold"].ToString().Trim());
				CMData.instance.mPlayerInfo.m_nCurrentCrystal = CMFunction.GetJsonStringToInt( json["mem_data"]["mem_crystal"].ToString().Trim());
					
				CMData.instance.mPlayerInfo.m_nLV = CMFunction.GetJsonStringToInt( json["mem_data"]["mem_exp_sq"].ToString().Trim());
				CMData.instance.mPlayerInfo.m_nCurrentExp = CMFunction.GetJsonStringToInt( json["mem_data"]["mem_exp"].ToString().Trim());
				CMData.instance.mPlayerInfo.m_nMaxExp = CMFunction.GetJsonStringToInt(json["mem_data"]["curr_max_exp"].ToString().Trim());

				CMData.instance.mPlayerInfo.m_nCurrentMana = CMFunction.GetJsonStringToInt( json["mem_data"]["curr_mana"].ToString().Trim());
				CMData.instance.mPlayerInfo.m_nMaxMana = CMFunction.GetJsonStringToInt( json["mem_data"]["max_mana"].ToString().Trim());
				CMData.instance.mPlayerInfo.m_ManaChangeTime = json["mem_data"]["mana_chan_dttm"].ToString().Trim();
					
				CMData.instance.mPlayerInfo.m_nHonorPoint = CMFunction.GetJsonStringToInt( json["mem_data"]["honor_point"].ToString().Trim());
				CMData.instance.mPlayerInfo.m_nQuestRank = CMFunction.GetJsonStringToInt( json["mem_data"]["mem_curr_rank"].ToString().Trim());
				CMData.instance.mPlayerInfo.m_nCurrentClearMission = CMFunction.GetJsonStringToInt( json["mem_data"]["mem_curr_mis"].ToString().Trim());
				CMData.instance.mPlayerInfo.m_nCurrentClearStage = CMFunction.GetJsonStringToInt( json["mem_data"]["mem_curr_qst"].ToString().Trim());

				CMData.instance.mPlayerInfo.m_nAverageCost = CMFunction.GetJsonStringToInt( json["mem_data"]["avr_cost"].ToString().Trim());		// 평균 사용 코스트(자동 디폴트 적용)
				
				// The server time is synced before the timer starts, and the player panel is
				// refreshed after both.
				PlayerPanelControl.instance.SyncServerTime(json["mem_data"]["server_dttm"].ToString().Trim());
				PlayerPanelControl.instance.StartTimeControl();

				PlayerPanelControl.instance.SetPlayerInfo();

				// 대쉬보드 정보

				CMData.instance.mNewGiftMailCount = CMFunction.GetJsonStringToInt(json["dash_data"]["g_mail_cnt"].ToString().Trim());
				
				if(mObj_Parent != null)
					UpdateMailCount(json["dash_data"]["g_mail_cnt"].ToString());
				
				// The mObj_Parent checks cover replies that arrive after SeanOutAniEnd destroyed
				// the panel these widgets belong to. With hro_score 1200 and hro_rank 5 the text
				// is "1200" + T92272 + " (5" + T92273 + ")".
				if(mObj_Parent != null)
					mlb_HeroStatus.SetText_String(CMFunction.GetJsonStringToInt(json["dash_data"]["hro_score"].ToString().Trim())
				                              + CMData.instance.GetText(DataTable.NTEXT.T92272) + " ("
				                              + CMFunction.GetJsonStringToInt(json["dash_data"]["hro_rank"].ToString().Trim())
				                              + CMData.instance.GetText(DataTable.NTEXT.T92273) + ")");

				// With dungeon_score 87 and dungeon_rank 3 the text is "87% (3" + T92273 + ")".
				if(mObj_Parent != null)
					mlb_Dungeon.SetText_String(CMFunction.GetJsonStringToInt(json["dash_data"]["dungeon_score"].ToString().Trim())
				                           + "% (" + CMFunction.GetJsonStringToInt(json["dash_data"]["dungeon_rank"].ToString().Trim()) + CMData.instance.GetText(DataTable.NTEXT.T92273) + ")");

				//스페셜 미션 퀘스트 개수 표시하기
				string aText = CMData.instance.GetText(DataTable.NTEXT.T90101) + " (" + (string) (json["dash_data"]["s_mis_cnt"].ToString()) + ")";
				// When the flag is exactly "Y" after trimming, an extra line of text is added to
				// the special mission button.
				if((string) (json["dash_data"]["is_tiger_mis"].ToString().Trim()) == "Y")
				{
					aText += "\n" + CMData.instance.GetText(DataTable.NTEXT.T10006);
				}
				if(mObj_Parent != null)
					mbtn_specialmission.SetButtonInfo(aText,670.0f, 130.0f, false, "btn02", "btn02_over", "btn02");


				// 2016-08-11 긴 공지 문자열 저장용
				PageManager.instance.mMini_NoticeList.Clear();
				if(json["mnotice"].Count > 0)
				{
					for(int kk=0; kk<json["mnotice"].Count; kk++)
					{
						PageManager.instance.mMini_NoticeList.Add(json["mnotice"][kk]["content"].ToString().Trim());
					}
				}

				// 공지	
				PageManager.instance.mNoticeList.Clear();
				// Only each entry's content is stored; Click_ShowNotice reads it by index.
				for(int aIndex=0; aIndex < json["notice"].Count; aIndex++)
				{
					string aSubject = json["notice"][aIndex]["subject"].ToString().Trim();
					PageManager.instance.mNoticeList.Add(json["notice"][aIndex]["content"].ToString().Trim());
				}
			}
			else if (json["result"].ToString() == "0")
			{
				// The callback name is looked up on this gameObject after login, so
				// CallServer_Dashboard must keep its name.
				ServerManager.instance.CallServer_LiteLogin(gameObject, "CallServer_Dashboard");
			}
			else if(json["result"].ToString() == "-201")//Json에 서버에서 받은 점검문구가 있음.
			{
				ServerCheckPop.instance.ShowPop(json["msg"].ToString().Trim());
			}
		}
	}
	
	private void ClickCancel_FromPopup()
	{
	}

	public void UpdateMailCount(string Cnt)
	{
		// Same format as the label built in ShowMenu_HomeTitle: caption, new line, count in
		// parentheses.
		string aString = string.Format("{0}\n({1})", CMData.instance.GetText(DataTable.NTEXT.T91040), Cnt);
		mbtn_gift.SetLabelText(aString);

		// The badge is made once by cloning the hero-tab badge, parked at world x 1000 and
		// renamed; later calls reuse it.
		if(Page_MainBtn.instance.mp_MailTab_MailCount == null)
		{
			Page_MainBtn.instance.mp_MailTab_MailCount = (GameObject)Instantiate(Page_MainBtn.instance.mp_HeroTab_NewHero);
			Page_MainBtn.instance.mp_MailTab_MailCount.transform.position = new Vector3(1000.0f, 0.0f, 0.0f);

			Page_MainBtn.instance.mp_MailTab_MailCount.name = "pNewMailCount";
		}
		int CurGiftCount = CMData.instance.mNewGiftMailCount;
		// With a count above zero, the badge is moved under the gift button, 50 units up, and both
		// text labels under lb_newherocount show the count. Otherwise it is detached and parked
		// off screen again.
		if (CurGiftCount > 0) {
						// if has a gift? -> show icon
						Page_MainBtn.instance.mp_MailTab_MailCount.transform.parent = mbtn_gift.transform;
						Page_MainBtn.instance.mp_MailTab_MailCount.transform.localPosition = new Vector3 (0.0f, 50.0f, -3.0f);
						
						foreach (Transform aChild in Page_MainBtn.instance.mp_MailTab_MailCount.transform) {
								if (aChild.name == "lb_newherocount") {
										foreach (Transform aChild2 in aChild) {
												if (aChild2.name == "lb_contents" || aChild2.name == "lb_contents_s") {
														// Only lb_contents is re-centred; lb_contents_s gets
														// the text but keeps its position.
														if (aChild2.name == "lb_contents")
																aChild2.transform.localPosition = new Vector3 (0.0f, 0.0f, -2.0f);
														
														aChild2.GetComponent<UILabel> ().text =  CurGiftCount.ToString ();
												}
										}
								}
						}
		} else {
			Page_MainBtn.instance.mp_MailTab_MailCount.transform.parent = null;
			Page_MainBtn.instance.mp_MailTab_MailCount.transform.position = new Vector3 (1000.0f, 0.0f, 0.0f);
		}
	}
	#endregion SubFunction

}
