/*
 * Fills in a hero thumbnail in one pass. It picks an atlas from the hero ID, sets the sprite name,
 * applies a size and scale fitted to that sprite, and tints the frame by the hero's attribute
 * code. SetThumbnailInfo calls SettingAttributeColor last, so mCharImg, mCharScale and mFrame must
 * all be assigned before it runs.
 */
using UnityEngine;
public class CharThumbnail : MonoBehaviour {
	
	public UITiledSprite 			mCharImg;
	public GameObject 			mCharScale;
	public UISprite				mFrame;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetThumbnailInfo(BoxHeroInfo boxinfo)
	{

		
		string atlasname = string.Empty;

		// Integer division gives the thousands group. 1005 gives 1 and the "samplechar" atlas,
		// while 2003 gives 2 and 999 gives 0, and both of those fall to "HeroAtlas".
		int firstMod = boxinfo.mHeroID / 1000;

		if( firstMod == 1 ){
			atlasname = "samplechar";
		}
		else{
			atlasname = 	"HeroAtlas";
		}
		
		Vector3 tilesize = new Vector3(1f,1f, 1f);
		Vector3 TileScale = new Vector3(1.0f,1.0f,1.0f);

		
		
		// Only the ten sprite names below get fitted values. Any other name keeps size and scale
		// at (1,1,1), so a new sprite needs its own branch here to get fitted values.
		if(boxinfo.mSpriteName == "samplechar_01")
		{
			tilesize.x			= 158.0f;
			tilesize.y 			= 155.0f;
			tilesize.z 			= 1.0f;
			
			TileScale.x 		= 0.6728922f;
			TileScale.y 		= 0.6543593f;
			TileScale.z 		= 1.0f;
		}
		else if(boxinfo.mSpriteName == "samplechar_02")
		{
			tilesize.x 			= 134.0f;
			tilesize.y 			= 127.0f;
			tilesize.z 			= 1.0f;
			
			TileScale.x 		= 0.7919839f;
			TileScale.y 		= 0.7998906f;
			TileScale.z 		= 1.0f;
		}
		else if(boxinfo.mSpriteName == "samplechar_03")
		{
			tilesize.x 			= 166.0f;
			tilesize.y 			= 159.0f;
			tilesize.z 			= 1.0f;
			
			TileScale.x 		= 0.6496295f;
			TileScale.y 		= 0.662314f;
			TileScale.z 			= 1.0f;
		}
		else if(boxinfo.mSpriteName == "samplechar_04")
		{
			tilesize.x 			= 156.0f;
			tilesize.y 			= 159.0f;
			tilesize.z 			= 1.0f;
			
			TileScale.x 		= 0.687284f;
			TileScale.y 		= 0.6623144f;
			TileScale.z 			= 1.0f;
		}
		else if(boxinfo.mSpriteName == "samplechar_05")
		{
			tilesize.x 			= 137.0f;
			tilesize.y 			= 139.0f;
			tilesize.z 			= 1.0f;
			
			TileScale.x 		= 0.7873072f;
			TileScale.y 		= 0.7623706f;
			TileScale.z 			= 1.0f;
		}
		else if(boxinfo.mSpriteName == "samplechar_06")
		{
			tilesize.x 			= 109.0f;
			tilesize.y 			= 107.0f;
			tilesize.z 			= 1.0f;
			
			TileScale.x 		= 1.0f;
			TileScale.y 		= 1.0f;
			TileScale.z 			= 1.0f;
		}
		else if(boxinfo.mSpriteName == "samplechar_07")
		{
			tilesize.x 			= 162.0f;
			tilesize.y 			= 168.0f;
			tilesize.z 			= 1.0f;
			
			TileScale.x 		= 0.6746194f;
			TileScale.y		= 0.6247931f;
			TileScale.z 			= 1.0f;
		}
		else if(boxinfo.mSpriteName == "samplechar_08")
		{
			tilesize.x			= 142.0f;
			tilesize.y			= 136.0f;
			tilesize.z			= 1.0f;
			
			TileScale.x		= 0.7623603f;
			TileScale.y		= 0.7873826f;
			TileScale.z 			= 1.0f;	
		}
		else if(boxinfo.mSpriteName == "samplechar_09")
		{
			tilesize.x			= 159.0f;
			tilesize.y 			= 141.0f;
			tilesize.z 			= 1.0f;
			
			TileScale.x		= 0.6872838f;
			TileScale.y		= 0.7498618f;
			TileScale.z 			= 1.0f;	
		}
		else if(boxinfo.mSpriteName == "samplechar_10")
		{
			tilesize.x			= 139.0f;
			tilesize.y 			= 130.0f;
			tilesize.z 			= 1.0f;
			
			TileScale.x		= 0.7872658f;
			TileScale.y		= 0.8249035f;
			TileScale.z 			= 1.0f;	
		}
		
		// The atlas is looked up by name in the scene, as Obj_CharThumbnail does.
		mCharImg.atlas = GameManager.instance.GetAtlasName(atlasname);
		mCharImg.spriteName	= boxinfo.mSpriteName;
		// The two vectors go on different objects: tilesize on the image's own transform,
		// TileScale on mCharScale.
		mCharImg.transform.localScale = tilesize;

		mCharScale.transform.localScale = TileScale;
		SettingAttributeColor( boxinfo.mAttribute );
	}

	void SettingCharImg()
	{
	}

	/// <summary>
	/// Maps a one-letter attribute code to a frame colour given as 0–255 channels. Unknown codes,
	/// empty strings and null all fall to the default tint, because a string switch on null takes
	/// the default case.
	/// </summary>
	void SettingAttributeColor( string attri )
	{
		// 1.화염 F 255 95 52 
		// 2.수중 W 55 243 24
		// 3.대지 T 33 184 255
		// 7.암흑 L 255 191 89
		// 4.시공 D 232 75 250
		float colorset = 255.0f;

		// Dividing by the float 255 turns each channel into Unity's 0–1 range; for example, 95/255
		// ≈ 0.373. With an int divisor the division would truncate each channel to 0 or 1.
		switch( attri )
		{
		case "F":
			mFrame.color = new Color( 255/colorset, 95/colorset, 52/colorset );
			break;
		case "W":
			mFrame.color = new Color( 55/colorset, 243/colorset, 24/colorset);
			break;
		case "T":
			mFrame.color = new Color( 33/colorset, 184/colorset, 255/colorset );
			break;
		case "L":
			mFrame.color = new Color(  255/colorset, 191/colorset, 89/colorset);
			break;
		case "D":
			mFrame.color = new Color(  232/colorset, 75/colorset, 250/colorset);
			break;
		default:
			mFrame.color = new Color( 254/colorset, 134/colorset, 210/colorset );
			break;
		}
	}
	
	
	
}
