using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The crystal shop page against the billing stand-ins and the game server stand-in: the list of
/// packs, a purchase the store leaves unpaid, the paid path (only when this test says so), and a
/// T store cancel; mana refill and its full-mana notice, inventory extension and its notice at the
/// server's largest, and the battle's crystal shop.
/// </summary>
public class ShopTests
{
	const string MemCd = "shop-test";

	class Reply : MonoBehaviour
	{
		public string m_sText;
		void OnReply(string text) { m_sText = text; }
	}

	/// <summary>The main scene, a member with 10 crystals signed in (setup may change the member first), the crystal shop page open.</summary>
	static GameServer.Member Begin(System.Action<GameServer.Member> setup = null)
	{
		Billing.NextPurchasePaid = false;
		TestRun.Start();
		Scene.Load(Scene.MainScene);
		Engine.RunFrames(1);

		GameServer.Member m = new GameServer.Member();
		m.mem_cd = MemCd;
		m.mem_nnm = "Buyer";
		m.main_chr_sq = 1;
		m.mem_crystal = 10;
		if (setup != null) setup(m);
		GameServer.Server.state.m_listMember.Add(m);

		Reply reply = new GameObject("login").AddComponent<Reply>();
		ServerManager.instance.SCall_AutoLogin(MemCd, reply.gameObject, "OnReply");
		Assert.True(Engine.RunUntil(() => reply.m_sText != null, 300));
		CMData.instance.AutoLoginSuccess_SetPlayerInfo(reply.m_sText);

		Page_CommonMenuBtnList.instance.SetMenu("BuyCrystal");
		Engine.RunFrames(30);
		return m;
	}

	static ShopBtnControl PackButton(string chgsq)
	{
		return ShopCrystalBuyControl.instance.DragPanel.GetComponentsInChildren<ShopBtnControl>().First(b => b.name == chgsq);
	}

	/// <summary>Buys a pack as the player does: its buy button, then Yes in the confirmation.</summary>
	static void Buy(string chgsq)
	{
		ShopCrystalBuyControl.instance.ClickBuyItem(PackButton(chgsq).BuyBtn.gameObject);
		Assert.True(MenuItemBuyPop.instance.m_bShow);
		MenuItemBuyPop.instance.ClickYesBTN();
	}

	[Fact]
	public void CrystalShopListsThePacksOfTheShopTable()
	{
		Begin();

		Assert.Equal("BuyCrystal", PageManager.instance.mNowPageName);
		ShopBtnControl[] buttons = ShopCrystalBuyControl.instance.DragPanel.GetComponentsInChildren<ShopBtnControl>();
		Assert.Equal(new[] { "1", "2", "3", "4", "5" }, buttons.Select(b => b.name).ToArray());
		Assert.Equal("Crystals 25 Crystals", PackButton("3").Text_ItemName.text);
		Assert.Contains("4,400", PackButton("3").Text_Cost_valut.text);
		Assert.Equal("ClickBuyItem", PackButton("3").BuyBtn.functionName);
	}

	[Fact]
	public void StoreLeavesThePurchaseUnpaidAndNothingIsGranted()
	{
		GameServer.Member m = Begin();

		Buy("3");
		Engine.RunFrames(60);

		Assert.Contains(Engine.Logs, l => l.Contains("483:CANCEL"));
		Assert.False(Page_StandBy.instance.mStandbyObj.activeSelf);
		Assert.Equal(10, CMData.instance.mPlayerInfo.m_nCurrentCrystal);
		Assert.Equal(10, m.mem_crystal);
	}

	[Fact]
	public void PaidPurchaseAddsTheCrystalsTheServerGrants()
	{
		GameServer.Member m = Begin();

		Billing.NextPurchasePaid = true;
		Buy("2");

		Assert.True(Engine.RunUntil(() => CMData.instance.mPlayerInfo.m_nCurrentCrystal == 22, 300));
		Assert.Equal(22, m.mem_crystal);
		Assert.True(ItemResultPop.instance.m_bShow);
		Assert.Equal("You received 12 Crystals.", ItemResultPop.instance.Contents.text);
		Assert.False(Billing.NextPurchasePaid);
	}

	[Fact]
	public void TstoreCancelIsReportedAndShowsTheCancelText()
	{
		GameServer.Member m = Begin();

		ShopCrystalBuyControl.instance.ClickBuyItem(PackButton("1").BuyBtn.gameObject);
		TstoreEventListener.instance.popPurchaseDlg("1");

		Assert.True(Engine.RunUntil(() => ItemResultPop.instance.m_bShow, 300));
		Assert.Equal(CMData.instance.GetText(92091), ItemResultPop.instance.Contents.text);
		Assert.Equal(10, CMData.instance.mPlayerInfo.m_nCurrentCrystal);
		Assert.Equal(10, m.mem_crystal);
	}

	/// <summary>Opens a page of the shop menu as its button does, and waits for its popup.</summary>
	static void OpenShopMenu(string menu)
	{
		Page_CommonMenuBtnList.instance.SetMenu(menu);
		Engine.RunFrames(60);
	}

	[Fact]
	public void ManaRefillFillsTheManaAndSpendsTheCrystalsTheServerSays()
	{
		GameServer.Member m = Begin(x => x.curr_mana = 3);
		OpenShopMenu("HealMana");
		MenuManaRecuPop pop = ShopManaRecuControl.instance.ManaRecuPop;
		Assert.True(pop.m_bShow);
		Assert.Equal("Use 1 Crystals?\nMana is fully refilled.", pop.Contents.text);

		pop.ClickYesBTN();

		Assert.True(Engine.RunUntil(() => CMData.instance.mPlayerInfo.m_nCurrentCrystal == 9, 300));
		Assert.Equal(10, CMData.instance.mPlayerInfo.m_nCurrentMana);
		Assert.Equal(9, m.mem_crystal);
		Assert.Equal(10, m.curr_mana);
		Assert.Equal("10/10", PlayerPanelControl.instance.ManaText.text);
		Assert.Equal("9", PlayerPanelControl.instance.TextCrysTal.text);
	}

