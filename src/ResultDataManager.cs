/*
 * Keeps battle result state in one scene object that callers reach through a lazily found static
 * instance. The dropped hero list is cleared, filled and then patched in place. Each listed hero
 * whose temporary value matches is given a permanent identifier.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResultDataManager : MonoBehaviour {

	public int						m_nMercRewrdPoint;
	public List<HeroClass>			m_ListDropHero = new List<HeroClass>();
	private string					m_sResultCode = string.Empty;
	public string					m_sManaChangeDTTM = string.Empty;

	public BattleData				m_BattleData = new BattleData();
	public ResultData				m_ResultData = new ResultData();

	public static ResultDataManager s_instance = null;
	public static ResultDataManager instance
	{
		get
		{
			if (null == s_instance)
			{
				// The search runs only while the cached reference is null, so a missing object is
				// searched for again on every access and null is returned after logging.
				s_instance = FindObjectOfType( typeof(ResultDataManager) ) as ResultDataManager;
				if (null == s_instance)
				{
					Debug.Log( "Fail to get ResultDataManager Manager Instance" );
				}
			}		
			return s_instance;
		}
	}

	public string ResultCode
	{
		get{ return m_sResultCode; }
		set{ m_sResultCode = value; }
	}

	void Start () {
	
	}

	void Update () {
	
	}

	public void ClearDropHero()
	{
		m_ListDropHero.Clear();
	}

	public void AddDropHero( HeroClass hero )
	{
		m_ListDropHero.Add(hero);
	}

	/// <summary>
	/// Every dropped hero whose m_nTMP_SQ equals TmpSQ receives MyHeroSQ, duplicates included; no
	/// match leaves the list unchanged.
	/// </summary>
	public void SetRealMemSQ( int TmpSQ, int MyHeroSQ )
	{
		for (int i = 0; i < m_ListDropHero.Count; i++) {
			if( m_ListDropHero[i].m_nTMP_SQ == TmpSQ ){
				m_ListDropHero[i].m_nMyHeroSQ = MyHeroSQ;
			}
		}
	}
}
