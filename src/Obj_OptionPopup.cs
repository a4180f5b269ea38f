using UnityEngine;

/// <summary>
/// Option changes apply at once while open; Ok saves them, Cancel restores the values captured when
/// the popup opened.
/// </summary>
public class Obj_OptionPopup : MonoBehaviour {
	// 옵션 설정 초기값으로 돌아가기 - 얘들 사라질수도 있음
	public	Controller_Button		mbtn_BGM_on;
	public	Controller_Button		mbtn_BGM_off;
	public	Controller_Button		mbtn_EffectM_on;
	public	Controller_Button		mbtn_EffectM_off;
	public	Controller_Button		mbtn_AutoSkill_on;
	public	Controller_Button		mbtn_AutoSkill_off;
	public  Controller_Button		mbtn_Help_on;
	public  Controller_Button		mbtn_Help_off;


	public	Controller_DisAppearAni	mObjParant_AppearAni;
	
	GameObject	mFunctionTarget;
	string		mFunctionName_Ok;
	string		mFunctionName_Cancel;
	string		mReturnFunctionName;
	
	// 만약 Cancel 하면 원래 설정으로 돌아가야 함
	bool	mStatus_BGM;
	bool	mStatus_Effect;
	bool	mStatus_Skill;
	bool	mStatus_Help;
	
	/// <summary>
	/// Use this for initialization
	/// </summary>
	private void Start() 
	{

	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	private void Update() 
	{

	}
	
	/// <summary>
	/// 옵션 팝업을 보여줍니다.
	/// 하단 옵션 버튼을 통해서만 보여주며
	/// 보여질때는 현재 옵션 상태값들을 가져와서
	/// 해당 버튼의 상태를 표시해 주어야 합니다.
	/// </summary>
	/// <param name="ftarget">
	/// 팝업을 호출한 객체
	/// A <see cref="GameObject"/>
	/// </param>
	/// <param name="fname_clickok">
	/// 호출한 객체의 호출할 함수(리턴시)
	/// A <see cref="System.String"/>
	/// </param>
	/// <param name="fname_clickcancel">
	/// 호출한 객체의 호출할 함수(취소시)
	/// A <see cref="System.String"/>
	/// </param>
	public void ShowOptionPopup(GameObject ftarget, string fname_clickok, string fname_clickcancel)
	{
		mFunctionTarget		= ftarget;
		mFunctionName_Ok 	= fname_clickok;
		mFunctionName_Cancel = fname_clickcancel;
		
		mObjParant_AppearAni.gameObject.animation.Play("Appear_scaleMax1.1");
		
		// These snapshots are what Cancel restores, so they must be taken before any button can
		// change a setting.
		mStatus_BGM 	= SoundManager.instance.m_bPlaySoundBG;
		mStatus_Effect	= SoundManager.instance.m_bPlaySoundEffect;
		mStatus_Skill	= GameManager.instance.m_bAutoSkill;
		mStatus_Help	= CMDefineData.OPT_Menu_tuto == "Y"?true:false;
			
		// Every button pair, help included, is refreshed here to match the current setting.
		if(mStatus_BGM)
		{
			mbtn_BGM_on.SetActive();
			mbtn_BGM_off.Init();
		}
		else
		{
			mbtn_BGM_on.Init();
			mbtn_BGM_off.SetActive();
		}
		if(mStatus_Effect)
		{
			mbtn_EffectM_on.SetActive();
			mbtn_EffectM_off.Init();
		}
		else
		{
			mbtn_EffectM_on.Init();
			mbtn_EffectM_off.SetActive();
		}
		if(mStatus_Skill)
		{
			mbtn_AutoSkill_on.SetActive();
			mbtn_AutoSkill_off.Init();
		}
		else
		{
			mbtn_AutoSkill_on.Init();
			mbtn_AutoSkill_off.SetActive();
		}
		if(mStatus_Help)
		{
			mbtn_Help_on.SetActive();
			mbtn_Help_off.Init();
		}
		else
		{
			mbtn_Help_on.Init();
			mbtn_Help_off.SetActive();
		}
	}
	
	/// <summary>
	/// 옵션 팝업은 다른곳에서도 사용되므로
	/// 전투준비의 돌아가기 버튼을 통해서
	/// 팝업을 끌 때 그대로 호출이 가능하도록
	/// 액션을 분리해 낸다.
	/// </summary>
	public void HideOptionPopup()
	{
		// Clearing the target means DisAppearAni_end sends no callback when the popup is closed
		// this way.
		mFunctionTarget = null;
		
		mObjParant_AppearAni.SetFunctionInfo(gameObject, "DisAppearAni_end", null);
		mObjParant_AppearAni.gameObject.animation.Stop();
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
	}
	
	private void ClickBGM_On(string param)
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		mbtn_BGM_on.SetActive();
		mbtn_BGM_off.Init();
		SoundManager.instance.m_bPlaySoundBG = true;
		
		// BGM changes are applied at once so the player hears the new setting before confirming.
		ReservePlaySound_BGM();
	}
	
