/*
 * Confirmation popup that spends crystals to refill mana, reporting to a shop control or a party
 * boss panel. It follows the same request, timeout and retry flow as the inventory popup, using
 * the "M_REC" good and SCall_UseManaCharge. A success stores crystals and current mana and
 * refreshes the player panel. The shop owner is sent back with ClickBack, while the party boss
 * owner just sees the popup close. It has no "-13" branch, and only the shop owner is notified
 * after a normal close.
 */
using UnityEngine;
using System;
using LitJson;

public class MenuManaRecuPop : MonoBehaviour {
	
	public UILabel YesBTN = null;
	public UILabel NoBTN = null;	
	public UILabel Contents = null;
	public UILabel ContentsBG = null;
	
	public bool m_bShow = false;
	
	/// <summary>
	/// Every branch that routes back to an owner checks ShopManaRecuCon first, so if both are set,
	/// the shop control wins.
	/// </summary>
	public ShopManaRecuControl ShopManaRecuCon = null;
	public PartyBossPanelControl PartyBossCon = null;
	
	public float WaitUIPosX = 750.0f;
	
	GoodClass MyGood = null;
	
	#region TIMEOUT
	public Obj_Popup mObj_ServerCallErrorPopup;
	public GameObject MainAni;
		
	/// <summary>
	/// Set by Yes when the crystal balance is zero and cleared by SetManaRecu. It routes HidePop to
	/// a crystal purchase popup.
	/// </summary>
	bool m_bShowCrystalBuy = false;
	
	float m_fStartTimeOutTime;
	float m_fTimeOutTimeLimit = 30.0f;
	bool m_bStartTimeOutCheck = false;
	
