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

    /// <summary>The screen point of a board cell (column, row), as BattleScene lays the board out.</summary>
    static Vector3 Cell(int column, int row)
    {
        Camera cam = GameObject.Find("UICamera").GetComponent<Camera>();
        return cam.WorldToScreenPoint(mg_puzzle_cross.instance.GetMapPosition(column, row));
    }

    static string Board() { return mg_puzzle_cross.instance.testmap.text; }

    /// <summary>
    /// A move (x1, y1, x2, y2) along a row or a column that makes three of a kind (not hearts, 5) in a
    /// line, read from the board: the dragged bubble swaps with each cell it passes.
    /// </summary>
    static int[] FindMove()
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
                        for (int j = 0; j < h; j++)
                            for (int i = 0; i < w; i++)
                                if (map[j][i] < 5 && (i + 2 < w && map[j][i] == map[j][i + 1] && map[j][i] == map[j][i + 2]
                                    || j + 2 < h && map[j][i] == map[j + 1][i] && map[j][i] == map[j + 2][i]))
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
        Assert.Equal("1/3", NguiCommands.Find("MenuAreaCon/StageText").GetComponent<UILabel>().text);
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

    /// <summary>A new member (joined, the tutorial battle left) at the party and boss screen of quest 1-1.</summary>
    static GameServer.Member ToThePartyAndBossScreen()
    {
        string dir = JoinIntoTheTutorialBattle();
        Scene.Stop();
        Scene.Start(dir);
        Engine.RunFrames(1);
        Run(ToThePartyAndBoss);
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
        // stage 1 of 3 holds the server's two enemies; the quest's 2 mana are taken
        Assert.Equal("1/3", Label("MenuAreaCon/StageText"));
        Assert.Equal(2, EnemyManager.instance.GetEnterEnemyList().Count);
        Assert.Equal(CMData.instance.mPlayerInfo.m_nMaxMana - 2 - 2, CMData.instance.mPlayerInfo.m_nCurrentMana);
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
        for (int turn = 0; turn < 15 && (Label("PlayerArea/HealthText") == full || Label("MenuAreaCon/StageText") == "1/3"); turn++)
        {
            int[] swap = FindMove();
            DragCommand.Drag(Cell(swap[0], swap[1]), Cell(swap[2], swap[3]));
            Engine.RunFrames(300);
        }

        string[] hp = Label("PlayerArea/HealthText").Split(" / ");
        Assert.True(int.Parse(hp[0]) < int.Parse(hp[1]));   // the enemies hit back
        Assert.NotEqual("1/3", Label("MenuAreaCon/StageText"));   // stage 1 cleared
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
