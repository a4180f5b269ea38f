// Stand-in for the game's server: member pages (login, join, restore, main character, dashboard).
//
// The member block that login.php, auto_login, email_login, join, rejoin, restore, lite/middle
// login and main_char_select answer (CMData.InsertMember / AutoLoginSuccess_SetPlayerInfo /
// MainCharSelectSuccess_SetPlayerInfo read it):
//   result, err, msg,
//   mem_data { mem_cd, mem_nnm, main_chr_sq, mem_gold, mem_crystal, honor_point, mem_exp_sq (level),
//              mem_exp, curr_max_exp, curr_mana, max_mana, mana_chan_dttm, inven_size (max heroes),
//              max_fnd_cnt, mem_curr_rank, mem_curr_mis, mem_curr_qst, avr_cost, slot_ld_mhro_sq,
//              slot_mhro_2_sq .. slot_mhro_5_sq, active_hero ("12,15,20"), appear_cnt, server_dttm,
//              is_review (Y/N), is_recomm (Y/N) },
//   hero_data [ hero, ... ] (see Heroes.cs), mis_data [ { mis_sq, mis_state (ING/CLR),
//   mis_start_dttm, mis_clear_dttm, ins_dttm, upt_dttm } ], qst_data [ { mis_sq, qst_sq,
//   qst_state, qst_start_dttm, qst_clear_dttm, ins_dttm, upt_dttm } ], mnotice [ text ],
//   notice [ text ], new_mail, t_mail_cnt (gifts), f_mail_cnt (friend requests).
// login.php answers "1" with that block for a known mem_cd, "-1" for an unknown one and "-999"
// in maintenance. join: empty nickname "-22", symbols "-23", taken "-21", mem_cd already a member
// "-82" (the game takes it as success). nick_check: "1" free, else the same codes. restore: an
// unknown nickname "-31". email_login: "1" with the block of the member of that e-mail whose
// email_pass is the hash the game sends of the password (GameManager.Md5Sum), else "-31".
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public class MyMission
	{
		public int mis_sq;
		public string mis_state = "ING";
		public string mis_start_dttm = string.Empty;
		public string mis_clear_dttm = string.Empty;
	}

	public class MyQuest
	{
		public int mis_sq;
		public int qst_sq;
		public string qst_state = "ING";
		public string qst_start_dttm = string.Empty;
		public string qst_clear_dttm = string.Empty;
	}

	public class Member
	{
		public string mem_cd = string.Empty;
		public string mem_nnm = string.Empty;
		public string mem_auth = string.Empty;
		public string email = string.Empty;
		public string email_pass = string.Empty;
		public int main_chr_sq = 0;
		public int mem_gold = 0;
		public int mem_crystal = 0;
		public int honor_point = 0;
		public int mem_exp_sq = 1;
		public int mem_exp = 0;
		public int curr_mana = 0;
		public string mana_chan_dttm = string.Empty;
		public int inven_size = 30;
		public int mem_curr_rank = 1;
		public int mem_curr_mis = 1;
		public int mem_curr_qst = 0;
		public long slot_1 = 0, slot_2 = 0, slot_3 = 0, slot_4 = 0, slot_5 = 0;
		public int appear_cnt = 0;
		public bool logged_in = false;
		public string login_dttm = string.Empty;
		public string ins_dttm = string.Empty;
		public bool is_review = false;
		public bool is_recomm = false;
		public List<MyMission> missions = new List<MyMission>();
		public List<MyQuest> quests = new List<MyQuest>();
		public List<string> friends = new List<string>();
		public List<string> used_codes = new List<string>();
		/// <summary>Last reply of each recoverable call: "G","R","L","E" (heroes), "I" (items), "B" (battle result).</summary>
		public Dictionary<string, string> recall = new Dictionary<string, string>();
		/// <summary>The battle in progress: its uuid, mission, quest, whether special, merc.</summary>
		public string bt_uuid = string.Empty;
		public int bt_mis_sq = 0;
		public int bt_qst_sq = 0;
		public bool bt_special = false;
		public string bt_fnd_mem_cd = string.Empty;
		public int bt_gold = 0;
		public int bt_exp = 0;
		public int bt_crystal = 0;
		public List<int> bt_drop = new List<int>();
	}

	public static partial class Server
	{
		static readonly string[] s_Notice = { "Welcome to the game server stand-in." };

		static void AddLoginPages()
		{
			AddPage("/loginout_part/login.php", Page_Login, false);
			AddPage("/loginout_part/auto_login.php", Page_AutoLogin, false);
			AddPage("/loginout_part/email_login.php", Page_EMailLogin, false);
			AddPage("/loginout_part/join.php", Page_Join, false);
			AddPage("/loginout_part/rejoin.php", Page_ReJoin, false);
			AddPage("/loginout_part/nick_check.php", Page_NickCheck, false);
			AddPage("/loginout_part/restore.php", Page_Restore, false);
			AddPage("/loginout_part/lite_login.php", Page_LiteLogin, false);
			AddPage("/loginout_part/middle_login.php", Page_LiteLogin, false);
			AddPage("/loginout_part/logout.php", Page_LogOut, false);
			AddPage("/loginout_part/main_char_select.php", Page_MainCharSelect, true);
			AddPage("/main_part/dashboard.php", Page_DashBoard, true);
		}

		/* *******************************************************************************
		 *  Member rules
		 * */

		/// <summary>The member level table, as the game's TB_MST_EXP: mem_exp counts up, and the level rises at MAX_EXP.</summary>
		static readonly int[] s_MaxExp = { 100, 250, 450, 700, 1000, 1400, 1900, 2500, 3200, 4000 };
		static int MaxExp(int lv) { return lv <= s_MaxExp.Length ? s_MaxExp[lv - 1] : 4000 + (lv - s_MaxExp.Length) * 1000; }
		static int MaxMana(int lv) { return 9 + lv; }
		static int MaxFriend(int lv) { return 10 + (lv - 1) / 2; }

		/// <summary>Mana comes back one point each ten minutes after mana_chan_dttm, up to the maximum.</summary>
		static void RefillMana(Member m)
		{
			int max = MaxMana(m.mem_exp_sq);
			DateTime last;
			if (m.curr_mana >= max || !DateTime.TryParse(m.mana_chan_dttm, out last))
			{
				if (m.mana_chan_dttm == string.Empty)
					m.mana_chan_dttm = Now();
				return;
			}
			int periods = (int)((DateTime.Now - last).TotalMinutes / 10);
			if (periods <= 0)
				return;
			m.curr_mana = Math.Min(max, m.curr_mana + periods);
			m.mana_chan_dttm = m.curr_mana >= max ? Now() : last.AddMinutes(periods * 10).ToString("yyyy-MM-dd HH:mm:ss");
		}

		/// <summary>Adds member experience; each level up fills the mana.</summary>
		static void AddMemberExp(Member m, int exp)
		{
			m.mem_exp += exp;
			while (m.mem_exp >= MaxExp(m.mem_exp_sq))
			{
				m.mem_exp_sq++;
				m.curr_mana = MaxMana(m.mem_exp_sq);
				m.mana_chan_dttm = Now();
			}
		}

		static string CheckNickName(string nick)
		{
			if (nick == string.Empty)
				return "-22";
			if (nick.IndexOfAny("~`!@#$%^&*()-_=+\\|[{]};:'\",<.>/? ".ToCharArray()) >= 0 || nick.Length > 12)
				return "-23";
			if (FindMemberByNick(nick) != null)
				return "-21";
			return "1";
		}

		static JsonData NickError(string code)
		{
			if (code == "-22")
				return Error(code, "Enter a nickname.");
			if (code == "-23")
				return Error(code, "The nickname has symbols or is too long.");
			return Error(code, "The nickname is already in use.");
		}

		static Member NewMember(string memcd, string nick, string auth)
		{
			Member m = new Member();
			m.mem_cd = memcd;
			m.mem_nnm = nick;
			m.mem_auth = auth;
			m.mem_gold = 1000;
			m.mem_crystal = 5;
			m.honor_point = 200;
			m.curr_mana = MaxMana(1);
			m.mana_chan_dttm = Now();
			m.ins_dttm = Now();
			m.missions.Add(new MyMission { mis_sq = 1, mis_start_dttm = Now() });
			m.quests.Add(new MyQuest { mis_sq = 1, qst_sq = 1, qst_start_dttm = Now() });
			s_State.m_listMember.Add(m);
			SendMail(m, "T", "Welcome", "A gift for joining.", 0, 5, 0, 0);
			SendMail(m, "N", "Welcome", "Welcome to the game. Your gift waits in the gift box.", 0, 0, 0, 0);
			return m;
		}

		/// <summary>A member the server keeps so the mercenary list is never empty.</summary>
		static void MakeHelper()
		{
			if (FindMember("helper") != null)
				return;
			Member m = NewMember("helper", "Helper", string.Empty);
			m.main_chr_sq = 1;
			Hero h = NewHero(m, 1);
			h.curr_lv = 5;
			m.slot_1 = h.mhro_sq;
		}

		/* *******************************************************************************
		 *  Replies
		 * */

		static JsonData MemberData(Member m)
		{
			RefillMana(m);
			JsonData d = Obj();
			d["mem_cd"] = m.mem_cd;
			d["mem_nnm"] = m.mem_nnm;
			d["main_chr_sq"] = Str(m.main_chr_sq);
			d["mem_gold"] = Str(m.mem_gold);
			d["mem_crystal"] = Str(m.mem_crystal);
			d["honor_point"] = Str(m.honor_point);
			d["mem_exp_sq"] = Str(m.mem_exp_sq);
			d["mem_exp"] = Str(m.mem_exp);
			d["curr_max_exp"] = Str(MaxExp(m.mem_exp_sq));
			d["curr_mana"] = Str(m.curr_mana);
			d["max_mana"] = Str(MaxMana(m.mem_exp_sq));
			d["mana_chan_dttm"] = m.mana_chan_dttm;
			d["inven_size"] = Str(m.inven_size);
			d["max_fnd_cnt"] = Str(MaxFriend(m.mem_exp_sq));
			d["mem_curr_rank"] = Str(m.mem_curr_rank);
			d["mem_curr_mis"] = Str(m.mem_curr_mis);
			d["mem_curr_qst"] = Str(m.mem_curr_qst);
			d["avr_cost"] = Str(AverageCost(m));
			d["slot_ld_mhro_sq"] = Str(m.slot_1);
			d["slot_mhro_2_sq"] = Str(m.slot_2);
			d["slot_mhro_3_sq"] = Str(m.slot_3);
			d["slot_mhro_4_sq"] = Str(m.slot_4);
			d["slot_mhro_5_sq"] = Str(m.slot_5);
			List<string> active = new List<string>();
			foreach (Hero h in HeroesOf(m))
				active.Add(Str(h.mhro_sq));
			d["active_hero"] = active.Count > 0 ? string.Join(",", active) : "-1";
			d["appear_cnt"] = Str(m.appear_cnt);
			d["server_dttm"] = Now();
			d["is_review"] = m.is_review ? "Y" : "N";
			d["is_recomm"] = m.is_recomm ? "Y" : "N";
			return d;
		}

		static JsonData MissionData(Member m)
		{
			JsonData arr = Arr();
			foreach (MyMission mis in m.missions)
			{
				JsonData d = Obj();
				d["mis_sq"] = Str(mis.mis_sq);
				d["mis_state"] = mis.mis_state;
				d["mis_start_dttm"] = mis.mis_start_dttm;
				d["mis_clear_dttm"] = mis.mis_clear_dttm;
				d["ins_dttm"] = mis.mis_start_dttm;
				d["upt_dttm"] = mis.mis_clear_dttm != string.Empty ? mis.mis_clear_dttm : mis.mis_start_dttm;
				arr.Add(d);
			}
			return arr;
		}

		static JsonData QuestData(Member m)
		{
			JsonData arr = Arr();
			foreach (MyQuest q in m.quests)
			{
				JsonData d = Obj();
				d["mis_sq"] = Str(q.mis_sq);
				d["qst_sq"] = Str(q.qst_sq);
				d["qst_state"] = q.qst_state;
				d["qst_start_dttm"] = q.qst_start_dttm;
				d["qst_clear_dttm"] = q.qst_clear_dttm;
				d["ins_dttm"] = q.qst_start_dttm;
				d["upt_dttm"] = q.qst_clear_dttm != string.Empty ? q.qst_clear_dttm : q.qst_start_dttm;
				arr.Add(d);
			}
			return arr;
		}

		static JsonData MemberBlock(string code, Member m)
		{
			JsonData d = Result(code);
			d["mem_data"] = MemberData(m);
			JsonData heroes = Arr();
			foreach (Hero h in HeroesOf(m))
				heroes.Add(HeroData(h));
			d["hero_data"] = heroes;
			d["mis_data"] = MissionData(m);
			d["qst_data"] = QuestData(m);
			JsonData mnotice = Arr();
			JsonData notice = Arr();
			foreach (string n in s_Notice)
			{
				mnotice.Add(n);
				notice.Add(n);
			}
			d["mnotice"] = mnotice;
			d["notice"] = notice;
			d["new_mail"] = Str(CountMail(m, "N"));
			d["t_mail_cnt"] = Str(CountMail(m, "T"));
			d["f_mail_cnt"] = Str(CountMail(m, "F"));
			return d;
		}

		/* *******************************************************************************
		 *  Pages
		 * */

		static JsonData Page_Login(Req req)
		{
			if (Maintenance)
			{
				JsonData d = Error("-999", "Server maintenance.");
				d["msg"] = "Server maintenance.";
				return d;
			}
			if (req.m_Member == null)
				return Error("-1", "No member.");
			// The game empties its local mailbox after this answer, so mail_list sends every mail again.
			s_State.m_listMail.ForEach(mail => { if (mail.mem_cd == req.m_Member.mem_cd) mail.sent = false; });
			return MemberBlock("1", req.m_Member);
		}

		static JsonData Page_AutoLogin(Req req)
		{
			Member m = FindMember(req.Get("login_mem_cd"));
			if (m == null)
				m = req.m_Member;
			if (m == null)
				return Error("-11", "No member.");
			Touch(m);
			m.appear_cnt++;
			return MemberBlock("1", m);
		}

		static JsonData Page_EMailLogin(Req req)
		{
			string email = req.Get("email");
			foreach (Member m in s_State.m_listMember)
			{
				if (email != string.Empty && string.Equals(m.email, email, StringComparison.OrdinalIgnoreCase) && m.email_pass == req.Get("email_pass"))
				{
					Touch(m);
					return MemberBlock("1", m);
				}
			}
			return Error("-31", "The e-mail or the password is wrong.");
		}

		static JsonData Page_Join(Req req)
		{
			string memcd = req.Get("mem_cd");
			if (memcd == string.Empty)
				return Error("-11", "No platform id.");
			Member m = req.m_Member;
			if (m != null)
			{
				Touch(m);
				return MemberBlock("-82", m);
			}
			string code = CheckNickName(req.Get("mem_nnm"));
			if (code != "1")
				return NickError(code);
			m = NewMember(memcd, req.Get("mem_nnm"), req.Get("mem_auth"));
			Touch(m);
			return MemberBlock("1", m);
		}

		static JsonData Page_ReJoin(Req req)
		{
			if (req.m_Member != null)
			{
				Touch(req.m_Member);
				return MemberBlock("1", req.m_Member);
			}
			return Page_Join(req);
		}

		static JsonData Page_NickCheck(Req req)
		{
			string code = CheckNickName(req.Get("mem_nnm"));
			return code == "1" ? Result("1") : NickError(code);
		}

		/// <summary>
		/// Restore moves the member of that nickname to the asking platform id, with its heroes
		/// and mail.
		/// </summary>
		static JsonData Page_Restore(Req req)
		{
			Member m = FindMemberByNick(req.Get("mem_nnm"));
			if (m == null || req.Get("mem_nnm") == string.Empty)
				return Error("-31", "No member with that nickname.");
			string memcd = req.Get("mem_cd");
			if (memcd != string.Empty && memcd != m.mem_cd)
			{
				if (req.m_Member != null)
					return Error("-32", "This device already has a member.");
				foreach (Hero h in s_State.m_listHero)
					if (h.mem_cd == m.mem_cd)
						h.mem_cd = memcd;
				foreach (Mail mail in s_State.m_listMail)
					if (mail.mem_cd == m.mem_cd)
						mail.mem_cd = memcd;
				m.mem_cd = memcd;
			}
			m.mem_auth = req.Get("mem_auth");
			Touch(m);
			return MemberBlock("1", m);
		}

		static JsonData Page_LiteLogin(Req req)
		{
			if (req.m_Member == null)
				return Error("-11", "No member.");
			Touch(req.m_Member);
			JsonData d = Result("1");
			d["mem_data"] = MemberData(req.m_Member);
			return d;
		}

		static JsonData Page_LogOut(Req req)
		{
			if (req.m_Member != null)
				req.m_Member.logged_in = false;
			return Result("1");
		}

		/// <summary>
		/// The first choice gives the main character's hero (1, 2, 3 -> hero 1, 11, 178) and two
		/// partners, puts them in the party, and answers the member block; a second call changes
		/// nothing.
		/// </summary>
		static JsonData Page_MainCharSelect(Req req)
		{
			Member m = req.m_Member;
			int index = req.GetInt("main_char");
			if (index < 1 || index > 3)
				return Error("-11", "Choose a character.");
			if (m.main_chr_sq == 0)
			{
				int[] mainHero = { 1, 11, 178 };
				int[][] partners = { new int[] { 53, 55 }, new int[] { 51, 55 }, new int[] { 51, 53 } };
				m.main_chr_sq = index;
				m.slot_1 = NewHero(m, mainHero[index - 1]).mhro_sq;
				m.slot_2 = NewHero(m, partners[index - 1][0]).mhro_sq;
				m.slot_3 = NewHero(m, partners[index - 1][1]).mhro_sq;
			}
			return MemberBlock("1", m);
		}

		static JsonData Page_DashBoard(Req req)
		{
			Member m = req.m_Member;
			JsonData d = Result("1");
			d["mem_data"] = MemberData(m);

			int score = 0;
			foreach (Hero h in HeroesOf(m))
				score += h.curr_lv * HeroInfo(h.hro_sq).cls_lv_no;
			int rank = 1;
			foreach (Member other in s_State.m_listMember)
			{
				int otherScore = 0;
				foreach (Hero h in HeroesOf(other))
					otherScore += h.curr_lv * HeroInfo(h.hro_sq).cls_lv_no;
				if (otherScore > score)
					rank++;
			}
			int cleared = 0;
			foreach (MyQuest q in m.quests)
				if (q.qst_state == "CLR")
					cleared++;

			JsonData dash = Obj();
			dash["g_mail_cnt"] = Str(CountMail(m, "T"));
			dash["hro_score"] = Str(score);
			dash["hro_rank"] = Str(rank);
			dash["dungeon_score"] = Str(Math.Min(100, cleared * 100 / Math.Max(1, m.quests.Count)));
			dash["dungeon_rank"] = Str(rank);
			dash["s_mis_cnt"] = Str(SpecialMissions.Length);
			dash["is_tiger_mis"] = "N";
			d["dash_data"] = dash;

			JsonData mnotice = Arr();
			JsonData notice = Arr();
			foreach (string n in s_Notice)
			{
				JsonData mn = Obj();
				mn["content"] = n;
				mnotice.Add(mn);
				JsonData nn = Obj();
				nn["subject"] = "Notice";
				nn["content"] = n;
				notice.Add(nn);
			}
			d["mnotice"] = mnotice;
			d["notice"] = notice;
			return d;
		}
	}
}
