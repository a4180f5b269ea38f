/*
 * Keeps a fixed-size party of hero slots as a Unity component, reachable through a lazily found
 * static instance. Start fills MaxParty slots with freshly initialized heroes; later calls set the
 * leader slot, reset every slot or total stats over occupied slots. A slot whose sequence number
 * is zero counts as empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class PartyManager : MonoBehaviour {

	public int MaxParty = 6;

	List<HeroClass> m_ListParty = new List<HeroClass>();

	public static PartyManager s_instance = null;

	public static PartyManager instance
	{
		get
		{
			if (null == s_instance)
			{
				// The scene is searched only while nothing is cached, and the result may still be
				// null.
				s_instance = FindObjectOfType(typeof(PartyManager)) as PartyManager;
				if(null == s_instance)
				{
					Debug.Log("Fail to get PartyManager Manager Instance");
				}
			}
			return s_instance;
		}
	}

	// Use this for initialization

	public void InitPartyManager()
	{
		// Calling this again appends another MaxParty slots rather than replacing the existing
		// ones.
		for (int i = 0; i < MaxParty; ++i) 
		{
			HeroClass TempHero = new HeroClass();
			TempHero.HeroInit();
			m_ListParty.Add(TempHero);
		}
	}

	void Start () {
		InitPartyManager();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetLeader(HeroClass hero)
	{
		// Updates the existing slot object in place instead of replacing the list entry.
		m_ListParty [0].SetHero (hero);
	}

	public List<HeroClass> GetPartyList()
	{
		return m_ListParty;
	}

	public void ClearPartylist()
	{
		for (int i = 0; i < m_ListParty.Count; ++i) 
		{
			m_ListParty [i].HeroInit ();
		}
	}

	public int GetTotalHealth()
	{
		int nHp = 0;
		for (int i = 0; i < m_ListParty.Count; ++i)
		{
			// A zero sequence number marks an empty slot, which adds nothing.
			if (0 != m_ListParty [i].m_nMyHeroSQ) 
			{
				nHp += m_ListParty [i].GetHeroHP ();
			}
		}

		return nHp;
	}

	public int GetTotalDefense()
	{
		int nDef = 0;
		for (int i = 0; i < m_ListParty.Count; ++i)
		{
			if (0 != m_ListParty [i].m_nMyHeroSQ) 
			{
				nDef += m_ListParty [i].m_nDEF;
			}
		}

		return nDef;
	}

	public int GetTotalHeal()
	{
		int nran = 0;
		for (int i = 0; i < m_ListParty.Count; ++i)
		{
			if (0 != m_ListParty [i].m_nMyHeroSQ) 
			{
				nran += m_ListParty [i].GetHeroREC ();
			}
		}

		return nran;
	}

	public HeroClass GetMercHero()
	{
		// Index 5 requires at least six slots, so the default MaxParty of 6 and a prior Start.
		return m_ListParty [5];
	}

	public HeroClass GetHeroIndex(long lSQ)
	{
		for (int i = 0; i < m_ListParty.Count; ++i) 
		{
			// Returns the first match, so an lSQ of 0 finds the first empty slot.
			if (m_ListParty [i].m_nMyHeroSQ == lSQ) 
			{
				return m_ListParty [i];
			}
		}

		return null;
	}
}
