using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using LitJson;

/// <summary>
/// Text ids the code names as constants (T + the id in the text table).
/// </summary>
public class DataTable
{
    public enum NTEXT
    {
        T10006 = 10006,
        T90101 = 90101,
        T91040 = 91040,
        T91056 = 91056,
        T91057 = 91057,
        T91058 = 91058,
        T92270 = 92270,
        T92271 = 92271,
        T92272 = 92272,
        T92273 = 92273,
    }
}

/// <summary>
/// The player's data held while the game runs: the member row, the main character, the mail and
/// friend counters, the reserved party, and the game texts of the current language.
/// Member replies carry the row in "mem_data"; its keys are the TBMB_MEMBER columns in lower case
/// (mem_cd, mem_nnm, main_chr_sq, mem_exp_sq, mem_exp, curr_max_exp, mem_gold, mem_crystal,
/// curr_mana, max_mana, mana_chan_dttm, inven_size, max_fnd_cnt, honor_point, mem_curr_rank,
/// mem_curr_mis, mem_curr_qst, avr_cost, slot_ld_mhro_sq, slot_mhro_2_sq .. slot_mhro_5_sq,
/// is_review, is_recomm); a key left out keeps the value held.
/// </summary>
public class CMData : MonoBehaviour
{
    public static CMData s_instance = null;

