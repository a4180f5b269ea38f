/*
 * Holds the menu's six labels and sprites plus an overlay sprite. Start hides the overlay at half
 * alpha, and SetDisable shows it when passed true and hides it when passed false.
 */
using System.Diagnostics;
using UnityEngine;
using System.Xml.XPath;
using Debug = UnityEngine.Debug;
using LitJson;
using Mono.Data;


public class MenuPanelControl : MonoBehaviour {

	public UILabel DungeonLabel;
	public UILabel HeroLabel;
	public UILabel ShopLabel;
	public UILabel GachaLabel;
	public UILabel FriendLabel;
	public UILabel ETCLabel;
	
	public UISprite DungeonSpr;
	public UISprite HeroSpr;
	public UISprite ShopSpr;
	public UISprite GachaSpr;
	public UISprite FriendSpr;
	public UISprite ETCSpr;
	
	public UISlicedSprite DisableSpr;
	
	void Start () {
		// Alpha is set before hiding so the overlay is half transparent whenever SetDisable shows
		// it.
		DisableSpr.alpha = 0.5F;
		DisableSpr.gameObject.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetDisable(bool isResult)
	{
		if(isResult)
		{
			DisableSpr.gameObject.SetActiveRecursively(true);
		}
		else
		{
			DisableSpr.gameObject.SetActiveRecursively(false);
		}
	}
}
