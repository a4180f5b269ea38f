/*
 * Runs a six-button main menu bar and its badge popups, and scrolls a short notice line across the
 * bottom of the screen. Start hides the badges and clones the hero badge into a mail badge, then
 * calls InitBtn, which gives each button its atlas and moves it to z -1. BtnActive_All marks one
 * button as active and resets the rest. The notice runs in a loop: ShowMiniNotice starts the
 * slide-in tween, a coroutine waits, and the slide-out tween calls ShowMiniNotice again when it
 * ends. Refresh_TabInfo works out the badge numbers from inventory and player data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Page_MainBtn : MonoBehaviour {
    /// <summary>
    /// The six menu buttons. InitBtn uses this order to give them the atlases one to six from
    /// zalvanor.instance.
    /// </summary>
    public Controller_Button mBtn_Mission;
    public Controller_Button mBtn_Hero;
    public Controller_Button mBtn_Shop;
    public Controller_Button mBtn_Gacha;
    public Controller_Button mBtn_Friend;
    public Controller_Button mBtn_Etc;

    // 추가 팝업.

    public GameObject mp_HeroTab_NewHero;
    public MultiLanguageLabel mlb_HeroTab_NewHero;

    /// <summary>
    /// The badge root and its label are shown together only while at least one honor draw is
    /// affordable.
    /// </summary>
    public GameObject mp_GachaTab_HonorGachaCount;
    public MultiLanguageLabel mlb_GachaTab_HonorGachaCount;

    /// <summary>
    /// Start overwrites whatever is assigned here with a clone of the hero badge.
    /// </summary>
    public GameObject mp_MailTab_MailCount;
    public MultiLanguageLabel mlb_MailTab_MailCount;

    public MultiLanguageLabel mlb_MiniNotice;

    public GameObject mObj_MainBtnActive;

    private static Page_MainBtn s_instance = null;
    /// <summary>
    /// The getter looks up the first Page_MainBtn in the scene on first use and caches it. It
    /// returns null and logs a message when there is none.
    /// </summary>
    public static Page_MainBtn instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(Page_MainBtn)) as Page_MainBtn;
                if (null == s_instance)
                {
                    Debug.Log("Fail to get ServerManager Manager Instance");
                }
            }
            return s_instance;
        }
    }

    #region 아틀라스들.
    public UIAtlas one;
    public UIAtlas two;
    public UIAtlas three;
    public UIAtlas four;
    public UIAtlas five;
    public UIAtlas six;
    #endregion
    void Start()
    {
        // Passing true deactivates mObj_MainBtnActive, because SetMainBtnActive inverts its
        // argument.
        SetMainBtnActive(true);

        mBtn_Mission.SetActive();

        mp_HeroTab_NewHero.SetActiveRecursively(false);
        mp_GachaTab_HonorGachaCount.SetActiveRecursively(false);

        // The hero badge is hidden before it is cloned, so the copy starts inactive too. It is
        // then parked off-screen at x 1000.
        mp_MailTab_MailCount =(GameObject) Instantiate(mp_HeroTab_NewHero);
        mp_MailTab_MailCount.name = "pNewMailCount";
        mp_MailTab_MailCount.transform.position = new Vector3(1000,0,0);

        foreach(Transform child in mp_MailTab_MailCount.transform)
        {

            if(child.name == "lb_newherocount")
            {
                foreach(Transform cc in child)
                {
                    // Both counter labels under lb_newherocount are reset to "0", so the copy does
                    // not show a stale hero count.
                    if(cc.name == "lb_contents" || cc.name == "lb_contents_s" )
                        cc.GetComponent<UILabel>().text ="0";
                }
            }
        }
        InitBtn();
    }

    /// <summary>
    /// Searches two levels deep for the first ControllBTN(Clone) under pObjList_Parent(Clone) whose
    /// function name is Click_ReceiveGift. Returns null when there is no such button.
    /// </summary>
    private Transform ReturnMailCirclePos(Transform trans)
    {
        foreach (Transform child in trans)
        {
            if (child.name == "pObjList_Parent(Clone)")
            {
                foreach (Transform cc in child)
                {
                    if (cc.name == "ControllBTN(Clone)" && cc.GetComponent<Controller_Button>().mFunctionName == "Click_ReceiveGift")
                    {
                        return cc;
                    }
                }
            }
        }

        return null;

    }
    void InitBtn()
    {
        #region 아틀라스 설정해주자.(일괄 변경하고 싶다면 이쪽에서 바꿔주셈.)
        foreach(Transform child in mBtn_Mission.transform)
        {
            // Every direct child name must have at least twelve characters, because
            // Substring(0,12) throws on shorter names.
            if(child.name.Substring(0,12) == "SlicedSprite")
                child.GetComponent<UISlicedSprite>().atlas = zalvanor.instance.one;

        }

        foreach (Transform child in mBtn_Hero.transform)
        {
            if (child.name.Substring(0, 12) == "SlicedSprite")
                child.GetComponent<UISlicedSprite>().atlas = zalvanor.instance.two;

        }

        foreach (Transform child in mBtn_Shop.transform)
        {
            if (child.name.Substring(0, 12) == "SlicedSprite")
                child.GetComponent<UISlicedSprite>().atlas = zalvanor.instance.three;

        }

        foreach (Transform child in mBtn_Gacha.transform)
        {
            if (child.name.Substring(0, 12) == "SlicedSprite")
                child.GetComponent<UISlicedSprite>().atlas = zalvanor.instance.four;

        }

        foreach (Transform child in mBtn_Friend.transform)
        {
            if (child.name.Substring(0, 12) == "SlicedSprite")
                child.GetComponent<UISlicedSprite>().atlas = zalvanor.instance.five;

        }

        foreach (Transform child in mBtn_Etc.transform)
        {
            if (child.name.Substring(0, 12) == "SlicedSprite")
            {
                child.GetComponent<UISlicedSprite>().atlas = zalvanor.instance.six;
            }
              

        }
        #endregion



        // Only z is changed. The button keeps its world x and y.
        Vector3 vTemp = mBtn_Mission.transform.position;
        vTemp.z = -1;
        mBtn_Mission.transform.position = vTemp;

        vTemp = mBtn_Hero.transform.position;
        vTemp.z = -1;
        mBtn_Hero.transform.position = vTemp;

        vTemp = mBtn_Shop.transform.position;
        vTemp.z = -1;
        mBtn_Shop.transform.position = vTemp;

        vTemp = mBtn_Gacha.transform.position;
        vTemp.z = -1;
        mBtn_Gacha.transform.position = vTemp;

        vTemp = mBtn_Friend.transform.position;
        vTemp.z = -1;
        mBtn_Friend.transform.position = vTemp;

        vTemp = mBtn_Etc.transform.position;
        vTemp.z = -1;
        mBtn_Etc.transform.position = vTemp;
    }
    void Update()
    {
    }

    /// <summary>
    /// Each button is paired with one fixed name string and becomes active only when btnName equals
    /// that string. For example, "gomainpage_hero" activates mBtn_Shop. A name that matches no
    /// string calls Init on all six buttons.
    /// </summary>
    public void BtnActive_All(string btnName)
    {
        if (btnName != "gomainpage_home")
            mBtn_Mission.Init();
        else
            mBtn_Mission.SetActive();


        if (btnName != "gomainpage_play")
            mBtn_Hero.Init();
        else
            mBtn_Hero.SetActive();

        if (btnName != "gomainpage_hero")
            mBtn_Shop.Init();
        else
            mBtn_Shop.SetActive();

        if (btnName != "gomainpage_shop")
            mBtn_Gacha.Init();
        else
            mBtn_Gacha.SetActive();

        if (btnName != "gomainpage_gacha")
            mBtn_Friend.Init();
        else
            mBtn_Friend.SetActive();

        if (btnName != "gomainpage_etc")
            mBtn_Etc.Init();
        else
            mBtn_Etc.SetActive();
    }

    /// <summary>
    /// In tutorial mode only the mission button stays selectable. Otherwise all six are selectable.
    /// </summary>
    public void SetTutorialMode(bool istutorial)
    {
        if (istutorial)
        {
            mBtn_Mission.SetSelectable(true);
            mBtn_Hero.SetSelectable(false);
            mBtn_Shop.SetSelectable(false);
            mBtn_Gacha.SetSelectable(false);
            mBtn_Friend.SetSelectable(false);
            mBtn_Etc.SetSelectable(false);
        }
        else
        {
            mBtn_Mission.SetSelectable(true);
            mBtn_Hero.SetSelectable(true);
            mBtn_Shop.SetSelectable(true);
            mBtn_Gacha.SetSelectable(true);
            mBtn_Friend.SetSelectable(true);
            mBtn_Etc.SetSelectable(true);
        }
    }

    public void SetMainBtnActive(bool isactive)
    {
        // The argument is inverted: true deactivates the object and all its children, and false
        // activates them.
        mObj_MainBtnActive.SetActiveRecursively(!isactive);
    }

    private void ClickBtn(string btnName)
    {
        SoundManager.instance.PlaySound("ClickNormal", false);
        if (btnName == "gomainpage_gacha")
        {
            
			// For the gacha button, the button sprite is stored on PageManager before
			// Click_MainBtn runs, so it is already set when PageManager handles the click.
			PageManager.instance.m_CheckBugGarchar = mBtn_Gacha.mimg_btnSprite;
            
            
        }
        PageManager.instance.Click_MainBtn(btnName);

    }


    public void ShowMiniNotice()
    {
        // The index wraps to 0 once it reaches the list size. For example, with count 3 and index
        // 3, item 0 is shown and the index becomes 1. The list must not be empty, or the lookup
        // throws.
        if (PageManager.instance.mMini_NoticeList_index >= PageManager.instance.mMini_NoticeList.Count)
            PageManager.instance.mMini_NoticeList_index = 0;
        Debug.Log("PageManager.instance.mMini_NoticeList.Count = " + PageManager.instance.mMini_NoticeList.Count);
        Debug.Log("PageManager.instance.mMini_NoticeList_index = " + PageManager.instance.mMini_NoticeList_index);
        mlb_MiniNotice.SetText_String((string) PageManager.instance.mMini_NoticeList[PageManager.instance.mMini_NoticeList_index]);
            PageManager.instance.mMini_NoticeList_index++;
        MiniNotice_SceneInAni();
    }

    void MiniNotice_SceneInAni()
    {
        // The label is reset to local x 750 each time. It then slides to x -340 in 0.5 s, ignoring
        // the time scale.
        mlb_MiniNotice.gameObject.transform.localPosition = new Vector3(750,-480,-1);

        iTween.MoveTo(mlb_MiniNotice.gameObject, iTween.Hash(

        "islocal", true,
        "position", new Vector3(-340, -480, -1),
        "ignoretimescale", true,
        "time", 0.5f,
        "easetype", iTween.EaseType.linear,
        "looptype", iTween.LoopType.none
        ));
        // The label rests for 3 seconds before the exit tween starts.
        StartCoroutine(MiniNotice_SceneOutAni(3f));
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, while both tweens ignore the time scale.
    /// </summary>
    IEnumerator MiniNotice_SceneOutAni(float time)
    {
        yield return new WaitForSeconds(time);
        StopCoroutine("MiniNotice_SceneOutAni");

        float mlbwidth =  mlb_MiniNotice.GetLabelSize_x();

        // The label travels its own width plus 300 to the left at 100 units per second. For
        // example, a width of 500 gives a target x of -1140 over 5 s. On completion ShowMiniNotice
        // runs on this object, which shows the next notice.
        iTween.MoveTo(mlb_MiniNotice.gameObject, iTween.Hash(

        "islocal", true,
        "position", new Vector3(-340f - ( mlbwidth + 300), -480, -1),
        "ignoretimescale", true,
        "time", ( mlbwidth * 0.01f),
        "easetype", iTween.EaseType.linear,
        "looptype", iTween.LoopType.none,
        "oncomplete", "ShowMiniNotice",
           "oncompletetarget", this.gameObject

        ));


    }

    public void Refresh_TabInfo()
    {
        #region 추가 팝업.
        // The hero badge shows only when the new-hero count is above zero.
        int nNewHeroCount = InventoryManager.instance.GetNewHeroCount();

        if (nNewHeroCount > 0)
        {
            mp_HeroTab_NewHero.SetActiveRecursively(true);
            mlb_HeroTab_NewHero.SetText_String(nNewHeroCount.ToString());
        }
        else
        {
            mp_HeroTab_NewHero.SetActiveRecursively(false);
        }

        // Integer division gives the number of whole honor draws. For example, 250 points with a
        // limit of 100 gives 2, and anything below the limit gives 0, which hides the badge. The
        // limit must not be zero.
        int nHonorGachaCount = CMData.instance.mPlayerInfo.m_nHonorPoint / CMDefineData.CM_HONORGACHALIMIT;

        if( nHonorGachaCount > 0)
        {
            mp_GachaTab_HonorGachaCount.SetActiveRecursively(true);
            mlb_GachaTab_HonorGachaCount.SetText_String(nHonorGachaCount.ToString());
        }
        else
        {
            mp_GachaTab_HonorGachaCount.SetActiveRecursively(false);
        }

        #endregion
    }
}
