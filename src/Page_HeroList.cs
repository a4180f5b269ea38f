/*
 * Shows the player's heroes as a scrollable grid of thumbnails and reports taps back to a caller.
 * ShowHeroList fetches the sorted inventory and creates or reuses thumbnails through SetHeroList.
 * It can put a special throw thumbnail at index 0 of mThumbnailObjectList, then lays out the grid
 * and clears the selection; SetSelectableMode then disables thumbnails the current mode forbids. A
 * tap arrives as CallReceive_SelectHeroObject, which sends the hero to the stored callback and,
 * outside "single" mode, toggles it in the numbered selection. Several methods check whether index
 * 0 is the throw thumbnail and shift hero slots by one when it is, and ClickSort cycles the shared
 * sort type, rebuilds the grid and restores selection and selectable mode.
 */
using UnityEngine;
using System.Collections;

public class Page_HeroList : MonoBehaviour
{
    public GameObject mParent_ThumbnailList;
    public Obj_CharThumbnail mCharThumbnail_prefab;
    /// <summary>
    /// Scene thumbnail that ShowHeroList inserts at index 0 of mThumbnailObjectList when asked to;
    /// it is reused between calls and DeleteAllHeroThumbnail takes it out of the list before
    /// destroying the rest.
    /// </summary>
    public Obj_CharThumbnail mObj_ThrowThumbnail;
    /// <summary>
    /// Placeholder hero built in Awake and shown on the throw thumbnail.
    /// </summary>
    private HeroClass mThrowHero;
    private bool mIsObjectInAni = false; 

    public Transform mbtn_Sort;
    public MultiLanguageLabel mbtn_SortTitle;

    public Transform mObj_BottomInfo;

    public GameObject mObj_Help;
    public MultiLanguageLabel mlb_help;

    public MultiLanguageLabel mlb_HoldHeroInfoTxt;

    // 히어로 리스트 불러올때 필요한 변수들..
    private int mMaxPageNum = 0;                                                // 전체 페이지 수
    private bool mIsMoving = false;                                             // 페이지 이동 유무
    private GameObject mFunctionTarget = null;                                  // 호출 함수 받을 오브젝트
    private string mFunctionName;                                               // 완료후 호출 함수 명
    /// <summary>
    /// Only "single" is tested; any other value is handled as multi-select.
    /// </summary>
    private string mListMode;														// 표시모드 (단일선택, 다중선택)
		
    private bool mIsProtectSelectable = false;                                  // 보호석 사용 여부
    /// <summary>
    /// Upper bound for the multi-select list; when it is 0 no hero can be added.
    /// </summary>
    private int mSelectLimitCount = 0;                                          // 선택 가능 수

    private int mNowBoxListCount = 0;                                           // 현재 보유중인 Box List 수
	/// <summary>
	/// Set by ShowHeroList; decides the grid's vertical offset, whether the help box slides in and
	/// which clip range is used.
	/// </summary>
	private bool mIsUseHelp = false;											// 도움말 사용 유무

    /// <summary>
    /// Kept in step with mSelectHeroList: CallReceive_SelectHeroObject adds and removes entries in
    /// both together, and position i shows number i + 1.
    /// </summary>
    private System.Collections.Generic.List<Obj_CharThumbnail> mSelectHeroThumbnailList;		// 선택된 HeroObject 리스트
    /// <summary>
    /// Index 0 may hold mObj_ThrowThumbnail; hero slots then start at index 1.
    /// </summary>
    private System.Collections.Generic.List<Obj_CharThumbnail> mThumbnailObjectList;			// 생성된 HeroObject 리스트
	private System.Collections.Generic.List<HeroClass> mSelectHeroList;									// 선택된 히어로 리스트
   
    private bool mMouseDown = false;                                            // 마우스 다운 여부
    private Vector3 mMouseStartPos = Vector3.zero;                              // 마우스 시작 좌표

    /// <summary>
    /// Last mode and base hero passed to SetSelectableMode, kept so ClickSort can apply them again
    /// after rebuilding.
    /// </summary>
    private int mSelectType = 0;                                                // 영웅 선택 제한 모드
    private long mUnSelect_MSQ = 0;                                             // 리더선정시 기존 리더 사용

