/*
 * Fades through one colour tween. StartFadeIn stores a callback and plays the tween with false. A
 * coroutine waits a fixed 0.5 s, sends the stored message with its parameter, and then plays the
 * tween with true. The callback therefore runs between the two directions.
 */
using UnityEngine;
using System.Collections;

public class Obj_FadeInOut : MonoBehaviour {
	
	public TweenColor mBlack;
	private GameObject mFunctionTarget;
	private string mFunctionName;	
	private object mFunctionParam;
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	public void StartFadeIn(GameObject target, string fname, object fparam)
	{
		mFunctionTarget = target;
		mFunctionName = fname;
		mFunctionParam = fparam;
		mBlack.enabled = true;
		mBlack.Play(false);
		StartCoroutine(ObjectAniEnd(0.5f));
	}

	IEnumerator ObjectAniEnd(float time)
	{
		yield return new WaitForSeconds(time);
		StopCoroutine("ObjectInAniEnd");
		CallFunction();
		StartFadeOutAni();
	}
	
	private void CallFunction()
	{
		if(mFunctionTarget != null && mFunctionName != string.Empty)
		{
			mFunctionTarget.SendMessage(mFunctionName, mFunctionParam);
		}		
	}
	
	void StartFadeOutAni()
	{
		mBlack.enabled = true;
		mBlack.Play(true);
	}
}
