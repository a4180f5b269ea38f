using System.Collections.Generic;
using System.Data;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The friend page, the party page and the mailbox, driven through the game's own pages and
/// ServerManager against the game server stand-in.
/// </summary>
public class SocialTests
{
    /// <summary>Takes a server reply the way the game's pages do: by a message with the text.</summary>
    class ReplyCatcher : MonoBehaviour
    {
        public string m_sReply = null;
        void Got(string text) { m_sReply = text; }
    }

    static void StartMain()
    {
        TestRun.Start();
        Scene.Load(Scene.MainScene);
        Engine.RunFrames(2);
    }

    /// <summary>
    /// Joins (and so signs in) a member of that code and nickname, as Page_Login does, and chooses the
    /// main character as Page_SelectMainChar does: a member's rows show its leader hero.
    /// </summary>
    static void Join(string memcd, string nickname)
    {
        CMData.instance.mPlayerInfo.m_sUserCode = memcd;
        ReplyCatcher catcher = new GameObject("ReplyCatcher").AddComponent<ReplyCatcher>();
        ServerManager.instance.SCall_MemberJoin(nickname, catcher.gameObject, "Got");
        Assert.True(Engine.RunUntil(() => catcher.m_sReply != null, 120));
        Assert.Contains("\"result\":\"1\"", catcher.m_sReply);
        CMData.instance.InsertMember(catcher.m_sReply);
        catcher.m_sReply = null;
        ServerManager.instance.SCall_MainCharSelect(1, catcher.gameObject, "Got");
        Assert.True(Engine.RunUntil(() => catcher.m_sReply != null, 120));
        Assert.Contains("\"result\":\"1\"", catcher.m_sReply);
        Object.Destroy(catcher.gameObject);
    }

    /// <summary>Plays as another joined member (the server keeps each session).</summary>
    static void PlayAs(string memcd)
    {
        CMData.instance.mPlayerInfo.m_sUserCode = memcd;
    }

    static List<Obj_FriendListBtn> FriendRows()
    {
        return Object.FindObjectsOfType<Obj_FriendListBtn>().ToList();
    }

    static List<Obj_MailListBtn> MailRows()
    {
        // The page's prefab field is filled with a placeholder that is no row.
        return Object.FindObjectsOfType<Obj_MailListBtn>().Where(r => r != Page_MailBox.instance.mObj_MailListBtnPrefab).ToList();
    }

    /// <summary>Bob and Amy join, and Amy asks Bob as a friend from the recommended members.</summary>
    static void AmyAsksBob()
    {
        StartMain();
        Join("member-bob", "Bob");
        Join("member-amy", "Amy");
        OpenFriendMenu("recommend");
        FriendRows().Single(r => r.GetUserMemCD() == "member-bob").SendMessage("ClickFriendRequest");
        Engine.RunFrames(30);
    }

    static void BobOpensHisMailbox()
    {
        PlayAs("member-bob");
        Page_MailBox.instance.SetMenu("mailbox");
        Engine.RunFrames(60);
    }

    static void OpenFriendMenu(string menu)
    {
        Page_FriendList.instance.SetMenu("title");
        Engine.RunFrames(60);
        Page_FriendList.instance.SetMenu(menu);
        Engine.RunFrames(60);
    }

    [Fact]
    public void FriendRequestAppearsAtTheOtherMemberAndAcceptingMakesFriends()
    {
        StartMain();
        Join("member-bob", "Bob");
        Join("member-amy", "Amy");

        // Amy finds Bob among the recommended members and asks him.
        OpenFriendMenu("recommend");
        Obj_FriendListBtn bobRow = FriendRows().Single(r => r.GetUserMemCD() == "member-bob");
        Assert.Equal("Bob", bobRow.GetUserNickName());
        Assert.NotEqual("F", bobRow.GetFriendType());
        bobRow.SendMessage("ClickFriendRequest");
        Engine.RunFrames(30);
        // A request sent takes the member off the list.
        Assert.DoesNotContain(FriendRows(), r => r.GetUserMemCD() == "member-bob");

        // Bob gets a friend mail from Amy and accepts it in the mailbox.
        BobOpensHisMailbox();
        Obj_MailListBtn request = MailRows().Single(r => r.GetUserMemCD() == "member-amy");
        Assert.Equal("F", request.GetMailSendType());
        request.SendMessage("ClickAccept");
        Engine.RunFrames(30);
        Assert.DoesNotContain(MailRows(), r => r.GetUserMemCD() == "member-amy");

        // Each now lists the other as a friend.
        Page_MailBox.instance.SetMenu("title");
        Engine.RunFrames(60);
        OpenFriendMenu("friendlist");
        Obj_FriendListBtn amyRow = FriendRows().Single(r => r.GetUserMemCD() == "member-amy");
        Assert.Equal("F", amyRow.GetFriendType());

        PlayAs("member-amy");
        OpenFriendMenu("friendlist");
        Assert.Equal("F", FriendRows().Single(r => r.GetUserMemCD() == "member-bob").GetFriendType());
    }

