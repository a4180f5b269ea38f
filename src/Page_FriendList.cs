using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The friend page. Its title menu leads to two lists read from the server: the player's friends
/// (each row offers delete) and recommended members (each row offers a friend request). The rows
/// are Obj_FriendListBtn objects that send their clicks back here with their own GameObject.
/// Requests the player receives arrive as friend mails ("F") and are answered in the mailbox.
/// </summary>
public class Page_FriendList : MonoBehaviour
{
    private static Page_FriendList s_instance = null;
    public static Page_FriendList instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType(typeof(Page_FriendList)) as Page_FriendList;
                if (s_instance == null)
                {
                    Debug.Log("Fail to get Page_FriendList Instance");
                }
            }
            return s_instance;
        }
    }

    // list kinds of SCall_FriendList
    public const int FRIENDLIST_FRIEND = 1;
    public const int FRIENDLIST_RECOMMEND = 2;

    private string mMenuName = null;
    private GameObject mObj_PageTitle = null;
    private GameObject mObjListParent = null;
    private List<GameObject> mObjList = null;

    public Obj_Popup mObj_ErrorPopup_retrycancel = null;
    public Obj_Popup mObj_WarningPopup_ok = null;
    public Obj_Popup mObj_ConfirmPopup_yesno = null;

    public bool mIsAni = false;
    private bool misServerCall = false;
    private int mn_ListKind = FRIENDLIST_FRIEND;
    private int mn_FriendCount = 0;

    private string ms_ReserveMemCD = null;
    private GameObject mReserve_RowObj = null;

    void Awake()
    {
        mObjList = new List<GameObject>();
    }

    public void SetMenu(string menu)
    {
        mMenuName = menu;
        ChangePage();
    }

    /// <summary>
    /// Two passes like the mailbox: a page on screen only slides out, and SeanOutAniEnd calls back
    /// here with no title left to build the menu named in mMenuName.
    /// </summary>
    public void ChangePage()
    {
        // A slide still running is cut short so a second tap never leaves two pages on screen.
        if (mIsAni == true)
        {
            DestroyPage();
        }

        if (mObj_PageTitle != null)
        {
            SeaneInOutAni(false);
            return;
        }

        if (mMenuName == "title")
        {
            ShowMenu_Title();
        }
        else if (mMenuName == "friendlist")
        {
            ShowMenu_List(FRIENDLIST_FRIEND);
        }
        else if (mMenuName == "recommend")
        {
            ShowMenu_List(FRIENDLIST_RECOMMEND);
        }
        else if (mMenuName == "gomainpage_home")
        {
            Page_Home.instance.SetMenu("title");
        }
        else if (mMenuName == "gomainpage_play")
        {
            if (UIManager.instance.m_bCurrentSpecialMission == true)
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
    }

    private void DestroyPage()
    {
        mIsAni = false;

        if (mObj_PageTitle != null)
            Destroy(mObj_PageTitle);
        mObj_PageTitle = null;

        if (mObjListParent != null)
            Destroy(mObjListParent);
        mObjListParent = null;
        mObjList.Clear();
    }

    /// <summary>
    /// Row slot y, 145 apart from y 280 down; rows rest at x 0.
    /// </summary>
    private Vector3 GetPos(int count)
    {
        return new Vector3(0, 280 - (145 * count), 0);
    }

    private void CreatePageTitle(bool usebackbtn, string title)
    {
        mObj_PageTitle = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle"));
        mObj_PageTitle.transform.parent = this.gameObject.transform;
        // Starts off screen on the left; SeaneInOutAni(true) brings it to x 0.
        mObj_PageTitle.transform.localPosition = new Vector3(-750, 395f, -5);

        Obj_PageTitle pageTitle = mObj_PageTitle.GetComponent<Obj_PageTitle>();
        pageTitle.SetTitle(usebackbtn, title, this.gameObject, usebackbtn ? "Click_GoFriendTitle" : string.Empty, null);

        mObjListParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent"));
        mObjListParent.transform.parent = this.gameObject.transform;
        mObjListParent.transform.localPosition = new Vector3(0f, 0f, 0f);
        UIPanel panel = mObjListParent.GetComponent<UIPanel>();
        panel.clipRange = new Vector4(0, -46, 750, 800);
    }

    private void ShowMenu_Title()
    {
        CreatePageTitle(false, CMData.instance.GetText(91056));
        mObjListParent.GetComponent<UIDraggablePanel>().enabled = false;

        AddMenuButton(0, CMData.instance.GetText(91056), "Click_FriendList");
        AddMenuButton(1, CMData.instance.GetText(92304), "Click_Recommend");

        SeaneInOutAni(true);
    }

    private void AddMenuButton(int index, string text, string fname)
    {
        GameObject myBtn = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn"));
        myBtn.transform.parent = mObjListParent.transform;
        // Buttons wait off screen on the right and slide in.
        myBtn.transform.localPosition = new Vector3(750, GetPos(index).y, 0);

        Obj_CommonBtn btn = myBtn.GetComponent<Obj_CommonBtn>();
        btn.SettingBtnInfo(text, false, string.Empty, this.gameObject, fname, null);

        mObjList.Add(myBtn);
    }

    private void Click_FriendList()
    {
        SetMenu("friendlist");
    }

    private void Click_Recommend()
    {
        SetMenu("recommend");
    }

    private void Click_GoFriendTitle()
    {
        SetMenu("title");
    }

    private void ShowMenu_List(int listkind)
    {
        mn_ListKind = listkind;

        CreatePageTitle(true, CMData.instance.GetText(listkind == FRIENDLIST_FRIEND ? 91056 : 92304));

        CallServer_FriendList();
    }

    private void CallServer_FriendList()
    {
        if (misServerCall)
            return;

        misServerCall = true;
        Page_StandBy.instance.Show();
        ServerManager.instance.SCall_FriendList(mn_ListKind, this.gameObject, "Receive_FriendList");
    }

    /// <summary>
    /// friend_data holds one entry a member, with the keys Obj_FriendListBtn reads; "friend" is
    /// "F" for a friend.
    /// </summary>
    private void Receive_FriendList(string result)
    {
        misServerCall = false;
        Page_StandBy.instance.Hide();

        Debug.Log("Receive_FriendList : " + result);

        // The page was left while the call was out.
        if (mObjListParent == null)
            return;

        if (result != string.Empty)
        {
            JsonData jsonObject = JsonMapper.ToObject(result);

            if (jsonObject["result"].ToString() == "1")
            {
                JsonData friendData = jsonObject["friend_data"];
                for (int i = 0; i < friendData.Count; i++)
                {
                    GameObject myObj = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_FriendList/Obj_FriendListBtn"));
                    myObj.transform.parent = mObjListParent.transform;
                    myObj.transform.localPosition = new Vector3(750, GetPos(i).y, 0);

                    Obj_FriendListBtn friendScript = myObj.GetComponent<Obj_FriendListBtn>();
                    friendScript.SettingFriendListButton(i, friendData[i], this.gameObject);

                    mObjList.Add(myObj);
                }

                if (mn_ListKind == FRIENDLIST_FRIEND)
                {
                    mn_FriendCount = friendData.Count;
                    ShowFriendCount();
                }

                if (friendData.Count == 0)
                    ShowEmptyLabel();

                SeaneInOutAni(true);
            }
            else
            {
                ShowServerError(jsonObject);
            }
        }
        else
        {
            mObj_ErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty
                                                 , "CallServer_FriendList", "Click_GoFriendTitle");
        }
    }

    // The friend list title shows how many friends of how many allowed, as "Friends 3/20".
    private void ShowFriendCount()
    {
        mObj_PageTitle.GetComponent<Obj_PageTitle>().mlb_title.SetText_String(CMData.instance.GetText(91056) + " " + mn_FriendCount + "/" + CMData.instance.mPlayerInfo.m_nMaxFriendInven);
    }

    private void ShowEmptyLabel()
    {
        MultiLanguageLabel label = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
        label.transform.parent = mObjListParent.transform;
        label.transform.localPosition = new Vector3(0, 0, 0);
        label.SetFontSize(32);
        label.SetText_String(CMData.instance.GetText(92301));
    }

    /// <summary>
    /// The result codes every friend call shares: "0" signs in again, "-201" is the server
    /// check, any other code shows the server's text.
    /// </summary>
    private void ShowServerError(JsonData jsonObject)
    {
        string code = jsonObject["result"].ToString();

        if (code == "0")
        {
            CallServer_ReLogin();
        }
        else if (code == "-201")
        {
            ServerCheckPop.instance.ShowPop(jsonObject["msg"].ToString().Trim());
        }
        else
        {
            mObj_WarningPopup_ok.ShowPopup(jsonObject["err"].ToString().Trim(), this.gameObject, string.Empty, string.Empty
                                          , "Click_ClosePopup", string.Empty, string.Empty);
        }
    }

    private void CallServer_ReLogin()
    {
        Page_StandBy.instance.Show();
        ServerManager.instance.CallServer_LiteLogin(this.gameObject, "Receive_ReLogin");
    }

    private void Receive_ReLogin()
    {
        Page_StandBy.instance.Hide();
        mObj_WarningPopup_ok.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty
                                      , "Click_ClosePopup", string.Empty, string.Empty);
    }

    /// <summary>
    /// The member code of a row: a row of this page, or a mail row the mailbox hands over.
    /// </summary>
    private string GetRowMemCD(GameObject obj)
    {
        Obj_FriendListBtn friendBtn = obj.GetComponent<Obj_FriendListBtn>();
        if (friendBtn != null)
            return friendBtn.GetUserMemCD();

        Obj_MailListBtn mailBtn = obj.GetComponent<Obj_MailListBtn>();
        if (mailBtn != null)
            return mailBtn.GetUserMemCD();

        return string.Empty;
    }

    private bool ReserveRow(GameObject obj)
    {
        if (misServerCall)
            return false;

        ms_ReserveMemCD = GetRowMemCD(obj);
        mReserve_RowObj = obj;
        return true;
    }

    //------------------------------------------------------------------
    // messages of Obj_FriendListBtn (each with the row's GameObject)
    //------------------------------------------------------------------
    public void FriendRequest(GameObject obj)
    {
        if (ReserveRow(obj) == false)
            return;

        misServerCall = true;
        Page_StandBy.instance.Show();
        ServerManager.instance.SCall_FriendRequest(ms_ReserveMemCD, this.gameObject, "Receive_FriendRequest");
    }

    private void Receive_FriendRequest(string result)
    {
        // A request sent takes the member off the recommended list.
        Receive_RowAnswer(result, 92302);
    }

    private void FriendDelete(GameObject obj)
    {
        if (ReserveRow(obj) == false)
            return;

        mObj_ConfirmPopup_yesno.ShowPopup(CMData.instance.GetText(92303), this.gameObject, "CallServer_FriendDelete", "Click_ClosePopup"
                                         , string.Empty, string.Empty, string.Empty);
    }

    private void CallServer_FriendDelete()
    {
        if (misServerCall)
            return;

        misServerCall = true;
        Page_StandBy.instance.Show();
        ServerManager.instance.SCall_FriendDelete(ms_ReserveMemCD, this.gameObject, "Receive_FriendDelete");
    }

    private void Receive_FriendDelete(string result)
    {
        Receive_RowAnswer(result, 0);
    }

    private void FriendAccept(GameObject obj)
    {
        if (ReserveRow(obj) == false)
            return;

        misServerCall = true;
        Page_StandBy.instance.Show();
        ServerManager.instance.SCall_FriendAccept(ms_ReserveMemCD, this.gameObject, "Receive_FriendAnswer");
    }

    private void FriendRefuse(GameObject obj)
    {
        if (ReserveRow(obj) == false)
            return;

        misServerCall = true;
        Page_StandBy.instance.Show();
        ServerManager.instance.SCall_FriendRefuse(ms_ReserveMemCD, this.gameObject, "Receive_FriendAnswer");
    }

    private void Receive_FriendAnswer(string result)
    {
        Receive_RowAnswer(result, 0);
    }

    /// <summary>
    /// No row sets its write button (friends get delete, others request) and the game has no mail
    /// writing page or call; the message is taken so it does not go unanswered.
    /// </summary>
    public void MailWrite(GameObject obj)
    {
        Debug.Log("Page_FriendList MailWrite : " + GetRowMemCD(obj));
    }

    /// <summary>
    /// A request, delete, accept or refuse that the server took removes the row it was made on and
    /// renumbers the rest; msgtext, when not 0, is shown in a popup.
    /// </summary>
    private void Receive_RowAnswer(string result, int msgtext)
    {
        misServerCall = false;
        Page_StandBy.instance.Hide();

        Debug.Log("Page_FriendList answer : " + result);

        if (result != string.Empty)
        {
            JsonData jsonObject = JsonMapper.ToObject(result);

            if (jsonObject["result"].ToString() == "1")
            {
                int index = mObjList.IndexOf(mReserve_RowObj);
                if (index >= 0)
                {
                    Destroy(mReserve_RowObj);
                    mObjList.RemoveAt(index);

                    for (int i = 0; i < mObjList.Count; i++)
                    {
                        mObjList[i].transform.localPosition = GetPos(i);
                        mObjList[i].GetComponent<Obj_FriendListBtn>().ChangeIndex(i);
                    }

                    if (mn_ListKind == FRIENDLIST_FRIEND && mObj_PageTitle != null)
                    {
                        mn_FriendCount = mObjList.Count;
                        ShowFriendCount();
                    }

                    if (mObjList.Count == 0)
                        ShowEmptyLabel();
                }
                mReserve_RowObj = null;

                if (msgtext != 0)
                {
                    mObj_WarningPopup_ok.ShowPopup(CMData.instance.GetText(msgtext), this.gameObject, string.Empty, string.Empty
                                                  , "Click_ClosePopup", string.Empty, string.Empty);
                }
            }
            else
            {
                ShowServerError(jsonObject);
            }
        }
        else
        {
            mObj_WarningPopup_ok.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty
                                          , "Click_ClosePopup", string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// In: rows to x 0 one after another 0.1 s apart, title to x 0. Out: rows to x 750, title to x
    /// -750. The title's tween ends the slide.
    /// </summary>
    private void SeaneInOutAni(bool isIn)
    {
        float force = isIn ? 0f : 750f;

        mIsAni = true;
        for (int i = 0; i < mObjList.Count; i++)
        {
            iTween.MoveTo(mObjList[i], iTween.Hash("islocal", true, "position", new Vector3(force, mObjList[i].transform.localPosition.y, mObjList[i].transform.localPosition.z)
                                                        , "ignoretimescale", true
                                                        , "time", 0.2f
                                                        , "delay", i * 0.1f
                                                        , "easetype", iTween.EaseType.linear
                                                        , "looptype", iTween.LoopType.none));
        }

        iTween.MoveTo(mObj_PageTitle, iTween.Hash("islocal", true, "position", new Vector3(force * (-1), mObj_PageTitle.transform.localPosition.y, mObj_PageTitle.transform.localPosition.z)
                                   , "ignoretimescale", true
                                   , "time", 0.2f
                                   , "easetype", iTween.EaseType.linear
                                   , "looptype", iTween.LoopType.none
                                   , "oncomplete", isIn ? "SeanInAniEnd" : "SeanOutAniEnd"
                                   , "oncompletetarget", this.gameObject));
    }

    private void SeanInAniEnd()
    {
        mIsAni = false;
    }

    private void SeanOutAniEnd()
    {
        DestroyPage();
        ChangePage();
    }

    /// <summary>
    /// Popups name this as their close callback; the page stays as it is.
    /// </summary>
    private void Click_ClosePopup()
    {
    }
}
