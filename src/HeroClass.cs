/*
 * Holds one hero's or enemy's stats as public fields, covering both stored hero data and
 * battle-time counters. HeroInit clears most stored fields, SetHero overwrites a chosen subset
 * from another instance in place, and Copy returns a shallow clone of every field. The HP, ATK and
 * recovery getters add the m_nAdd* bonuses for heroes, while the enemy getters return base values
 * only. The sample methods at the end write only the fields they name, so anything they skip keeps
 * its value from earlier calls.
 */
using UnityEngine;

public class HeroClass
{
	/// <summary>
	/// This field is a long, wider than the int m_nHeroSQ. The five socket slots below use the same
	/// long width, while the evolution slots are int.
	/// </summary>
	public long m_nMyHeroSQ						= 0;
	public int m_nHeroSQ						= 0;
	public string m_sHeroID 					;
	public int m_nLV							= 0;
	public int m_nMaxLV							= 0;
	public int m_nCurrentExp					= 0;
	public int m_nMaxExp						= 0;
	// TB_USER_HERO에 컬럼 추가
	public int m_nMaxSocket						= 0;
	public int m_nUseSocketHero					= 0;
	public long m_nSocket1_HeroSQ				= 0;
	public long m_nSocket2_HeroSQ				= 0;
	public long m_nSocket3_HeroSQ				= 0;
	public long m_nSocket4_HeroSQ				= 0;
	public long m_nSocket5_HeroSQ				= 0;
	public int m_nSellCost						= 0;
	/// <summary>
	/// GetHeroHP adds this bonus to m_nHP. m_nAddATK and m_nAddRecup work the same way for
	/// GetHeroATK and GetHeroREC, and the enemy getters ignore all three.
	/// </summary>
	public int m_nAddHP							= 0;
	public int m_nAddATK						= 0;
	public int m_nAddRecup						= 0;
	public int m_nSkillLV						= 0;
	/// <summary>
	/// m_sFriendType, m_sFriendName, m_sMemCD and m_nUserLevel start as empty or zero and SetHero
	/// copies them, but HeroInit does not reset them, so a reused instance keeps them through
	/// HeroInit.
	/// </summary>
	public string m_sFriendType 				= string.Empty;
	public bool m_bNewHero						= false;	
	public bool m_bBongIn						= false;	
	public string m_sFriendName 				= string.Empty;
	public string m_sMemCD						= string.Empty;
	public int m_nUserLevel						= 0;		
	
	//  TB_HERO_MASTER
	public string m_sHeroCurrStatus;
	public int m_nHeroNameSQ					= 0;
	public int m_nSeachNum						= 0;
	/// <summary>
	/// HeroInit leaves the name untouched while SetHero copies it, so after HeroInit the previous
	/// name remains.
	/// </summary>
	public string m_sHeroName					= string.Empty;
	public string m_sAtt;
	public int m_nClassLV						= 0;
	public string m_sTribeType;
	public string m_sTendencyType;
	public int m_nCost							= 0;
	public int m_nContentSQ						= 0;
	public int m_nSkillIndex					= 0;
	public int m_nLeaderSkillIndex				= 0;
	public string m_sLvUpTypeNo;
	/// <summary>
	/// This is the base HP: GetHeroHP adds m_nAddHP to it, and GetEnemyHP returns it alone.
	/// </summary>
	public int m_nHP							= 0;
	public int m_nATK							= 0;
	public int m_nRecup							= 0;
	/// <summary>
	/// Only GetEnemyDEF reads this, with no bonus added. The sample heroes set 0 and TestEnemy2
	/// sets 50.
	/// </summary>
	public int m_nDEF							= 0;
	public int m_nLvUpMixExp					= 0;
	public int m_nLvUpMixCost					= 0;
	// 진화 시리얼 그룹(여러개)
	public int m_nEvolution1_HeroSQ				= 0;
	public int m_nEvolution2_HeroSQ				= 0;
	public int m_nEvolution3_HeroSQ				= 0;
	public int m_nEvolution4_HeroSQ				= 0;
	public int m_nEvolution5_HeroSQ				= 0;
	public int m_nEvolutionSQ					= 0;
	public string m_sSex;
	/// <summary>
	/// The sample enemies set this to the same starting count as m_nEnemyCurrentATKTurn. HeroInit
	/// zeroes only this field of the pair, and SetHero copies only this one.
	/// </summary>
	public int m_nEnemyATKTurn					= 0;
	public string m_sEnemySizeType;
	public string m_sAtlasName;
	public int m_nEvolutionCost					= 0;
	
