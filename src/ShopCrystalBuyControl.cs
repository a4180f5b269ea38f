using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Shop page for buying crystals with money. It lists the crystal packs as pooled buttons, asks
/// for confirmation in MenuItemBuyPop, pays through the store (zalvanor points), then reports the
/// store's answer to the server, which alone grants the crystals. It opens and closes like the
/// other shop pages.
/// </summary>
public class ShopCrystalBuyControl : MonoBehaviour {

    GameObject mPrePageObjPointer;
    static public ShopCrystalBuyControl s_instance = null;

    /// <summary>
    /// Lazily finds the scene object on first use. It returns null if none exists.
    /// </summary>
    static public ShopCrystalBuyControl instance {
        get {
            if ( null == s_instance ) {
                s_instance = FindObjectOfType( typeof( ShopCrystalBuyControl ) ) as ShopCrystalBuyControl;
                if ( null == s_instance ) {
                    Debug.Log( "Fail to get ShopCrystalBuyControl Manager Instance" );
                }
            }

            return s_instance;
        }
    }

    public Vector3 TitleBarPos = new Vector3( 0f, 395f, 0f );
    public Vector3 TitleLabelPos = new Vector3( -240f, 395f, 0f );
    public Vector3 ShopButtonPos = new Vector3( 0f, 260f, 100f );
    public float ButtonHeight = 150f;

    public float WaitUIPosX = 1800.0f;
    public float SlideAniSpeed = 10.0f;

    public bool m_bShow = false;

    public ShopBtnControl ItemBtnLayer;
    public GameObject DragPanel;
    public MenuItemBuyPop BuyItemPop;
    public ItemResultPop ItemResultCon;
    public Obj_Popup mObj_ServerCallErrorPopup;

    public Page_CommonMenuBtnList Page_CommonBtnList;

    /// <summary>
    /// Buttons made once and reused; hidden ones are parked at DummyPos.
    /// </summary>
    List<ShopBtnControl> DummyBTNList = new List<ShopBtnControl>();
    Vector3 DummyPos = new Vector3( 0f, 1000f, 0f );
    List<ShopClass> AllShopList = new List<ShopClass>();

    // The pack being bought: ClickBuyItem sets it, zalvanor reads it when the store has paid.
    public string m_sSelectItem = string.Empty;
    string m_sAccessKey = string.Empty;
    string m_sResultCD = string.Empty;

    bool m_bGetAccessKey = false;
    bool m_bNodata = false;

    float m_fStartTimeOutTime = 0f;
    float m_fTimeOutTimeLimit = 30f;
    bool m_bStartTimeOutCheck = false;

