/*
 * Holds one battle's counters and rewards (gold, crystal, experience) plus a mission-clear string;
 * Init zeroes all five fields and empties the string.
 */
using UnityEngine;

public class BattleData
{
    public int m_nClearQuestCount = 0;      // 미션을 위한 클리어 퀘스트 카운트
    public string m_sMissionClear = string.Empty;
    public int m_nBT_Gold = 0;
    public int m_nBT_Crystal = 0;
    public int m_nBT_Exp = 0;

    public void Init()
    {
        m_nClearQuestCount = 0;
        m_sMissionClear = string.Empty;
        m_nBT_Crystal = 0;
        m_nBT_Gold = 0;
        m_nBT_Exp = 0;
    }

}
