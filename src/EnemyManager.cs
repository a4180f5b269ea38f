/*
 * Keeps two lists of HeroClass enemies. The roster is filled through AddEnemyList. The entering
 * list holds the current stage's enemies, which SetStageEnemy copies from the roster by
 * m_nStageNo. The stage queries filter the roster, while isStageEnd, GetTotalWidth and AddDieCount
 * work on the entering list. InitEnterEnemy has to run before SetStageEnemy, because SetStageEnemy
 * only appends and would otherwise mix enemies from different stages. One scene instance is found
 * lazily through the static instance property.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour
{
	List<HeroClass> m_ListEnemy = new List<HeroClass>();
	List<HeroClass> m_ListEnterEnemy = new List<HeroClass>();

	/// <summary>
	/// AddDieCount raises this and InitEnterEnemy resets it to 0.
	/// </summary>
	public int m_nDieCount = 0;
	
	public static EnemyManager s_instance = null;
	public static EnemyManager instance
	{
		get
		{			
			// On first access the scene object is looked up and cached. If there is none, a
			// message is logged and callers receive null.
			if(null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(EnemyManager)) as EnemyManager;
				
				if(null == s_instance)
				{
					Debug.Log("Fail to get EnemyManager Manager Instance");
				}
			}
			
			return s_instance;
		}
	}

	// Use this for initialization
	void Start ()
	{	
	}

	public void InitEnterEnemy()
	{
		m_nDieCount = 0;
		if(m_ListEnterEnemy.Count > 0)
			m_ListEnterEnemy.RemoveRange(0, m_ListEnterEnemy.Count - 1);

		m_ListEnterEnemy.Clear();
	}
	
	public void ClearEnemyList()
	{
		m_ListEnemy.Clear();
	}
	
	public void AddEnemyList(HeroClass Enemy)
	{
		m_ListEnemy.Add(Enemy);
	}
	
	public List<HeroClass> GetEnemyList()
	{
		return m_ListEnemy;
	}
	
	public int GetDropCount(int nStage)
	{
		int count = 0;
		for( int ii = 0; ii < m_ListEnemy.Count; ii++ )
		{
			// Any drop flag other than "N" counts, so enemies flagged "H" and "G" are both
			// included. A stage with no enemies yields 0.
			if(m_ListEnemy[ii].m_nStageNo == nStage && m_ListEnemy[ii].m_sDropYN != "N")
				count++;
		}
		
		return count;
	}

	public int GetDropRuneCount(int nStage)
	{
		int count = 0;
		for( int ii = 0; ii < m_ListEnemy.Count; ii++ )
		{
			if(m_ListEnemy[ii].m_nStageNo == nStage && m_ListEnemy[ii].m_sDropYN == "H")
				count++;
		}
		
		return count;
	}

	public int GetDropGoldCount(int nStage)
	{
		int count = 0;
		for( int ii = 0; ii < m_ListEnemy.Count; ii++ )
		{
			// This sums gold instead of counting enemies: two "G" enemies dropping 50 and 30 give
			// 80.
			if(m_ListEnemy[ii].m_nStageNo == nStage && m_ListEnemy[ii].m_sDropYN == "G")
				count += m_ListEnemy[ii].m_nDropGold;
		}
		
		return count;
	}
	
	public List<HeroClass> GetEnterEnemyList()
	{
		return m_ListEnterEnemy;
	}
	
	public float GetTotalWidth()
	{
		float nTotalWidth = 0;
		for(int ii = 0; ii < m_ListEnterEnemy.Count; ii++)
		{
			Vector2 ImageSize = GameManager.instance.GetImageSize(m_ListEnterEnemy[ii].m_sEnemySizeType);
			nTotalWidth += ImageSize.x;
		}
		
		return nTotalWidth;
	}
	
	public void SetStageEnemy(int nStage)
	{
		for( int i = 0; i < m_ListEnemy.Count; i++ )
		{
			if(m_ListEnemy[i].m_nStageNo == nStage)
				m_ListEnterEnemy.Add(m_ListEnemy[i]);
		}
	}
	
	public bool isStageEnd()
	{
		int nEnemyDieCount = 0;
		for(int ii=0; ii < m_ListEnterEnemy.Count ; ii++)
		{
			if(m_ListEnterEnemy[ii].m_nCurrentEnemyHP <= 0)
				nEnemyDieCount++;
		}
		
		// An empty entering list also counts as ended, because 0 equals 0.
		if(nEnemyDieCount == m_ListEnterEnemy.Count)
			return true;
		else
			return false;
	}
	
	public HeroClass GetBoss(int nStageNO)
	{
		// Returns the first roster entry for the stage, so the result depends on the order enemies
		// were added. Returns null when the stage has none.
		for(int ii=0; ii < m_ListEnemy.Count ; ii++)
		{
			if( m_ListEnemy[ii].m_nStageNo == nStageNO )
				return m_ListEnemy[ii];
		}
		
		return null;
	}

	public void AddDieCount()
	{
		m_nDieCount++;
		// The check uses >= against the entering list size. With 3 entered enemies the third call
		// notifies the dungeon, and every later call notifies it again.
		if(m_nDieCount >= m_ListEnterEnemy.Count)
		{
			mg_dungeon.instance.CheckEnemyAllDie(true);
		}
	}

	public void DestoryEnemylist()
	{
		for(int ii = 0; ii < m_ListEnemy.Count; ii++)
		{
			GameManager.instance.DestoryAtlas(m_ListEnemy[ii].m_sAtlasName);

		}
	}
}
