using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using LitJson;

// Hero JSON from the server (keys read here; every value a string):
//   "hero_data": one hero (an object: gacha, evolve, level-up) or a list of heroes (login, restore,
//   give_me_hero, the recovery replies), each hero with
//   mhro_sq (my-hero id), hro_sq (master hero id), curr_lv, max_lv, curr_exp, max_exp (the exp of
//   the current level's span, as the gauges read them), curr_skl_lv, ad_hp, ad_atk, ad_heal,
//   sok_cnt, sok_1_mhro_sq .. sok_5_mhro_sq, sell_money (gold a level), new_yn, ins_dttm.
// The master data (name, element, class, stats, skills, evolution) comes from TB_MST_HERO.

/// <summary>
/// The player's heroes: kept in TBMB_HERO (SHDB.db) and in memory, with the master data of
/// TB_MST_HERO; sorting, the new and protect flags, level-up, evolve fuel and the gallery
/// (TBMB_DOGAM: 1 seen in battle, 2 owned).
/// </summary>
public class InventoryManager : MonoBehaviour
{
	// 보유 영웅
	List<HeroClass> mHoldHeroList = new List<HeroClass>();
	public int mHoldHeroListCount_Now = 0;

	// 속성 정렬 순서 : 화, 수, 목, 광, 암
	static readonly string[] m_sAttOrder = { "F", "W", "T", "L", "D" };