    bool m_bClickBack = false;
    string mMenuName;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Server-call timeout: once the limit passes with no reply, the retry prompt is shown.
        if( m_bStartTimeOutCheck ) {
            m_fStartTimeOutTime += Time.deltaTime;
            if( m_fStartTimeOutTime >= m_fTimeOutTimeLimit ) {
                StopTimeOut();
                RetryPopupCall();
            }
        }
    }

    /// <summary>
    /// Shows the page with one button per crystal pack, top-down from ShopButtonPos.
    /// </summary>
    public void ShowShopList()
    {
        m_bShow = true;
        m_bClickBack = false;
        gameObject.SetActiveRecursively( true );

        m_sSelectItem = string.Empty;
        m_sAccessKey = string.Empty;

        AllShopList.Clear();
        AllShopList.AddRange( ShopManager.instance.GetShopList() );

        // The pool grows to the list's size the first time.
        for( int i = DummyBTNList.Count; i < AllShopList.Count; i++ ) {
            ShopBtnControl temp = (ShopBtnControl)Instantiate( ItemBtnLayer, DummyPos, transform.rotation );
            temp.transform.parent = DragPanel.transform;
            DummyBTNList.Add( temp );
        }
        ItemBtnLayer.transform.position = DummyPos;

        float posY = ShopButtonPos.y;
        for( int i = 0; i < DummyBTNList.Count; i++ ) {
            if( i >= AllShopList.Count ) {
                DummyBTNList[i].transform.position = DummyPos;
                continue;
            }

            DummyBTNList[i].transform.localPosition = new Vector3( ShopButtonPos.x, posY, ShopButtonPos.z );
            DummyBTNList[i].SetShopItem( AllShopList[i] );

            // Dragging only when the list does not fit on screen (more than 7 packs).
            UIDragPanelContents uiDraPanel = DummyBTNList[i].GetComponent( "UIDragPanelContents" ) as UIDragPanelContents;
            if( uiDraPanel != null )
                uiDraPanel.enabled = AllShopList.Count > 7;

            // ClickBuyItem reads the pack's id from the clicked button's name.
            DummyBTNList[i].name = AllShopList[i].m_sCHG_SQ;
            DummyBTNList[i].BuyBtn.name = AllShopList[i].m_sCHG_SQ;
            DummyBTNList[i].BuyBtn.target = gameObject;
            DummyBTNList[i].BuyBtn.functionName = "ClickBuyItem";
            posY -= ButtonHeight;
        }
    }

    void ResetTitleUI()
    {
        m_bShow = false;

        for( int i = 0; i < DummyBTNList.Count; i++ ) {
            DummyBTNList[i].transform.position = DummyPos;
        }
    }

    public void ClickBuyItem( GameObject obj )
    {
        SoundManager.instance.PlaySound( "ClickNormal", false );

        m_sSelectItem = obj.name;

        // The purchase step looks the pack up by this name.
        zalvanor.instance.tempjoobjstr = obj.name;

        BuyItemPop.ShowPop( obj.name );
    }

    public void SetMenu( string menu ) {
        mMenuName = menu;
    }

    /// <summary>
    /// Same routing as the other shop pages. An unknown name or null does nothing.
    /// </summary>
    public void ChangePage() {
        
        if( mMenuName == "gomainpage_home" ) {
            Page_Home.instance.SetMenu( "title" );
        }
        else if( mMenuName == "gomainpage_play" ) {
            if( UIManager.instance.m_bCurrentSpecialMission )
            {
                SpecialMissionListPanelControl.instance.SetMenu( mMenuName );
                SpecialMissionListPanelControl.instance.ShowIn( true );
            }
            else
            {
                MissionListPanelControl.instance.SetMenu( mMenuName );
                MissionListPanelControl.instance.ShowIn( true );
            }
        }
        else if( mMenuName == "gomainpage_hero" ) {
            Page_CommonMenuBtnList.instance.SetMenu( "title" );
        }
        else if( mMenuName == "gomainpage_shop" ) {
            Page_CommonMenuBtnList.instance.SetMenu( "shop" );
        }
        else if( mMenuName == "gomainpage_gacha" ) {
            Page_Gacha.instance.SetMenu( "title" );
        }
        else if( mMenuName == "gomainpage_etc" ) {
            Page_ETC.instance.SetMenu( "title" );
        }
        else if( mMenuName == "gomainpage_mail" ) {
            Page_MailBox.instance.SetMenu( "title" );
        }
        else if( mMenuName == "gomainpage_friend" ) {
            Page_FriendList.instance.SetMenu( "title" );
        }
    }

    /// <summary>
    /// Closes the open popups and goes back to the shop menu after the out animation.
    /// </summary>
    public void ClickBack() {

        SoundManager.instance.PlaySound( "ButtonBack", false );

        if( BuyItemPop.m_bShow )
            BuyItemPop.HidePop();

        m_bClickBack = true;

        SetMenu( "gomainpage_shop" );
        Invoke( "StartSceneOutAni", 0.4f );
    }

    public void NextPage() {
        transform.position = new Vector3( WaitUIPosX, transform.position.y, transform.position.z );

        if( mPrePageObjPointer != null ) {
            // 이전 페이지의 오브젝트를 활성화 시켜준다.
            mPrePageObjPointer.SendMessage( "SetPrePageObjPointer", gameObject );
            mPrePageObjPointer.SendMessage( "StartSceneInAni" );
        }

        ResetTitleUI();

        // 현재 페이지의 오브젝트는 비활성화 한다
        gameObject.SetActiveRecursively( false );
    }

    public void SetPrePageObjPointer( GameObject prepage ) {
        mPrePageObjPointer = prepage;
    }


    public void StartSceneInAni() {
        transform.position = new Vector3( 0f, transform.position.y, transform.position.z );
        gameObject.animation.Play( "ShopCrystalBuyIn" );
        PageManager.instance.SetNowPageName( "BuyCrystal" );
    }


    /// <summary>
    /// NextPage runs 0.4 seconds later, after the out animation, while the next page is opened now.
    /// </summary>
    public void StartSceneOutAni() {
        gameObject.animation.Play( "ShopCrystalBuyOut" );
        Invoke( "NextPage", 0.4f );

        if( m_bClickBack == false )
        {
            if( BuyItemPop.m_bShow )
                BuyItemPop.HidePop();
        }

        ChangePage();
    }

    /// <summary>
    /// Called by MenuItemBuyPop's Yes: marks the store as entered and starts the payment.
    /// </summary>
    public void SetItemSetting()
    {
        if( CMDefineData.IapState == CMDefineData.IAP_STATE.IAP_GOOGLE )
        {
            UIManager.instance.m_bEnterGoogleShop = true;
        }
        else if( CMDefineData.IapState == CMDefineData.IAP_STATE.IAP_TSTORE )
        {
            UIManager.instance.m_bEnterTstoreShop = true;
        }
        m_bGetAccessKey = true;
        CallServer_RequestChargeData();
    }

    /// <summary>
    /// Asks the store to pay for the selected pack with zalvanor points. A paid answer comes back
    /// through RecvGoogleData; any other answer leaves HideLoading to show the failure.
    /// </summary>
    void CallServer_RequestChargeData()
    {
        m_bNodata = false;
        Invoke( "HideLoading", 10f );
        Page_StandBy.instance.Show();
        zalvanor.instance.bCheckZalvanorpay = true;
        zalvanor.instance.bCheckZalvanorpayResult = false;

        ShopClass m_ShopInfo = ShopManager.instance.GetShopItem( zalvanor.instance.tempjoobjstr );
        zalvanor.instance.Jopurchase( "purchaseWithPoints", "SOC009", "Plate", m_ShopInfo.m_nCrystalCount, int.Parse( m_ShopInfo.m_sPrice ) );
    }

    /// <summary>
    /// Ten seconds after the payment started: with no paid answer, the wait ends with the failure
    /// text (third line of "myletter").
    /// </summary>
    void HideLoading()
    {
        if( zalvanor.instance.bCheckZalvanorpay && !zalvanor.instance.bCheckZalvanorpayResult )
        {
            m_bGetAccessKey = false;
            Page_StandBy.instance.Hide();
            var asset = (TextAsset)Resources.Load( "myletter" );
            string[] szArray = asset.text.Split( '\n' );
            ItemResultCon.ShowPopElse_str( szArray[2] );
        }
        zalvanor.instance.bCheckZalvanorpay = false;
        zalvanor.instance.bCheckZalvanorpayResult = false;
    }

    /// <summary>
    /// Store callback (google billing, or zalvanor when paid): reports the answer to the server.
    /// </summary>
    public void RecvGoogleData( string sItemID, string sAccessKey, string sResult )
    {
        UIManager.instance.m_bEnterGoogleShop = false;
        m_bGetAccessKey = false;

        m_sSelectItem = sItemID;
        m_sAccessKey = sAccessKey;
        m_sResultCD = sResult;

        CallServer_RequestChargeResultData( m_sSelectItem, m_sAccessKey, m_sResultCD );
    }

    /// <summary>
    /// T store callback: only a result code; the selected pack and key are reused.
    /// </summary>
    public void RecvTstoreData( string sResult )
    {
        UIManager.instance.m_bEnterTstoreShop = false;
        m_bGetAccessKey = false;

        m_sResultCD = sResult;

        CallServer_RequestChargeResultData( m_sSelectItem, m_sAccessKey, m_sResultCD );
    }

    void StartTimeOut( float fTimeLimit )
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
        m_bNodata = true;
        Page_StandBy.instance.Hide();

        mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText( 92062 ), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup" );
    }

    void CallServer_RequestChargeResultData( string sItemID, string sAccessKey, string sResult )
    {
        m_bNodata = false;
        StartTimeOut( 30f );

        // The server receives only an MD5 of the access key.
        string sAccessKey_Enc = GameManager.instance.Md5Sum( sAccessKey );
        ServerManager.instance.SCall_RequestResultChargeItem( sItemID, sAccessKey_Enc, sResult, gameObject, "Receive_RequestChargeResultData" );
    }

    void CallServer_RequestChargeResultData_RE( string sItemID, string sAccessKey, string sResult )
    {
        m_bNodata = false;
        StartTimeOut( 30f );

        string sAccessKey_Enc = GameManager.instance.Md5Sum( sAccessKey );
        ServerManager.instance.SCall_RequestResultChargeItemRE( sItemID, sAccessKey_Enc, sResult, gameObject, "Receive_RequestChargeResultData" );
    }

    /// <summary>
    /// "1": the crystals the server granted are added and the result shown ("F" and "C" show the
    /// failure and cancel texts, "X" nothing); "0": the session expired, a light login repeats the
    /// call; else the retry prompt.
    /// </summary>
    void Receive_RequestChargeResultData( string result )
    {
        StopTimeOut();

        if( result != string.Empty )
        {
            JsonData LoadedJsonData = JsonMapper.ToObject( result );
            if( LoadedJsonData["result"].ToString() == "1" )
            {
                Page_StandBy.instance.Hide();
                m_bGetAccessKey = false;
                // 크리스탈을 플레이어에게 더한다
                int nAddCrystal = CMFunction.GetJsonStringToInt( LoadedJsonData["crystal_value"].ToString().Trim() );
                if( nAddCrystal > 0 )
                {
                    CMData.instance.mPlayerInfo.m_nCurrentCrystal += nAddCrystal;
                    PlayerPanelControl.instance.SetPlayerInfo();
                }

                string sState = LoadedJsonData["chg_state"].ToString().Trim();
                if( sState != "X" )
                {
                    ItemResultCon.ShowPop( nAddCrystal, sState );
                }
            }
            else if( LoadedJsonData["result"].ToString() == "0" )
            {
                // access 실패
                ServerManager.instance.CallServer_LiteLogin( gameObject, "Receive_ResultLiteLogin" );
            }
            else
            {
                RetryPopupCall();
            }
        }
        else
        {
            // server connect error
            RetryPopupCall();
        }
    }

    /// <summary>
    /// After the light login: repeats the payment if it had not started, else the report.
    /// </summary>
    public void Receive_ResultLiteLogin()
    {
        if( m_bGetAccessKey )
        {
            CallServer_RequestChargeData();
        }
        else if( !m_bNodata )
        {
            CallServer_RequestChargeResultData( m_sSelectItem, m_sAccessKey, m_sResultCD );
        }
    }

    /// <summary>
    /// A retry after a timeout or a lost reply uses the recovery call, so a report the server
    /// already took is not counted twice.
    /// </summary>
    void ClickRetry_FromPopup()
    {
        if( m_bGetAccessKey )
        {
            CallServer_RequestChargeData();
        }
        else if( m_bNodata )
        {
            CallServer_RequestChargeResultData_RE( m_sSelectItem, m_sAccessKey, m_sResultCD );
        }
        else
        {
            CallServer_RequestChargeResultData( m_sSelectItem, m_sAccessKey, m_sResultCD );
        }
    }

    void ClickCancel_FromPopup()
    {
        Page_StandBy.instance.Hide();
    }
}
