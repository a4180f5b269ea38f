/*
 * Quick-game prompt shown over a half-transparent lock screen. Start fills the two-line message
 * once, Yes calls Optimization.OptimizeUI(false) and then hands off to GameUIManager.QuickGame
 * with "C", and No returns to the main menu.
 */
using UnityEngine;

public class GameQuickMenuPop : MonoBehaviour
{
    public UISprite LockScreen;
    public UILabel StageInfo;
    public UILabel Contents;
    public UILabel StageInfoBG;
    public UILabel ContentsBG;
    public GameObject MainAni;
    //-------------------------------------------------------------------------------------------------
    void Start ()
    {
        LockScreen.alpha = 0.5f;
        // The text is set only once, in Start, and the BG label copies the composed string so both
        // layers stay identical.
        Contents.text = CMData.instance.GetText(92007) + "\n" + CMData.instance.GetText(92008);
        ContentsBG.text = Contents.text;
	}

    //-------------------------------------------------------------------------------------------------
	void Update ()
    {

	}
    //-------------------------------------------------------------------------------------------------
    public void ClickYesBTN( GameObject obj )
    {
        // Runs first, before the click sound and before QuickGame starts.
        Optimization.instance.OptimizeUI(false);

        SoundManager.instance.PlaySound("ClickNormal", false);

        GameUIManager.instance.QuickGame("C");
    }

    //-------------------------------------------------------------------------------------------------
    public void ClickNoBTN( GameObject obj )
    {
        SoundManager.instance.PlaySound("ClickNormal", false);
        GameUIManager.instance.BackMainMenu();
    }
}