	public static InventoryManager s_instance = null;
	public static InventoryManager instance
	{
		get
		{
			if (null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(InventoryManager)) as InventoryManager;

				if (null == s_instance)
				{
					Debug.Log("Fail to get InventoryManager Manager Instance");
				}
			}

			return s_instance;
		}
	}

	void Start()
	{
	}

	//======================================================================
	// 보유 영웅 로드
	//======================================================================
	const string MASTER_COLUMNS = "M.HRO_ID, M.HRO_NM_SQ, M.ATTR, M.CLS_LV, M.TRIBE_TYPE, M.TENDENCY_TYPE, M.COST, M.CONTENT_SQ, "
		+ "M.BSC_SKL_SQ, M.LDR_SKL_SQ, M.LV_UP_TYPE_NO, M.MAX_LV AS M_MAX_LV, M.HP, M.ATK, M.HEAL, M.DEF, M.LV_UP_MIX_EXP, "
		+ "M.LV_UP_MIX_COST, M.EVO_1_HRO_SQ, M.EVO_2_HRO_SQ, M.EVO_3_HRO_SQ, M.EVO_4_HRO_SQ, M.EVO_5_HRO_SQ, M.EVO_SQ, "
		+ "M.EVO_COST, M.ENCHANT_COST, M.SELL_MONEY AS M_SELL_MONEY, M.MAX_SOK, M.HRO_SEX, M.ATK_TURN, M.SIZE_TYPE, "
		+ "M.ATLAS_NM, M.MAX_HP, M.MAX_ATK, M.MAX_HEAL";

	/// <summary>
	/// Reads every row of TBMB_HERO with its master row into the hold list.
	/// </summary>
	public void DBLoad_HoldHeroList()
	{
		mHoldHeroList.Clear();

		IDataReader dr = dbAccess.instance.ParamQuery("SELECT H.MHRO_SQ, H.HRO_SQ, H.CURR_LV, H.MAX_LV, H.CURR_EXP, H.MAX_EXP, H.SOK_CNT, "
			+ "H.SOK_1_MHRO_SQ, H.SOK_2_MHRO_SQ, H.SOK_3_MHRO_SQ, H.SOK_4_MHRO_SQ, H.SOK_5_MHRO_SQ, H.SELL_MONEY, H.AD_HP, H.AD_ATK, "
			+ "H.AD_HEAL, H.CURR_SKL_LV, H.HRO_STATUS, H.NEW_YN, H.BONGIN_YN, " + MASTER_COLUMNS
			+ " FROM TBMB_HERO H LEFT JOIN TB_MST_HERO M ON M.HRO_SQ = H.HRO_SQ ORDER BY H.MHRO_SQ");
		while (dr.Read())
		{
			HeroClass hero = new HeroClass();
			hero.HeroInit();
			SetMasterInfo(hero, dr);

			hero.m_nMyHeroSQ		= ReadLong(dr, "MHRO_SQ");
			hero.m_nHeroSQ			= ReadInt(dr, "HRO_SQ");
			hero.m_nLV				= ReadInt(dr, "CURR_LV");
			if (hero.m_nMaxLV == 0)
				hero.m_nMaxLV		= ReadInt(dr, "MAX_LV");
			hero.m_nCurrentExp		= ReadInt(dr, "CURR_EXP");
			hero.m_nMaxExp			= ReadInt(dr, "MAX_EXP");
			hero.m_nUseSocketHero	= ReadInt(dr, "SOK_CNT");
			hero.m_nSocket1_HeroSQ	= ReadLong(dr, "SOK_1_MHRO_SQ");
			hero.m_nSocket2_HeroSQ	= ReadLong(dr, "SOK_2_MHRO_SQ");
			hero.m_nSocket3_HeroSQ	= ReadLong(dr, "SOK_3_MHRO_SQ");
			hero.m_nSocket4_HeroSQ	= ReadLong(dr, "SOK_4_MHRO_SQ");
			hero.m_nSocket5_HeroSQ	= ReadLong(dr, "SOK_5_MHRO_SQ");
			if (ReadInt(dr, "SELL_MONEY") > 0)
				hero.m_nSellCost	= ReadInt(dr, "SELL_MONEY");
			hero.m_nAddHP			= ReadInt(dr, "AD_HP");
			hero.m_nAddATK			= ReadInt(dr, "AD_ATK");
			hero.m_nAddRecup		= ReadInt(dr, "AD_HEAL");
			hero.m_nSkillLV			= ReadInt(dr, "CURR_SKL_LV");
			hero.m_sHeroCurrStatus	= ReadString(dr, "HRO_STATUS");
			hero.m_bNewHero			= ReadString(dr, "NEW_YN") == "Y";
			hero.m_bBongIn			= ReadString(dr, "BONGIN_YN") == "Y";
			hero.m_UnkownStep		= 2;

			SetLevelStat(hero);
			mHoldHeroList.Add(hero);
		}
		dr.Close();

		mHoldHeroListCount_Now = mHoldHeroList.Count;
	}

	/// <summary>
	/// The inventory's own entry (callers copy it before changing it), or null.
	/// </summary>
	public HeroClass GetHero_one(long heromsq)
	{
		for (int i = 0; i < mHoldHeroList.Count; i++)
		{
			if (mHoldHeroList[i].m_nMyHeroSQ == heromsq)
				return mHoldHeroList[i];
		}
		return null;
	}

	/// <summary>
	/// The held heroes in the order of CMDefineData.CM_SortType: 0 element (F, W, T, L, D), then
	/// hero and the higher level first; 1 attack, 2 HP, 3 recovery, the strongest first; 4 the
	/// newest first. Equal heroes keep the order they were obtained in.
	/// </summary>
	public ArrayList GetHeroList_Sort()
	{
		List<HeroClass> list = new List<HeroClass>(mHoldHeroList);
		int sorttype = CMDefineData.CM_SortType;

		list.Sort(delegate(HeroClass a, HeroClass b)
		{
			int c = 0;
			switch (sorttype)
			{
				case 0:
					c = AttOrder(a.m_sAtt).CompareTo(AttOrder(b.m_sAtt));
					if (c == 0) c = a.m_nHeroSQ.CompareTo(b.m_nHeroSQ);
					if (c == 0) c = b.m_nLV.CompareTo(a.m_nLV);
					break;
				case 1:
					c = b.GetHeroATK().CompareTo(a.GetHeroATK());
					break;
				case 2:
					c = b.GetHeroHP().CompareTo(a.GetHeroHP());
					break;
				case 3:
					c = b.GetHeroREC().CompareTo(a.GetHeroREC());
					break;
				default:
					return b.m_nMyHeroSQ.CompareTo(a.m_nMyHeroSQ);
			}
			if (c == 0) c = a.m_nMyHeroSQ.CompareTo(b.m_nMyHeroSQ);
			return c;
		});

		return new ArrayList(list);
	}

	static int AttOrder(string att)
	{
		int idx = System.Array.IndexOf(m_sAttOrder, att);
		return idx < 0 ? m_sAttOrder.Length : idx;
	}

	//======================================================================
	// 영웅 저장 (서버 데이타)
	//======================================================================
	/// <summary>
	/// Saves the reply's "hero_data" (one hero or a list) in TBMB_HERO, registers each hero in the
	/// gallery as owned, and reloads the hold list. A reply without heroes changes nothing.
	/// </summary>
	public void InsertHero(string json)
	{
		if (string.IsNullOrEmpty(json))
			return;

		List<JsonData> heroes = GetHeroDataList(JsonMapper.ToObject(json));
		if (heroes.Count == 0)
			return;

		dbAccess.instance.BeginTransaction();
		for (int i = 0; i < heroes.Count; i++)
		{
			SaveHero(heroes[i]);
			InsertDogam(CMFunction.GetJsonStringToInt(JString(heroes[i], "hro_sq")), 2);
		}
		dbAccess.instance.EndTransaction();

		DBLoad_HoldHeroList();
	}

	/// <summary>
	/// The heroes of a reply (level-up recovery) are saved over the local rows.
	/// </summary>
	public void UpdateHero(string json)
	{
		InsertHero(json);
	}

	/// <summary>
	/// After a level-up: the fuel heroes are gone and the base hero takes the reply's values.
	/// </summary>
	public void HeroLevelUp(string json, long baseheromsq, long fuel1, long fuel2, long fuel3, long fuel4, long fuel5)
	{
		List<long> fuels = new List<long>();
		foreach (long msq in new long[] { fuel1, fuel2, fuel3, fuel4, fuel5 })
		{
			if (msq > 0 && msq != baseheromsq)
				fuels.Add(msq);
		}

		DeleteHeroRows(fuels);
		InsertHero(json);
	}

	/// <summary>
	/// A hero dropped in battle (the server gave it m_nMyHeroSQ) joins the hold list as new.
	/// </summary>
	public void AddDropHero(HeroClass hero)
	{
		if (hero == null || hero.m_nMyHeroSQ <= 0)
			return;

		int lv = hero.m_nLV > 0 ? hero.m_nLV : 1;
		HeroClass master = DBLoad_VirtualHero_One(hero.m_nHeroSQ);
		List<int> explist = GetLevelUpEXPList(master.m_sLvUpTypeNo, lv, lv);

		dbAccess.instance.NonQuery("INSERT OR REPLACE INTO TBMB_HERO (MHRO_SQ, HRO_SQ, CURR_LV, MAX_LV, CURR_EXP, MAX_EXP, MAX_SOK, "
			+ "SELL_MONEY, CURR_SKL_LV, NEW_YN, BONGIN_YN, INS_DTTM) VALUES (@p0, @p1, @p2, @p3, 0, @p4, @p5, @p6, 1, 'Y', 'N', @p7)",
			hero.m_nMyHeroSQ, hero.m_nHeroSQ, lv, master.m_nMaxLV, explist[0], master.m_nMaxSocket, master.m_nSellCost,
			System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

		DBLoad_HoldHeroList();
	}

	//======================================================================
	// 삭제
	//======================================================================
	/// <summary>
	/// Deletes the listed heroes (ids 0 or below are skipped) and shows the list box again; null
	/// deletes every hero.
	/// </summary>
	public void InHeroDelete(List<long> heromsqlist)
	{
		if (heromsqlist == null)
		{
			InitHeroDelete();
			return;
		}

		DeleteHeroRows(heromsqlist);
		DBLoad_HoldHeroList();
		Refresh_HeroListBox();
	}

	/// <summary>
	/// Empties the hero table, before a new member's heroes come in.
	/// </summary>
	public void InitHeroDelete()
	{
		dbAccess.instance.NonQuery("DELETE FROM TBMB_HERO");
		mHoldHeroList.Clear();
		mHoldHeroListCount_Now = 0;
	}

	void DeleteHeroRows(List<long> heromsqlist)
	{
		dbAccess.instance.BeginTransaction();
		for (int i = 0; i < heromsqlist.Count; i++)
		{
			if (heromsqlist[i] > 0)
				dbAccess.instance.NonQuery("DELETE FROM TBMB_HERO WHERE MHRO_SQ = @p0", heromsqlist[i]);
		}
		dbAccess.instance.EndTransaction();
	}

	//======================================================================
	// 상태 (new, 봉인)
	//======================================================================
	public int GetNewHeroCount()
	{
		int count = 0;
		for (int i = 0; i < mHoldHeroList.Count; i++)
		{
			if (mHoldHeroList[i].m_bNewHero)
				count++;
		}
		return count;
	}

	public void ResetNew_OneHero(long heromsq)
	{
		dbAccess.instance.NonQuery("UPDATE TBMB_HERO SET NEW_YN = 'N' WHERE MHRO_SQ = @p0", heromsq);

		HeroClass hero = GetHero_one(heromsq);
		if (hero != null)
			hero.m_bNewHero = false;
	}

	public void ResetNew_AllHero()
	{
		dbAccess.instance.NonQuery("UPDATE TBMB_HERO SET NEW_YN = 'N'");

		for (int i = 0; i < mHoldHeroList.Count; i++)
			mHoldHeroList[i].m_bNewHero = false;
	}

	/// <summary>
	/// Protects (봉인) the listed heroes, or lifts the protection: a protected hero is not sold
	/// and not used up as fuel.
	/// </summary>
	public void UpdateHeroStatus(List<long> heromsqlist, bool isprotect)
	{
		string yn = isprotect ? "Y" : "N";

		dbAccess.instance.BeginTransaction();
		for (int i = 0; i < heromsqlist.Count; i++)
		{
			dbAccess.instance.NonQuery("UPDATE TBMB_HERO SET BONGIN_YN = @p1 WHERE MHRO_SQ = @p0", heromsqlist[i], yn);

			HeroClass hero = GetHero_one(heromsqlist[i]);
			if (hero != null)
				hero.m_bBongIn = isprotect;
		}
		dbAccess.instance.EndTransaction();
	}

	//======================================================================
	// 레벨업, 진화
	//======================================================================
	/// <summary>
	/// The exp span of each level from startlv to endlv (at least startlv): the exp that takes a
	/// hero of that level-up type from the level to the next. A level missing in the table gives 0.
	/// </summary>
	public List<int> GetLevelUpEXPList(string lvuptype, int startlv, int endlv)
	{
		if (string.IsNullOrEmpty(lvuptype))
			lvuptype = "1";
		if (endlv < startlv)
			endlv = startlv;

		Dictionary<int, int> needexp = new Dictionary<int, int>();
		IDataReader dr = dbAccess.instance.ParamQuery("SELECT LV, NEED_EXP FROM TB_MST_HERO_EXP WHERE LV_UP_TYPE_NO = @p0 AND LV BETWEEN @p1 AND @p2",
			lvuptype, startlv, endlv);
		while (dr.Read())
			needexp[ReadInt(dr, "LV")] = ReadInt(dr, "NEED_EXP");
		dr.Close();

		List<int> list = new List<int>();
		for (int lv = startlv; lv <= endlv; lv++)
		{
			int exp;
			list.Add(needexp.TryGetValue(lv, out exp) ? exp : 0);
		}
		return list;
	}

	/// <summary>
	/// A copy of a held hero of master id herosq that can be used up in an evolution: not already
	/// chosen (usedmsqlist), not in the party, not protected; the lowest level first, then the
	/// oldest. Null when there is none.
	/// </summary>
	public HeroClass GetCopyHero_EvolveFuel(int herosq, List<long> usedmsqlist)
	{
		HeroClass best = null;
		for (int i = 0; i < mHoldHeroList.Count; i++)
		{
			HeroClass hero = mHoldHeroList[i];
			if (hero.m_nHeroSQ != herosq || hero.m_bBongIn || IsPartyHero(hero.m_nMyHeroSQ))
				continue;
			if (usedmsqlist != null && usedmsqlist.Contains(hero.m_nMyHeroSQ))
				continue;
			if (best == null || hero.m_nLV < best.m_nLV || (hero.m_nLV == best.m_nLV && hero.m_nMyHeroSQ < best.m_nMyHeroSQ))
				best = hero;
		}
		return best == null ? null : best.Copy() as HeroClass;
	}

	bool IsPartyHero(long heromsq)
	{
		if (CMData.instance == null)
			return false;
		for (int slot = 1; slot <= 5; slot++)
		{
			if (CMData.instance.GetDeckHeroMSQ(slot) == heromsq)
				return true;
		}
		return false;
	}

	//======================================================================
	// 마스터 영웅, 도감
	//======================================================================
	/// <summary>
	/// A hero made from its master row alone, at level 1 (friends' leaders, mercenaries, enemies,
	/// the form an evolution gives). m_UnkownStep is its gallery state (0 never met). Unknown ids
	/// give an empty hero with that m_nHeroSQ.
	/// </summary>
	public HeroClass DBLoad_VirtualHero_One(int herosq)
	{
		HeroClass hero = new HeroClass();
		hero.HeroInit();
		hero.m_nHeroSQ = herosq;

		IDataReader dr = dbAccess.instance.ParamQuery("SELECT M.HRO_SQ, IFNULL(D.DOGAM_TYPE, 0) AS DOGAM_TYPE, " + MASTER_COLUMNS
			+ " FROM TB_MST_HERO M LEFT JOIN TBMB_DOGAM D ON D.HRO_SQ = M.HRO_SQ WHERE M.HRO_SQ = @p0", herosq);
		if (dr.Read())
			SetVirtualInfo(hero, dr);
		dr.Close();

		hero.m_nMaxExp = GetLevelUpEXPList(hero.m_sLvUpTypeNo, 1, 1)[0];
		return hero;
	}

	/// <summary>
	/// Every master hero in catalogue order, each with its gallery state in m_UnkownStep (0 never
	/// met, 1 seen in battle, 2 owned).
	/// </summary>
	public List<HeroClass> DBLoad_GalleryList()
	{
		List<HeroClass> list = new List<HeroClass>();

		IDataReader dr = dbAccess.instance.ParamQuery("SELECT M.HRO_SQ, IFNULL(D.DOGAM_TYPE, 0) AS DOGAM_TYPE, " + MASTER_COLUMNS
			+ " FROM TB_MST_HERO M LEFT JOIN TBMB_DOGAM D ON D.HRO_SQ = M.HRO_SQ ORDER BY M.HRO_SQ");
		while (dr.Read())
		{
			HeroClass hero = new HeroClass();
			hero.HeroInit();
			SetVirtualInfo(hero, dr);
			list.Add(hero);
		}
		dr.Close();

		// a level-1 hero's gauge: 0 of the first level's span
		for (int i = 0; i < list.Count; i++)
			list[i].m_nMaxExp = GetLevelUpEXPList(list[i].m_sLvUpTypeNo, 1, 1)[0];
		return list;
	}

	/// <summary>
	/// True when the hero has been owned before (gallery state 2).
	/// </summary>
	public bool DBLoad_IsDogam(int herosq)
	{
		int type = 0;
		IDataReader dr = dbAccess.instance.ParamQuery("SELECT DOGAM_TYPE FROM TBMB_DOGAM WHERE HRO_SQ = @p0", herosq);
		if (dr.Read())
			type = ReadInt(dr, "DOGAM_TYPE");
		dr.Close();

		return type >= 2;
	}

	/// <summary>
	/// Records a hero in the gallery (1 seen, 2 owned); a state never goes back down.
	/// </summary>
	public void InsertDogam(int herosq, int dogamtype)
	{
		if (herosq <= 0)
			return;

		dbAccess.instance.NonQuery("INSERT OR IGNORE INTO TBMB_DOGAM (HRO_SQ, DOGAM_TYPE) VALUES (@p0, @p1)", herosq, dogamtype);
		dbAccess.instance.NonQuery("UPDATE TBMB_DOGAM SET DOGAM_TYPE = @p1 WHERE HRO_SQ = @p0 AND DOGAM_TYPE < @p1", herosq, dogamtype);
	}

	/// <summary>
	/// Shows the hold list again in the hero list box while it is on screen (after heroes came in
	/// or the inventory grew).
	/// </summary>
	public void Refresh_HeroListBox()
	{
		Page_HeroListBox box = FindObjectOfType(typeof(Page_HeroListBox)) as Page_HeroListBox;
		if (box == null || box.mHeroList == null || box.mHeroList.mParent_ThumbnailList == null)
			return;
		if (!box.mHeroList.mParent_ThumbnailList.active)
			return;

		box.mHeroList.SetHeroList(GetHeroList_Sort());
	}

	//======================================================================
	// 로그인 동기화
	//======================================================================
	/// <summary>
	/// Deletes the local heroes whose ids are not in the server's comma list; "-1" (no heroes)
	/// deletes them all.
	/// </summary>
	public void ServerSyncProccess_DeleteNotinHero(string activeherolist)
	{
		List<long> active = ParseMSQList(activeherolist);

		List<long> remove = new List<long>();
		for (int i = 0; i < mHoldHeroList.Count; i++)
		{
			if (!active.Contains(mHoldHeroList[i].m_nMyHeroSQ))
				remove.Add(mHoldHeroList[i].m_nMyHeroSQ);
		}

		// The table may hold heroes not loaded yet (first sync of a start).
		IDataReader dr = dbAccess.instance.ParamQuery("SELECT MHRO_SQ FROM TBMB_HERO");
		while (dr.Read())
		{
			long msq = ReadLong(dr, "MHRO_SQ");
			if (!active.Contains(msq) && !remove.Contains(msq))
				remove.Add(msq);
		}
		dr.Close();

		DeleteHeroRows(remove);
		DBLoad_HoldHeroList();
	}

	/// <summary>
	/// Saves the heroes of the login reply's "hero_data" over the local rows, and registers them in
	/// the gallery as owned again (login empties TBMB_DOGAM: MenuQuickMenuPop.StartZalvanor).
	/// </summary>
	public void ServerSyncProccess_UpdateHero(JsonData jData)
	{
		List<JsonData> heroes = GetHeroDataList(jData);

		dbAccess.instance.BeginTransaction();
		for (int i = 0; i < heroes.Count; i++)
		{
			SaveHero(heroes[i]);
			InsertDogam(CMFunction.GetJsonStringToInt(JString(heroes[i], "hro_sq")), 2);
		}
		dbAccess.instance.EndTransaction();

		DBLoad_HoldHeroList();
	}

	/// <summary>
	/// The server's hero ids that are not in TBMB_HERO, as the comma list that GiveMeHero sends;
	/// empty when nothing is missing.
	/// </summary>
	public string ServerSyncProccess_SearchNoHero(string[] activeheroes)
	{
		List<string> missing = new List<string>();
		for (int i = 0; i < activeheroes.Length; i++)
		{
			long msq;
			if (!long.TryParse(activeheroes[i].Trim(), out msq) || msq <= 0)
				continue;

			IDataReader dr = dbAccess.instance.ParamQuery("SELECT MHRO_SQ FROM TBMB_HERO WHERE MHRO_SQ = @p0", msq);
			bool exist = dr.Read();
			dr.Close();

			if (!exist && !missing.Contains(msq.ToString()))
				missing.Add(msq.ToString());
		}
		return string.Join(",", missing.ToArray());
	}

	//======================================================================
	// 내부
	//======================================================================
	static List<long> ParseMSQList(string list)
	{
		List<long> result = new List<long>();
		if (string.IsNullOrEmpty(list))
			return result;

		foreach (string s in list.Split(','))
		{
			long msq;
			if (long.TryParse(s.Trim(), out msq) && msq > 0)
				result.Add(msq);
		}
		return result;
	}

	/// <summary>
	/// The heroes under "hero_data": one object or a list; none when the key is absent.
	/// </summary>
	static List<JsonData> GetHeroDataList(JsonData root)
	{
		List<JsonData> list = new List<JsonData>();
		if (root == null || !root.IsObject || !((IDictionary)root).Contains("hero_data"))
			return list;

		JsonData data = root["hero_data"];
		if (data == null)
			return list;

		if (data.IsArray)
		{
			for (int i = 0; i < data.Count; i++)
				list.Add(data[i]);
		}
		else if (data.IsObject)
		{
			list.Add(data);
		}
		return list;
	}

	static string JString(JsonData hero, string key)
	{
		if (!((IDictionary)hero).Contains(key) || hero[key] == null)
			return string.Empty;
		return hero[key].ToString().Trim();
	}

	static int JInt(JsonData hero, string key)
	{
		return CMFunction.GetJsonStringToInt(JString(hero, key));
	}

	/// <summary>
	/// Writes one server hero into TBMB_HERO. A hero already there keeps its local new and
	/// protect flags; a new one takes new_yn (new unless the server says "N").
	/// </summary>
	void SaveHero(JsonData hero)
	{
		long msq = CMFunction.GetJsonStringToLong(JString(hero, "mhro_sq"));
		if (msq <= 0)
			return;

		IDataReader dr = dbAccess.instance.ParamQuery("SELECT MHRO_SQ FROM TBMB_HERO WHERE MHRO_SQ = @p0", msq);
		bool exist = dr.Read();
		dr.Close();

		object[] values =
		{
			msq, JInt(hero, "hro_sq"), JInt(hero, "curr_lv"), JInt(hero, "max_lv"), JInt(hero, "curr_exp"), JInt(hero, "max_exp"),
			JInt(hero, "sok_cnt"), CMFunction.GetJsonStringToLong(JString(hero, "sok_1_mhro_sq")),
			CMFunction.GetJsonStringToLong(JString(hero, "sok_2_mhro_sq")), CMFunction.GetJsonStringToLong(JString(hero, "sok_3_mhro_sq")),
			CMFunction.GetJsonStringToLong(JString(hero, "sok_4_mhro_sq")), CMFunction.GetJsonStringToLong(JString(hero, "sok_5_mhro_sq")),
			JInt(hero, "sell_money"), JInt(hero, "ad_hp"), JInt(hero, "ad_atk"), JInt(hero, "ad_heal"), JInt(hero, "curr_skl_lv"),
			JString(hero, "new_yn") == "N" ? "N" : "Y", JString(hero, "ins_dttm"),
		};

		if (exist)
		{
			dbAccess.instance.NonQuery("UPDATE TBMB_HERO SET HRO_SQ = @p1, CURR_LV = @p2, MAX_LV = @p3, CURR_EXP = @p4, MAX_EXP = @p5, "
				+ "SOK_CNT = @p6, SOK_1_MHRO_SQ = @p7, SOK_2_MHRO_SQ = @p8, SOK_3_MHRO_SQ = @p9, SOK_4_MHRO_SQ = @p10, SOK_5_MHRO_SQ = @p11, "
				+ "SELL_MONEY = @p12, AD_HP = @p13, AD_ATK = @p14, AD_HEAL = @p15, CURR_SKL_LV = @p16 WHERE MHRO_SQ = @p0", values);
		}
		else
		{
			dbAccess.instance.NonQuery("INSERT INTO TBMB_HERO (MHRO_SQ, HRO_SQ, CURR_LV, MAX_LV, CURR_EXP, MAX_EXP, SOK_CNT, SOK_1_MHRO_SQ, "
				+ "SOK_2_MHRO_SQ, SOK_3_MHRO_SQ, SOK_4_MHRO_SQ, SOK_5_MHRO_SQ, SELL_MONEY, AD_HP, AD_ATK, AD_HEAL, CURR_SKL_LV, NEW_YN, "
				+ "BONGIN_YN, INS_DTTM) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, "
				+ "@p17, 'N', @p18)", values);
		}
	}

	/// <summary>
	/// The master columns (MASTER_COLUMNS) of a row; a missing master row leaves the hero as it is.
	/// </summary>
	static void SetMasterInfo(HeroClass hero, IDataReader dr)
	{
		if (dr.IsDBNull(dr.GetOrdinal("HRO_ID")))
			return;

		hero.m_sHeroID				= ReadString(dr, "HRO_ID");
		hero.m_nHeroNameSQ			= ReadInt(dr, "HRO_NM_SQ");
		hero.m_sAtt					= ReadString(dr, "ATTR");
		hero.m_nClassLV				= ReadInt(dr, "CLS_LV");
		hero.m_sTribeType			= ReadString(dr, "TRIBE_TYPE");
		hero.m_sTendencyType		= ReadString(dr, "TENDENCY_TYPE");
		hero.m_nCost				= ReadInt(dr, "COST");
		hero.m_nContentSQ			= ReadInt(dr, "CONTENT_SQ");
		hero.m_nSkillIndex			= ReadInt(dr, "BSC_SKL_SQ");
		hero.m_nLeaderSkillIndex	= ReadInt(dr, "LDR_SKL_SQ");
		hero.m_sLvUpTypeNo			= ReadString(dr, "LV_UP_TYPE_NO");
		hero.m_nMaxLV				= ReadInt(dr, "M_MAX_LV");
		hero.m_nDEF					= ReadInt(dr, "DEF");
		hero.m_nLvUpMixExp			= ReadInt(dr, "LV_UP_MIX_EXP");
		hero.m_nLvUpMixCost			= ReadInt(dr, "LV_UP_MIX_COST");
		hero.m_nEvolution1_HeroSQ	= ReadInt(dr, "EVO_1_HRO_SQ");
		hero.m_nEvolution2_HeroSQ	= ReadInt(dr, "EVO_2_HRO_SQ");
		hero.m_nEvolution3_HeroSQ	= ReadInt(dr, "EVO_3_HRO_SQ");
		hero.m_nEvolution4_HeroSQ	= ReadInt(dr, "EVO_4_HRO_SQ");
		hero.m_nEvolution5_HeroSQ	= ReadInt(dr, "EVO_5_HRO_SQ");
		hero.m_nEvolutionSQ			= ReadInt(dr, "EVO_SQ");
		hero.m_nEvolutionCost		= ReadInt(dr, "EVO_COST");
		hero.m_nEnchatCost			= ReadInt(dr, "ENCHANT_COST");
		hero.m_nSellCost			= ReadInt(dr, "M_SELL_MONEY");
		hero.m_nMaxSocket			= ReadInt(dr, "MAX_SOK");
		hero.m_sSex					= ReadString(dr, "HRO_SEX");
		hero.m_nEnemyATKTurn		= ReadInt(dr, "ATK_TURN");
		hero.m_sEnemySizeType		= ReadString(dr, "SIZE_TYPE");
		hero.m_sAtlasName			= ReadString(dr, "ATLAS_NM");

		hero.m_nDefaultHP			= ReadInt(dr, "HP");
		hero.m_nDefaultATK			= ReadInt(dr, "ATK");
		hero.m_nDefaultRecup		= ReadInt(dr, "HEAL");
		hero.m_nDefaultMaxHP		= ReadInt(dr, "MAX_HP");
		hero.m_nDefaultMaxATK		= ReadInt(dr, "MAX_ATK");
		hero.m_nDefaultMaxRecup		= ReadInt(dr, "MAX_HEAL");
	}

	void SetVirtualInfo(HeroClass hero, IDataReader dr)
	{
		SetMasterInfo(hero, dr);
		hero.m_nHeroSQ		= ReadInt(dr, "HRO_SQ");
		hero.m_nSeachNum	= hero.m_nHeroSQ;
		hero.m_nLV			= 1;
		hero.m_nSkillLV		= 1;
		hero.m_nCurrentExp	= 0;
		hero.m_UnkownStep	= ReadInt(dr, "DOGAM_TYPE");
		SetLevelStat(hero);
	}

	/// <summary>
	/// Stats grow evenly from level 1 to the max level, e.g. HP 65 at level 1 and 122 at level 20
	/// give 68 at level 2 (the rule Page_Levelup shows).
	/// </summary>
	static void SetLevelStat(HeroClass hero)
	{
		hero.m_nHP		= LevelStat(hero.m_nDefaultHP, hero.m_nDefaultMaxHP, hero.m_nLV, hero.m_nMaxLV);
		hero.m_nATK		= LevelStat(hero.m_nDefaultATK, hero.m_nDefaultMaxATK, hero.m_nLV, hero.m_nMaxLV);
		hero.m_nRecup	= LevelStat(hero.m_nDefaultRecup, hero.m_nDefaultMaxRecup, hero.m_nLV, hero.m_nMaxLV);
	}

	static int LevelStat(int basestat, int maxstat, int lv, int maxlv)
	{
		if (maxlv <= 1 || lv <= 1)
			return basestat;
		if (lv > maxlv)
			lv = maxlv;
		return basestat + (maxstat - basestat) * (lv - 1) / (maxlv - 1);
	}

	static string ReadString(IDataReader dr, string column)
	{
		int i = dr.GetOrdinal(column);
		return dr.IsDBNull(i) ? string.Empty : dr.GetValue(i).ToString().Trim();
	}

	static int ReadInt(IDataReader dr, string column)
	{
		int i = dr.GetOrdinal(column);
		return dr.IsDBNull(i) ? 0 : System.Convert.ToInt32(dr.GetValue(i));
	}

	static long ReadLong(IDataReader dr, string column)
	{
		int i = dr.GetOrdinal(column);
		return dr.IsDBNull(i) ? 0 : System.Convert.ToInt64(dr.GetValue(i));
	}
}
