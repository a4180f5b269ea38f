/*
 * Runs the hero level-up screen. The player picks a base hero and fuel heroes for five slots
 * through Page_HeroListBox, which calls back into Receive_BaseHero and CallFunctionFromHeroList.
 * The page then previews the added EXP and the gold cost, and ClickLevelupStart sends a middle
 * login followed by the level-up request. On success the inventory is updated and a chain of timed
 * coroutines plays the fuel, comet, firework and font effects, then steps the EXP gauge one level
 * at a time through EndGaugeAni and EndLevelUpFontAni until mLevelUpAni_Step reaches 100. Page
 * changes follow one pattern: SetMenu stores a target, StartSceneOutAni slides the panels out, and
 * SceneOutAniEnd calls ChangePage; misServerCall and mIsAni block input while a request or a tween
 * is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/**
 * Rule 1.변수 명은 소문자 m 시작 + 대문자 1 + .... + 대문자 2 (첫글자 하나 s/n/b/f)
 * Rule 2.함수 명은 대문자로 시작하며 두글자 이상.
**/

// Page Levelup은 Page_HeroListBox에 Page_Levelup을 호출하는 형식으로 되있다
// Page_HeroListBox의 레이어가 더 높은 관계로 Page_Levelup이 뒤에 가리는 식인 것

public class Page_Levelup : MonoBehaviour {
	public GameObject mObj_Title;
	public GameObject mObj_LeftAppearContents;
	public GameObject mObj_RightAppearContents;
	
	/// <summary>
	/// Private copy of the chosen base hero. During the level-up animation its m_nLV is incremented
	/// one step at a time, so it does not match the inventory until the animation ends.
	/// </summary>
	HeroClass mSelectBaseHero;
	/// <summary>
	/// Copies of the chosen fuel heroes in slot order. Index 0 to 4 map to mFuelThumbnail_1 to _5
	/// and to the five fuel ids sent to the server.
	/// </summary>
	List<HeroClass> mSelectFuelList;
	
	public Obj_Popup mObj_ErrorPopup_RetryCancel;
	public Obj_Popup mObj_WarningPopup_Ok;
	
	public Obj_CharThumbnail mBaseHeroThumbnail;
	public UISprite mimg_BaseHeroFullSize;
	
	public Obj_CharThumbnail mFuelThumbnail_1;
	public Obj_CharThumbnail mFuelThumbnail_2;
	public Obj_CharThumbnail mFuelThumbnail_3;
	public Obj_CharThumbnail mFuelThumbnail_4;
	public Obj_CharThumbnail mFuelThumbnail_5;
	
	public MultiLanguageLabel mlb_BaseHeroName;
	public MultiLanguageLabel mlb_BaseHeroHP;
	public MultiLanguageLabel mlb_BaseHeroAttackPower;
	public MultiLanguageLabel mlb_BaseHeroHealPower;
	
	public GaugeBar mBaseHeroEXPGaugeBar;
	public MultiLanguageLabel mlb_BaseHeroLevel;
	public MultiLanguageLabel mlb_BaseHeroLevel_max;
	
	public MultiLanguageLabel mlb_NeedMoney;
	
	public GameObject mimg_LevelupUsingTwinkleAni;
	
	public MultiLanguageLabel mlb_SuccessMsg;
	
	public MultiLanguageLabel mlb_PlusEXP;
	public GameObject mimg_plusEXP;

	/// <summary>
	/// Base hero level before the successful level-up, saved so the per-level EXP list can be built
	/// from it.
	/// </summary>
	int mCopyHeroStartLevel;
	/// <summary>
	/// Level reported by the server in rhero_data.curr_lv after the level-up.
	/// </summary>
	int mCopyHeroTargetLevel;
	/// <summary>
	/// Per-level EXP amounts from InventoryManager, stepped through by mLevelUpEXPIndex. The last
	/// entry is treated as the final level, drawn partly filled from mCopy_ResultHero.
	/// </summary>
	List<int> mLevelUpEXPList;
	int mLevelUpEXPIndex;
	
	/// <summary>
	/// Copy of the hero as it is in the inventory after the level-up. It supplies the final EXP and
	/// stats once the stepping reaches the last list entry.
	/// </summary>
	HeroClass mCopy_ResultHero;
	/// <summary>
	/// Success code from rhero_data.success_cd. "N", "B" and "C" choose the font effect, and "B"
	/// and "C" also show mlb_SuccessMsg.
	/// </summary>
	string mSuccessMode;
	
	/// <summary>
	/// Animation progress marker: 0 after ResetInfo, then 2, 3 and 4 while the gauge animates, and
	/// 100 when finished. Only the value 100 is checked, in Click_AniPanel.
	/// </summary>
	int mLevelUpAni_Step = 0;
	
	UIAtlas mBaseHeroAtlas;
	
	/// <summary>
	/// True while page panels are tweening in or out. ChangePage returns early while it is set.
	/// </summary>
	public bool mIsAni;
	/// <summary>
	/// Turned on for the whole level-up animation and off when mLevelUpAni_Step reaches 100.
	/// </summary>
	public GameObject mObj_Ani_ShieldCollider;
	
	/// <summary>
	/// Cached result of the lazy lookup in instance.
	/// </summary>
	static Page_Levelup s_instance = null;
	
	/// <summary>
	/// Lazy singleton: the first access searches the scene with FindObjectOfType and caches the
	/// result. It returns null and only logs if no Page_Levelup exists.
	/// </summary>
	public static Page_Levelup instance {
		get {
			if( null == s_instance ) {
				s_instance = FindObjectOfType( typeof(Page_Levelup) ) as Page_Levelup;
				if( null == s_instance ) {
					Debug.Log( "Fail to get ServerManager Manager Instance" );
				}// end if( null == s_instance )
			}// end if == null
			return s_instance;
		}
	}
	
	/// <summary>
	/// The lists are created in Awake so they exist before Start, and before any SendMessage
	/// callback such as Receive_BaseHero can run.
	/// </summary>
	void Awake() {
		mSelectFuelList = new List<HeroClass>();
		mLevelUpEXPList = new List<int>();
		mEvolveDeleteAni_list = new ArrayList();
	}
	
	/// <summary>
	/// All five fuel slots send the same "ClickFuelThumbnail" message, so tapping any fuel slot
	/// reopens fuel selection for every slot at once.
	/// </summary>
	void Start () {
		mBaseHeroThumbnail.SetSendMessageFunction( gameObject, "ClickBaseHeroThumbnail" );
		mBaseHeroThumbnail.SetSelectable( true );
		
		mFuelThumbnail_1.SetSendMessageFunction( gameObject, "ClickFuelThumbnail" );
		mFuelThumbnail_1.SetSelectable( true );
		
		mFuelThumbnail_2.SetSendMessageFunction( gameObject, "ClickFuelThumbnail" );
		mFuelThumbnail_2.SetSelectable( true );
		
		mFuelThumbnail_3.SetSendMessageFunction( gameObject, "ClickFuelThumbnail" );
		mFuelThumbnail_3.SetSelectable( true );
		
		mFuelThumbnail_4.SetSendMessageFunction( gameObject, "ClickFuelThumbnail" );
		mFuelThumbnail_4.SetSelectable( true );
		
		mFuelThumbnail_5.SetSendMessageFunction( gameObject, "ClickFuelThumbnail" );
		mFuelThumbnail_5.SetSelectable( true );
	}
	
