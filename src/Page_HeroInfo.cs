/*
 * Shows a detail page for one hero and hands control back to a caller when the page closes. A
 * caller passes the hero, a callback object and a method name to SettingHero. SettingHero clears
 * the labels, hides the full illustration and asks DownLoadAssetBudle to load the hero's atlas,
 * naming RecvAtlas as the reply. RecvAtlas fills the illustration, stats, skills, EXP gauge, grade
 * images and thumbnail, then starts the fade-in. ClickBack starts the fade-out, and FadeAniEnd
 * runs when a fade finishes: it either places the page at the origin, or destroys the atlas, moves
 * the page away and sends the stored callback message. misServerCall and mPageInOutAniMode are
 * shared between the fade starters and FadeAniEnd, so only one fade runs at a time and its end
 * knows which way it went.
 */
using UnityEngine;

public class Page_HeroInfo : MonoBehaviour
{
	public GameObject mimg_BG;																				// 배경 이미지

	public Obj_CharThumbnail mObj_HeroThumbnail;				// 히어로 오브젝트
	public UISprite mimg_HeroImage_Full;					// 히어로의 전신 일러스트 이미지
	
	public MultiLanguageLabel mlb_HeroName;								// 히어로 이름 
	public MultiLanguageLabel mlb_HeroHP;								// 히어로 체력
	public MultiLanguageLabel mlb_HeroAttackPower;							// 히어로 공격력
	public MultiLanguageLabel mlb_HeroHealPower;							// 히어로 힐량
	public MultiLanguageLabel mlb_HeroCost;								// 히어로 코스트
	public MultiLanguageLabel mlb_HeroMaxLevel;							// 히어로 최대 레벨
	public MultiLanguageLabel mlb_HeroNSkillName;							// 히어로 스킬 이름
	public MultiLanguageLabel mlb_HeroNSkillDescription;					// 히어로 스킬 설명
	public MultiLanguageLabel mlb_HeroNSkillLevel;							// 히어로 스킬 레벨
	public MultiLanguageLabel mlb_HeroNSkillTurn;							// 히어로 스킬 턴
	public MultiLanguageLabel mlb_HeroLSkillName;							// 히어로 리더 스킬 이름
	public MultiLanguageLabel mlb_HeroLSkillDescription;					// 히어로 리더 스킬 설명
	public MultiLanguageLabel mlb_HeroTendencyType;						// 히어로 성향
	public MultiLanguageLabel mlb_HeroLevel;								// 히어로 레벨

	public GameObject mObjParent_Grade;															// 히어로 그레이드 오브젝트
	public GameObject mimg_Grade1;																// 히어로 그레이드 이미지 1
	public GameObject mimg_Grade2;																// 히어로 그레이드 이미지 2
	public GameObject mimg_Grade3;																// 히어로 그레이드 이미지 3
	public GameObject mimg_Grade4;																// 히어로 그레이드 이미지 4
	public GameObject mimg_Grade5;																// 히어로 그레이드 이미지 5
	public GameObject mimg_Grade6;																// 히어로 그레이드 이미지 6
	
	public GaugeBar mEXPGaugeBar;															// 경험치바
	
	public Obj_FadeInOut mObj_FadeInOut;

	public int mnPageStep;								// 페이지의 스텝
	/// <summary>
	/// Either "in" or "out"; set just before a fade starts and read by FadeAniEnd to choose between
	/// showing the page and closing it.
	/// </summary>
	private string mPageInOutAniMode;									// 페이지 등장 / 퇴장 모드

	
	private HeroClass mpHero;											// 히어로 클래스 (기본정보)
	
	private GameObject mFunctionTarget;
	/// <summary>
	/// SettingHero stores this, and FadeAniEnd sends it as a message to mFunctionTarget after the
	/// page closes; it must be non-null whenever mFunctionTarget is set, because FadeAniEnd reads
	/// its Length.
	/// </summary>
	private string mFunctionName;										// 상태창 close 후 호출할 Function
	private object mFunctionParam;										// function 호출 파라메타

	private UIAtlas mHeroAtlas;
	/// <summary>
	/// True while a fade is running; both fade starters return early while it is set, and
	/// FadeAniEnd clears it.
	/// </summary>
	private bool misServerCall;

	private static Page_HeroInfo s_instance = null;

