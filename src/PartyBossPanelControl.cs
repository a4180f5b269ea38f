/*
 * Shows a pre-battle panel with the selected quest's boss and the current party, then runs the
 * server exchange that starts the battle. ShowPartyBoss requests boss data, and Receive_BossData
 * fills the boss labels before ShowPartyBossStart and SetPartyBossPanel lay out the page.
 * ClickEnterBattle leads through a login callback to CallServer_BattleData. Receive_BattleData
 * writes party, quest, stage, enemy and result data into the shared managers, then starts a
 * one-atlas-at-a-time download loop (LoadResource/RecvLoadData). When that loop ends, it plays the
 * out animation with m_bNextPage set, so NextPage fades into the game. Update moves the sub-panels
 * with flags, polls thumbnail clicks and runs a request timeout; a "0" result or a retry resends
 * the boss-data or battle-data request, chosen by m_bStartBossCheck.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class PartyBossPanelControl : MonoBehaviour
{
#region - Instance -
	/// <summary>
	/// Cache for the instance property; it stays null until the property first finds a live panel
	/// in the scene.
	/// </summary>
	public static PartyBossPanelControl s_instance = null;
	/// <summary>
	/// On first access it searches the scene with FindObjectOfType. If no panel exists it logs and
	/// returns null, and because the cache stays null, the next access searches again.
	/// </summary>
	public static PartyBossPanelControl instance
	{
		get
		{
			if(null == s_instance) 
			{
				s_instance = FindObjectOfType(typeof(PartyBossPanelControl)) as PartyBossPanelControl;
				if(null == s_instance)
				{
					Debug.Log("Fail to get PartyBossPanelControl Manager Instance");
				}
			}
			return s_instance;
		}
	}
#endregion

#region - Screen Object -
	/// <summary>
	/// Bossinfo and Partyinfo are the two sub-panels slid sideways. Update eases them toward x 0 to
	/// show them and toward x 750 to move them out.
	/// </summary>
	public GameObject Bossinfo;
	public GameObject Partyinfo;
	private float m_fMouseDownPosX;
	/// <summary>
	/// Gates every input and slide step in Update except the timeout. SetPartyBossPanel sets it;
	/// InitPartyBoss and ResetPartyBossPanel clear it.
	/// </summary>
	private	bool	m_bShow = false;
	/// <summary>
	/// Selects which sub-panel the out slide in Update moves: Partyinfo when false, Bossinfo when
	/// true. InitPartyBoss resets it to false.
	/// </summary>
	private bool m_bShowBoss = false;
#endregion
	
#region - Basic Data -
	public Vector3 ArrowSlidePos = new Vector3(0f , -390f, 0f);
	/// <summary>
	/// SlideAniSpeed scales Time.deltaTime into the Lerp factor. At 60 frames per second, 10 ×
	/// 0.0167 ≈ 0.167, so each frame covers about a sixth of the remaining distance. PagePosX is
	/// the local x Bossinfo is parked at on every reset.
	/// </summary>
	public float SlideRange	= 200f;
	public float PagePosX	= 750f;
	public float SlideAniSpeed = 10f;
	/// <summary>
	/// X position the panel itself and both popups are parked at while hidden. ShowBuyCrystalPop
	/// and the -14 battle result move a popup from here to x 0.
	/// </summary>
	public float WaitUIPosX		= 900f;
	
	/// <summary>
	/// Each label has a BG twin. Every time a front label's text is set, the same text is copied to
	/// its BG label right after, so the pair always shows the same string.
	/// </summary>
	public UILabel Boss_Att_text;
	public UILabel	Boss_Att_value;
	public UILabel	Boss_InfoText;
	public UILabel	Boss_Damage_text;
	public UILabel	Boss_Damage_value;
	public UILabel	Boss_health_text;
	public UILabel	Boss_health_value;
	public UILabel	Leader_Contents;
	public UILabel	Leader_Skill;
	public UILabel	Leader_Tag;
	public UILabel	Merc_Contents;
	public UILabel	Merc_Skill;
	public UILabel	Merc_Tag;
	public UILabel	PartyTitleText;
	
	public UILabel Boss_Att_textBG;
	public UILabel	Boss_Att_valueBG;
	public UILabel	Boss_InfoTextBG;
	public UILabel	Boss_Damage_textBG;
	public UILabel	Boss_Damage_valueBG;
	public UILabel	Boss_health_textBG;
	public UILabel	Boss_health_valueBG;
	public UILabel	Leader_ContentsBG;
	public UILabel	Leader_SkillBG;
	public UILabel	Leader_TagBG;
	public UILabel	Merc_ContentsBG;
	public UILabel	Merc_SkillBG;
	public UILabel	Merc_TagBG;
	public UILabel	PartyTitleTextBG;

	/// <summary>
	/// Index shared by the party list and HeroThumnailList. SetPartyBossPanel fills thumbnail i
	/// from party slot i, so a thumbnail index selects the matching hero.
	/// </summary>
	private	int		m_nSelectMercIndex = -1;	// -1 = 선택하지 않음.
	/// <summary>
	/// Set by another page through SetPrePageObjPointer. NextPage uses it only when the panel was
	/// left through the main menu, to restart that page.
	/// </summary>
	private	GameObject	mPrePageObjPointer;
	
	/// <summary>
	/// Boss atlas name and sprite id wait here between Receive_BossData and the download callback
	/// RecvLoadBossData. CallServer_BossData clears both before each request.
	/// </summary>
	private	string	m_sBossAtlasName		=	string.Empty;
	private	string	m_sBossSprID			=	string.Empty;

	public MercenaryPanelControl	MercenaryControl;
	
	public UILabel	MainTitle;
	public UILabel	MainTitleBG;
	
	public HeroThumbnailControl[] HeroThumnailList;
	
	/// <summary>
	/// A thumbnail click is only read while this is false. Update clears it again on every
	/// mouse-button release.
	/// </summary>
	private	bool	m_bClick	=	false;
	/// <summary>
	/// True while the hero info page opened from a thumbnail is showing; it blocks further
	/// thumbnail clicks. BackHeroInfo, passed by name to that page, clears it.
	/// </summary>
	private	bool	m_bShowHeroInfo	=	false;
	
	public GameObject	LeftArrow;
	public GameObject	RightArrow;
	
	public GameObject	PageSpr;
	/// <summary>
	/// Set true only when LoadResource has finished loading battle resources. NextPage then fades
	/// into the game instead of returning to an earlier page.
	/// </summary>
	private	bool	m_bNextPage = false;
	
	/// <summary>
	/// m_bInPage and m_bOutPage drive the per-frame slide in Update. Each is cleared by Update once
	/// its panel snaps to its end position, or by ResetPartyBossPanel.
	/// </summary>
	private	bool	m_bInPage = false;
	private	bool	m_bOutPage = false;
	
#endregion
public Obj_FadeInOut	mObj_FadeInOut;
	private	string	mPageInOutAniMode;
	
	/// <summary>
	/// True when the panel was left through StartSceneOutAni and false after ClickBack. NextPage
	/// reads it to decide whether to show the mercenary list or restart the previous page.
	/// </summary>
	private	bool	m_bMainNenuBTN	= false;
	
	public UISprite	BossImg;
	
	public MenuCrystalBuyPop	CrystalBuyPop;
	public MenuManaRecuPop	ManaRecuPop;
	/// <summary>
	/// When true, NextPage sends the player to the shop's crystal purchase instead of any other
	/// exit. InitPartyBoss clears it.
	/// </summary>
	public bool		m_bGoBuyCrystal = false;
	
	public Page_CommonMenuBtnList	Page_CommonBtnList;
	
	public Obj_Popup	mObj_ServerCallErrorPopup;
	
	/// <summary>
	/// Mana from the last battle reply. Each reply first zeroes it, and it is written to the player
	/// data only on the success path, after SetMana.
	/// </summary>
	private	int		m_nCurrentMana	=	0;
	
	public UILabel	BossNoText;
	public UILabel	BossNoTextBG;
	
	/// <summary>
	/// While true, a relogin or retry resends the boss-data request; once false they resend the
	/// battle-data request (see Receive_ResultLiteLogin).
	/// </summary>
	private	bool		m_bStartBossCheck	= false;
	
	public Transform GameUITarget;
	
	/// <summary>
	/// Guards ClickEnterBattle so one press starts one request. ShowPartyBoss and the start of
	/// Receive_BattleData clear it; a "0" battle result sets it again for the relogin.
	/// </summary>
	private	bool	m_bEnterBTNClick	=	false;
	
	// Time Out 체크.-------
	private float m_fTimeOutTimeLimit = 30.0f;
	/// <summary>
	/// Update adds Time.deltaTime here while m_bStartTimeOutCheck is set. StartTimeOut replaces the
	/// limit: 30 seconds for boss data, 60 for battle data.
	/// </summary>
	private float m_fStartTimeOutTime = 0.0f;
	private	bool		m_bStartTimeOutCheck	= false;
	//---------------------
	
	private	int		m_nLoadResourceCount	=	0;
	
	/// <summary>
	/// Atlas names already requested in the current load pass, so that each distinct atlas is
	/// downloaded once. Receive_BattleData clears it before each pass.
	/// </summary>
	private	List<string>	LoadResourceDummyList	= new List<string>();
	/// <summary>
	/// Raw JSON of the last successful battle reply. LoadResource hands it to SaveLoadManager once
	/// every enemy atlas is loaded.
	/// </summary>
	private	string	m_strBattleData = string.Empty;
	
	/// <summary>
	/// Destination key stored by SetMenu and read by ChangePage; a key ChangePage does not list
	/// does nothing.
	/// </summary>
	private string mMenuName;
	
	void Start () 
	{
	}
	
	/// <summary>
	/// Each frame it runs up to three jobs in order: the request timeout, thumbnail click polling,
	/// and sub-panel slides. Only the timeout runs while m_bShow is false.
	/// </summary>
	void Update ()
	{
		//---------------------------------------
		if( m_bStartTimeOutCheck == true )
		{
			// With the 30 second limit at 60 frames per second, this fires after about 1800
			// frames. StopTimeOut runs before the popup, so the popup is raised once per request.
			m_fStartTimeOutTime += Time.deltaTime;
			if( m_fStartTimeOutTime >= m_fTimeOutTimeLimit )
			{
				StopTimeOut();
				RetryPopupCall();
			}
		}
		//---------------------------------------
		if(m_bShow)
		{
			// Polling only happens while the button is held, no click is pending and no hero info
			// page is open. Each thumbnail's ClickThumbnail.m_bClick flag is read in list order.
			if(m_bClick == false && Input.GetMouseButton(0) == true && m_bShowHeroInfo == false)
			{
				for(int i=0; i<HeroThumnailList.Length; i++)
				{
					// Every thumbnail must carry a ClickThumbnail component, or the flag access
					// below throws.
					ClickThumbnail t_ClickThumbnail = HeroThumnailList[i].GetComponent("ClickThumbnail") as ClickThumbnail;
					if(t_ClickThumbnail.m_bClick == true)
					{
						m_nSelectMercIndex = i;
						
						m_bShowHeroInfo = true;
						m_bClick = false;
						
						// The loop index i also indexes the party list, because SetPartyBossPanel
						// binds thumbnail i to party slot i. This object and the name
						// "BackHeroInfo" are passed as the page's return callback.
						List<HeroClass>	t_list	=	PartyManager.instance.GetPartyList();

						PageManager.instance.ShowPage_HeroInfo(t_list[m_nSelectMercIndex], this.gameObject, "BackHeroInfo");
					}
				}
			}
			// Releasing the button re-arms thumbnail polling for the next press.
			if( Input.GetMouseButtonUp(0) == true )
			{
				m_bClick = false;
			}
			//---------------------
			if( m_bInPage == true )
			{
				// Lerp covers a fixed fraction of the remaining gap, so the panel slows down and
				// never lands exactly on 0. From x 750 at a factor of 0.167, it takes about 33
				// frames to get within 2 units.
				Partyinfo.transform.position = new Vector3(Mathf.Lerp(Partyinfo.transform.position.x, 0f, Time.deltaTime * SlideAniSpeed), Partyinfo.transform.position.y, Partyinfo.transform.position.z );
				// Snapping at 2 units ends the slide and clears m_bInPage, so Update stops moving
				// this panel.
				if( Partyinfo.transform.position.x <= 2f )
				{
					Partyinfo.transform.position = new Vector3(0f, Partyinfo.transform.position.y, Partyinfo.transform.position.z );
					
					m_bInPage	=	false	;
				}
			}
			//---------------------
			if( m_bOutPage == true )
			{
				// The out slide mirrors the in slide with target 750 and a snap threshold of 748.
				// m_bShowBoss decides whether Partyinfo or Bossinfo is moved.
				if(m_bShowBoss == false)
				{
					Partyinfo.transform.position = new Vector3(Mathf.Lerp(Partyinfo.transform.position.x, 750f, Time.deltaTime * SlideAniSpeed), Partyinfo.transform.position.y, Partyinfo.transform.position.z );
					if( Partyinfo.transform.position.x >= 748f )
					{
						Partyinfo.transform.position = new Vector3(750f, Partyinfo.transform.position.y, Partyinfo.transform.position.z );
						
						m_bOutPage	=	false	;
					}
				}
				else
				{
					// Same easing and snap as above, applied to the boss sub-panel instead.
					Bossinfo.transform.position = new Vector3(Mathf.Lerp(Bossinfo.transform.position.x, 750f, Time.deltaTime * SlideAniSpeed), Bossinfo.transform.position.y, Bossinfo.transform.position.z );
					if( Bossinfo.transform.position.x >= 748f )
					{
						Bossinfo.transform.position = new Vector3(750f, Bossinfo.transform.position.y, Bossinfo.transform.position.z );
						
						m_bOutPage	=	false	;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Called by name from the hero info page when it closes, so thumbnails respond to clicks
	/// again.
	/// </summary>
	public void BackHeroInfo()
	{
		m_bShowHeroInfo = false;
	}
	
	/// <summary>
	/// Entry point for opening the panel. It activates the whole hierarchy, clears the enter guard
	/// and the popup show flags, then requests boss data. The page itself is only laid out later,
	/// by Receive_BossData.
	/// </summary>
	public void ShowPartyBoss()
	{
		this.gameObject.SetActiveRecursively(true);
		
		m_bEnterBTNClick	=	false;
		CrystalBuyPop.m_bShow	=	false;
		ManaRecuPop.m_bShow		=	false;
		
		// Marks the boss-data phase so a relogin or retry is routed to CallServer_BossData until
		// Receive_BossData gets the boss or the no-boss answer.
		m_bStartBossCheck = true;
		
		CallServer_BossData();
	}
	
	/// <summary>
	/// Runs once a boss-data reply (boss or no boss) has arrived. It fills the party view, plays
	/// the in animation and starts the Partyinfo in-slide.
	/// </summary>
	private void ShowPartyBossStart()
	{
		PageManager.instance.SetNowPageName("PartyBossPanel");
		
		// Moves the panel back from its parked x (WaitUIPosX) into view.
		this.transform.position = new Vector3(0f, this.transform.position.y, this.transform.position.z );
		SetPartyBossPanel();
		
		this.gameObject.animation.Play("PartyBossIn");
		
		// Must come after SetPartyBossPanel: InitPartyBoss there puts Partyinfo at local x 0, and
		// this line moves it out to 750 so that m_bInPage can slide it back in.
		Partyinfo.transform.position = new Vector3(750f, Partyinfo.transform.position.y, Partyinfo.transform.position.z );
		
		// Both popups start parked off view; they are moved to x 0 only when they are shown.
		CrystalBuyPop.transform.position = new Vector3(WaitUIPosX, CrystalBuyPop.transform.position.y, CrystalBuyPop.transform.position.z);
		ManaRecuPop.transform.position = new Vector3(WaitUIPosX, ManaRecuPop.transform.position.y, ManaRecuPop.transform.position.z);
		
		m_bInPage		=	true;
		
		// The title is "mission name - quest name" for the selected mission and quest. Both
		// lookups must return an entry, or the dereference below throws.
		MissionClass t_Mission = MissionQuestManager.instance.GetMission(UIManager.instance.m_nSelectMissionNum);
		QuestClass	t_Quest = MissionQuestManager.instance.GetQuest(UIManager.instance.m_nSelectQuestNum);
		
		
		PartyTitleText.text = CMData.instance.GetText(t_Mission.m_nNameSQ) + " - " + CMData.instance.GetText(t_Quest.m_nNameSQ);
		PartyTitleTextBG.text = PartyTitleText.text;
		
		PageManager.instance.SetNowPageObjectPointer(this.gameObject);
	}
	
#region - Panel Member -
	/// <summary>
	/// Resets the exit flags and the show flag, then puts Bossinfo at local x PagePosX and
	/// Partyinfo at local x 0. These are local positions, whereas Update moves world positions.
	/// </summary>
	private	void	InitPartyBoss()
	{
		m_bGoBuyCrystal	=	false;
		m_bNextPage		=	false;
		
		m_bShowBoss = false;
		m_bShow = false;
		
		
		Bossinfo.transform.localPosition = new Vector3(PagePosX, Bossinfo.transform.localPosition.y, Bossinfo.transform.localPosition.z );
		Partyinfo.transform.localPosition = new Vector3(0f, Partyinfo.transform.localPosition.y, Partyinfo.transform.localPosition.z );
	}
	
	/// <summary>
	/// Only stores the key; nothing changes until ChangePage runs.
	/// </summary>
	public void SetMenu(string menu)
	{
		mMenuName = menu;
	}
	
	/// <summary>
	/// Maps mMenuName to the page to open. "gomainpage_play" opens the special or normal mission
	/// list depending on UIManager's special-mission flag and passes the key on; the other keys
	/// pass a fixed menu name.
	/// </summary>
	public void ChangePage()
	{
		if(mMenuName == "gomainpage_home")
		{
			Page_Home.instance.SetMenu("title");
		}
		
		else if(mMenuName == "gomainpage_play")
		{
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
	
	/// <summary>
	/// Leaves back toward formation: plays the out animation and starts the out slide. Clearing
	/// both flags makes NextPage show the mercenary list.
	/// </summary>
	public	void	ClickBack()
	{
		SoundManager.instance.PlaySound("ButtonBack");
		
		m_bMainNenuBTN	=	false;
		
		this.gameObject.animation.Play("PartyBossOut");
		
		m_bOutPage		=	true;
		
		m_bNextPage		=	false;
		
	}
	
	/// <summary>
	/// Moves the crystal popup from its parked x to 0 before showing it.
	/// </summary>
	public void	ShowBuyCrystalPop()
	{
		CrystalBuyPop.transform.position = new Vector3(0f, CrystalBuyPop.transform.position.y, CrystalBuyPop.transform.position.z);
		CrystalBuyPop.ShowPop();
	}
	
	/// <summary>
	/// Only the first press counts until the guard is cleared. It disables the bottom buttons,
	/// shows the standby screen and logs in first; the login calls CallServer_BattleData on this
	/// object by name.
	/// </summary>
	public void ClickEnterBattle()
	{
		if( m_bEnterBTNClick == true )		//	클릭은 한번만.~~
		{
			return;
		}
		
		PageManager.instance.SetBottomBtn_Active(false);
		
		System.GC.Collect();	//	쓰레기통비우기.
		
		m_bEnterBTNClick	= true;
		SoundManager.instance.PlaySound("ClickNormal");
		
		Page_StandBy.instance.Show();
		
		//	접속좀 하고~~

		ServerManager.instance.CallServer_MiddleLogin( this.gameObject, "CallServer_BattleData" );
	}

	/// <summary>
	/// Three exits, checked in this order: crystal purchase, fade into battle, or return. The
	/// purchase and return exits deactivate the panel at once; the battle exit deactivates it in
	/// FadeAniEnd after the fade.
	/// </summary>
	public void NextPage()
	{
		if( m_bGoBuyCrystal == true )
		{
			// Parking and resetting before deactivation means the next ShowPartyBoss starts from a
			// known layout.
			this.transform.position = new Vector3(WaitUIPosX, this.transform.position.y, this.transform.position.z );
			ResetPartyBossPanel();
			PageManager.instance.mMainBtn.BtnActive_All("gomainpage_shop") ;
			Page_CommonMenuBtnList.instance.SetMenu("BuyCrystal");
			this.gameObject.SetActiveRecursively(false);
			
			return;
		}
		
		if( m_bNextPage == true )
		{
			// The fade calls FadeAniEnd on this object by name when it finishes.
			mObj_FadeInOut.StartFadeIn(this.gameObject, "FadeAniEnd", null);
		}
		else
		{
			this.transform.position = new Vector3(WaitUIPosX, this.transform.position.y, this.transform.position.z );
			ResetPartyBossPanel();
			
			//	m_bNextPage	가 false이고 m_bMainNenuBTN	=	false	인경우
			// 전단계 페이지가 군단편성인경우만 밑에 처럼 처리하고,
			// m_bMainNenuBTN	=	true 인경우는 메인 팡레트에서 처리한다.
			if( m_bMainNenuBTN	==	false )
			{
				MercenaryControl.ShowMercenaryListUI();
			}
			else
			{
				// With no stored previous page, nothing is restarted and the panel just
				// deactivates. The messages go by name, so the previous page must have methods
				// with these names, as this class does.
				if( mPrePageObjPointer != null )
				{
					mPrePageObjPointer.SendMessage("SetPrePageObjPointer", this.gameObject);
					mPrePageObjPointer.SendMessage("StartSceneInAni");
				}
			}
			this.gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Runs after the fade: it resets and parks the panel, starts the game through UIManager, then
	/// deactivates the panel.
	/// </summary>
	private	void	FadeAniEnd()
	{
		this.transform.position = new Vector3(WaitUIPosX, this.transform.position.y, this.transform.position.z );
		ResetPartyBossPanel();
		
		UIManager.instance.GameStart();
		this.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Builds the party view. Slots 0 to 4 are overwritten with deck heroes 1 to 5 that the
	/// inventory finds. A thumbnail is shown for each filled slot. Slot 0's leader skill fills the
	/// Leader labels and slot 5's fills the Merc labels.
	/// </summary>
	public void SetPartyBossPanel()
	{
		InitPartyBoss();
		
		m_bShow = true;
		
		MainTitle.text = CMData.instance.GetText(50);
		MainTitleBG.text = MainTitle.text;

		// All thumbnails are hidden first; the loop below re-enables only the filled slots.
		PageSpr.gameObject.SetActiveRecursively(false);
		
		for(int i=0; i<HeroThumnailList.Length; i++)
		{
			HeroThumnailList[i].gameObject.SetActiveRecursively(false);
		}
		
		// The party list needs at least six entries, since slot 5 is read below, and
		// HeroThumnailList needs at least List.Count entries.
		List<HeroClass>	List = PartyManager.instance.GetPartyList();
		
		// Deck position n goes to list index n - 1. A null lookup leaves that slot's hero as it
		// was.
		HeroClass t_hero = InventoryManager.instance.GetHero_one( CMData.instance.GetDeckHeroMSQ(1) );
		if( t_hero != null )
		{
			List[0].SetHero(t_hero);
		}
		
		HeroClass t_hero1 = InventoryManager.instance.GetHero_one( CMData.instance.GetDeckHeroMSQ(2) );
		if( t_hero1 != null )
		{
			List[1].SetHero(t_hero1);
		}
		
		HeroClass t_hero2 = InventoryManager.instance.GetHero_one( CMData.instance.GetDeckHeroMSQ(3) );
		if( t_hero2 != null )
		{
			List[2].SetHero(t_hero2);
		}
		
		HeroClass t_hero3 = InventoryManager.instance.GetHero_one( CMData.instance.GetDeckHeroMSQ(4) );
		if( t_hero3 != null )
		{
			List[3].SetHero(t_hero3);
		}
		
		HeroClass t_hero4 = InventoryManager.instance.GetHero_one( CMData.instance.GetDeckHeroMSQ(5) );
		if( t_hero4 != null )
		{
			List[4].SetHero(t_hero4);
		}
		// A zero m_nMyHeroSQ marks an empty slot, so it gets no thumbnail. Receive_BattleData sets
		// zero for unfilled slots 1 to 4.
		for(int i=0; i<List.Count; i++)
		{
			if( List[i].m_nMyHeroSQ != 0 )
			{
				HeroThumnailList[i].gameObject.SetActiveRecursively(true);
				HeroThumnailList[i].SetThumnail(List[i]);
			}
		}
		
		// A leader skill index of 0 means there is none. Both the contents and the skill label
		// then show text 90061.
		if( List[0].m_nLeaderSkillIndex == 0 )
		{
			Leader_Contents.text = CMData.instance.GetText(90061);		// 없음
			Leader_ContentsBG.text = Leader_Contents.text;
			Leader_Skill.text = CMData.instance.GetText(90061);
			Leader_SkillBG.text = Leader_Skill.text;
		}
		else
		{
			// The contents come from SkillManager for this hero and skill. The skill label is text
			// 90015, " : ", then the skill's name text.
			SkillClass	t_skill = SkillManager.instance.GetLeaderSkill( List[0].m_nLeaderSkillIndex );
			Leader_Contents.text = SkillManager.instance.GetLeaderSkillContents( List[0], t_skill );
			Leader_ContentsBG.text = Leader_Contents.text;
			Leader_Skill.text = CMData.instance.GetText(90015) + " : " + CMData.instance.GetText(t_skill.m_nSkillNameSQ);
			Leader_SkillBG.text = Leader_Skill.text;
		}
		
		
		// Slot 5 uses the same rule. If the skill lookup fails it logs an error, and the Merc
		// labels keep whatever text they had.
		if( List[5].m_nLeaderSkillIndex == 0 )
		{
			Merc_Contents.text = CMData.instance.GetText(90061);
			Merc_ContentsBG.text = Merc_Contents.text;
			Merc_Skill.text = CMData.instance.GetText(90061);
			Merc_SkillBG.text = Merc_Skill.text;
		}
		else
		{
			SkillClass	t_skill = SkillManager.instance.GetLeaderSkill( List[5].m_nLeaderSkillIndex );

			if( t_skill == null )
			{
				Debug.LogError("SkillClass == null. LeaderSkillIndex:" + List[5].m_nLeaderSkillIndex);
			}
			else
			{
				Merc_Contents.text = SkillManager.instance.GetLeaderSkillContents( List[5], t_skill );
				Merc_ContentsBG.text = Merc_Contents.text;
				Merc_Skill.text = CMData.instance.GetText(90015) + " : " + CMData.instance.GetText(t_skill.m_nSkillNameSQ);
				Merc_SkillBG.text = Merc_Skill.text;
			}
		}
	}
#endregion

/// <summary>
/// Stops both slides and input, then restores the sub-panels' local positions. It runs before every
/// path that hides the panel.
/// </summary>
public void ResetPartyBossPanel()
{
	m_bOutPage = false;
	m_bInPage = false;
	m_bShow = false;
	
	Bossinfo.transform.localPosition = new Vector3(PagePosX, Bossinfo.transform.localPosition.y, Bossinfo.transform.localPosition.z );
	Partyinfo.transform.localPosition = new Vector3(0f, Partyinfo.transform.localPosition.y, Partyinfo.transform.localPosition.z );
}

#region - Load Resource -
	/// <summary>
	/// One step of a sequential loop: each call handles the enemy at m_nLoadResourceCount, and the
	/// download callback RecvLoadData advances and calls back in. Example: atlases A, B, A. Index 0
	/// downloads A; index 1 downloads B; index 2 finds A in the list and recurses directly; index 3
	/// reaches the count of 3 and finishes. An empty enemy list finishes on the first call.
	/// </summary>
	private	void	LoadResource()
	{
		List<HeroClass>	t_EnemyList	= EnemyManager.instance.GetEnemyList();
		
		if( m_nLoadResourceCount >= t_EnemyList.Count )
		{
			GameObject	t_GameUI	=	null;
			
			t_GameUI	=	GameObject.Find("GameUI");
			if( t_GameUI == null )
			{
				// The game UI is created off view at x 3000 under GameUITarget. It is named so
				// that later passes find it and skip creation and initialisation.
				t_GameUI	=	Instantiate(Resources.Load("GameUI"), new Vector3(3000f, 0f, 0f), Quaternion.identity) as GameObject;
				t_GameUI.transform.parent	=	GameUITarget;
				t_GameUI.name	= "GameUI";
				
				GameUIManager.instance.InitGameUI();
				GameUIManager.instance.CreateGameShopList();

				// Main character 1, 2 or 3 each loads its own prefab once, named so Find skips it
				// later. Any other value loads none.
				if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 1){
					GameObject	t_AirCar	=	GameObject.Find("game_mini_set");
					if( t_AirCar == null )
					{
						t_AirCar	=	Instantiate(Resources.Load("MainChar_mini")) as GameObject;
						t_AirCar.name	= "game_mini_set";
						t_AirCar.transform.position	=	new Vector3(3000f, 0f, 0f);
					}
				}else if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 2){
					GameObject	t_AirCar	=	GameObject.Find("game_kai_set");
					if( t_AirCar == null )
					{
						t_AirCar	=	Instantiate(Resources.Load("MainChar_kai")) as GameObject;
						t_AirCar.name	= "game_kai_set";
						t_AirCar.transform.position	=	new Vector3(3000f, 0f, 0f);
					}
				} else if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 3){
					GameObject	t_AirCar	=	GameObject.Find("game_aria_set");
					if( t_AirCar == null )
					{
						t_AirCar	=	Instantiate(Resources.Load("MainChar_aria")) as GameObject;
						t_AirCar.name	= "game_aria_set";
						t_AirCar.transform.position	=	new Vector3(3000f, 0f, 0f);
					}
				}
			}
			// The finish step saves the stored reply, hides the standby screen, plays the out
			// animation and sets m_bNextPage, so NextPage will fade into battle.
			SaveLoadManager.instance.SaveBattleData(m_strBattleData);
			
			Page_StandBy.instance.Hide();
			
			this.gameObject.animation.Play("PartyBossOut");
			m_bOutPage		=	true;
			m_bNextPage	=	true;
		}
		else
		{
			// A repeated atlas skips the download but still goes through RecvLoadData, so the
			// counter advances and GameManager.LoadAtlas still runs for this index.
			if( LoadResourceDummyList.Contains(t_EnemyList[m_nLoadResourceCount].m_sAtlasName) == true )
			{
				RecvLoadData();
				return;
			}
			else
			{
				LoadResourceDummyList.Add(t_EnemyList[m_nLoadResourceCount].m_sAtlasName);
			}
			
			DownLoadAssetBudle.instance.LoadAtlas( t_EnemyList[m_nLoadResourceCount].m_sAtlasName, this.gameObject, "RecvLoadData" );
		}
	}

	/// <summary>
	/// Download callback. It registers the current enemy's atlas with GameManager, advances the
	/// index and continues the loop.
	/// </summary>
	public void RecvLoadData()
	{
		List<HeroClass>	t_EnemyList	= EnemyManager.instance.GetEnemyList();
		
		GameManager.instance.LoadAtlas( t_EnemyList[m_nLoadResourceCount].m_sAtlasName );
		
		m_nLoadResourceCount++;

		LoadResource();
	}
	
	/// <summary>
	/// Applies the boss atlas and sprite once the download lands, then MakePixelPerfect sizes the
	/// sprite to its atlas pixels.
	/// </summary>
	public void RecvLoadBossData()
	{
		BossImg.atlas = GameManager.instance.LoadAtlas( m_sBossAtlasName );
		BossImg.spriteName = m_sBossSprID;
		BossImg.MakePixelPerfect();
	}

#endregion
#region - Call Server -

	/// <summary>
	/// Starts a 30 second timeout and the standby screen, clears the pending boss atlas and sprite,
	/// and sends the selected mission and quest. The reply comes back by name to Receive_BossData.
	/// </summary>
	private	void	CallServer_BossData()
	{
		StartTimeOut(30f);
		
		Page_StandBy.instance.Show();

		int t_hp = UIManager.instance.m_nSelectMissionNum;
		int t_qp = UIManager.instance.m_nSelectQuestNum;

		m_sBossAtlasName		=	string.Empty;
		m_sBossSprID			=	string.Empty;

		ServerManager.instance.SCall_BossData( t_hp, t_qp, this.gameObject, "Receive_BossData" );
	}

	/// <summary>
	/// Result "1" means a boss, "-11" no boss, "0" a relogin; any other value, or an empty reply,
	/// shows the retry popup. Only "1" and "-11" open the page and clear m_bStartBossCheck.
	/// </summary>
	private	void	Receive_BossData(string result)
	{
		StopTimeOut();
		
		if( result != string.Empty )
		{
			JsonData	WebData_JSON = JsonMapper.ToObject(result);

			if( WebData_JSON["result"].ToString() == "1" )
			{
				BossNoText.gameObject.SetActiveRecursively(false);
				BossNoTextBG.gameObject.SetActiveRecursively(false);
				
				// The boss hero id from the reply is loaded as a virtual hero. If that fails, the
				// boss labels and image keep their old values, but the page still opens.
				int	t_nHeroSQID		= 	CMFunction.GetJsonStringToInt( WebData_JSON["boss_data"]["hro_sq"].ToString().Trim() );

				HeroClass	t_virtualHero	=	InventoryManager.instance.DBLoad_VirtualHero_One( t_nHeroSQID );

				if( t_virtualHero != null )
				{
					m_sBossAtlasName		=	WebData_JSON["boss_data"]["atlas_nm"].ToString().Trim();
					m_sBossSprID			=	t_virtualHero.m_sHeroID;
					
					// The download is asynchronous; the image is only set in RecvLoadBossData,
					// after the labels below are already filled.
					DownLoadAssetBudle.instance.LoadAtlas( m_sBossAtlasName, this.gameObject, "RecvLoadBossData" );
					
					// The attribute code is turned into a text id by GameManager, then into
					// display text.
					Boss_Att_value.text 	= 	CMData.instance.GetText(GameManager.instance.GetIntNameText(	WebData_JSON["boss_data"]["attr_cd_no"].ToString().Trim()	)	);
					Boss_Damage_value.text	= 	WebData_JSON["boss_data"]["curr_atk"].ToString().Trim();
					Boss_health_value.text 	= 	WebData_JSON["boss_data"]["curr_hp"].ToString().Trim();	
					
					Boss_Att_valueBG.text = Boss_Att_value.text;
					Boss_Damage_valueBG.text = Boss_Damage_value.text;
					Boss_health_valueBG.text = Boss_health_value.text;
				}
				
				Page_StandBy.instance.Hide();
				
				// Clearing the flag before the page opens sends any later relogin or retry to the
				// battle-data request.
				m_bStartBossCheck = false;
				ShowPartyBossStart();
			} 
			else if( WebData_JSON["result"].ToString() == "-11" )
			{
				// 보스가 없다~~~
				
				Page_StandBy.instance.Hide();
				
				m_bStartBossCheck = false;
				// In the no-boss case the page opens as usual, then the no-boss labels are shown
				// and the boss image is hidden. The image stays hidden until the next
				// ShowPartyBoss reactivates the whole hierarchy.
				ShowPartyBossStart();
				
				BossNoText.gameObject.SetActiveRecursively(true);
				BossNoTextBG.gameObject.SetActiveRecursively(true);
				
				BossImg.gameObject.SetActiveRecursively(false);
				
				Boss_Att_value.text 	= 	CMData.instance.GetText(90061);
				Boss_Damage_value.text	= 	CMData.instance.GetText(90061);
				Boss_health_value.text 	= 	CMData.instance.GetText(90061);	
				
				Boss_Att_valueBG.text = Boss_Att_value.text;
				Boss_Damage_valueBG.text = Boss_Damage_value.text;
				Boss_health_valueBG.text = Boss_health_value.text;
			}
			else if( WebData_JSON["result"].ToString() == "0" )
			{
				// The standby screen stays up while the lite login runs; Receive_ResultLiteLogin
				// then resends this request because m_bStartBossCheck is still true.
				ServerManager.instance.CallServer_LiteLogin( this.gameObject, "Receive_ResultLiteLogin" );
			} 
			else
			{
				Page_StandBy.instance.Hide();
				
				
				// Retry and cancel come back by name to ClickRetry_FromPopup and
				// ClickCancel_FromPopup.
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup" );
			}
		}
		else
		{
			Page_StandBy.instance.Hide();
			
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup" );
		}
	}
	
#region - Time Out -
	/// <summary>
	/// Sets the limit and restarts the count from zero, so a new request gets its full time even if
	/// an earlier one was still counting.
	/// </summary>
	private void	StartTimeOut(float fTimeLimit)
	{
		m_fTimeOutTimeLimit		= fTimeLimit;
		m_fStartTimeOutTime 	= 0.0f;
		m_bStartTimeOutCheck 	= true;
	}
	
	/// <summary>
	/// Clears both the count and the flag, so Update stops counting until the next StartTimeOut.
	/// </summary>
	private void	StopTimeOut()
	{
		m_fStartTimeOutTime 	= 0.0f;
		m_bStartTimeOutCheck 	= false;
	}
	
	/// <summary>
	/// The timeout path shows the same retry popup as a failed reply, so retry and cancel behave
	/// identically.
	/// </summary>
	private void	RetryPopupCall()
	{
		Page_StandBy.instance.Hide();

		mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup" );
	}
#endregion

/// <summary>
/// Starts a 60 second timeout. A mission of type "S" uses the special battle request, any other
/// type the normal one; both send party slot 5's member code. It does not show the standby screen
/// itself; each caller already has.
/// </summary>
public void	CallServer_BattleData()
{
	
	StartTimeOut(60f);
	
	int		t_hp					= 	UIManager.instance.m_nSelectMissionNum;	
	int		t_qp					=	UIManager.instance.m_nSelectQuestNum;
	
	List<HeroClass>	t_PartyList		= 	PartyManager.instance.GetPartyList();	
	MissionClass	t_Mission = MissionQuestManager.instance.GetMission(t_hp);
	if(t_Mission.m_sType == "S")
	{
		ServerManager.instance.SCall_SpecialBattleData( t_hp, t_qp, t_PartyList[5].m_sMemCD, this.gameObject, "Receive_BattleData" );
	}
	else
	{
		ServerManager.instance.SCall_BattleData2( t_hp, t_qp, t_PartyList[5].m_sMemCD, this.gameObject, "Receive_BattleData" );
	}
}

	/// <summary>
	/// Handles the battle reply. "1" fills the party, quest, stages, enemies and result data, then
	/// starts atlas loading. "-14" shows mana recovery, "0" logs in again, and anything else, or an
	/// empty reply, shows the retry popup.
	/// </summary>
	private	void	Receive_BattleData(string result)
	{
		StopTimeOut();
		
		// Clearing the guard here lets the player press enter again after a failed or cancelled
		// attempt.
		m_bEnterBTNClick	=	false;
		
		m_nCurrentMana	=	0;
		
		if( result != string.Empty )
		{
			JsonData	WebData_JSON = JsonMapper.ToObject(result);

			if( WebData_JSON["result"].ToString() == "1" )
			{
				// The result string is stored before parsing further, so the reply LoadResource
				// later saves is the one parsed here.
				PageManager.instance.DeleteAllHeroThumbnail();
				
				m_strBattleData	=	result;
				
				dbAccess	t_Db	=	dbAccess.instance;
			
				// Mana is held in the field and written to the player data only after SetMana near
				// the end of this branch.
				m_nCurrentMana			=	CMFunction.GetJsonStringToInt(WebData_JSON["mem_data"]["curr_mana"].ToString().Trim());			//	갱신된 현재마나 !!
				CMData.instance.mPlayerInfo.m_nCurrentCrystal		=	CMFunction.GetJsonStringToInt(WebData_JSON["mem_data"]["mem_crystal"].ToString().Trim());	//	갱신된 시크리얼값 !!
				
				List<HeroClass>	t_HeroClassList	=	PartyManager.instance.GetPartyList();
				
				// In the tutorial quest (option "Y", mission 1, quest 1), slots 0 to 5 are filled
				// with fixed heroes chosen by main character 1, 2 or 3, and the server's
				// fighter_data is not read. Slots 3 to 5 are the same for every character.
				if( CMDefineData.OPT_Game_tuto == "Y" && UIManager.instance.m_nSelectMissionNum == 1 && UIManager.instance.m_nSelectQuestNum == 1 )
				{
					if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
					{
						t_HeroClassList[0].m_nMyHeroSQ = 1;
						
						t_HeroClassList[0].m_nHeroSQ = 1;
						t_HeroClassList[0].m_sHeroID = "F_ceasar_01_T3";
						t_HeroClassList[0].m_nHeroNameSQ = 100000;
						
						t_HeroClassList[0].m_sAtt = "F";
						
						t_HeroClassList[0].m_nClassLV = 2;
						
						t_HeroClassList[0].m_nSkillIndex = 1;
						t_HeroClassList[0].m_nLeaderSkillIndex = 0;
						t_HeroClassList[0].m_nSkillLV = 1;
						
						t_HeroClassList[0].m_nHP = 65;
						t_HeroClassList[0].m_nATK = 42;
						t_HeroClassList[0].m_nRecup = 11;
						
						t_HeroClassList[1].m_nMyHeroSQ = 2;
						t_HeroClassList[1].m_nHeroSQ = 53;
						t_HeroClassList[1].m_sHeroID = "W_dongdong_01_T4";
						t_HeroClassList[1].m_nHeroNameSQ = 100052;
						
						t_HeroClassList[1].m_sAtt = "W";
						
						t_HeroClassList[1].m_nClassLV = 1;
						
						t_HeroClassList[1].m_nSkillIndex = 0;
						t_HeroClassList[1].m_nLeaderSkillIndex = 0;
						t_HeroClassList[1].m_nSkillLV = 0;
						
						t_HeroClassList[1].m_nHP = 71;
						t_HeroClassList[1].m_nATK = 36;
						t_HeroClassList[1].m_nRecup = 11;
						
						t_HeroClassList[2].m_nMyHeroSQ = 3;
						t_HeroClassList[2].m_nHeroSQ = 55;
						t_HeroClassList[2].m_sHeroID = "T_dongdong_01_T4";
						t_HeroClassList[2].m_nHeroNameSQ = 100054;
						
						t_HeroClassList[2].m_sAtt = "T";
						
						t_HeroClassList[2].m_nClassLV = 1;
						
						t_HeroClassList[2].m_nSkillIndex = 0;
						t_HeroClassList[2].m_nLeaderSkillIndex = 0;
						t_HeroClassList[2].m_nSkillLV = 0;
						
						t_HeroClassList[2].m_nHP = 71;
						t_HeroClassList[2].m_nATK = 36;
						t_HeroClassList[2].m_nRecup = 11;
					}
					else if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
					{
						t_HeroClassList[0].m_nMyHeroSQ = 1;
						
						t_HeroClassList[0].m_nHeroSQ = 11;
						t_HeroClassList[0].m_sHeroID = "W_william_01_T3";
						t_HeroClassList[0].m_nHeroNameSQ = 100010;
						
						t_HeroClassList[0].m_sAtt = "W";
						
						t_HeroClassList[0].m_nClassLV = 2;
						
						t_HeroClassList[0].m_nSkillIndex = 2;
						t_HeroClassList[0].m_nLeaderSkillIndex = 69;
						t_HeroClassList[0].m_nSkillLV = 1;
						
						t_HeroClassList[0].m_nHP = 62;
						t_HeroClassList[0].m_nATK = 42;
						t_HeroClassList[0].m_nRecup = 11;
						
						t_HeroClassList[1].m_nMyHeroSQ = 2;
						t_HeroClassList[1].m_nHeroSQ = 51;
						t_HeroClassList[1].m_sHeroID = "F_dongdong_01_T4";
						t_HeroClassList[1].m_nHeroNameSQ = 100050;
						
						t_HeroClassList[1].m_sAtt = "F";
						
						t_HeroClassList[1].m_nClassLV = 1;
						
						t_HeroClassList[1].m_nSkillIndex = 0;
						t_HeroClassList[1].m_nLeaderSkillIndex = 0;
						t_HeroClassList[1].m_nSkillLV = 0;
						
						t_HeroClassList[1].m_nHP = 39;
						t_HeroClassList[1].m_nATK = 42;
						t_HeroClassList[1].m_nRecup = 9;
						
						t_HeroClassList[2].m_nMyHeroSQ = 3;
						t_HeroClassList[2].m_nHeroSQ = 55;
						t_HeroClassList[2].m_sHeroID = "T_dongdong_01_T4";
						t_HeroClassList[2].m_nHeroNameSQ = 100054;
						
						t_HeroClassList[2].m_sAtt = "T";
						
						t_HeroClassList[2].m_nClassLV = 1;
						
						t_HeroClassList[2].m_nSkillIndex = 0;
						t_HeroClassList[2].m_nLeaderSkillIndex = 0;
						t_HeroClassList[2].m_nSkillLV = 0;
						
						t_HeroClassList[2].m_nHP = 71;
						t_HeroClassList[2].m_nATK = 36;
						t_HeroClassList[2].m_nRecup = 11;
					}
					else if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
					{
						t_HeroClassList[0].m_nMyHeroSQ = 1;
						
						t_HeroClassList[0].m_nHeroSQ = 178;
						t_HeroClassList[0].m_sHeroID = "T_robin_01_T4";
						t_HeroClassList[0].m_nHeroNameSQ = 100177;
						
						t_HeroClassList[0].m_sAtt = "T";
						
						t_HeroClassList[0].m_nClassLV = 2;
						
						t_HeroClassList[0].m_nSkillIndex = 3;
						t_HeroClassList[0].m_nLeaderSkillIndex = 0;
						t_HeroClassList[0].m_nSkillLV = 1;
						
						t_HeroClassList[0].m_nHP = 62;
						t_HeroClassList[0].m_nATK = 42;
						t_HeroClassList[0].m_nRecup = 11;
						
						t_HeroClassList[1].m_nMyHeroSQ = 2;
						t_HeroClassList[1].m_nHeroSQ = 51;
						t_HeroClassList[1].m_sHeroID = "F_dongdong_01_T4";
						t_HeroClassList[1].m_nHeroNameSQ = 100050;
						
						t_HeroClassList[1].m_sAtt = "F";
						
						t_HeroClassList[1].m_nClassLV = 1;
						
						t_HeroClassList[1].m_nSkillIndex = 0;
						t_HeroClassList[1].m_nLeaderSkillIndex = 0;
						t_HeroClassList[1].m_nSkillLV = 0;
						
						t_HeroClassList[1].m_nHP = 39;
						t_HeroClassList[1].m_nATK = 42;
						t_HeroClassList[1].m_nRecup = 9;
						
						t_HeroClassList[2].m_nMyHeroSQ = 3;
						t_HeroClassList[2].m_nHeroSQ = 53;
						t_HeroClassList[2].m_sHeroID = "W_dongdong_01_T4";
						t_HeroClassList[2].m_nHeroNameSQ = 100052;
						
						t_HeroClassList[2].m_sAtt = "W";
						
						t_HeroClassList[2].m_nClassLV = 1;
						
						t_HeroClassList[2].m_nSkillIndex = 0;
						t_HeroClassList[2].m_nLeaderSkillIndex = 0;
						t_HeroClassList[2].m_nSkillLV = 0;
						
						t_HeroClassList[2].m_nHP = 71;
						t_HeroClassList[2].m_nATK = 36;
						t_HeroClassList[2].m_nRecup = 11;
					}
					
					t_HeroClassList[3].m_nMyHeroSQ = 4;
					t_HeroClassList[3].m_nHeroSQ = 57;
					t_HeroClassList[3].m_sHeroID = "L_dongdong_01_T4";
					t_HeroClassList[3].m_nHeroNameSQ = 100056;
					
					t_HeroClassList[3].m_sAtt = "L";
					
					t_HeroClassList[3].m_nClassLV = 1;
					
					t_HeroClassList[3].m_nSkillIndex = 0;
					t_HeroClassList[3].m_nLeaderSkillIndex = 0;
					t_HeroClassList[3].m_nSkillLV = 0;
					
					t_HeroClassList[3].m_nHP = 93;
					t_HeroClassList[3].m_nATK = 93;
					t_HeroClassList[3].m_nRecup = 10;
					
					t_HeroClassList[4].m_nMyHeroSQ = 4;
					t_HeroClassList[4].m_nHeroSQ = 59;
					t_HeroClassList[4].m_sHeroID = "D_dongdong_01_T4";
					t_HeroClassList[4].m_nHeroNameSQ = 100058;
					
					t_HeroClassList[4].m_sAtt = "D";
					
					t_HeroClassList[4].m_nClassLV = 1;
					
					t_HeroClassList[4].m_nSkillIndex = 0;
					t_HeroClassList[4].m_nLeaderSkillIndex = 0;
					t_HeroClassList[4].m_nSkillLV = 0;
					
					t_HeroClassList[4].m_nHP = 41;
					t_HeroClassList[4].m_nATK = 43;
					t_HeroClassList[4].m_nRecup = 8;
					
					t_HeroClassList[5].m_nMyHeroSQ = 5;
					t_HeroClassList[5].m_nHeroSQ = 1;
					t_HeroClassList[5].m_sHeroID = "F_ceasar_01_T3";
					t_HeroClassList[5].m_nHeroNameSQ = 100000;
					
					t_HeroClassList[5].m_sAtt = "F";
					
					t_HeroClassList[5].m_nClassLV = 2;
					
					t_HeroClassList[5].m_nSkillIndex = 1;
					t_HeroClassList[5].m_nLeaderSkillIndex = 0;
					t_HeroClassList[5].m_nSkillLV = 1;
					
					t_HeroClassList[5].m_nHP = 65;
					t_HeroClassList[5].m_nATK = 42;
					t_HeroClassList[5].m_nRecup = 11;
					
					// Slot 5 gets the player's own member code in the tutorial.
					t_HeroClassList[5].m_sMemCD = CMData.instance.mPlayerInfo.m_sUserCode;
				}
				else
				{
					// Outside the tutorial, each slot id in mem_data is matched against
					// fighter_data. The matching entry's stats and skill indices go into the slot,
					// and its server skill values are written into the SkillClass that
					// SkillManager returns.
					int	t_curSqmhrosq	=	CMFunction.GetJsonStringToInt(WebData_JSON["mem_data"]["slot_ld_mhro_sq"].ToString().Trim());	//	리드
					
					// Unlike slots 1 to 4, a zero leader id leaves slot 0 as it was instead of
					// marking it empty.
					if( t_curSqmhrosq != 0 )
					{
						for( int i=0; i<WebData_JSON["fighter_data"].Count; i++ )
						{
							if( t_curSqmhrosq == CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["mhro_sq"].ToString().Trim()) )
							{
								t_HeroClassList[0].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(WebData_JSON["fighter_data"][i]["mhro_sq"].ToString().Trim());
								
								t_HeroClassList[0].m_nHeroSQ = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["hro_sq"].ToString().Trim());

								t_HeroClassList[0].m_nSkillLV = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["curr_skl_lv"].ToString().Trim());
								
								t_HeroClassList[0].m_nHP = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["t_hp"].ToString().Trim());
								t_HeroClassList[0].m_nATK = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["t_atk"].ToString().Trim());
								t_HeroClassList[0].m_nRecup = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["t_heal"].ToString().Trim());
								
								
								t_HeroClassList[0].m_nSkillIndex = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_sq"].ToString().Trim());
								t_HeroClassList[0].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["ldr_skl_sq"].ToString().Trim());
								
								//----------------------	기본
								if( t_HeroClassList[0].m_nSkillIndex > 0 )
								{
	
									SkillClass t_skillinfo	=	SkillManager.instance.GetNormalSkill( t_HeroClassList[0].m_nSkillIndex );
									
									if( t_skillinfo != null )
									{
										t_skillinfo.m_nSkillTurn			=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										t_skillinfo.m_sSkillType			=	WebData_JSON["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										t_skillinfo.m_nSkillCalculateOption	=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										t_skillinfo.m_nSkillEffectValue 	=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										t_skillinfo.m_nSkillContinueTurn 	=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}
								
								//	리더기술.
								if( t_HeroClassList[0].m_nLeaderSkillIndex > 0 )
								{
									SkillClass t_skillinfo	=	SkillManager.instance.GetLeaderSkill( t_HeroClassList[0].m_nLeaderSkillIndex );
									
									if( t_skillinfo != null )
									{
										t_skillinfo.m_nSkillTurn			=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["ldr_skl_turn"].ToString().Trim());
										
										t_skillinfo.m_sSkillType			=	WebData_JSON["fighter_data"][i]["ldr_skl_type"].ToString().Trim();
										t_skillinfo.m_nSkillCalculateOption	=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["ldr_skl_cal_op"].ToString().Trim());
										t_skillinfo.m_nSkillEffectValue 	=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["ldr_skl_efct_val"].ToString().Trim());
										t_skillinfo.m_nSkillContinueTurn 	=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["ldr_skl_dot_turn"].ToString().Trim());
									}
								}
								
								// The first matching fighter entry wins; later entries with the
								// same id are ignored.
								break;
							}
						}
					}
					//-----------------------------
					int	t_curSqmhrosq2	=	CMFunction.GetJsonStringToInt(WebData_JSON["mem_data"]["slot_mhro_2_sq"].ToString().Trim());
					
					if( t_curSqmhrosq2 != 0 )
					{
						
						for( int i=0; i<WebData_JSON["fighter_data"].Count; i++ )
						{
							if( t_curSqmhrosq2 == CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["mhro_sq"].ToString().Trim()) )
							{
								t_HeroClassList[1].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(WebData_JSON["fighter_data"][i]["mhro_sq"].ToString().Trim());
								
								t_HeroClassList[1].m_nHeroSQ = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["hro_sq"].ToString().Trim());

								t_HeroClassList[1].m_nSkillLV = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["curr_skl_lv"].ToString().Trim());
								
								t_HeroClassList[1].m_nHP = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["t_hp"].ToString().Trim());
								t_HeroClassList[1].m_nATK = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["t_atk"].ToString().Trim());
								t_HeroClassList[1].m_nRecup = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["t_heal"].ToString().Trim());
								
								
								t_HeroClassList[1].m_nSkillIndex = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_sq"].ToString().Trim());
								t_HeroClassList[1].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["ldr_skl_sq"].ToString().Trim());
								
								//----------------------	기본
								if( t_HeroClassList[1].m_nSkillIndex > 0 )
								{
	
									SkillClass t_skillinfo	=	SkillManager.instance.GetNormalSkill( t_HeroClassList[1].m_nSkillIndex );
									
									if( t_skillinfo != null )
									{
										t_skillinfo.m_nSkillTurn			=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										t_skillinfo.m_sSkillType			=	WebData_JSON["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										t_skillinfo.m_nSkillCalculateOption	=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										t_skillinfo.m_nSkillEffectValue 	=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										t_skillinfo.m_nSkillContinueTurn 	=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}
								break;
							}
						}
					}
					else
					{
						t_HeroClassList[1].m_nMyHeroSQ	=	0;		//	0 번이면 처리하지 않는걸루~
					}
					//-------------
					int	t_curSqmhrosq3	=	CMFunction.GetJsonStringToInt(WebData_JSON["mem_data"]["slot_mhro_3_sq"].ToString().Trim());
					
					if( t_curSqmhrosq3 != 0 )
					{
						
						for( int i=0; i<WebData_JSON["fighter_data"].Count; i++ )
						{
							if( t_curSqmhrosq3 == CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["mhro_sq"].ToString().Trim()) )
							{
								t_HeroClassList[2].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(WebData_JSON["fighter_data"][i]["mhro_sq"].ToString().Trim());
								
								t_HeroClassList[2].m_nHeroSQ = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["hro_sq"].ToString().Trim());

								t_HeroClassList[2].m_nSkillLV = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["curr_skl_lv"].ToString().Trim());
								
								t_HeroClassList[2].m_nHP = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["t_hp"].ToString().Trim());
								t_HeroClassList[2].m_nATK = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["t_atk"].ToString().Trim());
								t_HeroClassList[2].m_nRecup = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["t_heal"].ToString().Trim());
								
								t_HeroClassList[2].m_nSkillIndex = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_sq"].ToString().Trim());
								t_HeroClassList[2].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["ldr_skl_sq"].ToString().Trim());
								
								
								//----------------------	기본
								if( t_HeroClassList[2].m_nSkillIndex > 0 )
								{
	
									SkillClass t_skillinfo	=	SkillManager.instance.GetNormalSkill( t_HeroClassList[2].m_nSkillIndex );
									
									if( t_skillinfo != null )
									{
										t_skillinfo.m_nSkillTurn			=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										t_skillinfo.m_sSkillType			=	WebData_JSON["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										t_skillinfo.m_nSkillCalculateOption	=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										t_skillinfo.m_nSkillEffectValue 	=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										t_skillinfo.m_nSkillContinueTurn 	=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}
								break;
							}
						}
					}
					else
					{
						t_HeroClassList[2].m_nMyHeroSQ	=	0;		//	0 번이면 처리하지 않는걸루~
					}
					//-------------
					int	t_curSqmhrosq4	=	CMFunction.GetJsonStringToInt(WebData_JSON["mem_data"]["slot_mhro_4_sq"].ToString().Trim());
					
					if( t_curSqmhrosq4 != 0 )
					{
						
						for( int i=0; i<WebData_JSON["fighter_data"].Count; i++ )
						{
							if( t_curSqmhrosq4 == CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["mhro_sq"].ToString().Trim()) )
							{
								t_HeroClassList[3].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(WebData_JSON["fighter_data"][i]["mhro_sq"].ToString().Trim());
								
								t_HeroClassList[3].m_nHeroSQ = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["hro_sq"].ToString().Trim());

								t_HeroClassList[3].m_nSkillLV = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["curr_skl_lv"].ToString().Trim());
								
								t_HeroClassList[3].m_nHP = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["t_hp"].ToString().Trim());
								t_HeroClassList[3].m_nATK = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["t_atk"].ToString().Trim());
								t_HeroClassList[3].m_nRecup = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["t_heal"].ToString().Trim());
								
								t_HeroClassList[3].m_nSkillIndex = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_sq"].ToString().Trim());
								t_HeroClassList[3].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["ldr_skl_sq"].ToString().Trim());
								
								//----------------------	기본
								if( t_HeroClassList[3].m_nSkillIndex > 0 )
								{
	
									SkillClass t_skillinfo	=	SkillManager.instance.GetNormalSkill( t_HeroClassList[3].m_nSkillIndex );
									
									if( t_skillinfo != null )
									{
										t_skillinfo.m_nSkillTurn			=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										t_skillinfo.m_sSkillType			=	WebData_JSON["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										t_skillinfo.m_nSkillCalculateOption	=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										t_skillinfo.m_nSkillEffectValue 	=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										t_skillinfo.m_nSkillContinueTurn 	=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}
								break;
							}
						}
					}
					else
					{
						t_HeroClassList[3].m_nMyHeroSQ	=	0;		//	0 번이면 처리하지 않는걸루~
					}
					//-------------
					int	t_curSqmhrosq5	=	CMFunction.GetJsonStringToInt(WebData_JSON["mem_data"]["slot_mhro_5_sq"].ToString().Trim());
					
					if( t_curSqmhrosq5 != 0 )
					{
						
						for( int i=0; i<WebData_JSON["fighter_data"].Count; i++ )
						{
							if( t_curSqmhrosq5 == CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["mhro_sq"].ToString().Trim()) )
							{
								t_HeroClassList[4].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(WebData_JSON["fighter_data"][i]["mhro_sq"].ToString().Trim());
								
								t_HeroClassList[4].m_nHeroSQ = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["hro_sq"].ToString().Trim());

								t_HeroClassList[4].m_nSkillLV = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["curr_skl_lv"].ToString().Trim());
								
								t_HeroClassList[4].m_nHP = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["t_hp"].ToString().Trim());
								t_HeroClassList[4].m_nATK = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["t_atk"].ToString().Trim());
								t_HeroClassList[4].m_nRecup = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["t_heal"].ToString().Trim());
								
								t_HeroClassList[4].m_nSkillIndex = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_sq"].ToString().Trim());
								t_HeroClassList[4].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["ldr_skl_sq"].ToString().Trim());
								
								//----------------------	기본
								if( t_HeroClassList[4].m_nSkillIndex > 0 )
								{
	
									SkillClass t_skillinfo	=	SkillManager.instance.GetNormalSkill( t_HeroClassList[4].m_nSkillIndex );
									
									if( t_skillinfo != null )
									{
										t_skillinfo.m_nSkillTurn			=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										t_skillinfo.m_sSkillType			=	WebData_JSON["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										t_skillinfo.m_nSkillCalculateOption	=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										t_skillinfo.m_nSkillEffectValue 	=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										t_skillinfo.m_nSkillContinueTurn 	=	CMFunction.GetJsonStringToInt(WebData_JSON["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}
								break;
							}
						}
					}
					else
					{
						t_HeroClassList[4].m_nMyHeroSQ	=	0;		//	0 번이면 처리하지 않는걸루~
					}
					
					//	6번째 용병은 서버에서 리스트로 보내주지 않는다..
				}
				
				//	결과 코드를 결과 매달라로 보낸다.

				ResultDataManager.instance.ResultCode			= 	WebData_JSON["bt_uuid"].ToString().Trim();
				

				int	a_qp	=	UIManager.instance.m_nSelectQuestNum;
				// The selected quest's record is updated in place. t_quests further down fetches
				// the same quest number again for the database update and the mana cost.
				QuestClass	t_quest = MissionQuestManager.instance.GetQuest(a_qp) ;
				
				t_quest.m_sType		= WebData_JSON["qst_data"]["qst_attr"].ToString().Trim();					//	전투 속성 A:공격 B:BOSS D:방어 H:치유
				t_quest.m_sRule		= WebData_JSON["qst_data"]["qst_rule_op"].ToString().Trim();				//	룰타입 1:이동. 6:인카운트
				t_quest.m_nUseMana	= CMFunction.GetJsonStringToInt(WebData_JSON["qst_data"]["enter_mana"].ToString().Trim());			// 입장마나
				t_quest.m_nStageCount	= CMFunction.GetJsonStringToInt(WebData_JSON["qst_data"]["stg_cnt"].ToString().Trim());			// 스테이지개수
				
				ResultDataManager.instance.m_nMercRewrdPoint			= CMFunction.GetJsonStringToInt(WebData_JSON["qst_data"]["hs_rewrd_point"].ToString().Trim());			// 결과 매달라에 보내질 임시 저장값.
				
				// The stage list is rebuilt from stg_data, in reply order.
				MissionQuestManager.instance.ClearStageList();
				
				for( int i=0; i<WebData_JSON["stg_data"].Count; i++ )
				{
					StageClass t_stageclass = new StageClass();
					
					t_stageclass.m_nStageNB			= CMFunction.GetJsonStringToInt(WebData_JSON["stg_data"][i]["stg_no"].ToString().Trim());
					t_stageclass.m_sBoss			= WebData_JSON["stg_data"][i]["boss_yn"].ToString().Trim();
					t_stageclass.m_nAppearEnemy		= CMFunction.GetJsonStringToInt(WebData_JSON["stg_data"][i]["appr_hro_cnt"].ToString().Trim());
					t_stageclass.m_nDropGold		= CMFunction.GetJsonStringToInt(WebData_JSON["stg_data"][i]["drop_gold"].ToString().Trim());
					t_stageclass.m_nKillGold		= CMFunction.GetJsonStringToInt(WebData_JSON["stg_data"][i]["hro_kill_gold"].ToString().Trim());	//	hro_kill_gold
					t_stageclass.m_sStageBG			= WebData_JSON["stg_data"][i]["stg_bg"].ToString().Trim();
					
					MissionQuestManager.instance.AddStage(t_stageclass);
				}
				//	--------------- 적군 수신.
				EnemyManager.instance.ClearEnemyList();
				// Each enemy is parsed into a temporary hero, then copied onto a virtual hero
				// loaded by hero id. Entries whose lookup fails are dropped, so the enemy list can
				// be shorter than hero_data, and LoadResource loads only what is kept.
				for( int i=0; i<WebData_JSON["hero_data"].Count; i++ )
				{
					HeroClass	t_Hero = new HeroClass();
					t_Hero.m_nStageNo		= 	CMFunction.GetJsonStringToInt(WebData_JSON["hero_data"][i]["stg_no"].ToString().Trim());
					t_Hero.m_nHeroSQ		= 	CMFunction.GetJsonStringToInt(WebData_JSON["hero_data"][i]["hro_sq"].ToString().Trim());
					t_Hero.m_nLV			= 	CMFunction.GetJsonStringToInt(WebData_JSON["hero_data"][i]["curr_lv"].ToString().Trim());
					t_Hero.m_sDropYN		= 	WebData_JSON["hero_data"][i]["drop_state"].ToString().Trim();
					t_Hero.m_nDropGold		= 	CMFunction.GetJsonStringToInt(WebData_JSON["hero_data"][i]["drop_gold"].ToString().Trim());
					t_Hero.m_sHeroID		= 	WebData_JSON["hero_data"][i]["hro_id"].ToString().Trim();
					t_Hero.m_nHeroNameSQ	= 	CMFunction.GetJsonStringToInt(WebData_JSON["hero_data"][i]["hro_nm_sq"].ToString().Trim());
					t_Hero.m_sAtt			= 	WebData_JSON["hero_data"][i]["attr_cd_no"].ToString().Trim();
					t_Hero.m_nClassLV		= 	CMFunction.GetJsonStringToInt(WebData_JSON["hero_data"][i]["cls_lv_no"].ToString().Trim());
					t_Hero.m_sTribeType		= 	WebData_JSON["hero_data"][i]["tribe_type_no"].ToString().Trim();	//	편성하면 적군 기습타입
					t_Hero.m_sTendencyType	= 	WebData_JSON["hero_data"][i]["cls_type_no"].ToString().Trim();
					t_Hero.m_sSex			= 	WebData_JSON["hero_data"][i]["hro_sex"].ToString().Trim();
					t_Hero.m_nEnemyATKTurn	= 	CMFunction.GetJsonStringToInt(WebData_JSON["hero_data"][i]["atk_turn"].ToString().Trim());
					t_Hero.m_sEnemySizeType	= 	WebData_JSON["hero_data"][i]["enmy_pos"].ToString().Trim();
					t_Hero.m_sAtlasName		= 	WebData_JSON["hero_data"][i]["atlas_nm"].ToString().Trim();
					
					t_Hero.m_nHP			= 	CMFunction.GetJsonStringToInt(WebData_JSON["hero_data"][i]["curr_hp"].ToString().Trim());
					t_Hero.m_nATK			= 	CMFunction.GetJsonStringToInt(WebData_JSON["hero_data"][i]["curr_atk"].ToString().Trim());
					t_Hero.m_nRecup			= 	CMFunction.GetJsonStringToInt(WebData_JSON["hero_data"][i]["curr_heal"].ToString().Trim());
					t_Hero.m_nDEF			= 	CMFunction.GetJsonStringToInt(WebData_JSON["hero_data"][i]["curr_def"].ToString().Trim());
					
	//	원본 영웅정보 가저온다.---------
					HeroClass	t_virtualHero	=	InventoryManager.instance.DBLoad_VirtualHero_One( t_Hero.m_nHeroSQ );
					
					if( t_virtualHero != null )
					{
						t_virtualHero.m_nStageNo			=	t_Hero.m_nStageNo;
						t_virtualHero.m_nHeroSQ			=	t_Hero.m_nHeroSQ;
						t_virtualHero.m_sDropYN			=	t_Hero.m_sDropYN;
						t_virtualHero.m_nDropGold			=	t_Hero.m_nDropGold;

						t_virtualHero.m_nLV					= 	t_Hero.m_nLV;
						t_virtualHero.m_sHeroID				= 	t_Hero.m_sHeroID;
						t_virtualHero.m_nHeroNameSQ		= 	t_Hero.m_nHeroNameSQ;
						t_virtualHero.m_sAtt				= 	t_Hero.m_sAtt;
						t_virtualHero.m_nClassLV			= 	t_Hero.m_nClassLV;
						t_virtualHero.m_sTribeType			= 	t_Hero.m_sTribeType;	//	편성하면 적군 기습타입
						t_virtualHero.m_sTendencyType	=	t_Hero.m_sTendencyType;
						t_virtualHero.m_sSex				= 	t_Hero.m_sSex;
						t_virtualHero.m_nEnemyATKTurn		= 	t_Hero.m_nEnemyATKTurn;
						t_virtualHero.m_sEnemySizeType		= 	t_Hero.m_sEnemySizeType;
						t_virtualHero.m_sAtlasName			= 	t_Hero.m_sAtlasName;

				//	--------------------	수정분.
						t_virtualHero.m_nHP				=	t_Hero.m_nHP;
						t_virtualHero.m_nATK				=	t_Hero.m_nATK;
						t_virtualHero.m_nRecup				=	t_Hero.m_nRecup;
						t_virtualHero.m_nDEF				=	t_Hero.m_nDEF;
						
						
						// Tutorial enemies are weakened by integer division: for example HP 100
						// becomes 33, ATK 45 becomes 22 and DEF 9 becomes 4.
						if( CMDefineData.OPT_Game_tuto == "Y" && UIManager.instance.m_nSelectMissionNum == 1 && UIManager.instance.m_nSelectQuestNum == 1 )
						{
							t_virtualHero.m_nHP		= 	t_Hero.m_nHP / 3;
							t_virtualHero.m_nATK	= 	t_Hero.m_nATK / 2;
							t_virtualHero.m_nDEF	= 	t_Hero.m_nDEF / 2;
						}
						
						EnemyManager.instance.AddEnemyList( t_virtualHero );
					}
					
				}
				
				//--------------
				ResultDataManager.instance.m_BattleData.Init();
				// battle_data
				ResultDataManager.instance.m_BattleData.m_nClearQuestCount	=	CMFunction.GetJsonStringToInt(WebData_JSON["battle_data"]["clr_qst_cnt"].ToString().Trim());
				ResultDataManager.instance.m_BattleData.m_sMissionClear		=	WebData_JSON["battle_data"]["mission_clear"].ToString().Trim();
				ResultDataManager.instance.m_BattleData.m_nBT_Gold			=	CMFunction.GetJsonStringToInt(WebData_JSON["battle_data"]["bt_gold"].ToString().Trim());
				ResultDataManager.instance.m_BattleData.m_nBT_Crystal		=	CMFunction.GetJsonStringToInt(WebData_JSON["battle_data"]["bt_crystal"].ToString().Trim());
				ResultDataManager.instance.m_BattleData.m_nBT_Exp			=	CMFunction.GetJsonStringToInt(WebData_JSON["battle_data"]["bt_exp"].ToString().Trim());
				
				//	결과 저장소를 준비한다.
				ResultDataManager.instance.m_ResultData.Init();
				//	결과 매달라의 처리할 내용은 mem_result_data 만이다.---------값들.
				ResultDataManager.instance.m_ResultData.m_nFinalLV				= 	CMFunction.GetJsonStringToInt(WebData_JSON["mem_result_data"]["mem_exp_sq"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalExp				= 	CMFunction.GetJsonStringToInt(WebData_JSON["mem_result_data"]["mem_exp"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalMaxExp			= 	CMFunction.GetJsonStringToInt(WebData_JSON["mem_result_data"]["curr_max_exp"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalMaxMana			= 	CMFunction.GetJsonStringToInt(WebData_JSON["mem_result_data"]["max_mana"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalQuestRank		= 	CMFunction.GetJsonStringToInt(WebData_JSON["mem_result_data"]["mem_curr_rank"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalMissionSQ		= 	CMFunction.GetJsonStringToInt(WebData_JSON["mem_result_data"]["mem_curr_mis"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalQuestSQ			= 	CMFunction.GetJsonStringToInt(WebData_JSON["mem_result_data"]["mem_curr_qst"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalMaxFndCount		= 	CMFunction.GetJsonStringToInt(WebData_JSON["mem_result_data"]["max_fnd_cnt"].ToString().Trim());
				
				ResultDataManager.instance.m_ResultData.m_nFinalGold			= 	CMFunction.GetJsonStringToInt(WebData_JSON["mem_result_data"]["mem_gold"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalCrystal			= 	CMFunction.GetJsonStringToInt(WebData_JSON["mem_result_data"]["mem_crystal"].ToString().Trim());
				
				
				//	이번에 획득한 용병에 대한 경험치 처리 값들
				ResultDataManager.instance.ClearDropHero();
				
				// Dropped heroes are built the same way, onto a virtual hero loaded by hero id,
				// and flagged as new. Entries whose lookup fails are left out of the drop list.
				for( int i=0; i<WebData_JSON["thero_result_data"].Count; i++ )
				{
					HeroClass t_HeroClass = new HeroClass();
					
					t_HeroClass.m_nTMP_SQ				=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["thro_sq"].ToString().Trim());
					t_HeroClass.m_nHeroSQ				=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["hro_sq"].ToString().Trim());
					t_HeroClass.m_sHeroID				=	WebData_JSON["thero_result_data"][i]["hro_id"].ToString().Trim();
					t_HeroClass.m_sHeroName				=	WebData_JSON["thero_result_data"][i]["hro_nm"].ToString().Trim();
					t_HeroClass.m_sLvUpTypeNo			=	WebData_JSON["thero_result_data"][i]["lv_up_type_no"].ToString().Trim();
					t_HeroClass.m_nLV					=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["curr_lv"].ToString().Trim());
					t_HeroClass.m_nMaxLV				=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["max_lv"].ToString().Trim());
					t_HeroClass.m_nCurrentExp			=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["curr_exp"].ToString().Trim());
					t_HeroClass.m_nMaxExp				=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["max_exp"].ToString().Trim());
					t_HeroClass.m_nSkillLV				=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["curr_skl_lv"].ToString().Trim());
					t_HeroClass.m_nCost					=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["curr_cost"].ToString().Trim());
					t_HeroClass.m_nMaxSocket			=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["sok_cnt"].ToString().Trim());
					t_HeroClass.m_nSocket1_HeroSQ		=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["sok_1_mhro_sq"].ToString().Trim());
					t_HeroClass.m_nSocket2_HeroSQ		=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["sok_2_mhro_sq"].ToString().Trim());
					t_HeroClass.m_nSocket3_HeroSQ		=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["sok_3_mhro_sq"].ToString().Trim());
					t_HeroClass.m_nSocket4_HeroSQ		=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["sok_4_mhro_sq"].ToString().Trim());
					t_HeroClass.m_nSocket5_HeroSQ		=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["sok_5_mhro_sq"].ToString().Trim());
					t_HeroClass.m_nSellCost				=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["sell_money"].ToString().Trim());
					t_HeroClass.m_nHP					=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["curr_hp"].ToString().Trim());
					t_HeroClass.m_nATK					=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["curr_atk"].ToString().Trim());
					t_HeroClass.m_nRecup				=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["curr_heal"].ToString().Trim());
					t_HeroClass.m_nAddHP				=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["ad_hp"].ToString().Trim());
					t_HeroClass.m_nAddATK				=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["ad_atk"].ToString().Trim());
					t_HeroClass.m_nAddRecup				=	CMFunction.GetJsonStringToInt(WebData_JSON["thero_result_data"][i]["ad_heal"].ToString().Trim());
					
					// 원본 영웅정보 가저온다.---------
					HeroClass	t_virtualHero		=	InventoryManager.instance.DBLoad_VirtualHero_One( t_HeroClass.m_nHeroSQ );
					
					if( t_virtualHero != null )
					{
						t_virtualHero.m_nTMP_SQ				=	t_HeroClass.m_nTMP_SQ;
						
						t_virtualHero.m_nHeroSQ				=	t_HeroClass.m_nHeroSQ;
						t_virtualHero.m_sHeroID				=	t_HeroClass.m_sHeroID;
						t_virtualHero.m_sHeroName			=	t_HeroClass.m_sHeroName;
						t_virtualHero.m_sLvUpTypeNo			=	t_HeroClass.m_sLvUpTypeNo;
						t_virtualHero.m_nLV					=	t_HeroClass.m_nLV;
						t_virtualHero.m_nMaxLV				=	t_HeroClass.m_nMaxLV;
						t_virtualHero.m_nCurrentExp			=	t_HeroClass.m_nCurrentExp;
						t_virtualHero.m_nMaxExp				=	t_HeroClass.m_nMaxExp;
						t_virtualHero.m_nSkillLV			=	t_HeroClass.m_nSkillLV;
						t_virtualHero.m_nCost				=	t_HeroClass.m_nCost;
						t_virtualHero.m_nMaxSocket			=	t_HeroClass.m_nMaxSocket;
						t_virtualHero.m_nSocket1_HeroSQ		=	t_HeroClass.m_nSocket1_HeroSQ;
						t_virtualHero.m_nSocket2_HeroSQ		=	t_HeroClass.m_nSocket2_HeroSQ;
						t_virtualHero.m_nSocket3_HeroSQ		=	t_HeroClass.m_nSocket3_HeroSQ;
						t_virtualHero.m_nSocket4_HeroSQ		=	t_HeroClass.m_nSocket4_HeroSQ;
						t_virtualHero.m_nSocket5_HeroSQ		=	t_HeroClass.m_nSocket5_HeroSQ;
						t_virtualHero.m_nSellCost			=	t_HeroClass.m_nSellCost;
						t_virtualHero.m_nHP					=	t_HeroClass.m_nHP;
						t_virtualHero.m_nATK				=	t_HeroClass.m_nATK;
						t_virtualHero.m_nRecup				=	t_HeroClass.m_nRecup;
						t_virtualHero.m_nAddHP				=	t_HeroClass.m_nAddHP;
						t_virtualHero.m_nAddATK				=	t_HeroClass.m_nAddATK;
						t_virtualHero.m_nAddRecup			=	t_HeroClass.m_nAddRecup;
						
						//	뉴 영웅 처리
						t_virtualHero.m_bNewHero			=	true;
						
						ResultDataManager.instance.AddDropHero( t_virtualHero );
					}
				}

				int	a_qps	=	UIManager.instance.m_nSelectQuestNum;
				
				QuestClass	t_quests = MissionQuestManager.instance.GetQuest(a_qps) ;
				
				t_Db.BattleDataUpdate( t_quests );
				
				
			//	마나갯수 갱신은 별도의 필드더라 !!!
				ResultDataManager.instance.m_sManaChangeDTTM	=	WebData_JSON["mem_data"]["mana_chan_dttm"].ToString().Trim();		//	갱신분은 서버에서 준다.
				
				t_Db.UpdateUseManaChangeDTTM(ResultDataManager.instance.m_sManaChangeDTTM);		
				CMData.instance.mPlayerInfo.m_ManaChangeTime = ResultDataManager.instance.m_sManaChangeDTTM;
				
				PlayerPanelControl.instance.StartTimeControl();
				
				// An event mission with a positive entry mana charges that amount. Otherwise,
				// including when there is no event entry, the quest's enter_mana from this reply
				// is used.
				EventMissionClass	t_EventMission = MissionQuestManager.instance.GetEventMission(UIManager.instance.m_nSelectMissionNum);
				if(t_EventMission != null)
				{
					if(t_EventMission.m_nEnterMana > 0)
					{
						PlayerPanelControl.instance.SetMana(t_EventMission.m_nEnterMana);
					}
					else
					{
						PlayerPanelControl.instance.SetMana( t_quests.m_nUseMana );
					}
				}
				else{
					PlayerPanelControl.instance.SetMana( t_quests.m_nUseMana );
				}
				
				// The current mana is applied after SetMana, then written to the member record.
				CMData.instance.mPlayerInfo.m_nCurrentMana			=	m_nCurrentMana;
				CMData.instance.UpdateMember_intValue("CURR_MANA", m_nCurrentMana);
				
				// The counter and the atlas list are reset so the load pass starts at enemy 0 with
				// nothing marked as requested.
				m_nLoadResourceCount	=	0;
				LoadResourceDummyList.Clear();
				
				LoadResource();
			}
			else if( WebData_JSON["result"].ToString() == "-14" )
			{
				// Not enough mana: the bottom buttons come back and the mana recovery popup moves
				// into view. The guard was already cleared above, so enter can be pressed again.
				PageManager.instance.SetBottomBtn_Active(true);
				Page_StandBy.instance.Hide();
				
				ManaRecuPop.transform.position = new Vector3( 0f, ManaRecuPop.transform.position.y, ManaRecuPop.transform.position.z);
				ManaRecuPop.SetManaRecu();
			}
			else if( WebData_JSON["result"].ToString() == "0" )
			{
				// The guard is set again so enter cannot be pressed while the relogin resends the
				// battle request.
				m_bEnterBTNClick	= true;
				ServerManager.instance.CallServer_LiteLogin( this.gameObject, "Receive_ResultLiteLogin" );
			} 
			else
			{
				Page_StandBy.instance.Hide();
				
				
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup" );
			}
			
		}
		else
		{
			
			Page_StandBy.instance.Hide();
			
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup" );
		}
	}
	/// <summary>
	/// Resumes whichever request was interrupted by the "0" result. m_bStartBossCheck is set in
	/// ShowPartyBoss and cleared only when Receive_BossData opens the page, so once boss data has
	/// arrived, every later relogin or retry goes to the battle-data call instead.
	/// </summary>
	private	void	Receive_ResultLiteLogin()
	{
		// Both resumed requests expect the standby screen. CallServer_BossData also shows it, but
		// CallServer_BattleData does not.
		Page_StandBy.instance.Show();
		if( m_bStartBossCheck == true )
		{
			CallServer_BossData();
		}
		else
		{
			CallServer_BattleData();
		}
	}
	/// <summary>
	/// Popup retry uses the same routing as a relogin: boss data while m_bStartBossCheck is set,
	/// battle data after that.
	/// </summary>
	private	void	ClickRetry_FromPopup()
	{
		Page_StandBy.instance.Show();
		if( m_bStartBossCheck == true )
		{
			CallServer_BossData();
		}
		else
		{
			CallServer_BattleData();
		}
	}
	/// <summary>
	/// Cancel only brings back the bottom buttons. m_bStartBossCheck keeps its value, so a later
	/// retry or relogin still targets the same request.
	/// </summary>
	private	void	ClickCancel_FromPopup()
	{
		PageManager.instance.SetBottomBtn_Active(true);
	}

#endregion
	/// <summary>
	/// Called by name from another page, so NextPage can restart that page later.
	/// </summary>
	public	void	SetPrePageObjPointer(GameObject prepage)
	{
		mPrePageObjPointer = prepage;
	}

	/// <summary>
	/// Only records this page as current; layout and slides are handled in ShowPartyBossStart.
	/// </summary>
	public void StartSceneInAni()
	{
		PageManager.instance.SetNowPageName("PartyBossPanel");
	}
	
	/// <summary>
	/// Leaving through the main menu: it starts the out slide and animation and sets m_bMainNenuBTN
	/// so NextPage restarts the previous page. The destination from mMenuName opens at once, so
	/// SetMenu must be called first.
	/// </summary>
	public void StartSceneOutAni()
	{
		m_bOutPage = true;
		
		m_bMainNenuBTN	=	true;
		this.gameObject.animation.Play("PartyBossOut");
		
		ChangePage();
	}
}