	/// <summary>
	/// Public full reset of the page. Stat labels keep only their localized prefix, the gauge is
	/// set to a max of 100 with a value of 0, and the animation step goes back to 0.
	/// </summary>
	public void ResetInfo() {
		mSelectBaseHero = null;
		
		if( mSelectFuelList.Count > 0 ) { mSelectFuelList.Clear(); }

		mBaseHeroThumbnail.SettingHeroInfo( null, false );
		mFuelThumbnail_1.SettingHeroInfo( null, false );
		mFuelThumbnail_2.SettingHeroInfo( null, false );
		mFuelThumbnail_3.SettingHeroInfo( null, false );
		mFuelThumbnail_4.SettingHeroInfo( null, false );
		mFuelThumbnail_5.SettingHeroInfo( null, false );
		
		mlb_BaseHeroName.SetText_String( string.Empty );
		mlb_BaseHeroHP.SetText_String( CMData.instance.GetText(91013) + " : " );
		mlb_BaseHeroAttackPower.SetText_String( CMData.instance.GetText(91012) + " : " );
		mlb_BaseHeroHealPower.SetText_String( CMData.instance.GetText(91014) + " : " );
		mlb_BaseHeroLevel.SetText_String( "Lv " );
		mlb_BaseHeroLevel_max.SetText_String( CMData.instance.GetText(90011) + " : " );
		
		mlb_NeedMoney.SetText_String( CMData.instance.GetText(90040) + " : " );
		mBaseHeroEXPGaugeBar.SettingGaugeInfo( 100, string.Empty, false, null, string.Empty );
		mBaseHeroEXPGaugeBar.SetNowGaugeValue( 0 );
		
		mLevelUpAni_Step = 0;
	}
	
	/// <summary>
	/// Clears the fuel selection and its five thumbnails, hides the twinkle effect and shows a cost
	/// of 0. Receive_BaseHero calls it so a new base hero starts with no fuel.
	/// </summary>
	public void ResultFuelList() {
		mSelectFuelList.Clear();
		
		mFuelThumbnail_1.SettingHeroInfo( null, false );
		mFuelThumbnail_2.SettingHeroInfo( null, false );
		mFuelThumbnail_3.SettingHeroInfo( null, false );
		mFuelThumbnail_4.SettingHeroInfo( null, false );
		mFuelThumbnail_5.SettingHeroInfo( null, false );
		
		mimg_LevelupUsingTwinkleAni.SetActiveRecursively( false );
		mlb_NeedMoney.SetText_String( CMData.instance.GetText(90040) + " : " + 0 );
	}
	
