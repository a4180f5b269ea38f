/*
 * Fills one row of a mercenary list from a HeroClass. Start gives all eight labels the game's main
 * font. SetMerc then writes the help count, user level, nickname and hero level into each label
 * and its BG twin, and picks the thumbnail and attribute frame sprites. ClearData only moves the
 * thumbnail back to the origin.
 */
using System.Diagnostics;
using UnityEngine;
using System.Xml.XPath;
using Debug = UnityEngine.Debug;
using LitJson;
using Mono.Data;


public class MercenaryListBTNControl : MonoBehaviour {

	public UILabel HelpCountText;
	public UILabel LevelText;
	public UILabel NickNameText;
	
	public UILabel HelpCountTextBG;
	public UILabel LevelTextBG;
	public UILabel NickNameTextBG;
	
	public UIButtonMessage ThumbnailBTN;
	
	public UILabel HeroLevelText;
	public UILabel HeroLevelTextBG;
	
	public UISprite ThumnailSpr;
	public UISprite FrameBG;
	
	void Start () {
	
		HelpCountText.font = GameManager.instance.MainFont;
		LevelText.font = GameManager.instance.MainFont;
		NickNameText.font = GameManager.instance.MainFont;
		
		HelpCountTextBG.font = GameManager.instance.MainFont;
		LevelTextBG.font = GameManager.instance.MainFont;
		NickNameTextBG.font = GameManager.instance.MainFont;
		
		HeroLevelText.font = GameManager.instance.MainFont;
		HeroLevelTextBG.font = GameManager.instance.MainFont;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetMerc(HeroClass merc)
	{
		// Friend type "O" shows text 90010 in white. Any other type shows text 90009 with the help
		// count, tinted light green (147, 255, 105).
		if(merc.m_sFriendType == "O")
		{
			HelpCountText.text = CMData.instance.GetText(90010);
			HelpCountText.color = new Color(1,1,1,1);
		}
		else
		{
			HelpCountText.text = CMData.instance.GetText(90009)+ " : " + merc.m_nHelpCount.ToString();
			HelpCountText.color = new Color(147.0F/255.0F,1,105.0F/255.0F,1);
		}
		
		HelpCountTextBG.text = HelpCountText.text;

		LevelText.text = "Lv " + merc.m_nUserLevel.ToString();
		LevelTextBG.text = LevelText.text;

		NickNameText.text = merc.m_sFriendName;
		NickNameTextBG.text = NickNameText.text;
		
		// A hero at or above its max level shows text 90011 instead of its level number.
		if(merc.m_nLV >= merc.m_nMaxLV)
		{
			HeroLevelText.text = CMData.instance.GetText(90011);
			HeroLevelTextBG.text = CMData.instance.GetText(90011);
		}
		else
		{
			HeroLevelText.text = "Lv " + merc.m_nLV.ToString();
			HeroLevelTextBG.text = HeroLevelText.text;
		}
		

		ThumnailSpr.atlas = GameManager.instance.GetAtlasName("ThumbnailAtlas");
		// For a hero ID of H1, the sprite looked up in the thumbnail atlas is "H1_thm".
		ThumnailSpr.spriteName =  merc.m_sHeroID+ "_thm";
		FrameBG.spriteName =  GameManager.instance.GetAttFrame(merc.m_sAtt);
	
	}
	public void ClearData()
	{
		// Zeroes x and y but keeps the current z.
		ThumnailSpr.transform.localPosition = new Vector3(0,0,ThumnailSpr.transform.localPosition.z);		
	}
	
}
