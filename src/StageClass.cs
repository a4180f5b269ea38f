/*
 * Stage record with ids, boss flag, enemy count, gold amounts and a background name. SetStage and
 * the three test methods write only the stage number, boss flag and enemy count.
 */
using UnityEngine;

public class StageClass
{
	public int 	 m_nSTG_SQ				= 0;
	public int 	 m_nMIS_SQ				= 0;
	public int 	 m_nQST_SQ				= 0;
	public int 	 m_nStageNB				= 0;
	public string m_sBoss;	
	public int 	 m_nAppearEnemy			= 0;
	public int 	 m_nDropGold			= 0;
	public int 	 m_nKillGold			= 0;	
	public string m_sStageBG;
	/// <summary>
	/// Copies just three fields, so the ids, m_nDropGold, m_nKillGold and m_sStageBG keep their
	/// current values; a null stage throws NullReferenceException.
	/// </summary>
	public void SetStage(StageClass stage)
	{
		m_nStageNB = stage.m_nStageNB;
		m_sBoss = stage.m_sBoss;
		m_nAppearEnemy = stage.m_nAppearEnemy;
	}

	public void test1()
	{
		m_nStageNB = 1;
		m_sBoss = "N";
		m_nAppearEnemy = 5;
	}

	public void test2()
	{
		m_nStageNB = 2;
		m_sBoss = "N";
		m_nAppearEnemy = 3;
	}

	/// <summary>
	/// Of the samples, only this one sets the boss flag to "Y", and it pairs that with a single
	/// enemy; test1 and test2 use "N" with 5 and 3 enemies.
	/// </summary>
	public void test3()
	{
		m_nStageNB = 3;
		m_sBoss = "Y";
		m_nAppearEnemy = 1;
	}
}
