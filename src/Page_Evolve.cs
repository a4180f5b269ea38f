/*
 * Drives the hero evolution screen: a base hero is chosen from the hero list box, its five
 * material slots are filled from the inventory, and a ready code decides whether the evolve button
 * may call the server. Receive_BaseHero fills the thumbnails, stat labels, cost and the shared
 * fuel MSQ list. ClickEvolveStart runs a middle login and then the evolve request, whose JSON
 * answer updates inventory, gold and party before a chain of timed coroutines plays the effect and
 * reloads the page with the new hero. Page entry and exit are iTween slides, and the end of the
 * exit runs ChangePage on the name stored by SetMenu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using System.Security.Cryptography; 

/// <summary>
/// Server calls, popups and the list box are all given this gameObject and a method name as a
/// string, so renaming a method here breaks every call that names it.
/// </summary>
public class Page_Evolve : MonoBehaviour 
{
	public GameObject		mObj_Title;
	public GameObject		mObj_LeftAppearContents;
	public GameObject		mObj_RightAppearContents;
	public GameObject		mObj_CenterContents;

	private UIAtlas			mBaseHeroAtlas;
	private UIAtlas			mResultHeroAtlas;

	public GameObject		mimg_LevelupUsingTwinkleAni;

	public Obj_CharThumbnail mBaseHeroThumbnail;
	public UISprite mimg_BaseHeroFullSize;
	public Obj_CharThumbnail mFuelThumbnail_1;
	public Obj_CharThumbnail mFuelThumbnail_2;
	public Obj_CharThumbnail mFuelThumbnail_3;
	public Obj_CharThumbnail mFuelThumbnail_4;
	public Obj_CharThumbnail mFuelThumbnail_5;
	public Obj_CharThumbnail mResultThumbnail;

	public MultiLanguageLabel mlb_BaseHeroName;
	public MultiLanguageLabel mlb_BaseHeroHP;
	public MultiLanguageLabel mlb_BaseHeroAttackPower;
	public MultiLanguageLabel mlb_BaseHeroHealPower;
	public MultiLanguageLabel mlb_NeedMoney;
	/// <summary>
	/// Gold cost of evolving the current base hero, copied from its m_nEvolutionCost. ResetInfo
	/// sets it back to 0, and ClickEvolveStart checks it again against current gold.
	/// </summary>
	private int mNeedMoney;
	public MultiLanguageLabel mlb_NextEvolveHeroHP;
	public MultiLanguageLabel mlb_NextEvolveHeroAttackPower;
	public MultiLanguageLabel mlb_NextEvolveHeroHealPower;
	public MultiLanguageLabel mlb_NextEvolveHeroName;

	public Obj_Popup mObj_ErrorPopup_RetryCancel;
	public Obj_Popup mObj_WarningPopup_Ok;
	public GameObject mObj_Ani_ShieldCollider;

	/// <summary>
	/// Comet effects, one per used material, created in ThumbnailDeleteAniEnd only for as many
	/// materials as were consumed and destroyed half a second later in ThumbnailCometAniEnd.
	/// </summary>
	private tk2dAnimatedSprite mObj_EvolveCometAni_1;
	private tk2dAnimatedSprite mObj_EvolveCometAni_2;
	private tk2dAnimatedSprite mObj_EvolveCometAni_3;
	private tk2dAnimatedSprite mObj_EvolveCometAni_4;
	private tk2dAnimatedSprite mObj_EvolveCometAni_5;

	private GameObject mObj_WhitePlane;
	private tk2dAnimatedSprite mObj_FireworkAni;
	public GameObject mObj_FullsizeImg_parent;
	private GameObject mObj_CircleAni;

	/// <summary>
	/// mBaseHero is the hero being evolved, set in Receive_BaseHero; mNewHero is a copy of the
	/// evolved hero taken from the inventory after a successful evolve, shown once the effect
	/// reaches its white flash.
	/// </summary>
	private HeroClass mBaseHero;
	private HeroClass mHoldFuel1;
	private HeroClass mHoldFuel2;
	private HeroClass mHoldFuel3;
	private HeroClass mHoldFuel4;
	private HeroClass mHoldFuel5;
	private HeroClass mNewHero;

	/// <summary>
	/// Ready code computed by Receive_BaseHero and read by ClickEvolveStart: 0 no base hero, 1
	/// below max level, 2 no evolution target or a material not owned, 3 not enough gold, 10 ready.
	/// Only 10 can lead to a server call.
	/// </summary>
	int EvolvePosible;

	/// <summary>
	/// True from CallServer_Evolve until Receive_Evolve; while set, back, base thumbnail and evolve
	/// clicks are ignored and a second evolve request is refused.
	/// </summary>
	private bool misServerCall = false;
	/// <summary>
	/// Material vanish sprites created by EvolveAniStart and destroyed together in
	/// ThumbnailDeleteAniEnd.
	/// </summary>
	private System.Collections.ArrayList mEvolveDeleteAni_list = new System.Collections.ArrayList();

	/// <summary>
	/// Set while the page slides in or out; ChangePage returns at once while it is true.
	/// </summary>
	public bool mIsAni = false;
	/// <summary>
	/// Destination chosen by SetMenu and acted on by ChangePage once the slide-out ends.
	/// </summary>
	private string mMenuName;
	/// <summary>
	/// MyHero MSQs of the owned heroes picked as materials, in slot order but without gaps: a slot
	/// whose material is missing adds nothing. After a successful evolve the base hero's MSQ is
	/// appended so one inventory delete removes base and materials together.
	/// </summary>
	List<long> mEvolveFuel_MSQList = new List<long>();

	private static Page_Evolve s_instance = null;
	public static Page_Evolve instance
	{	
		get 
		{
			// Looked up with FindObjectOfType on first use and cached; if no Page_Evolve exists in
			// the scene it logs and returns null, and the next access searches again.
			if ( null == s_instance )
			{
				s_instance = FindObjectOfType( typeof(Page_Evolve) ) as Page_Evolve;

				if ( null == s_instance )
				{
					Debug.Log( "Fail to get ServerManager Manager Instance" );
				}
			}//if ( null == s_Instance )
			return s_instance;
		}//get
	}

	void Start()
	{
		// Only the base hero thumbnail gets a click receiver, which reopens the hero list; the
		// material and result thumbnails are selectable but have no receiver.
		mBaseHeroThumbnail.SetSendMessageFunction( this.gameObject, "ClickBaseHeroThumbnail", null );
		mBaseHeroThumbnail.SetSelectable( true );

		mFuelThumbnail_1.SetSendMessageFunction( null, string.Empty, null );
		mFuelThumbnail_1.SetSelectable( true );

		mFuelThumbnail_2.SetSendMessageFunction( null, string.Empty, null );
		mFuelThumbnail_2.SetSelectable( true );

		mFuelThumbnail_3.SetSendMessageFunction( null, string.Empty, null );
		mFuelThumbnail_3.SetSelectable( true );

		mFuelThumbnail_4.SetSendMessageFunction( null, string.Empty, null );
		mFuelThumbnail_4.SetSelectable( true );

		mFuelThumbnail_5.SetSendMessageFunction( null, string.Empty, null );
		mFuelThumbnail_5.SetSelectable( true );

		mResultThumbnail.SetSendMessageFunction( null, string.Empty, null );
		mResultThumbnail.SetSelectable( true );
	}

	public void ClearBaseHero()
	{
		// Drops the base hero reference only; thumbnails and labels keep what they show until
		// ResetInfo runs.
		mBaseHero = null;
	}

	public void ResetInfo()
	{
		// Blanks every thumbnail and hides the full-size image, then writes each cost and stat
		// label back to its caption followed by " : " with no value. It leaves mBaseHero, the fuel
		// list and EvolvePosible alone; Receive_BaseHero handles those.
		Debug.Log("Page_Evolve -> ResetInfo");

		mBaseHeroThumbnail.SettingHeroInfo( null, false );	// 공격이펙트 청소
		mimg_BaseHeroFullSize.gameObject.SetActiveRecursively(false);
		
		mFuelThumbnail_1.SettingHeroInfo( null, false );	// 공격이펙트 청소
		mFuelThumbnail_2.SettingHeroInfo( null, false );	// 공격이펙트 청소
		mFuelThumbnail_3.SettingHeroInfo( null, false );	// 공격이펙트 청소
		mFuelThumbnail_4.SettingHeroInfo( null, false );	// 공격이펙트 청소
		mFuelThumbnail_5.SettingHeroInfo( null, false );	// 공격이펙트 청소
		mResultThumbnail.SettingHeroInfo( null, false );	// 공격이펙트 청소
		
		mlb_NeedMoney.SetText_String( CMData.instance.GetText(90040) + " : "	);
		mNeedMoney = 0;

		mlb_BaseHeroName.SetText_String( string.Empty );
		mlb_BaseHeroHP.SetText_String( CMData.instance.GetText(91013) + " : "	);
		mlb_BaseHeroAttackPower.SetText_String( CMData.instance.GetText(91012) + " : " );
		mlb_BaseHeroHealPower.SetText_String( CMData.instance.GetText(91014) + " : "	);
		
		mlb_NextEvolveHeroHP.SetText_String( CMData.instance.GetText(91013) + " : " );
		mlb_NextEvolveHeroAttackPower.SetText_String( CMData.instance.GetText(91012) + " : " );
		mlb_NextEvolveHeroHealPower.SetText_String( CMData.instance.GetText(91014) + " : " );
	}

	void ClickBack()
	{
		// Going back reopens the hero list box rather than another page: SetMenu stores "herobox"
		// and ChangePage acts on it when the slide-out finishes.
		if( misServerCall ) return;
		SoundManager.instance.PlaySound("ButtonBack", false);			
		SetMenu("herobox");
		StartSceneOutAni();
	}

	void ClickBaseHeroThumbnail()
	{
		// Same path as ClickBack without the sound; the list box opened by ChangePage hands the
		// new choice to Receive_BaseHero.
		if( misServerCall ) return;

		SetMenu("herobox");
		StartSceneOutAni();
	}

	void ClickEvolveStart()
	{
		if( misServerCall ) return;

		// Each non-ready code shows its own warning text in the OK popup, whose callback
		// ClickOk_FromPopup does nothing, so the page stays as it is. Codes not listed, such as 0
		// when no hero is chosen, fall to the final generic warning.
		Debug.Log("EvolvePosible : " + EvolvePosible + ", needMoney : " + mNeedMoney + ", currMoney : " + CMData.instance.mPlayerInfo.m_nCurrentGold );
		if( EvolvePosible == 1 )
		{
			mObj_WarningPopup_Ok.ShowPopup( CMData.instance.GetText(92122), gameObject, string.Empty, string.Empty, "ClickOk_FromPopup", string.Empty, string.Empty );
			SoundManager.instance.PlaySound("ButtonWarning", false);
		}
		else if( EvolvePosible == 2 )
		{
			SoundManager.instance.PlaySound("ButtonWarning", false);
			mObj_WarningPopup_Ok.ShowPopup( CMData.instance.GetText(92123), gameObject, string.Empty, string.Empty, "ClickOk_FromPopup", string.Empty, string.Empty );
		}
		else if( EvolvePosible == 3 )
		{
			SoundManager.instance.PlaySound("ButtonWarning", false);
			string strText = CMData.instance.GetText(92124);
			mObj_WarningPopup_Ok.ShowPopup( strText, gameObject, string.Empty, string.Empty, "ClickOk_FromPopup", string.Empty, string.Empty );
		}
		else if( EvolvePosible == 10 ) // 진화가 가능하므로 진화를 진행
		{
			// Gold is checked again because it may have changed since the base hero was chosen; if
			// it is now below the cost, the click does nothing. A passing check starts with a
			// middle login, and the evolve request follows in Receive_MiddleLogin.
			if( mNeedMoney <= CMData.instance.mPlayerInfo.m_nCurrentGold )
			{
				SoundManager.instance.PlaySound("ClickNormal", false);			
				CallServer_MiddleLogin();
			}
		}
		else
		{
			mObj_WarningPopup_Ok.ShowPopup( CMData.instance.GetText(92026), gameObject, string.Empty, string.Empty, "ClickOk_FromPopup", string.Empty, string.Empty );
		}
	}



	void Receive_LoadComplete_BaseHeroAtlas()
	{
		// Callback from the DownLoadAssetBudle.LoadAtlas call in Receive_BaseHero. It reads
		// mBaseHero when the callback arrives, so if another hero was picked meanwhile, that
		// hero's atlas and sprite are used. A null atlas keeps the illustration hidden.
		mBaseHeroAtlas = GameManager.instance.LoadAtlas(mBaseHero.m_sAtlasName);
		if(mBaseHeroAtlas != null)
		{
			mimg_BaseHeroFullSize.gameObject.SetActiveRecursively(true);
			mimg_BaseHeroFullSize.atlas = mBaseHeroAtlas;
			mimg_BaseHeroFullSize.spriteName = mBaseHero.m_sHeroID;
			mimg_BaseHeroFullSize.MakePixelPerfect();
		}
		else
		{
			mimg_BaseHeroFullSize.gameObject.SetActiveRecursively(false);	// 못읽었을 시 일러 가림
		}
	}


	void Receive_BaseHero( HeroClass hero )
	{
		// Receives the hero chosen in the list box, and is called again with the evolved hero
		// after a success. Everything is reset first, and the fuel list is cleared so material
		// lookups start from nothing.
		ResetInfo();
		mEvolveFuel_MSQList.Clear();

		EvolvePosible = 0;

		if( hero != null )
		{
			// EvolvePosible starts at 10 and each failed check overwrites it, so the last failure
			// in code order wins: gold (3), then level (1), then missing target or material (2).
			// Example: a hero below max level whose cost exceeds gold ends with 1; if one of its
			// materials is also missing it ends with 2.
			EvolvePosible = 10;

			mBaseHero = hero;

			Debug.Log("select base hero msq : " + hero.m_nMyHeroSQ + ", sq : " + hero.m_nHeroSQ);

			// 진화전 장수 썸내일 설정
			mBaseHeroThumbnail.SettingHeroInfo( hero, false );
			mBaseHeroThumbnail.lb_InfoTxt.gameObject.SetActiveRecursively(false);
			mBaseHeroThumbnail.SetOptionContentsDisable();

			// The label text goes through CMFunction.UsrNumericCheck, while mNeedMoney keeps the
			// raw number used in the gold comparisons.
			mNeedMoney = mBaseHero.m_nEvolutionCost;
			mlb_NeedMoney.SetText_String( CMData.instance.GetText(90040) + " : " + CMFunction.UsrNumericCheck( mNeedMoney.ToString() ) );

			if( mNeedMoney > CMData.instance.mPlayerInfo.m_nCurrentGold )
			{
				EvolvePosible = 3;
			}

			mlb_BaseHeroName.SetText_String( CMData.instance.GetText(hero.m_nHeroNameSQ) );
			mlb_BaseHeroHP.SetText_String( CMData.instance.GetText(91013) + " : " + hero.GetHeroHP().ToString()	);
			mlb_BaseHeroAttackPower.SetText_String( CMData.instance.GetText(91012) + " : " + hero.GetHeroATK().ToString());
			mlb_BaseHeroHealPower.SetText_String( CMData.instance.GetText(91014) + " : " + hero.GetHeroREC().ToString()	);
			mimg_BaseHeroFullSize.gameObject.SetActiveRecursively(false);

			// The illustration stays hidden until the atlas load calls back into
			// Receive_LoadComplete_BaseHeroAtlas.
			DownLoadAssetBudle.instance.LoadAtlas(hero.m_sAtlasName, gameObject, "Receive_LoadComplete_BaseHeroAtlas");

			if( mBaseHero.m_nLV < mBaseHero.m_nMaxLV )
			{
				EvolvePosible = 1; // 레벨 max를 먼저 하자
			}

			// 진화하면 상위 장수의 썸네일을 보여준다
			if( mBaseHero.m_nEvolutionSQ != 0 )
			{
				// m_nEvolutionSQ names the hero this one turns into; a virtual hero built from the
				// database supplies the result thumbnail and the stats after evolving. Zero means
				// no evolution exists, which gives code 2 and empty next-stat labels.
				HeroClass new_virture_hero = InventoryManager.instance.DBLoad_VirtualHero_One(mBaseHero.m_nEvolutionSQ);
				mResultThumbnail.SettingHeroInfo( new_virture_hero, false );
				mResultThumbnail.lb_InfoTxt.gameObject.SetActiveRecursively(false);

				mlb_NextEvolveHeroHP.SetText_String( CMData.instance.GetText(91013) + " : " + new_virture_hero.GetHeroHP().ToString()	);
				mlb_NextEvolveHeroAttackPower.SetText_String( CMData.instance.GetText(91012) + " : " + new_virture_hero.GetHeroATK().ToString());
				mlb_NextEvolveHeroHealPower.SetText_String( CMData.instance.GetText(91014) + " : " + new_virture_hero.GetHeroREC().ToString()	);
			}
			else
			{
				EvolvePosible = 2;
				mlb_NextEvolveHeroHP.SetText_String( CMData.instance.GetText(91013) + " : " );
				mlb_NextEvolveHeroAttackPower.SetText_String( CMData.instance.GetText(91012) + " : " );
				mlb_NextEvolveHeroHealPower.SetText_String( CMData.instance.GetText(91014) + " : " );
			}

			// Slot 1 logic, repeated for slots 2 to 5 below. GetCopyHero_EvolveFuel receives the
			// MSQs already taken by earlier slots, and a hero found for this slot has its MSQ
			// added so later slots see it too.
			if(mBaseHero.m_nEvolution1_HeroSQ != 0)
			{
				HeroClass temp_Herp = InventoryManager.instance.GetCopyHero_EvolveFuel(mBaseHero.m_nEvolution1_HeroSQ, mEvolveFuel_MSQList);

				if(temp_Herp != null)
				{
					mEvolveFuel_MSQList.Add(temp_Herp.m_nMyHeroSQ);

					mFuelThumbnail_1.SettingHeroInfo(temp_Herp, false );
					mFuelThumbnail_1.SetUnKownAlpha(1.0f);
					mFuelThumbnail_1.lb_InfoTxt.gameObject.SetActiveRecursively(false);
				}
				else
				{
					// 원본데이터만 가지고 오기
					temp_Herp = InventoryManager.instance.DBLoad_VirtualHero_One(mBaseHero.m_nEvolution1_HeroSQ);
					// 못선택해 언노운으로 표시한다.
					temp_Herp.m_UnkownStep = 2;
					// When no owned material is found, a database copy of the required hero is
					// shown with m_UnkownStep 2 and SetNothing, so the slot still shows what is
					// needed while code 2 keeps the evolve button from reaching the server.
					EvolvePosible = 2;

					mFuelThumbnail_1.SettingHeroInfo(temp_Herp, false );
					mFuelThumbnail_1.lb_InfoTxt.gameObject.SetActiveRecursively(false);
					mFuelThumbnail_1.SetNothing();
				}
			}
			else
			{
				// A zero material SQ means the slot needs nothing and is shown empty.
				mFuelThumbnail_1.SettingHeroInfo(null, false );
				mFuelThumbnail_1.SetUnKownAlpha(1.0f);
			}


			// 2번 슬롯
			if(mBaseHero.m_nEvolution2_HeroSQ != 0)
			{
				// Slot 2 follows the slot 1 rules; its hero is appended after any earlier entry,
				// so when slot 1 needs no material this MSQ sits at index 0 of the list.
				HeroClass temp_Herp = InventoryManager.instance.GetCopyHero_EvolveFuel(mBaseHero.m_nEvolution2_HeroSQ, mEvolveFuel_MSQList);
				
				if(temp_Herp != null)
				{
					mEvolveFuel_MSQList.Add(temp_Herp.m_nMyHeroSQ);

					mFuelThumbnail_2.SettingHeroInfo(temp_Herp, false );
					mFuelThumbnail_2.SetUnKownAlpha(1.0f);
					mFuelThumbnail_2.lb_InfoTxt.gameObject.SetActiveRecursively(false);
				}
				else
				{
					// 원본데이터만 가지고 오기
					temp_Herp = InventoryManager.instance.DBLoad_VirtualHero_One(mBaseHero.m_nEvolution2_HeroSQ);
					// 못선택해 언노운으로 표시한다.
					temp_Herp.m_UnkownStep = 2;
					EvolvePosible = 2;

					mFuelThumbnail_2.SettingHeroInfo(temp_Herp, false );

					mFuelThumbnail_2.lb_InfoTxt.gameObject.SetActiveRecursively(false);
					mFuelThumbnail_2.SetNothing();
				}
			}
			else
			{
				mFuelThumbnail_2.SettingHeroInfo(null, false );
				mFuelThumbnail_2.SetUnKownAlpha(1.0f);
			}

			// 3번 슬롯
			if(mBaseHero.m_nEvolution3_HeroSQ != 0)
			{
				HeroClass temp_Herp = InventoryManager.instance.GetCopyHero_EvolveFuel(mBaseHero.m_nEvolution3_HeroSQ, mEvolveFuel_MSQList);
				
				if(temp_Herp != null)
				{
					mEvolveFuel_MSQList.Add(temp_Herp.m_nMyHeroSQ);

					mFuelThumbnail_3.SettingHeroInfo(temp_Herp, false );
					mFuelThumbnail_3.SetUnKownAlpha(1.0f);
					mFuelThumbnail_3.lb_InfoTxt.gameObject.SetActiveRecursively(false);
				}
				else
				{
					// 원본데이터만 가지고 오기
					temp_Herp = InventoryManager.instance.DBLoad_VirtualHero_One(mBaseHero.m_nEvolution3_HeroSQ);
					// 못선택해 언노운으로 표시한다.
					temp_Herp.m_UnkownStep = 2;
					EvolvePosible = 2;

					mFuelThumbnail_3.SettingHeroInfo(temp_Herp, false );

					mFuelThumbnail_3.lb_InfoTxt.gameObject.SetActiveRecursively(false);
					mFuelThumbnail_3.SetNothing();
				}
			}
			else
			{
				mFuelThumbnail_3.SettingHeroInfo(null, false );
				mFuelThumbnail_3.SetUnKownAlpha(1.0f);
			}

			// 4번 슬롯
			if(mBaseHero.m_nEvolution4_HeroSQ != 0)
			{
				HeroClass temp_Herp = InventoryManager.instance.GetCopyHero_EvolveFuel(mBaseHero.m_nEvolution4_HeroSQ, mEvolveFuel_MSQList);
				
				if(temp_Herp != null)
				{
					mEvolveFuel_MSQList.Add(temp_Herp.m_nMyHeroSQ);

					mFuelThumbnail_4.SettingHeroInfo(temp_Herp, false );
					mFuelThumbnail_4.SetUnKownAlpha(1.0f);
					mFuelThumbnail_4.lb_InfoTxt.gameObject.SetActiveRecursively(false);
				}
				else
				{
					// 원본데이터만 가지고 오기
					temp_Herp = InventoryManager.instance.DBLoad_VirtualHero_One(mBaseHero.m_nEvolution4_HeroSQ);
					// 못선택해 언노운으로 표시한다.
					temp_Herp.m_UnkownStep = 2;
					EvolvePosible = 2;

					mFuelThumbnail_4.SettingHeroInfo(temp_Herp, false );

					mFuelThumbnail_4.lb_InfoTxt.gameObject.SetActiveRecursively(false);
					mFuelThumbnail_4.SetNothing();
				}
			}
			else
			{
				mFuelThumbnail_4.SettingHeroInfo(null, false );
				mFuelThumbnail_4.SetUnKownAlpha(1.0f);
			}

			// 5번 슬롯
			if(mBaseHero.m_nEvolution5_HeroSQ != 0)
			{
				HeroClass temp_Herp = InventoryManager.instance.GetCopyHero_EvolveFuel(mBaseHero.m_nEvolution5_HeroSQ, mEvolveFuel_MSQList);
				
				if(temp_Herp != null)
				{
					mEvolveFuel_MSQList.Add(temp_Herp.m_nMyHeroSQ);

					mFuelThumbnail_5.SettingHeroInfo(temp_Herp, false );
					mFuelThumbnail_5.SetUnKownAlpha(1.0f);
					mFuelThumbnail_5.lb_InfoTxt.gameObject.SetActiveRecursively(false);
				}
				else
				{
					// 원본데이터만 가지고 오기
					temp_Herp = InventoryManager.instance.DBLoad_VirtualHero_One(mBaseHero.m_nEvolution5_HeroSQ);
					// 못선택해 언노운으로 표시한다.
					temp_Herp.m_UnkownStep = 2;
					EvolvePosible = 2;
					
					mFuelThumbnail_5.SettingHeroInfo(temp_Herp, false );
					
					mFuelThumbnail_5.lb_InfoTxt.gameObject.SetActiveRecursively(false);
					mFuelThumbnail_5.SetNothing();
				}
			}
			else
			{
				mFuelThumbnail_5.SettingHeroInfo(null, false );
				mFuelThumbnail_5.SetUnKownAlpha(1.0f);
			}

			Debug.Log("//=======================//");
			Debug.Log("Evolve Fuel List count == " + mEvolveFuel_MSQList.Count + " , EvolvePosible = " + EvolvePosible);
			for(int i = 0; i < mEvolveFuel_MSQList.Count; i++)
				Debug.Log("mEvolveFuel_MSQList i = " + i + " : " + mEvolveFuel_MSQList[i]);
			Debug.Log("BaseHero hro_sq = " + mBaseHero.m_nHeroSQ);	
			Debug.Log("BaseHero src_hro_sq_1 = " + mBaseHero.m_nEvolution1_HeroSQ);
			Debug.Log("BaseHero src_hro_sq_2 = " + mBaseHero.m_nEvolution2_HeroSQ);
			Debug.Log("BaseHero src_hro_sq_3 = " + mBaseHero.m_nEvolution3_HeroSQ);
			Debug.Log("BaseHero src_hro_sq_4 = " +mBaseHero.m_nEvolution4_HeroSQ);
			Debug.Log("BaseHero src_hro_sq_5 = " + mBaseHero.m_nEvolution5_HeroSQ);
			Debug.Log("Result Hero hro_sq = " + mBaseHero.m_nEvolutionSQ);
		}
		else	// 정보뜨지 말아야 함
		{
			// With no hero every thumbnail is cleared, and code 0 sends ClickEvolveStart to its
			// generic warning.
			EvolvePosible = 0;

			mBaseHeroThumbnail.SettingHeroInfo( null, false );	// 공격이펙트 청소
			mFuelThumbnail_1.SettingHeroInfo(null, false);
			mFuelThumbnail_2.SettingHeroInfo(null, false);
			mFuelThumbnail_3.SettingHeroInfo(null, false);
			mFuelThumbnail_4.SettingHeroInfo(null, false);
			mFuelThumbnail_5.SettingHeroInfo(null, false);
			mResultThumbnail.SettingHeroInfo(null, false);
		}

		Debug.Log("evolve posible twinkle btn : " + EvolvePosible);
		// The twinkle effect on the evolve button shows only when the final code is 10.
		if( EvolvePosible == 10 )
		{
			mimg_LevelupUsingTwinkleAni.SetActiveRecursively(true);
		}
		else
		{
			mimg_LevelupUsingTwinkleAni.SetActiveRecursively(false);
		}
	}


	void CallThumbnail_MouseDown()
	{
	}

	void CallThumbnail_MouseUp()
	{
	}


	void ClickOk_FromPopup()
	{
	}

	void ClickRetry_FromPopup()
	{
		// Retry button of the popup shown after a re-login; sends the evolve request again with
		// the same base hero and fuel list, without another middle login.
		CallServer_Evolve();
	}

	void ClickCancel_FromPopup()
	{
		// Cancel leaves the evolve page: "gomainpage_hero" makes ChangePage set the common menu to
		// its title once the slide-out ends.
		SetMenu("gomainpage_hero");
		StartSceneOutAni();
	}

	// 중간로그인
	void CallServer_MiddleLogin()
	{
		// The stand-by screen stays up until ServerManager calls Receive_MiddleLogin on this
		// gameObject.
		Page_StandBy.instance.Show();
		ServerManager.instance.CallServer_MiddleLogin( gameObject, "Receive_MiddleLogin" );
	}

	// 서버 요청 - 중간로그인
	void Receive_MiddleLogin()
	{
		// The login reply is not inspected; the evolve request follows directly.
		Page_StandBy.instance.Hide();
		CallServer_Evolve();
	}


	// 서버 요청
	void CallServer_Evolve()
	{
		// The flag blocks a second request until Receive_Evolve clears it. The fuel list is
		// unpacked into five arguments padded with 0: with two materials the call sends list[0],
		// list[1], 0, 0, 0.
		if( misServerCall ) return;
		misServerCall = true;

		Page_StandBy.instance.Show();

		long ldMhro_fuel1_sq = 0;
		if(mEvolveFuel_MSQList.Count > 0)
			ldMhro_fuel1_sq =  mEvolveFuel_MSQList[0];

		long ldMhro_fuel2_sq = 0;
		if(mEvolveFuel_MSQList.Count > 1)
			ldMhro_fuel2_sq =  mEvolveFuel_MSQList[1];

		long ldMhro_fuel3_sq = 0;
		if(mEvolveFuel_MSQList.Count > 2)
			ldMhro_fuel3_sq =  mEvolveFuel_MSQList[2];

		long ldMhro_fuel4_sq = 0;
		if(mEvolveFuel_MSQList.Count > 3)
			ldMhro_fuel4_sq =  mEvolveFuel_MSQList[3];

		long ldMhro_fuel5_sq = 0;
		if(mEvolveFuel_MSQList.Count > 4)
			ldMhro_fuel5_sq =  mEvolveFuel_MSQList[4];

		Debug.Log("Call Server -> Evolve =======");
		Debug.Log("Base:" + mBaseHero.m_nMyHeroSQ + ", 1:" + ldMhro_fuel1_sq + ", 2:" + ldMhro_fuel2_sq + ", 3:"  + ldMhro_fuel3_sq + ", 4:" + ldMhro_fuel4_sq + ", 5:" + ldMhro_fuel5_sq );

		ServerManager.instance.SCall_HeroEvolve( mBaseHero.m_nMyHeroSQ, ldMhro_fuel1_sq, ldMhro_fuel2_sq, ldMhro_fuel3_sq, ldMhro_fuel4_sq, ldMhro_fuel5_sq, gameObject, "Receive_Evolve" );
	}

	// 서버 응답
	void Receive_Evolve( string result )
	{
		// The flag and stand-by screen are cleared first so the retry paths below can send again.
		// The result field picks the branch: "1" success, "0" re-login, "-11" or empty a popup
		// whose OK repeats the request, "-201" the server check popup, anything else a popup that
		// leaves for the hero menu.
		misServerCall = false;
		Page_StandBy.instance.Hide();

		if( result != string.Empty )
		{
			JsonData json_holder = JsonMapper.ToObject(result);

			if( json_holder["result"].ToString() == "1" )
			{
				mimg_LevelupUsingTwinkleAni.SetActiveRecursively( false );
				
				// Appending the base hero before the delete removes it and all used materials in
				// one call; the list keeps these entries until ThumbnailDeleteAniEnd, and
				// EvolveAniStart relies on the extra base entry by looping to Count - 1.
				mEvolveFuel_MSQList.Add(mBaseHero.m_nMyHeroSQ);
				InventoryManager.instance.InHeroDelete(mEvolveFuel_MSQList);

				// 1. 골드 / MSTR_SQ 갱신
				CMData.instance.UpdateMember_intValue("MEM_GOLD", CMFunction.GetJsonStringToInt(json_holder["rmem_data"]["mem_gold"].ToString().Trim()));

				// The server returns all five party slot MSQs, and SavePartyMember_fromEvolve
				// stores them, which covers a base hero that sat in the party.
				long m_hero_lead = CMFunction.GetJsonStringToLong(json_holder["rmem_data"]["slot_ld_mhro_sq"].ToString().Trim());
				long m_hero_2 = CMFunction.GetJsonStringToLong(json_holder["rmem_data"]["slot_mhro_2_sq"].ToString().Trim());
				long m_hero_3 = CMFunction.GetJsonStringToLong(json_holder["rmem_data"]["slot_mhro_3_sq"].ToString().Trim());
				long m_hero_4 = CMFunction.GetJsonStringToLong(json_holder["rmem_data"]["slot_mhro_4_sq"].ToString().Trim());
				long m_hero_5 = CMFunction.GetJsonStringToLong(json_holder["rmem_data"]["slot_mhro_5_sq"].ToString().Trim());
				CMData.instance.SavePartyMember_fromEvolve(m_hero_lead, m_hero_2, m_hero_3, m_hero_4, m_hero_5);


				// The new hero is inserted from the full response, then looked up by its mhro_sq
				// and copied into mNewHero, which FireworkAniEnd later shows as the new base hero.
				long hero_sq = CMFunction.GetJsonStringToLong( json_holder["hero_data"]["mhro_sq"].ToString().Trim() );
				InventoryManager.instance.InsertHero(result);
				mNewHero = (HeroClass) InventoryManager.instance.GetHero_one(hero_sq).Copy();

				// 상단메뉴에 wing 및 thumnail 보이게
				PageManager.instance.Refresh_MainBtnInfo();
				// 이펙트
				EvolveAniStart();
			}
			else if( json_holder["result"].ToString() == "0" )
			{
				// Result 0 runs a lite login; its reply opens the retry/cancel popup.
				CallServer_ReLogin();
			}
			else if( json_holder["result"].ToString() == "-11" || json_holder["result"].ToString() == string.Empty )
			{
				mObj_WarningPopup_Ok.ShowPopup( json_holder["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "CallServer_Evolve", string.Empty, string.Empty );
			}
			else if( json_holder["result"].ToString() == "-201" )
			{
				ServerCheckPop.instance.ShowPop( json_holder["msg"].ToString().Trim() );
			}
			else
			{
				mObj_WarningPopup_Ok.ShowPopup( json_holder["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "ClickCancel_FromPopup", string.Empty, string.Empty );
			}
		}
		else
		{
			// With no response body the OK button runs CallServer_ReEvolve, the recovery call
			// keyed by mode "E" and the base hero's MSQ.
			mObj_WarningPopup_Ok.ShowPopup( CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, "CallServer_ReEvolve", string.Empty, string.Empty );
		}
	}

	void CallServer_ReLogin()
	{
		Page_StandBy.instance.Show();
		ServerManager.instance.CallServer_LiteLogin( gameObject, "Receive_ReLogin" );
	}

	void Receive_ReLogin()
	{
		// After the re-login, Retry sends the evolve request again and Cancel leaves for the hero
		// menu.
		Page_StandBy.instance.Hide();
		
		mObj_ErrorPopup_RetryCancel.ShowPopup( CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup" );
	}




	void CallServer_ReEvolve()
	{
		// Recovery request whose answer goes to Receive_ReEvolve; its error popups point back
		// here, so the player can repeat it.
		Page_StandBy.instance.Show();
		Debug.Log("CallServer_ReLevelup -> Mode : 'E'");
		ServerManager.instance.SReCallProcess( "E", mBaseHero.m_nMyHeroSQ, gameObject, "Receive_ReEvolve" );
	}


	void Receive_ReEvolve(string result)
	{
		// Handles the recovery answer much like Receive_Evolve but with a different JSON shape:
		// hero_data is read as an array and gold comes from mem_data. On success no effect plays;
		// the page reloads directly with the new hero.
		Page_StandBy.instance.Hide();
		Debug.Log("Receive_ReEvolve -> result : " + result);	
		
		
		if( result != string.Empty )
		{
			JsonData json_holder = JsonMapper.ToObject(result);
			
			if( json_holder["result"].ToString() == "1" )
			{
				// Base and material MSQs are deleted together, and the list is cleared here
				// because no animation will use it.
				mEvolveFuel_MSQList.Add(mBaseHero.m_nMyHeroSQ);
				InventoryManager.instance.InHeroDelete(mEvolveFuel_MSQList);
				mEvolveFuel_MSQList.Clear();

				InventoryManager.instance.InsertHero(result);
				
				// 1. 골드 / MSTR_SQ 갱신
				
				long hero_sq = CMFunction.GetJsonStringToLong( json_holder["hero_data"][0]["mhro_sq"].ToString().Trim() );

				//ReApply
				if( CMData.instance.mPlayerInfo.m_nPartySlot1_HeroMSQ == mBaseHero.m_nMyHeroSQ )
				{
					// Party slots are patched on the client: the first slot holding the old base
					// MSQ gets the new hero's MSQ in both the player info and the reserve party,
					// and the else-if chain changes at most one slot.
					CMData.instance.mPlayerInfo.m_nPartySlot1_HeroMSQ = hero_sq;
					CMData.instance.SetReservePartyHeroMSQ( 1, hero_sq );
				}
				else if( CMData.instance.mPlayerInfo.m_nPartySlot2_HeroMSQ == mBaseHero.m_nMyHeroSQ )
				{
					CMData.instance.mPlayerInfo.m_nPartySlot2_HeroMSQ = hero_sq;
					CMData.instance.SetReservePartyHeroMSQ( 2, hero_sq );
				}
				else if( CMData.instance.mPlayerInfo.m_nPartySlot3_HeroMSQ == mBaseHero.m_nMyHeroSQ )
				{
					CMData.instance.mPlayerInfo.m_nPartySlot3_HeroMSQ = hero_sq;
					CMData.instance.SetReservePartyHeroMSQ( 3, hero_sq );
				}
				else if( CMData.instance.mPlayerInfo.m_nPartySlot4_HeroMSQ == mBaseHero.m_nMyHeroSQ )
				{
					CMData.instance.mPlayerInfo.m_nPartySlot4_HeroMSQ = hero_sq;
					CMData.instance.SetReservePartyHeroMSQ( 4, hero_sq );
				}
				else if( CMData.instance.mPlayerInfo.m_nPartySlot5_HeroMSQ == mBaseHero.m_nMyHeroSQ )
				{
					CMData.instance.mPlayerInfo.m_nPartySlot5_HeroMSQ = hero_sq;
					CMData.instance.SetReservePartyHeroMSQ( 5, hero_sq );
				}

				CMData.instance.UpdateMember_intValue("MEM_GOLD", CMFunction.GetJsonStringToInt(json_holder["mem_data"]["mem_gold"].ToString().Trim()));

				// Reloading the page with the new hero recomputes its materials, cost and ready
				// code.
				Receive_BaseHero(InventoryManager.instance.GetHero_one(hero_sq));
				// 상단메뉴에 wing 및 thumnail 보이게
				PageManager.instance.Refresh_MainBtnInfo();
			}
			else if( json_holder["result"].ToString() == "-11" || json_holder["result"].ToString() == string.Empty )
			{
				mObj_WarningPopup_Ok.ShowPopup( json_holder["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "CallServer_ReEvolve", string.Empty, string.Empty );
			}
			else if( json_holder["result"].ToString() == "-201" )
			{
				ServerCheckPop.instance.ShowPop( json_holder["msg"].ToString().Trim() );
			}
			else
			{
				mObj_WarningPopup_Ok.ShowPopup( json_holder["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "ClickCancel_FromPopup", string.Empty, string.Empty );
			}
		}
		else
		{
			mObj_WarningPopup_Ok.ShowPopup( CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, "CallServer_ReEvolve", string.Empty, string.Empty );
		}
	}

	// 진화 이펙트
	void EvolveAniStart()
	{
		// Starts a chain of four timed coroutines, 0.5, 0.5, 3.0 and 1.5 seconds. m_bWaitVoice is
		// set and the shield collider shown for the whole chain; CircleAniEnd turns both back off.
		VoiceManager.instance.m_bWaitVoice = true;

		mObj_Ani_ShieldCollider.SetActiveRecursively(true);

		Debug.Log("fuel list count : " + mEvolveFuel_MSQList.Count);
		// The last list entry is the base hero appended in Receive_Evolve, so only materials get a
		// vanish effect. Positions step 135 units from x -270 at y -370: five materials sit at
		// -270, -135, 0, 135 and 270.
		for(int i = 0; i < mEvolveFuel_MSQList.Count - 1; i++) // 재료 장수
		{
			tk2dAnimatedSprite obj_EvolveDeleteAni = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_A01", typeof(tk2dAnimatedSprite)));
			obj_EvolveDeleteAni.gameObject.transform.localPosition = new Vector3(-270 + (i * 135), -370, 0);
			mEvolveDeleteAni_list.Add(obj_EvolveDeleteAni);
		}

		SoundManager.instance.PlaySound("Chr_evolve", false);
		SoundManager_TW.instance.PlaySound_Kind((int)eTW_SOUND_KIND.IPHONE, (int)eTW_SOUND_ACTION.BUTTON_PUSH, false, 1);

		StartCoroutine(ThumbnailDeleteAniEnd(0.5f));
	}

	private IEnumerator ThumbnailDeleteAniEnd(float time)
	{
		yield return new WaitForSeconds(time);
		StopCoroutine("ThumbnailDeleteAniEnd");

		// All vanish sprites are destroyed and the list emptied before the comets are made.
		for(int i = 0; i < mEvolveDeleteAni_list.Count; i++)
		{
			Destroy(((tk2dAnimatedSprite)mEvolveDeleteAni_list[i]).gameObject);
		}

		mEvolveDeleteAni_list.Clear();

		//mEvolveFuel_MSQList.Count - 1 : 0,1,2,3,4
		if(mEvolveFuel_MSQList.Count - 1 > 0)
		{
			// Count - 1 is the number of materials used, and each comet has its own prefab.
			// Example: three materials give Count 4, so comets 1 to 3 are created.
			mObj_EvolveCometAni_1 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B01", typeof(tk2dAnimatedSprite)));
		}

		if(mEvolveFuel_MSQList.Count - 1 > 1)
		{
			mObj_EvolveCometAni_2 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B02", typeof(tk2dAnimatedSprite)));
		}

		if(mEvolveFuel_MSQList.Count - 1 > 2)
		{
			mObj_EvolveCometAni_3 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B03", typeof(tk2dAnimatedSprite)));
		}
		
		if(mEvolveFuel_MSQList.Count - 1 > 3)
		{
			mObj_EvolveCometAni_4 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B04", typeof(tk2dAnimatedSprite)));
		}

		if(mEvolveFuel_MSQList.Count - 1 > 4)
		{
			mObj_EvolveCometAni_5 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B05", typeof(tk2dAnimatedSprite)));
		}

		// Material thumbnails are emptied and the fuel list cleared, ending its use for this
		// evolve.
		mFuelThumbnail_1.SettingHeroInfo(null, false );
		mFuelThumbnail_1.SetUnKownAlpha(1.0f);
		mFuelThumbnail_2.SettingHeroInfo(null, false );
		mFuelThumbnail_2.SetUnKownAlpha(1.0f);
		mFuelThumbnail_3.SettingHeroInfo(null, false );
		mFuelThumbnail_3.SetUnKownAlpha(1.0f);
		mFuelThumbnail_4.SettingHeroInfo(null, false );
		mFuelThumbnail_4.SetUnKownAlpha(1.0f);
		mFuelThumbnail_5.SettingHeroInfo(null, false );
		mFuelThumbnail_5.SetUnKownAlpha(1.0f);
		mEvolveFuel_MSQList.Clear();
		StartCoroutine(ThumbnailCometAniEnd(0.5f));
	}

	private IEnumerator ThumbnailCometAniEnd(float time)
	{
		yield return new WaitForSeconds(time);
		StopCoroutine("ThumbnailCometAniEnd");

		// Comets not created this time are skipped by the null checks.
		if(mObj_EvolveCometAni_1 != null)
			Destroy(mObj_EvolveCometAni_1.gameObject);

		if(mObj_EvolveCometAni_2 != null)
			Destroy(mObj_EvolveCometAni_2.gameObject);

		if(mObj_EvolveCometAni_3 != null)
			Destroy(mObj_EvolveCometAni_3.gameObject);

		if(mObj_EvolveCometAni_4 != null)
			Destroy(mObj_EvolveCometAni_4.gameObject);

		if(mObj_EvolveCometAni_5 != null)
			Destroy(mObj_EvolveCometAni_5.gameObject);

		// The illustration parent plays its level-up animation while a firework sprite and the
		// circle effect appear; both are removed in the next step.
		mObj_FullsizeImg_parent.animation.Play("level_up_CH_ani");
		mObj_FireworkAni = Globals.ResMgr.CreatePrefabFromScriptName<tk2dAnimatedSprite>(ERES_PREFAB_FOLDER_TYPE.EffectCommon, "W_Firework");
		mObj_FireworkAni.gameObject.transform.localPosition = new Vector3(0.0f, 160.0f, -50.0f);
		mObj_CircleAni = (GameObject)Instantiate(Resources.Load("Evolve_circle", typeof(GameObject)));

		StartCoroutine(FireworkAniEnd(3.0f));
	}

	private IEnumerator FireworkAniEnd(float time)
	{
		// Three seconds later the circle effect is removed and a white plane is placed in front at
		// z -50.
		yield return new WaitForSeconds(time);

		Destroy (mObj_CircleAni);

		StopCoroutine("FireworkAniEnd");
		mObj_WhitePlane = Globals.ResMgr.CreatePrefab(ERES_PREFAB_FOLDER_TYPE.EffectCommon, "W_Plane");
		mObj_WhitePlane.transform.localPosition = new Vector3(0.0f, 0.0f, -50.0f);
		//일러스트를 읽었다 버렸다해서 이시점에 뿌리고 가지고 있으면 빠르게 처리
		//--------------------------------------------------------------------
		GameManager.instance.DestoryAtlas(mBaseHero.m_sAtlasName);
		// After the old base hero's atlas is released, the page is refilled with mNewHero, which
		// resets the thumbnails and starts loading the new illustration behind the white plane.
		if(mNewHero != null)
		{
			Receive_BaseHero(mNewHero);
		}
		//--------------------------------------------------------
		SoundManager.instance.PlaySound("Chr_evolve2", false);
		SoundManager_TW.instance.PlaySound_Kind((int)eTW_SOUND_KIND.IPHONE, (int)eTW_SOUND_ACTION.BUTTON_PUSH, false, 1);
		mObj_FullsizeImg_parent.animation.Play("level_up_CH_ani");
		
		// The firework is destroyed only after the page has switched to the new hero.
		Destroy(mObj_FireworkAni.gameObject);

		StartCoroutine(CircleAniEnd(1.5f));
	}

	private IEnumerator CircleAniEnd(float time)
	{
		yield return new WaitForSeconds(time);
		StopCoroutine("CircleAniEnd");
		// Last step, 1.5 seconds later: removes the white plane and lifts the shield and voice
		// wait set in EvolveAniStart.
		Destroy (mObj_WhitePlane);
		mObj_Ani_ShieldCollider.SetActiveRecursively(false);
		VoiceManager.instance.m_bWaitVoice = false;
	}



	//페이지함수=======================================================================================================================
	// 이 씬에서의 페이지처리
	public void SetMenu(string menu)
	{
		// Only stores the name; nothing changes until StartSceneOutAni finishes and SceneOutAniEnd
		// calls ChangePage.
		mMenuName = menu;
	}

	// 페이지 변경
	public void ChangePage()
	{
		// Returns while a slide is running. Names not listed below do nothing, leaving the page
		// parked off-screen.
		if( mIsAni ) return;

		// 장수상세보기
		if( mMenuName == "herobox" )
		{
			// Opens the hero list in base-hero selection mode for evolving; the chosen hero comes
			// back through Receive_BaseHero.
			Page_HeroListBox.instance.SetHeroBoxInfo( 102, "baseheroselect_evolve", 0 );
			Page_HeroListBox.instance.SetFunctionInfo( gameObject, "Receive_BaseHero", null );
			Page_HeroListBox.instance.StartSceneInAni();
		}
		//-------------------------------
		//타이틀로 이동
		else if( mMenuName == "gomainpage_home"    )
		{
			Debug.Log("home showtitle------");
			Page_Home.instance.SetMenu("title");
		}
		else if( mMenuName == "gomainpage_play"     )
		{
			// The play menu goes to the special mission list or the normal one, depending on
			// UIManager's current flag.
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
		else if( mMenuName == "gomainpage_hero"     )
		{
			Page_CommonMenuBtnList.instance.SetMenu("title");
		}
		else if( mMenuName == "gomainpage_shop"     )
		{
			Page_CommonMenuBtnList.instance.SetMenu("shop");
		}
		else if( mMenuName == "gomainpage_gacha"    )
		{
			Page_Gacha.instance.SetMenu("title");
		}
		else if( mMenuName == "gomainpage_etc"    )
		{
			Page_ETC.instance.SetMenu("title");
		}
		else if( mMenuName == "gomainpage_mail"    )
		{
			Page_MailBox.instance.SetMenu("title");
		}
		else if( mMenuName == "gomainpage_friend"    )
		{
			Page_FriendList.instance.SetMenu("title");
		}	
	}


	// 페이지 초기세팅
	private void PageInit()
	{
		// Places the title and left panel at x -750 and the right panel at x 750, hides the centre
		// contents and shield, and parks the page at x 3000, so the slide-in starts from a known
		// layout. Only x changes; y keeps its current value.
		mObj_Title.transform.localPosition = new Vector3(-750, mObj_Title.transform.localPosition.y, 0);
		mObj_LeftAppearContents.transform.localPosition = new Vector3(-750, mObj_LeftAppearContents.transform.localPosition.y, 0);
		mObj_RightAppearContents.transform.localPosition = new Vector3(750, mObj_RightAppearContents.transform.localPosition.y, 0);
		mObj_CenterContents.SetActiveRecursively(false);
		mObj_Ani_ShieldCollider.SetActiveRecursively(false);
	
		transform.localPosition = new Vector3(3000, 0, transform.localPosition.z);
	}

	// 페이지 등장 애니시작
	public void StartSceneInAni()
	{
		// Enables the page's children through Optimization, registers "evolve" as the current
		// page, then slides the three panels to x 0 over CM_PageAniSpeed ignoring time scale. Only
		// the title tween reports completion, to SceneInAniEnd; the three share one duration, so
		// its end marks the end of the slide.
		Optimization.instance.OptimizeChild(gameObject, true);
		PageManager.instance.SetNowPageName("evolve");
		
		mIsAni = true;
		PageInit();
		transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
		mObj_Title.SetActiveRecursively(true);
		iTween.MoveTo( mObj_Title, iTween.Hash("islocal", true, "position", new Vector3(0, mObj_Title.transform.localPosition.y, 0), "ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none, "oncomplete", "SceneInAniEnd", "oncompletetarget", gameObject));
		iTween.MoveTo( mObj_RightAppearContents, iTween.Hash("islocal", true, "position", new Vector3(0, mObj_RightAppearContents.transform.localPosition.y, 0), "ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none));
		iTween.MoveTo( mObj_LeftAppearContents, iTween.Hash("islocal", true, "position", new Vector3(0, mObj_LeftAppearContents.transform.localPosition.y, 0), "ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none));
		mObj_CenterContents.SetActiveRecursively(true);
	}

	// 페이지 등장 애니끝
	private void SceneInAniEnd()
	{
		mIsAni = false;
	}

	// 페이지 퇴장 애니시작
	public void StartSceneOutAni()
	{
		// Mirrors the slide-in, moving the panels back to x -750 and 750; the title tween again
		// carries the completion call, here to SceneOutAniEnd.
		mIsAni = true;
		mObj_Title.SetActiveRecursively(true);
		iTween.MoveTo( mObj_Title, iTween.Hash("islocal", true, "position", new Vector3(-750, mObj_Title.transform.localPosition.y, 0), "ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none, "oncomplete", "SceneOutAniEnd", "oncompletetarget", gameObject));
		iTween.MoveTo( mObj_RightAppearContents, iTween.Hash("islocal", true, "position", new Vector3(750, mObj_RightAppearContents.transform.localPosition.y, 0), "ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none));
		iTween.MoveTo( mObj_LeftAppearContents, iTween.Hash("islocal", true, "position", new Vector3(-750, mObj_LeftAppearContents.transform.localPosition.y, 0), "ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none));
	}

	// 페이지 퇴장 끝
	private void SceneOutAniEnd()
	{
		// Disables the page's children, releases the base and new hero atlases, parks the page at
		// x 3000 and runs ChangePage. mIsAni is cleared before ChangePage because ChangePage
		// returns early while it is set.
		Optimization.instance.OptimizeChild(gameObject, false);

		mIsAni = false;
		// 화면이 나가면 Atlas를 파괴 한다.
		if(mBaseHero != null)
			GameManager.instance.DestoryAtlas(mBaseHero.m_sAtlasName);
		if(mNewHero != null)
			GameManager.instance.DestoryAtlas(mNewHero.m_sAtlasName);
		
		transform.localPosition = new Vector3(3000, 0, transform.localPosition.z);
		ChangePage();
	}
}
