using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The hero screens against the game server stand-in: gacha, the hero box, level-up, evolve, sell,
/// the gallery; then InventoryManager's rules (sorting, the experience list, evolve fuel, login
/// sync).
/// </summary>
public class HeroTests
{
	const string MemCd = "hero-test";

	/// <summary>Catches a server reply sent to it by name.</summary>
	class Reply : MonoBehaviour
	{
		public string m_sText;
		void OnReply(string text) { m_sText = text; }
	}

	/// <summary>
	/// Starts the game with its main scene, with a member of the server stand-in that has points,
	/// crystals and gold, signed in.
	/// </summary>
	static GameServer.Member Begin()
	{
		TestRun.Start();
		Scene.Load(Scene.MainScene);
		Engine.RunFrames(1);

		GameServer.Member m = new GameServer.Member();
		m.mem_cd = MemCd;
		m.mem_nnm = "Tester";
		m.main_chr_sq = 1;
		m.honor_point = 300;
		m.mem_crystal = 10;
		m.mem_gold = 5000;
		GameServer.Server.state.m_listMember.Add(m);

		// signs in as Page_Login's auto login does
		Reply reply = new GameObject("login").AddComponent<Reply>();
		ServerManager.instance.SCall_AutoLogin(MemCd, reply.gameObject, "OnReply");
		Assert.True(Engine.RunUntil(() => reply.m_sText != null, 300));
		CMData.instance.AutoLoginSuccess_SetPlayerInfo(reply.m_sText);
		InventoryManager.instance.DBLoad_HoldHeroList();
		return m;
	}

	/// <summary>A hero the server holds for the member.</summary>
	static long ServerHero(GameServer.Member m, int hrosq, int lv)
	{
		GameServer.Hero h = new GameServer.Hero();
		h.mhro_sq = GameServer.Server.state.m_nNextHeroSQ++;
		h.mem_cd = m.mem_cd;
		h.hro_sq = hrosq;
		h.curr_lv = lv;
		GameServer.Server.state.m_listHero.Add(h);
		return h.mhro_sq;
	}

	/// <summary>Fetches the server's heroes into the game, as login does for missing heroes.</summary>
	static void FetchHeroes(GameServer.Member m)
	{
		string list = string.Join(",", GameServer.Server.state.m_listHero.Where(h => h.mem_cd == m.mem_cd).Select(h => h.mhro_sq.ToString()));
		Reply reply = new GameObject("reply").AddComponent<Reply>();
		ServerManager.instance.SCall_GiveMeHero(list, reply.gameObject, "OnReply");
		Assert.True(Engine.RunUntil(() => reply.m_sText != null, 300));
		InventoryManager.instance.InsertHero(reply.m_sText);
	}

	static bool ServerHas(long msq)
	{
		return GameServer.Server.state.m_listHero.Any(h => h.mhro_sq == msq);
	}

	static GameServer.Hero ServerHeroOf(long msq)
	{
		return GameServer.Server.state.m_listHero.First(h => h.mhro_sq == msq);
	}

	/// <summary>A hero row as the server sends it, for the rules below.</summary>
	static string HeroJson(long msq, int hrosq, int lv)
	{
		return "{\"mhro_sq\":\"" + msq + "\",\"hro_sq\":\"" + hrosq + "\",\"curr_lv\":\"" + lv + "\",\"max_lv\":\"20\",\"curr_exp\":\"0\",\"max_exp\":\""
			+ (lv * 100) + "\",\"curr_skl_lv\":\"1\",\"sell_money\":\"50\",\"new_yn\":\"Y\"}";
	}

	static void LocalHeroes(params string[] heroes)
	{
		InventoryManager.instance.InsertHero("{\"result\":\"1\",\"hero_data\":[" + string.Join(",", heroes) + "]}");
	}

