/*
 * Confirmation popup for buying one shop item. ShowPop looks up the item by charge number, builds
 * the localized title and price, activates the object, moves it to x = 0 and plays the appear
 * animation. ClickYesBTN and ClickNoBTN both play the disappear animation and schedule HidePop 0.4
 * seconds later, which parks the popup at WaitUIPosX and deactivates it. Yes also calls
 * zalvanor.instance.JogetPlayerInfo and GameCrystalShopCon.SetItemSetting. m_bShow tracks whether
 * the popup is shown.
 */
using UnityEngine;

public class GameMenuItemBuyPop : MonoBehaviour {

    public bool m_bShow = false;
    public GameObject MainAni;
    public UILabel Contents;
    public UILabel ContentsBG;
    public GameCrystalShopPop GameCrystalShopCon;
    public UILabel PriceText;
    public UILabel PriceTextBG;
    /// <summary>
    /// X position that parks the popup off screen while it is hidden; ShowPop and ShowPopElse_str
    /// move it back to 0.
    /// </summary>
    public float WaitUIPosX = 750.0f;

    //-------------------------------------------------------------------------------------------------
	void Start ()
    {
	}
	
	//-------------------------------------------------------------------------------------------------
	void Update ()
    {
        if( Input.GetKeyDown(KeyCode.Escape) )
        {
        }
	}

    //-------------------------------------------------------------------------------------------------
	public void ClickNoBTN()
    {
        SoundManager.instance.PlaySound("ClickNormal", false);
        // HidePop runs after a 0.4 second delay, so the disappear animation plays while the popup
        // is still in place and active.
        Invoke("HidePop", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");
    }

    //-------------------------------------------------------------------------------------------------
    public void ClickYesBTN()
    {
        zalvanor.instance.JogetPlayerInfo();

        SoundManager.instance.PlaySound("ClickNormal", false);
        Invoke("HidePop", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");

        // Runs at once, before the delayed HidePop fires.
        GameCrystalShopCon.SetItemSetting();
    }

    //-------------------------------------------------------------------------------------------------
    public void ShowPop(string sChargeNo)
    {
        ShopClass shopItem = ShopManager.instance.GetShopItem(sChargeNo);

        // The crystal count is formatted into text 90107, and that result is prefixed with text
        // 90048 to form the item title.
        string strCrystal = string.Format(CMData.instance.GetText(90107),shopItem.m_nCrystalCount.ToString());

        string strsTypeTitle = CMData.instance.GetText(90048) + " " + strCrystal;

        string sContent = string.Format(CMData.instance.GetText(92015), strsTypeTitle);

        // The title is used both as format argument {0} and as the replacement for any "[r]"
        // marker, so either placeholder style in text 92015 gets filled.
        Contents.text = sContent.Replace("[r]", strsTypeTitle);
        ContentsBG.text = sContent.Replace("[r]", strsTypeTitle);

        // m_sPrice must hold a plain integer string; int.Parse throws on anything else, and the
        // popup is then never shown.
        int nPrice = int.Parse(shopItem.m_sPrice);

        PriceText.text = CMData.instance.GetText(100408) + GameManager.instance.GetNumToString(nPrice) + CMData.instance.GetText(100407);
        PriceTextBG.text = PriceText.text;

        m_bShow = true;
        // The object must be active before MainAni can play the appear animation; HidePop
        // deactivates it again.
        gameObject.SetActiveRecursively( true );

        transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);
        MainAni.animation.Play("Appear_scaleMax1.1");
    }

    public void ShowPopElse_str(string str)
    {
        Contents.text = str;
        ContentsBG.text = str;

        m_bShow = true;
        gameObject.SetActiveRecursively(true);

        transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);
        MainAni.animation.Play("Appear_scaleMax1.1");
    }

    //-------------------------------------------------------------------------------------------------
    public void HidePop()
	{
		m_bShow = false;
		
		transform.position = new Vector3( WaitUIPosX, transform.position.y, transform.position.z);
		gameObject.SetActiveRecursively( false );
    }
}
