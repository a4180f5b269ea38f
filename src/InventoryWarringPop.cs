/*
 * Inventory-full warning with three choices. SetInventoryWarring moves the popup on screen and
 * shows the held versus maximum hero count. Each choice button records its WSTATUS in wState,
 * plays the disappear animation and calls EndHidePop 0.4 seconds later. EndHidePop then branches
 * on wState: HeroBuy opens the inventory-extend popup when the player has at least one crystal and
 * the crystal-buy popup otherwise, while HeroSell and Levelup park this popup and switch the hero
 * page to the sell or level-up menu. GoInven and GoBuyCrystal are direct exits that park the popup
 * and open the inventory or crystal-buy menu.
 */
using UnityEngine;

public class InventoryWarringPop : MonoBehaviour
{
    /// <summary>
    /// This class assigns only HeroBuy, HeroSell and Levelup; for any other value, EndHidePop does
    /// nothing.
    /// </summary>
    public enum WSTATUS : int
    {
        HeroBuy = 0,
        HeroSell,
        Levelup,
        CancelCrystal,
        CancelInven,
        GoInven,
        GoCrystal
    };

    public UILabel Text_Contents;
    public UILabel Text_ContentsBG;
    public GameObject Page_CommonBtnList;
    public GameObject InvenWarring;
    public MenuCrystalBuyPop CrystralBuyPop;
    public MenuInvenExtendPop InvenExtendPop;
    public GameObject MainAni;
    public WSTATUS wState;
    /// <summary>
    /// Off-screen X used while the popup is hidden; an X of 0 places it on screen.
    /// </summary>
    public float WaitUIPosX = 900.0f;

	//-------------------------------------------------------------------------------------------------
    public static InventoryWarringPop	s_instance = null;

    /// <summary>
    /// Finds the scene's InventoryWarringPop on first access and caches it. If none exists it logs
    /// and returns null, and it searches again on each later access while the cache is still null.
    /// </summary>
    public static InventoryWarringPop instance
    {
        get   {
            if(s_instance==null)   {
                s_instance = FindObjectOfType(typeof(InventoryWarringPop)) as InventoryWarringPop;
                if(s_instance==null)    {
					Debug.Log( "Fail to get InventoryWarringPop Manager Instance" );
                }
            }
            return s_instance;
        }
    }

	//-------------------------------------------------------------------------------------------------
    void Start ()
    {
	}
	
	//-------------------------------------------------------------------------------------------------
    void Update ()
    {
	}
    //-------------------------------------------------------------------------------------------------
    public void SetInventoryWarring()
    {
        transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);
        MainAni.animation.Play("Appear_scaleMax1.1");

        // The current count is wrapped in NGUI color tags; the BG copy built below leaves them
        // out, so 30 held of 30 gives " (30/30)" on the BG label.
        string sInvenCount = " ([FD0000]" + InventoryManager.instance.mHoldHeroListCount_Now.ToString() + "[FFFFFF]/" + CMData.instance.mPlayerInfo.m_nMaxHeroInven.ToString() + ")";

        Text_Contents.text = CMData.instance.GetText(92030) + sInvenCount + " \n" + CMData.instance.GetText(92031);

        string sInvenCountBG = " (" + InventoryManager.instance.mHoldHeroListCount_Now.ToString() + "/" + CMData.instance.mPlayerInfo.m_nMaxHeroInven.ToString() + ")";
        Text_ContentsBG.text = CMData.instance.GetText(92030) + sInvenCountBG + " \n" + CMData.instance.GetText(92031);

    }

    //-------------------------------------------------------------------------------------------------
    public void BTN_HeroBuy()
    {
        wState = WSTATUS.HeroBuy;
        SoundManager.instance.PlaySound("ClickNormal", false);
        
        // EndHidePop runs after the 0.4 second animation delay and reads the wState set just
        // above.
        Invoke("EndHidePop", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");
    }

    public void GoInven()
    {
        transform.position = new Vector3(WaitUIPosX,transform.position.y,transform.position.z);

        InventoryManager.instance.Refresh_HeroListBox();
        PageManager.instance.mMainBtn.BtnActive_All("gomainpage_hero");
        Page_CommonMenuBtnList.instance.SetMenu("inventory");
    }

    public void GoBuyCrystal()
    {
        transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);

        PageManager.instance.mMainBtn.BtnActive_All("gomainpage_shop");
        Page_CommonMenuBtnList.instance.SetMenu("BuyCrystal");
    }

    //-------------------------------------------------------------------------------------------------
    public void BTN_HeroSell()
    {
        wState = WSTATUS.HeroSell;
        SoundManager.instance.PlaySound("ClickNormal", false);

        Invoke("EndHidePop", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");
    }

    //-------------------------------------------------------------------------------------------------
    public void BTN_Levelup()
    {
        wState = WSTATUS.Levelup;
        SoundManager.instance.PlaySound("ClickNormal", false);

        Invoke("EndHidePop", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");
    }
    //-------------------------------------------------------------------------------------------------
    private void EndHidePop()
    {
        //크리스탈로 구입이라면.
        if (wState == WSTATUS.HeroBuy)
        {
            //보유크리스탈이 1개 이상이면.
            if (CMData.instance.mPlayerInfo.m_nCurrentCrystal > 0)
            {
                // On this path the warning popup itself is not moved; only the extend popup is
                // brought to x = 0 and filled.
                InvenExtendPop.transform.position = new Vector3(0.0f, InvenExtendPop.transform.position.y, InvenExtendPop.transform.position.z);
                InvenExtendPop.SetInvenExtend();

            }
            else //0개면
            {
                // With zero crystals or fewer, the crystal-buy popup is shown instead. Its No path
                // can call SetInventoryWarring to bring this warning back.
                CrystralBuyPop.transform.position = new Vector3(0.0f, CrystralBuyPop.transform.position.y, CrystralBuyPop.transform.position.z);
                CrystralBuyPop.ShowPop();
            }
        }
        else if (wState == WSTATUS.HeroSell)
        {
            // Unlike HeroBuy, the sell and level-up branches park this popup off screen before
            // switching the hero page menu.
            transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
            PageManager.instance.mMainBtn.BtnActive_All("gomainpage_hero");
            Page_CommonMenuBtnList.instance.SetMenu("sell");
        }
        else if (wState == WSTATUS.Levelup)
        {
            transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
            PageManager.instance.mMainBtn.BtnActive_All("gomainpage_hero");
            Page_CommonMenuBtnList.instance.SetMenu("levelup");
        }
    } 
}
