using UnityEngine;

/// <summary>
/// Final state after a battle. Init resets every field to zero, so a zero value cannot tell an
/// unset field apart from a real zero result.
/// </summary>
public class ResultData{
	public int				m_nFinalLV;			// 최종 LV
	public int				m_nFinalExp;		// 최종 Exp
	public int				m_nFinalMaxExp;		// 최종 MaxExp
	public int				m_nFinalMaxMana;    // 최종 Mana
	public int				m_nFinalQuestRank;	// 최종 달성등급
	public int				m_nFinalMissionSQ;  // 최종 달성 SQ
	public int				m_nFinalQuestSQ;	// 진행 중이던 Quest
	public int				m_nFinalMaxFndCount;// 최종 최고 발견 유닛 수
	public int				m_nFinalGold;		// 획득 Gold
	public int				m_nFinalCrystal;	// 획득 Crystal

	public ResultData()
	{
	}

	public void Init()
	{
		m_nFinalLV = 0;
		m_nFinalExp = 0;
		m_nFinalMaxExp = 0;
		m_nFinalMaxMana = 0;
		m_nFinalQuestRank = 0;
		m_nFinalMissionSQ = 0;
		m_nFinalQuestSQ = 0;
		m_nFinalMaxFndCount = 0;
		m_nFinalGold = 0;
		m_nFinalCrystal = 0;
	}
}