	/// <summary>
	/// CreateGM sets m_UnkownStep to 2; HeroInit zeroes it and SetHero copies it.
	/// </summary>
	public int m_UnkownStep						= 0;
	public int m_nEnchatCost					= 0;

	// sub
	public bool m_bLeader						= false;	
	public int m_nParty							= 0;		
	public int m_nCurrentSkillTurn				= 0;		
	public int m_nSkillUseTurn					= 0;
	public int m_nCurrentATK					= 0;	
	public int m_nComboCount					= 0;
	public string m_sThumbnailAtlas				;
	
	public bool m_bEnemyDie						= false;
	/// <summary>
	/// This is a long, unlike the int m_nHP that GetEnemyHP returns, so it can hold values beyond
	/// int range. No method in this class writes it.
	/// </summary>
	public long m_nCurrentEnemyHP				= 0;
	public bool m_bAllAttack					= false;
	public int m_nEnemyCurrentATKTurn			= 0;

	// 동료 용병에 j쓰임
	public int m_nHelpCount						= 0;
	public float m_fAddAttHeal					= 0f;
	public int m_nAddSkillTurn					= 0;
	public int m_nAddContinueTurn				= 0;
	public int m_nStageNo						= 0;
	public string m_sDropYN;

	/// <summary>
	/// This group lies outside both HeroInit and SetHero, so only Copy moves it between instances.
	/// </summary>
	public int m_nTMP_SQ						= 0;
	public int m_nDropGold						= 0;
	public int m_nDefaultHP						= 0;
	public int m_nDefaultATK					= 0;
	public int m_nDefaultRecup					= 0;
	
	public int m_nDefaultMaxHP					= 0;
	public int m_nDefaultMaxATK					= 0;
	public int m_nDefaultMaxRecup				= 0;

	/// <summary>
	/// Resets stored stats, sockets, evolution slots, m_bLeader, m_nParty, m_nStageNo and
	/// m_sDropYN; strings become string.Empty rather than null. It leaves these fields as they
	/// were: m_sHeroName, m_sHeroCurrStatus, m_sThumbnailAtlas, the friend fields, m_nUserLevel,
	/// battle counters such as m_nComboCount and m_nCurrentEnemyHP, the helper fields from
	/// m_nHelpCount on, and the m_nTMP_SQ, m_nDropGold and m_nDefault* group.
	/// </summary>
	public void HeroInit()
	{
		m_nMyHeroSQ						= 0;
		m_nHeroSQ						= 0;
		m_sHeroID 						= string.Empty;
		m_nLV							= 0;
		m_nMaxLV						= 0;
		m_nCurrentExp					= 0;
		m_nMaxExp						= 0;
	
		m_nMaxSocket					= 0;
		m_nUseSocketHero				= 0;
		m_nSocket1_HeroSQ				= 0;
		m_nSocket2_HeroSQ				= 0;
		m_nSocket3_HeroSQ				= 0;
		m_nSocket4_HeroSQ				= 0;
		m_nSocket5_HeroSQ				= 0;
		m_nSellCost						= 0;
		m_nAddHP						= 0;
		m_nAddATK						= 0;
		m_nAddRecup						= 0;
		m_nSkillLV						= 0;
		m_bNewHero						= false;	
		m_bBongIn						= false;	
		m_nHeroNameSQ					= 0;
		m_nSeachNum						= 0;
		m_sAtt							= string.Empty;
		m_nClassLV						= 0;
		m_sTribeType					= string.Empty;
		m_sTendencyType 				= string.Empty;
		m_nCost							= 0;
		m_nContentSQ					= 0;
		m_nSkillIndex					= 0;
		m_nLeaderSkillIndex				= 0;
		m_sLvUpTypeNo					= string.Empty;
		m_nHP							= 0;
		m_nATK							= 0;
		m_nRecup						= 0;
		m_nDEF							= 0;
		m_nLvUpMixExp					= 0;
		m_nLvUpMixCost					= 0;
		m_nEvolution1_HeroSQ			= 0;
		m_nEvolution2_HeroSQ			= 0;
		m_nEvolution3_HeroSQ			= 0;
		m_nEvolution4_HeroSQ			= 0;
		m_nEvolution5_HeroSQ			= 0;
		m_nEvolutionSQ					= 0;
		m_sSex							= string.Empty;
		m_nEnemyATKTurn					= 0;
		m_sEnemySizeType				= string.Empty;
		m_sAtlasName					= string.Empty;
		m_nEvolutionCost				= 0;

		m_UnkownStep					= 0;
		m_nEnchatCost					= 0;
		m_bLeader						= false;	
		m_nParty						= 0;		
		m_nStageNo						= 0;
		m_sDropYN						= string.Empty;
	}
	