    void Awake()
    {
        // The lists are created here so they exist before any public method runs.
        mSelectHeroThumbnailList = new System.Collections.Generic.List<Obj_CharThumbnail>();
        mThumbnailObjectList = new System.Collections.Generic.List<Obj_CharThumbnail>();
        mSelectHeroList = new System.Collections.Generic.List<HeroClass>();

        mThrowHero = new HeroClass();
        mThrowHero.m_nMyHeroSQ = 1;
        mThrowHero.m_sHeroID = "empty";
        mThrowHero.m_UnkownStep = 2;
        // The throw thumbnail routes taps to the same handler as the hero thumbnails and stays
        // hidden here.
        mObj_ThrowThumbnail.SetSelectable(true);
        mObj_ThrowThumbnail.SetSendMessageFunction(this.gameObject, "CallReceive_SelectHeroObject", null);
        mObj_ThrowThumbnail.gameObject.SetActiveRecursively(false);
    }

    // Use this for initialization
    void Start()
    {

    }

    // 갯수에 따른 히어로 썸네일 생성
    private void CreateHeroThumbnail(int count)
    {
        // Only grows the pool: with 20 thumbnails and count 25, five new ones are instantiated
        // under the list parent at its origin; a smaller count creates and removes nothing, and
        // SetThumbnailPosition_All sets positions later.
        if (mThumbnailObjectList.Count < count)
        {
            int createnum = count - mThumbnailObjectList.Count;
            for (int i = 0; i < createnum; i++)
            {
                Obj_CharThumbnail nObj = (Obj_CharThumbnail)Object.Instantiate(mCharThumbnail_prefab);
                nObj.gameObject.transform.parent = mParent_ThumbnailList.transform;
                nObj.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                mThumbnailObjectList.Add(nObj);
            }
        }
    }

    // 히어로 썸네일 위치 조정
    private void SetThumbnailPosition_All(string mode, bool isusehelp)
    {
        Debug.Log("thumblist count : " + mThumbnailObjectList.Count);
        // Every entry is placed by its list index, so the throw thumbnail, when present, takes the
        // first grid cell.
        for (int i = 0; i < mThumbnailObjectList.Count; i++)
        {
            mThumbnailObjectList[i].gameObject.transform.localPosition = GetPos(i, mode, isusehelp);
        }
    }

    private void ClickSort()
    {
        // CM_SortType is a shared static, so the chosen order persists for every list that uses
        // it; it wraps to 0 after CM_SortType_MaxNum.
        CMDefineData.CM_SortType++;
        if (CMDefineData.CM_SortType > CMDefineData.CM_SortType_MaxNum)
            CMDefineData.CM_SortType = 0;

        // Only types 0 to 4 have a title; any other value leaves the previous title.
        switch (CMDefineData.CM_SortType)
        {
            case 0:
                mbtn_SortTitle.SetText_String(CMData.instance.GetText(91015));
                break;
            case 1:
                mbtn_SortTitle.SetText_String(CMData.instance.GetText(91012));
                break;
            case 2:
                mbtn_SortTitle.SetText_String(CMData.instance.GetText(91013));
                break;
            case 3:
                mbtn_SortTitle.SetText_String(CMData.instance.GetText(91014));
                break;
            case 4:
                mbtn_SortTitle.SetText_String(CMData.instance.GetText(91011));
                break;
        }

        // After the rebuild, selection numbers are reapplied by hero SQ and the last selectable
        // mode is restored, because thumbnails may now show different heroes.
        System.Collections.ArrayList herolist = InventoryManager.instance.GetHeroList_Sort();
        
		SetHeroList(herolist);
		RefreshSelect_All();
		SetSelectableMode(mSelectType, mUnSelect_MSQ);
    }

