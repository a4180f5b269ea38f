/*
 * Shows the player's normal missions as a vertical list of pooled buttons that slide in from the
 * right, and handles leaving the list either by picking a mission or by switching to another menu
 * page. ShowMission first asks the server for event missions under a 30-second timeout with a
 * standby screen. The reply is stored in MissionQuestManager, after which StartShowMission lays
 * out the buttons and starts the slide-in that FixedUpdate animates. Buttons come from
 * DummyBTNList, which CreateDummyList or AddDummy must fill beforehand, and they wait at DummyPos
 * between uses. Leaving sets slide-out targets, and NextPage resets the panel, moves it off screen
 * and may hand control to the previous page object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class MissionListPanelControl : MonoBehaviour {

    public static MissionListPanelControl s_instance = null;

    public static MissionListPanelControl instance
    {
        get
        {
            if (null == s_instance)
            {
                // Searches the scene only while nothing is cached; once found, the component is
                // reused on later calls. If none exists, every call logs and returns null.
                s_instance = FindObjectOfType(typeof(MissionListPanelControl)) as MissionListPanelControl;
                if (null == s_instance)
                {
                    Debug.Log("Fail to get MissionListPanelControl Manager Instance");
                }
            }
            return s_instance;
        }
    }
    /// <summary>
    /// Buttons currently on screen, top to bottom; fCurrentSlidetPosX holds one target x per entry
    /// at the same index.
    /// </summary>
    List<MissionListBTNContorl> CurrentList = new List<MissionListBTNContorl>();
    List<MissionListBTNContorl> PreList = new List<MissionListBTNContorl>();
    List<MissionListBTNContorl> NextList = new List<MissionListBTNContorl>();

    /// <summary>
    /// Start x positions recorded by SetMissionListChangePage for the current, previous and next
    /// pages, one per button in the matching list.
    /// </summary>
    List<float> fCurrentStartPosX = new List<float>();
    List<float> fPreStartPosX = new List<float>();
    List<float> fNextStartPosX = new List<float>();

    public float SlideRange = 200.0f;
    /// <summary>
    /// Horizontal offset from MissionButtonPos.x used by SetMissionPageList: added for the next
    /// page, subtracted for the previous one.
    /// </summary>
    public float PagePosX = 750.0f;
    /// <summary>
    /// Buttons per page; InitMissionList writes this many entries into the nine-element
    /// fCurrentPosX, so it must stay at most 9.
    /// </summary>
    public int PageBTNCount = 5;

    /// <summary>
    /// Vertical step between stacked buttons; each placed button moves the next one down by this
    /// much.
    /// </summary>
    public float ButtonHeight = 130.0f;

    public MissionListBTNContorl MissionListBTN2;
    public GameObject MissionListBtnObj;
    
    /// <summary>
    /// Pool of instantiated buttons reused for every layout; unused ones wait inactive at DummyPos.
    /// </summary>
    List<MissionListBTNContorl> DummyBTNList = new List<MissionListBTNContorl>();
    private Vector3 DummyPos = new Vector3(0.0f, 1000.0f, 150.0f);
    public int MaxButtonDummy = 15;

    public Vector3 TitleBarPos = new Vector3(0.0f,395.0f,0.0f);
    public Vector3 TitleLabelPos = new Vector3(-320.0f, 395.0f, 0.0f);
    public Vector3 ArrowSlidePos = new Vector3(0.0f, -440, 0.0f);
    public Vector3 MissionButtonPos = new Vector3(0.0f, 260.0f, 100.0f);

    /// <summary>
    /// Normal missions fetched from MissionQuestManager; in SetMissionListUI, pool button i is
    /// paired with entry i here.
    /// </summary>
    List<MissionClass> AllMissionList = new List<MissionClass>();

    /// <summary>
    /// Running index into DummyBTNList while SetMissionPageList fills three pages, so each page
    /// takes different pool buttons.
    /// </summary>
    int m_nDummyCount;
    private bool m_bShow;
    private bool m_bSlideAni;
    private bool m_bLeftFailSlide;
    private bool m_bRightFailSlide;
	public float SlideAniSpeed = 10.0f;
    /// <summary>
    /// Page object that NextPage hands control to when the list was left through another menu.
    /// </summary>
    GameObject mPrePageObjPointer;
    public UILabel CurrentPageText;
    public UILabel PrePageText;
    public UILabel NextPageText;

    public GameObject LeftArrow;
    public GameObject RightArrow;
    public GameObject PageSpr;
    public QuestPanelContol QuesPanel;

    float[] fCurrentPosX = new float[9];
    /// <summary>
    /// x the whole panel is moved to while hidden.
    /// </summary>
    float WaitUIPosX = 1800.0f;

    /// <summary>
    /// Slide-in and slide-out flags polled by FixedUpdate; each clears itself once the first button
    /// reaches its target.
    /// </summary>
    private bool m_bInPage;
    private bool m_bOutPage;
    List<float> fCurrentSlidetPosX = new List<float>();

    /// <summary>
    /// Set when the list is left for another menu page, so NextPage returns to mPrePageObjPointer
    /// instead of setting up the quest panel.
    /// </summary>
    bool m_bMainNenuBTN;
    /// <summary>
    /// Set when the special-mission list was chosen; only InitMissionList clears it.
    /// </summary>
    bool m_bClickSpecial;
    public GameObject DragPanel;

    /// <summary>
    /// Resets drag, special mode and page counters (page 1 of 0), empties the mission and page
    /// lists and parks every pool button. Runs both before a fresh layout and when the panel is
    /// dismissed.
    /// </summary>
    public void InitMissionList()
    {
        m_bClickSpecial = false;
        m_bDrag = false;
        m_nMaxPageNB = 0;
        m_nNextPageNB = 0;
        m_nPrePageNB = 0;
        m_nPageNB = 1;
        if (AllMissionList.Count > 0)
        {
            AllMissionList.RemoveRange(0, AllMissionList.Count - 1);
        }
        AllMissionList.Clear();
        ClearList();

        Vector3 v3Pos = MissionButtonPos;
        float fPosX = v3Pos.x;
        float fPosY = v3Pos.y;
        for (int i = 0; i < PageBTNCount; i++)
        {
            // Every slot gets the same base x; only the first PageBTNCount entries are written.
            fCurrentPosX[i] = fPosX;
            fPosY -= ButtonHeight;
        }
    }
    /// <summary>
    /// Empties the three page lists, then deactivates every pool button and moves it to DummyPos,
    /// including ones never placed, so no button from an earlier layout stays visible.
    /// </summary>
    private void ClearList()
    {
        if (CurrentList.Count > 0)
        {
            CurrentList.RemoveRange(0, CurrentList.Count - 1);
        }
        CurrentList.Clear();

        if (PreList.Count > 0)
        {
            PreList.RemoveRange(0, PreList.Count - 1);
        }
        PreList.Clear();
        if (NextList.Count > 0)
        {
            NextList.RemoveRange(0, NextList.Count - 1);
        }
        NextList.Clear();

        for (int i = 0; i < DummyBTNList.Count; i++)
        {
            DummyBTNList[i].transform.position = DummyPos;
            DummyBTNList[i].gameObject.SetActiveRecursively(false);
        }
    }
    // Use this for initialization
    void Awake()
    {
    }
    void Start()
    {

    }
    void FixedUpdate()
    {
        // While special mode is on, this pins the special panel's drag panel at local x -700 on
        // every physics step, overriding any other position it is given.
        if (m_bClickSpecial)
        {
            SpecialMissionListPanelControl.instance.DragPanel.transform.localPosition = new Vector3(-700.0f, 0.0f, 0.0f);
        }
        if (m_bShow)
        {
            if (!UIManager.instance.bShowPopUp && Input.GetKeyDown(KeyCode.Escape))
            {
            }
            // Slide-in moves the buttons leftward, from target + 750 down to the target, so this
            // finish test uses <=. An empty list finishes the slide-in at once.
            if (m_bInPage)
            {

                // Each step closes a fraction Time.deltaTime * SlideAniSpeed of the remaining gap,
                // so motion eases out. With speed 10 and a 0.02 s step, a button covers 20% of the
                // gap per step, for example 750 to 600 when the target is 0.
                for (int i = 0; i < CurrentList.Count; i++)
                {
                    CurrentList[i].transform.position = new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentSlidetPosX[i], Time.deltaTime * SlideAniSpeed), CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
                }
                if (CurrentList.Count == 0 || CurrentList[0].transform.position.x <= fCurrentSlidetPosX[0] + 2.0f)
                {
                    for (int i = 0; i < CurrentList.Count; i++)
                    {
                        // Snaps every button exactly onto its target, since the lerp alone only
                        // approaches it.
                        CurrentList[i].transform.position = new Vector3(fCurrentSlidetPosX[i], CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
                    }
                    m_bInPage = false;
                }
            }
            if (m_bOutPage)
            {
                for (int i = 0; i < CurrentList.Count; i++)
                {
                    CurrentList[i].transform.position = new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentSlidetPosX[i], Time.deltaTime * SlideAniSpeed), CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
                }
                // Slide-out moves rightward toward x + 750, so completion uses >= and is tested on
                // the first button only, since every button moves the same distance at the same
                // rate.
                if (CurrentList.Count == 0 || CurrentList[0].transform.position.x >= fCurrentSlidetPosX[0] - 2.0f)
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
    void Update()
    {
        // Counts the wait for the server reply. When it reaches the limit, the check stops and the
        // retry popup is shown.
        if (m_bStartTimeOutCheck)
        {
            m_fStartTimeOutTime += Time.deltaTime;
            if (m_fStartTimeOutTime >= m_fTimeOutTimeLimit)
            {
                StopTimeOut();
                RetryPopupCall();
            }
        }
    }
    // for ClientCall TimeOut
    float m_fStartTimeOutTime;
    bool m_bStartTimeOutCheck;
    float m_fTimeOutTimeLimit = 30.0f;
    /// <summary>
    /// Restarts the clock from zero; a second call while one is running simply replaces the limit.
    /// </summary>
    void StartTimeOut(float fTimeLimit)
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

    public bool m_bShowIn = false;
    /// <summary>
    /// isIn is not used; every call goes through ChangePage with the stored menu name.
    /// </summary>
    public void ShowIn(bool isIn)
    {
        ChangePage();
    }

    /// <summary>
    /// Target menu that ChangePage dispatches on, set by SetMenu or ClickSpecialNormal.
    /// </summary>
    string mMenuName;
    public void SetMenu(string menu)
    {
        mMenuName = menu;
    }

    /// <summary>
    /// Runs in two passes when the list is showing and the target is not the play page. The first
    /// pass starts the slide-out, which clears m_bShowIn and calls back here, and the second pass
    /// opens the target page. For "gomainpage_play" it reopens this list or, in special mode, the
    /// special list. An unknown name opens nothing.
    /// </summary>
    public void ChangePage()
    {
        Debug.Log("mMenuName : " + mMenuName);
        if (mMenuName != "gomainpage_play" && m_bShowIn == true)
        {
            StartSceneOutAni();
            return;
        }
        if (mMenuName == "gomainpage_home")
        {
            Page_Home.instance.SetMenu("title");
        }
        else if (mMenuName == "gomainpage_play")
        {
            if (m_bClickSpecial)
            {
                SpecialMissionListPanelControl.instance.SetMenu(mMenuName);
                SpecialMissionListPanelControl.instance.ShowMission();
            }
            else
            {
                // Goes through the singleton; ShowMission returns early while m_bShow is set.
                instance.SetMenu(mMenuName);
                instance.ShowMission();
            }
        }
        else if (mMenuName == "gomainpage_hero")
        {
            Page_CommonMenuBtnList.instance.SetMenu("title");
        }
        else if (mMenuName == "gomainpage_shop")
        {
            Page_CommonMenuBtnList.instance.ShowShopMenu();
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
    /// Switches to the special-mission list. Special mode is set before StartSceneOutAni, so
    /// m_bMainNenuBTN stays false, the normal buttons slide out, and ChangePage then opens
    /// SpecialMissionListPanelControl.
    /// </summary>
    public void ClickSpecialNormal()
    {
        SoundManager.instance.PlaySound("ClickNormal", false);
        m_bClickSpecial = true;
        m_bShow = false;
        m_bShowIn = false;
        mMenuName = "gomainpage_play";
        StartSceneOutAni();
    }
    /// <summary>
    /// Fills the pool with nCount inactive copies of MissionListBTN2 under DragPanel, each set to
    /// send ClickSelectMissionBTN to this object. SetMissionListUI indexes the pool by mission
    /// position, so the pool must hold at least as many buttons as there are normal missions.
    /// </summary>
    public void CreateDummyList(int nCount)
    {
        Debug.Log("gameobject" + gameObject);
        for (int i = 0; i < nCount; i++)
        {
            MissionListBTNContorl DummyBTN = (MissionListBTNContorl)Instantiate(MissionListBTN2, DummyPos, transform.rotation);
            DummyBTN.transform.parent = DragPanel.transform;
            UIButtonMessage ClickMessage = DummyBTN.GetComponent("UIButtonMessage") as UIButtonMessage;
            ClickMessage.target = gameObject;
            ClickMessage.functionName = "ClickSelectMissionBTN";
            DummyBTN.gameObject.SetActiveRecursively(false);
            DummyBTNList.Add(DummyBTN);
        }
    }
    /// <summary>
    /// Adds one more pool button, set up the same way but left active.
    /// </summary>
    public void AddDummy()
    {
        MissionListBTNContorl DummyBTN = (MissionListBTNContorl)Instantiate(MissionListBTN2, DummyPos, transform.rotation);
        DummyBTN.transform.parent = DragPanel.transform;
        UIButtonMessage ClickMessage = DummyBTN.GetComponent("UIButtonMessage") as UIButtonMessage;
        ClickMessage.target = gameObject;
        ClickMessage.functionName = "ClickSelectMissionBTN";
        DummyBTNList.Add(DummyBTN);
    }

    /// <summary>
    /// Lays out the list and starts the slide-in. InitMissionList must run before SetMissionListUI
    /// because it empties CurrentList. Each target is read from a button's laid-out x before that
    /// button is pushed 750 to the right, so a button laid out at x 0 starts at 750 and FixedUpdate
    /// eases it back to 0.
    /// </summary>
    private void StartShowMission()
    {
        m_bMainNenuBTN = false;
        m_bShow = true;
        dbAccess data = dbAccess.instance;
        data.GetMyMissionList();
        transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);
        SetMissionListTitleUI();
        InitMissionList();
        SetMissionListUI();
        fCurrentSlidetPosX.Clear();
        for (int i = 0; i < CurrentList.Count; i++)
        {
            fCurrentSlidetPosX.Add(CurrentList[i].transform.position.x);
            CurrentList[i].transform.position = new Vector3(CurrentList[i].transform.position.x + 750.0f, CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
        }
        animation.Play("MissionIn");
        m_bInPage = true;
    }

    /// <summary>
    /// Entry point for opening the list. If held heroes exceed the inventory limit, a warning
    /// appears instead; if the list is already shown, nothing happens. Otherwise the list opens
    /// only once the server reply reaches Receive_EventMissionList.
    /// </summary>
    public void ShowMission()
    {
        if (InventoryManager.instance.mHoldHeroListCount_Now > CMData.instance.mPlayerInfo.m_nMaxHeroInven)
        {
            InventoryWarringPop.instance.SetInventoryWarring();
            return;
        }
        if (m_bShow)
        {
            return;
        }
        m_bShowIn = true;
        PageManager.instance.SetNowPageName("gomainpage_play");
        CallServer_EventMissionList();
    }

    /// <summary>
    /// Places one pool button per normal mission with a nonzero m_nMIS_SQ, stepping down from
    /// MissionButtonPos by ButtonHeight. Pool button i serves mission i, so a skipped mission
    /// leaves its pool slot unused but no gap on screen: with sequence numbers 3, 0 and 7, buttons
    /// 0 and 2 land at y 260 and 130.
    /// </summary>
    private void SetMissionListUI()
    {
        AllMissionList.Clear();
        MissionQuestManager.instance.GetNormalMissionList(AllMissionList);
        Vector3 v3Pos = MissionButtonPos;
        float fPosX = v3Pos.x;
        float fPosY = v3Pos.y;
        for (int i = 0; i < AllMissionList.Count; i++)
        {
            if (AllMissionList[i].m_nMIS_SQ == 0)
            {
                continue;
            }
            DummyBTNList[i].gameObject.SetActiveRecursively(true);
            DummyBTNList[i].transform.position = new Vector3(fPosX, fPosY, v3Pos.z);
            UIButtonMessage ClickBTN = DummyBTNList[i].GetComponent("UIButtonMessage") as UIButtonMessage;
            ClickBTN.target = gameObject;
            ClickBTN.functionName = "ClickSelectMissionBTN";
            // The name carries the mission sequence number, which ClickSelectMissionBTN reads back
            // with int.Parse.
            DummyBTNList[i].name = AllMissionList[i].m_nMIS_SQ.ToString();
            DummyBTNList[i].SetMission(AllMissionList[i]);
            // Dragging is enabled only when more than five missions are listed, with skipped
            // missions counted.
            if (AllMissionList.Count <= 5)
            {
                UIDragPanelContents DragContorl = DummyBTNList[i].GetComponent("UIDragPanelContents") as UIDragPanelContents;
                DragContorl.enabled = false;
            }
            else
            {
                UIDragPanelContents DragContorl = DummyBTNList[i].GetComponent("UIDragPanelContents") as UIDragPanelContents;
                DragContorl.enabled = true;
            }
            CurrentList.Add(DummyBTNList[i]);
            fPosY -= ButtonHeight;
        }
    }
    private void SetMissionListTitleUI()
    {
    }
    /// <summary>
    /// Stops both slides and moves every pool button to DummyPos without deactivating it.
    /// </summary>
    public void ResetMissionListTitleUI()
    {
        m_bOutPage = false;
        m_bInPage = false;
        for(int i=0;i<DummyBTNList.Count;i++)
        {
            DummyBTNList[i].transform.position = DummyPos;
        }
    }
    /// <summary>
    /// Handles a mission button press. It is ignored while m_bDrag is set; otherwise it plays the
    /// click and one randomly chosen voice sound, stores the chosen sequence number in UIManager
    /// and starts the slide-out. Clearing m_bMainNenuBTN makes NextPage set up the quest panel.
    /// </summary>
    public void ClickSelectMissionBTN(GameObject obj)
    {
        if (m_bDrag)
        {
            return;
        }
        m_bMainNenuBTN = false;
        SoundManager.instance.PlaySound("ClickNormal", false);
        // The int overload of Random.Range excludes the upper bound, so nRand is 0 or 1 and
        // exactly one voice sound plays.
        int nRand = UnityEngine.Random.Range(0, 2);
        if (nRand == 0)
        {
            SoundManager_TW.instance.PlaySound_Kind(46, 4, false, 2);
        }
        if (nRand == 1)
        {
            SoundManager_TW.instance.PlaySound_Kind(8, 4, false, 1);
        }
        int nIndex = int.Parse(obj.gameObject.name);
        UIManager.instance.m_nSelectMissionNum = nIndex;
        fCurrentSlidetPosX.Clear();
        for (int i = 0; i < CurrentList.Count; i++)
        {
            fCurrentSlidetPosX.Add(CurrentList[i].transform.position.x + 750.0f);
        }
        m_bOutPage = true;
        animation.Play("MissionOut");
    }
    bool m_bDrag;
    float m_fMouseDownPosX;
    int m_nPageNB;
    int m_nPrePageNB;
    int m_nNextPageNB;
    int m_nMaxPageNB;
    /// <summary>
    /// Tears the panel down after the slide-out. The quest panel is set up only when a mission was
    /// picked. The lists are then reset and the panel is hidden at WaitUIPosX. In menu mode, the
    /// previous page object takes over through SendMessage.
    /// </summary>
    public void NextPage()
    {
        if (!m_bMainNenuBTN && !m_bClickSpecial)
        {
            QuesPanel.SetQuestPanelUI();
        }
        // InitMissionList clears m_bClickSpecial, so it must run after the check above.
        InitMissionList();
        ResetMissionListTitleUI();
        m_bShow = false;
        transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
        if (m_bMainNenuBTN)
        {
            if (mPrePageObjPointer != null)
            {
                mPrePageObjPointer.SendMessage("SetPrePageObjPointer", gameObject);
                mPrePageObjPointer.SendMessage("StartSceneInAni");
            }
        }
    }
    /// <summary>
    /// Fills list with the buttons for page nPageIndex, counted from 1, using pool buttons from
    /// m_nDummyCount onward. nIndex picks the column: 0 stays at MissionButtonPos.x, 1 shifts right
    /// by PagePosX and 2 shifts left. Missions with sequence 0 are skipped without leaving a gap.
    /// </summary>
    private void SetMissionPageList(int nPageIndex, List<MissionListBTNContorl> list, int nIndex)
    {
        int nCount = 0;
        Vector3 v3Pos = MissionButtonPos;
        if (nPageIndex == 1)
        {
            float fPosX = 0;
            if (nIndex == 1)
            {
                fPosX = PagePosX;
            }
            else if (nIndex == 2)
            {
                fPosX = -PagePosX;
            }
            fPosX = v3Pos.x + fPosX;
            float fPosY = v3Pos.y;
            // Page 1 shows the first PageBTNCount missions, or all of them when there are fewer.
            if (AllMissionList.Count > (PageBTNCount - 1))
            {
                nCount = PageBTNCount;
            }
            else
            {
                nCount = AllMissionList.Count;
            }
            for (int i = 0; i < nCount; i++)
            {
                if (AllMissionList[i].m_nMIS_SQ == 0)
                {
                    continue;
                }
                DummyBTNList[m_nDummyCount].gameObject.SetActiveRecursively(true);
                DummyBTNList[m_nDummyCount].transform.position = new Vector3(fPosX, fPosY, v3Pos.z);
                UIButtonMessage ClickBTN = DummyBTNList[m_nDummyCount].GetComponent("UIButtonMessage") as UIButtonMessage;
                ClickBTN.target = gameObject;
                ClickBTN.functionName = "ClickSelectMissionBTN";
                DummyBTNList[m_nDummyCount].name = AllMissionList[i].m_nMIS_SQ.ToString();
                DummyBTNList[m_nDummyCount].SetMission(AllMissionList[i]);
                list.Add(DummyBTNList[m_nDummyCount]);
                m_nDummyCount++;
                fPosY -= ButtonHeight;
            }
        }
        else
        {
            // Later pages start at (page - 1) * PageBTNCount. The last page takes the remainder,
            // and a remainder of zero means a full page: with 12 missions and 5 per page, page 3
            // starts at 10 and holds (12 - 5) % 5 = 2; with 15 missions, (15 - 5) % 5 = 0 becomes
            // 5.
            nCount = (nPageIndex * PageBTNCount) - PageBTNCount;
            int nCount2 = 0;
            if (nPageIndex != m_nMaxPageNB)
            {
                nCount2 = PageBTNCount;
            }
            else
            {
                nCount2 = (AllMissionList.Count - PageBTNCount) % PageBTNCount;
                if (nCount2 == 0)
                {
                    nCount2 = PageBTNCount;
                }
            }
            float fPosX = 0;
            if (nIndex == 1)
            {
                fPosX = PagePosX;
            }
            else if (nIndex == 2)
            {
                fPosX = -PagePosX;
            }
            fPosX = v3Pos.x + fPosX;
            float fPosY = v3Pos.y;
            for (int i = nCount; i < (nCount2 + nCount); i++)
            {
                if (AllMissionList[i].m_nMIS_SQ == 0)
                {
                    continue;
                }
                DummyBTNList[m_nDummyCount].gameObject.SetActiveRecursively(true);
                DummyBTNList[m_nDummyCount].transform.position = new Vector3(fPosX, fPosY, v3Pos.z);
                UIButtonMessage ClickBTN = DummyBTNList[m_nDummyCount].GetComponent("UIButtonMessage") as UIButtonMessage;
                ClickBTN.target = gameObject;
                ClickBTN.functionName = "ClickSelectMissionBTN";
                DummyBTNList[m_nDummyCount].name = AllMissionList[i].m_nMIS_SQ.ToString();
                DummyBTNList[m_nDummyCount].SetMission(AllMissionList[i]);
                list.Add(DummyBTNList[m_nDummyCount]);
                m_nDummyCount++;
                fPosY -= ButtonHeight;
            }
        }
    }
    /// <summary>
    /// Rebuilds the current, next and previous pages around m_nPageNB with wraparound and records
    /// their start x positions. With 3 pages, page 1 has previous 3 and next 2, and page 3 has
    /// previous 2 and next 1. With fewer than two pages, the neighbour numbers keep their last
    /// values.
    /// </summary>
    private void SetMissionListChangePage()
    {
        m_bDrag = false;
        if (m_nMaxPageNB >= 2)
        {
            if (m_nPageNB == 1)
            {
                m_nPrePageNB = m_nMaxPageNB;
                m_nNextPageNB = m_nPageNB + 1;
            }
            else if (m_nPageNB == m_nMaxPageNB)
            {
                m_nPrePageNB = m_nPageNB - 1;
                m_nNextPageNB = 1;
            }
            else
            {
                m_nPrePageNB = m_nPageNB - 1;
                m_nNextPageNB = m_nPageNB + 1;
            }
        }
        CurrentPageText.text = m_nPageNB.ToString();
        PrePageText.text = m_nPrePageNB.ToString();
        NextPageText.text = m_nNextPageNB.ToString();
        ClearList();
        // Resets the pool index so the three calls below share the pool from its start; the pool
        // must cover all three pages together.
        m_nDummyCount = 0;
        SetMissionPageList(m_nPageNB, CurrentList, 0);
        SetMissionPageList(m_nNextPageNB, NextList, 1);
        SetMissionPageList(m_nPrePageNB, PreList, 2);
        fCurrentStartPosX.Clear();
        fPreStartPosX.Clear();
        fNextStartPosX.Clear();
        for (int i = 0; i < CurrentList.Count; i++)
        {
            fCurrentStartPosX.Add(CurrentList[i].transform.position.x);
        }
        for (int i = 0; i < PreList.Count; i++)
        {
            fPreStartPosX.Add(PreList[i].transform.position.x);
        }
        for (int i = 0; i < NextList.Count; i++)
        {
            fNextStartPosX.Add(NextList[i].transform.position.x);
        }
    }
    /// <summary>
    /// Hands over to the special-mission panel after clearing this list's shown flags.
    /// </summary>
    private void ShowSpecialMission()
    {
        m_bShow = false;
        m_bShowIn = false;
        SpecialMissionPanel.ShowMission();
    }
    ////For ClientCall Retry

    public Obj_Popup mObj_ServerCallErrorPopup;
    /// <summary>
    /// Runs on timeout. It removes the standby screen and shows the error popup, whose buttons call
    /// ClickRetry_FromPopup or ClickCancel_FromPopup on this object by name.
    /// </summary>
    void RetryPopupCall()
    {
        Page_StandBy.instance.Hide();
        mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty,
                string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
    }
    

    //For Allaria Server Call
    private void CallServer_EventMissionList()
    {
        // The timer starts before the request, so a reply that never arrives still leads to the
        // retry popup.
        StartTimeOut(30.0f);

        Page_StandBy.instance.Show();

        ServerManager.instance.SCall_EventMissionList(gameObject, "Receive_EventMissionList");
    }

    public SpecialMissionListPanelControl SpecialMissionPanel;
    /// <summary>
    /// Reply handler named in the request. A non-empty reply replaces MissionQuestManager's event
    /// missions with one EventMissionClass per evt_array entry; numeric fields go through
    /// CMFunction.GetJsonStringToInt and text fields are trimmed. In both branches the standby
    /// screen is hidden and the list is shown.
    /// </summary>
    private void Receive_EventMissionList(string result)
    {
        StopTimeOut();

        if (result != string.Empty)
        {
            JsonData jsonPlayerData = JsonMapper.ToObject(result);

            if (jsonPlayerData["evt_array"].ToString() != string.Empty)
            {
                // Clearing first keeps repeated replies from stacking duplicate event missions.
                MissionQuestManager.instance.ClearEventMission();
                for (int i = 0; i < jsonPlayerData["evt_array"].Count; i++)
                {
                    EventMissionClass PostMission = new EventMissionClass();
                    PostMission.m_nMisSQ = CMFunction.GetJsonStringToInt(jsonPlayerData["evt_array"][i]["mis_sq"].ToString().Trim());
                    PostMission.m_nEvt_nm_sq = CMFunction.GetJsonStringToInt(jsonPlayerData["evt_array"][i]["evt_nm_sq"].ToString().Trim());
                    PostMission.m_nEvt_Crystal = CMFunction.GetJsonStringToInt(jsonPlayerData["evt_array"][i]["evt_crystal"].ToString().Trim());
                    PostMission.m_nEvt_Gold = CMFunction.GetJsonStringToInt(jsonPlayerData["evt_array"][i]["evt_gold"].ToString().Trim());
                    PostMission.m_nEnterMana = CMFunction.GetJsonStringToInt(jsonPlayerData["evt_array"][i]["enter_mana"].ToString().Trim());
                    PostMission.m_nEvt_gold_rate = CMFunction.GetJsonStringToInt(jsonPlayerData["evt_array"][i]["evt_gold_rate"].ToString().Trim());
                    PostMission.m_nEvt_exp_rate = CMFunction.GetJsonStringToInt(jsonPlayerData["evt_array"][i]["evt_exp_rate"].ToString().Trim());
                    PostMission.m_nEvt_drop_rate = CMFunction.GetJsonStringToInt(jsonPlayerData["evt_array"][i]["evt_drop_rate"].ToString().Trim());
                    PostMission.m_sRule = jsonPlayerData["evt_array"][i]["evt_rule"].ToString().Trim();
                    PostMission.m_nRemain_time = CMFunction.GetJsonStringToInt(jsonPlayerData["evt_array"][i]["remain_time"].ToString().Trim());
                    PostMission.m_sEndTime = jsonPlayerData["evt_array"][i]["end_dttm"].ToString().Trim();
                    PostMission.m_sRemain_cd = jsonPlayerData["evt_array"][i]["remain_cd"].ToString().Trim();
                    MissionQuestManager.instance.AddEventMission(PostMission);
                }
            }
            Page_StandBy.instance.Hide();
            StartShowMission();
        }
        else
        {
            Page_StandBy.instance.Hide();
            StartShowMission();
        }
    }
    /// <summary>
    /// Reissues the event mission request with a fresh 30-second timeout.
    /// </summary>
    public void Receive_ResultLiteLogin()
    {
        CallServer_EventMissionList();
    }

    /// <summary>
    /// Retry repeats the whole request, including the standby screen and timeout.
    /// </summary>
    void ClickRetry_FromPopup()
    {
        CallServer_EventMissionList();
    }
    /// <summary>
    /// Cancel does nothing further, so the list stays unopened.
    /// </summary>
    void ClickCancel_FromPopup()
    {
    }
    //EndClient

    public void SetPrePageObjPointer(GameObject prepage)
    {
        mPrePageObjPointer = prepage;
    }
    /// <summary>
    /// Only registers this panel as the current page; the list itself opens through ShowMission.
    /// </summary>
    public void StartSceneInAni()
    {
        PageManager.instance.SetNowPageName("gomainpage_play");
    }

    // Ani
	
	public void StartSceneOutAni()
	{
        // Starts the slide-out of the shown buttons toward x + 750 and marks menu mode unless
        // special mode is on. m_bShowIn is cleared before ChangePage, so that call opens the
        // target page instead of coming back here.
        fCurrentSlidetPosX.Clear();
		
        for (int i = 0; i < CurrentList.Count; i++)
        {
            fCurrentSlidetPosX.Add(CurrentList[i].transform.position.x + 750.0f);
        }
        m_bOutPage = true;
        if (!m_bClickSpecial)
        {
            m_bMainNenuBTN = true;
        }
		
        animation.Play("MissionOut");
        m_bShowIn = false;
        ChangePage();
	}

}
