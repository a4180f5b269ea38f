using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class battle_EffectText : MonoBehaviour
{
	/// <summary>
	/// Digit base: scrolling digit counters wrap back to 0 when they reach this value, and
	/// IsPossibleToStart divides the target by it so a count-up takes about ten steps.
	/// </summary>
	private const int DevisionVal = 10;//0~9
	/// <summary>
	/// Seconds that TextReset waits after a count-up finishes before it clears both meshes and
	/// zeroes the values; it applies only to the animation types listed in CheckTextResetReserve.
	/// </summary>
	private const float TextResetDelayTime = 0.8f;

	enum ANITYPE
	{
		NONE,
		BOUNCE,
		BOUNCEOUTFAIDOUT,
		FIXEDPLACEFADEOUT,
		MOVEINFADEOUT,
		MOVEOUTFADEOUT,
	};

	/// <summary>
	/// These public tuning values are set from outside; of them, only comboTotaltime and
	/// ComboTextHeight are read in this class.
	/// </summary>
	public float	comboTotaltime;
	public Vector3	startScale;
	public Vector3	endScale;
	public float	startTime;
	public float	endTime;
	public float	ComboTextHeight;
	/// <summary>
	/// Delay used by the hide timer in Update; StartBounce sets it to 0.5 for zero values, and the
	/// bounce end and LoopEnd2 set it back to 1.0.
	/// </summary>
	private float m_fHideTime = 1.0f;

	bool			playing;
	/// <summary>
	/// While true, UpdateText shows random digits in place of the counting value; LoopEnd and
	/// LoopEnd2 turn it off again.
	/// </summary>
	bool			IsRamdomTxt;
	public tk2dTextMesh	comboTextMesh;
	public tk2dTextMesh	comboTextMeshBG;
	
	/// <summary>
	/// TotalValue is the right-hand side of the "Now/Total" format, MaxValue is the target of the
	/// count-up, and NowValue is the number currently shown.
	/// </summary>
	int	TotalValue;
	int	MaxValue;
	int	NowValue;
	/// <summary>
	/// Three waypoints (start, middle, end) that iTween follows; the path-setting methods overwrite
	/// them before each move.
	/// </summary>
	Vector3		[] comboMovePath;
	/// <summary>
	/// Amount added to NowValue every 0.03 s; IsPossibleToStart keeps it at 1 or more.
	/// </summary>
	int			plusValue;
	/// <summary>
	/// tk2d colour prefix chosen by setAttribute; it goes only on the front mesh, and the
	/// background mesh gets the same text without it.
	/// </summary>
	string		TextColorValue;

	float		NowTextResetDelayTime;
	bool		TextResetReserve;

	/// <summary>
	/// Position and scale taken in Start; Start_BounceAni builds its path from mpos, and both
	/// loop-end handlers restore scale to mvec.
	/// </summary>
	Vector3		mpos;
	Vector3		mvec;

	ANITYPE		AniType;

	private float m_fCurrentHideTime = 0;
	private bool m_bHideTime = false;

	/// <summary>
	/// Running damage total that Start_BounceAniPlayerDamage adds to until ResetDamage clears it.
	/// </summary>
	private int m_nDamage = 0;

	/// <summary>
	/// Position taken just before each bounce starts, so LoopEnd can put the object back after the
	/// tween.
	/// </summary>
	private Vector3 backPos;

	/// <summary>
	/// Rest pose that the frame-driven bounce in Update snaps back to.
	/// </summary>
	private Vector3 FirstPos;
	private Vector3 FirstScale;

	private bool m_bBounceAniStart = false;
	private float m_fBounceAniTime = 0;
	private bool m_bBounceDown = false;
	private bool m_bHideText = false;

	private float m_fTextRotateTime = 0;

	private string m_strPlusMinus = string.Empty;

	private int m_nPreNum = 0;
	private int m_nCurNum = 0;
	/// <summary>
	/// Scrolling state for DrawText: m_listNumber holds the digits of the value being scrolled,
	/// m_listCounting holds the digit currently shown in each position, and m_listLastNumber holds
	/// the digits of the last value fully shown.
	/// </summary>
	private List<int> m_listNumber = new List<int>();
	private List<int> m_listLastNumber = new List<int>();
	private List<int> m_listCounting = new List<int>();
	private float m_fTextScrollingTime = 0;
	private bool m_bStartTextScrolling = false;
	private float m_fFirstTime = 0;
	private float m_bfTime1 = 0;
	private string numText = string.Empty;
	/// <summary>
	/// Set by the one-shot heal so that Update starts the hide timer once the legacy animation
	/// stops playing.
	/// </summary>
	private bool m_bOnceTextAni = false;
	/// <summary>
	/// Marks a zero-damage hit, so that a total of 0 still shows as "0" and not as blank.
	/// </summary>
	private bool m_bNoDamage = false;
	
	void Start () 
	{
		// Start_BounceAni writes into this array rather than making a new one, so Start must have
		// run before that call.
		comboMovePath = new Vector3[3];
		AniType = ANITYPE.NONE;	
		
		NowTextResetDelayTime = 0;
		TextResetReserve = false;
		
		mpos = gameObject.transform.position;
		mvec = gameObject.transform.localScale;
		IsRamdomTxt = false;

		FirstPos = gameObject.transform.position;
		FirstScale = gameObject.transform.localScale;
	}

	void Awake()
	{
		// Awake runs before Start, so both counters are zero even if a Start_* call comes in
		// before the first frame.
		MaxValue = 0;
		NowValue = 0;
	}
		
	void Update ()
	{
		// Bounce Ani
		if (m_bBounceAniStart)
		{
			// Frame-driven bounce with two phases. It rises 400 units/s and grows 2/s for 0.1 s,
			// then sinks 100/s and shrinks 0.5/s for up to 0.6 s. For example, about 40 units up
			// is followed by up to 60 units down, so the y check snaps the object to FirstPos
			// partway through the fall.
			m_fBounceAniTime += Time.deltaTime;

			if (!m_bBounceDown)
			{
				if (m_fBounceAniTime <= 0.1f)
				{
					gameObject.transform.position = 
						new Vector3(gameObject.transform.position.x, 
									gameObject.transform.position.y + (400 * Time.deltaTime), 
									gameObject.transform.position.z);

					gameObject.transform.localScale =
						new Vector3(gameObject.transform.localScale.x + (2 * Time.deltaTime),
									gameObject.transform.localScale.y + (2 * Time.deltaTime),
									gameObject.transform.localScale.z);
				}
				else
				{
					// The phase timer restarts at zero, so the 0.6 s window is counted from the
					// start of the fall.
					m_fBounceAniTime = 0;
					m_bBounceDown = true;
				}
			}
			else
			{
				if (m_fBounceAniTime <= 0.6f)
				{
					gameObject.transform.position =
						new Vector3(gameObject.transform.position.x, 
									gameObject.transform.position.y - (100 * Time.deltaTime), 
									gameObject.transform.position.z);

					gameObject.transform.localScale =
						new Vector3(gameObject.transform.localScale.x - (0.5f * Time.deltaTime),
									gameObject.transform.localScale.y - (0.5f * Time.deltaTime),
									gameObject.transform.localScale.z);

					if (gameObject.transform.position.y <= FirstPos.y)
					{
						gameObject.transform.position = FirstPos;
						gameObject.transform.localScale = FirstScale;
					}
				}
				else
				{
					m_fBounceAniTime = 0;
					m_bBounceDown = false;
					m_bBounceAniStart = false;

					gameObject.transform.position = FirstPos;
					gameObject.transform.localScale = FirstScale;

					// When text hiding was requested for this bounce, the final value is shown
					// with its sign and the one-second hide timer is started.
					if(m_bHideText)
					{
						m_bHideText = false;
	
						m_bHideTime = true;
        				m_fHideTime = 1.0f;
						m_fCurrentHideTime = 0;

						comboTextMesh.text = TextColorValue + m_strPlusMinus + MaxValue;
						comboTextMesh.Commit();
						comboTextMeshBG.text = m_strPlusMinus + MaxValue;
						comboTextMeshBG.Commit();
					}
				}
			}
		}
	
		// The text is updated before TextReset, so a count-up that finishes this frame can start
		// its reset delay in the same frame.
		UpdateText();
		TextReset();
		if (m_bHideTime)
		{
			m_fCurrentHideTime += Time.deltaTime;

			// When the hide delay runs out, both meshes are cleared and playing is stopped, which
			// also halts the count-up in UpdateText.
			if (m_fCurrentHideTime >= m_fHideTime)
			{
				if(playing)
				{
					playing = false;
				}	

				m_bNoDamage = false;
				m_fCurrentHideTime = 0;
				m_bHideTime = false;

				comboTextMesh.text = string.Empty;
				comboTextMesh.Commit();
				comboTextMeshBG.text = string.Empty;
				comboTextMeshBG.Commit();
			}
		}

		// Only the one-shot heal sets m_bOnceTextAni; the hide timer then starts with whatever
		// m_fHideTime currently holds.
		if(m_bOnceTextAni && !animation.isPlaying)
		{
			m_bOnceTextAni = false;
			
			m_bHideTime = true;		
			m_fCurrentHideTime = 0;
		}
	}

	void FixedUpdate()
	{
	}

	void DrawText()
	{
		// Fixed-step digit scroll that lasts 0.5 s. The leftmost position ticks m_listNumber[0]
		// times in that window, each middle position ticks every 0.03 s and sets the position to
		// its right to its own value plus one, and each digit wraps at DevisionVal.
		if (m_bStartTextScrolling)
		{
			m_fTextScrollingTime += Time.fixedDeltaTime;

			if (m_fTextScrollingTime < 0.5f)
			{
				if (m_fTextScrollingTime >= m_fFirstTime)
				{
					m_fFirstTime += 0.5f / m_listNumber[0];
					m_listCounting[0]++;

					if (m_listCounting[0] >= DevisionVal)
						m_listCounting[0] = 0;						
				}

				if (m_listCounting.Count > 1)
				{
					m_bfTime1 += Time.fixedDeltaTime;

					if (m_bfTime1 >= 0.03f)
					{
						m_bfTime1 = 0;
						
						// The loop stops before the last index, so the last digit changes only
						// through the assignment from its left neighbour.
						for (int i = 1; i < m_listCounting.Count - 1; i++)
						{
							m_listCounting[i]++;

							if (i + 1 < m_listCounting.Count)
								m_listCounting[i + 1] = m_listCounting[i] + 1;

							if (m_listCounting[i] >= DevisionVal)
								m_listCounting[i] = 0;

							if (i + 1 < m_listCounting.Count && m_listCounting[i + 1] >= DevisionVal)
							{
								m_listCounting[i + 1] = 0;
							}
						}
					}
				}

				// The counters are joined into one string, e.g. [3,0,7] shows as "307"; numText is
				// emptied afterwards so that the next frame starts a fresh string.
				for (int i = 0; i < m_listCounting.Count; i++)
					numText += m_listCounting[i].ToString();

				comboTextMesh.text = numText;
				comboTextMesh.Commit();
				comboTextMeshBG.text = comboTextMesh.text;
				comboTextMeshBG.Commit();
				numText = string.Empty;
			}
			else
			{
				m_bStartTextScrolling = false;
				m_fTextScrollingTime = 0;

				comboTextMesh.text = m_nCurNum.ToString();
				comboTextMesh.Commit();
				comboTextMeshBG.text = comboTextMesh.text;
				comboTextMeshBG.Commit();

				// When the 0.5 s ends, m_nCurNum is shown and its digits are saved. The value then
				// advances by 250 for the next scroll. For example, with m_nCurNum at 1234 the
				// text reads "1234", m_nCurNum becomes 1484, m_nPreNum becomes 1234, m_listNumber
				// becomes [1,2,3,4], and m_fFirstTime becomes 0.5/1.
				m_listLastNumber.Clear();
				string strLastNum = m_nCurNum.ToString();
				for (int i = 0; i < strLastNum.Length; i++)
				{
					int nLastNumber = int.Parse(strLastNum[i].ToString());
					m_listLastNumber.Add(nLastNumber);
				}

				m_listCounting.Clear();
				m_listNumber.Clear();

				m_nCurNum += 250;

				m_nPreNum = 250;

				m_nPreNum = m_nCurNum - m_nPreNum;

				string strNum = m_nPreNum.ToString();
				for (int i = 0; i < strNum.Length; i++)
				{
					int nVal = int.Parse(strNum[i].ToString());
					m_listNumber.Add(nVal);
					m_listCounting.Add(0);
				}

				m_fFirstTime = 0.5f / m_listNumber[0];
			}
		}
	}

	/// <summary>
	/// Shared setup for every Start_* entry. A negative value clears the text and all counters and
	/// returns false. Any other value starts a count-up from 0 and returns true. For example, val
	/// 57 gives plusValue 5, and the text climbs 5, 10 … 55 and then clamps to 57. Val 0 gives
	/// plusValue 1 but nothing to count.
	/// </summary>
	bool IsPossibleToStart(int val)
	{
		m_fTextScrollingTime = 0;
		m_listNumber.Clear();

		if(val < 0)
		{
			comboTextMesh.text = string.Empty;
			comboTextMesh.Commit();
			comboTextMeshBG.text = string.Empty;
			comboTextMeshBG.Commit();

			MaxValue    = 0;
			NowValue    = 0;
			plusValue   = 0;
			playing     = false;
			m_nPreNum = 0;
			m_nCurNum = 0;
		}
		else
		{
			NowValue =0;
			MaxValue = val;
			plusValue = (MaxValue - NowValue) / DevisionVal;

			if( plusValue <= 0 ) 
				plusValue = 1;
			playing     = true;
			m_nCurNum   = val;
			// The new m_nPreNum comes from the m_nPreNum left by the previous call, so its result
			// depends on the order of earlier calls.
			m_nPreNum = m_nCurNum - m_nPreNum;
		}
		return playing;
	}

	public void Init(string attri)
	{
		m_strPlusMinus = string.Empty;
		// The meshes are set to a single space rather than an empty string, which differs from the
		// clearing done elsewhere.
		comboTextMesh.text = " ";
		comboTextMesh.Commit();
		comboTextMeshBG.text = " ";
		comboTextMeshBG.Commit();
		
		plusValue = 0;
		setAttribute(attri);
	}

	public void StartBounce(int val)
	{
		// Zero or negative values show nothing new; they only start a 0.5 s hide.
		if(val <= 0)
		{
			m_bHideTime = true;		
			m_fHideTime = 0.5f;
			m_fCurrentHideTime = 0;
		}
		else if(IsPossibleToStart(val))
		{
			m_bStartTextScrolling = true;
			// Calling Stop before Play restarts the legacy animation from its start even if it is
			// still playing.
			animation.Stop();
			animation.Play();
		}
	}

	public void Start_BounceAni(int val)
	{
		backPos = gameObject.transform.position;


		if(IsPossibleToStart(val))
		{
			AniType = ANITYPE.BOUNCE;

			// The path goes 70 units up from the spawn position and back in 0.4 s while the scale
			// grows by 1 in 0.2 s; LoopEnd runs when the path is done. Random digits are shown
			// until then.
			comboMovePath[0] = new Vector3(mpos.x, mpos.y, mpos.z);
			comboMovePath[1] = new Vector3(mpos.x, mpos.y + 70, mpos.z);
			comboMovePath[2] = new Vector3(mpos.x, mpos.y, mpos.z);

			iTween.MoveTo(gameObject, iTween.Hash("path", comboMovePath, "time", 0.4f, "easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.none, "oncomplete", "LoopEnd"));
			iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(mvec.x + 1.0f, mvec.y + 1.0f, 1f), "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.none));

			IsRamdomTxt = true;
		}
	}

	public void Start_BounceAni2(int val)
	{
		backPos = gameObject.transform.position;

		if(IsPossibleToStart(val))
		{
			m_bStartTextScrolling = true;
			animation.Stop();
			animation.Play();
		}
	}

	void LoopEnd()
	{
		// Any remaining tween is stopped before position and scale are restored, so it cannot keep
		// moving the object after the reset.
		iTween.Stop(gameObject);

		gameObject.transform.position = backPos;
		gameObject.transform.localScale = mvec;

		IsRamdomTxt    = false;

		// NowValue is set equal to MaxValue so that the counting branch of UpdateText finds
		// nothing left to add.
		NowValue = MaxValue;

		comboTextMesh.text = TextColorValue + m_strPlusMinus + MaxValue;
		comboTextMesh.Commit();
		comboTextMeshBG.text = m_strPlusMinus + MaxValue;
		comboTextMeshBG.Commit();
	}

	void LoopEnd2()
	{
		iTween.Stop(gameObject);

		gameObject.transform.position = backPos;
		gameObject.transform.localScale = mvec;

		IsRamdomTxt    = false;

		NowValue = MaxValue;

		m_bHideTime = true;		
		m_fHideTime = 1.0f;
		m_fCurrentHideTime = 0;

		comboTextMesh.text = TextColorValue + m_strPlusMinus + MaxValue;
		comboTextMesh.Commit();
		comboTextMeshBG.text = m_strPlusMinus + MaxValue;
		comboTextMeshBG.Commit();
	}

	public void HideHealText()
	{
		comboTextMesh.text = string.Empty;
		comboTextMesh.Commit();
		comboTextMeshBG.text = string.Empty;
		comboTextMeshBG.Commit();
	}

	public void Start_BounceAniOutFaidOut(int val)
	{
		backPos = gameObject.transform.position;

		if(IsPossibleToStart(val))
		{
			AniType = ANITYPE.BOUNCEOUTFAIDOUT;		
					
			// This tween only grows the scale by 0.01 over 0.3 s; its main effect is to keep the
			// random text running until LoopEnd shows the final value.
			iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(mvec.x+0.01f, mvec.y+0.01f, 1f), "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.none, "oncomplete", "LoopEnd"));
			
			IsRamdomTxt    = true;
		}
		
	}

	public void ResetDamage()
	{
		m_nDamage = 0;
	}

	public void Start_BounceAniPlayerDamage(int val, string sAtt)
	{
		// The value is shown as a negative. m_nDamage is summed across calls, so hits of 30 and
		// then 45 count up from 0 to 75.
		m_strPlusMinus = "-";
		setAttribute(sAtt);

		m_nDamage += val;

		backPos = gameObject.transform.position;

		// A zero hit sets a flag that makes UpdateText show "0" when the total is also 0.
		if (val == 0)
		{
			m_bNoDamage = true;
		}

		if (IsPossibleToStart(m_nDamage))
		{
			m_bStartTextScrolling = true;

			animation.Stop();
			animation.Play();

			// The hide timer runs from the start of the count-up with the current m_fHideTime, not
			// from its end.
			m_bHideTime = true;		
			m_fCurrentHideTime = 0;
		}
	}

	public void Start_BounceAniPlayerHeal(int val)
	{
		m_strPlusMinus = "+";
		// "6" is not one of the cases in setAttribute, so healing text uses the default "^0"
		// prefix.
		setAttribute("6");
		backPos = gameObject.transform.position;

		if (IsPossibleToStart(val))
		{
			m_bStartTextScrolling = true;
	
			animation.Stop();
			animation.Play();
		}
	}

	public void Start_BounceOnecAniPlayerHeal(int val)
	{
		m_strPlusMinus = "+";
		setAttribute("6");
		backPos = gameObject.transform.position;

		if (IsPossibleToStart(val))
		{
			// This heal does not start the hide timer directly; Update starts it after the legacy
			// animation stops.
			m_bOnceTextAni = true;

			m_bStartTextScrolling = true;
	
			animation.Stop();
			animation.Play();
		}
	}
	
	public void Start_FixedPlaceFadeOutAni(int maxval, int totalval)
	{		
		if(IsPossibleToStart(maxval))
		{
			AniType = ANITYPE.FIXEDPLACEFADEOUT;					
			// The text is shown as "NowValue/TotalValue" while counting, and the text reset
			// follows 0.8 s after the count finishes.
			TotalValue = totalval;			
		}
	}
	public void Start_FixedPlaceFadeOutAni_TotalFormat(int maxval, int totalval )
	{		
		if(IsPossibleToStart(maxval))
		{
			AniType = ANITYPE.FIXEDPLACEFADEOUT;					
			MaxValue = maxval;
			TotalValue = totalval;
		}
	}

	public void Start_MoveInFadeOutAni(int val)
	{	
		// The path is taken from the current position even when the value is negative and no tween
		// starts.
		MoveAniPathSetting();

		if(IsPossibleToStart(val))
		{
			AniType = ANITYPE.MOVEINFADEOUT;	
			StartiTween(comboTotaltime);
		}
	}
	public void Start_RandomMoveInFadeOutAni(int val, string sAtt)
	{
		setAttribute(sAtt);
		if(IsPossibleToStart(val))
		{
			AniType = ANITYPE.MOVEINFADEOUT;
			RandomMoveAniPathSetting();
			StartiTween(1.5f);
		}
	}
	
	public void Start_RandomMoveOutFadeOutAni(int val)
	{
		if(IsPossibleToStart(val))
		{
			AniType = ANITYPE.MOVEOUTFADEOUT;
			RandomMoveAniPathSetting();
			StartiTween(1f);
		}
	}

	public void Start_MoveOutFadeOutAni(int val)
	{	
		// The path climbs 10 and then 20 units over comboTotaltime; the text reset follows 0.8 s
		// after the count finishes.
		MoveAniPathSetting();

		if(IsPossibleToStart(val))
		{
			AniType = ANITYPE.MOVEOUTFADEOUT;
			StartiTween(comboTotaltime);
		}
	}
	
	void BounceAniPathSetting()
	{	
		comboMovePath = new Vector3[3];
		
		comboMovePath[0] = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
		// ComboTextHeight sets the peak of this up-and-back path.
		comboMovePath[1] = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + ComboTextHeight, gameObject.transform.position.z);
		comboMovePath[2] = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
	}
	
	void MoveAniPathSetting()
	{	
		comboMovePath = new Vector3[3];		
		comboMovePath[0] = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);		
		comboMovePath[1] = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y+10, gameObject.transform.position.z);		
		comboMovePath[2] = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y+20, gameObject.transform.position.z);
	}

	void RandomMoveAniPathSetting()
	{
		// These are integer Range calls, so each radius is 30 to 49 and each sign coin gives 0 or
		// 1. The end point lies two thirds of a step further along the same direction; for
		// example, r1_ = -42 gives x offsets of -42 and then -70.
		float radius1 = UnityEngine.Random.Range(30,50), radius2= UnityEngine.Random.Range(30,50), r1_,r2_;

		r1_ = radius1 * (UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1);
		r2_ = radius2 * (UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1);			
		
		comboMovePath = new Vector3[3];		
		comboMovePath[0] = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);		
		comboMovePath[1] = new Vector3(gameObject.transform.position.x+r1_, gameObject.transform.position.y+r2_, gameObject.transform.position.z);		
		comboMovePath[2] = new Vector3(gameObject.transform.position.x+r1_+r1_/3.0f*2, gameObject.transform.position.y+r2_+r2_/3.0f*2, gameObject.transform.position.z);
	}
		
	void UpdateText()
	{
		if(IsRamdomTxt)
		{
			m_fTextRotateTime += Time.deltaTime;
			if (m_fTextRotateTime >= 0.05f)
			{
				m_fTextRotateTime = 0;

				int val=0;

				// The random text keeps the digits above the highest power of ten that MaxValue
				// reaches and randomises everything below it. For example, MaxValue 3456 gives
				// 3000 plus a random 0..999. Values under 10 show 0.
				if( MaxValue/10000 > 0 )
				{	
					val = val + ( 10000 * ( MaxValue/10000 ) );					
					val = val + UnityEngine.Random.Range(0,10000);						
				}
				else if( MaxValue/1000 > 0 )
				{	
					val = val + ( 1000 * ( MaxValue/1000 ) );					
					val = val + UnityEngine.Random.Range(0,1000);			
				}
				else if( MaxValue/100 > 0 )
				{	
					val = val + ( 100 * ( MaxValue/100 ) );					
					val = val + UnityEngine.Random.Range(0,100);		
				}
				else if( MaxValue/DevisionVal > 0 )
				{
					val = val+ (DevisionVal * (MaxValue/DevisionVal)  );					
					val = val + UnityEngine.Random.Range(0,DevisionVal);					
				}

				comboTextMesh.text = TextColorValue + m_strPlusMinus + (val);
				comboTextMesh.Commit();
				comboTextMeshBG.text = m_strPlusMinus + (val);
				comboTextMeshBG.Commit();
			}
		}
		else
		{
			if(playing)
			{
				m_fTextRotateTime += Time.deltaTime;
				if (m_fTextRotateTime >= 0.03f)
				{
					m_fTextRotateTime = 0;
					// The count advances every 0.03 s by plusValue and is clamped at MaxValue.
					// When it stops, CheckTextResetReserve decides whether the reset delay starts.
					if(NowValue!=MaxValue)
					{
						NowValue += plusValue;					
						
						if(plusValue < 0)
						{
							if(NowValue <= MaxValue)
							{
								NowValue =MaxValue;
								playing = false;
								CheckTextResetReserve();
							}
						}
						else
						{
							if(NowValue >= MaxValue)
							{
								NowValue =MaxValue;
								playing = false;
								CheckTextResetReserve();
							}
						}

						string strText = string.Empty;
						if( AniType == ANITYPE.FIXEDPLACEFADEOUT )
						{
							strText = NowValue + "/" + TotalValue;
						}
						else
						{
							strText =  NowValue.ToString();
						}

						comboTextMesh.text = TextColorValue + m_strPlusMinus + strText;
						comboTextMesh.Commit();
						comboTextMeshBG.text = m_strPlusMinus + strText;
						comboTextMeshBG.Commit();
					}				
					else
					{
						// With nothing left to count, "0" is shown only for a zero-damage hit, so
						// other zero values keep their current text.
						if (MaxValue == 0 && m_bNoDamage)
						{
							comboTextMesh.text = "0";
							comboTextMesh.Commit();
							comboTextMeshBG.text = "0";
							comboTextMeshBG.Commit();
						}
					}
				}
			}
		}
	}
	
	void CheckTextResetReserve()
	{
		// Only the fade-out types clear the text after TextResetDelayTime; other types keep the
		// final value until something else clears it.
		if(AniType == ANITYPE.MOVEOUTFADEOUT ||
			AniType == ANITYPE.FIXEDPLACEFADEOUT ||
			AniType == ANITYPE.BOUNCEOUTFAIDOUT )
		{	
			TextResetReserve=true;
			NowTextResetDelayTime = 0;
		}
	}
	
	void TextReset()
	{
		if(TextResetReserve)
		{
			NowTextResetDelayTime += Time.deltaTime;
			if(NowTextResetDelayTime >= TextResetDelayTime)
			{
				TextResetReserve = false;
				NowTextResetDelayTime = 0;

				NowValue = 0;
				MaxValue    = 0;
				comboTextMesh.text = string.Empty;
				comboTextMesh.Commit();
				comboTextMeshBG.text = string.Empty;
				comboTextMeshBG.Commit();
			}
		}
	}
	
	void StartiTween(float ttime)
	{	
		// Moves along comboMovePath in world space and then calls ComboAnimationEnd on this
		// object.
		iTween.MoveTo(gameObject, iTween.Hash("path", comboMovePath, "time", ttime, "easetype", iTween.EaseType.easeInOutCubic, "looptype", iTween.LoopType.none, "islocal", false, "oncomplete", "ComboAnimationEnd", "oncompletetarget", gameObject));
	}
	
	void ComboAnimationEnd()
	{	
		// Of the tween-driven types, only the fixed-place type has its text cleared when the move
		// ends.
		if(AniType == ANITYPE.FIXEDPLACEFADEOUT)	
		{
			comboTextMesh.text = string.Empty;
			comboTextMesh.Commit();
			comboTextMeshBG.text = string.Empty;
			comboTextMeshBG.Commit();
		}
	}
	
	public void setAttribute(string attribute)
	{
		// 공격속성에 따라 텍스트 색상 변경
		switch (attribute)
		{
			case "F" : TextColorValue = "^1"; break; // 빨간색
			case "W" : TextColorValue = "^2"; break; // 파란색
			case "T" : TextColorValue = "^0"; break; // 하얀색
			case "L" : TextColorValue = "^4"; break; // 녹색
			case "D" : TextColorValue = "^3"; break; // 노란색
			default  : TextColorValue = "^0"; break;
		}
	}

	/// <summary>
	/// Splits a 0xRRGGBB integer into an opaque Color. For example, 0xFF8000 gives r 1, g 128/255 ≈
	/// 0.502 and b 0.
	/// </summary>
	Color HexToRGB(int pColor)
	{
		Color ColorTemp;
		ColorTemp.r = ((pColor & 0xff0000) >> 16)/(float)0xff;
		ColorTemp.g = ((pColor & 0x00ff00) >> 8)/(float)0xff;
		ColorTemp.b = (pColor  & 0x0000ff)/(float)0xff;
		ColorTemp.a = 1f;
			
		return ColorTemp;
	}
}