	/// <summary>
	/// Callback named in Receive_BaseHero's DownLoadAssetBudle.LoadAtlas request. It takes the
	/// atlas from GameManager and shows the full-size sprite whose name is the hero id, or keeps
	/// the image hidden if the atlas is null.
	/// </summary>
	void RecvAtlas()
	{
		
		mBaseHeroAtlas = GameManager.instance.LoadAtlas(mSelectBaseHero.m_sAtlasName);
		
		if(mBaseHeroAtlas != null)
		{
			mimg_BaseHeroFullSize.atlas = mBaseHeroAtlas;
			mimg_BaseHeroFullSize.spriteName = mSelectBaseHero.m_sHeroID;
			mimg_BaseHeroFullSize.MakePixelPerfect();
			
			mimg_BaseHeroFullSize.gameObject.SetActiveRecursively(true);
		}
		else
		{
			Debug.Log("LevelUp Atlas Load Error : " + mSelectBaseHero.m_sAtlasName );	
			mimg_BaseHeroFullSize.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Callback from Page_HeroListBox (set in ChangePage) and from Receive_ReLevelup. A null hero
	/// leaves the page unchanged.
	/// </summary>
	void Receive_BaseHero( HeroClass hero ) {
		if( null != hero ) {
			// The page works on a copy, so the level increments made during the animation do not
			// touch the inventory object.
			mSelectBaseHero = hero.Copy() as HeroClass;
			
			mBaseHeroThumbnail.SettingHeroInfo( mSelectBaseHero, false );
			mBaseHeroThumbnail.lb_InfoTxt.gameObject.SetActiveRecursively(false);
			mlb_BaseHeroName.SetText_String( CMData.instance.GetText(mSelectBaseHero.m_nHeroNameSQ) );
			mlb_BaseHeroHP.SetText_String( CMData.instance.GetText(91013) + " : " + mSelectBaseHero.GetHeroHP().ToString() );
			mlb_BaseHeroAttackPower.SetText_String( CMData.instance.GetText(91012) + " : " + mSelectBaseHero.GetHeroATK().ToString() );
			mlb_BaseHeroHealPower.SetText_String( CMData.instance.GetText(91014) + " : " + mSelectBaseHero.GetHeroREC().ToString() );
			mlb_BaseHeroLevel.SetText_String( "Lv " + hero.m_nLV );
			mlb_BaseHeroLevel_max.SetText_String( CMData.instance.GetText(90011) + " : " + hero.m_nMaxLV );
			
			mimg_BaseHeroFullSize.gameObject.SetActiveRecursively(false);
			// The full-size image is hidden first and shown again by RecvAtlas, so the previous
			// hero's image is not displayed while the atlas loads.
			DownLoadAssetBudle.instance.LoadAtlas(hero.m_sAtlasName, gameObject, "RecvAtlas");
			
			ResultFuelList();
			
			// Start and end levels are both the current level. Only element 0 is used: the EXP
			// span of the current level.
			List<int> tlvlist = InventoryManager.instance.GetLevelUpEXPList( mSelectBaseHero.m_sLvUpTypeNo, mSelectBaseHero.m_nLV, mSelectBaseHero.m_nLV );
			Debug.Log( "Level type : " + mSelectBaseHero.m_sLvUpTypeNo + ", now level : " + mSelectBaseHero.m_nLV );
			
			mBaseHeroEXPGaugeBar.SettingGaugeInfo( tlvlist[0], "/", false, null, string.Empty );
			mBaseHeroEXPGaugeBar.SetNowGaugeValue( 0 );
			// Current bar value equals the level span minus the EXP still missing. Example: span
			// 1000, m_nMaxExp 5000, m_nCurrentExp 4300 gives 1000 - 700 = 300, shown as 300/1000.
			mBaseHeroEXPGaugeBar.SetNowGaugeValue( tlvlist[0] - ( mSelectBaseHero.m_nMaxExp - mSelectBaseHero.m_nCurrentExp ) );
			Debug.Log( "MaxEXP : " + mSelectBaseHero.m_nMaxExp + ", NowEXP : " + mSelectBaseHero.m_nCurrentExp + ", currrent : " + ( tlvlist[0] - ( mSelectBaseHero.m_nMaxExp - mSelectBaseHero.m_nCurrentExp ) ) );
			
			mlb_SuccessMsg.gameObject.SetActiveRecursively(false);
			
			mlb_PlusEXP.gameObject.SetActiveRecursively(false);
			mimg_plusEXP.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Callback from Page_HeroListBox with the chosen fuel heroes. An empty list clears every slot,
	/// hides the twinkle and blanks the cost.
	/// </summary>
	void CallFunctionFromHeroList( List<HeroClass> herolist ) {
		
		GameManager.instance.WriteLog( "*** *** select fuel list" );
		GameManager.instance.WriteLog( "herolist.Count : " + herolist.Count );
		for( int i=0; i<herolist.Count; i++ ) {
			GameManager.instance.WriteLog( "i : " + i + ", mhro_sq : " + herolist[i].m_nMyHeroSQ );	
		}

		// Preview EXP: the sum over the fuel heroes of m_nLvUpMixExp times level. Example: 50 at
		// Lv 3 plus 40 at Lv 5 gives 150 + 200 = 350.
		int tpluse_exp = 0;
		
		mSelectFuelList.Clear();
		// mSelectFuelList stores copies, but the thumbnails below are given the original herolist
		// entries. Only the first five entries get a thumbnail.
		for( int i=0; i<herolist.Count; i++ ) {
			mSelectFuelList.Add( herolist[i].Copy() as HeroClass );
			tpluse_exp += herolist[i].m_nLvUpMixExp * herolist[i].m_nLV;
		}
		
		mlb_PlusEXP.gameObject.SetActiveRecursively(true);
		mlb_PlusEXP.SetText_String( CMFunction.UsrNumericCheck(tpluse_exp.ToString()) );
		mimg_plusEXP.SetActiveRecursively(true);

		GameManager.instance.WriteLog( "*** *** select fuel list 2" );
		GameManager.instance.WriteLog( "mSelectFuelList.Count : " + mSelectFuelList.Count );
		
		
		if( mSelectFuelList.Count > 0 ) {
			mFuelThumbnail_1.SettingHeroInfo( herolist[0], false );
			mFuelThumbnail_1.SetOptionContentsDisable();
			mFuelThumbnail_1.lb_InfoTxt.gameObject.SetActiveRecursively(false);
		}
		else {
			mFuelThumbnail_1.SettingHeroInfo( null, false );
		}
		
		if( mSelectFuelList.Count > 1 ) {
			mFuelThumbnail_2.SettingHeroInfo( herolist[1], false );
			mFuelThumbnail_2.SetOptionContentsDisable();
			mFuelThumbnail_2.lb_InfoTxt.gameObject.SetActiveRecursively(false);
		}
		else {
			mFuelThumbnail_2.SettingHeroInfo( null, false );
		}
		
		if( mSelectFuelList.Count > 2 ) {
			mFuelThumbnail_3.SettingHeroInfo( herolist[2], false );
			mFuelThumbnail_3.SetOptionContentsDisable();
			mFuelThumbnail_3.lb_InfoTxt.gameObject.SetActiveRecursively(false);
		}
		else {
			mFuelThumbnail_3.SettingHeroInfo( null, false );
		}
		
		if( mSelectFuelList.Count > 3 ) {
			mFuelThumbnail_4.SettingHeroInfo( herolist[3], false );
			mFuelThumbnail_4.SetOptionContentsDisable();
			mFuelThumbnail_4.lb_InfoTxt.gameObject.SetActiveRecursively(false);
		}
		else {
			mFuelThumbnail_4.SettingHeroInfo( null, false );
		}
		
		if( mSelectFuelList.Count > 4 ) {
			mFuelThumbnail_5.SettingHeroInfo( herolist[4], false );
			mFuelThumbnail_5.SetOptionContentsDisable();
			mFuelThumbnail_5.lb_InfoTxt.gameObject.SetActiveRecursively(false);
		}
		else {
			mFuelThumbnail_5.SettingHeroInfo( null, false );
		}
		
		Debug.Log( "CallFunctionFromHeroList -> mSelectFuelList.count : " + mSelectFuelList.Count );
		
		// The reserve gauge and cost are only computed when a base hero exists; without one the
		// reserve is set to 0.
		if( null != mSelectBaseHero ) {
			if( mSelectFuelList.Count > 0 ) {
				int tnow = mBaseHeroEXPGaugeBar.GetNowValue();
				int tmax = mBaseHeroEXPGaugeBar.GetMaxValue();
				// The reserve preview is capped at the gauge max. Example: now 300, max 1000, plus
				// 900 gives 1200, so it is drawn at 1000.
				if( tnow + tpluse_exp > tmax ) {
					mBaseHeroEXPGaugeBar.SetReserveGaugeValue( tmax );
				}
				else {
					mBaseHeroEXPGaugeBar.SetReserveGaugeValue( tnow + tpluse_exp );	
				}
				
				// Cost is the base hero's level times its m_nLvUpMixCost times the number of fuel
				// heroes. Example: Lv 4, cost 100, 3 fuels gives 1200. ClickLevelupStart uses the
				// same formula.
				mlb_NeedMoney.SetText_String( CMData.instance.GetText(90040) + " : " + CMFunction.UsrNumericCheck(string.Empty+(mSelectBaseHero.m_nLV * mSelectBaseHero.m_nLvUpMixCost * mSelectFuelList.Count)));
				
				// The twinkle on the start button is lit only when current gold covers the cost.
				if( CMData.instance.mPlayerInfo.m_nCurrentGold >= ( mSelectBaseHero.m_nLV * mSelectBaseHero.m_nLvUpMixCost * mSelectFuelList.Count ) ) {
					mimg_LevelupUsingTwinkleAni.SetActiveRecursively(true);
				}
				else {
					mimg_LevelupUsingTwinkleAni.SetActiveRecursively(false);	
				}
			}
			else {
				mimg_LevelupUsingTwinkleAni.SetActiveRecursively(false);
				mlb_NeedMoney.SetText_String( CMData.instance.GetText(90040) + " : " );
			}
		}
		else {
			Debug.Log( "Error Have not Base Hero" );	
			mimg_LevelupUsingTwinkleAni.SetActiveRecursively(false);
			mBaseHeroEXPGaugeBar.SetReserveGaugeValue( 0 );
		}
	}
	
	void CallThumbnail_MouseDown() {
		
	}
	
	void CallThumbnail_MouseUp() {
		
	}
	
	/// <summary>
	/// Popup callback target that does nothing here.
	/// </summary>
	void ClickOk_FromPopup() {
		
	}
	
	/// <summary>
	/// Retry sends the level-up request again directly, without the middle login that
	/// ClickLevelupStart does first.
	/// </summary>
	void ClickRetry_FromPopup() {
		CallServer_LevelUp();
	}
	
	void ClickCancel_FromPopup() {
		
	}

	/// <summary>
	/// Back returns to base-hero selection after the out-tween. Unlike ClickBaseHeroThumbnail, it
	/// plays a sound and leaves the fuel list as it is.
	/// </summary>
	void ClickBack() {
		if(misServerCall)		return;
		
		SoundManager.instance.PlaySound( "ButtonBack", false );
		
		SetMenu("herobox_selectbasehero");
		StartSceneOutAni();
	}
	
	/// <summary>
	/// Choosing another base hero drops the current fuel selection first, so fuel chosen for one
	/// base hero is not carried over to another.
	/// </summary>
	void ClickBaseHeroThumbnail() {
		if(misServerCall)		return;
		
		mSelectFuelList.Clear();
		
		mFuelThumbnail_1.SettingHeroInfo( null, false );
		mFuelThumbnail_2.SettingHeroInfo( null, false );
		mFuelThumbnail_3.SettingHeroInfo( null, false );
		mFuelThumbnail_4.SettingHeroInfo( null, false );
		mFuelThumbnail_5.SettingHeroInfo( null, false );
		
		SetMenu("herobox_selectbasehero");
		StartSceneOutAni();
	}
	
	/// <summary>
	/// Any fuel slot click empties all slots, because the hero list returns the full new fuel
	/// selection through CallFunctionFromHeroList.
	/// </summary>
	void ClickFuelThumbnail() {
		if(misServerCall)		return;
		
		mSelectFuelList.Clear();
		
		mFuelThumbnail_1.SettingHeroInfo( null, false );
		mFuelThumbnail_2.SettingHeroInfo( null, false );
		mFuelThumbnail_3.SettingHeroInfo( null, false );
		mFuelThumbnail_4.SettingHeroInfo( null, false );
		mFuelThumbnail_5.SettingHeroInfo( null, false );
		
		SetMenu("herobox_selectfuel");
		StartSceneOutAni();
	}
	
	/// <summary>
	/// Checks run in order: base hero chosen, at least one fuel, level below max level, enough
	/// gold. The first failed check shows its own warning popup; when all pass, the middle login
	/// starts.
	/// </summary>
	void ClickLevelupStart() {
		if(misServerCall)		return;
		
		if( null != mSelectBaseHero ) {
			if( mSelectFuelList.Count > 0 ) {
			
				if( mSelectBaseHero.m_nLV < mSelectBaseHero.m_nMaxLV ) {
					SoundManager.instance.PlaySound( "ClickNormal", false );
					
					// Same cost formula as the preview in CallFunctionFromHeroList, compared here
					// with GetPlayerCurrGold.
					int tPrice = (mSelectBaseHero.m_nLV * mSelectBaseHero.m_nLvUpMixCost * mSelectFuelList.Count);
					if(tPrice <= CMData.instance.GetPlayerCurrGold()){
						CallServer_MiddleLogin();	// 승급start 서버 콜 미들로긴을 붙인다.
					}
					else{
						// '보유하신 젤라가 부족합니다.'
						string msg = CMData.instance.GetText(92124);
						msg+="\n";
						// The shortfall shown is the cost minus current gold. Example: cost 1200
						// with 900 gold shows 300.
						msg+="("+CMData.instance.GetText(92216)+" : "+CMFunction.UsrNumericCheck(( tPrice - CMData.instance.GetPlayerCurrGold() ).ToString())+")";	// 부족한 젤라 : 
						mObj_WarningPopup_Ok.ShowPopup( msg, gameObject, string.Empty, string.Empty, "ClickOk_FromPopup", string.Empty, string.Empty );
					}
				}
				else {
					SoundManager.instance.PlaySound( "ButtonWarning", false );
					mObj_WarningPopup_Ok.ShowPopup( CMData.instance.GetText(92127), gameObject, string.Empty, string.Empty, "ClickOk_FromPopup", string.Empty, string.Empty );
				}
			}
			else {
				SoundManager.instance.PlaySound( "ButtonWarning", false );
				mObj_WarningPopup_Ok.ShowPopup( CMData.instance.GetText(92126), gameObject, string.Empty, string.Empty, "ClickOk_FromPopup", string.Empty, string.Empty );
			}
		}
		else {
			SoundManager.instance.PlaySound( "ButtonWarning", false );
			mObj_WarningPopup_Ok.ShowPopup( CMData.instance.GetText(92126), gameObject, string.Empty, string.Empty, "ClickOk_FromPopup", string.Empty, string.Empty );
		}
	}
	
	/// <summary>
	/// Tap handler for the animation panel. It only acts after the animation has finished (step
	/// 100), then slides out to whatever menu SetMenu last stored.
	/// </summary>
	public void Click_AniPanel() {
		Debug.Log( "mLevelUpAni_Step : " + mLevelUpAni_Step );
		if( mLevelUpAni_Step == 100 ) {
			StartSceneOutAni();
		}
	}
	
	/// <summary>
	/// First step of the level-up request. Its reply, Receive_MiddleLogin, sends the actual
	/// level-up.
	/// </summary>
	void CallServer_MiddleLogin() {
		Page_StandBy.instance.Show();
		ServerManager.instance.CallServer_MiddleLogin( gameObject, "Receive_MiddleLogin" );
	}
	
	void Receive_MiddleLogin() {
		Page_StandBy.instance.Hide();
		CallServer_LevelUp();
	}
	
	/// <summary>
	/// Set when the level-up request is sent and cleared when Receive_LevelUp gets any reply. While
	/// it is set, the click handlers and a second CallServer_LevelUp return at once.
	/// </summary>
	bool misServerCall = false;
	
	void CallServer_LevelUp() {
		// 이미 콜을 했다면 틱하고 나간다.
		if(misServerCall) return;
		misServerCall = true;
		
		// Each of the five fuel slots is sent as that hero's m_nMyHeroSQ, or 0 when the slot is
		// empty. Example: two fuels send ids for slots 1 and 2 and 0 for slots 3 to 5.
		long tfuelmsq_1 = 0;
		if( mSelectFuelList.Count > 0 ) {
			tfuelmsq_1 = mSelectFuelList[0].m_nMyHeroSQ;
		}
		
		long tfuelmsq_2 = 0;
		if( mSelectFuelList.Count > 1 ) {
			tfuelmsq_2 = mSelectFuelList[1].m_nMyHeroSQ;
		}
		
		long tfuelmsq_3 = 0;
		if( mSelectFuelList.Count > 2 ) {
			tfuelmsq_3 = mSelectFuelList[2].m_nMyHeroSQ;
		}
		
		long tfuelmsq_4 = 0;
		if( mSelectFuelList.Count > 3 ) {
			tfuelmsq_4 = mSelectFuelList[3].m_nMyHeroSQ;
		}
		
		long tfuelmsq_5 = 0;
		if( mSelectFuelList.Count > 4 ) {
			tfuelmsq_5 = mSelectFuelList[4].m_nMyHeroSQ;
		}
		
		GameManager.instance.WriteLog( "*** server call -> LevelUp" );
		GameManager.instance.WriteLog( "mSelectFuelList.Count : " + mSelectFuelList.Count );
		GameManager.instance.WriteLog( "mfuelmsq1 : " + tfuelmsq_1 );
		GameManager.instance.WriteLog( "mfuelmsq2 : " + tfuelmsq_2 );
		GameManager.instance.WriteLog( "mfuelmsq3 : " + tfuelmsq_3 );
		GameManager.instance.WriteLog( "mfuelmsq4 : " + tfuelmsq_4 );
		GameManager.instance.WriteLog( "mfuelmsq5 : " + tfuelmsq_5 );
		GameManager.instance.WriteLog( "*** server call -> LevelUp -- end -- " );
		
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_HeroLevelUp( mSelectBaseHero.m_nMyHeroSQ, tfuelmsq_1, tfuelmsq_2, tfuelmsq_3, tfuelmsq_4, tfuelmsq_5, gameObject, "Receive_LevelUp" );
	}
	
	/// <summary>
	/// Reply to SCall_HeroLevelUp. An empty string is treated as a failed call and offers
	/// CallServer_ReLevelup. Otherwise the "result" field picks the branch.
	/// </summary>
	void Receive_LevelUp( string result ) {
		// Cleared before parsing, so every reply, failed ones included, unblocks the click
		// handlers.
		misServerCall = false;
		
		Page_StandBy.instance.Hide();
		
		if( result != string.Empty ) {
			
			JsonData jd = JsonMapper.ToObject( result );
			
			if( jd["result"].ToString() == "1" ) {
				mimg_LevelupUsingTwinkleAni.SetActiveRecursively( false );
				// The start level is read before InventoryManager.HeroLevelUp changes the
				// inventory, while mSelectBaseHero still holds the old level.
				mCopyHeroStartLevel = mSelectBaseHero.m_nLV;
				mCopyHeroTargetLevel = CMFunction.GetJsonStringToInt( jd["rhero_data"]["curr_lv"].ToString().Trim() );
				CMData.instance.UpdateMember_intValue( "MEM_GOLD", CMFunction.GetJsonStringToInt( jd["rmem_data"]["mem_gold"].ToString().Trim() ) );
				
				long tfuelmsq_1 = 0;
				if( mSelectFuelList.Count > 0 ) {
					tfuelmsq_1 = mSelectFuelList[0].m_nMyHeroSQ;
				}
				
				long tfuelmsq_2 = 0;
				if( mSelectFuelList.Count > 1 ) {
					tfuelmsq_2 = mSelectFuelList[1].m_nMyHeroSQ;
				}
				
				long tfuelmsq_3 = 0;
				if( mSelectFuelList.Count > 2 ) {
					tfuelmsq_3 = mSelectFuelList[2].m_nMyHeroSQ;
				}
				
				long tfuelmsq_4 = 0;
				if( mSelectFuelList.Count > 3 ) {
					tfuelmsq_4 = mSelectFuelList[3].m_nMyHeroSQ;
				}
				
				long tfuelmsq_5 = 0;
				if( mSelectFuelList.Count > 4 ) {
					tfuelmsq_5 = mSelectFuelList[4].m_nMyHeroSQ;
				}
				
				// The inventory is updated with the same fuel ids that were sent, and the result
				// hero is copied afterwards, so mCopy_ResultHero holds the updated stats.
				InventoryManager.instance.HeroLevelUp( result, mSelectBaseHero.m_nMyHeroSQ, tfuelmsq_1, tfuelmsq_2, tfuelmsq_3, tfuelmsq_4, tfuelmsq_5 );
				mCopy_ResultHero = InventoryManager.instance.GetHero_one( mSelectBaseHero.m_nMyHeroSQ ).Copy() as HeroClass;
				// EXP steps from the old level to the server's new level drive
				// ShowBaseHeroEXPUpAni. The index starts at 0 for a new run.
				mLevelUpEXPList = InventoryManager.instance.GetLevelUpEXPList( mSelectBaseHero.m_sLvUpTypeNo, mCopyHeroStartLevel, mCopyHeroTargetLevel );
				mLevelUpEXPIndex = 0;
				mSuccessMode = jd["rhero_data"]["success_cd"].ToString().Trim();
				
				mlb_NeedMoney.SetText_String( CMData.instance.GetText(90040) + " : ");
				PageManager.instance.Refresh_MainBtnInfo();
				LevelupAniStart();
			}
			else if( jd["result"].ToString() == "0" ) {
				// Result "0" logs in again through CallServer_ReLogin, which then shows a popup.
				CallServer_ReLogin();
			}
			else if( jd["result"].ToString() == "-11" || jd["result"].ToString() == string.Empty ) {
				// Result "-11" or an empty result shows the server's err text; closing the popup
				// calls ClickCancel_FromPopup.
				mObj_WarningPopup_Ok.ShowPopup( jd["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "ClickCancel_FromPopup", string.Empty, string.Empty );	
			}
			else if( jd["result"].ToString() == "-201") {
				// Result "-201" shows the server's msg field through ServerCheckPop instead of a
				// popup on this page.
				ServerCheckPop.instance.ShowPop(jd["msg"].ToString().Trim());
			}
			else {
				mObj_WarningPopup_Ok.ShowPopup( jd["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "ClickCancel_FromPopup", string.Empty, string.Empty );		
			}
		}
		else {
			// No reply text at all: this popup's callback is CallServer_ReLevelup, which asks the
			// server for the outcome with mode "L" rather than sending the level-up again.
			mObj_WarningPopup_Ok.ShowPopup( CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, "CallServer_ReLevelup", string.Empty, string.Empty );	
		}
	}
	
	/// <summary>
	/// Re-login after result "0". Receive_ReLogin only shows a popup and does not repeat the
	/// level-up.
	/// </summary>
	void CallServer_ReLogin() {
		Page_StandBy.instance.Show();
		ServerManager.instance.CallServer_LiteLogin( gameObject, "Receive_ReLogin" );
	}
	
	void Receive_ReLogin() {
		Page_StandBy.instance.Hide();
		mObj_WarningPopup_Ok.ShowPopup( CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, "ClickCancel_FromPopup", string.Empty, string.Empty );	
	}
	
	/// <summary>
	/// Recovery request for an interrupted level-up, keyed by the base hero's id. Its reply applies
	/// the outcome without the animation.
	/// </summary>
	void CallServer_ReLevelup() {
		Page_StandBy.instance.Show();
		Debug.Log("CallServer_ReLevelup -> Mode : 'L'");
		ServerManager.instance.SReCallProcess( "L", mSelectBaseHero.m_nMyHeroSQ, gameObject, "Receive_ReLevelup" );
	}
	
	void Receive_ReLevelup( string result ) {
		Page_StandBy.instance.Hide();
		Debug.Log("Receive_ReLevelup -> result : " + result);
		if( result != string.Empty ) {
			
			JsonData jd = JsonMapper.ToObject( result );
			
			// On "1" the fuel heroes are removed from the inventory, gold and hero data are
			// updated from the reply, and Receive_BaseHero reloads the page from the refreshed
			// inventory hero.
			if( jd["result"].ToString() == "1" ) {
				List<long> msqlist = new List<long>();
				if( mSelectFuelList.Count > 0 ) {
					msqlist.Add( mSelectFuelList[0].m_nMyHeroSQ );
				}
				
				if( mSelectFuelList.Count > 1 ) {
					msqlist.Add( mSelectFuelList[1].m_nMyHeroSQ );
				}
				
				if( mSelectFuelList.Count > 2 ) {
					msqlist.Add( mSelectFuelList[2].m_nMyHeroSQ );
				}
				
				if( mSelectFuelList.Count > 3 ) {
					msqlist.Add( mSelectFuelList[3].m_nMyHeroSQ );
				}
				
				if( mSelectFuelList.Count > 4 ) {
					msqlist.Add( mSelectFuelList[4].m_nMyHeroSQ );
				}
				
				InventoryManager.instance.InHeroDelete(msqlist);
				
				mSelectFuelList.Clear();
				
				// This reply reads gold from mem_data, while Receive_LevelUp reads it from
				// rmem_data.
				CMData.instance.UpdateMember_intValue( "MEM_GOLD", CMFunction.GetJsonStringToInt( jd["mem_data"]["mem_gold"].ToString().Trim() ) );
				InventoryManager.instance.UpdateHero( result );
				// Receive_BaseHero makes a fresh copy and resets the gauge and fuel preview for
				// the updated hero.
				Receive_BaseHero( InventoryManager.instance.GetHero_one( mSelectBaseHero.m_nMyHeroSQ ) );

				mFuelThumbnail_1.SettingHeroInfo( null, false );
				mFuelThumbnail_2.SettingHeroInfo( null, false );
				mFuelThumbnail_3.SettingHeroInfo( null, false );
				mFuelThumbnail_4.SettingHeroInfo( null, false );
				mFuelThumbnail_5.SettingHeroInfo( null, false );
				
				PageManager.instance.Refresh_MainBtnInfo();
			}
			else if( jd["result"].ToString() == "-11" || jd["result"].ToString() == string.Empty ) {
				mObj_WarningPopup_Ok.ShowPopup( jd["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "CallServer_ReLevelup", string.Empty, string.Empty );	
			}
			else if( jd["result"].ToString() == "-201" ) {
				ServerCheckPop.instance.ShowPop(jd["msg"].ToString().Trim());
			}
			else {
				mObj_WarningPopup_Ok.ShowPopup( jd["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "ClickCancel_FromPopup", string.Empty, string.Empty );		
			}
		}
		else {
			mObj_WarningPopup_Ok.ShowPopup( CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, "CallServer_ReLevelup", string.Empty, string.Empty );	
		}
	}
	
	/// <summary>
	/// Comet effects, one per filled fuel slot, created in ThumbnailDeleteAniEnd and destroyed in
	/// ThumbnailCometAniEnd.
	/// </summary>
	tk2dAnimatedSprite mObj_EvolveCometAni_1;
	tk2dAnimatedSprite mObj_EvolveCometAni_2;
	tk2dAnimatedSprite mObj_EvolveCometAni_3;
	tk2dAnimatedSprite mObj_EvolveCometAni_4;
	tk2dAnimatedSprite mObj_EvolveCometAni_5;
	
	/// <summary>
	/// White overlay plane created in ThumbnailCometAniEnd and destroyed in FireworkAniEnd. The
	/// firework is kept and replayed for each extra level.
	/// </summary>
	GameObject mObj_WhitePlane;
	tk2dAnimatedSprite mObj_FireworkAni;
	
	public GameObject mObj_FullsizeImg_parent;
	
	/// <summary>
	/// Start of the effect chain. Each step waits in a coroutine and then starts the next: 1s,
	/// 0.5s, 0.7s, 1.7s, 1.2s, then the gauge steps.
	/// </summary>
	void LevelupAniStart() {
		
		// 승급 보이스 재생을 위한 대기 플래그 처리
		VoiceManager.instance.m_bWaitVoice = true;

		// The shield collider stays on until the animation reaches step 100.
		mObj_Ani_ShieldCollider.SetActiveRecursively(true);
		mimg_plusEXP.SetActiveRecursively(false);
		mlb_PlusEXP.gameObject.SetActiveRecursively(false);
		
		for( int i=0; i<mSelectFuelList.Count; i++ ) {
			tk2dAnimatedSprite destroy_parent = GameObject.Instantiate( Resources.Load( "levelup_A01", typeof(tk2dAnimatedSprite) ) ) as tk2dAnimatedSprite;
			// Effects are spaced 135 units apart from x = -270, so five fuels sit at -270, -135,
			// 0, 135 and 270, at y = -370.
			destroy_parent.gameObject.transform.localPosition = new Vector3( -270 + i * 135, -370, 0 );
			mEvolveDeleteAni_list.Add( destroy_parent );
		}
		
		SoundManager.instance.PlaySound( "Chr_buildup", false );
		
		StartCoroutine( ThumbnailDeleteAniEnd( 1f ) );
	}
	/// <summary>
	/// Holds the per-fuel effects created in LevelupAniStart until ThumbnailDeleteAniEnd destroys
	/// them and clears the list.
	/// </summary>
	ArrayList mEvolveDeleteAni_list;
	
	IEnumerator ThumbnailDeleteAniEnd( float time ) {
		yield return new WaitForSeconds( time );
		StopCoroutine( "ThumbnailDeleteAniEnd" );
		
		// Uses the fuel count from before the clear below, so one comet is created per filled
		// slot.
		for( int i=0; i<mEvolveDeleteAni_list.Count; i++ ) {
			GameObject.Destroy( (mEvolveDeleteAni_list[i] as tk2dAnimatedSprite).gameObject );
		}
		mEvolveDeleteAni_list.Clear();
		
		if( mSelectFuelList.Count > 0 ) {
			mObj_EvolveCometAni_1 = GameObject.Instantiate( Resources.Load( "levelup_B01", typeof(tk2dAnimatedSprite) ) ) as tk2dAnimatedSprite;
		}
		
		if( mSelectFuelList.Count > 1 ) {
			mObj_EvolveCometAni_2 = GameObject.Instantiate( Resources.Load( "levelup_B02", typeof(tk2dAnimatedSprite) ) ) as tk2dAnimatedSprite;
		}
		
		if( mSelectFuelList.Count > 2 ) {
			mObj_EvolveCometAni_3 = GameObject.Instantiate( Resources.Load( "levelup_B03", typeof(tk2dAnimatedSprite) ) ) as tk2dAnimatedSprite;
		}
		
		if( mSelectFuelList.Count > 3 ) {
			mObj_EvolveCometAni_4 = GameObject.Instantiate( Resources.Load( "levelup_B04", typeof(tk2dAnimatedSprite) ) ) as tk2dAnimatedSprite;
		}
		
		if( mSelectFuelList.Count > 4 ) {
			mObj_EvolveCometAni_5 = GameObject.Instantiate( Resources.Load( "levelup_B05", typeof(tk2dAnimatedSprite) ) ) as tk2dAnimatedSprite;
		}
		
		// All fuel slots are emptied because the fuel heroes were used up by the server.
		mFuelThumbnail_1.SettingHeroInfo( null, false );
		mFuelThumbnail_1.SetUnKownAlpha( 1f );
		mFuelThumbnail_2.SettingHeroInfo( null, false );
		mFuelThumbnail_2.SetUnKownAlpha( 1f );
		mFuelThumbnail_3.SettingHeroInfo( null, false );
		mFuelThumbnail_3.SetUnKownAlpha( 1f );
		mFuelThumbnail_4.SettingHeroInfo( null, false );
		mFuelThumbnail_4.SetUnKownAlpha( 1f );
		mFuelThumbnail_5.SettingHeroInfo( null, false );
		mFuelThumbnail_5.SetUnKownAlpha( 1f );
		
		// The fuel list is cleared only after the comets have been counted from it.
		mSelectFuelList.Clear();
		
		StartCoroutine( ThumbnailCometAniEnd( 0.5f ) );
	}
	
	IEnumerator ThumbnailCometAniEnd( float time ) {
		yield return new WaitForSeconds( time );
		StopCoroutine( "ThumbnailCometAniEnd" );
		// A comet is destroyed only if its field holds a live object.
		if( null != mObj_EvolveCometAni_1 ) {
			GameObject.Destroy( mObj_EvolveCometAni_1.gameObject );
		}
		
		if( null != mObj_EvolveCometAni_2 ) {
			GameObject.Destroy( mObj_EvolveCometAni_2.gameObject );
		}
		
		if( null != mObj_EvolveCometAni_3 ) {
			GameObject.Destroy( mObj_EvolveCometAni_3.gameObject );
		}
		
		if( null != mObj_EvolveCometAni_4 ) {
			GameObject.Destroy( mObj_EvolveCometAni_4.gameObject );
		}
		
		if( null != mObj_EvolveCometAni_5 ) {
			GameObject.Destroy( mObj_EvolveCometAni_5.gameObject );
		}
		
		// White plane and firework are placed at z = -50, and the full-size character plays its
		// level-up animation at the same time.
		mObj_WhitePlane = Globals.ResMgr.CreatePrefab( ERES_PREFAB_FOLDER_TYPE.EffectCommon, "W_Plane" );
		mObj_WhitePlane.transform.localPosition = new Vector3( 0, 0, -50 );
		mObj_FireworkAni = Globals.ResMgr.CreatePrefabFromScriptName<tk2dAnimatedSprite>( ERES_PREFAB_FOLDER_TYPE.EffectCommon, "W_Firework" );
		mObj_FireworkAni.gameObject.transform.localPosition = new Vector3( 0, 160, -50 );
		
		mObj_FullsizeImg_parent.animation.Play( "level_up_CH_ani" );
		
		StartCoroutine( FireworkAniEnd( 0.7f ) );
	}
	
	/// <summary>
	/// After the flash, the success code chooses the font effect. An unknown code only logs an
	/// error, and mObj_FontAniEffect is then left unset before it is destroyed in LevelupAniEnd.
	/// </summary>
	IEnumerator FireworkAniEnd( float time ) {
		yield return new WaitForSeconds( time );
		StopCoroutine( "FireworkAniEnd" );

		GameObject.Destroy( mObj_WhitePlane );
		
		SoundManager.instance.PlaySound( "Chr_buildup2", false );
		
		switch( mSuccessMode ) {
		case "N":
			mObj_FontAniEffect = Globals.ResMgr.CreatePrefab( ERES_PREFAB_FOLDER_TYPE.EffectLocale, "Levelup_Font_basic" );
			break;
		case "B":
			mObj_FontAniEffect = Globals.ResMgr.CreatePrefab( ERES_PREFAB_FOLDER_TYPE.EffectLocale, "Levelup_Font_dae" );
			break;
		case "C":
			mObj_FontAniEffect = Globals.ResMgr.CreatePrefab( ERES_PREFAB_FOLDER_TYPE.EffectLocale, "Levelup_Font_cho" );
			break;
		default:
			Debug.LogError( "Out of Range... mSuccessMode:" + mSuccessMode );
			break;
		}
		
		StartCoroutine( LevelupAniEnd( 1.7f ) );
	}
	
	/// <summary>
	/// Font effect chosen in FireworkAniEnd and destroyed in LevelupAniEnd.
	/// </summary>
	GameObject mObj_FontAniEffect;
	
	IEnumerator LevelupAniEnd( float time ) {
		yield return new WaitForSeconds( time );
		StopCoroutine( "LevelupAniEnd" );
		
		// The firework is hidden rather than destroyed, because EndGaugeAni replays it for each
		// further level and the end of the animation destroys it.
		if( null != mObj_FireworkAni ) {
			mObj_FireworkAni.gameObject.SetActiveRecursively( false );
		}
		
		GameObject.Destroy( mObj_FontAniEffect );
		
		// Only "B" and "C" show a message, in red or purple; any other code hides the label.
		if( mSuccessMode == "B" ) {
			mlb_SuccessMsg.gameObject.SetActiveRecursively(true);
			mlb_SuccessMsg.SetText_String( CMData.instance.GetText(92224) );
			mlb_SuccessMsg.SetColor_red();
		}
		else if( mSuccessMode == "C" ) {
			mlb_SuccessMsg.gameObject.SetActiveRecursively(true);
			mlb_SuccessMsg.SetText_String( CMData.instance.GetText(92225) );
			mlb_SuccessMsg.SetColor_purple();
		}
		else {
			mlb_SuccessMsg.gameObject.SetActiveRecursively(false);
		}
		
		StartCoroutine( LevelupFontAniEnd( 1.2f ) );
	}
	
	/// <summary>
	/// Last timed step before the gauge animation takes over.
	/// </summary>
	IEnumerator LevelupFontAniEnd( float time ) {
		yield return new WaitForSeconds( time );
		StopCoroutine( "LevelupFontAniEnd" );
		
		mLevelUpAni_Step = 2;
		StartLevelPlusAni();
	}
	
	/// <summary>
	/// Levelup_Text instance created once per run, shown by EndGaugeAni for each level gained and
	/// destroyed when the step reaches 100.
	/// </summary>
	GameObject mObj_LevelUpAni;
	
	/// <summary>
	/// Creates the level text hidden, plays a sound and starts the first gauge step.
	/// </summary>
	public void StartLevelPlusAni() {
		mLevelUpAni_Step = 3;
		mObj_LevelUpAni = GameObject.Instantiate( Resources.Load( "Levelup_Text" ) ) as GameObject;
		mObj_LevelUpAni.transform.localPosition = new Vector3( 160, -150, -50 );
		mObj_LevelUpAni.SetActiveRecursively(false);
		
		SoundManager_TW.instance.PlaySound_Kind( 44, 4, false, 1);
		
		ShowBaseHeroEXPUpAni();
	}
	
	/// <summary>
	/// Draws one gauge step for index mLevelUpEXPIndex. The gauge is told to call EndGaugeAni when
	/// its fill finishes.
	/// </summary>
	void ShowBaseHeroEXPUpAni() {
		mLevelUpAni_Step = 4;
		Debug.Log( "mLevelUpEXPIndex : " + mLevelUpEXPIndex );
		mlb_BaseHeroLevel.SetText_String( "Lv " + mSelectBaseHero.m_nLV );
		
		// Gauge max is the EXP span of the level at this index.
		mBaseHeroEXPGaugeBar.SettingGaugeInfo( mLevelUpEXPList[mLevelUpEXPIndex], "/", false, gameObject, "EndGaugeAni" );
		
		// Last entry: the final level is drawn from the inventory result. Earlier entries fill the
		// bar completely and lead to another level-up step.
		if( mLevelUpEXPIndex == mLevelUpEXPList.Count - 1 ) {
			// Below max level the bar is partly filled with the same span-minus-missing formula as
			// Receive_BaseHero. At max level the animation ends here instead of in EndGaugeAni.
			if( mSelectBaseHero.m_nLV < mSelectBaseHero.m_nMaxLV ) {
				mBaseHeroEXPGaugeBar.SetNowGaugeValue( 0 );
				// Example: span 2000, m_nMaxExp 9000, m_nCurrentExp 8500 gives 2000 - 500 = 1500.
				mBaseHeroEXPGaugeBar.SetNowGaugeValue( mLevelUpEXPList[mLevelUpEXPIndex] - ( mCopy_ResultHero.m_nMaxExp - mCopy_ResultHero.m_nCurrentExp ) );
			}
			else {
				// Same ending as the last-index branch of EndGaugeAni.
				mLevelUpAni_Step = 100;

				// 승급 보이스 재생을 위한 대기 해제
				VoiceManager.instance.m_bWaitVoice = false;

				mObj_Ani_ShieldCollider.SetActiveRecursively(false);
				mlb_SuccessMsg.gameObject.SetActiveRecursively(false);
				GameObject.Destroy( mObj_LevelUpAni );
				GameObject.Destroy( mObj_FireworkAni.gameObject );
			}
			
			// Final thumbnail and stats come from mCopy_ResultHero, the hero as stored after the
			// level-up.
			mBaseHeroThumbnail.SettingHeroInfo( mCopy_ResultHero, false );
			mBaseHeroThumbnail.SetOptionContentsDisable();
			mBaseHeroThumbnail.lb_InfoTxt.gameObject.SetActiveRecursively(false);
			int tatk = HeroAbilUp( mCopy_ResultHero.m_nDefaultMaxHP, mCopy_ResultHero.m_nDefaultHP, mCopy_ResultHero.m_nLV, mCopy_ResultHero.m_nMaxLV );
			mlb_BaseHeroHP.SetText_String( CMData.instance.GetText(91013) + " : " + tatk );
			int tabi = HeroAbilUp( mCopy_ResultHero.m_nDefaultMaxATK, mCopy_ResultHero.m_nDefaultATK, mCopy_ResultHero.m_nLV, mCopy_ResultHero.m_nMaxLV );
			mlb_BaseHeroAttackPower.SetText_String( CMData.instance.GetText(91012) + " : " + tabi );
			int trec = HeroAbilUp( mCopy_ResultHero.m_nDefaultMaxRecup, mCopy_ResultHero.m_nDefaultRecup, mCopy_ResultHero.m_nLV, mCopy_ResultHero.m_nMaxLV );
			mlb_BaseHeroHealPower.SetText_String( CMData.instance.GetText(91014) + " : " + trec );
		}
		else {
			// From the second step on, the bar is reset to 0 before filling, so each level starts
			// empty. At index 0 it fills from its current value.
			if( mLevelUpEXPIndex > 0 ) {
				mBaseHeroEXPGaugeBar.SetNowGaugeValue( 0 );
			}
			mBaseHeroEXPGaugeBar.SetNowGaugeValue( mLevelUpEXPList[mLevelUpEXPIndex] );
		
			mBaseHeroThumbnail.SettingHeroInfo( mSelectBaseHero, false );
			mBaseHeroThumbnail.SetOptionContentsDisable();
			mBaseHeroThumbnail.lb_InfoTxt.gameObject.SetActiveRecursively(false);
			// Stats during the steps are interpolated from the default values with the level in
			// mSelectBaseHero, which EndLevelUpFontAni increases.
			int tatk = HeroAbilUp( mSelectBaseHero.m_nDefaultMaxHP, mSelectBaseHero.m_nDefaultHP, mSelectBaseHero.m_nLV, mSelectBaseHero.m_nMaxLV );
			mlb_BaseHeroHP.SetText_String( CMData.instance.GetText(91013) + " : " + tatk );
			int tabi = HeroAbilUp( mSelectBaseHero.m_nDefaultMaxATK, mSelectBaseHero.m_nDefaultATK, mSelectBaseHero.m_nLV, mSelectBaseHero.m_nMaxLV );
			mlb_BaseHeroAttackPower.SetText_String( CMData.instance.GetText(91012) + " : " + tabi );
			int trec = HeroAbilUp( mSelectBaseHero.m_nDefaultMaxRecup, mSelectBaseHero.m_nDefaultRecup, mSelectBaseHero.m_nLV, mSelectBaseHero.m_nMaxLV );
			mlb_BaseHeroHealPower.SetText_String( CMData.instance.GetText(91014) + " : " + trec );
		}
	}
	
	/// <summary>
	/// Linear stat between the base value at Lv 1 and the max value at max level, using integer
	/// division. Example: base 100, max 1000, Lv 5 of 10 gives 100 + 900*4/9 = 500. A max level of
	/// 1 or less returns the base value.
	/// </summary>
	int HeroAbilUp( int tmax_abil, int tbsc_abil, int tcurr_lv, int tmax_lv ) {
		int tv = 0;
		
		int t_last_lv = tmax_lv - 1;
		if (t_last_lv < 1)
		{
			tv = tbsc_abil;
		}
		else
		{
			// Multiplying before dividing keeps the result exact to the integer. Example: 900*4 =
			// 3600, then /9 gives 400, whereas 4/9 first would give 0.
			tv = tbsc_abil + ( tmax_abil - tbsc_abil ) * ( tcurr_lv - 1 ) / t_last_lv;  // 공식 적용
		}
		
		return tv;
	}

	/// <summary>
	/// Gauge fill callback set in ShowBaseHeroEXPUpAni. At the last index it ends the animation;
	/// otherwise it plays the level-up text, sound, character animation and firework, and continues
	/// through EndLevelUpFontAni.
	/// </summary>
	void EndGaugeAni() {
		Debug.Log( "EndGaugeAni === " );
		// Ending: step 100 lets Click_AniPanel leave the page, input is released and the remaining
		// effects are destroyed.
		if( mLevelUpEXPIndex == mLevelUpEXPList.Count - 1 ) {
			mLevelUpAni_Step = 100;
			
			// 승급 보이스 재생을 위한 대기 해제
			VoiceManager.instance.m_bWaitVoice = false;

			mObj_Ani_ShieldCollider.SetActiveRecursively(false);
			mlb_SuccessMsg.gameObject.SetActiveRecursively(false);
			GameObject.Destroy( mObj_LevelUpAni );
			GameObject.Destroy( mObj_FireworkAni.gameObject );
		}
		else {
			mObj_LevelUpAni.SetActiveRecursively(true);
			mObj_LevelUpAni.animation.Play( "Levelup_Text_ani" );
			SoundManager.instance.PlaySound( "Chr_evolve2", false );
			mObj_FullsizeImg_parent.animation.Play( "level_up_CH_ani" );
			mObj_FireworkAni.gameObject.SetActiveRecursively(true);
			mObj_FireworkAni.Play();
			
			StartCoroutine( EndLevelUpFontAni( 0.9f ) );
		}
	}
	
	/// <summary>
	/// After 0.9s, hides the level text, raises the local hero's level and the EXP index together,
	/// and draws the next gauge step. The loop runs until ShowBaseHeroEXPUpAni reaches the last
	/// index.
	/// </summary>
	IEnumerator EndLevelUpFontAni( float time ) {
		yield return new WaitForSeconds( time );
		StopCoroutine( "StartLevelUpFontAni" );
		mObj_LevelUpAni.SetActiveRecursively(false);
		
		// Level and index move together, so the stats and thumbnail in the next step match the
		// gauge entry being drawn.
		mSelectBaseHero.m_nLV++;
		mLevelUpEXPIndex++;
		mBaseHeroThumbnail.SettingHeroInfo( mSelectBaseHero, false );
		mBaseHeroThumbnail.SetOptionContentsDisable();
		ShowBaseHeroEXPUpAni();
	}
	
	//==========================
	// Page change 호출 함수 추가 작업
	//
	string mMenuName;
	
	/// <summary>
	/// Only stores the target; ChangePage acts on it when SceneOutAniEnd runs.
	/// </summary>
	public void SetMenu( string menu ) { mMenuName = menu; }
	
	/// <summary>
	/// Opens the page named by mMenuName. The two hero-box menus register which callback
	/// Page_HeroListBox will send its choice to. Unknown names do nothing.
	/// </summary>
	public void ChangePage() {
		// SceneOutAniEnd clears mIsAni before calling this, so the normal page change is not
		// blocked.
		if( mIsAni ) { return; }
		
		if( mMenuName == "herobox_selectbasehero" ) {
			Page_HeroListBox.instance.SetHeroBoxInfo( (int)CMDefine_HeroListBox_CallPos.levelup, "baseheroselect", 0 );
			Page_HeroListBox.instance.SetFunctionInfo( gameObject, "Receive_BaseHero" );
			Page_HeroListBox.instance.StartSceneInAni();
		}
		else if( mMenuName == "herobox_selectfuel" ) {
			// Fuel selection passes the base hero's id, or 0 when none is chosen, so the list can
			// take that hero into account.
			Page_HeroListBox.instance.SetHeroBoxInfo( (int)CMDefine_HeroListBox_CallPos.levelup, "selectfuel_levelup", ( null != mSelectBaseHero ) ? mSelectBaseHero.m_nMyHeroSQ : 0 );
			Page_HeroListBox.instance.SetFunctionInfo( gameObject, "CallFunctionFromHeroList" );
			Page_HeroListBox.instance.StartSceneInAni();
		}
		else if( mMenuName == "gomainpage_home" ) {
			Debug.Log("home showtitle------");
			Page_Home.instance.SetMenu( "title" );
		}
		else if( mMenuName == "gomainpage_play" ) {
			// The play menu goes to the special mission list or the normal mission list, depending
			// on UIManager.m_bCurrentSpecialMission.
			if( UIManager.instance.m_bCurrentSpecialMission ) {
				SpecialMissionListPanelControl.instance.SetMenu(mMenuName);
				SpecialMissionListPanelControl.instance.ShowIn(true);
			}
			else {
				MissionListPanelControl.instance.SetMenu(mMenuName);
				MissionListPanelControl.instance.ShowIn(true);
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
	// Page 초기화 함수
	//
	private void PageInit() {
		// Panels start 750 units off screen (title and left to the left, right to the right), so
		// the tweens in StartSceneInAni slide them to x = 0.
		mObj_Title.transform.localPosition = new Vector3( -750, mObj_Title.transform.localPosition.y, 0 );
		mObj_LeftAppearContents.transform.localPosition = new Vector3( -750, mObj_LeftAppearContents.transform.localPosition.y, 0 );
		mObj_RightAppearContents.transform.localPosition = new Vector3( 750, mObj_RightAppearContents.transform.localPosition.y, 0 );
		
		mObj_Ani_ShieldCollider.SetActiveRecursively(false);
		
		//===============================
		// 첫화면 버벅거림 현상 끝나고 화면 보이도록 수정
		this.gameObject.transform.localPosition = new Vector3( 3000, 0, this.gameObject.transform.localPosition.z );
	}
	
	/// <summary>
	/// Registers the page name, resets the panel positions, moves the page on screen, and tweens
	/// all three panels in. Only the title tween reports completion.
	/// </summary>
	public void StartSceneInAni() {
		PageManager.instance.SetNowPageName("levelup");

		// Page 들어올 때 항상 초기화 시키도록 처리한다.
		PageInit();
		
		// PageInit parks the page at x = 3000, so it is moved back to x = 0 here before the panels
		// slide in.
		this.gameObject.transform.localPosition = new Vector3( 0, 0, this.gameObject.transform.localPosition.z );
		
		mIsAni = true;
		// Only this tween has an oncomplete, so SceneInAniEnd runs once and clears mIsAni. The
		// other two tweens use the same time and ease.
		iTween.MoveTo( mObj_Title, 
			iTween.Hash
			( 
				"islocal", true, 
				"position", new Vector3( 0, mObj_Title.transform.localPosition.y, 0 ), 
		 		"ignoretimescale", true, 
				"time", CMDefineData.CM_PageAniSpeed, 
				"easetype", iTween.EaseType.easeInQuad, 
				"looptype", iTween.LoopType.none,
				"oncomplete", "SceneInAniEnd", 
				"oncompletetarget", gameObject 
			)
		);
		
		iTween.MoveTo( mObj_RightAppearContents, 
			iTween.Hash
			( 
				"islocal", true, 
				"position", new Vector3( 0, mObj_RightAppearContents.transform.localPosition.y, 0 ), 
		 		"ignoretimescale", true, 
				"time", CMDefineData.CM_PageAniSpeed, 
				"easetype", iTween.EaseType.easeInQuad, 
				"looptype", iTween.LoopType.none
			)
		);
		
		iTween.MoveTo( mObj_LeftAppearContents, 
			iTween.Hash
			( 
				"islocal", true, 
				"position", new Vector3( 0, mObj_LeftAppearContents.transform.localPosition.y, 0 ), 
		 		"ignoretimescale", true, 
				"time", CMDefineData.CM_PageAniSpeed, 
				"easetype", iTween.EaseType.easeInQuad, 
				"looptype", iTween.LoopType.none
			)
		);
	}
	
	void SceneInAniEnd() {
		mIsAni = false;
	}
	
	/// <summary>
	/// Mirror of StartSceneInAni: panels slide back to ±750, and the title tween's completion runs
	/// SceneOutAniEnd.
	/// </summary>
	public void StartSceneOutAni() {
		mIsAni = true;
		
		iTween.MoveTo( mObj_Title, 
			iTween.Hash
			( 
				"islocal", true, 
				"position", new Vector3( -750, mObj_Title.transform.localPosition.y, 0 ), 
		 		"ignoretimescale", true, 
				"time", CMDefineData.CM_PageAniSpeed, 
				"easetype", iTween.EaseType.easeInQuad, 
				"looptype", iTween.LoopType.none,
				"oncomplete", "SceneOutAniEnd", 
				"oncompletetarget", gameObject 
			)
		);
		
		iTween.MoveTo( mObj_RightAppearContents, 
			iTween.Hash
			( 
				"islocal", true, 
				"position", new Vector3( 750, mObj_RightAppearContents.transform.localPosition.y, 0 ), 
		 		"ignoretimescale", true, 
				"time", CMDefineData.CM_PageAniSpeed, 
				"easetype", iTween.EaseType.easeInQuad, 
				"looptype", iTween.LoopType.none
			)
		);
		
		iTween.MoveTo( mObj_LeftAppearContents, 
			iTween.Hash
			( 
				"islocal", true, 
				"position", new Vector3( -750, mObj_LeftAppearContents.transform.localPosition.y, 0 ), 
		 		"ignoretimescale", true, 
				"time", CMDefineData.CM_PageAniSpeed, 
				"easetype", iTween.EaseType.easeInQuad, 
				"looptype", iTween.LoopType.none
			)
		);
	}
	
	/// <summary>
	/// Clears mIsAni, frees the base hero's atlas, moves the page to x = 3000, and then opens the
	/// stored menu through ChangePage.
	/// </summary>
	void SceneOutAniEnd() {
		mIsAni = false;
		
		// releated with resource Atlas delete
		// 각 페이지별로 한번만 로딩할때 (아틀라스 지우는 함수는 스컨하나에 한번만 호출하도록 설정)
		
		if( null != mSelectBaseHero ) {
			// The atlas is freed only when a base hero was chosen, since its name comes from that
			// hero.
			GameManager.instance.DestoryAtlas( mSelectBaseHero.m_sAtlasName );	// 신규 아틀라스 문법 적용
		}
		
		this.gameObject.transform.localPosition = new Vector3( 3000, 0, this.gameObject.transform.localPosition.z );
		
		ChangePage();
	}
}
