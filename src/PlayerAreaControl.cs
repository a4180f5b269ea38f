/*
 * Runs the player's side of the battle HUD: the health label and gauge bar, buff icons, damage and
 * heal number popups, a cloud effect that slides along the bar on a heal, the fever and overheat
 * visuals, and the main character model picked by CMData.instance.mPlayerInfo.m_nMainCharSQ (1, 2
 * or 3). SetHealth sets the maximum, and the ratio current/max is used everywhere the bar is
 * drawn. DecHP, Hit and SetHeal change current health through SetBarValue, which tweens the bar
 * and sets a per-frame step that BarAnimation, called from Update, uses to count the label toward
 * the new value. Hit and DecHP also shake this object along a random iTween path whose completion
 * callbacks put it back and, for Hit, may end the enemy turn. Update does nothing until
 * UIManager.instance.bMainGameStart is true, and the animation methods act on PlayerChar, which
 * SetMainChar assigns.
 */
using UnityEngine;
using System.Collections;

public class PlayerAreaControl : MonoBehaviour
{
    /// <summary>
    /// 체력 수치 표시 라벨
    /// </summary>
	public UILabel		HealthText;
	
    /// <summary>
    /// 체력 수치 표시 라벨 백그라운드
    /// </summary>
	public UILabel		HealthTextBG;
	
    /// <summary>
    /// 체력 게이지 바
    /// </summary>
	public UISlicedSprite	GageBar;
	
    /// <summary>
    /// 현재 체력 수치
    /// </summary>
	private float	m_fCurrentHealth;

    /// <summary>
    /// 체력 전체 수치
    /// </summary>
	private float	m_fMaxHealth;
		
	/// <summary>
	/// Position saved just before a shake path starts; EndMove and EndMove2 write it back so the
	/// random path leaves no drift.
	/// </summary>
	private Vector3	mMyObjectPos;
	
    /// <summary>
    /// 바운스 이펙트
    /// </summary>
	public battle_EffectText mHPDamage;
	
	/// <summary>
	/// Per-frame step that BarAnimation adds to the displayed health; positive while healing,
	/// negative while taking damage, computed in SetBarValue.
	/// </summary>
	private int		m_nPlusNum;
	
	/// <summary>
	/// Health value currently shown in the label (a float, despite its prefix); BarAnimation moves
	/// it toward m_fCurrentHealth one step per frame.
	/// </summary>
	private float	m_bPreHealth;
	
    /// <summary>
    /// 힐 이펙트
    /// </summary>
	public tk2dAnimatedSprite	HealthAni;
	
    /// <summary>
    /// 구름
    /// </summary>
	public GameObject CrossEffect;
	
    /// <summary>
    /// 구름 나오는 시간
    /// </summary>
	private float m_fCrossShowTime;

    /// <summary>
    /// 크로스 이펙트 나옴? 
    /// </summary>
	private bool m_bCrossShow;

    /// <summary>
    /// 구름 이동 포인트 
    /// </summary>
	private float m_fMovePoint;

    /// <summary>
    /// 구름 스타트 지점?
    /// </summary>
	private Vector3 m_vStartMovePoint;

    /// <summary>
    /// 구름 시작 지점 X
    /// </summary>
	private float m_fBackX;

    //메인 캐릭터 애니메이션 부분
    public GameObject       MainChar1Pos;
    public GameObject       MainChar2Pos;
	
    /// <summary>
    /// 플레이어 캐릭터
    /// </summary>
	public MainCharControl	PlayerChar;
	
    /// <summary>
    /// 캐릭터 피격 이펙트 
    /// </summary>
    public GameObject       PlayerDamage;
	
    /// <summary>
    /// Hits taken during the current enemy turn; Hit increments it and EndMove compares it with
    /// mg_dungeon's enemy attack count, then resets it to 0.
    /// </summary>
    private int	m_nHitCount;
	
	/// <summary>
	/// 현재 체력 수치
	/// </summary>
	public float fCurrentHealth
	{
		get{return m_fCurrentHealth;}
	}
	
	/// <summary>
	/// 체력 전체 수치
	/// </summary>
	public float fMaxHealth
	{
		get{return m_fMaxHealth;}
	}
	
	/// <summary>
	/// Hit and EndMove read and write the counter through this property.
	/// </summary>
	public int nHitCount
	{
		 get{return m_nHitCount;}
		 set{m_nHitCount = value;}
	}

