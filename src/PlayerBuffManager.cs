/*
 * Works on buff and debuff lists that callers own, one for the player or one for an enemy, passed
 * into each method. LoadSettingBuff and AddBuff add or refresh entries, then push every entry's
 * skill type by position to the player area or the enemy's slots. CheckDeleteBuffList counts turns
 * down, removes expired entries and redraws those slots. The remaining getters scan a list for one
 * skill type and combine effect values, mostly scaled by divisors from SkillManager.
 * CheckUseBuffList is the only writer of the private attack-buff list, so it must run before
 * GetAttackBuffCount and AttackBuffList read it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerBuffManager : MonoBehaviour
{
    /// <summary>
    /// Refilled from scratch by each CheckUseBuffList call; indices passed to AttackBuffList refer
    /// to the latest fill.
    /// </summary>
    private List<BuffDebuffClass> m_AttackBuffList = new List<BuffDebuffClass>();

    // Singleton
    public static PlayerBuffManager s_instance = null;
    public static PlayerBuffManager instance
    {
        get
        {
            // Found once with FindObjectOfType and cached; a missing object is logged and null is
            // returned.
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(PlayerBuffManager)) as PlayerBuffManager;
                if (null == s_instance)
                {
                    Debug.Log("Fail to get PlayerBuffManager Manager Instance");
                }
            }
            return s_instance;
        }
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Always appends a new entry, even when one from the same hero or of the same type exists. Its
    /// remaining turns come from nDotTurn, set after SetBuffDebuff. When isPlayer is false, Enemy
    /// must not be null.
    /// </summary>
    public void LoadSettingBuff(HeroClass hero, SkillClass skill, List<BuffDebuffClass> BuffDebuffList, bool isPlayer, EnemyControl Enemy, int nDotTurn)
    {
        BuffDebuffClass bClass = new BuffDebuffClass();
        bClass.SetBuffDebuff(hero, skill);
        bClass.m_nBuffDebuffTurn = nDotTurn;
        BuffDebuffList.Add(bClass);

        if (isPlayer)
        {
            for (int i = 0; i < BuffDebuffList.Count; ++i)
            {
                // Every entry is re-sent with its own index, not just the new one.
                mg_dungeon.instance.PlayerArea.SettingBuffList(BuffDebuffList[i].m_classSkill.m_sSkillType, i);
            }
        }
        else
        {
            for (int i = 0; i < BuffDebuffList.Count; ++i)
            {
                Enemy.SettingDebuffList(BuffDebuffList[i].m_classSkill.m_sSkillType, i);
            }
        }
    }

    public void AddBuff(HeroClass hero, SkillClass skill, List<BuffDebuffClass> BuffDebuffList, bool isPlayer, EnemyControl Enemy)
    {
        // An existing entry from the same hero, matched by m_nMyHeroSQ, takes precedence: each
        // such entry has its turns reset, and the incoming skill is not added.
        if(BuffDebuffList.Count > 0)
        {
            bool bAdd = false;
            for (int i = 0; i < BuffDebuffList.Count; ++i)
            {
                if (BuffDebuffList[i].m_classHero.m_nMyHeroSQ == hero.m_nMyHeroSQ)
                {
                    bAdd = true;
                    // Turns are rebuilt from the stored entry's own skill and hero, not from the
                    // incoming skill. Example: a continue turn of 3 plus an added turn of 1 resets
                    // the entry to 4.
                    BuffDebuffList[i].m_nBuffDebuffTurn = BuffDebuffList[i].m_classSkill.m_nSkillContinueTurn + BuffDebuffList[i].m_classHero.m_nAddContinueTurn;
                }
            }

            if (!bAdd)
            {
                bool bSametype = false;
                // For AT02 and AT10, an existing entry of the same type from another hero is
                // overwritten in place with the new hero and skill instead of stacking. Other
                // types, and these two types when no entry matches, are appended.
                if (skill.m_sSkillType == "AT02")
                {
                    for (int i = 0; i < BuffDebuffList.Count; ++i)
                    {
                        if (BuffDebuffList[i].m_classSkill.m_sSkillType == skill.m_sSkillType)
                        {
                            bSametype = true;
                            BuffDebuffList[i].SetBuffDebuff(hero,skill);
                        }
                    }
                }
                else if (skill.m_sSkillType == "AT10")
                {
                    for (int i = 0; i < BuffDebuffList.Count; ++i)
                    {
                        if (BuffDebuffList[i].m_classSkill.m_sSkillType == skill.m_sSkillType)
                        {
                            bSametype = true;
                            BuffDebuffList[i].SetBuffDebuff(hero, skill);
                        }
                    }
                }

                if (!bSametype)
                {
                    BuffDebuffClass bClass = new BuffDebuffClass();
                    bClass.SetBuffDebuff(hero, skill);
                    BuffDebuffList.Add(bClass);
                }
            }
        }
        else
        {
            BuffDebuffClass bClass = new BuffDebuffClass();
            bClass.SetBuffDebuff(hero, skill);
            BuffDebuffList.Add(bClass);
        }

        // After any change, slots are re-sent for every entry using its list position. With
        // isPlayer false, Enemy must not be null.
        if (isPlayer)
        {
            for (int i = 0; i < BuffDebuffList.Count; ++i)
            {
                mg_dungeon.instance.PlayerArea.SettingBuffList(BuffDebuffList[i].m_classSkill.m_sSkillType, i);
            }
        }
        else
        {
            for (int i = 0; i < BuffDebuffList.Count; ++i)
            {
                Enemy.SettingDebuffList(BuffDebuffList[i].m_classSkill.m_sSkillType, i);
            }
        }
    }

    /// <summary>
    /// Each call takes one turn off every entry before testing it; an empty list returns at once
    /// without touching any slot.
    /// </summary>
    public void CheckDeleteBuffList(List<BuffDebuffClass> BuffDebuffList, bool isPlayer, EnemyControl Enemy)
    {
        if (BuffDebuffList.Count == 0)
        {
            return;
        }
        bool bRemove = false;
        for (int i = 0; i < BuffDebuffList.Count; ++i)
        {
            BuffDebuffList[i].m_nBuffDebuffTurn--;
            // AC04 entries expire one turn earlier than the others, at 1 remaining instead of 0.
            // Starting from 3, an AC04 is removed on the second call and any other type on the
            // third.
            if (BuffDebuffList[i].m_classSkill.m_sSkillType == "AC04")
            {
                if (BuffDebuffList[i].m_nBuffDebuffTurn <= 1)
                {
                    BuffDebuffList.RemoveAt(i);
                    // Stepping the index back after RemoveAt makes the loop visit the element that
                    // slid into position i. Without it, that element would miss its decrement on
                    // this call.
                    --i;
                    bRemove = true;
                }
            }
            else
            {
                if (BuffDebuffList[i].m_nBuffDebuffTurn <= 0)
                {
                    BuffDebuffList.RemoveAt(i);
                    --i;
                    bRemove = true;
                }
            }

        }

        // Slots are cleared and rebuilt only when something was removed, because a removal shifts
        // every later entry to a lower index.
        if (isPlayer && bRemove)
        {
            mg_dungeon.instance.PlayerArea.ClearBuffList();
            for (int i = 0; i < BuffDebuffList.Count; ++i)
            {
                mg_dungeon.instance.PlayerArea.SettingBuffList(BuffDebuffList[i].m_classSkill.m_sSkillType, i);
            }
        }
        else if (bRemove)
        {
            Enemy.ClearDebuffList();
            for (int i = 0; i < BuffDebuffList.Count; ++i)
            {
                Enemy.SettingDebuffList(BuffDebuffList[i].m_classSkill.m_sSkillType, i);
            }
        }
    }

    public int GetAttackBuffCount()
    {
        return m_AttackBuffList.Count;
    }

    /// <summary>
    /// nIndex must be below GetAttackBuffCount as set by the latest CheckUseBuffList. The entry's
    /// hero and skill are handed to mg_dungeon.SettingAttack.
    /// </summary>
    public void AttackBuffList(int nIndex)
    {
        mg_dungeon.instance.SettingAttack(m_AttackBuffList[nIndex].m_classHero, m_AttackBuffList[nIndex].m_classSkill);
    }

    /// <summary>
    /// Sums AC01 effects. With a calculation option above zero, the effect is scaled by GetSkillOpt
    /// against the enemy and divided by AC01_Probability; otherwise the raw effect value is added.
    /// </summary>
    public int GetDamageDec(List<BuffDebuffClass> BuffDebuffList, HeroClass enemy)
    {
        float fDamageEffectValue = 0;
        int nTypeAddValue = 0;
        for (int i = 0; i < BuffDebuffList.Count; ++i)
        {
            if (BuffDebuffList[i].m_classSkill.m_sSkillType == "AC01")
            {
                if (BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption > 0)
                {
                    int num = SkillManager.instance.GetSkillOpt(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption, null, enemy);
                    fDamageEffectValue += num * ((float)BuffDebuffList[i].m_classSkill.m_nSkillEffectValue / SkillManager.instance.AC01_Probability);
                }
                else
                {
                    fDamageEffectValue += BuffDebuffList[i].m_classSkill.m_nSkillEffectValue;
                }
                // nTypeAddValue is recomputed from the running total using the current entry's
                // m_fAddAttHeal, so only the last AC01 entry's multiplier counts. Example: two
                // entries with raw effect 10, the last with 0.5, give 20 plus 10, returning 30.
                nTypeAddValue = (int)((float)fDamageEffectValue * BuffDebuffList[i].m_classHero.m_fAddAttHeal);
            }
        }
        // The float total is truncated toward zero before the bonus is added: 12.9 with a
        // multiplier of 0.5 gives 12 plus 6, returning 18.
        return (int)fDamageEffectValue + nTypeAddValue;
    }

    /// <summary>
    /// Multiplies the damage by effect value over AT20_Probability once per AT20 entry, so several
    /// entries compound. If the divisor were 100, damage 100 with an effect of 150 becomes 150, and
    /// a second such entry makes 225.
    /// </summary>
    public int GetRecvDamageInc(List<BuffDebuffClass> BuffDebuffList, int nDamage)
    {
        float fDamageEffectValue = (float)nDamage;
        for (int i = 0; i < BuffDebuffList.Count; ++i)
        {
            if (BuffDebuffList[i].m_classSkill.m_sSkillType == "AT20")
            {
                fDamageEffectValue *= ((float)BuffDebuffList[i].m_classSkill.m_nSkillEffectValue / SkillManager.instance.AT20_Probability);
            }
            
        }
        return (int)fDamageEffectValue;
    }

    /// <summary>
    /// Works like GetRecvDamageInc but matches both AT20 and AT21 and uses the skill's calculation
    /// option as the numerator instead of its effect value. AT20_Probability is the divisor for
    /// both types.
    /// </summary>
    public int GetAT2021IncAttack(List<BuffDebuffClass> BuffDebuffList, int nDamage)
    {
        float fDamageEffectValue = (float)nDamage;
        for (int i = 0; i < BuffDebuffList.Count; ++i)
        {
            if (BuffDebuffList[i].m_classSkill.m_sSkillType == "AT20" || BuffDebuffList[i].m_classSkill.m_sSkillType == "AT21")
            {
                fDamageEffectValue *= ((float)BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption / SkillManager.instance.AT20_Probability);
            }
        }
        return (int)fDamageEffectValue;
    }

    /// <summary>
    /// Each AT21 entry takes a share of the player area's fMaxHealth, effect value over
    /// AT21_Probability, whichever side owns the list. The shares are summed before truncation.
    /// </summary>
    public int GetAT21HPDec(List<BuffDebuffClass> BuffDebuffList)
    {
        float fDamageEffectValue = 0;
        for (int i = 0; i < BuffDebuffList.Count; ++i)
        {
            if (BuffDebuffList[i].m_classSkill.m_sSkillType == "AT21")
            {
                fDamageEffectValue += mg_dungeon.instance.PlayerArea.fMaxHealth * ((float)BuffDebuffList[i].m_classSkill.m_nSkillEffectValue / SkillManager.instance.AT21_Probability);
            }
        }
        return (int)fDamageEffectValue;
    }

    /// <summary>
    /// Returns true at the first AT16 entry whose option is ALLATT, or whose attribute string from
    /// GameManager.GetStrAtt equals the enemy's m_sAtt. Returns false for an empty list or no
    /// match.
    /// </summary>
    public bool GetDamageGuard(List<BuffDebuffClass> BuffDebuffList, HeroClass enemy)
    {
        for (int i = 0; i < BuffDebuffList.Count; ++i)
        {
            if (BuffDebuffList[i].m_classSkill.m_sSkillType == "AT16")
            {
                if (BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption != (int)AttributeType.ALLATT)
                {
                    if (GameManager.instance.GetStrAtt(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption) == enemy.m_sAtt)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same shape as GetDamageDec but for AR01 entries. GetSkillOpt gets the entry's own hero
    /// instead of the enemy, and the last entry's m_fAddAttHeal again sets the bonus.
    /// </summary>
    public int GetAddHeal(List<BuffDebuffClass> BuffDebuffList)
    {
        float fDamageEffectValue = 0;
        int nTypeAddValue = 0;
        for (int i = 0; i < BuffDebuffList.Count; ++i)
        {
            if (BuffDebuffList[i].m_classSkill.m_sSkillType == "AR01")
            {
                if (BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption > 0)
                {
                    int num = SkillManager.instance.GetSkillOpt(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption, BuffDebuffList[i].m_classHero, null);
                    fDamageEffectValue += num * ((float)BuffDebuffList[i].m_classSkill.m_nSkillEffectValue / SkillManager.instance.AR01_Probability);
                }
                else
                {
                    fDamageEffectValue += BuffDebuffList[i].m_classSkill.m_nSkillEffectValue;
                }
                nTypeAddValue = (int)((float)fDamageEffectValue * BuffDebuffList[i].m_classHero.m_fAddAttHeal);
            }
        }
        return (int)fDamageEffectValue + nTypeAddValue;
    }

    /// <summary>
    /// Returns true when at least one AT01 or AT04 entry was collected into the attack-buff list.
    /// </summary>
    public bool CheckUseBuffList(List<BuffDebuffClass> BuffDebuffList)
    {
        bool bCheck = false;
        m_AttackBuffList.Clear();
        for (int i = 0; i < BuffDebuffList.Count; ++i)
        {
            if (BuffDebuffList[i].m_classSkill.m_sSkillType == "AT01" || BuffDebuffList[i].m_classSkill.m_sSkillType == "AT04")
            {
                m_AttackBuffList.Add(BuffDebuffList[i]);
                bCheck = true;
            }
            else if (BuffDebuffList[i].m_classSkill.m_sSkillType == "AC04")
            {
                // Each call adds the AC04 delay to the puzzle's fFirstDelayTime without resetting
                // it, so calling twice with the same list adds the delay twice.
                mg_puzzle_cross.instance.fFirstDelayTime += SkillManager.instance.GetTypeNormalValue(BuffDebuffList[i].m_classSkill);
            }
        }
        return bCheck;
    }

    /// <summary>
    /// Adds up AC05 reductions using AC05_Probability, with no hero bonus; an empty list gives 0.
    /// </summary>
    public int GetEnemyATKDec(List<BuffDebuffClass> BuffDebuffList, HeroClass enemy)
    {
        float fDamageEffectValue = 0;
        for (int i = 0; i < BuffDebuffList.Count; ++i)
        {
            if (BuffDebuffList[i].m_classSkill.m_sSkillType == "AC05")
            {
                if (BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption > 0)
                {
                    int num = SkillManager.instance.GetSkillOpt(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption, null, enemy);
                    fDamageEffectValue += num * ((float)BuffDebuffList[i].m_classSkill.m_nSkillEffectValue / SkillManager.instance.AC05_Probability);
                }
                else
                {
                    fDamageEffectValue += BuffDebuffList[i].m_classSkill.m_nSkillEffectValue;
                }
            }
        }
        return (int)fDamageEffectValue;
    }

    /// <summary>
    /// Same as GetEnemyATKDec, but for AC03 entries divided by AC03_Probability.
    /// </summary>
    public int GetEnemyDEFDec(List<BuffDebuffClass> BuffDebuffList, HeroClass enemy)
    {
        float fDamageEffectValue = 0;
        for (int i = 0; i < BuffDebuffList.Count; ++i)
        {
            if (BuffDebuffList[i].m_classSkill.m_sSkillType == "AC03")
            {
                if (BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption > 0)
                {
                    int num = SkillManager.instance.GetSkillOpt(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption, null, enemy);
                    fDamageEffectValue += num * ((float)BuffDebuffList[i].m_classSkill.m_nSkillEffectValue / SkillManager.instance.AC03_Probability);
                }
                else
                {
                    fDamageEffectValue += BuffDebuffList[i].m_classSkill.m_nSkillEffectValue;
                }
            }
        }
        return (int)fDamageEffectValue;
    }

    /// <summary>
    /// Sums AT02 values, passing both the caster hero and the enemy to GetSkillOpt and dividing by
    /// AT02_Probability. A zero or negative option adds the raw effect value instead.
    /// </summary>
    public int CheckHPDECDuff(List<BuffDebuffClass> BuffDebuffList, HeroClass enemy)
    {
        float fDamageEffectValue = 0;
        for (int i = 0; i < BuffDebuffList.Count; ++i)
        {
            if (BuffDebuffList[i].m_classSkill.m_sSkillType == "AT02")
            {
                if (BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption > 0)
                {
                    int num = SkillManager.instance.GetSkillOpt(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption, BuffDebuffList[i].m_classHero, enemy);
                    fDamageEffectValue += num * ((float)BuffDebuffList[i].m_classSkill.m_nSkillEffectValue / SkillManager.instance.AT02_Probability);
                }
                else
                {
                    fDamageEffectValue += BuffDebuffList[i].m_classSkill.m_nSkillEffectValue;
                }
            }
        }
        return (int)fDamageEffectValue;
    }

    /// <summary>
    /// Each AT10 entry adds its hero's GetHeroATK, read at call time, times effect value over
    /// AT10_Probability. The result therefore follows the hero's current attack, not the attack
    /// when the debuff was applied.
    /// </summary>
    public int CheckAT10Debuff(List<BuffDebuffClass> BuffDebuffList, HeroClass enemy)
    {
        float fDamageEffectValue = 0;
        for (int i = 0; i < BuffDebuffList.Count; ++i)
        {
            if (BuffDebuffList[i].m_classSkill.m_sSkillType == "AT10")
            {
                fDamageEffectValue += BuffDebuffList[i].m_classHero.GetHeroATK() * ((float)BuffDebuffList[i].m_classSkill.m_nSkillEffectValue / SkillManager.instance.AT10_Probability);
            }
        }
        return (int)fDamageEffectValue;
    }
}
