using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle as the player reaches it: a new member goes into the tutorial battle after choosing
/// the main character; bubbles dragged on the board burst and hit the enemies; the result adds
/// what the server gives; a battle left midway is offered again on the next start.
/// </summary>
public class BattleFlowTests
{
    // the join of /work/join.txt: nickname, main character, then the tutorial battle
    static readonly string[] Join =
    {
        "wait 30", "tap", "wait 30", "click NewDownloadDataPopControl/ClickYesBTN", "wait 120", "type mObj_Input Hero1", "wait 30", "click mComfirmPopup_yesno/ClickYes", "wait 60",
        "click Page_SelectMainChar/ClickChar_Aria", "click Page_SelectMainChar/ClickSelectCheck", "wait 10",
        "click mSelectConfirmPopup_yesno/ClickYes",
    };

    static void Run(params string[] lines)
    {
        foreach (string line in lines) Program.Run(line.Split(' '));
    }

    static string JoinIntoTheTutorialBattle()
    {
        string dir = TestRun.Start();
        Run(Join);
        Assert.True(Engine.RunUntil(() => UIManager.instance.bMainGameStart, 600));
        Engine.RunFrames(250);
        return dir;
    }

    [Fact]
    public void BackKeyOpensTheQuickMenuAndTheMenuButtonPausesTheBattle()
    {
        JoinIntoTheTutorialBattle();
        Run("key Escape", "wait 60");
        Assert.Equal(CMData.instance.GetText(92232), MenuQuickMenuPop.instance.Contents.text);
        Run("click MenuQuickMenuPop/ClickNoBTN", "wait 60");
        Assert.False(MenuQuickMenuPop.instance.m_bShow);

        Run("click GameUI/ShowMainMenu", "wait 60");
        Assert.Contains("popup GameUI/MainMenuPop", Program.ScreenText());
        Run("click MainMenuPop/ClickContinueBTN", "wait 60");
        Assert.False(GameUIManager.instance.MainMenuPop.gameObject.activeSelf);

        // opened again before the last close has parked it
        Run("click GameUI/ShowMainMenu", "wait 60", "click MainMenuPop/ClickContinueBTN", "click GameUI/ShowMainMenu", "wait 60");
        Assert.True(GameUIManager.instance.MainMenuPop.gameObject.activeSelf);
    }

    /// <summary>The screen point of a board cell (column, row), as BattleScene lays the board out.</summary>
    static Vector3 Cell(int column, int row)
    {
        Camera cam = GameObject.Find("UICamera").GetComponent<Camera>();
        return cam.WorldToScreenPoint(mg_puzzle_cross.instance.GetMapPosition(column, row));
    }

    static string Board() { return mg_puzzle_cross.instance.testmap.text; }

    /// <summary>
    /// A move (x1, y1, x2, y2) along a row or a column that makes three of a kind (not hearts, 5) in a
    /// line, read from the board: the dragged bubble swaps with each cell it passes (with burst
    /// false, a move that makes none: a turn that hits nothing).
    /// </summary>
    static int[] FindMove(bool burst = true)
    {
        int[][] board = Board().Split('\n', System.StringSplitOptions.RemoveEmptyEntries)
            .Select(row => row.Split(',').Select(c => c.Trim()).Where(c => c != "").Select(int.Parse).ToArray()).ToArray();
        int h = board.Length, w = board[0].Length;
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
                for (int x2 = 0; x2 < w; x2++)
                    for (int y2 = 0; y2 < h; y2++)
                    {
                        if ((x2 != x) == (y2 != y)) continue;
                        int[][] map = board.Select(r => (int[])r.Clone()).ToArray();
                        for (int cx = x, cy = y; cx != x2 || cy != y2;)
                        {
                            int nx = cx + System.Math.Sign(x2 - cx), ny = cy + System.Math.Sign(y2 - cy);
                            (map[cy][cx], map[ny][nx]) = (map[ny][nx], map[cy][cx]);
                            cx = nx; cy = ny;
                        }
                        bool bursts = false;
                        for (int j = 0; j < h; j++)
                            for (int i = 0; i < w; i++)
                                bursts |= map[j][i] < 5 && (i + 2 < w && map[j][i] == map[j][i + 1] && map[j][i] == map[j][i + 2]
                                    || j + 2 < h && map[j][i] == map[j + 1][i] && map[j][i] == map[j + 2][i]);
                        if (bursts == burst)
                            return new[] { x, y, x2, y2 };
                    }
        return new[] { 0, 0, 0, 1 };
    }

