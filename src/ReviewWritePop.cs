/*
 * Runs a review prompt in two panels on one object. ShowReviewPopup activates it and scales in the
 * question panel; BTN_YES opens a store page chosen by CMDefineData.IapState and reports the
 * review to the server, while BTN_NO closes it. Each button starts a disappear animation and
 * invokes its completion method by name 0.4 seconds later. The server call arms a timeout counted
 * in Update, and ServerManager and Obj_Popup call back into Receive_ReviewData and the retry and
 * cancel handlers by name, so those names must stay as they are.
 */
using UnityEngine;
using LitJson;

public class ReviewWritePop : MonoBehaviour {
	
	public GameObject ReviewWriteOK;
	public GameObject ReviewWriteCon;
	
	public UILabel ReviewWriteOK_Contents;
	public UILabel ReviewWriteOK_ContentsBG;
	public UILabel ReviewWriteCon_Contents;
	public UILabel ReviewWriteCon_ContentsBG;
	public UILabel ReviewWriteCon_Contents2;
	public UILabel ReviewWriteCon_ContentsBG2;
	public FriendAddMercRewardPop FriendAddMercReward;
		
	public Obj_Popup mObj_ServerCallErrorPopup;
	
	/// <summary>
	/// Seconds since StartTimeOut; it advances only while m_bStartTimeOutCheck is set.
	/// </summary>
	private float m_fStartTimeOutTime;
	private bool m_bStartTimeOutCheck = false;
	