	private void ClickBGM_Off(string param)
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		mbtn_BGM_on.Init();
		mbtn_BGM_off.SetActive();
		SoundManager.instance.m_bPlaySoundBG = false;
		ReservePlaySound_BGM(); 		// 콜백함수 등록 : 배경음 적용건을 위하여...
	}
	
	private void ClickEffectM_On(string param)
	{
		// The flag is set before the click sound so that turning effects on already plays it, and
		// turning them off silences it.
		SoundManager.instance.m_bPlaySoundEffect = true;
		SoundManager.instance.PlaySound("ClickNormal", false);
		mbtn_EffectM_on.SetActive();
		mbtn_EffectM_off.Init();
	}
	
	private void ClickEffectM_Off(string param)
	{
		SoundManager.instance.m_bPlaySoundEffect = false;
		SoundManager.instance.PlaySound("ClickNormal", false);
		mbtn_EffectM_on.Init();
		mbtn_EffectM_off.SetActive();
	}
	
	private void ClickAutoSkill_On(string param)
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		mbtn_AutoSkill_on.SetActive();
		mbtn_AutoSkill_off.Init();
		GameManager.instance.m_bAutoSkill = true;
	}
	
	private void ClickAutoSkill_Off(string param)
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		mbtn_AutoSkill_on.Init();
		mbtn_AutoSkill_off.SetActive();
		GameManager.instance.m_bAutoSkill = false;
	}
	
	private void ClickHelp_On(string param)		// 도움말 버튼 항상 켜짐
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		mbtn_Help_on.SetActive();
		mbtn_Help_off.Init();

		CMDefineData.OPT_Menu_tuto	= "Y";
	}
	
	private void ClickHelp_Off(string param)	// 도움말 빛 항상 꺼짐
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		mbtn_Help_on.Init();
		mbtn_Help_off.SetActive();
		
		CMDefineData.OPT_Menu_tuto = "N";
	}
	
	private void ClickOk()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		// 변경된 옵션 정보를 업데이트 합니다.
		// 해당 구분이 비즈니스로직에 해당사항없으니 그냥 dbAccess 에 때려 넣어서 갱신처리(별도 네트워크 전송없슴)
		dbAccess dbInstance 	= dbAccess.instance; 
		// Saves the options locally only; nothing is sent over the network here.
		dbInstance.UpdateOption();
		
	 	mObjParant_AppearAni.SetFunctionInfo(gameObject, "DisAppearAni_end", null);
	 	mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
		
		mReturnFunctionName = mFunctionName_Ok;
	}
	
	private void ClickCancel()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		SoundManager.instance.m_bPlaySoundBG		= mStatus_BGM;
		SoundManager.instance.m_bPlaySoundEffect	= mStatus_Effect;
		GameManager.instance.m_bAutoSkill			= mStatus_Skill;
		
		if(mStatus_Help)
			CMDefineData.OPT_Menu_tuto = "Y";
		else
			CMDefineData.OPT_Menu_tuto = "N";
		
		// 처리후 배경음 체크	
		ReservePlaySound_BGM();
		
		// 옵션팝업 삭제
	 	mObjParant_AppearAni.SetFunctionInfo(gameObject, "DisAppearAni_end", null);
	 	mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
		
		mReturnFunctionName = mFunctionName_Cancel;
	}
	
	private void ReservePlaySound_BGM()
	{
		// 배경음 적용 처리
		if(SoundManager.instance.m_bPlaySoundBG)
		{
			SoundManager.instance.PlayBGSound("bgm_lobby", true);
		}
		else
		{
			SoundManager.instance.StopBGSound("bgm_lobby");
		}
	}
	
	private void DisAppearAni_end()
	{
		gameObject.SetActiveRecursively(false);
		// mReturnFunctionName is set only by Ok or Cancel, so closing through HideOptionPopup
		// relies on the cleared target to skip the call.
		if(mFunctionTarget != null && mReturnFunctionName != string.Empty)
		{
			mFunctionTarget.SendMessage(mReturnFunctionName);
		}
	}
}
