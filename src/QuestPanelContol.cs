/*
 * Runs the quest list page for the selected mission. A pool of row buttons is made once in Awake,
 * filled after the server middle-login reply, and slid in from or out to the right in FixedUpdate.
 * ClickQuestSelect, ClickBack and StartSceneOutAni each start the slide-out and record the exit
 * route in m_bNextPage and m_bMainNenuBTN. NextPage later reads these flags to open the mercenary
 * list, a mission list or the previous page.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestPanelContol : MonoBehaviour {
	
	public UnityEngine.Vector3 TitleBarPos = new Vector3(0, 395, 0);
	public UnityEngine.Vector3 TitleLabelPos = new Vector3(-240, 395, 0);
	
	/// <summary>
	/// Pool size, and so the most rows that can be laid out, since each quest takes the pooled
	/// button at its own index.
	/// </summary>
	public int MaxButtonDummy = 5;
	public GameObject QuestListBTN;
	private List<GameObject> DummyBTNList = new List<GameObject>();
	/// <summary>
	/// Parking position; ResetQuestPanelUI returns every pooled button here.
	/// </summary>
	private Vector3 DummyPos = new Vector3(0, 1000, 0);
	
	/// <summary>
	/// Panel x while hidden; SetQuestPanelUI moves the panel back to x 0.
	/// </summary>
	public float WaitUIPosX = 900;
		
	private GameObject mPrePageObjPointer = null;
	
	public MercenaryPanelControl MercPanel = null;
	public MissionListPanelControl MissionListPan = null;
	public SpecialMissionListPanelControl SPMissionListPan = null;
	
	private List<QuestClass> listQuest = new List<QuestClass>(); 
	
	/// <summary>
	/// True only when a quest pick started the slide-out, so NextPage goes on to the mercenary
	/// list.
	/// </summary>
	private bool m_bNextPage = false;

	/// <summary>
	/// Slide target x for each pooled button, index-aligned with DummyBTNList and refilled before
	/// every slide.
	/// </summary>
	private List<float> fCurrentSlidetPosX = new List<float>(); 
	public float SlideAniSpeed = 10.0f;
	
	/// <summary>
	/// Row spacing; with the first row at local y 255 and spacing 150, rows sit at 255, 105, -45,
	/// -195 and -345.
	/// </summary>
	public float m_fButtonListHeight = 150.0f;
	
	// page label
	public UILabel TitleText;
	public UILabel TitleTextBG;
	
	private bool m_bInPage  = false;
	private bool m_bOutPage  = false;
	private bool m_bShow  = false;
	/// <summary>
	/// Set only by StartSceneOutAni; makes NextPage hand control to mPrePageObjPointer instead of a
	/// mission list.
	/// </summary>
	private bool m_bMainNenuBTN = false;
	
	public NoEnterManaPop NoEnterManaCon = null;
	
	// instance 
	public static QuestPanelContol s_instance = null;
	public static QuestPanelContol instance
	{
		get
		{
			// Finds the panel once and caches it; if none exists it logs and returns null.
			if(null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(QuestPanelContol)) as QuestPanelContol;
				if(null == s_instance)
				{
					Debug.Log("Fail to get QuestPanelContol Manager Instance");
				}
			}	
			
			return s_instance;
		}
	}
	
	// Use this for initialization
	void Awake () {
		CreateDummyList();
	}
	
	// Use this for initialization
	void Start () {
	}
	
	void FixedUpdate()
	{
		if(m_bShow == true)
		{
			if(UIManager.instance.bShowPopUp == false)
			{
				
				if(Input.GetKeyDown(KeyCode.Escape))
				{
					
				}
				
			}
			if(m_bInPage == true)
			{
				for(int count = 0; count < DummyBTNList.Count; ++count)
				{
					// Each physics step moves a button by Time.deltaTime*SlideAniSpeed of its
					// remaining gap. With a 0.02 s step and speed 10 that is 20%, so a 750 unit
					// gap shrinks to 600, then 480.
					DummyBTNList[count].transform.position = new Vector3(Mathf.Lerp(DummyBTNList[count].transform.position.x, fCurrentSlidetPosX[count], Time.deltaTime*this.SlideAniSpeed), DummyBTNList[count].transform.position.y, DummyBTNList[count].transform.position.z );
				}
					
				// Only the first button is tested. Once it is within 2 units, every button snaps
				// to its exact target, because the easing alone never quite reaches it.
				if(DummyBTNList[0].transform.position.x <= fCurrentSlidetPosX[0] + 2.0f)
				{
					for(int count = 0; count < DummyBTNList.Count; ++count)
					{
						DummyBTNList[count].transform.position = new Vector3(fCurrentSlidetPosX[count], DummyBTNList[count].transform.position.y, DummyBTNList[count].transform.position.z );
					}
					m_bInPage = false;
				}
				
			}
			
			if(m_bOutPage == true)
			{
				for(int count = 0; count < DummyBTNList.Count; ++count)
				{
					DummyBTNList[count].transform.position = new Vector3(Mathf.Lerp(DummyBTNList[count].transform.position.x, fCurrentSlidetPosX[count], Time.deltaTime*this.SlideAniSpeed), DummyBTNList[count].transform.position.y, DummyBTNList[count].transform.position.z );
				}
								
				if(DummyBTNList[0].transform.position.x >= fCurrentSlidetPosX[0] - 2.0f)
				{
					for(int count = 0; count < DummyBTNList.Count; ++count)
					{
						DummyBTNList[count].transform.position = new Vector3(fCurrentSlidetPosX[count], DummyBTNList[count].transform.position.y, DummyBTNList[count].transform.position.z );
					}
					m_bOutPage = false;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
	
	private string mMenuName;
	
	public void SetMenu(string menu)
	{	
		mMenuName = menu;	
	}
	
	public void ChangePage()
	{
		// Dispatches on the name stored by SetMenu; any other name does nothing. The play entry
		// reopens the special or normal mission list, depending on UIManager's flag.
		if(mMenuName == "gomainpage_home")
		{
			Page_Home.instance.SetMenu("title");
		}
		else if(mMenuName == "gomainpage_play")
		{
			if(UIManager.instance.m_bCurrentSpecialMission)
			{
				SpecialMissionListPanelControl.instance.SetMenu(mMenuName);	
				SpecialMissionListPanelControl.instance.ShowIn(true);
			}
			else
			{
				MissionListPanelControl.instance.SetMenu(mMenuName);	
				MissionListPanelControl.instance.ShowIn(true);
			}
		}
		else if(mMenuName == "gomainpage_hero")
		{
			Page_CommonMenuBtnList.instance.SetMenu("title");
		}
		else if(mMenuName == "gomainpage_shop")
		{
			Page_CommonMenuBtnList.instance.SetMenu("shop");
		}
		else if(mMenuName == "gomainpage_gacha")
		{
			Page_Gacha.instance.SetMenu("title");
		}
		else if(mMenuName == "gomainpage_etc")
		{
			Page_ETC.instance.SetMenu("title");
		}
		else if(mMenuName == "gomainpage_mail")
		{
			Page_MailBox.instance.SetMenu("title");
		}
		else if(mMenuName == "gomainpage_friend")
		{
			Page_FriendList.instance.SetMenu("title");
		}
	}
	
	
	public void CreateDummyList()
	{
		// Runs from Awake, so the pool exists before RecvMiddleData fills it. Each copy is
		// parented to this panel and its click is routed to ClickQuestSelect.
		for(int count = 0; count < MaxButtonDummy; ++count)
		{
			GameObject DummyBTN = (GameObject)Instantiate(QuestListBTN, DummyPos, this.transform.rotation);
			DummyBTN.transform.parent = this.transform; //child of SCM
			
			
			UIButtonMessage message = DummyBTN.GetComponent("UIButtonMessage") as UIButtonMessage;
			message.target = this.gameObject;
			message.functionName = "ClickQuestSelect";
			
			
			DummyBTNList.Add(DummyBTN);
		}
	} 
	
	
	public void SetQuestPanelUI()
	{	
		// Loads the player's quest list for the selected mission, shows the panel at x 0 with the
		// standby page, then waits. The rows are built only when the server calls RecvMiddleData
		// by name.
		PageManager.instance.SetNowPageName("QuestPanel");
		
		dbAccess database = dbAccess.instance;
		database.GetMyQuestList(UIManager.instance.m_nSelectMissionNum);
	
		m_bShow = true;
		
		
		this.transform.position = new Vector3(0, this.transform.position.y, this.transform.position.z);
		
		this.gameObject.SetActiveRecursively(true);
		
		Page_StandBy.instance.Show();
		
		ServerManager.instance.CallServer_MiddleLogin(this.gameObject, "RecvMiddleData");	//	서버로 부터 미들 데이터를 받는다
	}
	
	//실질적 초기화 설정 
	public void RecvMiddleData()
	{
		// Hides the standby page, clears any earlier quest-pick route and the no-mana popup, and
		// registers this panel as the current page.
		Page_StandBy.instance.Hide();
		
		m_bNextPage = false;
		
		NoEnterManaCon.HidePop();
		
		PageManager.instance.SetNowPageObjectPointer(this.gameObject);
		

		MissionClass mission = MissionQuestManager.instance.GetMission(UIManager.instance.m_nSelectMissionNum);
		// Page Title
		TitleText.text = CMData.instance.GetText(mission.m_nNameSQ);
		TitleTextBG.text = TitleText.text;
		
		float fposX = 0.0f;
		float fposY = 255.0f;
		
		
		listQuest.Clear();
		
		MissionQuestManager.instance.GetQuestSetting(listQuest, UIManager.instance.m_nSelectMissionNum);
		
		// Buttons past the quest count are not moved here.
		for(int count = 0; count < listQuest.Count; ++count)
		{
			DummyBTNList[count].transform.localPosition = new Vector3(fposX, fposY - (count)*m_fButtonListHeight, -97.0f);
			
			UIButtonMessage message = DummyBTNList[count].GetComponent("UIButtonMessage") as UIButtonMessage;
			message.target = this.gameObject;
			message.functionName = "ClickQuestSelect";
			
			QuestListBTNControl btnsetting = DummyBTNList[count].GetComponent("QuestListBTNControl") as QuestListBTNControl;
			btnsetting.SetQuest(listQuest[count]);
			
			// The button name carries the quest id, which ClickQuestSelect parses back to find the
			// quest.
			DummyBTNList[count].name = listQuest[count].m_nQST_SQ.ToString();
		}
		
		fCurrentSlidetPosX.Clear();
		//////////////Slide Button
		for(int count = 0; count < DummyBTNList.Count; ++count)
		{
			// Each laid-out x becomes the slide target, and the button is pushed 750 units right
			// so FixedUpdate slides it back in.
			fCurrentSlidetPosX.Add(DummyBTNList[count].transform.position.x);

			DummyBTNList[count].transform.position = new Vector3( (DummyBTNList[count].transform.position.x + 750.0f), DummyBTNList[count].transform.position.y, DummyBTNList[count].transform.position.z ); 

		}
		this.gameObject.animation.Play("QuestIn");
		m_bInPage = true;
	}
	
	public void ResetQuestPanelUI()
	{
		m_bShow = false;
		
		m_bOutPage = false;
		m_bInPage = false;
		
		for(int count = 0; count < MaxButtonDummy; ++count)
		{
			DummyBTNList[count].transform.localPosition = DummyPos;
		}
	}
	
	
	public void ClickQuestSelect(GameObject obj)
	{	
		SoundManager.instance.PlaySound("ClickNormal");
		int nQuestNum = int.Parse(obj.gameObject.name);
		QuestClass quest = MissionQuestManager.instance.GetQuest(nQuestNum);
		
		
		// Only type "S" missions are checked against mana.
		MissionClass mission = MissionQuestManager.instance.GetMission(quest.m_nMIS_SQ);
		if(mission.m_sType == "S")	// 이벤트 미션일 경우
		{
			EventMissionClass eventmiss = MissionQuestManager.instance.GetEventMission(quest.m_nMIS_SQ);
			// 이벤트 마나가 있으면 적용
			if(eventmiss != null)
			{
				// The cost is m_nEnterMana when positive, else m_nUseMana. A cost above m_nMaxMana
				// shows the popup and returns before any state changes; for example, cost 30
				// against max 25 blocks entry.
				if( eventmiss.m_nEnterMana > 0)
				{
					if( eventmiss.m_nEnterMana > CMData.instance.mPlayerInfo.m_nMaxMana)
					{
						NoEnterManaCon.ShowPop();
						return;
					}
				}
				else 
				{
					if(quest.m_nUseMana > CMData.instance.mPlayerInfo.m_nMaxMana)
					{
						NoEnterManaCon.ShowPop();
						return;
					}
				}
			}
			else 
			{
				if(quest.m_nUseMana > CMData.instance.mPlayerInfo.m_nMaxMana)
				{
					NoEnterManaCon.ShowPop();
					return;
				}
			}
			
		}
		
		
		m_bMainNenuBTN = false;		// 메인 페이지로 돌아가는 버튼
		
		UIManager.instance.m_nSelectQuestNum = nQuestNum;
		
		
		fCurrentSlidetPosX.Clear();
		//////////////Slide Button
		for(int count = 0; count < DummyBTNList.Count; ++count)
		{
			// Targets lie 750 units right of the current positions, mirroring the slide-in offset.
			fCurrentSlidetPosX.Add(DummyBTNList[count].transform.position.x + 750.0f);  
		}
		
		m_bOutPage = true;
		
		this.gameObject.animation.Play("QuestOut");
        m_bNextPage = true;
		
	}
	
	public void ClickBack()
	{	
		SoundManager.instance.PlaySound("ButtonBack");
		
		fCurrentSlidetPosX.Clear();
		//////////////Slide Button
		for(int count = 0; count < DummyBTNList.Count; ++count)
		{
			fCurrentSlidetPosX.Add(DummyBTNList[count].transform.position.x + 750.0f); 
		}
		
		m_bMainNenuBTN = false;
		
		m_bOutPage = true;
		
		this.gameObject.animation.Play("QuestOut");
        // Same slide-out as a quest pick, but with m_bNextPage false so NextPage returns to a
        // mission list.
        m_bNextPage = false;
	}
	
	
	public void NextPage()
	{
		// Every branch parks the panel at WaitUIPosX, resets it and deactivates it. Without a
		// quest pick it also closes the no-mana popup. With m_bMainNenuBTN set, it tells the
		// stored previous page to register this panel and play its own entry.
		if(m_bNextPage == true)
		{
			MercPanel.ShowMercenaryListUI();
			
			this.transform.position = new Vector3(WaitUIPosX, this.transform.position.y, this.transform.position.z);
			
			
			ResetQuestPanelUI();
			
			this.gameObject.SetActiveRecursively(false);
		}
		else
		{
			this.transform.position = new Vector3(WaitUIPosX, this.transform.position.y, this.transform.position.z);
		
			ResetQuestPanelUI();
			
			if(NoEnterManaCon.m_bShow)
			{
				NoEnterManaCon.HidePop();
			}
			
			if(m_bMainNenuBTN == false)
			{
				if(UIManager.instance.m_bCurrentSpecialMission)
				{
					SPMissionListPan.ShowMission();
				}
				else
				{
					MissionListPan.ShowMission();
				}
			}
			else
			{
				if(mPrePageObjPointer != null)
				{
					mPrePageObjPointer.SendMessage("SetPrePageObjPointer", this.gameObject);
					mPrePageObjPointer.SendMessage("StartSceneInAni");
				}	
			}
			this.gameObject.SetActiveRecursively(false);
		}
	}
	
	public void SetPrePageObjPointer(GameObject prepage)
	{
		// Other pages set this through SendMessage, as NextPage does in return.
		mPrePageObjPointer = prepage;
	}
	
	
	
	
	public void StartSceneInAni()
	{
		PageManager.instance.SetNowPageName("QuestPanel");
	}
	
	public void StartSceneOutAni()
	{
		// Leaves through the main menu. It starts the slide-out and calls ChangePage at once, so
		// the target page is told before the slide finishes.
		fCurrentSlidetPosX.Clear();
		//////////////Slide Button
		for(int count = 0; count < DummyBTNList.Count; ++count)
		{
			fCurrentSlidetPosX.Add(DummyBTNList[count].transform.position.x + 750.0f); 
		}
		
		m_bMainNenuBTN = true;

		m_bOutPage = true;
		
		this.gameObject.animation.Play("QuestOut");
		
		ChangePage();
	}
}
