/*
 * Offers to continue a stage for crystals. SetShow writes the price and balance, Yes sends a
 * continue request when any crystals remain, and No goes to the end menu. The reply updates the
 * stored crystal count and resumes the game through GameUIManager. m_bNodata picks which request a
 * retry or relogin resends: the first SCall_UseContinue2 call, or SCall_GameItemRE after a lost or
 * empty reply. A 30 s timeout and a shared error popup, shown and hidden by moving it along x,
 * cover both calls.
 */
using UnityEngine;
using LitJson;

public class GameContinueMenuPop : MonoBehaviour
{

	
	public UISprite LockScreen;
	
	public UILabel Contents;
	public UILabel ContentsBG;

	public Obj_Popup mObj_ServerCallErrorPopup;
	float m_fTimeOutTimeLimit = 30.0f;
	float m_fStartTimeOutTime = 0.0f;
	bool m_bStartTimeOutCheck = false;
	
	public float WaitUIPosX = 900;
	
	public GameObject MainAni;

	public UILabel Text_CrystalNum;
	public UILabel Text_CrystalNumBG;
	public UILabel Value_CrystalNum;
	public UILabel Value_CrystalNumBG;

	bool m_bNodata = false;

	#region Mono FUNCTION
	// Use this for initialization
	void Awake()
	{
		
	}
	
	void Start ()
	{
		LockScreen.alpha = 0.5f;
	}
	
	public void SetShow()
	{
		Text_CrystalNum.text = CMData.instance.GetText(91138) + "   ";
		Text_CrystalNumBG.text = CMData.instance.GetText(91138) + "   ";

		VoiceManager.instance.PlaySound("voice019");


		Value_CrystalNum.text = CMData.instance.mPlayerInfo.m_nCurrentCrystal.ToString();
		Value_CrystalNumBG.text = Value_CrystalNum.text;

		// The price comes from the shop's CONTI good; without one, the text shows a price of 1.
		GoodClass Good = ShopManager.instance.GetGoodItem("CONTI");

		int PriceTurn = 0;

		if(Good == null)
		{
			PriceTurn = 1;
		}
		else
		{
			PriceTurn = Good.m_nGD_Value;
		}
		Contents.text = string.Format(CMData.instance.GetText(92012), PriceTurn.ToString()) + "\n" + CMData.instance.GetText(92013);
		ContentsBG.text = Contents.text;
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


	}
	#endregion
	
	public void ClickYesBTN(GameObject obj)
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		// Any positive crystal count goes to the server call; zero opens the crystal popup
		// instead.
		if(CMData.instance.mPlayerInfo.m_nCurrentCrystal > 0)
		{
			CallServer_GoodsUseData();
		}
		else
		{
			GameUIManager.instance.ShowCrystalPop();
		}
	}
	
	public void ClickNoBTN(GameObject obj)
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		GameUIManager.instance.ShowGameEndMenu();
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
	
	void RetryPopupCall()
	{
		// A timeout marks the reply as missing, so a retry or relogin resends with
		// SCall_GameItemRE instead of a second continue request.
		m_bNodata = true;

		Page_StandBy.instance.Hide();
		mObj_ServerCallErrorPopup.transform.position = new Vector3( 0, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
		mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText( 92062 ), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
	}
	
	#region Call Server
	void CallServer_GoodsUseData()
	{
		GoodClass Good = ShopManager.instance.GetGoodItem("CONTI");

		// With no CONTI good nothing is sent: no timeout, no standby screen and no callback.
		if(Good != null)
		{
			m_bNodata = false;

			StartTimeOut( 30.0f );
			Page_StandBy.instance.Show();

			// The request carries an MD5 sum of the stored result code together with the current
			// stage number.
			string result_code = GameManager.instance.Md5Sum(ResultDataManager.instance.ResultCode);
			ServerManager.instance.SCall_UseContinue2(result_code, mg_dungeon.instance.NowStageNum, this.gameObject, "Receive_GoodsResultData");
		}
	}
	
	void CallServer_GoodsUseData_RE()
	{
		GoodClass Good = ShopManager.instance.GetGoodItem("CONTI");
		
		if(Good != null)
		{
			m_bNodata = true;
			
			StartTimeOut( 30.0f );
			
			Page_StandBy.instance.Show();

			// This call sends no result code or stage; its reply goes to the same handler as the
			// first request.
			ServerManager.instance.SCall_GameItemRE( this.gameObject, "Receive_GoodsResultData");
		}
	}

	void Receive_GoodsResultData( string result )
	{
		StopTimeOut();
		if( result != string.Empty )
		{
			JsonData jd = JsonMapper.ToObject(result);
			// On result 1, the crystal count from mem_data is written both to player info and
			// through UpdateMember_intValue before the game resumes.
			if( jd["result"].ToString() == "1" )
			{
				int CrystalNum = CMFunction.GetJsonStringToInt(jd["mem_data"]["mem_crystal"].ToString().Trim());
				Page_StandBy.instance.Hide();
				// Data Save
				CMData.instance.mPlayerInfo.m_nCurrentCrystal = CrystalNum;
				CMData.instance.UpdateMember_intValue("MEM_CRYSTAL", CrystalNum);
				
				GameUIManager.instance.ContinueGame();
			}
			else if( jd["result"].ToString() == "0" )
			{
				ServerManager.instance.CallServer_LiteLogin(this.gameObject, "Receive_ResultLiteLogin");
			}
			else if(jd["result"].ToString() == string.Empty)
			{
				m_bNodata = true;

				Page_StandBy.instance.Hide();
				
				mObj_ServerCallErrorPopup.transform.position = new Vector3( 0, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
				mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText( 92062 ), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
			}
			else
			{
				// Unlike the empty-result cases, this branch leaves m_bNodata as it was, so a
				// retry repeats whichever call was made last.
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.transform.position = new Vector3( 0, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
				mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText( 92062 ), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
			}
		}
		else
		{
			m_bNodata = true;
			Page_StandBy.instance.Hide();
			
			mObj_ServerCallErrorPopup.transform.position = new Vector3( 0, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
			mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText( 92062 ), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
		}
	}

	/// <summary>
	/// Lite-login callback after a result of 0: resends the request chosen by m_bNodata.
	/// </summary>
	public void Receive_ResultLiteLogin()
	{
		if(m_bNodata == false)
		{
			CallServer_GoodsUseData();
		}
		else
		{
			CallServer_GoodsUseData_RE();
		}
	}
	
	
	// 에러 메시지 팝업 버튼 콜백
	void ClickRetry_FromPopup()
	{
		// An x of 4000 moves the error popup out of view; an x of 0 brings it back before each
		// ShowPopup.
		mObj_ServerCallErrorPopup.transform.position = new Vector3( 4000, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
		if(m_bNodata == false)
		{
			CallServer_GoodsUseData();
		}
		else
		{
			CallServer_GoodsUseData_RE();
		}
	}
	
	void ClickCancel_FromPopup()
	{
		// Cancel only hides the error popup; the standby screen is already hidden and no request
		// is resent.
		mObj_ServerCallErrorPopup.transform.position = new Vector3( 4000, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
	}
	#endregion
}