    /// <summary>
    /// Buff icon slots, all hidden in Awake; SettingBuffList indexes this array directly, so its
    /// index must be below Length.
    /// </summary>
    public UISprite[] m_PlayerBuffSprList;

    /// <summary>
    /// 스킬 전수 캐릭터 
    /// </summary>
    private HeroClass SkillHero;

    /// <summary>
    /// 피버 이펙트 배경.
    /// </summary>
    public GameObject FeverEffect;
    /// <summary>
    /// 피버 중일 때 색 설정해주기.
    /// </summary>
    public tk2dAnimatedSprite[] FeverMat;


    /// <summary>
    /// Anchor transform that GetPlayerPos and GetAttackPlayerPos offset from.
    /// </summary>
    public Transform MainCharPos;
	
	/// <summary>
	/// Shown together in fever and overheat mode; only the Ball object gets a per-character
	/// position, and CharAniAttack hides it when an attack starts.
	/// </summary>
	public GameObject CharFeverEffectBurn;
	public GameObject CharFeverEffectBall;
	
	/// <summary>
	/// 과열모드인지 설정.
	/// </summary>
	public bool m_bOverAttack;
	
	/// <summary>
	/// The max width of the gage.
	/// </summary>
	public  float MaxGageScale = 676.0f;
	
	///--------------------------------------------------------------------------------------
    /// <summary>
	/// Awake this instance.
	/// </summary>
	///--------------------------------------------------------------------------------------
	private void Awake()
	{
		// Heal animation is stopped and hidden until SetBarValue plays it on a heal.
		HealthAni.Stop();
		HealthAni.gameObject.SetActiveRecursively(false);
		// The cloud stays hidden until a heal on a bar that is not full turns it on.
		CrossEffect.SetActiveRecursively(false);
		
        for(int i=0; i<m_PlayerBuffSprList.Length; ++i)
        {
            m_PlayerBuffSprList[i].gameObject.SetActiveRecursively(false);
        }

		CharFeverEffectBurn.SetActiveRecursively( false );
		CharFeverEffectBall.SetActiveRecursively( false );
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Until the main game starts, neither the cloud nor the health label is animated.
		if(!UIManager.instance.bMainGameStart)
			return;
		

		///--------------------------------------------------------------------------------------
		/// <summary>
		///	 크로스 이펙트
		/// </summary>
		///--------------------------------------------------------------------------------------
		if(m_bCrossShow)
		{
			// The timer runs even after CrossEnd hides the cloud early, so m_bCrossShow still
			// clears after 1.5 seconds.
			m_fCrossShowTime += Time.deltaTime;
		
			// Moves the cloud right at m_fMovePoint units per second and stops once it passes its
			// start x plus m_fMovePoint, so it travels about the gained bar width in roughly one
			// second.
			if(CrossEffect.transform.position.x <= m_fBackX + m_fMovePoint)
				CrossEffect.transform.position = new Vector3(CrossEffect.transform.position.x + (m_fMovePoint * Time.deltaTime),
														 CrossEffect.transform.position.y, CrossEffect.transform.position.z);
		
			// After 1.5 seconds the cloud is hidden and the timer reset for the next heal.
			if(m_fCrossShowTime >= 1.5f)
			{
				m_fCrossShowTime = 0.0f;
				m_bCrossShow = false;
				CrossEffect.SetActiveRecursively(false);
			}
		}
	
		// Runs every frame while the game is started so the label keeps counting toward the latest
		// health.
		BarAnimation();
	}
	
	///--------------------------------------------------------------------------------------
    /// <summary>
    /// 버프 리스트
    /// </summary>
	///--------------------------------------------------------------------------------------
	public void SettingBuffList( string sType , int nIndex )
	{
		// The slot is activated before the type is checked, so an unlisted type leaves the slot
		// visible with whatever sprite name it already had.
		m_PlayerBuffSprList[nIndex].gameObject.SetActiveRecursively(true);
		
 		// Several buff types share one icon: AT01 and AT04 both show AT02, AC01 and AT16 show
 		// AC01, AT20 and AT21 show AT20.
 		if(sType == "AC04")
		{
			m_PlayerBuffSprList[nIndex].spriteName = "AC04";
		}
		else if(sType == "AT01" )
		{
			m_PlayerBuffSprList[nIndex].spriteName = "AT02";
		}
		else if(sType == "AR01"  )
		{
			m_PlayerBuffSprList[nIndex].spriteName = "AR01";
		}
		else if(sType == "AC01" || sType == "AT16"  )
		{
			m_PlayerBuffSprList[nIndex].spriteName = "AC01";
		}
 		else if(sType == "AT04" )
		{
			m_PlayerBuffSprList[nIndex].spriteName = "AT02";
		}
		else if(sType == "AT20" || sType == "AT21")
		{
			m_PlayerBuffSprList[nIndex].spriteName = "AT20";
		}
	}
	
