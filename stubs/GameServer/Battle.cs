// Stand-in for the game's server: missions, mercenaries, boss and battle data, results, the party.
//
// Quests: the table below holds the game's TB_MST_QST_INFO rows (qst_sq, mis_sq, enter_mana,
// stg_cnt, bonus crystal, bonus gold, exp, helper points); a quest not in it is mission m, 3
// stages, 3 mana. Stage n has n + 1 enemies from the partner heroes at level = qst_sq (or the
// set enemies of s_SetStages); the last stage holds the boss (1/11/178 by qst_sq) alone.
// Clearing a mission's last quest clears it.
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
// fighter_data: the hero's rows of the skill tables below, the same rows as the game's
// TB_MST_BSC_SKL and TB_MST_LDR_SKL (data/SHDB/10_skill.sql): type, turn, cal_op, efct_val, dot_turn.
// party_save (slot_1_mhro_sq..slot_5_mhro_sq) sets the member's party as battle_data does and
// answers "1", or "-11" when the leader is not one of the member's heroes.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using LitJson;

namespace GameServer
{
	/// <summary>A skill row: SQ, SKL_TYPE, SKL_TURN, SKL_CAL_OP, SKL_EFCT_VAL, SKL_DOT_TURN.</summary>
	public class SkillRow
	{
		public int sq, turn, cal_op, efct_val, dot_turn;
		public string type;

		public SkillRow(int sq, string type, int turn, int cal_op, int efct_val, int dot_turn)
		{
			this.sq = sq; this.type = type; this.turn = turn; this.cal_op = cal_op; this.efct_val = efct_val; this.dot_turn = dot_turn;
		}
	}

	public static partial class Server
	{
		/// <summary>Active skills (a hero's bsc_skl_sq), as TB_MST_BSC_SKL.</summary>
		static readonly SkillRow[] s_BscSkills =
		{
			new SkillRow(1, "AT01", 5, 1, 300, 0), new SkillRow(2, "AT01", 4, 1, 250, 0), new SkillRow(3, "AT04", 6, 1, 500, 0), new SkillRow(4, "AT02", 6, 1, 50, 3),
			new SkillRow(5, "AT02", 5, 0, 800, 0), new SkillRow(6, "AT03", 7, 1, 200, 0), new SkillRow(7, "AT01", 8, 1, 100, 3), new SkillRow(8, "AR01", 4, 3, 300, 0),
			new SkillRow(9, "AR01", 6, 3, 100, 3), new SkillRow(10, "AR02", 12, 0, 0, 0), new SkillRow(11, "AC01", 7, 4, 50, 3), new SkillRow(12, "AC02", 6, 6, 7, 0),
			new SkillRow(13, "AC03", 6, 6, 50, 3), new SkillRow(14, "AC04", 5, 0, 60, 0), new SkillRow(15, "AC04", 8, 0, 20, 3), new SkillRow(16, "AC05", 7, 4, 30, 3),
			new SkillRow(17, "AC06", 8, 0, 2, 0), new SkillRow(18, "AT10", 6, 0, 25, 3), new SkillRow(19, "AT11", 9, 0, 20, 0), new SkillRow(20, "AT12", 7, 20, 500, 0),
			new SkillRow(21, "AT13", 9, 0, 2, 0), new SkillRow(22, "AT14", 6, 0, 200, 0), new SkillRow(23, "AT15", 7, 200, 200, 0), new SkillRow(24, "AT16", 8, 5, 0, 2),
			new SkillRow(25, "AT17", 6, 0, 150, 0), new SkillRow(26, "AT18", 6, 100, 500, 0), new SkillRow(27, "AT19", 7, 0, 300, 0), new SkillRow(28, "AT20", 7, 150, 130, 3),
			new SkillRow(29, "AT21", 8, 200, 5, 3),
		};
		/// <summary>Leader skills (a hero's ldr_skl_sq), as TB_MST_LDR_SKL.</summary>
		static readonly SkillRow[] s_LdrSkills =
		{
			new SkillRow(61, "LS01", 0, 0, 150, 0), new SkillRow(62, "LS01", 0, 5, 130, 0), new SkillRow(63, "LS02", 0, 0, 150, 0), new SkillRow(64, "LS03", 0, 1, 50, 0),
			new SkillRow(65, "LS04", 0, 3, 100, 0), new SkillRow(66, "LS05", 0, 0, 100, 0), new SkillRow(67, "LS06", 0, 50, 50, 0), new SkillRow(68, "LS07", 0, 0, 10, 0),
			new SkillRow(69, "LS10", 0, 80, 50, 0), new SkillRow(70, "LS11", 0, 30, 200, 0), new SkillRow(71, "LS12", 0, 5, 150, 0), new SkillRow(72, "LS13", 0, 80, 150, 0),
			new SkillRow(73, "LS14", 0, 4, 200, 0), new SkillRow(74, "LS15", 0, 4, 100, 0), new SkillRow(75, "LS16", 0, 0, 50, 0),
		};
		/// <summary>
		/// qst_sq, mis_sq, enter_mana, stg_cnt, bonus crystal, bonus gold, exp, helper points. Quest 1
		/// is the tutorial's: its skill step clears stage 3, then its last texts lead to the boss.
		/// </summary>
		static readonly int[][] s_Quests =
		{
			new int[] { 1, 1, 2, 4, 0, 100, 20, 5 }, new int[] { 2, 1, 2, 3, 0, 120, 25, 5 }, new int[] { 3, 1, 3, 3, 1, 150, 30, 5 },
			new int[] { 4, 2, 3, 3, 0, 180, 35, 5 }, new int[] { 5, 2, 3, 3, 0, 200, 40, 5 }, new int[] { 6, 2, 4, 4, 1, 250, 45, 5 },
			new int[] { 7, 3, 4, 4, 0, 300, 50, 5 }, new int[] { 8, 3, 5, 5, 1, 350, 60, 5 }, new int[] { 101, 101, 10, 5, 3, 1000, 100, 10 },
		};
		/// <summary>Stages that hold set enemies: qst_sq, stg_no, enemy count, hro_sq (quest 1's stage 3:
		/// one enemy of its element, which each main hero's skill clears at the tutorial's skill step).</summary>
		static readonly int[][] s_SetStages = { new int[] { 1, 3, 1, 51 } };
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
			AddPage("/hero_part/party_save.php", Page_PartySave, true);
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