    public static CMData instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(CMData)) as CMData;

                if (null == s_instance)
                {
                    Debug.Log("Fail to get CMData Manager Instance");
                }
            }

            return s_instance;
        }
    }

    public PlayerClass mPlayerInfo = new PlayerClass();
    public MainCharClass mMainCharInfo = new MainCharClass();

    public int mNewMailCount = 0;
    public int mNewGiftMailCount = 0;
    public int mNewFriendRequestCount = 0;
    public int mAppear_cnt = 0;

    // The furthest mission the player has reached opens every mission up to its number.
    public int mPlayerMissionRank
    {
        get { return mPlayerInfo.m_nCurrentClearMission; }
    }

    public int mPlayerQuestRank
    {
        get { return mPlayerInfo.m_nQuestRank; }
    }

    // Heroes held for the party (slot 1..5); the hero lists keep them from being used up.
    private long[] m_nReservePartyHeroMSQ = new long[5];

    // text id -> text of each language, read once from TB_MST_TEXT
    private Dictionary<int, string[]> m_TextList = null;

    void OnApplicationQuit()
    {
        s_instance = null;
    }

    #region Text

    /// <summary>
    /// The text of the id in CMDefineData.CM_Language; an unknown id gives an empty string.
    /// </summary>
    public string GetText(int nTextSQ)
    {
        if (m_TextList == null)
            LoadTextList();

        string[] texts;
        if (!m_TextList.TryGetValue(nTextSQ, out texts))
            return string.Empty;

        return texts[(int)CMDefineData.CM_Language];
    }

    public string GetText(DataTable.NTEXT eText)
    {
        return GetText((int)eText);
    }

    private void LoadTextList()
    {
        m_TextList = new Dictionary<int, string[]>();

        // The columns are in ELocale order: KOR, TAI.
        IDataReader dr = dbAccess.instance.BasicQuery("SELECT TEXT_SQ, KOR, TAI FROM TB_MST_TEXT");
        while (dr.Read())
        {
            string[] texts = new string[2];
            for (int i = 0; i < 2; i++)
                texts[i] = dr.IsDBNull(i + 1) ? string.Empty : dr.GetString(i + 1).Replace("\\n", "\n");

            m_TextList[dr.GetInt32(0)] = texts;
        }
        dr.Close();
    }

    #endregion

    #region Member

    private static bool HasKey(JsonData data, string key)
    {
        return data != null && data.IsObject && ((IDictionary)data).Contains(key);
    }

    private static string JStr(JsonData data, string key, string def)
    {
        if (!HasKey(data, key) || data[key] == null)
            return def;
        return data[key].ToString().Trim();
    }

    private static int JInt(JsonData data, string key, int def)
    {
        if (!HasKey(data, key) || data[key] == null)
            return def;
        return CMFunction.GetJsonStringToInt(data[key].ToString().Trim());
    }

    private static long JLong(JsonData data, string key, long def)
    {
        if (!HasKey(data, key) || data[key] == null)
            return def;
        return CMFunction.GetJsonStringToLong(data[key].ToString().Trim());
    }

    private static bool JYN(JsonData data, string key, bool def)
    {
        if (!HasKey(data, key) || data[key] == null)
            return def;
        return data[key].ToString().Trim() == "Y";
    }

    /// <summary>
    /// Takes the member values of a reply's mem_data into mPlayerInfo.
    /// </summary>
    private void SetPlayerInfo(string json)
    {
        JsonData root = JsonMapper.ToObject(json);
        if (!HasKey(root, "mem_data"))
            return;

        JsonData mem = root["mem_data"];
        PlayerClass p = mPlayerInfo;

        p.m_sUserCode = JStr(mem, "mem_cd", p.m_sUserCode);
        p.m_sNickName = JStr(mem, "mem_nnm", p.m_sNickName);
        p.m_nMainCharSQ = JInt(mem, "main_chr_sq", p.m_nMainCharSQ);
        p.m_nLV = JInt(mem, "mem_exp_sq", p.m_nLV);
        p.m_nCurrentExp = JInt(mem, "mem_exp", p.m_nCurrentExp);
        p.m_nMaxExp = JInt(mem, "curr_max_exp", p.m_nMaxExp);
        p.m_nCurrentGold = JInt(mem, "mem_gold", p.m_nCurrentGold);
        p.m_nCurrentCrystal = JInt(mem, "mem_crystal", p.m_nCurrentCrystal);
        p.m_nCurrentMana = JInt(mem, "curr_mana", p.m_nCurrentMana);
        p.m_nMaxMana = JInt(mem, "max_mana", p.m_nMaxMana);
        p.m_ManaChangeTime = JStr(mem, "mana_chan_dttm", p.m_ManaChangeTime);
        p.m_nMaxHeroInven = JInt(mem, "inven_size", p.m_nMaxHeroInven);
        p.m_nMaxFriendInven = JInt(mem, "max_fnd_cnt", p.m_nMaxFriendInven);
        p.m_nHonorPoint = JInt(mem, "honor_point", p.m_nHonorPoint);
        p.m_nQuestRank = JInt(mem, "mem_curr_rank", p.m_nQuestRank);
        p.m_nCurrentClearMission = JInt(mem, "mem_curr_mis", p.m_nCurrentClearMission);
        p.m_nCurrentClearStage = JInt(mem, "mem_curr_qst", p.m_nCurrentClearStage);
        p.m_nAverageCost = JInt(mem, "avr_cost", p.m_nAverageCost);
        p.m_nPartySlot1_HeroMSQ = JLong(mem, "slot_ld_mhro_sq", p.m_nPartySlot1_HeroMSQ);
        p.m_nPartySlot2_HeroMSQ = JLong(mem, "slot_mhro_2_sq", p.m_nPartySlot2_HeroMSQ);
        p.m_nPartySlot3_HeroMSQ = JLong(mem, "slot_mhro_3_sq", p.m_nPartySlot3_HeroMSQ);
        p.m_nPartySlot4_HeroMSQ = JLong(mem, "slot_mhro_4_sq", p.m_nPartySlot4_HeroMSQ);
        p.m_nPartySlot5_HeroMSQ = JLong(mem, "slot_mhro_5_sq", p.m_nPartySlot5_HeroMSQ);
        p.m_isReview = JYN(mem, "is_review", p.m_isReview);
        p.m_isRecomm = JYN(mem, "is_recomm", p.m_isRecomm);

        ResetReserveParty();
    }

    /// <summary>
    /// Writes mPlayerInfo as the one row of TBMB_MEMBER.
    /// </summary>
    private void SaveMember()
    {
        PlayerClass p = mPlayerInfo;
        dbAccess db = dbAccess.instance;

        db.NonQuery("DELETE FROM TBMB_MEMBER");
        db.NonQuery("INSERT INTO TBMB_MEMBER (MEM_CD, MEM_NNM, MAIN_CHR_SQ, MEM_EXP_SQ, MEM_EXP, CURR_MAX_EXP, MEM_GOLD, MEM_CRYSTAL, CURR_MANA, MAX_MANA, "
            + "MANA_CHAN_DTTM, INVEN_SIZE, MAX_FND_CNT, HONOR_POINT, MEM_CURR_RANK, MEM_CURR_MIS, MEM_CURR_QST, AVR_COST, "
            + "SLOT_LD_MHRO_SQ, SLOT_MHRO_2_SQ, SLOT_MHRO_3_SQ, SLOT_MHRO_4_SQ, SLOT_MHRO_5_SQ, IS_REVIEW, IS_RECOMM) VALUES "
            + "(@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21, @p22, @p23, @p24)",
            p.m_sUserCode, p.m_sNickName, p.m_nMainCharSQ, p.m_nLV, p.m_nCurrentExp, p.m_nMaxExp, p.m_nCurrentGold, p.m_nCurrentCrystal, p.m_nCurrentMana, p.m_nMaxMana,
            p.m_ManaChangeTime, p.m_nMaxHeroInven, p.m_nMaxFriendInven, p.m_nHonorPoint, p.m_nQuestRank, p.m_nCurrentClearMission, p.m_nCurrentClearStage, p.m_nAverageCost,
            p.m_nPartySlot1_HeroMSQ, p.m_nPartySlot2_HeroMSQ, p.m_nPartySlot3_HeroMSQ, p.m_nPartySlot4_HeroMSQ, p.m_nPartySlot5_HeroMSQ,
            p.m_isReview ? "Y" : "N", p.m_isRecomm ? "Y" : "N");
    }

    /// <summary>
    /// A login or join reply: its member values become the player and the local member row.
    /// </summary>
    public void InsertMember(string json)
    {
        SetPlayerInfo(json);
        SaveMember();
    }

    /// <summary>
    /// The auto-login reply: as InsertMember, and the main character is loaded for the player
    /// panel.
    /// </summary>
    public void AutoLoginSuccess_SetPlayerInfo(string json)
    {
        InsertMember(json);
        LoadMainCharInfo(mPlayerInfo.m_nMainCharSQ);
    }

    /// <summary>
    /// The reply to the main character choice carries main_chr_sq (and the starting values).
    /// </summary>
    public void MainCharSelectSuccess_SetPlayerInfo(string json)
    {
        InsertMember(json);
        LoadMainCharInfo(mPlayerInfo.m_nMainCharSQ);
    }

    /// <summary>
    /// Sets one integer member value, both in mPlayerInfo and in TBMB_MEMBER. Only the columns the
    /// game changes this way are known; another name is logged and ignored.
    /// </summary>
    public void UpdateMember_intValue(string column, int value)
    {
        switch (column)
        {
            case "MEM_GOLD": mPlayerInfo.m_nCurrentGold = value; break;
            case "MEM_CRYSTAL": mPlayerInfo.m_nCurrentCrystal = value; break;
            case "CURR_MANA": mPlayerInfo.m_nCurrentMana = value; break;
            case "INVEN_SIZE": mPlayerInfo.m_nMaxHeroInven = value; break;
            case "HONOR_POINT": mPlayerInfo.m_nHonorPoint = value; break;
            default:
                Debug.LogError("CMData::UpdateMember_intValue unknown column : " + column);
                return;
        }

        // column is one of the names above, never outside text
        dbAccess.instance.NonQuery("UPDATE TBMB_MEMBER SET " + column + "=@p0", value);
    }

    public int GetPlayerCurrGold()
    {
        return mPlayerInfo.m_nCurrentGold;
    }

    /// <summary>
    /// Reads the main character's master row (sprite for the player panel). The level table the
    /// panel's exp bar needs is read along with it the first time.
    /// </summary>
    public void LoadMainCharInfo(int nMainCharSQ)
    {
        mMainCharInfo = new MainCharClass();
        mMainCharInfo.m_nMainCharSQ = nMainCharSQ;

        IDataReader dr = dbAccess.instance.ParamQuery("SELECT NAME_SQ, SPRITE_NAME FROM TB_MST_MAINCHAR WHERE MAIN_CHAR_SQ=@p0", nMainCharSQ);
        if (dr.Read())
        {
            mMainCharInfo.m_nNameSQ = dr.GetInt32(0);
            mMainCharInfo.m_sSpriteName = dr.GetString(1);
        }
        dr.Close();

        if (ExptableManager.instance != null && ExptableManager.instance.GetExpTable(1) == null)
            dbAccess.instance.GetExpTableList();
    }

    #endregion

    #region Party

    /// <summary>
    /// The hero in party slot 1..5 (1 = leader); 0 when empty or out of range.
    /// </summary>
    public long GetDeckHeroMSQ(int nSlot)
    {
        switch (nSlot)
        {
            case 1: return mPlayerInfo.m_nPartySlot1_HeroMSQ;
            case 2: return mPlayerInfo.m_nPartySlot2_HeroMSQ;
            case 3: return mPlayerInfo.m_nPartySlot3_HeroMSQ;
            case 4: return mPlayerInfo.m_nPartySlot4_HeroMSQ;
            case 5: return mPlayerInfo.m_nPartySlot5_HeroMSQ;
        }
        return 0;
    }

    public long GetReservePartyHeroMSQ(int nSlot)
    {
        if (nSlot < 1 || nSlot > 5)
            return 0;
        return m_nReservePartyHeroMSQ[nSlot - 1];
    }

    public void SetReservePartyHeroMSQ(int nSlot, long nHeroMSQ)
    {
        if (nSlot < 1 || nSlot > 5)
            return;
        m_nReservePartyHeroMSQ[nSlot - 1] = nHeroMSQ;
    }

    private void ResetReserveParty()
    {
        for (int i = 0; i < 5; i++)
            m_nReservePartyHeroMSQ[i] = GetDeckHeroMSQ(i + 1);
    }

    /// <summary>
    /// The party after an evolution (the evolved hero replaces its base): slots, reserve and the
    /// member row.
    /// </summary>
    public void SavePartyMember_fromEvolve(long nLeader, long nHero2, long nHero3, long nHero4, long nHero5)
    {
        mPlayerInfo.m_nPartySlot1_HeroMSQ = nLeader;
        mPlayerInfo.m_nPartySlot2_HeroMSQ = nHero2;
        mPlayerInfo.m_nPartySlot3_HeroMSQ = nHero3;
        mPlayerInfo.m_nPartySlot4_HeroMSQ = nHero4;
        mPlayerInfo.m_nPartySlot5_HeroMSQ = nHero5;
        ResetReserveParty();

        dbAccess.instance.NonQuery("UPDATE TBMB_MEMBER SET SLOT_LD_MHRO_SQ=@p0, SLOT_MHRO_2_SQ=@p1, SLOT_MHRO_3_SQ=@p2, SLOT_MHRO_4_SQ=@p3, SLOT_MHRO_5_SQ=@p4",
            nLeader, nHero2, nHero3, nHero4, nHero5);
    }

    #endregion
}
