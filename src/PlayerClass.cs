using UnityEngine;

/// <summary>
/// The player's member row (TBMB_MEMBER), as the server's mem_data gives it.
/// </summary>
public class PlayerClass
{
	public string m_sUserCode				= string.Empty;		// MEM_CD
	public string m_sNickName				= string.Empty;		// MEM_NNM
	public int m_nMainCharSQ				= 0;				// 0: not chosen yet
	public int m_nLV						= 0;				// MEM_EXP_SQ
	public int m_nCurrentExp				= 0;
	public int m_nMaxExp					= 0;
	public int m_nCurrentGold				= 0;
	public int m_nCurrentCrystal			= 0;
	public int m_nCurrentMana				= 0;
	public int m_nMaxMana					= 0;
	public string m_ManaChangeTime			= string.Empty;
	public int m_nMaxHeroInven				= 0;				// INVEN_SIZE
	public int m_nMaxFriendInven			= 0;				// MAX_FND_CNT
	public int m_nHonorPoint				= 0;
	public int m_nQuestRank					= 0;				// MEM_CURR_RANK
	public int m_nCurrentClearMission		= 0;				// MEM_CURR_MIS
	public int m_nCurrentClearStage			= 0;				// MEM_CURR_QST
	public int m_nAverageCost				= 0;
	// party slots, slot 1 is the leader
	public long m_nPartySlot1_HeroMSQ		= 0;
	public long m_nPartySlot2_HeroMSQ		= 0;
	public long m_nPartySlot3_HeroMSQ		= 0;
	public long m_nPartySlot4_HeroMSQ		= 0;
	public long m_nPartySlot5_HeroMSQ		= 0;
	public bool m_isReview					= false;
	public bool m_isRecomm					= false;
}

/// <summary>
/// The chosen main character's master row (TB_MST_MAINCHAR).
/// </summary>
public class MainCharClass
{
	public int m_nMainCharSQ				= 0;
	public int m_nNameSQ					= 0;
	public string m_sSpriteName				= string.Empty;
}
