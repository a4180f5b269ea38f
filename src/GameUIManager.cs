/*
 * Runs the in-game popups, the help-text bubbles and the map look for a puzzle stage. A popup is
 * shown by moving its transform to x = 0, activating it and playing "Appear_scaleMax1.1". It is
 * hidden by playing "DisAppear_scaleMax1.1" and then, through a 0.4 s Invoke, parking it at
 * m_fHidePopupPosX and deactivating it. Switching from one popup to another chains these Invokes:
 * the old popup is hidden at 0.4 s and the new one is shown at 0.4 s or 0.8 s. The m_bShowPop flag
 * is shared by the show/hide methods and Update, which uses it with the puzzle status to run the
 * help-text timers.
 */
using UnityEngine;

public class GameUIManager : MonoBehaviour 
{
	/// <summary>
	/// Set by the show methods and cleared by the hide methods. While it is true, ShowMainMenu does
	/// nothing and the rolling-help idle timer does not advance. HideMainMenu clears it at once,
	/// but the skill popups clear it only in their delayed *Start callbacks.
	/// </summary>
	bool				m_bShowPop = false;
	public GameMainMenuPop	MainMenuPop;
	public GameQuickMenuPop	QuickMenuPop;
	public GameContinueMenuPop	ContinueMenuPop;
	public GameEndMenuPop		EndMenuPop;
	public GameStageClearPop	StageClearPop;
	public GameCrystalPop		CrystalPop;
	public GameSkillInfoPop		SkillInfoPop;
	public GameUseSkillPop		UseSkillPop;
	public GameCrystalShopPop	CrystalShopPop;

	/// <summary>
	/// Off-screen x for hidden popups; visible popups sit at x = 0. Every move keeps the popup's
	/// own y and z.
	/// </summary>
	float 				m_fHidePopupPosX			= -900;
	public Camera		MapCam;
	public Material[]	MapMat;

	public UISprite		BubbleIcon;


	public GameObject	HelpTextArea;
	public UILabel		HelpText;
	public UILabel		HelpTextBG;

	/// <summary>
	/// How long one-shot help text from ShowNowHelpText stays visible, counted in Update through
	/// m_fHelpTextShowTime.
	/// </summary>
	float				m_fHelpTextShowTimeLimit = 2.0f;
	float				m_fHelpTextShowTime;
	bool				m_bShowHelpText = false;
	
	/// <summary>
	/// Rolling help cycle: it appears after 10 s of idle frames and stays 2 s. When it hides, the
	/// idle timer is reset to 0, so with no input it shows again 10 s later (10 s wait, 2 s shown,
	/// repeat).
	/// </summary>
	float				m_fRollingHelpShowStartTimeLimit = 10.0f;
	float				m_fRollingHelpShowStartTime;
	float				m_fRollingHelpHideTimeLimit = 2.0f;
	float				m_fRollingHelpHideTime;
	bool				m_bShowRollingHelp = false;




	public static GameUIManager	s_instance			= null;
	/// <summary>
	/// Lazy singleton that searches the scene on first access. If no GameUIManager exists, it logs
	/// and returns null, and the next access searches again because s_instance stays null.
	/// </summary>
	public static GameUIManager instance
	{
		get
		{
			if( null == s_instance )
			{
				s_instance  = FindObjectOfType(typeof(GameUIManager)) as GameUIManager;
				if( null == s_instance )
				{
					Debug.Log("Fail to get GameUIManager Manager Instance");
				}
			}

			return s_instance; 
		}
	}








	public bool bShowPop
	{
		get { return m_bShowPop; }
	}


	/// <summary>
	/// Sets the bubble's visibility from the tutorial option and starts with the help area hidden.
	/// </summary>
	void Start() 
	{
		SetBubbleIcon();
		HelpTextArea.SetActiveRecursively (false);
	}


	void Update() 
	{
		// Escape opens the quick menu through MenuQuickMenuPop, not through this class's
		// QuickMenuPop. It does so only while the puzzle status is PMV_READY, and m_bShowPop is
		// not checked here.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if( mg_puzzle_cross.instance.GetPMVStatus() == mg_puzzle_cross.PMV_STATUS.PMV_READY )
			{
				MenuQuickMenuPop.instance.ShowPop(true);
			}
		}

