/*
 * Result message popup with a single confirm button, reached through a cached instance property.
 * ShowPop picks a message from a state code and a crystal count, ShowPopElse shows a text by ID,
 * and ShowPopElse_str shows a given string; each moves the popup to x = 0 and plays the appear
 * animation. ClickYesBTN schedules HidePop after 0.4 seconds, and HidePop parks the popup at
 * WaitUIPosX. While Page_Login reports a server check, ShowPopElse turns the popup into a
 * full-size maintenance screen and HidePop quits the application.
 */
using UnityEngine;

public class ItemResultPop : MonoBehaviour
{
    public bool m_bShow = false;
    public GameObject MainAni;
    public UILabel Contents;
    public UILabel ContentsBG;

    public UISlicedSprite BG;
    public UIAtlas maintenance;
    public GameObject YesBTN;

    public float WaitUIPosX = 750.0f;
    
	//-------------------------------------------------------------------------------------------------
    public static ItemResultPop	s_instance = null;

    /// <summary>
    /// Finds and caches the scene's ItemResultPop on first access, and logs and returns null when
    /// none exists.
    /// </summary>
    public static ItemResultPop instance
    {
        get {
            if(s_instance==null)   {
                s_instance = FindObjectOfType(typeof(ItemResultPop)) as ItemResultPop;
                if(s_instance==null)    {
					Debug.Log( "Fail to get Page_Login Instance" );
                }
            }
            return s_instance;
        }
    }
    //-------------------------------------------------------------------------------------------------
    void Start ()
    {
        // Sets the sibling named "SlicedSprite (bg_gacha)" under the Contents label's parent to
        // depth 4; the name must match exactly, or nothing changes.
        foreach (Transform child in Contents.transform.parent)
        {
            if (child.name == "SlicedSprite (bg_gacha)")
            {
                child.GetComponent<UISlicedSprite>().depth = 4;
            }
        }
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

        // During a server check the disappear animation is skipped, and the delayed HidePop then
        // quits the application.
        if (Page_Login.instance.bServerChecking == false)
            MainAni.animation.Play("DisAppear_scaleMax1.1");
    }

    //-------------------------------------------------------------------------------------------------
    public void ShowPop(int nCrystal,string sState)
    {
        // States "F" and "C" each pick a fixed text and ignore nCrystal. Any other state, null
        // included, formats nCrystal into text 90107 and that result into text 92090.
        if (sState == "F")
        {
            Contents.text = CMData.instance.GetText(92092);
            ContentsBG.text = CMData.instance.GetText(92092);
        }
        else if (sState == "C")
        {
            Contents.text = CMData.instance.GetText(92091);
            ContentsBG.text = CMData.instance.GetText(92091);
        }
        else
        {
        string strCrystal = string.Format(CMData.instance.GetText(90107), nCrystal.ToString());


        Contents.text = string.Format(CMData.instance.GetText(92090), strCrystal);
        ContentsBG.text = string.Format(CMData.instance.GetText(92090), strCrystal);
        }

        m_bShow = true;

        transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);
        MainAni.animation.Play("Appear_scaleMax1.1");
    }

    public void ShowPopElse(int index)
    {
        Contents.text = CMData.instance.GetText(index);
        ContentsBG.text = CMData.instance.GetText(index);

        m_bShow = true;

        transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);
        MainAni.animation.Play("Appear_scaleMax1.1");

        //서버 점검시
        if (Page_Login.instance.bServerChecking == true)
        {
            // Maintenance layout: pulls the popup forward to z = -190, swaps the background atlas,
            // stretches it to 730 by 1280, blanks the text and lowers the Yes button. HidePop then
            // quits rather than restoring this layout.
            transform.position = new Vector3(0.0f, transform.position.y, -190.0f);
            BG.atlas = maintenance;
            BG.transform.localScale = new Vector3(730,1280,1);
            Contents.text = string.Empty;
            ContentsBG.text = string.Empty;
            YesBTN.transform.localPosition = new Vector3(0.0f, -586f, 0.0f);
        }
    }
    public void ShowPopElse_str(string str)
    {
        Contents.text = str;
        ContentsBG.text = str;

        m_bShow = true;

        transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);
        MainAni.animation.Play("Appear_scaleMax1.1");
    }
    
    //-------------------------------------------------------------------------------------------------
    public void HidePop()
	{
		m_bShow = false;
		
        transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);

        //서버 점검시
        if (Page_Login.instance.bServerChecking == true)
        {
            // Application.Quit has no effect in the Unity editor, so there the popup just stays
            // parked off screen.
            Application.Quit();
        }
    }
}
