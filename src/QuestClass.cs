/*
 * Quest definition with mana cost, rank, stage count and rewards. SetQuest copies part of another
 * quest, and test1 fills sample values.
 */
using UnityEngine;

public class QuestClass
{
	//TB_MST_QST_INFO
	public int m_nQST_SQ = 0;
	public int m_nMIS_SQ = 0;
	public int m_nQST_NO = 0;
	public int m_nNameSQ = 0;
	public string m_sType;
	public string m_sRule;
	public int m_nUseMana = 0;
	public int m_nQST_RANK = 0;
	public int m_nStageCount = 0;
	public int m_nBonusCrystal = 0;
	public int m_nBonusGold = 0;
	public int m_nREWRD_EXP = 0;
	public int m_nHS_REWRD_POINT = 0;
	public string m_sQST_OPEN_YN;

	/// <summary>
	/// Copies eight fields only. m_nMIS_SQ, m_nQST_NO, m_nQST_RANK, m_nREWRD_EXP, m_nHS_REWRD_POINT
	/// and m_sQST_OPEN_YN keep their current values, and a null quest throws
	/// NullReferenceException.
	/// </summary>
	public void SetQuest(QuestClass quest)
	{
		m_nQST_SQ = quest.m_nQST_SQ;
		m_nNameSQ = quest.m_nNameSQ;
		m_sType = quest.m_sType;
		m_sRule = quest.m_sRule;
		m_nUseMana = quest.m_nUseMana;
		m_nBonusGold = quest.m_nBonusGold;
		m_nBonusCrystal = quest.m_nBonusCrystal;
		m_nStageCount = quest.m_nStageCount;
	}
 	
	public void test1()
	{
		m_nQST_SQ = 1;
		m_nNameSQ = 0;
		m_sType = "1";
		m_sRule = "1";
		m_nUseMana = 1;
		m_nBonusGold = 1;
		m_nBonusCrystal = 1;
		m_nStageCount = 3;
	}
}