    [Fact]
    public void BattleDataStartsTheTutorialBattle()
    {
        JoinIntoTheTutorialBattle();

        Assert.Contains(Engine.Logs, l => l.Contains("/battle_part/battle_data.php"));
        Assert.NotEmpty(EnemyManager.instance.GetEnemyList());
        Assert.NotNull(GameObject.Find("GameUI"));
        Assert.NotNull(GameObject.Find("0,0"));   // the board's bubbles
        Assert.Equal("1/4", NguiCommands.Find("MenuAreaCon/StageText").GetComponent<UILabel>().text);
    }

    [Fact]
    public void ADragSwapsBubblesThatBurstAndHitAnEnemy()
    {
        JoinIntoTheTutorialBattle();
        Run("tap", "wait 10", "tap", "wait 10", "tap", "wait 10");
        string before = Board();

        DragCommand.Drag(Cell(4, 0), Cell(4, 1));   // the tutorial's swap: three in a row burst
        Engine.RunFrames(200);

        Assert.NotEqual(before, Board());
        // "Enemy N HP : left / full" (the server draws the enemies)
        string hit = Engine.Logs.First(l => l.StartsWith("Enemy ") && l.Contains(" HP : "));
        string[] hp = hit.Substring(hit.IndexOf(" HP : ") + 6).Split(" / ");
        Assert.True(float.Parse(hp[0]) < float.Parse(hp[1]));
    }

    [Fact]
    public void TheResultAddsTheGoldAndExpTheServerGives()
    {
        JoinIntoTheTutorialBattle();
        int gold = CMData.instance.mPlayerInfo.m_nCurrentGold;
        int btGold = ResultDataManager.instance.m_BattleData.m_nBT_Gold;
        Assert.True(btGold > 0);

        UIManager.instance.ShowResult();   // what mg_dungeon does when the last stage is cleared
        Assert.True(Engine.RunUntil(() => Engine.Logs.Any(l => l.Contains("/battle_part/result_data")), 300));
        Engine.RunFrames(300);

        Assert.Equal(gold + btGold, CMData.instance.mPlayerInfo.m_nCurrentGold);
        Assert.Null(GameObject.Find("GameUI"));   // the battle's UI ends with the battle
        // the experience counts up on the result screen to what the server gives
        int exp = ResultDataManager.instance.m_BattleData.m_nBT_Exp;
        Assert.True(exp > 0);
        Assert.True(Engine.RunUntil(() => CMData.instance.mPlayerInfo.m_nCurrentExp == exp, 900));
    }

    [Fact]
    public void TheResultRequestLeavesNoConnectionForTheServerToDrop()
    {
        JoinIntoTheTutorialBattle();
        UIManager.instance.ShowResult();
        Assert.True(Engine.RunUntil(() => Engine.Logs.Any(l => l.Contains("/battle_part/result_data")), 300));
        Engine.RunFrames(60);

        // The listener drops a connection 15 s idle, and a request sent on it just then fails: none is kept.
        int port = int.Parse(System.Environment.GetEnvironmentVariable("GAME_SERVER_PORT"));
        bool Open() => System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections()
            .Any(c => c.State == System.Net.NetworkInformation.TcpState.Established && c.RemoteEndPoint.Port == port);
        for (int i = 0; i < 20 && Open(); i++) System.Threading.Thread.Sleep(100);
        Assert.False(Open());
    }

    [Fact]
    public void ALeftBattleIsOfferedAgainAndResumingRestoresTheBoard()
    {
        string dir = JoinIntoTheTutorialBattle();
        Run("tap", "wait 10", "tap", "wait 10", "tap", "wait 10");
        DragCommand.Drag(Cell(4, 0), Cell(4, 1));
        Engine.RunFrames(200);
        string board = Board();
        Scene.Stop();

        // the same run started again: the home page offers the saved battle
        Scene.Start(dir);
        Engine.RunFrames(1);
        Run("wait 30", "tap", "wait 200");
        Assert.True(MenuGameLoadPop.instance.gameObject.activeInHierarchy);
        Run("click MenuGameLoadPop/ClickYesBTN", "wait 120");

        Assert.True(UIManager.instance.bMainGameStart);
        Assert.Equal(board, Board());
    }

