/*
 * Runs the gacha page: it builds a title screen with two draw panels, sends the chosen draw to the
 * server, and plays a crane animation that ends by revealing the new hero and opening its info
 * page. SetMenu stores a route name, and ChangePage either slides the current screen out or, once
 * nothing is shown, acts on that route; the slide-out's end callback calls ChangePage again. A
 * confirmed draw first calls the middle login, then the gacha request, and a successful response
 * updates player values, stores the hero in mNewHero and builds the crane scene. The animation is
 * a chain of iTween callbacks, Invoke calls and coroutines whose stage is tracked in
 * mIsGachaAniStep, and ClickBack moves it forward.
 */
using System.Collections;
using LitJson;
using UnityEngine;

/// <summary>
/// Callbacks are wired by method-name strings (iTween oncomplete, Invoke, ServerManager, popups,
/// asset loading), so renaming a private method here breaks its caller with no compile error.
/// </summary>
public class Page_Gacha : MonoBehaviour
{
    /// <summary>
    /// Cached by the instance getter and stays null until the first lookup finds a Page_Gacha in
    /// the scene.
    /// </summary>
    private static Page_Gacha s_instance = null;

    /// <summary>
    /// Also acts as a flag: when it is non-null, ChangePage slides the title screen out before it
    /// routes anywhere.
    /// </summary>
    private GameObject mObj_PageTitle;
    public Obj_Popup mObjGachaConfirmPopup;

    /// <summary>
    /// Both draw panels are spawned off-screen at x = 750 and slide to x = 0; the rolling banners
    /// and buttons are parented under them, so destroying a panel removes its children too.
    /// </summary>
    private GameObject mObj_NormalGachaPopup;
    private Obj_RollingBanner mHonorPoint_RollBanner;
    private GameObject mObj_CrystalGachaPopup;
    private Obj_RollingBanner mCrystal_RollBanner;

    public Obj_Popup mError_RetryCancelPopup;
    /// <summary>
    /// Used for server errors and the empty-crystal warning; the callback name passed for its OK
    /// button decides what runs next.
    /// </summary>
    public Obj_Popup mWarning_OkPopup;
    /// <summary>
    /// Steps 1–3 choose the request; a successful response adds 10 (11–13), ClickBack adds 10 more
    /// (21–23), and ShowNewHero sets 100 so the next ClickBack opens the hero info.
    /// </summary>
    public int mIsGachaAniStep = 0;
    // 1 : Listening to GachaReceive

    // 3 : Listening to GachaReceive
    // 13 : Receive Crystal Gacha End

    // 100 : Hero Info Call

    public HeroClass mNewHero;

    /// <summary>
    /// Route read by ChangePage; "title" builds this page, the "gomainpage_*" values open other
    /// pages, and any other value, including the empty string, shows nothing new.
    /// </summary>
    private string mMenuName;

    /// <summary>
    /// Root for every crane-scene object (bar, crane, backgrounds, magic circle, hero sprite);
    /// CallHeroInfoPopup destroys it and so removes them all at once.
    /// </summary>
    private GameObject mSheild;
    private Controller_GachaGrane mGachaCrane;
    private GameObject mCraneBG;
    private GameObject mCraneBar;
    /// <summary>
    /// CreateGachaCraneObject writes the normal or special texture into both materials before each
    /// draw.
    /// </summary>
    public Material mCraneMaterial;
    public Material mCraneMaterial_lop;
    public Texture2D mCraneTexture_Nomal;
    public Texture2D mCraneTexture_Special;
    private GachaAniControl mObj_MagicCircleController;

    /// <summary>
    /// When true, the next ReturnTitle goes to the etc page instead of the gacha title and then
    /// clears the flag.
    /// </summary>
    public bool eventcallonce = false;

    /// <summary>
    /// Set by CallServer_Gacha and cleared by Receive_Gacha, so a second gacha request cannot start
    /// while one is pending.
    /// </summary>
    bool misServerCall = false;
    /// <summary>
    /// True from the start of ShowMenu_GachaTitle or a slide until SeanInAniEnd or SeanOutAniEnd;
    /// ChangePage uses it to tear the screen down at once instead of waiting for a tween.
    /// </summary>
    public bool mIsAni = false;

    public static Page_Gacha instance
    {
        get
        {
            // Searches the scene only while nothing is cached, so later calls are a field read.
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(Page_Gacha)) as Page_Gacha;

                if (null == s_instance)
                {
                    // Logs and returns null, so callers get null when the scene has no Page_Gacha.
                    Debug.Log("Fail to get ServerManager Manager Instance");
                }
            }