	//======================================================================
	// jobs
	//======================================================================
	[Fact]
	public void HonorGachaAddsANewHeroAndChargesThePoints()
	{
		GameServer.Member m = Begin();

		Page_Gacha.instance.gameObject.SendMessage("Click_StartNormalGacha_One_Comfirm");
		Assert.True(Engine.RunUntil(() => InventoryManager.instance.mHoldHeroListCount_Now == 1, 600));

		HeroClass hero = Page_Gacha.instance.mNewHero;
		Assert.NotNull(hero);
		Assert.True(hero.m_bNewHero);
		Assert.Equal(2, hero.m_UnkownStep);
		Assert.False(string.IsNullOrEmpty(hero.m_sHeroID));
		Assert.True(ServerHas(hero.m_nMyHeroSQ));
		Assert.Equal(200, m.honor_point);
		Assert.Equal(200, CMData.instance.mPlayerInfo.m_nHonorPoint);
		Assert.Equal(1, InventoryManager.instance.GetNewHeroCount());
	}

	[Fact]
	public void CrystalGachaWithoutCrystalsIsRefusedAndAddsNoHero()
	{
		GameServer.Member m = Begin();
		m.mem_crystal = 1;

		Page_Gacha.instance.mWarning_OkPopup.gameObject.SetActiveRecursively(false);
		Page_Gacha.instance.mIsGachaAniStep = 3;
		Page_Gacha.instance.CallServer_Gacha();
		Assert.True(Engine.RunUntil(() => Page_Gacha.instance.mWarning_OkPopup.gameObject.activeSelf, 600));

		Assert.Equal(0, InventoryManager.instance.mHoldHeroListCount_Now);
		Assert.Equal(3, Page_Gacha.instance.mIsGachaAniStep);
		Assert.Equal(1, m.mem_crystal);
	}

	[Fact]
	public void HeroBoxListsTheHeroesInTheSortOrder()
	{
		GameServer.Member m = Begin();
		long water = ServerHero(m, 53, 1);
		long fire = ServerHero(m, 51, 1);
		long fire2 = ServerHero(m, 1, 1);
		FetchHeroes(m);
		CMDefineData.CM_SortType = 0;

		Page_HeroListBox.instance.SetHeroBoxInfo(123, "herobox", 0);
		Page_HeroListBox.instance.StartSceneInAni();
		Engine.RunFrames(30);

		List<long> shown = new List<long>();
		foreach (Transform t in Page_HeroListBox.instance.mHeroList.mParent_ThumbnailList.transform)
		{
			HeroClass h = t.GetComponent<Obj_CharThumbnail>().GetHeroInfo();
			if (h != null)
				shown.Add(h.m_nMyHeroSQ);
		}
		Assert.Equal(new long[] { fire2, fire, water }, shown.ToArray());
		Assert.Equal(3, InventoryManager.instance.mHoldHeroListCount_Now);
	}

	[Fact]
	public void SellingPaysTheGoldAndKeepsTheProtectedHero()
	{
		GameServer.Member m = Begin();
		long a = ServerHero(m, 51, 2);
		long b = ServerHero(m, 53, 1);
		long kept = ServerHero(m, 55, 1);
		FetchHeroes(m);

		Page_HeroListBox box = Page_HeroListBox.instance;
		box.SetHeroBoxInfo(123, "herobox", 0);
		box.gameObject.SendMessage("CallReceive_SelectHeroInfo", InventoryManager.instance.GetHero_one(kept));
		box.gameObject.SendMessage("ClickBtn_SetProtect");
		Assert.True(InventoryManager.instance.GetHero_one(kept).m_bBongIn);

		foreach (long msq in new long[] { a, b, kept })
			box.gameObject.SendMessage("CallReceive_SelectHeroInfo", InventoryManager.instance.GetHero_one(msq));
		box.gameObject.SendMessage("ClickBtn_Sell");
		box.mObj_SellcomfirmPopup.gameObject.SendMessage("ClickYes");
		Assert.True(Engine.RunUntil(() => InventoryManager.instance.mHoldHeroListCount_Now == 1, 600));

		Assert.Equal(5000 + 60 * 2 + 60 * 1, m.mem_gold);
		Assert.Equal(m.mem_gold, CMData.instance.mPlayerInfo.m_nCurrentGold);
		Assert.NotNull(InventoryManager.instance.GetHero_one(kept));
		Assert.True(ServerHas(kept));
		Assert.False(ServerHas(a) || ServerHas(b));
	}

