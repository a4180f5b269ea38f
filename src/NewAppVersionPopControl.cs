/*
 * Shows the new-app-version popup and handles its buttons. Each button plays the disappear
 * animation and, 0.4 seconds later through Invoke, either opens the page of the store chosen by
 * CMDefineData.IapState and quits, or only quits.
 */
using UnityEngine;

public class NewAppVersionPopControl : MonoBehaviour 
{
	public UILabel Contents;
    public GameObject MainAni;
    public float WaitUIPosX = 900;

	void Start () {
	
	}
	
	void Update () {
	
	}

    public void SetContents()
    {
        gameObject.SetActiveRecursively(true);
        // Moves the popup to x = 0 so it is on screen when the appear animation plays.
        transform.position = new Vector3(0, transform.position.y, transform.position.z);
        MainAni.animation.Play("Appear_scaleMax1.1");
    }

    void NewAppStart()
    {
        if (CMDefineData.IapState == CMDefineData.IAP_STATE.IAP_GOOGLE)
            Application.OpenURL("market://details?id=com.example.gameapp&hl=zh-TW");
        else if (CMDefineData.IapState == CMDefineData.IAP_STATE.IAP_TSTORE)
            Application.OpenURL("tstore://PRODUCT_VIEW/0000000000/1");
        Application.Quit();
    }

    void ExitApp()
    {
        Application.Quit();
    }

    public void ClickYesBTN(GameObject obj)
    {
        // The delay lets the disappear animation play before the app leaves.
        Invoke("NewAppStart", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");
    }

    public void ClickNoBTN(GameObject obj)
    {
        Invoke("ExitApp", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");
    }
}
