/*
 * Shows the outcome of a crystal purchase, or another message, in a popup. It is shown by moving
 * it to x 0 with an appear animation and hidden by moving it to WaitUIPosX and deactivating it.
 * Every message is written to both Contents and ContentsBG.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using DragonBones;
using LitJson;
using psg;

public class GameItemResultPop : MonoBehaviour
{
    public bool m_bShow;
    public GameObject MainAni;

    public UILabel Contents;
    public UILabel ContentsBG;

    public float WaitUIPosX = 750.0f;

    void Start()
    {
    }

    void Update()
    {
    }
	/// <summary>
	/// Starts the disappear animation and hides the popup 0.4 seconds later, so the animation can
	/// play before the object is deactivated.
	/// </summary>
	public void ClickYesBTN()
    {
		SoundManager.instance.PlaySound("ClickNormal");

        Invoke("HidePop", 0.4f);

        MainAni.animation.Play("DisAppear_scaleMax1.1");
    }

    /// <summary>
    /// Picks the text from sState: F and C each show a fixed entry, and any other state formats the
    /// crystal amount into entry 90107 and that string into entry 92090, so nCrystal 50 puts "50"
    /// into the first. The popup is then activated, placed and animated.
    /// </summary>
    public void ShowPop(int nCrystal, string sState)
    {
        if (sState == "F")
        {
            Contents.text = CMData.instance.GetText(92092);	// 잘못된 접근
            ContentsBG.text = CMData.instance.GetText(92092);	// 잘못된 접근
        }
        else if(sState == "C")
        {
            Contents.text = CMData.instance.GetText(92091);	// 이전에 결제한 아이템
            ContentsBG.text = CMData.instance.GetText(92091);	// 이전에 결제한 아이템
        }
        else
        {
            string sMSG = string.Format(CMData.instance.GetText(90107), nCrystal.ToString());
            Contents.text = string.Format(CMData.instance.GetText(92090), sMSG);	// { 크리스탈 x0을 받았습니다.
            ContentsBG.text = string.Format(CMData.instance.GetText(92090), sMSG);	// { 크리스탈 x0을 받았습니다.
        }

        m_bShow = true;

        gameObject.SetActiveRecursively(true);

        transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);

        MainAni.animation.Play("Appear_scaleMax1.1");
    }

    /// <summary>
    /// Shows text entry index without reactivating the object; for index 100409 the labels are then
    /// overwritten with a fixed English message.
    /// </summary>
    public void ShowPopElse(int index)
    {
        Contents.text = CMData.instance.GetText(index);
        ContentsBG.text = CMData.instance.GetText(index);

        m_bShow = true;

        transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);

        MainAni.animation.Play("Appear_scaleMax1.1");

        if(index == 100409)
        {
            Contents.text = "zalvanor payment failed, try again!";
            ContentsBG.text = "zalvanor payment failed, try again!";
        }
    }

    /// <summary>
    /// Clears m_bShow and parks the popup at WaitUIPosX before deactivating it.
    /// </summary>
    public void HidePop()
    {
        m_bShow = false;
        transform.position = new Vector3(this.WaitUIPosX, transform.position.y, transform.position.z);
        gameObject.SetActiveRecursively(false);
    }
}
