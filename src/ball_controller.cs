/*
 * Controls one bubble's visuals. These cover a pulsing tutorial aura, a special overlay (SBubble),
 * hiding with a respawn after 0.4 s, a burst that ends by destroying the object, and a type change
 * that fades out, swaps the animation clip and bounces back in. Public methods only set flags and
 * targets; Update runs all timing. mAlphaValue and m_bOraShow are shared by the tutorial pulse,
 * the burst and the type change, so each one starts from whatever values the previous effect left.
 */
using UnityEngine;

public class ball_controller : MonoBehaviour {


	private bool isMouseDown = false;
	
	private tk2dAnimatedSprite mIdelAni;

	private bool mBurstAni_Alpha = false;

	private float mAlphaValue = 0.0f;

	public UISprite OraSpr;

	public int m_nSpecialLevel = 0;
	public tk2dSprite mOraSpr;
	private bool m_bOraShow = false;

	public tk2dAnimatedSprite SBubble;
	//버블 생성 느낌에 따른 종류 변경
	private bool mChangeAni_Alpha = false;
	private int m_nClipID = 0;

	public tk2dAnimatedSprite BoomBubble;
	private bool m_bBoomStart = false;

	public tk2dAnimatedSprite BoomCreateSBubble;

	bool m_bSBubble = false;
	float m_fCreateSBubbleTime = 0f;
	//버블 생성 시간 0.4초
	float m_fCreateSBubbleTimeLimit = 0.4f;
	/// <summary>
	/// HideBall saves the scale here, and the respawn step in Update restores it.
	/// </summary>
	Vector3 BubbleScale;

	bool m_bTutoOraAni = false;
	/// <summary>
	/// True means the tutorial aura alpha is currently falling, and false means it is rising.
	/// </summary>
	bool m_bIncAlpha = false;

	// Use this for initialization
	void Start () {
		isMouseDown = false;
		mBurstAni_Alpha = false;	
		mAlphaValue = 0.0f;
		m_bOraShow = false;
		
		// This caches the animated sprite on this object; the burst and change effects fade it.
		mIdelAni = gameObject.GetComponent<tk2dAnimatedSprite>();
		
		mOraSpr.color = new Color(1,1,1,0);
		
		// The overlay starts hidden only for level 0 bubbles. BoomBubble is used below with no
		// null check, so it must be assigned.
		if(m_nSpecialLevel == 0 && SBubble)
		{
			SBubble.gameObject.SetActiveRecursively(false);
		}
		
		BoomBubble.gameObject.SetActiveRecursively(false);
		
		if(BoomCreateSBubble)
			BoomCreateSBubble.gameObject.SetActiveRecursively(false);
	}

	public void HideBall()
	{
		// The bubble is collapsed to zero scale rather than deactivated, so Update keeps running
		// the 0.4 s respawn timer.
		BubbleScale = transform.localScale;
		transform.localScale = new Vector3(0f, 0f, 0f);

		if(SBubble)
			SBubble.gameObject.SetActiveRecursively(false);

		m_bSBubble = true;
	}

	public void SetSpcEffect(int nAtt)
	{
		// Only bubbles with level 1 or higher show the overlay.
		if(SBubble && m_nSpecialLevel >= 1)
		{
			ChangeSBubble(nAtt);
			SBubble.gameObject.SetActiveRecursively(true);
		}
	}

	public void HideSpcEffect()
	{
		if(SBubble)
		{
			SBubble.gameObject.SetActiveRecursively(false);
		}
	}

	//버블 생성 애니메이션 조정
	public void ChangeSBubble(int nAtt)
	{
		// SBubble is not null-checked here. Values other than 0 to 4 and 6 leave its position,
		// scale and clip unchanged, but it is still replayed.
		switch(nAtt)
		{
			//default center
			case 0:
				SBubble.transform.localPosition = new Vector3(0, 0.04f, 1);
				SBubble.transform.localScale = new Vector3(1.4f, 1.3f, 1f);
				SBubble.clipId = 0;
				break;

			//knowledge left
			case 1:
				SBubble.transform.localPosition = new Vector3(0, 0f, 1);
				SBubble.transform.localScale = new Vector3(0.7f, 0.7f, 1);
				SBubble.clipId = 3;
				break;

			//kindness right
			case 2:
				SBubble.transform.localPosition = new Vector3(0, 0.0f, 1);
				SBubble.transform.localScale = new Vector3(1f, 1f, 1);
				SBubble.clipId = 4;
				break;

			//knowledge center
			case 3:
				SBubble.transform.localPosition = new Vector3(0.004854044f, 0.01138423f, 1);
				SBubble.transform.localScale = new Vector3(0.75f, 0.75f, 1);
				SBubble.clipId = 1;
				break;
			
			//kindness center
			case 4:
				SBubble.transform.localPosition = new Vector3(0.009708866f, 0.02045734f, 1);
				SBubble.transform.localScale = new Vector3(1f, 1.1f, 1);
				SBubble.clipId = 2;
				break;

			//default center
			case 6:
				SBubble.transform.localPosition = new Vector3(0.005f, -0.005f, 1);
				SBubble.transform.localScale = new Vector3(0.85f, 0.85f, 1);
				SBubble.clipId = 5;
				break;
		}
		SBubble.Play();
	}

