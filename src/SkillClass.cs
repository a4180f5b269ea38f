/// <summary>
/// One row of the skill master (TB_MST_BSC_SKL for active skills, TB_MST_LDR_SKL for leader skills).
/// SkillManager hands out its own instance, so a battle reply that overwrites these fields changes
/// the skill for the rest of the run.
/// </summary>
public class SkillClass
{
	public int m_nSkillSQ					= 0;
	public int m_nSkillNameSQ				= 0;		// text id of the name
	public int m_nSkillContentSQ			= 0;		// text id of the description ({0} effect, {1} option, {2} turns, {3} attribute, {4} type)
	public string m_sSkillType				= string.Empty;		// AT01.., AR01.., AC01.. or LS01..
	public int m_nSkillTurn					= 0;		// turns to charge before use (0 for leader skills)
	public int m_nSkillCalculateOption		= 0;		// SkillManager.SKILL_CAL_OPT, an AttributeType, or a threshold, by type
	public int m_nSkillEffectValue			= 0;		// the amount, mostly over the type's *_Probability
	public int m_nSkillContinueTurn			= 0;		// 0 acts at once, else the turns a buff or debuff lasts
}
