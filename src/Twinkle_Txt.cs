/*
 * Animates two tk2d text meshes: a colored main text and a second text used as its shadow or blink
 * layer. Effects include fade-in, hold then fade-out, alpha blinking, color cycling, and a
 * scale-up exit that destroys the object. Public methods only set values and flags, and Update
 * advances every active effect each frame, so several can run at once. A fade-in hands over to
 * FaidOutTxt2 once the text is fully visible. TwinkleTxt2 starts color cycling plus a one-second
 * timer that leads to ExpandOutObjectDelete.
 */
using UnityEngine;

public class Twinkle_Txt : MonoBehaviour {

	public tk2dTextMesh mTxt;
	public tk2dTextMesh mTwinkleTxt;
	private bool IsFaidOut = false;
	private bool IsFaidOutStart = false;
	private bool IsFaidIn = false;
	private float mMaxFaidOutDelay = 0f;
	private float mNowFaidOutDelay = 0f;
	
	private bool IsTwinkle = false;
	private int mTwinkleStep = 0;
	private float mTwinkleAlphaGap = 0f;

	//생성 만료시간 설정
	float m_fAutoDestroyDelayTimeLimit = 1.0f;

	string m_strText;
	bool m_bRotateColor = false;
	float m_bRotateTime = 0f;
	int m_nRotateCount = 0;

	bool m_bAutoDestroy = false;
	float m_fAutoDestroyDelayTime = 0f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Alpha rises by 0.1 per frame regardless of frame time, so going from 0 to fully visible
		// takes about ten frames.
		if(IsFaidIn == true)
		{
			mTxt.color = new Color(1,1,1,mTxt.color.a + 0.1f);
			mTxt.Commit();
			
			mTwinkleTxt.color = new Color(0,0,0,mTwinkleTxt.color.a + 0.1f);
			mTwinkleTxt.Commit();
			
			if(mTxt.color.a>=1.0f)
			{
				IsFaidIn = false;
				// mTxt.text still carries the colorkey prefix, and FaidOutTxt2 writes that same
				// string into mTwinkleTxt as well.
				FaidOutTxt2(mTxt.text, mMaxFaidOutDelay);
			}
		}
		
		// The hold is measured in seconds, while the fade-out that follows steps per frame.
		if(IsFaidOut == true)
		{
			mNowFaidOutDelay += Time.deltaTime;
			if(mNowFaidOutDelay >= mMaxFaidOutDelay)
			{
				IsFaidOut = false;
				IsFaidOutStart = true;
			}
		}
		
		if(IsFaidOutStart == true)
		{
			mTxt.color = new Color(1,1,1,mTxt.color.a - 0.1f);
			mTxt.Commit();
			
			mTwinkleTxt.color = new Color(1,1,1,mTwinkleTxt.color.a - 0.1f);
			mTwinkleTxt.Commit();
			
			// Both texts are cleared and their alpha is pinned to exactly 0, which undoes any step
			// below zero.
			if(mTxt.color.a <= 0.0f)
			{
				IsFaidOutStart = false;
				mTxt.text = string.Empty;
				mTxt.color = new Color(1,1,1,0);
				mTxt.Commit();
				
				mTwinkleTxt.text = string.Empty;
				mTwinkleTxt.color = new Color(1,1,1,0);
				mTwinkleTxt.Commit();
			}
		}
		
		if(IsTwinkle == true)
		{
			// Alpha moves by mTwinkleAlphaGap each frame, and the sign flips at 0 and at 1. A gap
			// of 0.1 makes one blink about 20 frames long, while 0.02 makes it about 100.
			mTwinkleTxt.color = new Color(1,1,1,mTwinkleTxt.color.a + mTwinkleAlphaGap);
			mTwinkleTxt.Commit();
			
			if(mTwinkleAlphaGap < 0.0f)
			{
				if(mTwinkleTxt.color.a <= 0.0f)
				{
					mTwinkleAlphaGap *= -1.0f;
				}
			}//if(mTwinkleAlphaGap < 0.0f) 
			else
			{
				if(mTwinkleTxt.color.a >= 1.0f)
				{
					mTwinkleAlphaGap *= -1.0f;
				}
			}
		}//if(IsTwinkle == true)

		if(m_bRotateColor)
		{
			m_bRotateTime += Time.deltaTime;
			// Every 0.1 s the main text is rebuilt with "^" and the digits 0 to 5 in turn, so a
			// full cycle takes 0.6 s.
			if(m_bRotateTime >= 0.1f)
			{
				m_bRotateTime = 0f;
				mTxt.text = "^" + m_nRotateCount + m_strText;
				mTwinkleTxt.text = m_strText;
				mTxt.Commit();
				mTwinkleTxt.Commit();

				m_nRotateCount++;
				if(m_nRotateCount >= 6)
					m_nRotateCount = 0;
			}
		}