	/// <summary>
	/// MemberwiseClone makes a shallow copy of every field, including those HeroInit and SetHero
	/// skip. All fields are value types or strings, so assigning a field on either object later
	/// does not show in the other. The result is typed object, so callers cast it back to
	/// HeroClass.
	/// </summary>
	public object Copy()
	{
		return MemberwiseClone();
	}
	
	/// <summary>
	/// Overwrites this instance in place, so every holder of this reference sees the new values;
	/// Copy, by contrast, makes a new object. A null hero throws NullReferenceException. Fields not
	/// copied keep their old values: m_sHeroCurrStatus, m_sThumbnailAtlas, the turn, combo, attack
	/// and enemy-state counters, m_fAddAttHeal, m_nAddSkillTurn, m_nAddContinueTurn, m_nTMP_SQ,
	/// m_nDropGold and the m_nDefault* fields.
	/// </summary>
	public void SetHero(HeroClass hero)
	{
		m_nMyHeroSQ						= hero.m_nMyHeroSQ;
		m_nHeroSQ						= hero.m_nHeroSQ;
		m_sHeroID 						= hero.m_sHeroID;
		m_nLV							= hero.m_nLV;
		m_nMaxLV						= hero.m_nMaxLV;
		m_nCurrentExp					= hero.m_nCurrentExp;
		m_nMaxExp						= hero.m_nMaxExp;
	
		m_nMaxSocket					= hero.m_nMaxSocket;
		m_nUseSocketHero				= hero.m_nUseSocketHero;
		m_nSocket1_HeroSQ				= hero.m_nSocket1_HeroSQ;
		m_nSocket2_HeroSQ				= hero.m_nSocket2_HeroSQ;
		m_nSocket3_HeroSQ				= hero.m_nSocket3_HeroSQ;
		m_nSocket4_HeroSQ				= hero.m_nSocket4_HeroSQ;
		m_nSocket5_HeroSQ				= hero.m_nSocket5_HeroSQ;
		m_nSellCost						= hero.m_nSellCost;
		m_nAddHP						= hero.m_nAddHP;
		m_nAddATK						= hero.m_nAddATK;
		m_nAddRecup						= hero.m_nAddRecup;
		m_nSkillLV						= hero.m_nSkillLV;
		m_bNewHero						= hero.m_bNewHero;	
		m_bBongIn						= hero.m_bBongIn;	
		m_nHeroNameSQ					= hero.m_nHeroNameSQ;
		m_nSeachNum						= hero.m_nSeachNum;
		m_sHeroName						= hero.m_sHeroName;
		m_sAtt							= hero.m_sAtt;
		m_nClassLV						= hero.m_nClassLV;
		m_sTribeType					= hero.m_sTribeType;
		m_sTendencyType 				= hero.m_sTendencyType;
		m_nCost							= hero.m_nCost;
		m_nContentSQ					= hero.m_nContentSQ;
		m_nSkillIndex					= hero.m_nSkillIndex;
		m_nLeaderSkillIndex				= hero.m_nLeaderSkillIndex;
		m_sLvUpTypeNo					= hero.m_sLvUpTypeNo;
		m_nHP							= hero.m_nHP;
		m_nATK							= hero.m_nATK;
		m_nRecup						= hero.m_nRecup;
		m_nDEF							= hero.m_nDEF;
		m_nLvUpMixExp					= hero.m_nLvUpMixExp;
		m_nLvUpMixCost					= hero.m_nLvUpMixCost;
		m_nEvolution1_HeroSQ			= hero.m_nEvolution1_HeroSQ;
		m_nEvolution2_HeroSQ			= hero.m_nEvolution2_HeroSQ;
		m_nEvolution3_HeroSQ			= hero.m_nEvolution3_HeroSQ;
		m_nEvolution4_HeroSQ			= hero.m_nEvolution4_HeroSQ;
		m_nEvolution5_HeroSQ			= hero.m_nEvolution5_HeroSQ;
		m_nEvolutionSQ					= hero.m_nEvolutionSQ;
		m_sSex							= hero.m_sSex;
		m_nEnemyATKTurn					= hero.m_nEnemyATKTurn;
		m_sEnemySizeType				= hero.m_sEnemySizeType;
		m_sAtlasName					= hero.m_sAtlasName;
		m_nEvolutionCost				= hero.m_nEvolutionCost;

		m_UnkownStep					= hero.m_UnkownStep;
		m_nEnchatCost					= hero.m_nEnchatCost;
		m_bLeader						= hero.m_bLeader;	
		m_nParty						= hero.m_nParty;	

		m_nHelpCount					= hero.m_nHelpCount;
		m_sFriendType					= hero.m_sFriendType;
		m_sFriendName					= hero.m_sFriendName;
		m_nUserLevel					= hero.m_nUserLevel;
		m_sMemCD						= hero.m_sMemCD;
		
		m_nStageNo						= hero.m_nStageNo;
		m_sDropYN						= hero.m_sDropYN;
	}	

