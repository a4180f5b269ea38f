/*
 * Runs one menu page: a title screen of menu buttons plus sub-pages for a character gallery,
 * options, attendance stamps, event-code entry and referral-code entry. SetMenu stores a menu name
 * and calls ChangePage. If a page is on screen, ChangePage first slides it out, and the
 * slide-out's completion callback destroys it and calls ChangePage again, so each switch runs
 * out-then-in. Pages are built from Resources prefabs under a title object and a clipped list
 * parent, slid horizontally with iTween, and wired to this object's private methods by name
 * strings handed to other components. The code and referral submissions share a busy flag and a
 * standby overlay, branch on the reply's JSON "result" field, and on "0" log in again and offer a
 * retry.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class Page_ETC : MonoBehaviour
{
    /// <summary>
    /// Cached instance behind the instance property.
    /// </summary>
    static Page_ETC s_instance = null;
    
    public static Page_ETC instance
    {
        get
        {
            if ( null == s_instance )
            {
                // Searched for on first access. If the scene has none, the property logs and
                // returns null, and the search runs again on the next access.
                s_instance = FindObjectOfType( typeof(Page_ETC) ) as Page_ETC;
                if ( null == s_instance )
                {
                    Debug.Log( "Fail to get ServerManager Manager Instance" );
                }
            }

            return s_instance;
        }
    }
    /// <summary>
    /// Chooses which page ChangePage builds. It also picks the retry target in Receive_ReLogin, and
    /// LoadComplete_AttendanceCheckImg checks it to drop loads that arrive after the user left.
    /// </summary>
    string mMenuName;
    /// <summary>
    /// Set before a code or referral request and cleared when its reply arrives, so repeated taps
    /// do not send overlapping requests.
    /// </summary>
    bool misServerCall = false;

    /// <summary>
    /// Parent of the current page's content, with its UIPanel clip range set per page. Destroying
    /// it takes every child with it.
    /// </summary>
    GameObject mObjListParent;
    /// <summary>
    /// Objects tracked for tweening and teardown. It is created in Awake, so it exists before any
    /// SetMenu call.
    /// </summary>
    List<GameObject> mObjList;
    GameObject mObj_PageTitle;

    /// <summary>
    /// Created by the code and referral pages and read when the user submits.
    /// </summary>
    UIInput mObj_InputBox;
    GameObject mlb_Warnning;

    public Obj_NoticePopup mNoticePopup;
    /// <summary>
    /// Position in PageManager.mNoticeList for the chained notice popups. NextNotice advances it.
    /// </summary>
    int mNoticeIndex;

    public Obj_OptionPopup mOptionPopup;

    public Obj_Popup mObj_ErrorPopup_retrycancel;
    public Obj_Popup mObj_WarningPopup_ok;
    public Obj_Popup mObj_ConfirmPopup_yesno;
	
	/// <summary>
	/// True from the moment a page starts building until its slide-in finishes, and again during
	/// each slide-out. ChangePage reads it to decide between tearing down at once and animating
	/// out.
	/// </summary>
	public bool mIsAni;
	
    void Awake()
    {
        mObjList = new List<GameObject>();
    }

	// Use this for initialization
	void Start ()
    {
        
	}

    /// <summary>
    /// Entry point for every page switch, both from outside and from this class's own button
    /// callbacks.
    /// </summary>
    public void SetMenu(string menu)
    {
        mMenuName = menu;

        ChangePage();
    }


    public void ChangePage()
    {
       
        // A switch requested mid-animation destroys the current objects at once instead of sliding
        // them. mObj_PageTitle then becomes null, so the code below builds the new page straight
        // away.
        if (mIsAni)
        {
            Destroy(mObj_PageTitle);
            mObj_PageTitle = null;

            if (mObjListParent != null)
            {
                Destroy(mObjListParent);
                mObjListParent = null;
                // The entries are children of mObjListParent and are destroyed with it. Clearing
                // the list only drops the stale references.
                mObjList.Clear();
            }

            // The option popup lives outside mObjListParent, so it is hidden separately.
            mOptionPopup.gameObject.SetActiveRecursively(false);
            
            // The attendance atlas is released on every teardown, whether or not the notice page
            // loaded it.
            GameManager.instance.DestoryAtlas("UI_Attendance");
        }
		
		// A settled page is slid out first. SeanOutAniEnd destroys it and calls back here with
		// mObj_PageTitle null, which reaches the branch below.
		if( mObj_PageTitle != null )
		{
			SeaneInOutAni( false );
			return;
		}

        // A name matching no branch, such as "none" from Receive_CheckEventCode, builds nothing
        // and leaves this page empty.
        if (mMenuName == "title")
        {
            ShowMenu_Title();
        }
        else if (mMenuName == "notice")
        {
            ShowMenu_Notice();
        }
        else if (mMenuName == "dogam")
        {
            ShowMenu_Dogam();
        }
        else if (mMenuName == "option")
        {
            ShowMenu_Option();
        }
        else if (mMenuName == "code")
        {
            ShowMenu_CodeEvent();
        }
        else if (mMenuName == "recommend")
        {
            ShowMenu_Recommend();
        }
        else if( mMenuName == "gomainpage_home")
        {
            Debug.Log( "home showtitle------" );
            Page_Home.instance.SetMenu( "title" );
        }
        else if (mMenuName == "gomainpage_play")
        {
            // Passes the same menu name to either the special mission list or the normal one,
            // depending on UIManager's flag.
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
        else if( mMenuName == "gomainpage_gacha" )
        {
            Page_Gacha.instance.SetMenu( "title" );
        }
        else if (mMenuName == "gomainpage_etc")
        {
            // Goes back through the singleton into SetMenu, which overwrites mMenuName with
            // "title" and runs ChangePage again.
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

    /// <summary>
    /// Places rows 145 apart going down from y = 250. For example, count 3 gives y = 250 − 435 =
    /// −185.
    /// </summary>
    Vector3 GetPos( int count )
    {
        int g = 145;
        Vector3 s_Pos = new Vector3( 0.0f, 250, 0.0f );


        return new Vector3( s_Pos.x, s_Pos.y - (count * g), 0.0f );
    }

    /// <summary>
    /// Slides the page in or out horizontally. In moves content to x = 0 and the title to x = 0.
    /// Out moves content to x = 750 and the title to x = −750. Only the title tween carries a
    /// completion callback, and that callback ends the transition.
    /// </summary>
    void SeaneInOutAni( bool isIn )
    {
        float f_ani_pos;

        // Tweens set ignoretimescale, so they still play while Time.timeScale is zero.
        if( isIn )
            f_ani_pos = 0;
        else
            f_ani_pos = 750;
		
		mIsAni = true;

        // Title buttons are built at x = 750 and slide individually, each starting 0.1 s after the
        // previous one. The seventh button (i = 6) starts at 0.6 s and arrives at 0.8 s.
        if (mMenuName == "title")
        {
            for (int i = 0; i < mObjList.Count; i++)
            {
                iTween.MoveTo(mObjList[i],
                    iTween.Hash("islocal",true, "position"
                        , new Vector3(f_ani_pos, mObjList[i].transform.localPosition.y, mObjList[i].transform.localPosition.z)
                        , "ignoretimescale", true, "time", 0.2f, "delay", i * 0.1f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
            }

        }
        // Sub-pages that build their parent at x = 750 (gallery, code, referral) slide it in here.
        // The title and notice pages build it at x = 0, so there it only moves on the way out.
        if( mObjListParent != null )
        {
            iTween.MoveTo( mObjListParent, 
                    iTween.Hash( "islocal", true, "position"
                    , new Vector3( f_ani_pos, mObjListParent.transform.localPosition.y, mObjListParent.transform.localPosition.z )
                    , "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none ) );
        }

        if( isIn )
        {
            // Multiplying by −1 keeps the title on the opposite side from the content: x = 0 on
            // entry, x = −750 on exit.
            iTween.MoveTo(mObj_PageTitle,
                   iTween.Hash("islocal", true, "position"
                       , new Vector3(f_ani_pos * -1, mObj_PageTitle.transform.localPosition.y, mObj_PageTitle.transform.localPosition.z)
                       , "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
                        "oncomplete", "SeanInAniEnd", "oncompletetarget", gameObject));
        }
        else
        {
            // The option popup is not one of the tweened objects, so it is hidden as the slide-out
            // begins.
            mOptionPopup.HideOptionPopup();
            iTween.MoveTo(mObj_PageTitle,
                  iTween.Hash("islocal", true, "position"
                      , new Vector3(f_ani_pos * -1, mObj_PageTitle.transform.localPosition.y, mObj_PageTitle.transform.localPosition.z)
                      , "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
                       "oncomplete", "SeanOutAniEnd", "oncompletetarget", gameObject));
        }

    }

    /// <summary>
    /// Clearing the flag makes the next ChangePage slide this page out instead of destroying it
    /// immediately.
    /// </summary>
    void SeanInAniEnd()
    {
        mIsAni = false;
    }

    /// <summary>
    /// Finishes a switch. The old page is destroyed, then ChangePage builds the page for the
    /// already stored mMenuName. mObj_PageTitle is null by then, so this does not start another
    /// slide-out.
    /// </summary>
    void SeanOutAniEnd()
    {
        mIsAni = false;

        Destroy( mObj_PageTitle );
        mObj_PageTitle = null;

        if( mObjListParent != null )
        {
            Destroy( mObjListParent );
            mObjListParent = null;

            foreach( GameObject tobj in mObjList )
            {
                Destroy( tobj );
            }

            mObjList.Clear();
        }

        GameManager.instance.DestoryAtlas( "UI_Attendance" );

        ChangePage();
    }

    //타이틀
    void ShowMenu_Title()
    {
		// Marked before building, so a switch requested during the slide-in takes the immediate
		// teardown path.
		mIsAni = true;
		
        // Starts off-screen to the left at x = −750. SeaneInOutAni brings it to 0.
        mObj_PageTitle = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
        mObj_PageTitle.transform.parent = gameObject.transform;
        mObj_PageTitle.transform.localPosition = new Vector3( -750, 395, -1 );

        Obj_PageTitle s_Title = mObj_PageTitle.GetComponent<Obj_PageTitle>();
        // Unlike the sub-pages, the title page passes false and no callback target or method name.
        s_Title.SetTitle(false, CMData.instance.GetText(55), null, string.Empty, null );

        mObjListParent = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
        mObjListParent.transform.parent = gameObject.transform;
        mObjListParent.transform.localPosition = new Vector3( 0, 0, 0 );

        UIPanel s_Panel = mObjListParent.GetComponent<UIPanel>();
        // Clip centred at (0, −54) with size 750 × 755.
        s_Panel.clipRange = new Vector4( 0, -54, 750, 1280 - 525 );

        //UI_dogam
        GameObject temp = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)));
        temp.transform.parent = mObjListParent.transform;
        Vector3 postemp =  GetPos(0);
        Obj_CommonBtn s_Prefab_temp = temp.GetComponent<Obj_CommonBtn>();
        s_Prefab_temp.gameObject.transform.localPosition = new Vector3( 750, postemp.y, postemp.z );
        s_Prefab_temp.SettingBtnInfo( CMData.instance.GetText(114), false, string.Empty, gameObject, "Click_Dogam" ); //도감
        mObjList.Add(temp);

        //UI_option
        GameObject temp2 = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)));
        temp2.transform.parent = mObjListParent.transform;
        Vector3 postemp2 = GetPos(1);
        Obj_CommonBtn s_Prefab_temp2 = temp2.GetComponent<Obj_CommonBtn>();
        s_Prefab_temp2.gameObject.transform.localPosition = new Vector3( 750, postemp2.y, postemp2.z );
        s_Prefab_temp2.SettingBtnInfo( CMData.instance.GetText(116), false, string.Empty, gameObject, "Click_Option" ); //환경 설정
        mObjList.Add(temp2);

        //UI_qa
        GameObject temp3 = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)));
        temp3.transform.parent = mObjListParent.transform;
        Vector3 postemp3 = GetPos(2);
        Obj_CommonBtn s_Prefab_temp3 = temp3.GetComponent<Obj_CommonBtn>();
        s_Prefab_temp3.gameObject.transform.localPosition = new Vector3( 750, postemp3.y, postemp3.z );
        s_Prefab_temp3.SettingBtnInfo( CMData.instance.GetText(117), false, string.Empty, gameObject, "Click_QandA" ); //자주 묻는 질문
        mObjList.Add(temp3);

        //UI_ai
        GameObject temp4 = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)));
        temp4.transform.parent = mObjListParent.transform;
        Vector3 postemp4 = GetPos(3);
        Obj_CommonBtn s_Prefab_temp4 = temp4.GetComponent<Obj_CommonBtn>();
        s_Prefab_temp4.gameObject.transform.localPosition = new Vector3( 750, postemp4.y, postemp4.z );
        // The attendance button leads to the "notice" menu, which is the attendance page.
        s_Prefab_temp4.SettingBtnInfo( CMData.instance.GetText(92275), false, string.Empty, gameObject, "Click_AttendanceCheck" ); //출석 체크
        mObjList.Add(temp4);

        //UI_cafe
        GameObject temp5 = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)));
        temp5.transform.parent = mObjListParent.transform;
        Vector3 postemp5 = GetPos(4);
        Obj_CommonBtn s_Prefab_temp5 = temp5.GetComponent<Obj_CommonBtn>();
        s_Prefab_temp5.gameObject.transform.localPosition = new Vector3( 750, postemp5.y, postemp5.z );
        s_Prefab_temp5.SettingBtnInfo( CMData.instance.GetText( 91055 ), false, string.Empty, gameObject, "Click_GoCafe" ); //카페
        mObjList.Add(temp5);

        //UI_code
        GameObject temp6 = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)));
        temp6.transform.parent = mObjListParent.transform;
        Vector3 postemp6 = GetPos(5);
        Obj_CommonBtn s_Prefab_temp6 = temp6.GetComponent<Obj_CommonBtn>();
        s_Prefab_temp6.gameObject.transform.localPosition = new Vector3( 750, postemp6.y, postemp6.z );
        s_Prefab_temp6.SettingBtnInfo( CMData.instance.GetText(122), false, string.Empty, gameObject, "Click_CodeEvent" ); //이벤트 코드
        mObjList.Add(temp6);

        //UI_logout
        GameObject temp7 = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)));
        temp7.transform.parent = mObjListParent.transform;
        Vector3 postemp7 = GetPos(6);
        Obj_CommonBtn s_Prefab_temp7 = temp7.GetComponent<Obj_CommonBtn>();
        s_Prefab_temp7.gameObject.transform.localPosition = new Vector3( 750, postemp7.y, postemp7.z );
        s_Prefab_temp7.SettingBtnInfo( CMData.instance.GetText(91049), false, string.Empty, gameObject, "Click_Zalvanorlogout" ); //로그아웃
        mObjList.Add(temp7);

        // Starts the slide-in once all seven buttons exist, so each one gets a tween.
        SeaneInOutAni( true );
    }

    /// <summary>
    /// Target of the back buttons and of several popups' close action.
    /// </summary>
    void GoTitle()
    {
        SetMenu("title");
    }

    void Click_AttendanceCheck()
    {
        SetMenu("notice");
    }

    void Click_Dogam()
    {
        SetMenu("dogam");
    }

    void Click_Option()
    {
        SetMenu("option");
    }

    /// <summary>
    /// Opens an external page in the browser and leaves this page as it is.
    /// </summary>
    void Click_QandA()
    {
        Application.OpenURL( "http://www.publisher.example/qanda" );
    }
    void Click_GoCafe()
    {
        Application.OpenURL("https://community.example/cafe");
    }

    void Click_CodeEvent()
    {
        SetMenu("code");
    }

    void Click_Recommend()
    {
        SetMenu("recommend");
    }

    //공지
    void ShowMenu_Notice()
    {
		// The attendance page shows its frame immediately. The stamp sprites appear only after the
		// atlas download completes.
		mIsAni = true;
		
        mObj_PageTitle = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
        mObj_PageTitle.transform.parent = gameObject.transform;
        mObj_PageTitle.transform.localPosition = new Vector3( -750, 395, 0 );

        Obj_PageTitle s_Title = mObj_PageTitle.GetComponent<Obj_PageTitle>();
        s_Title.SetTitle(true, CMData.instance.GetText( 92275 ), gameObject, "GoTitle" );
        mObjListParent = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
        mObjListParent.transform.parent = gameObject.transform;
        mObjListParent.transform.localPosition = Vector3.zero;

        UIPanel s_Panel = mObjListParent.GetComponent<UIPanel>();
        // Clip centred at (0, −70) with size 750 × 850.
        s_Panel.clipRange = new Vector4(0, -70, 750, 850);

        // The slide-in starts before the atlas is ready. The parent is already at x = 0, and
        // stamps added later appear in place.
        SeaneInOutAni( true );

        // The loader calls LoadComplete_AttendanceCheckImg on this object by name when the atlas
        // is ready.
        DownLoadAssetBudle.instance.LoadAtlas("UI_Attendance", gameObject, "LoadComplete_AttendanceCheckImg");
    }

    void LoadComplete_AttendanceCheckImg()
    {
        // The load may finish after the user moved on. If so, nothing is built into a page that is
        // gone or different.
        if (mMenuName != "notice" || mObjListParent == null)
            return;

        GameObject title = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(GameObject)));
        title.gameObject.transform.parent = mObjListParent.transform;
        // Header sprite at y = −660 + 616 = −44.
        title.gameObject.transform.localPosition = new Vector3( 0, -660 + 616, 0 );

        UIAtlas atlas = GameManager.instance.LoadAtlas("UI_Attendance");
        // If the atlas is missing, the header object stays as an empty sprite and no stamps are
        // made.
        if (atlas != null)
        {
            UISprite s_title = title.GetComponent<UISprite>();
            s_title.atlas = atlas;
            s_title.spriteName = "attendance";
            s_title.MakePixelPerfect();
            s_title.pivot = UIWidget.Pivot.Center;
            // One stamp per count in CMData.mAppear_cnt, five to a row.
            for (int i = 0; i < CMData.instance.mAppear_cnt; i++)    //5*4*N
            {
                int temp1 = i % 5;
                int temp2 = i / 5;
				
                GameObject title2 = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(GameObject)));
                title2.gameObject.transform.parent = mObjListParent.transform;
                // Columns 120 apart from x = −245, rows 120 apart from y = 250. For example, i = 7
                // gives column 2, row 1, so x = −5 and y = 130.
                title2.gameObject.transform.localPosition = new Vector3( -245 + (temp1 * 120), 315 - 65 - ( temp2 * 120 ), -1 );

                UISprite s_title2 = title2.GetComponent<UISprite>();
                s_title2.atlas = atlas;
                s_title2.spriteName = "icon_attendance";
                s_title2.MakePixelPerfect();
                s_title2.pivot = UIWidget.Pivot.Center;
            }
        }
    }

    /// <summary>
    /// Shows the notice at mNoticeIndex and names NextNotice as the popup's callback, so notices
    /// chain one after another. Once the index passes the end of the list, the page returns to the
    /// title.
    /// </summary>
    void ShowNowNotice()
    {
        if( mNoticeIndex >= PageManager.instance.mNoticeList.Count )
        {
            GoTitle();
        }
        else
        {
            mNoticePopup.ShowMailReadPopup( (string)PageManager.instance.mNoticeList[mNoticeIndex], gameObject, "NextNotice" );
        }
    }

    void NextNotice()
    {
        mNoticeIndex++;
        ShowNowNotice();
    }

    //도감
    void ShowMenu_Dogam()
    {
		mIsAni = true;
		
        mObj_PageTitle = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
        mObj_PageTitle.transform.parent = gameObject.transform;
        mObj_PageTitle.transform.localPosition = new Vector3( -750, 395, 0 );

        Obj_PageTitle s_Title = mObj_PageTitle.GetComponent<Obj_PageTitle>();
        s_Title.SetTitle(true, CMData.instance.GetText(114), gameObject, "GoTitle");

        mObjListParent = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
        mObjListParent.transform.parent = gameObject.transform;
        // Unlike the title page, the gallery's parent starts at x = 750 and is slid in by
        // SeaneInOutAni.
        mObjListParent.transform.localPosition = new Vector3( 750, 0, 0 );

        UIPanel s_Panel = mObjListParent.GetComponent<UIPanel>();
        s_Panel.clipRange = new Vector4( 0, -54, 750, 1280 - 525 );

        int temp = 0;

        // One thumbnail per gallery hero. The temp variable counts them to place each one on the
        // grid.
        foreach (HeroClass tObj in InventoryManager.instance.DBLoad_GalleryList())
        {
            GameObject newobj_char = (GameObject)Resources.Load("UI_OBJ/Obj_CharThumbnail", typeof(GameObject));
            GameObject temp_newobj_char = (GameObject)GameObject.Instantiate(newobj_char);
            temp_newobj_char.gameObject.transform.parent = mObjListParent.transform;
            temp_newobj_char.gameObject.transform.localPosition = GetPos_Dogam(temp);

            Obj_CharThumbnail Prefab_temp = temp_newobj_char.GetComponent<Obj_CharThumbnail>();
            Prefab_temp.SettingHeroInfo(tObj, true);
            // Only heroes whose m_UnkownStep is above zero are made selectable.
            if( tObj.m_UnkownStep > 0 )
                Prefab_temp.SetSelectable(true );

            // Clicks call ClickThumbnail on this object, which takes a GameObject.
            Prefab_temp.SetSendMessageFunction(gameObject, "ClickThumbnail");
            Prefab_temp.SetOptionContentsDisable();
            mObjList.Add(temp_newobj_char);
            temp++;
        }

        SeaneInOutAni(true);
    }

    /// <summary>
    /// Five columns 140 apart from x = −750 × 0.38 = −285, and rows 150 apart from y = 250. For
    /// example, count 6 is column 1, row 1, at (−145, 100).
    /// </summary>
    Vector3 GetPos_Dogam( int count )
    {
        int temp1 = count % 5;
        int temp2 = count / 5;

        int g = 140;
        int g2 = 150;
        Vector3 s_Pos = new Vector3(-750 * 0.38f, 250, 0.0f);
        
        return new Vector3( s_Pos.x + (temp1 * g), s_Pos.y - (temp2 * g2), 0.0f );
    }

    /// <summary>
    /// Opens the hero info page for the clicked thumbnail and moves the list and title straight to
    /// x = 750, without a tween, so they are off-screen while it shows. Show_HeroThumb is passed as
    /// the callback.
    /// </summary>
    void ClickThumbnail(GameObject tobj)
    {
        Obj_CharThumbnail s_Prefab = tobj.GetComponent<Obj_CharThumbnail>();
        HeroClass s_Hero = s_Prefab.GetHeroInfo();

        PageManager.instance.ShowPage_HeroInfo(s_Hero, gameObject, "Show_HeroThumb");

        Vector3 temp = mObjListParent.transform.localPosition;
        temp.x = 750;
        mObjListParent.transform.localPosition = temp;

        temp = mObj_PageTitle.transform.localPosition;
        temp.x = 750;
        mObj_PageTitle.transform.localPosition = temp;
    }

    /// <summary>
    /// Snaps the list and title back to x = 0, undoing ClickThumbnail.
    /// </summary>
    void Show_HeroThumb()
    {
        Vector3 temp = mObjListParent.transform.localPosition;
        temp.x = 0.0f;
        mObjListParent.transform.localPosition = temp;

        temp = mObj_PageTitle.transform.localPosition;
        temp.x = 0.0f;
        mObj_PageTitle.transform.localPosition = temp;
    }

    //옵션
    void ShowMenu_Option()
    {
		// The option page has no list parent. The option popup, kept as a field, takes the place
		// of the content.
		mIsAni = true;
		
        mObj_PageTitle = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
        mObj_PageTitle.transform.parent = gameObject.transform;
        mObj_PageTitle.transform.localPosition = new Vector3( -750, 395, 0 );

        Obj_PageTitle s_Title = mObj_PageTitle.GetComponent<Obj_PageTitle>();
        s_Title.SetTitle(true, CMData.instance.GetText(116), gameObject, "GoTitle");

        SeaneInOutAni( true );

        // The popup is activated before it is filled. Both of its close callbacks lead to the
        // title, where ChangePage hides it again.
        mOptionPopup.gameObject.SetActiveRecursively(true);
        mOptionPopup.ShowOptionPopup(gameObject, "Click_OptionPopupClose", "Click_OptionPopupClose");
    }

    void Click_OptionPopupClose()
    {
        GoTitle();
    }

    // The code and referral popups close on this; the page stays as it is, so a code can be typed again.
    void Click_ClosePopup()
    {
    }

    /// <summary>
    /// Builds the event-code form: a background, a prompt label, an input box, a confirm button and
    /// a back button.
    /// </summary>
    void ShowMenu_CodeEvent()
    {
		mIsAni = true;
		
        mObj_PageTitle = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
        mObj_PageTitle.transform.parent = gameObject.transform;
        mObj_PageTitle.transform.localPosition = new Vector3( -750, 395, 0 );

        Obj_PageTitle s_Title = mObj_PageTitle.GetComponent<Obj_PageTitle>();
        s_Title.SetTitle(true, CMData.instance.GetText(122), gameObject, "GoTitle");

        mObjListParent = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
        mObjListParent.transform.parent = gameObject.transform;
        mObjListParent.transform.localPosition = new Vector3( 750, 0, 0 );

        UIPanel s_Panel = mObjListParent.GetComponent<UIPanel>();
        // Clip covers the full 750 × 1280 area centred at the origin.
        s_Panel.clipRange = new Vector4( 0, 0, 750, 1280 );

        GameObject o_bg = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/ObjSliceSprite_BG2Atlas", typeof(GameObject)));
        o_bg.transform.parent = mObjListParent.transform;
        // Top-pivoted sliced background at y = 237. Its scale of 720 × 500 sets the sliced size.
        o_bg.transform.localPosition = new Vector3(0, 512 - 275, 5);
        o_bg.transform.localScale = new Vector3(720, 500, 1);

        UISlicedSprite s_bg = o_bg.GetComponent<UISlicedSprite>();
        s_bg.spriteName = "popup_bg";
        s_bg.pivot = UIWidget.Pivot.Top;

        MultiLanguageLabel mLabel_Line = (MultiLanguageLabel)GameObject.Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
        mLabel_Line.transform.parent = mObjListParent.transform;
        mLabel_Line.transform.localPosition = new Vector3( 0, 123, -1 );
        mLabel_Line.SetFontSize(32);
        mLabel_Line.SetText_String(CMData.instance.GetText(92079));

        //input
        mObj_InputBox = (UIInput)GameObject.Instantiate(Resources.Load("UI_OBJ/InputBox", typeof(UIInput)));
        mObj_InputBox.transform.parent = mObjListParent.transform;
        mObj_InputBox.transform.localPosition = new Vector3(-299, -33 + 30, -1);

        Controller_Button s_ControllBTN1 = (Controller_Button)GameObject.Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
        s_ControllBTN1.transform.parent = mObjListParent.transform;
        s_ControllBTN1.transform.localPosition = new Vector3(193, -33 + 30, -1);
        s_ControllBTN1.SetLabelFontSize( 32 );
        // The confirm button calls Click_CheckEventCode. The second button below returns to the
        // title.
        s_ControllBTN1.SetButtonFunction(gameObject, "Click_CheckEventCode", string.Empty, string.Empty, string.Empty);
        s_ControllBTN1.SetButtonInfo( CMData.instance.GetText( 91001 ), 224, 90, false, "popup_btn_on", "popup_btn_over", "popup_btn_on");

        Controller_Button s_ControllBTN2 = (Controller_Button)GameObject.Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
        s_ControllBTN2.transform.parent = mObjListParent.transform;
        s_ControllBTN2.transform.localPosition = new Vector3(0, -195 + 30, -1);
        s_ControllBTN2.SetLabelFontSize( 32 );
        s_ControllBTN2.SetButtonFunction(gameObject, "GoTitle", string.Empty, string.Empty, string.Empty);
        s_ControllBTN2.SetButtonInfo( CMData.instance.GetText( 91005 ), 224, 90, false, "popup_btn_on", "popup_btn_over", "popup_btn_on" );


        SeaneInOutAni(true);
    }
    void Click_CheckEventCode()
    {
        // An empty box sends nothing.
        if (mObj_InputBox.text != string.Empty)
        {
            CallServer_CheckEventCode();
        }
    }

    /// <summary>
    /// Also named as the retry action of the error popups, so a retry resends whatever text is in
    /// the box at that moment.
    /// </summary>
    void CallServer_CheckEventCode()
    {
        if (misServerCall)
            return;

        misServerCall = true;
        Page_StandBy.instance.Show();
        ServerManager.instance.SCall_CodeEvent(mObj_InputBox.text, gameObject, "Receive_CheckEventCode");
    }
    /// <summary>
    /// Handles the event-code reply. An empty string is treated as a failed request; otherwise the
    /// reply is JSON, and the branch depends on its "result" field.
    /// </summary>
    void Receive_CheckEventCode(string result)
    {
        // Cleared first, so a retry from any popup below is not blocked.
        misServerCall = false;
        Page_StandBy.instance.Hide();
        Debug.Log("Receive_CheckEventCode -> " + result);
        if (result != string.Empty)
        {
            JsonData json = JsonMapper.ToObject(result);

            // On "1" this page is switched to "none", which tears it down and builds nothing. The
            // gacha page then takes over and shows the new hero, with mIsGachaAniStep ending at
            // 13.
            if (json["result"].ToString() == "1")
            {
                SetMenu("none");
                Page_Gacha.instance.eventcallonce = true;
                Page_Gacha.instance.mIsGachaAniStep = 3;
                Page_Gacha.instance.mIsGachaAniStep += 10;
                PlayerPanelControl.instance.SetPlayerInfo();
                // InsertHero must run before GetHero_one, because the lookup below uses the
                // sequence number of the hero just inserted.
                InventoryManager.instance.InsertHero( result );
                // The hero sequence is read from hero_data.mhro_sq in the same reply.
                long sq = CMFunction.GetJsonStringToLong( json["hero_data"]["mhro_sq"].ToString().Trim() );
                Page_Gacha.instance.mNewHero = InventoryManager.instance.GetHero_one(sq);
                Page_Gacha.instance.CreateGachaCraneObject();
            }
            else if (json["result"].ToString() == "0")
            {
                //기타 오류
                CallServer_ReLogin();
            }
            else if (json["result"].ToString() == "-11" || json["result"].ToString() == string.Empty)
            {
                //작성오류 
                mObj_InputBox.text = string.Empty;
                // The box is cleared so the user can type a new code. The popup's close goes to
                // Click_ClosePopup, which keeps the page.
                mObj_WarningPopup_ok.ShowPopup(json["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "Click_ClosePopup", string.Empty, string.Empty);
            }
            else if (json["result"].ToString() == "-201") //강제 로그아웃
            {
                // This case reads its text from "msg", not "err".
                ServerCheckPop.instance.ShowPop(json["msg"].ToString().Trim());
            }
            else
            {
                mObj_WarningPopup_ok.ShowPopup(json["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "Click_ClosePopup", string.Empty, string.Empty);
            }
        }
        else
        {
            // The retry action resends through CallServer_CheckEventCode, and cancel leaves the
            // page as it is.
            mObj_ErrorPopup_retrycancel.ShowPopup( CMData.instance.GetText( 92062 ), gameObject, string.Empty, string.Empty, string.Empty, "CallServer_CheckEventCode", "Click_ClosePopup");
        }
    }
    /// <summary>
    /// Shared by the code and referral flows when the server returns result "0".
    /// </summary>
    void CallServer_ReLogin()
    {
        Page_StandBy.instance.Show();
        ServerManager.instance.CallServer_LiteLogin(gameObject, "Receive_ReLogin");
    }
    void Receive_ReLogin()
    {
        Page_StandBy.instance.Hide();

        // Only "code" retries the event-code request. Any other menu name retries the referral
        // request.
        string retryFunc = (mMenuName == "code") ? "CallServer_CheckEventCode" : "CallServer_Recommend";
        mObj_ErrorPopup_retrycancel.ShowPopup( CMData.instance.GetText( 92062 ), gameObject, string.Empty, string.Empty, string.Empty, retryFunc, "Click_ClosePopup" );
    }

    //추천인
    void ShowMenu_Recommend()
    {
		// Builds the referral form, laid out like the code form but with its own text, sizes and
		// positions.
		mIsAni = true;
		
        mObj_PageTitle = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
        mObj_PageTitle.transform.parent = gameObject.transform;
        mObj_PageTitle.transform.localPosition = new Vector3( -750, 395, 0 );

        Obj_PageTitle s_Title = mObj_PageTitle.GetComponent<Obj_PageTitle>();
        s_Title.SetTitle(true, CMData.instance.GetText(90097), gameObject, "GoTitle");

        mObjListParent = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
        mObjListParent.transform.parent = gameObject.transform;
        mObjListParent.transform.localPosition = new Vector3( 750, 0, 0 );

        UIPanel s_Panel = mObjListParent.GetComponent<UIPanel>();
        s_Panel.clipRange = new Vector4( 0, 0, 750, 1280 );

        GameObject o_bg = (GameObject)GameObject.Instantiate(Resources.Load("UI_OBJ/ObjSliceSprite_BG2Atlas", typeof(GameObject)));
        o_bg.transform.parent = mObjListParent.transform;
        o_bg.transform.localPosition = new Vector3(0, 937 - 732, 5);
        o_bg.transform.localScale = new Vector3(720, 520, 1);

        UISlicedSprite s_bg = o_bg.GetComponent<UISlicedSprite>();
        s_bg.spriteName = "popup_bg";
        s_bg.pivot = UIWidget.Pivot.Top;

        MultiLanguageLabel mLabel_Line = (MultiLanguageLabel)GameObject.Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
        mLabel_Line.transform.parent = mObjListParent.transform;
        mLabel_Line.transform.localPosition = new Vector3( 0, 80, -1 );
        mLabel_Line.SetFontSize(32);
        mLabel_Line.SetWidth(600);

        // Two texts are joined with a space, then formatted with the player's nickname as argument
        // 0.
        string temptext = CMData.instance.GetText(92139) + " " + CMData.instance.GetText(92140);

        temptext = string.Format(temptext, CMData.instance.mPlayerInfo.m_sNickName);

        mLabel_Line.SetText_String(temptext);

        //input
        mObj_InputBox = (UIInput)GameObject.Instantiate(Resources.Load("UI_OBJ/InputBox", typeof(UIInput)));
        mObj_InputBox.transform.parent = mObjListParent.transform;
        mObj_InputBox.transform.localPosition = new Vector3(-299 + 7, -160 + 75, -1);

        Controller_Button s_ControllBTN1 = (Controller_Button)GameObject.Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
        s_ControllBTN1.transform.parent = mObjListParent.transform;
        s_ControllBTN1.transform.localPosition = new Vector3(190, -160 + 73, -1);
        s_ControllBTN1.SetButtonFunction(gameObject, "Click_RecommendCheck", string.Empty, string.Empty, string.Empty);
        s_ControllBTN1.SetLabelFontSize(32);
        s_ControllBTN1.SetButtonInfo( CMData.instance.GetText( 91001 ), 224, 90, false, "popup_btn_on", "popup_btn_over", "popup_btn_on");

        Controller_Button s_ControllBTN2 = (Controller_Button)GameObject.Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
        s_ControllBTN2.transform.parent = mObjListParent.transform;
        s_ControllBTN2.transform.localPosition = new Vector3(0, -210, -1);
        s_ControllBTN2.SetLabelFontSize(32);
        s_ControllBTN2.SetButtonFunction(gameObject, "GoTitle", string.Empty, string.Empty, string.Empty);
        s_ControllBTN2.SetButtonInfo( CMData.instance.GetText( 91005 ), 224, 90, false, "popup_btn_on", "popup_btn_over", "popup_btn_on" );

        SeaneInOutAni(true);
    }
    void Click_RecommendCheck()
    {
        if (mObj_InputBox.text != string.Empty)
        {
            CallServer_Recommend();
        }
    }
    /// <summary>
    /// Reads the box at call time, so a retry from a popup sends its current contents.
    /// </summary>
    void CallServer_Recommend()
    {
        if (misServerCall)
            return;

        misServerCall = true;
        Page_StandBy.instance.Show();
        string code = mObj_InputBox.text;
        // The reply arrives in Receive_Recommend by name.
        ServerManager.instance.SCall_Recommend(code, gameObject, "Receive_Recommend");
    }
    /// <summary>
    /// Handles the referral reply with the same result codes as Receive_CheckEventCode. Only the
    /// success branch differs.
    /// </summary>
    void Receive_Recommend(string result)
    {
        misServerCall = false;
        Page_StandBy.instance.Hide();
        Debug.Log("Receive_CheckEventCode -> " + result);
        if (result != string.Empty)
        {
            JsonData json = JsonMapper.ToObject(result);
            if (json["result"].ToString() == "1")
            {
                // On success the player is flagged as referred. The popup's OK returns to the
                // title.
                CMData.instance.mPlayerInfo.m_isRecomm = true;

                string temptext = string.Format( CMData.instance.GetText(92074), CMData.instance.GetText(90048) );
                temptext = temptext + "\n" + CMData.instance.GetText(92075);

                mObj_WarningPopup_ok.ShowPopup(temptext, gameObject, string.Empty, string.Empty, "GoTitle", string.Empty, string.Empty);

                // The new-mail count is raised locally and the main buttons refreshed, without
                // fetching mail again.
                CMData.instance.mNewMailCount++;
                PageManager.instance.Refresh_MainBtnInfo();
            }
            else if (json["result"].ToString() == "0")
            {
                //기타 오류
                CallServer_ReLogin();
            }
            else if (json["result"].ToString() == "-11" || json["result"].ToString() == string.Empty)
            {
                //작성오류 
                mObj_InputBox.text = string.Empty;
                mObj_WarningPopup_ok.ShowPopup(json["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "Click_ClosePopup", string.Empty, string.Empty);
            }
            else if (json["result"].ToString() == "-201") //강제 로그아웃
            {
                ServerCheckPop.instance.ShowPop(json["msg"].ToString().Trim());
            }
            else
            {
                mObj_WarningPopup_ok.ShowPopup(json["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "Click_ClosePopup", string.Empty, string.Empty);
            }
        }
        else
        {
            // The retry action resends through CallServer_Recommend with whatever the box holds.
            mObj_ErrorPopup_retrycancel.ShowPopup( CMData.instance.GetText( 92062 ), gameObject, string.Empty, string.Empty, string.Empty, "CallServer_Recommend", "Click_ClosePopup");
        }
    }
}
