/*
 * Plain data holders with public fields and no methods: GameData gathers one game's state,
 * including a list of EnemyInfo records, and EnemyInfo holds one enemy's index, turn, HP and
 * position.
 */
using System.Collections.Generic;

/// <summary>
/// 게임 데이터
/// </summary>
public class GameData
{
    public string m_strGameState;
    public int m_nStageNB;
    public bool m_bFeverMode;
    public int m_nFeverAtt;
    public int m_nGetRune;
    public int m_nGetGold;

    public int m_nTutoStep;

    /// <summary>
    /// None of these lists is created here, so each stays null until assigned.
    /// </summary>
    public List<EnemyInfo> m_EnemyInfo;
    public List<EnemyDebuffList> m_EnemyDebuffInfo;
    public int m_nPlayerHP;
    /// <summary>
    /// Player buffs use the same EnemyDebuffList type as enemy debuffs.
    /// </summary>
    public List<EnemyDebuffList> m_PlayerBuffInfo;
    public List<PartySkillInfo> m_PartySkillInfo;

    public bool m_bAT14TurnPass;
    public float m_fAT14TurnPassVal;
    public bool m_bAT17TurnAtt;
    public int m_nAT17TurnAttOpt;
    public float m_fAT17TurnAttVal;
}

/// <summary>
/// 적 정보 
/// </summary>
public class EnemyInfo
{
    public int m_nEnemyIndex;
    public int m_nEnemyCurrentTurn;
    public int m_nEnemyCurrentHP;

    /// <summary>
    /// The position is kept as three separate floats.
    /// </summary>
    public float m_fEnemyPosX;
    public float m_fEnemyPosY;
    public float m_fEnemyPosZ;
}