	public void SetTutoOraAni(bool isResult)
	{
		m_bTutoOraAni = isResult;
		
		// Turning the pulse off hides the aura at once. Turning it on resumes from the current
		// mAlphaValue.
		if(!isResult)
		{
			mOraSpr.color = new Color(1,1,1,0);
		}
	}

	// Update is called once per frame
	void Update () {
		
		if(m_bTutoOraAni)
		{
			//튜토리얼 오라 표시 알파값 변경
			if(m_bIncAlpha)
			{
				// At 4 per second, going from 0 to 1 takes 0.25 s, so one full pulse lasts about
				// half a second.
				mAlphaValue -= Time.deltaTime * 4;
				mOraSpr.color = new Color(1,1,1, mAlphaValue);
				
				if(mAlphaValue <= 0)
				{
					m_bIncAlpha = false;
				}
			}
			else
			{
				mAlphaValue += Time.deltaTime * 4;
				mOraSpr.color = new Color(1,1,1, mAlphaValue);
				
				if(mAlphaValue >= 1)
				{
					m_bIncAlpha = true;
				}
			}
		}
		
		if(m_bSBubble)
		{
			m_fCreateSBubbleTime += Time.deltaTime;
			//버블 생성 시간 0.4초
			if(m_fCreateSBubbleTime >= m_fCreateSBubbleTimeLimit)
			{
				//버블 리스폰 사운드 출력
				SoundManager.instance.PlaySound("Fever_Make", false);

				// The respawn also shows SBubble whatever m_nSpecialLevel is.
				transform.localScale = BubbleScale;
				// BoomCreateSBubble and SBubble are null-checked here, as in
				// Start and HideBall.
				if(BoomCreateSBubble)
					BoomCreateSBubble.gameObject.SetActiveRecursively(true);
				if(SBubble)
					SBubble.gameObject.SetActiveRecursively(true);
				m_fCreateSBubbleTime = 0f;
				m_bSBubble = false;
			}
		}

		// The object is destroyed only once the explosion animation has stopped playing.
		if(m_bBoomStart && !BoomBubble.Playing)
		{
			m_bBoomStart = false;
			Destroy(gameObject);
		}
		
		if(mBurstAni_Alpha)
		{
			// First the aura fades in at 8 per second, about 0.125 s from 0. On the frame after it
			// passes 1, the bubble and aura are hidden and the explosion plays.
			if(m_bOraShow)
			{
				mIdelAni.color = new Color(1,1,1,0);
				mOraSpr.color = new Color(1,1,1,0);
				BoomBubble.gameObject.SetActiveRecursively(true);
				BoomBubble.clipId = 0;
				BoomBubble.Play();
				
				m_bBoomStart = true;
				
				mBurstAni_Alpha = false;
			}
			else
			{			
				mAlphaValue += Time.deltaTime*8;
				mOraSpr.color = new Color(1,1,1, mAlphaValue);
				
				if(mAlphaValue > 1.0f) 
				{
					m_bOraShow = true;
				}
			}
		}
		
		if(mChangeAni_Alpha)
		{
			//버블 생성 시 연출 조정
			if(m_bOraShow)
			{
				// After the aura fades in at 5 per second, the bubble and aura fade out together
				// at 7 per second. At 0 the bubble is collapsed, restored to full alpha, given the
				// new clip and bounced back up over 0.2 s.
				mAlphaValue -= Time.deltaTime*7;
				mIdelAni.color = new Color(1,1,1,mAlphaValue);
				mOraSpr.color = new Color(1,1,1,mAlphaValue);
				
				if(mAlphaValue <= 0.0f) 
				{
					m_bOraShow = false;
					mChangeAni_Alpha = false;

					transform.localScale = new Vector3(0f, 0f, 1f);
					mIdelAni.color = new Color(1,1,1,1);
					tk2dAnimatedSprite ani = gameObject.GetComponent("tk2dAnimatedSprite") as tk2dAnimatedSprite;
					ani.clipId = m_nClipID;
					ani.Play();

					//버블 생성 시 연출 조정
					iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3 (314f, 312f, 1f), "time", 0.2f,
					                                       "easetype", iTween.EaseType.easeOutBounce, 
					                                       "looptype", iTween.LoopType.none));

					// Clip 2 gets a different aura sprite id from all other clips.
					if(m_nClipID == 2)
					{
						mOraSpr.spriteId = 1;
					}
					else
					{
						mOraSpr.spriteId = 24;
					}
				}
			}
			else
			{			
				mAlphaValue += Time.deltaTime*5;
				mOraSpr.color = new Color(1,1,1, mAlphaValue);
				
				if(mAlphaValue > 1.0f) 
				{
					m_bOraShow = true;
				}
			}
		}
	}

	public void ChangeBubble(int nClipID)
	{
		// Update carries out the change; if m_bOraShow is already true, the aura fade-in is
		// skipped.
		mChangeAni_Alpha = true;
		m_nClipID = nClipID;
	}

	void OnPress(bool isPressed)
	{
	}

	void OnTriggerEnter(Collider col)
	{
		if(isMouseDown)
		{
		}
	}
	
	public void Burst()
	{
		// The overlay is hidden at once, and the aura fade and explosion follow in Update.
		mBurstAni_Alpha = true;

		if(SBubble)
		{
			SBubble.gameObject.SetActiveRecursively(false);
		}
	}
}