    /// <summary>
    /// Finds the first active Page_HeroInfo in the scene on first use and caches it; when none
    /// exists it returns null without caching, so the next call searches again.
    /// </summary>
    public static Page_HeroInfo instance
	{
		get
		{
			if (s_instance == null)
			{
                s_instance = FindObjectOfType(typeof(Page_HeroInfo)) as Page_HeroInfo;
				if (s_instance == null)
				{
                    Debug.Log("Fail to get ServerManager Manager Instance");
					return null;
				}
			}
			return s_instance;
		}
	}

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Empties the name, stat and skill labels before a new hero loads; the level and tendency
    /// labels are left alone and are overwritten in RecvAtlas.
    /// </summary>
    void Reset()
    {
        mlb_HeroName.SetText_String(string.Empty);
        mlb_HeroHP.SetText_String(string.Empty);
        mlb_HeroAttackPower.SetText_String(string.Empty);
        mlb_HeroHealPower.SetText_String(string.Empty);
        mlb_HeroCost.SetText_String(string.Empty);
        mlb_HeroMaxLevel.SetText_String(string.Empty);
        mlb_HeroNSkillName.SetText_String(string.Empty);
        mlb_HeroNSkillDescription.SetText_String(string.Empty);
        mlb_HeroNSkillLevel.SetText_String(string.Empty);
        mlb_HeroNSkillTurn.SetText_String(string.Empty);
        mlb_HeroLSkillName.SetText_String(string.Empty);
        mlb_HeroLSkillDescription.SetText_String(string.Empty);
    }
	
	/// <summary>
	/// Sets the mode to "out" and runs FadeAniEnd directly, which moves the page off screen without
	/// a fade and, if a callback target is already stored, sends its message.
	/// </summary>
	void PageInit()
	{
		// 페이지 퇴장 상태로 설정
		mPageInOutAniMode	= "out";
		FadeAniEnd();
	}

