using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The hero screens against the game server stand-in: gacha, the hero box, level-up, evolve, sell,
/// the gallery; then InventoryManager's rules (sorting, evolve fuel, login sync).
/// </summary>
public class HeroTests
{
	/// <summary>
	/// The member code Begin registers and signs in with; Home uses the code in the device's
	/// account file instead.
	/// </summary>
	const string MemCd = "hero-test";

	/// <summary>Catches a server reply sent to it by name.</summary>
	class Reply : MonoBehaviour
	{
		public string m_sText;
		/// <summary>
		/// Reached by name, since Begin passes this GameObject and "OnReply" to the server call;
		/// m_sText stays null until a reply arrives, which Begin polls for.
		/// </summary>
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
		// Waits up to 300 frames for the reply, then hands its text to CMData and loads
		// InventoryManager's held list.
		Assert.True(Engine.RunUntil(() => reply.m_sText != null, 300));
		CMData.instance.AutoLoginSuccess_SetPlayerInfo(reply.m_sText);
		InventoryManager.instance.DBLoad_HoldHeroList();
		return m;
	}

	/// <summary>A hero the server holds for the member.</summary>
	static long ServerHero(GameServer.Member m, int hrosq, int lv)
	{
		GameServer.Hero h = new GameServer.Hero();
		// Post-increment: the hero takes the current counter value and the counter moves on, so
		// heroes made in a row get consecutive ids.
		h.mhro_sq = GameServer.Server.state.m_nNextHeroSQ++;
		h.mem_cd = m.mem_cd;
		h.hro_sq = hrosq;
		h.curr_lv = lv;
		GameServer.Server.state.m_listHero.Add(h);
		return h.mhro_sq;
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
		// Every value is sent as a string; max_exp is level times 100, so HeroJson(14, 1, 5)
		// carries max_exp 500.
		return "{\"mhro_sq\":\"" + msq + "\",\"hro_sq\":\"" + hrosq + "\",\"curr_lv\":\"" + lv + "\",\"max_lv\":\"20\",\"curr_exp\":\"0\",\"max_exp\":\""
			+ (lv * 100) + "\",\"curr_skl_lv\":\"1\",\"sell_money\":\"50\",\"new_yn\":\"Y\"}";
	}

	static void LocalHeroes(params string[] heroes)
	{
		// Wraps the rows in an envelope with result "1" and a hero_data array.
		InventoryManager.instance.InsertHero("{\"result\":\"1\",\"hero_data\":[" + string.Join(",", heroes) + "]}");
	}

