    using UnityEngine;
    using System.Data;
	
	

	public class MenuQuickMenuPop : MonoBehaviour {
		public static MenuQuickMenuPop s_instance = null;
		
		public bool  m_bShow = false;
		
		public GameObject MainAni;
		
		public UILabel Contents = null;
		public UILabel ContentsBG = null;
	
		public float WaitUIPosX = 3000.0f;
		
		public GameObject ZalvanorBillingobj; 
		public string ZalvanorLogoutstr = string.Empty;
		public string ZalvanorBillingstr = string.Empty;
	
		public bool bInitOnce = true;
		public bool bInitNormalonce = true;
		
		public bool bSetBillstr = false;
				
		public GameObject LogoutYes = null;
		public GameObject LogoutNo = null;
		
		public Vector3 LogoutYesPos;
		public Vector3 logoutNoPos;
		public bool blogpos = false;
		public float flogpos = 0;
		
		public Vector3 NomalPosYes;
		public Vector3 NomalPosNo;
		
		public static MenuQuickMenuPop instance
		{
			get 
			{
				if( null == s_instance ) {
					s_instance = FindObjectOfType(typeof(MenuQuickMenuPop)) as MenuQuickMenuPop; 
					
					if( null == s_instance ) {
						Debug.Log( "Fail to get MenuQuickMenuPop Manager Instance" );
						
					}
				}
				
				return s_instance;
}
}
						  
		// Use this for initialization
		void Start () {				
	
	
	}
	
	// Update is called once per frame
	void Update () {
	  
	}
	
	public void ClickNoBTN() 
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		Invoke("HidePop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	public void ClickMyYesButton() 
	{
		zalvanor.instance.Jobind ();
		
		Destroy(ZalvanorBillingobj);
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		Invoke("HidePop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");		
	}
	
	
	void QuitDelay()
	{
		Application.Quit();
	}
	
	
	
	
	public void QuitZalvanor()
	{
		Debug.Log("Application.Quit()  =  Application.Quit() + SUCCESS");
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		ServerManager.instance.SCall_LogOut_zalvanor(null, string.Empty);
		
		dbAccess dba = dbAccess.instance;
		IDataReader dr = null;
		
		dr = dba.BasicQuery("DELETE FROM TBMB_MEMBER");
		dr = dba.BasicQuery("DELETE FROM TBMB_DOGAM");
		dr = dba.BasicQuery("DELETE FROM TBMB_FRIEND");
		dr = dba.BasicQuery("DELETE FROM TBMB_HERO");
		dr = dba.BasicQuery("DELETE FROM TBMB_MAILBOX");
		dr = dba.BasicQuery("DELETE FROM TBMB_MISSION");
		dr = dba.BasicQuery("DELETE FROM TBMB_QUEST");
		
		string strQuery = string.Format("UPDATE TBMB_OPTION SET GAME_TUTO='{0}',GAME_CLAUSE='{1}'", "Y", "N");
		dr = dba.BasicQuery(strQuery);	
		
		dr.Close();
		
	}
	
	public void StartZalvanor()
	{
		Debug.Log("Application.Quit()  =  Application.Quit() + SUCCESS");
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		ServerManager.instance.SCall_LogOut_zalvanor(null, string.Empty);
		
		dbAccess dba = dbAccess.instance;
		IDataReader dr = null;
		
		dr = dba.BasicQuery("DELETE FROM TBMB_MEMBER");
		dr = dba.BasicQuery("DELETE FROM TBMB_DOGAM");
		dr = dba.BasicQuery("DELETE FROM TBMB_FRIEND");
		dr = dba.BasicQuery("DELETE FROM TBMB_HERO");
		dr = dba.BasicQuery("DELETE FROM TBMB_MAILBOX");
		dr = dba.BasicQuery("DELETE FROM TBMB_MISSION");
		dr = dba.BasicQuery("DELETE FROM TBMB_QUEST");
		
		string strQuery = string.Format("UPDATE TBMB_OPTION SET GAME_TUTO='{0}',GAME_CLAUSE='{1}'", "N", "Y");
		dr = dba.BasicQuery(strQuery);	
		
		dr.Close();
		
	}
	
	public void ClickYesBTN()
	{	
		if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			QuitZalvanor();
		}
		
		
		if(ZalvanorLogoutstr == "YES")
		{
			QuitZalvanor();			
			
			#if UNITY_ANDROID && !UNITY_EDITOR
			  using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			  {
			  	using(AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			  	{
    		  		obj.Call("logout");
			  	}
			  }
			#endif			
				
			Invoke("QuitDelay", 1.0f);
		}
		else
		{
			SoundManager.instance.PlaySound("ClickNormal", false);
			
			ServerManager.instance.SCall_LogOut(null, string.Empty);
		
			Application.Quit();		
		}				
	}
	
	void ZalvanorLogout(string str)
	{
		ZalvanorLogoutstr = str;		
	}
	
	void ZalvanorBilling (string str)
	{
		ZalvanorBillingstr = str;		
	}
	
	public void ShowPop(bool isGame)
	{
		SoundManager_TW.instance.PlaySound_Kind(4, 4, false, 4);
		
		m_bShow = true;
		gameObject.transform.localPosition = new Vector3(0.0f, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
	
		MainAni.animation.Play("Appear_scaleMax1.1");
		

		if(!isGame)
		{
			Contents.text = CMData.instance.GetText(92214);
			ContentsBG.text = CMData.instance.GetText(92214);
		}
		else
		{
			Contents.text= CMData.instance.GetText(92232);
			ContentsBG.text = CMData.instance.GetText(92232);
		}
	
		if(ZalvanorLogoutstr == string.Empty)
		{
			foreach (Transform child in Contents.gameObject.transform.parent) 
			{
				if(child.name == "YesBTN")
				{
					foreach(Transform childofchild in child)
					{
						if(childofchild.name == "YesLabel" || childofchild.name == "YesLabelBG" )
						{
							childofchild.GetComponent<UILabel>().text = CMData.instance.GetText(91049);
						}
					}
				}
				if(child.name == "NoBTN")
				{
					foreach(Transform childofchild in child)
					{
						if(childofchild.name == "NoLabel" || childofchild.name == "NoLabelBG")
						{
							childofchild.GetComponent<UILabel>().text = CMData.instance.GetText(100405);
						}
					}
				}
			}
		}
		
		
		blogpos = true;
		flogpos = Time.time;
				
		if(ZalvanorLogoutstr == "YES" && ZalvanorBillingobj != null)
		{	
			ZalvanorBillingobj.SetActiveRecursively(true);
		}

		if(ZalvanorLogoutstr ==  "YES" && bSetBillstr == false)
		{
			Contents.text = CMData.instance.GetText(100403);
			ContentsBG.text = CMData.instance.GetText(100403);
			
			foreach (Transform child in Contents.gameObject.transform.parent) 
			{
				if(child.name == "YesBTN")
				{
					foreach(Transform childofchild in child)
					{
						if(childofchild.name == "YesLabel" || childofchild.name == "YesLabelBG" )
						{
							childofchild.GetComponent<UILabel>().text = CMData.instance.GetText(100404);
						}
					}
				}
				if(child.name == "NoBTN")
				{
					foreach(Transform childofchild in child)
					{
						if(childofchild.name == "NoLabel" || childofchild.name == "NoLabelBG")
						{
							childofchild.GetComponent<UILabel>().text = CMData.instance.GetText(100405);
						}
					}
				}
			}
		}
	}
	
	public void HidePop()
	{
		m_bShow = false;
		gameObject.transform.localPosition = new Vector3(WaitUIPosX, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
	
		bSetBillstr = false;
		
		
		if(ZalvanorLogoutstr == "YES" )
			ZalvanorLogoutstr = string.Empty;
		if(ZalvanorBillingstr == "YES")
			ZalvanorBillingstr = string.Empty;
		
	}
	}