    // Atlas 받음
    public void RecvAtlas()
    {
        // Reply to the atlas load started in SettingHero; it fetches the loaded atlas from
        // GameManager by the hero's atlas name and fills the page, and with no hero set it only
        // starts the fade-in.
        Debug.Log("hero info base hero : " + mpHero);

        if (mpHero != null)
        {
            Debug.Log("33333333");
            // 영웅 Atlas  
			mHeroAtlas = GameManager.instance.LoadAtlas(mpHero.m_sAtlasName);
            // The full illustration is switched on only when the atlas was found; its sprite is
            // looked up by the hero ID, and the bottom pivot keeps the image anchored at its base
            // while MakePixelPerfect resizes it.
            if (mHeroAtlas != null)
            {
                Debug.Log("hero info atlas is null");
                mimg_HeroImage_Full.pivot = UIWidget.Pivot.Bottom;
                mimg_HeroImage_Full.atlas = mHeroAtlas;
                mimg_HeroImage_Full.spriteName = mpHero.m_sHeroID;
                mimg_HeroImage_Full.MakePixelPerfect();
                mimg_HeroImage_Full.gameObject.SetActiveRecursively(true);
            }
            else
                Debug.Log("hero info atlas is not null");

            // Each stat line is a localized caption looked up by text ID, then " : " and the
            // value, so an HP of 1200 shows as "<caption> : 1200"; the level label is plain "Lv "
            // plus the level.
            mlb_HeroName.SetText_String(CMData.instance.GetText(mpHero.m_nHeroNameSQ));
            mlb_HeroHP.SetText_String(CMData.instance.GetText(91013) + " : " + mpHero.GetHeroHP());
            mlb_HeroAttackPower.SetText_String(CMData.instance.GetText(91012) + " : " + mpHero.GetHeroATK());
            mlb_HeroHealPower.SetText_String(CMData.instance.GetText(91014) + " : " + mpHero.GetHeroREC());
            mlb_HeroCost.SetText_String(CMData.instance.GetText(90013) + " : " + mpHero.m_nCost);
            mlb_HeroLevel.SetText_String("Lv " + mpHero.m_nLV);
            mlb_HeroMaxLevel.SetText_String(CMData.instance.GetText(90011) + " " + mpHero.m_nMaxLV);

            // The tendency line starts with one caption and appends the text for the hero's
            // tendency type; a type matching none of the five constants leaves only the caption.
            string strTemp = CMData.instance.GetText(92153);
            if (mpHero.m_sTendencyType == CMDefineData.CM_TendencyType_ATK)
                strTemp += CMData.instance.GetText(90078);
            else if (mpHero.m_sTendencyType == CMDefineData.CM_TendencyType_HP)
                strTemp += CMData.instance.GetText(90079);
            else if (mpHero.m_sTendencyType == CMDefineData.CM_TendencyType_REC)
                strTemp += CMData.instance.GetText(90080);
            else if (mpHero.m_sTendencyType == CMDefineData.CM_TendencyType_SRC)
                strTemp += CMData.instance.GetText(90081);
            else if (mpHero.m_sTendencyType == CMDefineData.CM_TendencyType_EX)
                strTemp += CMData.instance.GetText(90082);
            mlb_HeroTendencyType.SetText_String(strTemp);


            // 영웅 일반 스킬
            SkillClass pNormalSkill = SkillManager.instance.GetNormalSkill(mpHero.m_nSkillIndex);
            // When the skill index yields no skill, a placeholder text stands in for name and
            // description and the level and turn labels are blanked; the leader skill below
            // follows the same pattern.
            if (pNormalSkill != null)
            {
                mlb_HeroNSkillName.SetText_String(CMData.instance.GetText(90014) + " : " + CMData.instance.GetText(pNormalSkill.m_nSkillNameSQ));
                mlb_HeroNSkillDescription.SetText_String(SkillManager.instance.GetSkillContents(mpHero, pNormalSkill));
                mlb_HeroNSkillLevel.SetText_String("Lv " + mpHero.m_nSkillLV);
                mlb_HeroNSkillTurn.SetText_String(CMData.instance.GetText(90026) + " : " + pNormalSkill.m_nSkillTurn);
            }
            else
            {
                mlb_HeroNSkillName.SetText_String(CMData.instance.GetText(90014) + " : " + CMData.instance.GetText(90061));
                mlb_HeroNSkillDescription.SetText_String(CMData.instance.GetText(90061));
                mlb_HeroNSkillLevel.SetText_String(string.Empty);
                mlb_HeroNSkillTurn.SetText_String(string.Empty);
            }

            // 영웅 리더 스킬
            SkillClass pLeaderSkill = SkillManager.instance.GetLeaderSkill(mpHero.m_nLeaderSkillIndex);
            if (pLeaderSkill != null)
            {
                mlb_HeroLSkillName.SetText_String(CMData.instance.GetText(90015) + " : " + CMData.instance.GetText(pLeaderSkill.m_nSkillNameSQ));
                mlb_HeroLSkillDescription.SetText_String(SkillManager.instance.GetLeaderSkillContents(mpHero, pLeaderSkill));
            }
            else
            {
                mlb_HeroLSkillName.SetText_String(CMData.instance.GetText(90015) + " : " + CMData.instance.GetText(90061));
                mlb_HeroLSkillDescription.SetText_String(CMData.instance.GetText(90061));
            }

			Debug.Log("============ hero info ==");
			// 레벨업 경험치 (hmlist[0])
			System.Collections.Generic.List<int> hmlist = InventoryManager.instance.GetLevelUpEXPList(mpHero.m_sLvUpTypeNo , mpHero.m_nLV, mpHero.m_nLV);
			// GetLevelUpEXPList is asked for the range from the current level to the current
			// level, and its first element is used as that level's EXP span; an empty list would
			// throw on the index.
			Debug.Log("Level type : " + mpHero.m_sLvUpTypeNo + ", now level : " + mpHero.m_nLV);
			mEXPGaugeBar.SettingGaugeInfo(hmlist[0], "/", false, null, string.Empty);
			// The gauge shows progress into the level as the span minus the EXP still missing:
			// with a span of 500, m_nMaxExp 2000 and m_nCurrentExp 1700 the value is 500 - 300 =
			// 200 of 500.
			mEXPGaugeBar.SetNowGaugeValue(hmlist[0] - (mpHero.m_nMaxExp - mpHero.m_nCurrentExp));
            mEXPGaugeBar.SetReserveGaugeValue(0);
			ShowGrade(mpHero.m_nClassLV);
		
            // The thumbnail is display only: not selectable, without the black overlay, and with
            // its option contents and info text hidden.
            mObj_HeroThumbnail.SettingHeroInfo(mpHero, false);
            mObj_HeroThumbnail.SetSelectable(false);
            mObj_HeroThumbnail.ShowBlackImgage(false);
            mObj_HeroThumbnail.SetOptionContentsDisable();
            mObj_HeroThumbnail.lb_InfoTxt.gameObject.SetActiveRecursively(false);
        }
    	// The fade-in starts whether or not a hero was set.
    	StartObjectInDirectionAni();
    }

