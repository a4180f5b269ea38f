/*
 * Keeps the player's total and current HP and shows them through a gageBar, a heal effect and
 * damage text. SetHPInfo sets the total and resets the current value to zero without animation.
 * SetHP replaces the current value, clamped to the range 0 to total. Hit adds signed damage,
 * shakes the object along a random six-point path and animates the bar. EndMove then restores the
 * saved position.
 */
using UnityEngine;

public class battle_MyHP : MonoBehaviour {
	
	//HP
	public gageBar mHPGageBar;
	
	//HP탄력텍스트
	public battle_EffectText mHPvalueText;
	public battle_EffectText mHPDamage;
	private int reserveDamage = 0;
	
	//회복이펙트
	public tk2dAnimatedSprite mEffectGetHP;
	
	//체력상하위치
	private Vector3 mMyObjectPos;
	private bool mShaking = false;
	//체력총계
	private int mTotalVal;
	//체력포션중인 체력 MaxVal
	private int mMaxVal;
	//체력 플러스
	private int mPlusVal;
	
	/// <summary>
	/// Lets Update hide the heal effect once its animation stops.
	/// </summary>
	private bool IsPlay;
	
	void Update()
	{
		if(mEffectGetHP.gameObject.active && IsPlay)
		{
			if(!mEffectGetHP.Playing)
			{	
				mEffectGetHP.gameObject.active = false;	
			}
		}		
	}
	
	public void Reset()
	{
		mTotalVal = 0;
		mMaxVal = 0;
		// HP게이지바
		mHPGageBar.SetBarValue_NoAni(0);
		
		//HP텍스트
		mHPDamage.Init("6");
		
		SetHP(mMaxVal, false);
	}
	
	//시작될때 체력정보 조정
	public void SetHPInfo(Vector3 startpos,float gagebarwidth,float gagebarheight,int totalval)
	{
		//내체력총계 조정
		mTotalVal = totalval;
		mMaxVal = 0;
		
		//HP게이지바
		mHPGageBar.Init(mTotalVal,true,6,gagebarwidth,gagebarheight);
		
		SetHP(mMaxVal, false);
	}
	
	//체력설정 val:플러스 or 마이너스 수치  ani:효과주기true,false
	public void SetHP(int val, bool ani)
	{
		// Replaces the value rather than adding to it; with a total of 100, 130 becomes 100 and -5
		// becomes 0.
		mMaxVal = val;
		if(val < 0)
		{
			if(mMaxVal <= 0)
		    {
				mMaxVal = 0;	
			}
		}
		else 
		{
			if(mMaxVal >= mTotalVal)
			{
				mMaxVal = mTotalVal;	
			}
		}
		
		if(ani)
		{
			//만약 효과를 주면
			mHPGageBar.SetBarValue(mMaxVal);
			mEffectGetHP.gameObject.active = true;	
			mEffectGetHP.Play();
			IsPlay = true;
		}
		else
		{
			//만약 효과를 안줄려면
			mHPGageBar.SetBarValue_NoAni(mMaxVal);
		}
	}
	
	//타격을 받으때
	private void Hit(object val)
	{
		IsPlay = true;
		
		int damage = (int)val;
		
		float shakeRange = 5.0f;
		// Saves the rest position only when no shake is running, so a second hit does not store a
		// displaced position.
		if(!mShaking)
		{
			mMyObjectPos = gameObject.transform.position;
		}
		mShaking = true;
		Vector3[] path = new Vector3[6];
		float temp_x=0;
		float temp_y=0;
		
		temp_x = Random.Range(mMyObjectPos.x-shakeRange,mMyObjectPos.x );
		temp_y = Random.Range(mMyObjectPos.y,mMyObjectPos.y + shakeRange);
		path[0] = new Vector3(temp_x, temp_y, mMyObjectPos.z);
		
		temp_x = Random.Range(mMyObjectPos.x,mMyObjectPos.x + shakeRange);
		temp_y = Random.Range(mMyObjectPos.y,mMyObjectPos.y + shakeRange);
		path[1] = new Vector3(temp_x, temp_y, mMyObjectPos.z);
		
		temp_x = Random.Range(mMyObjectPos.x-shakeRange,mMyObjectPos.x );
		temp_y = Random.Range(mMyObjectPos.y-shakeRange,mMyObjectPos.y );
		path[2] = new Vector3(temp_x, temp_y, mMyObjectPos.z);
		
		temp_x = Random.Range(mMyObjectPos.x,mMyObjectPos.x + shakeRange);
		temp_y = Random.Range(mMyObjectPos.y,mMyObjectPos.y + shakeRange);
		path[3] = new Vector3(temp_x, temp_y, mMyObjectPos.z);

		temp_x = Random.Range(mMyObjectPos.x,mMyObjectPos.x + shakeRange);
		temp_y = Random.Range(mMyObjectPos.y-shakeRange,mMyObjectPos.y );
		path[4] = new Vector3(temp_x, temp_y, mMyObjectPos.z);
		
		temp_x = Random.Range(mMyObjectPos.x-shakeRange,mMyObjectPos.x );
		temp_y = Random.Range(mMyObjectPos.y,mMyObjectPos.y + shakeRange);
		path[5] = new Vector3(temp_x, temp_y, mMyObjectPos.z);

		iTween.MoveTo(this.gameObject, 
						iTween.Hash(
						"path", path,
						"time", 0.3f,
						"easetype", iTween.EaseType.linear,
						"looptype", iTween.LoopType.none,
						"oncomplete", "EndMove"
						));

		// Damage is signed and added; with a total of 100 and a current value of 30, -50 gives
		// -20, which clamps to 0.
		mMaxVal += damage;
		if(damage < 0)
		{
			if(mMaxVal <= 0)
		    {
				mMaxVal = 0;	
			}
		}
		else 
		{
			if(mMaxVal >= mTotalVal)
			{
				mMaxVal = mTotalVal;	
			}
		}
		mHPGageBar.SetBarValue(mMaxVal);
		//HP텍스트에 에니
		mHPDamage.Start_BounceAniOutFaidOut(damage);
	}
	
	private void EndMove()
	{
		// Returns the object to the saved position, since the random shake path ends off-center.
		gameObject.transform.position = mMyObjectPos;
		mShaking = false;
	}
	
}
