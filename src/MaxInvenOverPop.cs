/*
 * Popup warning that the hero inventory is at its maximum, with one confirm button. ShowPop
 * records which caller opened it, moves it on screen and sets text 92215. ClickYesBTN plays the
 * disappear animation and runs HidePop 0.4 seconds later. HidePop parks the popup, then returns
 * control to the shop's inventory-extend control or to the inventory warning popup, depending on
 * that recorded flag.
 */
using UnityEngine;

public class MaxInvenOverPop : MonoBehaviour
{
    public bool m_bShow = false;
    public GameObject MainAni;
    public UILabel Contents;
    public UILabel ContentsBG;
    /// <summary>
    /// Set by ShowPop. When true, HidePop calls InvenExtendCon.ClickBack; when false, it calls
    /// InvenWarningCon.SetInventoryWarring.
    /// </summary>
    private bool m_bShop;
    public ShopInvenExtendControl InvenExtendCon;
    public InventoryWarringPop InvenWarningCon;
    public float WaitUIPosX = 3000.0f;

	//-------------------------------------------------------------------------------------------------
    public static MaxInvenOverPop	s_instance = null;

    public static MaxInvenOverPop instance
    {
        get {
            if(s_instance==null)   {
                s_instance = FindObjectOfType(typeof(MaxInvenOverPop)) as MaxInvenOverPop;
                if(s_instance==null)    {
					Debug.Log( "Fail to get MaxInvenOverPop Manager Instance" );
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
    public void ClickYesBTN()
    {
        SoundManager.instance.PlaySound("ClickNormal", false);
        Invoke("HidePop", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");
    }

    //-------------------------------------------------------------------------------------------------
    public void ShowPop( bool bShop )
    {
        m_bShop = bShop;
        m_bShow = true;
        transform.localPosition = new Vector3(0.0f, transform.localPosition.y, transform.localPosition.z);
        MainAni.animation.Play("Appear_scaleMax1.1");

        Contents.text = CMData.instance.GetText(92215);
        ContentsBG.text = CMData.instance.GetText(92215);
    }

    //-------------------------------------------------------------------------------------------------
    public void HidePop()
	{
		m_bShow = false;
		
        // Parking happens before control is handed back, so the follow-up screen opens with this
        // popup already off screen.
        transform.localPosition = new Vector3(WaitUIPosX, transform.localPosition.y, transform.localPosition.z);
        
        if( m_bShop == true )
        {
            InvenExtendCon.ClickBack();
        }
        else
        {
            InvenWarningCon.SetInventoryWarring();
        }
    }
}
