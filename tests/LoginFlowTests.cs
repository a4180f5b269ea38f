using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>From the start to the home page, as the player runs it: loading and patch, join, main
/// character, a second start's auto login, and the home page's dashboard.</summary>
public class LoginFlowTests
{
    /// <summary>
    /// Each command string is split on spaces into Program.Run's argument array, so "type
    /// mObj_Input Hero1" becomes three arguments. The commands run one after another in the order
    /// given.
    /// </summary>
    static void Run(params string[] lines)
    {
        foreach (string line in lines) Program.Run(line.Split(' '));
    }

    /// <summary>
    /// A popup counts as shown only when it is active and sits within 1 unit of x = 0. An active
    /// popup parked off to the side, waiting at its hidden x, does not count.
    /// </summary>
    static bool Shown(MonoBehaviour popup)
    {
        return popup.gameObject.activeInHierarchy && Mathf.Abs(popup.transform.position.x) < 1f;
    }

    /// <summary>The loading screen's tap, the patch downloaded, the login page's nickname popup.</summary>
    static string StartToLogin()
    {
        // The directory TestRun.Start returns is kept so a later Scene.Start can start the game a
        // second time on the same data.
        string dir = TestRun.Start();
        Run("wait 30", "tap", "wait 30");
        return dir;
    }

    static void Join(string nickname)
    {
        // The nickname is appended after a space, so a nickname with a space in it would reach
        // Program.Run as extra arguments.
        Run("click NewDownloadDataPopControl/ClickYesBTN", "wait 120", "type mObj_Input " + nickname, "wait 30",
            "click mComfirmPopup_yesno/ClickYes", "wait 60");
    }

    static void ChooseMainCharacter()
    {
        Run("click Page_SelectMainChar/ClickChar_Aria", "click Page_SelectMainChar/ClickSelectCheck", "wait 10",
            "click mSelectConfirmPopup_yesno/ClickYes", "wait 120");
    }

    [Fact]
    public void LoadingChecksTheVersionsAndDownloadsTheNewerPatch()
    {
        StartToLogin();
        // Loading ends on the patch download popup, before the login page's nickname input.
        Assert.True(Shown(NewDownloadDataPopControl.instance));

        Run("click NewDownloadDataPopControl/ClickYesBTN", "wait 120");

        // The accepted patch leaves its asset bundle under Application.dataPath.
        Assert.True(File.Exists(Path.Combine(Application.dataPath, "assetbundle", "HomeBanner_Event.unity3d")));
        // the loading screen is gone with the main scene in; the database keeps the new patch version
        System.Data.IDataReader dr = dbAccess.instance.BasicQuery("SELECT PATCH_VER FROM TB_PATCH_VERSION");
        // Read() must return true: a patch version row has to exist before its value is compared.
        Assert.True(dr.Read());
        Assert.Equal("1.1", dr.GetString(0));
        dr.Close();
        // The loading exit popup no longer exists once the main scene is in.
        Assert.Null(Object.FindObjectOfType(typeof(LoadExitPop)));
        Assert.NotNull(GameObject.Find("patch_base"));
        Assert.Equal(-50f, Page_Login.instance.transform.localPosition.z);
    }

    [Fact]
    public void JoinMakesTheMemberAndRefusesAnEmptyOrTakenName()
    {
        StartToLogin();
        Server.state.m_listMember.Add(new Member { mem_cd = "OTHER", mem_nnm = "Taken" });
        Join("Taken");
        Assert.True(Shown(Page_Login.instance.mWarning_Ok));
        Assert.Contains("label Page_Login/mWarning_Ok/mlb_GuideMessage/mlb_MainTxt: The nickname is already in use.", Program.ScreenText());

        // "type mObj_Input" with no text after it types an empty nickname, which brings up the
        // warning of text 92005.
        Run("click mWarning_Ok/ClickOk", "wait 60", "type mObj_Input", "wait 30");
        Assert.Contains("label Page_Login/mlb_Warnning/mlb_MainTxt: " + CMData.instance.GetText(92005), Program.ScreenText());

        Run("type mObj_Input Hero1", "wait 30", "click mComfirmPopup_yesno/ClickYes", "wait 60");
        // Single also proves that Hero1 was added exactly once, and not again by the refused
        // attempts.
        Member joined = Server.state.m_listMember.Single(m => m.mem_nnm == "Hero1");
        Assert.Equal(joined.mem_cd, CMData.instance.mPlayerInfo.m_sUserCode);
        Assert.Equal("Hero1", CMData.instance.mPlayerInfo.m_sNickName);
    }

