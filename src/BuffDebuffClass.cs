/// <summary>
/// A buff on the player or a debuff on an enemy: the skill that made it, the hero who used it and
/// the turns it has left (PlayerBuffManager counts them down).
/// </summary>
public class BuffDebuffClass
{
	public HeroClass m_classHero;
	public SkillClass m_classSkill;
	public int m_nBuffDebuffTurn			= 0;

	/// <summary>
	/// Lasts the skill's continue turns plus the extra turns of the hero's skill level.
	/// </summary>
	public void SetBuffDebuff(HeroClass hero, SkillClass skill)
	{
		m_classHero			= hero;
		m_classSkill		= skill;
		m_nBuffDebuffTurn	= skill.m_nSkillContinueTurn + hero.m_nAddContinueTurn;
	}
}