    /// <summary>
    /// 버프리스트 클리어
    /// </summary>
    ///--------------------------------------------------------------------------------------
    public void ClearBuffList( )
    {
        // Only hides the slots; sprite names stay as they were until SettingBuffList sets them
        // again.
        for(int i=0; i<m_PlayerBuffSprList.Length; ++i)
        {
            m_PlayerBuffSprList[i].gameObject.SetActiveRecursively(false);
        }
    }
	
    ///--------------------------------------------------------------------------------------
    /// <summary>
    /// 체력 바 애니메이션
    /// </summary>
    ///--------------------------------------------------------------------------------------
    private void	BarAnimation()
    {
        // Does nothing once the shown value equals the target; the clamps below make it land
        // exactly, so this exact float test does stop.
        if(m_bPreHealth != m_fCurrentHealth)
        {
			// Adds one step; with a step of -15 a drop from 1000 to 700 takes 20 frames.
			m_bPreHealth += m_nPlusNum;
			
			if(m_nPlusNum > 0)
			{
	            // Clamp on overshoot in the direction of travel, so the value ends exactly on the
	            // target and the outer test turns false.
	            if(m_bPreHealth >= m_fCurrentHealth)
	            {
	                m_bPreHealth = m_fCurrentHealth;
	            }
			}
			else
			{
				if(m_bPreHealth <= m_fCurrentHealth )
	           {
	                m_bPreHealth = m_fCurrentHealth;
	            }
			}

            // Values are truncated to int before formatting, so fractional health is never shown.
            HealthText.text = GameManager.instance.GetNumToString((int)m_bPreHealth) + " / " + GameManager.instance.GetNumToString((int)m_fMaxHealth);
            HealthTextBG.text = HealthText.text;
        }

    }
    
	/// <summary>
	/// 팝업에서 저장된 체력바를 세팅해준다.
	/// </summary>
	/// <param name='nHP'>
	/// N HP.
	/// </param>
	public void LoadSetHeal( int nHP )
	{
		// Sets shown and current health together so no count animation runs; relies on
		// m_fMaxHealth already set by SetHealth.
		m_bPreHealth = m_fCurrentHealth = nHP;
		
		HealthText.text = GameManager.instance.GetNumToString((int)m_fCurrentHealth) + " / " + GameManager.instance.GetNumToString((int)m_fMaxHealth);
		HealthTextBG.text = HealthText.text;
		// Bar width is the health ratio times MaxGageScale; 300 of 600 with the default 676 gives
		// a width of 338.
		GageBar.transform.localScale = new Vector3(m_fCurrentHealth / m_fMaxHealth * MaxGageScale,GageBar.transform.localScale.y,1.0f);
	}
	
