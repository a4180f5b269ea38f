/*
 * Builds and runs a sliding menu page: a title bar plus a vertical column of buttons, either the
 * hero menu (five buttons) or the shop menu (three buttons). Each button reports its click back
 * here by method name, and that handler stores a menu name through SetMenu. ChangePage then either
 * plays the slide-out animation first or, if no title is showing, opens the chosen page on another
 * singleton or rebuilds this menu. The title and list objects are created anew on each show and
 * destroyed before the next page opens, with mIsAni tracking whether a tween is still running.
 */
using UnityEngine;
using System.Collections;

public class Page_CommonMenuBtnList : MonoBehaviour {
	
	private static Page_CommonMenuBtnList s_instance = null;
	/// <summary>
	/// Lazy singleton: the first access searches the scene and caches the result; if no instance
	/// exists it logs and returns null, and the next access searches again.
	/// </summary>
	public  static Page_CommonMenuBtnList instance
	{
		get
		{
			if (s_instance == null) {
				s_instance = FindObjectOfType(typeof(Page_CommonMenuBtnList)) as Page_CommonMenuBtnList;
				if (s_instance == null) {
					Debug.Log("Fail to get ServerManager Manager Instance");
					return null;
				}
			}
			return s_instance;
		}
	}
	
	public GameObject mObjListParent;
	public GameObject mObj_PageTitle;
	
	/// <summary>
	/// Buttons from the current Show*Menu call in creation order; the index sets each button's
	/// tween delay, and the list is cleared whenever mObjListParent is destroyed.
	/// </summary>
	private ArrayList mBtnObjectList = null;
	
	private bool mIsMoveAni = false;
	/// <summary>
	/// 0 when sliding in, 750 when sliding out; the title uses the negated value, so it leaves to
	/// the left while buttons leave to the right.
	/// </summary>
	private int mMoveTargetXPos = 0;
	
	/// <summary>
	/// Kept across the slide-out animation so the ChangePage call from SceneOutAniEnd still knows
	/// which page was chosen.
	/// </summary>
	private string mMenuName;
	
	private string mNextPageReserve;
	
	/// <summary>
	/// True from the start of a show or slide until an animation-end callback; while true,
	/// ChangePage removes the menu at once instead of animating it out.
	/// </summary>
	public bool mIsAni;
	
	public Page_HeroListBox mHeroListBox;
	public Page_PartyInfo mPartyInfo;
	public Page_Levelup mPage_Levelup;
	public Page_Evolve mPage_Evolve;
	
	private GameObject mPrePageObjPointer;
	
	public ShopCrystalBuyControl mPage_BuyCrystal;
	public ShopInvenExtendControl mPage_InvenExtend;
	public ShopManaRecuControl mPage_ManaRecu;
	