	[Fact]
	public void LevelUpRaisesTheBaseHeroAndUsesUpTheFuel()
	{
		GameServer.Member m = Begin();
		long baseHero = ServerHero(m, 1, 1);
		long fuel1 = ServerHero(m, 51, 1);
		long fuel2 = ServerHero(m, 53, 1);
		FetchHeroes(m);

		GameObject page = Page_Levelup.instance.gameObject;
		page.SendMessage("Receive_BaseHero", InventoryManager.instance.GetHero_one(baseHero));
		page.SendMessage("CallFunctionFromHeroList", new List<HeroClass> { InventoryManager.instance.GetHero_one(fuel1), InventoryManager.instance.GetHero_one(fuel2) });
		page.SendMessage("ClickLevelupStart");
		Assert.True(Engine.RunUntil(() => InventoryManager.instance.mHoldHeroListCount_Now == 1, 600));

		HeroClass hero = InventoryManager.instance.GetHero_one(baseHero);
		GameServer.Hero onServer = ServerHeroOf(baseHero);
		Assert.True(hero.m_nLV > 1 || hero.m_nCurrentExp > 0);
		Assert.Equal(onServer.curr_lv, hero.m_nLV);
		Assert.Equal(onServer.curr_exp, hero.m_nCurrentExp);
		Assert.Null(InventoryManager.instance.GetHero_one(fuel1));
		Assert.Equal(5000 - 1 * 200 * 2, m.mem_gold);
	}

	[Fact]
	public void EvolveWithItsFuelChangesTheHero()
	{
		GameServer.Member m = Begin();
		long baseHero = ServerHero(m, 51, 10);
		long fuel = ServerHero(m, 53, 1);
		FetchHeroes(m);

		GameObject page = Page_Evolve.instance.gameObject;
		page.SendMessage("Receive_BaseHero", InventoryManager.instance.GetHero_one(baseHero));
		page.SendMessage("ClickEvolveStart");
		Assert.True(Engine.RunUntil(() => InventoryManager.instance.mHoldHeroListCount_Now == 1 && InventoryManager.instance.GetHero_one(baseHero) == null, 600));

		HeroClass evolved = (HeroClass)InventoryManager.instance.GetHeroList_Sort()[0];
		Assert.Equal(1, evolved.m_nHeroSQ);
		Assert.Equal("F_ceasar_01_T3", evolved.m_sHeroID);
		Assert.False(ServerHas(fuel));
		Assert.Equal(5000 - 500, m.mem_gold);
	}

	[Fact]
	public void GalleryShowsTheDrawnHeroAsOwned()
	{
		GameServer.Member m = Begin();
		Page_Gacha.instance.gameObject.SendMessage("Click_StartNormalGacha_One_Comfirm");
		Assert.True(Engine.RunUntil(() => InventoryManager.instance.mHoldHeroListCount_Now == 1, 600));
		int drawn = Page_Gacha.instance.mNewHero.m_nHeroSQ;

		List<HeroClass> gallery = InventoryManager.instance.DBLoad_GalleryList();

		Assert.Equal(2, gallery.Single(h => h.m_nHeroSQ == drawn).m_UnkownStep);
		Assert.All(gallery.Where(h => h.m_nHeroSQ != drawn), h => Assert.Equal(0, h.m_UnkownStep));
		Assert.Equal(gallery.Select(h => h.m_nHeroSQ).OrderBy(x => x), gallery.Select(h => h.m_nHeroSQ));
		Assert.True(InventoryManager.instance.DBLoad_IsDogam(drawn));
	}

