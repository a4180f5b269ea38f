/*
 * Sets a button's title and an optional numeric badge next to it. When clicked, it sends the
 * stored message and parameter to the target. One stored function name instead messages the
 * quick-menu popup with "YES" twice and shows it, without the click sound.
 */
using UnityEngine;

public class Obj_CommonBtn : MonoBehaviour
{
	public MultiLanguageLabel mlb_title;
	public GameObject NumAlram;
	public MultiLanguageLabel mlb_Alram;
	
	private GameObject mFunctionTarget;
	private string mFunctionName;
	private object mFunctionParam;	
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void SetText(string msg)
	{
		mlb_title.SetText_String(msg);
	}
	
	public void SettingBtnInfo(string titletxt, bool isusealram, string alramtxt, GameObject ftarget, string fname, object fparam = null)
	{
		mFunctionTarget = ftarget;
		mFunctionName = fname;
		mFunctionParam = fparam;
		mlb_title.SetText_String(titletxt);
		if(isusealram)
		{
			// When isusealram is true, alramtxt must parse as an int or int.Parse throws; a value
			// of zero or less hides the badge. The badge x is the title x plus half the label
			// width plus 50, so 0 + 120/2 + 50 = 110.
			int a = int.Parse(alramtxt);
			if(a > 0)
			{
				NumAlram.transform.localPosition = new Vector3(mlb_title.gameObject.transform.localPosition.x + ((mlb_title.GetLabelSize_x()/2) + 50), NumAlram.transform.localPosition.y, 0);
				mlb_Alram.SetText_String(alramtxt);
			}
			else
			{
				NumAlram.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			NumAlram.gameObject.SetActiveRecursively(false);
		}
	}
	
	private void ClickMe()
	{
		if (mFunctionName == "Click_Zalvanorlogout")
		{
			MenuQuickMenuPop.instance.gameObject.SendMessage("ZalvanorLogout", "YES");
			MenuQuickMenuPop.instance.gameObject.SendMessage("ZalvanorBilling", "YES");
			MenuQuickMenuPop.instance.ShowPop(true);
		}
		else
		if(mFunctionTarget != null && mFunctionName != string.Empty)
		{
			SoundManager.instance.PlaySound("ClickNormal", false);
			mFunctionTarget.SendMessage(mFunctionName, mFunctionParam);
			Debug.Log("ClickMe");
		}
	}
}