    [Fact]
    public void DeletingAFriendRemovesTheRowAndTheFriendship()
    {
        AmyAsksBob();
        BobOpensHisMailbox();
        MailRows().Single(r => r.GetUserMemCD() == "member-amy").SendMessage("ClickAccept");
        Engine.RunFrames(30);

        OpenFriendMenu("friendlist");
        FriendRows().Single(r => r.GetUserMemCD() == "member-amy").SendMessage("ClickDelete");
        // The delete asks first; "yes" is the popup's CallServer_FriendDelete.
        Page_FriendList.instance.SendMessage("CallServer_FriendDelete");
        Engine.RunFrames(30);
        Assert.Empty(FriendRows());

        OpenFriendMenu("friendlist");
        Assert.Empty(FriendRows());
    }

    /// <summary>One owned hero in the JSON shape InventoryManager.InsertHero reads.</summary>
    static string HeroJson(long mhrosq, int hrosq)
    {
        string[] zero = { "curr_exp", "curr_def", "ad_hp", "ad_atk", "ad_heal", "sok_cnt", "sok_1_mhro_sq", "sok_2_mhro_sq",
            "sok_3_mhro_sq", "sok_4_mhro_sq", "sok_5_mhro_sq", "bsc_skl_sq", "ldr_skl_sq" };
        string json = "{\"mhro_sq\":\"" + mhrosq + "\",\"hro_sq\":\"" + hrosq + "\",\"hro_id\":\"F_ceasar\",\"hro_nm_sq\":\"100000\","
            + "\"attr_cd_no\":\"F\",\"cls_lv_no\":\"1\",\"tribe_type_no\":\"A\",\"cls_type_no\":\"ATK\",\"hro_sex\":\"M\","
            + "\"lv_up_type_no\":\"1\",\"curr_lv\":\"1\",\"max_lv\":\"10\",\"max_exp\":\"100\",\"curr_skl_lv\":\"1\","
            + "\"curr_cost\":\"3\",\"curr_hp\":\"100\",\"curr_atk\":\"20\",\"curr_heal\":\"10\",\"sell_money\":\"10\","
            + "\"atlas_nm\":\"hero_atlas_01\",\"new_yn\":\"N\",\"ins_dttm\":\"2024-01-01 00:00:00\"";
        foreach (string key in zero)
            json += ",\"" + key + "\":\"0\"";
        return json + "}";
    }

    static long MemberSlot(string column)
    {
        IDataReader dr = dbAccess.instance.BasicQuery("SELECT " + column + " FROM TBMB_MEMBER");
        Assert.True(dr.Read());
        long value = dr.GetInt64(0);
        dr.Close();
        return value;
    }

