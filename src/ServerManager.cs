/*
 * Builds form posts for the game server and runs each as a coroutine so callers never block. Every
 * form starts from MakeForm, which adds the member code, an MD5 of the device id and the session
 * key read from the platform sign-in text. SendServer waits for the reply and hands its text, or
 * an empty string on error, to a named method on the target GameObject through SendMessage. The
 * public calls differ only in the page they post to and the extra fields they add. Since replies
 * come back by method name, a receiver must declare a method whose name matches the callback
 * string exactly.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Game server calls. Each SCall_* posts a form to mUseURL + a page in a coroutine and sends the
/// reply text to target.callback. A transport error sends an empty string, which every receiver
/// treats as a lost reply. The lite and middle logins renew the server session and call back
/// without an argument.
/// </summary>
public class ServerManager : MonoBehaviour
{
	/// <summary>
	/// Every page path passed in begins with "/" and is appended to this value as is, with no
	/// separator handling.
	/// </summary>
	public string mUseURL = string.Empty;

	/// <summary>
	/// Filled by the first read of instance and reused after that.
	/// </summary>
	public static ServerManager s_instance = null;

	/// <summary>
	/// Lazy lookup by scene search; returns null (after logging) when no ServerManager exists in
	/// the scene.
	/// </summary>
	public static ServerManager instance
	{
		get
		{
			if (null == s_instance)
			{
				// While no ServerManager exists this stays null, so every later read repeats the
				// scene search and the log.
				s_instance = FindObjectOfType(typeof(ServerManager)) as ServerManager;

				if (null == s_instance)
				{
					Debug.Log("Fail to get ServerManager Instance");
				}
			}

			return s_instance;
		}
	}

	void Awake()
	{
	}

	/* *******************************************************************************
	 *
	 *  Common
	 *
	 * */

	/// <summary>
	/// Reads one "key:value" line of the platform sign-in text, as Page_Login does.
	/// </summary>
	string GetPlatformValue(string key)
	{
		if (zalvanor.instance == null || zalvanor.instance.PlayerInfo == null)
			return string.Empty;

		// Each line is split on ':' and only the part after the first colon is returned, so
		// "session-key: abc" gives "abc", while a value that itself holds a colon is cut there.
		// Trim also drops a trailing '\r' from CRLF text. The key must match exactly, with no
		// leading spaces, and the first matching line wins.
		string[] checkArr = zalvanor.instance.PlayerInfo.Split('\n');
		for (int i = 0; i < checkArr.Length; i++)
		{
			string[] typeChecker = checkArr[i].Split(':');
			if (typeChecker.Length > 1 && typeChecker[0] == key)
			{
				return typeChecker[1].Trim();
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// The member code is the one of the logged-in player, or before the first join the platform
	/// id that login.php was asked about.
	/// </summary>
	string GetMemberCode()
	{
		// Each link of the chain is checked, so a missing CMData or player row falls through to
		// the platform id instead of throwing.
		string memcd = string.Empty;
		if (CMData.instance != null && CMData.instance.mPlayerInfo != null && CMData.instance.mPlayerInfo.m_sUserCode != null)
			memcd = CMData.instance.mPlayerInfo.m_sUserCode;

		// Before a member row exists, the user code is still empty, so the platform id stands in
		// as mem_cd.
		if (memcd == string.Empty)
			memcd = GetPlatformValue("user-platform-id");

		return memcd;
	}

	WWWForm MakeForm()
	{
		// These three fields go with every request built here; each SCall_* then adds its own
		// fields on top.
		WWWForm form = new WWWForm();
		form.AddField("mem_cd", GetMemberCode());
		// Only a hash of the device's unique identifier is sent, never the raw id.
		form.AddField("mem_auth", GameManager.instance.Md5Sum(SystemInfo.deviceUniqueIdentifier));
		form.AddField("ses_key", GetPlatformValue("session-key"));
		return form;
	}

	void CallServer(string page, WWWForm form, GameObject target, string callback)
	{
		// Returns at once; several calls can be in flight together, and their callbacks arrive in
		// whatever order the replies finish.
		StartCoroutine(SendServer(page, form, target, callback));
	}

	IEnumerator SendServer(string page, WWWForm form, GameObject target, string callback)
	{
		Debug.Log("ServerManager -> " + page);

		// Passing a WWWForm makes this a POST to the full address.
		WWW www = new WWW(mUseURL + page, form);
		yield return www;

		// A transport error gives an empty reply, the receivers' "lost reply" case.
		string resultText = string.Empty;
		// Only an error-free reply passes its text on; otherwise resultText stays empty and the
		// error is only logged.
		if (string.IsNullOrEmpty(www.error))
		{
			resultText = www.text;
		}
		else
		{
			Debug.Log("ServerManager error : " + page + " : " + www.error);
		}

		// The request is released before the callback runs, so the receiver gets only the copied
		// text.
		www.Dispose();
		www = null;

		// A destroyed target compares equal to null in Unity, so a page destroyed during the wait
		// simply gets no callback.
		if (target != null && callback != string.Empty)
		{
			// SendMessage invokes the method with that name on every component of target, passing
			// the reply text as its one argument.
			target.SendMessage(callback, resultText);
		}
	}

	/// <summary>
	/// The lite and middle logins renew the session; the callback has no argument, so their
	/// reply is only logged.
	/// </summary>
	IEnumerator SendLogin(string page, GameObject target, string callback)
	{
		// The form is built when the coroutine starts, so it carries the session key as it stands
		// at that moment.
		WWW www = new WWW(mUseURL + page, MakeForm());
		yield return www;

		if (string.IsNullOrEmpty(www.error))
		{
			Debug.Log("ServerManager " + page + " : " + www.text);
		}
		else
		{
			Debug.Log("ServerManager error : " + page + " : " + www.error);
		}

		www.Dispose();
		www = null;

		if (target != null && callback != string.Empty)
		{
			// Called with no argument, so the receiving method takes no parameter and cannot tell
			// success from failure.
			target.SendMessage(callback);
		}
	}

	public void CallServer_LiteLogin(GameObject target, string callback)
	{
		StartCoroutine(SendLogin("/loginout_part/lite_login.php", target, callback));
	}

	public void CallServer_MiddleLogin(GameObject target, string callback)
	{
		StartCoroutine(SendLogin("/loginout_part/middle_login.php", target, callback));
	}

	/* *******************************************************************************
	 *
	 *  Login
	 *
	 * */

	public void SCall_AutoLogin(string memcd, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		// The member to log in as goes in login_mem_cd, apart from the mem_cd that MakeForm
		// already added.
		form.AddField("login_mem_cd", memcd);
		CallServer("/loginout_part/auto_login.php", form, target, callback);
	}

	public void SCall_EMailLogin(string email, string pass, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("email", email);
		// The password is sent only as its MD5 hash.
		form.AddField("email_pass", GameManager.instance.Md5Sum(pass));
		CallServer("/loginout_part/email_login.php", form, target, callback);
	}

	public void SCall_MemberJoin(string nickname, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("mem_nnm", nickname);
		CallServer("/loginout_part/join.php", form, target, callback);
	}

	/// <summary>
	/// Join again after a lost reply or a platform re-binding; the server answers with the member
	/// it already made.
	/// </summary>
	public void SReCall_MemberJoin(string nickname, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("mem_nnm", nickname);
		// Same fields as SCall_MemberJoin; only the page differs.
		CallServer("/loginout_part/rejoin.php", form, target, callback);
	}

	public void SCall_NickNameOverlapCheck(string nickname, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("mem_nnm", nickname);
		CallServer("/loginout_part/nick_check.php", form, target, callback);
	}

	public void SCall_Restore(string nickname, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("mem_nnm", nickname);
		CallServer("/loginout_part/restore.php", form, target, callback);
	}

	public void SCall_LogOut(GameObject target, string callback)
	{
		CallServer("/loginout_part/logout.php", MakeForm(), target, callback);
	}

	public void SCall_LogOut_zalvanor(GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		// Same page as SCall_LogOut with the extra unbind=Y field.
		form.AddField("unbind", "Y");
		CallServer("/loginout_part/logout.php", form, target, callback);
	}

	/// <summary>
	/// heroes is the comma-joined list of my-hero ids missing locally.
	/// </summary>
	public void SCall_GiveMeHero(string heroes, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("mhro_list", heroes);
		CallServer("/hero_part/give_me_hero.php", form, target, callback);
	}

	public void SCall_MainCharSelect(int charindex, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		// The index is sent as an int field, main_char.
		form.AddField("main_char", charindex);
		CallServer("/loginout_part/main_char_select.php", form, target, callback);
	}

	public void SCall_DashBoard(GameObject target, string callback)
	{
		CallServer("/main_part/dashboard.php", MakeForm(), target, callback);
	}

	/* *******************************************************************************
	 *
	 *  Hero
	 *
	 * */

	public void SCall_Gacha(bool bCrystal, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		// true sends "C"; false sends "H".
		form.AddField("gacha_type", bCrystal ? "C" : "H");
		CallServer("/hero_part/gacha.php", form, target, callback);
	}

	/// <summary>
	/// Asks for the outcome of the last hero call whose reply was lost. mode is "G" gacha, "R"
	/// sell, "L" level-up or "E" evolve; msq is the base hero for "L" and "E".
	/// </summary>
	public void SReCallProcess(string mode, long msq, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("re_mode", mode);
		// mhro_sq is sent in every mode, so for "G" and "R" the caller still passes some value.
		form.AddField("mhro_sq", msq.ToString());
		CallServer("/hero_part/recall_process.php", form, target, callback);
	}

	public void SCall_HeroSell(long fuel1, long fuel2, long fuel3, long fuel4, long fuel5, long fuel6, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		// Selling takes six hero slots, one more than the five fuel slots of level-up and evolve.
		form.AddField("mhro_sq_1", fuel1.ToString());
		form.AddField("mhro_sq_2", fuel2.ToString());
		form.AddField("mhro_sq_3", fuel3.ToString());
		form.AddField("mhro_sq_4", fuel4.ToString());
		form.AddField("mhro_sq_5", fuel5.ToString());
		form.AddField("mhro_sq_6", fuel6.ToString());
		CallServer("/hero_part/hero_sell.php", form, target, callback);
	}

	public void SCall_HeroLevelUp(long basemsq, long fuel1, long fuel2, long fuel3, long fuel4, long fuel5, GameObject target, string callback)
	{
		CallServer("/hero_part/hero_levelup.php", BaseAndFuelForm(basemsq, fuel1, fuel2, fuel3, fuel4, fuel5), target, callback);
	}

	public void SCall_HeroEvolve(long basemsq, long fuel1, long fuel2, long fuel3, long fuel4, long fuel5, GameObject target, string callback)
	{
		CallServer("/hero_part/hero_evolve.php", BaseAndFuelForm(basemsq, fuel1, fuel2, fuel3, fuel4, fuel5), target, callback);
	}

	/// <summary>
	/// The base hero and up to five fuel heroes (0 for an empty slot), as level-up and evolve send them.
	/// </summary>
	WWWForm BaseAndFuelForm(long basemsq, long fuel1, long fuel2, long fuel3, long fuel4, long fuel5)
	{
		// Level-up and evolve share this builder, so both pages receive the same field names:
		// mhro_sq for the base and mhro_sq_1 to mhro_sq_5 for fuel.
		WWWForm form = MakeForm();
		form.AddField("mhro_sq", basemsq.ToString());
		form.AddField("mhro_sq_1", fuel1.ToString());
		form.AddField("mhro_sq_2", fuel2.ToString());
		form.AddField("mhro_sq_3", fuel3.ToString());
		form.AddField("mhro_sq_4", fuel4.ToString());
		form.AddField("mhro_sq_5", fuel5.ToString());
		return form;
	}

	/* *******************************************************************************
	 *
	 *  Mission, battle
	 *
	 * */

	/// <summary>
	/// The party's slots go along so the server knows who fights.
	/// </summary>
	void AddPartyFields(WWWForm form)
	{
		// Sends slot_1_mhro_sq through slot_5_mhro_sq, filled from CMData.GetDeckHeroMSQ for slots
		// 1 to 5.
		for (int i = 1; i <= 5; i++)
		{
			form.AddField("slot_" + i + "_mhro_sq", CMData.instance.GetDeckHeroMSQ(i).ToString());
		}
	}

	public void SCall_PartySave(GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		AddPartyFields(form);
		CallServer("/hero_part/party_save.php", form, target, callback);
	}

	public void SCall_EventMissionList(GameObject target, string callback)
	{
		CallServer("/mission_part/event_mission_list.php", MakeForm(), target, callback);
	}

	public void SCall_SpecialMissionList(GameObject target, string callback)
	{
		CallServer("/mission_part/special_mission_list.php", MakeForm(), target, callback);
	}

	public void SCall_MercenaryList2(GameObject target, string callback)
	{
		CallServer("/battle_part/mercenary_list.php", MakeForm(), target, callback);
	}

	public void SCall_BossData(int missionsq, int questsq, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("mis_sq", missionsq);
		form.AddField("qst_sq", questsq);
		CallServer("/battle_part/boss_data.php", form, target, callback);
	}

	public void SCall_BattleData2(int missionsq, int questsq, string mercmemcd, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("mis_sq", missionsq);
		form.AddField("qst_sq", questsq);
		// A null mercenary code is sent as an empty field rather than left out of the form.
		form.AddField("fnd_mem_cd", mercmemcd == null ? string.Empty : mercmemcd);
		AddPartyFields(form);
		CallServer("/battle_part/battle_data.php", form, target, callback);
	}

	public void SCall_SpecialBattleData(int missionsq, int questsq, string mercmemcd, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("mis_sq", missionsq);
		form.AddField("qst_sq", questsq);
		form.AddField("fnd_mem_cd", mercmemcd == null ? string.Empty : mercmemcd);
		// Same page as SCall_BattleData2; special=Y is the only extra field.
		form.AddField("special", "Y");
		AddPartyFields(form);
		CallServer("/battle_part/battle_data.php", form, target, callback);
	}

	/// <summary>
	/// resultcode is the battle's bt_uuid.
	/// </summary>
	public void SCall_ResultData2(string resultcode, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("bt_uuid", resultcode);
		CallServer("/battle_part/result_data.php", form, target, callback);
	}

	public void SCall_SpecialResultData2(string resultcode, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("bt_uuid", resultcode);
		// Same page as SCall_ResultData2 with special=Y added.
		form.AddField("special", "Y");
		CallServer("/battle_part/result_data.php", form, target, callback);
	}

	/// <summary>
	/// The result again after a lost reply; resultcode is GameManager.Md5Sum of the bt_uuid.
	/// </summary>
	public void SCall_ResultDataRE(string resultcode, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		// The field here is bt_hash, not bt_uuid, matching the hashed code the caller passes.
		form.AddField("bt_hash", resultcode);
		CallServer("/battle_part/result_data_re.php", form, target, callback);
	}

	public void SCall_GameFailData(string resulthash, string failcd, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("bt_hash", resulthash);
		// A null fail code is sent as an empty field.
		form.AddField("fail_cd", failcd == null ? string.Empty : failcd);
		CallServer("/battle_part/game_fail.php", form, target, callback);
	}

	public void SCall_UseContinue2(string resulthash, int stageno, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("bt_hash", resulthash);
		// The stage number goes as the int field stg_no, together with the battle hash.
		form.AddField("stg_no", stageno);
		CallServer("/shop_part/use_continue.php", form, target, callback);
	}

	public void SCall_FriendRequest(string friendmemcd, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("fnd_mem_cd", friendmemcd == null ? string.Empty : friendmemcd);
		CallServer("/friend_part/friend_request.php", form, target, callback);
	}

	/// <summary>
	/// listkind 1: the member's friends, 2: other members to ask (Page_FriendList).
	/// </summary>
	public void SCall_FriendList(int listkind, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		// The list kind is sent as an int field, list_kind.
		form.AddField("list_kind", listkind);
		CallServer("/friend_part/friend_list.php", form, target, callback);
	}

	public void SCall_FriendAccept(string friendmemcd, GameObject target, string callback)
	{
		// Accept, refuse and delete all go through SCall_FriendAnswer; only the page differs, and
		// each sends just fnd_mem_cd.
		SCall_FriendAnswer("/friend_part/friend_accept.php", friendmemcd, target, callback);
	}

	public void SCall_FriendRefuse(string friendmemcd, GameObject target, string callback)
	{
		SCall_FriendAnswer("/friend_part/friend_refuse.php", friendmemcd, target, callback);
	}

	public void SCall_FriendDelete(string friendmemcd, GameObject target, string callback)
	{
		SCall_FriendAnswer("/friend_part/friend_delete.php", friendmemcd, target, callback);
	}

	void SCall_FriendAnswer(string page, string friendmemcd, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("fnd_mem_cd", friendmemcd == null ? string.Empty : friendmemcd);
		CallServer(page, form, target, callback);
	}

	/* *******************************************************************************
	 *
	 *  Shop
	 *
	 * */

	public void SCall_UseManaCharge(GameObject target, string callback)
	{
		CallServer("/shop_part/use_mana_charge.php", MakeForm(), target, callback);
	}

	public void SCall_UseInvenExtend(GameObject target, string callback)
	{
		CallServer("/shop_part/use_inven_extend.php", MakeForm(), target, callback);
	}

	/// <summary>
	/// The outcome of the last crystal item use (continue, mana, inventory) after a lost reply.
	/// </summary>
	public void SCall_GameItemRE(GameObject target, string callback)
	{
		CallServer("/shop_part/game_item_re.php", MakeForm(), target, callback);
	}

	public void SCall_RequestResultChargeItem(string itemid, string accesskey, string purchaseresult, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		// A null argument is sent as an empty field, so the form always carries chg_id, access_key
		// and chg_result.
		form.AddField("chg_id", itemid == null ? string.Empty : itemid);
		form.AddField("access_key", accesskey == null ? string.Empty : accesskey);
		form.AddField("chg_result", purchaseresult == null ? string.Empty : purchaseresult);
		CallServer("/shop_part/charge_item.php", form, target, callback);
	}

	public void SCall_RequestResultChargeItemRE(string itemid, string accesskey, string purchaseresult, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("chg_id", itemid == null ? string.Empty : itemid);
		form.AddField("access_key", accesskey == null ? string.Empty : accesskey);
		form.AddField("chg_result", purchaseresult == null ? string.Empty : purchaseresult);
		// Same page and fields as SCall_RequestResultChargeItem; re=Y is the only difference.
		form.AddField("re", "Y");
		CallServer("/shop_part/charge_item.php", form, target, callback);
	}

	/* *******************************************************************************
	 *
	 *  Mail, friend, etc
	 *
	 * */

	public void SCall_MailList(int count, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		// The count is sent as mail_cnt.
		form.AddField("mail_cnt", count);
		CallServer("/mail_part/mail_list.php", form, target, callback);
	}

	public void SCall_GiftMailList(int count, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("mail_cnt", count);
		CallServer("/mail_part/gift_list.php", form, target, callback);
	}

	public void SCall_MailDelete(string mailsq, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		// A null mail id is sent as an empty field.
		form.AddField("mail_sq", mailsq == null ? string.Empty : mailsq);
		CallServer("/mail_part/mail_delete.php", form, target, callback);
	}

	public void SCall_TakeGift(string mailsq, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("mail_sq", mailsq == null ? string.Empty : mailsq);
		CallServer("/mail_part/take_gift.php", form, target, callback);
	}

	public void SCall_TakeGiftOne(string mailsq, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		form.AddField("mail_sq", mailsq == null ? string.Empty : mailsq);
		// Same field as SCall_TakeGift, sent to the take_gift_one page.
		CallServer("/mail_part/take_gift_one.php", form, target, callback);
	}

	public void SCall_CodeEvent(string code, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		// A null code is sent as an empty evt_code.
		form.AddField("evt_code", code == null ? string.Empty : code);
		CallServer("/etc_part/code_event.php", form, target, callback);
	}

	public void SCall_Recommend(string nickname, GameObject target, string callback)
	{
		WWWForm form = MakeForm();
		// The recommender's nickname goes in rcm_nnm; null becomes an empty field.
		form.AddField("rcm_nnm", nickname == null ? string.Empty : nickname);
		CallServer("/etc_part/recommend.php", form, target, callback);
	}

	public void SCall_ReviewData(GameObject target, string callback)
	{
		// Sends only the three base fields from MakeForm.
		CallServer("/etc_part/review.php", MakeForm(), target, callback);
	}
}
