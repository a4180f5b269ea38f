/*
 * Drives the post-battle result screen. SetResultPanel asks the server to confirm the battle
 * result, and a successful reply leads to ShowResult, which writes drops, quest state and gold
 * into local data, fills the labels and prepares the experience gauge. Update then runs a
 * per-frame state machine: gauge tweens step through any level-ups via NextMove, capsules for
 * dropped heroes fade in, clicks reveal each drop (opening the hero info page for newly seen
 * heroes), and a final click ends the screen. Failed or timed-out server calls show an error popup
 * whose buttons repeat the call.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using System.Security.Cryptography;

public class ResultPanelControl : MonoBehaviour
{
	public UILabel GetMoney_Text; 
	public UILabel GetMoney_Value;
	
	public UILabel GetExp_Text;
	public UILabel GetExp_Value;
	public UILabel NextExp_Value;

	public UILabel GetRune_Text;
		
	public Vector3 TitleBarPos = new Vector3( 0, 395, 0 );
	public Vector3 TitleLabelPos = new Vector3( -240, 395, 50 );

	/// <summary>
	/// Pixel width of a full experience gauge. The gauge length is set through GageBar's x scale,
	/// so every fill value is a fraction of this.
	/// </summary>
	public float GageBarMax = 468;

	public UILabel GetMoney_TextBG;
	public UILabel GetMoney_ValueBG;
	public UILabel GetExp_TextBG;
	public UILabel GetExp_ValueBG;
	public UILabel NextExp_ValueBG;
	public UILabel GetRune_TextBG;

	public static ResultPanelControl s_instance = null;
	 
	public static ResultPanelControl instance
	{
		get{
			if(null == s_instance)
			{ 
				s_instance = FindObjectOfType(typeof(ResultPanelControl)) as ResultPanelControl;
	 
				if(null == s_instance)
				{
					Debug.Log("Fail to get ResultPanelControl Manager Instance");
				}
			} 
			return s_instance; 
		}
	}

	public UISlicedSprite GageBar;
	public float WaitUIPosX =  900;	
	
	/// <summary>
	/// Click state: 0 means clicks are not handled, 1 means the gauge is finished and waiting for a
	/// click, 2 means dropped heroes are being revealed one by one, and 3 means waiting for the
	/// click that ends the screen.
	/// </summary>
	private int m_nClickStep = 0;
	
	
	public UISprite[] Stone_Spr;
	public HeroThumbnailControl[] Hero_Thumnail;
	
	/// <summary>
	/// Capsule sprites for this result, one per dropped hero, in the same order as
	/// ResultDataManager's drop list. m_nItemListCount indexes both lists, first for the fade-in
	/// pass and then for the reveal pass.
	/// </summary>
	List<UISprite> m_ItemList = new List<UISprite>();
	private float m_fItemGetTime = 0;
	private float m_fItemGetTimeLimit = 0.5f;
	private int m_nItemListCount = 0;
	private int m_nItemDelectCount = 0;

	public ResultLevelUpControl LevelUpCon;

	private bool m_bLvUp = false;	
	private float m_fMoveGage = 0;
	private bool m_bEndGageCheck = false;
	/// <summary>
	/// Experience left over after filling the current level's gauge. NextMove carries it into the
	/// next gauge pass.
	/// </summary>
	private int m_nDummyExp = 0;
	private int m_nGetItem = 0;
	private bool m_bRuneShow = false;
	private float m_fShowRuneTime = 0;
	private float m_fShowRuneTimeLimit = 0.6f;
	/// <summary>
	/// One flag per drop. True means no info page is needed, either because DBLoad_IsDogam found
	/// the hero or because it repeats an earlier drop in the same list.
	/// </summary>
	private List<bool> m_listNewChar = new List<bool>();
	
	public FriendAddMercRewardPop FriendAddMercReward;
	private int m_nGetExp = 0;
	private int m_nNextLevel = 0;

	public Obj_Popup mObj_ServerCallErrorPopup;

	private void Start ()
	{
	 
	}
	
	// Update is called once per frame
	private void Update ()
	{	
		// Server call watchdog. If Receive_ResultData has not stopped it within
		// m_fTimeOutTimeLimit seconds, the error popup is offered.
		if (m_bStartTimeOutCheck)
		{
			m_fStartTimeOutTime += Time.deltaTime;
			
			if(m_fStartTimeOutTime >= m_fTimeOutTimeLimit)	
			{
				StopTimeOut();
				RetryPopupCall();
			}
		}
		
		
		 // One second after the final click, the screen closes to the review popup, the mission
		 // menu or the friend reward popup.
		 if( m_bResultEnd == true )
	    {
		 		
			m_fResultEndTime  = m_fResultEndTime + Time.deltaTime;
            
	        if( m_fResultEndTime >= m_fResultEndTimeLimit )
	        {
				m_fResultEndTime = 0;
	            m_bResultEnd = false;
			 
				if(CMData.instance.mPlayerInfo.m_isReview == false && m_bReviewCheck == true)
				{
					ReviewWriteCon.ShowReviewPopup();
					ResetResultPanel();
				}
				else
				{
					HeroClass Mhero = PartyManager.instance.GetMercHero();
							
					// When the borrowed mercenary belongs to the player, there is no friend reward
					// to show.
					if( Mhero.m_sMemCD == CMData.instance.mPlayerInfo.m_sUserCode )
					{
						ResetResultPanel();
						PageManager.instance.ShowMissionMenu();
					}
					else
					{
						ShowFriendAddMercReward();
					}
				}
			}	 
		}
		
		if( m_nClickStep >= 1 )
		{
			if( Input.GetMouseButtonDown(0))
			{ 
				// With no drops, step 1 jumps to 3 and the else-if below sees 3 in the same click.
				// One click therefore skips the reveal and starts the ending delay.
				if( m_nClickStep == 1 && m_ItemList.Count == 0 )
				{
				
					m_nClickStep = 3;
				}
			
				// Clicks are ignored while capsules are still fading in.
				if( m_nClickStep == 1 && m_bRuneShow == false )
				{
					LevelUpCon.HideLeveUp();
				
				
			
					m_nClickStep = 2; 
					// Pre-filling the timer makes the first drop reveal on the next frame instead
					// of after 0.5 seconds.
					m_fItemGetTime = m_fItemGetTimeLimit;
				}
				else if( m_nClickStep == 3 )
				{
					SoundManager.instance.StopSound( "xp_up" );
				
					m_nClickStep = 0;
					m_bResultEnd = true;
				}
			}	
			
			if( m_nClickStep == 2 )
			{
				// Fallback for the hero info page. If the page sits more than 5 units off center
				// for 3 accumulated seconds, the next drop is shown without waiting for the page's
				// callback. NextShow then clears m_bShowHeroInfo, so this fires once per page.
				if(m_bNextHeroLock == false && m_bShowHeroInfo == true)
				{
					if(PageHeroInfo.transform.position.x >= 5 || PageHeroInfo.transform.position.x <= -5)
					{
						Debug.Log(PageHeroInfo.transform.position.x);
						
						m_fHeroLockTime += Time.deltaTime;
						
						if(m_fHeroLockTime >= m_fHeroLockTimeLimit)		
						{
							m_fHeroLockTime = 0;
							m_bNextHeroLock = true;
							NextShow();
						}
					}
				}
				
				// Reveal pass: every 0.5 seconds the next capsule plays its effect and turns
				// invisible while the matching thumbnail is filled. Reveals pause while a hero
				// info page is open.
				if( m_ItemList.Count > 0 && m_bShowHeroInfo == false)
				{
					
					m_fItemGetTime += Time.deltaTime;
						
					if( m_fItemGetTime >= m_fItemGetTimeLimit )
					{
						SoundManager.instance.PlaySound( "Skill_Attack", false );
						
						StoneControl StoneCon = m_ItemList[m_nItemListCount].gameObject.GetComponent("StoneControl") as StoneControl;		
						StoneCon.ShowStoneEffect();				
						
						m_ItemList[m_nItemListCount].alpha = 0;						
						Hero_Thumnail[m_nItemListCount].gameObject.SetActiveRecursively(true);
						Hero_Thumnail[m_nItemListCount].SetThumnail(ResultDataManager.instance.m_ListDropHero[m_nItemListCount]);
						
						// A newly seen hero opens the info page, which calls NextShow when done.
						// Known heroes advance the index here directly.
						if(!m_listNewChar[m_nItemListCount])
						{
							m_bShowHeroInfo = true;	
							SplashObject.SetActiveRecursively(true);
							SplashObject.animation.Play();		
							PageManager.instance.ShowPage_HeroInfo( ResultDataManager.instance.m_ListDropHero[m_nItemListCount], gameObject, "NextShow" );
						}
						else
						{
							m_fHeroLockTime = 0;
							m_bNextHeroLock = false;
							m_fItemGetTime = 0;
							m_nItemListCount++;
							
							if( m_nItemListCount >= m_ItemList.Count )
								m_nClickStep = 3;
						}
					}
				}
			}
		}
			
			
			
		// The end of a gauge tween is detected by comparing the bar's x scale with the target. The
		// level-up popup shows before NextMove starts the next pass or finishes the gauge.
		if( m_bEndGageCheck == true)	
		{
			if( GageBar.gameObject.transform.localScale.x >= m_fMoveGage  )
			{
				m_bEndGageCheck = false;	

				if( m_bLvUp == true )
				{
					SoundManager.instance.PlaySound( "LevelUp", false );
					LevelUpCon.gameObject.SetActiveRecursively(true);
					LevelUpCon.SetLeveUp();	
				}			
			
				
				NextMove();
			}		
		}

		// Fade-in pass: every 0.6 seconds the next capsule is activated and fades in. The index is
		// reset to 0 at the end so the reveal pass can reuse it.
		if( m_ItemList.Count > 0 && m_bRuneShow == true )
		{
			m_fShowRuneTime =  m_fShowRuneTime + Time.deltaTime; 
			
			if( m_fShowRuneTime >= m_fShowRuneTimeLimit )
			{
				m_ItemList[m_nItemListCount].gameObject.SetActiveRecursively(true);
				StoneControl Stone_Con = m_ItemList[m_nItemListCount].gameObject.GetComponent("StoneControl") as StoneControl;	
					
				Stone_Con.HideStoneEffect();
				Stone_Con.ShowStone();
					
					
				m_fShowRuneTime = 0;
				m_nItemListCount++;
					
					
				if( m_nItemListCount >= m_ItemList.Count )
				{
					m_nItemListCount = 0;
					m_bRuneShow = false;
				}
			}
		}
			
			
		// Set by the final NextMove pass. It stops the looping xp_up sound once the last tween
		// reaches its target.
		if( m_bStopSound == true )
		{
			if( GageBar.gameObject.transform.localScale.x >= m_fMoveGage  )
			{
				SoundManager.instance.StopSound( "xp_up" );
				m_bStopSound = false;
			}
		}
	}



	/// <summary>
	/// Callback for the hero info page and the off-center fallback in Update. It closes the splash,
	/// moves to the next drop, and switches to step 3 after the last one.
	/// </summary>
	public void NextShow()
	{	
		m_fHeroLockTime = 0;
		m_bNextHeroLock = false;
		SplashObject.SetActiveRecursively(false);				
						
		m_bShowHeroInfo = false;					
		m_fItemGetTime = 0;			
		m_nItemListCount++;
							
		if( m_nItemListCount >= m_ItemList.Count )
			m_nClickStep = 3;	
	}
	

	/// <summary>
	/// Called by each StoneControl when its effect ends. Capsules are hidden in the order the calls
	/// arrive, counted by m_nItemDelectCount.
	/// </summary>
	public void ShowHeroThumnail()
	{
			Stone_Spr[m_nItemDelectCount].gameObject.SetActiveRecursively(false);
			m_nItemDelectCount++;
	}

	/// <summary>
	/// The screen is filled only after the server replies, through Receive_ResultData and
	/// ShowResult.
	/// </summary>
	public void SetResultPanel()
	{
	
		CallServer_ResultData();
	}
	
	private void ShowResult()
	{
		// Random.Range with int bounds excludes the upper bound, so a text id from 92240 to 92269
		// is picked.
		int textid = UnityEngine.Random.Range( 92240, 92270 );
		Text_HelpText.text = CMData.instance.GetText( textid );
		Text_HelpTextBG.text = Text_HelpText.text;
		
			PageManager.instance.SetBottomBtn_Active(true);
			
			m_fHeroLockTime = 0;
			m_bNextHeroLock = false;
			SplashObject.SetActiveRecursively(false);				
		
			InventoryManager.instance.ResetNew_AllHero();
			PageManager.instance.Refresh_MainBtnInfo();
		
			PageManager.instance.mMainBtn.BtnActive_All("gomainpage_play");
		
			dbAccess DBCon = dbAccess.instance;
			
		    	DBCon.UpdateResultData();
			
				PlayerPanelControl.instance.SetPlayerInfo();
				
			// A hero for which DBLoad_IsDogam returns false is new. When the same new hero drops
			// more than once, only its first occurrence keeps false. Example: drops A, B, A with A
			// new and B known give false, true, true. This runs before the InsertDogam calls
			// below, so the lookups see the state from before this battle.
			if( ResultDataManager.instance.m_ListDropHero.Count > 0 )
			{
				m_listNewChar.Clear();
				
				for(int i = 0; i < ResultDataManager.instance.m_ListDropHero.Count; i++)
				{
					m_listNewChar.Add( InventoryManager.instance.DBLoad_IsDogam( ResultDataManager.instance.m_ListDropHero[i].m_nHeroSQ ) );
				}
				
				for(int i = 0; i < m_listNewChar.Count; i++)
				{
					if( !m_listNewChar[i] )
					{
						for(int is2 = 0; is2 < ResultDataManager.instance.m_ListDropHero.Count; is2++)
						{
							if( ResultDataManager.instance.m_ListDropHero[i].m_nHeroSQ == ResultDataManager.instance.m_ListDropHero[is2].m_nHeroSQ  )
							{
								if(i < is2)
									m_listNewChar[is2] = true;
							}
						}
					}
				}
			}
				
			// Every enemy goes through InsertDogam with 1. Drops whose m_nMyHeroSQ was set above 0
			// by Receive_ResultData go through it with 2 and are added to the inventory.
			List<HeroClass> ListEnemy = EnemyManager.instance.GetEnemyList();
				
			if( ListEnemy != null )
			{
				for(int i = 0; i < ListEnemy.Count; i++)
				{
					InventoryManager.instance.InsertDogam( ListEnemy[i].m_nHeroSQ , 1 );
				}
			}
				
				
			if( ResultDataManager.instance.m_ListDropHero.Count > 0 )
			{
				for(int i = 0; i < ResultDataManager.instance.m_ListDropHero.Count; i++)
				{
					if(ResultDataManager.instance.m_ListDropHero[i].m_nMyHeroSQ > 0)
					{
						InventoryManager.instance.InsertDogam( ResultDataManager.instance.m_ListDropHero[i].m_nHeroSQ , 2 );
						ResultDataManager.instance.m_ListDropHero[i].m_UnkownStep = 2;
					
						InventoryManager.instance.AddDropHero( ResultDataManager.instance.m_ListDropHero[i] );	
					}
				}
			
				InventoryManager.instance.Refresh_HeroListBox();
				
				PageManager.instance.Refresh_MainBtnInfo();
			}

		m_bReviewCheck = false;
		
		// A mission of type "N" marks its quest cleared once, both locally and in the database. A
		// mission whose m_nMIS_NO is 3 also arms the review popup check.
		MissionClass MS = MissionQuestManager.instance.GetMission( UIManager.instance.m_nSelectMissionNum );	
		
		if( MS != null && MS.m_sType == "N")
		{	
			MyQuestClass MQ = MissionQuestManager.instance.GetMyQuest( UIManager.instance.m_nSelectQuestNum );	
			if( MQ.m_sState != "CLR" )
			{	
				MQ.m_sState = "CLR";
				DBCon.UpdateQuestResult( UIManager.instance.m_nSelectQuestNum );
			}			
			
			if(MS.m_nMIS_NO == 3)
			{
				m_bReviewCheck = true;
			}
		}
		
		CMData.instance.mPlayerInfo.m_nCurrentClearMission = ResultDataManager.instance.m_ResultData.m_nFinalMissionSQ;
		CMData.instance.mPlayerInfo.m_nCurrentClearStage = ResultDataManager.instance.m_ResultData.m_nFinalQuestSQ;
		CMData.instance.mPlayerInfo.m_nQuestRank = ResultDataManager.instance.m_ResultData.m_nFinalQuestRank;
	
		m_nGetExp = 0;
		m_nNextLevel = 0;
	
		GetRune_Text.text	= CMData.instance.GetText(91018) + " " +  CMData.instance.GetText(90030);  	
		GetRune_TextBG.text	= GetRune_Text.text;  	
			
			
		m_nGetItem = ResultDataManager.instance.m_ListDropHero.Count;
	
		// Capsules fade in only when something dropped. Otherwise step 1 accepts clicks at once.
		if( m_nGetItem > 0 )
		{			
			m_bRuneShow = true;
		}
		else
		{
			m_bRuneShow = false;
		}
	
		transform.position = new Vector3( 0, transform.position.y, transform.position.z ); 
	
		m_nClickStep = 0;
		
		
		// Every slot is hidden first. Hero_Thumnail shares Stone_Spr's indices, and drop i takes
		// slot i, so there must be at least as many slots as drops.
		for (	int is2 = 0;is2 < Stone_Spr.Length; is2++ )
		{
			Stone_Spr[is2].alpha = 0;
			Stone_Spr[is2].gameObject.SetActiveRecursively(false);		
			Hero_Thumnail[is2].gameObject.SetActiveRecursively(false);
		}
		
		m_ItemList.Clear();
		
		m_nItemListCount = 0;
		m_nItemDelectCount = 0;
		
		
		for (int is2 = 0; is2 < m_nGetItem; is2++)
		{
			StoneControl Stone_Con = Stone_Spr[is2].gameObject.GetComponent("StoneControl") as StoneControl;		
				
			Stone_Con.HideStoneEffect();		
			
			// SetSpr picks the capsule image from the hero's m_nClassLV.
			Stone_Con.SetSpr( ResultDataManager.instance.m_ListDropHero[is2].m_nClassLV );
			
			m_ItemList.Add( Stone_Spr[is2] );
		}
	
		m_bStopSound = false;
		
		int GetMoney = ResultDataManager.instance.m_BattleData.m_nBT_Gold;
		m_nGetExp = ResultDataManager.instance.m_BattleData.m_nBT_Exp;
		
		CMData.instance.mPlayerInfo.m_nCurrentGold = ResultDataManager.instance.m_ResultData.m_nFinalGold;
	
		int nStartLevel = CMData.instance.mPlayerInfo.m_nLV;
		
		ExpTableClass ExpTable = ExptableManager.instance.GetExpTable( CMData.instance.mPlayerInfo.m_nLV );
		
		int nCurrentExp = CMData.instance.mPlayerInfo.m_nCurrentExp;
		int nNeedExp = ExpTable.m_nNEED_EXP;
		int nMaxExp = ExpTable.m_nMAX_EXP;
		
		// nMinExp is the experience earned inside the current level, and nLvCurrentExp works out
		// to MAX_EXP minus NEED_EXP, the width of the level. Example: NEED 100, MAX 300 and
		// current 150 give 50 of 200, so the bar starts at 50/200*468 = 117.
		int nMinExp = nCurrentExp - nNeedExp;
		int nLvCurrentExp = nMaxExp - nCurrentExp + nMinExp;
		
		float fExpGageBar = (float)nMinExp/nLvCurrentExp * GageBarMax;
				
		GetExp_Value.text = GameManager.instance.GetNumToString(m_nGetExp);
		GetExp_ValueBG.text = GetExp_Value.text;
		
		GetMoney_Value.text = GameManager.instance.GetNumToString(GetMoney);
		GetMoney_ValueBG.text = GetMoney_Value.text;
		
		GageBar.gameObject.transform.localScale = new Vector3( fExpGageBar, GageBar.gameObject.transform.localScale.y,GageBar.gameObject.transform.localScale.z);
			
		m_bLvUp = false;
		m_bEndGageCheck = true;
		
		m_nDummyExp = 0; 
		
		
		// Continuing the example, a gain of 180 gives 230 > 200. The 30 over carries into
		// m_nDummyExp, the target is (230-30)/200*468 = 468 (a full bar), and the level is raised
		// now. A gain of 100 instead shows Next 200-150+1 = 51 and targets 351. Reaching exactly
		// 200 is not a level-up and shows Next 1.
		if(nMinExp + m_nGetExp > nLvCurrentExp)
		{
			m_bLvUp = true;
			m_nDummyExp = (nMinExp+m_nGetExp) - nLvCurrentExp;
			
			NextExp_Value.text = "Next " + "0";
			NextExp_ValueBG.text = NextExp_Value.text;
			
			m_nNextLevel = nStartLevel + 1;
			
			IncValue();
		}
		else
		{			
			NextExp_Value.text = "Next " + GameManager.instance.GetNumToString( (nLvCurrentExp ) - (nMinExp + m_nGetExp) + 1 ) ;  
			NextExp_ValueBG.text = NextExp_Value.text;
		}		
		
		
		m_fMoveGage = ( (float)( nMinExp + m_nGetExp ) - m_nDummyExp  )/nLvCurrentExp * GageBarMax;

		// PlayerPanelControl receives the same fill numbers, so its bar tracks this one.
		PlayerPanelControl.instance.SetIncExpData( ( nMinExp + m_nGetExp ) - m_nDummyExp, nLvCurrentExp );
				    
		base.animation.Play();
	}
	
	/// <summary>
	/// Shared exit for every ending path in Update and for ShowFriendAddMercReward.
	/// </summary>
	public void ResetResultPanel()
	{
		SoundManager.instance.PlayBGSound("bgm_lobby", true);
		LevelUpCon.HideLeveUp();
		
		transform.position = new Vector3( WaitUIPosX, transform.position.y, transform.position.z ); 
		
		PageManager.instance.HidePage_Result();
	}
	
	
	/// <summary>
	/// Starts the first gauge pass toward m_fMoveGage over 0.7 seconds. The looping xp_up sound
	/// plays only when experience was gained; it is stopped through m_bStopSound or by the final
	/// click.
	/// </summary>
	private void StartResult()
	{
		iTween.ScaleTo( GageBar.gameObject, iTween.Hash( "scale", new Vector3(m_fMoveGage, GageBar.gameObject.transform.localScale.y, GageBar.gameObject.transform.localScale.z), "time", 0.7F, "easetype", iTween.EaseType.easeInSine  ) );
	
		PlayerPanelControl.instance.SetIncExp();
			
		if( m_nGetExp > 0 )
			SoundManager.instance.PlaySound( "xp_up" ,true);
	}

	private void IncValue()
	{
		CMData.instance.mPlayerInfo.m_nLV++;	
	}
	
	 
	/// <summary>
	/// Runs each time a gauge tween reaches its target. If carry-over is left, it empties the bar
	/// and fills the next level from the carried amount, possibly levelling again. Otherwise it
	/// adds the gained experience to the player and opens step 1. Example with the next level at
	/// MAX 600: current becomes 150+180-30 = 300 and the width 600-300 = 300. The 30 fits, so Next
	/// shows 301-30 = 271 and the target is 30/300*468 = 46.8.
	/// </summary>
	private void NextMove()
	{	
		if( m_nDummyExp > 0 )
		{
			ExpTableClass ExpTable = ExptableManager.instance.GetExpTable(m_nNextLevel);
		    int nCurrentExp = CMData.instance.mPlayerInfo.m_nCurrentExp + m_nGetExp - m_nDummyExp;
			int nMaxExp = ExpTable.m_nMAX_EXP;
		    int nMinExp = 0;
			int nLvCurrentExp = nMaxExp - nCurrentExp + nMinExp;
			
			// nMinExp is 0 here, so the bar resets to empty before the new tween.
			float fExpGageBar = (float)nMinExp/nLvCurrentExp * GageBarMax;
			
			GageBar.gameObject.transform.localScale = new Vector3( fExpGageBar, GageBar.gameObject.transform.localScale.y,GageBar.gameObject.transform.localScale.z);
			
			PlayerPanelControl.instance.LevelupExpGagebar();
			
			NextExp_Value.text = "Next " + GameManager.instance.GetNumToString( (nMaxExp+1) - nCurrentExp );
			NextExp_ValueBG.text = NextExp_Value.text;
			
			
			m_bEndGageCheck = true;
			m_bLvUp = false;
		
			
			int LvUpDummyExp = 0;
			
			if(nMinExp + m_nDummyExp > nLvCurrentExp)
			{
				m_bLvUp = true;
				LvUpDummyExp = (nMinExp+m_nDummyExp) - nLvCurrentExp;
			
				NextExp_Value.text = "Next " + "0";
				NextExp_ValueBG.text = NextExp_Value.text;
			
				m_nNextLevel = m_nNextLevel + 1;
				IncValue();
			}
			else
			{			
				NextExp_Value.text = "Next " + ( ( nLvCurrentExp + 1 ) - ( nMinExp + m_nDummyExp ) );
				NextExp_ValueBG.text = NextExp_Value.text;
			}		
			
			
			
			m_fMoveGage = ( (float)( nMinExp + m_nDummyExp ) - LvUpDummyExp  )/nLvCurrentExp * GageBarMax;
		
		
			
			PlayerPanelControl.instance.SetIncExpData( ( nMinExp + m_nDummyExp ) - LvUpDummyExp, nLvCurrentExp );
			
			
			iTween.ScaleTo( GageBar.gameObject, iTween.Hash( "scale", new Vector3(m_fMoveGage, GageBar.gameObject.transform.localScale.y, GageBar.gameObject.transform.localScale.z), "time", 0.7F, "easetype", iTween.EaseType.easeInSine  ) );			
			PlayerPanelControl.instance.SetIncExp();
			
			// The overflow from this pass becomes the carry-over for the next one. A value of 0
			// ends the chain on the following NextMove.
			m_nDummyExp = LvUpDummyExp;
			
		}
		else
		{
			m_bStopSound = true;
		
			m_nClickStep = 1;
			// The gain is added only after every pass, so each pass above computes from the
			// pre-battle total.
			CMData.instance.mPlayerInfo.m_nCurrentExp += m_nGetExp;
			PlayerPanelControl.instance.SetPlayerInfo();
		}
		
	}
	
	/// <summary>
	/// Shows the reward popup for a friend's mercenary and closes the result screen behind it.
	/// </summary>
	void ShowFriendAddMercReward()
	{	
		FriendAddMercReward.gameObject.SetActiveRecursively(true);
		FriendAddMercReward.SettFriendAddMercRewardPop();		
		ResetResultPanel();
	}

	/// <summary>
	/// Arms the watchdog checked in Update. StopTimeOut disarms it.
	/// </summary>
	void StartTimeOut(float fTimeLimit)
	{
		m_fTimeOutTimeLimit = fTimeLimit;
		m_fStartTimeOutTime = 0;
		m_bStartTimeOutCheck = true;
	}
	
	void StopTimeOut()
	{
		m_fStartTimeOutTime = 0;
		m_bStartTimeOutCheck = false;
	}
	
	/// <summary>
	/// Setting m_bNodata makes the retry use the RE call, which sends the result code's GameManager.Md5Sum.
	/// </summary>
	void RetryPopupCall()
	{
		m_bNodata = true;
		Page_StandBy.instance.Hide();
		mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062),this.gameObject,string.Empty,string.Empty,string.Empty,"ClickRetry_FromPopup","ClickCancel_FromPopup");
	}

	void CallServer_ResultData()
	{
		StartTimeOut(30F);
		m_bNodata = false;
		
		Page_StandBy.instance.Show();
		
		string ResultCode = ResultDataManager.instance.ResultCode;
		
		MissionClass MS = MissionQuestManager.instance.GetMission( UIManager.instance.m_nSelectMissionNum );	
		
		// Missions of type "S" use a separate server call. Both calls send the raw result code and
		// reply to Receive_ResultData.
		if(MS.m_sType == "S")
		{
			ServerManager.instance.SCall_SpecialResultData2( ResultCode, this.gameObject, "Receive_ResultData" );
		}
		else
		{	
			ServerManager.instance.SCall_ResultData2( ResultCode, this.gameObject, "Receive_ResultData" );
		}
	}
	
	/// <summary>
	/// Retry form used once m_bNodata is set. It replies to the same callback.
	/// </summary>
	void CallServer_ResultDataRE()
	{
		StartTimeOut(30F);
		 
		Page_StandBy.instance.Show();

		string ResultCode = GameManager.instance.Md5Sum( ResultDataManager.instance.ResultCode );
		
		ServerManager.instance.SCall_ResultDataRE( ResultCode, this.gameObject, "Receive_ResultData" );
	}
	

	/// <summary>
	/// Reply codes: 1 applies the hero ids and shows the result, 0 logs in again and then repeats
	/// the call, and empty sets m_bNodata. Any other value only shows the popup and keeps the
	/// current m_bNodata.
	/// </summary>
	void Receive_ResultData( string result )
	{	
		StopTimeOut();
		
		if( result != string.Empty )
		{ 
			JsonData Jobj = JsonMapper.ToObject( result );
			
			if( Jobj["result"].ToString() == "1" )
			{
				// Each hero_data entry pairs thro_sq with mhro_sq through SetRealMemSQ. ShowResult
				// adds a drop to the inventory only when its m_nMyHeroSQ is above 0.
				if(Jobj["hero_data"].ToString() != string.Empty)
				{
					for(int i = 0; i < Jobj["hero_data"].Count; i++)
					{
						int nTmp_hro_sq = CMFunction.GetJsonStringToInt(Jobj["hero_data"][i]["thro_sq"].ToString().Trim());	
						int nMyHeroSQ = CMFunction.GetJsonStringToInt(Jobj["hero_data"][i]["mhro_sq"].ToString().Trim());
						
						ResultDataManager.instance.SetRealMemSQ(nTmp_hro_sq, nMyHeroSQ);
					}
				}
				
				Page_StandBy.instance.Hide();
				
				ShowResult();
			}
			else if( Jobj["result"].ToString() == "0" )
			{
				ServerManager.instance.CallServer_LiteLogin(this.gameObject, "Receive_ResultLiteLogin");
			}
			else if( Jobj["result"].ToString() == string.Empty )
			{
				m_bNodata = true;
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062),this.gameObject,string.Empty,string.Empty,string.Empty,"ClickRetry_FromPopup","ClickCancel_FromPopup");
			}
			else
			{
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062),this.gameObject,string.Empty,string.Empty,string.Empty,"ClickRetry_FromPopup","ClickCancel_FromPopup");
			}
		}
		else
		{
			m_bNodata = true;
			Page_StandBy.instance.Hide();
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062),this.gameObject,string.Empty,string.Empty,string.Empty,"ClickRetry_FromPopup","ClickCancel_FromPopup");
		}
	} 
	
	/// <summary>
	/// After the lite login, repeats whichever call m_bNodata selects.
	/// </summary>
	void Receive_ResultLiteLogin()
	{
		if( !m_bNodata ) 
			CallServer_ResultData();
		else
			CallServer_ResultDataRE();	
	}
	
	void ClickRetry_FromPopup()
	{
		if(!m_bNodata)
			CallServer_ResultData();
		else
			CallServer_ResultDataRE();
	}
	
	/// <summary>
	/// Cancel takes the same path as retry.
	/// </summary>
	void ClickCancel_FromPopup()
	{ 
		if(!m_bNodata)
			CallServer_ResultData();
		else
			CallServer_ResultDataRE();
	}
	
	public GameObject SplashObject;
	public ReviewWritePop ReviewWriteCon;
	
	private bool m_bStopSound = false;
	
	private float m_fStartTimeOutTime = 0;
	private bool m_bStartTimeOutCheck = false;
	
	/// <summary>
	/// True while a hero info page opened by the reveal pass is up. It pauses further reveals.
	/// </summary>
	private bool m_bShowHeroInfo = false;
	
	private bool m_bReviewCheck = false;
	
	
	public GameObject PageHeroInfo;
	private bool m_bNextHeroLock = false;
	private float m_fHeroLockTime = 0;
	private float m_fHeroLockTimeLimit = 3;
	private float m_fTimeOutTimeLimit = 30;
	
	private bool m_bNodata = false;
	
	
	private float m_fResultEndTime = 0;
	/// <summary>
	/// Seconds between the final click and closing the screen.
	/// </summary>
	private float m_fResultEndTimeLimit = 1;
	private bool m_bResultEnd = false;
	
	public UILabel Text_HelpText;
	public UILabel Text_HelpTextBG;
	
}