            return s_instance;
        }
    }

    #region ETC

    void Start()
    {
    }

    /// <summary>
    /// Every route change goes through here, so mMenuName must be set before ChangePage reads it.
    /// </summary>
    public void SetMenu(string menu)
    {
        mMenuName = menu;
        ChangePage();
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame in Unity, so removing children while enumerating
    /// the transform does not disturb the loop.
    /// </summary>
    public void EraseChild()
    {
        foreach (Transform t in gameObject.transform)
        {
            if (t)
            {
                Destroy(t.gameObject);
            }
        }
    }

    /// <summary>
    /// Two-pass routing: a shown title is first slid out, and SeanOutAniEnd calls back here with
    /// the title gone, at which point the route in mMenuName is acted on.
    /// </summary>
    public void ChangePage()
    {
        // During a slide or while the title is still being built, everything is destroyed
        // immediately, and the banner atlases are freed so they are loaded fresh next time.
        if (mIsAni)
        {
            Page_StandBy.instance.Hide();
            Destroy(mObj_PageTitle);
            mObj_PageTitle = null;
            Destroy(mObj_NormalGachaPopup);
            mObj_NormalGachaPopup = null;
            Destroy(mObj_CrystalGachaPopup);
            mObj_CrystalGachaPopup = null;
            GameManager.instance.DestoryAtlas("Banner_CrystalGacha");
            GameManager.instance.DestoryAtlas("Banner_PointGacha");
        }


        // Routing waits for the slide-out; SeanOutAniEnd destroys the screen and re-enters
        // ChangePage with mObj_PageTitle null.
        if (mObj_PageTitle != null)
        {
            Debug.Log("pagetitle not null ===============================");
            SeaneInOutAni(false);


        }
        else
        {
            // "title" is the only route that builds this page, and "gacha_ani" deliberately
            // matches none of the branches below.
            if (mMenuName == "title")
            {
                // With a full hero inventory (for example 50 held and a maximum of 50), the
                // warning is shown instead of the gacha title.
                if (InventoryManager.instance.mHoldHeroListCount_Now >= CMData.instance.mPlayerInfo.m_nMaxHeroInven)
                {
                    InventoryWarringPop.instance.SetInventoryWarring();
                }
                else
                {
                    ShowMenu_GachaTitle();
                }
            }
            else if (mMenuName != "gacha_ani")
            {
                if (mMenuName == "gomainpage_home")
                {
                    Debug.Log("home showtitle------");
                    Page_Home.instance.SetMenu("title");
                }
                else if (mMenuName == "gomainpage_play")
                {
                    if (UIManager.instance.m_bCurrentSpecialMission)
                    {
                        SpecialMissionListPanelControl.instance.SetMenu(mMenuName);
                        SpecialMissionListPanelControl.instance.ShowIn(true);
                    }
                    else
                    {
                        MissionListPanelControl.instance.SetMenu(mMenuName);
                        MissionListPanelControl.instance.ShowIn(true);
                    }

                }
                else if (mMenuName == "gomainpage_hero")
                {
                    Page_CommonMenuBtnList.instance.SetMenu("title");
                }
                else if (mMenuName == "gomainpage_shop")
                {
                    Page_CommonMenuBtnList.instance.SetMenu("shop");
                }
                else if (mMenuName == "gomainpage_gacha")
                {
                    // Re-enters this page's own title route through the singleton.
                    Page_Gacha.instance.SetMenu("title");
                }
                else if (mMenuName == "gomainpage_etc")
                {
                    Page_ETC.instance.SetMenu("title");
                }
                else if (mMenuName == "gomainpage_mail")
                {
                    Page_MailBox.instance.SetMenu("title");
                }
                else if (mMenuName == "gomainpage_friend")
                {
                    Page_FriendList.instance.SetMenu("title");
                }
            }
        }

    }


    /// <summary>
    /// isIn false gives movepower 760: the panels move to x = 760 and the title to x = -760; isIn
    /// true gives 0, so all three move to x = 0 from their spawn points at ±750.
    /// </summary>
    void SeaneInOutAni(bool isIn)
    {
        float movepower = 0.0f;

        if (!isIn)
            movepower = 760.0f;

        // Stays true until the title tween's oncomplete callback clears it.
        mIsAni = true;
        iTween.MoveTo(mObj_NormalGachaPopup, iTween.Hash(
                "islocal", true,
                "position", new Vector3(movepower,
                mObj_NormalGachaPopup.transform.localPosition.y,
                mObj_NormalGachaPopup.transform.localPosition.z),
                "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none
        ));

        iTween.MoveTo(mObj_CrystalGachaPopup, iTween.Hash(
                "islocal", true,
                "position", new Vector3(movepower,
                mObj_CrystalGachaPopup.transform.localPosition.y,
                mObj_CrystalGachaPopup.transform.localPosition.z),
                "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none
        ));

        // Only the title tween gets an oncomplete callback; the panel tweens use the same 0.2 s,
        // so they finish together.
        if (isIn)
        {

            iTween.MoveTo(mObj_PageTitle, iTween.Hash(
                "islocal", true,
                "position", new Vector3(movepower * -1, mObj_PageTitle.transform.localPosition.y,
                mObj_PageTitle.transform.localPosition.z),
                "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "SeanInAniEnd", "oncompletetarget", gameObject

            ));
        }
        else
        {
            iTween.MoveTo(mObj_PageTitle, iTween.Hash(
               "islocal", true,
               "position", new Vector3(movepower * -1, mObj_PageTitle.transform.localPosition.y,
               mObj_PageTitle.transform.localPosition.z),
               "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "SeanOutAniEnd", "oncompletetarget", gameObject

           ));
        }

    }

    void SeanInAniEnd()
    {
        mIsAni = false;
    }

    /// <summary>
    /// Runs when the slide-out finishes; the screen is destroyed, the banner atlases are freed, and
    /// ChangePage then routes with the title gone.
    /// </summary>
    void SeanOutAniEnd()
    {
        mIsAni = false;

        Destroy(mObj_PageTitle);
        mObj_PageTitle = null;
        Destroy(mObj_NormalGachaPopup);
        mObj_NormalGachaPopup = null;
        Destroy(mObj_CrystalGachaPopup);


        mObj_CrystalGachaPopup = null;
        GameManager.instance.DestoryAtlas("Banner_CrystalGacha");
        GameManager.instance.DestoryAtlas("Banner_PointGacha");

        ChangePage();
    }

    /// <summary>
    /// Atlas loading is asynchronous; the normal banner loads first and its completion starts the
    /// crystal banner load, which in turn starts the slide-in.
    /// </summary>
    void LoadRollBannerAtlas_NormalGacha()
    {
        DownLoadAssetBudle.instance.LoadAtlas("Banner_PointGacha", gameObject, "LoadCompleteRollBannerAtlas_NormalGacha");
    }

    /// <summary>
    /// A null atlas only skips this banner; the crystal atlas load below still runs.
    /// </summary>
    void LoadCompleteRollBannerAtlas_NormalGacha()
    {
        UIAtlas atlas = GameManager.instance.LoadAtlas("Banner_PointGacha");
        Debug.Log("test =================");
        if (atlas != null)
        {
            Debug.Log("load complete");

            Page_StandBy.instance.Hide();

            // The panel may have been destroyed by ChangePage while the atlas was loading;
            // returning here also skips the crystal atlas load and so the slide-in.
            if (mObj_NormalGachaPopup == null) {
                Debug.Log("mObj_NormalGachaPopup is null -----");
                return;
            }

            mHonorPoint_RollBanner = (Obj_RollingBanner)Instantiate(Resources.Load("UI_OBj/Obj_Banner", typeof(Obj_RollingBanner)));
            mHonorPoint_RollBanner.gameObject.transform.parent = mObj_NormalGachaPopup.transform;
            mHonorPoint_RollBanner.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0);
            // The banner is given this object and a callback name; both banner callbacks below are
            // empty.
            mHonorPoint_RollBanner.ShowRollingBanner(atlas, 5.0f, gameObject, "RollingBanner_CallBackFunction_Honorpoint");
        }


        DownLoadAssetBudle.instance.LoadAtlas("Banner_CrystalGacha", gameObject, "LoadCompleteRollBannerAtlas_CrystalGacha");
     
    }

    /// <summary>
    /// Last step of the title build: with or without a banner, the screen slides in unless the
    /// crystal panel is gone.
    /// </summary>
    void LoadCompleteRollBannerAtlas_CrystalGacha()
    {
        UIAtlas atlas = GameManager.instance.LoadAtlas("Banner_CrystalGacha");
        Debug.Log("test =================");
        if (atlas != null)
        {
            Debug.Log("load complete");


            Page_StandBy.instance.Hide();

            if (mObj_CrystalGachaPopup == null) { 
                Debug.Log("mObj_CrystalGachaPopup is null -----");
                return;
            }

            mCrystal_RollBanner = (Obj_RollingBanner)Instantiate(Resources.Load("UI_OBj/Obj_Banner", typeof(Obj_RollingBanner)));
            mCrystal_RollBanner.gameObject.transform.parent = mObj_CrystalGachaPopup.transform;
            mCrystal_RollBanner.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0);
            mCrystal_RollBanner.ShowRollingBanner(atlas, 5.0f, gameObject, "RollingBanner_CallBackFunction_Crystal");
        }

        SeaneInOutAni(true);
    }


    void RollingBanner_CallBackFunction_Honorpoint()
    {
    }


    void RollingBanner_CallBackFunction_Crystal()
    {
    }



    #endregion

    #region TITLE

    /// <summary>
    /// Spawns the title and both panels off-screen, then starts the banner atlas chain; the standby
    /// page stays up until an atlas finishes loading.
    /// </summary>
    void ShowMenu_GachaTitle()
    {
        Page_StandBy.instance.Show();
        // Set before anything exists, so a ChangePage during loading destroys the screen at once
        // instead of trying to slide it.
        mIsAni = true;
        mObj_PageTitle = Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject))) as GameObject;
        mObj_PageTitle.transform.parent = gameObject.transform;
        // Starts at x = -750, left of the screen, and slides to x = 0 in SeaneInOutAni(true).
        mObj_PageTitle.transform.localPosition = new Vector3(-750.0f, 395.0f, -5.0f);
        Obj_PageTitle mObj_Title = mObj_PageTitle.GetComponent<Obj_PageTitle>();
        mObj_Title.SetTitle(false, CMData.instance.GetText(53), null, string.Empty, null);      //53 Gacha

        //-------- Normal Gacha -------;
        mObj_NormalGachaPopup = Instantiate(Resources.Load("UI_OBJ/Obj_Gacha/Popup_NormalGacha", typeof(GameObject))) as GameObject;
        mObj_NormalGachaPopup.transform.parent = gameObject.transform;
        mObj_NormalGachaPopup.transform.localPosition = new Vector3(750.0f, 150.0f, 0.0f);

        Controller_Button mBtn_NormalGachaStart;
        mBtn_NormalGachaStart = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
        mBtn_NormalGachaStart.transform.parent = mObj_NormalGachaPopup.transform;
        mBtn_NormalGachaStart.SetButtonFunction(gameObject, "Click_StartNormalGacha_One", string.Empty, string.Empty, string.Empty);
        // The button label is the text for id 70004 followed by the literal "(100P)" on a second
        // line.
        string info = string.Format("{0}\n" + "(100P)", CMData.instance.GetText(70004));
        mBtn_NormalGachaStart.transform.localPosition = new Vector3(0.0f, -121.0497f, 0.0f);
        mBtn_NormalGachaStart.SetButtonInfo(info, 638f, 110f, false, "btn", "btn_over", "btn");


        MultiLanguageLabel mLb_HonorPointHoldCount = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
        mLb_HonorPointHoldCount.transform.parent = mObj_NormalGachaPopup.transform;
        mLb_HonorPointHoldCount.transform.localPosition = new Vector3(130.0f, 142.0f, 0.0f);
        mLb_HonorPointHoldCount.SetFontSize(26);
        mLb_HonorPointHoldCount.SetText_String(CMFunction.UsrNumericCheck(CMData.instance.mPlayerInfo.m_nHonorPoint.ToString()));

        //-------- Crystal Gacha -------;
        mObj_CrystalGachaPopup = Instantiate(Resources.Load("UI_OBJ/Obj_Gacha/Popup_CrystalGacha", typeof(GameObject))) as GameObject;
        mObj_CrystalGachaPopup.transform.parent = gameObject.transform;
        mObj_CrystalGachaPopup.transform.localPosition = new Vector3(750.0f, -240.0f, 0.0f);

        Controller_Button mBtn_CrystalGachaStart;
        mBtn_CrystalGachaStart = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
        mBtn_CrystalGachaStart.transform.parent = mObj_CrystalGachaPopup.transform;
        mBtn_CrystalGachaStart.transform.localPosition = new Vector3(0.0f, -122.0f, 0.0f);
        info = string.Format("{0}\n{1}", CMData.instance.GetText(91066), CMData.instance.GetText(91065)); //Gacha_One, Free_Rent_GachaOne_Information
        mBtn_CrystalGachaStart.SetButtonInfo(info, 638f, 110f, false, "btn04", "btn04_over", "btn04");
        mBtn_CrystalGachaStart.SetButtonFunction(gameObject, "Click_StartCrystalGacha", string.Empty, string.Empty, string.Empty);

        MultiLanguageLabel mLb_CrystalPointHoldCount = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
        mLb_CrystalPointHoldCount.transform.parent = mObj_CrystalGachaPopup.transform;
        mLb_CrystalPointHoldCount.transform.localPosition = new Vector3(171.0f, 142.0f, 0.0f);
        mLb_CrystalPointHoldCount.SetFontSize(26);
        // Shows the crystal count divided by 3 with integer division, for example 10 crystals
        // shows 3.
        mLb_CrystalPointHoldCount.SetText_String(((CMData.instance.mPlayerInfo.m_nCurrentCrystal / 3).ToString()));


        //Load Banner Image

        LoadRollBannerAtlas_NormalGacha();
    }

    /// <summary>
    /// Only asks for confirmation; the draw starts in the confirm callback. The last value shown is
    /// the honor points divided by 100, for example 250 points shows 2.
    /// </summary>
    void Click_StartNormalGacha_One()
    {

        string info = string.Format("{0}\n{1}: {2}\n{3} {4}", CMData.instance.GetText(92035),  //92035 : (Do you want to do a Gacha 1 times?)
            CMData.instance.GetText(92144),   //92144  (current point)
            CMFunction.UsrNumericCheck(CMData.instance.mPlayerInfo.m_nHonorPoint.ToString()),
        CMData.instance.GetText(92037),    //92037 Required Hp
            (CMData.instance.mPlayerInfo.m_nHonorPoint / 100).ToString());
        mObjGachaConfirmPopup.ShowPopup(info, gameObject,
            "Click_StartNormalGacha_One_Comfirm", string.Empty, string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// SetMenu already called ChangePage; when that call set mIsAni by starting a slide, this
    /// second call destroys the screen at once, and with an empty route nothing new is shown.
    /// </summary>
    void Click_StartNormalGacha_One_Comfirm()
    {
        SetMenu(string.Empty);
        ChangePage();
        // Step 1 makes CallServer_Gacha send the honor-point request once the middle login
        // answers.
        mIsGachaAniStep = 1;
        CallServer_MiddleLogin();
    }

    void Click_StartCrystalGacha()
    {
        // At least 3 crystals are needed, matching the divide-by-3 shown on the panel label and in
        // the confirmation.
        if (CMData.instance.mPlayerInfo.m_nCurrentCrystal >= 3)
        {
            string info = string.Format("{0}\n{1}: {2}\n{3} {4}", CMData.instance.GetText(92036), //92036 : (Do you want to do a Gacha 1 times?)
                     CMData.instance.GetText(92149), //92149 //(current Crystal)
                     CMFunction.UsrNumericCheck(CMData.instance.mPlayerInfo.m_nCurrentCrystal.ToString()),
                     CMData.instance.GetText(92037),    //92037 Required Crystals
                     (CMData.instance.mPlayerInfo.m_nCurrentCrystal / 3).ToString());
            // Replaces the first character of the formatted text with "3", leaving the rest of the
            // message unchanged.
            info = "3" + info.Substring(1);
            mObjGachaConfirmPopup.ShowPopup(info, gameObject,
                "Click_StartCrystalGacha_Comfirm", string.Empty, string.Empty, string.Empty, string.Empty);
        }
        else
        {
            // Fewer than 3 crystals: the warning's OK sends the player to the shop route.
            string info = CMData.instance.GetText(92292);
            mWarning_OkPopup.ShowPopup(info, gameObject, string.Empty, string.Empty, "ClickOk_EmptyCrystalWarning_FromPopup", string.Empty, string.Empty);
        }
    }


    void Click_StartCrystalGacha_Comfirm()
    {

        SetMenu(string.Empty);
        ChangePage();
        // Step 3 selects the crystal request and later the special crane texture (step 13).
        mIsGachaAniStep = 3;
        CallServer_MiddleLogin();
    }


    /// <summary>
    /// Resets the step so no gacha state is left behind before leaving for the shop.
    /// </summary>
    void ClickOk_EmptyCrystalWarning_FromPopup()
    {

        mIsGachaAniStep = 0;
        SetMenu("gomainpage_shop");
        ChangePage();
    }

    #endregion

    #region Server


    /// <summary>
    /// Every draw goes through the middle login first; its reply handler starts the actual gacha
    /// call.
    /// </summary>
    void CallServer_MiddleLogin()
    {

        Page_StandBy.instance.Show();
        ServerManager.instance.CallServer_MiddleLogin(gameObject, "Receive_MiddleLogin");

    }

    void Receive_MiddleLogin()
    {
        Page_StandBy.instance.Hide();
        CallServer_Gacha();
    }

    public void CallServer_Gacha()
    {

        // Drops repeat calls while a request is pending; Receive_Gacha clears the flag.
        if (misServerCall)
            return;

        misServerCall = true;

        Page_StandBy.instance.Show();

        // Steps 1 and 2 send the request with false, step 3 with true; with any other step nothing
        // is sent.
        if (mIsGachaAniStep == 1) //honorpoint
        {
            ServerManager.instance.SCall_Gacha(false, gameObject, "Receive_Gacha");
        }
        else if (mIsGachaAniStep == 2) //honorpoint free
        {
            ServerManager.instance.SCall_Gacha(false, gameObject, "Receive_Gacha");
        }
        else if (mIsGachaAniStep == 3) // Crystal
        {
            ServerManager.instance.SCall_Gacha(true, gameObject, "Receive_Gacha");
        }

    }

    /// <summary>
    /// Result codes: "1" success, "0" re-login, "-201" the server check popup; every other code
    /// shows the error and returns to the title, and an empty reply offers the recovery call.
    /// </summary>
    void Receive_Gacha(string result)
    {
        // Cleared before any parsing, so every kind of reply allows a new request.
        misServerCall = false;

        Page_StandBy.instance.Hide();
        if (result != string.Empty)
        {
            JsonData mJS = JsonMapper.ToObject(result);
            if (mJS["result"].ToString() == "1")
            {
                // Honor points and crystals come from rmem_data on every success and are stored in
                // CMData.
                CMData.instance.UpdateMember_intValue("HONOR_POINT", CMFunction.GetJsonStringToInt(mJS["rmem_data"]["honor_point"].ToString().Trim()));
                CMData.instance.UpdateMember_intValue("MEM_CRYSTAL", CMFunction.GetJsonStringToInt(mJS["rmem_data"]["mem_crystal"].ToString().Trim()));

                // Gold is updated only when the raw reply text contains "mem_gold" anywhere.
                if (result.IndexOf("mem_gold") >= 0)
                {
                    CMData.instance.UpdateMember_intValue("MEM_GOLD", CMFunction.GetJsonStringToInt(mJS["rmem_data"]["mem_gold"].ToString()));
                }
                // Anim Gacha Start
                mIsGachaAniStep += 10;


                // The step has just been raised by 10 (1→11, 3→13), which CreateGachaCraneObject
                // reads to pick the crane texture.
                PlayerPanelControl.instance.SetPlayerInfo();

                InventoryManager.instance.InsertHero(result);

                // The hero is inserted from the raw reply first, so it can be fetched back by its
                // sequence number from hero_data.
                long newSq = CMFunction.GetJsonStringToLong(mJS["hero_data"]["mhro_sq"].ToString().Trim());
                mNewHero = InventoryManager.instance.GetHero_one(newSq);

                CreateGachaCraneObject();

            }
            else if (mJS["result"].ToString() == "0")
            {
                // Logs in again; Receive_ReLogin then shows the message and returns to the title.
                CallServer_ReLogin();
                return;
            }
            else if (mJS["result"].ToString() == "-11" || mJS["result"].ToString() == string.Empty)
            {
                mWarning_OkPopup.ShowPopup(mJS["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "ReturnTitle", string.Empty, string.Empty);
            }
            else if (mJS["result"].ToString() == "-12")
            {
                // -12 (not enough points or crystals) returns to the gacha title once the popup
                // closes, as the other errors do.
                mWarning_OkPopup.ShowPopup(mJS["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "ReturnTitle", string.Empty, string.Empty);
            }
            else if (mJS["result"].ToString() == "-201")
            {
                // Code -201 shows the server message with no callback, so this page stays as it
                // is.
                ServerCheckPop.instance.ShowPop(mJS["msg"].ToString().Trim());
            }
            else
            {
                mWarning_OkPopup.ShowPopup(mJS["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "ReturnTitle", string.Empty, string.Empty);
            }
        }
        else
        {
            // With an empty reply the outcome of the draw is unknown, so OK starts the recovery
            // call instead of returning to the title.
            mWarning_OkPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, "CallServer_ReGacha", string.Empty, string.Empty);
        }

    }


    void CallServer_ReLogin()
    {
        Page_StandBy.instance.Show();
        ServerManager.instance.CallServer_LiteLogin(gameObject, "Receive_ReLogin");
    }

    /// <summary>
    /// After the re-login only a message is shown; the draw is not retried.
    /// </summary>
    void Receive_ReLogin()
    {
        Page_StandBy.instance.Hide();
        mWarning_OkPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, "ReturnTitle", string.Empty, string.Empty);
    }



    #endregion


    #region  Server_Re2

    /// <summary>
    /// Asks the server to finish the draw under mode "G" with 0 as the second argument; the reply
    /// arrives in Receive_ReGacha.
    /// </summary>
    void CallServer_ReGacha()
    {
        Page_StandBy.instance.Show();

        Debug.Log("CallServer_ReSell -> Mode : 'G'");
        ServerManager.instance.SReCallProcess("G", 0L, gameObject, "Receive_ReGacha");
    }

    /// <summary>
    /// Success only stores the hero and refreshes the main buttons; no crane animation and no
    /// return to the title follow.
    /// </summary>
    void Receive_ReGacha(string result)
    {
        Page_StandBy.instance.Hide();
        Debug.Log("Receive_ReEvolve -> result : " + result);
        if (result != string.Empty)
        {

            JsonData mJS = JsonMapper.ToObject(result);
            if (mJS["result"].ToString() == "1")
            {
                InventoryManager.instance.InsertHero(result);

                PageManager.instance.Refresh_MainBtnInfo();
            }
            else if (mJS["result"].ToString() == "-11" || mJS["result"].ToString() == string.Empty)//Server Err
            {
                // Error -11 or an empty code retries the recovery call when OK is pressed, so it
                // can repeat until another code arrives.
                mWarning_OkPopup.ShowPopup(mJS["err"].ToString().Trim(), gameObject,
                    string.Empty, string.Empty, "CallServer_ReGacha", string.Empty, string.Empty);
            }
            else if (mJS["result"].ToString() == "-201")
            {
                ServerCheckPop.instance.ShowPop(mJS["msg"].ToString().Trim());
            }
            else
            {
                mWarning_OkPopup.ShowPopup(mJS["err"].ToString().Trim(), gameObject,
                    string.Empty, string.Empty, "ReturnTitle", string.Empty, string.Empty);
            }
        }
        else
        {
            mWarning_OkPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, "CallServer_ReGacha", string.Empty, string.Empty);
        }
    }

    #endregion

    #region gacha Animation Ani

    /// <summary>
    /// Builds the crane scene under a new shield and starts the animation at once; mIsGachaAniStep
    /// must already be 11, 12 or 13.
    /// </summary>
    public void CreateGachaCraneObject()
    {
        mSheild = Instantiate(Resources.Load("UI_OBJ/Obj_Gacha/pSheild", typeof(GameObject))) as GameObject;
        mSheild.transform.parent = gameObject.transform;
        mSheild.transform.localPosition = new Vector3(0, 0, 0);

        BoxCollider mBox = mSheild.GetComponent<BoxCollider>();
        // Pushes the collider forward in z so it sits in front of the scene's other objects.
        mBox.center = new Vector3(0, 0, -220);

        // The shield's UIButtonMessage sends its message to this object.
        UIButtonMessage mBtnMsg = mSheild.GetComponent<UIButtonMessage>();
        mBtnMsg.target = gameObject;

        // Only the crystal draw (step 13) uses the special texture; steps 11 and 12 use the normal
        // one.
        if (mIsGachaAniStep == 13) {
            mCraneMaterial.mainTexture = mCraneTexture_Special;
            mCraneMaterial_lop.mainTexture = mCraneTexture_Special;
        }
        else {
            mCraneMaterial.mainTexture = mCraneTexture_Nomal;
            mCraneMaterial_lop.mainTexture = mCraneTexture_Nomal;
        }

        mCraneBar = Instantiate(Resources.Load("UI_OBJ/Obj_Gacha/crane_bar", typeof(GameObject))) as GameObject;
        mCraneBar.transform.parent = mSheild.transform;
		mCraneBar.transform.localPosition = new Vector3(0, 390.0f, 0);

        mGachaCrane = Instantiate(Resources.Load("UI_OBJ/Obj_Gacha/Crane_DUM", typeof(Controller_GachaGrane))) as Controller_GachaGrane;
        mGachaCrane.transform.parent = mSheild.transform;
        mGachaCrane.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        // Capsule 0 until the pickup, when the hero's class level picks the capsule.
        mGachaCrane.CapsuleNum(0);

        mCraneBG = Instantiate(Resources.Load("UI_OBJ/Obj_Gacha/pCraneBG", typeof(GameObject))) as GameObject;
        mCraneBG.transform.parent = mSheild.transform;
        mCraneBG.transform.localPosition = new Vector3(0.0f, 0.0f, 200.0f);

        StartGachaAni();
    }

    /// <summary>
    /// Voice playback waits until ShowNewHero releases it.
    /// </summary>
    void StartGachaAni()
    {
        VoiceManager.instance.m_bWaitVoice = true;
        SoundManager.instance.PlayBGSound("gacha_BG", true);
        SoundManager_TW.instance.PlaySound_Kind(39, 4, false, 2);

        mGachaCrane.StartAni("idle_edit");
        // After 0.3 s the crane starts swinging, which continues until ClickBack cancels it.
        Invoke("StartMoveRight", 0.3f);

    }

    /// <summary>
    /// The swing is a loop: right move, 1 s pause, left move, 1 s pause. Each move is fixed at 1.5
    /// s, so the first leg covers 277 units from the centre and later legs 554 units, twice as
    /// fast.
    /// </summary>
    void StartMoveRight()
    {
        if (IsInvoking("StartMoveRight"))
            CancelInvoke("StartMoveRight");

		iTween.MoveTo(mGachaCrane.gameObject, iTween.Hash(
            "islocal", true,
			"position", new Vector3(277.0f,0.0f,0),
            "ignoretimescale", true, "time", 1.5f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
            "oncomplete", "EndRightMove", "oncompletetarget", gameObject
        ));

        mGachaCrane.StartAni("R_edit");
        SoundManager.instance.PlaySound("gacha_Move", true);
    }

    /// <summary>
    /// Stops the tween and the move sound, then waits 1 s before swinging left.
    /// </summary>
    void EndRightMove()
    {
        iTween.Stop(mGachaCrane.gameObject);
        mGachaCrane.StartAni("L_edit");
        SoundManager.instance.StopSound("gacha_Move");
        Invoke("StartMoveLeft", 1.0f);
    }

    void StartMoveLeft()
    {
        if (IsInvoking("StartMoveLeft"))
            CancelInvoke("StartMoveLeft");

		iTween.MoveTo(mGachaCrane.gameObject, iTween.Hash(
            "islocal", true,
			"position", new Vector3(-277.0f,0.0f,0),
            "ignoretimescale", true, "time", 1.5f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
            "oncomplete", "EndLeftMove", "oncompletetarget", gameObject
        ));

        mGachaCrane.StartAni("L_edit");
        SoundManager.instance.PlaySound("gacha_Move", true);

    }

    /// <summary>
    /// Mirror of EndRightMove, leading back to StartMoveRight.
    /// </summary>
    void EndLeftMove()
    {
        iTween.Stop(mGachaCrane.gameObject);
        mGachaCrane.StartAni("R_edit");
        SoundManager.instance.StopSound("gacha_Move");
        Invoke("StartMoveRight", 1.0f);
    }

    /// <summary>
    /// Acts only in steps 11–13 (drop the crane, moving to 21–23) and at step 100 (open the hero
    /// info); in any other step it only logs.
    /// </summary>
    void ClickBack()
    {
        // Both pending Invoke names are cancelled because the crane may be paused before either
        // direction.
        if (mIsGachaAniStep == 11 || mIsGachaAniStep == 12|| mIsGachaAniStep == 13) {
            mIsGachaAniStep += 10;

            SoundManager.instance.StopSound("gacha_Move");
            iTween.Stop(mGachaCrane.gameObject);
            CancelInvoke("StartMoveRight");
            CancelInvoke("StartMoveLeft");
            mGachaCrane.StartAni("down_eidt");
            SoundManager.instance.PlaySound("gacha_start", false);
            StartCoroutine(StartJewelPickup(1.5f));

        }

        Debug.Log("mIsGachaAniStep : " + mIsGachaAniStep);
        // Frees the hero atlas and opens the info page 0.2 s later through CallHeroInfoPopup.
        if (mIsGachaAniStep == 100) {
            GameManager.instance.DestoryAtlas(mNewHero.m_sAtlasName);
            Invoke("CallHeroInfoPopup", 0.2f);
        }
    }

    /// <summary>
    /// Runs 1.5 s after the drop: class levels 1–6 pick capsules 1–6, and any other level or a null
    /// hero keeps capsule 0.
    /// </summary>
    IEnumerator StartJewelPickup(float time)
    {

        yield return new WaitForSeconds(time);

        StopCoroutine("StartJewelPickup");

        if (mNewHero != null)
        {
            if(mNewHero.m_nClassLV == 1)
            { mGachaCrane.CapsuleNum(1); }

            else if (mNewHero.m_nClassLV == 2)
            { mGachaCrane.CapsuleNum(2); }

            else if (mNewHero.m_nClassLV == 3)
            { mGachaCrane.CapsuleNum(3); }

            else if (mNewHero.m_nClassLV == 4)
            { mGachaCrane.CapsuleNum(4); }

            else if (mNewHero.m_nClassLV == 5)
            { mGachaCrane.CapsuleNum(5); }

            else if (mNewHero.m_nClassLV == 6)
            { mGachaCrane.CapsuleNum(6); }




        }
        mGachaCrane.StartAni("up_edit");

        // Leaves the lift animation 2.5 s before the crane moves out.
        StartCoroutine(StartCraneOutAni(2.5f));
    }

    /// <summary>
    /// After the wait, moves the crane to x = 750 over 1 s and builds the result scene from the
    /// oncomplete callback.
    /// </summary>
    IEnumerator StartCraneOutAni(float time)
    {


        yield return new WaitForSeconds(time);

        StopCoroutine("StartCraneOutAni");

		iTween.MoveTo(mGachaCrane.gameObject, iTween.Hash(
            "islocal", true,
			"position", new Vector3(750.0f, 0, 0),
            "ignoretimescale", true, "time", 1.0f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
            "oncomplete", "CreateGachaResultObject", "oncompletetarget", gameObject
        ));

        mGachaCrane.StartAni("side_out_edit");

    }

    /// <summary>
    /// Adds a 70% opaque background behind the crane at z = 222 and moves the crane background off
    /// to x = -900.
    /// </summary>
    void CreateGachaResultObject()
    {
        GameObject mRaderBG = Instantiate(Resources.Load("UI_OBJ/ObjSliceSprite_BG2Atlas", typeof(GameObject))) as GameObject;
        mRaderBG.transform.parent = mSheild.transform;
        mRaderBG.transform.localPosition = new Vector3(0f, 0f, 222f);

        UISlicedSprite mRaderBG_S = mRaderBG.GetComponent<UISlicedSprite>();
        mRaderBG_S.alpha = 0.7f;

        mCraneBG.transform.localPosition = new Vector3(-900.0f, 0.0f, 0);


        MoveEndRightOut();
    }

    /// <summary>
    /// Brings the crane back to the centre, switches to lobby music, and after 2.5 s StartAppear
    /// drops the capsule.
    /// </summary>
    void MoveEndRightOut()
    {

        mGachaCrane.StartAni("side_in_edit");
        mGachaCrane.transform.localPosition = Vector3.zero;
        SoundManager.instance.PlaySound("gacha_Move", true);
        SoundManager.instance.PlayBGSound("bgm_lobby", true);

        StartCoroutine(StartAppear(2.5f));

    }

    IEnumerator StartAppear(float time)
    {
        yield return new WaitForSeconds(time);

        StopCoroutine("StartAppear");
        SoundManager.instance.StopSound("gacha_Move");
        SoundManager.instance.PlaySound("gacha_end", false);

        // DropCapsule calls ShowGachaPrefab on this object when it finishes.
        mGachaCrane.DropCapsule(gameObject, "ShowGachaPrefab");
    }

    /// <summary>
    /// Moves the crane and bar off-screen to x = -750 so the magic circle takes their place.
    /// </summary>
    void ShowGachaPrefab()
    {
        mGachaCrane.gameObject.transform.localPosition = new Vector3(-750f, 0, 0);


        mCraneBar.transform.localPosition = new Vector3(-750, 0, 0);
        mObj_MagicCircleController = (GachaAniControl)Instantiate(Resources.Load("UI_OBJ/Obj_Gacha/Obj_GachaAniControl", typeof(GachaAniControl)));
        mObj_MagicCircleController.transform.parent = mSheild.transform;
		mObj_MagicCircleController.transform.localPosition = new Vector3(0, -250.0f, 0);
        mObj_MagicCircleController.SetFunction(gameObject, "ShowNewHero", null);

        // Steps 21 and 22 (honor-point draws) use circle 0, and step 23 (crystal) uses circle 1.
        if (mIsGachaAniStep == 21 || mIsGachaAniStep == 22)
            mObj_MagicCircleController.StartMagicCircle(0);
        else
            mObj_MagicCircleController.StartMagicCircle(1);

    }

    /// <summary>
    /// Setting step 100 here lets the next ClickBack open the hero info, even before the hero atlas
    /// below finishes loading.
    /// </summary>
    void ShowNewHero()
    {
        mIsGachaAniStep = 100;

        VoiceManager.instance.m_bWaitVoice = false;

        DownLoadAssetBudle.instance.LoadAtlas(mNewHero.m_sAtlasName, gameObject, "Receive_LoadHeroAtlas");
    }



    /// <summary>
    /// Places the hero sprite, named by m_sHeroID in the loaded atlas, under the shield at y =
    /// -297, in front of the circle at z = -30.
    /// </summary>
    void Receive_LoadHeroAtlas()
    {
        UIAtlas atlas = GameManager.instance.LoadAtlas(mNewHero.m_sAtlasName);
        // If the atlas fails to load, no sprite is shown, but a tap still opens the hero info.
        // The shield may already be gone when the hero info opened before the download finished.
        if (atlas != null && mSheild != null)
        {
            UISprite billSprite = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite)));
            billSprite.atlas = atlas;
            billSprite.spriteName = mNewHero.m_sHeroID;
            billSprite.MakePixelPerfect();
            billSprite.transform.parent = mSheild.transform;
            billSprite.transform.localPosition = new Vector3(0.0f, -297.0f, -30.0f);
        }
    }

    /// <summary>
    /// Destroying the shield removes the whole crane scene; the info page calls ReturnTitle when
    /// closed.
    /// </summary>
    void CallHeroInfoPopup()
    {
        Destroy(mSheild);
        mSheild = null;

        Page_HeroInfo.instance.SettingHero(mNewHero, gameObject, "ReturnTitle");
        PageManager.instance.Refresh_MainBtnInfo();
    }

    /// <summary>
    /// Return path used by the hero info page and by the error popups; either way it leads through
    /// SetMenu and ChangePage.
    /// </summary>
    void ReturnTitle()
    {
        if (eventcallonce) {
            SetMenu("gomainpage_etc");
            eventcallonce = false;
        }
        else {
            SetMenu("title");
        }
    }

    #endregion

}
