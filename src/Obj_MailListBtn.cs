using UnityEngine;
using MailMethod;

/// <summary>
/// 메일 및 친구 버튼셋팅 클래스
/// </summary>
public class Obj_MailListBtn : MonoBehaviour {
    /// <summary>
    /// Each list entry forwards its button clicks by SendMessage to the object passed to
    /// SettingMailListButton, always with this entry's GameObject as the argument, so the receiver
    /// reads the mail fields through the getters below.
    /// </summary>
    public	Obj_CharThumbnail	mFriendLeaderThumb;			//유저리더 썸네일
    public	UIButtonMessage		mbtn_1;						//왼쪽버튼
    public 	MultiLanguageLabel	mlb_btn1;

    public	UIButtonMessage		mbtn_2;						// 오른쪽버튼
    public	MultiLanguageLabel	mlb_btn2;

	public	MultiLanguageLabel	mlb_FriendNickName;		// 닉네임
	public	MultiLanguageLabel	mlb_FriendRank;			// 등급 표시
	public	MultiLanguageLabel	mlb_HelpCount;			// 도와주기 카운트

	GameObject			mFunctionTarget;
	string				mFunctionName;
	object				mFunctionParam;

    int			mbtn_Listindex;				// 리스트 인덱스 번호   

	private	int			mMailSQ;					// 메일 시퀀스
	private	string		ms_MailTitle;			// 메일제목
	private	string		ms_MailContents;		// 메일 내용
	private	string		ms_MailType;				// 메일 구분, A : 관리자, N : 일반
	private	string		ms_SendType;	    	// 보낸사람 그룹(N:일반, T:선물, F:친구)
	private	int			mn_RewardGold;			// 선물 골드
	private	int			mn_RewardCrystal;		// 선물 크리스탈
	private	int			mn_RewardHonorPoint;	// 선물 명예포인트

	private	string		mUserMemCD;				// 객체의 멤버코드
	private	string		mUserNickName;			// 객체의 닉네임
    private int			mUserLevel;				// 객체의 레벨
	private	string		mReceiveDate;			// 수신일시

	bool	bChangeOnceClickAccept = true;			//친구신청 수락 두번 클릭 체크
	