    // the second start of /work/home.txt (the saved tutorial battle declined), then the play tab:
    // the mission list, mission 1, its quest 1 and the first mercenary
    static readonly string[] ToThePartyAndBoss =
    {
        "wait 30", "tap", "wait 200", "click MenuGameLoadPop/ClickNoBTN", "wait 60", "click mObj_NoticePopup/ClickOk", "wait 60",
        "click mBtn_Hero", "wait 120", "click DragPanel/1", "wait 120", "click QuestPanelContol/1", "wait 120",
        "click MercenaryPanelControl/DragPanel/0", "wait 120",
    };

    static string Label(string path) { return NguiCommands.Find(path).GetComponent<UILabel>().text; }

    /// <summary>A new member (joined, the tutorial battle left) at the party and boss screen of quest 1-1,
    /// or that many steps short of it.</summary>
    static GameServer.Member ToThePartyAndBossScreen(int stepsShort = 0)
    {
        string dir = JoinIntoTheTutorialBattle();
        Scene.Stop();
        Scene.Start(dir);
        Engine.RunFrames(1);
        Run(ToThePartyAndBoss.Take(ToThePartyAndBoss.Length - stepsShort).ToArray());
        return GameServer.Server.state.m_listMember.Find(x => x.mem_nnm == "Hero1");
    }

    [Fact]
    public void TheMissionListLeadsThroughQuestMercenaryAndBossToTheBattle()
    {
        ToThePartyAndBossScreen();
        // the boss of the quest, as the server gives it
        Assert.Contains(Engine.Logs, l => l.Contains("/battle_part/mercenary_list.php"));
        Assert.Contains(Engine.Logs, l => l.Contains("/battle_part/boss_data.php"));
        Assert.Equal(1, UIManager.instance.m_nSelectQuestNum);
        Assert.NotEqual(0, int.Parse(Label("PartyBossPanelControl/Boss_health_value")));

        Run("click PartyBossPanelControl/ClickEnterBattle");
        Assert.True(Engine.RunUntil(() => UIManager.instance.bMainGameStart, 600));
        Engine.RunFrames(250);
        // stage 1 of 4 holds the server's two enemies; the quest's 2 mana are taken
        Assert.Equal("1/4", Label("MenuAreaCon/StageText"));
        Assert.Equal(2, EnemyManager.instance.GetEnterEnemyList().Count);
        Assert.Equal(CMData.instance.mPlayerInfo.m_nMaxMana - 2 - 2, CMData.instance.mPlayerInfo.m_nCurrentMana);
    }

    [Fact]
    public void ASessionThatEndsBeforeTheBossRequestLogsInAgainAndAsksForTheBossAgain()
    {
        ToThePartyAndBossScreen(2).logged_in = false;   // the boss request answers "0"

        Run("click MercenaryPanelControl/DragPanel/0", "wait 240");
        Assert.Equal(2, Engine.Logs.Count(l => l.Contains("/battle_part/boss_data.php")));
        Assert.DoesNotContain(Engine.Logs, l => l.Contains("/battle_part/battle_data.php"));
        Assert.NotEqual(0, int.Parse(Label("PartyBossPanelControl/Boss_health_value")));
    }

    [Fact]
    public void AQuestWithoutEnoughManaIsRefusedWithTheManaPopup()
    {
        GameServer.Member m = ToThePartyAndBossScreen();
        m.curr_mana = 1;
        m.mana_chan_dttm = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        Run("click PartyBossPanelControl/ClickEnterBattle", "wait 120");

        Assert.False(UIManager.instance.bMainGameStart);
        Assert.Equal(0f, PartyBossPanelControl.instance.ManaRecuPop.transform.position.x);
        Assert.Contains("popup PartyBossPanelControl/ManaRecuPop", Program.ScreenText());
        Assert.Equal(1, m.curr_mana);
    }

    [Fact]
    public void PastTheTutorialEnemiesAttackBackAndDragsClearAStage()
    {
        ToThePartyAndBossScreen();
        CMDefineData.OPT_Game_tuto = "N";   // a member who has played the tutorial
        Run("click PartyBossPanelControl/ClickEnterBattle");
        Assert.True(Engine.RunUntil(() => UIManager.instance.bMainGameStart, 600));
        Engine.RunFrames(250);
        string full = Label("PlayerArea/HealthText");

        // each drag moves a bubble into three of a kind, as a player looks for: they burst and hit
        for (int turn = 0; turn < 15 && (Label("PlayerArea/HealthText") == full || Label("MenuAreaCon/StageText") == "1/4"); turn++)
            Drag(FindMove());

        string[] hp = Label("PlayerArea/HealthText").Split(" / ");
        Assert.True(int.Parse(hp[0]) < int.Parse(hp[1]));   // the enemies hit back
        Assert.NotEqual("1/4", Label("MenuAreaCon/StageText"));   // stage 1 cleared
    }

