/*
 * Confirms a sale of up to six heroes. ShowSellPopup fills six thumbnail slots in list order and
 * sums each hero's m_nSellCost times m_nLV into mSellMoney, then shows that total in formatted
 * text. Yes or No stores a callback name and plays the disappear animation. Its end callback,
 * DisAppearAni_end, deactivates the popup and sends the stored name to the caller.
 */
using UnityEngine;
using System.Collections;

public class Obj_Popup_SellComfirm : MonoBehaviour {
	
	public	Obj_CharThumbnail 		mSellHero_1;
	public	Obj_CharThumbnail 		mSellHero_2;
	public	Obj_CharThumbnail 		mSellHero_3;
	public	Obj_CharThumbnail 		mSellHero_4;
	public	Obj_CharThumbnail 		mSellHero_5;
	public	Obj_CharThumbnail 		mSellHero_6;
	public	MultiLanguageLabel		mlb_SellMoney;
	int							mSellMoney;
	public	Controller_DisAppearAni mObjParant_AppearAni;

	
	GameObject 	mFunctionTarget;
	string 		mFunctionName_Yes;
	string 		mFunctionName_No;
	string 		mReturnFunctionName;
	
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
	
	public void ShowSellPopup(ArrayList	sellherolist, GameObject ftarget, string fname_yes, string fname_no)
	{
		gameObject.SetActiveRecursively(true);
		
		mFunctionTarget = ftarget;
		
		mFunctionName_Yes	= fname_yes;
		mFunctionName_No	= fname_no;
		
		mObjParant_AppearAni.gameObject.animation.Play("Appear_scaleMax1.1");
		
		// Reset on every showing because the component is reused and the total is built by adding
		// to it.
		mSellMoney = 0;
		// Slot n shows list item n-1 only when Count exceeds n-1, and is otherwise cleared with
		// null; items past the sixth are neither shown nor priced. Example: heroes with cost 100
		// at level 3 and cost 50 at level 2 give 300 + 100 = 400, and slots 3–6 are cleared.
		if(sellherolist.Count > 0)
		{
			mSellHero_1.SettingHeroInfo((HeroClass)sellherolist[0], false);
			mSellMoney += (((HeroClass)sellherolist[0]).m_nSellCost * ((HeroClass)sellherolist[0]).m_nLV);
		}
		else
		{
			mSellHero_1.SettingHeroInfo(null, false);
		}
		if(sellherolist.Count > 1)
		{
			mSellHero_2.SettingHeroInfo((HeroClass)sellherolist[1], false);
			mSellMoney += (((HeroClass)sellherolist[1]).m_nSellCost * ((HeroClass)sellherolist[1]).m_nLV);
		}
		else
		{
			mSellHero_2.SettingHeroInfo(null, false);
		}
		if(sellherolist.Count > 2)
		{
			mSellHero_3.SettingHeroInfo((HeroClass)sellherolist[2], false);
			mSellMoney += (((HeroClass)sellherolist[2]).m_nSellCost * ((HeroClass)sellherolist[2]).m_nLV);
		}
		else
		{
			mSellHero_3.SettingHeroInfo(null, false);
		}
		if(sellherolist.Count > 3)
		{
			mSellHero_4.SettingHeroInfo((HeroClass)sellherolist[3], false);
			mSellMoney += (((HeroClass)sellherolist[3]).m_nSellCost * ((HeroClass)sellherolist[3]).m_nLV);
		}
		else
		{
			mSellHero_4.SettingHeroInfo(null, false);
		}
		if(sellherolist.Count > 4)
		{
			mSellHero_5.SettingHeroInfo((HeroClass)sellherolist[4], false);
			mSellMoney += (((HeroClass)sellherolist[4]).m_nSellCost * ((HeroClass)sellherolist[4]).m_nLV);
		}
		else
		{
			mSellHero_5.SettingHeroInfo(null, false);
		}
		if(sellherolist.Count > 5)
		{
			mSellHero_6.SettingHeroInfo((HeroClass)sellherolist[5], false);
			mSellMoney += (((HeroClass)sellherolist[5]).m_nSellCost * ((HeroClass)sellherolist[5]).m_nLV);
		}
		else
		{
			mSellHero_6.SettingHeroInfo(null, false);
		}

		// The total passes through CMFunction.UsrNumericCheck as a string and is then inserted
		// into text 92029.
		string temp = string.Format(CMData.instance.GetText(92029) , CMFunction.UsrNumericCheck(mSellMoney.ToString()));
		
		mlb_SellMoney.SetText_String(temp);
	}
	
	private void ClickYes()
	{
		mObjParant_AppearAni.SetFunctionInfo(gameObject, "DisAppearAni_end", null);
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");

		// A Yes click with a total of 0, from an empty list or zero cost or level, is reported to
		// the caller with the No name.
		if(mSellMoney > 0)
		{
			mReturnFunctionName = mFunctionName_Yes;
		}
		else
		{
			mReturnFunctionName = mFunctionName_No;
		}
	}
	
	private void ClickNo()
	{
		mObjParant_AppearAni.SetFunctionInfo(gameObject, "DisAppearAni_end", null);
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
		
		mReturnFunctionName = mFunctionName_No;
	}
	
	private void DisAppearAni_end()
	{
		gameObject.SetActiveRecursively(false);
		if(mFunctionTarget != null)
		{
			// The name sent here is the one stored by the last Yes or No click.
			mFunctionTarget.SendMessage(mReturnFunctionName);
		}
	}
}
