// Stand-in for the game's server: missions, mercenaries, boss and battle data, results.
//
// Quests: the table below holds the game's TB_MST_QST_INFO rows (qst_sq, mis_sq, enter_mana,
// stg_cnt, bonus crystal, bonus gold, exp, helper points); a quest not in it is mission m, 3
// stages, 3 mana. Stage n has n + 1 enemies from the partner heroes at level = qst_sq; the last
// stage holds the boss (1/11/178 by qst_sq) alone. Clearing a mission's last quest clears it.
// Special mission 101 is open all day; event missions: none (evt_array is empty).
// battle_data (mis_sq, qst_sq, fnd_mem_cd, slot_1_mhro_sq..slot_5_mhro_sq) takes the mana ("-14"
// when short) and answers: bt_uuid, mem_data { curr_mana, mem_crystal, mana_chan_dttm,
// slot_ld_mhro_sq, slot_mhro_2_sq .. 5 }, fighter_data [ { mhro_sq, hro_sq, curr_skl_lv, t_hp,
// t_atk, t_heal, bsc_skl_sq, bsc_skl_turn, bsc_skl_type, bsc_skl_cal_op, bsc_skl_efct_val,
// bsc_skl_dot_turn, ldr_skl_sq, ldr_skl_* } ], qst_data { qst_attr, qst_rule_op, enter_mana,
// stg_cnt, hs_rewrd_point }, stg_data [ { stg_no, boss_yn ("1" boss, "0" not), appr_hro_cnt,
// drop_gold, hro_kill_gold, stg_bg } ], hero_data [ enemy: stg_no, hro_sq, curr_lv, drop_state
// ("H" drops a hero, "N" not), drop_gold, hro_id,
// hro_nm_sq, attr_cd_no, cls_lv_no, tribe_type_no, cls_type_no, hro_sex, atk_turn, enmy_pos (image size
// T3, T4 small), atlas_nm, curr_hp, curr_atk, curr_heal, curr_def ], battle_data { clr_qst_cnt, mission_clear,
// bt_gold, bt_crystal, bt_exp }, mem_result_data (the member after a win: mem_exp_sq, mem_exp,
// curr_max_exp, max_mana, mem_curr_rank, mem_curr_mis, mem_curr_qst, max_fnd_cnt, mem_gold,
// mem_crystal), thero_result_data [ the drops: hero JSON + thro_sq, hro_nm ].
// mercenary_list: fnd_data [ the leader hero JSON of other members + friend ("F" friend, "O"
// other), mem_nnm, mem_exp_sq, mem_cd, fnd_help_cnt ]; the server keeps a member "helper" so
// the list is never empty.
// result_data (bt_uuid) or result_data_re (bt_hash = GameManager.Md5Sum of it) applies the win once and answers
// hero_data [ { thro_sq, mhro_sq } ]; game_fail (bt_hash) ends the battle. Skills sent in
// fighter_data: 1 AT01, 2 AT02, 3 AC01 (turn 5, option 1, value 150), leader 69 LS01 (value 150).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using LitJson;

namespace GameServer
{
	public static partial class Server
	{
		/// <summary>qst_sq, mis_sq, enter_mana, stg_cnt, bonus crystal, bonus gold, exp, helper points.</summary>
		static readonly int[][] s_Quests =
		{
			new int[] { 1, 1, 2, 3, 0, 100, 20, 5 }, new int[] { 2, 1, 2, 3, 0, 120, 25, 5 }, new int[] { 3, 1, 3, 3, 1, 150, 30, 5 },
			new int[] { 4, 2, 3, 3, 0, 180, 35, 5 }, new int[] { 5, 2, 3, 3, 0, 200, 40, 5 }, new int[] { 6, 2, 4, 4, 1, 250, 45, 5 },
			new int[] { 7, 3, 4, 4, 0, 300, 50, 5 }, new int[] { 8, 3, 5, 5, 1, 350, 60, 5 }, new int[] { 101, 101, 10, 5, 3, 1000, 100, 10 },
		};
		/// <summary>Special missions, open all day.</summary>
		static readonly int[] SpecialMissions = { 101 };