    [Fact]
    public void PartyMemberChosenInTheHeroListIsShownAndKept()
    {
        StartMain();
        CMData.instance.InsertMember("{\"result\":\"1\",\"mem_data\":{\"mem_cd\":\"U1\",\"mem_nnm\":\"Tester\",\"inven_size\":\"30\",\"slot_ld_mhro_sq\":\"501\"}}");
        InventoryManager.instance.InsertHero("{\"result\":\"1\",\"hero_data\":[" + HeroJson(501, 1) + "," + HeroJson(502, 1) + "]}");

        Page_PartyInfo party = Page_PartyInfo.instance;
        party.SettingPartyHeroList();
        party.StartSceneInAni();
        Engine.RunFrames(30);
        Assert.Equal(501L, party.mPartyThumbnail_1.GetHeroInfo().m_nMyHeroSQ);
        Assert.Null(party.mPartyThumbnail_2.GetHeroInfo());

        // Tapping slot 2 opens the hero list box for a member; the hero chosen there comes back.
        party.SendMessage("ClickPartyThumbnail", party.mPartyThumbnail_2.gameObject);
        Engine.RunFrames(30);
        HeroClass chosen = InventoryManager.instance.GetHero_one(502);
        Page_HeroListBox.instance.SendMessage("CallReceive_SelectHeroInfo", chosen);
        Engine.RunFrames(30);

        Assert.Equal(502L, CMData.instance.GetDeckHeroMSQ(2));
        Assert.Equal(502L, party.mPartyThumbnail_2.GetHeroInfo().m_nMyHeroSQ);
        Assert.Equal(502L, MemberSlot("SLOT_MHRO_2_SQ"));
        Assert.Equal(501L, MemberSlot("SLOT_LD_MHRO_SQ"));

        // The empty card takes the member out again; the leader slot cannot be emptied.
        HeroClass empty = new HeroClass();
        empty.m_sHeroID = "empty";
        party.SendMessage("Receive_PartyHero", empty);
        Assert.Equal(0L, CMData.instance.GetDeckHeroMSQ(2));
        party.SendMessage("ClickPartyThumbnail", party.mPartyThumbnail_1.gameObject);
        Engine.RunFrames(30);
        party.SendMessage("Receive_PartyHero", empty);
        Assert.Equal(501L, CMData.instance.GetDeckHeroMSQ(1));
    }

    [Fact]
    public void APartyChangeReachesTheServersMember()
    {
        StartMain();
        Join("P1", "Partier");
        ReplyCatcher catcher = new GameObject("ReplyCatcher").AddComponent<ReplyCatcher>();
        ServerManager.instance.SCall_MainCharSelect(1, catcher.gameObject, "Got");   // a second choice answers the member as it is
        Assert.True(Engine.RunUntil(() => catcher.m_sReply != null, 120));
        CMData.instance.InsertMember(catcher.m_sReply);
        InventoryManager.instance.InsertHero(catcher.m_sReply);
        GameServer.Member m = GameServer.Server.state.m_listMember.Find(x => x.mem_cd == "P1");
        long leader = m.slot_1, third = m.slot_3;

        // the third hero made leader on the party page: its own slot empties
        Page_PartyInfo party = Page_PartyInfo.instance;
        party.SendMessage("ClickPartyThumbnail", party.mPartyThumbnail_1.gameObject);
        Engine.RunFrames(30);
        party.SendMessage("Receive_PartyHero", InventoryManager.instance.GetHero_one(third));

        Assert.True(Engine.RunUntil(() => m.slot_1 == third, 120));
        Assert.Equal(0L, m.slot_3);
        Assert.NotEqual(leader, m.slot_1);
    }

    [Fact]
    public void FriendMailIsListedAndRefusingDropsIt()
    {
        AmyAsksBob();   // a friend request is a mail the server holds for Bob
        BobOpensHisMailbox();
        Obj_MailListBtn mail = MailRows().Single(r => r.GetUserMemCD() == "member-amy");
        Assert.Single(Page_MailBox.instance.mData_MailList, m => m.mSend_Type == "F");

        // Refusing answers the request and drops the mail, here and in TBMB_MAILBOX.
        mail.SendMessage("ClickFriendRefuse");
        Engine.RunFrames(30);
        Assert.DoesNotContain(MailRows(), r => r.GetUserMemCD() == "member-amy");
        Page_MailBox.instance.GetMailData();
        Assert.DoesNotContain(Page_MailBox.instance.mData_MailList, m => m.mSend_Type == "F");

        // Refused, they are not friends.
        OpenFriendMenu("friendlist");
        Assert.Empty(FriendRows());
    }

