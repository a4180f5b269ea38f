/*
 * Per-user quest progress record keyed by mission and quest ids, with state and string timestamps;
 * data only.
 */
using UnityEngine;

public class MyQuestClass
{
	//TB_USER_QST
	public int m_nMIS_SQ;
	public int m_nQST_SQ;
	public string m_sState;
	public string qst_start_dttm ;
	public string qst_clear_dttm ;
	public string ins_dttm ;
	public string upt_dttm ;	
}
