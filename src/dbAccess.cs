using UnityEngine;
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;

/// <summary>
/// Local game database SHDB.db: patch version, resource list, options, the mission and quest
/// master lists and the player's own mission and quest progress. LoadingControl opens it while the
/// loading scene runs and closes it at the end; any later call opens it again on demand.
/// </summary>
public class dbAccess : MonoBehaviour
{
    public static dbAccess s_instance = null;

    public static dbAccess instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(dbAccess)) as dbAccess;

                if (null == s_instance)
                {
                    Debug.Log("Fail to get dbAccess Manager Instance");
                }
            }

            return s_instance;
        }
    }

    // True while the loading scene runs (set and cleared by LoadingControl).
    public bool m_bLoadCheck = false;

    private string m_sDBName = "SHDB.db";
    private IDbConnection dbcon;
    private IDbCommand dbcmd;
    private IDataReader reader;
    private IDbTransaction transaction;

    void OnApplicationQuit()
    {
        CloseDB();
        s_instance = null;
    }

    /// <summary>
    /// Opens the named database file from the platform's data folder and reads the option row.
    /// A missing file is logged and leaves the database closed.
    /// </summary>
    public void OpenDB(string p)
    {
        m_sDBName = p;

        string filepath = string.Empty;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            filepath = Application.dataPath + "/../../Documents/" + p;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            filepath = Application.dataPath + "/" + p;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            filepath = Application.persistentDataPath + "/" + p;
        }

        if (!File.Exists(filepath))
        {
            Debug.LogError("dbAccess::OpenDB no database file : " + filepath);
            return;
        }

        CloseDB();
        dbcon = new Mono.Data.Sqlite.SqliteConnection("URI=file:" + filepath);
        dbcon.Open();

        LoadOption();
    }

    public void CloseDB()
    {
        reader = null;

        if (transaction != null)
        {
            transaction.Dispose();
            transaction = null;
        }

        if (dbcmd != null)
        {
            dbcmd.Dispose();
            dbcmd = null;
        }

        if (dbcon != null)
        {
            dbcon.Close();
            dbcon = null;
        }
    }

    // After LoadingControl closed the database, the next query opens it again.
    private void CheckOpen()
    {
        if (dbcon == null)
            OpenDB(m_sDBName);
    }

    public void BeginTransaction()
    {
        CheckOpen();
        transaction = dbcon.BeginTransaction();
    }

    public void EndTransaction()
    {
        if (transaction == null)
            return;

        transaction.Commit();
        transaction.Dispose();
        transaction = null;
    }

    public IDataReader BasicQuery(string query)
    {
        return ParamQuery(query);
    }

    /// <summary>
    /// Runs one statement with its values bound as @p0, @p1 ... in order.
    /// </summary>
    public IDataReader ParamQuery(string query, params object[] values)
    {
        CheckOpen();

        dbcmd = dbcon.CreateCommand();
        dbcmd.CommandText = query;
        if (transaction != null)
            dbcmd.Transaction = transaction;

        for (int i = 0; i < values.Length; i++)
        {
            IDbDataParameter param = dbcmd.CreateParameter();
            param.ParameterName = "@p" + i.ToString();
            param.Value = values[i] == null ? (object)DBNull.Value : values[i];
            dbcmd.Parameters.Add(param);
        }

        reader = dbcmd.ExecuteReader();
        return reader;
    }

    public void NonQuery(string query, params object[] values)
    {
        IDataReader dr = ParamQuery(query, values);
        dr.Close();
    }

    private static string ReadString(IDataReader dr, int index)
    {
        return dr.IsDBNull(index) ? string.Empty : dr.GetValue(index).ToString().Trim();
    }

    private static int ReadInt(IDataReader dr, int index)
    {
        return dr.IsDBNull(index) ? 0 : Convert.ToInt32(dr.GetValue(index));
    }

    #region Patch / Resource

    /// <summary>
    /// Fills LoadingControl's client patch version, which CheckPatchVersion compares with the
    /// server's right after this call.
    /// </summary>
    public void GetPatchVersion()
    {
        string version = "0";

        IDataReader dr = BasicQuery("SELECT PATCH_VER FROM TB_PATCH_VERSION");
        if (dr.Read())
            version = ReadString(dr, 0);
        dr.Close();

        LoadingControl.instance.m_sClientPatchVersion = version;
    }

    public void UpdatePatchVersion(string version)
    {
        NonQuery("UPDATE TB_PATCH_VERSION SET PATCH_VER=@p0", version);
    }

    /// <summary>
    /// Replaces LoadingControl's resource list with every row of the resource table, in load order.
    /// </summary>
    public void GetResourceList()
    {
        List<ResourceDB> list = LoadingControl.instance.m_ResourceList;
        list.Clear();

        IDataReader dr = BasicQuery("SELECT FILE_NAME, FIRST_LOAD FROM TB_RESOURCE_LIST ORDER BY RES_SQ");
        while (dr.Read())
        {
            ResourceDB res = new ResourceDB();
            res.m_sFileName = ReadString(dr, 0);
            res.m_sFirstLoad = ReadString(dr, 1);
            res.m_bLoadComplete = false;
            list.Add(res);
        }
        dr.Close();
    }

    /// <summary>
    /// Records a patch file in the resource table (its first-load flag as the patch list gives it)
    /// and adds its row to LoadingControl's resource list.
    /// </summary>
    public void GetResourceName(string filename, string firstLoad)
    {
        IDataReader dr = ParamQuery("SELECT RES_SQ FROM TB_RESOURCE_LIST WHERE FILE_NAME=@p0", filename);
        bool bExist = dr.Read();
        dr.Close();

        if (bExist)
            NonQuery("UPDATE TB_RESOURCE_LIST SET FIRST_LOAD=@p1 WHERE FILE_NAME=@p0", filename, firstLoad);
        else
            NonQuery("INSERT INTO TB_RESOURCE_LIST (FILE_NAME, FIRST_LOAD) VALUES (@p0, @p1)", filename, firstLoad);

        ResourceDB res = new ResourceDB();
        res.m_sFileName = filename;
        res.m_sFirstLoad = firstLoad;
        res.m_bLoadComplete = false;
        LoadingControl.instance.m_ResourceList.Add(res);
    }

    // The watch on the loading screen was closed: nothing is kept for it.
    void ClickDestroyWatchEnd()
    {
        Debug.Log("dbAccess::ClickDestroyWatchEnd");
    }

    #endregion

    #region Option

    private static string YN(bool b)
    {
        return b ? "Y" : "N";
    }

    /// <summary>
    /// Reads the single option row into the sound, auto-skill and tutorial settings.
    /// </summary>
    private void LoadOption()
    {
        IDataReader dr = BasicQuery("SELECT SOUND_BG, SOUND_EFFECT, AUTO_SKILL, MENU_TUTO, GAME_TUTO FROM TBMB_OPTION");
        if (dr.Read())
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.m_bPlaySoundBG = ReadString(dr, 0) == "Y";
                SoundManager.instance.m_bPlaySoundEffect = ReadString(dr, 1) == "Y";
            }
            if (GameManager.instance != null)
                GameManager.instance.m_bAutoSkill = ReadString(dr, 2) == "Y";

            CMDefineData.OPT_Menu_tuto = ReadString(dr, 3);
            CMDefineData.OPT_Game_tuto = ReadString(dr, 4);
        }
        dr.Close();
    }

    /// <summary>
    /// Saves the option popup's settings: sound, auto skill and the menu help.
    /// </summary>
    public void UpdateOption()
    {
        bool bBG = SoundManager.instance != null && SoundManager.instance.m_bPlaySoundBG;
        bool bEffect = SoundManager.instance != null && SoundManager.instance.m_bPlaySoundEffect;
        bool bAuto = GameManager.instance != null && GameManager.instance.m_bAutoSkill;

        NonQuery("UPDATE TBMB_OPTION SET SOUND_BG=@p0, SOUND_EFFECT=@p1, AUTO_SKILL=@p2, MENU_TUTO=@p3",
            YN(bBG), YN(bEffect), YN(bAuto), CMDefineData.OPT_Menu_tuto);
    }

    public void UpdateGameTutoOption()
    {
        NonQuery("UPDATE TBMB_OPTION SET GAME_TUTO=@p0", CMDefineData.OPT_Game_tuto);
    }

    #endregion

    #region Mission / Quest

    /// <summary>
    /// Appends every mission of the master table to MissionQuestManager's list.
    /// </summary>
    public void GetMissionList()
    {
        IDataReader dr = BasicQuery("SELECT MIS_SQ, MIS_NO, MIS_NM_SQ, MIS_TYPE, QST_CNT, OPEN_YN, BONUS_GOLD, BONUS_CRYSTAL, USE_MANA, MIS_RULE, TAG_ID FROM TB_MST_MIS_INFO ORDER BY MIS_SQ");
        while (dr.Read())
        {
            MissionClass mission = new MissionClass();
            mission.m_nMIS_SQ = ReadInt(dr, 0);
            mission.m_nMIS_NO = ReadInt(dr, 1);
            mission.m_nNameSQ = ReadInt(dr, 2);
            mission.m_sType = ReadString(dr, 3);
            mission.m_nQuestCount = ReadInt(dr, 4);
            mission.m_sIsOpen = ReadString(dr, 5);
            mission.m_nBonusGold = ReadInt(dr, 6);
            mission.m_nBonusCrystal = ReadInt(dr, 7);
            mission.m_nUseMana = ReadInt(dr, 8);
            mission.m_nRule = ReadInt(dr, 9);
            mission.m_sMissionTagID = ReadString(dr, 10);
            mission.m_bFirstEnter = true;

            MissionQuestManager.instance.AddMission(mission);
        }
        dr.Close();
    }

    /// <summary>
    /// Appends every quest of the master table to MissionQuestManager's list.
    /// </summary>
    public void GetQuestList()
    {
        IDataReader dr = BasicQuery("SELECT QST_SQ, MIS_SQ, QST_NO, QST_NM_SQ, QST_ATTR, QST_RULE_OP, ENTER_MANA, QST_RANK, STG_CNT, BONUS_CRYSTAL, BONUS_GOLD, REWRD_EXP, HS_REWRD_POINT, OPEN_YN FROM TB_MST_QST_INFO ORDER BY QST_SQ");
        while (dr.Read())
        {
            QuestClass quest = new QuestClass();
            quest.m_nQST_SQ = ReadInt(dr, 0);
            quest.m_nMIS_SQ = ReadInt(dr, 1);
            quest.m_nQST_NO = ReadInt(dr, 2);
            quest.m_nNameSQ = ReadInt(dr, 3);
            quest.m_sType = ReadString(dr, 4);
            quest.m_sRule = ReadString(dr, 5);
            quest.m_nUseMana = ReadInt(dr, 6);
            quest.m_nQST_RANK = ReadInt(dr, 7);
            quest.m_nStageCount = ReadInt(dr, 8);
            quest.m_nBonusCrystal = ReadInt(dr, 9);
            quest.m_nBonusGold = ReadInt(dr, 10);
            quest.m_nREWRD_EXP = ReadInt(dr, 11);
            quest.m_nHS_REWRD_POINT = ReadInt(dr, 12);
            quest.m_sQST_OPEN_YN = ReadString(dr, 13);

            MissionQuestManager.instance.AddQuest(quest);
        }
        dr.Close();
    }

    /// <summary>
    /// Reloads the player's mission progress rows into MissionQuestManager.
    /// </summary>
    public void GetMyMissionList()
    {
        MissionQuestManager.instance.ClearMyMissionList();

        IDataReader dr = BasicQuery("SELECT MIS_SQ, MIS_STATE, MIS_START_DTTM, MIS_CLEAR_DTTM, INS_DTTM, UPT_DTTM FROM TBMB_MISSION ORDER BY MIS_SQ");
        while (dr.Read())
        {
            MyMissionClass mission = new MyMissionClass();
            mission.m_nMIS_SQ = ReadInt(dr, 0);
            mission.m_sState = ReadString(dr, 1);
            mission.mis_start_dttm = ReadString(dr, 2);
            mission.mis_clear_dttm = ReadString(dr, 3);
            mission.ins_dttm = ReadString(dr, 4);
            mission.upt_dttm = ReadString(dr, 5);

            MissionQuestManager.instance.AddMyMissionList(mission);
        }
        dr.Close();
    }

    /// <summary>
    /// Reloads the player's quest progress rows of one mission into MissionQuestManager.
    /// </summary>
    public void GetMyQuestList(int nMissionSQ)
    {
        MissionQuestManager.instance.ClearMyQuestList();

        IDataReader dr = ParamQuery("SELECT MIS_SQ, QST_SQ, QST_STATE, QST_START_DTTM, QST_CLEAR_DTTM, INS_DTTM, UPT_DTTM FROM TBMB_QUEST WHERE MIS_SQ=@p0 ORDER BY QST_SQ", nMissionSQ);
        while (dr.Read())
        {
            MyQuestClass quest = new MyQuestClass();
            quest.m_nMIS_SQ = ReadInt(dr, 0);
            quest.m_nQST_SQ = ReadInt(dr, 1);
            quest.m_sState = ReadString(dr, 2);
            quest.qst_start_dttm = ReadString(dr, 3);
            quest.qst_clear_dttm = ReadString(dr, 4);
            quest.ins_dttm = ReadString(dr, 5);
            quest.upt_dttm = ReadString(dr, 6);

            MissionQuestManager.instance.AddMyQuestList(quest);
        }
        dr.Close();
    }

    public void DeleteAllMyMission()
    {
        NonQuery("DELETE FROM TBMB_MISSION");
    }

    public void DeleteAllMyQuest()
    {
        NonQuery("DELETE FROM TBMB_QUEST");
    }

    /// <summary>
    /// Stores one mission progress row from the server; a row of the same mission is replaced.
    /// </summary>
    public void InsertEmainLoginMyMission(MyMissionClass mission)
    {
        NonQuery("INSERT OR REPLACE INTO TBMB_MISSION (MIS_SQ, MIS_STATE, MIS_START_DTTM, MIS_CLEAR_DTTM, INS_DTTM, UPT_DTTM) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
            mission.m_nMIS_SQ, mission.m_sState, mission.mis_start_dttm, mission.mis_clear_dttm, mission.ins_dttm, mission.upt_dttm);
    }

    /// <summary>
    /// Stores one quest progress row from the server; a row of the same quest is replaced.
    /// </summary>
    public void InsertEmainLoginMyQuest(MyQuestClass quest)
    {
        NonQuery("INSERT OR REPLACE INTO TBMB_QUEST (QST_SQ, MIS_SQ, QST_STATE, QST_START_DTTM, QST_CLEAR_DTTM, INS_DTTM, UPT_DTTM) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
            quest.m_nQST_SQ, quest.m_nMIS_SQ, quest.m_sState, quest.qst_start_dttm, quest.qst_clear_dttm, quest.ins_dttm, quest.upt_dttm);
    }

    private static string NowDTTM()
    {
        return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// A battle of this quest has started: its mission and the quest get a progress row in state
    /// "ING" unless they have one, and the player's lists are reloaded so the result screen finds
    /// the quest.
    /// </summary>
    public void BattleDataUpdate(QuestClass quest)
    {
        if (quest == null)
            return;

        string now = NowDTTM();
        NonQuery("INSERT OR IGNORE INTO TBMB_MISSION (MIS_SQ, MIS_STATE, MIS_START_DTTM, MIS_CLEAR_DTTM, INS_DTTM, UPT_DTTM) VALUES (@p0, 'ING', @p1, '', @p1, @p1)",
            quest.m_nMIS_SQ, now);
        NonQuery("INSERT OR IGNORE INTO TBMB_QUEST (QST_SQ, MIS_SQ, QST_STATE, QST_START_DTTM, QST_CLEAR_DTTM, INS_DTTM, UPT_DTTM) VALUES (@p0, @p1, 'ING', @p2, '', @p2, @p2)",
            quest.m_nQST_SQ, quest.m_nMIS_SQ, now);

        GetMyMissionList();
        GetMyQuestList(quest.m_nMIS_SQ);
    }

    public void UpdateUseManaChangeDTTM(string dttm)
    {
        NonQuery("UPDATE TBMB_MEMBER SET MANA_CHAN_DTTM=@p0", dttm);
    }

    /// <summary>
    /// Stores the member values of the battle result (ResultDataManager.m_ResultData). When the
    /// result cleared the selected mission, its progress row becomes "CLR".
    /// </summary>
    public void UpdateResultData()
    {
        ResultData result = ResultDataManager.instance.m_ResultData;

        NonQuery("UPDATE TBMB_MEMBER SET MEM_EXP_SQ=@p0, MEM_EXP=@p1, CURR_MAX_EXP=@p2, MAX_MANA=@p3, MEM_CURR_RANK=@p4, MEM_CURR_MIS=@p5, MEM_CURR_QST=@p6, MAX_FND_CNT=@p7, MEM_GOLD=@p8, MEM_CRYSTAL=@p9",
            result.m_nFinalLV, result.m_nFinalExp, result.m_nFinalMaxExp, result.m_nFinalMaxMana, result.m_nFinalQuestRank,
            result.m_nFinalMissionSQ, result.m_nFinalQuestSQ, result.m_nFinalMaxFndCount, result.m_nFinalGold, result.m_nFinalCrystal);

        if (ResultDataManager.instance.m_BattleData.m_sMissionClear == "Y")
        {
            int nMissionSQ = UIManager.instance.m_nSelectMissionNum;
            string now = NowDTTM();
            NonQuery("UPDATE TBMB_MISSION SET MIS_STATE='CLR', MIS_CLEAR_DTTM=@p1, UPT_DTTM=@p1 WHERE MIS_SQ=@p0", nMissionSQ, now);

            MyMissionClass myMission = MissionQuestManager.instance.GetMyMission(nMissionSQ);
            if (myMission != null)
            {
                myMission.m_sState = "CLR";
                myMission.mis_clear_dttm = now;
            }
        }
    }

    /// <summary>
    /// Marks the quest cleared in the player's progress rows.
    /// </summary>
    public void UpdateQuestResult(int nQuestSQ)
    {
        string now = NowDTTM();
        NonQuery("UPDATE TBMB_QUEST SET QST_STATE='CLR', QST_CLEAR_DTTM=@p1, UPT_DTTM=@p1 WHERE QST_SQ=@p0", nQuestSQ, now);
    }

    #endregion

    /// <summary>
    /// Replaces ExptableManager's level table with the exp master table.
    /// </summary>
    public void GetExpTableList()
    {
        ExptableManager.instance.ClearExpTable();

        IDataReader dr = BasicQuery("SELECT EXP_SQ, NEED_EXP, MAX_EXP, MAX_MANA, MAX_FND_DECK FROM TB_MST_EXP ORDER BY EXP_SQ");
        while (dr.Read())
        {
            ExpTableClass exp = new ExpTableClass();
            exp.m_nEXP_SQ = ReadInt(dr, 0);
            exp.m_nNEED_EXP = ReadInt(dr, 1);
            exp.m_nMAX_EXP = ReadInt(dr, 2);
            exp.m_nMAX_MANA = ReadInt(dr, 3);
            exp.m_nMAX_FND_DECK = ReadInt(dr, 4);

            ExptableManager.instance.AddExpTable(exp);
        }
        dr.Close();
    }
}
