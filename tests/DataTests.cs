/*
 * Checks that dbAccess and CMData keep values in SHDB.db. Options are written, cleared in memory
 * and read back when the database is closed and reopened, and a member column update reaches both
 * the player info and the TBMB_MEMBER row.
 */
using System.Data;
using UnityEngine;
using Xunit;

/// <summary>The local data layer: options and the member row in SHDB.db.</summary>
public class DataTests
{
    [Fact]
    public void SavedOptionsComeBackWhenTheDatabaseOpensAgain()
    {
        TestRun.Start();
        dbAccess db = dbAccess.instance;

        CMDefineData.OPT_Menu_tuto = "N";
        GameManager.instance.m_bAutoSkill = true;
        db.UpdateOption();
        CMDefineData.OPT_Game_tuto = "N";
        db.UpdateGameTutoOption();

        // Cleared so the asserts below can pass only if OpenDB loads the saved options back.
        CMDefineData.OPT_Menu_tuto = string.Empty;
        CMDefineData.OPT_Game_tuto = string.Empty;
        GameManager.instance.m_bAutoSkill = false;
        db.CloseDB();
        db.OpenDB("SHDB.db");

        Assert.Equal("N", CMDefineData.OPT_Menu_tuto);
        Assert.Equal("N", CMDefineData.OPT_Game_tuto);
        Assert.True(GameManager.instance.m_bAutoSkill);
    }

    static int MemberGold()
    {
        IDataReader dr = dbAccess.instance.BasicQuery("SELECT MEM_GOLD FROM TBMB_MEMBER");
        Assert.True(dr.Read());
        int gold = dr.GetInt32(0);
        // Closed before the value is returned, so each call leaves no reader open for the next
        // query.
        dr.Close();
        return gold;
    }

    [Fact]
    public void MemberValueUpdatesThePlayerAndTheRowButNotAnUnknownColumn()
    {
        TestRun.Start();
        CMData.instance.InsertMember("{\"result\":\"1\",\"mem_data\":{\"mem_cd\":\"U1\",\"mem_nnm\":\"Tester\",\"mem_gold\":\"500\",\"slot_ld_mhro_sq\":\"11\"}}");
        Assert.Equal(500, MemberGold());
        Assert.Equal(11L, CMData.instance.GetDeckHeroMSQ(1));
        Assert.Equal(11L, CMData.instance.GetReservePartyHeroMSQ(1));

        CMData.instance.UpdateMember_intValue("MEM_GOLD", 42);
        Assert.Equal(42, CMData.instance.GetPlayerCurrGold());
        Assert.Equal(42, MemberGold());

        // A column name carrying more SQL text changes nothing: gold stays 42 in memory and in the
        // row, and the log reports an unknown column.
        CMData.instance.UpdateMember_intValue("MEM_GOLD=0, MEM_NNM", 7);
        Assert.Equal(42, CMData.instance.GetPlayerCurrGold());
        Assert.Equal(42, MemberGold());
        Assert.Contains(Engine.Logs, l => l.Contains("unknown column"));
    }
}