    static void Drag(int[] move)
    {
        DragCommand.Drag(Cell(move[0], move[1]), Cell(move[2], move[3]));
        Engine.RunFrames(300);
    }

    [Fact]
    public void TheTutorialShowsItsLastTextsThenItsBossStage()
    {
        JoinIntoTheTutorialBattle();
        // the README's tutorial: its taps and drags, then the leader's skill at its skill step
        Run("tap", "wait 10", "tap", "wait 10", "tap", "wait 10", "drag 349 332 349 260", "wait 300", "tap", "wait 30", "drag 421 187 58 187", "wait 400",
            "tap", "wait 30", "tap", "wait 200", "tap", "wait 30", "tap", "wait 30", "drag 131 260 276 260", "wait 400",
            "tap", "wait 30", "tap", "wait 200", "tap", "wait 30", "tap", "wait 30", "touch GameUI/PlayerArea/0", "wait 60", "click UseSkillPop/ClickYesBTN", "wait 400");

        // the skill clears stage 3, which is not the last: the tutorial's last two texts come
        Assert.Equal("3/4", Label("MenuAreaCon/StageText"));
        Assert.Equal(CMData.instance.GetText(92117), Label("GameTutoArea/TutoText"));
        Run("tap", "wait 30");
        Assert.Equal(CMData.instance.GetText(92118), Label("GameTutoArea/TutoText"));
        Run("tap", "wait 200");
        Assert.Equal("4/4", Label("MenuAreaCon/StageText"));

        // the boss falls to drags; the last stage ends the tutorial
        for (int turn = 0; turn < 8 && !GameUIManager.instance.StageClearPop.gameObject.activeInHierarchy; turn++)
            Drag(FindMove());
        Assert.True(GameUIManager.instance.StageClearPop.gameObject.activeInHierarchy);
        Assert.Equal("N", CMDefineData.OPT_Game_tuto);
    }

    [Fact]
    public void PartnerSkillsHealThePartyAndPoisonTheEnemiesForTheTurnsOfTheirRows()
    {
        ToThePartyAndBossScreen();
        CMDefineData.OPT_Game_tuto = "N";
        Run("click PartyBossPanelControl/ClickEnterBattle");
        Assert.True(Engine.RunUntil(() => UIManager.instance.bMainGameStart, 600));
        Engine.RunFrames(250);
        // hero 55's skill as the server answers it: row 4 of TB_MST_BSC_SKL, a poison of 50% of ATK for 3 turns
        SkillClass poison = SkillManager.instance.GetNormalSkill(4);
        Assert.Equal(("AT02", 6, 1, 50, 3), (poison.m_sSkillType, poison.m_nSkillTurn, poison.m_nSkillCalculateOption, poison.m_nSkillEffectValue, poison.m_nSkillContinueTurn));
        foreach (HeroClass enemy in EnemyManager.instance.GetEnterEnemyList()) enemy.m_nCurrentEnemyHP = 500;   // outlives the poison

        // six turns that hit nothing fill the partners' gauges (6 turns each), then both skills
        for (int turn = 0; turn < 6; turn++)
            Drag(FindMove(false));
        Run("touch GameUI/PlayerArea/1", "wait 60", "click UseSkillPop/ClickYesBTN", "wait 200", "touch GameUI/PlayerArea/2", "wait 60", "click UseSkillPop/ClickYesBTN", "wait 200");
        EnemyControl target = NguiCommands.Find("EnemyAreaOBJ/0").GetComponent<EnemyControl>();
        Assert.Equal("AR01", mg_dungeon.instance.m_PlayerBuffList.Single().m_classSkill.m_sSkillType);
        Assert.Equal(3, target.m_EnemyDebuffList.Single().m_nBuffDebuffTurn);

        // the poison takes 18 (50% of ATK 36) a turn for 3 turns; the heal and the poison then end
        HeroClass poisoned = EnemyManager.instance.GetEnterEnemyList()[0];
        long hp = poisoned.m_nCurrentEnemyHP;
        for (int turn = 0; turn < 3; turn++)
            Drag(FindMove(false));
        Assert.Equal(hp - 3 * 18, poisoned.m_nCurrentEnemyHP);
        Assert.Empty(mg_dungeon.instance.m_PlayerBuffList);
        Assert.Empty(target.m_EnemyDebuffList);
        Drag(FindMove(false));
        Assert.Equal(hp - 3 * 18, poisoned.m_nCurrentEnemyHP);
    }