	//======================================================================
	// jobs, as the player does them from the home page
	//======================================================================
	/// <summary>
	/// The game from its start for a member of the server stand-in who played on this device
	/// before (the account the sign-in keeps on the device): loading, a tap, the patch, the auto login, the home
	/// page with its notice read. The member has Ceasar in the party, and the heroes given (table id, level).
	/// </summary>
	static GameServer.Member Home(int honor, int crystal, params (int sq, int lv)[] heroes)
	{
		TestRun.Start();
		GameServer.Member m = new GameServer.Member();
		// The member takes the code stored in the device's account file, trimmed of whitespace, so
		// the auto login in the script below signs in as this member.
		m.mem_cd = System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "zalvanor_account.txt")).Trim();
		m.mem_nnm = "Tester";
		m.main_chr_sq = 1;
		m.honor_point = honor;
		m.mem_crystal = crystal;
		m.mem_gold = 5000;
		m.curr_mana = 10;
		m.missions.Add(new GameServer.MyMission { mis_sq = 1 });
		m.quests.Add(new GameServer.MyQuest { mis_sq = 1, qst_sq = 1 });
		GameServer.Server.state.m_listMember.Add(m);
		// Ceasar is made first, so the heroes given follow as slot_1 + 1, slot_1 + 2 and so on in
		// argument order; the tests derive their ids that way.
		m.slot_1 = ServerHero(m, 1, 1);
		foreach ((int sq, int lv) h in heroes)
			ServerHero(m, h.sq, h.lv);
		// The sort type is a static that outlives a test, so it is reset to 0 for a known hero box
		// order.
		CMDefineData.CM_SortType = 0;

		Play("wait 30", "tap", "wait 30", "click NewDownloadDataPopControl/ClickYesBTN", "wait 200", "click mObj_NoticePopup/ClickOk", "wait 30");
		// Shows that the login's sync pulled the server's heroes into the inventory before any
		// test step runs.
		Assert.NotNull(InventoryManager.instance.GetHero_one(m.slot_1));
		return m;
	}

	/// <summary>The player's commands, one a line.</summary>
	static void Play(params string[] lines)
	{
		foreach (string line in lines)
			Program.Run(line.Split(' '));
	}

	static string Screen()
	{
		return Program.ScreenText();
	}

	/// <summary>A gacha on the gacha page: its button, yes, the claw dropped, the hero tapped.</summary>
	static void Draw(string popup)
	{
		Play("click " + popup + "/ControllBTN(Clone)", "wait 10", "click mObjGachaConfirmPopup/ClickYes");
		// Polls up to 300 frames for the animation step to pass 10 and taps back once. It then
		// allows up to 900 frames for step 100 before the back that leaves the gacha.
		Assert.True(Engine.RunUntil(() => Page_Gacha.instance.mIsGachaAniStep > 10, 300));
		Play("click Page_Gacha/ClickBack");
		Assert.True(Engine.RunUntil(() => Page_Gacha.instance.mIsGachaAniStep == 100, 900));
		Play("click Page_Gacha/ClickBack", "wait 60");
	}

	[Fact]
	public void HonorGachaAddsANewHeroWhoseInfoOpens()
	{
		GameServer.Member m = Home(300, 0);

		Play("click Page_MainBtn/mBtn_Friend", "wait 60");
		Draw("Popup_NormalGacha(Clone)");

		HeroClass hero = Page_Gacha.instance.mNewHero;
		Assert.True(hero.m_bNewHero);
		Assert.True(ServerHas(hero.m_nMyHeroSQ));
		Assert.Contains("Page_HeroInfo/mlb_HeroName/mlb_MainTxt: " + CMData.instance.GetText(hero.m_nHeroNameSQ), Screen());
		// 300 honor goes down to 200, so one honor draw costs 100, on the server and in the player
		// info alike.
		Assert.Equal(200, m.honor_point);
		Assert.Equal(200, CMData.instance.mPlayerInfo.m_nHonorPoint);
		Assert.Equal(2, InventoryManager.instance.mHoldHeroListCount_Now);
	}

	[Fact]
	public void CrystalGachaAddsAHeroThenWithoutThreeCrystalsIsRefused()
	{
		GameServer.Member m = Home(0, 5);

		Play("click Page_MainBtn/mBtn_Friend", "wait 60");
		Draw("Popup_CrystalGacha(Clone)");
		Assert.Contains("Page_HeroInfo/mlb_HeroName", Screen());
		// 5 crystals go down to 2 after one draw; the second try, with 2 left, is refused with
		// text 92292 and the hero count stays at 2.
		Assert.Equal(2, m.mem_crystal);
		Assert.Contains("PlayerPanelControl/TextCrysTal: 2", Screen());

		Play("click Page_HeroInfo/ClickBack", "wait 60", "click Popup_CrystalGacha(Clone)/ControllBTN(Clone)", "wait 10");
		Assert.Contains("popup Page_Gacha/mWarning_OkPopup", Screen());
		Assert.Contains(CMData.instance.GetText(92292), Screen());
		Assert.Equal(2, InventoryManager.instance.mHoldHeroListCount_Now);
	}

	[Fact]
	public void HonorGachaWithoutPointsShowsTheServersRefusal()
	{
		Home(50, 0);

		Play("click Page_MainBtn/mBtn_Friend", "wait 60", "click Popup_NormalGacha(Clone)/ControllBTN(Clone)", "wait 10",
			"click mObjGachaConfirmPopup/ClickYes", "wait 120");

		// 50 honor is below the 100 a draw takes, and the warning shows the server's refusal text.
		Assert.Contains("Page_Gacha/mWarning_OkPopup/mlb_GuideMessage/mlb_MainTxt: Not enough honor points.", Screen());
		Assert.Equal(1, InventoryManager.instance.mHoldHeroListCount_Now);
	}

	[Fact]
	public void HeroBoxListsTheHeroesInTheSortOrder()
	{
		GameServer.Member m = Home(0, 0, (53, 1), (51, 1));
		long water = m.slot_1 + 1, fire = m.slot_1 + 2;

		Play("click Page_MainBtn/mBtn_Shop", "wait 60", "click Page_CommonMenuBtnList/Click_Inventory", "wait 60");

		Assert.Contains("Heroes held : 3/30", Screen());
		// Sort type 0 puts the fire heroes before the water one, so fire (slot_1 + 2) is listed
		// ahead of water (slot_1 + 1) though it was made later.
		Assert.Equal(new long[] { m.slot_1, fire, water }, Listed());
		// The third thumbnail is therefore the water hero 53.
		Play("click mCharThumbnail_prefab(Clone) 3", "wait 60");
		Assert.Contains("Page_HeroInfo/mlb_HeroName/mlb_MainTxt: Water Dongdong", Screen());
	}

	[Fact]
	public void SellingTwoPaysTheServersGoldAndKeepsTheProtectedHero()
	{
		GameServer.Member m = Home(0, 0, (51, 2), (53, 1), (55, 1));
		long kept = m.slot_1 + 3;

		// Thumbnail 4 (slot_1 + 3) is protected first. Thumbnails 2, 3 and 4 are then chosen, but
		// only the two unprotected heroes are sold.
		Play("click Page_MainBtn/mBtn_Shop", "wait 60", "click Page_CommonMenuBtnList/Click_Sell", "wait 60",
			"click mCharThumbnail_prefab(Clone) 4", "click Page_HeroListBox/ClickBtn_SetProtect",
			"click mCharThumbnail_prefab(Clone) 2", "click mCharThumbnail_prefab(Clone) 3", "click mCharThumbnail_prefab(Clone) 4",
			"click Page_HeroListBox/ClickBtn_Sell", "wait 30");
		Assert.Contains("Sell for 180 Gold?", Screen());
		Play("click mObj_SellcomfirmPopup/ClickYes", "wait 120");

		Assert.Contains("The heroes were sold.", Screen());
		Assert.Contains("Heroes held : 2/30", Screen());
		// 60 × 2 for the level-2 hero and 60 × 1 for the level-1 hero, the 180 the popup offered.
		Assert.Equal(5000 + 60 * 2 + 60 * 1, m.mem_gold);
		Assert.Equal(m.mem_gold, CMData.instance.mPlayerInfo.m_nCurrentGold);
		Assert.Equal(new long[] { m.slot_1, kept }, Listed());
		// The protected hero keeps its flag locally and stays on the server.
		Assert.True(InventoryManager.instance.GetHero_one(kept).m_bBongIn);
		Assert.True(ServerHas(kept));
	}

	[Fact]
	public void LevelUpRaisesTheBaseHeroAndUsesUpTheFuel()
	{
		GameServer.Member m = Home(0, 0, (51, 1), (53, 1));
		long fuel1 = m.slot_1 + 1;

		Play("click Page_MainBtn/mBtn_Shop", "wait 60", "click Page_CommonMenuBtnList/Click_Levelup", "wait 60",
			"click mCharThumbnail_prefab(Clone) 1", "wait 60", "click Page_Levelup/ClickFuelThumbnail", "wait 60",
			"click mCharThumbnail_prefab(Clone) 2", "click mCharThumbnail_prefab(Clone) 3", "click Page_HeroListBox/ClickBtn_SelectOk", "wait 60");
		// Two level-1 fuel heroes at 200 each make 400, the sum later taken from mem_gold.
		Assert.Contains("Page_Levelup/mlb_NeedMoney/mlb_MainTxt: Gold needed : 400", Screen());
		Play("click Page_Levelup/ClickLevelupStart", "wait 600");

		HeroClass hero = InventoryManager.instance.GetHero_one(m.slot_1);
		GameServer.Hero onServer = ServerHeroOf(m.slot_1);
		// The base hero gained a level or at least experience, and its level and experience match
		// the server's row.
		Assert.True(hero.m_nLV > 1 || hero.m_nCurrentExp > 0);
		Assert.Equal(onServer.curr_lv, hero.m_nLV);
		Assert.Equal(onServer.curr_exp, hero.m_nCurrentExp);
		Assert.Contains("Page_Levelup/mlb_BaseHeroLevel/mlb_MainTxt: Lv " + hero.m_nLV, Screen());
		Assert.Null(InventoryManager.instance.GetHero_one(fuel1));
		Assert.Equal(1, InventoryManager.instance.mHoldHeroListCount_Now);
		Assert.Equal(5000 - 1 * 200 * 2, m.mem_gold);
	}

	[Fact]
	public void TheFuelListOpensBeforeABaseHeroIsChosen()
	{
		Home(0, 0, (51, 1), (53, 1));
		Play("click Page_MainBtn/mBtn_Shop", "wait 60", "click Page_CommonMenuBtnList/Click_Levelup", "wait 60",
			"click Page_HeroListBox/ClickBack", "wait 60", "click Page_Levelup/ClickFuelThumbnail", "wait 60");
		// With no base hero chosen, the fuel list still opens and shows zero of five chosen.
		Assert.Contains("label Page_HeroListBox/mlb_FuelSelectNum/mlb_MainTxt: 0/5", Screen());
	}

	[Fact]
	public void EvolveWithItsFuelChangesTheHero()
	{
		GameServer.Member m = Home(0, 0, (51, 10), (53, 1));
		long baseHero = m.slot_1 + 1, fuel = m.slot_1 + 2;

		Play("click Page_MainBtn/mBtn_Shop", "wait 60", "click Page_CommonMenuBtnList/Click_Evolve", "wait 60",
			"click mCharThumbnail_prefab(Clone) 2", "wait 60");
		// Thumbnail 2 in sort order 0 is the level-10 fire hero 51, chosen as the base.
		Assert.Contains("Page_Evolve/mlb_BaseHeroName/mlb_MainTxt: Fire Dongdong", Screen());
		Play("click Page_Evolve/ClickEvolveStart", "wait 600");

		Assert.Contains("Page_Evolve/mlb_BaseHeroName/mlb_MainTxt: Ceasar", Screen());
		Assert.Null(InventoryManager.instance.GetHero_one(baseHero));
		Assert.Null(InventoryManager.instance.GetHero_one(fuel));
		// The base hero's id is gone, and two heroes now carry F_ceasar_01_T3: the evolved one and
		// the party's Ceasar.
		Assert.Equal(2, InventoryManager.instance.GetHeroList_Sort().Cast<HeroClass>().Count(h => h.m_sHeroID == "F_ceasar_01_T3"));
		Assert.False(ServerHas(fuel));
		Assert.Equal(5000 - 500, m.mem_gold);
	}

	[Fact]
	public void GalleryShowsTheDrawnHeroAsOwned()
	{
		Home(300, 0);
		Play("click Page_MainBtn/mBtn_Friend", "wait 60");
		Draw("Popup_NormalGacha(Clone)");
		int drawn = Page_Gacha.instance.mNewHero.m_nHeroSQ;

		Play("click Page_HeroInfo/ClickBack", "wait 60", "click Page_MainBtn/mBtn_Etc", "wait 60", "click Page_ETC/Click_Dogam", "wait 60");

		// Only thumbnails two levels under Page_ETC are counted, so thumbnails belonging to other
		// pages in the scene are ignored.
		List<HeroClass> shown = UnityEngine.Object.FindObjectsOfType<Obj_CharThumbnail>().Where(t => t.transform.parent.parent == Page_ETC.instance.transform)
			.Select(t => t.GetHeroInfo()).ToList();
		// Owned heroes have m_UnkownStep 2: Ceasar (1) and the drawn hero, in ascending order; six
		// thumbnails are shown in all.
		Assert.Equal(new[] { 1, drawn }.OrderBy(x => x), shown.Where(h => h.m_UnkownStep == 2).Select(h => h.m_nHeroSQ));
		Assert.Equal(6, shown.Count);
		Assert.Contains("Page_ETC/pObjList_Parent(Clone)/Obj_CharThumbnail(Clone)/lb_InfoTxt/mlb_MainTxt: No." + drawn, Screen());
	}

	/// <summary>The heroes the hero list box shows, in its order.</summary>
	static long[] Listed()
	{
		List<long> shown = new List<long>();
		foreach (Transform t in Page_HeroListBox.instance.mHeroList.mParent_ThumbnailList.transform)
		{
			HeroClass h = t.GetComponent<Obj_CharThumbnail>().GetHeroInfo();
			// Empty and hidden thumbnails are skipped, so the array lists only visible heroes, in
			// child order.
			if (h != null && t.gameObject.activeSelf)
				shown.Add(h.m_nMyHeroSQ);
		}
		return shown.ToArray();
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

		// Each call sets the static sort type before reading the list, so the order depends on
		// that global at call time.
		Func<int, long[]> order = type =>
		{
			CMDefineData.CM_SortType = type;
			return InventoryManager.instance.GetHeroList_Sort().Cast<HeroClass>().Select(h => h.m_nMyHeroSQ).ToArray();
		};

		// Type 0 lists fire first, then water 10, then the 178 T hero last; within fire the
		// level-5 Ceasar leads.
		Assert.Equal(new long[] { 14, 13, 12, 10, 11 }, order(0));
		// Type 1 sorts by ATK: 50, then the three at 42, then 36.
		Assert.Equal(new long[] { 14, 11, 12, 13, 10 }, order(1));
		// Type 2 sorts by HP: 77, 71, 65, 62, 39.
		Assert.Equal(new long[] { 14, 10, 13, 11, 12 }, order(2));
		// Type 3 sorts by REC: 15, then the three at 11, then 9.
		Assert.Equal(new long[] { 14, 10, 11, 13, 12 }, order(3));
		// Type 4 lists the newest first, by descending id.
		Assert.Equal(new long[] { 14, 13, 12, 11, 10 }, order(4));
		CMDefineData.CM_SortType = 0;
	}

	[Fact]
	public void EvolveFuelSkipsChosenPartyAndProtectedHeroesAndTakesTheLowestLevel()
	{
		Begin();
		LocalHeroes(HeroJson(20, 53, 3), HeroJson(21, 53, 1), HeroJson(22, 53, 1), HeroJson(23, 53, 1), HeroJson(24, 53, 2));
		InventoryManager inv = InventoryManager.instance;
		CMData.instance.mPlayerInfo.m_nPartySlot2_HeroMSQ = 21;
		// Hero 21 sits in party slot 2 and hero 22 is protected, so neither may be used as fuel.
		inv.UpdateHeroStatus(new List<long> { 22 }, true);

		HeroClass first = inv.GetCopyHero_EvolveFuel(53, new List<long>());
		// The lowest-level free copy of hero 53 is 23 (level 1), and the result is a copy, not the
		// held object.
		Assert.Equal(23, first.m_nMyHeroSQ);
		Assert.NotSame(inv.GetHero_one(23), first);

		Assert.Equal(24, inv.GetCopyHero_EvolveFuel(53, new List<long> { 23 }).m_nMyHeroSQ);
		// Excluding chosen ids walks up by level: 24 at level 2, then 20 at level 3, then none;
		// hero 55 is not held at all.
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

		// Hero 31 is missing from the server list and is deleted; 40 is not held and is ignored.
		inv.ServerSyncProccess_DeleteNotinHero("30,32,40");
		Assert.Equal(new long[] { 30, 32 }, inv.GetHeroList_Sort().Cast<HeroClass>().Select(h => h.m_nMyHeroSQ).OrderBy(x => x).ToArray());
		// Ids not held come back trimmed, once each and comma-joined as 40 and 41; "-1" gives an
		// empty string.
		Assert.Equal("40,41", inv.ServerSyncProccess_SearchNoHero(new[] { "30", " 40", "32", "41", "40" }));
		Assert.Equal(string.Empty, inv.ServerSyncProccess_SearchNoHero(new[] { "-1" }));

		// a hero already held keeps its protect flag when the server's copy comes in again
		LocalHeroes(HeroJson(30, 51, 4));
		// The second copy updates the level to 4, while the protect flag set earlier stays.
		Assert.Equal(4, inv.GetHero_one(30).m_nLV);
		Assert.True(inv.GetHero_one(30).m_bBongIn);

		// Nothing matches "-1", so every hero goes, the protected 30 included.
		inv.ServerSyncProccess_DeleteNotinHero("-1");
		Assert.Equal(0, inv.mHoldHeroListCount_Now);
	}
}