	void Awake()
	{
		// Created in Awake so the list exists before any Show*Menu call adds buttons.
		mBtnObjectList = new ArrayList();	
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	/// <summary>
	/// Stacks buttons 145 units apart downward from y = 250: count 0 gives y 250, count 4 gives 250
	/// - 4*145 = -330.
	/// </summary>
	Vector3 GetPos(int count)
	{
		int tY = 145; // 단일 좌표 높이 
		
		Vector3 standardTop = new Vector3 (0, +250, 0);
		return new Vector3 (standardTop.x, standardTop.y - (count * tY), 0);
	}
	
	/// <summary>
	/// Records the page name, spawns the title off-screen left at x -750, spawns a clipped list
	/// parent, adds five buttons off-screen right at x 750, then slides everything in.
	/// </summary>
	public void ShowHeroMenu()
	{
		PageManager.instance.SetNowPageName("gomainpage_hero");
		
		mIsAni = true;
		
		mObj_PageTitle = Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle") 	 as GameObject) as GameObject;
		mObj_PageTitle.transform.parent = transform;
		mObj_PageTitle.transform.localPosition = new Vector3(-750f, 395f, -1);
		Obj_PageTitle tTitle = mObj_PageTitle.GetComponent<Obj_PageTitle>();
		tTitle.SetTitle(false, CMData.instance.GetText(51), null);
		
		mObjListParent = Instantiate(Resources.Load("UI_OBJ/pObjList_Parent") 	 as GameObject) as GameObject;
		mObjListParent.transform.parent = transform;
		mObjListParent.transform.localPosition = new Vector3(0, 0,0);
		
		UIPanel tPanel = mObjListParent.GetComponent<UIPanel>() as UIPanel;
		// NGUI clip rectangle in center-and-size form: centered at (0, -54), 750 wide and 755
		// tall, so buttons at x 750 start outside the visible area.
		tPanel.clipRange = new Vector4(0, -54, 750, 755);
		
		GameObject tMenuBtn1 = Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn") 	 as GameObject) as GameObject;
		tMenuBtn1.transform.parent = mObjListParent.transform;
		Vector3 tPos1 = GetPos(0);
		Obj_CommonBtn tBtnScr1 = tMenuBtn1.GetComponent<Obj_CommonBtn>();
		// Only x is overridden; y comes from GetPos so the buttons keep their row while the tween
		// moves them horizontally.
		tBtnScr1.gameObject.transform.localPosition = new Vector3 (750, tPos1.y, tPos1.z);
		tBtnScr1.SettingBtnInfo(CMData.instance.GetText(100), false, string.Empty, gameObject, "Click_Party");
		mBtnObjectList.Add(tMenuBtn1);
		
		GameObject tMenuBtn2 = Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn") 	 as GameObject) as GameObject;
		tMenuBtn2.transform.parent = mObjListParent.transform;
		Vector3 tPos2 = GetPos(1);
		Obj_CommonBtn tBtnScr2 = tMenuBtn2.GetComponent<Obj_CommonBtn>();
		tBtnScr2.gameObject.transform.localPosition = new Vector3 (750, tPos2.y, tPos2.z);
		tBtnScr2.SettingBtnInfo(CMData.instance.GetText(101), false, string.Empty, gameObject, "Click_Levelup");
		mBtnObjectList.Add(tMenuBtn2);
		
		GameObject tMenuBtn3 = Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn") 	 as GameObject) as GameObject;
		tMenuBtn3.transform.parent = mObjListParent.transform;
		Vector3 tPos3 = GetPos(2);
		Obj_CommonBtn tBtnScr3 = tMenuBtn3.GetComponent<Obj_CommonBtn>();
		tBtnScr3.gameObject.transform.localPosition = new Vector3 (750, tPos3.y, tPos3.z);
		tBtnScr3.SettingBtnInfo(CMData.instance.GetText(102), false, string.Empty, gameObject, "Click_Evolve");
		mBtnObjectList.Add(tMenuBtn3);
		
		GameObject tMenuBtn4 = Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn") 	 as GameObject) as GameObject;
		tMenuBtn4.transform.parent = mObjListParent.transform;
		Vector3 tPos4 = GetPos(3);
		Obj_CommonBtn tBtnScr4 = tMenuBtn4.GetComponent<Obj_CommonBtn>();
		tBtnScr4.gameObject.transform.localPosition = new Vector3 (750, tPos4.y, tPos4.z);
		tBtnScr4.SettingBtnInfo(CMData.instance.GetText(123), false, string.Empty, gameObject, "Click_Sell");
		mBtnObjectList.Add(tMenuBtn4);
		
		GameObject tMenuBtn5 = Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn") 	 as GameObject) as GameObject;
		tMenuBtn5.transform.parent = mObjListParent.transform;
		Vector3 tPos5 = GetPos(4);
		Obj_CommonBtn tBtnScr5 = tMenuBtn5.GetComponent<Obj_CommonBtn>();
		tBtnScr5.gameObject.transform.localPosition = new Vector3 (750, tPos5.y, tPos5.z);
		// The fifth button is the only one given a non-empty third argument, the current new-hero
		// count as text.
		int tNewHeroCount = InventoryManager.instance.GetNewHeroCount();
		tBtnScr5.SettingBtnInfo(CMData.instance.GetText(124), false, tNewHeroCount.ToString(), gameObject, "Click_Inventory");
		mBtnObjectList.Add(tMenuBtn5);
		
		ShowListInAni(true);
	}
	
	/// <summary>
	/// The Click_ handlers are passed by name to SettingBtnInfo with this gameObject as the target;
	/// each only stores a menu name and starts the page change.
	/// </summary>
	void Click_Party()
	{
		SetMenu("party");
	}
	
	void Click_Levelup()
	{
		SetMenu("levelup");
	}
	
	void Click_Evolve()
	{
		SetMenu("evolve");
	}
	
	void Click_Sell()
	{
		SetMenu("sell");
	}
	
	void Click_Inventory()
	{
		SetMenu("inventory");
	}
	
	
	/// <summary>
	/// Same layout as ShowHeroMenu but with three buttons, whose handlers pass names handled by
	/// ChangePage's switch.
	/// </summary>
	public void ShowShopMenu()
	{
		PageManager.instance.SetNowPageName("gomainpage_shop");
		
		mIsAni = true;
		
		mObj_PageTitle = Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle") 	 as GameObject) as GameObject;
		mObj_PageTitle.transform.parent = transform;
		mObj_PageTitle.transform.localPosition = new Vector3(-750f, 395f, -1);
		Obj_PageTitle tTitle = mObj_PageTitle.GetComponent<Obj_PageTitle>();
		tTitle.SetTitle(false, CMData.instance.GetText(52), null);
		
		mObjListParent = Instantiate(Resources.Load("UI_OBJ/pObjList_Parent") 	 as GameObject) as GameObject;
		mObjListParent.transform.parent = transform;
		mObjListParent.transform.localPosition = new Vector3(0, 0,0);
		
		UIPanel tPanel = mObjListParent.GetComponent<UIPanel>() as UIPanel;
		tPanel.clipRange = new Vector4(0, -54, 750, 755);
		
		GameObject tMenuBtn1 = Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn") 	 as GameObject) as GameObject;
		tMenuBtn1.transform.parent = mObjListParent.transform;
		Vector3 tPos1 = GetPos(0);
		Obj_CommonBtn tBtnScr1 = tMenuBtn1.GetComponent<Obj_CommonBtn>();
		tBtnScr1.gameObject.transform.localPosition = new Vector3 (750, tPos1.y, tPos1.z);
		tBtnScr1.SettingBtnInfo(CMData.instance.GetText(105), false, string.Empty, gameObject, "Btn_BuyCrystal");
		mBtnObjectList.Add(tMenuBtn1);
		
		GameObject tMenuBtn2 = Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn") 	 as GameObject) as GameObject;
		tMenuBtn2.transform.parent = mObjListParent.transform;
		Vector3 tPos2 = GetPos(1);
		Obj_CommonBtn tBtnScr2 = tMenuBtn2.GetComponent<Obj_CommonBtn>();
		tBtnScr2.gameObject.transform.localPosition = new Vector3 (750, tPos2.y, tPos2.z);
		tBtnScr2.SettingBtnInfo(CMData.instance.GetText(106), false, string.Empty, gameObject, "Btn_HealMana");
		mBtnObjectList.Add(tMenuBtn2);
		
		GameObject tMenuBtn3 = Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn") 	 as GameObject) as GameObject;
		tMenuBtn3.transform.parent = mObjListParent.transform;		
		Vector3 tPos3 = GetPos(2);
		Obj_CommonBtn tBtnScr3 = tMenuBtn3.GetComponent<Obj_CommonBtn>();
		tBtnScr3.gameObject.transform.localPosition = new Vector3 (750, tPos3.y, tPos3.z);
		tBtnScr3.SettingBtnInfo(CMData.instance.GetText(107), false, string.Empty, gameObject, "Btn_InventoryExtend");
		mBtnObjectList.Add(tMenuBtn3);
		
		ShowListInAni(true);
	}
	
	void Btn_BuyCrystal()
	{
		SetMenu("BuyCrystal");
	}
	
	void Btn_HealMana()
	{
		SetMenu("HealMana");
	}
	
	void Btn_InventoryExtend()
	{
		SetMenu("InventoryExtend");
	}
	
	/// <summary>
	/// Tweens every button to x = mMoveTargetXPos and the title to its negation, keeping each
	/// object's current y and z.
	/// </summary>
	void ShowListInAni(bool isIn)
	{
		mMoveTargetXPos = 0;
		if(isIn == false )
		{
			mMoveTargetXPos = 750;
		}
		
		mIsAni = true;
		
		for (int i = 0; i < mBtnObjectList.Count; ++i) {
			// Each button runs 0.2 s after a delay of i * 0.1 s, so with five buttons the last one
			// starts at 0.4 s and finishes at 0.6 s, ignoring time scale.
			iTween.MoveTo((GameObject)mBtnObjectList[i],iTween.Hash( "position", new Vector3(mMoveTargetXPos, ((GameObject)mBtnObjectList[i]).transform.localPosition.y, ((GameObject)mBtnObjectList[i]).transform.localPosition.z), "islocal", true, "time", .2f, "ignoretimescale",true, "delay", i * (float)0.1, "easetype", iTween.EaseType.linear, "looptype",iTween.LoopType.none));
		}
		
		// Only the title tween carries an oncomplete, so the end callback fires on
		// CM_PageAniSpeed, not on when the last button arrives.
		if(isIn == true)
		{
			iTween.MoveTo(mObj_PageTitle, iTween.Hash("islocal", true ,"position", new Vector3(mMoveTargetXPos * -1, mObj_PageTitle.transform.localPosition.y,0), "ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "SeanInAniEnd", "oncompletetarget" ,gameObject ));
		}
		else
		{
			iTween.MoveTo(mObj_PageTitle, iTween.Hash("islocal", true ,"position", new Vector3(mMoveTargetXPos * -1, mObj_PageTitle.transform.localPosition.y,0), "ignoretimescale", true, "time", CMDefineData.CM_PageAniSpeed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "SceneOutAniEnd", "oncompletetarget" ,gameObject ));
		}
	}
	
	void SeanInAniEnd()
	{
		mIsAni = false;
	}
	
	/// <summary>
	/// Tears down the title and list after sliding out, then calls ChangePage again; with the title
	/// now null, that call proceeds to open the stored menu.
	/// </summary>
	void SceneOutAniEnd()
	{
		mIsAni = false;
		
		Destroy(mObj_PageTitle);
		mObj_PageTitle = null;
		
		if(mObjListParent != null)
		{
			Destroy(mObjListParent);
			mObjListParent = null;
			mBtnObjectList.Clear();
		}
		
		ChangePage();
	}
	
	/// <summary>
	/// Entry point for every page switch, from this class's buttons or from other pages passing
	/// names such as "gomainpage_shop".
	/// </summary>
	public void SetMenu(string menu)
	{
		mMenuName = menu;
		ChangePage();
	}
	
	public void ChangePage()
	{
		// 페이지 변경
		if(mIsAni == true)
		{
			// Reached when a switch is requested while an animation is still running: the menu is
			// destroyed without a slide-out so the request proceeds below.
			Destroy(mObj_PageTitle);
			mObj_PageTitle = null;
			
			if(mObjListParent != null)
			{
				Destroy(mObjListParent);
				mObjListParent = null;
				mBtnObjectList.Clear();
			}
		}
		
		// A visible, idle menu is animated out first; SceneOutAniEnd will call ChangePage again
		// once the title tween ends.
		if(mObj_PageTitle != null)
		{
			ShowListInAni(false);
			return;
		}
		
		// "title" rebuilds the hero menu here; the hero-page branches below are skipped by this
		// return.
		if(mMenuName == "title") // 첫 진입일떄
		{
			ShowHeroMenu();
			return;
		}
		
		// Hero-menu choices hand off to the party page or to the shared hero list box, configured
		// with a text id and a mode string.
		if (mMenuName == "party") {
			Page_PartyInfo.instance.SettingPartyHeroList();
			Page_PartyInfo.instance.StartSceneInAni ();
		} else if (mMenuName == "levelup") {
			// BaseHero만 선택 가능
			// 강화소 이동.
			Page_HeroListBox.instance.SetHeroBoxInfo( 101, "baseheroselect", 0 );
			// Registers the level-up page as receiver of the selected base hero under the method
			// name "Receive_BaseHero".
			Page_HeroListBox.instance.SetFunctionInfo( mPage_Levelup.gameObject, "Receive_BaseHero" );
			Page_HeroListBox.instance.StartSceneInAni();
		} else if (mMenuName == "evolve") {
			// BaseHero만 선택 가능
			// 진화소 이동.
			Page_HeroListBox.instance.SetHeroBoxInfo( 102, "baseheroselect_evolve", 0 );
			Page_HeroListBox.instance.SetFunctionInfo( mPage_Evolve.gameObject, "Receive_BaseHero" );
			Page_HeroListBox.instance.StartSceneInAni();
		} else if (mMenuName == "sell") {
			Page_HeroListBox.instance.SetHeroBoxInfo( 123, "herobox", 0 );
			Page_HeroListBox.instance.StartSceneInAni();
		} else if (mMenuName == "inventory") {
			Page_HeroListBox.instance.SetHeroBoxInfo( 124, "inventory", 0 );
			Page_HeroListBox.instance.StartSceneInAni();
		}else if(mMenuName == "shop"){
			ShowShopMenu();
		}

		// Runs after the if chain for every name; only names not handled above match a case here,
		// so each name opens at most one page.
		switch(mMenuName)
		{
		case "gomainpage_home":
			Page_Home.instance.SetMenu("title");
			break;
		case "gomainpage_play":
			if(UIManager.instance.m_bCurrentSpecialMission == true)
			{
				SpecialMissionListPanelControl.instance.SetMenu(mMenuName);
				SpecialMissionListPanelControl.instance.ShowIn(true);
			}
			else
			{
				MissionListPanelControl.instance.SetMenu(mMenuName);
				MissionListPanelControl.instance.ShowIn(true);
			}
			break;
		case "gomainpage_hero":
			// Goes back through SetMenu with "title", re-entering ChangePage, which then reaches
			// ShowHeroMenu as long as no title is showing.
			Page_CommonMenuBtnList.instance.SetMenu("title");
			break;
		case "gomainpage_shop":
			// Likewise re-enters ChangePage, where the "shop" branch builds the shop menu.
			Page_CommonMenuBtnList.instance.SetMenu("shop");
			break;
		case "gomainpage_gacha":
			Page_Gacha.instance.SetMenu("title");
			break;
		case "gomainpage_etc":
			Page_ETC.instance.SetMenu("title");
			break;
		case "gomainpage_mail":
			Page_MailBox.instance.SetMenu("title");
			break;		
		case "gomainpage_friend":
			Page_FriendList.instance.SetMenu("title");
			break;			
		case "BuyCrystal":
			ShopCrystalBuyControl.instance.ShowShopList();
			ShopCrystalBuyControl.instance.StartSceneInAni();
			break;			
		case "HealMana":
			ShopManaRecuControl.instance.ShowManaRecu();
			ShopManaRecuControl.instance.StartSceneInAni();
			break;			
		case "InventoryExtend":
			ShopInvenExtendControl.instance.ShowInvenExtend();
			ShopInvenExtendControl.instance.StartSceneInAni();
			break;			
		}
	}
	
	/// <summary>
	/// Alternate click entry keyed by button name strings; unlike ChangePage it opens pages
	/// directly, without removing or animating out this menu.
	/// </summary>
	void CallReceive_CommonBtnClick(string param)
	{
		switch( param )
		{
		case "Btn_Party":
			Page_PartyInfo.instance.SettingPartyHeroList();
			Page_PartyInfo.instance.StartSceneInAni();
			break;
		case "Btn_LevelUp":
			// BaseHero만 선택 가능
			// 강화소 이동.
			Page_HeroListBox.instance.SetHeroBoxInfo( 101, "baseheroselect", 0 );
			Page_HeroListBox.instance.SetFunctionInfo( mPage_Levelup.gameObject, "Receive_BaseHero" );
			Page_HeroListBox.instance.StartSceneInAni();
			break;
		case "Btn_Evolve":
			// BaseHero만 선택 가능
			// 진화소 이동.
			Page_HeroListBox.instance.SetHeroBoxInfo( 102, "baseheroselect_evolve", 0 );
			Page_HeroListBox.instance.SetFunctionInfo( mPage_Evolve.gameObject, "Receive_BaseHero" );
			Page_HeroListBox.instance.StartSceneInAni();
			break;
		case "Btn_Sell":
			Page_HeroListBox.instance.SetHeroBoxInfo( 123, "herobox", 0 );
			Page_HeroListBox.instance.StartSceneInAni();
			break;
		case "Btn_Inventory":
			Page_HeroListBox.instance.SetHeroBoxInfo( 124, "inventory", 0 );
			Page_HeroListBox.instance.StartSceneInAni();
			break;
		case "Btn_BuyCrystal" : 
			// Shop pages get this gameObject as their previous page before showing, unlike the
			// ChangePage path, which calls StartSceneInAni on their singletons instead.
			mPage_BuyCrystal.SetPrePageObjPointer( this.gameObject );
			mPage_BuyCrystal.ShowShopList();
			break;
		case "Btn_HealMana" : 
			mPage_ManaRecu.SetPrePageObjPointer( this.gameObject );
			mPage_ManaRecu.ShowManaRecu();
			break;		
		case "Btn_InventoryExtend" : 
			mPage_InvenExtend.SetPrePageObjPointer( this.gameObject );
			mPage_InvenExtend.ShowInvenExtend();
			break;		
		}
	}
}
