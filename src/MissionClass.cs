/*
 * Mission record holding reward bonuses, mana cost, rule, open flag, first-entry flag and an event
 * date range. SetMission copies every field from another instance, and InitMission resets only
 * some of them. TestSet1 fills sample values.
 */
using UnityEngine;

public class MissionClass
{
	//TB_MST_QST_INFO
	public int m_nMIS_SQ = 0;
	public int m_nMIS_NO = 0;
	public int m_nNameSQ = 0;
	public string m_sType;
	public int m_nQuestCount = 0;
	public string m_sIsOpen;
	public int m_nBonusGold = 0;
	public int m_nBonusCrystal = 0;
	public int m_nUseMana = 0;
	public int m_nRule = 0;
	public bool m_bFirstEnter;
	/// <summary>
	/// Both dates are DateTime value types, so they read as DateTime.MinValue until assigned.
	/// </summary>
	public System.DateTime m_DEventStartDate;
	public System.DateTime m_DEventEndDate;
	public string m_sMissionTagID = null;

	/// <summary>
	/// Copies all fourteen fields, so afterwards this instance matches mission field for field; a
	/// null mission throws NullReferenceException.
	/// </summary>
	public void SetMission(MissionClass mission)
	{
		m_nMIS_SQ = mission.m_nMIS_SQ;
		m_nMIS_NO = mission.m_nMIS_NO;
		m_nNameSQ = mission.m_nNameSQ;
		
		m_sType = mission.m_sType;
		m_nQuestCount = mission.m_nQuestCount;
		m_sIsOpen = mission.m_sIsOpen;
		m_nBonusGold = mission.m_nBonusGold;
		m_nBonusCrystal = mission.m_nBonusCrystal;
		m_nUseMana = mission.m_nUseMana;
		m_nRule = mission.m_nRule;
		m_DEventStartDate = mission.m_DEventStartDate;
		m_DEventEndDate = mission.m_DEventEndDate;
		m_bFirstEnter = mission.m_bFirstEnter;
		m_sMissionTagID = mission.m_sMissionTagID;
	}

	/// <summary>
	/// Leaves m_nMIS_NO, m_sIsOpen, both event dates and m_sMissionTagID as they were. It sets
	/// m_bFirstEnter to true, whereas the field defaults to false.
	/// </summary>
	public void InitMission()
	{
		m_nMIS_SQ = 0;
		m_nNameSQ = 0;
		m_sType = string.Empty;
		m_nQuestCount = 0;
		m_nBonusGold = 0;
		m_nBonusCrystal = 0;
		m_nUseMana = 0;
		m_nRule = 0;
		m_bFirstEnter = true;
	}
	
	////////////////////////////////////////
	//////////////Test//////////////////////
	////////////////////////////////////////

	public void TestSet1()
	{
		m_nMIS_SQ = 1;
		m_nNameSQ = 0;
		m_sType = "1";
		m_nQuestCount = 1;
		m_nBonusGold = 0;
		m_nBonusCrystal = 0;
		m_nUseMana = 0;
		m_nRule = 0;
		m_bFirstEnter = false;
	}

}
