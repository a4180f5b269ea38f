/*
 * Draws one hero slot in a grid and tells a tap from a long press on it. SettingHeroInfo picks one
 * of five looks: an empty slot, an unknown hero, the "empty" placeholder, the "walnut" hero or a
 * normal hero. The isdogam flag switches the top caption between a number and the New or deck
 * status. OnPress starts a press, and Update turns a press held 0.3 s within 10 px into opening
 * the hero info page. A release before that sends the stored message to the target. mHeroInfo and
 * mIsClickPasible are shared state, and SetSelectNum, SetProtect and SetNothing change the badge,
 * caption and overlay after setup.
 */
using UnityEngine;

public class Obj_CharThumbnail : MonoBehaviour
{
	public UISprite img_ThumbnailSpr;
	public UISprite img_ThumbnailBackground;
	public UISprite img_FrontFrameSpr;
	
	public UISprite img_NumBgandLock;
	public UISprite img_black;
	public GameObject img_LevelBg;
	
	public MultiLanguageLabel lb_SelectNum;
	public MultiLanguageLabel lb_Level;
	
	public MultiLanguageLabel lb_InfoTxt;
		
	private GameObject mFunctionTarget;
	private string mFunctionName;	
		
	private HeroClass mHeroInfo;
	
	/// <summary>
	/// This gates both the tap message in OnPress and the dark overlay. It starts false, so a new
	/// thumbnail sends nothing on release until SetSelectable(true) is called.
	/// </summary>
	private bool mIsClickPasible;
	
	private bool mIsMouseDown;
	private Vector3 mMouseStartPos;
	private Camera mMainCamera;
	/// <summary>
	/// Seconds the current press has been held. Update adds to it each frame while mIsMouseDown is
	/// true.
	/// </summary>
	private float mIsMouseDownTime;
	
	void Awake() {
		
	}

	void Update()
	{
		// Long-press handling is skipped entirely when the tap target's object is named "6.ETC".
		if(mFunctionTarget != null && mFunctionTarget.name == "6.ETC")
			return;
		
		if(mIsMouseDown)
		{
			// The press is cancelled once the pointer leaves a 10-pixel box around the start. For
			// example, a start at (100,200) cancels at x 111 or y 189. A cancelled press also
			// fires no tap on release, because OnPress checks mIsMouseDown.
			if(Input.mousePosition.x < mMouseStartPos.x - 10 || Input.mousePosition.x > mMouseStartPos.x + 10 ||
				Input.mousePosition.y < mMouseStartPos.y - 10 || Input.mousePosition.y > mMouseStartPos.y + 10)
			{
				mIsMouseDown = false;
			}
			
			mIsMouseDownTime += Time.deltaTime;
			// Clearing mIsMouseDown once the 0.3 s mark passes means a release after a long press
			// does not also fire the tap message.
			if(mIsMouseDownTime > 0.3f)
			{
				mIsMouseDownTime = 0;
				mIsMouseDown = false;	
				
				// Null slots and unknown heroes (step 0) open nothing on a long press.
				if(mHeroInfo != null && mHeroInfo.m_UnkownStep != 0)
				{	
					// The "GM" id skips the info page but still goes on to clear its New state
					// below.
					if(mHeroInfo.m_sHeroID != "GM")
						PageManager.instance.ShowPage_HeroInfo(mHeroInfo, null, string.Empty);
					
					if (mHeroInfo.m_bNewHero)
					{
						long DeckHero1MSQ = CMData.instance.GetDeckHeroMSQ(1);
						long DeckHero2MSQ = CMData.instance.GetDeckHeroMSQ(2);
						long DeckHero3MSQ = CMData.instance.GetDeckHeroMSQ(3);
						long DeckHero4MSQ = CMData.instance.GetDeckHeroMSQ(4);
						long DeckHero5MSQ = CMData.instance.GetDeckHeroMSQ(5);
						// The caption is hidden only when the hero is in none of the five deck
						// slots. In that case it was showing "New". A deck hero keeps the deck
						// caption that SettingHeroInfo wrote over "New".
						if (mHeroInfo.m_nMyHeroSQ != DeckHero1MSQ &&
							mHeroInfo.m_nMyHeroSQ != DeckHero2MSQ &&
							mHeroInfo.m_nMyHeroSQ != DeckHero3MSQ &&
							mHeroInfo.m_nMyHeroSQ != DeckHero4MSQ &&
							mHeroInfo.m_nMyHeroSQ != DeckHero5MSQ)
						{
							lb_InfoTxt.gameObject.SetActiveRecursively(false);
						}

						// Clears the hero's New mark in the inventory, then refreshes the main
						// button info so the change shows there.
						InventoryManager.instance.ResetNew_OneHero(mHeroInfo.m_nMyHeroSQ);
						PageManager.instance.Refresh_MainBtnInfo();
					}
				}
			}
		}
	}

