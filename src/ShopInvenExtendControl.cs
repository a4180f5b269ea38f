/*
 * Runs a shop page that holds an inventory-extend popup and a crystal-purchase popup, and hands
 * control to the next page when it closes. ShowInvenExtend activates the page, shrinks both popups
 * to zero scale and opens the extend popup 0.4 s later. StartSceneInAni slides the page on screen.
 * StartSceneOutAni is the exit, called directly or 0.4 s after ClickBack: it routes to the
 * destination held in mMenuName through ChangePage. Another 0.4 s later, NextPage parks the page
 * off screen, clears its flags and deactivates it.
 */
using UnityEngine;

public class ShopInvenExtendControl : MonoBehaviour {

    GameObject mPrePageObjPointer;
    /// <summary>
    /// Filled on first use by the instance getter through FindObjectOfType; if no such component
    /// exists it stays null after logging, and callers receive null.
    /// </summary>
    static public ShopInvenExtendControl s_instance = null;
    public Page_CommonMenuBtnList Page_CommonBtnList;

    static public ShopInvenExtendControl instance {
        get {
            if ( null == s_instance ) {
                s_instance = FindObjectOfType( typeof( ShopInvenExtendControl ) ) as ShopInvenExtendControl;
                if ( null == s_instance ) {
                    Debug.Log( "Fail to get ShopInvenExtendControl Manager Instance" );
                }
            }

            return s_instance;
        }
    }

    public Vector3 TitleBarPos = new Vector3( 0f, 395f, 0f );
    public Vector3 TitleLabelPos = new Vector3( -240f, 395f, 0f );

    /// <summary>
    /// X position where NextPage parks the page while hidden; StartSceneInAni moves it back to x =
    /// 0.
    /// </summary>
    public float WaitUIPosX = 1800.0f;
    public float SlideAniSpeed = 10.0f;

    public MenuInvenExtendPop InvenExtendPop;
    public MenuCrystalBuyPop CrystalBuyPop;

    public bool m_bShow = false;
    /// <summary>
    /// These two public flags pick the destination in StartSceneOutAni and stop NextPage from
    /// reopening the previous page; ResetTitleUI clears them.
    /// </summary>
    public bool m_bGoBuyCrystal = false;
    public bool m_bGoInven = false;

    /// <summary>
    /// Set by ClickBack, which has already closed the popups, so StartSceneOutAni does not close
    /// them a second time.
    /// </summary>
    bool m_bClickBack = false;

    /// <summary>
    /// Destination key read by ChangePage; a key that matches no branch makes ChangePage do
    /// nothing.
    /// </summary>
    string mMenuName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void ShowInvenExtend()
    {
        m_bShow = true;
        m_bClickBack = false;
        gameObject.SetActiveRecursively( true );

        // Both popup bodies start at zero scale so neither shows when the page becomes active.
        InvenExtendPop.MainAni.transform.localScale = new Vector3( 0f, 0f, 1f );
        CrystalBuyPop.MainAni.transform.localScale = new Vector3( 0f, 0f, 1f );

        // Invoke calls the method by its name string, so renaming InvenExtendStart breaks this
        // call without any compile error.
        Invoke( "InvenExtendStart", 0.4f );
    }

    void InvenExtendStart()
    {
        // Only x is reset to 0, which centres the popup horizontally while keeping its y and z.
        InvenExtendPop.transform.localPosition = new Vector3( 0f, InvenExtendPop.transform.localPosition.y, InvenExtendPop.transform.localPosition.z );

        InvenExtendPop.SetInvenExtend();
    }

    void ResetTitleUI()
    {
        m_bGoInven = false;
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
            // For the play key, the mission list chosen depends on UIManager's special-mission
            // flag, and the key is passed on to that list.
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
        else if( mMenuName == "herobox" ) {
            // Activates the hero main button first, then opens the inventory menu, so the hero
            // list button appears to be pressed.
            PageManager.instance.mMainBtn.SendMessage( "BtnActive_All", "gomainpage_hero" );
            // 강제로 캐릭터 리스트 버튼을 눌러버림 연출을 위해서
            Page_CommonMenuBtnList.instance.SetMenu( "inventory" );    
        }
    }

    public void ClickBack() {

        SoundManager.instance.PlaySound( "ButtonBack", false );

        // The crystal popup stays open when the exit is heading to the crystal shop.
        if( CrystalBuyPop.m_bShow && !m_bGoBuyCrystal )
            CrystalBuyPop.BackCrystal();

        if( InvenExtendPop.m_bShow && !m_bGoInven )
            InvenExtendPop.BackInvenExtend();

        // The back exit targets the shop menu. StartSceneOutAni still overrides it when
        // m_bGoBuyCrystal or m_bGoInven is set.
        SetMenu( "gomainpage_shop" );
        
        m_bClickBack = true;
        Invoke( "StartSceneOutAni", 0.4f );
    }

    public void NextPage() {
        transform.position = new Vector3( WaitUIPosX, transform.position.y, transform.position.z );

        // The previous page is reopened only on a plain exit. The crystal-shop and inventory exits
        // already opened their destination through ChangePage.
        if( mPrePageObjPointer != null && m_bGoBuyCrystal == false && m_bGoInven == false ) {
            // 이전 페이지의 오브젝트를 활성화 시켜준다.
            mPrePageObjPointer.SendMessage( "SetPrePageObjPointer", gameObject );
            mPrePageObjPointer.SendMessage( "StartSceneInAni" );
        }

        // Flags are cleared before deactivation so the next ShowInvenExtend starts fresh.
        ResetTitleUI();

        // 현재 페이지의 오브젝트는 비활성화 한다
        gameObject.SetActiveRecursively( false );
    }


    /// <summary>
    /// Set through SendMessage by the page that opened this one; NextPage reopens that page and
    /// passes this object back to it.
    /// </summary>
    public void SetPrePageObjPointer( GameObject prepage ) {
        mPrePageObjPointer = prepage;
    }


    public void StartSceneInAni() {
        transform.position = new Vector3( 0f, transform.position.y, transform.position.z );
        gameObject.animation.Play( "ShopInvenExtendlIn" );

        // Registers this page's name with PageManager as the current page.
        PageManager.instance.SetNowPageName( "InventoryExtend" );
    }


    public void StartSceneOutAni() {
        gameObject.animation.Play( "ShopInvenExtendlOut" );
        // NextPage runs 0.4 s later so the out animation can play before the page moves off screen
        // and is deactivated. ChangePage runs at once below.
        Invoke( "NextPage", 0.4f );

        if( m_bClickBack == false )
        {
            if( CrystalBuyPop.m_bShow )
                CrystalBuyPop.BackCrystal();

            if( InvenExtendPop.m_bShow )
                InvenExtendPop.BackInvenExtend();             
        }

        if( m_bGoBuyCrystal ) {
            SetMenu( "BuyCrystal" );
            ChangePage();
        }
        else if( m_bGoInven ) {
            // The hero list is refreshed before the inventory menu opens on it.
            InventoryManager.instance.Refresh_HeroListBox();

            SetMenu( "herobox" );
            ChangePage();
        }        
        else {
            ChangePage();
        }
    }
}
