/*
 * Bridges the game to init, login, player-info and billing methods on the current Android
 * activity, and turns the text results that come back into flags and follow-up calls. Start runs
 * init and then a player-info request. Several Jo methods raise a pending flag before calling the
 * activity. The public result method consumes those flags in a fixed order and then hands the
 * string to ShowResults, which branches on its first three characters.
 */
using UnityEngine;

 public class zalvanor : MonoBehaviour
{

	/// <summary>
	/// Filled by the instance getter; if no object is found, it stays null and the failure is
	/// logged again on every access.
	/// </summary>
	static public zalvanor s_instance = null;
	static public zalvanor instance {
				get {
						if (null == s_instance) {
								s_instance = FindObjectOfType(typeof(zalvanor)) as zalvanor;
								if (null == s_instance) {
					Debug.Log ("Fail to get Page_Login Instance");
								}
						}
						return s_instance;
				}
	}
	public bool testbool = true;
	public bool bresultIn;
    public bool bPlayerGetInfo;
  //****enum
  public enum JOKIND
  {
    DEFAULT = 0,
    INIT = 1,
    LOGIN = 2,
    BIND = 3,
    PINFO = 4,
    BILL = 5,
    PURCHASE = 6,
    LOGOUT = 7,
  }
  /// <summary>
  /// Set to INIT by Joinit just before the init call.
  /// </summary>
  public JOKIND m_JoKind;
  //****************
	
  public int testcount;
  public bool testtoggle;
  public int LoginInfo;

  /// <summary>
  /// Pending-request flags: bjobill is cleared when result stores the billing reply in s_jobill,
  /// and bjopurchase is cleared by a 482 result.
  /// </summary>
  public bool bjoinit = false;
  public bool bjobill = false;
  public string s_jobill;
  public bool bjopurchase = false;
  public string s_jopurchase;
  public bool m_SuccessLogIn;
  public float m_Calltime;
  public bool bJoinitfirst = true;
  private bool btestinit = false;
  public string LoginInfostr = string.Empty;
  public string PlayerInfo = "default";
  public int KindLogin = 1;
  public string tempjoobjstr = string.Empty;
  //logout
  public bool m_bJoLogOut = false;
  //Test
  public bool TestInit = true;
  public bool TestLogin = true;
  //logoutresult
  public string LogOutInfo = string.Empty;
  //Check
  public bool bAndroid = false;
  public bool IsStateZeroOnce = false;
  //zalvanor check
  public bool bCheckZalvanorpay = false;
  public bool bCheckZalvanorpayResult = false;

  //PopUp_Sprite
  public UIAtlas one;
  public UIAtlas two;
  public UIAtlas three;
  public UIAtlas four;
  public UIAtlas five;
  public UIAtlas six;

  //result flags
  public bool zalvanor_200;
  public bool zalvanor_201;
  public bool zalvanor_202;
  public bool zalvanor_203;
  /// <summary>
  /// Set by a 407 code. The next result then re-calls member join if a nickname exists and a
  /// player-info request is pending.
  /// </summary>
  public bool zalvanor_binding;
  /// <summary>
  /// When true, the pending player-info reply triggers the main character selection call instead of
  /// only being stored.
  /// </summary>
  public bool bCallServer_MainCharSelect;
  /// <summary>
  /// Holds the Time.time of the latest 200 to 203 code.
  /// </summary>
  public float fLoadingflow;

  
	// Use this for initialization
	void Awake()
	{
	}
	
	/// <summary>
	/// Player info is requested right after init, without waiting for the init result.
	/// </summary>
	void Start ()
	{
    Joinit();
    JogetPlayerInfo();
	}