	/// <summary>
	/// Use this for initialization
	/// </summary>
	private void Start() 
	{
			
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	private void Update() 
	{
			
	}

	#region 유저정보및 리스트 버튼관련 수치 접근자
	public int GetBtnIndex()
	{
		return mbtn_Listindex;
	}

	public int GetMailSQ()
	{
		return mMailSQ;
	}

	public string GetMailType()
	{
		return ms_MailType;
	}

	public string GetMailSendType()
	{
		return ms_SendType;
	}

	public string GetMailTitle()
	{
		return ms_MailTitle;
	}

	public string GetMailContents()
	{
		return ms_MailContents;
	}

	public int GetRewardGold()
	{
		return mn_RewardGold;
	}

	public int GetRewardCrystal()
	{
		return mn_RewardCrystal;
	}

	public int GetRewardHonorPoint()
	{
		return mn_RewardHonorPoint;
	}

	public string GetUserMemCD()
	{
		return mUserMemCD;
	}

	public string GetUserNickName()
	{
		return mUserNickName;
	}

	public int GetUserLevel()
	{
		return mUserLevel;
	}

    public  HeroClass GetUserLeaderHeroClass()
    {
		// Returns whatever hero was last given to the thumbnail; for an "A" mail that is the GM
		// placeholder, not a real leader.
		return mFriendLeaderThumb.GetHeroInfo();
    }

	public string GetReceiveDate()
	{
		return mReceiveDate;
	}
    #endregion	

	/// <summary>
	/// 메일 항목을 설정한다.
	/// </summary>
	public void SettingMailListButton(int btnindex, Mail maildata,GameObject ftarget)
	{
        // The target must be set before any click, since every Click handler does nothing while it
        // is null.
        mFunctionTarget		= ftarget;

		mbtn_Listindex		= btnindex;
		mUserMemCD			= maildata.mSend_Mem_CD;
		mMailSQ				= maildata.mMail_SQ;
		mUserNickName		= maildata.mSend_Mem_Nnm;
		mlb_FriendNickName.SetText_String(mUserNickName);

		ms_MailType		= maildata.mMail_Type;
		ms_SendType		= maildata.mSend_Type;
		ms_MailTitle		= maildata.mMail_Subject;
		ms_MailContents	= maildata.mMail_Content;

		// This prefixed date is shown only briefly: it is overwritten below with the bare receive
		// date, so GetReceiveDate returns the unprefixed value.
		mReceiveDate		= CMData.instance.GetText(90053)+":"+maildata.mMailReceiveDTTM;
		mlb_HelpCount.SetText_String(mReceiveDate);

		mn_RewardGold		= maildata.mGift_Gold;
		mn_RewardCrystal	= maildata.mGift_Crystal;
		mn_RewardHonorPoint	= maildata.mGift_Point;

		string	buttonLeft = string.Empty;
		string	buttonRight = string.Empty;

		// Cleared first so an "A" mail, or a reused entry, never keeps an old level text; only the
		// "N" branch writes it again.
		mlb_FriendRank.SetText_String(string.Empty);				// 일반 친구정보(등급 표시정보 비움)
		if(ms_MailType == "N")
		{
			// The hero record is rebuilt from the mail's leader fields, so the thumbnail shows the
			// sender's current stats rather than stored defaults.
			HeroClass	tempHero = InventoryManager.instance.DBLoad_VirtualHero_One(maildata.mLeader_HRO_SQ);

			tempHero.m_nLV= maildata.mLeader_Curr_Lv;
			tempHero.m_nMaxExp= maildata.mLeader_Max_Exp;
			tempHero.m_nCurrentExp= maildata.mLeader_Curr_Exp;
			tempHero.m_nHP= maildata.mLeader_Curr_HP;
			tempHero.m_nATK= maildata.mLeader_Curr_ATK;
			tempHero.m_nRecup= maildata.mLeader_Curr_Heal;
			tempHero.m_nAddHP= maildata.mLeader_Ad_HP;
			tempHero.m_nAddATK= maildata.mLeader_Ad_ATK;
			tempHero.m_nAddRecup= maildata.mLeader_Ad_Heal;
			tempHero.m_nSkillLV= maildata.mLeader_Curr_Skill_lv;;
			tempHero.m_UnkownStep = 2;						// 우선 영혼석은 포함하지 않음

			// Order matters: the hero info is set before SetSelectable so the thumbnail has its
			// index when activated and its blinking stays in sync.
			mFriendLeaderThumb.SettingHeroInfo(tempHero, false);	// 대표카드 세팅 > 활성화 셋팅은 나중에 해줘야 index 가 할당되어 점멸싱크가 맞음.
			mFriendLeaderThumb.SetSelectable(true);
            mFriendLeaderThumb.lb_InfoTxt.gameObject.SetActiveRecursively(false);					// 하단 정보텍스트 숨김!!

			// The level shown is taken from mSend_Mem_Exp_SQ and set only after the thumbnail
			// setup has finished.
			mUserLevel			= maildata.mSend_Mem_Exp_SQ;
			mlb_FriendRank.SetText_String("Lv "+mUserLevel.ToString());				// 세팅이 끝난 후에 등급관련 텍스트 값 할당!

		}
   		else if(ms_MailType == "A")			// 관리자 메일인 경우는 별만 제거하고 처리
		{
			HeroClass	temphero = new HeroClass();
			temphero.CreateGM();				// GM 카드 텍스쳐 보이도록 호출

			mFriendLeaderThumb.SettingHeroInfo(temphero, false);
			mFriendLeaderThumb.SetSelectable(false);								// 선택지점 만 보이도록 설정
            mFriendLeaderThumb.SetOptionContentsDisable();
            mFriendLeaderThumb.img_black.gameObject.SetActiveRecursively(false);	// 관리자 메일에서 검정바탕은 필요없음.
            mFriendLeaderThumb.lb_InfoTxt.gameObject.SetActiveRecursively(false);	// 하단 정보텍스트 숨김!!
		}
		// Replaces the prefixed text set above; the label and getter end up with the raw receive
		// date.
		mReceiveDate		= maildata.mMailReceiveDTTM;
		mlb_HelpCount.SetText_String(mReceiveDate);

		// 함수별 좌, 우버튼 텍스트 변경에 따른 처리
		if(ms_SendType == "N"){						// 일반 메일
			buttonLeft	= "read";
			buttonRight = "delete";
		}
		else if(ms_SendType == "T"){				// 선물 메일
			buttonLeft	= string.Empty;
			buttonRight	= "take";
		}
		else if(ms_SendType == "F"){				// 친구 메일
			buttonLeft 	= "accept";
			buttonRight = "refuse";
		}

		// 좌,우 버튼의 기능을 변경
		if(buttonLeft == string.Empty)
		{
			mbtn_1.gameObject.SetActiveRecursively(false);
		}
		else
		{
			mbtn_1.gameObject.SetActiveRecursively(true);
			// functionName is the method NGUI's UIButtonMessage calls on click, so each case must
			// match one of the private Click methods below by name.
			switch(buttonLeft)
			{
			   	case "write":
					mbtn_1.functionName	= "ClickMailWrite";
					mlb_btn1.SetText_String(CMData.instance.GetText(91031));				// 쓰기
					break;
			   	case "request":
					mbtn_1.functionName	= "ClickFriendRequest";
					mlb_btn1.SetText_String(CMData.instance.GetText(90037));				// 신청
					break;
			   	case "read":
			   		mbtn_1.functionName	= "ClickMailRead";
					mlb_btn1.SetText_String(CMData.instance.GetText(91036));				// 읽기
			   		break;
				case "take":
					mbtn_1.functionName	= "ClickTakeGift";
					mlb_btn1.SetText_String(CMData.instance.GetText(91036));				// 받기
					break;
			   	case "accept":
					mbtn_1.functionName = "ClickAccept";
					mlb_btn1.SetText_String(CMData.instance.GetText(91034));				// 수락
					// Only the left button resets this flag; the right-button "accept" case does
					// not.
					bChangeOnceClickAccept		= true;
					break;
			   	case "refuse":
			   		mbtn_1.functionName	= "ClickFriendRefuse";
					mlb_btn1.SetText_String(CMData.instance.GetText(91035));				// 거절
			   		break;
				case "delete":
					mbtn_1.functionName = "ClickDelete";
			   		mlb_btn1.SetText_String(CMData.instance.GetText(91041));				// 삭제
					break;

			   	default :
			   		break;
			}
		}

		// Same mapping as the left button; the two switches must be kept in step when a new label
		// is added.
		if(buttonRight == string.Empty)
		{
			mbtn_2.gameObject.SetActiveRecursively(false);
		}
		else
		{
			mbtn_2.gameObject.SetActiveRecursively(true);
			switch(buttonRight)
			{
			   	case "write":
					mbtn_2.functionName	= "ClickMailWrite";
					mlb_btn2.SetText_String(CMData.instance.GetText(91031));				// 쓰기
					break;
			   	case "request":
					mbtn_2.functionName	= "ClickFriendRequest";
					mlb_btn2.SetText_String(CMData.instance.GetText(90037));				// 신청
					break;
			   	case "read":
			   		mbtn_2.functionName	= "ClickMailRead";
					mlb_btn2.SetText_String(CMData.instance.GetText(91036));				// 읽기
			   		break;
				case "take":
					mbtn_2.functionName	= "ClickTakeGift";
					mlb_btn2.SetText_String(CMData.instance.GetText(91036));				// 받기
					break;
			   	case "accept":
					mbtn_2.functionName = "ClickAccept";
					mlb_btn2.SetText_String(CMData.instance.GetText(91034));				// 수락
					break;
			   	case "refuse":
			   		mbtn_2.functionName	= "ClickFriendRefuse";
			   		string temp = CMData.instance.GetText(91035);
					mlb_btn2.SetText_String(CMData.instance.GetText(91035));				// 거절
			   		break;
				case "delete":
					mbtn_2.functionName = "ClickDelete";
			   		mlb_btn2.SetText_String(CMData.instance.GetText(91041));				// 삭제
					break;
			   	default :
			   		break;
			}
		}
	}

	/// <summary>
	/// 리스트 버튼 인덱스 갱신
	/// </summary>
	/// <param name="index">새 리스트 인덱스</param>
	public void ChangeIndex(int index) 
	{
		mbtn_Listindex = index;
	}

	/// <summary>친구신청함일 때 상단 m 표시를 해줍니다.</summary>
	/// <param name='val'>
	/// 보여지면 true, 감추면 false
	/// </param>
	public void ShowFriendMark(bool val)
	{
	}

	/// <summary>
	/// 메일 쓰기 누르기
	/// 메일 리스트에서
	/// </summary>
	private void ClickMailWrite()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		if(mFunctionTarget	!= null)
		{
			// The receiver gets this entry's GameObject, not the mail data, and reads the values
			// through the getters.
			mFunctionTarget.SendMessage("MailWrite", this.gameObject);
		}
	}

