using UnityEngine;
using System.Collections;

// 파티 정보 페이지
// Shows the five party slots (slot 1 is the leader) with the party's totals. Tapping a slot opens
// Page_HeroListBox in "partyleader" or "partymember" mode; the hero chosen there comes back to
// Receive_PartyHero, and the list box slides this page in again when it closes.
public class Page_PartyInfo : MonoBehaviour {

	public GameObject mObj_Title;
	public GameObject mObj_PartyContents;
	public MultiLanguageLabel mlb_Title;

	public Obj_CharThumbnail mPartyThumbnail_1;
	public Obj_CharThumbnail mPartyThumbnail_2;
	public Obj_CharThumbnail mPartyThumbnail_3;
	public Obj_CharThumbnail mPartyThumbnail_4;
	public Obj_CharThumbnail mPartyThumbnail_5;

	public MultiLanguageLabel mlb_TotalHP;
	public MultiLanguageLabel mlb_TotalATK;
	public MultiLanguageLabel mlb_TotalREC;
	public MultiLanguageLabel mlb_TotalCost;

	public bool mIsAni;

	string mMenuName;
	int mn_SelectSlot = 0;

	static Page_PartyInfo s_instance = null;

	public static Page_PartyInfo instance {
		get {
			if( null == s_instance ) {
				s_instance = FindObjectOfType( typeof(Page_PartyInfo) ) as Page_PartyInfo;
				if( null == s_instance ) {
					Debug.Log( "Fail to get Page_PartyInfo Instance" );
				}
			}
			return s_instance;
		}
	}

	void Start () {
		mPartyThumbnail_1.SetSendMessageFunction( gameObject, "ClickPartyThumbnail", null );
		mPartyThumbnail_2.SetSendMessageFunction( gameObject, "ClickPartyThumbnail", null );
		mPartyThumbnail_3.SetSendMessageFunction( gameObject, "ClickPartyThumbnail", null );
		mPartyThumbnail_4.SetSendMessageFunction( gameObject, "ClickPartyThumbnail", null );
		mPartyThumbnail_5.SetSendMessageFunction( gameObject, "ClickPartyThumbnail", null );
	}

	Obj_CharThumbnail GetSlotThumbnail( int slot ) {
		switch( slot ) {
		case 1: return mPartyThumbnail_1;
		case 2: return mPartyThumbnail_2;
		case 3: return mPartyThumbnail_3;
		case 4: return mPartyThumbnail_4;
		case 5: return mPartyThumbnail_5;
		}
		return null;
	}

	/// <summary>
	/// Fills the five slots from the player's party (CMData.GetDeckHeroMSQ 1..5); a slot whose
	/// hero is 0 or no longer held shows an empty frame. The totals add up the heroes shown.
	/// </summary>
	public void SettingPartyHeroList() {
		int totalHP = 0;
		int totalATK = 0;
		int totalREC = 0;
		int totalCost = 0;

		mlb_Title.SetText_String( CMData.instance.GetText(100) );

		for( int slot = 1; slot <= 5; slot++ ) {
			HeroClass hero = null;
			long heroMSQ = CMData.instance.GetDeckHeroMSQ( slot );
			if( heroMSQ > 0 ) {
				hero = InventoryManager.instance.GetHero_one( heroMSQ );
			}

			Obj_CharThumbnail thumbnail = GetSlotThumbnail( slot );
			thumbnail.SettingHeroInfo( hero, false );
			// Every slot can be tapped, an empty one to fill it.
			thumbnail.SetSelectable( true );
			thumbnail.lb_InfoTxt.gameObject.SetActiveRecursively( false );

			if( hero != null ) {
				totalHP += hero.GetHeroHP();
				totalATK += hero.GetHeroATK();
				totalREC += hero.GetHeroREC();
				totalCost += hero.m_nCost;
			}
		}

		mlb_TotalHP.SetText_String( CMData.instance.GetText(91013) + " : " + totalHP );
		mlb_TotalATK.SetText_String( CMData.instance.GetText(91012) + " : " + totalATK );
		mlb_TotalREC.SetText_String( CMData.instance.GetText(91014) + " : " + totalREC );
		mlb_TotalCost.SetText_String( CMData.instance.GetText(90013) + " : " + totalCost );
	}

	/// <summary>
	/// A tapped slot is remembered, and the page slides out to the hero list box: the leader slot
	/// opens "partyleader" (a leader is always needed), the others "partymember", which also
	/// offers the empty card that takes the member out.
	/// </summary>
	void ClickPartyThumbnail( GameObject obj ) {
		if( mIsAni ) { return; }

		for( int slot = 1; slot <= 5; slot++ ) {
			if( GetSlotThumbnail( slot ).gameObject == obj ) {
				mn_SelectSlot = slot;
			}
		}

		SetMenu( mn_SelectSlot == 1 ? "partyleader" : "partymember" );
		StartSceneOutAni();
	}

