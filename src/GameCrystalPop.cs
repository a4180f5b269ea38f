/*
 * Yes opens the crystal purchase popup through GameUIManager, and No returns to the continue menu.
 * Start builds the message from texts 92014 and 92015, each with text 90048 inserted, and removes
 * the [e] and [r] markers.
 */
using UnityEngine;
using LitJson;

public class GameCrystalPop : MonoBehaviour {
	public UISprite LockScreen;
	
	public UILabel Contents;
	public UILabel ContentsBG;

	public GameObject MainAni;
	
	// Use this for initialization
	void Start () 
	{
		// The message is built only in Start, so it is not rebuilt when the popup is shown again.
		LockScreen.alpha = 0.5f;

		string Money = CMData.instance.GetText(90048);

		string str = string.Format(CMData.instance.GetText(92014), Money);
		str.Replace("[e]", string.Empty);
		string str2 = string.Format(CMData.instance.GetText(92015), Money);
		str2.Replace("[r]", string.Empty);
		Contents.text = str.Replace("[e]", string.Empty) + "\n" + str2.Replace("[r]", string.Empty);

		ContentsBG.text = Contents.text;
	}
	
	// Update is called once per frame
	void Update () {
	}

	#region Button Click
	public void ClickYesBTN(GameObject obj)
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		GameUIManager.instance.ShowCrystalBuyPop();
	}
	
	public void ClickNoBTN(GameObject obj)
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		GameUIManager.instance.ShowContinueMenu();
		GameUIManager.instance.HideCrysalPop();
	}
	#endregion
}