    // 히어로 등록
    public void SettingHero(HeroClass hero, GameObject ftarget, string fname)
    {
        Debug.Log("Call HeroInfo -> SettingHero success");
        // Labels are cleared first so the previous hero's text does not remain while the new atlas
        // loads.
        Reset();

        // hero is dereferenced right away, so it must not be null.
        mpHero = hero;
        Debug.Log("atlas : " + mpHero.m_sAtlasName + ", spritename : " + mpHero.m_sHeroID);
		
		// The callback is only stored here; FadeAniEnd sends fname to ftarget once the page has
		// faded out.
		mFunctionTarget = ftarget;
		mFunctionName = fname;
		
		// Hidden until RecvAtlas assigns the new atlas, so the previous hero's illustration is not
		// seen.
		mimg_HeroImage_Full.gameObject.SetActiveRecursively(false);

        Debug.Log("222222 : " + mpHero.m_sAtlasName);
        Debug.Log("222222 : " + mpHero.m_sAtlasName);
        // The load is requested with this object and the method name RecvAtlas as the reply;
        // nothing else on the page is filled until that reply runs.
        DownLoadAssetBudle.instance.LoadAtlas(mpHero.m_sAtlasName, gameObject, "RecvAtlas");
    }

	////////////////////////////////////////////////////////////////////////////
	// 그레이드

	private void ShowGrade(int grade)
	{
		// The grade group is deactivated, then images 1 through grade are reactivated: grade 3
		// activates images 1 to 3, zero or less activates none, and anything above 6 acts like 6.
		mObjParent_Grade.SetActiveRecursively(false);
		if (grade >= 1)
			mimg_Grade1.SetActiveRecursively(true);
		if (grade >= 2)
			mimg_Grade2.SetActiveRecursively(true);
		if (grade >= 3)
			mimg_Grade3.SetActiveRecursively(true);
		if (grade >= 4)
			mimg_Grade4.SetActiveRecursively(true);
		if (grade >= 5)
			mimg_Grade5.SetActiveRecursively(true);
		if (grade >= 6)
			mimg_Grade6.SetActiveRecursively(true);
	}
    
	////////////////////////////////////////////////////////////////////////////
	// 애니메이션 제어
    
	
	void StartObjectInDirectionAni()
	{
		// 진행중일때는 다시 진행하지 않음.
		if (misServerCall == true)
			return;
		// The flag is set before the fade starts, so further in or out requests are ignored until
		// FadeAniEnd clears it.
		misServerCall 			= true;
		
		
		// FadeAniEnd is named as the completion message and reads this mode to place the page at
		// the origin.
		mPageInOutAniMode 		= "in";
		mObj_FadeInOut.StartFadeIn(gameObject, "FadeAniEnd", null);
    }

	void StartObjectOutDirectionAni()
	{
		// 진행중일때는 다시 진행하지 않음.
		if (misServerCall == true)
			return;
		// Shares the guard with the fade-in, so pressing back while the page is still fading in
		// does nothing.
		misServerCall			= true;
		mPageInOutAniMode 		= "out";
		mObj_FadeInOut.StartFadeIn(gameObject, "FadeAniEnd", null);
	}

	
	/// <summary>
	/// Completion handler for every fade and for PageInit; clearing misServerCall first lets the
	/// next fade start.
	/// </summary>
	void FadeAniEnd()
	{
        // 처리되었으므로, 다시 Active..
        misServerCall				= false;
        
        // In "in" mode the page is placed at the origin, keeping its z; in any other mode the hero
        // atlas is destroyed, the page is parked at (750, 3000) and the stored callback is sent.
        if (mPageInOutAniMode == "in")
        {
            gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, gameObject.transform.localPosition.z);
        }
        else
        {
            // Atlas 삭제
            if(mpHero != null)
                GameManager.instance.DestoryAtlas(mpHero.m_sAtlasName);

            gameObject.transform.localPosition = new Vector3(750.0f, 3000.0f, gameObject.transform.localPosition.z);
            // The message is sent without a parameter, and only when a target was stored and the
            // name is not empty.
            if (mFunctionTarget != null && mFunctionName.Length > 0)
            {
                mFunctionTarget.SendMessage(mFunctionName);
                Debug.Log("Heroinfo function name : " + mFunctionName);
            }
        }
	}

	
	
	
	
	
	////////////////////////////////////////////////////////////////////////////
	// 버튼 동작 제어
	 
	
	void ClickBack()
	{
		// The sound plays even when the fade-out is refused because another fade is running.
		SoundManager.instance.PlaySound("ButtonBack", false);
		StartObjectOutDirectionAni();
	}

	
	void ClickNextHero()
	{
		if (mnPageStep == 1)
		{
			
		}
	}
	
	
}