    ///--------------------------------------------------------------------------------------
    /// <summary>
    /// 체력 초기화
    /// </summary>
    /// <param name="fMaxHealth">체력</param>
    ///--------------------------------------------------------------------------------------
    public void SetHealth(float fMaxHealth)
    {
        // 폰트 넘버 초기화
        mHPDamage.Init("6");

		// All three values match, so the bar is drawn full and BarAnimation has nothing to count.
		m_bPreHealth = m_fCurrentHealth = m_fMaxHealth = fMaxHealth;
	
		HealthText.text = GameManager.instance.GetNumToString((int)m_fCurrentHealth) + " / " + GameManager.instance.GetNumToString((int)m_fMaxHealth);
		HealthTextBG.text = HealthText.text;
		GageBar.transform.localScale = new Vector3(m_fCurrentHealth / m_fMaxHealth * MaxGageScale,GageBar.transform.localScale.y,1.0f);

    }
	
	
    ///--------------------------------------------------------------------------------------
    /// <summary>
    /// SetFeverMode
    /// </summary>
    /// <param name="Result">result.</param>
    ///--------------------------------------------------------------------------------------
    public void SetFeverMode(bool Result)
    {
        // Fever on: fever animation, background, looping start sound, tint and character effects.
        if ( Result ) {
			CharFeverMode( true );
            FeverEffect.SetActiveRecursively(true);
			SoundManager.instance.PlaySound( "Fever_Start", true );
			
            // Each FeverMat sprite gets a color chosen by mg_dungeon.instance.m_nFeverAtt: 0 to 3
            // each have their own color and any other value uses the last; alpha is 160/255 in
            // every case.
            for(int i=0;i<FeverMat.Length;i++){
                if (mg_dungeon.instance.m_nFeverAtt == 0){
                    FeverMat[i].color = new Color(255/255.0f, 102/255.0f, 21/255.0f, 160/255.0f);
                }else if (mg_dungeon.instance.m_nFeverAtt == 1){
                    FeverMat[i].color = new Color(71/255.0f, 120/255.0f, 244/255.0f, 160/255.0f);
                }else if (mg_dungeon.instance.m_nFeverAtt == 2){
                    FeverMat[i].color = new Color(67/255.0f, 112/255.0f, 33/255.0f, 160/255.0f);
                }else if (mg_dungeon.instance.m_nFeverAtt == 3){
                    FeverMat[i].color = new Color(145/255.0f, 130/255.0f, 42/255.0f, 160/255.0f);
                }else{
                    FeverMat[i].color = new Color(122/255.0f, 36/255.0f, 105/255.0f, 160/255.0f);
                }
            }
			
			CharFeverEffectBurn.SetActiveRecursively( true );
			CharFeverEffectBall.SetActiveRecursively( true );
            // The Ball effect is placed per main character; for any other character number it
            // keeps its previous local position.
            if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
            {
                CharFeverEffectBall.transform.localPosition = new Vector3(625f, 2253f, 1579f);
            }
            else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
            {
                CharFeverEffectBall.transform.localPosition = new Vector3(-60f, 760f, 1579f);
            }
            else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
            {
                CharFeverEffectBall.transform.localPosition = new Vector3(712f, 1987f, 1579f);
            }
        } else {
			// Fever off: stop the sound, return to idle and hide every fever visual.
			SoundManager.instance.StopSound( "Fever_Start" );
			
			CharAniIdle();
            FeverEffect.SetActiveRecursively(false);
				
			CharFeverEffectBurn.SetActiveRecursively( false );
			CharFeverEffectBall.SetActiveRecursively( false );
        }
    }

	/// <summary>
	/// Same as fever mode but without the FeverEffect background or tint; the flag stored at the
	/// end makes CharAniAttack pick the fever attack clip.
	/// </summary>
	public void SetOverAttackMode( bool Result )
	{
		if ( Result ) {
			
 			CharFeverMode( true );
			SoundManager.instance.PlaySound( "Fever_Start", true );
			
			CharFeverEffectBurn.SetActiveRecursively( true );
			CharFeverEffectBall.SetActiveRecursively( true );
            if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
            {
                CharFeverEffectBall.transform.localPosition = new Vector3(625f, 2253f, 1579f);
            }
            else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
            {
                CharFeverEffectBall.transform.localPosition = new Vector3(-60f, 760f, 1579f);
            }
            else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
            {
                CharFeverEffectBall.transform.localPosition = new Vector3(712f, 1987f, 1579f);
            }
        } else {
			SoundManager.instance.StopSound( "Fever_Start" );
			
			CharAniIdle();
			
			CharFeverEffectBurn.SetActiveRecursively( false );
			CharFeverEffectBall.SetActiveRecursively( false );
        }
		
		// Set after the visuals, on both paths, so turning overheat off also clears the flag.
		m_bOverAttack = Result;
	}
	
    ///--------------------------------------------------------------------------------------
    /// <summary>
    /// 힐
    /// </summary>
    /// <param name="nHeal">회복 체력</param>
    ///--------------------------------------------------------------------------------------
    public void SetHeal(int nHeal)
    {
        // A heal is a bar change with isAttack false, which also plays the heal sound, animation
        // and cloud.
        SetBarValue(false, nHeal);
    }