	/// <summary>
	/// Adds base and bonus: with m_nHP 100 and m_nAddHP 20 the result is 120. GetHeroREC and
	/// GetHeroATK below use the same sum.
	/// </summary>
	public int GetHeroHP()
	{
		return m_nHP + m_nAddHP;
	}
	
	public int GetHeroREC()
	{
		return m_nRecup + m_nAddRecup;
	}	
	
	public int GetHeroATK()
	{
		return m_nATK + m_nAddATK;
	}
	
	/// <summary>
	/// The three enemy getters skip the m_nAdd* bonuses; after TestEnemy2 they return DEF 50, HP
	/// 900 and ATK 50.
	/// </summary>
	public int GetEnemyDEF()
	{
		return m_nDEF;
	}
	
	public int GetEnemyHP()
	{
		return m_nHP;
	}	
	
	public int GetEnemyATK()
	{
		return m_nATK;
	}
	
	//////////////////////////////////////////////
	////////////// TEST //////////////////////////
	//////////////////////////////////////////////
	public void CreateGM()
	{
		m_sHeroID			= "walnut";
		m_sAtt				= "G";
		m_UnkownStep		= 2;
	}

	/// <summary>
	/// Fills a sample leader hero. Unlike HeroInit it also zeroes the battle counters (skill turn,
	/// current ATK, combo and enemy flags). It leaves the socket slots, evolution slots,
	/// m_UnkownStep, m_nEnchatCost, m_bLeader and m_nParty unchanged. TestMerce1 and TestInven1 to
	/// TestInven4 write this same set of fields with other values.
	/// </summary>
	public void TestLeader()
	{
		m_nMyHeroSQ			= 1;
		m_nHeroSQ			= 1;
		m_sHeroID 			= "F_dragon_01_T4";
		m_nLV				= 1;
		m_nMaxLV			= 5;
		m_nCurrentExp		= 0;
		m_nMaxExp			= 0;
	
		m_nMaxSocket		= 0;
		m_nUseSocketHero	= 0;
		m_nSellCost			= 0;
		m_nAddHP			= 0;
		m_nAddATK			= 0;
		m_nAddRecup			= 0;
		m_nSkillLV			= 1;
		m_bNewHero			= false;	
		m_bBongIn			= false;	
		m_nHeroNameSQ		= 100141;
		m_nSeachNum			= 0;
		m_sAtt				= "F";
		m_nClassLV			= 0;
		m_sTribeType		= "1";
		m_sTendencyType 	= "ATK";
		m_nCost				= 100;
		m_nContentSQ		= 0;
		m_nSkillIndex		= 2;
		m_nLeaderSkillIndex	= 61;
		m_sLvUpTypeNo		= string.Empty;
		m_nHP				= 100;
		m_nATK				= 50;
		m_nRecup			= 100;
		m_nDEF				= 0;
		m_nLvUpMixExp		= 0;
		m_nLvUpMixCost		= 0;
		m_nEvolutionSQ		= 0;
		m_sSex				= string.Empty;
		m_nEnemyATKTurn		= 0;
		m_sEnemySizeType	= string.Empty;
		m_sAtlasName		= "F_dragon";
		m_nEvolutionCost	= 0;

		m_nCurrentSkillTurn	= 0;		
		m_nCurrentATK		= 0;	
		m_nComboCount		= 0;
		m_bEnemyDie			= false;
		m_bAllAttack		= false;
		m_nEnemyCurrentATKTurn	= 0;
	}
	