  /// <summary>
  /// The checks run in order, and each can clear flags that later checks read. For example, the
  /// binding branch clears bPlayerGetInfo, so both later player-info branches skip that same
  /// string. ShowResults always runs last and may start a new player-info request.
  /// </summary>
  public void result(string str)
  {
		Debug.Log("xxxxxx "+str);
		if (zalvanor_binding && CMData.instance.mPlayerInfo.m_sNickName != string.Empty && bPlayerGetInfo)
		{
			PlayerInfo = str;
			Page_Login.instance.gameObject.active = true;
			ServerManager.instance.SReCall_MemberJoin(CMData.instance.mPlayerInfo.m_sNickName, Page_Login.instance.gameObject, "Receive_ReMemberJoin");
			zalvanor_binding = false;
			bPlayerGetInfo = false;
			Debug.Log("binding " + str);
		}
		if (bPlayerGetInfo && !bCallServer_MainCharSelect)
		{
			PlayerInfo = str;
			bPlayerGetInfo = false;
			Debug.Log("yyy " + str);
		}
		if (bjobill)
		{
			s_jobill = str;
			bjobill = false;
		}
		// Both flags are set by earlier ShowResults calls, so this branch fires on the first
		// string after both codes have arrived.
		if (zalvanor_201 && zalvanor_202)
		{
			Page_Login.instance.gameObject.active = true;
			ServerManager.instance.SReCall_MemberJoin(CMData.instance.mPlayerInfo.m_sNickName, Page_Login.instance.gameObject, "Receive_ReMemberJoin");
			zalvanor_201 = false;
			zalvanor_202 = false;
		}
		if (bPlayerGetInfo && bCallServer_MainCharSelect)
		{
			PlayerInfo = str;
			Debug.Log("zzz " + str);
			Debug.Log("aftercharselect = " + PlayerInfo + "\n" + Page_SelectMainChar.instance.mSelectCharIndex.ToString() + "\n" + Page_SelectMainChar.instance.gameObject.name);
			ServerManager.instance.SCall_MainCharSelect(Page_SelectMainChar.instance.mSelectCharIndex, Page_SelectMainChar.instance.gameObject, "Receive_MainCharSelectComplete");
			bPlayerGetInfo = false;
			bCallServer_MainCharSelect = false;
			Debug.Log("aftercharselect2 = " + PlayerInfo + "\n" + Page_SelectMainChar.instance.mSelectCharIndex.ToString() + "\n" + Page_SelectMainChar.instance.gameObject.name);
		}
		ShowResults(str);
  }

  /// <summary>
  /// Needs a string of at least three characters, e.g. "482:...". Codes 200 to 203 set their flag,
  /// stamp fLoadingflow and request player info. A string can match only one prefix.
  /// </summary>
  void ShowResults(string str)
  {
		if (str.Substring(0, 3) == "200")
		{
			zalvanor_200 = true;
			fLoadingflow = Time.time;
			JogetPlayerInfo();
		}
		if (str.Substring(0, 3) == "201")
		{
			zalvanor_201 = true;
			fLoadingflow = Time.time;
			JogetPlayerInfo();
		}
		if (str.Substring(0, 3) == "202")
		{
			zalvanor_202 = true;
			fLoadingflow = Time.time;
			JogetPlayerInfo();
		}
		if (str.Substring(0, 3) == "203")
		{
			zalvanor_203 = true;
			fLoadingflow = Time.time;
			JogetPlayerInfo();
		}
		if (str.Substring(0, 3) == "482")
		{
			bCheckZalvanorpayResult = true;
			IABAndroidEventListener listener = new IABAndroidEventListener();
			string temptext = str;
			// The reply is split on colons, and its third field goes to the purchase event with
			// the item selected in the crystal shop, so "482:a:b" passes b.
			string[] temptext1 = temptext.Split(':');
			listener.purchaseSucceededEvent(ShopCrystalBuyControl.instance.m_sSelectItem, temptext1[2]);
			Debug.Log("temptext = " + temptext);
			Debug.Log("ShopCrystalBuyControl = " + temptext1[2]);
			Debug.Log("zalvanor payment = SUCCESS");
			Debug.Log("Android_Debugtest.instance.SelectItem = " + Android_Debugtest.instance.SelectItem);
			Debug.Log("temptext1[2] = " + temptext1[2]);
			bjopurchase = false;
			JogetPlayerInfo();
		}
		// Code 486 hides the standby page and starts billing again.
		if (str.Substring(0, 3) == "486")
		{
			Page_StandBy.instance.Hide();
			bCheckZalvanorpayResult = true;
			Jobilling();
		}
		// These codes only hide the standby page.
		if (str.Substring(0, 3) == "483" || str.Substring(0, 3) == "484" || str.Substring(0, 3) == "485" || str.Substring(0, 3) == "487" || str.Substring(0, 3) == "488")
		{
			Page_StandBy.instance.Hide();
		}
		// Code 407 arms binding; the re-join happens in result when the player-info reply arrives.
		if (str.Substring(0, 3) == "407")
		{
			zalvanor_binding = true;
			JogetPlayerInfo();
		}
  }

  void MyDebugLog()
  {
		Debug.Log("LogInfo : = " + LoginInfo);
		Debug.Log("LogInfostr : = " + LoginInfostr);
		Debug.Log("m_SuccessLogIn : = " + m_SuccessLogIn);
		Debug.Log("btestinit : = " + btestinit);
		Debug.Log("TestInit" + TestInit);
		Debug.Log("TestLogin" + TestLogin);
		Debug.Log("PlayerInfo" + PlayerInfo);
		Debug.Log("PlayerInfo" + PlayerInfo);
  }

