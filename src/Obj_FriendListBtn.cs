/*
 * Fills one friend-list row from a JSON record. It keeps the member code, friend type, nickname,
 * level and help count for the getters, builds a hero from the record's leader stats for the
 * thumbnail, and sets up the action button. The button's functionName names one of the private
 * Click methods. Each of those plays the click sound and sends its own message, with this row's
 * GameObject, to the target passed to SettingFriendListButton. The receiver then reads the row
 * back through the getters. ChangeIndex lets the list renumber rows without filling them again.
 */
using UnityEngine;
using LitJson;

public class Obj_FriendListBtn : MonoBehaviour
{
	public Obj_CharThumbnail mFriendLeaderThumb; //추천 친구 캐릭터 섬네일 버튼.
	
	public UIButtonMessage mbtn_1;
	public MultiLanguageLabel mlb_btn1;
	public UIButtonMessage mbtn_2;
	public MultiLanguageLabel mlb_btn2;
	public MultiLanguageLabel mlb_FriendNickName;
	public MultiLanguageLabel mlb_FriendRank;
	public MultiLanguageLabel mlb_HelpCount;
	public GameObject mimg_iconFriend;
	
	private GameObject mFunctionTarget;
	private string mFunctionName;	
	private object mFunctionParam;	
	/// <summary>
	/// This is the row's position as set by SettingFriendListButton or ChangeIndex, and it is
	/// returned by GetBtnIndex.
	/// </summary>
	private int  mbtn_Listindex;
	
	private string mFriendType;
	private string mUserMemCD;
	private string mUserNickName;
	private int mUserLevel;
	private int mHelpCount;
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	// get, set
	public int GetBtnIndex()
	{
		return mbtn_Listindex;
	}
	
