// Stand-in for the game's server: mail, gifts, friend requests, event codes, referral, review.
//
// Mail JSON (Page_MailBox.InsertMail and the gift list read it): mail_sq, mail_type (N user,
// A admin), send_type (N normal, T gift, F friend request), mail_subject, mail_content,
// gift_crystal, gift_gold, gift_point, gift_hro_sq, mem_cd, mem_nnm, mem_exp_sq (the sender) and
// the sender's leader hero: hro_sq, curr_lv, curr_exp, max_exp, curr_skl_lv, curr_cost, curr_hp,
// curr_atk, curr_heal; send_dttm.
// mail_list gives up to mail_cnt normal and friend mails not sent before (the game keeps them;
// login.php marks them unsent again, as the game then empties its mailbox); a new member holds a
// welcome mail and a welcome gift of 5 crystals;
// gift_list gives every gift not taken; take_gift_one / take_gift answer rmem_data { mem_gold,
// mem_crystal, honor_point }, hero_data [ hero gifts ], mail_msg, and take_gift the gifts left
// in mail_data. Event codes (code_event, each once per member): "HERO" gives hero 1 (hero_data is
// an object, as gacha). Review gives 1000 gold and 100 honor points once ("-11" after).
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public class Mail
	{
		public long mail_sq;
		public string mem_cd = string.Empty;
		public string mail_type = "A";
		public string send_type = "N";
		public string mail_subject = string.Empty;
		public string mail_content = string.Empty;
		public int gift_crystal, gift_gold, gift_point, gift_hro_sq;
		public string from_mem_cd = string.Empty;
		public string send_dttm = string.Empty;
		public bool sent = false;
	}

	public static partial class Server
	{
		static readonly Dictionary<string, int> s_EventCodes = new Dictionary<string, int> { { "HERO", 1 } };

		static void AddMailPages()
		{
			AddPage("/mail_part/mail_list.php", Page_MailList, true);
			AddPage("/mail_part/gift_list.php", Page_GiftList, true);
			AddPage("/mail_part/mail_delete.php", Page_MailDelete, true);
			AddPage("/mail_part/take_gift_one.php", Page_TakeGiftOne, true);
			AddPage("/mail_part/take_gift.php", Page_TakeGift, true);
			AddPage("/friend_part/friend_request.php", Page_FriendRequest, true);
			AddPage("/friend_part/friend_list.php", Page_FriendList, true);
			AddPage("/friend_part/friend_accept.php", req => Page_FriendAnswer(req, true), true);
			AddPage("/friend_part/friend_refuse.php", req => Page_FriendAnswer(req, false), true);
			AddPage("/friend_part/friend_delete.php", Page_FriendDelete, true);
			AddPage("/etc_part/code_event.php", Page_CodeEvent, true);
			AddPage("/etc_part/recommend.php", Page_Recommend, true);
			AddPage("/etc_part/review.php", Page_Review, true);
		}

		/// <summary>sendType: N normal, T gift, F friend request (from is then the asking member).</summary>
		static Mail SendMail(Member to, string sendType, string subject, string content, int gold, int crystal, int point, int hrosq, Member from = null)
		{
			Mail mail = new Mail();
			mail.mail_sq = s_State.m_nNextMailSQ++;
			mail.mem_cd = to.mem_cd;
			mail.mail_type = from == null ? "A" : "N";
			mail.send_type = sendType;
			mail.mail_subject = subject;
			mail.mail_content = content;
			mail.gift_gold = gold;
			mail.gift_crystal = crystal;
			mail.gift_point = point;
			mail.gift_hro_sq = hrosq;
			mail.from_mem_cd = from == null ? string.Empty : from.mem_cd;
			mail.send_dttm = Now();
			s_State.m_listMail.Add(mail);
			return mail;
		}

		/// <summary>Gifts ("T") not taken, or normal/friend mails ("N"/"F") not yet sent to the game.</summary>
		static int CountMail(Member m, string sendType)
		{
			int count = 0;
			foreach (Mail mail in s_State.m_listMail)
				if (mail.mem_cd == m.mem_cd && mail.send_type == sendType && (sendType == "T" || !mail.sent))
					count++;
			return count;
		}

		static JsonData MailData(Mail mail)
		{
			Member from = FindMember(mail.from_mem_cd);
			Hero leader = from == null ? null : FindHero(from, from.slot_1);
			JsonData hero = leader == null ? null : HeroData(leader);
			JsonData d = Obj();
			d["mail_sq"] = Str(mail.mail_sq);
			d["mail_type"] = mail.mail_type;
			d["send_type"] = mail.send_type;
			d["mail_subject"] = mail.mail_subject;
			d["mail_content"] = mail.mail_content;
			d["gift_crystal"] = Str(mail.gift_crystal);
			d["gift_gold"] = Str(mail.gift_gold);
			d["gift_point"] = Str(mail.gift_point);
			d["gift_hro_sq"] = Str(mail.gift_hro_sq);
			d["mem_cd"] = from == null ? string.Empty : from.mem_cd;
			d["mem_nnm"] = from == null ? "GM" : from.mem_nnm;
			d["mem_exp_sq"] = from == null ? "0" : Str(from.mem_exp_sq);
			foreach (string key in new string[] { "hro_sq", "curr_lv", "curr_exp", "max_exp", "curr_skl_lv", "curr_cost", "curr_hp", "curr_atk", "curr_heal" })
				d[key] = hero == null ? "0" : hero[key].ToString();
			d["send_dttm"] = mail.send_dttm;
			return d;
		}

		static Mail FindMail(Member m, long mailsq)
		{
			foreach (Mail mail in s_State.m_listMail)
				if (mail.mail_sq == mailsq && mail.mem_cd == m.mem_cd)
					return mail;
			return null;
		}

		static List<long> MailIds(string text)
		{
			List<long> list = new List<long>();
			foreach (string s in text.Split(','))
			{
				long sq;
				if (long.TryParse(s.Trim(), out sq))
					list.Add(sq);
			}
			return list;
		}

		static JsonData GiftList(Member m)
		{
			JsonData arr = Arr();
			foreach (Mail mail in s_State.m_listMail)
				if (mail.mem_cd == m.mem_cd && mail.send_type == "T")
					arr.Add(MailData(mail));
			return arr;
		}

		/// <summary>Gives the gifts of the mails and removes them; hero gifts go to heroes.</summary>
		static JsonData TakeGifts(Member m, List<long> mailIds, bool one)
		{
			JsonData heroes = Arr();
			int gold = 0, crystal = 0, point = 0;
			foreach (long sq in mailIds)
			{
				Mail mail = FindMail(m, sq);
				if (mail == null || mail.send_type != "T")
				{
					if (one)
						return Error("-11", "The gift is gone.");
					continue;
				}
				m.mem_gold += mail.gift_gold;
				m.mem_crystal += mail.gift_crystal;
				m.honor_point += mail.gift_point;
				gold += mail.gift_gold;
				crystal += mail.gift_crystal;
				point += mail.gift_point;
				if (mail.gift_hro_sq > 0)
					heroes.Add(HeroData(NewHero(m, mail.gift_hro_sq)));
				s_State.m_listMail.Remove(mail);
			}
			JsonData d = Result("1");
			JsonData mem = Obj();
			mem["mem_gold"] = Str(m.mem_gold);
			mem["mem_crystal"] = Str(m.mem_crystal);
			mem["honor_point"] = Str(m.honor_point);
			d["rmem_data"] = mem;
			d["hero_data"] = heroes;
			d["mail_msg"] = string.Format("Gold {0}, crystals {1}, points {2}, heroes {3}.", gold, crystal, point, heroes.Count);
			return d;
		}

		/* *******************************************************************************
		 *  Pages
		 * */

		static JsonData Page_MailList(Req req)
		{
			Member m = req.m_Member;
			int count = Math.Max(1, req.GetInt("mail_cnt"));
			JsonData arr = Arr();
			foreach (Mail mail in s_State.m_listMail)
			{
				if (arr.Count >= count)
					break;
				if (mail.mem_cd == m.mem_cd && mail.send_type != "T" && !mail.sent)
				{
					mail.sent = true;
					arr.Add(MailData(mail));
				}
			}
			JsonData d = Result("1");
			d["mail_data"] = arr;
			return d;
		}

		static JsonData Page_GiftList(Req req)
		{
			JsonData d = Result("1");
			d["mail_data"] = GiftList(req.m_Member);
			return d;
		}

		static JsonData Page_MailDelete(Req req)
		{
			Member m = req.m_Member;
			List<long> ids = MailIds(req.Get("mail_sq"));
			if (ids.Count == 0)
				return Error("-11", "No mail.");
			foreach (long sq in ids)
			{
				Mail mail = FindMail(m, sq);
				if (mail != null && mail.send_type != "T")
					s_State.m_listMail.Remove(mail);
			}
			JsonData d = Result("1");
			d["mail_data"] = Arr();
			return d;
		}

		static JsonData Page_TakeGiftOne(Req req)
		{
			List<long> ids = MailIds(req.Get("mail_sq"));
			if (ids.Count != 1)
				return Error("-11", "No gift.");
			return TakeGifts(req.m_Member, ids, true);
		}

		static JsonData Page_TakeGift(Req req)
		{
			JsonData d = TakeGifts(req.m_Member, MailIds(req.Get("mail_sq")), false);
			d["mail_data"] = GiftList(req.m_Member);
			return d;
		}

		static JsonData Page_FriendRequest(Req req)
		{
			Member m = req.m_Member;
			Member to = FindMember(req.Get("fnd_mem_cd"));
			if (to == null || to == m)
				return Error("-11", "No such member.");
			if (m.friends.Contains(to.mem_cd))
				return Error("-41", "Already friends.");
			foreach (Mail mail in s_State.m_listMail)
				if (mail.mem_cd == to.mem_cd && mail.send_type == "F" && mail.from_mem_cd == m.mem_cd)
					return Result("1");
			SendMail(to, "F", "Friend request", m.mem_nnm + " asks to be your friend.", 0, 0, 0, 0, m);
			return Result("1");
		}

		/// <summary>
		/// list_kind 1: the friends ("F"); 2: members who are not friends ("O"), to ask. Each row is
		/// the member's leader hero with mem_cd, mem_nnm, mem_exp_sq, friend and fnd_help_cnt.
		/// </summary>
		static JsonData Page_FriendList(Req req)
		{
			Member m = req.m_Member;
			bool friends = req.GetInt("list_kind") != 2;
			JsonData arr = Arr();
			foreach (Member other in s_State.m_listMember)
			{
				Hero leader = FindHero(other, other.slot_1);
				if (other == m || leader == null || m.friends.Contains(other.mem_cd) != friends)
					continue;
				JsonData d = HeroData(leader);
				d["friend"] = friends ? "F" : "O";
				d["mem_cd"] = other.mem_cd;
				d["mem_nnm"] = other.mem_nnm;
				d["mem_exp_sq"] = Str(other.mem_exp_sq);
				d["fnd_help_cnt"] = "0";
				arr.Add(d);
			}
			JsonData reply = Result("1");
			reply["friend_data"] = arr;
			return reply;
		}

		/// <summary>Answers the friend request mail that fnd_mem_cd sent: accepting makes both friends.</summary>
		static JsonData Page_FriendAnswer(Req req, bool accept)
		{
			Member m = req.m_Member;
			Member from = FindMember(req.Get("fnd_mem_cd"));
			Mail ask = s_State.m_listMail.Find(mail => mail.mem_cd == m.mem_cd && mail.send_type == "F" && from != null && mail.from_mem_cd == from.mem_cd);
			if (ask == null)
				return Error("-11", "No such request.");
			if (accept && (m.friends.Count >= MaxFriend(m.mem_exp_sq) || from.friends.Count >= MaxFriend(from.mem_exp_sq)))
				return Error("-42", "The friend list is full.");
			s_State.m_listMail.RemoveAll(mail => mail.mem_cd == m.mem_cd && mail.send_type == "F" && mail.from_mem_cd == from.mem_cd);
			if (!accept)
				return Result("1");
			if (!m.friends.Contains(from.mem_cd)) m.friends.Add(from.mem_cd);
			if (!from.friends.Contains(m.mem_cd)) from.friends.Add(m.mem_cd);
			return Result("1");
		}

		static JsonData Page_FriendDelete(Req req)
		{
			Member m = req.m_Member;
			Member other = FindMember(req.Get("fnd_mem_cd"));
			if (other == null || !m.friends.Contains(other.mem_cd))
				return Error("-11", "Not a friend.");
			m.friends.Remove(other.mem_cd);
			other.friends.Remove(m.mem_cd);
			return Result("1");
		}

		static JsonData Page_CodeEvent(Req req)
		{
			Member m = req.m_Member;
			string code = req.Get("evt_code").ToUpperInvariant();
			int hrosq;
			if (!s_EventCodes.TryGetValue(code, out hrosq))
				return Error("-11", "The code is wrong.");
			if (m.used_codes.Contains(code))
				return Error("-11", "The code was used.");
			if (HeroesOf(m).Count >= m.inven_size)
				return Error("-15", "The hero inventory is full.");
			m.used_codes.Add(code);
			JsonData d = Result("1");
			d["hero_data"] = HeroData(NewHero(m, hrosq));
			return d;
		}

		/// <summary>The referrer (by nickname) gets a gift of 5 crystals, the member a mail.</summary>
		static JsonData Page_Recommend(Req req)
		{
			Member m = req.m_Member;
			Member to = FindMemberByNick(req.Get("rcm_nnm"));
			if (m.is_recomm)
				return Error("-11", "You have already named a referrer.");
			if (to == null || to == m)
				return Error("-11", "No member with that nickname.");
			m.is_recomm = true;
			SendMail(to, "T", "Referral", m.mem_nnm + " named you as referrer.", 0, 5, 0, 0);
			SendMail(m, "N", "Referral", "You named " + to.mem_nnm + " as referrer.", 0, 0, 0, 0);
			return Result("1");
		}

		static JsonData Page_Review(Req req)
		{
			Member m = req.m_Member;
			if (m.is_review)
				return Error("-11", "The review reward was given.");
			m.is_review = true;
			m.mem_gold += 1000;
			m.honor_point += 100;
			JsonData d = Result("1");
			JsonData code = Obj();
			code["evt_gold"] = "1000";
			code["evt_point"] = "100";
			d["code_data"] = code;
			JsonData mem = Obj();
			mem["mem_gold"] = Str(m.mem_gold);
			mem["honor_point"] = Str(m.honor_point);
			d["rmem_data"] = mem;
			return d;
		}
	}
}
