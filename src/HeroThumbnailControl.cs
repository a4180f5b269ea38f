/*
 * Fills a hero thumbnail with a sprite from the thumbnail atlas named after the hero ID, a frame
 * picked from the hero's attribute letter, and a level label. The level label shows a fixed text
 * in place of the number once the hero is at max level.
 */
using UnityEngine;

public class HeroThumbnailControl : MonoBehaviour
{
	public UISprite ThumbnailSpr;
	public UISprite FrameSpr;
	public UILabel TextLevel;
	public UILabel TextLevelBG;
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{

	}
	
	public void TestReset()
	{
	}
	
	public void SetThumnail( HeroClass hero )
	{
		ThumbnailSpr.atlas = GameManager.instance.GetAtlasName( "ThumbnailAtlas" );
		// Sprite names are the hero ID plus "_thm", so an ID of H01 looks up H01_thm.
		ThumbnailSpr.spriteName = hero.m_sHeroID + "_thm";
		FrameSpr.spriteName = GetAtt( hero.m_sAtt );
		// Only TextLevel is null-checked, and TextLevelBG is written whenever TextLevel is.
		if( TextLevel != null )
		{
			if( hero.m_nLV >= hero.m_nMaxLV )
			{
				TextLevel.text = CMData.instance.GetText( 90011 );
				TextLevelBG.text = CMData.instance.GetText( 90011 );
			}
			else
			{
				TextLevel.text = "Lv " + hero.m_nLV;
				TextLevelBG.text = TextLevel.text;
			}
		}
	}

	string GetAtt(string sAtt)
	{
		// Any letter other than F, W, T, L or D, and null too, falls back to frame_empty.
		string att = "frame_empty";
        switch (sAtt)
		{
		case "F":
			att = "frame_fire";
			break;
		case "W":
			att = "frame_water";
			break;
		case "T":
			att = "frame_tree";
			break;
		case "L":
			att = "frame_light";
			break;
		case "D":
			att = "frame_dark";
			break;
		}
		return att;
	}
}
