/*
 * Exit confirmation popup reached through a cached instance property. ShowPop moves it to local x
 * = 0 and plays the appear animation, Yes quits the application at once, and No plays the
 * disappear animation and parks the popup at local x = WaitUIPosX 0.4 seconds later. It moves by
 * localPosition, so WaitUIPosX is measured relative to the parent.
 */
using UnityEngine;

public class LoadExitPop : MonoBehaviour {

    public bool m_bShow = false;
    public GameObject MainAni;
    public UILabel Contents;
    public UILabel ContentsBG;
    public float WaitUIPosX = 3000.0f;

	//-------------------------------------------------------------------------------------------------
    public static LoadExitPop	s_instance = null;

    /// <summary>
    /// Finds and caches the scene's LoadExitPop on first access. If none exists it logs and returns
    /// null, and it searches again on each access until one is found.
    /// </summary>
    public static LoadExitPop instance
    {
        get {
            if(s_instance==null)   {
                s_instance = FindObjectOfType(typeof(LoadExitPop)) as LoadExitPop;
                if(s_instance==null)    {
					Debug.Log( "Fail to get LoadExitPop Manager Instance" );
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
    public void ClickNoBTN()
    {
        Invoke("HidePop", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");
    }

    //-------------------------------------------------------------------------------------------------
    public void ClickYesBTN()
    {
        // No sound or animation is played here; the quit request is immediate.
        Application.Quit();
    }

    //-------------------------------------------------------------------------------------------------
    public void ShowPop()
    {
        m_bShow = true;
        transform.localPosition = new Vector3(0.0f, transform.localPosition.y, transform.localPosition.z);
        MainAni.animation.Play("Appear_scaleMax1.1");
    }

    //-------------------------------------------------------------------------------------------------
    public void HidePop()
    {
        m_bShow = false;
        transform.localPosition = new Vector3(WaitUIPosX, transform.localPosition.y, transform.localPosition.z);
    }
}
