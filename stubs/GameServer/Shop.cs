// Stand-in for the game's server: crystal goods (continue, mana refill, inventory extension) and
// the crystal purchase report.
//
// Goods (the game's own goods table should say the same): CONTI continue 1 crystal, M_REC mana
// refill 1 crystal, IN_EX +5 hero slots for 1 crystal up to 100 slots ("-13" at the cap). Short of
// crystals: "-12". Each answers mem_data { mem_crystal, curr_mana, inven_size, ... } and is kept
// for game_item_re (SCall_GameItemRE), which answers the last one again.
// charge_item (chg_id, access_key, chg_result): chg_result "S" (the store's paid answer) adds
// the product's crystals once per access key; any other result gives crystal_value 0 and
// chg_state = chg_result (F fail, C cancel, X nothing). Products (chg_id -> crystals):
// 1 -> 5, 2 -> 12, 3 -> 25, 4 -> 55, 5 -> 120. The same access key again answers the first reply.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public static partial class Server
	{
		const int GoodsCrystal = 1;
		const int InvenStep = 5;
		const int InvenMax = 100;
		static readonly Dictionary<string, int> s_Products = new Dictionary<string, int> { { "1", 5 }, { "2", 12 }, { "3", 25 }, { "4", 55 }, { "5", 120 } };

		static void AddShopPages()
		{
			AddPage("/shop_part/use_continue.php", Page_UseContinue, true);
			AddPage("/shop_part/use_mana_charge.php", Page_UseManaCharge, true);
			AddPage("/shop_part/use_inven_extend.php", Page_UseInvenExtend, true);
			AddPage("/shop_part/game_item_re.php", Page_GameItemRE, true);
			AddPage("/shop_part/charge_item.php", Page_ChargeItem, true);
		}

		static JsonData ItemReply(Member m)
		{
			JsonData d = Result("1");
			d["mem_data"] = MemberData(m);
			m.recall["I"] = d.ToJson();
			return d;
		}

		static JsonData Page_UseContinue(Req req)
		{
			Member m = req.m_Member;
			if (!IsMyBattle(m, req))
				return Error("-11", "No battle.");
			if (m.mem_crystal < GoodsCrystal)
				return Error("-12", "Not enough crystals.");
			m.mem_crystal -= GoodsCrystal;
			return ItemReply(m);
		}

		static JsonData Page_UseManaCharge(Req req)
		{
			Member m = req.m_Member;
			if (m.mem_crystal < GoodsCrystal)
				return Error("-12", "Not enough crystals.");
			m.mem_crystal -= GoodsCrystal;
			m.curr_mana = MaxMana(m.mem_exp_sq);
			m.mana_chan_dttm = Now();
			return ItemReply(m);
		}

		static JsonData Page_UseInvenExtend(Req req)
		{
			Member m = req.m_Member;
			if (m.inven_size + InvenStep > InvenMax)
				return Error("-13", "The hero inventory is at its largest.");
			if (m.mem_crystal < GoodsCrystal)
				return Error("-12", "Not enough crystals.");
			m.mem_crystal -= GoodsCrystal;
			m.inven_size += InvenStep;
			return ItemReply(m);
		}

		static JsonData Page_GameItemRE(Req req)
		{
			string kept;
			if (!req.m_Member.recall.TryGetValue("I", out kept))
				return Error("-11", "Nothing to recover.");
			return JsonMapper.ToObject(kept);
		}

		static JsonData Page_ChargeItem(Req req)
		{
			Member m = req.m_Member;
			string key = "C" + req.Get("access_key");
			string kept;
			if (req.Get("access_key") != string.Empty && m.recall.TryGetValue(key, out kept))
				return JsonMapper.ToObject(kept);

			string state = req.Get("chg_result");
			int crystal = 0;
			if (state == "S" && !s_Products.TryGetValue(req.Get("chg_id"), out crystal))
				return Error("-11", "No such product.");
			if (state == string.Empty)
				state = "X";
			m.mem_crystal += crystal;
			JsonData d = Result("1");
			d["crystal_value"] = Str(crystal);
			d["chg_state"] = state;
			d["chg_id"] = req.Get("chg_id");
			JsonData mem = Obj();
			mem["mem_crystal"] = Str(m.mem_crystal);
			d["rmem_data"] = mem;
			if (req.Get("access_key") != string.Empty)
				m.recall[key] = d.ToJson();
			return d;
		}
	}
}