    [Fact]
    public void EMailLoginRefusesAWrongPasswordAndLogsTheMemberIn()
    {
        StartToLogin();
        Run("click NewDownloadDataPopControl/ClickYesBTN", "wait 120");
        // The password is stored as GameManager's Md5Sum of "secret", so the second attempt, which
        // types "secret", can match it; "wrong" cannot.
        Server.state.m_listMember.Add(new Member { mem_cd = "MAIL", mem_nnm = "Amy", mem_gold = 4321, email = "amy@example.com", email_pass = GameManager.instance.Md5Sum("secret") });
        Run("click Page_Login/StartNickNameInputPopup_ShowOutAni", "wait 60", "type mObj_EmailInput amy@example.com",
            "type mObj_EmailPassInput wrong", "click Page_Login/ServerCall_LoginByEMail", "wait 60");
        Assert.Contains("label Page_Login/mWarning_Ok/mlb_GuideMessage/mlb_MainTxt: The e-mail or the password is wrong.", Program.ScreenText());

        Run("click mWarning_Ok/ClickOk", "wait 30", "type mObj_EmailPassInput secret", "click Page_Login/ServerCall_LoginByEMail", "wait 60");
        Assert.Equal("MAIL", CMData.instance.mPlayerInfo.m_sUserCode);
        Assert.Equal(4321, CMData.instance.mPlayerInfo.m_nCurrentGold);
    }

    [Fact]
    public void ChosenMainCharacterIsKeptByTheServer()
    {
        StartToLogin();
        Join("Hero1");
        ChooseMainCharacter();

        // Choosing Aria leaves main_chr_sq at 1, both on the server and in the client's player
        // info.
        Assert.Equal(1, Server.state.m_listMember.Single(m => m.mem_nnm == "Hero1").main_chr_sq);
        Assert.Equal(1, CMData.instance.mPlayerInfo.m_nMainCharSQ);
    }

    [Fact]
    public void SecondStartLogsTheSameMemberInAndShowsTheHomeDashboard()
    {
        string dir = StartToLogin();
        Join("Hero1");
        ChooseMainCharacter();

        // The second start reuses the first run's directory, so the tap goes through auto login
        // without a Join.
        Scene.Start(dir);
        Run("wait 30", "tap", "wait 200");
        Assert.Equal("Hero1", CMData.instance.mPlayerInfo.m_sNickName);
        // The auto login must not create a second Hero1 member.
        Assert.Single(Server.state.m_listMember, m => m.mem_nnm == "Hero1");

        // The load popup and the notice are closed before the mission button is pressed.
        Run("click MenuGameLoadPop/ClickNoBTN", "wait 60", "click mObj_NoticePopup/ClickOk", "wait 60", "click mBtn_Mission", "wait 120");
        Member m = Server.state.m_listMember.Single(x => x.mem_nnm == "Hero1");
        string screen = Program.ScreenText();
        Assert.Contains("label Page_Home/Obj_PageTitle(Clone)/mlb_title/mlb_MainTxt: " + CMData.instance.GetText(DataTable.NTEXT.T92270), screen);
        Assert.Contains("label PlayerPanelControl/TextGold: " + m.mem_gold.ToString("N0"), screen);
        Assert.Contains("label PlayerPanelControl/TextCrysTal: " + m.mem_crystal, screen);
        Assert.Contains("label PlayerPanelControl/ManaText: " + m.curr_mana + "/", screen);
        // the tabs' set-up (InitBtn) read the name of each tab's child and ran to its end
        Assert.Equal(-1f, Page_MainBtn.instance.mBtn_Etc.transform.position.z);

        // a session the server has ended: the page logs in again and asks for the dashboard once more
        m.logged_in = false;
        // Only the log lines written after this mark are examined, so the earlier dashboard calls
        // are not counted.
        int mark = Engine.Logs.Count;
        Page_Home.instance.SendMessage("CallServer_Dashboard");
        Run("wait 30");
        var after = Engine.Logs.Skip(mark).ToList();
        Assert.True(m.logged_in);
        Assert.DoesNotContain(after, l => l.Contains("has no receiver"));
        // Two dashboard requests: the one the ended session refused, and the repeat after the new
        // login.
        Assert.Equal(2, after.Count(l => l.Contains("/main_part/dashboard.php")));
    }
}
