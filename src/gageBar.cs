using UnityEngine;

/// <summary>
/// A gauge whose bar scales toward the target value while its text counts the shown number step by
/// step.
/// </summary>
public class gageBar : MonoBehaviour {
	
	private const int mDevisionVal = 30;
	private const float mAniDelayTime = 0.5f;
	
	//게이지바
	public UISlicedSprite scr_gageBar;
	//게이지바 백그라운드
	public UISlicedSprite scr_gageBarBG;
	
	//입력될 값 텍스트
	public tk2dTextMesh scr_text;
	public battle_EffectText scr_textEffect;
	
	//게이지바 총계
	private int mTotalVal;
	//게이지바에 표시될 값
	private int mMaxVal;
	//화면상의 값
	private int mNowVal;
	//플러스해줄 값
	private int mPlusVal;
	//텍스트 표시 여부
	private bool mShowTxt;
	//최대 게이지바의 넓이
	private float mGageBarWidth;
	
	//델레이되는 에니메이션 현재 시간
	private float mNowAniDelayTime;
	

	// Use this for initialization
	void Start () {
		
	}
	
	//게이지바 정보 설정
	//max = HP총계
	//showTxt = HP숫자비율 표기여부 (true : 표기)
	//attri = 속성 (none = 6)
	//width = 최대길이
	//height = 높이
	public void Init(int max, bool showTxt, int attri, float width, float height)
	{
		mMaxVal = max;
		mNowVal = max;
		mTotalVal = max;
		mShowTxt = showTxt;
		
		if(mShowTxt)
		{
			scr_text.gameObject.active = true;
			scr_text.text = mNowVal + "/" + mTotalVal;
			scr_text.Commit();
		}
		else
		{
			scr_text.gameObject.active = false;
		}
		
		AttributeSetting(attri);
		
		mGageBarWidth = width;
		scr_gageBar.transform.localScale = new Vector3(mGageBarWidth,scr_gageBar.transform.localScale.y,1);
		// The background is 20 wider than the bar.
		scr_gageBarBG.transform.localScale = new Vector3(mGageBarWidth+20,scr_gageBarBG.transform.localScale.y,1);
	}
	
	//게이지바 값 설정
	public void SetBarValue(int max)
	{
		mMaxVal = max;
		// The text moves 1/20 of the gap per frame, at least 1 in the right direction. Example:
		// from 100 to 40 gives -3 per frame, 20 frames.
		mPlusVal = (mMaxVal - mNowVal) / 20;
		if(mPlusVal == 0)
		{
			mPlusVal = (mMaxVal > mNowVal) ? 1 : -1;
		}
		
		//증감폭
		float xAni = mMaxVal / (mTotalVal / mGageBarWidth);
		iTween.ScaleTo(scr_gageBar.gameObject,new Vector3(
										xAni,
										scr_gageBar.gameObject.transform.localScale.y,
										1),
										1);

	}
	
	//게이지바 값 에니메이션 설정 없이 설정
	public void SetBarValue_NoAni(int max)
	{
		mMaxVal = max;
		mNowVal = max;
		
		float xAni = 0;
		// Skips the division for 0, which also avoids 0/0 when the total is 0.
		if(mMaxVal != 0)
		{
			xAni = mMaxVal / (mTotalVal / mGageBarWidth);
		}
		
		scr_gageBar.gameObject.transform.localScale = new Vector3(	xAni,
																	scr_gageBar.gameObject.transform.localScale.y,
																	1);
			
		if(mShowTxt)
		{
			scr_text.gameObject.active = true;
			scr_text.text = mNowVal + "/" + mTotalVal;
			scr_text.Commit();
		}
		else
		{
			scr_text.gameObject.active = false;
		}
	}
	
	void Update()
	{
		BarAnimation();
	}
	
	//게이지바 증감 에니매이션
	private void BarAnimation()
	{
		// Counting only runs when text is shown; otherwise mNowVal stays behind until the next
		// NoAni set.
		if(mNowVal != mMaxVal && mShowTxt)
		{
			mNowVal += mPlusVal;
			
			//증감의 끝에 도달 할때
			if(mPlusVal > 0)
			{
				// Clamps at the target so a step larger than the remaining gap cannot overshoot.
				if(mNowVal >= mMaxVal)
				{
					mNowVal = mMaxVal; 
				}
			}
			else
			{
				if(mNowVal <= mMaxVal)
				{
					mNowVal = mMaxVal; 
				}	
			}
			
			scr_text.text = mNowVal + "/" + mTotalVal;
			scr_text.Commit();
		}
	}
	
	//속성에 따른 게이지바 색상 변경
	private void AttributeSetting(int attribute)
	{
		// Attribute numbers outside 1 to 6 leave the bar color unchanged.
		switch(attribute)
		{
		case 1:
			scr_gageBar.color = HexToRGB(0xff0000); //0xff0000
			break;
		
		case 2:
			scr_gageBar.color = HexToRGB(0x00b211); //0x00b211
			break;
		
		case 3:
			scr_gageBar.color = HexToRGB(0x43c3ff); //0x43c3ff
			break;			
			
		case 4:
			scr_gageBar.color = HexToRGB(0xff6c00); //0xff6c00
			break;
			
		case 5:
			scr_gageBar.color = HexToRGB(0x7e00ff); //0x7e00ff
			break;
			
		case 6:
			scr_gageBar.color = HexToRGB(0xff74e0); //0xff74e0
			break;				
		
		} //end switch
	}
	
	//칼라 16진수 코드를 Color(0.0~1.0) 값으로 치환
	private Color HexToRGB(int pColor)
	{
		Color tempColor = new Color();
		tempColor.r = ((pColor & 0xff0000) >> 0x10) / 255f;
		tempColor.g = ((pColor & 0xff00) >> 8) / 255f;
		tempColor.b = (pColor & 0xff) / 255f;
		tempColor.a = 1;
		
		return tempColor;
	}
}