	/// <summary>
	/// 메일 읽기 누르기
	/// 메일 리스트에서
	/// </summary>
	private void ClickMailRead()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		if(mFunctionTarget	!= null)
		{
			mFunctionTarget.SendMessage("MailRead", this.gameObject);
		}
	}

	/// <summary>
	/// 선물 가져오기
	/// 메일 리스트에서 메일 미리 가져오지 않은 경우
	/// </summary>
	private void ClickTakeGift()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		if(mFunctionTarget	!= null)
		{
			mFunctionTarget.SendMessage("TakeGift", this.gameObject);
		}
	}

	/// <summary>
	/// 친구 요청하기
	/// 네트워크 친구리스트에서 친구리스트에 추가를 요청할 경우
	/// </summary>
	private void ClickFriendRequest()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		if(mFunctionTarget	!= null)
		{
			mFunctionTarget.SendMessage("FriendRequest", this.gameObject);
		}	
	}

	/// <summary>
	/// 친구 요청 거절
	/// 친구 요청목록에서 친구목록에 추가를 거절할 경우
	/// </summary>
	private void ClickFriendRefuse()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		if(mFunctionTarget	!= null)
		{
			mFunctionTarget.SendMessage("FriendRefuse", this.gameObject);
		}
	}

	/// <summary>
	/// 친구 요청 수락
	/// 친구 요청목록에서 친구목록에 추가를 수락할 경우
	/// </summary>
	private void ClickAccept()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		if(mFunctionTarget != null)
		{
			mFunctionTarget.SendMessage("FriendAccept", this.gameObject);
		}
	}

	/// <summary>
	/// 메일 목록에서 메일을 삭제 하는 경우
	/// </summary>
	private void ClickDelete()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		if(mFunctionTarget != null)
		{
			mFunctionTarget.SendMessage("MailDelete", this.gameObject);
		}
	}
}
