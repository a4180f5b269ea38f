using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The crystal shop page against the billing stand-ins and the game server stand-in: the list of
/// packs, a purchase the store leaves unpaid, the paid path (only when this test says so), and a
/// T store cancel.
/// </summary>
public class ShopTests
{
	const string MemCd = "shop-test";

	class Reply : MonoBehaviour
	{
		public string m_sText;
		void OnReply(string text) { m_sText = text; }
	}

	/// <summary>The main scene, a member with 10 crystals signed in, the crystal shop page open.</summary>
	static GameServer.Member Begin()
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
}
