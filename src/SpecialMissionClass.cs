/*
 * Timed special mission record: current, open and close times as strings, plus remaining time;
 * data only.
 */
using UnityEngine;

public class SpecialMissionClass
{
	public string m_sCurrTime;
	public int m_nMisSQ;
	public string m_sOpenTime;
	public string m_sCloseTime;
	public int m_nRemain_time = 0;
	public string m_sRemain_cd;
}