	public string GetFriendType()
	{
		return mFriendType;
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
	
	public HeroClass GetUserLeaderHeroClass()
	{
		return mFriendLeaderThumb.GetHeroInfo();
	}
	
	public int GetHelpCount()
	{
		return mHelpCount;	
	}
	
	public void SettingFriendListButton(int btnindex, JsonData jsontext, GameObject ftarget)
	{
		mFunctionTarget = ftarget;
		
		mbtn_Listindex = btnindex;		
		// Every record needs mem_cd, friend, mem_nnm, mem_exp_sq, hro_sq and the stat keys read
		// below. Only "F" records also need fnd_help_cnt.
		mUserMemCD = jsontext["mem_cd"].ToString().Trim();
		mFriendType = jsontext["friend"].ToString().Trim();
		
		// 표시되는 하트 표시는 친구 리스트에만 해당.
		if (mFriendType == "F")
		{
			// Only type "F" reads the help count, shows it in green after text 90009 and shows the
			// friend icon. Other types show white text 90010, and mHelpCount keeps its earlier
			// value, which is 0 on a fresh row.
			mHelpCount = CMFunction.GetJsonStringToInt(jsontext["fnd_help_cnt"].ToString().Trim());
			mlb_HelpCount.SetText_String(CMData.instance.GetText(90009) + " : " + mHelpCount);
			mlb_HelpCount.SetColor_green();
			mimg_iconFriend.SetActiveRecursively(true);
		}
		else
		{
			mlb_HelpCount.SetText_String(CMData.instance.GetText(90010));
			mlb_HelpCount.SetColor_white();
			mimg_iconFriend.SetActiveRecursively(false);
		}
		
		mUserNickName = jsontext["mem_nnm"].ToString().Trim();
		mlb_FriendNickName.SetText_String( mUserNickName );
		
		// The mem_exp_sq value is shown as the level, so "12" becomes "Lv 12".
		mUserLevel = CMFunction.GetJsonStringToInt(jsontext["mem_exp_sq"].ToString().Trim());
		mlb_FriendRank.SetText_String( "Lv " + mUserLevel.ToString() );
		
		// A hero is loaded from hro_sq and its level, experience and stats are replaced with the
		// record's values.
		HeroClass heroClass = InventoryManager.instance.DBLoad_VirtualHero_One(CMFunction.GetJsonStringToInt(jsontext["hro_sq"].ToString()));
		heroClass.m_nLV = CMFunction.GetJsonStringToInt(jsontext["curr_lv"].ToString());
		heroClass.m_nMaxExp = CMFunction.GetJsonStringToInt(jsontext["max_exp"].ToString());
		heroClass.m_nCurrentExp = CMFunction.GetJsonStringToInt(jsontext["curr_exp"].ToString());
		heroClass.m_nHP = CMFunction.GetJsonStringToInt(jsontext["curr_hp"].ToString());
		heroClass.m_nATK = CMFunction.GetJsonStringToInt(jsontext["curr_atk"].ToString());
		heroClass.m_nRecup = CMFunction.GetJsonStringToInt(jsontext["curr_heal"].ToString());
		heroClass.m_nAddHP = CMFunction.GetJsonStringToInt(jsontext["ad_hp"].ToString());
		heroClass.m_nAddATK = CMFunction.GetJsonStringToInt(jsontext["ad_atk"].ToString());
		heroClass.m_nAddRecup = CMFunction.GetJsonStringToInt(jsontext["ad_heal"].ToString());
		heroClass.m_nSkillLV = CMFunction.GetJsonStringToInt(jsontext["curr_skl_lv"].ToString());
		// Step 2 sends the thumbnail down its detailed branch: portrait, level and full alpha. A
		// long press on it opens the hero info page.
		heroClass.m_UnkownStep = 2;
		mFriendLeaderThumb.SettingHeroInfo(heroClass, false);
		// This order matters. SettingHeroInfo in non-collection mode may show the New or deck
		// caption from the deck lookups. SetSelectable(true) then removes the overlay and enables
		// taps. Hiding the caption last keeps that status off the leader thumbnail.
		mFriendLeaderThumb.SetSelectable(true);
		mFriendLeaderThumb.lb_InfoTxt.gameObject.SetActiveRecursively(false);
		
		
		//여기서 부터 버튼셋팅
		string friendType1 = string.Empty;
		string friendType2 = string.Empty;
		// With these assignments button 1 stays hidden. "F" rows get the delete action on button 2
		// and all other rows get the request action.
		if (mFriendType == "F")
		{
			friendType1 = string.Empty;
			friendType2 = "delete";
		}
		else
		{
			friendType1 = string.Empty;
			friendType2 = "request";
		}
		
		if(friendType1 == string.Empty)
		{
			mbtn_1.gameObject.SetActiveRecursively(false);
		}
		else
		{
			mbtn_1.gameObject.SetActiveRecursively(true);
			switch(friendType1)
			{
			case "write": mbtn_1.functionName = "ClickMailWrite"; mlb_btn1.SetText_String(CMData.instance.GetText(91031)); break;
			case "request": mbtn_1.functionName = "ClickFriendRequest"; mlb_btn1.SetText_String(CMData.instance.GetText(90037)); break;
			case "read": mbtn_1.functionName = "ClickMailRead"; mlb_btn1.SetText_String(CMData.instance.GetText(91036)); break;
			case "accept": mbtn_1.functionName = "ClickAccept"; mlb_btn1.SetText_String(CMData.instance.GetText(91034)); break;
			case "refuse": mbtn_1.functionName = "ClickFriendRefuse"; mlb_btn1.SetText_String(CMData.instance.GetText(91035)); break;
			case "delete": mbtn_1.functionName = "ClickDelete"; mlb_btn1.SetText_String(CMData.instance.GetText(91041)); break;
			}
		}
		
		if(friendType2 == string.Empty)
		{
			mbtn_2.gameObject.SetActiveRecursively(false);
		}
		else
		{
			mbtn_2.gameObject.SetActiveRecursively(true);			
			// Each case sets the message that button 2 sends and its label text id. The message
			// names match the Click methods below.
			switch(friendType2)
			{
			case "write": mbtn_2.functionName = "ClickMailWrite"; mlb_btn2.SetText_String(CMData.instance.GetText(91031)); break;
			case "request": mbtn_2.functionName = "ClickFriendRequest"; mlb_btn2.SetText_String(CMData.instance.GetText(90037)); break;
			case "read": mbtn_2.functionName = "ClickMailRead"; mlb_btn2.SetText_String(CMData.instance.GetText(91036)); break;
			case "accept": mbtn_2.functionName = "ClickAccept"; mlb_btn2.SetText_String(CMData.instance.GetText(91034)); break;
			case "refuse": mbtn_2.functionName = "ClickFriendRefuse"; mlb_btn2.SetText_String(CMData.instance.GetText(91035)); break;
			case "delete": mbtn_2.functionName = "ClickDelete"; mlb_btn2.SetText_String(CMData.instance.GetText(91041)); break;
			}			
		}			
	}
	
	public void ChangeIndex(int index)
	{
		// Only the index returned by GetBtnIndex changes; the row's data and buttons stay as they
		// are.
		mbtn_Listindex = index;
	}
	
	public void ShowFriendMark(bool val)
	{	
	}
	
	private void ClickMailWrite()
	{
		// The click sound plays even when no target is set; only the message is skipped.
		SoundManager.instance.PlaySound("ClickNormal", false);
		if(mFunctionTarget != null)
			mFunctionTarget.SendMessage("MailWrite", this.gameObject);
	}
	
	private void ClickMailRead()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		if(mFunctionTarget != null)
			mFunctionTarget.SendMessage("MailRead", this.gameObject);
	}
	
	private void ClickFriendRequest()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		if(mFunctionTarget != null)
			mFunctionTarget.SendMessage("FriendRequest", this.gameObject);
	}
	
	private void ClickFriendRefuse()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		if(mFunctionTarget != null)
			mFunctionTarget.SendMessage("FriendRefuse", this.gameObject);
	}
	
	private void ClickAccept()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		if(mFunctionTarget != null)
			mFunctionTarget.SendMessage("FriendAccept", this.gameObject);
	}
	
	private void ClickDelete()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		if(mFunctionTarget != null)
			mFunctionTarget.SendMessage("FriendDelete", this.gameObject);
	}
}
