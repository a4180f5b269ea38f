/*
 * Shows the reward popup for the party's mercenary hero, and offers a friend request when the
 * hero's m_sFriendType is not F. SettFriendAddMercRewardPop fills the popup from PartyManager's
 * merc hero and sets m_bFriend. StopAniFriendAddMerc later reads m_bFriend to decide whether to
 * send SCall_FriendRequest or go straight on. Each exit leads to the inventory warning if held
 * heroes exceed the inventory cap, otherwise to the mission menu. A timeout counted in Update and
 * a shared error popup cover the request, and both popup buttons resend it.
 */
using UnityEngine;
using LitJson;

public class FriendAddMercRewardPop : MonoBehaviour
{
	// Object
	public GameObject MercRewardPop;
	public GameObject WarningPop;
	public GameObject BTN_OK;
	public GameObject BTN_Yes;
	public GameObject BTN_No;
	public UILabel Text_Title;
	public UILabel Text_NickName;
	public UILabel Text_Level;
	public UILabel Text_Contents;
	public UILabel Text_Contents2;
	public UILabel Text_HeroLV;

	public UISlicedSprite InfoBG;

	public UILabel Text_TitleBG;
	public UILabel Text_NickNameBG;
	public UILabel Text_LevelBG;
	public UILabel Text_ContentsBG;
	public UILabel Text_Contents2BG;
	public UILabel Text_HeroLVBG;
	
	// BOOL
	bool m_bFriend = false;
	
	// Other Page
	public InventoryWarringPop InventoryWarring;

	public HeroThumbnailControl MercThumnail;
	public UILabel WarningContentsText;
	
	public float WaitUIPosX = 900;

	bool m_bShow = false;

	bool m_bClick = false;

	public GameObject MainAni;

	bool m_bShowHeroInfo = false;

	/// <summary>
	/// Cached on first access by searching the scene; stays null, with a log line, when no instance
	/// exists.
	/// </summary>
	public static FriendAddMercRewardPop s_instance = null;
	