		static void AddBattlePages()
		{
			AddPage("/mission_part/event_mission_list.php", Page_EventMissionList, true);
			AddPage("/mission_part/special_mission_list.php", Page_SpecialMissionList, true);
			AddPage("/battle_part/mercenary_list.php", Page_MercenaryList, true);
			AddPage("/battle_part/boss_data.php", Page_BossData, true);
			AddPage("/battle_part/battle_data.php", Page_BattleData, true);
			AddPage("/battle_part/result_data.php", Page_ResultData, true);
			AddPage("/battle_part/result_data_re.php", Page_ResultData, true);
			AddPage("/battle_part/game_fail.php", Page_GameFail, true);
		}

		/// <summary>What the game sends as bt_hash (GameManager.Md5Sum): SHA-1 of "ks" + the MD5 + "su", in hex.</summary>
		static string Md5Sum(string text)
		{
			StringBuilder sb = new StringBuilder();
			foreach (byte b in MD5.HashData(Encoding.UTF8.GetBytes(text)))
				sb.Append(b.ToString("x2"));
			string salted = "ks" + sb + "su";
			sb.Clear();
			foreach (byte b in SHA1.HashData(Encoding.ASCII.GetBytes(salted)))
				sb.Append(b.ToString("x2"));
			return sb.ToString();
		}

		/// <summary>The member's battle when the request names it by uuid or by its Md5Sum.</summary>
		static bool IsMyBattle(Member m, Req req)
		{
			if (m.bt_uuid == string.Empty)
				return false;
			return req.Get("bt_uuid") == m.bt_uuid || req.Get("bt_hash") == Md5Sum(m.bt_uuid);
		}

		static int[] QuestInfo(int qst, int mis)
		{
			foreach (int[] q in s_Quests)
				if (q[0] == qst)
					return q;
			return new int[] { qst, mis, 3, 3, 0, 10 * qst, 10 * qst, 5 };
		}

		static bool IsLastQuest(int qst, int mis)
		{
			foreach (int[] q in s_Quests)
				if (q[1] == mis && q[0] > qst)
					return false;
			return true;
		}

		static int BossHero(int qstsq)
		{
			int[] boss = { 1, 11, 178 };
			return boss[(qstsq - 1) % 3];
		}

		static void AddSkill(JsonData d, string prefix, int skillsq)
		{
			string type = skillsq == 69 ? "LS01" : (skillsq == 2 ? "AT02" : (skillsq == 3 ? "AC01" : "AT01"));
			d[prefix + "_sq"] = Str(skillsq);
			d[prefix + "_turn"] = skillsq == 69 ? "0" : "5";
			d[prefix + "_type"] = skillsq == 0 ? string.Empty : type;
			d[prefix + "_cal_op"] = "1";
			d[prefix + "_efct_val"] = "150";
			d[prefix + "_dot_turn"] = "0";
		}

		static JsonData EnemyData(int stg, int hrosq, int lv, bool drop, int dropGold)
		{
			HeroInfoRow row = HeroInfo(hrosq);
			JsonData d = Obj();
			d["stg_no"] = Str(stg);
			d["hro_sq"] = Str(hrosq);
			d["curr_lv"] = Str(lv);
			d["drop_state"] = drop ? "H" : "N";
			d["drop_gold"] = Str(dropGold);
			d["hro_id"] = row.hro_id;
			d["hro_nm_sq"] = Str(row.hro_nm_sq);
			d["attr_cd_no"] = row.attr;
			d["cls_lv_no"] = Str(row.cls_lv_no);
			d["tribe_type_no"] = row.tribe;
			d["cls_type_no"] = row.tendency;
			d["hro_sex"] = row.sex;
			d["atk_turn"] = "2";
			d["enmy_pos"] = row.cls_lv_no > 1 ? "T3" : "T4";
			d["atlas_nm"] = row.atlas;
			d["curr_hp"] = Str(HeroStat(row.hp, lv) * 3);
			d["curr_atk"] = Str(HeroStat(row.atk, lv) / 2);
			d["curr_heal"] = Str(HeroStat(row.heal, lv));
			d["curr_def"] = Str(lv);
			return d;
		}

		/* *******************************************************************************
		 *  Pages
		 * */

		static JsonData Page_EventMissionList(Req req)
		{
			JsonData d = Result("1");
			d["evt_array"] = Arr();
			return d;
		}