    private Vector3 GetPos(int count, string mode, bool isusehelp)
    {
        // Without the help box the whole grid shifts up by 100.
        int nextmove = 0;
        if (isusehelp)
        {
            nextmove = 0;
        }
        else
        {
            nextmove = 100;
        }

        // Five columns of 140 by 150 starting at (-285, 170): index 7 without help gives X 2, Y 1
        // and the position (-285 + 280, 170 + 100 - 150) = (-5, 120, 0).
        int X = count % 5;							// 140기준.
        int Y = count / 5;
        int width = 140;
        int height = 150;
		Vector3 firstPos		= new Vector3(-285.0f, 170.0f, 0);
        return new Vector3(firstPos.x + (X * width), firstPos.y + nextmove - (Y * height), 0);
    }

    // hero list showing
    // single("single") or multi(multi) or dorp mode (deldefult)  /  filtering  / sort mode
    public void ShowHeroList(string listmode, int selectLimit, bool isprotectselect, bool isUseThrow, bool isUseHelp, int helpTxtID, GameObject ftarget, string fname, object fparam)
    {
        // 히어로 인벤토리 Collection 을 배열화
        System.Collections.ArrayList herolist = InventoryManager.instance.GetHeroList_Sort();
        // SetHeroList runs before the throw thumbnail is added or removed, so it sees the state
        // left by the previous call when deciding whether slot 0 is taken.
        SetHeroList(herolist);
        
        // 응답 받을 함수, 파라메타
        mFunctionTarget		= ftarget;
        mFunctionName 		= fname;

		mListMode			= listmode;

		// The throw thumbnail is parked to the side first; SetThumbnailPosition_All moves it to
		// its grid cell if it stays in the list.
		mObj_ThrowThumbnail.gameObject.transform.localPosition = new Vector3(750.0f, 0, 0);
		if (isUseThrow)
		{
			// Index 0 is read without a count check, so the list must already hold thumbnails;
			// comparing against the throw thumbnail stops repeated calls from inserting it twice.
			if (mThumbnailObjectList[0].Equals(mObj_ThrowThumbnail) == false)
			{
				mObj_ThrowThumbnail.SettingHeroInfo(mThrowHero, false);
				mThumbnailObjectList.Insert(0, mObj_ThrowThumbnail);
			}
		}
		else
		{
			if (mThumbnailObjectList.Count > 0 && mThumbnailObjectList[0].Equals(mObj_ThrowThumbnail) == true)
			{
				mThumbnailObjectList.RemoveAt(0);
                mObj_ThrowThumbnail.gameObject.SetActiveRecursively(false);
			}
		}

        mIsUseHelp = isUseHelp;
        if (mIsUseHelp == true)
        {
            mObj_Help.SetActiveRecursively(true);
            mlb_help.SetText_String(CMData.instance.GetText(helpTxtID));
        }
        else
        {
            mObj_Help.SetActiveRecursively(false);
        }

		// 썸네일 위치 조정
		SetThumbnailPosition_All(listmode, mIsUseHelp);
		// The limit is stored and the old selection cleared after layout, so each call starts with
		// nothing selected.
		mSelectLimitCount	= selectLimit;
        
		// 객체 번호 초기화
		ResetSelectHeroList();
    }

