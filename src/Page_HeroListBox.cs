/*
 * Runs a hero-list page in several modes chosen by a menu string: pick one hero for a party or
 * base slot, pick up to five level-up fuel heroes, or pick up to six box heroes to lock, unlock or
 * sell. SetHeroBoxInfo sets up the embedded Page_HeroList, which reports each tapped hero to
 * CallReceive_SelectHeroInfo. Single-pick modes pass that hero by SendMessage to the target stored
 * by SetFunctionInfo and leave the page. Multi-pick modes toggle it in mSelectHeroList. Selling is
 * a chain of server calls: confirm popup, middle login, HeroSell, then a reply handler that
 * deletes the sold heroes locally or retries. Entry and exit are iTween slides, and once the exit
 * slide ends, ChangePage uses the menu name to open the next page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

// 영웅 전체 리스트           
public class Page_HeroListBox : MonoBehaviour {

	/// <summary>
	/// When true, the next SetHeroBoxInfo relabels the unprotect button and then clears this flag,
	/// so the relabel runs once unless something sets it back to true.
	/// </summary>
	public bool bInitReplaceText = true;
	
	public Page_HeroList mHeroList;
	
	public Obj_Popup mObj_ErrorPopup;
	public Obj_Popup mObj_WarningPopup_Ok;
	
	public GameObject mTrans_Menu;
	public MultiLanguageLabel mlb_SelectNum;
	public MultiLanguageLabel mlb_SellMoney;
	
	public GameObject mTrans_MenuFuel;
	public MultiLanguageLabel mlb_FuelSelectNum;
	
	public GameObject mTrans_Title;
	public MultiLanguageLabel mlb_Title;
	
	public bool mIsAni;
	
	int mMovingTargetXPos;
	
	/// <summary>
	/// Heroes currently toggled on in multi-pick modes. CallReceive_SelectHeroInfo caps it at five
	/// or six, and it is emptied on page init, on entry, and after each protect, unprotect or sell.
	/// </summary>
	List<HeroClass> mSelectHeroList;	
	/// <summary>
	/// The m_nMyHeroSQ values of the heroes that passed the sell filter, in selection order and
	/// stored as objects. The server calls read the first six back with a long cast, and the
	/// success handlers delete those heroes from the inventory.
	/// </summary>
	ArrayList mSelectHeroMSQlist_servercall;
	/// <summary>
	/// Set while a HeroSell request is outstanding. It blocks ClickBack and a second
	/// CallServer_SellHeroList until the reply handler or the no-call branch clears it.
	/// </summary>
	bool misServerCall;

	/// <summary>
	/// Receiver and method name for SendMessage results, set by SetFunctionInfo. It gets one
	/// HeroClass in single-pick modes, or the whole selection list from ClickBtn_SelectOk.
	/// </summary>
	GameObject mFunctionTarget = null;
	string mFunctionName;
	
	/// <summary>
	/// The mode string. It decides the list setup, the selection rules, which panels slide, and
	/// which page ChangePage opens after exit.
	/// </summary>
	string mMenuName;
	
	public Obj_Popup_SellComfirm	mObj_SellcomfirmPopup;
	
	//----------------------------------------------------------------------
	static Page_HeroListBox s_instance = null;
	/// <summary>
	/// Lazy lookup: the first access searches the scene and caches the result. If no object is
	/// found, it logs, returns null, and searches again on the next access.
	/// </summary>
	public static Page_HeroListBox instance {
		get {
			if (null == s_instance) {
				s_instance = FindObjectOfType(typeof(Page_HeroListBox)) as Page_HeroListBox;
				if (null == s_instance) {
					Debug.Log("Fail to get ServerManager Manager Instance");
				}
			}
			return s_instance;
		}
	}
	
	//----------------------------------------------------------------------
	// Use this for initialization
	void Awake () 
	{
		// Both lists are created here so the Clear calls in the setup and animation methods never
		// run on null.
		mSelectHeroList = new List<HeroClass> ();
		mSelectHeroMSQlist_servercall = new ArrayList();
	}
	
	//----------------------------------------------------------------------
	public void SetMenu ( string menu )
	{
		mMenuName = menu;
	}

	//----------------------------------------------------------------------
	public void ReplaceTextBtn ()
	{
		// The labels are found by fixed child paths. If a node is renamed or moved, FindChild
		// yields null and the GetComponent calls below throw. Both labels get the main font and
		// the same text id.
		Transform lb = gameObject.transform.FindChild ( "pMenu_herobox/btn_unsetprotect/lb_shawdow/lb_contents" );
		Transform lbs = gameObject.transform.FindChild ( "pMenu_herobox/btn_unsetprotect/lb_shawdow/lb_contents_s" );
		
		lb.GetComponent<UILabel>().font = GameManager.instance.MainFont;
		lb.GetComponent<UILabel>().text = CMData.instance.GetText ( 91028 );

		lbs.GetComponent<UILabel>().font = GameManager.instance.MainFont;
		lbs.GetComponent<UILabel>().text = CMData.instance.GetText ( 91028 );
		
		string temp = lb.GetComponent<UILabel>().text;
		temp = lbs.GetComponent<UILabel>().text;
	}
	
	//----------------------------------------------------------------------
	// 액션
	//----------------------------------------------------------------------
	// 페이지 이동
	public void ChangePage ()
	{		
		// Ignored while a slide is running. SceneOutAniEnd clears mIsAni before calling this, so
		// the guard does not block the normal exit path.
		if ( mIsAni == true )
		{
			return;
		}
		
		// Each mode hands control back to the page that opened this one. "herobox" and "inventory"
		// do nothing, and an unknown menu name falls through every branch silently.
		if ( mMenuName == "partyleader" || mMenuName == "partymember" )
		{
			Page_PartyInfo.instance.StartSceneInAni ();
		}
		else if ( mMenuName == "baseheroselect" )
		{
			Page_Levelup.instance.StartSceneInAni ();
		}
		else if ( mMenuName == "baseheroselect_evolve" )
		{
			Page_Evolve.instance.StartSceneInAni ();
		}
		else if ( mMenuName == "herobox" || mMenuName == "inventory" )
		{	// 액션 없음 
		}
		else if ( mMenuName == "selectfuel_levelup" )
		{
			Page_Levelup.instance.StartSceneInAni ();
		}
		else if ( mMenuName == "gomainpage_home" )
		{
			Debug.Log("home showtitle------");
			Page_Home.instance.SetMenu("title");
		}
		else if ( mMenuName == "gomainpage_play" )
		{
			// The play route opens the special mission list or the normal one, depending on
			// UIManager's current flag, and passes both the same menu name.
			if( UIManager.instance.m_bCurrentSpecialMission)
			{
				SpecialMissionListPanelControl.instance.SetMenu( mMenuName ); 
				SpecialMissionListPanelControl.instance.ShowIn(true);
				
			}
			else{
				MissionListPanelControl.instance.SetMenu ( mMenuName );
				MissionListPanelControl.instance.ShowIn(true);
			}
			
			
				
		}
		else if ( mMenuName == "gomainpage_hero" )
		{
			Page_CommonMenuBtnList.instance.SetMenu ( "title" );
		}
		else if ( mMenuName == "gomainpage_shop" )
		{
			Page_CommonMenuBtnList.instance.SetMenu ( "shop" );
		}
		else if ( mMenuName == "gomainpage_gacha" )
		{
			Page_Gacha.instance.SetMenu ( "title" );
		}
		else if ( mMenuName == "gomainpage_etc" )
		{
			Page_ETC.instance.SetMenu ( "title" );
		}
		else if ( mMenuName == "gomainpage_mail" )
		{
			Page_MailBox.instance.SetMenu ( "title" );
		}
		else if ( mMenuName == "gomainpage_friend" )
		{
			Page_FriendList.instance.SetMenu ( "title" );
		}
	}			
		
	//----------------------------------------------------------------------
	// 초기화
	//----------------------------------------------------------------------
	// 페이지 정보 지정	
	public void SetHeroBoxInfo ( int titletxtid, string menu, long baseheroMSQ )
	{
		// The title is set and the selection cleared before the mode is stored. An unknown menu
		// still updates the title and mMenuName but leaves the list as it was.
		mlb_Title.SetText_String ( CMData.instance.GetText ( titletxtid ) );
		
		mSelectHeroList.Clear ();

		// The thumbnail parent is turned on here for every mode, before the list is filled.
		mHeroList.mParent_ThumbnailList.active = true;
		
		mMenuName = menu;
		
		if ( menu == "partyleader" )
		{
			// Every mode routes taps to CallReceive_SelectHeroInfo. The "single"/"multi" type and
			// count given here (1, 5 or 6) match the caps that callback applies, and baseheroMSQ
			// goes on to SetSelectableMode.
			mHeroList.ShowHeroList ( "single", 1, true, false, true, 92020, gameObject, "CallReceive_SelectHeroInfo", null );	
			mHeroList.SetSelectableMode (  HeroListMode.PARTYLEADER, baseheroMSQ );
		}		
		else if ( menu == "partymember" )
		{
			mHeroList.ShowHeroList ( "single", 1, true, true, true, 92020, gameObject, "CallReceive_SelectHeroInfo", null );		
			mHeroList.SetSelectableMode ( HeroListMode.PARTYLEADER, baseheroMSQ );
		}
		else if ( menu == "baseheroselect" )
		{
			mHeroList.ShowHeroList ( "single", 1, true, false, true, 92021, gameObject, "CallReceive_SelectHeroInfo", null );		
			mHeroList.SetSelectableMode (  HeroListMode.BASEHERO, baseheroMSQ );
		}
		else if ( menu == "baseheroselect_evolve" )
		{
			mHeroList.ShowHeroList ( "single", 1, true, false, true, 92026, gameObject, "CallReceive_SelectHeroInfo", null );		
			mHeroList.SetSelectableMode ( HeroListMode.BASE_EVOLVE, baseheroMSQ );
		}
		else if ( menu == "selectfuel_levelup" )
		{
			// The selection was cleared above, so this counter always starts at "0/5".
			mlb_FuelSelectNum.SetText_String ( mSelectHeroList.Count + "/5" );
			mHeroList.ShowHeroList ( "multi", 5, false, false, true, 92022, gameObject, "CallReceive_SelectHeroInfo", null );		
			mHeroList.SetSelectableMode (  HeroListMode.LEVELUP_FUEL, baseheroMSQ );
		}
		else if ( menu == "selectfuel_enchant" )
		{
			mHeroList.ShowHeroList ( "single", 1, true, false, true, 92021, gameObject, "CallReceive_SelectHeroInfo", null );		
			mHeroList.SetSelectableMode ( HeroListMode.ENCHANT_FUEL, baseheroMSQ );
		}
		else if ( menu == "herobox" )
		{
			mHeroList.ShowHeroList ( "multi", 6, true, false, false, 0, gameObject, "CallReceive_SelectHeroInfo", null );		
			mHeroList.SetSelectableMode ( HeroListMode.DEFAULT, baseheroMSQ );
		}
		else if ( menu == "inventory" )
		{
			mHeroList.ShowHeroList ( "single", 1, true, false, false, 0, gameObject, "CallReceive_SelectHeroInfo", null );		
			mHeroList.SetSelectableMode ( HeroListMode.DEFAULT, baseheroMSQ );
		}
		
		// The button relabel runs only while bInitReplaceText is true.
		if( bInitReplaceText ) {
			ReplaceTextBtn ();		
			bInitReplaceText = false;
		}
	}
	
	
	/// <summary>
	/// Stores the receiver used by single picks and by ClickBtn_SelectOk. Without a target,
	/// single-pick taps fall through to the toggle logic with a cap of zero and nothing is
	/// delivered.
	/// </summary>
	public void SetFunctionInfo ( GameObject ftarget, string fname, System.Object fparam = null )
	{
		mFunctionTarget = ftarget;
		mFunctionName = fname;		
	}

	//======================================================================
	// 콜백 함수 
	//======================================================================
	// call receive - hero info
	void CallReceive_SelectHeroInfo ( HeroClass hero )
	{
		// max stays 0 for modes not handled below. In those modes a tap can remove a hero from the
		// selection but never add one.
		int max = 0;
		int addmoneysum = 0;
		
		// For single-pick modes with a target, the hero is sent at once and the page slides out,
		// so mSelectHeroList is never touched.
		if ( mMenuName == "partyleader" || mMenuName == "partymember" || 
		    mMenuName == "baseheroselect" || mMenuName == "baseheroselect_evolve"||
			mMenuName == "selectfuel_enchant")
		{			
			Debug.Log ( "hero list box single select" );
			
			Debug.Log ( "obj : " + ( mFunctionTarget != null ? mFunctionTarget.name : "null" ) + ", fname : " + mFunctionName );
			if ( mFunctionTarget != null )
			{				
				mFunctionTarget.SendMessage ( mFunctionName, hero );
				StartSceneOutAni ();		
				return;
			}			
		}
		else if ( mMenuName == "selectfuel_levelup" )
		{
			max = 5;
		}
		else if ( mMenuName == "herobox" )
		{
			max = 6;
		}
		else if ( mMenuName == "inventory" )
		{
			// Inventory mode opens the hero detail page instead of selecting anything.
			PageManager.instance.ShowPage_HeroInfo(hero, this.gameObject, string.Empty );
			return;
		}
		
		// Toggle by m_nMyHeroSQ: a hero already in the list is removed, and a new one is added
		// only while the list is under max. For example, in herobox with six selected, a seventh
		// tap changes nothing, while tapping one of the six drops the count to 5.
		bool toadd = true;
		for ( int i = 0; i < mSelectHeroList.Count; i++ )
		{
			if ( mSelectHeroList[i].m_nMyHeroSQ == hero.m_nMyHeroSQ )
			{
				mSelectHeroList.RemoveAt ( i );
				toadd = false;	// 원래 목록에 있었음 
				break;				
			}			
		}
		
		if ( toadd == true && mSelectHeroList.Count < max )
		{
			mSelectHeroList.Add ( hero );
			Debug.Log ( "hero sq : " + hero.m_nMyHeroSQ );
		}
		
		if ( mMenuName == "selectfuel_levelup" )
		{
			mlb_FuelSelectNum.SetText_String ( mSelectHeroList.Count + "/5" );
		}
		else if ( mMenuName == "herobox" )
		{
			// The sell preview sums m_nSellCost times m_nLV over selected heroes whose m_bBongIn
			// is false. For example, cost 100 at LV 3 plus cost 50 at LV 10 gives 300 + 500 = 800,
			// and an m_bBongIn hero adds 0.
			mlb_SelectNum.SetText_String ( CMData.instance.GetText ( 90045 ) + " : " + mSelectHeroList.Count + "/6" );
			
			for ( int i = 0; i < mSelectHeroList.Count; i++ )
			{
				if( !mSelectHeroList[i].m_bBongIn){
					addmoneysum += mSelectHeroList[i].m_nSellCost * mSelectHeroList[i].m_nLV;
				}
			}
			
			mlb_SellMoney.SetText_String ( CMData.instance.GetText ( 90046 ) + " : " + CMFunction.UsrNumericCheck ( addmoneysum.ToString () ) );
		}
		
	}
	
	//----------------------------------------------------------------------
	// 보호 설정
	private void ClickBtn_SetProtect ()
	{
		// With nothing selected, only the warning sound plays. Otherwise the selected ids are sent
		// to UpdateHeroStatus with true, the selection and counter are reset, and the list is told
		// to mark them.
		if ( mSelectHeroList.Count > 0 )
		{
			SoundManager.instance.PlaySound ( "ClickNormal", false );
			
			List<long> heromsqlist = new List<long> ();
			for ( int i = 0; i < mSelectHeroList.Count; i++ )
			{
				heromsqlist.Add ( mSelectHeroList[i].m_nMyHeroSQ );
			}
			
			InventoryManager.instance.UpdateHeroStatus ( heromsqlist, true );
			mSelectHeroList.Clear ();
			mlb_SelectNum.SetText_String ( CMData.instance.GetText ( 90045 ) + " : " + mSelectHeroList.Count + "/6" );
			mHeroList.SelectHero_Protect ( true );
		}
		else
		{
			SoundManager.instance.PlaySound ( "ButtonWarning", false );
		}
	}
	
	// 보호 해제 
	private void ClickBtn_UnsetProtect ()
	{
		// Mirror of ClickBtn_SetProtect, passing false to both UpdateHeroStatus and
		// SelectHero_Protect.
		if ( mSelectHeroList.Count > 0 )
		{
			SoundManager.instance.PlaySound ( "ClickNormal", false );
			
			List<long> heromsqlist = new List<long> ();
			for ( int i = 0; i < mSelectHeroList.Count; i++ )
			{
				heromsqlist.Add ( mSelectHeroList[i].m_nMyHeroSQ );
			}
			
			InventoryManager.instance.UpdateHeroStatus ( heromsqlist, false );
			
			mSelectHeroList.Clear ();
			mlb_SelectNum.SetText_String ( CMData.instance.GetText ( 90045 ) + " : " + mSelectHeroList.Count + "/6" );
			mHeroList.SelectHero_Protect ( false );
		}
		else
		{
			SoundManager.instance.PlaySound ( "ButtonWarning", false );
		}
	}
	
	//----------------------------------------------------------------------
	// 판매 
	private void ClickBtn_Sell ()
	{		
		Debug.Log("Sell Hero !!");
		if ( mSelectHeroList.Count > 0 )
		{
			SoundManager.instance.PlaySound ( "ClickNormal", false );
			
			// Ids of the heroes in deck slots 1 to 5. Any selected hero matching one of them is
			// held back from the sale.
			long fuelMSQ1 = CMData.instance.GetDeckHeroMSQ ( 1 );
			long fuelMSQ2 = CMData.instance.GetDeckHeroMSQ ( 2 );
			long fuelMSQ3 = CMData.instance.GetDeckHeroMSQ ( 3 );
			long fuelMSQ4 = CMData.instance.GetDeckHeroMSQ ( 4 );
			long fuelMSQ5 = CMData.instance.GetDeckHeroMSQ ( 5 );
			
			ArrayList herolist = new ArrayList ();
			
			// The queue is emptied first, so it holds only the heroes chosen in this sell attempt.
			mSelectHeroMSQlist_servercall.Clear ();
			
			
			Debug.Log("click sell : " + mSelectHeroList.Count);
			// 덱에 장착된 영웅은 제외 한다
			for ( int i = 0; i < mSelectHeroList.Count; i++ )
			{
				// A hero is queued only if m_bBongIn is false and its id matches none of the five
				// deck ids. Queued heroes go into both the popup list and the server queue, in
				// selection order.
				if ( mSelectHeroList[i].m_bBongIn == false )
				{
			        if ( mSelectHeroList[i].m_nMyHeroSQ != fuelMSQ1 &&
				        mSelectHeroList[i].m_nMyHeroSQ != fuelMSQ2 &&
				        mSelectHeroList[i].m_nMyHeroSQ != fuelMSQ3 &&
				        mSelectHeroList[i].m_nMyHeroSQ != fuelMSQ4 &&
				        mSelectHeroList[i].m_nMyHeroSQ != fuelMSQ5 )
					{
					    herolist.Add ( mSelectHeroList[i] );
						mSelectHeroMSQlist_servercall.Add ( mSelectHeroList[i].m_nMyHeroSQ );
					}
				}
			}
			
			//팔 영웅이 없을때. 
			if( herolist.Count <= 0 ) {
				// If every selected hero was filtered out, a warning popup is shown and the
				// selection is left unchanged.
				mObj_WarningPopup_Ok.ShowPopup ( CMData.instance.GetText ( 92213 ), 
												gameObject,
												string.Empty, string.Empty, 
												"ClickClosePopup", 
												string.Empty, string.Empty);
				
				return;
			}
			
			// The confirm popup's OK starts the chain at CallServer_MiddleLogin, and cancel goes
			// to the empty ClickClosePopup.
			mObj_SellcomfirmPopup.ShowSellPopup ( herolist, gameObject, "CallServer_MiddleLogin", "ClickClosePopup" );
		}
		else
		{
			SoundManager.instance.PlaySound ( "ButtonWarning", false );
		}
	}

	/// <summary>
	/// Empty target that lets popups close through SendMessage without doing anything else.
	/// </summary>
	private void ClickClosePopup ()
	{
		
	}
	
	//----------------------------------------------------------------------
	// 선택 완료 
	private void ClickBtn_SelectOk ()
	{
		SoundManager.instance.PlaySound ( "ClickNormal", false );
		
		// The receiver gets the list object itself, not a copy. This page empties that same list
		// on its next entry.
		if ( mFunctionTarget != null && mFunctionName != string.Empty )
		{			
			mFunctionTarget.SendMessage ( mFunctionName, mSelectHeroList );
		}
		
		StartSceneOutAni ();
	}
	
	//----------------------------------------------------------------------
	// 뒤로 가기 
	private void ClickBack ()
	{
		// Back is ignored while a sell request is in flight.
		if ( misServerCall )
		{
			return;
		}
		
		SoundManager.instance.PlaySound ( "ButtonBack", false );
		
		// Level-up fuel and party modes keep their menu name, so ChangePage returns to the
		// level-up or party page. Every other mode is switched to "gomainpage_hero", which returns
		// to the hero main menu.
		if ( mMenuName == "selectfuel_levelup" || mMenuName == "partyleader" || mMenuName == "partymember" )
		{
		}
		else
		{
			SetMenu ( "gomainpage_hero" );
		}
		
		StartSceneOutAni ();
	}
	
	//----------------------------------------------------------------------
	// 서버통신 Callback
	//----------------------------------------------------------------------
	// Error Ok
	void ClickErrorOk ()
	{
	}
	
	//----------------------------------------------------------------------
	//# MiddleLogin Call
	void CallServer_MiddleLogin ()
	{
		// Shows the standby screen and logs in first. The reply, Receive_MiddleLogin, hides the
		// standby screen and goes straight on to the sell call.
		Page_StandBy.instance.Show ();
		ServerManager.instance.CallServer_MiddleLogin ( gameObject, "Receive_MiddleLogin" );
	}
	
	
	void Receive_MiddleLogin ()
	{
		Page_StandBy.instance.Hide ();		
		CallServer_SellHeroList ();
	}	

	
	//----------------------------------------------------------------------
	//# 영웅 판매 : HeroSell
	void CallServer_SellHeroList ()
	{   
		// Re-entry guard. The flag is raised before any request, so a double confirm sends only
		// one HeroSell.
		if ( misServerCall )
		{
			return;
		}		
		misServerCall = true;
		
		Page_StandBy.instance.Show ();
		
		// Any queued id of 0 or below (a hero already gone) sets nocall.
		bool nocall = false;
		// Up to six queued ids are read into fixed slots, and absent slots stay 0. With two heroes
		// queued, fuel3 to fuel6 are 0. The selection cap of six keeps the queue within these
		// slots.
		long fuel1 = 0;
		if ( mSelectHeroMSQlist_servercall.Count > 0 )
		{
			fuel1 = (long)mSelectHeroMSQlist_servercall[0];
			if(fuel1 <= 0)
			{
				nocall = true;
			}
		}
		
		long fuel2 = 0;
		if ( mSelectHeroMSQlist_servercall.Count > 1 )
		{
			fuel2 = (long)mSelectHeroMSQlist_servercall[1];	
			if(fuel2 <= 0) {
				nocall = true;
			}
		}
		
		long fuel3 = 0;
		if ( mSelectHeroMSQlist_servercall.Count > 2 )
		{
			fuel3 = (long)mSelectHeroMSQlist_servercall[2];	
			if(fuel3 <= 0)
			{
				nocall = true;
			}
		}	
		
		long fuel4 = 0;
		if ( mSelectHeroMSQlist_servercall.Count > 3 )
		{
			fuel4 = (long)mSelectHeroMSQlist_servercall[3];	
			if(fuel4 <= 0)
			{
				nocall = true;
			}
		}
		
		long fuel5 = 0;
		if ( mSelectHeroMSQlist_servercall.Count > 4 )
		{
			fuel5 = (long)mSelectHeroMSQlist_servercall[4];	
			if(fuel5 <= 0)
			{
				nocall = true;
			}
		}
		
		long fuel6 = 0;
		if ( mSelectHeroMSQlist_servercall.Count > 5 )
		{
			fuel6 = (long)mSelectHeroMSQlist_servercall[5];	
			if(fuel6 <= 0)
			{
				nocall = true;
			}
		}		

		// usetable has already been deleted이므로 Server호출 할 필요가 없다. 
		if ( mSelectHeroMSQlist_servercall.Count > 0 && nocall)
		{
			List<long> heromsg = new List<long> ();
			heromsg.Add ( 0 );
			InventoryManager.instance.InHeroDelete ( heromsg );
			mSelectHeroList.Clear ();
			mSelectHeroMSQlist_servercall.Clear ();
			mHeroList.ResetSelectHeroList ();
			misServerCall = false;
			Page_StandBy.instance.Hide ();
		}
		else
		{
			// An empty queue still reaches this branch, and the request then goes out with all six
			// slots at 0.
			GameManager.instance.WriteLog ( "*** Server Call -> HeroSell ***" );
			GameManager.instance.WriteLog ( "mSelectHeroMSQlist_servercall.Count : " + mSelectHeroMSQlist_servercall.Count );
			GameManager.instance.WriteLog ( "Fuel_1 : " + fuel1 );
			GameManager.instance.WriteLog ( "Fuel_2 : " + fuel2 );
			GameManager.instance.WriteLog ( "Fuel_3 : " + fuel3 );
			GameManager.instance.WriteLog ( "Fuel_4 : " + fuel4 );
			GameManager.instance.WriteLog ( "Fuel_5 : " + fuel5 );
			GameManager.instance.WriteLog ( "Fuel_6 : " + fuel6 );
			GameManager.instance.WriteLog ( "*** Server Call -> HeroSell -- end -- ***" );
			
			// The reply goes to Receive_SellHeroList.
			ServerManager.instance.SCall_HeroSell ( fuel1, fuel2, fuel3, fuel4, fuel5, fuel6, gameObject, "Receive_SellHeroList" );
		}
	}
	
	//----------------------------------------------------------------------
	void Receive_SellHeroList ( string result )
	{
		// The flag is cleared first so the retry popups below can call CallServer_SellHeroList
		// again.
		misServerCall = false;
		Page_StandBy.instance.Hide ();
		
		GameManager.instance.WriteLog ( "*** Server Receive -> HeroSell ***" );
		GameManager.instance.WriteLog ( "result : " + result );
		GameManager.instance.WriteLog ( "*** Server Receive -> HeroSell -- end -- ***" );
		
		// An empty reply is treated as a failed connection, and its popup's OK runs
		// CallServer_ReSell.
		if ( result != string.Empty )
		{
			JsonData sellresult = JsonMapper.ToObject ( result );
			
			// On "1", gold is read from rmem_data.mem_gold. Each queued id above 0 is then
			// collected and deleted from the inventory, and the main buttons, selection, counters
			// and list are reset before the success popup.
			if ( sellresult ["result"].ToString () == "1" )
			{
				SoundManager.instance.PlaySound ( "Chr_sell", false);
				//gold update
				
				CMData.instance.UpdateMember_intValue ( "MEM_GOLD", CMFunction.GetJsonStringToInt(sellresult ["rmem_data"]["mem_gold"].ToString().Trim ()) );
				
				long fuel1 = 0;
				if ( mSelectHeroMSQlist_servercall.Count > 0 )
				{
					fuel1 = (long)mSelectHeroMSQlist_servercall[0];					
				}
				
				long fuel2 = 0;
				if ( mSelectHeroMSQlist_servercall.Count > 1 )
				{
					fuel2 = (long)mSelectHeroMSQlist_servercall[1];					
				}
				
				long fuel3 = 0;
				if ( mSelectHeroMSQlist_servercall.Count > 2 )
				{
					fuel3 = (long)mSelectHeroMSQlist_servercall[2];					
				}		
				
				long fuel4 = 0;
				if ( mSelectHeroMSQlist_servercall.Count > 3 )
				{
					fuel4 = (long)mSelectHeroMSQlist_servercall[3];					
				}
				
				long fuel5 = 0;
				if ( mSelectHeroMSQlist_servercall.Count > 4 )
				{
					fuel5 = (long)mSelectHeroMSQlist_servercall[4];					
				}
				
				long fuel6 = 0;
				if ( mSelectHeroMSQlist_servercall.Count > 5 )
				{
					fuel6 = (long)mSelectHeroMSQlist_servercall[5];					
				}	

				List<long> heromsg = new List<long> ();
				if ( fuel1 > 0 )
				{
					heromsg.Add ( fuel1 );
				}
				if ( fuel2 > 0 )
				{
					heromsg.Add ( fuel2 );
				}
				if ( fuel3 > 0 )
				{
					heromsg.Add ( fuel3 );
				}	
				if ( fuel4 > 0 )
				{
					heromsg.Add ( fuel4 );
				}
				if ( fuel5 > 0 )
				{
					heromsg.Add ( fuel5 );
				}
				if ( fuel6 > 0 )
				{
					heromsg.Add ( fuel6 );
				}
				
				InventoryManager.instance.InHeroDelete ( heromsg );

				PageManager.instance.Refresh_MainBtnInfo();
				
				
				mSelectHeroList.Clear ();
				mSelectHeroMSQlist_servercall.Clear ();
				mHeroList.ResetSelectHeroList();
				mlb_SelectNum.SetText_String ( CMData.instance.GetText ( 90045 ) + " : 0/6" );
				mlb_SellMoney.SetText_String ( CMData.instance.GetText ( 90046 ) + " : 0" );
				
				
				mObj_WarningPopup_Ok.ShowPopup ( CMData.instance.GetText(92217), 
										gameObject, string.Empty, string.Empty, "ClickClosePopup", string.Empty, string.Empty );
			}
			else
			{
				// "0" triggers a lite relogin. "-11" or an empty result shows the server error,
				// and OK retries CallServer_SellHeroList directly, skipping the middle login.
				// "-201" shows the server check popup with msg. Any other code shows err with a
				// close-only popup.
				if ( sellresult ["result"].ToString () == "0" )
				{
					CallServer_ReLogin ();
				}
				else if ( sellresult ["result"].ToString () == "-11"  || sellresult ["result"].ToString () == string.Empty )
				{
					mObj_WarningPopup_Ok.ShowPopup ( sellresult ["err"].ToString ().Trim(), 
										gameObject, string.Empty, string.Empty,  
										"CallServer_SellHeroList", string.Empty, string.Empty );
				}
				else if ( sellresult ["result"].ToString () == "-201")
				{
					ServerCheckPop.instance.ShowPop( sellresult ["msg"].ToString ().Trim () );
				}
				else
				{
					mObj_WarningPopup_Ok.ShowPopup ( sellresult ["err"].ToString ().Trim(), 
										gameObject, string.Empty, string.Empty,  
										"ClickClosePopup", string.Empty, string.Empty );
				}
			}
		}
		else
		{
			mObj_WarningPopup_Ok.ShowPopup ( CMData.instance.GetText(92062), 
										gameObject, string.Empty, string.Empty,  
										"CallServer_ReSell", string.Empty, string.Empty );	
		}
	}
		
	//----------------------------------------------------------------------
	//# 재연결 호출 : LiteLogin
	void CallServer_ReLogin ()
	{
		// Shows the standby screen and runs a lite login. The reply goes to Receive_ReLogin.
		Page_StandBy.instance.Show ();
		
		ServerManager.instance.CallServer_LiteLogin ( gameObject, "Receive_ReLogin" );
	}
	
	//----------------------------------------------------------------------
	void Receive_ReLogin ()
	{
		Page_StandBy.instance.Hide ();
		   
		// The error popup offers CallServer_SellHeroList and ClickClosePopup as its choices, so
		// the user decides whether to resend the sale.
		mObj_ErrorPopup.ShowPopup ( CMData.instance.GetText(92062), 
			gameObject, string.Empty, string.Empty, string.Empty, "CallServer_SellHeroList", "ClickClosePopup" );
	}
		
	//----------------------------------------------------------------------	
	void CallServer_ReSell ()
	{
		Page_StandBy.instance.Show ();
		
		Debug.Log ( "CallServer_ReSell -> Mode : 'R'" );
		// Asks the server to re-run the last request with mode "R". This does not set
		// misServerCall.
		ServerManager.instance.SReCallProcess ( "R", 0, gameObject, "Receive_ReSell" );
	}

	//----------------------------------------------------------------------
	void Receive_ReSell ( string result )
	{
		// Handles the re-run reply. On "1" it deletes the queued heroes before updating gold,
		// reads gold from mem_data.mem_gold, and shows no success popup and no main-button
		// refresh.
		Page_StandBy.instance.Hide ();
		
		Debug.Log ( "Receive_ReEvolve -> result : " + result );
		
		if ( result != string.Empty )
		{
			JsonData sellresult = JsonMapper.ToObject ( result );
			
			if ( sellresult ["result"].ToString () == "1" )
			{
				long fuel1 = 0;
				if ( mSelectHeroMSQlist_servercall.Count > 0 )
				{
					fuel1 = (long)mSelectHeroMSQlist_servercall[0];					
				}
				
				long fuel2 = 0;
				if ( mSelectHeroMSQlist_servercall.Count > 1 )
				{
					fuel2 = (long)mSelectHeroMSQlist_servercall[1];					
				}
				
				long fuel3 = 0;
				if ( mSelectHeroMSQlist_servercall.Count > 2 )
				{
					fuel3 = (long)mSelectHeroMSQlist_servercall[2];					
				}		
				
				long fuel4 = 0;
				if ( mSelectHeroMSQlist_servercall.Count > 3 )
				{
					fuel4 = (long)mSelectHeroMSQlist_servercall[3];					
				}
				
				long fuel5 = 0;
				if ( mSelectHeroMSQlist_servercall.Count > 4 )
				{
					fuel5 = (long)mSelectHeroMSQlist_servercall[4];					
				}
				
				long fuel6 = 0;
				if ( mSelectHeroMSQlist_servercall.Count > 5 )
				{
					fuel6 = (long)mSelectHeroMSQlist_servercall[5];					
				}	

				List<long> heromsg = new List<long> ();
				if ( fuel1 > 0 )
				{
					heromsg.Add ( fuel1 );
				}
				if ( fuel2 > 0 )
				{
					heromsg.Add ( fuel2 );
				}
				if ( fuel3 > 0 )
				{
					heromsg.Add ( fuel3 );
				}	
				if ( fuel4 > 0 )
				{
					heromsg.Add ( fuel4 );
				}
				if ( fuel5 > 0 )
				{
					heromsg.Add ( fuel5 );
				}
				if ( fuel6 > 0 )
				{
					heromsg.Add ( fuel6 );
				}
				InventoryManager.instance.InHeroDelete ( heromsg );		
							
				//gold update
				CMData.instance.UpdateMember_intValue ( "MEM_GOLD", CMFunction.GetJsonStringToInt(sellresult ["mem_data"]["mem_gold"].ToString().Trim ()) );
				
				mSelectHeroList.Clear ();
				mSelectHeroMSQlist_servercall.Clear ();
				mHeroList.ResetSelectHeroList();
				mlb_SelectNum.SetText_String ( CMData.instance.GetText ( 90045 ) + " : 0/6" );
				mlb_SellMoney.SetText_String ( CMData.instance.GetText ( 90046 ) + " : 0" );
			}
			else
			{
				// "-11" or an empty result, and an empty reply as well, all point back to
				// CallServer_ReSell. The retry can repeat as long as the user keeps confirming.
				// "-msg" shows err in the server check popup.
				if ( sellresult ["result"].ToString () == "-11" || sellresult ["result"].ToString () == string.Empty )
				{
					mObj_WarningPopup_Ok.ShowPopup ( sellresult ["err"].ToString ().Trim(), 
											gameObject, string.Empty, string.Empty,  
											"CallServer_ReSell", string.Empty, string.Empty );
				}	
				else if ( sellresult ["result"].ToString () == "-msg")
				{
					ServerCheckPop.instance.ShowPop( sellresult ["err"].ToString ().Trim () );
				}				
				else
				{
					mObj_WarningPopup_Ok.ShowPopup ( sellresult ["err"].ToString ().Trim(), 
										gameObject, string.Empty, string.Empty, 
										"ClickClosePopup", string.Empty, string.Empty );
				}
			}
		}
		else
		{
			mObj_WarningPopup_Ok.ShowPopup ( CMData.instance.GetText(92062), 
										gameObject, string.Empty, string.Empty,  
										"CallServer_ReSell", string.Empty, string.Empty );	
		}
	}

	//----------------------------------------------------------------------
	// 애니메이션
	//---------------------------------------------------------------------- 
	// 페이지 초기화 
	private void PageInit ()
	{
		// Parks every piece off-screen: the title at x -750, both menu panels at x 750, and the
		// page itself at x 3000. StartSceneInAni then slides them to 0.
		mSelectHeroList.Clear ();
		mSelectHeroMSQlist_servercall.Clear ();
		mTrans_Title.transform.localPosition = new Vector3 ( -750, mTrans_Title.transform.localPosition.y, 0 );
		mTrans_Menu.transform.localPosition = new Vector3 ( 750, mTrans_Menu.transform.localPosition.y, mTrans_Menu.transform.localPosition.z );
		mTrans_MenuFuel.transform.localPosition = new Vector3 ( 750, mTrans_MenuFuel.transform.localPosition.y, mTrans_MenuFuel.transform.localPosition.z );
		gameObject.transform.localPosition = new Vector3( 3000.0f, 0f, gameObject.transform.localPosition.z);
	}
	
	//----------------------------------------------------------------------
	// 페이지 등장
	public void StartSceneInAni ()
	{
		// Entry order: reset positions, raise mIsAni, register the page as "herobox" for every
		// mode, tell the list to enter, then bring the page to x 0.
		PageInit ();
		
		mIsAni = true;
		
		PageManager.instance.SetNowPageName("herobox");
		
		mSelectHeroList.Clear ();
		
		mHeroList.SendMessage ( "StartSceneInAni" );
		
		//switch parent view state...........................
		gameObject.transform.localPosition = new Vector3( 0f, 0f, gameObject.transform.localPosition.z);
		
		// The title slide's completion calls SeanInAniEnd, which clears mIsAni. Each slide uses
		// ignoretimescale, so it also plays when Time.timeScale is 0.
		iTween.MoveTo (mTrans_Title, iTween.Hash ( "islocal", true, "position", new Vector3 ( 0, mTrans_Title.transform.localPosition.y, mTrans_Title.transform.localPosition.z ),
												"ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none, 
												"oncomplete", "SeanInAniEnd", "oncompletetarget", gameObject ) );			
		
		// Only the level-up fuel and herobox modes slide a menu panel in. The other modes show
		// just the title.
		if ( mMenuName == "partyleader" || mMenuName == "partymember" )
		{	// 액션 없음 
		}		
		else if ( mMenuName == "baseheroselect" || mMenuName == "selectfuel_enchant" )
		{	// 설명 타이틀만 등장 
		}
		else if ( mMenuName == "selectfuel_levelup" )
		{
			iTween.MoveTo (mTrans_MenuFuel, iTween.Hash ( "islocal", true, "position", new Vector3 ( 0, mTrans_MenuFuel.transform.localPosition.y, mTrans_MenuFuel.transform.localPosition.z ),
													"ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none ) );			
		}
		else if ( mMenuName == "herobox" )
		{
			iTween.MoveTo (mTrans_Menu, iTween.Hash ( "islocal", true, "position", new Vector3 ( 0, mTrans_Menu.transform.localPosition.y, mTrans_Menu.transform.localPosition.z ),
													"ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none ) );			
		}		
	}	
	
	//----------------------------------------------------------------------
	// 페이지 등장 끝 
	void SeanInAniEnd ()
	{
		// Reached from the title slide's completion and lowers mIsAni, which lets ChangePage run
		// again.
		mIsAni = false;
	}	
	
	//----------------------------------------------------------------------
	// 페이지 퇴장
	public void StartSceneOutAni ()
	{
		// Exit resets the list's own selection but leaves mSelectHeroList as it is. That list is
		// emptied on the next entry.
		mIsAni = true;
			
		mHeroList.ResetSelectHeroList ();
			
		mHeroList.SendMessage ( "StartSceneOutAni" );
		
		// The title slides back to x -750, and its completion calls SceneOutAniEnd. Menu panels
		// return to x 750 only in the modes that slid them in.
		iTween.MoveTo (mTrans_Title, iTween.Hash ( "islocal", true, "position", new Vector3 ( -750, mTrans_Title.transform.localPosition.y, mTrans_Title.transform.localPosition.z ),
												"ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none, 
												"oncomplete", "SceneOutAniEnd", "oncompletetarget", gameObject ) );						
			
		if ( mMenuName == "partyleader" || mMenuName == "partymember" )
		{	// 액션 없음 
		}		
		else if ( mMenuName == "baseheroselect" || mMenuName == "selectfuel_enchant" )
		{	// 설명 타이틀만 등장 
		}
		else if ( mMenuName == "selectfuel_levelup" )
		{
			iTween.MoveTo (mTrans_MenuFuel, iTween.Hash ( "islocal", true, "position", new Vector3 ( 750, mTrans_MenuFuel.transform.localPosition.y, mTrans_MenuFuel.transform.localPosition.z ),
													"ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none ) );			
		}
		else if ( mMenuName == "herobox" )
		{
			iTween.MoveTo (mTrans_Menu, iTween.Hash ( "islocal", true, "position", new Vector3 ( 750, mTrans_Menu.transform.localPosition.y, mTrans_Menu.transform.localPosition.z ),
													"ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none ) );			
		}		
	}
	
	//---------------------------------------------------------------------- 	
	// 페이지 퇴장 끝 
	void SceneOutAniEnd ()
	{
		// mIsAni is cleared before ChangePage so its guard passes. The page is parked at x 3000
		// before the next page opens.
		mIsAni = false;
		gameObject.transform.localPosition = new Vector3( 3000f, 0f, gameObject.transform.localPosition.z);
		ChangePage ();		
	}

}
