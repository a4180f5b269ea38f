/*
 * Coordinates the move from the lobby into a battle and back out again, acting as a scene-wide
 * singleton. TutoAutoEnter asks for a login, and its callback CallServer_TutoBattleData asks for
 * battle data for mission 1, quest 1 under a 60-second timeout. Receive_TutoBattleData parses the
 * reply into the party, quest, stages, enemies, rewards and mana. LoadResource and RecvLoadData
 * then load each enemy atlas in a callback chain, build the GameUI object and call GameStart.
 * QuickGame and ShowResult tear the battle UI down again, and QuickGame also reports the failure
 * to the server. Server and popup replies come back to methods named by string together with this
 * gameObject, so renaming a receiver means changing the matching string too.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Values count up from 0 in declaration order, so Info_Pop, which has no number comment, is
	/// 27. Inserting a member shifts every later value and makes the trailing number comments
	/// wrong.
	/// </summary>
	public enum State
    {
		Main							, // 0
		Mission_Main					, // 1
			Mission_Story_List, 		// 2 
			Mission_Event_List, 		// 3 
			Mission_Battle_List, 		// 4 
			Mission_Quest_List, 		// 5
			Mission_Mercenary_List, 		// 6
			Mission_PartyBoss, 		// 7
		Hero_Main						, // 8
			Hero_PartyCom, 				// 9 
			Hero_LevelUp, 				// 10 
			Hero_Enchant, 				// 11
			Hero_Evolution, 			// 12
			Hero_MyInven, 				// 13
		Shop_Main						, // 14
			Shop_BuyCrystal, 			// 15
			Shop_ManaRecu, 				// 16
			Shop_InvenEctend, 			// 17
		Gacha_Main						, // 18
			Gacha_Event,                // 19
		Friend_Main						, // 20
			Friend_Friend_List, 		// 21
		ETC_Main						, // 22
			ETC_Notice, 				// 23
			ETC_HeroDic,    			// 24
			ETC_Option, 				// 25
			ETC_Information,            // 26
		Info_Pop
	}
	
	/// <summary>
	/// Cache filled by the instance getter. Being public, it can also be assigned directly, which
	/// skips the scene search.
	/// </summary>
	public static UIManager s_instance = null;
	/// <summary>
	/// The first access searches the loaded scene with FindObjectOfType and caches the result. If
	/// no UIManager exists, it logs and returns null. Because the cache then stays null, every
	/// later access searches again until one is found.
	/// </summary>
	public static UIManager instance
	{
		get
		{
			// Checked on each access, so the scene search runs only while nothing is cached.
			if(null == s_instance)
     		{
         		// Object의 인스턴스 검색
         		s_instance = (UIManager)FindObjectOfType(typeof(UIManager));
         		if(null == s_instance)
				{
					Debug.Log("Fail to get UIManager Manager Instance");
				}
     		}
			
     		return s_instance;
		}
	}
	
	/// <summary>
	/// Not kept between calls: GameStart, QuickGame and ShowResult each look GameUI up again by
	/// name before using it.
	/// </summary>
	private GameObject	GameUI;
	
	/// <summary>
	/// Read-only from outside. It is set true only by GameStart and set false by QuickGame and
	/// ShowResult, so it is true exactly while a battle is running.
	/// </summary>
	public	bool	bMainGameStart { get{ return m_bMainGameStart; } }
	private bool	m_bMainGameStart = false;
	
	public	bool	bShowPopUp { get{ return m_bShowPopup; } set{ m_bShowPopup = value;} }
	private bool	m_bShowPopup = false;
	
	void	Awake()
	{
		
	}
	
	void	Start()
	{
		
	}
	
	/// <summary>
	/// Runs the network timeout. While the check flag is set, it adds each frame's deltaTime to the
	/// elapsed time. Once the total reaches the limit, it stops the timer and shows the retry
	/// popup. With the 60-second limit at 60 frames per second, that is about 3600 frames.
	/// </summary>
	void	Update()
	{
		if(m_bStartTimeOutCheck)
		{
			m_fStartTimeOutTime += Time.deltaTime;
			if(m_fStartTimeOutTime >= m_fTimeOutTimeLimit)
			{
				// Stopping before the popup clears the flag, so the popup opens once and not on
				// every later frame.
				StopTimeOut();
				RetryPopupCall();
			}
		}
	}
	
	public void HideMenuQuickPop()
	{
	}
	
	/// <summary>
	/// Mission and quest chosen for the next battle. CallServer_TutoBattleData forces both to 1,
	/// and Receive_TutoBattleData reads them back when it picks the quest, the event mission and
	/// the tutorial branch.
	/// </summary>
	public	int	m_nSelectMissionNum				= 0;
	public	int	m_nSelectQuestNum				= 0;
	public	int	m_nSelectMerceNum				= 0;
	
	public	void InitUIMananger()
	{

	}
	
	public	bool	m_bCurrentSpecialMission	= false;
	public	bool	m_bEnterGoogleShop			= false;
	public	bool	m_bEnterTstoreShop			= false;

	/// <summary>
	/// Copies the player's current cleared mission and stage into the selection before the list
	/// opens, so the list starts at the player's progress point.
	/// </summary>
	public void GoMercenaryList()
	{
		m_nSelectMissionNum = CMData.instance.mPlayerInfo.m_nCurrentClearMission;
		m_nSelectQuestNum = CMData.instance.mPlayerInfo.m_nCurrentClearStage;
		
		MercenaryPan.ShowMercenaryListUI();
	}

	public void GoSpecialMissionList()
   	{
		// The menu key has to be set before ShowMission so the panel opens with that menu.
		SpecialMissionPan.SetMenu("gomainpage_play");
   		SpecialMissionPan.ShowMission();
  	}
	
  
 	/// <summary>
 	/// Panel references assigned in the Unity inspector. The methods above call them without a null
 	/// check.
 	/// </summary>
 	public SpecialMissionListPanelControl	SpecialMissionPan;
	public	MercenaryPanelControl			MercenaryPan;
	public	GameObject						PartyBossPan;	
	
	/// <summary>
	/// Starts play once LoadResource has built GameUI. It clears the stored failure code, raises
	/// the started flag and moves GameUI from x 3000 to x 0, keeping y and z. It then hides the
	/// lobby buttons and player info, switches UI optimisation on and starts the dungeon. If no
	/// object named GameUI exists, Find returns null and the position line throws.
	/// </summary>
	public	void	GameStart()
	{
		m_sResultFailCD = string.Empty;
        m_bMainGameStart = true;

		GameUI = GameObject.Find("GameUI");
		GameUI.transform.position = new Vector3(0.0f, GameUI.transform.position.y, GameUI.transform.position.z);
		
		PageManager.instance.SetActiveMainBtn( false );
		PageManager.instance.SetActivePlayerInfo( false );

		Optimization.instance.OptimizeUI( true );
		
		mg_dungeon.instance.StartDungeon();
	}
	
	/// <summary>
	/// Failure code passed to QuickGame. CallServer_ResultFailData sends it, and retries and
	/// re-logins send the same stored value again.
	/// </summary>
	private  string  m_sResultFailCD = string.Empty;
	/// <summary>
	/// Leaves a battle early. The order is: clear the started flag, record the game end, switch to
	/// lobby music, and destroy GameUI and the selection bubble. Next it forces a collection,
	/// reports the failure code, then restores the lobby buttons, mission menu and player info. The
	/// server report runs while the lobby UI comes back.
	/// </summary>
	public	void	QuickGame(string sResultCD)
	{
		m_bMainGameStart = false;
		SaveLoadManager.instance.UpdateGameEnd();
		
		SoundManager.instance.PlayBGSound("bgm_lobby",true);
		
		GameUI = GameObject.Find("GameUI");
		GameUI.transform.position = new Vector3(WaitUIPosX, GameUI.transform.position.y, GameUI.transform.position.z);
		// Unity's Destroy takes effect at the end of the frame, so the object still exists until
		// then.
		Destroy(GameUI.gameObject);

		GameObject bubble = GameObject.Find("SelectGameBubble");
		// The bubble may not exist in every battle, so it is destroyed only when Find returns it.
		if(bubble != null)
		{
			Destroy(bubble.gameObject);
		}
				
		// Forces a full managed garbage collection right after the battle objects are queued for
		// destruction.
		System.GC.Collect();
		
		m_sResultFailCD = sResultCD;
		CallServer_ResultFailData();
		
		PageManager.instance.SetActiveMainBtn( true );
		PageManager.instance.SetActivePlayerInfo( true );

		PageManager.instance.ShowMissionMenu();
		
		PlayerPanelControl.instance.SetPlayerInfo();
	}
	
	/// <summary>
	/// Same teardown as QuickGame, but it keeps the current music, sends no failure report,
	/// switches UI optimisation off and opens the result page instead of the mission menu. GameUI
	/// is moved to minus WaitUIPosX before it is destroyed.
	/// </summary>
	public	void	ShowResult()
	{
		m_bMainGameStart = false;
		SaveLoadManager.instance.UpdateGameEnd();
				
		GameUI = GameObject.Find("GameUI");
		GameUI.transform.position = new Vector3(-WaitUIPosX, GameUI.transform.position.y, GameUI.transform.position.z);
		Destroy(GameUI.gameObject);

		GameObject bubble = GameObject.Find("SelectGameBubble");
		if(bubble != null)
		{
			Destroy(bubble.gameObject);
		}
				
		System.GC.Collect();
		
		Optimization.instance.OptimizeUI( false );
		
		PageManager.instance.ShowPage_Result();
	}
	
	/// <summary>
	/// Horizontal offset used in teardown: QuickGame moves GameUI to plus 900 and ShowResult to
	/// minus 900.
	/// </summary>
	public	float	WaitUIPosX = 900.0f;

	/// <summary>
	/// Hashes the battle identifier that Receive_TutoBattleData stored as ResultCode and sends it
	/// with the stored failure code. The reply goes to Receive_RequestResultFailData.
	/// </summary>
	void CallServer_ResultFailData()
	{
		string sHatsum = GameManager.instance.Md5Sum(ResultDataManager.instance.ResultCode);
		ServerManager.instance.SCall_GameFailData(sHatsum, m_sResultFailCD,this.gameObject,"Receive_RequestResultFailData");
	}

  /// <summary>
  /// Handles the failure-report reply. A result of "1", any unknown code, or an empty reply just
  /// hides the standby screen. Only "0" acts further: it runs a lite login whose callback sends the
  /// report again.
  /// </summary>
  void Receive_RequestResultFailData(string result)
	{
		if(result != string.Empty)
		{
			JsonData jSon = JsonMapper.ToObject(result);
    	    if(jSon["result"].ToString() == "1")
    	    {
    	        Page_StandBy.instance.Hide();
    	    }
    	    else if(jSon["result"].ToString() == "0")
    		{
				// If the server keeps answering "0", this login and resend cycle repeats with no
				// upper limit.
				ServerManager.instance.CallServer_LiteLogin(this.gameObject, "Receive_ResultLiteLogin");
    		}
    	    else
    	    {
				Page_StandBy.instance.Hide();
    	    }
		}
		else
		{
			Page_StandBy.instance.Hide();
		}
	}
 
    /// <summary>
    /// Callback of the lite login started above. It sends the failure report again with the same
    /// stored code.
    /// </summary>
    void Receive_ResultLiteLogin()
    {
		CallServer_ResultFailData();
    }
	
	/// <summary>
	/// Retry button handler wired up by RetryPopupCall. It sends the failure report again.
	/// </summary>
	void    Click_RetryFromErrorPopup()
	{
		CallServer_ResultFailData();
	}
	
	/// <summary>
	/// Cancel button handler wired up by RetryPopupCall. It does nothing in this class.
	/// </summary>
	void    Click_CancelFromErrorPopup()
	{
	}

  	/// <summary>
  	/// Entry point of the tutorial battle. It shows the standby screen and keeps the caller's login
  	/// object, which LoadResource hides once the battle is ready. It then asks for a middle login
  	/// whose callback is CallServer_TutoBattleData. LoginObject must not be null, because
  	/// LoadResource calls SetActiveRecursively on it without a check.
  	/// </summary>
  	public void TutoAutoEnter(GameObject LoginObject)
	{
		Page_StandBy.instance.Show();
		mLoginGameOBJ = LoginObject;
		ServerManager.instance.CallServer_MiddleLogin(this.gameObject, "CallServer_TutoBattleData");
  	}

	/// <summary>
	/// Public because the login reply calls it by name. It is also the re-entry point for the
	/// lite-login, retry and cancel handlers below, so every call restarts the 60-second timer. It
	/// forces the selection to mission 1, quest 1 before sending the request.
	/// </summary>
	public 	void	CallServer_TutoBattleData()
	{
		StartTimeOut(60.0f);
		
		m_nSelectMissionNum = 1;
		m_nSelectQuestNum = 1;
		
		Debug.Log(instance.m_nSelectMissionNum + " == " + instance.m_nSelectQuestNum);
		
        // The reply arrives at Receive_TutoBattleData. If none arrives within 60 seconds, Update
        // shows the retry popup.
        ServerManager.instance.SCall_BattleData2(m_nSelectMissionNum, m_nSelectQuestNum, CMData.instance.mPlayerInfo.m_sUserCode, this.gameObject,"Receive_TutoBattleData");		
	}

	/// <summary>
	/// Parses the battle-data reply. It stops the timeout first so Update cannot open the retry
	/// popup while the parse runs. A result of "1" fills the party, quest, stages, enemies, rewards
	/// and mana, then starts resource loading. "-14" and "0" have their own branches below. Any
	/// other code, or an empty reply, shows the error popup. A missing JSON key in the success
	/// branch stops the method partway, with some managers already changed.
	/// </summary>
	void Receive_TutoBattleData(string result)
	{
		StopTimeOut();
		
		// Read from the reply early but stored only at the end, after SetMana, so the player's
		// saved current mana ends up as the server's value.
		int	nNowMana = 0;
        if(result != string.Empty)
        {			
			JsonData jSon = JsonMapper.ToObject(result);
            if(jSon["result"].ToString() == "1")
            {
				PageManager.instance.DeleteAllHeroThumbnail();
				// Raw reply kept so LoadResource can pass it to SaveBattleData once every enemy
				// atlas has loaded.
				m_strBattleData = result;
				
				dbAccess dbAccess = dbAccess.instance;
				nNowMana = CMFunction.GetJsonStringToInt(jSon["mem_data"]["curr_mana"].ToString().Trim());
				CMData.instance.mPlayerInfo.m_nCurrentCrystal = CMFunction.GetJsonStringToInt(jSon["mem_data"]["mem_crystal"].ToString().Trim());
				
				// Party entries are changed in place. The tutorial branch writes indexes 0 to 5
				// and the other branch 0 to 4, so the list needs six entries and five entries
				// respectively.
				List<HeroClass> myParty = PartyManager.instance.GetPartyList();
                // In this flow the selection is always 1 and 1, so only the tutorial option
                // decides the branch. The party then gets fixed members, and slots 0 to 2 depend
                // on the main character value. For a value other than 1, 2 or 3, slots 0 to 2 keep
                // whatever they held before.
                if(CMDefineData.OPT_Game_tuto == "Y" && instance.m_nSelectMissionNum == 1 && instance.m_nSelectQuestNum == 1)
                {
					if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
					{
						myParty[0].m_nMyHeroSQ = 1;
						myParty[0].m_nHeroSQ = 27;
						myParty[0].m_sHeroID = "F_gods_02_T2";
						myParty[0].m_nHeroNameSQ = 100026;
						myParty[0].m_sAtt = "F";
						myParty[0].m_nClassLV = 2;
						myParty[0].m_nSkillIndex = 1;
						myParty[0].m_nLeaderSkillIndex = 0;
						myParty[0].m_nSkillLV = 1;
						myParty[0].m_nHP = 65;
						myParty[0].m_nATK = 42;
						myParty[0].m_nRecup = 11;

						myParty[1].m_nMyHeroSQ = 2;
						myParty[1].m_nHeroSQ = 53;
						myParty[1].m_sHeroID = "W_dongdong_01_T4";
						myParty[1].m_nHeroNameSQ = 100052;
						myParty[1].m_sAtt = "W";
						myParty[1].m_nClassLV = 1;
						myParty[1].m_nSkillIndex = 0;
						myParty[1].m_nLeaderSkillIndex = 0;
						myParty[1].m_nSkillLV = 0;
						myParty[1].m_nHP = 71;
						myParty[1].m_nATK = 36;
						myParty[1].m_nRecup = 11;

						myParty[2].m_nMyHeroSQ = 3;
						myParty[2].m_nHeroSQ = 55;
						myParty[2].m_sHeroID = "T_dongdong_01_T4";
						myParty[2].m_nHeroNameSQ = 100054;
						myParty[2].m_sAtt = "T";
						myParty[2].m_nClassLV = 1;
						myParty[2].m_nSkillIndex = 0;
						myParty[2].m_nLeaderSkillIndex = 0;
						myParty[2].m_nSkillLV = 0;
						myParty[2].m_nHP = 71;
						myParty[2].m_nATK = 36;
						myParty[2].m_nRecup = 11;
					}
					else if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
					{
						myParty[0].m_nMyHeroSQ = 1;
						myParty[0].m_nHeroSQ = 32;
						myParty[0].m_sHeroID = "W_gods_02_T2";
						myParty[0].m_nHeroNameSQ = 100031;
						myParty[0].m_sAtt = "W";
						myParty[0].m_nClassLV = 2;
						myParty[0].m_nSkillIndex = 2;
						myParty[0].m_nLeaderSkillIndex = 69;
						myParty[0].m_nSkillLV = 1;
						myParty[0].m_nHP = 62;
						myParty[0].m_nATK = 42;
						myParty[0].m_nRecup = 11;
						
						myParty[1].m_nMyHeroSQ = 2;
						myParty[1].m_nHeroSQ = 51;
						myParty[1].m_sHeroID = "F_dongdong_01_T4";
						myParty[1].m_nHeroNameSQ = 100050;
						myParty[1].m_sAtt = "F";
						myParty[1].m_nClassLV = 1;
						myParty[1].m_nSkillIndex = 0;
						myParty[1].m_nLeaderSkillIndex = 0;
						myParty[1].m_nSkillLV = 0;
						myParty[1].m_nHP = 39;
						myParty[1].m_nATK = 42;
						myParty[1].m_nRecup = 9;

						myParty[2].m_nMyHeroSQ = 3;
						myParty[2].m_nHeroSQ = 55;
						myParty[2].m_sHeroID = "T_dongdong_01_T4";
						myParty[2].m_nHeroNameSQ = 100054;
						myParty[2].m_sAtt = "T";
						myParty[2].m_nClassLV = 1;
						myParty[2].m_nSkillIndex = 0;
						myParty[2].m_nLeaderSkillIndex = 0;
						myParty[2].m_nSkillLV = 0;
						myParty[2].m_nHP = 71;
						myParty[2].m_nATK = 36;
						myParty[2].m_nRecup = 11;
					}
					else if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
					{
						myParty[0].m_nMyHeroSQ = 1;
						myParty[0].m_nHeroSQ = 37;
						myParty[0].m_sHeroID = "T_gods_02_T3";
						myParty[0].m_nHeroNameSQ = 100136;
						myParty[0].m_sAtt = "T";
						myParty[0].m_nClassLV = 2;
						myParty[0].m_nSkillIndex = 3;
						myParty[0].m_nLeaderSkillIndex = 0;
						myParty[0].m_nSkillLV = 1;
						myParty[0].m_nHP = 62;
						myParty[0].m_nATK = 42;
						myParty[0].m_nRecup = 11;
						
						myParty[1].m_nMyHeroSQ = 2;
						myParty[1].m_nHeroSQ = 51;
						myParty[1].m_sHeroID = "F_dongdong_01_T4";
						myParty[1].m_nHeroNameSQ = 100050;
						myParty[1].m_sAtt = "F";
						myParty[1].m_nClassLV = 1;
						myParty[1].m_nSkillIndex = 0;
						myParty[1].m_nLeaderSkillIndex = 0;
						myParty[1].m_nSkillLV = 0;
						myParty[1].m_nHP = 39;
						myParty[1].m_nATK = 42;
						myParty[1].m_nRecup = 9;

						myParty[2].m_nMyHeroSQ = 3;
						myParty[2].m_nHeroSQ = 53;
						myParty[2].m_sHeroID = "W_dongdong_01_T4";
						myParty[2].m_nHeroNameSQ = 100052;
						myParty[2].m_sAtt = "W";
						myParty[2].m_nClassLV = 1;
						myParty[2].m_nSkillIndex = 0;
						myParty[2].m_nLeaderSkillIndex = 0;
						myParty[2].m_nSkillLV = 0;
						myParty[2].m_nHP = 71;
						myParty[2].m_nATK = 36;
						myParty[2].m_nRecup = 11;
					}

					// Slots 3, 4 and 5 get the same fixed members whatever the main character is.
					myParty[3].m_nMyHeroSQ = 4;
					myParty[3].m_nHeroSQ = 57;
					myParty[3].m_sHeroID = "L_dongdong_01_T4";
					myParty[3].m_nHeroNameSQ = 100056;
					myParty[3].m_sAtt = "L";
					myParty[3].m_nClassLV = 1;
					myParty[3].m_nSkillIndex = 0;
					myParty[3].m_nLeaderSkillIndex = 0;
					myParty[3].m_nSkillLV = 0;
					myParty[3].m_nHP = 93;
					myParty[3].m_nATK = 93;
					myParty[3].m_nRecup = 10;
					
					myParty[4].m_nMyHeroSQ = 4;
					myParty[4].m_nHeroSQ = 59;
					myParty[4].m_sHeroID = "D_dongdong_01_T4";
					myParty[4].m_nHeroNameSQ = 100058;
					myParty[4].m_sAtt = "D";
					myParty[4].m_nClassLV = 1;
					myParty[4].m_nSkillIndex = 0;
					myParty[4].m_nLeaderSkillIndex = 0;
					myParty[4].m_nSkillLV = 0;
					myParty[4].m_nHP = 41;
					myParty[4].m_nATK = 43;
					myParty[4].m_nRecup = 8;
					
					myParty[5].m_nMyHeroSQ = 5;
					myParty[5].m_nHeroSQ = 1;
					myParty[5].m_sHeroID = "F_ceasar_01_T3";
					myParty[5].m_nHeroNameSQ = 100000;
					myParty[5].m_sAtt = "F";
					myParty[5].m_nClassLV = 2;
					myParty[5].m_nSkillIndex = 1;
					myParty[5].m_nLeaderSkillIndex = 0;
					myParty[5].m_nSkillLV = 1;
					myParty[5].m_nHP = 65;
					myParty[5].m_nATK = 42;
					myParty[5].m_nRecup = 11;
					// Only slot 5 is tied to the player's user code.
					myParty[5].m_sMemCD = CMData.instance.mPlayerInfo.m_sUserCode;
                }
                else
                {   
                    // Fills slot 0 from the server. The slot key is looked up by a linear scan of
                    // fighter_data for a matching mhro_sq, stopping at the first match. If the key
                    // is 0, or is not found, slot 0 keeps its previous values, because unlike
                    // slots 1 to 4 it has no reset branch.
                    int nMyHeroSQ01 = CMFunction.GetJsonStringToInt(jSon["mem_data"]["slot_ld_mhro_sq"].ToString().Trim());
                    if(nMyHeroSQ01 != 0)
                    {
                        for(int i = 0; i < jSon["fighter_data"].Count; i++ )
                        {
                            if(nMyHeroSQ01 == CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["mhro_sq"].ToString().Trim()))
                            {
        						myParty[0].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(jSon["fighter_data"][i]["mhro_sq"].ToString().Trim());
                        		myParty[0].m_nHeroSQ = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["hro_sq"].ToString().Trim());
                        		
        						myParty[0].m_nSkillLV = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["curr_skl_lv"].ToString().Trim());
        						myParty[0].m_nHP = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["t_hp"].ToString().Trim());
        						myParty[0].m_nATK = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["t_atk"].ToString().Trim());
        						myParty[0].m_nRecup = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["t_heal"].ToString().Trim());
        					
                        		myParty[0].m_nSkillIndex = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_sq"].ToString().Trim());
								myParty[0].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["ldr_skl_sq"].ToString().Trim());
								
								// Index 0 means no basic skill, so no skill lookup is made. A null
								// lookup result is skipped as well.
								if(myParty[0].m_nSkillIndex > 0)
								{
									// Writes the server's turn, type, calculation option, effect
									// value and duration onto the skill object that SkillManager
									// returns.
									SkillClass tempObj = (SkillClass)SkillManager.instance.GetNormalSkill(myParty[0].m_nSkillIndex);
									if(tempObj != null)
									{
										tempObj.m_nSkillTurn = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										tempObj.m_sSkillType = jSon["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										tempObj.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										tempObj.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										tempObj.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}
								// Only the slot 0 entry has its leader skill loaded; slots 1 to 4
								// read the index but set no leader skill values.
								if(myParty[0].m_nLeaderSkillIndex > 0)
								{
									SkillClass tempObj = (SkillClass)SkillManager.instance.GetLeaderSkill(myParty[0].m_nLeaderSkillIndex);
									if(tempObj != null)
									{
										tempObj.m_nSkillTurn = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["ldr_skl_turn"].ToString().Trim());
										tempObj.m_sSkillType = jSon["fighter_data"][i]["ldr_skl_type"].ToString().Trim();
										tempObj.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["ldr_skl_cal_op"].ToString().Trim());
										tempObj.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["ldr_skl_efct_val"].ToString().Trim());
										tempObj.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["ldr_skl_dot_turn"].ToString().Trim());
									}
								}
                            	break;
                            }
                        }
                    }
                
                	// Slots 1 to 4 repeat the slot 0 lookup using their own mem_data key. A key of
                	// 0 marks the slot empty by setting m_nMyHeroSQ to 0. A nonzero key with no
                	// match leaves the slot unchanged.
                	int nMyHeroSQ02 = CMFunction.GetJsonStringToInt(jSon["mem_data"]["slot_mhro_2_sq"].ToString().Trim());
                    if(nMyHeroSQ02 != 0)
                    {
                        for(int i = 0; i < jSon["fighter_data"].Count; i++ )
                        {
                            if(nMyHeroSQ02 == CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["mhro_sq"].ToString().Trim()))
                            {
								myParty[1].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(jSon["fighter_data"][i]["mhro_sq"].ToString().Trim());
                        		myParty[1].m_nHeroSQ = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["hro_sq"].ToString().Trim());
                        		
        						myParty[1].m_nSkillLV = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["curr_skl_lv"].ToString().Trim());
        						myParty[1].m_nHP = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["t_hp"].ToString().Trim());
        						myParty[1].m_nATK = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["t_atk"].ToString().Trim());
        						myParty[1].m_nRecup = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["t_heal"].ToString().Trim());
        						
								myParty[1].m_nSkillIndex = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_sq"].ToString().Trim());
								myParty[1].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["ldr_skl_sq"].ToString().Trim());
								
								if(myParty[1].m_nSkillIndex > 0)
								{
									SkillClass tempObj = (SkillClass)SkillManager.instance.GetNormalSkill(myParty[1].m_nSkillIndex);
									if(tempObj != null)
									{
										tempObj.m_nSkillTurn = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										tempObj.m_sSkillType = jSon["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										tempObj.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										tempObj.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										tempObj.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}
                            	break;
                            }
                        }
                    }
                    else
                    {
                        myParty[1].m_nMyHeroSQ = 0;
    				}
                    
                	int nMyHeroSQ03 = CMFunction.GetJsonStringToInt(jSon["mem_data"]["slot_mhro_3_sq"].ToString().Trim());
                    if(nMyHeroSQ03 != 0)
                    {
                        for(int i = 0; i < jSon["fighter_data"].Count; i++ )
                        {
                            if(nMyHeroSQ03 == CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["mhro_sq"].ToString().Trim()))
                            {
								myParty[2].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(jSon["fighter_data"][i]["mhro_sq"].ToString().Trim());
                        		myParty[2].m_nHeroSQ = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["hro_sq"].ToString().Trim());
        						
        						myParty[2].m_nSkillLV = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["curr_skl_lv"].ToString().Trim());
        						myParty[2].m_nHP = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["t_hp"].ToString().Trim());
        						myParty[2].m_nATK = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["t_atk"].ToString().Trim());
        						myParty[2].m_nRecup = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["t_heal"].ToString().Trim());
        						
								myParty[2].m_nSkillIndex = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_sq"].ToString().Trim());
								myParty[2].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["ldr_skl_sq"].ToString().Trim());
								
								if(myParty[2].m_nSkillIndex > 0)
								{
									SkillClass tempObj = (SkillClass)SkillManager.instance.GetNormalSkill(myParty[2].m_nSkillIndex);
									if(tempObj != null)
									{
										tempObj.m_nSkillTurn = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										tempObj.m_sSkillType = jSon["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										tempObj.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										tempObj.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										tempObj.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}
                            	break;
                            }
                        }
                    }
                    else
                    {
                        myParty[2].m_nMyHeroSQ = 0;
    				}
                    
                	int nMyHeroSQ04 = CMFunction.GetJsonStringToInt(jSon["mem_data"]["slot_mhro_4_sq"].ToString().Trim());
                    if(nMyHeroSQ04 != 0)
                    {
                        for(int i = 0; i < jSon["fighter_data"].Count; i++ )
                        {
                            if(nMyHeroSQ04 == CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["mhro_sq"].ToString().Trim()))
                            {
								myParty[3].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(jSon["fighter_data"][i]["mhro_sq"].ToString().Trim());
                        		myParty[3].m_nHeroSQ = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["hro_sq"].ToString().Trim());
								
								myParty[3].m_nSkillLV = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["curr_skl_lv"].ToString().Trim());
        						myParty[3].m_nHP = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["t_hp"].ToString().Trim());
        						myParty[3].m_nATK = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["t_atk"].ToString().Trim());
        						myParty[3].m_nRecup = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["t_heal"].ToString().Trim());
        						
								myParty[3].m_nSkillIndex = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_sq"].ToString().Trim());
								myParty[3].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["ldr_skl_sq"].ToString().Trim());
								
								if(myParty[3].m_nSkillIndex > 0)
								{
									SkillClass tempObj = (SkillClass)SkillManager.instance.GetNormalSkill(myParty[3].m_nSkillIndex);
									if(tempObj != null)
									{
										tempObj.m_nSkillTurn = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										tempObj.m_sSkillType = jSon["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										tempObj.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										tempObj.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										tempObj.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}
                            	break;
                            }
                        }
                    }
                    else
                    {
                        myParty[3].m_nMyHeroSQ = 0;
    				}
                    
                	int nMyHeroSQ05 = CMFunction.GetJsonStringToInt(jSon["mem_data"]["slot_mhro_5_sq"].ToString().Trim());
                    if(nMyHeroSQ05 != 0)
                    {
                        for(int i = 0; i < jSon["fighter_data"].Count; i++ )
                        {
                            if(nMyHeroSQ05 == CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["mhro_sq"].ToString().Trim()))
                            {
								myParty[4].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(jSon["fighter_data"][i]["mhro_sq"].ToString().Trim());
                        		myParty[4].m_nHeroSQ = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["hro_sq"].ToString().Trim());
                        		
								myParty[4].m_nSkillLV = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["curr_skl_lv"].ToString().Trim());
        						myParty[4].m_nHP = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["t_hp"].ToString().Trim());
        						myParty[4].m_nATK = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["t_atk"].ToString().Trim());
        						myParty[4].m_nRecup = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["t_heal"].ToString().Trim());

								myParty[4].m_nSkillIndex = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_sq"].ToString().Trim());
								myParty[4].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["ldr_skl_sq"].ToString().Trim());
								
								if(myParty[4].m_nSkillIndex > 0)
								{
									SkillClass tempObj = (SkillClass)SkillManager.instance.GetNormalSkill(myParty[4].m_nSkillIndex);
									if(tempObj != null)
									{
										tempObj.m_nSkillTurn = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										tempObj.m_sSkillType = jSon["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										tempObj.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										tempObj.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										tempObj.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jSon["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}
                            	break;
                            }
                        }
                    }
                    else
                    {
                        myParty[4].m_nMyHeroSQ = 0;
    				}
                }

				// Battle identifier. CallServer_ResultFailData hashes it with Md5Sum if the battle
				// is later abandoned.
				ResultDataManager.instance.ResultCode = jSon["bt_uuid"].ToString().Trim();

				int		nSelectStage = instance.m_nSelectQuestNum;
				
				// The quest must already exist in MissionQuestManager; a null result throws on the
				// next line.
				QuestClass thisQuest = MissionQuestManager.instance.GetQuest(nSelectStage);
				thisQuest.m_sType = jSon["qst_data"]["qst_attr"].ToString().Trim();
 				thisQuest.m_sRule = jSon["qst_data"]["qst_rule_op"].ToString().Trim();
				thisQuest.m_nUseMana = CMFunction.GetJsonStringToInt(jSon["qst_data"]["enter_mana"].ToString().Trim());
				thisQuest.m_nStageCount = CMFunction.GetJsonStringToInt(jSon["qst_data"]["stg_cnt"].ToString().Trim());
				
				ResultDataManager.instance.m_nMercRewrdPoint = CMFunction.GetJsonStringToInt(jSon["qst_data"]["hs_rewrd_point"].ToString().Trim());
				
				// The stage list is cleared and rebuilt in the order of stg_data, so no stage from
				// an earlier battle remains.
				MissionQuestManager.instance.ClearStageList();
				for(int i=0; i<jSon["stg_data"].Count; i++)
				{
					StageClass newStage = new StageClass();
					newStage.m_nStageNB = CMFunction.GetJsonStringToInt(jSon["stg_data"][i]["stg_no"].ToString().Trim());
					newStage.m_sBoss = jSon["stg_data"][i]["boss_yn"].ToString().Trim();
					newStage.m_nAppearEnemy = CMFunction.GetJsonStringToInt(jSon["stg_data"][i]["appr_hro_cnt"].ToString().Trim());
					newStage.m_nDropGold = CMFunction.GetJsonStringToInt(jSon["stg_data"][i]["drop_gold"].ToString().Trim());
					newStage.m_nKillGold = CMFunction.GetJsonStringToInt(jSon["stg_data"][i]["hro_kill_gold"].ToString().Trim());
					
					newStage.m_sStageBG = jSon["stg_data"][i]["stg_bg"].ToString().Trim();
					
					MissionQuestManager.instance.AddStage(newStage);
				}
				
				// Enemies are rebuilt the same way. Each hero_data entry is parsed into a
				// temporary object and then copied onto the local record returned by
				// DBLoad_VirtualHero_One. Entries whose hro_sq has no local record are dropped, so
				// the enemy count can be lower than the hero_data count.
				EnemyManager.instance.ClearEnemyList();

				for(int i=0; i<jSon["hero_data"].Count; i++)
				{
					HeroClass tempHero = new HeroClass();
					
					tempHero.m_nStageNo = CMFunction.GetJsonStringToInt(jSon["hero_data"][i]["stg_no"].ToString().Trim());
					tempHero.m_nHeroSQ = CMFunction.GetJsonStringToInt(jSon["hero_data"][i]["hro_sq"].ToString().Trim());
					tempHero.m_nLV = CMFunction.GetJsonStringToInt(jSon["hero_data"][i]["curr_lv"].ToString().Trim());
					tempHero.m_sDropYN = jSon["hero_data"][i]["drop_state"].ToString().Trim();
					tempHero.m_nDropGold = CMFunction.GetJsonStringToInt(jSon["hero_data"][i]["drop_gold"].ToString().Trim());
					
					tempHero.m_sHeroID = jSon["hero_data"][i]["hro_id"].ToString().Trim();
					tempHero.m_nHeroNameSQ = CMFunction.GetJsonStringToInt(jSon["hero_data"][i]["hro_nm_sq"].ToString().Trim());
					tempHero.m_sAtt = jSon["hero_data"][i]["attr_cd_no"].ToString().Trim();
					tempHero.m_nClassLV = CMFunction.GetJsonStringToInt(jSon["hero_data"][i]["cls_lv_no"].ToString().Trim());
					tempHero.m_sTribeType = jSon["hero_data"][i]["tribe_type_no"].ToString().Trim();
					tempHero.m_sTendencyType = jSon["hero_data"][i]["cls_type_no"].ToString().Trim();
					tempHero.m_sSex = jSon["hero_data"][i]["hro_sex"].ToString().Trim();
					tempHero.m_nEnemyATKTurn = CMFunction.GetJsonStringToInt(jSon["hero_data"][i]["atk_turn"].ToString().Trim());
					tempHero.m_sEnemySizeType = jSon["hero_data"][i]["enmy_pos"].ToString().Trim();
                    tempHero.m_sAtlasName = jSon["hero_data"][i]["atlas_nm"].ToString().Trim();
					tempHero.m_nHP = CMFunction.GetJsonStringToInt(jSon["hero_data"][i]["curr_hp"].ToString().Trim());
					tempHero.m_nATK = CMFunction.GetJsonStringToInt(jSon["hero_data"][i]["curr_atk"].ToString().Trim());
					tempHero.m_nRecup = CMFunction.GetJsonStringToInt(jSon["hero_data"][i]["curr_heal"].ToString().Trim());
					tempHero.m_nDEF = CMFunction.GetJsonStringToInt(jSon["hero_data"][i]["curr_def"].ToString().Trim());
					
					HeroClass dbHero = InventoryManager.instance.DBLoad_VirtualHero_One(tempHero.m_nHeroSQ);
					if(dbHero != null)
					{
						dbHero.m_nStageNo = tempHero.m_nStageNo;
						dbHero.m_nHeroSQ = tempHero.m_nHeroSQ;
						dbHero.m_sDropYN = tempHero.m_sDropYN;
						dbHero.m_nDropGold = tempHero.m_nDropGold;
						
						dbHero.m_nLV = tempHero.m_nLV;
						dbHero.m_sHeroID = tempHero.m_sHeroID;
						dbHero.m_nHeroNameSQ = tempHero.m_nHeroNameSQ;
						dbHero.m_sAtt = tempHero.m_sAtt;
						dbHero.m_nClassLV = tempHero.m_nClassLV;
						dbHero.m_sTribeType = tempHero.m_sTribeType;
						dbHero.m_sTendencyType = tempHero.m_sTendencyType;
						dbHero.m_sSex = tempHero.m_sSex;
						dbHero.m_nEnemyATKTurn = tempHero.m_nEnemyATKTurn;
						dbHero.m_sEnemySizeType = tempHero.m_sEnemySizeType;
                        dbHero.m_sAtlasName = tempHero.m_sAtlasName;
						dbHero.m_nHP = tempHero.m_nHP;
						dbHero.m_nATK = tempHero.m_nATK;
						dbHero.m_nRecup = tempHero.m_nRecup;
						dbHero.m_nDEF = tempHero.m_nDEF;
						
						// Tutorial enemies are weakened with integer division: HP is divided by 3,
						// attack and defence by 2, and recovery is left unchanged. For example, HP
						// 100, attack 45 and defence 31 become 33, 22 and 15.
						if(CMDefineData.OPT_Game_tuto == "Y" && instance.m_nSelectMissionNum == 1 && instance.m_nSelectQuestNum == 1)
                        {
                            dbHero.m_nHP  	= tempHero.m_nHP/3;
                            dbHero.m_nATK 	= tempHero.m_nATK/2;
                            dbHero.m_nDEF 	= tempHero.m_nDEF/2;
                        }
						
						EnemyManager.instance.AddEnemyList(dbHero);
					}
				}
				
				// Both result records are reset with Init before being filled, so fields the reply
				// does not carry do not keep values from the last battle.
				ResultDataManager.instance.m_BattleData.Init();
				ResultDataManager.instance.m_BattleData.m_nClearQuestCount = CMFunction.GetJsonStringToInt(jSon["battle_data"]["clr_qst_cnt"].ToString().Trim());
				ResultDataManager.instance.m_BattleData.m_sMissionClear = jSon["battle_data"]["mission_clear"].ToString().Trim();
				ResultDataManager.instance.m_BattleData.m_nBT_Gold = CMFunction.GetJsonStringToInt(jSon["battle_data"]["bt_gold"].ToString().Trim());
				ResultDataManager.instance.m_BattleData.m_nBT_Crystal = CMFunction.GetJsonStringToInt(jSon["battle_data"]["bt_crystal"].ToString().Trim());
				ResultDataManager.instance.m_BattleData.m_nBT_Exp = CMFunction.GetJsonStringToInt(jSon["battle_data"]["bt_exp"].ToString().Trim());

				ResultDataManager.instance.m_ResultData.Init();
				
				ResultDataManager.instance.m_ResultData.m_nFinalLV = CMFunction.GetJsonStringToInt(jSon["mem_result_data"]["mem_exp_sq"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalExp = CMFunction.GetJsonStringToInt(jSon["mem_result_data"]["mem_exp"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalMaxExp = CMFunction.GetJsonStringToInt(jSon["mem_result_data"]["curr_max_exp"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalMaxMana = CMFunction.GetJsonStringToInt(jSon["mem_result_data"]["max_mana"].ToString().Trim());
                ResultDataManager.instance.m_ResultData.m_nFinalQuestRank = CMFunction.GetJsonStringToInt(jSon["mem_result_data"]["mem_curr_rank"].ToString().Trim());
                ResultDataManager.instance.m_ResultData.m_nFinalMissionSQ = CMFunction.GetJsonStringToInt(jSon["mem_result_data"]["mem_curr_mis"].ToString().Trim());
                ResultDataManager.instance.m_ResultData.m_nFinalQuestSQ = CMFunction.GetJsonStringToInt(jSon["mem_result_data"]["mem_curr_qst"].ToString().Trim());
                ResultDataManager.instance.m_ResultData.m_nFinalMaxFndCount = CMFunction.GetJsonStringToInt(jSon["mem_result_data"]["max_fnd_cnt"].ToString().Trim());
                ResultDataManager.instance.m_ResultData.m_nFinalGold = CMFunction.GetJsonStringToInt(jSon["mem_result_data"]["mem_gold"].ToString().Trim());
                ResultDataManager.instance.m_ResultData.m_nFinalCrystal = CMFunction.GetJsonStringToInt(jSon["mem_result_data"]["mem_crystal"].ToString().Trim());

				// Reward heroes are cleared and rebuilt from thero_result_data, copied onto the
				// matching local record and marked as new. Entries with no local record are
				// skipped.
				ResultDataManager.instance.ClearDropHero();
				
				for(int i=0; i<jSon["thero_result_data"].Count; i++)
				{
					HeroClass tempHero = new HeroClass();
					
					tempHero.m_nTMP_SQ = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["thro_sq"].ToString().Trim());
					tempHero.m_nHeroSQ  = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["hro_sq"].ToString().Trim());
					tempHero.m_sHeroID = jSon["thero_result_data"][i]["hro_id"].ToString().Trim();
					tempHero.m_sHeroName = jSon["thero_result_data"][i]["hro_nm"].ToString().Trim();
					tempHero.m_sLvUpTypeNo = jSon["thero_result_data"][i]["lv_up_type_no"].ToString().Trim();
					tempHero.m_nLV = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["curr_lv"].ToString().Trim());
					tempHero.m_nMaxLV = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["max_lv"].ToString().Trim());
					tempHero.m_nCurrentExp = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["curr_exp"].ToString().Trim());
					tempHero.m_nMaxExp = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["max_exp"].ToString().Trim());
					tempHero.m_nSkillLV	 = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["curr_skl_lv"].ToString().Trim());
					tempHero.m_nCost = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["curr_cost"].ToString().Trim());
					tempHero.m_nMaxSocket = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["sok_cnt"].ToString().Trim());
					tempHero.m_nSocket1_HeroSQ = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["sok_1_mhro_sq"].ToString().Trim());
					tempHero.m_nSocket2_HeroSQ = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["sok_2_mhro_sq"].ToString().Trim());
					tempHero.m_nSocket3_HeroSQ = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["sok_3_mhro_sq"].ToString().Trim());
					tempHero.m_nSocket4_HeroSQ = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["sok_4_mhro_sq"].ToString().Trim());
					tempHero.m_nSocket5_HeroSQ = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["sok_5_mhro_sq"].ToString().Trim());
					tempHero.m_nSellCost = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["sell_money"].ToString().Trim());
					tempHero.m_nHP = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["curr_hp"].ToString().Trim());
					tempHero.m_nATK = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["curr_atk"].ToString().Trim());
					tempHero.m_nRecup = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["curr_heal"].ToString().Trim());
					tempHero.m_nAddHP = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["ad_hp"].ToString().Trim());
					tempHero.m_nAddATK = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["ad_atk"].ToString().Trim());
					tempHero.m_nAddRecup = CMFunction.GetJsonStringToInt(jSon["thero_result_data"][i]["ad_heal"].ToString().Trim());

					HeroClass dbHero = InventoryManager.instance.DBLoad_VirtualHero_One(tempHero.m_nHeroSQ);
					if(dbHero != null)
					{
						dbHero.m_nTMP_SQ = tempHero.m_nTMP_SQ;
						dbHero.m_nHeroSQ = tempHero.m_nHeroSQ;
						dbHero.m_sHeroID = tempHero.m_sHeroID;
						dbHero.m_sHeroName = tempHero.m_sHeroName;
						dbHero.m_sLvUpTypeNo = tempHero.m_sLvUpTypeNo;
						dbHero.m_nLV = tempHero.m_nLV;
						dbHero.m_nMaxLV = tempHero.m_nMaxLV;
						dbHero.m_nCurrentExp = tempHero.m_nCurrentExp;
						dbHero.m_nMaxExp = tempHero.m_nMaxExp;
						
						dbHero.m_nSkillLV	 = tempHero.m_nSkillLV;
						dbHero.m_nCost = tempHero.m_nCost;
						dbHero.m_nMaxSocket = tempHero.m_nMaxSocket;
						dbHero.m_nSocket1_HeroSQ = tempHero.m_nSocket1_HeroSQ;
						dbHero.m_nSocket2_HeroSQ = tempHero.m_nSocket2_HeroSQ;
						dbHero.m_nSocket3_HeroSQ = tempHero.m_nSocket3_HeroSQ;
						dbHero.m_nSocket4_HeroSQ = tempHero.m_nSocket4_HeroSQ;
						dbHero.m_nSocket5_HeroSQ = tempHero.m_nSocket5_HeroSQ;
						dbHero.m_nSellCost = tempHero.m_nSellCost;
						dbHero.m_nHP = tempHero.m_nHP;
						dbHero.m_nATK = tempHero.m_nATK;
						dbHero.m_nRecup = tempHero.m_nRecup;
						dbHero.m_nAddHP = tempHero.m_nAddHP;
						dbHero.m_nAddATK = tempHero.m_nAddATK;
						dbHero.m_nAddRecup = tempHero.m_nAddRecup;
						
						dbHero.m_bNewHero = true;
						
						ResultDataManager.instance.AddDropHero(dbHero);
					}
				}
				
				// Looks up the same quest number as thisQuest above, so it gets the values written
				// from qst_data.
				QuestClass sQuest = MissionQuestManager.instance.GetQuest(instance.m_nSelectQuestNum);				
				dbAccess.BattleDataUpdate(sQuest);
				
				// The mana change time from the server is written to the result manager, the local
				// database and the player info. The player panel timer is then restarted from it.
				ResultDataManager.instance.m_sManaChangeDTTM = jSon["mem_data"]["mana_chan_dttm"].ToString().Trim();
				dbAccess.UpdateUseManaChangeDTTM(ResultDataManager.instance.m_sManaChangeDTTM);
				
				CMData.instance.mPlayerInfo.m_ManaChangeTime = ResultDataManager.instance.m_sManaChangeDTTM;
				
				PlayerPanelControl.instance.StartTimeControl();
				
				// Chooses the mana amount passed to SetMana. It is the event mission's entry mana
				// when an event mission exists for the selected mission and its value is above 0;
				// otherwise it is the quest's enter_mana. For example, an event value of 5 passes
				// 5, while an event value of 0 passes the quest's value.
				EventMissionClass eventMission = MissionQuestManager.instance.GetEventMission(instance.m_nSelectMissionNum);
				if(eventMission != null)
				{
					if(eventMission.m_nEnterMana > 0)
                    {
                    	PlayerPanelControl.instance.SetMana(eventMission.m_nEnterMana);
                    }
                    else
                    {
						PlayerPanelControl.instance.SetMana(sQuest.m_nUseMana);
					}
				}else{
					PlayerPanelControl.instance.SetMana(sQuest.m_nUseMana);
				}
				
				// Then sets the current mana to the server's curr_mana value and saves it as
				// CURR_MANA.
				CMData.instance.mPlayerInfo.m_nCurrentMana = nNowMana;
				CMData.instance.UpdateMember_intValue("CURR_MANA", nNowMana);
				
				// The load counter and the list of requested atlases must be reset before the
				// chain starts. A counter left over from the last battle would skip enemies, and
				// an old list would skip downloads.
				m_nLoadResourceCount = 0;
				LoadResourceDummyList.Clear();
				
 				LoadResource();
            }
            else if(jSon["result"].ToString() == "-14")
            {
                // For this code the bottom buttons come back and the standby screen closes, with
                // no popup and no retry.
                PageManager.instance.SetBottomBtn_Active(true);
                Page_StandBy.instance.Hide();
            }
            else if(jSon["result"].ToString() == "0")
            {
                // Session refresh: after the lite login, Receive_ResultBattleLiteLogin asks for
                // the battle data again, which also restarts the timeout.
                ServerManager.instance.CallServer_LiteLogin(this.gameObject, "Receive_ResultBattleLiteLogin");
            }
            else
            {
                Page_StandBy.instance.Hide();
    			// Unknown result code: both popup buttons lead back to CallServer_TutoBattleData.
    			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_BattleFromPopup", "ClickCancel_BattleFromPopup");
    			
            }
        }
        else
        {
		    Page_StandBy.instance.Hide();
    		mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_BattleFromPopup", "ClickCancel_BattleFromPopup");
        }

	}
	
    /// <summary>
    /// Callback of the lite login above; it repeats the battle request.
    /// </summary>
    void Receive_ResultBattleLiteLogin()
    {
		CallServer_TutoBattleData();
    }
	
	/// <summary>
	/// Retry button of the battle error popup; it sends the request again.
	/// </summary>
	void    ClickRetry_BattleFromPopup()
	{
		CallServer_TutoBattleData();
	}
	
	/// <summary>
	/// Cancel button of the battle error popup; it calls the same request as retry, so either
	/// button sends it again.
	/// </summary>
	void    ClickCancel_BattleFromPopup()
	{
		CallServer_TutoBattleData();
	}



    /// <summary>
    /// Timeout state that Update reads. The 30-second default is replaced by each StartTimeOut
    /// call, which uses 60 in this class.
    /// </summary>
    private float m_fStartTimeOutTime;
	private float m_fTimeOutTimeLimit = 30.0f;
	private bool  m_bStartTimeOutCheck = false;
	/// <summary>
	/// Sets the limit, resets the elapsed time to zero and turns the check on. Calling it again
	/// while a timer runs restarts the timer from zero.
	/// </summary>
	private void StartTimeOut(float fTimeLimit)
	{
		m_fTimeOutTimeLimit = fTimeLimit;
		m_fStartTimeOutTime = 0.0f;
		m_bStartTimeOutCheck = true;
	}

	/// <summary>
	/// Turns the check off and clears the elapsed time, so the next StartTimeOut begins cleanly.
	/// </summary>
	private void StopTimeOut()
	{
		m_fStartTimeOutTime = 0.0f;
		m_bStartTimeOutCheck = false;
	}
	
	/// <summary>
	/// Called by Update when the timeout expires. It hides the standby screen and opens the error
	/// popup, with its retry and cancel buttons wired to Click_RetryFromErrorPopup and
	/// Click_CancelFromErrorPopup.
	/// </summary>
	void RetryPopupCall()
	{
		Page_StandBy.instance.Hide();
		mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "Click_RetryFromErrorPopup", "Click_CancelFromErrorPopup");
	}
	
	/// <summary>
	/// Must be assigned in the inspector, because all three error paths call ShowPopup on it
	/// without a null check.
	/// </summary>
	public	Obj_Popup mObj_ServerCallErrorPopup;
	
	/// <summary>
	/// Set by TutoAutoEnter and hidden by LoadResource once the battle is ready.
	/// </summary>
	private	GameObject	mLoginGameOBJ;

	/// <summary>
	/// Parent transform that LoadResource gives to a newly created GameUI.
	/// </summary>
	public Transform GameUITarget;
	
	/// <summary>
	/// Raw battle reply, passed to SaveBattleData when loading finishes.
	/// </summary>
	private string				m_strBattleData = string.Empty;

	/// <summary>
	/// Index of the enemy whose atlas is being loaded. RecvLoadData increments it, and LoadResource
	/// stops once it reaches the enemy count.
	/// </summary>
	private int					m_nLoadResourceCount = 0;
	
	/// <summary>
	/// Atlas names already requested in the current load, so an atlas shared by several enemies is
	/// downloaded only once.
	/// </summary>
	private	List<string>		LoadResourceDummyList = new List<string>();

	/// <summary>
	/// Loads atlases one enemy at a time through callbacks. An atlas not yet requested is added to
	/// the list and downloaded, with RecvLoadData as the callback; a repeated atlas calls
	/// RecvLoadData straight away. For atlases A, A and B: enemy 0 downloads A, enemy 1 reuses A,
	/// and enemy 2 downloads B. The count then reaches 3 and the UI is built. With no enemies, the
	/// UI is built at once.
	/// </summary>
	private void LoadResource()
	{
		List<HeroClass> enemyList = EnemyManager.instance.GetEnemyList();
		
		// End of the chain. GameUI is created only if none exists yet, then battle data is saved,
		// the login object is hidden and the battle starts.
		if(m_nLoadResourceCount >= enemyList.Count)
		{
			GameObject guiObj = null;
			guiObj = GameObject.Find("GameUI");
			if(guiObj == null)
			{
				// Created from the GameUI resource at x 3000. GameStart later moves it to x 0.
				guiObj = (GameObject)GameObject.Instantiate(Resources.Load("GameUI"), new Vector3(3000, 0, 0), Quaternion.identity );
				guiObj.transform.parent = GameUITarget;
				// The name must be exactly GameUI, because GameStart, QuickGame and ShowResult all
				// find the object by this name.
				guiObj.name = "GameUI";
				
				GameUIManager.instance.InitGameUI();
				
				GameUIManager.instance.CreateGameShopList();
				
				// Creates the main character object for values 1, 2 or 3, and only when no object
				// with that name already exists. Any other value creates none.
				if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
				{
					GameObject dummyObj = GameObject.Find("game_mini_set");
					if(dummyObj == null)
					{
						dummyObj = (GameObject)GameObject.Instantiate(Resources.Load("MainChar_mini"));
						dummyObj.name = "game_mini_set";
						dummyObj.transform.position = new Vector3(3000, 0, 0);				
					}	
				}
				else if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
				{
					GameObject dummyObj = GameObject.Find("game_kai_set");
					if(dummyObj == null)
					{
						dummyObj = (GameObject)GameObject.Instantiate(Resources.Load("MainChar_kai"));
						dummyObj.name = "game_kai_set";
						dummyObj.transform.position = new Vector3(3000, 0, 0);				
					}	
				}
				else if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
				{
					GameObject dummyObj = GameObject.Find("game_aria_set");
					if(dummyObj == null)
					{
						dummyObj = (GameObject)GameObject.Instantiate(Resources.Load("MainChar_aria"));
						dummyObj.name = "game_aria_set";
						dummyObj.transform.position = new Vector3(3000, 0, 0);				
					}	
				}
			}

			GameManager.instance.WriteLog("Load Resource End !  Create GameUI!!! ");
			
			SaveLoadManager.instance.SaveBattleData(m_strBattleData);
			Page_StandBy.instance.Hide();
			
			// The login object is hidden before GameStart runs.
			mLoginGameOBJ.SetActiveRecursively(false);
			instance.GameStart();
			
			return;
		}

		GameManager.instance.WriteLog("Load Resource!  " + enemyList[m_nLoadResourceCount].m_sAtlasName);

		// Repeated atlases skip the download, and the synchronous RecvLoadData call goes straight
		// on to the next enemy.
		if(LoadResourceDummyList.Contains(enemyList[m_nLoadResourceCount].m_sAtlasName))
		{	
			RecvLoadData();
		}else{
			LoadResourceDummyList.Add(enemyList[m_nLoadResourceCount].m_sAtlasName);
			DownLoadAssetBudle.instance.LoadAtlas(enemyList[m_nLoadResourceCount].m_sAtlasName, this.gameObject, "RecvLoadData");
		}
	}
	
	/// <summary>
	/// Public so the atlas download callback can reach it by name. It loads the atlas for the
	/// current index, advances the index and continues the chain. It must be called only while the
	/// index is below the enemy count, because it indexes the list without a bounds check.
	/// </summary>
	public void RecvLoadData()
	{
		List<HeroClass> enemyList = EnemyManager.instance.GetEnemyList();
		
		GameManager.instance.LoadAtlas(enemyList[m_nLoadResourceCount].m_sAtlasName);
		m_nLoadResourceCount++;
		
		LoadResource();

	}
}
