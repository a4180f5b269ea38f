/*
 * Shows a scrolling list of special missions that the server reports, reusing a pool of
 * pre-created mission buttons. ShowMission asks the server for the list and starts a 30-second
 * timeout. The reply rebuilds MissionQuestManager's special mission list, and StartShowMission
 * then places one pooled button per matched mission and slides the buttons in from the right in
 * FixedUpdate. Clicking a button, or leaving through ChangePage or StartSceneOutAni, slides the
 * buttons 750 units to the right. NextPage then parks the panel and hands control to the next
 * page. The panel is reached through a lazily found singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;

public class SpecialMissionListPanelControl : MonoBehaviour
{
    public static SpecialMissionListPanelControl s_instance = null;
    /// <summary>
    /// Buttons shown at the moment, in placement order; index i matches fCurrentSlidetPosX[i] while
    /// a slide runs.
    /// </summary>
    private List<MissionListBTNContorl> CurrentList = new List<MissionListBTNContorl>();
    private bool m_bShow;	
	public int PageBTNCount = 5;
    public float ButtonHeight = 130.0f;
	private float m_fMouseDownPosX;
	public MissionListBTNContorl MissionListBTN;
    public GameObject MissionListBtnObj;
	private GameObject mPrePageObjPointer;
	public QuestPanelContol QuesPanel;
	private bool m_bInPage;
	private bool m_bOutPage;
    private bool m_bMainNenuBTN;

    private List<MissionListBTNContorl> DummyBTNList = new List<MissionListBTNContorl>(); // 더미 버튼 리스트
    /// <summary>
    /// ClearList and ResetMissionListTitleUI park pooled buttons here so they sit out of view until
    /// SetMissionListUI places them again.
    /// </summary>
    private Vector3 DummyPos = new Vector3(0.0f, 1000.0f, 150.0f); // 사용하지 않는 더미 버튼 위치,
    public int MaxButtonDummy = 15; // 최대 더미 버튼

    //==타이틀 관련==//
	public GameObject DragPanel;

    public Vector3 TitleBarPos = new Vector3(0.0f, 395.0f, 0.0f);
    public Vector3 TitleLabelPos = new Vector3(-320.0f, 395.0f, 0.0f);

    public Vector3 MissionButtonPos = new Vector3(0.0f, 260.0f, 100.0f);

    public Obj_Popup mObj_ServerCallErrorPopup;


    //===================================================================================//

    private List<MissionClass> AllMissionList = new List<MissionClass>();

	// 리스트 관련
    private float[] fCurrentPosX = new float[9];

    /// <summary>
    /// InitMissionList does not use this; NextPage moves the whole panel to this x to take it off
    /// screen while another page is shown.
    /// </summary>
    private float WaitUIPosX = 1800.0f;

    // 이동한 값을 계산 슬라이드 인, 아웃 할때 이용
    private List<float> fCurrentSlidetPosX = new List<float>();

    // 슬라이드 인, 아웃 속도.
    public float SlideAniSpeed = 10.0f;
	
	// 현재 이벤트 미션리스트
	private List<SpecialMissionClass> SPMission = new List<SpecialMissionClass>();
	
	/// <summary>
	/// Counts the buttons SetMissionListUI placed, so it matches CurrentList.Count; FixedUpdate
	/// ends a slide only when it is above zero.
	/// </summary>
	private int m_nSPMissionCount = 0;


    public MissionListPanelControl NormalMissionPanel;   // 영웅수집노트에서 일반 리스트에 접근하기 위해 갖고 있는 포인터

	private bool m_bRecvSpecial;
	/// <summary>
	/// Set by ClickSpecialNormal so that ChangePage opens the normal mission list and
	/// StartSceneOutAni and NextPage skip the main-menu return path.
	/// </summary>
	private bool m_bClickSpecial = false;

	private float m_fStartTimeOutTime;
	private bool m_bStartTimeOutCheck;
	/// <summary>
	/// StartTimeOut overwrites this with the limit passed in, which each server call here sets to
	/// 30 seconds.
	/// </summary>
	private float m_fTimeOutTimeLimit = 30.0f;

    public static SpecialMissionListPanelControl instance
    {
        get
        {
            if (null == s_instance)
            {
                // On a miss the scene is searched once, and the result is kept for later calls; a
                // null is returned and logged if no such component exists.
                s_instance = FindObjectOfType(typeof(SpecialMissionListPanelControl)) as SpecialMissionListPanelControl;
                if (null == s_instance)
                {
                    Debug.Log("Fail to get SpecialMissionListPanelControl Manager Instance");
                }
            }
            return s_instance;
        }
    }


    //------------------------------------------------- EventBTN Code.

    public void InitMissionList()
    {
        // Resets the per-show state, including m_bRecvSpecial, so a retry or lite-login reply
        // after this point takes the event-mission branch.
        m_nSPMissionCount = 0;
		
		m_bClickSpecial = false;
		m_bRecvSpecial = false;
		
        m_bShow = false;
        if (AllMissionList.Count > 0)
            AllMissionList.RemoveRange(0, AllMissionList.Count - 1);
        AllMissionList.Clear();
        ClearList();

        // 미션 버튼 생성 위치.
        Vector3 Pos = MissionButtonPos;

        float x = Pos.x;
        float y = Pos.y;

        // fCurrentPosX holds 9 entries, so PageBTNCount must stay at 9 or less; y is stepped but
        // never stored.
        for (int i = 0; i < PageBTNCount; i++)
        {
            fCurrentPosX[i] = x;
            y -= ButtonHeight;
        }

        //======================글꼴 세팅
        foreach (Transform _child in transform)
        {
            if (_child.name == "NormalBTN")
            {
                var go = _child.position;
                go.x = 230.0f;
                _child.position = go;

                foreach (Transform _LabelChild in _child)
                {
                    if (_LabelChild.name == "Label" || _LabelChild.name == "LabelBG")
                    {
                        _LabelChild.GetComponent<UILabel>().font = GameManager.instance.MainFont;
                    }
                }
            }

            if (_child.name == "TitlePanel")
            {
                var go = _child.position;
                go.x = 0.0f;
                _child.position = go;

                foreach (Transform _LabelChild in _child)
                {
                    if (_LabelChild.name == "TitleLabel" || _LabelChild.name == "TitleLabelBG")
                    {
                        _LabelChild.GetComponent<UILabel>().font = GameManager.instance.MainFont;
                    }
                }
            }
        }

    }

    private void ClearList()
    {
        if (CurrentList.Count > 0)
            CurrentList.RemoveRange(0, CurrentList.Count - 1);
        CurrentList.Clear();

        // Dummy 리스트를 가져와서 보이지 않는 위치로 이동시킨다.
        for (int i = 0; i < DummyBTNList.Count; i++)
        {
                DummyBTNList[i].transform.position = DummyPos;
                DummyBTNList[i].gameObject.SetActiveRecursively(false);
        }

    }
    

    void Awake()
    {
        Vector3 pos = DragPanel.transform.position;
    }
	
	// Use this for initialization
	void Start () 
	{
	}	


    void FixedUpdate()
    {
        // Both slides move each button's x toward its entry in fCurrentSlidetPosX by the fraction
        // deltaTime * SlideAniSpeed of the remaining gap. At a 0.02 s step and speed 10, each step
        // closes 20%, so 750 units of gap shrink to 600, then 480, and so on.
        if (m_bShow)
        {
            if (m_bInPage)
            {
                for (int i = 0; i < CurrentList.Count; i++)
                {
                    // Ani 수식 : Lerp(값, 변경값, (Time.deltaTime / 보정치) * 변경 스피드  
                    CurrentList[i].transform.position 
						= new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentSlidetPosX[i], Time.deltaTime * SlideAniSpeed), CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
                }

				if (m_nSPMissionCount > 0 && CurrentList[0] != null)
                {
					// Buttons slide in from the right, so they come within 2 units of the target
					// from above; all buttons are then snapped exactly onto their targets and the
					// slide flag is cleared.
					if (CurrentList[0].transform.position.x <= fCurrentSlidetPosX[0] + 2.0f)
					{
						for (int i = 0; i < CurrentList.Count; i++)
						{
							CurrentList[i].transform.position = new Vector3(fCurrentSlidetPosX[i], CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
						}

						m_bInPage = false;
					}                   
                }
            }

            if (m_bOutPage)
            {
                for (int i = 0; i < CurrentList.Count; i++)
                {
					// Ani 수식 : Lerp(값, 변경값, (Time.deltaTime / 보정치) * 변경 스피드  
                    CurrentList[i].transform.position
						= new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentSlidetPosX[i], Time.deltaTime * SlideAniSpeed), CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
                }

				if (m_nSPMissionCount > 0 && CurrentList[0] != null)
                {
					// The out-slide moves right, so the test is mirrored: the slide ends once the
					// first button is within 2 units below its target.
					if (CurrentList[0].transform.position.x >= fCurrentSlidetPosX[0] - 2.0f)
					{
						for (int i = 0; i < CurrentList.Count; i++)
						{
							CurrentList[i].transform.position = new Vector3(fCurrentSlidetPosX[i], CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
						}

						m_bOutPage = false;
					}                   
                }
            }
        }
    }
	
	void Update()
	{
		// The timer runs only between StartTimeOut and StopTimeOut; if no reply arrives before the
		// limit, the wait ends and the retry popup opens.
		if (m_bStartTimeOutCheck == true)
		{
			m_fStartTimeOutTime += Time.deltaTime;

			if (m_fStartTimeOutTime >= m_fTimeOutTimeLimit)
			{
				StopTimeOut();
				RetryPopupCall();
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

    private string mMenuName;
    public bool m_bShowIn = false;

    /// <summary>
    /// Only leads into ChangePage, which uses mMenuName and m_bShowIn as set earlier.
    /// </summary>
    public void ShowIn(bool isIn)
    {
        ChangePage();
    }


    public void SetMenu(string menu)
    {
        mMenuName = menu;
    }

    public void ChangePage()
    {
        Debug.Log("mMenuName : " + mMenuName);
        // While the list is still shown, leaving for another menu first runs StartSceneOutAni.
        // That clears m_bShowIn and calls back into this method, so the menu switch below happens
        // on that second pass.
        if(mMenuName != "gomainpage_play" && m_bShowIn)
        {
            Debug.Log("mMenuName : " + m_bShowIn);
            StartSceneOutAni();
            return;
        }
        if (mMenuName == "gomainpage_home")
        {
            Page_Home.instance.SetMenu("title");
        }
        else if (mMenuName == "gomainpage_play")
        {
            // Opening the play page again reloads this special list, unless ClickSpecialNormal
            // asked for the normal mission list instead.
            if (!m_bClickSpecial)
            {
                instance.SetMenu(mMenuName);
                instance.ShowMission(); 
            }
            else
            {
                MissionListPanelControl.instance.SetMenu(mMenuName);
                MissionListPanelControl.instance.ShowMission(); 
            }
        }
        else if (mMenuName == "gomainpage_hero")
        {
            Page_CommonMenuBtnList.instance.SetMenu("title");
        }
        else if (mMenuName == "gomainpage_shop")
        {
            Page_CommonMenuBtnList.instance.SetMenu("shop");
        }
        else if (mMenuName == "gomainpage_gacha")
        {
            Page_Gacha.instance.SetMenu("title");
        }
        else if (mMenuName == "gomainpage_etc")
        {
            Page_ETC.instance.SetMenu("title");
        }
        else if (mMenuName == "gomainpage_mail")
        {
            Page_MailBox.instance.SetMenu("title");
        }
        else if (mMenuName == "gomainpage_friend")
        {
            Page_FriendList.instance.SetMenu("title");
        }
        else if (mMenuName == "BuyCrystal")
        {
            ShopCrystalBuyControl.instance.ShowShopList();
            ShopCrystalBuyControl.instance.StartSceneInAni();
        }

    }

    /// <summary>
    /// Goes to the normal mission list: with mMenuName set to the play page and m_bShowIn cleared,
    /// StartSceneOutAni slides the buttons out and ChangePage opens MissionListPanelControl.
    /// </summary>
    public void ClickSpecialNormal()
    {
        SoundManager.instance.PlaySound("ClickNormal", false);

        UIManager.instance.m_bCurrentSpecialMission = false;

        m_bClickSpecial = true;
        m_bShow = false;
        m_bShowIn = false;
        mMenuName = "gomainpage_play";
        StartSceneOutAni();
    }

    private void ShowNormalMission()
    {
        m_bShowIn = false;
        NormalMissionPanel.ShowMission();
    }

    //-------------------------------------------- 더미 관련 함수 시작

    public void CreateDummyList(int nCount)
    {
        for (int i = 0; i < nCount; i++)
        {
            MissionListBTNContorl Obj = (MissionListBTNContorl)Instantiate(MissionListBTN, DummyPos, transform.rotation);
            Obj.transform.parent = DragPanel.transform;

            UIButtonMessage UIButtonMessage = Obj.GetComponent("UIButtonMessage") as UIButtonMessage;
            UIButtonMessage.target = gameObject;
            UIButtonMessage.functionName = "ClickSelectMissionBTN";
            Obj.gameObject.SetActiveRecursively(false);
            DummyBTNList.Add(Obj);
        }
    }

    /// <summary>
    /// Like one step of CreateDummyList, but the new button is left active.
    /// </summary>
    public void AddDummy()
    {
        MissionListBTNContorl Obj = (MissionListBTNContorl)Instantiate(MissionListBTN, DummyPos, transform.rotation);
        Obj.transform.parent = DragPanel.transform;

        UIButtonMessage UIButtonMessage = Obj.GetComponent("UIButtonMessage") as UIButtonMessage;
        UIButtonMessage.target = gameObject;
        UIButtonMessage.functionName = "ClickSelectMissionBTN";

        DummyBTNList.Add(Obj);
    }
    //============================================== 더미 관련 함수 끝


    /// <summary>
    /// 미션리스트 페이지를 보여준다.
    /// </summary>
    private void StartShowMission()
    {
        m_bMainNenuBTN = false;  
        // The panel is put back at x = 0, since NextPage moves it off screen to WaitUIPosX.
        transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);

        SetMissionListTitleUI();

        InitMissionList();

        m_bShow = true;

        SetMissionListUI();

		// Stores each placed button's resting x as its target and shifts the button 750 units
		// right, so that FixedUpdate slides it back in.
		if (SPMission.Count != 0 && m_nSPMissionCount > 0)
		{
			fCurrentSlidetPosX.Clear();
        for (int i = 0; i < CurrentList.Count; i++)
			{
			  fCurrentSlidetPosX.Add(CurrentList[i].transform.position.x);
			  CurrentList[i].transform.position = new Vector3(CurrentList[i].transform.position.x + 750.0f, CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
        }
		}
        gameObject.animation.Play("MissionIn");
        m_bInPage = true;
        
    }

    public void ShowMission()
    {
        // When the held hero count exceeds inventory capacity, a warning is shown and no server
        // call is made.
        if (InventoryManager.instance.mHoldHeroListCount_Now > CMData.instance.mPlayerInfo.m_nMaxHeroInven)
        {
            InventoryWarringPop.instance.SetInventoryWarring();
            return;
        }
        
       m_bShowIn = true;
        PageManager.instance.SetNowPageName("gomainpage_play");
        CallServer_SpecialMissionList();
    }
	
	/// <summary>
	/// Builds the visible buttons by matching the server's special missions against
	/// MissionQuestManager's special mission data on the mission sequence number.
	/// </summary>
	private void SetMissionListUI()
	{
		AllMissionList.Clear();
	    MissionQuestManager.instance.GetSpecialMissionList(AllMissionList); // 미션 리스트를 가져온다.

        Vector3 Pos = MissionButtonPos;
		
		float x = Pos.x;
		float y = Pos.y;
        
		if (SPMission.Count == 0)
		{
            return;
		}

        int n = SPMission.Count - 1;

        // Special missions are read in reverse (n - i), so the last received mission is placed
        // first. The pooled button used is DummyBTNList[i] for special entry i.
        for (int i = 0; i < SPMission.Count; i++)
        {
            for (int j = 0; j < AllMissionList.Count; j++)
            {
                // Entries with a sequence number of 0 never match, so they get no button.
                if (AllMissionList[j].m_nMIS_SQ != 0 && SPMission[n - i].m_nMisSQ == AllMissionList[j].m_nMIS_SQ)
                {
                    // 더미에서 다시 설정.
                    DummyBTNList[i].gameObject.SetActiveRecursively(true);
                    // Each placed button goes ButtonHeight lower than the one before. With the
                    // defaults, buttons sit at y = 260, 130, 0, -130 and so on.
                    DummyBTNList[i].transform.position = new Vector3(x, y, Pos.z);

                    UIButtonMessage UIButtonMessage = DummyBTNList[i].GetComponent("UIButtonMessage") as UIButtonMessage;
                    UIButtonMessage.target = gameObject;
                    UIButtonMessage.functionName = "ClickSelectMissionBTN";
                    // The button's name becomes the sequence number; ClickSelectMissionBTN parses
                    // it back to find which mission was chosen.
                    DummyBTNList[i].name = AllMissionList[j].m_nMIS_SQ.ToString();
                    DummyBTNList[i].SetMission(AllMissionList[j]);
                    // Dragging the list is enabled only when there are more than five special
                    // missions, since five fit the page.
                    if (SPMission.Count <= 5)
                    {
                        UIDragPanelContents comp = DummyBTNList[i].GetComponent("UIDragPanelContents") as UIDragPanelContents;
                        comp.enabled = false;
                    }
                    else
                    {
                        UIDragPanelContents comp = DummyBTNList[i].GetComponent("UIDragPanelContents") as UIDragPanelContents;
                        comp.enabled = true;
                    }

                    CurrentList.Add(DummyBTNList[i]);

                    y -= ButtonHeight;

                    m_nSPMissionCount += 1;
                }

            }
        }
	}
	
	private void SetMissionListTitleUI()
	{
	}

    /// <summary>
    /// Stops both slides and parks every pooled button, but does not deactivate them the way
    /// ClearList does.
    /// </summary>
    public void ResetMissionListTitleUI()
    {
        m_bOutPage = false;
        m_bInPage = false;

        for (int i = 0; i < DummyBTNList.Count; i++ )
        {
            DummyBTNList[i].transform.position = DummyPos;
        }
    }

    /// <summary>
    /// 미션버튼을 터치시 해당 씬으로 넘어간다.
    /// 이전에 씬에 대한 보정치 값을 측정한다.
    /// </summary>
    /// <param name="obj"></param>
    public void ClickSelectMissionBTN(GameObject obj)
    {
        m_bMainNenuBTN = false;
        SoundManager.instance.PlaySound("ClickNormal", false);

		// Range(0, 2) on integers returns 0 or 1, so exactly one of the two voice lines below
		// plays, with equal odds.
		int nRandomNum = UnityEngine.Random.Range(0, 2);
		
		if (nRandomNum == 0)
		{
			SoundManager_TW.instance.PlaySound_Kind((int)SoundKind.TamerSayKind.ClickQuestOrBattle1, 4, false, 2);
		}
		
		if (nRandomNum == 1)
		{
			SoundManager_TW.instance.PlaySound_Kind((int)SoundKind.TamerSayKind.ClickQuestOrBattle2, 4, false, 1);
		}
		

        // Relies on SetMissionListUI having named the button with its numeric sequence number; any
        // other name makes int.Parse throw.
        int MissionNumber = int.Parse(obj.gameObject.name);
        UIManager.instance.m_nSelectMissionNum = MissionNumber;

        // 페이지 전환 시 최초에 위치 값.
        fCurrentSlidetPosX.Clear();

        // Sets each button's target 750 units right of where it is now, so FixedUpdate slides the
        // list out while MissionOut plays.
        for (int i = 0; i < CurrentList.Count; i++)
        {
            fCurrentSlidetPosX.Add(CurrentList[i].transform.position.x + 750.0f);
        }

        m_bOutPage = true;

        gameObject.animation.Play("MissionOut");
    }



    //-------------------------------------------- EventBTN Code END.

	public void NextPage()
    {
		// The quest panel is prepared only when a mission was picked, not when leaving for a main
		// menu or for the normal list.
		if (m_bMainNenuBTN == false && m_bClickSpecial == false)
		{
        QuesPanel.SetQuestPanelUI();
		}
		
        InitMissionList();
        ResetMissionListTitleUI();

        // The panel is moved off screen rather than disabled.
        transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);

        // When a main-menu button caused the exit, the previous page is told this panel is its
        // predecessor and starts its own intro.
        if (m_bMainNenuBTN == true && mPrePageObjPointer != null)
        {
            mPrePageObjPointer.SendMessage("SetPrePageObjPointer", gameObject);
            mPrePageObjPointer.SendMessage("StartSceneInAni");
        }
    }

    private void RetryPopupCall()
    {
        // Shown on timeout or on an unexpected event-list result; the buttons call back
        // ClickRetry_FromPopup or ClickCancel_FromPopup by name.
        Page_StandBy.instance.Hide();
		
		mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty,
				"ClickRetry_FromPopup", "ClickCancel_FromPopup");
		
    }
	

    private void CallServer_SpecialMissionList()
    {
		// Marks the special list as the pending request, so that retries and the lite-login reply
		// repeat this call.
		m_bRecvSpecial = true;
		StartTimeOut(30.0f);
		Page_StandBy.instance.Show();
		
		ServerManager.instance.SCall_SpecialMissionList(gameObject, "Receive_SpecialMissionList");
    }

	private void CallServer_EventMissionList()
	{
		StartTimeOut(30.0f);
		Page_StandBy.instance.Show();
		
		ServerManager.instance.SCall_EventMissionList(gameObject, "Receive_EventMissionList");
	}	
	
	private void Receive_SpecialMissionList(string result)
	{
		StopTimeOut();
		#region 스페셜먄션 추가 Server Message
		if (result != string.Empty)
        {
			JsonData ResultData = JsonMapper.ToObject(result);
			
			// When the array text is empty, the manager's special list is not cleared, so its
			// earlier contents are shown again.
			if (ResultData["smis_array"].ToString() != string.Empty)
			{
                MissionQuestManager.instance.ClearSpecialMission();
        
                for (int i = 0; i < ResultData["smis_array"].Count; i++)
                {
                    SpecialMissionClass SpecialMission = new SpecialMissionClass();

                    // Every field is read as text and trimmed; numeric fields are converted
                    // through CMFunction.GetJsonStringToInt.
                    SpecialMission.m_nMisSQ = CMFunction.GetJsonStringToInt(ResultData["smis_array"][i]["mis_sq"].ToString().Trim());
                    SpecialMission.m_sCurrTime = ResultData["smis_array"][i]["curr_time"].ToString().Trim();
                    SpecialMission.m_sOpenTime = ResultData["smis_array"][i]["open_tm"].ToString().Trim();
                    SpecialMission.m_sCloseTime = ResultData["smis_array"][i]["close_tm"].ToString().Trim();
                    SpecialMission.m_nRemain_time = CMFunction.GetJsonStringToInt(ResultData["smis_array"][i]["remain_time"].ToString().Trim());
                    SpecialMission.m_sRemain_cd = ResultData["smis_array"][i]["remain_cd"].ToString().Trim();

                    MissionQuestManager.instance.AddSpecialMission(SpecialMission);
                }			
			}
			
			Page_StandBy.instance.Hide();
			UIManager.instance.m_bCurrentSpecialMission = true;
			// SPMission takes the manager's list itself, so later changes to that list show up
			// here.
			SPMission = MissionQuestManager.instance.m_listSpecialMission;
			StartShowMission();
		}
		#endregion

		else
		{
			// An empty reply still opens the page using whatever special mission list the manager
			// already holds.
			Page_StandBy.instance.Hide();
			UIManager.instance.m_bCurrentSpecialMission = true;
			SPMission = MissionQuestManager.instance.m_listSpecialMission;
			StartShowMission();
		}
	}


	private void Receive_EventMissionList(string result)
	{
		StopTimeOut();
		
		if (result != string.Empty)
        {
			JsonData ResultData = JsonMapper.ToObject(result);
			
			// A result of "1" means success and "0" means a lite login followed by a retry; any
			// other value opens the error popup.
			if (ResultData["result"].ToString() == "1")
			{
				if (ResultData["evt_array"].ToString() != string.Empty)
				{
	                for (int i = 0; i < ResultData["evt_array"].Count; i++)
	                {
	                    EventMissionClass EventMission = new EventMissionClass();
	
	                    EventMission.m_nMisSQ = CMFunction.GetJsonStringToInt(ResultData["evt_array"][i]["mis_sq"].ToString().Trim());
	                    EventMission.m_nEvt_nm_sq = CMFunction.GetJsonStringToInt(ResultData["evt_array"][i]["evt_nm_sq"].ToString().Trim());
	                    EventMission.m_nEvt_Crystal = CMFunction.GetJsonStringToInt(ResultData["evt_array"][i]["evt_crystal"].ToString().Trim());
	                    EventMission.m_nEvt_Gold = CMFunction.GetJsonStringToInt(ResultData["evt_array"][i]["evt_gold"].ToString().Trim());
	                    EventMission.m_nEnterMana = CMFunction.GetJsonStringToInt(ResultData["evt_array"][i]["enter_mana"].ToString().Trim());
	                    EventMission.m_nEvt_gold_rate = CMFunction.GetJsonStringToInt(ResultData["evt_array"][i]["evt_gold_rate"].ToString().Trim());
	                    EventMission.m_nEvt_exp_rate = CMFunction.GetJsonStringToInt(ResultData["evt_array"][i]["evt_exp_rate"].ToString().Trim());
	                    EventMission.m_nEvt_drop_rate = CMFunction.GetJsonStringToInt(ResultData["evt_array"][i]["evt_drop_rate"].ToString().Trim());
	                    EventMission.m_sRule = ResultData["evt_array"][i]["evt_rule"].ToString().Trim();
	                    EventMission.m_nRemain_time = CMFunction.GetJsonStringToInt(ResultData["evt_array"][i]["remain_time"].ToString().Trim());
	                    EventMission.m_sEndTime = ResultData["evt_array"][i]["end_dttm"].ToString().Trim();
	                    EventMission.m_sRemain_cd = ResultData["evt_array"][i]["remain_cd"].ToString().Trim();

	                    MissionQuestManager.instance.AddEventMission(EventMission);
	                }			
				}
                
				Page_StandBy.instance.Hide();
				StartShowMission();
				
			}
			else if (ResultData["result"].ToString() == "0")
			{
				ServerManager.instance.CallServer_LiteLogin(gameObject, "Receive_ResultLiteLogin");
			}
			else
			{
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty,
					"ClickRetry_FromPopup", "ClickCancel_FromPopup");
			}
				
		}
		else
		{
			Page_StandBy.instance.Hide();
			StartShowMission();
		}
	}

	/// <summary>
	/// After a lite login, the request that was pending is sent again, chosen by m_bRecvSpecial.
	/// </summary>
	public void Receive_ResultLiteLogin()
    {
		if (m_bRecvSpecial == false)
		{
        	CallServer_EventMissionList();
		}
		else
		{
			CallServer_SpecialMissionList();
		}
	}
	
	private void ClickRetry_FromPopup()
	{
		if (m_bRecvSpecial == false)
		{
        	CallServer_EventMissionList();
		}
		else
		{
			CallServer_SpecialMissionList();
		}
	}
	
	private void ClickCancel_FromPopup()
	{
	}
	
	public void SetPrePageObjPointer(GameObject prepage)
    {
        mPrePageObjPointer = prepage;
    }

    public void StartSceneInAni()
    {
        PageManager.instance.SetNowPageObjectPointer(gameObject);
    }

    /// <summary>
    /// Gives every shown button a target 750 units to its right and starts the out-slide. m_bShowIn
    /// is cleared before ChangePage runs, so ChangePage goes straight to the chosen page rather
    /// than calling back here.
    /// </summary>
    public void StartSceneOutAni()
    {
        fCurrentSlidetPosX.Clear();

        for (int i = 0; i < CurrentList.Count; i++)
        {
            fCurrentSlidetPosX.Add(CurrentList[i].transform.position.x + 750.0f);
        }

        m_bOutPage = true;

        if (m_bClickSpecial == false)
        {
            // Marks the exit as a main-menu departure, which NextPage uses to bring back the
            // previous page.
            m_bMainNenuBTN = true;
        }

        gameObject.animation.Play("MissionOut");
        m_bShowIn = false;
        ChangePage();
    }


}
