/*
 * Shows a pool of helper-hero buttons fetched from the server and lets the player either pick one
 * for the party or back out. ShowMercenaryListUI checks inventory space, and CallServer_MercList
 * shows a standby page, starts a 30-second timeout that Update counts down, and requests the list.
 * Receive_MercList rebuilds MercenaryManager's list and calls ShowMercPage, which lays out the
 * buttons and starts the entry slide that FixedUpdate animates. A pick, ClickBack or
 * StartSceneOutAni starts the exit slide, and NextPage then commits the pick to the party or
 * returns to the quest panel or the previous page. OnGUI holds swipe paging over current, next and
 * previous page lists, which runs only while m_nMaxPageNB is 2 or more.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class MercenaryPanelControl : MonoBehaviour
{
	public static MercenaryPanelControl s_instance = null;
	/// <summary>
	/// Lazily finds a MercenaryPanelControl in the scene on first access and caches it in
	/// s_instance; while none is found it logs and returns null, and each later access searches
	/// again.
	/// </summary>
	public static MercenaryPanelControl instance
	{
		get
		{
			if(null == s_instance)
			{					
				s_instance = FindObjectOfType(typeof(MercenaryPanelControl)) as MercenaryPanelControl;
				if(null == s_instance) {
					Debug.Log("Fail to get MercenaryPanelControl Manager Instance");
				}
			}

			return s_instance;
		}
	}
	
	/// <summary>
	/// Gates the entry and exit slides in FixedUpdate, thumbnail polling in Update and paging in
	/// OnGUI; SetMercenaryListUI sets it and InitMercenaryList clears it.
	/// </summary>
	private bool m_bShow;
	/// <summary>
	/// Index into MercenaryManager.MercenaryList of the helper picked by a button, read by
	/// NextPage; -1 means no pick.
	/// </summary>
	private int m_nSelectMerce = -1;	
	
	/// <summary>
	/// Screen x of the pointer at press time; drag offsets and the swipe length on release are
	/// measured from it.
	/// </summary>
	private float m_fMouseDownPosX;
	/// <summary>
	/// Page numbers are one-based; the previous and next neighbours wrap around between 1 and
	/// m_nMaxPageNB.
	/// </summary>
	private int m_nPageNB;
	private int m_nPrePageNB;
	private int m_nNextPageNB;
	private int m_nMaxPageNB;
	/// <summary>
	/// Set once the pointer moves after a press, so ClickSelectMerceBTN ignores the release that
	/// ends a drag.
	/// </summary>
	private bool m_bDrag;
	/// <summary>
	/// Together with m_bMouseUpLock, pairs each press with exactly one release so start positions
	/// are captured once per gesture.
	/// </summary>
	private bool m_bMouseDownLock;
	/// <summary>
	/// Buttons of the shown page; NextList sits PagePosX to the right and PreList PagePosX to the
	/// left, ready to slide in.
	/// </summary>
	private List<GameObject> CurrentList = new List<GameObject>();
	private List<GameObject> PreList = new List<GameObject>();
	private List<GameObject> NextList = new List<GameObject>();			
	/// <summary>
	/// Button x positions captured at press time, used as the base that drag offsets are added to.
	/// </summary>
	private List<float> fCurrentStartPosX = new List<float>();
	private List<float> fPreStartPosX = new List<float>();
	private List<float> fNextStartPosX = new List<float>();	
	/// <summary>
	/// Minimum horizontal pointer travel in screen pixels for a release to change page; anything
	/// shorter springs back.
	/// </summary>
	public float SlideRange = 200f;
	public float PagePosX = 750f;
	public int PageBTNCount = 4;
	private bool m_bMouseUpLock = true;
	
	/// <summary>
	/// True while SetMercenaryListChangePage rebuilds the page lists, so OnGUI skips drag moves on
	/// half-built lists.
	/// </summary>
	private bool m_bListCreate = false;	
	
	public GameObject MercenaryListBTN;
	/// <summary>
	/// Parking spot for unused pool buttons, far above the visible list.
	/// </summary>
	private Vector3 DummyPos = new Vector3(0, 1000, 0);
	public float ButtonHeight = 170f;	
	public int MaxButtonDummy = 12;
	
	public float SlideAniSpeed = 10f;
	
	private bool m_bSlideAni;
	private bool m_bRightSlide;
	private bool m_bLeftSlide;
	private bool m_bLeftFailSlide;
	private bool m_bRightFailSlide;	
	/// <summary>
	/// Set on release and cleared when a failed slide settles, so no new drag moves buttons while a
	/// slide animates.
	/// </summary>
	private bool m_bSlideLock;	
	
	/// <summary>
	/// Resting x for each row slot of a page; only the first PageBTNCount entries are filled, so
	/// PageBTNCount must not exceed 9.
	/// </summary>
	private float[] fCurrentPosX = new float[9];
	public Vector3 MercenaryButtonPos		= new Vector3(0, 260, 100);
	public int MercenaryCount = 8;
	
	/// <summary>
	/// Next free pool index while SetMercenaryListChangePage fills the three page lists from one
	/// shared pool.
	/// </summary>
	private int m_nDummyCount;
	
	/// <summary>
	/// Update opens hero info only while this is false; it is cleared on release and in the reset
	/// methods.
	/// </summary>
	private bool m_bClick;
	
	private int m_nSelectMercIndex = -1;
	
	/// <summary>
	/// True while the hero info page is open, so a held press does not reopen it every frame;
	/// BackHeroInfo and the reset methods clear it.
	/// </summary>
	private bool m_bShowHeroInfo;
	
	/// <summary>
	/// Target x per CurrentList button for the entry or exit slide, filled just before m_bInPage or
	/// m_bOutPage is set.
	/// </summary>
	private List<float> fCurrentSlidetPosX = new List<float>();	
	
	/// <summary>
	/// X the panel is moved to when it leaves, taking it out of view before it is deactivated.
	/// </summary>
	private float WaitUIPosX = 1800f;
	
	/// <summary>
	/// Page object NextPage returns to when the panel was left through StartSceneOutAni.
	/// </summary>
	private GameObject mPrePageObjPointer = null;
	
	private List<GameObject> DummyBTNList = new List<GameObject>();
	
	public PartyBossPanelControl PartyBossControl;
	public QuestPanelContol QuestListPan;
	
	public UILabel CurrentPageText;
	public UILabel PrePageText;
	public UILabel NextPageText;
	
	public GameObject LeftArrow;
	public GameObject RightArrow;
	public GameObject PageSpr;
	
	/// <summary>
	/// Chooses NextPage's branch: true after a helper pick commits it to the party, false after
	/// ClickBack.
	/// </summary>
	private bool m_bNextPage;
	private bool m_bInPage;
	private bool m_bOutPage;
	
	/// <summary>
	/// True only when leaving through StartSceneOutAni; NextPage then hands control to
	/// mPrePageObjPointer instead of the quest panel.
	/// </summary>
	private bool m_bMainNenuBTN;
	
	public UIPanel DragPanel;
	
	private MissionClass SelectMission;
	public Obj_Popup mObj_ServerCallErrorPopup;
	public Vector3 TitleBarPos = new Vector3(0f, 395f, 0f);
	public Vector3 TitleLabelPos = new Vector3(-240f, 395f, 50f);

	public Vector3 ArrowSlidePos = new Vector3(0f, -390f, 50f);
	
	/// <summary>
	/// Seconds elapsed since StartTimeOut; Update compares it with m_fTimeOutTimeLimit while
	/// m_bStartTimeOutCheck is set.
	/// </summary>
	private float m_fStartTimeOutTime;
	private bool m_bStartTimeOutCheck = false;
	private float m_fTimeOutTimeLimit = 30.0f;
	
	public GameObject PageHeroInfo;
	
	/// <summary>
	/// Destination key stored by SetMenu and read by ChangePage.
	/// </summary>
	private string mMenuName = string.Empty;

	/// <summary>
	/// Fills the button pool once, so later lists only instantiate when there are more helpers than
	/// MaxButtonDummy.
	/// </summary>
	void Start () {
		CreateDummyList();
	}
	
	void FixedUpdate () {
		
		if(m_bShow)
		{
			if(m_bInPage)
			{
				// Entry slide: the buttons ease from their start offset of +750 toward the stored
				// targets. When the first button comes within 2 units, all are snapped to the
				// target, since the lerp alone never quite lands. With an empty CurrentList the
				// slide ends at once.
				for(int i=0;i<CurrentList.Count;i++)
				{
					CurrentList[i].transform.position = new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentSlidetPosX[i], Time.deltaTime * SlideAniSpeed), CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
				}
				if(CurrentList.Count == 0 || CurrentList[0].transform.position.x <= fCurrentSlidetPosX[0]+2f)
				{
					for(int i=0;i<CurrentList.Count;i++)
					{
						CurrentList[i].transform.position = new Vector3(fCurrentSlidetPosX[i], CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
					}
					m_bInPage = false;
				}
			}
			// Exit slide, the mirror of the entry slide: targets lie 750 to the right, and it
			// snaps and ends when the first button gets within 2 units below its target.
			if(m_bOutPage)
			{
				for(int i=0;i<CurrentList.Count;i++)
				{
					CurrentList[i].transform.position = new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentSlidetPosX[i], Time.deltaTime * SlideAniSpeed), CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
				}
				if(CurrentList.Count == 0 || CurrentList[0].transform.position.x >= fCurrentSlidetPosX[0]-2f)
				{
					for(int i=0;i<CurrentList.Count;i++)
					{
						CurrentList[i].transform.position = new Vector3(fCurrentSlidetPosX[i], CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
					}
					m_bOutPage = false;
				}
			}
		}
	}
	
	/// <summary>
	/// While the left button is held, looks for a pressed thumbnail on any pool button and opens
	/// hero info for it.
	/// </summary>
	void Update()
	{
		if( m_bShow)
		{
			if(Input.GetMouseButton(0))
			{
				if(!m_bClick && !m_bShowHeroInfo)
				{
					for(int i=0;i<DummyBTNList.Count;i++)
					{
						// Each pool button carries its helper index as its name, set in
						// SetMercenaryListUI, so a button named "3" opens MercenaryList[3].
						MercenaryListBTNControl mbc = DummyBTNList[i].GetComponent("MercenaryListBTNControl") as MercenaryListBTNControl;
						
						ClickThumbnail tc = mbc.ThumbnailBTN.GetComponent("ClickThumbnail") as ClickThumbnail;
	
						if(tc.m_bClick)
						{
							m_nSelectMercIndex	= int.Parse(DummyBTNList[i].name);
							m_bShowHeroInfo		= true;
							m_bClick			= false;
							
							List<HeroClass> temp = MercenaryManager.instance.MercenaryList;
												
							Debug.Log("Show!!!!!!!! Info!!!!!");
							// This object and the method name BackHeroInfo are handed over, and
							// BackHeroInfo clears m_bShowHeroInfo so another thumbnail can be
							// opened.
							PageManager.instance.ShowPage_HeroInfo(temp[m_nSelectMercIndex], this.gameObject, "BackHeroInfo");																								
						}
					}
				}					
				
			}
			
			if(Input.GetMouseButtonUp(0))
			{
				m_bClick = false;
			}
		}
		
		// Timeout counter: deltaTime accumulates each frame, and on reaching the limit the check
		// is stopped first so the retry popup is shown only once.
		if(m_bStartTimeOutCheck ==true)
		{
			m_fStartTimeOutTime = m_fStartTimeOutTime +Time.deltaTime;
			
			if(m_fStartTimeOutTime >= m_fTimeOutTimeLimit)
			{
				StopTimeOut();
		
				RetryPopupCall();
			}
		}		
	}
	
	public void BackHeroInfo()
	{
		m_bShowHeroInfo = false;
	}
	
	/// <summary>
	/// Restarts the countdown from zero with the given limit in seconds.
	/// </summary>
	private void StartTimeOut(float fTimeLimit)
	{
		m_fTimeOutTimeLimit			= fTimeLimit;
		m_fStartTimeOutTime			= 0f;
		m_bStartTimeOutCheck			= true;
	}
	
	private void StopTimeOut()
	{
		m_fStartTimeOutTime			= 0f;
		m_bStartTimeOutCheck		= false;
	}
	
	public void SetMenu(string menu)
	{
		mMenuName = menu;
	}
	
	/// <summary>
	/// Opens the page that matches mMenuName; an unknown or empty key opens nothing. The play key
	/// goes to the special or normal mission list by UIManager's flag, which also gets the key.
	/// </summary>
	public void ChangePage()
	{
		if(mMenuName == "gomainpage_home")
		{
			Page_Home.instance.SetMenu("title");
		}
		else if(mMenuName == "gomainpage_play")
		{
			if(UIManager.instance.m_bCurrentSpecialMission == true)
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
		
	/// <summary>
	/// Hides standby and shows the error popup with text 92062, whose retry and cancel buttons call
	/// back ClickRetry_FromPopup and ClickCancel_FromPopup on this object.
	/// </summary>
	private void RetryPopupCall()
	{
		Page_StandBy.instance.Hide();
		
		mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");				
	}

	/// <summary>
	/// Shows standby, arms a 30-second timeout, activates the whole panel hierarchy and sends the
	/// request with Receive_MercList named as the reply handler.
	/// </summary>
	private void CallServer_MercList()
	{
		Page_StandBy.instance.Show();
		
		StartTimeOut(30f);	
		
		this.gameObject.SetActiveRecursively(true);								
		
		ServerManager.instance.SCall_MercenaryList2(this.gameObject, "Receive_MercList");
	}
	
	/// <summary>
	/// Handles the list reply. The timer stops first so a late timeout cannot raise a popup after
	/// an answer. Result "1" rebuilds the list and shows the page, "0" logs in again and refetches,
	/// and any other result or an empty reply shows the retry popup.
	/// </summary>
	private void Receive_MercList(string result)
	{
		StopTimeOut();
		
		if(result != string.Empty)
		{
			JsonData jsonField = JsonMapper.ToObject(result);
			
			if(jsonField["result"].ToString() == "1")
			{
				// When fnd_data prints empty, the previous helper list is kept and shown
				// unchanged.
				if(jsonField["fnd_data"].ToString() != string.Empty)
				{
					MercenaryManager.instance.ClearMercList();
					
					for (int j = 0; j < jsonField["fnd_data"].Count; j++)
					{
						// Server fields are first read into a scratch hero and then copied onto
						// the hero that DBLoad_VirtualHero_One builds from hro_sq; entries for
						// which that returns null are dropped, so the list can be shorter than
						// fnd_data.
						HeroClass newHero =  new HeroClass();
						
						newHero.m_sFriendType	= jsonField["fnd_data"][j]["friend"].ToString().Trim();
						newHero.m_nHeroSQ		= CMFunction.GetJsonStringToInt(jsonField["fnd_data"][j]["hro_sq"].ToString().Trim());
						newHero.m_sFriendName	= jsonField["fnd_data"][j]["mem_nnm"].ToString().Trim();
						newHero.m_nUserLevel	= CMFunction.GetJsonStringToInt(jsonField["fnd_data"][j]["mem_exp_sq"].ToString().Trim());
						newHero.m_nHelpCount	= CMFunction.GetJsonStringToInt(jsonField["fnd_data"][j]["fnd_help_cnt"].ToString().Trim());
						newHero.m_sMemCD		= jsonField["fnd_data"][j]["mem_cd"].ToString().Trim();
						newHero.m_nHP			= CMFunction.GetJsonStringToInt(jsonField["fnd_data"][j]["curr_hp"].ToString().Trim());
						newHero.m_nATK			= CMFunction.GetJsonStringToInt(jsonField["fnd_data"][j]["curr_atk"].ToString().Trim());
						newHero.m_nRecup		= CMFunction.GetJsonStringToInt(jsonField["fnd_data"][j]["curr_heal"].ToString().Trim());
						newHero.m_nAddHP		= CMFunction.GetJsonStringToInt(jsonField["fnd_data"][j]["ad_hp"].ToString().Trim());
						newHero.m_nAddATK		= CMFunction.GetJsonStringToInt(jsonField["fnd_data"][j]["ad_atk"].ToString().Trim());
						newHero.m_nAddRecup		= CMFunction.GetJsonStringToInt(jsonField["fnd_data"][j]["ad_heal"].ToString().Trim());
						newHero.m_nCost			= CMFunction.GetJsonStringToInt(jsonField["fnd_data"][j]["curr_cost"].ToString().Trim());
						newHero.m_sLvUpTypeNo	= jsonField["fnd_data"][j]["lv_up_type_no"].ToString().Trim();
						newHero.m_nLV			= CMFunction.GetJsonStringToInt(jsonField["fnd_data"][j]["curr_lv"].ToString().Trim());
						newHero.m_nMaxLV		= CMFunction.GetJsonStringToInt(jsonField["fnd_data"][j]["max_lv"].ToString().Trim());
						newHero.m_nCurrentExp		= CMFunction.GetJsonStringToInt(jsonField["fnd_data"][j]["curr_exp"].ToString().Trim());
						newHero.m_nMaxExp		= CMFunction.GetJsonStringToInt(jsonField["fnd_data"][j]["max_exp"].ToString().Trim());
						newHero.m_nSkillIndex	= CMFunction.GetJsonStringToInt(jsonField["fnd_data"][j]["bsc_skl_sq"].ToString().Trim());	
						newHero.m_nLeaderSkillIndex	= CMFunction.GetJsonStringToInt(jsonField["fnd_data"][j]["ldr_skl_sq"].ToString().Trim());
						newHero.m_nSkillLV		= CMFunction.GetJsonStringToInt(jsonField["fnd_data"][j]["curr_skl_lv"].ToString().Trim());

						HeroClass newNewHero	= InventoryManager.instance.DBLoad_VirtualHero_One(newHero.m_nHeroSQ);
						
						if(newNewHero != null)
						{
						    newNewHero.m_nMyHeroSQ 			= -1;						
							newNewHero.m_sFriendType 		= newHero.m_sFriendType;
							newNewHero.m_nHeroSQ	 		= newHero.m_nHeroSQ;
							newNewHero.m_sFriendName 		= newHero.m_sFriendName;
							newNewHero.m_nUserLevel 		= newHero.m_nUserLevel;
							newNewHero.m_nHelpCount			= newHero.m_nHelpCount;
							newNewHero.m_sMemCD 			= newHero.m_sMemCD;
							newNewHero.m_nHP 				= newHero.m_nHP;
							newNewHero.m_nATK 				= newHero.m_nATK;
							newNewHero.m_nRecup 			= newHero.m_nRecup;
							newNewHero.m_nAddHP 			= newHero.m_nAddHP;
							newNewHero.m_nAddATK 			= newHero.m_nAddATK;
							newNewHero.m_nAddRecup 			= newHero.m_nAddRecup;
							newNewHero.m_nCost 				= newHero.m_nCost;
							newNewHero.m_sLvUpTypeNo 		= newHero.m_sLvUpTypeNo;
							newNewHero.m_nLV 				= newHero.m_nLV;
							newNewHero.m_nMaxLV 			= newHero.m_nMaxLV;
							newNewHero.m_nCurrentExp 			= newHero.m_nCurrentExp;
							newNewHero.m_nMaxExp 			= newHero.m_nMaxExp;
							newNewHero.m_nSkillIndex	 	= newHero.m_nSkillIndex;
							newNewHero.m_nLeaderSkillIndex	= newHero.m_nLeaderSkillIndex;
							newNewHero.m_nSkillLV	 		= newHero.m_nSkillLV;
						
							newNewHero.m_UnkownStep = 2;
						
							MercenaryManager.instance.AddMercList(newNewHero);
						}
					}						
				}
				
				// On success standby is hidden here; on the relogin path it stays up until the
				// next reply is handled.
				Page_StandBy.instance.Hide();
				
				ShowMercPage();
			}
			else if(jsonField["result"].ToString() == "0")
			{
				ServerManager.instance.CallServer_LiteLogin(this.gameObject, "Receive_ResultLiteLogin");
			}
			else
			{
				Page_StandBy.instance.Hide();				
				
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
			}					
		}
		else
		{
			Page_StandBy.instance.Hide();
						
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
		}		
	}

	/// <summary>
	/// After the relogin reply, repeats the whole fetch, including a fresh timeout.
	/// </summary>
	private void Receive_ResultLiteLogin()
	{
		CallServer_MercList();				
	}
		
	private void ClickRetry_FromPopup()
	{
		CallServer_MercList();
	}
	
	private void ClickCancel_FromPopup()
	{
		QuestListPan.SetQuestPanelUI();
	}	

	/// <summary>
	/// Refuses to open while held heroes exceed the inventory maximum; equal is allowed, so 50 of
	/// 50 proceeds and 51 of 50 shows the warning.
	/// </summary>
	public void ShowMercenaryListUI()
	{
		if(InventoryManager.instance.mHoldHeroListCount_Now > CMData.instance.mPlayerInfo.m_nMaxHeroInven)
		{
			InventoryWarringPop.instance.SetInventoryWarring();
			
			return;
		}
		
		CallServer_MercList();
	}
	
	/// <summary>
	/// Puts the panel at x 0 and lays out the list, then records each button's resting x as its
	/// slide target before pushing it 750 to the right, so FixedUpdate eases it back into place.
	/// </summary>
	private void ShowMercPage()
	{
		PageManager.instance.SetNowPageName("MercenaryPanel");
		
		this.transform.position = new Vector3(0f, this.transform.position.y, this.transform.position.z);
		
		SetMercenaryListUI();
		
		fCurrentSlidetPosX.Clear();
		
		for(int i=0;i < CurrentList.Count;i++)
		{
			fCurrentSlidetPosX.Add(CurrentList[i].transform.position.x);
			
			CurrentList[i].transform.position = new Vector3(CurrentList[i].transform.position.x + 750f, CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
		}

		this.gameObject.animation.Play("MercenaryIn");	
		
		m_bInPage = true;
		
		PageManager.instance.SetNowPageObjectPointer(this.gameObject);					
	}
	
	/// <summary>
	/// A pool of MaxButtonDummy buttons, reused for every list. SetMercenaryListUI adds buttons
	/// when there are more helpers than the pool holds; paging indexes into it with no bounds
	/// check, so three pages of PageBTNCount would go past its end.
	/// </summary>
	public void CreateDummyList()
	{
		for(int i=0;i<MaxButtonDummy;i++)
		{			
			AddDummyBTN();
		}
	}
	
	/// <summary>
	/// Creates one pooled button parked at DummyPos under DragPanel, with its click routed to
	/// ClickSelectMerceBTN on this object.
	/// </summary>
	private void AddDummyBTN()
	{
		GameObject newbox = (GameObject) Instantiate(MercenaryListBTN, DummyPos, this.transform.rotation);

		newbox.transform.parent 			= DragPanel.transform;
		UIButtonMessage tmp2tmp				= newbox.GetComponent("UIButtonMessage") as UIButtonMessage;
		tmp2tmp.target 						= this.gameObject;
		tmp2tmp.functionName 				= "ClickSelectMerceBTN";
		DummyBTNList.Add(newbox);
	}

	/// <summary>
	/// Clears the pick and hero-info state each time a list is built; unlike ResetMercePanelUI it
	/// leaves the slides and button positions alone.
	/// </summary>
	public void SetMerPanelUI()
	{
		m_bNextPage 		= false;
		
		m_bClick 			= false;
		
		m_bShowHeroInfo 	= false;
		
		m_nSelectMerce 		= -1;		
		m_nSelectMercIndex 	= -1;				
	}
	
	/// <summary>
	/// Clears the pick, stops any entry or exit slide and parks every pool button, leaving the
	/// panel ready to be hidden or rebuilt.
	/// </summary>
	public void ResetMercePanelUI()
	{
		m_bClick 			= false;
		
		m_bShowHeroInfo 	= false;
		
		m_nSelectMerce 		= -1;		
		m_nSelectMercIndex 	= -1;
		
		m_bOutPage			= false;
		m_bInPage			= false;
		
		for(int i=0;i<DummyBTNList.Count;i++)
		{
			DummyBTNList[i].transform.position = DummyPos;
		}
	}
		
	
	/// <summary>
	/// The clicked button's name is the helper index. Outside a drag it records the pick, sets exit
	/// targets 750 to the right and marks m_bNextPage so NextPage commits the pick.
	/// </summary>
	public void ClickSelectMerceBTN(GameObject obj)
	{
		if(m_bDrag) return;
		
		int nIndex = int.Parse(obj.gameObject.name);
		
		m_nSelectMerce = nIndex;
		
		if(m_nSelectMerce == -1) return;
				
		m_bMainNenuBTN = false;
		
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		fCurrentSlidetPosX.Clear();	
		
		for(int i=0;i < CurrentList.Count;i++)
		{
			fCurrentSlidetPosX.Add(CurrentList[i].transform.position.x + 750f);
		}
				
		m_bOutPage = true;
		
		this.gameObject.animation.Play("MercenaryOut");		
		
		m_bNextPage = true;						
				
	}
	
	/// <summary>
	/// Same exit slide as a pick, but m_bNextPage is cleared so NextPage returns to the quest
	/// panel.
	/// </summary>
	public void ClickBack()
	{
		SoundManager.instance.PlaySound("ButtonBack", false);
						
		fCurrentSlidetPosX.Clear();	
		
		for(int i=0;i < CurrentList.Count;i++)
		{
			fCurrentSlidetPosX.Add(CurrentList[i].transform.position.x + 750f);
		}
				
		m_bOutPage = true;
		
		m_bMainNenuBTN = false;
		
		this.gameObject.animation.Play("MercenaryOut");		
		
		m_bNextPage = false;		
	}
		
	/// <summary>
	/// With a pick, the party is cleared, the helper goes into entry 5 of the party list and its
	/// index into UIManager, then the panel hides and the boss panel opens. This needs a valid
	/// m_nSelectMerce and at least six party entries.
	/// </summary>
	public void NextPage()
	{		
		if(m_bNextPage)
		{			
			PartyManager.instance.ClearPartylist();
			
			List<HeroClass> mMercenaryTemp	= MercenaryManager.instance.MercenaryList;
			
			
			List<HeroClass> mPartyTemp		= PartyManager.instance.GetPartyList();
						
			mPartyTemp[5].SetHero(mMercenaryTemp[m_nSelectMerce]);
			
			UIManager.instance.m_nSelectMerceNum = m_nSelectMerce;
			
			this.transform.position = new Vector3(WaitUIPosX, this.transform.position.y, this.transform.position.z);
						
			InitMercenaryList();
			
			ResetMercePanelUI();
			
			PartyBossControl.ShowPartyBoss();
			
			this.gameObject.SetActiveRecursively(false);				
		}
		else
		{			
			this.transform.position = new Vector3(WaitUIPosX, this.transform.position.y, this.transform.position.z);
			
			ResetMercePanelUI();
			
			// A ClickBack exit returns to the quest panel, while a StartSceneOutAni exit gives
			// mPrePageObjPointer this object as its back pointer and starts its entry animation;
			// with no pointer stored, neither page opens.
			if(!m_bMainNenuBTN)
			{
				QuestListPan.SetQuestPanelUI();
			}
			else if(mPrePageObjPointer != null)
			{
				mPrePageObjPointer.SendMessage("SetPrePageObjPointer", this.gameObject);
				mPrePageObjPointer.SendMessage("StartSceneInAni");
			}
							
			this.gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Places one button per helper in a single column going down from MercenaryButtonPos, growing
	/// the pool if needed. With the defaults y 260 and height 170, rows sit at 260, 90, -80 and so
	/// on.
	/// </summary>
	public void SetMercenaryListUI()
	{
		SetMerPanelUI();
		
		InitMercenaryList();
		
		m_bShow	= true;

		Vector3 temp = MercenaryButtonPos;

		float posX = temp.x;
		float posY = temp.y;
		
		for(int i=0;i < MercenaryManager.instance.MercenaryList.Count;i++)
		{
			if(i >= DummyBTNList.Count) AddDummyBTN();
			
			DummyBTNList[i].SetActiveRecursively(true);
			
			DummyBTNList[i].transform.position = new Vector3(posX, posY, temp.z);

			UIButtonMessage tmp2tmp				= DummyBTNList[i].GetComponent("UIButtonMessage") as UIButtonMessage;
			tmp2tmp.target 						= this.gameObject;
			DummyBTNList[i].name 				= i.ToString();
			
			MercenaryListBTNControl mtmp			= DummyBTNList[i].GetComponent("MercenaryListBTNControl") as MercenaryListBTNControl ;
			mtmp.SetMerc(MercenaryManager.instance.MercenaryList[i]);
			
			// Drag scrolling is enabled on each button only when there are more than five helpers,
			// so short lists stay fixed.
			if(MercenaryManager.instance.MercenaryList.Count <= 5)
			{							
				UIDragPanelContents drag			= DummyBTNList[i].GetComponent("UIDragPanelContents") as UIDragPanelContents;
				drag.enabled						= false;									
			}
			else
			{
				UIDragPanelContents drag			= DummyBTNList[i].GetComponent("UIDragPanelContents") as UIDragPanelContents;
				drag.enabled						= true;												
			}	
			
			CurrentList.Add(DummyBTNList[i]);
			
			posY -= ButtonHeight;
		}		
	}
	
	/// <summary>
	/// Resets paging to page 1 of 0, clears every slide and lock flag and empties the page lists.
	/// m_bShow ends false, so SetMercenaryListUI must set it again after this call.
	/// </summary>
	public void InitMercenaryList()
	{
		m_bMouseUpLock		= true;
		
		m_bRightSlide		= false;
		m_bLeftSlide		= false;
		m_bSlideLock		= false;
		m_bDrag				= false;
		m_bMouseDownLock	= false;
		
		m_nMaxPageNB		= 0;
		m_nNextPageNB		= 0;
		m_nPrePageNB		= 0;
		m_nPageNB			= 1;
		
		m_bShow				= false;
		
		m_bListCreate		= false;

		ClearList();
		
		Vector3 temp = MercenaryButtonPos;
		
		float posX = temp.x;
		float posY = temp.y;

		// Every row slot gets the same x; only horizontal resting positions are stored here.
		for(int i=0;i<PageBTNCount;i++)
		{			
			fCurrentPosX[i] = posX;			
			posY -= ButtonHeight;
		}
	}
	
	/// <summary>
	/// Empties the three page lists and parks every pool button inactive, renamed "MercBTN" so no
	/// stale helper index stays in a name.
	/// </summary>
	private void ClearList()
	{
		if(CurrentList.Count > 0)
		{
			CurrentList.RemoveRange(0,CurrentList.Count-1);
		}
		CurrentList.Clear();
		if(PreList.Count > 0)
		{			
			PreList.RemoveRange(0,PreList.Count-1);
		}
		PreList.Clear();
		if(NextList.Count > 0)
		{			
			NextList.RemoveRange(0,NextList.Count-1);
		}
		NextList.Clear();
		
		for(int i=0; i<DummyBTNList.Count; i++)
		{
			DummyBTNList[i].transform.position = DummyPos;
			DummyBTNList[i].name = "MercBTN";			
			DummyBTNList[i].SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Fills list with one page of pool buttons starting at m_nDummyCount. nIndex 0 places them
	/// centred, 1 one page to the right and 2 one page to the left. Page 1 shows the first
	/// min(count, PageBTNCount) helpers.
	/// </summary>
	private void SetMercenaryPageList(int nPageIndex, List<GameObject> list, int nIndex)
	{
		int start = 0;
		
		Vector3 temp = MercenaryButtonPos;
		
		if(nPageIndex == 1)
		{
			float fArrow = 0f;
			
			if(nIndex == 1) fArrow = PagePosX;
			else if(nIndex == 2) fArrow = -PagePosX;
			
			float posX = temp.x + fArrow;
			float posY = temp.y;
							
			if(MercenaryManager.instance.MercenaryList.Count > PageBTNCount-1)
			{
				start= PageBTNCount;
			}
			else
			{
				start = MercenaryManager.instance.MercenaryList.Count;
			}

			for(int i = 0; i < start; i++)
			{
				DummyBTNList[m_nDummyCount].SetActiveRecursively(true);
				
				DummyBTNList[m_nDummyCount].transform.position	= new Vector3(posX, posY, temp.z);
	
				UIButtonMessage tmp2tmp				= DummyBTNList[m_nDummyCount].GetComponent("UIButtonMessage") as UIButtonMessage;
				tmp2tmp.target 						= this.gameObject;
				DummyBTNList[m_nDummyCount].name 	= i.ToString();
				
				MercenaryListBTNControl mtmp		= DummyBTNList[m_nDummyCount].GetComponent("MercenaryListBTNControl") as MercenaryListBTNControl;
				mtmp.SetMerc(MercenaryManager.instance.MercenaryList[i]);						
				
				list.Add(DummyBTNList[m_nDummyCount]);

				m_nDummyCount++;

				posY -= ButtonHeight;			
			}
		}
		else
		{
			// Later pages start at (page-1)*PageBTNCount, and the last page holds the remainder.
			// With PageBTNCount 4 and 10 helpers, page 3 starts at 8 and holds (10-4)%4 = 2
			// helpers; a remainder of 0 means a full page.
			start = (nPageIndex * PageBTNCount) - PageBTNCount;
														
			int count = 0;

			if(nPageIndex != m_nMaxPageNB)
			{
				count = PageBTNCount;
			}
			else
			{
				count = (MercenaryManager.instance.MercenaryList.Count - PageBTNCount) % PageBTNCount ;
				if(count == 0) count = PageBTNCount;
			}
			
			float fArrow = 0f;
			
			if(nIndex == 1) fArrow = PagePosX;
			else if(nIndex == 2) fArrow = -PagePosX;
			
			float posX = temp.x + fArrow;
			float posY = temp.y;
			
			for(int i = start; i < count + start; i++)
			{
				DummyBTNList[m_nDummyCount].SetActiveRecursively(true);
				
				DummyBTNList[m_nDummyCount].transform.position	= new Vector3(posX, posY, temp.z);
	
				UIButtonMessage tmp2tmp				= DummyBTNList[m_nDummyCount].GetComponent("UIButtonMessage") as UIButtonMessage;
				tmp2tmp.target 						= this.gameObject;
				tmp2tmp.functionName 				= "ClickSelectMerceBTN";
				DummyBTNList[m_nDummyCount].name 	= i.ToString();
				
				MercenaryListBTNControl mtmp		= DummyBTNList[m_nDummyCount].GetComponent("MercenaryListBTNControl") as MercenaryListBTNControl;
				mtmp.SetMerc(MercenaryManager.instance.MercenaryList[i]);				
										
				list.Add(DummyBTNList[m_nDummyCount]);

				m_nDummyCount++;
				
				posY -= ButtonHeight;
			}			
		}			
	}	
	
	/// <summary>
	/// Rebuilds the three page lists after a page change, with neighbours wrapping: with 3 pages,
	/// page 1 has previous 3 and next 2, and page 3 has previous 2 and next 1. Below 2 pages the
	/// neighbour numbers are left as they were.
	/// </summary>
	private void SetMercenaryListChangePage()
	{
		m_bSlideLock		= false;
		m_bMouseDownLock	= false;
		m_bMouseUpLock		= true;
		m_bDrag				= false;
		
		m_bListCreate		= true;
						
		if(m_nMaxPageNB >= 2)
		{	
			if(m_nPageNB == 1)
			{				
				m_nPrePageNB = m_nMaxPageNB;
				m_nNextPageNB = m_nPageNB + 1;
			}
			else if(m_nPageNB == m_nMaxPageNB)
			{
				m_nPrePageNB = m_nPageNB - 1;
				m_nNextPageNB = 1;
			}
			else
			{
				m_nPrePageNB = m_nPageNB - 1;
				m_nNextPageNB = m_nPageNB + 1;
			}															
		}
		
		CurrentPageText.text 	= m_nPageNB.ToString();
		PrePageText.text 		= m_nPrePageNB.ToString();
		NextPageText.text 		= m_nNextPageNB.ToString();

		// All three lists draw from one pool through m_nDummyCount, so it is reset here and each
		// call takes the next unused buttons.
		ClearList();

		m_nDummyCount = 0;
		SetMercenaryPageList(m_nPageNB, CurrentList, 0);
		SetMercenaryPageList(m_nNextPageNB, NextList, 1);
		SetMercenaryPageList(m_nPrePageNB, PreList, 2);	
									
		// Start positions are refreshed so a drag right after the rebuild offsets from the new
		// layout.
		fCurrentStartPosX.Clear();
		fPreStartPosX.Clear();
		fNextStartPosX.Clear();
		
		for(int i=0;i < CurrentList.Count;i++)
		{
			fCurrentStartPosX.Add(CurrentList[i].transform.position.x);
		}
		for(int i=0;i < PreList.Count;i++)
		{
			fPreStartPosX.Add(PreList[i].transform.position.x);
		}
		for(int i=0;i < NextList.Count;i++)
		{
			fNextStartPosX.Add(NextList[i].transform.position.x);
		}
		
		m_bListCreate		= false;
	}
	
	/// <summary>
	/// Swipe paging. A press records the pointer x and every button's x, and a drag moves all three
	/// lists by twice the pointer travel. A release longer than SlideRange commits a slide, and a
	/// shorter one springs back.
	/// </summary>
	void OnGUI()
	{
		if(m_bShow && m_nMaxPageNB >= 2)
		{	
			if(Input.GetMouseButtonDown(0) && !m_bMouseDownLock)
			{	
				m_bMouseUpLock		= false;
				
				m_bMouseDownLock	= true;
									
				m_fMouseDownPosX 	= Input.mousePosition.x;
				m_bDrag				= false;	

				fCurrentStartPosX.Clear();
				fPreStartPosX.Clear();
				fNextStartPosX.Clear();							
								
				for(int i=0;i < CurrentList.Count;i++)
				{
					fCurrentStartPosX.Add(CurrentList[i].transform.position.x);
				}
				for(int i=0;i < PreList.Count;i++)
				{
					fPreStartPosX.Add(PreList[i].transform.position.x);
				}
				for(int i=0;i < NextList.Count;i++)
				{
					fNextStartPosX.Add(NextList[i].transform.position.x);
				}
			}
			
			if(Event.current.type == EventType.MouseDrag && !m_bListCreate && m_bMouseDownLock  && !m_bSlideLock)
			{		
				if(m_fMouseDownPosX > Input.mousePosition.x)
				{
					m_bDrag = true;							
					
					for(int i=0;i < CurrentList.Count;i++)
					{
						// Example: pressed at 500 and now at 440, each button sits 120 units left
						// of its press-time x.
						CurrentList[i].transform.position = new Vector3(fCurrentStartPosX[i] - (m_fMouseDownPosX - Input.mousePosition.x)*2f, CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
					}
					
					for(int i=0;i < PreList.Count;i++)
					{
						PreList[i].transform.position = new Vector3(fPreStartPosX[i] - (m_fMouseDownPosX - Input.mousePosition.x)*2f, PreList[i].transform.position.y, PreList[i].transform.position.z);
					}
					
					for(int i=0;i < NextList.Count;i++)
					{
						NextList[i].transform.position = new Vector3(fNextStartPosX[i] - (m_fMouseDownPosX - Input.mousePosition.x)*2f, NextList[i].transform.position.y, NextList[i].transform.position.z);
					}
				}
				
				if(m_fMouseDownPosX < Input.mousePosition.x)
				{
					m_bDrag = true;							
					
					for(int i=0;i < CurrentList.Count;i++)
					{
						CurrentList[i].transform.position = new Vector3(fCurrentStartPosX[i] + (Input.mousePosition.x - m_fMouseDownPosX)*2f, CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
					}
					
					for(int i=0;i < PreList.Count;i++)
					{
						PreList[i].transform.position = new Vector3(fPreStartPosX[i] + (Input.mousePosition.x - m_fMouseDownPosX)*2f, PreList[i].transform.position.y, PreList[i].transform.position.z);
					}
					
					for(int i=0;i < NextList.Count;i++)
					{
						NextList[i].transform.position = new Vector3(fNextStartPosX[i] + (Input.mousePosition.x - m_fMouseDownPosX)*2f, NextList[i].transform.position.y, NextList[i].transform.position.z);
					}	
				}			
			}
			if(Input.GetMouseButtonUp(0) && !m_bMouseUpLock)
			{	
				m_bMouseDownLock	= false;				
				m_bMouseUpLock		= true;
				
				if(m_fMouseDownPosX > Input.mousePosition.x)
				{						
					if(m_fMouseDownPosX-Input.mousePosition.x > SlideRange)						
					{														
						m_bSlideLock 	= true;
						
						m_bLeftSlide	= true;
					}
					else
					{																			
						m_bLeftFailSlide = true;
						
						m_bSlideLock	= true;
					}
					
				}
				if(m_fMouseDownPosX < Input.mousePosition.x)
				{						
					if(Input.mousePosition.x-m_fMouseDownPosX > SlideRange)
					{							
						m_bRightSlide	= true;
						
						m_bSlideLock	= true;
					}
					else
					{
						m_bRightFailSlide = true;
						
						m_bSlideLock	= true;
					}
				}					
			}
			
			// Commit right: the previous page slides in and the current page moves off right. The
			// end test compares with 0, which matches the rest x while MercenaryButtonPos.x is 0
			// as by default. The page then steps back, wrapping from 1 to the last page.
			if(m_bRightSlide)
			{
				for(int i=0;i<PreList.Count;i++)
				{
					PreList[i].transform.position = new Vector3(Mathf.Lerp(PreList[i].transform.position.x, fCurrentPosX[i], Time.deltaTime*SlideAniSpeed), PreList[i].transform.position.y, PreList[i].transform.position.z);
				}

				for(int i=0;i<CurrentList.Count;i++)
				{
					CurrentList[i].transform.position = new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentPosX[i] + PagePosX, Time.deltaTime*SlideAniSpeed), CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
				}
				
				if(PreList[0].transform.position.x >= -2f)
				{
					for(int i=0;i<PreList.Count;i++)
					{
						PreList[i].transform.position = new Vector3(fCurrentPosX[i], PreList[i].transform.position.y, PreList[i].transform.position.z);
					}
					for(int i=0;i<CurrentList.Count;i++)
					{
						CurrentList[i].transform.position = new Vector3(fCurrentPosX[i] + PagePosX, CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
					}
					
					m_bRightSlide = false;
					
					if(m_nPageNB == 1)
					{
						m_nPageNB = m_nMaxPageNB;
					}
					else
					{
						m_nPageNB--;
					}
					
					SetMercenaryListChangePage();						
				}
			}
			// Failed right swipe: all three pages ease back to their rest slots, and the drag lock
			// is released once the current page is within 2 units of 0.
			if(m_bRightFailSlide)
			{
				for(int i=0;i<PreList.Count;i++)
				{
					PreList[i].transform.position = new Vector3(Mathf.Lerp(PreList[i].transform.position.x, fCurrentPosX[i] - PagePosX, Time.deltaTime*SlideAniSpeed), PreList[i].transform.position.y, PreList[i].transform.position.z);
				}

				for(int i=0;i<CurrentList.Count;i++)
				{
					CurrentList[i].transform.position = new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentPosX[i], Time.deltaTime*SlideAniSpeed), CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
				}
				
				for(int i=0;i<NextList.Count;i++)
				{
					NextList[i].transform.position = new Vector3(Mathf.Lerp(NextList[i].transform.position.x, fCurrentPosX[i] + PagePosX, Time.deltaTime*SlideAniSpeed), NextList[i].transform.position.y, NextList[i].transform.position.z);
				}

				if(CurrentList[0].transform.position.x <= 2f)
				{
					m_bSlideLock	= false;
					
					m_bRightFailSlide = false;
					m_bDrag = false;
					
					for(int i=0;i<PreList.Count;i++)
					{
						PreList[i].transform.position = new Vector3(fCurrentPosX[i] - PagePosX, PreList[i].transform.position.y, PreList[i].transform.position.z);
					}
					for(int i=0;i<CurrentList.Count;i++)
					{
						CurrentList[i].transform.position = new Vector3(fCurrentPosX[i], CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
					}
					for(int i=0;i<NextList.Count;i++)
					{
						NextList[i].transform.position = new Vector3(fCurrentPosX[i] + PagePosX, NextList[i].transform.position.y, NextList[i].transform.position.z);
					}
				}
			}
			
			// Commit left: the next page slides in and the current page moves off left, then the
			// page number steps forward, wrapping from the last page to 1.
			if(m_bLeftSlide)
			{
				for(int i=0;i<NextList.Count;i++)
				{
					NextList[i].transform.position = new Vector3(Mathf.Lerp(NextList[i].transform.position.x, fCurrentPosX[i], Time.deltaTime*SlideAniSpeed), NextList[i].transform.position.y, NextList[i].transform.position.z);
				}

				for(int i=0;i<CurrentList.Count;i++)
				{
					CurrentList[i].transform.position = new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentPosX[i] - PagePosX, Time.deltaTime*SlideAniSpeed), CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
				}
				
				if(NextList[0].transform.position.x <= 2f)
				{
					for(int i=0;i<NextList.Count;i++)
					{
						NextList[i].transform.position = new Vector3(fCurrentPosX[i], NextList[i].transform.position.y, NextList[i].transform.position.z);
					}
					for(int i=0;i<CurrentList.Count;i++)
					{
						CurrentList[i].transform.position = new Vector3(fCurrentPosX[i] - PagePosX, CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
					}
					
					m_bLeftSlide = false;
					
					if(m_nMaxPageNB == m_nPageNB)
					{
						m_nPageNB = 1;
					}
					else
					{
						m_nPageNB ++;
					}
					
					SetMercenaryListChangePage();
				}
			}
			// Failed left swipe: the pages ease back to rest until the current page is within 2
			// units of 0, then the drag lock is released.
			if(m_bLeftFailSlide)
			{
				for(int i=0;i<PreList.Count;i++)
				{
					PreList[i].transform.position = new Vector3(Mathf.Lerp(PreList[i].transform.position.x, fCurrentPosX[i] - PagePosX, Time.deltaTime*SlideAniSpeed), PreList[i].transform.position.y, PreList[i].transform.position.z);
				}

				for(int i=0;i<CurrentList.Count;i++)
				{
					CurrentList[i].transform.position = new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentPosX[i], Time.deltaTime*SlideAniSpeed), CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
				}
				
				for(int i=0;i<NextList.Count;i++)
				{
					NextList[i].transform.position = new Vector3(Mathf.Lerp(NextList[i].transform.position.x, fCurrentPosX[i] + PagePosX, Time.deltaTime*SlideAniSpeed), NextList[i].transform.position.y, NextList[i].transform.position.z);
				}
				
				if(CurrentList[0].transform.position.x >= -2f)
				{
					m_bSlideLock	= false;
					
					m_bLeftFailSlide = false;
					m_bDrag = false;
					
					for(int i=0;i<PreList.Count;i++)
					{
						PreList[i].transform.position = new Vector3(fCurrentPosX[i] - PagePosX, PreList[i].transform.position.y, PreList[i].transform.position.z);
					}
					for(int i=0;i<CurrentList.Count;i++)
					{
						CurrentList[i].transform.position = new Vector3(fCurrentPosX[i], CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
					}
					for(int i=0;i<NextList.Count;i++)
					{
						NextList[i].transform.position = new Vector3(fCurrentPosX[i] + PagePosX, NextList[i].transform.position.y, NextList[i].transform.position.z);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Snaps every button in the three lists back to the x recorded at the last press.
	/// </summary>
	private void SlideFail()
	{
		for(int i=0;i < CurrentList.Count;i++)
		{
			CurrentList[i].transform.position = new Vector3(fCurrentStartPosX[i], CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
		}
		
		for(int i=0;i < PreList.Count;i++)
		{
			PreList[i].transform.position = new Vector3(fPreStartPosX[i], PreList[i].transform.position.y, PreList[i].transform.position.z);
		}
		
		for(int i=0;i < NextList.Count;i++)
		{
			NextList[i].transform.position = new Vector3(fNextStartPosX[i], NextList[i].transform.position.y, NextList[i].transform.position.z);
		}
	}
	
	/// <summary>
	/// Stores the page that NextPage will return to after a StartSceneOutAni exit.
	/// </summary>
	public void SetPrePageObjPointer(GameObject prepage)
	{
		mPrePageObjPointer = prepage;
	}
	
	/// <summary>
	/// Only records this panel as the current page name; no slide is started.
	/// </summary>
	public void StartSceneInAni()
	{
		PageManager.instance.SetNowPageName("MercenaryPanel");
	}
	
	/// <summary>
	/// Leaves through the main menu: starts the exit slide 750 to the right, marks m_bMainNenuBTN
	/// for NextPage, and opens the page stored by SetMenu at once through ChangePage.
	/// </summary>
	public void StartSceneOutAni()
	{
		fCurrentSlidetPosX.Clear();
		
		for(int i=0;i < CurrentList.Count;i++)
		{
			fCurrentSlidetPosX.Add(CurrentList[i].transform.position.x + 750f);
		}
				
		m_bOutPage = true;
		
		m_bMainNenuBTN = true;
		
		this.gameObject.animation.Play("MercenaryOut");			
		
		ChangePage();		
	}
}
