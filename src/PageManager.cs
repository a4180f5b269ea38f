/*
 * Keeps one scene-wide page controller that routes main-button presses between pages and shows
 * queued notices before any page change. The instance getter finds the component in the scene once
 * and caches it. Pages and bars are shown or hidden by moving them far off screen rather than
 * deactivating them. Click_MainBtn first drains the notice queue, then ignores presses within 0.3
 * s of the last page change. It then tells the page named by mNowPageName which page comes next,
 * and finally records that page as the current one.
 */
using UnityEngine;
using System;
using System.Collections;

public class PageManager : MonoBehaviour {

	private static PageManager s_instance = null;
	public static PageManager instance {
		get {
			if (null == s_instance) {
				// The result is cached; a failed lookup logs and returns null, so callers would
				// then fail on the null.
				s_instance = FindObjectOfType(typeof(PageManager)) as PageManager;
				if (null == s_instance){
					Debug.Log("Fail to get ServerManager Manager Instance");
				}
			}
			return s_instance;
		}
	}

	public GameObject mNowPagePointer;

	private string mChangePageName;
	
	public Page_Login mPageLogin;
	public Page_HeroList mHeroListPage;
	public Page_HeroListBox mHeroListBox;
	public Page_HeroInfo mHeroInfo1;
	public Obj_FadeInOut mFadeInOut;
	
	public Obj_OptionPopup mOptionPopup;
	
	public MissionListPanelControl mMission;
	public SpecialMissionListPanelControl mSPMission;
	
	public ResultPanelControl mResult;
	
	public GameObject mPlayerInfo;

	public Page_MainBtn mMainBtn;
	public GameObject mMainBG;
	
	public Obj_NoticePopup mObj_NoticePopup;
	
	/// <summary>
	/// Notice texts shown in order, one per popup; mNoticeList_index is the next one to show.
	/// </summary>
	public ArrayList mNoticeList;
	public int mNoticeList_index;
	
	public GameObject mObj_GachaNoticePopup;
	
	public ArrayList mMini_NoticeList;
	public int mMini_NoticeList_index;
	
	// time check
	bool mBtnClickabel = true;
	
	public string mNowPageName;
	public UISprite m_CheckBugGarchar;
	public int homecount;
	// Use this for initialization
	
	void Awake()
	{
		mNoticeList = new ArrayList();
		mMini_NoticeList = new ArrayList();
	}
	