		static JsonData Page_SpecialMissionList(Req req)
		{
			JsonData d = Result("1");
			JsonData arr = Arr();
			foreach (int missq in SpecialMissions)
			{
				JsonData s = Obj();
				s["mis_sq"] = Str(missq);
				s["curr_time"] = Now();
				s["open_tm"] = "00:00";
				s["close_tm"] = "23:59";
				s["remain_time"] = Str((int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalHours);
				s["remain_cd"] = "H";
				arr.Add(s);
			}
			d["smis_array"] = arr;
			return d;
		}

		/// <summary>The leaders of the other members, friends first.</summary>
		static JsonData Page_MercenaryList(Req req)
		{
			Member m = req.m_Member;
			JsonData arr = Arr();
			List<Member> others = new List<Member>();
			foreach (Member other in s_State.m_listMember)
				if (other != m && FindHero(other, other.slot_1) != null)
					others.Add(other);
			others.Sort((a, b) => (m.friends.Contains(b.mem_cd) ? 1 : 0) - (m.friends.Contains(a.mem_cd) ? 1 : 0));
			foreach (Member other in others)
			{
				if (arr.Count >= 10)
					break;
				JsonData d = HeroData(FindHero(other, other.slot_1));
				d["friend"] = m.friends.Contains(other.mem_cd) ? "F" : "O";
				d["mem_nnm"] = other.mem_nnm;
				d["mem_exp_sq"] = Str(other.mem_exp_sq);
				d["mem_cd"] = other.mem_cd;
				d["fnd_help_cnt"] = "0";
				arr.Add(d);
			}
			JsonData reply = Result("1");
			reply["fnd_data"] = arr;
			return reply;
		}

		static JsonData Page_BossData(Req req)
		{
			int qst = req.GetInt("qst_sq");
			if (qst <= 0)
				return Error("-11", "No boss.");
			HeroInfoRow row = HeroInfo(BossHero(qst));
			JsonData d = Result("1");
			JsonData boss = EnemyData(3, row.hro_sq, qst + 2, false, 0);
			d["boss_data"] = boss;
			return d;
		}

		static JsonData Page_BattleData(Req req)
		{
			Member m = req.m_Member;
			int mis = req.GetInt("mis_sq");
			int qst = req.GetInt("qst_sq");
			if (mis <= 0 || qst <= 0)
				return Error("-11", "No quest.");
			int[] info = QuestInfo(qst, mis);
			int enterMana = info[2], stgCnt = info[3];
			RefillMana(m);
			if (m.curr_mana < enterMana)
				return Error("-14", "Not enough mana.");
			if (m.curr_mana >= MaxMana(m.mem_exp_sq))
				m.mana_chan_dttm = Now();
			m.curr_mana -= enterMana;

			// The party the game sends becomes the member's party, for heroes it owns.
			long[] slots = new long[5];
			for (int i = 0; i < 5; i++)
			{
				long sq = req.GetLong("slot_" + (i + 1) + "_mhro_sq");
				slots[i] = FindHero(m, sq) != null ? sq : 0;
			}
			if (slots[0] != 0)
			{
				m.slot_1 = slots[0]; m.slot_2 = slots[1]; m.slot_3 = slots[2]; m.slot_4 = slots[3]; m.slot_5 = slots[4];
			}

			m.bt_uuid = Guid.NewGuid().ToString("N");
			m.bt_mis_sq = mis;
			m.bt_qst_sq = qst;
			m.bt_special = req.Get("special") == "Y";
			m.bt_fnd_mem_cd = req.Get("fnd_mem_cd");
			m.bt_drop.Clear();

			JsonData d = Result("1");
			d["bt_uuid"] = m.bt_uuid;

			JsonData fighters = Arr();
			foreach (long sq in new long[] { m.slot_1, m.slot_2, m.slot_3, m.slot_4, m.slot_5 })
			{
				Hero h = FindHero(m, sq);
				if (h == null)
					continue;
				HeroInfoRow row = HeroInfo(h.hro_sq);
				JsonData f = Obj();
				f["mhro_sq"] = Str(h.mhro_sq);
				f["hro_sq"] = Str(h.hro_sq);
				f["curr_skl_lv"] = Str(h.curr_skl_lv);
				f["t_hp"] = Str(HeroStat(row.hp, h.curr_lv));
				f["t_atk"] = Str(HeroStat(row.atk, h.curr_lv));
				f["t_heal"] = Str(HeroStat(row.heal, h.curr_lv));
				AddSkill(f, "bsc_skl", row.bsc_skl_sq);
				AddSkill(f, "ldr_skl", row.ldr_skl_sq);
				fighters.Add(f);
			}
			d["fighter_data"] = fighters;

			JsonData quest = Obj();
			quest["qst_attr"] = "A";
			quest["qst_rule_op"] = "1";
			quest["enter_mana"] = Str(enterMana);
			quest["stg_cnt"] = Str(stgCnt);
			quest["hs_rewrd_point"] = Str(info[7]);
			d["qst_data"] = quest;

			JsonData stages = Arr();
			JsonData enemies = Arr();
			JsonData drops = Arr();
			int gold = 0;
			for (int stg = 1; stg <= stgCnt; stg++)
			{
				int count = stg == stgCnt ? 1 : 1 + stg;
				JsonData s = Obj();
				s["stg_no"] = Str(stg);
				s["boss_yn"] = stg == stgCnt ? "1" : "0";
				s["appr_hro_cnt"] = Str(count);
				s["drop_gold"] = Str(10 * qst);
				s["hro_kill_gold"] = Str(5 * qst);
				s["stg_bg"] = "bg_field";
				stages.Add(s);
				gold += 10 * qst + 5 * qst * count;
				for (int e = 0; e < count; e++)
				{
					int hrosq = stg == stgCnt ? BossHero(qst) : s_HonorPool[s_Random.Next(s_HonorPool.Length)];
					bool drop = stg != stgCnt && s_Random.Next(100) < 30;
					enemies.Add(EnemyData(stg, hrosq, stg == stgCnt ? qst + 2 : qst, drop, 5 * qst));
					if (drop)
					{
						m.bt_drop.Add(hrosq);
						Hero temp = new Hero { mhro_sq = 0, hro_sq = hrosq, ins_dttm = Now() };
						JsonData t = HeroData(temp);
						t["thro_sq"] = Str(m.bt_drop.Count);
						t["hro_nm"] = HeroInfo(hrosq).hro_id;
						drops.Add(t);
					}
				}
			}
			d["stg_data"] = stages;
			d["hero_data"] = enemies;
			d["thero_result_data"] = drops;

			// What a win gives; result_data applies it.
			bool firstClear = true;
			int clrCount = 0;
			foreach (MyQuest q in m.quests)
			{
				if (q.qst_sq == qst && q.qst_state == "CLR")
					firstClear = false;
				if (q.mis_sq == mis && q.qst_state == "CLR")
					clrCount++;
			}
			bool missionClear = firstClear && !m.bt_special && IsLastQuest(qst, mis);
			m.bt_gold = gold + (firstClear ? info[5] : 0);
			m.bt_exp = info[6];
			m.bt_crystal = firstClear ? info[4] : 0;

			JsonData battle = Obj();
			battle["clr_qst_cnt"] = Str(clrCount + (firstClear ? 1 : 0));
			battle["mission_clear"] = missionClear ? "Y" : "N";
			battle["bt_gold"] = Str(m.bt_gold);
			battle["bt_crystal"] = Str(m.bt_crystal);
			battle["bt_exp"] = Str(m.bt_exp);
			d["battle_data"] = battle;

			// The member as it will be after the win.
			Member after = JsonMapper.ToObject<Member>(JsonMapper.ToJson(m));
			ApplyWin(after, false);
			JsonData res = Obj();
			res["mem_exp_sq"] = Str(after.mem_exp_sq);
			res["mem_exp"] = Str(after.mem_exp);
			res["curr_max_exp"] = Str(MaxExp(after.mem_exp_sq));
			res["max_mana"] = Str(MaxMana(after.mem_exp_sq));
			res["mem_curr_rank"] = Str(after.mem_curr_rank);
			res["mem_curr_mis"] = Str(after.mem_curr_mis);
			res["mem_curr_qst"] = Str(after.mem_curr_qst);
			res["max_fnd_cnt"] = Str(MaxFriend(after.mem_exp_sq));
			res["mem_gold"] = Str(after.mem_gold);
			res["mem_crystal"] = Str(after.mem_crystal);
			d["mem_result_data"] = res;

			JsonData mem = MemberData(m);
			d["mem_data"] = mem;
			return d;
		}

		/// <summary>
		/// Gives the battle's gold, exp and crystals, clears the quest and opens the next one;
		/// with makeHeroes the drops become heroes (their ids are returned).
		/// </summary>
		static List<Hero> ApplyWin(Member m, bool makeHeroes)
		{
			m.mem_gold += m.bt_gold;
			m.mem_crystal += m.bt_crystal;
			AddMemberExp(m, m.bt_exp);
			List<Hero> made = new List<Hero>();
			if (makeHeroes)
				foreach (int hrosq in m.bt_drop)
					made.Add(NewHero(m, hrosq));
			if (m.bt_special)
				return made;

			int mis = m.bt_mis_sq, qst = m.bt_qst_sq;
			MyQuest quest = m.quests.Find(q => q.qst_sq == qst);
			if (quest == null)
			{
				quest = new MyQuest { mis_sq = mis, qst_sq = qst, qst_start_dttm = Now() };
				m.quests.Add(quest);
			}
			if (quest.qst_state != "CLR")
			{
				quest.qst_state = "CLR";
				quest.qst_clear_dttm = Now();
				int nextMis = IsLastQuest(qst, mis) ? mis + 1 : mis;
				if (nextMis != mis)
				{
					MyMission done = m.missions.Find(x => x.mis_sq == mis);
					if (done != null)
					{
						done.mis_state = "CLR";
						done.mis_clear_dttm = Now();
					}
					if (m.missions.Find(x => x.mis_sq == nextMis) == null)
						m.missions.Add(new MyMission { mis_sq = nextMis, mis_start_dttm = Now() });
				}
				if (m.quests.Find(q => q.qst_sq == qst + 1) == null)
					m.quests.Add(new MyQuest { mis_sq = nextMis, qst_sq = qst + 1, qst_start_dttm = Now() });
			}
			if (qst > m.mem_curr_qst)
			{
				m.mem_curr_qst = qst;
				m.mem_curr_mis = IsLastQuest(qst, mis) ? mis + 1 : mis;
			}
			int cleared = 0;
			foreach (MyQuest q in m.quests)
				if (q.qst_state == "CLR")
					cleared++;
			m.mem_curr_rank = cleared + 1;
			return made;
		}

		/// <summary>A win is applied once; asking again with the same battle gives the same ids.</summary>
		static JsonData Page_ResultData(Req req)
		{
			Member m = req.m_Member;
			string kept;
			if (!IsMyBattle(m, req))
			{
				if (m.recall.TryGetValue("B", out kept) && (req.Get("bt_uuid") != string.Empty || req.Get("bt_hash") != string.Empty))
				{
					JsonData old = JsonMapper.ToObject(kept);
					if (old["bt_uuid"].ToString() == req.Get("bt_uuid") || Md5Sum(old["bt_uuid"].ToString()) == req.Get("bt_hash"))
						return old;
				}
				return Error("-11", "No battle.");
			}
			List<Hero> made = ApplyWin(m, true);
			if (m.bt_fnd_mem_cd != string.Empty && m.bt_fnd_mem_cd != m.mem_cd)
			{
				Member helper = FindMember(m.bt_fnd_mem_cd);
				if (helper != null)
					helper.honor_point += 10;
			}
			JsonData d = Result("1");
			JsonData arr = Arr();
			for (int i = 0; i < made.Count; i++)
			{
				JsonData h = Obj();
				h["thro_sq"] = Str(i + 1);
				h["mhro_sq"] = Str(made[i].mhro_sq);
				arr.Add(h);
			}
			d["hero_data"] = arr;
			d["bt_uuid"] = m.bt_uuid;
			m.recall["B"] = d.ToJson();
			m.bt_uuid = string.Empty;
			return d;
		}

		static JsonData Page_GameFail(Req req)
		{
			Member m = req.m_Member;
			if (IsMyBattle(m, req))
				m.bt_uuid = string.Empty;
			return Result("1");
		}
	}
}
