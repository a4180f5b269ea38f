using UnityEngine;
using System.Collections;

public class UserInfo {
	/* 필드 */

	// 계정 정보 
	public string mID;
	public string mPass;

	// 유저 정보
	public string mNickName;

	public int mUserLevel;
	public long mNowEXP;
	public long mNextLevelEXP;
	
	public int mRune;	//보유한 룬
	public long mMoney;	//유저 보유 금액

	public int mMaxHeroBoxNum;	//히어로 최대보유수
	public int mMaxMana;		//마나 최대치
	public int mNowMana;		//보유한 마나
	public int mManaFillTime;	//보유한 마나가 다 채워지는 시간

	public ArrayList mRequestFriendList;	//내가 친구요청한 명단(ID의 배열)
	public ArrayList mHoldFriendList;	//내 친구 목록
	public ArrayList mHoldHeroList;	// 내가 가지고 있는 히어로 목록
	

	/// <summary>
	/// Shallow copy: the three ArrayList fields stay shared, so changing friend or hero lists on
	/// the copy also changes the original.
	/// </summary>
	public object Clone() {
		return this.MemberwiseClone();
	}



}
