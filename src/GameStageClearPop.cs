/*
 * Stage-clear popup: SetStageClearPop picks one random message, and the confirm button plays a
 * click sound and asks GameUIManager to show the quick-game result.
 */
using UnityEngine;

public class GameStageClearPop : MonoBehaviour
{
    public UISprite LockScreen;
    public UILabel Contents;
    public UILabel ContentsBG;
    public GameObject MainAni;
	//-------------------------------------------------------------------------------------------------
	void Start ()
    {
        // The lock screen is fully transparent here, unlike the 0.5 used by the quick menu popup.
        LockScreen.alpha = 0.0f;
	}
	
	//-------------------------------------------------------------------------------------------------
	void Update ()
    {
	
	}
    //-------------------------------------------------------------------------------------------------
    public void ClickYesBTN( GameObject obj )
    {
        SoundManager.instance.PlaySound("ClickNormal", false);

        GameUIManager.instance.QuickGameResult();
    }

    public void SetStageClearPop()
    {
        // Random.Range with int arguments excludes the upper bound, so the text ID is one of 92240
        // to 92269.
        int nRandom = Random.Range(92240, 92270);
        Contents.text = CMData.instance.GetText(nRandom);
        ContentsBG.text = Contents.text;
    }
}
