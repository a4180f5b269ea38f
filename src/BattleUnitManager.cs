/*
 * Plain records tying a hero identifier to debuff or skill turn counts.
 */
using UnityEngine;

public class EnemyDebuffList{
	public int			m_nEnemyIndex;
	public long			m_nMyHeroSQ;
	public int			m_nDotTurn;
}

public class PartySkillInfo{
	public long			m_nMyHeroSQ;
	public int			m_nCurrentSkillTurn;
}
