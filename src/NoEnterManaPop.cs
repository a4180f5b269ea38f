/*
 * Notice popup with a fixed message. ShowPop moves it to local X 0, plays the appear animation and
 * sets the text. HidePop and BTN_OK both start the disappear animation and park the popup at
 * WaitUIPosX after 0.4 s. Only BTN_OK then sends the quest panel back with ClickBack.
 */
using UnityEngine;

public class NoEnterManaPop : MonoBehaviour {
	
	public UILabel Contents = null;
	public UILabel ContentsBG = null;
	
	public GameObject MainAni;
	
	public bool m_bShow = false;
	
	/// <summary>
	/// Must be assigned before BTN_OK is used, since ClickOKStart calls it without a null check.
	/// </summary>
	public QuestPanelContol QuestCon = null;
	
	public float WaitUIPosX = 750.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	


	}
	
	public void ShowPop()
	{
		m_bShow = true;
		gameObject.transform.localPosition = new Vector3(0.0f, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
		MainAni.animation.Play("Appear_scaleMax1.1");
		
		Contents.text = CMData.instance.GetText(92120);
		ContentsBG.text = Contents.text;
	}
	
	public void HidePop()
	{
		m_bShow = false;
		Invoke("HideStart", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	void HideStart()
	{
		gameObject.transform.localPosition = new Vector3(WaitUIPosX, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
	}
	
	/// <summary>
	/// m_bShow drops at once, but the popup is moved only when ClickOKStart runs 0.4 s later.
	/// </summary>
	public void BTN_OK()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		m_bShow = false;
		Invoke("ClickOKStart", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	void ClickOKStart()
	{
		gameObject.transform.position = new Vector3(WaitUIPosX, gameObject.transform.position.y, gameObject.transform.position.z);
		
		QuestCon.ClickBack();
	}
}