	public float WaitUIPosX = 900.0f;
	/// <summary>
	/// StartTimeOut overwrites this limit on every server call.
	/// </summary>
	private float m_fTimeOutTimeLimit = 30f;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_bStartTimeOutCheck)
		{
			m_fStartTimeOutTime += Time.deltaTime;
			// Stopping before the error popup makes the timeout fire once per call rather than
			// every frame after the limit.
			if(m_fStartTimeOutTime >= m_fTimeOutTimeLimit)
			{
				StopTimeOut();
				RetryPopupCall();
			}
		}
	}
	
	public void ShowReviewPopup()
	{
		
		gameObject.SetActiveRecursively(true);

		transform.position = new Vector3(0.0f, 0.0f, 100.0f);

		ReviewWriteOK.transform.localPosition = new Vector3(0f, 0f, -110);
		// Both panels start at zero scale, so only the question panel appears now; the OK panel
		// stays hidden until ShowReviewOK plays its animation.
		ReviewWriteOK.transform.localScale = new Vector3(0f,0f,1f);
		ReviewWriteCon.transform.localPosition = new Vector3(0f, 0f, -110f);
		ReviewWriteCon.transform.localScale = new Vector3(0f,0f,1f);
		ReviewWriteCon.animation.Play("Appear_scaleMax1.1");
		
		ReviewWriteCon_Contents.text = CMData.instance.GetText(92097);
		ReviewWriteCon_ContentsBG.text = CMData.instance.GetText(92097);
		
		ReviewWriteCon_Contents2.text = CMData.instance.GetText(92098);
		ReviewWriteCon_ContentsBG2.text = CMData.instance.GetText(92098);
		

	}

	public void ShowReviewOK(int nGold, int nHonor)
	{

		ReviewWriteOK.animation.Play("Appear_scaleMax1.1");
		// With nGold 100 and nHonor 20, text 92099 receives a line break, text 90031 and " 100 , "
		// as its first argument, and text 90049, " 20" and a line break as its second.
		string sHaveGold = CMData.instance.GetText(90031) + " " + nGold.ToString() + " , ";
		string sHaveHonor = CMData.instance.GetText(90049) + " " + nHonor.ToString() +"\n";
		string sString = string.Format(CMData.instance.GetText(92099), "\n" + sHaveGold, sHaveHonor);

		ReviewWriteOK_Contents.text = sString;
		ReviewWriteOK_ContentsBG.text = sString;
	}
	
	
	public void BTN_OK()
	{
		SoundManager.instance.PlaySound ("ClickNormal", false);
		Invoke("OKComplete",0.4f);
		ReviewWriteOK.animation.Play("DisAppear_scaleMax1.1");
	}

	public void BTN_NO()
	{
		SoundManager.instance.PlaySound ("ClickNormal", false);
		Invoke("NoComplete",0.4f);
		ReviewWriteCon.animation.Play("DisAppear_scaleMax1.1");
	}
	
	void OKComplete()
	{
		FriendAddMercReward.gameObject.SetActiveRecursively(true);
		FriendAddMercReward.SettFriendAddMercRewardPop();
		transform.position = new Vector3(WaitUIPosX, 0f, 100.0f);
		
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Closes in the same way as OKComplete, so declining still opens the reward popup.
	/// </summary>
	void NoComplete()
	{
		FriendAddMercReward.gameObject.SetActiveRecursively(true);
		FriendAddMercReward.SettFriendAddMercRewardPop();
		transform.position = new Vector3(WaitUIPosX, 0f, 100.0f);
		
		gameObject.SetActiveRecursively(false);
	}
	
	public void BTN_YES()
	{
		SoundManager.instance.PlaySound ("ClickNormal", false);
		Invoke("YesComplete",0.4f);
		ReviewWriteCon.animation.Play("DisAppear_scaleMax1.1");
	}
	
	void YesComplete()
	{
		// Any other IapState opens no page, but the review is still reported.
		switch(CMDefineData.IapState)
		{
		case CMDefineData.IAP_STATE.IAP_GOOGLE:
			Application.OpenURL("market://details?id=com.example.game");
			break;
		case CMDefineData.IAP_STATE.IAP_TSTORE:
			Application.OpenURL("tstore://PRODUCT_VIEW/0000000000/1");
			break;
		}
		
		CallServer_ReviewData();
	}
	
	/// <summary>
	/// The counter is reset so that a retry gets a full time limit.
	/// </summary>
	void StartTimeOut(float fTimeLimit)
	{
		m_fTimeOutTimeLimit = fTimeLimit;
		m_fStartTimeOutTime = 0f;
		m_bStartTimeOutCheck = true;
	}

	void StopTimeOut()
	{
		m_fStartTimeOutTime = 0f;
		m_bStartTimeOutCheck = false;
	}
	
	void RetryPopupCall()
	{
		Page_StandBy.instance.Hide();
		mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062),gameObject,string.Empty,string.Empty,string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
	}
	
	void CallServer_ReviewData()
	{
		StartTimeOut(30f);
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_ReviewData(gameObject, "Receive_ReviewData");
	}
	
	void Receive_ReviewData(string result)
	{
		StopTimeOut();
	
		// An empty reply shows the error popup. Result "1" is success, "-11" closes as OK does,
		// and "0" logs in again and then re-sends the call, with the standby page left shown in
		// between. Any other result shows the error popup.
		if (result != string.Empty)
		{
		JsonData jdResult = JsonMapper.ToObject(result);
		
			if (jdResult["result"].ToString() == "1")
			{
				// The evt values are only the reward shown in the OK panel; mem_gold and
				// honor_point replace the player's totals.
				int nEvt_gold = CMFunction.GetJsonStringToInt(jdResult["code_data"]["evt_gold"].ToString().Trim());
				int nEvt_point = CMFunction.GetJsonStringToInt(jdResult["code_data"]["evt_point"].ToString().Trim());
				
				CMData.instance.mPlayerInfo.m_nCurrentGold = CMFunction.GetJsonStringToInt(jdResult["rmem_data"]["mem_gold"].ToString().Trim());
				CMData.instance.mPlayerInfo.m_nHonorPoint = CMFunction.GetJsonStringToInt(jdResult["rmem_data"]["honor_point"].ToString().Trim());
				CMData.instance.mPlayerInfo.m_isReview = true;
				PlayerPanelControl.instance.SetPlayerInfo();
				Page_StandBy.instance.Hide();
				ShowReviewOK(nEvt_gold, nEvt_point);
	
				
			}
			else if(jdResult["result"].ToString() == "-11")
			{
				Page_StandBy.instance.Hide();
				OKComplete();
			}
			else if(jdResult["result"].ToString() == "0")		
			{
				ServerManager.instance.CallServer_LiteLogin(gameObject, "Receive_ResultLiteLogin");
			}
			else
			{
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062),gameObject,string.Empty,string.Empty,string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
			}

		}
		else
		{
			Page_StandBy.instance.Hide();
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062),gameObject,string.Empty,string.Empty,string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
		}	
	}
	
	void Receive_ResultLiteLogin()
	{
		CallServer_ReviewData();
	}

	void ClickRetry_FromPopup()
	{
		CallServer_ReviewData();
	}
	
	void ClickCancel_FromPopup()
	{
		// Cancelling closes through OKComplete, so the reward popup still opens.
		OKComplete();
	}	
	

}