  /// <summary>
  /// Turns the status prefix into LoginInfo, KindLogin and m_SuccessLogIn for the given kind. Codes
  /// without a case, and the kinds DEFAULT, PINFO and LOGOUT, leave all three unchanged. int.Parse
  /// throws on a non-numeric prefix. Under PURCHASE, a 201 sets LoginInfo to 202.
  /// </summary>
  void SwitchJoKind(string resultstr, JOKIND kind)
  {
		if (kind == JOKIND.BILL)
		{
			switch (int.Parse(resultstr.Substring(0, 3)))
			{
			case 200: LoginInfo = 200; KindLogin = 2; break;
			case 201: LoginInfo = 201; KindLogin = 2; break;
			case 202: LoginInfo = 202; KindLogin = 3; break;
			case 203: LoginInfo = 203; break;
			case 204: LoginInfo = 204; break;
			case 205: LoginInfo = 205; break;
			}
		}
		if (kind == JOKIND.BIND)
		{
			switch (int.Parse(resultstr.Substring(0, 3)))
			{
			case 200: LoginInfo = 200; KindLogin = 2; break;
			case 201: LoginInfo = 201; KindLogin = 2; break;
			case 202: LoginInfo = 202; KindLogin = 3; break;
			case 203: LoginInfo = 203; break;
			case 204: KindLogin = 2; break;
			case 205: KindLogin = 3; break;
			}
		}
		if (kind == JOKIND.INIT)
		{
			switch (int.Parse(resultstr.Substring(0, 3)))
			{
			case 200: LoginInfo = 200; m_SuccessLogIn = true; break;
			case 201: LoginInfo = 201; KindLogin = 2; m_SuccessLogIn = true; break;
			case 202: LoginInfo = 202; KindLogin = 3; m_SuccessLogIn = true; break;
			case 203: LoginInfo = 203; m_SuccessLogIn = true; break;
			}
		}
		if (kind == JOKIND.LOGIN)
		{
			switch (int.Parse(resultstr.Substring(0, 3)))
			{
			case 200: LoginInfo = 200; m_SuccessLogIn = true; KindLogin = 2; break;
			case 201: LoginInfo = 201; KindLogin = 2; m_SuccessLogIn = true; break;
			case 202: LoginInfo = 202; KindLogin = 3; m_SuccessLogIn = true; break;
			case 203: LoginInfo = 203; m_SuccessLogIn = true; break;
			}
		}
		if (kind == JOKIND.PURCHASE)
		{
			switch (int.Parse(resultstr.Substring(0, 3)))
			{
			case 200: LoginInfo = 200; m_SuccessLogIn = true; KindLogin = 2; break;
			case 201: LoginInfo = 202; m_SuccessLogIn = true; KindLogin = 2; break;
			case 202: LoginInfo = 202; m_SuccessLogIn = true; KindLogin = 3; break;
			case 203: LoginInfo = 203; m_SuccessLogIn = true; break;
			case 204: LoginInfo = 204; m_SuccessLogIn = true; break;
			case 205: LoginInfo = 205; m_SuccessLogIn = true; break;
			}
		}
  }

  void Update()
  {
  }

  /// <summary>
  /// Records the call time and the INIT kind and raises bjoinit, then calls init on the activity
  /// with the app key string.
  /// </summary>
  public void Joinit()
  {
		// The using blocks dispose the Java class and activity references after each call.
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				m_Calltime = Time.time;
				m_JoKind = JOKIND.INIT;
				bjoinit = true;
				activity.Call("init", "YOUR_APP_KEY");
			}
		}
  }

  public void Jologin()
  {
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				activity.Call("login");
			}
		}
  }

  public void Jobind()
  {
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				activity.Call("bind");
			}
		}
  }

  public void Jologout()
  {
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				activity.Call("logout");
			}
		}
  }

  public void JogetPlayerInfo()
  {
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// Raised before the call so that result treats the next reply as player info.
				bPlayerGetInfo = true;
				activity.Call("getPlayerInfo");
			}
		}
  }

  public void Jobilling()
  {
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// Raised before the call so that result stores the next reply in s_jobill.
				bjobill = true;
				activity.Call("billing", -1, "YOUR_APP_KEY");
			}
		}
  }

  /// <summary>
  /// funcname names the activity method to invoke, so the caller picks which purchase call runs;
  /// the other four arguments are passed through in order.
  /// </summary>
  public void Jopurchase(string funcname, string gamename, string itemname, int itemnum, int point)
  {
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				bjopurchase = true;
				activity.Call(funcname, gamename, itemname, itemnum, point);
			}
		}
  }
}