	//======================================================================
	// rules
	//======================================================================
	[Fact]
	public void SortTypesOrderByElementStatsAndNewest()
	{
		Begin();
		// level 1: 53 W (HP 71, ATK 36, REC 11), 178 T (62, 42, 11), 51 F (39, 42, 9), 1 F (65, 42, 11);
		// hero 1 at level 5 of 20: 77, 50, 15
		LocalHeroes(HeroJson(10, 53, 1), HeroJson(11, 178, 1), HeroJson(12, 51, 1), HeroJson(13, 1, 1), HeroJson(14, 1, 5));

		Func<int, long[]> order = type =>
		{
			CMDefineData.CM_SortType = type;
			return InventoryManager.instance.GetHeroList_Sort().Cast<HeroClass>().Select(h => h.m_nMyHeroSQ).ToArray();
		};

		Assert.Equal(new long[] { 14, 13, 12, 10, 11 }, order(0));
		Assert.Equal(new long[] { 14, 11, 12, 13, 10 }, order(1));
		Assert.Equal(new long[] { 14, 10, 13, 11, 12 }, order(2));
		Assert.Equal(new long[] { 14, 10, 11, 13, 12 }, order(3));
		Assert.Equal(new long[] { 14, 13, 12, 11, 10 }, order(4));
		CMDefineData.CM_SortType = 0;
	}

	[Fact]
	public void ExperienceListGivesTheSpanOfEachLevel()
	{
		Begin();
		InventoryManager inv = InventoryManager.instance;

		Assert.Equal(new List<int> { 300, 400, 500 }, inv.GetLevelUpEXPList("2", 3, 5));
		Assert.Equal(new List<int> { 700 }, inv.GetLevelUpEXPList("1", 7, 7));
		Assert.Equal(new List<int> { 700 }, inv.GetLevelUpEXPList("1", 7, 4));
		Assert.Equal(new List<int> { 100 }, inv.GetLevelUpEXPList(string.Empty, 1, 1));
		Assert.Equal(new List<int> { 0 }, inv.GetLevelUpEXPList("9", 1, 1));
	}

	[Fact]
	public void EvolveFuelSkipsChosenPartyAndProtectedHeroesAndTakesTheLowestLevel()
	{
		Begin();
		LocalHeroes(HeroJson(20, 53, 3), HeroJson(21, 53, 1), HeroJson(22, 53, 1), HeroJson(23, 53, 1), HeroJson(24, 53, 2));
		InventoryManager inv = InventoryManager.instance;
		CMData.instance.mPlayerInfo.m_nPartySlot2_HeroMSQ = 21;
		inv.UpdateHeroStatus(new List<long> { 22 }, true);

		HeroClass first = inv.GetCopyHero_EvolveFuel(53, new List<long>());
		Assert.Equal(23, first.m_nMyHeroSQ);
		Assert.NotSame(inv.GetHero_one(23), first);

		Assert.Equal(24, inv.GetCopyHero_EvolveFuel(53, new List<long> { 23 }).m_nMyHeroSQ);
		Assert.Equal(20, inv.GetCopyHero_EvolveFuel(53, new List<long> { 23, 24 }).m_nMyHeroSQ);
		Assert.Null(inv.GetCopyHero_EvolveFuel(53, new List<long> { 23, 24, 20 }));
		Assert.Null(inv.GetCopyHero_EvolveFuel(55, new List<long>()));
	}

	[Fact]
	public void LoginSyncDeletesHeroesTheServerLacksAndAsksForTheMissingOnes()
	{
		Begin();
		LocalHeroes(HeroJson(30, 51, 1), HeroJson(31, 53, 1), HeroJson(32, 55, 1));
		InventoryManager inv = InventoryManager.instance;
		inv.UpdateHeroStatus(new List<long> { 30 }, true);

		inv.ServerSyncProccess_DeleteNotinHero("30,32,40");
		Assert.Equal(new long[] { 30, 32 }, inv.GetHeroList_Sort().Cast<HeroClass>().Select(h => h.m_nMyHeroSQ).OrderBy(x => x).ToArray());
		Assert.Equal("40,41", inv.ServerSyncProccess_SearchNoHero(new[] { "30", " 40", "32", "41", "40" }));
		Assert.Equal(string.Empty, inv.ServerSyncProccess_SearchNoHero(new[] { "-1" }));

		// a hero already held keeps its protect flag when the server's copy comes in again
		LocalHeroes(HeroJson(30, 51, 4));
		Assert.Equal(4, inv.GetHero_one(30).m_nLV);
		Assert.True(inv.GetHero_one(30).m_bBongIn);

		inv.ServerSyncProccess_DeleteNotinHero("-1");
		Assert.Equal(0, inv.mHoldHeroListCount_Now);
	}
}