    ///--------------------------------------------------------------------------------------
    /// <summary>
    /// 체력바
    /// </summary>
    /// <param name="isAttack">true : 데미지, false : 회복</param>
    ///--------------------------------------------------------------------------------------
    private void SetBarValue(bool isAttack, int damage)
    {
        
        // 체력바
        mHPDamage.ResetDamage();
        // Snaps the shown value to the current health, so any count still running jumps to its end
        // and the new count starts from the old health.
        m_bPreHealth = m_fCurrentHealth;
        
        if(isAttack)
        {
            // Damage is clamped at 0, so health never goes negative.
            m_fCurrentHealth -= damage;
			
            if(m_fCurrentHealth <= 0)
            {
                m_fCurrentHealth = 0;
            }
        }
        else
        {
            SoundManager.instance.PlaySound("HpRecup", false);

            HealthAni.gameObject.SetActiveRecursively(true);
            HealthAni.Play();
            ///--------------------------------------------------------------------------------------
            /// <summary>
            ///  체력 구름
            /// </summary>
            ///--------------------------------------------------------------------------------------
            if(m_fCurrentHealth < m_fMaxHealth)
            {
            	m_bCrossShow = true;
            	CrossEffect.SetActiveRecursively(true);
            	// The cloud starts at the bar's x plus its current width before the tween grows
            	// it.
            	m_vStartMovePoint = new Vector3(GageBar.gameObject.transform.position.x + GageBar.gameObject.transform.localScale.x, CrossEffect.transform.position.y, CrossEffect.transform.position.z);
            	CrossEffect.transform.position = m_vStartMovePoint;
            	// Start x kept for Update's stop test.
            	m_fBackX = CrossEffect.transform.position.x;
            }
			
            m_fCurrentHealth += damage;

            // Heal is clamped to the maximum, so overheal is dropped.
            if(m_fCurrentHealth >= m_fMaxHealth)
            {
                m_fCurrentHealth = m_fMaxHealth;
            }
        }
		
		// The difference is truncated and then integer-divided by 20 so the count takes about 20
		// frames; a heal from 400 to 600 gives a step of 10.
		m_nPlusNum = (int)(m_fCurrentHealth - m_bPreHealth) / 20;
		
		// For changes under 20 the step would be 0 and the count would never move, so the raw
		// amount is used; it is positive even for damage, so damage of 10 from 500 gives +10, the
		// first frame overshoots the 490 target and BarAnimation snaps to it.
		if(m_nPlusNum == 0)
			m_nPlusNum = damage;
		
		m_fMovePoint = 0.0f;
        float progress = (m_fCurrentHealth / m_fMaxHealth)*MaxGageScale;
        
		// Width gained (negative on damage) measured against the bar's width before the tween;
		// Update moves the cloud by this much.
		m_fMovePoint = progress - GageBar.transform.localScale.x;
		
        // The bar grows or shrinks to the new width over one second while the label counts on its
        // own schedule.
        iTween.ScaleTo(GageBar.gameObject, new Vector3(progress, GageBar.gameObject.transform.localScale.y, 1.0f), 1.0f);

        // When the old value is 0 or below, the label is written now, because if the new value is
        // also 0 BarAnimation sees no difference and would never refresh it.
        if(m_bPreHealth <= 0)
        {
            HealthText.text = GameManager.instance.GetNumToString((int)m_bPreHealth) + " / " + GameManager.instance.GetNumToString((int)m_fMaxHealth);
            HealthTextBG.text = HealthText.text;
        }
    }

	
	/// <summary>
	/// Hides the cloud early; Update's timer still runs until it clears m_bCrossShow.
	/// </summary>
	public void CrossEnd()
	{
		CrossEffect.SetActiveRecursively(false);
	}
	
    ///--------------------------------------------------------------------------------------
    /// <summary>
    /// 몹 공격했을 떄 몹 데미지 세팅.
    /// </summary>
    /// <param name="Damage">Damage.</param>
    /// <param name="sAtt">S att.</param>
    ///--------------------------------------------------------------------------------------
    public void DecHP(int Damage, string sAtt)
    {
        // Shake radius in world units around the saved position.
        float fValue = 5;
		
		// Saved so EndMove2 can restore the exact start after the random path.
		mMyObjectPos = gameObject.transform.position;
		
		// Six random points, each in one quadrant next to the start, in an order that makes the
		// object jitter back and forth.
		Vector3[] movePath = new Vector3[6];
		
		float fx = 0.0f;
		float fy = 0.0f;
		
		
		fx = Random.Range(mMyObjectPos.x - fValue, mMyObjectPos.x);
		fy = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fValue);
		movePath[0] = new Vector3(fx,fy, mMyObjectPos.z);
		