	void Start () 
	{
		mChangePageName = "mission";
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void SetActiveMainBtn(bool ac)
	{
		if(ac)
		{
			// Hidden means moved to x 750, and for the button also to y -1000, while the
			// background keeps z 1000.
			mMainBG.transform.localPosition = new Vector3(0f, 0f, 1000f);
			mMainBtn.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		else
		{
			mMainBG.transform.localPosition = new Vector3(750f, 0f, 1000f);
			mMainBtn.gameObject.transform.localPosition = new Vector3(750f, -1000f, 0);
		}
	}
	
	public void SetActivePlayerInfo(bool ac)
	{
		if(ac)
		{
			// Only y changes: 7 shows the bar and 3000 moves it off screen, while x and z are
			// kept.
			mPlayerInfo.transform.localPosition = new Vector3(mPlayerInfo.transform.localPosition.x, 7f, mPlayerInfo.transform.localPosition.z);
		}
		else
		{
			mPlayerInfo.transform.localPosition = new Vector3(mPlayerInfo.transform.localPosition.x, 3000f, mPlayerInfo.transform.localPosition.z);
		}
	}
	
	public void ShowMiniNotice()
	{	
		mMainBtn.ShowMiniNotice();
	}
	
	public void SetBottomBtn_TutorialMode(bool isable)
	{
		mMainBtn.SetTutorialMode(isable);
	}
	
	public void SetBottomBtn_Active(bool isactive)
	{
		mMainBtn.SetMainBtnActive(isactive);
	}
	
	public void PageInit_SettingHeroList(ArrayList herolist)
	{
		Debug.Log("Inven hero list setting");
		mHeroListPage.SetHeroList(herolist);
	}
	
	public void DeleteAllHeroThumbnail()
	{
		mHeroListPage.DeleteAllHeroThumbnail();
	}	

	public void PageInit_SettingPartyInfo()
	{
	}
	
	public void PageInit()
	{
	}
	
	void ViewNoticePopup()
	{
		Debug.Log("notice index : " + mNoticeList_index + ", count : " + mNoticeList.Count);		
		
		// The notice chain ends here once every notice has been shown; otherwise the popup calls
		// back SceneOutNoticePopup by name, so renaming that method breaks the chain.
		if(mNoticeList_index >= mNoticeList.Count)
		{			
			Refresh_MainBtnInfo();
			StartSceneInAni();
		}
		else
		{
			mObj_NoticePopup.ShowMailReadPopup((string)mNoticeList[mNoticeList_index], gameObject, "SceneOutNoticePopup", null);
		}
	}
	
	void ViewGachaNoticePopup()
	{
		mObj_GachaNoticePopup.SetActiveRecursively(true);		
	}
	
	void HideGachaNoticePopup()
	{
		mObj_GachaNoticePopup.SetActiveRecursively(false);
		
		// The notice chain continues before the gacha popup object is destroyed.
		ViewNoticePopup();
		
		Destroy(mObj_GachaNoticePopup);
	}
	
	void SceneOutNoticePopup()
	{
		mNoticeList_index ++;
		ViewNoticePopup();
	}

	public void Refresh_MainBtnInfo()
	{
		mMainBtn.Refresh_TabInfo();
	}
	
	public void ShowPage_HeroInfo(HeroClass hero, GameObject TargetOBJ, string fname)
	{
		if(hero != null)
		{
			// Skips setup while the page already sits at x 0, which is where it shows;
			// Click_MainBtn parks it at x 3000.
			if(mHeroInfo1.gameObject.transform.localPosition.x != 0f)
			{
				mHeroInfo1.SettingHero(hero, TargetOBJ, fname);
			}
		}
	}
	
	public void ShowPage_Result()
	{	
		
		mMainBG.transform.localPosition = new Vector3(0,0,1000);
		SetActivePlayerInfo(true);
		
		Debug.Log("-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=");
		Debug.Log("showpage_result()");
		mResult.SetResultPanel();
	}
	
	public void HidePage_Result()
	{
		mMainBtn.gameObject.transform.localPosition = new Vector3(0,0,0);
	}
	
	public void ShowMissionMenu()
	{
		if(UIManager.instance.m_bCurrentSpecialMission == true)
			mSPMission.ShowMission();
		else
			mMission.ShowMission();

		// Called by name through SendMessage with the play page key as its argument.
		mMainBtn.SendMessage("BtnActive_All", "gomainpage_play");
	}

	public void SetNowPageObjectPointer(GameObject gObj)
	{
		Debug.Log("Save Page name : " + gObj.name);
		
		mNowPagePointer = gObj;
	}
	
	void StartSceneInAni()
	{
		Debug.Log("Page manager -> StartSceneInAni -> page : "+ mChangePageName);
		
		
		if(mNoticeList_index < mNoticeList.Count )
		{
			int voiceNumber;
			// The int overload excludes the max, so this gives 0 or 1 and each voice plays half
			// the time.
			voiceNumber = UnityEngine.Random.Range(0, 2);
			if(voiceNumber == 0)
			{
				VoiceManager.instance.PlaySound("voice023");
			}else{
				VoiceManager.instance.PlaySound("voice024");
			}
			return;
		}
	}
	
	public void SetNowPageName(string name)
	{
		mNowPageName = name;
		
		mBtnClickabel = false;
		// Called by name, so BottomBtnClickable must keep this name; until it runs, Click_MainBtn
		// rejects presses.
		Invoke("BottomBtnClickable", 0.3f);
	}
	
	void BottomBtnClickable()
	{
		mBtnClickabel = true;
	}
	
	
	public bool InitHomeOnce = true;
	public void Click_MainBtn(string nextpageparam)
	{	
		// Any main-button press first moves the hero info page off screen.
		mHeroInfo1.gameObject.transform.localPosition 
		= new Vector3(3000f, 0f, mHeroInfo1.gameObject.transform.localPosition.z);
		
		// While notices remain, a press only shows the next notice and the requested page is
		// dropped.
		if(mNoticeList_index < mNoticeList.Count )
		{
			int voiceNumber;
			voiceNumber = UnityEngine.Random.Range(0, 2);

			ViewNoticePopup();
			return;
		}
		if(InitHomeOnce)
		{
			// Home gets its menu set directly only on the very first press, because homecount
			// counts every press that gets past the notice check.
			if(nextpageparam == "gomainpage_home" && homecount == 0)
			{
				Page_Home.instance.SetMenu(nextpageparam);
				InitHomeOnce = false;
			}
		}

		homecount++;
		
		if(mBtnClickabel)
		{
			mMainBtn.BtnActive_All(nextpageparam);
		}
		else
		{
			// Restores the button highlight to the current page and leaves the page unchanged.
			mMainBtn.BtnActive_All(mNowPageName);
			return;
		}
		
		if(nextpageparam == "gomainpage_optionpopup")
		{
			// The options popup opens over the current page and does not change mNowPageName.
			if(!mOptionPopup.gameObject.active)
			{
				mOptionPopup.gameObject.SetActiveRecursively(true);
				mOptionPopup.ShowOptionPopup(gameObject, string.Empty, string.Empty);
			}
			
			return;
		}
		
		Debug.Log("NowPage: " +mNowPageName);
		Debug.Log("NextPage: " +nextpageparam);
		
		// Dispatch goes to the page being left, which receives the key of the next page. Some
		// pages also start their exit animation, and home and gacha skip SetMenu when the key
		// names themselves again.
		if(mNowPageName == "gomainpage_home")
		{
			if(nextpageparam != "gomainpage_home")
				Page_Home.instance.SetMenu(nextpageparam);
		}
		else if(mNowPageName == "gomainpage_play")
		{
			if(UIManager.instance.m_bCurrentSpecialMission == true)
			{
				SpecialMissionListPanelControl.instance.SetMenu(nextpageparam);
				SpecialMissionListPanelControl.instance.ShowIn(true);
			}
			else
			{
				MissionListPanelControl.instance.SetMenu(nextpageparam);
				MissionListPanelControl.instance.ShowIn(true);
			}
		}
		else if(mNowPageName == "gomainpage_hero")
		{
			Page_CommonMenuBtnList.instance.SetMenu(nextpageparam);
		}
		else if(mNowPageName == "party")
		{
			Page_PartyInfo.instance.SetMenu(nextpageparam);
			Page_PartyInfo.instance.StartSceneOutAni();
		}
		else if(mNowPageName == "herobox")
		{
			Page_HeroListBox.instance.SetMenu(nextpageparam);
			Page_HeroListBox.instance.StartSceneOutAni();
		}
		else if(mNowPageName == "levelup")
		{
			Page_Levelup.instance.SetMenu(nextpageparam);
			Page_Levelup.instance.StartSceneOutAni();
		}
		else if(mNowPageName == "evolve")
		{
			Page_Evolve.instance.SetMenu(nextpageparam);
			Page_Evolve.instance.StartSceneOutAni();
		}
		else if(mNowPageName == "gomainpage_shop")
		{
			Page_CommonMenuBtnList.instance.SetMenu(nextpageparam);
		}
		else if(mNowPageName == "gomainpage_gacha")
		{
			if(nextpageparam != "gomainpage_gacha")
				Page_Gacha.instance.SetMenu(nextpageparam);
		}
		else if(mNowPageName == "gomainpage_etc")
		{
			Page_ETC.instance.SetMenu(nextpageparam);
		}
		else if(mNowPageName == "gomainpage_mail")
		{
			Page_MailBox.instance.SetMenu(nextpageparam);
		}
		else if(mNowPageName == "gomainpage_friend")
		{
			Page_FriendList.instance.SetMenu(nextpageparam);
		}
		else if(mNowPageName == "BuyCrystal")
		{
			ShopCrystalBuyControl.instance.SetMenu(nextpageparam);
			ShopCrystalBuyControl.instance.StartSceneOutAni();
		}
		else if(mNowPageName == "HealMana")
		{
			ShopManaRecuControl.instance.SetMenu(nextpageparam);
			ShopManaRecuControl.instance.StartSceneOutAni();
		}
		else if(mNowPageName == "InventoryExtend")
		{
			ShopInvenExtendControl.instance.SetMenu(nextpageparam);
			ShopInvenExtendControl.instance.StartSceneOutAni();
		}
		else if(mNowPageName == "QuestPanel")
		{
			QuestPanelContol.instance.SetMenu(nextpageparam);
			QuestPanelContol.instance.StartSceneOutAni();
		}
		else if(mNowPageName == "MercenaryPanel")
		{
			MercenaryPanelControl.instance.SetMenu(nextpageparam);
			MercenaryPanelControl.instance.StartSceneOutAni();
		}
		else if(mNowPageName == "PartyBossPanel")//파티보스
		{
			// The party boss panel is activated first so that its controller can run its exit
			// animation.
			if(UIManager.instance.PartyBossPan.active == false)
				UIManager.instance.PartyBossPan.active = true;

			PartyBossPanelControl.instance.SetMenu(nextpageparam);
			PartyBossPanelControl.instance.StartSceneOutAni();
		}
		// Runs even when mNowPageName matched no branch, and it starts the 0.3 s press lock.
		SetNowPageName(nextpageparam);
	}
	
	/// <summary>
	/// Starts true and is flipped by Obj_RollingBanner.AdjustPosition on each call.
	/// </summary>
	public bool bflag = true;
}