	/// <summary>
	/// Writes the same fields as TestLeader. Only the ids, skill indexes, m_sAtt, m_sAtlasName and
	/// m_nATK differ; ATK is 85 here.
	/// </summary>
	public void TestMerce1()
	{
		m_nMyHeroSQ			= 6;
		m_nHeroSQ			= 6;
		m_sHeroID 			= "D_kerberos_01_T4";
		m_nLV				= 1;
		m_nMaxLV			= 5;
		m_nCurrentExp		= 0;
		m_nMaxExp			= 0;
	
		m_nMaxSocket		= 0;
		m_nUseSocketHero	= 0;
		m_nSellCost			= 0;
		m_nAddHP			= 0;
		m_nAddATK			= 0;
		m_nAddRecup			= 0;
		m_nSkillLV			= 1;
		m_bNewHero			= false;	
		m_bBongIn			= false;	
		m_nHeroNameSQ		= 100134;
		m_nSeachNum			= 0;
		m_sAtt				= "D";
		m_nClassLV			= 0;
		m_nSkillIndex		= 3;
		m_nLeaderSkillIndex	= 69;
		m_nCost				= 100;
		m_nContentSQ		= 0;
		m_sTribeType		= "1";
		m_sTendencyType		= "ATK";
		m_sLvUpTypeNo		= string.Empty;
		m_nHP				= 100;
		m_nATK				= 85;
		m_nRecup			= 100;
		m_nDEF				= 0;
		m_nLvUpMixExp		= 0;
		m_nLvUpMixCost		= 0;
		m_nEvolutionSQ		= 0;
		m_sSex				= string.Empty;
		m_nEnemyATKTurn		= 0;
		m_sEnemySizeType	= string.Empty;
		m_sAtlasName		= "D_kerberos";
		m_nEvolutionCost	= 0;

		m_nCurrentSkillTurn	= 0;		
		m_nCurrentATK		= 0;	
		m_nComboCount		= 0;
		m_bEnemyDie			= false;
		m_bAllAttack		= false;
		m_nEnemyCurrentATKTurn	= 0;
	}
	
	public void TestInven1()
	{
		m_nMyHeroSQ			= 2;
		m_nHeroSQ			= 2;
		m_sHeroID 			= "W_fighter_01_T3";
		m_nLV				= 1;
		m_nMaxLV			= 5;
		m_nCurrentExp		= 0;
		m_nMaxExp			= 0;
	
		m_nMaxSocket		= 0;
		m_nUseSocketHero	= 0;
		m_nSellCost			= 0;
		m_nAddHP			= 0;
		m_nAddATK			= 0;
		m_nAddRecup			= 0;
		m_nSkillLV			= 1;
		m_bNewHero			= false;	
		m_bBongIn			= false;	
		m_nHeroNameSQ		= 100126;
		m_nSeachNum			= 0;
		m_sAtt				= "W";
		m_nClassLV			= 0;
		m_nSkillIndex		= 12;
		m_nLeaderSkillIndex	= 62;
		m_nCost				= 100;
		m_nContentSQ		= 0;
		m_sTribeType		= "1";
		m_sTendencyType		= "ATK";
		m_sLvUpTypeNo		= string.Empty;
		m_nHP				= 100;
		m_nATK				= 45;
		m_nRecup			= 100;
		m_nDEF				= 0;
		m_nLvUpMixExp		= 0;
		m_nLvUpMixCost		= 0;
		m_nEvolutionSQ		= 0;
		m_sSex				= string.Empty;
		m_nEnemyATKTurn		= 0;
		m_sEnemySizeType	= string.Empty;
		m_sAtlasName		= "W_fighter";
		m_nEvolutionCost	= 0;

		m_nCurrentSkillTurn	= 0;		
		m_nCurrentATK		= 0;	
		m_nComboCount		= 0;
		m_bEnemyDie			= false;
		m_bAllAttack		= false;
		m_nEnemyCurrentATKTurn	= 0;
	}
		