    [Fact]
    public void AcceptingWithAFullFriendListIsRefusedAndKeepsTheRequest()
    {
        AmyAsksBob();
        // Bob's friend list is full (10 at level 1): the server refuses his accept with -42.
        GameServer.Member bob = GameServer.Server.state.m_listMember.Single(m => m.mem_cd == "member-bob");
        bob.friends.AddRange(Enumerable.Range(0, 10).Select(i => "other-" + i));

        BobOpensHisMailbox();
        MailRows().Single(r => r.GetUserMemCD() == "member-amy").SendMessage("ClickAccept");
        Engine.RunFrames(30);
        Assert.Single(MailRows(), r => r.GetUserMemCD() == "member-amy");

        // The request is still on the server: with room again, the same row's accept makes friends.
        bob.friends.Clear();
        MailRows().Single(r => r.GetUserMemCD() == "member-amy").SendMessage("ClickAccept");
        Engine.RunFrames(30);
        Assert.DoesNotContain(MailRows(), r => r.GetUserMemCD() == "member-amy");
        Assert.Equal(new[] { "member-amy" }, bob.friends);
    }

    [Fact]
    public void NoOnTheFriendOfferSendsNothingAndYesSendsTheRequest()
    {
        StartMain();
        Join("member-bob", "Bob");
        Join("member-amy", "Amy");
        // Amy's battle had Bob's leader as its mercenary, as MercenaryPanelControl sets it.
        HeroClass merc = InventoryManager.instance.DBLoad_VirtualHero_One(1);
        merc.m_nMyHeroSQ = -1;
        merc.m_sFriendType = "O";
        merc.m_sMemCD = "member-bob";
        PartyManager.instance.GetPartyList()[5].SetHero(merc);
        int BobsRequests() { return GameServer.Server.state.m_listMail.Count(m => m.mem_cd == "member-bob" && m.send_type == "F"); }

        // the offer after the result, as ResultPanelControl shows it
        FriendAddMercRewardPop.instance.SettFriendAddMercRewardPop();
        FriendAddMercRewardPop.instance.SendMessage("ClickNo");
        Engine.RunFrames(60);
        Assert.Equal(0, BobsRequests());

        FriendAddMercRewardPop.instance.SettFriendAddMercRewardPop();
        FriendAddMercRewardPop.instance.SendMessage("ClickYes");
        Engine.RunFrames(60);
        Assert.Equal(1, BobsRequests());
    }

    // ---- the pages as the player reaches them, from the program's start -------------------------

    static void Run(params string[] lines)
    {
        foreach (string line in lines) Program.Run(line.Split(' '));
    }

    /// <summary>A member joins and chooses a character; the second start logs in and shows the home page.</summary>
    static string StartHome()
    {
        string dir = TestRun.Start();
        Run("wait 30", "tap", "wait 30", "click NewDownloadDataPopControl/ClickYesBTN", "wait 120", "type mObj_Input Amy", "wait 30",
            "click mComfirmPopup_yesno/ClickYes", "wait 60", "click Page_SelectMainChar/ClickChar_Aria",
            "click Page_SelectMainChar/ClickSelectCheck", "wait 10", "click mSelectConfirmPopup_yesno/ClickYes", "wait 120");
        Restart(dir);
        return dir;
    }

    static void Restart(string dir)
    {
        Scene.Start(dir);
        Run("wait 30", "tap", "wait 200", "click MenuGameLoadPop/ClickNoBTN", "wait 60", "click mBtn_Mission", "wait 30",
            "click mObj_NoticePopup/ClickOk", "wait 60");
    }

    static string MailReadYN(int mailsq)
    {
        IDataReader dr = dbAccess.instance.ParamQuery("SELECT READ_YN FROM TBMB_MAILBOX WHERE MAIL_SQ=@p0", mailsq);
        string yn = dr.Read() ? dr.GetString(0) : null;
        dr.Close();
        return yn;
    }

