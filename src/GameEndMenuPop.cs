/*
 * Runs the end-of-game confirmation popup. Start dims the lock screen to half alpha and fills the
 * message and its background label with two text entries joined by a newline. Yes plays a click,
 * calls OptimizeUI(false) and starts QuickGame with "L"; No returns to the continue menu.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using DragonBones;
using LitJson;
using psg;

public class GameEndMenuPop : MonoBehaviour
{
    public UISprite LockScreen;

    public UILabel StageInfo;
    public UILabel Contents;

    public UILabel StageInfoBG;
    public UILabel ContentsBG;

    public GameObject MainAni;

    void Start()
    {
        LockScreen.alpha = 0.5f;
        Contents.text = CMData.instance.GetText(92007) + "\n" + CMData.instance.GetText(92008);
        ContentsBG.text = Contents.text;
    }

    void Update()
    {
    }

    public void ClickYesBTN(GameObject obj)
    {
        Optimization.instance.OptimizeUI(false);

        SoundManager.instance.PlaySound("ClickNormal");

        GameUIManager.instance.QuickGame("L");
    }

    public void ClickNoBTN(GameObject obj)
    {
        SoundManager.instance.PlaySound("ClickNormal");

        GameUIManager.instance.ShowContinueMenu();
    }
}