		// Help text runs only when the menu tutorial option is "Y" and the stage is not the
		// tutorial case, meaning game tutorial "N", or a mission or quest other than 1.
		// ShowNowHelpText uses the same gate.
		if( CMDefineData.OPT_Menu_tuto == "Y" )
		{
			if( CMDefineData.OPT_Game_tuto == "N" || UIManager.instance.m_nSelectMissionNum != 1 || UIManager.instance.m_nSelectQuestNum != 1 )
			{
				// Counts down one-shot help text independently of the rolling-help logic below.
				// Both share HelpTextArea, so either branch can hide the other's text.
				if( m_bShowHelpText == true )
				{
					m_fHelpTextShowTime += Time.deltaTime;
					if( m_fHelpTextShowTime >= m_fHelpTextShowTimeLimit )
					{
						m_bShowHelpText = false;
						HelpTextArea.SetActiveRecursively (false);
					}
				}

				// The idle timer advances only on frames with no new left click or tap, while the
				// puzzle is ready and no popup is shown.
				if( !Input.GetMouseButtonDown(0) &&  mg_puzzle_cross.instance.GetPMVStatus() == mg_puzzle_cross.PMV_STATUS.PMV_READY && m_bShowPop == false )
				{
					if( m_bShowRollingHelp == false )
					{
						m_fRollingHelpShowStartTime += Time.deltaTime;
						if( m_fRollingHelpShowStartTime >= m_fRollingHelpShowStartTimeLimit )
						{
							m_bShowRollingHelp = true;

							// Restarts the 2 s display window from the moment the rolling text
							// appears.
							m_fRollingHelpHideTime = 0.0f;

							ShowRollingHelpText();
						}
					}
					else
					{
						m_fRollingHelpHideTime += Time.deltaTime;
						if( m_fRollingHelpHideTime >= m_fRollingHelpHideTimeLimit )
						{
							m_fRollingHelpShowStartTime = 0.0f;
							m_bShowRollingHelp = false;
							HelpTextArea.SetActiveRecursively (false);
						}
					}
				}
				else
				{
					// A click, a non-ready puzzle or an open popup hides any shown help text and
					// resets the idle timer. The reset happens only when the area is active;
					// otherwise the time already accumulated is kept.
					if( HelpTextArea.active == true )
					{
						m_fRollingHelpShowStartTime = 0.0f;
						m_bShowRollingHelp = false;
						HelpTextArea.SetActiveRecursively (false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows a random help string at once. Random.Range with ints excludes its upper bound, so the
	/// text id runs from 92240 to 92269. Update hides it after m_fHelpTextShowTimeLimit. The
	/// background label gets the same text so both labels match.
	/// </summary>
	public void ShowNowHelpText( string sStep )
	{
		if( CMDefineData.OPT_Menu_tuto == "Y" )
		{
			if( CMDefineData.OPT_Game_tuto == "N" || UIManager.instance.m_nSelectMissionNum != 1 || UIManager.instance.m_nSelectQuestNum != 1 )
			{
				int nText = Random.Range( 92240, 92270 );

				m_bShowHelpText = true;
				m_fHelpTextShowTime = 0.0f;
				HelpTextArea.SetActiveRecursively (true);
				HelpText.text = CMData.instance.GetText( nText );
				HelpTextBG.text = HelpText.text;
			}
		}
	}


	/// <summary>
	/// Called from Update when the idle limit is reached. Unlike ShowNowHelpText it has no tutorial
	/// gate and touches no timer, because Update already set the rolling-help state.
	/// </summary>
	void ShowRollingHelpText()
	{
		int nText = Random.Range (92240, 92270);

		HelpTextArea.SetActiveRecursively (true);
		HelpText.text = CMData.instance.GetText( nText );
		HelpTextBG.text = HelpText.text;
	}

	
	/// <summary>
	/// The bubble icon is visible exactly when the menu tutorial option is "Y".
	/// </summary>
	public void SetBubbleIcon()
	{
		if( CMDefineData.OPT_Menu_tuto == "Y" )
		{
			BubbleIcon.gameObject.SetActiveRecursively(true);
		}
		else
		{
			BubbleIcon.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Clears m_bShowPop and parks every popup at the hidden x. The crystal shop popup is only
	/// moved; the other eight are also deactivated. Invokes that are still pending are not
	/// cancelled.
	/// </summary>
	public void InitGameUI()
	{
		m_bShowPop = false;
		MainMenuPop.transform.position = new Vector3(m_fHidePopupPosX, MainMenuPop.transform.position.y, MainMenuPop.transform.position.z);
		QuickMenuPop.transform.position = new Vector3(m_fHidePopupPosX, QuickMenuPop.transform.position.y, QuickMenuPop.transform.position.z);
		ContinueMenuPop.transform.position = new Vector3(m_fHidePopupPosX, ContinueMenuPop.transform.position.y, ContinueMenuPop.transform.position.z);
		EndMenuPop.transform.position = new Vector3(m_fHidePopupPosX, EndMenuPop.transform.position.y, EndMenuPop.transform.position.z);
		StageClearPop.transform.position = new Vector3(m_fHidePopupPosX, StageClearPop.transform.position.y, StageClearPop.transform.position.z);
		CrystalPop.transform.position = new Vector3(m_fHidePopupPosX, CrystalPop.transform.position.y, CrystalPop.transform.position.z);
		SkillInfoPop.transform.position = new Vector3(m_fHidePopupPosX, SkillInfoPop.transform.position.y, SkillInfoPop.transform.position.z);
		UseSkillPop.transform.position = new Vector3(m_fHidePopupPosX, UseSkillPop.transform.position.y, UseSkillPop.transform.position.z);
		CrystalShopPop.transform.position = new Vector3(m_fHidePopupPosX, CrystalShopPop.transform.position.y, CrystalShopPop.transform.position.z);

		MainMenuPop.gameObject.SetActiveRecursively(false);
		QuickMenuPop.gameObject.SetActiveRecursively(false);
		ContinueMenuPop.gameObject.SetActiveRecursively(false);
		EndMenuPop.gameObject.SetActiveRecursively(false);
		StageClearPop.gameObject.SetActiveRecursively(false);
		CrystalPop.gameObject.SetActiveRecursively(false);
		SkillInfoPop.gameObject.SetActiveRecursively(false);
		UseSkillPop.gameObject.SetActiveRecursively(false);
	}


	/// <summary>
	/// Sizes the crystal shop popup's list to the number of entries ShopManager currently holds.
	/// </summary>
	public void CreateGameShopList()
	{
		int nCount = ShopManager.instance.GetShopList().Count;
		CrystalShopPop.CreateDummyList( nCount );
	}



	/// <summary>
	/// Ignored while another popup is up or the puzzle is not ready. CancelInvoke stops a
	/// MainMenuHideStart still pending from a HideMainMenu made under 0.4 s earlier, which would
	/// otherwise park and deactivate the menu just reopened.
	/// </summary>
	public void ShowMainMenu( GameObject obj )
	{
		if( m_bShowPop == true)
		{
			return;
		}

		if( mg_puzzle_cross.instance.GetPMVStatus() != mg_puzzle_cross.PMV_STATUS.PMV_READY )
		{
			return;
		}

		SoundManager.instance.PlaySound("ClickNormal", false );
		m_bShowPop = true;
		CancelInvoke("MainMenuHideStart");
		MainMenuPop.gameObject.SetActiveRecursively(true);
		MainMenuPop.transform.position = new Vector3(0, MainMenuPop.transform.position.y, MainMenuPop.transform.position.z);
		MainMenuPop.SettingOption();
		MainMenuPop.StageInfo.text = "Stage " + mg_dungeon.instance.MenuAreaCon.StageText.text;
		MainMenuPop.StageInfoBG.text = MainMenuPop.StageInfo.text;
		MainMenuPop.MainAni.gameObject.animation.Play("Appear_scaleMax1.1");
	}


	/// <summary>
	/// The flag is cleared immediately, while the menu stays visible for the 0.4 s disappear
	/// animation.
	/// </summary>
	public void HideMainMenu()
	{
		SetBubbleIcon();

		Invoke("MainMenuHideStart", 0.4f );
		MainMenuPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");

		m_bShowPop = false;
	}

	void MainMenuHideStart()
	{
		MainMenuPop.transform.position = new Vector3(m_fHidePopupPosX, MainMenuPop.transform.position.y, MainMenuPop.transform.position.z);
		MainMenuPop.gameObject.SetActiveRecursively(false);
	}


	/// <summary>
	/// Quick menu back to the main menu: both Invokes use 0.4 s, so the quick menu is parked and
	/// the main menu reappears after the same delay. m_bShowPop is left as it is.
	/// </summary>
	public void BackMainMenu()
	{
		Invoke("QuickMenuHideStart", 0.4f );
		QuickMenuPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");

		Invoke("MainMenuPopShow", 0.4f );
	}


	void MainMenuPopShow()
	{
		MainMenuPop.transform.position = new Vector3(0, MainMenuPop.transform.position.y, MainMenuPop.transform.position.z);
		MainMenuPop.gameObject.SetActiveRecursively(true);
		MainMenuPop.MainAni.gameObject.animation.Play("Appear_scaleMax1.1");
	}

	void QuickMenuHideStart()
	{
		QuickMenuPop.transform.position = new Vector3(m_fHidePopupPosX, QuickMenuPop.transform.position.y, QuickMenuPop.transform.position.z);
		QuickMenuPop.gameObject.SetActiveRecursively(false);
	}



	/// <summary>
	/// Main menu to quick menu, the reverse of BackMainMenu with the same 0.4 s timing. m_bShowPop
	/// stays true.
	/// </summary>
	public void ShowQuickPop()
	{
		Invoke("MainMenuHideStart", 0.4f );
		MainMenuPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");

		Invoke("ShowQuickMenuPop", 0.4f );
	}

	void ShowQuickMenuPop()
	{
		QuickMenuPop.transform.position = new Vector3(0, QuickMenuPop.transform.position.y, QuickMenuPop.transform.position.z);
		QuickMenuPop.gameObject.SetActiveRecursively(true);
		QuickMenuPop.StageInfo.text = "Stage " + mg_dungeon.instance.MenuAreaCon.StageText.text;
		QuickMenuPop.StageInfoBG.text = QuickMenuPop.StageInfo.text;
		QuickMenuPop.MainAni.gameObject.animation.Play("Appear_scaleMax1.1");
	}

	/// <summary>
	/// The continue menu is parked at 0.4 s and the crystal popup appears at 0.8 s, leaving a 0.4 s
	/// gap with neither shown.
	/// </summary>
	public void ShowCrystalPop()
	{
		Invoke("HideContinueMenuStart", 0.4f );
		ContinueMenuPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");

		Invoke("ShowCrystalPopdelay", 0.8f);
	}

	public void ShowCrystalPopdelay()
	{
		CrystalPop.transform.position = new Vector3(0, CrystalPop.transform.position.y, CrystalPop.transform.position.z);
		CrystalPop.gameObject.SetActiveRecursively(true);
		CrystalPop.MainAni.gameObject.animation.Play("Appear_scaleMax1.1");
	}

	/// <summary>
	/// Does not change m_bShowPop; the caller's next popup decides it.
	/// </summary>
	public void HideCrysalPop()
	{
		Invoke("HideCrystalMenuStart", 0.4f );
		CrystalPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
	}

	void HideCrystalMenuStart()
	{
		CrystalPop.transform.position = new Vector3(m_fHidePopupPosX, CrystalPop.transform.position.y, CrystalPop.transform.position.z);
		CrystalPop.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Resets the dungeon and all popups before handing the result code to UIManager.
	/// </summary>
	public void QuickGame( string sResultCD )
	{
		mg_dungeon.instance.DungeonAllReset();

		InitGameUI();
		UIManager.instance.QuickGame( sResultCD );
	}



	/// <summary>
	/// Sets the flag at once. The end menu is animated out only if it is currently active. The
	/// continue menu appears at 0.8 s in either case.
	/// </summary>
	public void ShowContinueMenu()
	{
		m_bShowPop = true;
		if( EndMenuPop.gameObject.active == true )
		{
			Invoke("HideEndMenuStart", 0.4f);
			EndMenuPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
		}

		Invoke("ShowContinueMenuDelay", 0.8f);
	}

	public void ShowContinueMenuDelay()
	{
		ContinueMenuPop.transform.position = new Vector3(0, ContinueMenuPop.transform.position.y, ContinueMenuPop.transform.position.z);
		ContinueMenuPop.gameObject.SetActiveRecursively(true);

		// Runs only after the popup has been moved to x = 0 and activated.
		ContinueMenuPop.SetShow();

		ContinueMenuPop.MainAni.gameObject.animation.Play("Appear_scaleMax1.1");
	}

	void HideEndMenuStart()
	{
		EndMenuPop.transform.position = new Vector3(m_fHidePopupPosX, EndMenuPop.transform.position.y, EndMenuPop.transform.position.z);
		EndMenuPop.gameObject.SetActiveRecursively(false);
	}

	void HideContinueMenuStart()
	{
		ContinueMenuPop.transform.position = new Vector3(m_fHidePopupPosX, ContinueMenuPop.transform.position.y, ContinueMenuPop.transform.position.z);
		ContinueMenuPop.gameObject.SetActiveRecursively(false);
	}

	public void ShowGameEndMenu()
	{
		Invoke("HideContinueMenuStart", 0.4f);
		ContinueMenuPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");

		Invoke("ShowGameEndMenuDelay", 0.8f);
	}


	public void ShowGameEndMenuDelay()
	{
		EndMenuPop.transform.position = new Vector3(0, EndMenuPop.transform.position.y, EndMenuPop.transform.position.z);
		EndMenuPop.gameObject.SetActiveRecursively(true);

		EndMenuPop.StageInfo.text = "Stage " + mg_dungeon.instance.MenuAreaCon.StageText.text;
		EndMenuPop.StageInfoBG.text = EndMenuPop.StageInfo.text;
		EndMenuPop.MainAni.gameObject.animation.Play("Appear_scaleMax1.1");
	}



	/// <summary>
	/// Clears the flag and animates the continue menu out, then resumes the puzzle and resets the
	/// dungeon's player background and enemy attack. These calls run immediately and do not wait
	/// for the 0.4 s hide.
	/// </summary>
	public void ContinueGame()
	{
		m_bShowPop = false;
		ContinueMenuPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
		Invoke("HideContinueMenuStart", 0.4f );

		mg_puzzle_cross.instance.ContinuePuzzle();

		mg_dungeon.instance.PlayerBG();
		mg_dungeon.instance.EnemyAttackReset();


	}




	/// <summary>
	/// Shown at once with no delay, because no other popup is animated out first.
	/// </summary>
	public void StageClear()
	{
		m_bShowPop = true;
		StageClearPop.transform.position = new Vector3(0, StageClearPop.transform.position.y, StageClearPop.transform.position.z);
		StageClearPop.gameObject.SetActiveRecursively(true);

		StageClearPop.SetStageClearPop();

		StageClearPop.MainAni.gameObject.animation.Play("Appear_scaleMax1.1");
	}

	/// <summary>
	/// InitGameUI is delayed 0.4 s so the stage-clear disappear animation can play before every
	/// popup is parked.
	/// </summary>
	public void QuickGameResult()
	{
		StageClearPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
		Invoke("InitGameUI", 0.4f);

		mg_dungeon.instance.DungeonAllReset();

		UIManager.instance.ShowResult();
	}



	/// <summary>
	/// Stop before Play cuts off a disappear animation still running from a recent HideSkillInfo.
	/// Hero data is set before activation here, whereas ShowUseSkill sets it after.
	/// </summary>
	public void ShowSkillInfo( HeroClass hero )
	{
		m_bShowPop = true;
		SkillInfoPop.transform.position = new Vector3(0, SkillInfoPop.transform.position.y, SkillInfoPop.transform.position.z);
		SkillInfoPop.SetHeroInfo(hero);

		SkillInfoPop.gameObject.SetActiveRecursively(true);

		SkillInfoPop.MainAni.gameObject.animation.Stop();
		SkillInfoPop.MainAni.gameObject.animation.Play("Appear_scaleMax1.1");
	}

	public void HideSkillInfo()
	{
		Invoke("HideSkillInfoStart", 0.4f);
		SkillInfoPop.MainAni.gameObject.animation.Stop();
		SkillInfoPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
	}

	/// <summary>
	/// The flag clears only here, 0.4 s after HideSkillInfo, so the main menu stays blocked during
	/// the disappear animation.
	/// </summary>
	void HideSkillInfoStart()
	{
		m_bShowPop = false;
		SkillInfoPop.transform.position = new Vector3(m_fHidePopupPosX, SkillInfoPop.transform.position.y, SkillInfoPop.transform.position.z);
		SkillInfoPop.gameObject.SetActiveRecursively(false);
	}


	/// <summary>
	/// Same show pattern as ShowSkillInfo, with SetSkillInfo called after the popup is activated.
	/// </summary>
	public void ShowUseSkill( HeroClass hero )
	{
		m_bShowPop = true;
		UseSkillPop.transform.position = new Vector3(0, UseSkillPop.transform.position.y, UseSkillPop.transform.position.z);
		UseSkillPop.gameObject.SetActiveRecursively(true);
		
		UseSkillPop.SetSkillInfo( hero );

		UseSkillPop.MainAni.gameObject.animation.Stop();
		UseSkillPop.MainAni.gameObject.animation.Play("Appear_scaleMax1.1");
	}

	public void HideUseSkill()
	{
		Invoke("HideUseSkillStart", 0.4f);
		UseSkillPop.MainAni.gameObject.animation.Stop();
		UseSkillPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
	}

	/// <summary>
	/// As with the skill info popup, the flag clears only after the 0.4 s hide delay.
	/// </summary>
	void HideUseSkillStart()
	{
		m_bShowPop = false;
		UseSkillPop.transform.position = new Vector3(m_fHidePopupPosX, UseSkillPop.transform.position.y, UseSkillPop.transform.position.z);
		UseSkillPop.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Sets the fog colour and the map camera background to the same value for each known map type.
	/// Any other type leaves both unchanged.
	/// </summary>
	void SetFogColor( string sMapType )
	{
		switch( sMapType )
		{
		case "F":
			RenderSettings.fogColor = new Color(0.768627465f, 0.345098048f, 0.149019614f, 0.0196078438f);
			MapCam.backgroundColor = new Color(0.768627465f, 0.345098048f, 0.149019614f, 0.0196078438f);
			break;
		case "W":
			RenderSettings.fogColor = new Color(0.525490224f, 0.647058845f, 0.835294187f, 0.0196078438f);
			MapCam.backgroundColor = new Color(0.525490224f, 0.647058845f, 0.835294187f, 0.0196078438f);
			break;
		case "T":
			RenderSettings.fogColor = new Color(0.525490224f, 0.647058845f, 0.835294187f, 0.0196078438f);
			MapCam.backgroundColor = new Color(0.525490224f, 0.647058845f, 0.835294187f, 0.0196078438f);
			break;
		case "L":
			RenderSettings.fogColor = new Color(0.886274517f, 0.74901962f, 0.364705861f, 0.0196078438f);
			MapCam.backgroundColor = new Color(0.886274517f, 0.74901962f, 0.364705861f, 0.0196078438f);
			break;
		case "D":
			RenderSettings.fogColor = new Color(0.482352942f, 0.392156869f, 0.647058845f, 0.0196078438f);
			MapCam.backgroundColor = new Color(0.482352942f, 0.392156869f, 0.647058845f, 0.0196078438f);
			break;
		case "M":
			RenderSettings.fogColor = new Color(0.768627465f, 0.345098048f, 0.149019614f, 0.0196078438f);
			MapCam.backgroundColor = new Color(0.768627465f, 0.345098048f, 0.149019614f, 0.0196078438f);
			break;
		}
		
	}

	/// <summary>
	/// MapMat needs at least five entries, filled in order as bottom, bottom b, cloud, side a and
	/// side b. An unknown map type leaves the textures as they are but still reaches SetFogColor,
	/// which also ignores it. A path that Resources.Load cannot find gives a null texture through
	/// the "as" cast.
	/// </summary>
	public void SettingMap( string sMapType )
	{
		switch( sMapType )
		{
		case "F":
			MapMat[0].mainTexture = Resources.Load("map_Red/bottom_R") as Texture;
			MapMat[1].mainTexture = Resources.Load("map_Red/bottom_R_b") as Texture;
			MapMat[2].mainTexture = Resources.Load("map_Red/cloud_R") as Texture;
			MapMat[3].mainTexture = Resources.Load("map_Red/side_R_a") as Texture;
			MapMat[4].mainTexture = Resources.Load("map_Red/side_R_b") as Texture;
			break;
		case "W":
			MapMat[0].mainTexture = Resources.Load("map_Bule/bottom_B") as Texture;
			MapMat[1].mainTexture = Resources.Load("map_Bule/bottom_B_b") as Texture;
			MapMat[2].mainTexture = Resources.Load("map_Bule/cloud_B") as Texture;
			MapMat[3].mainTexture = Resources.Load("map_Bule/side_B_a") as Texture;
			MapMat[4].mainTexture = Resources.Load("map_Bule/side_B_b") as Texture;
			break;
		case "T":
			MapMat[0].mainTexture = Resources.Load("map_Green/bottom_G") as Texture;
			MapMat[1].mainTexture = Resources.Load("map_Green/bottom_G_b") as Texture;
			MapMat[2].mainTexture = Resources.Load("map_Green/cloud_G") as Texture;
			MapMat[3].mainTexture = Resources.Load("map_Green/side_G_a") as Texture;
			MapMat[4].mainTexture = Resources.Load("map_Green/side_G_b") as Texture;
			break;
		case "L":
			MapMat[0].mainTexture = Resources.Load("map_Yellow/bottom_Y") as Texture;
			MapMat[1].mainTexture = Resources.Load("map_Yellow/bottom_Y_b") as Texture;
			MapMat[2].mainTexture = Resources.Load("map_Yellow/cloud_Y") as Texture;
			MapMat[3].mainTexture = Resources.Load("map_Yellow/side_Y_a") as Texture;
			MapMat[4].mainTexture = Resources.Load("map_Yellow/side_Y_b") as Texture;
			break;
		case "D":
			MapMat[0].mainTexture = Resources.Load("map_Violet/bottom_V") as Texture;
			MapMat[1].mainTexture = Resources.Load("map_Violet/bottom_V_b") as Texture;
			MapMat[2].mainTexture = Resources.Load("map_Violet/cloud_V") as Texture;
			MapMat[3].mainTexture = Resources.Load("map_Violet/side_V_a") as Texture;
			MapMat[4].mainTexture = Resources.Load("map_Violet/side_V_b") as Texture;
			break;
		case "M":
			MapMat[0].mainTexture = Resources.Load("map_Red/bottom_R") as Texture;
			MapMat[1].mainTexture = Resources.Load("map_Red/bottom_R_b") as Texture;
			MapMat[2].mainTexture = Resources.Load("map_Red/cloud_R") as Texture;
			MapMat[3].mainTexture = Resources.Load("map_Red/side_R_a") as Texture;
			MapMat[4].mainTexture = Resources.Load("map_Red/side_R_b") as Texture;
			break;
		}

		// Fog and camera colour follow the same map type code as the textures.
		SetFogColor( sMapType );
	}

	/// <summary>
	/// The crystal popup hides over 0.4 s, and the shop is set up at 0.8 s.
	/// </summary>
	public void ShowCrystalBuyPop()
	{
		HideCrysalPop();
		Invoke("ShowCrystalBuyPopDelay", 0.8f);
	}

	/// <summary>
	/// Only moves the shop popup to x = 0 and calls SetCrystalBuy; this method does not activate it
	/// or play an animation.
	/// </summary>
	public void ShowCrystalBuyPopDelay()
	{
		CrystalShopPop.transform.position = new Vector3(0, CrystalShopPop.transform.position.y, CrystalShopPop.transform.position.z);
		CrystalShopPop.SetCrystalBuy();
	}

	/// <summary>
	/// Parks the shop and returns to the continue menu, which ShowContinueMenu brings back after
	/// 0.8 s with m_bShowPop set to true.
	/// </summary>
	public void HideCrystalBuyPop()
	{
		CrystalShopPop.transform.position = new Vector3(m_fHidePopupPosX, CrystalShopPop.transform.position.y, CrystalShopPop.transform.position.z);
		ShowContinueMenu();
	}



}