	/// <summary>
	/// Picks the SCall_GameItemRE request on retry and after re-login. It is set on timeout, empty
	/// replies and that request itself, and cleared by the normal request.
	/// </summary>
	bool m_bNodata = false;
	#endregion
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(m_bStartTimeOutCheck == true)
		{
			m_fStartTimeOutTime += Time.deltaTime;
			// StopTimeOut runs before the retry popup so it is raised once, not every later frame.
			if(m_fStartTimeOutTime >= m_fTimeOutTimeLimit)
			{
				StopTimeOut();
				
				RetryPopupCall();
			}
		}
	}
	
	public void SetManaRecu () 
	{
		m_bShow = true;
		m_bShowCrystalBuy = false;
		
		MainAni.animation.Play("Appear_scaleMax1.1");
		
		MyGood = ShopManager.instance.GetGoodItem("M_REC");
		
		
		string sParty = string.Empty;
		// The extra first line appears only when a party boss owner is set, with any "[e]" markers
		// removed.
		if(PartyBossCon != null)
		{
			string word1 = string.Format(CMData.instance.GetText(92014), CMData.instance.GetText(90090));	
			sParty = word1.Replace("[e]", string.Empty) + "\n";
		}
		
		
		// Example with a party boss owner: party line, then the crystal cost line from
		// m_nGD_Crystal, then a fixed text line.
		Contents.text = sParty + string.Format(CMData.instance.GetText(92012), MyGood.m_nGD_Crystal.ToString()) + "\n" + CMData.instance.GetText(92032);
		ContentsBG.text = Contents.text;
	}
	
	public void ClickNoBTN() 
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		HidePop();
	}
	
	/// <summary>
	/// Closes without notifying either owner.
	/// </summary>
	public void BackManaRecu()
	{
		m_bShow = false;
		Invoke("BackManaRecuStart", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	void BackManaRecuStart()
	{
		gameObject.transform.position = new Vector3(WaitUIPosX, gameObject.transform.position.y, gameObject.transform.position.z);
	}
	
	public void ClickYesBTN() 
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		Invoke("ClickYesStart", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	void ClickYesStart()
	{
		// Only a positive balance is required; the good's price is left for the server's reply to
		// judge.
		if(CMData.instance.mPlayerInfo.m_nCurrentCrystal > 0)
		{	
			CallServer_GoodsUseData();			
		}
		else
		{
			m_bShowCrystalBuy = true;
			HidePop();
		}
	}
	
	void ShowPop()
	{
		m_bShow = true;
		gameObject.transform.position = new Vector3(0.0f, gameObject.transform.position.y, gameObject.transform.position.z);
	}
	
	/// <summary>
	/// Crystal-buy route: the shop owner gets ShowCrystalPop and the party boss owner gets
	/// ShowBuyCrystalPop. In both cases the popup is not moved and the flag stays set.
	/// </summary>
	void HidePop()
	{
		m_bShow = false;
		
		if(m_bShowCrystalBuy == false)
		{
			Invoke("HidePopStart", 0.4f);
			MainAni.animation.Play("DisAppear_scaleMax1.1");
		}
		else
		{
			if(ShopManaRecuCon != null)
			{
				ShopManaRecuCon.ShowCrystalPop();	
			}
			else if(PartyBossCon != null)
			{
				PartyBossCon.ShowBuyCrystalPop();
			}
		}
	}
	
	/// <summary>
	/// Only the shop owner is told of a normal close; with a party boss owner, the popup is only
	/// parked.
	/// </summary>
	void HidePopStart()
	{
		gameObject.transform.position = new Vector3(WaitUIPosX, gameObject.transform.position.y, gameObject.transform.position.z);
		
		if(m_bShowCrystalBuy == false)
		{			
			if(ShopManaRecuCon != null)
			{
				ShopManaRecuCon.ClickBack();				
			}
		}
	}
	
	private void StartTimeOut(float fTimeLimit)
	{
		m_fTimeOutTimeLimit = fTimeLimit;
		m_fStartTimeOutTime = 0.0f;
		m_bStartTimeOutCheck = true;
	}
	
	private void StopTimeOut()
	{
		m_fStartTimeOutTime = 0.0f;
		m_bStartTimeOutCheck = false;
	}
	
	private void RetryPopupCall()
	{
		m_bNodata = true;
		Page_StandBy.instance.Hide();		
		mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject,
                                           string.Empty, string.Empty, string.Empty,
                                           "ClickRetry_FromPopup", "ClickCancel_FromPopup");	
	}
	
	void CallServer_GoodsUseData()
	{		
		if(MyGood != null)
		{
			m_bNodata = false;
			
			StartTimeOut(30.0f);
			Page_StandBy.instance.Show();
			
			ServerManager.instance.SCall_UseManaCharge(gameObject, "Receive_GoodsResultData");
		}
	}
	
	void CallServer_GoodsUseDataRE()
	{		
		if(MyGood != null)
		{
			m_bNodata = true;
			
			StartTimeOut(30.0f);
			Page_StandBy.instance.Show();	
			ServerManager.instance.SCall_GameItemRE(gameObject, "Receive_GoodsResultData");
		}
	}
	
	void Receive_GoodsResultData(string result)
	{
		// Stopping the timer first keeps a late Update from raising the retry popup after a reply.
		StopTimeOut();
		
		if(result != string.Empty)
		{
			JsonData jsonSyncData = JsonMapper.ToObject(result);
			if(jsonSyncData["result"].ToString() == "1")
			{
				int nMemCrystal = CMFunction.GetJsonStringToInt(jsonSyncData["mem_data"]["mem_crystal"].ToString().Trim());	
				int nCurrMana = CMFunction.GetJsonStringToInt(jsonSyncData["mem_data"]["curr_mana"].ToString().Trim());
				
				Page_StandBy.instance.Hide();
				CMData.instance.mPlayerInfo.m_nCurrentCrystal = nMemCrystal;
				CMData.instance.UpdateMember_intValue("MEM_CRYSTAL", nMemCrystal);
				
				// SetIncMana runs before SetPlayerInfo once the new mana is stored.
				CMData.instance.mPlayerInfo.m_nCurrentMana = nCurrMana;	
				CMData.instance.UpdateMember_intValue("CURR_MANA", nCurrMana);	
					
				PlayerPanelControl.instance.SetIncMana();
				PlayerPanelControl.instance.SetPlayerInfo();
				
				if(ShopManaRecuCon != null)
				{
					ShopManaRecuCon.ClickBack();				
				}
				else if(PartyBossCon != null)
				{
					// The request path never sets the crystal-buy flag, so this takes the animated
					// close and parks the popup after 0.4 s.
					HidePop();
				}
				
			}
			else if(jsonSyncData["result"].ToString() == "0")
			{
				// The standby page stays up, and Receive_ResultLiteLogin repeats the request kind
				// chosen by m_bNodata.
				ServerManager.instance.CallServer_LiteLogin(gameObject, "Receive_ResultLiteLogin");
			}			
			else if(jsonSyncData["result"].ToString() == string.Empty)
			{
				m_bNodata = true;
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject,
		                                           string.Empty, string.Empty, string.Empty,
		                                           "ClickRetry_FromPopup", "ClickCancel_FromPopup");						
			}			
			else
			{			
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject,
		                                           string.Empty, string.Empty, string.Empty,
		                                           "ClickRetry_FromPopup", "ClickCancel_FromPopup");					
			}
		}
		else
		{
			m_bNodata = true;
			Page_StandBy.instance.Hide();
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject,
	                                           string.Empty, string.Empty, string.Empty,
	                                           "ClickRetry_FromPopup", "ClickCancel_FromPopup");			
		}
	}
	
	/// <summary>
	/// No timeout covers the login itself, because StopTimeOut ran when the "0" reply arrived.
	/// </summary>
	void Receive_ResultLiteLogin()
	{
		if(m_bNodata == false)
		{
			CallServer_GoodsUseData();
		}
		else
		{
			CallServer_GoodsUseDataRE();
		}	
	}
	
	void ClickRetry_FromPopup()
	{
		if(m_bNodata == false)
		{
			CallServer_GoodsUseData();
		}
		else
		{
			CallServer_GoodsUseDataRE();
		}	
	}
	
	/// <summary>
	/// Usually an animated close, since the request path never sets the crystal-buy flag.
	/// </summary>
	void ClickCancel_FromPopup()
	{
		HidePop();
	}
}
