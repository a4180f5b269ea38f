/*
 * Shows the level-up panel: raises max mana and max friend slots in CMData to the result data's
 * final values, slides the panel into view and plays its animation. When the animation stops,
 * Update calls SetMana, which tweens the mana bar to full, fills current mana in CMData and fires
 * PlayerPanelControl's fill effect. Update then mirrors the bar's width into the mana label and
 * refreshes the player panel once the bar reaches max. HideLeveUp parks the panel back at
 * WaitUIPosX.
 */
using UnityEngine;

public class ResultLevelUpControl : MonoBehaviour 
{
	
	public GameObject LevelUpAniOBJ;
	public UILabel Text_ManaRecup;
	public UILabel Text_Friend;
	
	public UILabel Text_ManaValue;
	public UILabel Text_ManaRecupBG;
	public UILabel Text_FriendBG;
	public UILabel Text_ManaValueBG;
	
	public UISlicedSprite GageBar;		//마나바
	public float WaitUIPosX = 900.0f;	//초기 위치
	public float GageBarMax = 448.0f;	//마나바 최대 길이
	
	private bool m_bAni=false;			//레벨업 하면 켜짐
	private int m_nCurrMana;			//현재 마나(오름전)
	private int m_nMaxMana;				//최대 마나 (오름 후)
	
	private bool m_bManaAni;			//마나 애니 상태
	private float m_fMoveGage;			//애니가 끝났을때 마나바 이동 목표치
	
	private bool m_bStopSound;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( m_bAni )
		{
			if( LevelUpAniOBJ.animation.isPlaying == false )
			{
				SetMana();
				m_bAni=false;
			}
		}
		
		if( m_bManaAni )
		{
			// Reads the number from the bar's tweened width: 224 of 448 with max 40 shows 20 / 40.
			float fNum = (GageBar.gameObject.transform.localScale.x / GageBarMax) * m_nMaxMana;
			if( fNum < m_nMaxMana )
			{
				Text_ManaValue.text = ( (int)fNum).ToString() + " / " + m_nMaxMana.ToString();
				Text_ManaValueBG.text = Text_ManaValue.text;
			}
			else
			{
				Text_ManaValue.text = m_nMaxMana.ToString() + " / " + m_nMaxMana.ToString();	
				Text_ManaValueBG.text = Text_ManaValue.text;
				
				// Runs once, since m_bManaAni is cleared next, and pushes the now-full mana to the
				// main panel.
				PlayerPanelControl.instance.SetPlayerInfo();
				m_bManaAni = false;
			}
			
		}
		
		if( m_bStopSound )
		{
			// Cleared once the bar width reaches the target set in SetMana.
			if( GageBar.gameObject.transform.localScale.x >= m_fMoveGage )
			{
				m_bStopSound = false;	
			}
		}
	}
	
	public void SetLeveUp()
	{
		Text_ManaRecup.gameObject.SetActiveRecursively( false );
		Text_ManaRecupBG.gameObject.SetActiveRecursively( false );
		
		// Each bonus applies only when the final value is higher; adding the difference leaves the
		// field equal to it. The labels are hidden first so they show only when a bonus applies.
		if( CMData.instance.mPlayerInfo.m_nMaxMana < ResultDataManager.instance.m_ResultData.m_nFinalMaxMana )
		{
			Text_ManaRecup.gameObject.SetActiveRecursively( true );
			Text_ManaRecupBG.gameObject.SetActiveRecursively( true );
		
			int nValue = ResultDataManager.instance.m_ResultData.m_nFinalMaxMana - CMData.instance.mPlayerInfo.m_nMaxMana;
			
			//최대 마나 수치 증가
			CMData.instance.mPlayerInfo.m_nMaxMana += nValue;	
			
			// Text id 92010 supplies a format string that takes the increase at {0}.
			Text_ManaRecup.text = string.Format( CMData.instance.GetText( 92010 ), nValue.ToString() );
			Text_ManaRecupBG.text = Text_ManaRecup.text;
		}
		

		Text_Friend.gameObject.SetActiveRecursively( false );
		Text_FriendBG.gameObject.SetActiveRecursively( false );
		
		if( CMData.instance.mPlayerInfo.m_nMaxFriendInven < ResultDataManager.instance.m_ResultData.m_nFinalMaxFndCount )
		{
			Text_Friend.gameObject.SetActiveRecursively( true );
			Text_FriendBG.gameObject.SetActiveRecursively( true );
			
			int nValue = ResultDataManager.instance.m_ResultData.m_nFinalMaxFndCount - CMData.instance.mPlayerInfo.m_nMaxFriendInven;
			
			//최대 보유 친구 수 증가
			CMData.instance.mPlayerInfo.m_nMaxFriendInven += nValue;	
			
			Text_Friend.text = string.Format( CMData.instance.GetText( 92011 ),  nValue.ToString() );
			Text_FriendBG.text = Text_Friend.text;
		}
			
		
		
		
		// x of 0 brings the panel into view; HideLeveUp moves it back out.
		this.transform.position = new Vector3( 0.0f, this.transform.position.y, this.transform.position.z );
		// Stop before Play restarts the "ani" clip from the start, here at 1.5x speed.
		LevelUpAniOBJ.animation.Stop();
		LevelUpAniOBJ.animation["ani"].speed = 1.5f;
		LevelUpAniOBJ.animation.Play();
		m_bAni = true;
		
		
		// Max is read after the increase above, so the bar starts at old current over new max: 20
		// of 40 is half of GageBarMax.
		m_nCurrMana = CMData.instance.mPlayerInfo.m_nCurrentMana;
		m_nMaxMana = CMData.instance.mPlayerInfo.m_nMaxMana;
		
		float scale = (float)m_nCurrMana / (float)m_nMaxMana * GageBarMax;
		GageBar.gameObject.transform.localScale = new Vector3( scale, GageBar.gameObject.transform.localScale.y, GageBar.gameObject.transform.localScale.z );
		Text_ManaValue.text = m_nCurrMana.ToString() + " / " + m_nMaxMana.ToString();
		Text_ManaValueBG.text = Text_ManaValue.text;
	}
	
	public void HideLeveUp()
	{
		this.transform.position = new Vector3( WaitUIPosX, this.transform.position.y, this.transform.position.z );
	}
	
	private void SetMana()
	{
		//항상 최종 마나는 최대치이다.
		m_fMoveGage = (float)m_nMaxMana / (float)m_nMaxMana * GageBarMax;
		iTween.ScaleTo(GageBar.gameObject, iTween.Hash("scale", 
			new Vector3( m_fMoveGage, GageBar.gameObject.transform.localScale.y, GageBar.gameObject.transform.localScale.z), "time", 0.7f, "easetype", iTween.EaseType.easeInSine));
		
    	PlayerPanelControl.instance.SetIncMana();
    	
    	CMData.instance.mPlayerInfo.m_nCurrentMana = CMData.instance.mPlayerInfo.m_nMaxMana;
    	
		m_bManaAni = true;
		SoundManager.instance.PlaySound("Chr_purchase", false);
		m_bStopSound = true;
	}
}
