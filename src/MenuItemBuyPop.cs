/*
 * Singleton confirmation popup for a crystal purchase. ShowPop looks up a shop item by charge
 * number, fills the message and price labels, and brings the popup to X 0 with the appear
 * animation. Yes calls zalvanor.JogetPlayerInfo and ShopCrystalBuyControl.SetItemSetting, then
 * closes. No only closes. Both close paths start the disappear animation and park the popup at
 * WaitUIPosX after 0.4 s.
 */
using UnityEngine;
using System;

public class MenuItemBuyPop : MonoBehaviour {
	
	public static MenuItemBuyPop s_instance = null;
	
	public bool  m_bShow = false;
	
	public GameObject MainAni;
	
	public UILabel Contents = null;
	public UILabel ContentsBG = null;
	
	public UILabel PriceText = null;
	public UILabel PriceTextBG = null;
	
	public float WaitUIPosX = 750.0f;
	
	/// <summary>
	/// Found lazily with FindObjectOfType. If none exists, the failure is logged and null is
	/// returned, and the search repeats on the next access.
	/// </summary>
	public static MenuItemBuyPop instance
	{
		get 
		{
			if( null == s_instance ) {
				s_instance = FindObjectOfType(typeof(MenuItemBuyPop)) as MenuItemBuyPop; 
				
				if( null == s_instance ) {
					Debug.Log( "Fail to get MenuItemBuyPop Manager Instance" );
					
				}
			}
			
			return s_instance;
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void ClickNoBTN() 
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		Invoke("HidePop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	public void ClickYesBTN() 
	{
		zalvanor.instance.JogetPlayerInfo ();
		ShopCrystalBuyControl.instance.SetItemSetting();
		
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		Invoke("HidePop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	public void ShowPop(string sChargeNo)
	{		
		ShopClass sItem = ShopManager.instance.GetShopItem(sChargeNo);
		
		string crystalstr =  string.Format(CMData.instance.GetText(90107), sItem.m_nCrystalCount.ToString());
		string currentstr = CMData.instance.GetText(90048) + " " + crystalstr;			
		string str = string.Format(CMData.instance.GetText(92015), currentstr);			
		
		// Any "[r]" markers are stripped from the formatted text before it is shown.
		Contents.text = str.Replace("[r]", string.Empty);
		ContentsBG.text = str.Replace("[r]", string.Empty);
		
		// int.Parse throws a FormatException if m_sPrice is not a plain integer such as "1200".
		int nPrice = int.Parse(sItem.m_sPrice);
		
		PriceText.text = CMData.instance.GetText(100408) + GameManager.instance.GetNumToString(nPrice) + CMData.instance.GetText(100407);
		PriceTextBG.text = PriceText.text;
		
		m_bShow = true;
		gameObject.transform.position = new Vector3(0.0f, gameObject.transform.position.y, gameObject.transform.position.z);
		MainAni.animation.Play("Appear_scaleMax1.1");
	}
	
	/// <summary>
	/// Moves the popup at once with no animation; the button handlers reach it by name through
	/// Invoke after starting the animation.
	/// </summary>
	public void HidePop()
	{
		m_bShow = false;
		gameObject.transform.position = new Vector3(WaitUIPosX, gameObject.transform.position.y, gameObject.transform.position.z);
	}
}