		if(m_bAutoDestroy)
		{
			m_fAutoDestroyDelayTime += Time.deltaTime;
			// The limit is the 1.0 s set in m_fAutoDestroyDelayTimeLimit.
			if(m_fAutoDestroyDelayTime >= m_fAutoDestroyDelayTimeLimit)
				ExpandOutObjectDelete();
		}
	}

	public void FaidInTxt(string note, string colorkey, float delay)
	{
		mTxt.color = new Color(1,1,1,0);
		mTxt.text = colorkey + note;
		mTxt.Commit();
		
		mTwinkleTxt.color = new Color(0,0,0,0);
		mTwinkleTxt.text = note;
		mTwinkleTxt.Commit();
		
		IsFaidIn = true;
		
		mMaxFaidOutDelay = delay;
		
		mNowFaidOutDelay = 0.0f;
	}
	
	public void FaidOutTxt2(string note, float delay)
	{
		mTxt.text = note;
		mTxt.Commit();
		
		mTwinkleTxt.text = note;
		mTwinkleTxt.Commit();
		
		IsFaidOut = true;
		IsFaidOutStart = false;
		
		mMaxFaidOutDelay = delay;
		
		mNowFaidOutDelay = 0.0f;
	}
	
	public void FaidOutTxt(string note, string colorkey, float delay)
	{
		mTxt.text = colorkey + note;
		mTxt.Commit();
		
		mTwinkleTxt.text = string.Empty;
		mTwinkleTxt.Commit();
		
		IsFaidOut = true;
		IsFaidOutStart = false;
		
		mMaxFaidOutDelay = delay;
		
		mNowFaidOutDelay = 0.0f;
	}
	
	//깜박이게 만들어 준다. step 의 크기에 따라 한번 깜박이는 속도기 달라진다. step 3일때 매우 느림 
	public void TwinkleTxt(string note, string colorkey, int step)
	{
		//이 함수에서 생성하는 mTwinkleTxt 는 shadow 의 역할이라 \\[("[]" 문자열 사용) 문제가 생기기 때문에. 편법을 사용한다. ^0 넣고 시작하면 ^0 은 공백으로 인식한다. 
		//"^0 " 방식을 사용해서 shadow 문구를 출력하면 []사이 문자가 공백으로 인식되는 버그를 잡을 수 있다. 
		mTwinkleTxt.text = "^0 " + note;
		mTwinkleTxt.Commit();

		//본체 글씨는 ^ +colorkey 로 설정 색깔을 입혀야 함. 
		mTxt.text = colorkey + note;
		mTxt.Commit();
		
		mTwinkleStep = step;
		IsTwinkle = true;
		
		if(mTwinkleStep == 3)
		{
			mTwinkleAlphaGap = 0.02f;
		}//if(mTwinkleStep == 3)
		else if(mTwinkleStep == 2)
		{
			// Step 3 gives a gap of 0.02 and step 2 gives 1/30; any other step gives 0.1.
			mTwinkleAlphaGap = 1.0f / 30.0f;
		}//if(mTwinkleStep == 2)
		else
		{
			mTwinkleAlphaGap = 0.1f;
		}//기본 mTwinkleStep == 1

		// The sign is negated so the blink starts by fading the layer out.
		mTwinkleAlphaGap *= -1.0f;

		// The text pops in from double size to normal over 0.3 s.
		transform.localScale = new Vector3 (2f, 2f, 1f);
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3 (1f, 1.0f, 1.0f), "time", 0.3f,
		                                                  "loopType", iTween.LoopType.none));


	}

	public void TwinkleTxt2(string note, int step)
	{
		// The text first appears at the next 0.1 s cycle tick, not immediately.
		m_strText = note;
		m_bRotateColor = true;
		
		m_bAutoDestroy = true;
	}

	//한번 컬러를 돌린 뒤에 나타나는 스크립트 
	public void ExpandOutObjectDelete()
	{
		// The object grows to double size over 0.3 s while the per-frame fade-out runs at the same
		// time.
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3 (2f, 2f, 1f), "time", 0.3f,
		                                       "loopType", iTween.LoopType.none, "oncomplete", "EndExpandAni"));
		IsFaidOutStart = true;
	}

	//FadeText를 마무리 한뒤에 출력되는 스크립트
	void EndExpandAni()
	{
		// iTween's oncomplete reaches this method by its name, so renaming EndExpandAni stops the
		// object from being destroyed.
		Destroy( gameObject );
	}
}
