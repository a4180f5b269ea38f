/*
 * Drives one enemy's on-screen presentation in battle. SetSize stores the enemy data and lays out
 * the sprite, collider, HP gauge, turn labels and entry effects from it. Update then runs
 * per-frame timers for the fade-in, the fade-out on death, the delayed reveal of the gauge and
 * labels, and the wait after damage. Hit plays a graded hit animation and calls SetDamage, which
 * reads HP from EnemyManager's entered-enemy list and tweens the gauge; one second later DieCheck
 * marks the death, spawns drops and counts the kill. m_classEnemy is assigned only in SetSize, so
 * SetSize must run before AniEnd, PlayDebuffAni or DieCheck.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyControl : MonoBehaviour {

	public UISprite CharImg;
	public UISlicedSprite GageBarBG;
	public UISlicedSprite GageBar;
	/// <summary>
	/// Heights in pixels of the gauge background and the fill; SetSize and the load path use them
	/// as the y scale.
	/// </summary>
	private float GageBarBGHeight=18;
	private float GageBarHeight=5;
	bool mCharFaidInAni;
	private Vector3 mMyObjectPos;
	/// <summary>
	/// Full width of the gauge fill: 80% of the image width minus 12. SetSize sets it, and
	/// SetDamage and the load path scale the fill against it.
	/// </summary>
	private float m_fGageSize;
	public UILabel scr_turnTextMesh;
	public UILabel scr_turnTextNumMesh;
	public UILabel scr_turnTextMeshBG;
	public UILabel scr_turnTextNumMeshBG;
	public Vector2 TurnPosTerm = new Vector2(0,0);
	HeroClass m_classEnemy;
	bool m_bDieAniStart;

	public GameObject MagicIn;//적 등장시 이펙트
	public tk2dAnimatedSprite MagicIn_ani;//적 등장시 이펙트
	/// <summary>
	/// Timer for the one-second delay before AniEnd shows the gauge and turn labels on a newly
	/// spawned living enemy.
	/// </summary>
	float m_fBarShoTime;
	bool m_bBarShow;
	public tk2dAnimatedSprite CoinAni;
	public GameObject TargetOBJ;
	public UISprite[] m_EnemyDebuffSprList;
	public GameObject BuffListOBJ;//적 디버프 목록 큰그림
	public tk2dAnimatedSprite DebuffAni;//버프 디버프 띄워주는 ani
	public List<BuffDebuffClass> m_EnemyDebuffList = new List<BuffDebuffClass>();
	long m_nDamage;
	/// <summary>
	/// Index into EnemyManager's entered-enemy list. SetDamage parses it from the GameObject name
	/// and DieCheck reads it, so DieCheck uses index 0 until SetDamage has run.
	/// </summary>
	int m_nEnemyIndex;
	bool m_bStartDamageAni;
	float m_fDamageEndTime;
	/// <summary>
	/// Seconds to wait after a hit before DieCheck runs; this is longer than the 0.8 second gauge
	/// tween in SetDamage.
	/// </summary>
	float m_fDamageEndTimeLimit = 1;
	public RuneBoxControl RuneOBJ;
	public RuneBoxControl MoneyOBJ;
	public GameObject GoldTarget;
	public GameObject RuneTarget;
	/// <summary>
	/// Set by Hit so that Update calls EndMove once the hit animation on CharAni stops.
	/// </summary>
	bool isShake;
	Vector3 CurrentPos;
	public GameObject CharAni;
	public battle_EffectText mPowerTextAni;
	public UISprite IconAttSpr;
	void Awake()
	{
		TweenColor tweenColor_posCharImg = CharImg.GetComponent("TweenColor") as TweenColor;
		tweenColor_posCharImg.enabled = false;
		scr_turnTextMesh.color = new Color(1,0,0,1);
		scr_turnTextNumMesh.color = new Color(1,1,1,1);
		TweenColor tweenColor_scrTurn = scr_turnTextNumMesh.GetComponent("TweenColor") as TweenColor;
		tweenColor_scrTurn.enabled = false;
		
		TargetOBJ.animation.Stop();
		TargetOBJ.SetActiveRecursively(false);

		m_EnemyDebuffList.Clear();

		RuneTarget = GameObject.FindGameObjectWithTag("RuneSpr");
		GoldTarget = GameObject.FindGameObjectWithTag("MoneySpr");
		// Moves the DebuffAni template far off-screen so the template never shows; PlayDebuffAni
		// repositions each clone it makes and only keeps the template's z.
		DebuffAni.transform.position = new Vector3 (10000, 10000, DebuffAni.transform.position.z);
	}

	// Use this for initialization
	void Start () {
	  
	}
	
	// Update is called once per frame
	void Update () {
		//캐릭터 생성 알파 연출 체크
		if(mCharFaidInAni==true)
		{
			// Alpha rises by deltaTime, so a fade-in that starts at alpha 0 takes about one
			// second.
			CharImg.alpha+=Time.deltaTime;
			if(CharImg.alpha>=1)
			{
				CharImg.alpha = 1;
				mCharFaidInAni = false;
			}
		}
		//캐릭터 사망 알파 연출 체크
		if(m_bDieAniStart)
		{
			// Fades out at the same rate, then deactivates the image once it reaches 0.
			CharImg.alpha-=Time.deltaTime;
			if(CharImg.alpha<=0)
			{
				CharImg.alpha = 0;
				CharImg.gameObject.SetActiveRecursively(false);
				m_bDieAniStart = false;
			}
		}

		if(m_bBarShow)
		{
			// After one second AniEnd reveals the gauge, icon and turn labels.
			m_fBarShoTime+=Time.deltaTime;
			if(m_fBarShoTime>=1)
			{
				AniEnd();
				m_fBarShoTime = 0;
				m_bBarShow = false;
			}
		}

		if(m_bStartDamageAni)
		{
			m_fDamageEndTime+=Time.deltaTime;

			if(GageBar.gameObject.active == true)
			{
				// SetDamage clamps HP to at least 0.1, so the tweened fill never reaches zero
				// width; for example 0.1 / 1000 * 188 gives about 0.019, which is 0.07 or less, so
				// the bar gets hidden here instead.
				if(GageBar.gameObject.transform.localScale.x <= 0.07f )
				{
					GageBar.gameObject.SetActiveRecursively(false);
				}
			}
			
			if(m_fDamageEndTime>=m_fDamageEndTimeLimit)
			{
				DieCheck();
				m_fDamageEndTime = 0;
				m_bStartDamageAni = false;
			}

		}

		// Once the hit animation has finished, EndMove clears the hit tint.
		if(isShake && !CharAni.animation.isPlaying)
		{
			isShake = false;
			EndMove();
		}
	}


	public void ClearDebuffList()
	{
		for(int i=0; i<m_EnemyDebuffSprList.Length ; i++)
		{
			m_EnemyDebuffSprList[i].gameObject.SetActiveRecursively(false);
		}
	}
	/// <summary>
	/// nIndex must be a valid slot index. The slot is activated for any type, but only the listed
	/// types change its sprite; any other type keeps the slot's previous spriteName. AT10 shares
	/// the AT02 sprite.
	/// </summary>
	public void SettingDebuffList(string sType, int nIndex)
	{
		m_EnemyDebuffSprList[nIndex].gameObject.SetActiveRecursively(true);
		if(sType == "AT02" ||sType == "AT10" )
		{
			m_EnemyDebuffSprList[nIndex].spriteName = "AT02";
		}
		else if(sType == "AC03" )
		{
			m_EnemyDebuffSprList[nIndex].spriteName = "AC03";
		}
		else if(sType == "AC05" )
		{
			m_EnemyDebuffSprList[nIndex].spriteName = "AC05";
		}
	}
	
	/// <summary>
	/// 타겟 마크 현재 공격턴 마크
	/// </summary>
	/// <param name="isResult">If set to <c>true</c> is result.</param>
	public void SetTarget(bool isResult)
	{
		if(isResult == true)
		{
			TargetOBJ.animation.Play();
			// Puts the marker above the top of the image: its y plus half the image height plus
			// 30. z minus 10 keeps the marker in front of the image.
			TargetOBJ.transform.localPosition = new Vector3(CharImg.transform.transform.localPosition.x,(CharImg.transform.transform.localPosition.y+CharImg.transform.localScale.y/2 + 30),CharImg.transform.transform.localPosition.z-10);
		}
		else
		{
			TargetOBJ.animation.Stop();
		}
		TargetOBJ.SetActiveRecursively(isResult);
	}

	public void PlayDebuffAni(int mPower, string sAtt)
	{
		tk2dAnimatedSprite mTkAni = (tk2dAnimatedSprite) Object.Instantiate(DebuffAni);

		// Bigger size types get a larger effect and a higher offset. Any type not matched here, T4
		// included, gets the smallest scale and an offset of 120.
		if(m_classEnemy.m_sEnemySizeType == "T1")
		{
			mTkAni.transform.position = new Vector3(CharImg.transform.position.x, CharImg.transform.position.y+210, DebuffAni.transform.position.z);
			mTkAni.transform.localScale = new Vector3(550,600,1);
		}
		else if(m_classEnemy.m_sEnemySizeType == "T2")
		{
			mTkAni.transform.position = new Vector3(CharImg.transform.position.x, CharImg.transform.position.y+210, DebuffAni.transform.position.z);
			mTkAni.transform.localScale = new Vector3(450,500,1);
		}
		else if(m_classEnemy.m_sEnemySizeType == "T3")
		{
			mTkAni.transform.position = new Vector3(CharImg.transform.position.x, CharImg.transform.position.y+180, DebuffAni.transform.position.z);
			mTkAni.transform.localScale = new Vector3(350,400,1);
		}
		else 
		{
			mTkAni.transform.position = new Vector3(CharImg.transform.position.x, CharImg.transform.position.y+120, DebuffAni.transform.position.z);
			mTkAni.transform.localScale = new Vector3(250,300,1);
		}

		// Attribute letters map to clips 0 to 3; any other value, D for example, plays clip 4.
		if(sAtt == "F")
		{
			mTkAni.clipId = 0;
		}
		else if(sAtt == "W")
		{
			mTkAni.clipId = 1;
		}
		else if(sAtt == "T")
		{
			mTkAni.clipId = 2;
		}
		else if(sAtt == "L")
		{
			mTkAni.clipId = 3;
		}
		else
		{
			mTkAni.clipId = 4;
		}
		mTkAni.Play();

		battle_EffectText mText = (battle_EffectText)Object.Instantiate(mPowerTextAni);
		mText.transform.position = new Vector3(mTkAni.transform.position.x, mTkAni.transform.position.y, mTkAni.transform.position.z);
		mText.Start_RandomMoveInFadeOutAni(mPower, sAtt);
		
		// Both clones destroy themselves: the number text after 1.5 seconds and the effect after
		// 0.5 seconds.
		Object.Destroy(mText.gameObject, 1.5f);
		Object.Destroy(mTkAni.gameObject, 0.5f);
	}

	public void HideDotText()
	{

	}

	public void SetSize(HeroClass enemy, bool bLoad)
	{
		m_classEnemy = enemy;

		// An attribute not listed here keeps whatever gauge sprite was set before.
		if(m_classEnemy.m_sAtt == "F")
		{
			GageBar.spriteName = "mongage_fire";
		}
		else if(m_classEnemy.m_sAtt == "W")
		{
			GageBar.spriteName = "mongage_water";
		}
		else if(m_classEnemy.m_sAtt == "T")
		{
			GageBar.spriteName = "mongage_tree";
		}
		else if(m_classEnemy.m_sAtt == "L")
		{
			GageBar.spriteName = "mongage_light";
		}
		else if(m_classEnemy.m_sAtt == "D")
		{
			GageBar.spriteName = "mongage_dark";
		}

		BoxCollider enemyCollider = gameObject.collider as BoxCollider;
		// MakePixelPerfect sizes the sprite to its pixel dimensions, so from here on the image's
		// localScale is its width and height in pixels.
		CharImg.MakePixelPerfect();
		Vector2 v2EnemyImg = new Vector2(CharImg.transform.localScale.x,CharImg.transform.localScale.y);
		
		// The collider is centred at half the width because the image is moved right by half its
		// width on the next lines.
		enemyCollider.center = new Vector3(v2EnemyImg.x/2,0,0);
		enemyCollider.size = new Vector3(v2EnemyImg.x,v2EnemyImg.y,transform.localScale.z);
		// The image's new y is relative to its current y (half the height plus 60 lower), so each
		// later call to SetSize moves it down again.
		CharImg.transform.localPosition = new Vector3(v2EnemyImg.x/2,(CharImg.transform.localPosition.y-(v2EnemyImg.y/2))-60,CharImg.transform.localPosition.z);

		//스톤턴수 표시 텍스트 위치 설정
		if(m_classEnemy.m_sEnemySizeType == "T1")
		{
			// For T1 both labels sit 60 lower than for other sizes. The number label sits 60 to
			// the right of the "Turn" label.
			scr_turnTextMesh.transform.position = new Vector3(transform.position.x + TurnPosTerm.x,transform.position.y+CharImg.transform.localScale.y/2 + TurnPosTerm.y - 60,scr_turnTextMesh.transform.position.z);	
			scr_turnTextMesh.gameObject.SetActiveRecursively(false);
			scr_turnTextNumMesh.transform.position = new Vector3(transform.position.x+TurnPosTerm.x+60,transform.position.y+CharImg.transform.localScale.y/2 + TurnPosTerm.y - 60,scr_turnTextMesh.transform.position.z);
			scr_turnTextNumMesh.gameObject.SetActiveRecursively(false);
		}
		else
		{
			scr_turnTextMesh.transform.position = new Vector3(transform.position.x + TurnPosTerm.x,transform.position.y+CharImg.transform.localScale.y/2 + TurnPosTerm.y,scr_turnTextMesh.transform.position.z);	
			scr_turnTextMesh.gameObject.SetActiveRecursively(false);
			scr_turnTextNumMesh.transform.position = new Vector3(transform.position.x+TurnPosTerm.x+60,transform.position.y+CharImg.transform.localScale.y/2 + TurnPosTerm.y,scr_turnTextMesh.transform.position.z);	
			scr_turnTextNumMesh.gameObject.SetActiveRecursively(false);	
		}
		
		// Each background label sits 1 right and 2 down from its text label and acts as its
		// shadow.
		scr_turnTextMeshBG.transform.position = new Vector3(scr_turnTextMesh.transform.position.x+1,scr_turnTextMesh.transform.position.y-2,scr_turnTextMesh.transform.position.z);
		scr_turnTextMeshBG.gameObject.SetActiveRecursively(false);
		scr_turnTextNumMeshBG.transform.position = new Vector3(scr_turnTextNumMesh.transform.position.x+1,scr_turnTextNumMesh.transform.position.y-2,scr_turnTextNumMesh.transform.position.z);
		scr_turnTextNumMeshBG.gameObject.SetActiveRecursively(false);

		// T4 keeps the authored slot positions. For other sizes, slots 0 and 1 drop by 90, and
		// slots 2 to 5 are placed 44 and 88 below slot 0's new y. The list needs at least six
		// entries, and like the image these moves add up on repeated calls.
		if(m_classEnemy.m_sEnemySizeType == "T4")
		{

		}
		else
		{
		m_EnemyDebuffSprList[0].transform.position = new Vector3(m_EnemyDebuffSprList[0].transform.position.x, m_EnemyDebuffSprList[0].transform.position.y-90, m_EnemyDebuffSprList[0].transform.position.z);
		m_EnemyDebuffSprList[1].transform.position = new Vector3(m_EnemyDebuffSprList[1].transform.position.x, m_EnemyDebuffSprList[1].transform.position.y-90, m_EnemyDebuffSprList[1].transform.position.z);
		m_EnemyDebuffSprList[2].transform.position = new Vector3(m_EnemyDebuffSprList[2].transform.position.x, m_EnemyDebuffSprList[0].transform.position.y-44, m_EnemyDebuffSprList[2].transform.position.z);
		m_EnemyDebuffSprList[3].transform.position = new Vector3(m_EnemyDebuffSprList[3].transform.position.x, m_EnemyDebuffSprList[0].transform.position.y-44, m_EnemyDebuffSprList[3].transform.position.z);
		m_EnemyDebuffSprList[4].transform.position = new Vector3(m_EnemyDebuffSprList[4].transform.position.x, m_EnemyDebuffSprList[0].transform.position.y-88, m_EnemyDebuffSprList[4].transform.position.z);
		m_EnemyDebuffSprList[5].transform.position = new Vector3(m_EnemyDebuffSprList[5].transform.position.x, m_EnemyDebuffSprList[0].transform.position.y-88, m_EnemyDebuffSprList[5].transform.position.z);
		}

		//몬스터 버프 리스트 위치 재설정
		BuffListOBJ.transform.position = new Vector3(scr_turnTextMesh.transform.position.x+30, scr_turnTextMesh.transform.position.y+40, BuffListOBJ.transform.position.z);

		ClearDebuffList();

		// Only a living enemy gets the fade-in and the delayed reveal of its bar; otherwise the
		// alpha is left unchanged.
		if(enemy.m_nCurrentEnemyHP > 0)
		{
			m_bBarShow = true;
			mCharFaidInAni = true;
			CharImg.alpha = 0;
		}

		// Size types not listed here keep the effect's current scale.
		if(m_classEnemy.m_sEnemySizeType == "T1")
		{
			MagicIn.transform.localScale = new Vector3(8,8,1);
		}
		else if(m_classEnemy.m_sEnemySizeType == "T2")
		{
			MagicIn.transform.localScale = new Vector3(6,6,1);
		}
		else if(m_classEnemy.m_sEnemySizeType == "T3")
		{
			MagicIn.transform.localScale = new Vector3(4,4,1);
		}
		else if(m_classEnemy.m_sEnemySizeType == "T4")
		{
			MagicIn.transform.localScale = new Vector3(3,3,1);
		}

		// The background is 80% of the image width and is shifted by half of the remaining 20% so
		// it sits centred. For width 250: background 200, shift (250 - 200) / 2 = 25, fill 200 -
		// 12 = 188.
		float _fGageBarlocalY = (v2EnemyImg.x - v2EnemyImg.x * (80/100.0f))/2.0f;
		GageBarBG.transform.position = new Vector3(transform.position.x + _fGageBarlocalY, 
		transform.position.y-(v2EnemyImg.y/2)-20, 
		GageBarBG.transform.position.z);
		GageBarBG.transform.localScale = new Vector3(v2EnemyImg.x * (80/100.0f), GageBarBGHeight, 1);
		GageBarBG.gameObject.SetActiveRecursively(false);

		m_fGageSize = v2EnemyImg.x * (80/100.0f) - 12;
		// The fill starts 6 inside the background, so the 12 taken off its width leaves an even
		// margin on each side.
		GageBar.transform.position = new Vector3(transform.position.x + _fGageBarlocalY + 6, 
		transform.position.y-(v2EnemyImg.y/2)-20, 
		GageBar.transform.position.z);
		GageBar.transform.localScale = new Vector3(m_fGageSize, GageBarHeight, 1);
		GageBar.gameObject.SetActiveRecursively(false);

		// The attribute icon sits 12 to the left of where the fill starts.
		IconAttSpr.transform.position = new Vector3(GageBar.transform.position.x-12,
		GageBar.transform.position.y-0.5f,
		GageBar.transform.position.z);
		IconAttSpr.transform.localScale = new Vector3(27, 27, 1);

		if(enemy.m_sAtt == "F")
		{
			IconAttSpr.spriteName = "icon_fire";
		}
		else if(enemy.m_sAtt == "W")
		{
			IconAttSpr.spriteName = "icon_water";
		}
		else if(enemy.m_sAtt == "T")
		{
			IconAttSpr.spriteName = "icon_tree";
		}
		else if(enemy.m_sAtt == "L")
		{
			IconAttSpr.spriteName = "icon_light";
		}
		else if(enemy.m_sAtt == "D")
		{
			IconAttSpr.spriteName = "icon_dark";
		}

		IconAttSpr.gameObject.SetActiveRecursively(false);

		// bLoad false is a fresh spawn: the entry effect and a damage animation play. bLoad true
		// restores a saved battle: effects are hidden and the fill is sized to the current HP, for
		// example 50 / 200 * 188 = 47.
		if(bLoad == false)
		{
			MagicIn.transform.localPosition = new Vector3(CharImg.transform.transform.localPosition.x,GageBar.transform.position.y,CharImg.transform.transform.localPosition.z);
			MagicIn.animation.Play();
			MagicIn_ani.Play();

			CharAni.animation.Play("Enemy_dam_ani");
		}
		else
		{

			MagicIn.SetActiveRecursively(false);
			MagicIn_ani.gameObject.SetActiveRecursively(false);
			CharAni.animation.Stop();
			float mHpValue = (float)enemy.m_nCurrentEnemyHP;
			float mHpMaxValue = (float)enemy.GetEnemyHP();
			float mGaugebar = (mHpValue / mHpMaxValue) * m_fGageSize;
			GageBar.transform.localScale = new Vector3(mGaugebar,GageBarHeight,1);
		}

		// The coin effect is parked at the top of the image and stays hidden until SetDie plays
		// it.
		CoinAni.transform.localPosition = new Vector3(CharImg.transform.transform.localPosition.x,CharImg.transform.transform.localPosition.y + CharImg.transform.localScale.y/2,CharImg.transform.transform.localPosition.z);
		CoinAni.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Reveals the gauge, icon and turn labels and redraws the turn count from m_classEnemy.
	/// </summary>
	public void AniEnd()
	{
		GageBarBG.gameObject.SetActiveRecursively(true);
		GageBar.gameObject.SetActiveRecursively(true);
		IconAttSpr.gameObject.SetActiveRecursively(true);
		scr_turnTextMesh.gameObject.SetActiveRecursively(true);
		scr_turnTextNumMesh.gameObject.SetActiveRecursively(true);
		scr_turnTextMeshBG.gameObject.SetActiveRecursively(true);
		scr_turnTextNumMeshBG.gameObject.SetActiveRecursively(true);
		TurnTextMeshSetting(m_classEnemy.m_nEnemyCurrentATKTurn);

	}

	/// <summary>
	/// A turn of 1, 2 or 3 makes the number blink, faster as the attack nears (0.2, 0.5 and 1.0
	/// second durations). 0 stops the blink and leaves the tween colour red. Any other value,
	/// including a negative one or one above 3, stops the blink with the colour white.
	/// </summary>
	void TurnTextMeshSetting(int turn)
	{
		if(turn == 1)
		{
			TweenColor tweenColor_scrTurn = scr_turnTextNumMesh.GetComponent("TweenColor") as TweenColor;
			tweenColor_scrTurn.enabled = true;
			tweenColor_scrTurn.duration = 0.2f;
		}
		else if(turn == 2)
		{
			TweenColor tweenColor_scrTurn = scr_turnTextNumMesh.GetComponent("TweenColor") as TweenColor;
			tweenColor_scrTurn.enabled = true;
			tweenColor_scrTurn.duration = 0.5f;
		}
		else if(turn == 3)
		{
			TweenColor tweenColor_scrTurn = scr_turnTextNumMesh.GetComponent("TweenColor") as TweenColor;
			tweenColor_scrTurn.enabled = true;
			tweenColor_scrTurn.duration = 1.0f;
		}
		else if(turn==0)
		{
			//공격할턴이 0턴일때 스탠바이 상태
			TweenColor tweenColor_scrTurn = scr_turnTextNumMesh.GetComponent("TweenColor") as TweenColor;
			tweenColor_scrTurn.enabled = false;
			tweenColor_scrTurn.color = new Color(1,0,0,1);
		}
		else
		{
			TweenColor tweenColor_scrTurn = scr_turnTextNumMesh.GetComponent("TweenColor") as TweenColor;
			tweenColor_scrTurn.enabled = false;
			tweenColor_scrTurn.color = new Color(1,1,1,1);
			
		}
		
		string Turn = "Turn ";

		scr_turnTextMesh.text = Turn;
		// The background labels copy the text so the shadows always match.
		scr_turnTextMeshBG.text = scr_turnTextMesh.text;
		scr_turnTextNumMesh.text = turn.ToString();
		scr_turnTextNumMeshBG.text = scr_turnTextNumMesh.text;
	}

	/// <summary>
	/// Redraws the turn labels with the given turn; it does not compute anything itself.
	/// </summary>
	public void decreaseTurn(int turn)
	{
		TurnTextMeshSetting(turn);
	}

	public void SetImage(string sName)
	{
		CharImg.spriteName = sName;
	}

	public void SetDamage(long nDamage)
	{
		// The GameObject name must be an integer index into the entered-enemy list; int.Parse
		// throws on any other name. This also sets the index that DieCheck uses later.
		m_nEnemyIndex = int.Parse(gameObject.name);
		List<HeroClass> classEnemyList = EnemyManager.instance.GetEnterEnemyList();

		float mHpValue = (float)classEnemyList[m_nEnemyIndex].m_nCurrentEnemyHP;		
		// Clamping to 0.1 keeps the fill from shrinking to zero width, so the hiding check in
		// Update handles the empty gauge.
		if(mHpValue <= 0)
		{
			mHpValue = 0.1f;
		}

		float mHpMaxValue = (float)classEnemyList[m_nEnemyIndex].GetEnemyHP();
		float mGaugebar = (mHpValue / mHpMaxValue) * m_fGageSize;
		Debug.Log("Enemy " + m_nEnemyIndex + " HP : " + classEnemyList[m_nEnemyIndex].m_nCurrentEnemyHP + " / " + mHpMaxValue);

		// Only the x scale is tweened to the new width, over 0.8 seconds; the current y scale is
		// kept.
		iTween.ScaleTo(GageBar.gameObject, iTween.Hash("scale", new Vector3(mGaugebar, GageBar.gameObject.transform.localScale.y,1), "time", 0.8f,
		"easetype", iTween.EaseType.easeInSine,"looptype", iTween.LoopType.none));

		// The one-second DieCheck timer restarts on each hit, so DieCheck runs one second after
		// the latest hit.
		m_fDamageEndTime = 0;
		m_bStartDamageAni = true;
	}

	/// <summary>
	/// 몬스터가 드랍 아이템을 갖고있으면, 아이템 이펙트를 생성시킵니다.
	/// </summary>
	/// <param name="Enemy">Enemy</param>
	/// <param name="nIndex">몬스터의 인덱스넘버(몬스터 오브젝트 스크립트 생성시 설정)</param>
	public void LoadItemDrop(HeroClass Enemy, int nIndex)
	{
		// A drop value of "G" spawns gold and "H" spawns a rune at the given enemy's level; any
		// other value spawns nothing. nIndex is passed straight to GetEnemyOBJ.
		if(Enemy.m_sDropYN == "G")
		{
			EnemyControl temp_Enemy = mg_dungeon.instance.GetEnemyOBJ(nIndex);
			
			float temp_fTile = (temp_Enemy.CharImg.transform.localScale.x / 2);
			
			RuneBoxControl temp_MoneyOBJ = Instantiate(MoneyOBJ) as RuneBoxControl;
			// The clone is parked at y 1000 before PlayerRuneDrop is given the real start
			// position.
			temp_MoneyOBJ.transform.position = new Vector3(0, 1000.0f, 0);
			Vector3 temp_v3Pos;
			// The drop starts at the horizontal centre of the enemy image and at the height of the
			// dungeon's EnemyPos.
			temp_v3Pos.x = temp_Enemy.transform.position.x + temp_fTile;
			temp_v3Pos.y = mg_dungeon.instance.EnemyPos.transform.position.y;
			temp_v3Pos.z = temp_Enemy.transform.position.z;
			temp_MoneyOBJ.PlayerRuneDrop(1.0f, (int)RUNE_TYPE.GOLD, RuneTarget.transform.position, GoldTarget.transform.position, temp_v3Pos,0);
			
			mg_dungeon.instance.AddDropItem(temp_MoneyOBJ);
		}
		else if(Enemy.m_sDropYN == "H")
		{
			EnemyControl temp_Enemy = mg_dungeon.instance.GetEnemyOBJ(nIndex);
			
			float temp_fTile = (temp_Enemy.CharImg.transform.localScale.x / 2);
			
			RuneBoxControl temp_RuneOBJ = Instantiate(RuneOBJ) as RuneBoxControl;
			temp_RuneOBJ.transform.position = new Vector3(0, 1000.0f, 0);
			Vector3 temp_v3Pos;
			temp_v3Pos.x = temp_Enemy.transform.position.x + temp_fTile;
			temp_v3Pos.y = mg_dungeon.instance.EnemyPos.transform.position.y;
			temp_v3Pos.z = temp_Enemy.transform.position.z;
			temp_RuneOBJ.PlayerRuneDrop(1.0f, (int)RUNE_TYPE.NORMAL_SKILL, RuneTarget.transform.position, GoldTarget.transform.position, temp_v3Pos, Enemy.m_nClassLV);
			
			mg_dungeon.instance.AddDropItem(temp_RuneOBJ);
		}
	}
	
	public void DieCheck()
	{
		List<HeroClass> classEnemyList = EnemyManager.instance.GetEnterEnemyList();
		// The m_bEnemyDie flag means kill gold, the death effects, drops and the die count happen
		// only once per enemy, even if DieCheck runs again after later hits.
		if(classEnemyList[m_nEnemyIndex].m_nCurrentEnemyHP <= 0 && classEnemyList[m_nEnemyIndex].m_bEnemyDie == false)
		{ 
			classEnemyList[m_nEnemyIndex].m_bEnemyDie = true;
			mg_dungeon.instance.SetGetKillGold();
			SetDie(false);
			if(classEnemyList[m_nEnemyIndex].m_sDropYN == "G")
			{
				// Here the list index is first converted with GetEnemyOBJListIndex before the
				// enemy object is looked up, whereas LoadItemDrop takes the object index directly.
				int nEnemyIndex = mg_dungeon.instance.GetEnemyOBJListIndex(m_nEnemyIndex);
				EnemyControl Enemy = mg_dungeon.instance.GetEnemyOBJ(nEnemyIndex);
				
				float temp_fTile = (Enemy.CharImg.transform.localScale.x / 2);
				
				RuneBoxControl temp_MoneyOBJ = (RuneBoxControl)Instantiate(MoneyOBJ);
				temp_MoneyOBJ.PlayerRuneDrop(1.0f, (int)RUNE_TYPE.GOLD, RuneTarget.transform.position, GoldTarget.transform.position, new Vector3( Enemy.transform.position.x + temp_fTile, mg_dungeon.instance.EnemyPos.transform.position.y, Enemy.transform.position.z),0);
				
				mg_dungeon.instance.AddDropItem(temp_MoneyOBJ);
			}
			else if(classEnemyList[m_nEnemyIndex].m_sDropYN == "H")
			{
				int nEnemyIndex = mg_dungeon.instance.GetEnemyOBJListIndex(m_nEnemyIndex);
				EnemyControl Enemy = mg_dungeon.instance.GetEnemyOBJ(nEnemyIndex);
				
				float temp_fTile = (Enemy.CharImg.transform.localScale.x / 2);
				
				RuneBoxControl temp_RuneOBJ = (RuneBoxControl)Instantiate(RuneOBJ);
				temp_RuneOBJ.transform.position = new Vector3(0, 1000.0f, 0);
				temp_RuneOBJ.PlayerRuneDrop(1.0f, (int)RUNE_TYPE.NORMAL_SKILL, RuneTarget.transform.position, GoldTarget.transform.position, new Vector3( Enemy.transform.position.x + temp_fTile, mg_dungeon.instance.EnemyPos.transform.position.y, Enemy.transform.position.z), classEnemyList[m_nEnemyIndex].m_nClassLV);
				
				mg_dungeon.instance.AddDropItem(temp_RuneOBJ);
			}
			EnemyManager.instance.AddDieCount();

		}
	}
	/// <summary>
	/// 캐릭터 죽었을때 플레이 되는 함수
	/// </summary>
	public void SetDie(bool bLoad)
	{
		// Both modes stop the hit tint, hide the gauge, icon and labels, and clear the debuff
		// slots.
		TweenColor tweenColor_posCharImg = CharImg.GetComponent("TweenColor") as TweenColor;
		tweenColor_posCharImg.enabled = false;
		IconAttSpr.gameObject.SetActiveRecursively(false);
		GageBar.gameObject.SetActiveRecursively(false);
		GageBarBG.gameObject.SetActiveRecursively(false);

		scr_turnTextMesh.gameObject.SetActiveRecursively(false);
		scr_turnTextNumMesh.gameObject.SetActiveRecursively(false);
		scr_turnTextMeshBG.gameObject.SetActiveRecursively(false);
		scr_turnTextNumMeshBG.gameObject.SetActiveRecursively(false);
		if(bLoad == false)
		{
			// A live death starts the fade-out in Update and plays the sound. The coin animation
			// plays only if the current stage's kill gold is above 0. On load the image is made
			// invisible at once, with no sound.
			m_bDieAniStart = true;
			SoundManager.instance.PlaySound("GoldFalling", false);
			//골드 떨어지는 이펙트 플레이
            int temp_killGold = MissionQuestManager.instance.GetKillGold(mg_dungeon.instance.NowStageNum);
            if( temp_killGold > 0 )
            {
                CoinAni.gameObject.SetActiveRecursively(true);
                CoinAni.Play();
            }
		}
		else
		{
			CharImg.alpha = 0;
		}
		ClearDebuffList();
	}

	/// <summary>
	/// 적 맞았을때 플레이 되는 애니~~~~~
	/// </summary>
	/// <param name="val"></param>
	public void Hit(object val)
	{
		m_nDamage = 0;
		// val must box a long; unboxing any other type throws InvalidCastException.
		m_nDamage = (long)val;
		TweenColor tweenColor_posCharImg = CharImg.GetComponent("TweenColor") as TweenColor;
		tweenColor_posCharImg.enabled = true;
		isShake = true;

		// The hit animation depends on the current skill grade, and HIGH also shakes the screen.
		// Stop before Play restarts a clip that is already running.
		if(mg_dungeon.instance.m_nSkillAttackGrade == (int)DAMAGE_GRADE.HIGH)
		{
			mg_dungeon.instance.ShakeScreen();

			CharAni.animation.Stop();
			CharAni.animation.Play("Enemy_dam_ani_H");
		}
		else if(mg_dungeon.instance.m_nSkillAttackGrade == (int)DAMAGE_GRADE.MIDDLE)
		{
			CharAni.animation.Stop();
			CharAni.animation.Play("Enemy_dam_ani_M");
		}
		else
		{
			CharAni.animation.Stop();
			CharAni.animation.Play("Enemy_dam_ani_L");
		}

		SetDamage(m_nDamage);
	}
	
	void EndMove()
	{
		TweenColor tweenColor_posCharImg = CharImg.GetComponent("TweenColor") as TweenColor;
		// Resets the tween colour to white and stops the tween, undoing the tint that Hit enabled.
		tweenColor_posCharImg.color = new Color(1,1,1,1);
		tweenColor_posCharImg.enabled = false;
	}
}