	public static FriendAddMercRewardPop instance
	{
		get{
			if(s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(FriendAddMercRewardPop)) as FriendAddMercRewardPop;
				
				if (s_instance == null)
					Debug.Log("Fail to get FriendAddMercRewardPop Manager Instance");
			}
			return s_instance;
		}
	}


	/// <summary>
	/// Update adds each frame's deltaTime while m_bStartTimeOutCheck is set, so with a 30 s limit
	/// the error popup appears about 30 seconds after a request that gets no reply.
	/// </summary>
	float m_fTimeOutTimeLimit = 30.0f;
	float m_fStartTimeOutTime = 0.0f;
	bool m_bStartTimeOutCheck = false;
	public Obj_Popup mObj_ServerCallErrorPopup;
	

	#region MonoBehaviour FUNCTION
	// Use this for initialization
	void Start ()
	{
		
	}
	
	
		
	// Update is called once per frame
	void Update ()
	{
		if( m_bStartTimeOutCheck == true )
		{
			m_fStartTimeOutTime += Time.deltaTime;
			if( m_fStartTimeOutTime >= m_fTimeOutTimeLimit )
			{
				StopTimeOut();
				
				RetryPopupCall();
			}
		}


		if(m_bShow == true)
		{

			if (Input.GetKeyDown(KeyCode.Escape))
			{

			}

			// While the popup is shown, holding the mouse button opens the hero info page when the
			// thumbnail's ClickThumbnail reports a click. m_bShowHeroInfo blocks reopening until
			// BackHeroInfo, the callback name handed to ShowPage_HeroInfo, clears it.
			if( Input.GetMouseButton(0) )
			{
				if( m_bClick == false )
				{
					if(m_bShowHeroInfo == false)
					{
						ClickThumbnail CT = MercThumnail.GetComponent("ClickThumbnail") as ClickThumbnail;
						
						if( CT.m_bClick == true )
						{
							m_bShowHeroInfo = true;
							m_bClick = false;

							PageManager.instance.ShowPage_HeroInfo(PartyManager.instance.GetMercHero(), gameObject, "BackHeroInfo");
						}
					}
				}
			}

			if( Input.GetMouseButtonUp(0) )
				m_bClick = false;
		}
	}
	#endregion

	public void BackHeroInfo()
	{
		m_bShowHeroInfo = false;
	}

	public void SettFriendAddMercRewardPop()
	{
		// The popup is shown and hidden by moving it along x: 0 puts it in view, and WaitUIPosX
		// parks it aside.
		transform.position = new Vector3(0, transform.position.y, transform.position.z);
		m_bShow = true;

		MainAni.animation.Play("Appear_scaleMax1.1");

		m_bShowHeroInfo = false;

		MercRewardPop.transform.position = new Vector3(0, MercRewardPop.transform.position.y, MercRewardPop.transform.position.z);
		WarningPop.transform.position = new Vector3(WaitUIPosX, WarningPop.transform.position.y, WarningPop.transform.position.z);
		// Button
		BTN_OK.SetActiveRecursively(false);
		BTN_Yes.SetActiveRecursively(false);
		BTN_No.SetActiveRecursively(false);
		
		HeroClass Hero = PartyManager.instance.GetMercHero();
		
		// These fields are only refreshed when m_nMyHeroSQ is -1; otherwise m_bFriend, the
		// thumbnail and the name and level labels keep their values from the previous showing.
		if(Hero.m_nMyHeroSQ == -1)
		{
			if(Hero.m_sFriendType == "F")
			{
				m_bFriend = true;
			}
			else
			{
				m_bFriend = false;
			}

			MercThumnail.SetThumnail(Hero);

			// Each label has a BG twin that receives the same text.
			Text_HeroLV.text = "Lv " + Hero.m_nLV;
			Text_HeroLVBG.text = Text_HeroLV.text;
			Text_NickName.text = Hero.m_sFriendName;
			Text_NickNameBG.text = Text_NickName.text;

			// At or above the hero's max level, the level label shows text 90011 instead of the
			// number.
			if( Hero.m_nLV >= Hero.m_nMaxLV )
			{
				Text_Level.text = CMData.instance.GetText(90011);
				Text_LevelBG.text = CMData.instance.GetText(90011);
			}
			else
			{
				Text_Level.text = "LV " + Hero.m_nLV;
				Text_LevelBG.text = Text_Level.text;
			}
		}

		if (m_bFriend == true)
		{
			BTN_OK.SetActiveRecursively(true);

			// Title
			Text_Title.text = CMData.instance.GetText(90077);
			Text_TitleBG.text = Text_Title.text;

			InfoBG.spriteName = "cost_box";

			// Contents
			int C_HelpCount_Now = Hero.m_nHelpCount + 1;

			Text_Contents.color = new Color(0.99215686f, 0.0f, 0.0f, 1.0f);
			Text_Contents.text = CMData.instance.GetText(90009) + " " + C_HelpCount_Now;
			Text_ContentsBG.text = Text_Contents.text;

			// The reward line formats text 92019 after each PT in it is replaced by a space. The
			// front label gets the points in color markup, so 50 becomes [E8CB01]50PT[FFFFFF],
			// while the BG label gets plain 50PT.
			string MercRewardPoint = CMData.instance.GetText(92019);
			MercRewardPoint = MercRewardPoint.Replace(@"PT", " ");
			string MercRewardOtherPoint = "[E8CB01]" + ResultDataManager.instance.m_nMercRewrdPoint.ToString() + "PT[FFFFFF]";
			string MercRewardOtherPoint2 = ResultDataManager.instance.m_nMercRewrdPoint.ToString() + "PT";
			Text_Contents2.text = CMData.instance.GetText(92018) + "\n" + string.Format(MercRewardPoint, MercRewardOtherPoint);
			Text_Contents2BG.text = CMData.instance.GetText(92018) + "\n" + string.Format(MercRewardPoint, MercRewardOtherPoint2);

		}
		else
		{
			BTN_Yes.SetActiveRecursively(true);
			BTN_No.SetActiveRecursively(true);
			
			// Title
			Text_Title.text = CMData.instance.GetText(90037);
			Text_TitleBG.text = Text_Title.text;

			InfoBG.spriteName = "info_box";

			// Contents
			Text_Contents.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			Text_Contents.text = CMData.instance.GetText(90010);
			Text_ContentsBG.text = Text_Contents.text;

			Text_Contents2.text = CMData.instance.GetText(92016)+ "\n" +string.Format(CMData.instance.GetText(92017), CMData.instance.GetText(90037));
			Text_Contents2BG.text = Text_Contents2.text;
		}

	}
	
	public void ClickYes()
	{
		m_bShowHeroInfo = false;
		// StopAniFriendAddMerc runs 0.4 s later, while the disappear animation plays, and acts on
		// m_bFriend, which stays false for a non-friend so the request is sent.
		Invoke("StopAniFriendAddMerc", 0.4f);
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}

	public void ClickNo()
	{
		m_bShowHeroInfo = false;
		m_bFriend = true;   // No goes on as for a friend: no request is sent
		Invoke("StopAniFriendAddMerc", 0.4f);
		SoundManager.instance.PlaySound("ClickNormal", false);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}

	public void ClickOK()
	{
		m_bShowHeroInfo = false;
		Invoke("StopAniFriendAddMerc", 0.4f);
		SoundManager.instance.PlaySound("ClickNormal", false);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}

	/// <summary>
	/// Parks the popup and routes to the inventory warning or the mission menu, as the friend path
	/// does, without any server call.
	/// </summary>
	public void ClickWarning()
	{
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
		// Call Warnnig Popup
		if(InventoryManager.instance.mHoldHeroListCount_Now > CMData.instance.mPlayerInfo.m_nMaxHeroInven)
		{
			InventoryWarring.SetInventoryWarring();
		}
		else
		{
			PageManager.instance.ShowMissionMenu();
		}

	}

	void StopAniFriendAddMerc()
	{
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);

		// For a non-friend, m_bShow stays true here; it is cleared only when
		// Receive_RequestFriendData gets a result of 1.
		if(m_bFriend == false)
		{
			CallServer_RequestFrind();
		}
		else
		{
			// The test is strictly greater, so holding exactly the inventory cap still goes to the
			// mission menu.
			if(InventoryManager.instance.mHoldHeroListCount_Now > CMData.instance.mPlayerInfo.m_nMaxHeroInven)
			{
				InventoryWarring.SetInventoryWarring();
			}
			else
			{
				PageManager.instance.ShowMissionMenu();
			}
			m_bShow = false;
		}
	}


	void StartTimeOut( float fTimeLimit )
	{
		m_fTimeOutTimeLimit = fTimeLimit;
		
		m_fStartTimeOutTime = 0.0f;
		m_bStartTimeOutCheck = true;
	}
	
	void StopTimeOut()
	{
		m_fStartTimeOutTime = 0.0f;
		m_bStartTimeOutCheck = false;
	}
	
	/// <summary>
	/// Error popup names Click_RetryFromErrorPopup and Click_CancelFromErrorPopup as its callbacks.
	/// </summary>
	void RetryPopupCall()
	{
		Page_StandBy.instance.Hide();
		mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText( 92062 ), this.gameObject, string.Empty, string.Empty, string.Empty, "Click_RetryFromErrorPopup", "Click_CancelFromErrorPopup");
	}


	#region CALL_SERVER
	/// <summary>
	/// Starts the timeout and the standby screen before sending. The reply arrives by name at
	/// Receive_RequestFriendData, where StopTimeOut keeps Update from also raising the error popup.
	/// </summary>
	void CallServer_RequestFrind()
	{
		StartTimeOut( 30.0f );
		Page_StandBy.instance.Show();
		
		HeroClass Hero = PartyManager.instance.GetMercHero();
		ServerManager.instance.SCall_FriendRequest(Hero.m_sMemCD, this.gameObject, "Receive_RequestFriendData");
	}
	
	void Receive_RequestFriendData( string result )
	{
		StopTimeOut();
		// Result 1 succeeds, 0 triggers a lite login whose callback resends the request, and any
		// other value or an empty reply shows the error popup.
		if( result != string.Empty )
		{
			JsonData jd = JsonMapper.ToObject(result);

			if( jd["result"].ToString() == "1" )
			{
				Page_StandBy.instance.Hide();
				if(InventoryManager.instance.mHoldHeroListCount_Now > CMData.instance.mPlayerInfo.m_nMaxHeroInven)
				{
					InventoryWarring.SetInventoryWarring();
				}
				else
				{
					PageManager.instance.ShowMissionMenu();
				}
				m_bShow = false;
			}
			else if( jd["result"].ToString() == "0" )
			{
				ServerManager.instance.CallServer_LiteLogin(this.gameObject, "Receive_ResultLiteLogin");
			}
			else
			{
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText( 92062 ), this.gameObject, string.Empty, string.Empty, string.Empty, "Click_RetryFromErrorPopup", "Click_CancelFromErrorPopup");
			}
		}
		else
		{
			Page_StandBy.instance.Hide();
			mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText( 92062 ), this.gameObject, string.Empty, string.Empty, string.Empty, "Click_RetryFromErrorPopup", "Click_CancelFromErrorPopup");
		}
	}

	void Receive_ResultLiteLogin()
	{
		CallServer_RequestFrind();
	}


	// 에러 메시지 팝업 버튼 콜백
	void Click_RetryFromErrorPopup()
	{
		CallServer_RequestFrind();
		
	}
	
	void Click_CancelFromErrorPopup()
	{
		// 다시 서버 콜 해주기로
		CallServer_RequestFrind();
	}
	#endregion

}