	public void TestInven2()
	{
		m_nMyHeroSQ			= 3;
		m_nHeroSQ			= 3;
		m_sHeroID 			= "T_pixie_01_T4";
		m_nLV				= 1;
		m_nMaxLV			= 5;
		m_nCurrentExp		= 0;
		m_nMaxExp			= 0;
	
		m_nMaxSocket		= 0;
		m_nUseSocketHero	= 0;
		m_nSellCost			= 0;
		m_nAddHP			= 0;
		m_nAddATK			= 0;
		m_nAddRecup			= 0;
		m_nSkillLV			= 1;
		m_bNewHero			= false;	
		m_bBongIn			= false;	
		m_nHeroNameSQ		= 100151;
		m_nSeachNum			= 0;
		m_sAtt				= "T";
		m_nClassLV			= 0;
		m_nSkillIndex		= 14;
		m_nLeaderSkillIndex	= 64;
		m_nCost				= 100;
		m_nContentSQ		= 0;
		m_sTribeType		= "1";
		m_sTendencyType		= "ATK";
		m_sLvUpTypeNo		= string.Empty;
		m_nHP				= 100;
		m_nATK				= 55;
		m_nRecup			= 100;
		m_nDEF				= 0;
		m_nLvUpMixExp		= 0;
		m_nLvUpMixCost		= 0;
		m_nEvolutionSQ		= 0;
		m_sSex				= string.Empty;
		m_nEnemyATKTurn		= 0;
		m_sEnemySizeType	= string.Empty;
		m_sAtlasName		= "T_pixie";
		m_nEvolutionCost	= 0;

		m_nCurrentSkillTurn	= 0;		
		m_nCurrentATK		= 0;	
		m_nComboCount		= 0;
		m_bEnemyDie			= false;
		m_bAllAttack		= false;
		m_nEnemyCurrentATKTurn	= 0;
	}
	
	public void TestInven3()
	{
		m_nMyHeroSQ			= 4;
		m_nHeroSQ			= 4;
		m_sHeroID 			= "L_pixie_01_T4";
		m_nLV				= 1;
		m_nMaxLV			= 5;
		m_nCurrentExp		= 0;
		m_nMaxExp			= 0;
	
		m_nMaxSocket		= 0;
		m_nUseSocketHero	= 0;
		m_nSellCost			= 0;
		m_nAddHP			= 0;
		m_nAddATK			= 0;
		m_nAddRecup			= 0;
		m_nSkillLV			= 1;
		m_bNewHero			= false;	
		m_bBongIn			= false;	
		m_nHeroNameSQ		= 100117;
		m_nSeachNum			= 0;
		m_sAtt				= "L";
		m_nClassLV			= 0;
		m_nSkillIndex		= 21;
		m_nLeaderSkillIndex	= 66;
		m_nCost				= 100;
		m_nContentSQ		= 0;
		m_sTribeType		= "1";
		m_sTendencyType		= "ATK";
		m_sLvUpTypeNo		= string.Empty;
		m_nHP				= 100;
		m_nATK				= 90;
		m_nRecup			= 100;
		m_nDEF				= 0;
		m_nLvUpMixExp		= 0;
		m_nLvUpMixCost		= 0;
		m_nEvolutionSQ		= 0;
		m_sSex				= string.Empty;
		m_nEnemyATKTurn		= 0;
		m_sEnemySizeType	= string.Empty;
		m_sAtlasName		= "L_pixie";
		m_nEvolutionCost	= 0;

		m_nCurrentSkillTurn	= 0;		
		m_nCurrentATK		= 0;	
		m_nComboCount		= 0;
		m_bEnemyDie			= false;
		m_bAllAttack		= false;
		m_nEnemyCurrentATKTurn	= 0;
	}
	
	/// <summary>
	/// Shares m_nHeroSQ 4 and m_sHeroID with TestInven3 but has m_nMyHeroSQ 5, giving a second
	/// instance of the same hero entry. It also leaves m_nHeroNameSQ at 0 and uses ATK 80 instead
	/// of 90.
	/// </summary>
	public void TestInven4()
	{
		m_nMyHeroSQ			= 5;
		m_nHeroSQ			= 4;
		m_sHeroID 			= "L_pixie_01_T4";
		m_nLV				= 1;
		m_nMaxLV			= 5;
		m_nCurrentExp		= 0;
		m_nMaxExp			= 0;
	
		m_nMaxSocket		= 0;
		m_nUseSocketHero	= 0;
		m_nSellCost			= 0;
		m_nAddHP			= 0;
		m_nAddATK			= 0;
		m_nAddRecup			= 0;
		m_nSkillLV			= 1;
		m_bNewHero			= false;	
		m_bBongIn			= false;	
		m_nHeroNameSQ		= 0;
		m_nSeachNum			= 0;
		m_sAtt				= "L";
		m_nClassLV			= 0;
		m_nSkillIndex		= 20;
		m_nLeaderSkillIndex	= 61;
		m_nCost				= 100;
		m_nContentSQ		= 0;
		m_sTribeType		= "1";
		m_sTendencyType		= "ATK";
		m_sLvUpTypeNo		= string.Empty;
		m_nHP				= 100;
		m_nATK				= 80;
		m_nRecup			= 100;
		m_nDEF				= 0;
		m_nLvUpMixExp		= 0;
		m_nLvUpMixCost		= 0;
		m_nEvolutionSQ		= 0;
		m_sSex				= string.Empty;
		m_nEnemyATKTurn		= 0;
		m_sEnemySizeType	= string.Empty;
		m_sAtlasName		= "L_pixie";
		m_nEvolutionCost	= 0;

		m_nCurrentSkillTurn	= 0;		
		m_nCurrentATK		= 0;	
		m_nComboCount		= 0;
		m_bEnemyDie			= false;
		m_bAllAttack		= false;
		m_nEnemyCurrentATKTurn	= 0;
	}
			
