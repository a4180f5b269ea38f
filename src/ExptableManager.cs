/*
 * Holds the experience table rows in a list that AddExpTable fills and ClearExpTable empties, and
 * looks rows up by sequence number through GetExpTable. One scene instance is found lazily through
 * the static instance property.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExptableManager : MonoBehaviour 
{
    List<ExpTableClass> m_listExpTable = new List<ExpTableClass>(); 
    
    public static ExptableManager s_instance = null;
    public static ExptableManager instance
    {
        get
        {            
            if(null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(ExptableManager)) as ExptableManager;
                
                if(null == s_instance)
                    Debug.Log("Fail to get ShopManager Manager Instance");
            }
            
            return s_instance;
        }
    }

	void Start () 
    {
	}

	void Update () 
    {	
	}

    public void ClearExpTable()
    {
        m_listExpTable.Clear();
    }

    public void AddExpTable(ExpTableClass exptable)
    {
        m_listExpTable.Add(exptable);
    }

    public ExpTableClass GetExpTable(int nLvSQ)
    {
        // A linear search that returns the first row whose m_nEXP_SQ matches. With duplicate
        // numbers, later rows are never returned, and an unknown number yields null.
        for(int ii = 0; ii < m_listExpTable.Count; ii++)
        {
            if(m_listExpTable[ii].m_nEXP_SQ == nLvSQ)
                return m_listExpTable[ii];
        }

        return null;
    }
}