	/// <summary>
	/// The stored target and name are used in OnPress on release, and the message carries this
	/// thumbnail's GameObject.
	/// </summary>
	public void SetSendMessageFunction(GameObject ftarget, string fname, object fparam = null)
	{
		mFunctionTarget = ftarget;
		mFunctionName = fname;	
	}
	
	public void SetSelectable(bool isselect)
	{
		mIsClickPasible = isselect;						
		// An unselectable slot is dimmed by showing the black overlay.
		img_black.gameObject.SetActiveRecursively(!mIsClickPasible);
	}
	
	public void ShowBlackImgage(bool isUse)
	{
		img_black.gameObject.SetActiveRecursively(isUse);
	}
	
	public void SettingHeroInfo(HeroClass hinfo, bool isdogam)
	{
		// The stored hero is read later by Update, SetSelectNum and GetHeroInfo. The object is
		// activated even for a null hero.
		mHeroInfo = hinfo;
		this.gameObject.active = true;
		
		// EMPTY
		if(hinfo == null)
		{
			// A null hero shows only the empty frame and the background; every overlay and label
			// is hidden.
			string spr_frame = string.Empty;
			spr_frame = "frame_empty";
			img_FrontFrameSpr.spriteName = spr_frame;
			img_FrontFrameSpr.gameObject.SetActiveRecursively(true);
			img_ThumbnailBackground.gameObject.SetActiveRecursively(true);
			
			img_ThumbnailSpr.gameObject.SetActiveRecursively(false);			
			img_NumBgandLock.gameObject.SetActiveRecursively(false);
			img_LevelBg.gameObject.SetActiveRecursively(false);
			lb_SelectNum.gameObject.SetActiveRecursively(false);
			lb_Level.gameObject.SetActiveRecursively(false);
			lb_InfoTxt.gameObject.SetActiveRecursively(false);
			img_black.gameObject.SetActiveRecursively(false);
		}
		// HEROINFO
		else
		{
			string attframeSpriteName = string.Empty;
			attframeSpriteName = "frame_empty";
			// Maps the attribute code to a frame sprite. Any code not listed keeps "frame_empty".
			switch(hinfo.m_sAtt)
			{
				case "F" :
					attframeSpriteName = "frame_fire";
					break;
				case "W" :
					attframeSpriteName = "frame_water";
					break;
				case "T" :
					attframeSpriteName = "frame_tree";
					break;
				case "L" :
					attframeSpriteName = "frame_light";
					break;
				case "D" :
					attframeSpriteName = "frame_dark";
					break;
				case "G" :
					attframeSpriteName = "frame_walnut";
					break;
			}
			img_FrontFrameSpr.spriteName = attframeSpriteName;
			img_FrontFrameSpr.gameObject.SetActiveRecursively(true);
			Debug.Log("Hero unknownStep : " + hinfo.m_UnkownStep + ", heroMSQ : " + hinfo.m_nMyHeroSQ);
			img_ThumbnailBackground.gameObject.SetActiveRecursively(true);
			// Step 0 shows the secret frame with no portrait, level or badge. In collection mode
			// it adds a "No." caption with the search number.
			if(hinfo.m_UnkownStep == 0) // UNKOWN
			{
				
				if(isdogam)
				{			
					lb_InfoTxt.gameObject.transform.localPosition = new Vector3(0, 52, -3);
					lb_InfoTxt.SetText_String("No." + hinfo.m_nSeachNum);
					lb_InfoTxt.SetFontSize(24);
					lb_InfoTxt.gameObject.SetActiveRecursively(true);	
				}
				else {
					lb_InfoTxt.gameObject.SetActiveRecursively(false);
				}
				
				img_ThumbnailSpr.gameObject.SetActiveRecursively(false);			
				
				img_NumBgandLock.gameObject.SetActiveRecursively(false);
				lb_SelectNum.gameObject.SetActiveRecursively(false);
				
				img_LevelBg.gameObject.SetActiveRecursively(false);
				lb_Level.gameObject.SetActiveRecursively(false);
				
				img_black.gameObject.SetActiveRecursively(false);
				
				img_FrontFrameSpr.spriteName = "frame_secret";	
				SetUnKownAlpha(1.0f);
			}
			else
			{		
				// The "empty" placeholder shows a larger centred caption (size 30 at y 0) with
				// text 91024 and no portrait.
				if(hinfo.m_sHeroID == "empty") {
					
					lb_InfoTxt.SetText_String(CMData.instance.GetText(91024));
					lb_InfoTxt.SetFontSize(30);
					lb_InfoTxt.gameObject.transform.localPosition = new Vector3(0, 0, -3);		
					lb_InfoTxt.gameObject.SetActiveRecursively(true);
					Debug.Log("DOGAM NUM : No." + hinfo.m_nSeachNum);
					img_ThumbnailSpr.gameObject.SetActiveRecursively(false);			
					
					img_NumBgandLock.gameObject.SetActiveRecursively(false);
					lb_SelectNum.gameObject.SetActiveRecursively(false);
					
					img_LevelBg.gameObject.SetActiveRecursively(false);
					lb_Level.gameObject.SetActiveRecursively(false);
					
					img_black.gameObject.SetActiveRecursively(false);	
				}
				else {	
					img_ThumbnailSpr.atlas = GameManager.instance.GetAtlasName("ThumbnailAtlas");
					// The sprite name is the hero id plus "_thm", so id "h001" looks up "h001_thm"
					// in the thumbnail atlas.
					img_ThumbnailSpr.spriteName = hinfo.m_sHeroID + "_thm";		
					img_ThumbnailSpr.gameObject.SetActiveRecursively(true);
					
					lb_SelectNum.gameObject.SetActiveRecursively(false);	
						
					// walnut
					if(hinfo.m_sHeroID == "walnut") {
						SetUnKownAlpha(1.0f);
						lb_InfoTxt.gameObject.SetActiveRecursively(false);
						img_NumBgandLock.gameObject.SetActiveRecursively(false);
						img_LevelBg.gameObject.SetActiveRecursively(false);
						lb_Level.gameObject.SetActiveRecursively(false);
						img_black.gameObject.SetActiveRecursively(false);	
					}
					else {
						if(isdogam)
						{
							lb_InfoTxt.gameObject.transform.localPosition = new Vector3(0, 52, -2);
							lb_InfoTxt.SetText_String("No." + hinfo.m_nSeachNum);
							lb_InfoTxt.SetFontSize(24);
							lb_InfoTxt.gameObject.SetActiveRecursively(true);				
							img_black.gameObject.SetActiveRecursively(false);
						}
						else
						{
							// Outside collection mode, the overlay follows whatever SetSelectable
							// last set.
							if(mIsClickPasible)
								img_black.gameObject.SetActiveRecursively(false);
							else
								img_black.gameObject.SetActiveRecursively(true);
						
							if(hinfo.m_bNewHero)
							{
								lb_InfoTxt.SetText_String("New");
								lb_InfoTxt.SetColor_yellow();
								lb_InfoTxt.SetFontSize(24);
								lb_InfoTxt.gameObject.transform.localPosition = new Vector3(0, 52, -2);
								lb_InfoTxt.gameObject.SetActiveRecursively(true);
							}
							else{
								lb_InfoTxt.gameObject.SetActiveRecursively(false);	
							}
							
							// The deck check runs after the New check, so a new hero that sits in
							// a deck slot ends up with the white text 90062 instead of "New".
							long DeckHero1MSQ = CMData.instance.GetDeckHeroMSQ(1);
							long DeckHero2MSQ = CMData.instance.GetDeckHeroMSQ(2);
							long DeckHero3MSQ = CMData.instance.GetDeckHeroMSQ(3);
							long DeckHero4MSQ = CMData.instance.GetDeckHeroMSQ(4);
							long DeckHero5MSQ = CMData.instance.GetDeckHeroMSQ(5);
							
							if (hinfo.m_nMyHeroSQ == DeckHero1MSQ ||
								hinfo.m_nMyHeroSQ == DeckHero2MSQ ||
								hinfo.m_nMyHeroSQ == DeckHero3MSQ ||
								hinfo.m_nMyHeroSQ == DeckHero4MSQ ||
								hinfo.m_nMyHeroSQ == DeckHero5MSQ)
							{
								lb_InfoTxt.SetText_String(CMData.instance.GetText(90062));
								lb_InfoTxt.SetFontSize(24);
								lb_InfoTxt.SetColor_white();
								lb_InfoTxt.gameObject.transform.localPosition = new Vector3(0, 52, -2);
								lb_InfoTxt.gameObject.SetActiveRecursively(true);
							}
						}	
						
						lb_Level.gameObject.SetActiveRecursively(true);
						img_LevelBg.SetActiveRecursively(true);
						
						
						// At max level, text 90011 replaces the number. For example, m_nLV 30 and
						// m_nMaxLV 30 show text 90011, and 29 shows "Lv 29".
						if (hinfo.m_nLV == hinfo.m_nMaxLV)
							lb_Level.SetText_String(CMData.instance.GetText(90011));
						else
							lb_Level.SetText_String("Lv "+hinfo.m_nLV.ToString());					
						
						// A sealed hero gets the seal icon from a swapped atlas with z set to
						// -2.1. The same block is repeated in SetSelectNum and SetProtect, so the
						// three copies must stay alike.
						if(hinfo.m_bBongIn)
						{	
							img_NumBgandLock.atlas = zalvanor.instance.one;
							Vector3 fixpos = img_NumBgandLock.transform.localPosition;
							fixpos.z = -2.1f;
							img_NumBgandLock.transform.localPosition = fixpos;					
							img_NumBgandLock.spriteName = "icon_seal";		
							img_NumBgandLock.gameObject.SetActiveRecursively(true);
						}
						else
						{
							img_NumBgandLock.gameObject.SetActiveRecursively(false);
						}
						
						// Step 1 draws the portrait and frame at 0.6 alpha. Any other nonzero step
						// draws them at full alpha.
						if(hinfo.m_UnkownStep == 1)// REGIST
						{
							SetUnKownAlpha(0.6f);
						}
						else// DETAIL
						{
							SetUnKownAlpha(1.0f);
						}		
					}		
				}
			}
		}	
	}
	