		/// <summary>The skill's row of the table; no row (skill 0) sends an empty type and zeros.</summary>
		static void AddSkill(JsonData d, string prefix, int skillsq, SkillRow[] table)
		{
			SkillRow row = Array.Find(table, r => r.sq == skillsq) ?? new SkillRow(skillsq, string.Empty, 0, 0, 0, 0);
			d[prefix + "_sq"] = Str(skillsq);
			d[prefix + "_turn"] = Str(row.turn);
			d[prefix + "_type"] = row.type;
			d[prefix + "_cal_op"] = Str(row.cal_op);
			d[prefix + "_efct_val"] = Str(row.efct_val);
			d[prefix + "_dot_turn"] = Str(row.dot_turn);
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
			JsonData boss = EnemyData(QuestInfo(qst, req.GetInt("mis_sq"))[3], row.hro_sq, qst + 2, false, 0);
			d["boss_data"] = boss;
			return d;
		}

		/// <summary>The party the game sends becomes the member's party, for heroes it owns (a leader is needed).</summary>
		static bool SetParty(Member m, Req req)
		{
			long[] slots = new long[5];
			for (int i = 0; i < 5; i++)
			{
				long sq = req.GetLong("slot_" + (i + 1) + "_mhro_sq");
				slots[i] = FindHero(m, sq) != null ? sq : 0;
			}
			if (slots[0] == 0)
				return false;
			m.slot_1 = slots[0]; m.slot_2 = slots[1]; m.slot_3 = slots[2]; m.slot_4 = slots[3]; m.slot_5 = slots[4];
			return true;
		}

		/// <summary>party_save (slot_1_mhro_sq..slot_5_mhro_sq), sent when the party page changes the party.</summary>
		static JsonData Page_PartySave(Req req)
		{
			return SetParty(req.m_Member, req) ? Result("1") : Error("-11", "No leader.");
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

			SetParty(m, req);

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
				AddSkill(f, "bsc_skl", row.bsc_skl_sq, s_BscSkills);
				AddSkill(f, "ldr_skl", row.ldr_skl_sq, s_LdrSkills);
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
				int[] set = Array.Find(s_SetStages, x => x[0] == qst && x[1] == stg);
				int count = stg == stgCnt ? 1 : (set != null ? set[2] : 1 + stg);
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
					int hrosq = stg == stgCnt ? BossHero(qst) : (set != null ? set[3] : s_HonorPool[s_Random.Next(s_HonorPool.Length)]);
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