	/// <summary>
	/// Sample enemy. It does not set m_nMyHeroSQ, so that field keeps its earlier value. m_nHP 800
	/// and m_nDEF 0 feed the enemy getters, and m_sEnemySizeType T4 matches the suffix of
	/// m_sHeroID.
	/// </summary>
	public void TestEnemy1()
	{
		m_nHeroSQ			= 1;
		m_sHeroID 			= "F_dragon_01_T4";
		m_nLV				= 1;
		m_nMaxLV			= 5;
		m_nCurrentExp		= 0;
		m_nMaxExp			= 0;
	
		m_nMaxSocket		= 0;
		m_nUseSocketHero	= 0;
		m_nSellCost			= 0;
		m_nAddHP			= 0;
		m_nAddATK			= 0;
		m_nAddRecup			= 0;
		m_nSkillLV			= 1;
		m_bNewHero			= false;	
		m_bBongIn			= false;	
		m_nHeroNameSQ		= 100141;
		m_nSeachNum			= 0;
		m_sAtt				= "F";
		m_nClassLV			= 0;
		m_sTribeType		= "1";
		m_sTendencyType		= "ATK";
		m_nCost				= 100;
		m_nContentSQ		= 0;
		m_nSkillIndex		= 10;
		m_nLeaderSkillIndex	= 62;
		m_sLvUpTypeNo		= string.Empty;
		m_nHP				= 800;
		m_nATK				= 35;
		m_nRecup			= 100;
		m_nDEF				= 0;
		m_nLvUpMixExp		= 0;
		m_nLvUpMixCost		= 0;
		m_nEvolutionSQ		= 0;
		m_sSex				= string.Empty;
		m_sAtlasName		= "F_dragon";
		m_nEvolutionCost	= 0;

		m_nCurrentSkillTurn	= 0;		
		m_nCurrentATK		= 0;	
		m_nComboCount		= 0;
		m_bEnemyDie			= false;
		m_bAllAttack		= false;
		// The assignment runs right to left, so m_nEnemyATKTurn becomes 3 and the current counter
		// starts at that same value.
		m_nEnemyCurrentATKTurn	= m_nEnemyATKTurn = 3;
		m_sEnemySizeType	= "T4";
	}

	/// <summary>
	/// Uses the same m_nHeroSQ 30 and m_nHeroNameSQ 100128 as TestEnemy3 but a different m_sHeroID.
	/// It is the only sample with nonzero DEF (50).
	/// </summary>
	public void TestEnemy2()
	{
		m_nHeroSQ			= 30;
		
		m_sHeroID 			= "T_pixie_02_T3";
		m_nLV				= 1;
		m_nMaxLV			= 5;
		m_nCurrentExp		= 0;
		m_nMaxExp			= 0;
	
		m_nMaxSocket		= 0;
		m_nUseSocketHero	= 0;
		m_nSellCost			= 0;
		m_nAddHP			= 0;
		m_nAddATK			= 0;
		m_nAddRecup			= 0;
		m_nSkillLV			= 1;
		m_bNewHero			= false;	
		m_bBongIn			= false;	
		m_nHeroNameSQ		= 100128;
		m_nSeachNum			= 0;
		m_sAtt				= "T";
		m_nClassLV			= 0;
		m_sTribeType		= "1";
		m_sTendencyType		= "ATK";
		m_nCost				= 100;
		m_nContentSQ		= 0;
		m_nSkillIndex		= 10;
		m_nLeaderSkillIndex	= 62;
		m_sLvUpTypeNo		= string.Empty;
		m_nHP				= 900;
		m_nATK				= 50;
		m_nRecup			= 100;
		m_nDEF				= 50;
		m_nLvUpMixExp		= 0;
		m_nLvUpMixCost		= 0;
		m_nEvolutionSQ		= 0;
		m_sSex				= string.Empty;
		m_sAtlasName		= "T_pixie";
		m_nEvolutionCost	= 0;

		m_nCurrentSkillTurn	= 0;		
		m_nCurrentATK		= 0;	
		m_nComboCount		= 0;
		m_bEnemyDie			= false;
		m_bAllAttack		= false;
		m_nEnemyCurrentATKTurn	= m_nEnemyATKTurn = 3;
		m_sEnemySizeType	= "T3";
	}

