/*
 * A labelled menu button that stores a target object, a method name and an argument given to
 * SettingBtnInfo, and on click plays a click sound and forwards the call to that target with
 * SendMessage. An optional badge next to the label is hidden at Start and is shown only when
 * SettingBtnInfo asks for it.
 */
using UnityEngine;

public class ButtonLayer1Control : MonoBehaviour {
	public UILabel Label;
    public GameObject NumAlram;
    public UILabel Text_Alram;

    GameObject mFunctionTarget;
    string mFunctionName;
    object mFunctionParam;
    // Use this for initialization
    void Start ()
    {
        // If SettingBtnInfo has already run and shown the badge, this hides it again, so the order
        // of these two calls matters.
        NumAlram.SetActiveRecursively(false);
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void SetText(string msg)
    {
		Label.text = msg;
    }


    public void SettingBtnInfo(string titletxt, bool isusealram, string alramtxt, GameObject ftarget, string fname, object fparam = null)
    {
        mFunctionTarget = ftarget;
        mFunctionName = fname;
        mFunctionParam = fparam;

        Label.text = titletxt;
        if (isusealram) { 
			// The badge x is the label's x plus half its scaled text width plus 50, so a label at
			// x 0 with relativeSize.x 4 and scale 20 puts the badge at 90. The badge keeps its
			// current y.
			NumAlram.transform.localPosition =
                new Vector3(Label.gameObject.transform.localPosition.x + (Label.relativeSize.x * Label.gameObject.transform.localScale.x / 2) + 50,
				NumAlram.transform.localPosition.y, 0); 
            Text_Alram.text= alramtxt;
            NumAlram.SetActiveRecursively(true); }
        else { NumAlram.gameObject.SetActiveRecursively(false); }
    }
    
    void ClickMe()
    {
        // Both values come from SettingBtnInfo; until it runs, the target is null and a click does
        // nothing.
        if (mFunctionTarget != null && mFunctionName != string.Empty)
        {
            SoundManager.instance.PlaySound("ClickNormal", false);
            mFunctionTarget.SendMessage(mFunctionName, mFunctionParam);
        }
    }
}
