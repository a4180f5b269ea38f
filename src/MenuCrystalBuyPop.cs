/*
 * Prompt that offers to buy crystals, and hands control back to whichever screen is set in one of
 * its four back-reference fields. ClickNoStart and ClickYesStart test those fields in a fixed
 * order (shop inventory extend, shop mana recovery, inventory warning, party boss) and act only on
 * the first non-null one. Both buttons play the disappear animation and run their handler 0.4
 * seconds later. ShowPop fills in the message and localizes the button labels and their BG copies.
 */
using UnityEngine;

public class MenuCrystalBuyPop : MonoBehaviour
{
    public UILabel YesBTN;
    public UILabel NoBTN;
    public UILabel Contents;
    public UILabel ContentsBG;
    public ShopInvenExtendControl ShopInvenExtendCon;
    public ShopManaRecuControl ShopManaRecuCon;
    public InventoryWarringPop InvenWarring;
    public PartyBossPanelControl PartyBossCon;
    public GameObject MainAni;
    public bool m_bShow = false;
    public float WaitUIPosX = 750.0f;

	//-------------------------------------------------------------------------------------------------
	void Start ()
    {
	}

	//-------------------------------------------------------------------------------------------------
    public void ClickNoBTN()
    {
        m_bShow = false;

        SoundManager.instance.PlaySound("ClickNormal", false);
        Invoke("ClickNoStart", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");
    }

    //------------------------------------------------------------------------------------------------
    public void BackCrystal()
    {
        // Closes without notifying any caller screen; after the animation, only HidePop runs.
        m_bShow = false;

        Invoke("BackCrystalStart", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");
    }

    //-------------------------------------------------------------------------------------------------
    private void BackCrystalStart()
    {
        HidePop();
    }

    //-------------------------------------------------------------------------------------------------
    private void ClickNoStart()
    {
        // On No, the matching screen's ClickBack runs, or the inventory warning is shown again.
        // This popup is not parked off screen on this path.
        if (ShopInvenExtendCon != null)
        {
            ShopInvenExtendCon.ClickBack();
        }
        else if (ShopManaRecuCon != null)
        {
            ShopManaRecuCon.ClickBack();
        }
        else if (InvenWarring != null)
        {
            InvenWarring.SetInventoryWarring();
        }
        else if (PartyBossCon != null)
        {
            PartyBossCon.ClickBack();
        }
    }

    //-------------------------------------------------------------------------------------------------
    public void ClickYesBTN()
    {
        SoundManager.instance.PlaySound("ClickNormal", false);
        Invoke("ClickYesStart", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");
    }

    //-------------------------------------------------------------------------------------------------
    private void ClickYesStart()
    {
        if (ShopInvenExtendCon != null)
        {
            // Setting m_bGoBuyCrystal before ClickBack is what sets this Yes path apart from the
            // No path, which calls ClickBack with the flag untouched.
            ShopInvenExtendCon.m_bGoBuyCrystal = true;
            ShopInvenExtendCon.ClickBack();
        }
        else if (ShopManaRecuCon != null)
        {
            ShopManaRecuCon.m_bGoBuyCrystal = true;
            ShopManaRecuCon.ClickBack();
        }
        else if (InvenWarring != null)
        {
            InvenWarring.GoBuyCrystal();
        }
        else if (PartyBossCon != null)
        {
            // Only the party boss path parks this popup before handing control back.
            HidePop();
            PartyBossCon.m_bGoBuyCrystal = true;
            PartyBossCon.ClickBack();
        }
    }

    //-------------------------------------------------------------------------------------------------
    public void ShowPop()
    {
        // ShowPop does not move the popup; the caller positions it at x = 0 first, as
        // InventoryWarringPop.EndHidePop does.
        m_bShow = true;

        MainAni.animation.Play("Appear_scaleMax1.1");

        string powerStone = CMData.instance.GetText(90048);

        string strCrystalInfoMsg = string.Format(CMData.instance.GetText(92014), powerStone);
        string strCrystalMsg = string.Format(CMData.instance.GetText(92015), powerStone);

        // The "[e]" and "[r]" markers are removed rather than filled, and the two messages are
        // joined on separate lines.
        Contents.text = strCrystalInfoMsg.Replace("[e]", string.Empty) + "\n" + strCrystalMsg.Replace("[r]", string.Empty);
        ContentsBG.text = Contents.text;

        YesBTN.font = GameManager.instance.MainFont;
        NoBTN.font = GameManager.instance.MainFont;

        YesBTN.text = CMData.instance.GetText(91001);
        NoBTN.text = CMData.instance.GetText(91002);

        // The BG label copies are found by exact child name among each button's siblings, and get
        // the same font and text as the button.
        foreach (Transform child in YesBTN.transform.parent)
        {
            if (child.name == "YesLabelBG")
            {
                child.GetComponent<UILabel>().font = GameManager.instance.MainFont;
                child.GetComponent<UILabel>().text = CMData.instance.GetText(91001);
            }
        }

        foreach (Transform child in NoBTN.transform.parent)
        {
            if (child.name == "NoLabelBG")
            {
                child.GetComponent<UILabel>().font = GameManager.instance.MainFont;
                child.GetComponent<UILabel>().text = CMData.instance.GetText(91002);
            }
        }
    }

    //-------------------------------------------------------------------------------------------------
    private void HidePop()
    {
        // Only moves the popup to WaitUIPosX; m_bShow is cleared only by ClickNoBTN and
        // BackCrystal.
        transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
    }

}
