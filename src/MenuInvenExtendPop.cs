/*
 * Confirmation popup that spends crystals to enlarge the hero inventory. It reports back to
 * whichever owner reference is set: a shop control or an inventory warning popup. SetInvenExtend
 * fills the message from the "IN_EX" good and plays the appear animation. Yes waits 0.4 s for the
 * disappear animation, then either sends the server request or, with no crystals, hands off to the
 * owner's crystal purchase popup. Each request arms a 30-second timeout polled in Update. The
 * reply handler updates player data or shows a retry popup, and m_bNodata decides whether a retry
 * resends the normal call or the SCall_GameItemRE call.
 */
using UnityEngine;
using System;
using LitJson;

public class MenuInvenExtendPop : MonoBehaviour {
		
	public UILabel YesBTN = null;
	public UILabel NoBTN = null;	
	public UILabel Contents = null;
	public UILabel ContentsBG = null;
	
	/// <summary>
	/// Set true when the popup is shown and false when a hide starts; this class only writes it.
	/// </summary>
	public bool m_bShow = false;
	
	/// <summary>
	/// Owner references. Every branch that routes back to an owner checks ShopInvenExtendCon first,
	/// so if both are set, the shop control wins.
	/// </summary>
	public ShopInvenExtendControl ShopInvenExtendCon = null;
	public InventoryWarringPop InvenWarring = null;
	
	/// <summary>
	/// X position the popup is parked at while hidden; ShowPop moves it back to 0.
	/// </summary>
	public float WaitUIPosX = 750.0f;
	
	/// <summary>
	/// Filled by SetInvenExtend. Both server calls do nothing while it is null, so a Yes before
	/// SetInvenExtend sends no request.
	/// </summary>
	GoodClass MyGood = null;
	
	#region TIMEOUT
	public Obj_Popup mObj_ServerCallErrorPopup;
	public GameObject MainAni;

	/// <summary>
	/// Set by Yes when the crystal balance is zero. It makes HidePop open the owner's crystal
	/// purchase popup instead of the normal close. SetInvenExtend clears it.
	/// </summary>
	bool m_bShowCrystalBuy = false;
	
	/// <summary>
	/// Elapsed seconds since the last StartTimeOut; Update only adds to it while
	/// m_bStartTimeOutCheck is true.
	/// </summary>
	float m_fStartTimeOutTime;
	float m_fTimeOutTimeLimit = 30.0f;
	bool m_bStartTimeOutCheck = false;
	
	/// <summary>
	/// False after the normal request is sent. True after a timeout, an empty reply, an empty
	/// result code or an SCall_GameItemRE request. A reply with any other unknown code leaves it
	/// unchanged.
	/// </summary>
	bool m_bNodata = false;
	#endregion
	
	
	// Use this for initialization
	void Start () {
		
		YesBTN.font = GameManager.instance.MainFont; 
		NoBTN.font = GameManager.instance.MainFont; 
		
		YesBTN.text = CMData.instance.GetText(91001);
		NoBTN.text = CMData.instance.GetText(91002);		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(m_bStartTimeOutCheck == true)
		{
			// With the 30 s limit at 60 fps, about 1800 frames pass before the retry popup.
			// StopTimeOut runs first so the popup is raised once, not every later frame.
			m_fStartTimeOutTime += Time.deltaTime;
			if(m_fStartTimeOutTime >= m_fTimeOutTimeLimit)
			{
				StopTimeOut();
				
				RetryPopupCall();
			}
		}
	}
	
	public void SetInvenExtend() 
	{
		m_bShow = true;
		m_bShowCrystalBuy = false;
		
		MainAni.animation.Play("Appear_scaleMax1.1");
		
		MyGood = ShopManager.instance.GetGoodItem("IN_EX");
	
		// Three lines: the crystal cost from m_nGD_Crystal, the slot gain from m_nGD_Value, then
		// the current maximum inventory in parentheses.
		Contents.text = string.Format(CMData.instance.GetText(92012), MyGood.m_nGD_Crystal.ToString()) + "\n" + 
						string.Format(CMData.instance.GetText(92033), MyGood.m_nGD_Value.ToString()) + "\n(" + CMData.instance.GetText(92034) + " " + 
						CMData.instance.mPlayerInfo.m_nMaxHeroInven.ToString()+ CMData.instance.GetText(90059) + ")";
		ContentsBG.text = Contents.text;
		
		YesBTN.font = GameManager.instance.MainFont; 
		NoBTN.font = GameManager.instance.MainFont; 
		
		YesBTN.text = CMData.instance.GetText(91001);
		NoBTN.text = CMData.instance.GetText(91002);
		
		// Only direct children of the label's parent are searched. The match is assumed to carry a
		// UILabel, since GetComponent's result is used unchecked.
		foreach (Transform child in YesBTN.transform.parent) 
		{
			if(child.name == "YesLabelBG")
			{
				child.GetComponent<UILabel>().font = GameManager.instance.MainFont;
				child.GetComponent<UILabel>().text = CMData.instance.GetText(91001);
			}
		}
		
		foreach (Transform child in NoBTN.transform.parent) 
		{
			if(child.name == "NoLabelBG")
			{
				child.GetComponent<UILabel>().font = GameManager.instance.MainFont;
				child.GetComponent<UILabel>().text = CMData.instance.GetText(91002);
			}
		}
	}
	