	/// <summary>
	/// Sample enemy with HP 500, ATK 80, an attack-turn count of 4 and size T2.
	/// </summary>
	public void TestEnemy3()
	{
		m_nHeroSQ			= 30;
		m_sHeroID 			= "T_gods_03_T2";
		m_nLV				= 1;
		m_nMaxLV			= 5;
		m_nCurrentExp		= 0;
		m_nMaxExp			= 0;
	
		m_nMaxSocket		= 0;
		m_nUseSocketHero	= 0;
		m_nSellCost			= 0;
		m_nAddHP			= 0;
		m_nAddATK			= 0;
		m_nAddRecup			= 0;
		m_nSkillLV			= 1;
		m_bNewHero			= false;	
		m_bBongIn			= false;	
		m_nHeroNameSQ		= 100128;
		m_nSeachNum			= 0;
		m_sAtt				= "T";
		m_nClassLV			= 0;
		m_sTribeType		= "1";
		m_sTendencyType		= "ATK";
		m_nCost				= 100;
		m_nContentSQ		= 0;
		m_nSkillIndex		= 1;
		m_nLeaderSkillIndex	= 62;
		m_sLvUpTypeNo		= string.Empty;
		m_nHP				= 500;
		m_nATK				= 80;
		m_nRecup			= 100;
		m_nDEF				= 0;
		m_nLvUpMixExp		= 0;
		m_nLvUpMixCost		= 0;
		m_nEvolutionSQ		= 0;
		m_sSex				= string.Empty;
		m_sAtlasName		= "T_gods";
		m_nEvolutionCost	= 0;

		m_nCurrentSkillTurn	= 0;		
		m_nCurrentATK		= 0;	
		m_nComboCount		= 0;
		m_bEnemyDie			= false;
		m_bAllAttack		= false;
		m_nEnemyCurrentATKTurn	= m_nEnemyATKTurn = 4;
		m_sEnemySizeType	= "T2";
	}

	/// <summary>
	/// Sample enemy with HP 800, ATK 100, an attack-turn count of 5 and size T1. Across the four
	/// enemy samples the turn counts are 3, 3, 4 and 5.
	/// </summary>
	public void TestEnemy4()
	{
		m_nHeroSQ 				= 10;
		m_sHeroID 				= "F_dragon_05_T1";
		m_nLV					= 1;
		m_nMaxLV				= 5;
		m_nCurrentExp			= 0;
		m_nMaxExp				= 0;
	
		m_nMaxSocket			= 0;
		m_nUseSocketHero		= 0;
		m_nSellCost				= 0;
		m_nAddHP				= 0;
		m_nAddATK				= 0;
		m_nAddRecup				= 0;
		m_nSkillLV				= 1;
		m_bNewHero				= false;	
		m_bBongIn				= false;	
		m_nHeroNameSQ			= 100142;
		m_nSeachNum				= 0;
		m_sAtt					= "F";
		m_nClassLV				= 0;
		m_sTribeType			= "1";
		m_sTendencyType			= "ATK";
		m_nCost					= 100;
		m_nContentSQ			= 0;
		m_nSkillIndex			= 1;
		m_nLeaderSkillIndex		= 62;
		m_sLvUpTypeNo			= string.Empty;
		m_nHP					= 800;
		m_nATK					= 100;
		m_nRecup				= 100;
		m_nDEF					= 0;
		m_nLvUpMixExp			= 0;
		m_nLvUpMixCost			= 0;
		m_nEvolutionSQ			= 0;
		m_sSex					= string.Empty;
		m_sAtlasName			= "F_dragon";
		m_nEvolutionCost		= 0;

		m_nCurrentSkillTurn		= 0;		
		m_nCurrentATK			= 0;	
		m_nComboCount			= 0;
		m_bEnemyDie				= false;
		m_bAllAttack			= false;
		m_nEnemyCurrentATKTurn	= m_nEnemyATKTurn = 5;
		m_sEnemySizeType		= "T1";
	}
		
} // HeroClass
