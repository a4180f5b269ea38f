/*
 * Fills one shop entry from a ShopClass: the item name, the sprite and the price, with each label
 * copied into its BG twin. Start gives every label the main font and also sets the font and text
 * 91050 on the buy button's children named Text_Item or Text_ItemBG.
 */
using UnityEngine;

public class ShopBtnControl : MonoBehaviour 
{
	public UILabel Text_Cost_valut;
	public UILabel Text_ItemName;
	public UILabel Text_BuyBTN;
	public UILabel Text_Cost_valutBG;
	public UILabel Text_ItemNameBG;
	public UILabel Text_BuyBTNBG;
	public UISprite ItemSpr;
	
	public UIButtonMessage BuyBtn;
	
	void Start ()
	{
		Text_Cost_valut.font = GameManager.instance.MainFont;
		Text_ItemName.font = GameManager.instance.MainFont;
		Text_BuyBTN.font = GameManager.instance.MainFont;
		Text_Cost_valutBG.font = GameManager.instance.MainFont;
		Text_ItemNameBG.font = GameManager.instance.MainFont;
		Text_BuyBTNBG.font = GameManager.instance.MainFont;
		
		foreach(Transform child in BuyBtn.gameObject.transform)
		{
			if(child.name == "Text_Item" || child.name == "Text_ItemBG")
			{
				child.GetComponent<UILabel>().font = GameManager.instance.MainFont;
				child.GetComponent<UILabel>().text = CMData.instance.GetText(91050);
			}
		}
	}
	
	void Update () 
	{
	}
	
	public void SetShopItem(ShopClass shop)
	{
		if(shop.m_nCrystalCount <= 5)
		 {
			ItemSpr.spriteName = "shop_box";
		 }
		else if(shop.m_nCrystalCount < 15)
		 {
			ItemSpr.spriteName = "shop_box";
		 }
		
		if(shop.m_nCrystalCount < 50)
		 {
			ItemSpr.spriteName = "shop_box";
		 }

		ItemSpr.spriteName = "shop_box";

		string m_sNumStr = string.Format(CMData.instance.GetText(90107), shop.m_nCrystalCount.ToString());
		// For 30 crystals, text 90107 is formatted with "30" and appended after text 90048 and a
		// space.
		Text_ItemName.text = CMData.instance.GetText(90048) + " " + m_sNumStr;
		Text_ItemNameBG.text = Text_ItemName.text;
		
		// m_sPrice must be an integer string, otherwise int.Parse throws; "1200" becomes 1200,
		// which goes through GetNumToString and is followed by a space and text 100407.
		int nPR = int.Parse(shop.m_sPrice);
		Text_Cost_valut.font = GameManager.instance.MainFont;
		Text_Cost_valutBG.font = GameManager.instance.MainFont;
		Text_Cost_valut.text = GameManager.instance.GetNumToString(nPR) + " " +CMData.instance.GetText(100407);
		Text_Cost_valutBG.text = Text_Cost_valut.text;
	}
}
