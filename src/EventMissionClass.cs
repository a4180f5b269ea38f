/*
 * Plain data holder for one event mission: reward amounts, entry mana, rate values, rule text and
 * end or remaining time, with no behaviour of its own.
 */
using UnityEngine;

public class EventMissionClass
{
	public int m_nMisSQ;
	public int m_nEvt_nm_sq;
	public int m_nEvt_Crystal = 0;
	public int m_nEvt_Gold = 0;
	public int m_nEnterMana = 0;
	public int m_nEvt_gold_rate;
	public int m_nEvt_exp_rate;
	public int m_nEvt_drop_rate;
	public string m_sRule;
	public int m_nRemain_time = 0;
	public string m_sEndTime;
	public string m_sRemain_cd;
	
}
