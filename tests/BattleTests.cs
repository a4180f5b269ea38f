/*
 * Checks battle arithmetic and state by calling SkillManager, PlayerBuffManager, mg_dungeon and
 * SaveLoadManager directly on the managers StartBattle loads, with no board, drags or server round
 * trip. Skills come from SkillManager by table row. Hero builds each acting hero with its fields
 * set before SkillManager applies its skill level. Each test asserts computed numbers: damage and
 * heal results, buff turn counts after repeated turn checks, and the fields of a game saved with
 * SaveBubbleData and read back through SaveLoadManager's private LoadGameData.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The battle's rules: skill damage and heal, buffs turning down, the battle save.</summary>
public class BattleTests
{
    // The battle's managers as MainScene holds them, with the icon slots the buff code indexes.
    static void StartBattle()
    {
        TestRun.Start();
        // Sized before Scene.Load creates the components, so PlayerAreaControl and EnemyControl
        // have five icon slots for the buff code to write into.
        Engine.ArrayLengths["PlayerAreaControl.m_PlayerBuffSprList"] = 5;
        Engine.ArrayLengths["EnemyControl.m_EnemyDebuffSprList"] = 5;
        Scene.Load(new[] { "SkillManager", "PlayerBuffManager", "mg_dungeon", "PartyManager", "ResultDataManager", "SaveLoadManager" });
        // One frame lets the loaded managers start, so their instance fields are set before a test
        // reaches them.
        Engine.RunFrames(1);
    }

    static HeroClass Hero(long sq, string att, int atk, int rec, int skillLV)
    {
        HeroClass hero = new HeroClass();
        hero.m_nMyHeroSQ = sq;
        hero.m_sAtt = att;
        hero.m_nATK = atk;
        hero.m_nRecup = rec;
        hero.m_nSkillLV = skillLV;
        // Called after the fields above are set, since it works from the hero passed in; the skill
        // level it applies feeds the turn bonus the buff test relies on.
        SkillManager.instance.SetHeroSkillLevel(hero);
        return hero;
    }

    static EnemyControl Enemy()
    {
        EnemyControl enemy = null;
        // The component is only assigned when LoadObjects runs the callback, which is why it is
        // read through the captured local.
        Engine.LoadObjects(() => { enemy = Engine.Placeholder("0").GetComponent<EnemyControl>(); });
        return enemy;
    }

    [Fact]
    public void HeroInfoShowsTheSkillWithItsLevelBonus()
    {
        StartBattle();
        HeroClass hero = new HeroClass();
        hero.m_nSkillLV = 3;
        SkillClass skill = SkillManager.instance.GetNormalSkill(4);

        Assert.Equal("Venom Cloud", CMData.instance.GetText(skill.m_nSkillNameSQ));
        // Row 4 poisons for 3 turns at skill level 1, as the save test shows; at level 3 the text
        // reads 4, one turn more.
        Assert.Equal("Poisons every enemy for 50% of ATK each turn, for 4 turns.", SkillManager.instance.GetSkillContents(hero, skill));
        Assert.Equal("HP of All heroes is 150%.", SkillManager.instance.GetLeaderSkillContents(hero, SkillManager.instance.GetLeaderSkill(71)));
        // Row 0 is no skill, so the lookup gives null.
        Assert.Null(SkillManager.instance.GetNormalSkill(0));
    }

    [Fact]
    public void ComboAndAttributeRaiseOrCutDamage()
    {
        StartBattle();
        SkillManager sm = SkillManager.instance;
        HeroClass hero = Hero(1, "F", 100, 50, 1);

        // ATK 100 at 300% gives 300.
        Assert.Equal(300, sm.GetNormalAttackDamage(sm.GetNormalSkill(1), hero, null));                  // AT01: 300% of ATK
        Assert.Equal(1500, sm.GetAttAtkUpgrade(sm.GetLeaderSkill(61), (int)AttributeType.FIRE, 1000));   // LS01 fire x1.5
        Assert.Equal(1000, sm.GetAttAtkUpgrade(sm.GetLeaderSkill(61), (int)AttributeType.WATER, 1000));
        Assert.Equal(1300, sm.GetAttAtkUpgrade(sm.GetLeaderSkill(62), (int)AttributeType.DARK, 1000));   // ALLATT
        // Three combos are below the LS14 threshold and leave 1000 as it is; four double it to
        // 2000.
        Assert.Equal(1000, sm.GetComboAtkUpgrade(sm.GetLeaderSkill(73), 3, 1000));                       // LS14 from 4 combos
        Assert.Equal(2000, sm.GetComboAtkUpgrade(sm.GetLeaderSkill(73), 4, 1000));
        // Water damage of 200 is halved to 100, while fire damage of 200 passes unchanged.
        Assert.Equal(100, sm.GetATTDamageDecValue(sm.GetLeaderSkill(64), (int)AttributeType.WATER, 200)); // LS03 water -50%
        Assert.Equal(200, sm.GetATTDamageDecValue(sm.GetLeaderSkill(64), (int)AttributeType.FIRE, 200));
    }

    [Fact]
    public void HealSkillRaisesPlayerHP()
    {
        StartBattle();
        PlayerAreaControl area = mg_dungeon.instance.PlayerArea;
        area.SetHealth(1000);
        area.LoadSetHeal(400);
        HeroClass healer = Hero(2, "L", 10, 100, 1);

        // The heal is 300% of REC 100, so 300 is added to the 400 set by LoadSetHeal: 700, still
        // under the 1000 given to SetHealth.
        SkillManager.instance.SkillUseHpRecup(SkillManager.instance.GetNormalSkill(8), healer);   // AR01: 300% of REC

        Assert.Equal(700f, area.fCurrentHealth);
    }

    [Fact]
    public void BuffsAndDebuffsTurnDownAndExpire()
    {
        StartBattle();
        EnemyControl enemy = Enemy();
        HeroClass poisoner = Hero(3, "T", 100, 10, 3);        // skill level 3: buffs last 1 turn longer
        HeroClass timer = Hero(4, "W", 100, 10, 1);
        List<BuffDebuffClass> debuffs = enemy.m_EnemyDebuffList;
        List<BuffDebuffClass> buffs = mg_dungeon.instance.m_PlayerBuffList;

        PlayerBuffManager.instance.AddBuff(poisoner, SkillManager.instance.GetNormalSkill(4), debuffs, false, enemy);
        // The player-side buff passes true and no enemy; the poison above passes false with the
        // enemy it sits on.
        PlayerBuffManager.instance.AddBuff(timer, SkillManager.instance.GetNormalSkill(15), buffs, true, null);
        Assert.Equal(4, debuffs[0].m_nBuffDebuffTurn);
        Assert.Equal(3, buffs[0].m_nBuffDebuffTurn);

        // Each pass of CheckDeleteBuffList counts one turn. After three passes the poison has gone
        // from 4 to 1 and remains, while the 3-turn AC04 buff has left its list.
        for (int turn = 0; turn < 3; turn++)
        {
            PlayerBuffManager.instance.CheckDeleteBuffList(debuffs, false, enemy);
            PlayerBuffManager.instance.CheckDeleteBuffList(buffs, true, null);
        }
        Assert.Single(debuffs);
        Assert.Equal(1, debuffs[0].m_nBuffDebuffTurn);
        Assert.Empty(buffs);                                  // AC04 ends at 1 turn left

        PlayerBuffManager.instance.AddBuff(poisoner, SkillManager.instance.GetNormalSkill(4), debuffs, false, enemy);
        Assert.Equal(4, debuffs[0].m_nBuffDebuffTurn);        // used again: back to full
        // Four passes take the restored poison down from 4 until it leaves the list.
        for (int turn = 0; turn < 4; turn++)
            PlayerBuffManager.instance.CheckDeleteBuffList(debuffs, false, enemy);
        Assert.Empty(debuffs);
    }

    [Fact]
    public void BattleSaveLoadsBack()
    {
        StartBattle();
        EnemyControl enemyObj = Enemy();
        ResultDataManager.instance.ResultCode = "G100";
        PartyManager.instance.InitPartyManager();
        HeroClass hero = Hero(7, "F", 100, 10, 1);
        hero.m_nCurrentSkillTurn = 2;
        PartyManager.instance.GetPartyList()[0] = hero;

        HeroClass enemy = new HeroClass();
        enemy.m_nCurrentEnemyHP = 321;
        enemy.m_nEnemyCurrentATKTurn = 2;
        mg_dungeon.instance.GetListEnemy().Add(enemy);
        mg_dungeon.instance.GetListEnemyOBJ().Add(enemyObj);
        PlayerBuffManager.instance.AddBuff(hero, SkillManager.instance.GetNormalSkill(4), enemyObj.m_EnemyDebuffList, false, enemyObj);
        mg_dungeon.instance.PlayerArea.SetHealth(900);
        mg_dungeon.instance.m_bAT14TurnPass = true;
        mg_dungeon.instance.m_fAT14TurnPassVal = 2f;
        mg_dungeon.instance.m_bAT17TurnAtt = true;
        mg_dungeon.instance.m_nAT17TurnAttOpt = 3;
        mg_dungeon.instance.m_fAT17TurnAttVal = 1.5f;
        // Thirty bubble values cycling 0 to 5 are set so the save has board data to write.
        for (int i = 0; i < 30; i++)
            SaveLoadManager.instance.SetBubbleData(i % 6, 0);

        SaveLoadManager.instance.SaveBubbleData(2, false, 0, 1, 150, "ING", 0, false);
        // LoadGameData is private, so it is reached by reflection; if its name or binding flags
        // stop matching, GetMethod gives null and Invoke throws NullReferenceException.
        typeof(SaveLoadManager).GetMethod("LoadGameData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(SaveLoadManager.instance, null);

        GameData data = SaveLoadManager.instance.m_GameData;
        Assert.False(SaveLoadManager.instance.m_bNoGameData);
        Assert.Equal(2, data.m_nStageNB);
        Assert.Equal(150, data.m_nGetGold);
        Assert.Equal(900, data.m_nPlayerHP);
        Assert.Equal(2f, data.m_fAT14TurnPassVal);
        Assert.Equal(1.5f, data.m_fAT17TurnAttVal);
        Assert.Equal(3, data.m_nAT17TurnAttOpt);
        Assert.Equal(321, data.m_EnemyInfo[0].m_nEnemyCurrentHP);
        // Hero 7 has skill level 1, so the row-4 poison keeps its 3 turns, one fewer than at level
        // 3 in the buff test.
        Assert.Equal(3, data.m_EnemyDebuffInfo[0].m_nDotTurn);
        Assert.Equal(2, data.m_PartySkillInfo[0].m_nCurrentSkillTurn);
    }
}
