using UnityEngine;
using System;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// The skill master and the battle's skill rules. Skills are read once from SHDB.db (TB_MST_BSC_SKL,
/// TB_MST_LDR_SKL, TB_MST_SKL_LV) on first use. An effect value is an amount over its type's
/// *_Probability: effect 150 over 100 is 1.5 times. A calculate option above 0 names the stat the
/// amount is taken from (SKILL_CAL_OPT); 0 means the effect value itself is the amount.
/// </summary>
public class SkillManager : MonoBehaviour
{
	/// <summary>
	/// The stat GetSkillOpt reads: the using hero's or the enemy's.
	/// </summary>
	public enum SKILL_CAL_OPT
	{
		NONE = 0,
		HERO_ATK,
		HERO_HP,
		HERO_REC,
		ENEMY_ATK,
		ENEMY_HP,
		ENEMY_DEF,
	}

	// 스킬 효과값의 분모 (효과값 / 분모 = 배율)
	public int AT01_Probability		= 100;		// damage, % of the option's stat
	public int AT02_Probability		= 100;		// poison each turn, % of the option's stat
	public int AT03_Probability		= 100;		// drain damage, % of the option's stat
	public int AT04_Probability		= 100;		// single target damage, % of the option's stat
	public int AT10_Probability		= 100;		// burn each turn, % of the user's ATK
	public int AT11_Probability		= 100;		// % of the enemy's current HP
	public int AT12_Probability		= 100;		// option: % of current HP paid, effect: % of ATK dealt
	public int AT14_Probability		= 100;		// next attack multiplier
	public int AT15_Probability		= 100;		// option: % of ATK dealt, effect: % of REC healed
	public int AT17_Probability		= 100;		// this turn's attack multiplier
	public int AT18_Probability		= 100;		// random damage between option and effect % of ATK
	public int AT19_Probability		= 100;		// damage through defence, % of ATK
	public int AT20_Probability		= 100;		// option: attack multiplier, effect: damage taken multiplier
	public int AT21_Probability		= 100;		// effect: % of max HP paid each turn
	public int AR01_Probability		= 100;		// heal, % of the option's stat
	public int AC01_Probability		= 100;		// damage taken cut, % of the option's stat
	public int AC03_Probability		= 100;		// enemy DEF cut, % of the option's stat
	public int AC04_Probability		= 10;		// puzzle time, tenths of a second
	public int AC05_Probability		= 100;		// enemy ATK cut, % of the option's stat
	public int LS01_Probability		= 100;		// attribute attack multiplier
	public int LS02_Probability		= 100;		// tendency attack multiplier
	public int LS03_Probability		= 100;		// % of an attribute's damage cut
	public int LS04_Probability		= 100;		// heal each turn, % of the option's stat
	public int LS05_Probability		= 100;		// extra attack, % of the leader's ATK
	public int LS06_Probability		= 100;		// roll range of the survive chance
	public int LS07_Probability		= 10;		// puzzle time, tenths of a second
	public int LS10_Probability		= 100;		// % of damage cut at high HP
	public int LS11_Probability		= 100;		// attack multiplier at low HP
	public int LS12_Probability		= 100;		// HP multiplier
	public int LS13_Probability		= 100;		// attack multiplier at high HP
	public int LS14_Probability		= 100;		// attack multiplier from a combo count
	public int LS15_Probability		= 100;		// % of the hit reflected
	public int LS16_Probability		= 100;		// damage each turn, % of the leader's ATK

	// 전투중 리더 스킬(LS05) 사용 여부 (턴마다 초기화)
	public bool bUseLeaderSkill		= false;
	public bool bUseMercSkill		= false;

	private bool m_bLoadSkill		= false;
	private Dictionary<int, SkillClass> m_NormalSkillList = new Dictionary<int, SkillClass>();
	private Dictionary<int, SkillClass> m_LeaderSkillList = new Dictionary<int, SkillClass>();
	// 스킬 레벨별 보너스 : 레벨, {충전턴 감소, 지속턴 증가}, 효과 증가율
	private SortedDictionary<int, int[]> m_SkillLevelTurnList = new SortedDictionary<int, int[]>();
	private Dictionary<int, float> m_SkillLevelRateList = new Dictionary<int, float>();

