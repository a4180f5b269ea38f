/*
 * Relays the end of a disappear animation: SetFunctionInfo stores a target, a method name and an
 * argument, and DisAppearAni_end sends that message if a target was set.
 */
using UnityEngine;

public class Controller_DisAppearAni : MonoBehaviour {
    private GameObject mFunctionTarget;
    private string mFunctionName;
    private object   mFunctionParam;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetFunctionInfo(GameObject ftarget, string fname, object fparam)
    {
        mFunctionTarget = ftarget;
        mFunctionName = fname;
        mFunctionParam = fparam;      
    }

    void DisAppearAni_end()
    {
        if (mFunctionTarget != null)
        {
            mFunctionTarget.SendMessage(mFunctionName, mFunctionParam);
        }
    }
}
