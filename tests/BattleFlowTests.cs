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
}