	public void SetUnKownAlpha(float alpha)
	{
		// Only the portrait and the frame change; labels, the badge and the overlay keep their
		// alpha.
		img_ThumbnailSpr.alpha = alpha;
		img_FrontFrameSpr.alpha = alpha;
	}

	public void SetSelectNum(int num)
	{
		// A negative number removes the selection number and restores the seal badge from the
		// stored hero. Zero or more shows the alarm icon with the number, using whatever atlas the
		// badge currently holds.
		if(num < 0)
		{
			if (mHeroInfo != null)
			{
				if(mHeroInfo.m_bBongIn)
				{	
					img_NumBgandLock.atlas = zalvanor.instance.one;
					Vector3 fixpos = img_NumBgandLock.transform.localPosition;
					fixpos.z = -2.1f;
					img_NumBgandLock.transform.localPosition = fixpos;					
					img_NumBgandLock.spriteName = "icon_seal";		
					img_NumBgandLock.gameObject.SetActiveRecursively(true);
				}
				else
				{
					img_NumBgandLock.gameObject.SetActiveRecursively(false);
				}
			}
			else
			{
				img_NumBgandLock.gameObject.SetActiveRecursively(false);
			}
			lb_SelectNum.gameObject.SetActiveRecursively(false);
		}
		else
		{
			img_NumBgandLock.spriteName = "icon_alaram";		
			img_NumBgandLock.gameObject.SetActiveRecursively(true);
			lb_SelectNum.gameObject.SetActiveRecursively(true);
			lb_SelectNum.SetText_String(num.ToString());
		}
	}
	
