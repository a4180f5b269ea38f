/*
 * Stores the mission, quest and stage catalogs, the player's own mission and quest progress, and
 * the event and special missions, and answers lookups on them. Every lookup is a linear scan that
 * returns the first entry with a matching sequence number, or null, 0 or -1 when none matches. The
 * filtered getters gate entries by open flag, type and the player's rank in CMData, then sort by
 * number, highest first. SetMissionCount counts with the same gate to size the two list panels.
 * InsertMyMissionQuestInfo loads a JSON string into dbAccess, clears both catalogs, then calls
 * dbAccess's GetMissionList and GetQuestList.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class MissionQuestManager : MonoBehaviour
{
	//기본 미션
    private List<MissionClass> m_listMissionList = new List<MissionClass>();
	/// <summary>
	/// Written only by SetMissionCount, which sets it to the number of open type "N" missions the
	/// player's mission rank reaches.
	/// </summary>
	public int m_nMissionCount = 0;
	/// <summary>
	/// Must be assigned before SetMissionCount or AddMissionDummy is called, since both use it
	/// without a null check.
	/// </summary>
	public MissionListPanelControl MissionListControl = null;

	// 특수 미션
	public int m_nSpecialMissionCount = 0;
	/// <summary>
	/// Must be assigned before SetSpecialMissionCount runs; SetMissionCount also reaches it.
	/// </summary>
	public SpecialMissionListPanelControl SpecialMissionListControl = null;

	// 일반 퀘스트
    public List<QuestClass> m_listQuest = new List<QuestClass>();
    /// <summary>
    /// Stage rows searched by m_nStageNB for gold values and boss flags; only AddStage and
    /// ClearStageList change it here.
    /// </summary>
    public List<StageClass> m_listStage = new List<StageClass>();

	//유저의 미션 정보 목록
	public List<MyMissionClass> m_listMyMission = new List<MyMissionClass>();
	/// <summary>
	/// Player quest progress; GetClearQuestCount and GetMyQuest read this list, not the quest
	/// catalog.
	/// </summary>
	public List<MyQuestClass> m_listMyQuest = new List<MyQuestClass>();

	//이벤트 미션
	public List<EventMissionClass> m_listEventMission = new List<EventMissionClass>();

	// 특수 미션
	public List<SpecialMissionClass> m_listSpecialMission = new List<SpecialMissionClass>();

    // Singleton
    public static MissionQuestManager s_instance = null;
    public static MissionQuestManager instance
    {
        get
        {
            // Found once with FindObjectOfType and cached; a null result is logged and returned,
            // and the search repeats on the next access.
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(MissionQuestManager)) as MissionQuestManager;
                if (null == s_instance)
                {
                    Debug.Log("Fail to get MissionQuestManager Manager Instance");
                }
            }
            return s_instance;
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Returns the live list, so any change the caller makes alters the manager's catalog.
    /// </summary>
    public List<QuestClass> GetQuestList()
    {
        return m_listQuest;
    }
    
    public List<MissionClass> GetMissionList()
    {
        return m_listMissionList;
    }

    public void ClearMyMissionList()
    {
        m_listMyMission.Clear();
    }

    public void ClearMyQuestList()
    {
        m_listMyQuest.Clear();
    }

    public void ClearEventMission()
    {
        m_listEventMission.Clear();
    }

    public void AddEventMission(EventMissionClass eventmission)
    {
        m_listEventMission.Add(eventmission);
    }
    
    /// <summary>
    /// Returns the first event mission with this sequence number, or null; a later duplicate is
    /// never reached.
    /// </summary>
    public EventMissionClass GetEventMission(int nMissionSQ)
    {
        for (int i = 0; i < m_listEventMission.Count; ++i)
        {
            if (m_listEventMission[i].m_nMisSQ == nMissionSQ)
            {
                return m_listEventMission[i];
            }
        }
        return null;
    }

    public void ClearSpecialMission()
    {
        m_listSpecialMission.Clear();
    }

    public void AddSpecialMission(SpecialMissionClass specialmission)
    {
        m_listSpecialMission.Add(specialmission);
    }
    
    public SpecialMissionClass GetSPMission(int nMissionSQ)
    {
        for (int i = 0; i < m_listSpecialMission.Count; ++i)
        {
            if (m_listSpecialMission[i].m_nMisSQ == nMissionSQ)
            {
                return m_listSpecialMission[i];
            }
        }
        return null;
    }

    public void AddMyMissionList(MyMissionClass mMission)
    {
        m_listMyMission.Add(mMission);
    }

    public void AddMyQuestList(MyQuestClass mQuest)
    {
        m_listMyQuest.Add(mQuest);
    }

    /// <summary>
    /// Searches the player's own mission progress by m_nMIS_SQ; GetMission performs the matching
    /// lookup in the catalog.
    /// </summary>
    public MyMissionClass GetMyMission(int nMissionSQ)
    {
        for (int i = 0; i < m_listMyMission.Count; ++i)
        {
            if (m_listMyMission[i].m_nMIS_SQ == nMissionSQ)
            {
                return m_listMyMission[i];
            }
        }
        return null;
    }

    public MyQuestClass GetMyQuest(int nQuestSQ)
    {
        for (int i = 0; i < m_listMyQuest.Count; ++i)
        {
            if (m_listMyQuest[i].m_nQST_SQ == nQuestSQ)
            {
                return m_listMyQuest[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Counts the player's quests that belong to this mission and whose state equals "CLR" exactly
    /// (case-sensitive). Returns 0 when none match or the list is empty.
    /// </summary>
    public int GetClearQuestCount(int nMissionSQ)
    {
        int nCount = 0;
        for (int i = 0; i < m_listMyQuest.Count; ++i)
        {
            if (m_listMyQuest[i].m_nMIS_SQ == nMissionSQ && m_listMyQuest[i].m_sState == "CLR")
            {
                nCount++;
            }
        }
        return nCount;
    }

    public void ClearStageList()
    {
        m_listStage.Clear();
    }

    public MissionClass GetMission(int nSQ)
    {
        for (int i = 0; i < m_listMissionList.Count; ++i)
        {
            if (m_listMissionList[i].m_nMIS_SQ == nSQ)
            {
                return m_listMissionList[i];
            }
        }
        return null;
    }

    public QuestClass GetQuest(int nSQ)
    {
        for (int i = 0; i < m_listQuest.Count; ++i)
        {
            if (m_listQuest[i].m_nQST_SQ == nSQ)
            {
                return m_listQuest[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Appends instead of replacing, then sorts the whole caller list, so anything already in it is
    /// reordered too. A mission passes when open is "Y", type is "N" and m_nMIS_NO is at most the
    /// player's mission rank. With rank 3, missions numbered 1 to 3 pass and 4 does not.
    /// </summary>
    public void GetNormalMissionList(List<MissionClass> MissionList)
    {
        for (int i = 0; i < m_listMissionList.Count; ++i)
        {
            if (m_listMissionList[i].m_sIsOpen == "Y" && m_listMissionList[i].m_sType == "N" &&
                CMData.instance.mPlayerMissionRank >= m_listMissionList[i].m_nMIS_NO)
            {
                MissionList.Add(m_listMissionList[i]);
            }
        }
        MissionList.Sort(SortMissionList);
    }

    /// <summary>
    /// Same as the normal list but for type "S", with no rank gate; the caller's list is again
    /// appended to and then sorted as a whole.
    /// </summary>
    public void GetSpecialMissionList(List<MissionClass> MissionList)
    {
        for (int i = 0; i < m_listMissionList.Count; ++i)
        {
            if (m_listMissionList[i].m_sIsOpen == "Y" && m_listMissionList[i].m_sType == "S")
            {
                MissionList.Add(m_listMissionList[i]);
            }
        }

        MissionList.Sort(SortMissionList);
    }

    /// <summary>
    /// Uses exactly the filter of GetNormalMissionList, so the panel gets as many dummy rows as
    /// that list returns for the same rank. It then refreshes the special count as well.
    /// </summary>
    public void SetMissionCount()
    {
        m_nMissionCount = 0;
        for (int i = 0; i < m_listMissionList.Count; ++i)
        {
            if (m_listMissionList[i].m_sIsOpen == "Y" && m_listMissionList[i].m_sType == "N" &&
                CMData.instance.mPlayerMissionRank >= m_listMissionList[i].m_nMIS_NO)
            {
                m_nMissionCount++;
            }
        }
        MissionListControl.CreateDummyList(m_nMissionCount);

        SetSpecialMissionCount();

    }

    public void SetSpecialMissionCount()
    {
        m_nSpecialMissionCount = 0;
        for (int i = 0; i < m_listMissionList.Count; ++i)
        {
            if (m_listMissionList[i].m_sIsOpen == "Y" && m_listMissionList[i].m_sType == "S")
            {
                m_nSpecialMissionCount++;
            }
        }
        SpecialMissionListControl.CreateDummyList(m_nSpecialMissionCount);
    }

    public void AddMissionDummy()
    {
        MissionListControl.AddDummy();
    }

    /// <summary>
    /// Sorts by m_nMIS_NO, highest first: a larger number returns -1 and goes earlier, so 1, 3, 2
    /// become 3, 2, 1. Ties return 0, and List.Sort does not keep their original order.
    /// </summary>
    private int SortMissionList(MissionClass m1, MissionClass m2)
    {
        MissionClass mission1 = m1;
        MissionClass mission2 = m2;

        if (mission1.m_nMIS_NO > mission2.m_nMIS_NO)
        {
            return -1;
        }
        else if (mission1.m_nMIS_NO < mission2.m_nMIS_NO)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Unlike the other getters this applies no rank gate and no sort, so tutorial missions keep
    /// catalog order.
    /// </summary>
    public void GetTutorialMissionList(List<MissionClass> MissionList)
    {
        for (int i = 0; i < m_listMissionList.Count; ++i)
        {
            if (m_listMissionList[i].m_sIsOpen == "Y" && m_listMissionList[i].m_sType == "T")
            {
                MissionList.Add(m_listMissionList[i]);
            }
        }
    }

    public void AddMission(MissionClass mission)
    {
        m_listMissionList.Add(mission);
    }

    public void AddQuest(QuestClass quest)
    {
        m_listQuest.Add(quest);
    }

    public void AddStage(StageClass stage)
    {
        m_listStage.Add(stage);
    }

    /// <summary>
    /// Returns the kill gold of the first stage with this number. A missing stage gives 0, which is
    /// the same result as a stage worth no gold.
    /// </summary>
    public int GetKillGold(int nStage)
    {
        for (int i = 0; i < m_listStage.Count; ++i)
        {
            if (m_listStage[i].m_nStageNB == nStage)
            {
                return m_listStage[i].m_nKillGold;
            }
        }
        return 0;
    }

    /// <summary>
    /// Same lookup as GetKillGold, returning the drop gold instead.
    /// </summary>
    public int GetDropGold(int nStage)
    {
        for (int i = 0; i < m_listStage.Count; ++i)
        {
            if (m_listStage[i].m_nStageNB == nStage)
            {
                return m_listStage[i].m_nDropGold;
            }
        }
        return 0;
    }

    /// <summary>
    /// Keeps quests of this mission whose open flag is "Y" and whose rank the player's quest rank
    /// reaches. It appends them to the caller's list and sorts that list by quest number, highest
    /// first.
    /// </summary>
    public void GetQuestSetting(List<QuestClass> listQuest, int nMissionNum)
    {
        // 퀘스트는 리스트에서 m_nMIS_SQ와 넘겨받은 nMissionNum을 비교한다
        for (int i = 0; i < m_listQuest.Count; ++i)
        {
            if (m_listQuest[i].m_nMIS_SQ == nMissionNum && m_listQuest[i].m_sQST_OPEN_YN == "Y" &&
                CMData.instance.mPlayerQuestRank >= m_listQuest[i].m_nQST_RANK)
            {
                listQuest.Add(m_listQuest[i]);
            }
        }
        listQuest.Sort(SortQuestList);
    }

    /// <summary>
    /// Same descending order as SortMissionList, applied to m_nQST_NO.
    /// </summary>
    private int SortQuestList(QuestClass q1, QuestClass q2)
    {
        QuestClass quest1 = q1;
        QuestClass quest2 = q2;

        if (quest1.m_nQST_NO > quest2.m_nQST_NO)
        {
            return -1;
        }
        else if (quest1.m_nQST_NO < quest2.m_nQST_NO)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Returns -1 for an unknown quest sequence number, so callers can tell it apart from a quest
    /// with zero stages.
    /// </summary>
    public int GetStageCount(int nQuestNum)
    {
        for (int i = 0; i < m_listQuest.Count; ++i)
        {
            if (m_listQuest[i].m_nQST_SQ == nQuestNum)
            {
                return m_listQuest[i].m_nStageCount;
            }
        }
        return -1;
    }

    /// <summary>
    /// True when a stage with this number has m_sBoss different from the string "0"; false for no
    /// match or an empty stage list.
    /// </summary>
    public bool CheckBoss(int nStageNo)
    {
        for (int i = 0; i < m_listStage.Count; ++i)
        {
            if (m_listStage[i].m_nStageNB == nStageNo && m_listStage[i].m_sBoss != "0")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Takes the first flagged stage in list order and asks EnemyManager for that stage's boss,
    /// whichever stage is in play. Returns null when no stage is flagged.
    /// </summary>
    public HeroClass GetBoss()
    {
        for (int i = 0; i < m_listStage.Count; ++i)
        {
            if (m_listStage[i].m_sBoss != "0")
            {
                return EnemyManager.instance.GetBoss(m_listStage[i].m_nStageNB);
            }
        }
        return null;
    }

    /// <summary>
    /// Every element of the "mis_data" and "qst_data" arrays must carry each key read below,
    /// because the indexers are used without checks. Sequence numbers pass through
    /// CMFunction.GetJsonStringToInt; all other fields are kept as strings. Each record is handed
    /// to dbAccess as soon as it is built.
    /// </summary>
    public void InsertMyMissionQuestInfo(string data)
    {
        dbAccess pdbAccess = dbAccess.instance;

        JsonData list = JsonMapper.ToObject(data);

        for (int i = 0; i < list["mis_data"].Count; i++)
        {
            MyMissionClass mission = new MyMissionClass();

            mission.m_nMIS_SQ = CMFunction.GetJsonStringToInt(list["mis_data"][i]["mis_sq"].ToString());
            mission.m_sState = list["mis_data"][i]["mis_state"].ToString();
            mission.mis_start_dttm = list["mis_data"][i]["mis_start_dttm"].ToString();
            mission.mis_clear_dttm = list["mis_data"][i]["mis_clear_dttm"].ToString();
            mission.ins_dttm = list["mis_data"][i]["ins_dttm"].ToString();
            mission.upt_dttm = list["mis_data"][i]["upt_dttm"].ToString();

            pdbAccess.InsertEmainLoginMyMission(mission);
        }

        for (int i = 0; i < list["qst_data"].Count; i++)
        {
            MyQuestClass quest = new MyQuestClass();

            quest.m_nMIS_SQ = CMFunction.GetJsonStringToInt(list["qst_data"][i]["mis_sq"].ToString());
            quest.m_nQST_SQ = CMFunction.GetJsonStringToInt(list["qst_data"][i]["qst_sq"].ToString());
            quest.m_sState = list["qst_data"][i]["qst_state"].ToString();
            quest.qst_start_dttm = list["qst_data"][i]["qst_start_dttm"].ToString();
            quest.qst_clear_dttm = list["qst_data"][i]["qst_clear_dttm"].ToString();
            quest.ins_dttm = list["qst_data"][i]["ins_dttm"].ToString();
            quest.upt_dttm = list["qst_data"][i]["upt_dttm"].ToString();

            pdbAccess.InsertEmainLoginMyQuest(quest);
        }

        // The mission and quest catalogs are emptied before the two dbAccess calls, so any earlier
        // entries are gone whether or not those calls add new ones.
        m_listMissionList.Clear();
        m_listQuest.Clear();

        pdbAccess.GetMissionList();
        pdbAccess.GetQuestList();
    }

    /// <summary>
    /// Maps a quest sequence number to its quest number, giving 0 when the quest is unknown.
    /// </summary>
    public int GetQuestNo(int nSQ)
    {
        for (int i = 0; i < m_listQuest.Count; ++i)
        {
            if (m_listQuest[i].m_nQST_SQ == nSQ)
            {
                return m_listQuest[i].m_nQST_NO;
            }
        }
        return 0;
    }
}