	public void SetSelectableMode( int mode , long baseheroMSQ )
	{
		// All thumbnails are made selectable first so restrictions from a previous mode do not
		// carry over.
		for (int i = 0; i < mThumbnailObjectList.Count; i++)
		{
			mThumbnailObjectList[i].SetSelectable(true);
		}
		
		mSelectType			= mode;
		mUnSelect_MSQ		= baseheroMSQ;
		
		switch (mode)
		{
			case 0:			// 등록모드
				break;
				
			// Level-up mode blocks heroes of the SRC tendency, heroes already at max level and the
			// base hero.
			case 100:			// 레벨업
				for (int i = 0; i < mThumbnailObjectList.Count; i++)
				{
					HeroClass tmp = mThumbnailObjectList[i].GetHeroInfo();
					if(tmp != null)
					{
						if(tmp.m_sTendencyType == CMDefineData.CM_TendencyType_SRC)
							mThumbnailObjectList[i].SetSelectable(false);
						if(tmp.m_nLV == tmp.m_nMaxLV)
							mThumbnailObjectList[i].SetSelectable(false);
						if(baseheroMSQ != 0 && tmp.m_nMyHeroSQ == baseheroMSQ)  // 기존 리더 히어로 는 등록 못하게 검사한다. 
							mThumbnailObjectList[i].SetSelectable(false);
					}
				}
				break;
			// Evolution mode blocks heroes whose m_nEvolutionSQ is 0 and the base hero.
			case 110:			// 진화
				for (int i = 0; i < mThumbnailObjectList.Count; i++)
				{
					HeroClass tmp = mThumbnailObjectList[i].GetHeroInfo();
					if(tmp != null)
					{
						if(tmp.m_nEvolutionSQ == 0)
							mThumbnailObjectList[i].SetSelectable(false);
						if(baseheroMSQ != 0 && tmp.m_nMyHeroSQ == baseheroMSQ)  // 기존 리더 히어로 는 등록 못하게 검사한다. 
							mThumbnailObjectList[i].SetSelectable(false);
					}
				}
				break;
			// Any other mode applies cumulative passes: reserved party heroes and the base hero
			// are blocked first, mode 1 stops there, mode 2 also blocks heroes with m_bBongIn set,
			// and every further value, negatives included, also blocks heroes with any socket
			// filled.
			default:
				// 파티 등록 (1) 이상은 예약된 히어로 차단
				long reserve1MSQ = CMData.instance.GetReservePartyHeroMSQ(1) ;                  // 예약된 히어로 MSQ
				long reserve2MSQ = CMData.instance.GetReservePartyHeroMSQ(2) ;
				long reserve3MSQ = CMData.instance.GetReservePartyHeroMSQ(3) ;
				long reserve4MSQ = CMData.instance.GetReservePartyHeroMSQ(4) ;
				long reserve5MSQ = CMData.instance.GetReservePartyHeroMSQ(5) ;
				for (int i = 0; i < mThumbnailObjectList.Count; i++)
				{
					HeroClass tmp = mThumbnailObjectList[i].GetHeroInfo();
					if(tmp != null )
					{
						// A hero matching any of the five reserved party slots is blocked.
						if(tmp.m_nMyHeroSQ == reserve1MSQ || tmp.m_nMyHeroSQ == reserve2MSQ || tmp.m_nMyHeroSQ == reserve3MSQ || tmp.m_nMyHeroSQ == reserve4MSQ || tmp.m_nMyHeroSQ == reserve5MSQ )
							mThumbnailObjectList[i].SetSelectable(false);
						
						if(baseheroMSQ != 0 && tmp.m_nMyHeroSQ == baseheroMSQ)
						    mThumbnailObjectList[i].SetSelectable(false);
					}
				}
				if (mode == 1)
					break;

				// 봉인 등록 (2) 이상은 봉인된 히어로 차단
				for (int i = 0; i < mThumbnailObjectList.Count; i++)
				{
					HeroClass tmp = mThumbnailObjectList[i].GetHeroInfo();
					if(tmp != null && tmp.m_bBongIn == true )
						mThumbnailObjectList[i].SetSelectable(false);
				}
				if (mode == 2)
					break;

				// 보구 전승 (3) 이상은 소켓이 장착된 히어로 차단
				for (int i = 0; i < mThumbnailObjectList.Count; i++)
				{
					HeroClass tmp = mThumbnailObjectList[i].GetHeroInfo();
					if(tmp != null)
					{
						if(tmp.m_nSocket1_HeroSQ != 0 || tmp.m_nSocket2_HeroSQ != 0 || tmp.m_nSocket3_HeroSQ != 0 || tmp.m_nSocket4_HeroSQ != 0 || tmp.m_nSocket5_HeroSQ != 0  )
							mThumbnailObjectList[i].SetSelectable(false);
					}
				}
				break;
		}
	}
	
    // 페이지 초기화
    private void PageInit()
    {
        // 선택된 객체 정리
        mSelectHeroThumbnailList.Clear();
        // Clears both selection lists without resetting the numbers on the thumbnails, then parks
        // the list, help box and page off screen.
        mSelectHeroList.Clear();
        
        // 위치 정리
        mParent_ThumbnailList.transform.localPosition = new Vector3(750.0f, 0.0f, 0.0f);
        mObj_Help.transform.localPosition = new Vector3(750.0f, mObj_Help.transform.localPosition.y, 0.0f);
        
        gameObject.transform.localPosition = new Vector3(3000.0f, 0.0f, gameObject.transform.localPosition.z);
    }