    [Fact]
    public void MailboxListsTheServersMailReadsTakesTheGiftAndDeletes()
    {
        StartHome();
        GameServer.Member amy = GameServer.Server.state.m_listMember.Single(m => m.mem_nnm == "Amy");
        Run("click mBtn_Mail", "wait 60", "click Obj_CommonMenuBtn(Clone)/ClickMe", "wait 60");
        Obj_MailListBtn welcome = MailRows().Single();
        Assert.Equal("N", welcome.GetMailSendType());

        Run("click Obj_MailListbtn(Clone)/ClickMailRead", "wait 30");
        Assert.Contains("mObj_MailPopup/mlb_Contents/mlb_MainTxt: " + welcome.GetMailContents(), Program.ScreenText());
        Assert.Equal("Y", MailReadYN(welcome.GetMailSQ()));

        Run("click mObj_MailPopup/ClickOk", "wait 30", "click Obj_MailListbtn(Clone)/ClickDelete", "wait 30",
            "click mObj_ConfirmPopup_yesno/ClickYes", "wait 60");
        Assert.Empty(MailRows());
        Assert.Null(MailReadYN(welcome.GetMailSQ()));
        Assert.DoesNotContain(GameServer.Server.state.m_listMail, m => m.mem_cd == amy.mem_cd && m.send_type == "N");

        // The welcome gift: 5 crystals.
        int crystals = CMData.instance.mPlayerInfo.m_nCurrentCrystal;
        Run("click Page_MailBox/Click_GiftList", "wait 60", "click Obj_MailListbtn(Clone)/ClickTakeGift", "wait 60");
        Assert.Equal(crystals + 5, CMData.instance.mPlayerInfo.m_nCurrentCrystal);
        Assert.Contains("label PlayerPanelControl/TextCrysTal: " + (crystals + 5), Program.ScreenText());
        Assert.Equal(crystals + 5, amy.mem_crystal);
    }

    [Fact]
    public void MailIsListedAgainInTheNextSession()
    {
        string dir = StartHome();
        Run("click mBtn_Mail", "wait 60", "click Obj_CommonMenuBtn(Clone)/ClickMe", "wait 60");
        Assert.Single(MailRows());

        // The login empties the local mailbox, so the server sends its mail again.
        Restart(dir);
        Run("click mBtn_Mail", "wait 60", "click Obj_CommonMenuBtn(Clone)/ClickMe", "wait 60");
        Assert.Single(MailRows());
    }

    [Fact]
    public void EtcOptionsAreSavedAndSurviveARestart()
    {
        string dir = StartHome();
        Assert.True(SoundManager.instance.m_bPlaySoundBG);
        Assert.False(GameManager.instance.m_bAutoSkill);
        Run("click mBtn_Etc", "wait 60", "click Page_ETC/Click_Option", "wait 60", "click mbtn_BGM_off", "click mbtn_AutoSkill_on",
            "click mOptionPopup/ClickOk", "wait 60");

        Restart(dir);
        Assert.False(SoundManager.instance.m_bPlaySoundBG);
        Assert.True(GameManager.instance.m_bAutoSkill);
    }

    [Fact]
    public void EventCodeIsSentAndAWrongOneRefused()
    {
        StartHome();
        int heroes = InventoryManager.instance.mHoldHeroListCount_Now;
        Run("click mBtn_Etc", "wait 60", "click Page_ETC/Click_CodeEvent", "wait 60", "type InputBox(Clone) WRONG",
            "click Page_ETC/Click_CheckEventCode", "wait 30");
        Assert.Contains("mObj_WarningPopup_ok/mlb_GuideMessage/mlb_MainTxt: The code is wrong.", Program.ScreenText());

        Run("click mObj_WarningPopup_ok/ClickOk", "wait 30", "type InputBox(Clone) HERO", "click Page_ETC/Click_CheckEventCode", "wait 30");
        InventoryManager.instance.DBLoad_HoldHeroList();
        Assert.Equal(heroes + 1, InventoryManager.instance.mHoldHeroListCount_Now);
    }

    [Fact]
    public void LogoutFromTheQuickMenuEndsTheSession()
    {
        StartHome();
        Run("key Escape", "wait 60");   // the home page's back key asks the same (no battle's UI answers it)
        Assert.Equal(CMData.instance.GetText(92214), MenuQuickMenuPop.instance.Contents.text);
        Run("click MenuQuickMenuPop/ClickNoBTN", "wait 60");
        Run("click mBtn_Etc", "wait 60", "click Obj_CommonMenuBtn(Clone)/ClickMe 7", "wait 30");
        Assert.Contains("popup MenuQuickMenuPop", Program.ScreenText());

        Run("click MenuQuickMenuPop/ClickYesBTN", "wait 120");
        Assert.True(Engine.QuitRequested);
        Assert.False(GameServer.Server.state.m_listMember.Single(m => m.mem_nnm == "Amy").logged_in);
        IDataReader dr = dbAccess.instance.BasicQuery("SELECT COUNT(*) FROM TBMB_MEMBER");
        dr.Read();
        Assert.Equal(0L, dr.GetInt64(0));
        dr.Close();
    }
}
