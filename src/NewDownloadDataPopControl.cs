/*
 * Controls the patch-download popup on the loading screen and a title that fades in and then out.
 * Update watches the red channel of each title's TweenColor. When the fade-in reaches 1, that
 * title is destroyed and the fade-out tween is enabled one second later; when the fade-out reaches
 * 0, that title is destroyed and the checks stop. Yes hides the popup and starts the patch list
 * download through LoadCon, and No quits. The Watch object is destroyed through ClickDestroyWatch,
 * and LoadingControl ignores taps while Watch still exists.
 */
using UnityEngine;

public class NewDownloadDataPopControl : MonoBehaviour 
{
    public static NewDownloadDataPopControl s_instance = null;
    public static NewDownloadDataPopControl instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(NewDownloadDataPopControl)) as NewDownloadDataPopControl;

                if (null == s_instance)
                {
                    Debug.Log("Fail to get Page_Login Instance");
                }
            }

            return s_instance;
        }
    }
	public UILabel Contents;
    public GameObject MainAni;
    public LoadingControl LoadCon;
    public GameObject m_Title_fadein;
    public GameObject	m_Title_fadeout;
    public float		m_TempColorR_fadein; 	//타이틀의 Color
    public bool 		m_bInitTiltle = true;	//타이틀 한 번만 보이게
    public float		m_TempColorR_fadeout = 1.0f;

    public float WaitUIPosX = 900;
    public GameObject Watch;
    public GameObject watchpanel_arrow;
    public bool barrowon = true;

	void Start () {
	
	}

    /// <summary>
    /// Clearing the parameter t does not clear the caller's field. Update relies on Unity's null
    /// check for destroyed objects to see that m_Title_fadein is gone on later frames.
    /// </summary>
    void Finish_Title(GameObject t)
    {
        GameObject go = t;
        t = null;
        Destroy(go);
    }

    void EnableFadeOutTitle()
    {
        m_Title_fadeout.GetComponent<TweenColor> ().enabled = true;
    }

    void HideShortTimeBG()
    {
        // Children of the parent are matched by their exact object names, and only the gauge,
        // start button and intro sprites are hidden. ShowShortTimeBG below shows the same three
        // again.
        foreach (Transform child in gameObject.transform.parent)
        {
            if (child.name == "SlicedSprite (gage_green)" || child.name == "Sprite (btn_start)" || child.name == "Sprite (intro)")
                child.gameObject.active = false;
        }
    }

    void ShowShortTimeBG()
    {
        foreach (Transform child in gameObject.transform.parent)
        {
            if (child.name == "SlicedSprite (gage_green)" || child.name == "Sprite (btn_start)" || child.name == "Sprite (intro)")
                child.gameObject.active = true;
        }
    }

    void Update()
    {
        if (m_bInitTiltle)
        {
            // While the fade-in title exists, it is kept active and its red value is sampled every
            // frame.
            if (m_Title_fadein)
            {
                m_Title_fadein.active = true;
                m_TempColorR_fadein = m_Title_fadein.GetComponent<TweenColor>().color.r;
            }

            if (m_Title_fadeout)
            {
                m_TempColorR_fadeout = m_Title_fadeout.GetComponent<TweenColor>().color.r;
            }

            // Uses an exact float comparison, so the fade-in counts as done only when red equals
            // 1.0.
            if (m_TempColorR_fadein == 1.0f && m_Title_fadein)
            {
                Finish_Title(m_Title_fadein);
                
                // The fade-out title is shown with its tween turned off, and Invoke turns the
                // tween on one second later.
                m_Title_fadeout.active = true;
                m_Title_fadeout.GetComponent<TweenColor>().enabled = false;

                Invoke("EnableFadeOutTitle", 1.0f);
            }

            // Runs only after the fade-in title is gone and the fade-out red is exactly 0.
            // m_TempColorR_fadeout starts at 1, so this cannot fire before a real value has been
            // sampled.
            if (m_TempColorR_fadeout == 0.0f && m_Title_fadein == null)
            {
                Finish_Title(m_Title_fadeout);
                m_bInitTiltle = false;
            }
        }
    }
    public void SetContents()
    {
        gameObject.SetActiveRecursively(true);
        transform.position = new Vector3(0, transform.position.y, transform.position.z);
        MainAni.animation.Play("Appear_scaleMax1.1");
    }

    void DownLoadStart()
    {
        // Moves the popup to WaitUIPosX and deactivates it before LoadCon starts the patch list
        // download.
        transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
        gameObject.SetActiveRecursively(false);
        LoadCon.GetPatchList();
    }

    void ExitApp()
    {
        Application.Quit();
    }

    public void ClickYesBTN(GameObject obj)
    {
        // The 0.4-second delay lets the disappear animation play before the download starts.
        Invoke("DownLoadStart", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");
    }

    public void ClickNoBTN(GameObject obj)
    {
        Invoke("ExitApp", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");
    }

    public void ClickDestroyWatch(GameObject obj)
    {
        // The Watch object is destroyed only while the arrow panel is active, and the database
        // object is then sent ClickDestroyWatchEnd. Otherwise WatchResultPop.ShowPopElse is called
        // with 100404.
        if (watchpanel_arrow.active)
        {
            GameObject watch = Watch;
            // Watch is cleared before Destroy, so LoadingControl's tap check sees null at once.
            Watch = null;
            Destroy(watch);
            dbAccess.instance.gameObject.SendMessage("ClickDestroyWatchEnd");
        }
        else
        {
            WatchResultPop.instance.ShowPopElse(100404);
        }
    }

    void ClickFlag()
    {
        // Flips the flag and copies it to the arrow panel, so the check in ClickDestroyWatch
        // follows each toggle.
        barrowon = !barrowon;
        watchpanel_arrow.active = barrowon;
    }
}