    private void StartSceneInAni()
    {
        // PageInit runs first, so the selection is emptied each time the page slides in.
        PageInit();
        gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, gameObject.transform.localPosition.z);
        
        // 드래고블 패널 비활성화
        UIDraggablePanel nDraggablePanel = mParent_ThumbnailList.GetComponent<UIDraggablePanel>();
        // Dragging is turned off while the list slides in and turned back on in SceneInAniEnd.
        nDraggablePanel.enabled = false;

        // 썸네일 위치 조정
        mParent_ThumbnailList.transform.localPosition = new Vector3(750.0f, 0.0f, 0.0f);
        // The list slides from x 750 to the origin over CM_PageAniSpeed, ignoring time scale, and
        // SceneInAniEnd runs when it finishes; the help box slides alongside only when it is in
        // use.
        iTween.MoveTo(mParent_ThumbnailList, iTween.Hash("islocal", true, "position", new Vector3(0, 0, 0), "ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none, "oncomplete", "SceneInAniEnd", "oncompletetarget", this.gameObject));
		if(mIsUseHelp == true )
		{
			mObj_Help.transform.localPosition = new Vector3(750.0f, mObj_Help.transform.localPosition.y, 0.0f);
			iTween.MoveTo(mObj_Help, iTween.Hash("islocal", true, "position", new Vector3(0, mObj_Help.transform.localPosition.y, 0), "ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none));
		}
    }

    private void SceneInAniEnd()
    {
        mParent_ThumbnailList.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        UIPanel nPanel = mParent_ThumbnailList.GetComponent<UIPanel>();
		// The clip range (centre x, centre y, width, height) and bottom info depend on the mode:
		// single mode keeps the bottom info at y -438 with a taller window, multi-select raises it
		// to y -293 and shortens the window, and the help box shortens it further in either mode.
		if (mListMode == "single")			// 단일선택
		{
	        if (mIsUseHelp == true)
    	    {
    	        nPanel.clipRange = new Vector4(0, -55, 750, 600);
        	    mObj_BottomInfo.transform.localPosition = new Vector3(-412.1318f, -438, 0);
        	}
        	else
        	{
            	nPanel.clipRange = new Vector4(0, -3, 750, 670);
            	mObj_BottomInfo.transform.localPosition = new Vector3(-412.1318f, -438, 0);
        	}
		}
        else				// 다중선택시
		{
	        if (mIsUseHelp)
    	    {
    	        nPanel.clipRange = new Vector4(0, 6, 750, 500);
    	        mObj_BottomInfo.transform.localPosition = new Vector3(-412.1318f, -293, 0);
			}
        	else
        	{
            	nPanel.clipRange = new Vector4(0, 47, 750, 590);
            	mObj_BottomInfo.transform.localPosition = new Vector3(-412.1318f, -293, 0);
        	}
		}

		UIDraggablePanel nDraggablePanel = mParent_ThumbnailList.GetComponent<UIDraggablePanel>();
        nDraggablePanel.enabled = true;

		// ResetPosition scrolls the re-enabled draggable panel back to its start.
		nDraggablePanel.ResetPosition();
    }

    void StartSceneOutAni()
    {
        // Both tweens slide to x 750 over CM_PageAniSpeed; only the list's completion calls
        // SceneOutAniEnd, and the help box tween runs even when help is hidden.
        iTween.MoveTo(mParent_ThumbnailList, iTween.Hash("islocal", true, "position", new Vector3(750.0f, mParent_ThumbnailList.transform.localPosition.y, mParent_ThumbnailList.transform.localPosition.z), "ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none, "oncomplete", "SceneOutAniEnd", "oncompletetarget", this.gameObject));
        iTween.MoveTo(mObj_Help, iTween.Hash("islocal", true, "position", new Vector3(750.0f, mObj_Help.transform.localPosition.y, 0), "ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none));
    }

    private void SceneOutAniEnd()
    {
        // The page is parked at x 3000 and the whole list deactivated.
        gameObject.transform.localPosition = new Vector3(3000.0f, 0.0f, gameObject.transform.localPosition.z);
        mParent_ThumbnailList.SetActiveRecursively(false);
    }

    public void DeleteAllHeroThumbnail()
    {
        // The throw thumbnail is taken out first so it is not destroyed; every other thumbnail is
        // destroyed and the list emptied.
        if (mThumbnailObjectList.Count > 0 && mThumbnailObjectList[0].Equals(mObj_ThrowThumbnail) == true)
            mThumbnailObjectList.RemoveAt(0);

        for (int i = 0; i < mThumbnailObjectList.Count; i++)
        {
            Object.Destroy(mThumbnailObjectList[i].gameObject);
        }
        mThumbnailObjectList.Clear();
    }

    // 히어로의 총 리스트 처리
    public void SetHeroList(System.Collections.ArrayList herolist)
    {
        // A throw thumbnail left at index 0 by an earlier ShowHeroList call reserves one extra
        // slot.
        bool isthrow = false;
        if (mThumbnailObjectList.Count > 0 && mThumbnailObjectList[0].Equals(mObj_ThrowThumbnail) == true)
            isthrow = true;

        int thumbcount = herolist.Count;
        if (isthrow)
            thumbcount++;
        
        // The pool holds at least m_nMaxHeroInven thumbnails: with a limit of 30 and 25 heroes it
        // grows to 30, and with 31 heroes plus the throw slot it grows to 32.
        if (CMData.instance.mPlayerInfo.m_nMaxHeroInven < thumbcount)
            CreateHeroThumbnail(thumbcount);              // 개수 확인하고
        else
            CreateHeroThumbnail(CMData.instance.mPlayerInfo.m_nMaxHeroInven);

        // Shows "<caption> : now/max" from the inventory's held count and the player's inventory
        // limit.
        mlb_HoldHeroInfoTxt.SetText_String(CMData.instance.GetText(90038) + " : " + InventoryManager.instance.mHoldHeroListCount_Now + "/" + CMData.instance.mPlayerInfo.m_nMaxHeroInven);
        RefreshHeroInfo_All(herolist, isthrow);        // 썸네일별 히어로 정보 셋팅
    }

    // 선택된 히어로 초기화
    public void ResetSelectHeroList()
    {
        for (int i = 0; i < mSelectHeroThumbnailList.Count; i++)
        {
            // -1 clears the number on each selected thumbnail before the lists are emptied.
            mSelectHeroThumbnailList[i].SetSelectNum(-1);
        }
        mSelectHeroThumbnailList.Clear();
        mSelectHeroList.Clear();
    }

    public void SelectHero_Protect(bool isprotect)
    {
        // The protect flag is applied to every selected thumbnail, then both lists are emptied.
        for (int i = 0; i < mSelectHeroThumbnailList.Count; i++)
        {
            mSelectHeroThumbnailList[i].SetProtect(isprotect);
        }
        mSelectHeroThumbnailList.Clear();
        mSelectHeroList.Clear();
    }

    public void RefreshHeroInfo_All(System.Collections.ArrayList herolist, bool isthrow)
    {
        // Hero slots start after the throw thumbnail when it is present.
        int thumbnailfirstPos = 0;
        if (isthrow)
            thumbnailfirstPos++;

        for (int i = 0; i < herolist.Count; i++)
        {
            mThumbnailObjectList[thumbnailfirstPos + i].SettingHeroInfo((HeroClass)herolist[i], false);
            mThumbnailObjectList[thumbnailfirstPos + i].SetSendMessageFunction(this.gameObject, "CallReceive_SelectHeroObject", null);
        }
        // Only when the heroes fit the limit: slots between the hero count and m_nMaxHeroInven get
        // a null hero, and thumbnails past the limit are deactivated.
        if (CMData.instance.mPlayerInfo.m_nMaxHeroInven >= herolist.Count)
        {
            for (int i = herolist.Count; i < CMData.instance.mPlayerInfo.m_nMaxHeroInven; i++)
            {
                mThumbnailObjectList[thumbnailfirstPos + i].SettingHeroInfo(null, false);
                mThumbnailObjectList[thumbnailfirstPos + i].SetSendMessageFunction(this.gameObject, "CallReceive_SelectHeroObject", null);
            }

            if (CMData.instance.mPlayerInfo.m_nMaxHeroInven < mThumbnailObjectList.Count)
            {
                for (int i = CMData.instance.mPlayerInfo.m_nMaxHeroInven; i < mThumbnailObjectList.Count-thumbnailfirstPos; i++)
                {
                    mThumbnailObjectList[thumbnailfirstPos + i].gameObject.SetActiveRecursively(false);
                }
            }
        }
    }

    private void RefreshSelect_All()
    {
        // Rebuilds the thumbnail side of the selection from mSelectHeroList by matching
        // m_nMyHeroSQ and numbers matches in hero-list order; a selected hero no longer in the
        // grid stays in mSelectHeroList but gets no thumbnail.
        mSelectHeroThumbnailList.Clear();
		for (int i = 0; i < mSelectHeroList.Count; i++)
		{
			for (int j = 0; j < mThumbnailObjectList.Count; j++)
			{
				HeroClass tmpHeroInfo = mThumbnailObjectList[j].GetHeroInfo();
                if (tmpHeroInfo != null)
                {
                    if (mSelectHeroList[i].m_nMyHeroSQ == tmpHeroInfo.m_nMyHeroSQ)
                    {
                        mSelectHeroThumbnailList.Add(mThumbnailObjectList[j]);
                        mThumbnailObjectList[j].SetSelectNum(i + 1);
                        break;
                    }
                }    
			}
		}
    }

    void CallReceive_SelectHeroObject(GameObject gObj)
    {
        // Taps are ignored until a callback has been stored.
        if (mFunctionTarget != null && mFunctionName != string.Empty)
        {
            Obj_CharThumbnail nObj = gObj.GetComponent<Obj_CharThumbnail>();
            HeroClass hero = nObj.GetHeroInfo();
            // Slots without a hero are ignored.
            if (hero == null)
                return;
            
            // The callback receives the hero before the selection changes, even when the selection
            // is already full.
            mFunctionTarget.SendMessage(mFunctionName, hero);
            // 단일일 경우는 선택 표시(숫자)하지 않는다
			if (mListMode == "single")
				return;
            
			// 멀티일 경우
            // 예전 선택여부 확인
            bool isReSelect = false;
            // Tapping a hero that is already selected removes it from both lists instead of adding
            // it.
            for (int i = 0; i < mSelectHeroThumbnailList.Count; i++)
            {
                if (mSelectHeroThumbnailList[i].GetHeroInfo().m_nMyHeroSQ == hero.m_nMyHeroSQ)
                {
                    mSelectHeroThumbnailList[i].SetSelectNum(-1);
                    mSelectHeroThumbnailList.RemoveAt(i);
                    isReSelect = true;
                    break;
                }
            }
            if (isReSelect == true)
            {
                for (int i = 0; i < mSelectHeroList.Count; i++)
                {
                    if (mSelectHeroList[i].m_nMyHeroSQ == hero.m_nMyHeroSQ)
                    {
                        mSelectHeroList.RemoveAt(i);
                        break;
                    }
                }
            }
            else
            {
                // 선택된 히어로 리스트에 추가
                if (mSelectHeroThumbnailList.Count < mSelectLimitCount)
                {
                    // New heroes are added only below mSelectLimitCount; a tap over the limit
                    // leaves the selection unchanged.
                    mSelectHeroThumbnailList.Add(nObj);
                    mSelectHeroList.Add(hero);
                }
            }
            
            // Numbers are reassigned from 1 so they stay contiguous: with A, B, C selected and B
            // tapped again, A shows 1 and C shows 2.
            for (int i = 0; i < mSelectHeroThumbnailList.Count; i++)
            {
                mSelectHeroThumbnailList[i].SetSelectNum(i + 1);    
            }
        }
    }
}
