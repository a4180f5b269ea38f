/*
 * Runs a shop page for mana recovery that holds a recovery popup, a crystal-purchase popup and a
 * full-mana notice. It hands control to the next page when it closes. ShowManaRecu activates the
 * page, shrinks all three popups to zero scale and opens one of them 0.4 s later. StartSceneOutAni
 * routes to the destination through ChangePage, either directly or 0.4 s after ClickBack. Another
 * 0.4 s later, NextPage parks the page off screen, reopens the previous page unless the player is
 * heading to the crystal shop, clears its flags and deactivates it.
 */
using UnityEngine;

public class ShopManaRecuControl : MonoBehaviour {

    GameObject mPrePageObjPointer;
    /// <summary>
    /// Filled on first use by the instance getter through FindObjectOfType; if no such component
    /// exists it stays null after logging.
    /// </summary>
    static public ShopManaRecuControl s_instance = null;

    static public ShopManaRecuControl instance {
        get {
            if ( null == s_instance ) {
                s_instance = FindObjectOfType( typeof( ShopManaRecuControl ) ) as ShopManaRecuControl;
                if ( null == s_instance ) {
                    Debug.Log( "Fail to get ShopManaRecuControl Manager Instance" );
                }
            }

            return s_instance;
        }
    }

    public Vector3 TitleBarPos = new Vector3( 0f, 395f, 0f );
    public Vector3 TitleLabelPos = new Vector3( -240f, 395f, 0f );

    /// <summary>
    /// X position where NextPage parks the hidden page; StartSceneInAni moves it back to x = 0.
    /// </summary>
    public float WaitUIPosX = 1800.0f;
    public float SlideAniSpeed = 10.0f;

    public bool m_bShow = false;
    public MenuManaRecuPop ManaRecuPop;
    public MenuCrystalBuyPop CrystalBuyPop;
    public FullManaPop FullManaCon;

    /// <summary>
    /// Public flag that sends the exit to the crystal shop and stops NextPage from reopening the
    /// previous page; ResetTitleUI clears it.
    /// </summary>
    public bool m_bGoBuyCrystal = false;

    public Page_CommonMenuBtnList Page_CommonBtnList;
    /// <summary>
    /// True when ClickBack started the exit and already closed the popups.
    /// </summary>
    bool m_bClickBack = false;
    /// <summary>
    /// Destination key for ChangePage; unknown keys do nothing.
    /// </summary>
    string mMenuName;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ShowManaRecu()
    {
        m_bShow = true;
        m_bClickBack = false;
        gameObject.SetActiveRecursively( true );

        // All three popup bodies start at zero scale so none shows when the page becomes active.
        ManaRecuPop.MainAni.transform.localScale = new Vector3( 0f, 0f, 1f );
        CrystalBuyPop.MainAni.transform.localScale = new Vector3( 0f, 0f, 1f );
        FullManaCon.MainAni.transform.localScale = new Vector3( 0f, 0f, 1f );

        // Full mana shows the notice instead of the recovery popup. For example, 50 current and 50
        // max gives FullManaStart; 49 current and 50 max gives ManaRecuStart.
        if( CMData.instance.mPlayerInfo.m_nCurrentMana >= CMData.instance.mPlayerInfo.m_nMaxMana ) {
            Invoke( "FullManaStart", 0.4f );
        }
        else {
            Invoke( "ManaRecuStart", 0.4f );
        }
    }

    void FullManaStart() {
        FullManaCon.ShowPop();
    }

    void ManaRecuStart()
    {
        // Only x is reset to 0, which centres the popup horizontally.
        ManaRecuPop.transform.localPosition = new Vector3( 0f, ManaRecuPop.transform.localPosition.y, ManaRecuPop.transform.localPosition.z );

        ManaRecuPop.SetManaRecu();
    }

    void ResetTitleUI()
    {
        m_bGoBuyCrystal = false;
        m_bShow = false;
    }

    public void ShowCrystalPop()
    {
        CrystalBuyPop.transform.localPosition = new Vector3( 0f, CrystalBuyPop.transform.localPosition.y, CrystalBuyPop.transform.localPosition.z );

        CrystalBuyPop.ShowPop();
    }

    public void SetMenu( string menu ) {
        mMenuName = menu;
    }

    public void ChangePage() {
        
        if( mMenuName == "gomainpage_home" ) {
            Page_Home.instance.SetMenu( "title" );
        }
        else if( mMenuName == "gomainpage_play" ) {
            // The mission list chosen depends on UIManager's special-mission flag.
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
        else if( mMenuName == "BuyCrystal" ) {
            ShopCrystalBuyControl.instance.ShowShopList();
            ShopCrystalBuyControl.instance.StartSceneInAni();
        }
    }

    public void ClickBack() {

        SoundManager.instance.PlaySound( "ButtonBack", false );

        // The crystal popup stays open when the exit leads to the crystal shop. The recovery popup
        // and the full-mana notice close whenever they are showing.
        if( CrystalBuyPop.m_bShow && !m_bGoBuyCrystal )
            CrystalBuyPop.BackCrystal();

        if( ManaRecuPop.m_bShow )
            ManaRecuPop.BackManaRecu();

        if( FullManaCon.m_bShow )
            FullManaCon.HidePop();

        m_bClickBack = true;

        // The back exit targets the shop menu unless m_bGoBuyCrystal overrides it in
        // StartSceneOutAni.
        SetMenu( "gomainpage_shop" );
        Invoke( "StartSceneOutAni", 0.4f );
    }

    public void NextPage() {
        transform.position = new Vector3( WaitUIPosX, transform.position.y, transform.position.z );

        // Only a plain exit reopens the previous page, since the crystal-shop exit already opened
        // its destination.
        if( mPrePageObjPointer != null && m_bGoBuyCrystal == false ) {
            // 이전 페이지의 오브젝트를 활성화 시켜준다.
            mPrePageObjPointer.SendMessage( "SetPrePageObjPointer", gameObject );
            mPrePageObjPointer.SendMessage( "StartSceneInAni" );
        }

        // Flags are cleared before deactivation so the next ShowManaRecu starts fresh.
        ResetTitleUI();

        // 현재 페이지의 오브젝트는 비활성화 한다
        gameObject.SetActiveRecursively( false );
    }

    /// <summary>
    /// Set by the page that opened this one; NextPage reopens that page.
    /// </summary>
    public void SetPrePageObjPointer( GameObject prepage ) {
        mPrePageObjPointer = prepage;
    }


    public void StartSceneInAni() {
        transform.position = new Vector3( 0f, transform.position.y, transform.position.z );
        gameObject.animation.Play( "ShopManaRecuIn" );
        // Registers this page's name with PageManager as the current page.
        PageManager.instance.SetNowPageName( "HealMana" );
    }


    public void StartSceneOutAni() {
        gameObject.animation.Play( "ShopManaRecuOut" );
        // The 0.4 s delay lets the out animation play before NextPage hides the page. ChangePage
        // starts the destination immediately.
        Invoke( "NextPage", 0.4f );

        // Popups are closed here only when ClickBack has not already closed them.
        if( m_bClickBack == false )
        {
            if( CrystalBuyPop.m_bShow )
                CrystalBuyPop.BackCrystal();

            if( ManaRecuPop.m_bShow )
                ManaRecuPop.BackManaRecu();

            if( FullManaCon.m_bShow )
                FullManaCon.HidePop();
        }

        if( m_bGoBuyCrystal ) {
            SetMenu( "BuyCrystal" );
            ChangePage();
        }
        else {
            ChangePage();
        }
    }
}
