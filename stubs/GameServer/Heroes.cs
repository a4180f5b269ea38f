// Stand-in for the game's server: heroes (its own small hero table, gacha, sell, level-up,
// evolve, the recovery call SReCallProcess, and GiveMeHero).
//
// Hero JSON, one owned hero, as every page sends it (InventoryManager.InsertHero,
// UpdateHero, HeroLevelUp and ServerSyncProccess_UpdateHero read these keys; all values strings):
//   mhro_sq (my-hero id, long), hro_sq (hero table id, HeroClass.m_nHeroSQ), hro_id (sprite id),
//   hro_nm_sq (name text id), attr_cd_no (F/W/T/L/D), cls_lv_no (class/stars), tribe_type_no,
//   cls_type_no, hro_sex, lv_up_type_no, curr_lv, max_lv, curr_exp, max_exp (exp to next level),
//   curr_skl_lv, curr_cost, curr_hp, curr_atk, curr_heal, curr_def, ad_hp, ad_atk, ad_heal,
//   sok_cnt, sok_1_mhro_sq .. sok_5_mhro_sq, sell_money (per level), bsc_skl_sq, ldr_skl_sq,
//   atlas_nm, new_yn (Y for a hero not seen yet), ins_dttm.
// Where it goes:
//   member block (login, join, restore, main_char_select, give_me_hero): "hero_data": [hero, ...]
//   gacha:  "hero_data": hero (an object), "rmem_data": { honor_point, mem_crystal, mem_gold }
//   hero_sell: "rmem_data": { mem_gold }
//   hero_levelup: "rhero_data": hero + { success_cd: N/B/C }, "hero_data": hero, "rmem_data": { mem_gold }
//   hero_evolve: "hero_data": the new hero (an object; the base and fuels are gone),
//                "rmem_data": { mem_gold, slot_ld_mhro_sq, slot_mhro_2_sq .. slot_mhro_5_sq }
//   recall_process (re_mode G/R/L/E): the same reply again, but "mem_data" for "rmem_data" and
//                "hero_data": [hero] (an array). "-11" when there is nothing to recover.
// Gacha: "H" costs 100 honor points, "C" costs 3 crystals ("-12" when short, "-15" when the hero
// inventory is full). Level-up costs base level * LV_UP_MIX_COST gold per fuel ("-13" when short,
// "-18" at max level); each fuel gives its LV_UP_MIX_EXP * level exp, times 1.5 (B) or 2 (C) on a
// lucky roll; hero max_exp = level * 100. Evolve costs EVO_COST gold and turns the base into the
// EVO_SQ hero ("-19" when it has none). Selling pays SELL_MONEY * level per hero; party heroes
// cannot be sold or used ("-17"), heroes not owned "-16".
// GiveMeHero takes mhro_list, the comma-joined my-hero ids (ServerSyncProccess_SearchNoHero).
//
// The hero table below holds the same rows as the game's TB_MST_HERO (data/SHDB): hro_sq 1
// F_ceasar, 11 W_william, 178 T_robin (main heroes; main character 1/2/3 gets 1/11/178) and 51,
// 53, 55 {F,W,T}_dongdong. Evolution here: 51 -> 1, 53 -> 11, 55 -> 178 for 500 gold.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public class Hero
	{
		public long mhro_sq;
		public string mem_cd = string.Empty;
		public int hro_sq;
		public int curr_lv = 1;
		public int curr_exp = 0;
		public int curr_skl_lv = 1;
		public bool is_new = true;
		public string ins_dttm = string.Empty;
	}

	public class HeroInfoRow
	{
		public int hro_sq;
		public string hro_id;
		public int hro_nm_sq;
		public string attr, tribe, tendency, sex, atlas;
		public int cls_lv_no;
		public int hp, atk, heal, cost, max_lv, bsc_skl_sq, ldr_skl_sq, mix_exp, mix_cost, sell_money, max_sok, evolve, evo_cost;
	}

	public static partial class Server
	{
		static readonly HeroInfoRow[] s_HeroTable =
		{
			new HeroInfoRow { hro_sq = 1, hro_id = "F_ceasar_01_T3", hro_nm_sq = 100000, attr = "F", cls_lv_no = 2, tribe = "H", tendency = "ATK", cost = 4, bsc_skl_sq = 1, ldr_skl_sq = 0, max_lv = 20, hp = 65, atk = 42, heal = 11, mix_exp = 100, mix_cost = 200, sell_money = 150, max_sok = 2, sex = "M", atlas = "hero_atlas_01" },
			new HeroInfoRow { hro_sq = 11, hro_id = "W_william_01_T3", hro_nm_sq = 100010, attr = "W", cls_lv_no = 2, tribe = "H", tendency = "HP", cost = 4, bsc_skl_sq = 2, ldr_skl_sq = 69, max_lv = 20, hp = 62, atk = 42, heal = 11, mix_exp = 100, mix_cost = 200, sell_money = 150, max_sok = 2, sex = "M", atlas = "hero_atlas_01" },
			new HeroInfoRow { hro_sq = 178, hro_id = "T_robin_01_T4", hro_nm_sq = 100177, attr = "T", cls_lv_no = 2, tribe = "H", tendency = "REC", cost = 4, bsc_skl_sq = 3, ldr_skl_sq = 0, max_lv = 20, hp = 62, atk = 42, heal = 11, mix_exp = 100, mix_cost = 200, sell_money = 150, max_sok = 2, sex = "F", atlas = "hero_atlas_02" },
			new HeroInfoRow { hro_sq = 51, hro_id = "F_dongdong_01_T4", hro_nm_sq = 100050, attr = "F", cls_lv_no = 1, tribe = "A", tendency = "ATK", cost = 2, max_lv = 10, hp = 39, atk = 42, heal = 9, mix_exp = 50, mix_cost = 100, sell_money = 60, max_sok = 1, sex = "M", atlas = "hero_atlas_02", evolve = 1, evo_cost = 500 },
			new HeroInfoRow { hro_sq = 53, hro_id = "W_dongdong_01_T4", hro_nm_sq = 100052, attr = "W", cls_lv_no = 1, tribe = "A", tendency = "HP", cost = 2, bsc_skl_sq = 9, max_lv = 10, hp = 71, atk = 36, heal = 11, mix_exp = 50, mix_cost = 100, sell_money = 60, max_sok = 1, sex = "M", atlas = "hero_atlas_02", evolve = 11, evo_cost = 500 },
			new HeroInfoRow { hro_sq = 55, hro_id = "T_dongdong_01_T4", hro_nm_sq = 100054, attr = "T", cls_lv_no = 1, tribe = "A", tendency = "HP", cost = 2, bsc_skl_sq = 4, max_lv = 10, hp = 71, atk = 36, heal = 11, mix_exp = 50, mix_cost = 100, sell_money = 60, max_sok = 1, sex = "M", atlas = "hero_atlas_02", evolve = 178, evo_cost = 500 },
		};

		/// <summary>Gacha pools: honor points draw the partners, crystals also the main heroes.</summary>
		static readonly int[] s_HonorPool = { 51, 53, 55 };
		static readonly int[] s_CrystalPool = { 1, 11, 178, 51, 53, 55 };

		static void AddHeroPages()
		{
			AddPage("/hero_part/give_me_hero.php", Page_GiveMeHero, true);
			AddPage("/hero_part/gacha.php", Page_Gacha, true);
			AddPage("/hero_part/hero_sell.php", Page_HeroSell, true);
			AddPage("/hero_part/hero_levelup.php", Page_HeroLevelUp, true);
			AddPage("/hero_part/hero_evolve.php", Page_HeroEvolve, true);
			AddPage("/hero_part/recall_process.php", Page_ReCall, true);
		}

		static HeroInfoRow HeroInfo(int hrosq)
		{
			foreach (HeroInfoRow row in s_HeroTable)
				if (row.hro_sq == hrosq)
					return row;
			return s_HeroTable[0];
		}

		static List<Hero> HeroesOf(Member m)
		{
			List<Hero> list = new List<Hero>();
			foreach (Hero h in s_State.m_listHero)
				if (h.mem_cd == m.mem_cd)
					list.Add(h);
			return list;
		}

		static Hero FindHero(Member m, long mhrosq)
		{
			foreach (Hero h in s_State.m_listHero)
				if (h.mhro_sq == mhrosq && h.mem_cd == m.mem_cd)
					return h;
			return null;
		}

		static Hero NewHero(Member m, int hrosq)
		{
			Hero h = new Hero();
			h.mhro_sq = s_State.m_nNextHeroSQ++;
			h.mem_cd = m.mem_cd;
			h.hro_sq = hrosq;
			h.ins_dttm = Now();
			s_State.m_listHero.Add(h);
			return h;
		}

		static int HeroStat(int baseValue, int lv)
		{
			return baseValue + (lv - 1) * Math.Max(1, baseValue / 20);
		}

		static int HeroMaxExp(int lv) { return lv * 100; }

		static int AverageCost(Member m)
		{
			int sum = 0, count = 0;
			foreach (long sq in new long[] { m.slot_1, m.slot_2, m.slot_3, m.slot_4, m.slot_5 })
			{
				Hero h = FindHero(m, sq);
				if (h != null)
				{
					sum += HeroInfo(h.hro_sq).cost;
					count++;
				}
			}
			return count == 0 ? 0 : sum / count;
		}

		static JsonData HeroData(Hero h)
		{
			HeroInfoRow row = HeroInfo(h.hro_sq);
			JsonData d = Obj();
			d["mhro_sq"] = Str(h.mhro_sq);
			d["hro_sq"] = Str(h.hro_sq);
			d["hro_id"] = row.hro_id;
			d["hro_nm_sq"] = Str(row.hro_nm_sq);
			d["attr_cd_no"] = row.attr;
			d["cls_lv_no"] = Str(row.cls_lv_no);
			d["tribe_type_no"] = row.tribe;
			d["cls_type_no"] = row.tendency;
			d["hro_sex"] = row.sex;
			d["lv_up_type_no"] = Str(row.cls_lv_no);
			d["curr_lv"] = Str(h.curr_lv);
			d["max_lv"] = Str(row.max_lv);
			d["curr_exp"] = Str(h.curr_exp);
			d["max_exp"] = Str(HeroMaxExp(h.curr_lv));
			d["curr_skl_lv"] = Str(h.curr_skl_lv);
			d["curr_cost"] = Str(row.cost);
			d["curr_hp"] = Str(HeroStat(row.hp, h.curr_lv));
			d["curr_atk"] = Str(HeroStat(row.atk, h.curr_lv));
			d["curr_heal"] = Str(HeroStat(row.heal, h.curr_lv));
			d["curr_def"] = "0";
			d["ad_hp"] = "0";
			d["ad_atk"] = "0";
			d["ad_heal"] = "0";
			d["sok_cnt"] = Str(row.max_sok);
			for (int i = 1; i <= 5; i++)
				d["sok_" + i + "_mhro_sq"] = "0";
			d["sell_money"] = Str(row.sell_money);
			d["bsc_skl_sq"] = Str(row.bsc_skl_sq);
			d["ldr_skl_sq"] = Str(row.ldr_skl_sq);
			d["atlas_nm"] = row.atlas;
			d["new_yn"] = h.is_new ? "Y" : "N";
			d["ins_dttm"] = h.ins_dttm;
			return d;
		}

		static JsonData HeroArray(Hero h)
		{
			JsonData arr = Arr();
			arr.Add(HeroData(h));
			return arr;
		}

		/// <summary>The fuel ids of a form (mhro_sq_1..n), without the 0 padding.</summary>
		static List<long> Fuels(Req req, int count)
		{
			List<long> list = new List<long>();
			for (int i = 1; i <= count; i++)
			{
				long sq = req.GetLong("mhro_sq_" + i);
				if (sq > 0 && !list.Contains(sq))
					list.Add(sq);
			}
			return list;
		}

		static bool InParty(Member m, long sq)
		{
			return sq == m.slot_1 || sq == m.slot_2 || sq == m.slot_3 || sq == m.slot_4 || sq == m.slot_5;
		}

		/// <summary>Keeps the reply for SReCallProcess, with mem_data and hero_data as an array.</summary>
		static void KeepRecall(Member m, string mode, JsonData reply, Hero hero)
		{
			JsonData re = JsonMapper.ToObject(reply.ToJson());
			JsonData mem = re["rmem_data"];
			re["mem_data"] = mem;
			if (hero != null)
				re["hero_data"] = HeroArray(hero);
			m.recall[mode] = re.ToJson();
		}

		/* *******************************************************************************
		 *  Pages
		 * */

		static JsonData Page_GiveMeHero(Req req)
		{
			JsonData d = Result("1");
			JsonData heroes = Arr();
			foreach (string s in req.Get("mhro_list").Split(','))
			{
				long sq;
				if (!long.TryParse(s.Trim(), out sq))
					continue;
				Hero h = FindHero(req.m_Member, sq);
				if (h != null)
					heroes.Add(HeroData(h));
			}
			d["hero_data"] = heroes;
			return d;
		}

		static JsonData Page_Gacha(Req req)
		{
			Member m = req.m_Member;
			bool crystal = req.Get("gacha_type") == "C";
			if (HeroesOf(m).Count >= m.inven_size)
				return Error("-15", "The hero inventory is full.");
			if (crystal && m.mem_crystal < 3)
				return Error("-12", "Not enough crystals.");
			if (!crystal && m.honor_point < 100)
				return Error("-12", "Not enough honor points.");

			if (crystal)
				m.mem_crystal -= 3;
			else
				m.honor_point -= 100;
			int[] pool = crystal ? s_CrystalPool : s_HonorPool;
			Hero h = NewHero(m, pool[s_Random.Next(pool.Length)]);

			JsonData d = Result("1");
			JsonData mem = Obj();
			mem["honor_point"] = Str(m.honor_point);
			mem["mem_crystal"] = Str(m.mem_crystal);
			mem["mem_gold"] = Str(m.mem_gold);
			d["rmem_data"] = mem;
			d["hero_data"] = HeroData(h);
			KeepRecall(m, "G", d, h);
			return d;
		}

		static JsonData Page_HeroSell(Req req)
		{
			Member m = req.m_Member;
			List<long> sell = Fuels(req, 6);
			if (sell.Count == 0)
				return Error("-11", "No hero to sell.");
			List<Hero> heroes = new List<Hero>();
			foreach (long sq in sell)
			{
				Hero h = FindHero(m, sq);
				if (h == null)
					return Error("-16", "The hero is not yours.");
				if (InParty(m, sq))
					return Error("-17", "A party hero cannot be sold.");
				heroes.Add(h);
			}
			foreach (Hero h in heroes)
			{
				m.mem_gold += HeroInfo(h.hro_sq).sell_money * h.curr_lv;
				s_State.m_listHero.Remove(h);
			}
			JsonData d = Result("1");
			JsonData mem = Obj();
			mem["mem_gold"] = Str(m.mem_gold);
			d["rmem_data"] = mem;
			KeepRecall(m, "R", d, null);
			return d;
		}

		static JsonData Page_HeroLevelUp(Req req)
		{
			Member m = req.m_Member;
			Hero hero = FindHero(m, req.GetLong("mhro_sq"));
			if (hero == null)
				return Error("-16", "The hero is not yours.");
			List<long> fuelIds = Fuels(req, 5);
			fuelIds.Remove(hero.mhro_sq);
			if (fuelIds.Count == 0)
				return Error("-11", "Choose heroes to use.");
			HeroInfoRow row = HeroInfo(hero.hro_sq);
			if (hero.curr_lv >= row.max_lv)
				return Error("-18", "The hero is at its highest level.");
			List<Hero> fuels = new List<Hero>();
			foreach (long sq in fuelIds)
			{
				Hero f = FindHero(m, sq);
				if (f == null)
					return Error("-16", "The hero is not yours.");
				if (InParty(m, sq))
					return Error("-17", "A party hero cannot be used.");
				fuels.Add(f);
			}
			int price = hero.curr_lv * row.mix_cost * fuels.Count;
			if (m.mem_gold < price)
				return Error("-13", "Not enough gold.");

			int exp = 0;
			foreach (Hero f in fuels)
			{
				exp += HeroInfo(f.hro_sq).mix_exp * f.curr_lv;
				s_State.m_listHero.Remove(f);
			}
			int roll = s_Random.Next(100);
			string success = roll < 80 ? "N" : (roll < 95 ? "B" : "C");
			if (success == "B")
				exp = exp * 3 / 2;
			else if (success == "C")
				exp = exp * 2;
			m.mem_gold -= price;
			hero.curr_exp += exp;
			while (hero.curr_lv < row.max_lv && hero.curr_exp >= HeroMaxExp(hero.curr_lv))
			{
				hero.curr_exp -= HeroMaxExp(hero.curr_lv);
				hero.curr_lv++;
			}
			if (hero.curr_lv >= row.max_lv)
				hero.curr_exp = 0;

			JsonData d = Result("1");
			JsonData rhero = HeroData(hero);
			rhero["success_cd"] = success;
			d["rhero_data"] = rhero;
			d["hero_data"] = HeroData(hero);
			JsonData mem = Obj();
			mem["mem_gold"] = Str(m.mem_gold);
			d["rmem_data"] = mem;
			KeepRecall(m, "L", d, hero);
			return d;
		}

		static JsonData Page_HeroEvolve(Req req)
		{
			Member m = req.m_Member;
			Hero hero = FindHero(m, req.GetLong("mhro_sq"));
			if (hero == null)
				return Error("-16", "The hero is not yours.");
			HeroInfoRow row = HeroInfo(hero.hro_sq);
			if (row.evolve == 0)
				return Error("-19", "The hero cannot evolve.");
			List<long> fuelIds = Fuels(req, 5);
			fuelIds.Remove(hero.mhro_sq);
			List<Hero> fuels = new List<Hero>();
			foreach (long sq in fuelIds)
			{
				Hero f = FindHero(m, sq);
				if (f == null)
					return Error("-16", "The hero is not yours.");
				if (InParty(m, sq))
					return Error("-17", "A party hero cannot be used.");
				fuels.Add(f);
			}
			int price = row.evo_cost;
			if (m.mem_gold < price)
				return Error("-13", "Not enough gold.");

			m.mem_gold -= price;
			foreach (Hero f in fuels)
				s_State.m_listHero.Remove(f);
			s_State.m_listHero.Remove(hero);
			Hero evolved = NewHero(m, row.evolve);
			evolved.curr_skl_lv = hero.curr_skl_lv;
			if (m.slot_1 == hero.mhro_sq) m.slot_1 = evolved.mhro_sq;
			if (m.slot_2 == hero.mhro_sq) m.slot_2 = evolved.mhro_sq;
			if (m.slot_3 == hero.mhro_sq) m.slot_3 = evolved.mhro_sq;
			if (m.slot_4 == hero.mhro_sq) m.slot_4 = evolved.mhro_sq;
			if (m.slot_5 == hero.mhro_sq) m.slot_5 = evolved.mhro_sq;

			JsonData d = Result("1");
			JsonData mem = Obj();
			mem["mem_gold"] = Str(m.mem_gold);
			mem["slot_ld_mhro_sq"] = Str(m.slot_1);
			mem["slot_mhro_2_sq"] = Str(m.slot_2);
			mem["slot_mhro_3_sq"] = Str(m.slot_3);
			mem["slot_mhro_4_sq"] = Str(m.slot_4);
			mem["slot_mhro_5_sq"] = Str(m.slot_5);
			d["rmem_data"] = mem;
			d["hero_data"] = HeroData(evolved);
			d["base_mhro_sq"] = Str(hero.mhro_sq);
			KeepRecall(m, "E", d, evolved);
			return d;
		}

		/// <summary>
		/// The kept reply of the last call of that mode; for "L" and "E" only when it was for the
		/// given base hero.
		/// </summary>
		static JsonData Page_ReCall(Req req)
		{
			Member m = req.m_Member;
			string mode = req.Get("re_mode");
			string kept;
			if (!m.recall.TryGetValue(mode, out kept))
				return Error("-11", "Nothing to recover.");
			JsonData d = JsonMapper.ToObject(kept);
			long msq = req.GetLong("mhro_sq");
			if (mode == "L" && msq != 0 && d["hero_data"][0]["mhro_sq"].ToString() != Str(msq))
				return Error("-11", "Nothing to recover.");
			if (mode == "E" && msq != 0 && d["base_mhro_sq"].ToString() != Str(msq))
				return Error("-11", "Nothing to recover.");
			return d;
		}
	}
}