	/// <summary>
	/// The hero chosen in the list box goes into the slot that was tapped and the party is saved
	/// (CMData keeps it in the member row) and sent to the server, whose member the next login
	/// reads. The empty card ("empty") takes a member out; the leader slot is never left empty.
	/// </summary>
	void Receive_PartyHero( HeroClass hero ) {
		if( hero == null || mn_SelectSlot < 1 || mn_SelectSlot > 5 ) { return; }

		long[] party = new long[5];
		for( int i = 0; i < 5; i++ ) {
			party[i] = CMData.instance.GetDeckHeroMSQ( i + 1 );
		}

		long heroMSQ = hero.m_nMyHeroSQ;
		if( hero.m_sHeroID == "empty" ) {
			if( mn_SelectSlot == 1 ) { return; }
			heroMSQ = 0;
		}

		// The leader stays leader; it changes only through the leader slot.
		if( mn_SelectSlot != 1 && heroMSQ != 0 && heroMSQ == party[0] ) { return; }

		// A hero already in another slot moves here, so no hero stands in two slots.
		for( int i = 0; i < 5; i++ ) {
			if( heroMSQ != 0 && party[i] == heroMSQ ) {
				party[i] = 0;
			}
		}
		party[mn_SelectSlot - 1] = heroMSQ;

		CMData.instance.SavePartyMember_fromEvolve( party[0], party[1], party[2], party[3], party[4] );
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_PartySave( gameObject, "Receive_PartySave" );

		SettingPartyHeroList();
		PageManager.instance.Refresh_MainBtnInfo();
	}

	void Receive_PartySave( string result ) {
		Page_StandBy.instance.Hide();
		Debug.Log( "Receive_PartySave -> " + result );
	}

	//==========================
	// Page change
	//
	public void SetMenu( string menu ) { mMenuName = menu; }

	public void ChangePage() {
		if( mIsAni ) { return; }

		if( mMenuName == "partyleader" || mMenuName == "partymember" ) {
			Page_HeroListBox.instance.SetHeroBoxInfo( 100, mMenuName, 0 );
			Page_HeroListBox.instance.SetFunctionInfo( gameObject, "Receive_PartyHero", null );
			Page_HeroListBox.instance.StartSceneInAni();
		}
		else if( mMenuName == "gomainpage_home" ) {
			Page_Home.instance.SetMenu( "title" );
		}
		else if( mMenuName == "gomainpage_play" ) {
			if( UIManager.instance.m_bCurrentSpecialMission ) {
				SpecialMissionListPanelControl.instance.SetMenu( mMenuName );
				SpecialMissionListPanelControl.instance.ShowIn( true );
			}
			else {
				MissionListPanelControl.instance.SetMenu( mMenuName );
				MissionListPanelControl.instance.ShowIn( true );
			}
		}
		else if( mMenuName == "gomainpage_hero" ) {
			Page_CommonMenuBtnList.instance.SetMenu( "title" );
		}
		else if( mMenuName == "gomainpage_shop" ) {
			Page_CommonMenuBtnList.instance.SetMenu( "shop" );
		}
		else if( mMenuName == "gomainpage_gacha" ) {
			Page_Gacha.instance.SetMenu( "title" );
		}
		else if( mMenuName == "gomainpage_etc" ) {
			Page_ETC.instance.SetMenu( "title" );
		}
		else if( mMenuName == "gomainpage_mail" ) {
			Page_MailBox.instance.SetMenu( "title" );
		}
		else if( mMenuName == "gomainpage_friend" ) {
			Page_FriendList.instance.SetMenu( "title" );
		}
	}

	//==========================
	// Page animation
	//
	private void PageInit() {
		mObj_Title.transform.localPosition = new Vector3( -750, mObj_Title.transform.localPosition.y, 0 );
		mObj_PartyContents.transform.localPosition = new Vector3( 750, mObj_PartyContents.transform.localPosition.y, 0 );
		this.gameObject.transform.localPosition = new Vector3( 3000, 0, this.gameObject.transform.localPosition.z );
	}

	public void StartSceneInAni() {
		PageManager.instance.SetNowPageName( "party" );

		PageInit();
		this.gameObject.transform.localPosition = new Vector3( 0, 0, this.gameObject.transform.localPosition.z );

		mIsAni = true;
		iTween.MoveTo( mObj_Title, iTween.Hash( "islocal", true, "position", new Vector3( 0, mObj_Title.transform.localPosition.y, 0 ),
			"ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none,
			"oncomplete", "SceneInAniEnd", "oncompletetarget", gameObject ) );

		iTween.MoveTo( mObj_PartyContents, iTween.Hash( "islocal", true, "position", new Vector3( 0, mObj_PartyContents.transform.localPosition.y, 0 ),
			"ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none ) );
	}

	void SceneInAniEnd() {
		mIsAni = false;
	}

	public void StartSceneOutAni() {
		mIsAni = true;

		iTween.MoveTo( mObj_Title, iTween.Hash( "islocal", true, "position", new Vector3( -750, mObj_Title.transform.localPosition.y, 0 ),
			"ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none,
			"oncomplete", "SceneOutAniEnd", "oncompletetarget", gameObject ) );

		iTween.MoveTo( mObj_PartyContents, iTween.Hash( "islocal", true, "position", new Vector3( 750, mObj_PartyContents.transform.localPosition.y, 0 ),
			"ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none ) );
	}

	void SceneOutAniEnd() {
		mIsAni = false;
		// Parked off screen rather than disabled, as the other pages do.
		this.gameObject.transform.localPosition = new Vector3( 3000, 0, this.gameObject.transform.localPosition.z );
		ChangePage();
	}
}