		fx = Random.Range(mMyObjectPos.x, mMyObjectPos.x + fValue);
		fy = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fValue);
		movePath[1] = new Vector3(fx,fy, mMyObjectPos.z);
		
		fx = Random.Range(mMyObjectPos.x - fValue, mMyObjectPos.x);
		fy = Random.Range(mMyObjectPos.y - fValue, mMyObjectPos.y);
		movePath[2] = new Vector3(fx,fy, mMyObjectPos.z);
		
		fx = Random.Range(mMyObjectPos.x, mMyObjectPos.x + fValue);
		fy = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fValue);
		movePath[3] = new Vector3(fx,fy, mMyObjectPos.z);
		
		fx = Random.Range(mMyObjectPos.x, mMyObjectPos.x + fValue);
		fy = Random.Range(mMyObjectPos.y - fValue, mMyObjectPos.y);
		movePath[4] = new Vector3(fx,fy, mMyObjectPos.z);
		
		fx = Random.Range(mMyObjectPos.x - fValue, mMyObjectPos.x);
		fy = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fValue);
		movePath[5] = new Vector3(fx,fy, mMyObjectPos.z);
		
		
		// A 0.3 second linear path; iTween calls EndMove2 on this object when it finishes, which
		// only restores the position and does not end the enemy turn.
		Hashtable param = iTween.Hash("path", movePath, "time", 0.3f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "EndMove2"); 
		iTween.MoveTo(this.gameObject, param);
		
		// The popup uses the damage and attack attribute passed in; the bar change follows through
		// SetBarValue.
		mHPDamage.Start_BounceAniPlayerDamage(Damage, sAtt);

        SetBarValue(true, Damage);
    }

    ///--------------------------------------------------------------------------------------
    /// <summary>
    /// 피격 이펙트
    /// </summary>
    /// <param name="val">string::공격 키, int::데미지 순으로 구성됨.</param>
    ///--------------------------------------------------------------------------------------
    private void Hit(object val)
    {
        //피격 사운드 추가
        VoiceManager.instance.PlaySound("voice002");

        // Expects "effect,damage"; a missing comma leaves sData with one entry so sData[1] throws,
        // and a damage that is not an integer makes int.Parse throw.
        string[] sData =  ((string)val).Trim().Split(',');
        string sEffect = sData[0];
        int nDamage = int.Parse(sData[1]);
		
		// mg_dungeon is told about the raw damage before it is applied to the bar.
		mg_dungeon.instance.CheckReflectDamage( nDamage );
		
		// Counted as soon as the hit arrives, before the shake ends; EndMove checks the total.
		nHitCount ++;
		
		float fValue = 5;
		mMyObjectPos = gameObject.transform.position;
		
		Vector3[] movePath = new Vector3[6];
		
		float fx = 0.0f;
		float fy = 0.0f;
		
		
		fx = Random.Range(mMyObjectPos.x - fValue, mMyObjectPos.x);
		fy = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fValue);
		movePath[0] = new Vector3(fx,fy, mMyObjectPos.z);
		
		fx = Random.Range(mMyObjectPos.x, mMyObjectPos.x + fValue);
		fy = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fValue);
		movePath[1] = new Vector3(fx,fy, mMyObjectPos.z);
		
		fx = Random.Range(mMyObjectPos.x - fValue, mMyObjectPos.x);
		fy = Random.Range(mMyObjectPos.y - fValue, mMyObjectPos.y);
		movePath[2] = new Vector3(fx,fy, mMyObjectPos.z);
		
		fx = Random.Range(mMyObjectPos.x, mMyObjectPos.x + fValue);
		fy = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fValue);
		movePath[3] = new Vector3(fx,fy, mMyObjectPos.z);
		
		fx = Random.Range(mMyObjectPos.x, mMyObjectPos.x + fValue);
		fy = Random.Range(mMyObjectPos.y - fValue, mMyObjectPos.y);
		movePath[4] = new Vector3(fx,fy, mMyObjectPos.z);
		
		fx = Random.Range(mMyObjectPos.x - fValue, mMyObjectPos.x);
		fy = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fValue);
		movePath[5] = new Vector3(fx,fy, mMyObjectPos.z);
		
		
		// Same shake as DecHP, but the callback is EndMove, which can end the enemy turn.
		iTween.MoveTo(this.gameObject, iTween.Hash("path", movePath, "time", 0.3f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "EndMove")); 
		
		mHPDamage.Start_BounceAniPlayerDamage(nDamage, sEffect);

		//데미지
		SetBarValue(true, nDamage);


        // The damage clip is picked per main character; the clip is stopped first so repeated hits
        // restart it from the beginning.
        if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
        {
            PlayerChar.animation.Stop();
            PlayerChar.animation.Play("mini_damage");
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
        {
            PlayerChar.animation.Stop();
            PlayerChar.animation.Play("kai_damege_edit");
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
        {
            PlayerChar.animation.Stop();
            PlayerChar.animation.Play("aria_damage");
        }

        // The hit effect clip restarts on every hit.
        PlayerDamage.animation.Stop();
        PlayerDamage.animation.Play("main_damages_eff_ani");
    }

    ///--------------------------------------------------------------------------------------
    /// <summary>
    /// 위치 이동 완료 이벤트 (몬스터 공격 ㅡ 플레이어)
    /// </summary>
    ///--------------------------------------------------------------------------------------
    private void EndMove()
    {
		// Restores the position saved in Hit before deciding on the turn.
		gameObject.transform.position = mMyObjectPos;
		
		// When the hits counted reach the enemy's attack count, the counter resets and the enemy
		// turn ends; an earlier shake ending does nothing more.
		if(mg_dungeon.instance.GetEnemyAttackCount() <= nHitCount)
		{
			nHitCount = 0;
			mg_dungeon.instance.EndEnemyTurn();
		}
    }
	
    ///--------------------------------------------------------------------------------------
    /// <summary>
    /// 위치 이동 완료 이벤트 (플레이어 공격 ㅡ 몬스터)
    /// </summary>
    ///--------------------------------------------------------------------------------------
    private void EndMove2()
    {
		gameObject.transform.position = mMyObjectPos;
    }
	
    ///--------------------------------------------------------------------------------------
    /// <summary>
    /// 체력 회복
    /// </summary>
    /// <param name="val"></param>
    ///--------------------------------------------------------------------------------------
    private void SetHealAni(object val)
    {
        // The payload must be a boxed int; any other type makes the cast throw.
        int nDamage = (int)val;

        mHPDamage.Start_BounceAniPlayerHeal(nDamage);
    }
	
	public void SetHealOnecText(int nVal)
	{
		mHPDamage.Start_BounceOnecAniPlayerHeal( nVal );
	}
	
	
	public void ShowBBangTuigiAni(int damage)
	{
		mHPDamage.Start_BounceAniPlayerHeal(damage);
	}
	
	public void HideText()
	{
		mHPDamage.HideHealText();
	}

    /// <summary>
    /// Turns off the cloud and all fever visuals and sound and returns to idle, but leaves
    /// m_bOverAttack and m_bCrossShow as they are.
    /// </summary>
    public void ResetFeverMode()
    {
		CrossEffect.gameObject.SetActiveRecursively( false );
		
		SoundManager.instance.StopSound( "Fever_Start" );
		
		CharAniIdle();
		
        FeverEffect.SetActiveRecursively(false);
		
		CharFeverEffectBurn.SetActiveRecursively( false );
		CharFeverEffectBall.SetActiveRecursively( false );
    }


    #region Animation Setting

    /// <summary>
    /// idle 모션
    /// </summary>
    public void CharAniIdle()
    {
        // Idle is skipped while the character's fever attack clip is still playing, so an attack
        // in progress is not cut off.
        if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
        {
            if (!PlayerChar.animation.IsPlaying("mini_fieber_attack"))
            {                
                PlayerChar.animation.Play("mini_idle");
            }
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
        {
            if (!PlayerChar.animation.IsPlaying("kai_fieber_attack"))
            {
                PlayerChar.animation.Play("kai_idle_edit");
            }
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
        {
            if (!PlayerChar.animation.IsPlaying("aria_fieber_attack"))
            {
                PlayerChar.animation.Play("aria_idle");
            }
        }                
	}

    /// <summary>
    /// attack 모션
    /// </summary>
    public void CharAniAttack()
    {
        // The Ball effect is hidden on every attack, fever or not.
        CharFeverEffectBall.SetActiveRecursively(false);
        if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
        {
            // Either dungeon fever mode or this object's overheat flag selects the fever attack
            // clip.
            if(mg_dungeon.instance.m_bFeverMode || m_bOverAttack)
			{
                PlayerChar.animation.Play("mini_fieber_attack");
            }
			else
			{
                PlayerChar.animation.Play("mini_attack");
            }
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
        {
            if(mg_dungeon.instance.m_bFeverMode || m_bOverAttack)
			{
                PlayerChar.animation.Play("kai_fieber_attack");
            }
			else
			{
                PlayerChar.animation.Play("kai_attack_edit");
            }
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
        {
            if(mg_dungeon.instance.m_bFeverMode || m_bOverAttack)
			{
                PlayerChar.animation.Play("aria_fieber_attack");
            }
			else
			{
				PlayerChar.animation.Play("ariai_attack");
			}
        }                

    }

    /// <summary>
    /// Gets the position of the player.
    /// </summary>
    /// <returns>The player position.</returns>
    public Vector3 GetPlayerPos()
    {
        // Stays at the origin when the main character number is not 1, 2 or 3; all three listed
        // characters use the same offset of +30 x and +150 y.
        Vector3 vPos = new Vector3(0.0f, 0.0f, 0.0f);
        if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
        {
            vPos = new Vector3(MainCharPos.transform.position.x + 30.0f,
                               MainCharPos.transform.position.y + 150.0f,
                               MainCharPos.transform.position.z );
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
        {
            vPos = new Vector3(MainCharPos.transform.position.x + 30.0f,
                               MainCharPos.transform.position.y + 150.0f,
                               MainCharPos.transform.position.z);
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
        {
            vPos = new Vector3(MainCharPos.transform.position.x + 30.0f,
                               MainCharPos.transform.position.y + 150.0f,
                               MainCharPos.transform.position.z);
        }

        return vPos;
    }

    /// <summary>
    /// Gets the position of the attack player.
    /// </summary>
    /// <returns>The attack player position.</returns>
    public Vector3 GetAttackPlayerPos()
    {
        // Per-character offsets from MainCharPos; returns the origin for an unlisted character
        // number.
        Vector3 vPos = new Vector3(0.0f, 0.0f, 0.0f);
        if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
        {
            vPos = new Vector3(MainCharPos.transform.position.x + 140.0f,
                               MainCharPos.transform.position.y + 165.0f,
                               MainCharPos.transform.position.z);
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
        {
            vPos = new Vector3(MainCharPos.transform.position.x + 140.0f,
                               MainCharPos.transform.position.y + 160.0f,
                               MainCharPos.transform.position.z);
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
        {
            vPos = new Vector3(MainCharPos.transform.position.x + 120.0f,
                               MainCharPos.transform.position.y + 160.0f,
                               MainCharPos.transform.position.z);
        }

        return vPos;
    }

    public void SetMainChar()
    {

        // Finds the character's scene object by name, reparents it under this object with a fixed
        // local position and a scale of 0.7, then takes its MainCharControl; GameObject.Find
        // returns null when the object is missing or inactive, and the next line would then throw.
        if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
        {
            GameObject go = GameObject.Find("game_mini_set");
            go.transform.parent = this.gameObject.transform;
            go.transform.localPosition = new Vector3(-296.0f, 225.0f, 80.0f);
            go.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);

            PlayerChar = go.GetComponentInChildren<MainCharControl>();
          
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
        {
            GameObject go = GameObject.Find("game_kai_set");
            go.transform.parent = this.gameObject.transform;
            go.transform.localPosition = new Vector3(-282.0f, 164.0f, -1300.0f);
            go.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
            PlayerChar = go.GetComponentInChildren<MainCharControl>();
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
        {
            GameObject go = GameObject.Find("game_aria_set");
            go.transform.parent = this.gameObject.transform;
            go.transform.localPosition = new Vector3(-222.0f, 200.0f, 100.0f);
            go.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
            PlayerChar = go.GetComponentInChildren<MainCharControl>();
        }

        // Starts the newly assigned character in its idle clip.
        CharAniIdle();
    }

    /// <summary>
    /// Only the true case plays a clip; callers leave fever through CharAniIdle instead.
    /// </summary>
    void CharFeverMode(bool result)
    {
        if (result)
        {
            if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
            {
                PlayerChar.animation.Play("mini_fieber");
            }
            else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
            {
                PlayerChar.animation.Play("kai_fieber_edit");
            }
            else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
            {
                PlayerChar.animation.Play("aria_fever");
            }
        }
    }
    #endregion
}
