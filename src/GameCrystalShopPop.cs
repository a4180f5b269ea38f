/*
 * Runs the crystal shop popup: it lays out pooled shop buttons for the items ShopManager returns,
 * starts a purchase when a buy button is clicked, and reports the store outcome back to the
 * server. A purchase goes through SetItemSetting and CallServer_RequestChargeData, then the store
 * callbacks RecvGoogleData or RecvTstoreData, then CallServer_RequestChargeResultData and its
 * reply Receive_RequestChargeResultData. The item id, access key and result code are held in
 * fields so that retries and re-login resend the same report. When a server call fails, a shared
 * error popup appears; its retry handler picks the next call from m_bGetAccessKey and m_bNodata,
 * and Update enforces the 30-second waits.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using DragonBones;
using LitJson;
using psg;

public class GameCrystalShopPop : MonoBehaviour
{
    public ShopBtnControl ItemBtnLayer;

    bool m_bShow = false;

    /// <summary>
    /// Pool of button instances that CreateDummyList makes once and every shop listing reuses;
    /// buttons not in use are parked at DummyPos rather than destroyed.
    /// </summary>
    List<ShopBtnControl> DummyBTNList = new List<ShopBtnControl>();
    Vector3 DummyPos = new Vector3(0f, 1000f, 0f);

    /// <summary>
    /// Buttons used by the current listing, added by SetShopListUI in shop-list order.
    /// </summary>
    List<ShopBtnControl> CurrentList = new List<ShopBtnControl>();
    public float PagePosX = 750.0f;
    public int PageBTNCount = 5;
    public float ButtonHeight = 150f;
    public Vector3 TitleBarPos = new Vector3(0f, 395f, 0f);
    public Vector3 TitleLabelPos = new Vector3(-240f, 395f, 0f);
    public Vector3 ArrowSlidePos = new Vector3(0f, -440f, 0f);
    public Vector3 MissionButtonPos = new Vector3(0f, 260f, 100f);

    List<ShopClass> AllShopList = new List<ShopClass>();

    public float SlideAniSpeed = 20.0f;

    public Obj_Popup mObj_ServerCallErrorPopup;
    public GameObject DragPanel;
    public float WaitUIPosX = 1800.0f;

    /// <summary>
    /// Item id, store access key and store result code of the purchase in progress; they stay in
    /// these fields so retry and re-login can resend the same report.
    /// </summary>
    string m_sSelectItem = string.Empty;
    string m_sAccessKey = string.Empty;
    string m_sResultCD = string.Empty;

    /// <summary>
    /// Set by SetItemSetting and cleared when a charge or result reply with result 1 arrives; while
    /// set, retry and re-login repeat the charge request instead of the result report.
    /// </summary>
    bool m_bGetAccessKey = false;
    public GameItemResultPop ItemResultCon;
    public GameMenuItemBuyPop BuyItemPop;

    /// <summary>
    /// Public, and only ever cleared in this class; while it and m_bShow are both true, Update
    /// counts toward m_fResultDelayTimeLimit.
    /// </summary>
    public bool m_bEnterMenu = false;

    /// <summary>
    /// Seconds spent waiting for a store callback; when the 30-second limit is reached, Update
    /// reports the purchase with result X.
    /// </summary>
    float m_fResultDelayTime = 0f;
    float m_fResultDelayTimeLimit = 30f;

    /// <summary>
    /// Server-reply timeout. StartTimeOut arms it, and StopTimeOut clears it, which both reply
    /// handlers call first.
    /// </summary>
    float m_fStartTimeOutTime = 0f;
    float m_fTimeOutTimeLimit = 30f;
    bool m_bStartTimeOutCheck = false;

    /// <summary>
    /// Set when a result report got an empty reply or an empty result field; it makes retry use the
    /// _RE report call.
    /// </summary>
    bool m_bNodata = false;

    public static GameCrystalShopPop s_instance = null;
    /// <summary>
    /// Looks up the scene object on first use and caches it; if none exists it logs and returns
    /// null, so callers receive null rather than an exception.
    /// </summary>
    public static GameCrystalShopPop instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(GameCrystalShopPop)) as GameCrystalShopPop;
                if (null == s_instance)
                {
                    Debug.Log("Fail to get GameCrystalShopPop Manager Instance");
                    return s_instance;
                }
            }
            return s_instance;
        }
    }

    void Awake()
    {
    }

    void Start()
    {
        // Both child popups start inactive until they are shown.
        ItemResultCon.gameObject.SetActiveRecursively(false);
        BuyItemPop.gameObject.SetActiveRecursively(false);
    }

    void Update()
    {
        if (m_bStartTimeOutCheck)
        {
            // Adds frame time; once the server has not answered within the limit, the timeout is
            // stopped before the retry popup is raised, so the popup appears only once.
            m_fStartTimeOutTime += Time.deltaTime;
            if (m_fStartTimeOutTime >= m_fTimeOutTimeLimit)
            {
                StopTimeOut();
                RetryPopupCall();
            }
        }

        if (m_bShow && m_bEnterMenu)
        {
            // If no store callback arrives within 30 seconds, the standby screen is dropped and
            // the purchase is reported with result X through RecvGoogleData, followed by the
            // result-error popup.
            m_fResultDelayTime += Time.deltaTime;
            if (m_fResultDelayTime >= m_fResultDelayTimeLimit)
            {
                Page_StandBy.instance.Hide();
                UIManager.instance.m_bEnterGoogleShop = false;

                m_fResultDelayTime = 0f;
                m_bEnterMenu = false;

                RecvGoogleData(m_sSelectItem, m_sAccessKey, "X");

                ShopResultErrorPop.instance.ShowPop(true);
            }
        }
    }

    /// <summary>
    /// Instantiates nCount copies of ItemBtnLayer under DragPanel, parked at DummyPos and named by
    /// index. This must run before SetShopListUI with nCount at least the shop list size, because
    /// that method indexes this pool directly and would throw past its end.
    /// </summary>
    public void CreateDummyList(int nCount)
    {
        for (int i = 0; i < nCount; i++)
        {
            ShopBtnControl temp = (ShopBtnControl)Instantiate(ItemBtnLayer, DummyPos, transform.rotation);
            temp.transform.parent = DragPanel.transform;
            temp.name = i.ToString();

            DummyBTNList.Add(temp);
        }
    }

    /// <summary>
    /// Clears the selection, empties both lists, parks every pooled button and hides both child
    /// popups. SetShopListUI calls it before each rebuild, so entries never pile up across
    /// openings.
    /// </summary>
    public void InitItemList()
    {
        m_sSelectItem = string.Empty;
        m_sAccessKey = string.Empty;

        m_bShow = false;

        if (AllShopList.Count > 0)
        {
            AllShopList.RemoveRange(0, AllShopList.Count - 1);
        }

        AllShopList.Clear();

        ClearList();

        ItemResultCon.HidePop();
        BuyItemPop.HidePop();
    }

    void ClearList()
    {
        if (CurrentList.Count > 0)
        {
            CurrentList.RemoveRange(0, CurrentList.Count - 1);
        }

        CurrentList.Clear();

        for (int i = 0; i < DummyBTNList.Count; i++)
        {
            DummyBTNList[i].transform.position = DummyPos;
        }
    }

    /// <summary>
    /// Closes the shop: hides the child popups, parks every pooled button at DummyPos and asks
    /// GameUIManager to hide this popup.
    /// </summary>
    public void ClickBack()
    {
        SoundManager.instance.PlaySound("ButtonBack");

        BuyItemPop.HidePop();
        ItemResultCon.HidePop();

        ResetTitleUI();

        GameUIManager.instance.HideCrystalBuyPop();
    }

    void ResetTitleUI()
    {
        for (int i = 0; i < DummyBTNList.Count; i++)
        {
            DummyBTNList[i].transform.position = DummyPos;
        }
    }

    public void SetCrystalBuy()
    {
        SetShopListUI();
    }

    /// <summary>
    /// Rebuilds the listing from ShopManager.GetShopList, stacking one pooled button per item
    /// downward from MissionButtonPos in steps of ButtonHeight. With the default values, items 0, 1
    /// and 2 sit at y 260, 110 and -40, all at x 0 and z 100.
    /// </summary>
    void SetShopListUI()
    {

        InitItemList();

        m_bShow = true;

        Vector3 now_pos = this.MissionButtonPos;
        float posX = now_pos.x;
        float posY = now_pos.y;

        AllShopList.AddRange(ShopManager.instance.GetShopList());

        for (int i = 0; i < AllShopList.Count; i++)
        {
            DummyBTNList[i].transform.position = new Vector3(posX, posY, now_pos.z);

            DummyBTNList[i].SetShopItem(AllShopList[i]);

            // Dragging is switched on only when there are more than seven items; with seven or
            // fewer, every button's UIDragPanelContents is disabled so the list stays still.
            if (AllShopList.Count <= 7) // 7개 밑이면 안되게
            {
                UIDragPanelContents uiDraPanel = DummyBTNList[i].GetComponent("UIDragPanelContents") as UIDragPanelContents;
                uiDraPanel.enabled = false;
            }
            else
            {
                UIDragPanelContents uiDraPanel = DummyBTNList[i].GetComponent("UIDragPanelContents") as UIDragPanelContents;
                uiDraPanel.enabled = true;
            }

            CurrentList.Add(DummyBTNList[i]);

            // Both the row and its buy button take the item's m_sCHG_SQ as their name, because
            // ClickBuyItem reads the clicked object's name as the item id; the click is routed by
            // name to ClickBuyItem on this object.
            DummyBTNList[i].name = AllShopList[i].m_sCHG_SQ;

            DummyBTNList[i].BuyBtn.name = AllShopList[i].m_sCHG_SQ;
            DummyBTNList[i].BuyBtn.target = this.gameObject;
            DummyBTNList[i].BuyBtn.functionName = "ClickBuyItem";
            posY -= ButtonHeight;
        }
    }



    /// <summary>
    /// Records the clicked item id and opens the buy confirmation for it. The id is also stored in
    /// zalvanor.instance.tempjoobjstr, which CallServer_RequestChargeData later uses to look up the
    /// item's crystal count and price.
    /// </summary>
    public void ClickBuyItem(GameObject obj)
    {
        m_sSelectItem = obj.name;

        BuyItemPop.ShowPop(obj.name);

        zalvanor.instance.tempjoobjstr = obj.name;
    }

    /// <summary>
    /// Store callback carrying the item id, access key and result code. It clears the waiting state
    /// so Update's 30-second fallback stops, saves the values for retries, then sends the result
    /// report.
    /// </summary>
    public void RecvGoogleData(string sItemID, string sAccessKey, string sResult)
    {
        m_bEnterMenu = false;

        m_fResultDelayTime = 0f;

        UIManager.instance.m_bEnterGoogleShop = false;

        m_sSelectItem = sItemID;
        m_sAccessKey = sAccessKey;
        m_sResultCD = sResult;

        CallServer_RequestChargeResultData(m_sSelectItem, m_sAccessKey, m_sResultCD);
    }

    /// <summary>
    /// Store callback that supplies only a result code; the item id and access key already held in
    /// the fields are reused for the report.
    /// </summary>
    public void RecvTstoreData(string sResult)
    {
        m_bEnterMenu = false;

        m_fResultDelayTime = 0f;

        UIManager.instance.m_bEnterTstoreShop = false;

        m_sResultCD = sResult;

        CallServer_RequestChargeResultData(m_sSelectItem, m_sAccessKey, m_sResultCD);
    }

    /// <summary>
    /// Starts a purchase: it marks the store in use on UIManager according to IapState and sets
    /// m_bGetAccessKey so failures retry the charge request, then issues that request.
    /// </summary>
    public void SetItemSetting()
    {
        if (CMDefineData.IapState == CMDefineData.IAP_STATE.IAP_GOOGLE)
        {
            UIManager.instance.m_bEnterGoogleShop = true;
        }
        else if (CMDefineData.IapState == CMDefineData.IAP_STATE.IAP_TSTORE)
        {
            UIManager.instance.m_bEnterTstoreShop = true;
        }
        m_bGetAccessKey = true;
        CallServer_RequestChargeData();
    }

    /// <summary>
    /// Arms the server-reply timeout that Update checks every frame; calling it again restarts the
    /// count from zero.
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
        // m_bNodata makes a later re-login skip resending the result report; a retry resends it.
        m_bNodata = true;
        Page_StandBy.instance.Hide();

        // The error popup is shown by moving it to x 0, and the retry and cancel handlers hide it
        // by moving it to x 4000; its buttons call ClickRetry_FromPopup and ClickCancel_FromPopup
        // on this object by name.
        mObj_ServerCallErrorPopup.transform.position = new Vector3(0f, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
        mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
    }

    /// <summary>
    /// Clears m_bNodata, arms a 30-second timeout and sends the result report with the access key
    /// passed through GameManager.Md5Sum; the reply arrives in Receive_RequestChargeResultData.
    /// </summary>
    void CallServer_RequestChargeResultData(string sItemID, string sAccessKey, string sResult)
    {
        m_bNodata = false;
        StartTimeOut(30f);

        string sAccessKey_Enc = GameManager.instance.Md5Sum(sAccessKey);
        ServerManager.instance.SCall_RequestResultChargeItem(sItemID, sAccessKey_Enc, sResult, this.gameObject, "Receive_RequestChargeResultData");
    }

    /// <summary>
    /// Works like CallServer_RequestChargeResultData but goes through
    /// SCall_RequestResultChargeItemRE; retry uses it when m_bNodata is set.
    /// </summary>
    void CallServer_RequestChargeResultData_RE(string sItemID, string sAccessKey, string sResult)
    {
        StartTimeOut(30f);
        m_bNodata = false;

        string sAccessKey_Enc = GameManager.instance.Md5Sum(sAccessKey);
        ServerManager.instance.SCall_RequestResultChargeItemRE(sItemID, sAccessKey_Enc, sResult, this.gameObject, "Receive_RequestChargeResultData");
    }

    /// <summary>
    /// Handles the reply to the result report. Result 1 adds crystal_value to the player and shows
    /// the result popup unless chg_state is X. Result 0 starts a lite login whose reply resends the
    /// report. An empty result field or an empty reply sets m_bNodata so retry takes the _RE call.
    /// Any other result shows the error popup and leaves m_bNodata false.
    /// </summary>
    void Receive_RequestChargeResultData(string result)
    {
        StopTimeOut();
        m_bEnterMenu = false;

        if (result != string.Empty)
        {
            JsonData LoadedJsonData = JsonMapper.ToObject(result);
            if (LoadedJsonData["result"].ToString() == "1")
            {
                Page_StandBy.instance.Hide();
                m_bGetAccessKey = false;
				// 크리스탈을 플레이어에게 더한다
				int nAddCrystal = CMFunction.GetJsonStringToInt(LoadedJsonData["crystal_value"].ToString().Trim());
				// A value of zero or less leaves the crystal count and the player panel unchanged,
				// but the result popup can still show.
				if(nAddCrystal > 0)
				{
					CMData.instance.mPlayerInfo.m_nCurrentCrystal += nAddCrystal;
					PlayerPanelControl.instance.SetPlayerInfo();
				}


                string sState = LoadedJsonData["chg_state"].ToString().Trim();
                if (sState != "X")
                {
                    ItemResultCon.ShowPop(nAddCrystal, sState);
                }
            }
            else if (LoadedJsonData["result"].ToString() == "0")
            {
                // access 실패
                ServerManager.instance.CallServer_LiteLogin(this.gameObject, "Receive_ResultLiteLogin");
            }
            else if (LoadedJsonData["result"].ToString() == string.Empty)
            {
                m_bNodata = true;
                Page_StandBy.instance.Hide();
                mObj_ServerCallErrorPopup.transform.position = new Vector3(0f, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
                mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
            }
            else
            {
                Page_StandBy.instance.Hide();
                mObj_ServerCallErrorPopup.transform.position = new Vector3(0f, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
                mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
            }
        }
        else
        {
            m_bNodata = true;
            // server connect error
            Page_StandBy.instance.Hide();

            mObj_ServerCallErrorPopup.transform.position = new Vector3(0f, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
            mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");

        }
    }

    /// <summary>
    /// Shows the standby screen, schedules HideLoading in 10 seconds and starts a zalvanor payment
    /// for the item named in tempjoobjstr, passing its crystal count and price. int.Parse throws if
    /// m_sPrice is not an integer string.
    /// </summary>
    void CallServer_RequestChargeData()
    {
        m_bNodata = false;
        Invoke("HideLoading", 10f);
        Page_StandBy.instance.Show();
        zalvanor.instance.bCheckZalvanorpay = true;
        ShopClass m_ShopInfo = ShopManager.instance.GetShopItem(zalvanor.instance.tempjoobjstr);
			zalvanor.instance.Jopurchase("purchaseWithPoints", "SOC009", "Plate", m_ShopInfo.m_nCrystalCount, int.Parse(m_ShopInfo.m_sPrice));
            
    }

    /// <summary>
    /// Fallback that runs 10 seconds after the payment starts. If a zalvanor payment is still
    /// flagged with no result, it hides the standby screen, shows the third line of the myletter
    /// text resource in the buy popup and clears both flags. Once a result has arrived it does
    /// nothing.
    /// </summary>
    void HideLoading()
    {
        if (zalvanor.instance.bCheckZalvanorpay && !zalvanor.instance.bCheckZalvanorpayResult)
        {
            Page_StandBy.instance.Hide();
            var asset = (TextAsset)Resources.Load("myletter");
            string[] szArray = asset.text.Split('\n');
            BuyItemPop.ShowPopElse_str(szArray[2]);
            zalvanor.instance.bCheckZalvanorpay = false;
            zalvanor.instance.bCheckZalvanorpayResult = false;
        }
    }

    /// <summary>
    /// Handles a charge reply. Result 1 stores chg_id and access_key from charge_data and opens the
    /// purchase on Google or Tstore according to IapState. Result 0 starts a lite login whose reply
    /// repeats the charge request while m_bGetAccessKey is set. Any other result, or an empty
    /// reply, shows the error popup.
    /// </summary>
    void Receive_RequestChargeData(string result)
    {
        StopTimeOut();

        if (result != string.Empty)
        {
            JsonData LoadedJsonData = JsonMapper.ToObject(result);
            if (LoadedJsonData["result"].ToString() == "1")
            {
                m_bGetAccessKey = false;

                m_sSelectItem = LoadedJsonData["charge_data"]["chg_id"].ToString().Trim();
                m_sAccessKey = LoadedJsonData["charge_data"]["access_key"].ToString().Trim();

                if (CMDefineData.IapState == CMDefineData.IAP_STATE.IAP_GOOGLE)
                {
                    IABAndroid.purchaseProduct(m_sSelectItem, m_sAccessKey);
                }
                else if (CMDefineData.IapState == CMDefineData.IAP_STATE.IAP_TSTORE)
                {
                    TstoreEventListener.instance.popPurchaseDlg(m_sSelectItem);
                }

            }
            else if (LoadedJsonData["result"].ToString() == "0")
            {
                // access 실패
                ServerManager.instance.CallServer_LiteLogin(this.gameObject, "Receive_ResultLiteLogin");
            }
            else
            {
                Page_StandBy.instance.Hide();

                mObj_ServerCallErrorPopup.transform.position = new Vector3(0f, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
                mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
            }
        }
        else
        {
            // server connect error
            Page_StandBy.instance.Hide();

            mObj_ServerCallErrorPopup.transform.position = new Vector3(0f, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
            mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");

        }
    }

    /// <summary>
    /// Runs after a lite login. It repeats the charge request if the access key is still pending;
    /// otherwise it resends the result report, unless m_bNodata is set, in which case nothing is
    /// sent.
    /// </summary>
    public void Receive_ResultLiteLogin()
    {
        if (m_bGetAccessKey)
        {
            CallServer_RequestChargeData();
        }
        else
        {
            if (!m_bNodata)
            {
                CallServer_RequestChargeResultData(m_sSelectItem, m_sAccessKey, m_sResultCD);
            }
            else { }
        }
    }

    /// <summary>
    /// Hides the error popup, then repeats the call that failed: the charge request while
    /// m_bGetAccessKey is set, otherwise the result report, using the _RE variant when m_bNodata is
    /// set.
    /// </summary>
    void ClickRetry_FromPopup()
    {
        mObj_ServerCallErrorPopup.transform.position = new Vector3(4000.0f, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
        if (m_bGetAccessKey)
        {
            CallServer_RequestChargeData();
        }
        else
        {
            if (!m_bNodata)
            {
                CallServer_RequestChargeResultData(m_sSelectItem, m_sAccessKey, m_sResultCD);
            }
            else { CallServer_RequestChargeResultData_RE(m_sSelectItem, m_sAccessKey, m_sResultCD); }
        }
    }

    /// <summary>
    /// Only hides the error popup; nothing is resent, and the stored purchase fields keep their
    /// values.
    /// </summary>
    void ClickCancel_FromPopup()
    {
        mObj_ServerCallErrorPopup.transform.position = new Vector3(4000.0f, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
    }
}
