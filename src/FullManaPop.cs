/*
 * Shows a one-message popup and hides it after a 0.4 s disappear animation by parking it at
 * WaitUIPosX. Confirming through BTN_OK also calls ClickBack on the assigned ShopManaRecuControl.
 */
using UnityEngine;
using LitJson;

public class FullManaPop : MonoBehaviour {

	public UILabel Contents;
	public UILabel ContentsBG;

	public bool m_bShow = false;
	
	public float WaitUIPosX = 750;
	public GameObject MainAni;
	public ShopManaRecuControl  ManaRecuCon = null;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ShowPop()
	{
		m_bShow = true;
		// Showing sets world x to 0, while both hide paths set local x to WaitUIPosX.
		transform.position = new Vector3(0, transform.position.y, transform.position.z);

		MainAni.animation.Play("Appear_scaleMax1.1");

		Contents.text = CMData.instance.GetText(92119);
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
		transform.localPosition = new Vector3(WaitUIPosX, transform.localPosition.y, transform.localPosition.z);
	}

	public void BTN_OK()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		m_bShow = false;
		Invoke("ClickOKStart", 0.4f);
		
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}

	void ClickOKStart()
	{
		transform.localPosition = new Vector3(WaitUIPosX, transform.localPosition.y, transform.localPosition.z);
		// ManaRecuCon starts null and must be assigned in the scene before OK is pressed.
		ManaRecuCon.ClickBack();
	}
	
}