    [Fact]
    public void AFirstClearOfAMission3QuestAsksForAReviewAndYesGivesTheServersReward()
    {
        string dir = JoinIntoTheTutorialBattle();
        Scene.Stop();
        Scene.Start(dir);
        Engine.RunFrames(1);
        GameServer.Member m = GameServer.Server.state.m_listMember.Find(x => x.mem_nnm == "Hero1");
        // missions 1 and 2 cleared: mission 3 and its quest 7 open
        m.missions.Clear();
        m.quests.Clear();
        for (int i = 1; i <= 3; i++) m.missions.Add(new GameServer.MyMission { mis_sq = i, mis_state = i < 3 ? "CLR" : "ING" });
        for (int q = 1; q <= 7; q++) m.quests.Add(new GameServer.MyQuest { mis_sq = (q + 2) / 3, qst_sq = q, qst_state = q < 7 ? "CLR" : "ING" });
        m.mem_curr_mis = 3;
        m.mem_curr_qst = 6;
        Run("wait 30", "tap", "wait 200", "click MenuGameLoadPop/ClickNoBTN", "wait 60", "click mObj_NoticePopup/ClickOk", "wait 60",
            "click mBtn_Hero", "wait 120", "click DragPanel/3", "wait 120", "click QuestPanelContol/7", "wait 120",
            "click MercenaryPanelControl/DragPanel/0", "wait 120", "click PartyBossPanelControl/ClickEnterBattle");
        Assert.True(Engine.RunUntil(() => UIManager.instance.bMainGameStart, 600));
        UIManager.instance.ShowResult();   // what mg_dungeon does when the last stage is cleared
        Assert.True(Engine.RunUntil(() => Engine.Logs.Any(l => l.Contains("/battle_part/result_data")), 300));
        Run("wait 300", "tap", "wait 60", "tap", "wait 60", "tap", "wait 200");

        Assert.Contains("popup ReviewWritePop", Program.ScreenText());
        int gold = CMData.instance.mPlayerInfo.m_nCurrentGold;
        Run("click ReviewWritePop/BTN_YES", "wait 120");
        Assert.Contains(Engine.Logs, l => l.StartsWith("Application.OpenURL market://"));
        Assert.True(m.is_review);
        Assert.Equal(gold + 1000, CMData.instance.mPlayerInfo.m_nCurrentGold);
        Assert.Contains("1000", Label("ReviewWritePop/ReviewWriteOK_Contents"));
    }

    [Fact]
    public void ContinueAfterALossSpendsACrystalAndFillsThePartysHealth()
    {
        GameServer.Member m = ToThePartyAndBossScreen();
        CMDefineData.OPT_Game_tuto = "N";
        Run("click PartyBossPanelControl/ClickEnterBattle");
        Assert.True(Engine.RunUntil(() => UIManager.instance.bMainGameStart, 600));
        Engine.RunFrames(250);
        string full = Label("PlayerArea/HealthText");
        Transform menu = GameUIManager.instance.ContinueMenuPop.transform;

        // moves that burst nothing: the enemies hit back until the party falls and the continue menu shows
        for (int turn = 0; turn < 40 && menu.position.x != 0; turn++)
        {
            DragCommand.Drag(Cell(0, 0), Cell(1, 0));
            Engine.RunFrames(200);
        }
        Assert.Equal(0f, menu.position.x);
        Assert.StartsWith("0 / ", Label("PlayerArea/HealthText"));
        int crystals = m.mem_crystal;

        Run("click ContinueMenuPop/ClickYesBTN", "wait 120");
        Assert.Equal(crystals - 1, m.mem_crystal);   // the server's price of a continue
        Assert.Equal(crystals - 1, CMData.instance.mPlayerInfo.m_nCurrentCrystal);
        Assert.Equal(full, Label("PlayerArea/HealthText"));
    }
}