	public void SetProtect(bool isprotect)
	{
		// SetSelectNum(-1) first clears the number and applies the hero's own seal. The isprotect
		// flag then decides the badge, so passing false hides it even for a sealed hero.
		SetSelectNum(-1);
		if(isprotect)
		{
			img_NumBgandLock.atlas = zalvanor.instance.one;
			Vector3 fixpos = img_NumBgandLock.transform.localPosition;
			fixpos.z = -2.1f;
			img_NumBgandLock.transform.localPosition = fixpos;					
			img_NumBgandLock.spriteName = "icon_seal";		
			img_NumBgandLock.gameObject.SetActiveRecursively(true);
		}
		else
		{
			img_NumBgandLock.gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Marks the slot as unavailable: it dims the slot, hides the level and shows text 90061 in red
	/// low on the slot. It does not change mIsClickPasible.
	/// </summary>
	public void SetNothing()
	{
		lb_Level.gameObject.SetActiveRecursively(false);
		img_LevelBg.SetActiveRecursively(false);		
		img_black.gameObject.SetActiveRecursively(true);
		lb_InfoTxt.SetText_String(CMData.instance.GetText(90061));//없음
		lb_InfoTxt.SetFontSize(24);
		lb_InfoTxt.SetColor_red();
		lb_InfoTxt.gameObject.transform.localPosition = new Vector3(-27, -38, -10);
		lb_InfoTxt.gameObject.SetActiveRecursively(true);
	}
	
	public void SetOptionContentsDisable()
	{
		img_NumBgandLock.gameObject.SetActiveRecursively(false);
		lb_SelectNum.gameObject.SetActiveRecursively(false);
	}
	
	public HeroClass GetHeroInfo()
	{
		return mHeroInfo;
	}
		
	void OnPress(bool isPressed)
	{
		// Every press plays the click sound and restarts the move box and the timer used by
		// Update.
		if(isPressed) {
			mIsMouseDown = true;
			mMouseStartPos = Input.mousePosition;
			mIsMouseDownTime = 0;		
			SoundManager.instance.PlaySound("ClickNormal", false);
		}
		else
		{
			// The tap fires only if the slot is selectable, the press is still valid (not moved
			// and not long-pressed) and a target is set.
			if(mIsClickPasible && mIsMouseDown && mFunctionTarget != null && mFunctionName != string.Empty)
				mFunctionTarget.SendMessage(mFunctionName, gameObject);

			mIsMouseDown = false;
		}
	}
	public void Delete_Object()
	{
		// Destroys the whole thumbnail GameObject, not just this component.
		Destroy(gameObject);
	}
}