	[Fact]
	public void FullManaShowsTheNoticeAndSpendsNothing()
	{
		GameServer.Member m = Begin(x => x.curr_mana = 10);
		OpenShopMenu("HealMana");

		Assert.True(ShopManaRecuControl.instance.FullManaCon.m_bShow);
		Assert.False(ShopManaRecuControl.instance.ManaRecuPop.m_bShow);
		Assert.Equal(CMData.instance.GetText(92119), ShopManaRecuControl.instance.FullManaCon.Contents.text);
		Assert.Equal(10, m.mem_crystal);
	}

	[Fact]
	public void InventoryExtensionRaisesTheSlots()
	{
		GameServer.Member m = Begin();
		OpenShopMenu("InventoryExtend");
		MenuInvenExtendPop pop = ShopInvenExtendControl.instance.InvenExtendPop;
		Assert.True(pop.m_bShow);
		Assert.EndsWith("(Current slots: 30 slots)", pop.Contents.text);

		pop.ClickYesBTN();

		Assert.True(Engine.RunUntil(() => CMData.instance.mPlayerInfo.m_nMaxHeroInven == 35, 300));
		Assert.Equal(9, CMData.instance.mPlayerInfo.m_nCurrentCrystal);
		Assert.Equal(35, m.inven_size);
		Assert.Equal(9, m.mem_crystal);
		// the shop goes on to the hero inventory
		Assert.True(Engine.RunUntil(() => PageManager.instance.mNowPageName == "herobox", 120));
	}

	[Fact]
	public void ExtensionPastTheLargestInventoryShowsTheNotice()
	{
		GameServer.Member m = Begin(x => x.inven_size = 100);
		OpenShopMenu("InventoryExtend");

		ShopInvenExtendControl.instance.InvenExtendPop.ClickYesBTN();

		Assert.True(Engine.RunUntil(() => MaxInvenOverPop.instance.m_bShow, 300));
		Assert.Equal(CMData.instance.GetText(92215), MaxInvenOverPop.instance.Contents.text);
		Assert.Equal(100, CMData.instance.mPlayerInfo.m_nMaxHeroInven);
		Assert.Equal(10, m.mem_crystal);
		Assert.Equal(100, m.inven_size);
	}

	[Fact]
	public void BattleCrystalShopOpensFromTheContinueMenuAndAnUnpaidPurchaseGrantsNothing()
	{
		GameServer.Member m = Begin(x => x.mem_crystal = 0);
		// what the battle's start does (UIManager, when its resources are loaded)
		Object.Instantiate(Resources.Load("GameUI"), new Vector3(3000, 0, 0), Quaternion.identity).name = "GameUI";
		GameUIManager.instance.InitGameUI();
		GameUIManager.instance.CreateGameShopList();

		// the party has fallen: continue without crystals asks to buy some, and Yes opens the shop
		GameUIManager.instance.ShowContinueMenu();
		Engine.RunFrames(60);
		GameUIManager.instance.ContinueMenuPop.ClickYesBTN(null);
		Engine.RunFrames(60);
		Assert.True(GameUIManager.instance.CrystalPop.gameObject.activeSelf);
		GameUIManager.instance.CrystalPop.ClickYesBTN(null);
		Engine.RunFrames(60);

		GameCrystalShopPop shop = GameUIManager.instance.CrystalShopPop;
		Assert.Equal(0f, shop.transform.position.x);
		ShopBtnControl[] buttons = shop.DragPanel.GetComponentsInChildren<ShopBtnControl>();
		Assert.Equal(new[] { "1", "2", "3", "4", "5" }, buttons.Select(b => b.name).ToArray());

		shop.ClickBuyItem(buttons[1].BuyBtn.gameObject);
		Assert.True(shop.BuyItemPop.m_bShow);
		shop.BuyItemPop.ClickYesBTN();
		Engine.RunFrames(700);

		Assert.Contains(Engine.Logs, l => l.Contains("483:CANCEL"));
		Assert.True(shop.BuyItemPop.m_bShow);
		Assert.Equal("The payment was not completed. Nothing was charged.", shop.BuyItemPop.Contents.text.Trim());
		Assert.Equal(0, CMData.instance.mPlayerInfo.m_nCurrentCrystal);
		Assert.Equal(0, m.mem_crystal);
	}

	[Fact]
	public void BillingTestScreenPurchaseButtonReachesTheStoreAndTheListenerLogsTheCancel()
	{
		Billing.NextPurchasePaid = false;
		System.Environment.SetEnvironmentVariable("GAME_SCENE", "IABTestScene");
		try { TestRun.Start(); }
		finally { System.Environment.SetEnvironmentVariable("GAME_SCENE", null); }

		// "Test Purchase" is drawn at 5,95 320x80 from the top-left; a tap counts Y from the bottom
		Program.Run(new[] { "tap", "85", (Screen.height - 135).ToString() });
		Engine.RunFrames(1);

		Assert.Contains("purchaseCancelledEvent: android.test.purchased, payload: my magical payload of extra data", Engine.Logs);
		Assert.DoesNotContain(Engine.Logs, l => l.StartsWith("billingSupportedEvent") || l.Contains("android.test.refunded"));
	}
}
