/*
 * Prompt asking whether to load a saved game, opened by ShowPop with the object that requested it.
 * Both buttons play the disappear animation and act 0.4 seconds later. No clears
 * SaveLoadManager.m_bLoadGame, and HidePop then sends "LoadMenuPage" to the stored object. Yes
 * destroys every child of Page_Home at once, and LoadGame then shows the standby page and passes
 * the stored object to SaveLoadManager.LoadGame. ShowPop must be called first, because both paths
 * use mSendObj.
 */
using UnityEngine;

public class MenuGameLoadPop : MonoBehaviour
{
    public bool m_bShow = false;
    public GameObject MainAni;
    public UILabel Contents;
    public UILabel ContentsBG;
    /// <summary>
    /// Requester passed to ShowPop. It receives the LoadMenuPage message on No and is handed to
    /// SaveLoadManager.LoadGame on Yes.
    /// </summary>
    private GameObject mSendObj;
    public float WaitUIPosX = 3000.0f;

	//-------------------------------------------------------------------------------------------------
    public static MenuGameLoadPop	s_instance = null;

    public static MenuGameLoadPop instance
    {
        get {
            if(s_instance==null)   {
                s_instance = FindObjectOfType(typeof(MenuGameLoadPop)) as MenuGameLoadPop;
                if(s_instance==null)    {
					Debug.Log( "Fail to get MenuGameLoadPop Manager Instance" );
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
        SoundManager.instance.PlaySound("ClickNormal", false);
        SaveLoadManager.instance.m_bLoadGame = false;
        Invoke("HidePop", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");
    }

    //-------------------------------------------------------------------------------------------------
    public void ClickYesBTN()
    {
        SoundManager.instance.PlaySound("ClickNormal", false);
        Invoke("LoadGame", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");

        // Children are destroyed at once, while the popup is still animating. Unity defers the
        // actual destruction to the end of the frame, so iterating the transform here is
        // unaffected.
        foreach (Transform child in Page_Home.instance.gameObject.transform)
        {
            if (child)
                Destroy(child.gameObject);
        }
    }

    //-------------------------------------------------------------------------------------------------
    public void ShowPop( GameObject SendOBJ )
    {
        m_bShow = true;
        mSendObj = SendOBJ;
        transform.localPosition = new Vector3(0.0f, transform.localPosition.y, transform.localPosition.z);
        MainAni.animation.Play("Appear_scaleMax1.1");
    }

    //-------------------------------------------------------------------------------------------------
    public void HidePop()
	{
		m_bShow = false;
		
        transform.localPosition = new Vector3(WaitUIPosX, transform.localPosition.y, transform.localPosition.z);
        mSendObj.SendMessage("LoadMenuPage");
    }

    //-------------------------------------------------------------------------------------------------
    public void LoadGame()
    {
        // LoadGame parks the popup itself instead of calling HidePop, so LoadMenuPage is not sent
        // on the Yes path.
        m_bShow = false;
        transform.localPosition = new Vector3(WaitUIPosX, transform.localPosition.y, transform.localPosition.z);
        Page_StandBy.instance.Show();
        SaveLoadManager.instance.LoadGame(mSendObj);
    }
}