	public void ClickNoBTN() 
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		HidePop();
	}
	
	/// <summary>
	/// Closes without telling either owner, unlike HidePop, which leads to ClickBack or
	/// SetInventoryWarring.
	/// </summary>
	public void BackInvenExtend()
	{
		m_bShow = false;
		Invoke("BackInvenExtendStart", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	void BackInvenExtendStart()
	{
		gameObject.transform.position = new Vector3(WaitUIPosX, gameObject.transform.position.y, gameObject.transform.position.z);
	}
	
	public void ClickYesBTN() 
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		// The crystal check and the request are deferred to ClickYesStart, 0.4 s later.
		Invoke("ClickYesStart", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	void ClickYesStart()
	{
		m_bShow = false;
		
		// Only a positive balance is required here; the good's price is not compared, so the
		// server's reply decides the outcome.
		if(CMData.instance.mPlayerInfo.m_nCurrentCrystal > 0)
		{	
			CallServer_GoodsUseData();
		}
		else
		{
			m_bShowCrystalBuy = true;
			// With the flag set, HidePop skips its own disappear animation, which ClickYesBTN
			// already started.
			HidePop();
		}
	}
	
	public void ShowPop()
	{
		m_bShow = true;
		gameObject.transform.position = new Vector3(0.0f, gameObject.transform.position.y, gameObject.transform.position.z);
	}
	
	/// <summary>
	/// Normal route: animate out, then HidePopStart parks the popup and notifies the owner.
	/// Crystal-buy route with a shop owner: ShowCrystalPop is opened and the popup is not moved.
	/// With a warning-popup owner, the flag is cleared first, so the immediate HidePopStart parks
	/// the popup and calls SetInventoryWarring.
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
			if(ShopInvenExtendCon != null)
			{
				ShopInvenExtendCon.ShowCrystalPop();	
			}
			else if(InvenWarring != null)
			{
				m_bShowCrystalBuy = false;
				HidePopStart();
			}
		}
	}
	
	void HidePopStart()
	{
		gameObject.transform.position = new Vector3(WaitUIPosX, gameObject.transform.position.y, gameObject.transform.position.z);
		
		if(m_bShowCrystalBuy == false)
		{
			if(ShopInvenExtendCon != null)
			{
				ShopInvenExtendCon.ClickBack();	
			}
			else if(InvenWarring != null)
			{
				InvenWarring.SetInventoryWarring();
			}			
		}
	}
	
	/// <summary>
	/// Resets the elapsed time on every call, so each retry gets a full new window.
	/// </summary>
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
	
	/// <summary>
	/// Setting m_bNodata makes Retry use SCall_GameItemRE. The two callback names are passed as
	/// strings and must stay in step with the methods of this class.
	/// </summary>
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
			// The reply arrives by name at Receive_GoodsResultData on this gameObject.
			ServerManager.instance.SCall_UseInvenExtend(gameObject, "Receive_GoodsResultData");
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
		// Stopping the timer first keeps a late Update from raising the retry popup over a reply
		// that already arrived.
		StopTimeOut();
		
		if(result != string.Empty)
		{
			JsonData jsonSyncData = JsonMapper.ToObject(result);
			if(jsonSyncData["result"].ToString() == "1")
			{
				// Both values are trimmed strings parsed by CMFunction, then written to the
				// in-memory player info and through UpdateMember_intValue.
				int nMemCrystal = CMFunction.GetJsonStringToInt(jsonSyncData["mem_data"]["mem_crystal"].ToString().Trim());	
				int nInvenSize = CMFunction.GetJsonStringToInt(jsonSyncData["mem_data"]["inven_size"].ToString().Trim());
				
				Page_StandBy.instance.Hide();
				CMData.instance.mPlayerInfo.m_nCurrentCrystal = nMemCrystal;
				CMData.instance.UpdateMember_intValue("MEM_CRYSTAL", nMemCrystal);
				
				CMData.instance.mPlayerInfo.m_nMaxHeroInven = nInvenSize;	
				CMData.instance.UpdateMember_intValue("INVEN_SIZE", nInvenSize);	
					
				PlayerPanelControl.instance.SetPlayerInfo();
				
				// The shop owner gets m_bGoInven set before ClickBack; the warning popup owner
				// gets GoInven.
				if(ShopInvenExtendCon != null)
				{
					ShopInvenExtendCon.m_bGoInven = true;
					ShopInvenExtendCon.ClickBack();	
				}
				else if(InvenWarring != null)
				{
					InvenWarring.GoInven();
				}
			}
			else if(jsonSyncData["result"].ToString() == "0")
			{
				// The standby page stays up. Receive_ResultLiteLogin then repeats whichever
				// request kind m_bNodata selects.
				ServerManager.instance.CallServer_LiteLogin(gameObject, "Receive_ResultLiteLogin");
			}		
			else if(jsonSyncData["result"].ToString() == "-13")
			{
				Page_StandBy.instance.Hide();
				
				if(ShopInvenExtendCon != null)
				{
					// The flag passed tells MaxInvenOverPop which owner kind opened it: true for
					// the shop, false for the warning popup.
					MaxInvenOverPop.instance.ShowPop(true);
				}
				else if(InvenWarring != null)
				{
					MaxInvenOverPop.instance.ShowPop(false);
				}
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
	/// No timeout is armed for the login itself, because StopTimeOut ran when the "0" reply
	/// arrived.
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
	/// The request path never sets the crystal-buy flag, so this usually takes the animated close
	/// and notifies the owner.
	/// </summary>
	void ClickCancel_FromPopup()
	{
		HidePop();
	}
}
