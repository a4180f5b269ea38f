/*
 * Declares plain data holders used across the game for bubbles, heroes, skills, evolution,
 * experience, dungeons and item drops. Hero records share a common base, with subclasses that add
 * box, battle or enemy state. Several types expose Clone through MemberwiseClone, which makes a
 * shallow copy: value fields are copied, while reference fields such as the SkillInfo members stay
 * shared with the source. The [Serializable] classes can appear as editable fields on Unity
 * components.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Xml.Serialization;


public class CommonData
{
}

[Serializable]
public class cMenuList
{
	public GameObject mMenu;		// 보여지는 메뉴 UI
}


[Serializable]
public class SBubbleCheck
{
	public int m_nX;		// 버블X
	public int m_nY;		// 버블Y
}

[Serializable]
public class SBubbleList
{
	public int	m_nAtt;			// 属性.
	public int	m_nStep;		// 현재 단계
}

[Serializable]
public class st_Bubble
{
	public int	 			mAttribute;			// 현재 버블타입
	public tk2dAnimatedSprite BubbleBaseImg;		// 버블을 가리기 위한 Pixel
	public UISprite  			BubbleImg;			// 버블 이미지
}

public class resultBurst
{
	/// <summary>
	/// BubbleCount is an untyped ArrayList, so its entries need a cast when read.
	/// </summary>
	public ArrayList			BubbleCount;		// 버블의 상세 정보 
	public int 					TotalCombo;			// 터진버블의 개수
}

public class BaseHeroInfo : ICloneable
{
	public int mServerID;	
	public int mKeyID;	
	public int mHeroID;			
	public string mName;		
	public string mSpriteName;	
	public float mThumbnail_X;	
	public float mThumbnail_Y;	

	public string mAttribute;		

	public int mMaxHP;			
	public int mAttackPower;	
	public int mDefencePower;	
	public int mHealPower;		
	public int mHP_EnchantPoint;
	public int mAttackPower_EnchantPoint;
	public int mDefencePower_EnchantPoint;
	public int mHealPower_EnchantPoint;
	public int mMaxLevel;		
	public int mCurrentLevel;	
	public int mRareLevel;		
	public int mDeckCost;		
	public int mEXPType;		
	public int mNowEXP;			
	public int mMaxEXP;			
	public int mTribeType;		
	public int mKillCost;		
	public int mSellCost;		
	public int mEvolutionCost;			
	public int mNormalSkillNum;			
	public int mNormalSkillLevel;		
	public SkillInfo mNormalSkillInfo;	
	public int mLeaderSkillNum;			
	public int mLeaderSkillLevel;		
	public SkillInfo mLeaderSkillIfo;	
	public int mMaxAttackTurn;

	#region ICloneabl member
	/// <summary>
	/// The clone gets its own copy of each number and string, but it shares the mNormalSkillInfo
	/// and mLeaderSkillIfo objects with the original. A change made through one is seen by both, so
	/// clone the skills separately when an independent copy is needed.
	/// </summary>
	public object Clone()
	{
		return this.MemberwiseClone();
	}
	#endregion
}

public class Illustrated : BaseHeroInfo
{
	public int mIllustrate;
}

public class BoxHeroInfo : BaseHeroInfo
{
	public int mDeckNum;		
}

/// <summary>
/// The battle subclasses add per-fight state, such as current HP and turn counters, on top of the
/// base record. Clone on them returns the same subclass, because MemberwiseClone copies the
/// object's runtime type.
/// </summary>
public class HeroInfoInBattle : BaseHeroInfo
{
	public int mDeckNum;			
	public int mNowHP;				
	public int mNowSkillTurn;		
	public int mCalDamage;
	public int mAttributeComboCount;
}

public class EnemyHeroInfoInBattle : BaseHeroInfo
{
	public int mNowHP;				
	public int mNowAttackTurn;		
	public int mCalDamage;			
	public int mHoldItemType;		
	public int mHoldItemID;			
	public int mHoldItemValue;		
	public int mHoldItemLevel;		
	public int mHoldItemHPEnchantPoint;
	public int mHoldItemAttackEnchantPoint;
	public int mHoldItemHealEnchantPoint;
}

public class HoldHeroInfo : BaseHeroInfo
{
}
public class SR_hero
{
	public int	HeroNum;
	public int	HeroLevel;
}

public class SkillInfo : ICloneable
{
	public int mSkillNum;		
	public int mSkillAttribute;	
	public int mSkillType;		// 스탭 스킬 0 이면 기존 스킬 1이면 변속			
	public float mSkillMultiples;	
	public int mSkillTurnCount;	// 스텝 스킬 1턴-3턴
	public int mContinueTime;	
	public int mSkillLevel;		// pk
	#region ICloneable member
	public object Clone()
	{
		return this.MemberwiseClone();
	}
	#endregion
}

public class EvolutionInfo : ICloneable
{
	public int	mHeroNum;		
	public int	mResultHeroNum;	
	public int	m1stSacrifice;	
	public int	m2ndSacrifice;	
	public int	m3rdSacrifice;	
	public int	m4thSacrifice;	
	public int	m5thSacrifice;	
	#region ICloneable member
	public object Clone()
	{
		return this.MemberwiseClone();
	}
	#endregion
}
public class EXPInfo : ICloneable
{
	public int mLevel;			// pk
	public int mMaxEXP;			
	public int mLevelUpMoney;	
	#region ICloneable member
	public object Clone()
	{
		return this.MemberwiseClone();
	}
	#endregion
}

public class TopDungeonInfo : DungeonInfo
{
	public bool mGameClear;		
	public int mEvent;			// pk
	public int mLowMissionCount;
}

public class SubDungeonInfo : DungeonInfo
{
	public int mParentID;					
	public bool mGameClear;					
	public bool mGameOpen;					
	public int mEvent;						
	public int mClearMoney;					
	public int mClearRune;					
	public int mPayMana;					
	public int mTotalStageNum;				
	public int mAttribute;					
	public string mHowPPobgi;				
	public string mNomalEnemyPPobgiList;	
	public string mSpecialEnemyPPobgiList;	
	public string mBossEnemyPPobgiList;		 

	/// <summary>
	/// Sets mParentID, mEvent and mAttribute to -1, unlike the counters and costs, which go to 0.
	/// The flags become false and the list strings become empty, so code testing for an unset value
	/// must check -1 for those three fields.
	/// </summary>
	public void Reset()
	{
		mParentID 					= -1;
		mGameClear 					= false;				
		mGameOpen 					= false;					
		mEvent 						= -1;							
		mClearMoney					= 0;					
		mClearRune 					= 0;					
		mPayMana 					= 0;					
		mTotalStageNum 				= 0;				
		mAttribute 					= -1;
		mHowPPobgi 					= string.Empty;				
		mNomalEnemyPPobgiList 		= string.Empty;	
		mSpecialEnemyPPobgiList 	= string.Empty;
		mBossEnemyPPobgiList 		= string.Empty;
	}

	#region ICloneable member
	/// <summary>
	/// Every field declared in this class is a value or a string, so this shallow copy does not
	/// share any of them with the source.
	/// </summary>
	public object Clone()
	{
		return this.MemberwiseClone();
	}
	#endregion

}

public class EnemyPPobgiInfo
{
	public int mHeroNum;		
	public int mHeroLevel;		
	public int mPPobgiChance;	
}

public class ReserveGetItemInfo
{
	public int mItemType;			
	public int mItemID;				
	public int mItemValue;			
	public int mItemLevel;			
	public int mItemHPEnchantPoint;
	public int mItemAttackEnchantPoint;
	public int mItemHealEnchantPoint;
}