	public static SkillManager s_instance = null;
	public static SkillManager instance
	{
		get
		{
			if(null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(SkillManager)) as SkillManager;
				if(null == s_instance)
				{
					Debug.Log("Fail to get SkillManager Instance");
				}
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

	//-------------------------------------------------------------------------------------------------
	// 스킬 마스터 로드
	//-------------------------------------------------------------------------------------------------
	private void LoadSkillData()
	{
		if(m_bLoadSkill)
		{
			return;
		}
		m_bLoadSkill = true;

		LoadSkillTable("SELECT BSC_SKL_SQ, SKL_NM_SQ, SKL_CONTENT_SQ, SKL_TYPE, SKL_TURN, SKL_CAL_OP, SKL_EFCT_VAL, SKL_DOT_TURN FROM TB_MST_BSC_SKL", m_NormalSkillList);
		LoadSkillTable("SELECT LDR_SKL_SQ, SKL_NM_SQ, SKL_CONTENT_SQ, SKL_TYPE, SKL_TURN, SKL_CAL_OP, SKL_EFCT_VAL, SKL_DOT_TURN FROM TB_MST_LDR_SKL", m_LeaderSkillList);

		IDataReader reader = dbAccess.instance.BasicQuery("SELECT SKL_LV, ADD_SKL_TURN, ADD_DOT_TURN, ADD_ATT_HEAL FROM TB_MST_SKL_LV");
		while(reader.Read())
		{
			int nLV = reader.GetInt32(0);
			m_SkillLevelTurnList[nLV] = new int[] { reader.GetInt32(1), reader.GetInt32(2) };
			m_SkillLevelRateList[nLV] = (float)reader.GetDouble(3);
		}
		reader.Close();
		Debug.Log("SkillManager : normal " + m_NormalSkillList.Count + ", leader " + m_LeaderSkillList.Count);
	}

	private void LoadSkillTable(string query, Dictionary<int, SkillClass> list)
	{
		IDataReader reader = dbAccess.instance.BasicQuery(query);
		while(reader.Read())
		{
			SkillClass skill				= new SkillClass();
			skill.m_nSkillSQ				= reader.GetInt32(0);
			skill.m_nSkillNameSQ			= reader.GetInt32(1);
			skill.m_nSkillContentSQ			= reader.GetInt32(2);
			skill.m_sSkillType				= reader.GetString(3).Trim();
			skill.m_nSkillTurn				= reader.GetInt32(4);
			skill.m_nSkillCalculateOption	= reader.GetInt32(5);
			skill.m_nSkillEffectValue		= reader.GetInt32(6);
			skill.m_nSkillContinueTurn		= reader.GetInt32(7);
			list[skill.m_nSkillSQ]			= skill;
		}
		reader.Close();
	}

	/// <summary>
	/// Index 0 (no skill) and unknown indexes give null.
	/// </summary>
	public SkillClass GetNormalSkill(int nIndex)
	{
		LoadSkillData();
		SkillClass skill;
		if(nIndex == 0 || !m_NormalSkillList.TryGetValue(nIndex, out skill))
		{
			return null;
		}
		return skill;
	}

	public SkillClass GetLeaderSkill(int nIndex)
	{
		LoadSkillData();
		SkillClass skill;
		if(nIndex == 0 || !m_LeaderSkillList.TryGetValue(nIndex, out skill))
		{
			return null;
		}
		return skill;
	}

	public int GetNormalSkillTurn(int nIndex)
	{
		SkillClass skill = GetNormalSkill(nIndex);
		if(skill == null)
		{
			return 0;
		}
		return skill.m_nSkillTurn;
	}

	/// <summary>
	/// Gives the hero the bonus of its skill level: fewer turns to charge, longer buffs and a larger
	/// effect (m_fAddAttHeal). A level above the table takes the highest row below it; level 0 or 1
	/// has no bonus.
	/// </summary>
	public void SetHeroSkillLevel(HeroClass hero)
	{
		LoadSkillData();
		hero.m_nAddSkillTurn		= 0;
		hero.m_nAddContinueTurn		= 0;
		hero.m_fAddAttHeal			= 0f;
		foreach(KeyValuePair<int, int[]> row in m_SkillLevelTurnList)
		{
			if(row.Key > hero.m_nSkillLV)
			{
				break;
			}
			hero.m_nAddSkillTurn	= row.Value[0];
			hero.m_nAddContinueTurn	= row.Value[1];
			hero.m_fAddAttHeal		= m_SkillLevelRateList[row.Key];
		}
	}

	//-------------------------------------------------------------------------------------------------
	// 스킬 설명
	//-------------------------------------------------------------------------------------------------
	public string GetSkillContents(HeroClass hero, SkillClass skill)
	{
		if(skill == null)
		{
			return CMData.instance.GetText(90061);
		}
		// Buff turns include the hero's skill level bonus, worked out on a copy outside battle.
		int nTurn = skill.m_nSkillContinueTurn;
		if(hero != null && nTurn > 0)
		{
			HeroClass tHero = (HeroClass)hero.Copy();
			SetHeroSkillLevel(tHero);
			nTurn += tHero.m_nAddContinueTurn;
		}
		return MakeContents(skill, nTurn);
	}

	public string GetLeaderSkillContents(HeroClass hero, SkillClass skill)
	{
		if(skill == null)
		{
			return CMData.instance.GetText(90061);
		}
		return MakeContents(skill, skill.m_nSkillContinueTurn);
	}

	/// <summary>
	/// Fills the description text: {0} effect value, {1} calculate option, {2} turns, {3} the
	/// option's attribute name ("all" for ALLATT), {4} the option's tendency name.
	/// </summary>
	private string MakeContents(SkillClass skill, int nTurn)
	{
		string strText = CMData.instance.GetText(skill.m_nSkillContentSQ);
		string strAtt;
		if(skill.m_nSkillCalculateOption == (int)AttributeType.ALLATT)
		{
			strAtt = CMData.instance.GetText(97499);
		}
		else
		{
			strAtt = CMData.instance.GetText(GameManager.instance.GetIntNameText_int(skill.m_nSkillCalculateOption));
		}
		string strType = string.Empty;
		if(strText.Contains("{4}"))
		{
			strType = CMData.instance.GetText(GameManager.instance.GetIntTypeText_int(skill.m_nSkillCalculateOption));
		}
		try
		{
			return string.Format(strText, skill.m_nSkillEffectValue, skill.m_nSkillCalculateOption, nTurn, strAtt, strType);
		}
		catch(FormatException)
		{
			return strText;
		}
	}

	//-------------------------------------------------------------------------------------------------
	// 공통 계산
	//-------------------------------------------------------------------------------------------------
	/// <summary>
	/// The stat a calculate option names; 0 when the option needs a hero or enemy that isn't given.
	/// </summary>
	public int GetSkillOpt(int nOption, HeroClass hero, HeroClass enemy)
	{
		switch((SKILL_CAL_OPT)nOption)
		{
		case SKILL_CAL_OPT.HERO_ATK:	return hero != null ? hero.GetHeroATK() : 0;
		case SKILL_CAL_OPT.HERO_HP:		return hero != null ? hero.GetHeroHP() : 0;
		case SKILL_CAL_OPT.HERO_REC:	return hero != null ? hero.GetHeroREC() : 0;
		case SKILL_CAL_OPT.ENEMY_ATK:	return enemy != null ? enemy.GetEnemyATK() : 0;
		case SKILL_CAL_OPT.ENEMY_HP:	return enemy != null ? (int)enemy.m_nCurrentEnemyHP : 0;
		case SKILL_CAL_OPT.ENEMY_DEF:	return enemy != null ? enemy.GetEnemyDEF() : 0;
		}
		return 0;
	}

	// 옵션이 있으면 옵션 수치 * 효과값 / 분모, 없으면 효과값
	private int GetOptValue(SkillClass skill, HeroClass hero, HeroClass enemy, int nProbability)
	{
		if(skill.m_nSkillCalculateOption > 0)
		{
			int num = GetSkillOpt(skill.m_nSkillCalculateOption, hero, enemy);
			return (int)(num * ((float)skill.m_nSkillEffectValue / nProbability));
		}
		return skill.m_nSkillEffectValue;
	}

	private int Scale(int nValue, int nEffect, int nProbability)
	{
		return (int)(nValue * ((float)nEffect / nProbability));
	}

	private bool IsSkillAtt(SkillClass skill, int nAtt)
	{
		return skill.m_nSkillCalculateOption == (int)AttributeType.ALLATT || skill.m_nSkillCalculateOption == nAtt;
	}

	//-------------------------------------------------------------------------------------------------
	// 일반 스킬
	//-------------------------------------------------------------------------------------------------
	/// <summary>
	/// AT01-AT04 damage before defence and attribute: the option's stat times effect / probability,
	/// or the effect value when there is no option. enemy may be null (AT04 picks it later).
	/// </summary>
	public int GetNormalAttackDamage(SkillClass skill, HeroClass hero, HeroClass enemy)
	{
		int nProbability = AT01_Probability;
		switch(skill.m_sSkillType)
		{
		case "AT02": nProbability = AT02_Probability; break;
		case "AT03": nProbability = AT03_Probability; break;
		case "AT04": nProbability = AT04_Probability; break;
		}
		return GetOptValue(skill, hero, enemy, nProbability);
	}

	/// <summary>
	/// AT11 takes a share of the enemy's current HP, at least 1.
	/// </summary>
	public int GetAT11DecDamage(SkillClass skill, HeroClass hero, HeroClass enemy)
	{
		if(enemy == null)
		{
			return 0;
		}
		long lDamage = (long)(enemy.m_nCurrentEnemyHP * ((float)skill.m_nSkillEffectValue / AT11_Probability));
		return (int)Math.Max(1, Math.Min(lDamage, int.MaxValue));
	}

	/// <summary>
	/// AT12's cost: the share (0 to 1) of current HP the player pays.
	/// </summary>
	public float GetAT12DecHP(SkillClass skill)
	{
		return Mathf.Clamp01((float)skill.m_nSkillCalculateOption / AT12_Probability);
	}

	public int GetAT12Damage(SkillClass skill, HeroClass hero)
	{
		return Scale(hero.GetHeroATK(), skill.m_nSkillEffectValue, AT12_Probability);
	}

	/// <summary>
	/// AT21's cost on use: the share (0 to 1) of max HP, the same share the buff takes each turn.
	/// </summary>
	public float GetAT21DecHP(SkillClass skill)
	{
		return Mathf.Clamp01((float)skill.m_nSkillEffectValue / AT21_Probability);
	}

	/// <summary>
	/// AR01 at once: heals the option's stat times effect / probability, plus the skill level bonus.
	/// </summary>
	public void SkillUseHpRecup(SkillClass skill, HeroClass hero)
	{
		int nRecup = GetOptValue(skill, hero, null, AR01_Probability);
		nRecup += (int)(nRecup * hero.m_fAddAttHeal);
		mg_dungeon.instance.PlayerArea.SetHealOnecText(nRecup);
		mg_dungeon.instance.PlayerArea.SetHeal(nRecup);
	}

	// AR02 : 전체 회복
	public void SkillUseFullHpRecup()
	{
		int nMax = (int)mg_dungeon.instance.PlayerArea.fMaxHealth;
		mg_dungeon.instance.PlayerArea.SetHealOnecText(nMax);
		mg_dungeon.instance.PlayerArea.SetHeal(nMax);
	}

	/// <summary>
	/// AC06 puts off the enemy's attack by the effect value in turns.
	/// </summary>
	public void SetEnemyTurn(SkillClass skill, HeroClass enemy)
	{
		enemy.m_nEnemyCurrentATKTurn += skill.m_nSkillEffectValue;
	}

	/// <summary>
	/// AC04's puzzle move time in seconds.
	/// </summary>
	public float GetTypeNormalValue(SkillClass skill)
	{
		if(skill == null)
		{
			return 0f;
		}
		return (float)skill.m_nSkillEffectValue / AC04_Probability;
	}

	//-------------------------------------------------------------------------------------------------
	// 리더 스킬
	//-------------------------------------------------------------------------------------------------
	/// <summary>
	/// LS07's extra puzzle time in seconds.
	/// </summary>
	public float GetTypeLeaderValue(SkillClass skill)
	{
		if(skill == null)
		{
			return 0f;
		}
		return (float)skill.m_nSkillEffectValue / LS07_Probability;
	}

	/// <summary>
	/// LS04's heal at the end of each player turn.
	/// </summary>
	public int GetHealRecp(SkillClass skill, HeroClass hero)
	{
		return GetOptValue(skill, hero, null, LS04_Probability);
	}

	/// <summary>
	/// LS16's damage to every enemy each turn, before the attribute match.
	/// </summary>
	public long GetTurnDamage(SkillClass skill, HeroClass hero)
	{
		return (long)Scale(hero.GetHeroATK(), skill.m_nSkillEffectValue, LS16_Probability);
	}

	/// <summary>
	/// LS05's extra hit on each enemy after the party attacked: the option's stat, or the leader's
	/// ATK when there is no option, times effect / probability.
	/// </summary>
	public int GetAddAttackDamage(SkillClass skill, HeroClass hero, HeroClass enemy)
	{
		int nBase = skill.m_nSkillCalculateOption > 0 ? GetSkillOpt(skill.m_nSkillCalculateOption, hero, enemy) : hero.GetHeroATK();
		return Scale(nBase, skill.m_nSkillEffectValue, LS05_Probability);
	}

	// LS01 : 속성 공격력 증가 (옵션 = 속성, ALLATT는 전체)
	public int GetAttAtkUpgrade(SkillClass skill, int nAtt, int nATK)
	{
		if(skill == null || !IsSkillAtt(skill, nAtt))
		{
			return nATK;
		}
		return Scale(nATK, skill.m_nSkillEffectValue, LS01_Probability);
	}

	// LS02 : 성향 공격력 증가 (옵션 = 성향)
	public int GetTypeAtkUpgrade(SkillClass skill, int nType, int nATK)
	{
		if(skill == null || skill.m_nSkillCalculateOption != nType)
		{
			return nATK;
		}
		return Scale(nATK, skill.m_nSkillEffectValue, LS02_Probability);
	}

	// LS11 : HP가 옵션% 이하일 때 공격력 증가
	public int GetHPDownAtkUpgrade(SkillClass skill, int nHPPer, int nATK)
	{
		if(skill == null || nHPPer > skill.m_nSkillCalculateOption)
		{
			return nATK;
		}
		return Scale(nATK, skill.m_nSkillEffectValue, LS11_Probability);
	}

	// LS13 : HP가 옵션% 이상일 때 공격력 증가
	public int GetHPUpAtkUpgrade(SkillClass skill, int nHPPer, int nATK)
	{
		if(skill == null || nHPPer < skill.m_nSkillCalculateOption)
		{
			return nATK;
		}
		return Scale(nATK, skill.m_nSkillEffectValue, LS13_Probability);
	}

	// LS14 : 콤보가 옵션 이상일 때 공격력 증가
	public int GetComboAtkUpgrade(SkillClass skill, int nCombo, int nATK)
	{
		if(skill == null || nCombo < skill.m_nSkillCalculateOption)
		{
			return nATK;
		}
		return Scale(nATK, skill.m_nSkillEffectValue, LS14_Probability);
	}

	/// <summary>
	/// LS03 cuts the damage of an attribute's enemies by effect percent, never below 0.
	/// </summary>
	public int GetATTDamageDecValue(SkillClass skill, int nAtt, int nDamage)
	{
		if(skill == null || !IsSkillAtt(skill, nAtt))
		{
			return nDamage;
		}
		return Math.Max(0, nDamage - Scale(nDamage, skill.m_nSkillEffectValue, LS03_Probability));
	}

	/// <summary>
	/// LS10 cuts damage by effect percent while HP is at the option's percent or above.
	/// </summary>
	public int GettHPDamageDecValue(SkillClass skill, int nHPPer, int nDamage)
	{
		if(skill == null || nHPPer < skill.m_nSkillCalculateOption)
		{
			return nDamage;
		}
		return Math.Max(0, nDamage - Scale(nDamage, skill.m_nSkillEffectValue, LS10_Probability));
	}

	/// <summary>
	/// LS15 sends back effect percent of the hit taken.
	/// </summary>
	public int GetReflrectAttackDamage(SkillClass skill, int nDamage)
	{
		return Scale(nDamage, skill.m_nSkillEffectValue, LS15_Probability);
	}
}
