using UnityEngine;

/// <summary>
/// Portrait slot for one party member. It shows the element frame, damage numbers and skill
/// effects, and a 0.1 second enlarge pulse on its frame.
/// </summary>
public class PartyPlayerControl : MonoBehaviour {
	
    /// <summary>
    /// 캐릭터 속성
    /// </summary>
    public UISprite mCharAtt;
	
    /// <summary>
    /// 캐릭터
    /// </summary>
	public UISprite mMyCharImg;
    /// <summary>
    /// 바운스 이펙트
    /// </summary>
    public battle_EffectText mTextAni;

    /// <summary>
    /// 예약 데미지
    /// </summary>
    private int mReserveDamage;

    private string m_sAtt;
	
	/// <summary>
	/// 공격력 형
	/// </summary>
	public tk2dAnimatedSprite mWindowAni;
	
	private bool	m_bBbangStart;
	
	private float	m_fWinEffTime;
	
	private Vector3 m_vBackScale;
	
	private Vector3 m_cCalScale;
	
	public bool m_bClick;

	public tk2dAnimatedSprite  UseSkillAni;
	public tk2dAnimatedSprite  FullSkillAnil;
	
	///--------------------------------------------------------------------------------------
    /// <summary>
	/// Awake this instance.
	/// </summary>
	///--------------------------------------------------------------------------------------
	private void Awake()
	{
        //방어력 옆 배경 날개 비활성화
		mWindowAni.gameObject.SetActiveRecursively(false);
		FullSkillAnil.gameObject.SetActiveRecursively(false);
		
		m_vBackScale = mWindowAni.transform.localScale;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(m_bBbangStart)
		{
			mWindowAni.transform.localScale = m_cCalScale;
			
			m_fWinEffTime += Time.deltaTime;
			if(m_fWinEffTime >= 0.1f)
			{
				m_bBbangStart = false;
				mWindowAni.transform.localScale = m_vBackScale;
			}
		}
	}
	
	/// <summary>
	/// 캐릭터 속성
	/// </summary>
	public string sAtt
	{
		get{return m_sAtt;}
	}
	
    /// <summary>
    /// Sets the player.
    /// </summary>
    /// <param name="Player">Player.</param>
    public void SetPlayer(HeroClass Player)
    { 
		mMyCharImg.atlas = GameManager.instance.GetAtlasName("ThumbnailAtlas");
        mMyCharImg.spriteName = Player.m_sHeroID + "_thm";
        mReserveDamage = 0;
		
		m_sAtt = Player.m_sAtt;
		
		if(m_sAtt == "F")
		{
			mCharAtt.spriteName = "frame_fire";
		}
		else if(m_sAtt == "W")
		{
			mCharAtt.spriteName = "frame_water";
		}
		else if(m_sAtt == "T")
		{
			mCharAtt.spriteName = "frame_tree";
		}
		else if(m_sAtt == "L")
		{
			mCharAtt.spriteName = "frame_light";
		}
		else if(m_sAtt == "D")
		{
			mCharAtt.spriteName = "frame_dark";
		}
        mTextAni.Init(m_sAtt);
    }

    /// <summary>
    /// 풀스킬 이펙트를 보여준다. 
    /// </summary>
    public void ShowFullSkillEff()
    {
        FullSkillAnil.gameObject.SetActiveRecursively(true);
    }

    /// <summary>
    /// 풀스킬 이펙트를 숨긴다.
    /// </summary>
    public void HideFullSkillEff()
    {
        FullSkillAnil.gameObject.SetActiveRecursively(false);
    }
	
	/// <summary>
	/// 데미지 값을 임시저장한다.
	/// </summary>
	/// <param name='damage'>
	/// Damage.
	/// </param>
	public void ReserveAttackPower(int damage)
	{
		mReserveDamage = damage;
	}

	/// <summary>
	/// 방어력
	/// </summary>
	public void SetAttackPower()
	{
        mWindowAni.gameObject.SetActiveRecursively(true);
		m_bBbangStart = true;
		m_fWinEffTime = 0.0f;
		
		mWindowAni.transform.localScale = m_vBackScale;
		
		float fx = mWindowAni.transform.localScale.x + mWindowAni.transform.localScale.x * 0.5f;
		// For example, a base of 100 x 80 becomes 150 x 120.
		float fy = mWindowAni.transform.localScale.y + mWindowAni.transform.localScale.y * 0.5f;
		
		m_cCalScale = new Vector3(fx,fy,mWindowAni.transform.localScale.z);
		
        mTextAni.StartBounce(mReserveDamage);
    }

    public void ShowBBangTuigiAni(int damage)
    {
        mTextAni.StartBounce(damage);
    }

    /// <summary>
    /// 방어력 형을 숨긴다.
    /// </summary>
    public void HideWindEffect()
    {
        mWindowAni.gameObject.SetActiveRecursively(false);
    }


    void OnPress(bool isPressed)
    {
        if(isPressed) {
			// Holds true only while the slot is pressed.
			m_bClick = true;
		}
		else {
			m_bClick = false;
		}
    }

	public void ShowUseSkillEffect()
	{
		UseSkillAni.Play();
	}
}
