/*
 * Per-user mission progress record: mission id, state and timestamps stored as strings; data only.
 */
using UnityEngine;

public class MyMissionClass
{
	//TB_USER_MIS;
	public int m_nMIS_SQ;
	public string m_sState;
	public string mis_start_dttm;
	public string mis_clear_dttm;
	public string ins_dttm ;
	public string upt_dttm;

}
