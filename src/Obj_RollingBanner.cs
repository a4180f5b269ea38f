/*
 * Shows every sprite of an atlas as a banner that slides them, one at a time, through a clipped
 * panel. ShowRollingBanner clones a template sprite for each atlas entry and parks each clone at x
 * 750. It sizes the panel clip and the collider to the largest sprite and puts the first sprite at
 * the origin. Update then counts time and calls GoNext each period, which tweens the shown sprite
 * out to the left and the next one in from the right. ClickMe forwards a click to a target object
 * by method name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Obj_RollingBanner : MonoBehaviour {
	
	public UISprite mObj_Sprite;
	public Transform mObj_Parent;
	
	UIAtlas mBannerAtlas;
	List<string> mSpriteList = new List<string>();
	int mSpriteList_Index;
	ArrayList mSpriteObjList;
		
	bool misRolling;
	float mShowTime_Max;
	float mShowTime_Now;
	
	float mBannerMaxWidth;
	float mBannerMaxHeight;
	
	GameObject mFunctionTarget;
	string mFunctionName;
	
	// Use this for initialization
	void Awake () {
		mSpriteObjList = new ArrayList();
		misRolling = false;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		if(misRolling == true)
		{
			// With argTime 3, GoNext runs on the first frame where the total reaches 3 s, and the
			// overshoot is dropped when the timer resets to 0.
			mShowTime_Now += Time.deltaTime;
		
			if(mShowTime_Now >= mShowTime_Max)
			{
				mShowTime_Now = 0;
				GoNext();
			}
		}
		
	}
	
	void AdjustPosition()
	{
		// Shares a toggle with PageManager. Since bflag starts true, the first call sets it false
		// and leaves the banner alone, and the second call sets it true and moves the banner to
		// world y 135.
		PageManager.instance.bflag = !PageManager.instance.bflag;
		
		if(PageManager.instance.bflag == true)
		{
			Vector3 tempPosition = transform.position;
			tempPosition.y = 135;
			transform.position = tempPosition;
		}
	}

	
	public bool ShowRollingBanner(UIAtlas argAtlas, float argTime, GameObject ftarget, string fname)
	{
		mShowTime_Max = argTime;
		mShowTime_Now = 0;
		mBannerMaxWidth = 0;
		mBannerMaxHeight = 0;
		
		mSpriteList = argAtlas.GetListOfSprites();
		
		Debug.Log("count : " + mSpriteList.Count);

		mFunctionTarget = ftarget;
		mFunctionName = fname;
		
		BoxCollider buttonCollider = gameObject.GetComponent<BoxCollider>();
		UIPanel buttonPanel = gameObject.GetComponent<UIPanel>();
		
		for(int i=0; i<mSpriteList.Count; i++)
		{
			UISprite t_newSprite = (UISprite)UISprite.Instantiate(mObj_Sprite);
			
			t_newSprite.gameObject.transform.parent = mObj_Parent;	
			// Clones start at x 750 so they stay outside the clip until GoNext brings them in.
			t_newSprite.gameObject.transform.localPosition = new Vector3(750, 0, 0);			
			
			t_newSprite.atlas = argAtlas;
			t_newSprite.spriteName = mSpriteList[i];
			t_newSprite.MakePixelPerfect();
			t_newSprite.pivot = UIWidget.Pivot.Center;
			
			// The code uses localScale after MakePixelPerfect as the sprite's size, so the clip
			// and collider grow to the widest and tallest sprite seen so far.
			if(mBannerMaxWidth < t_newSprite.gameObject.transform.localScale.x)
				mBannerMaxWidth = t_newSprite.gameObject.transform.localScale.x;
			
			if(mBannerMaxHeight < t_newSprite.gameObject.transform.localScale.y)
				mBannerMaxHeight = t_newSprite.gameObject.transform.localScale.y;
						
			buttonPanel.clipRange = new UnityEngine.Vector4( 0f, 0f, mBannerMaxWidth, mBannerMaxHeight );
			
			buttonCollider.size = new Vector3(mBannerMaxWidth, mBannerMaxHeight, 1);

			Debug.Log("Create sprite : " + i);		
			
			mSpriteObjList.Add(t_newSprite);
		}
		
		// A lone sprite stays still; rolling starts only with two or more sprites.
		if(mSpriteList.Count>1)
			misRolling = true;
		else
			misRolling = false;
		
		mSpriteList_Index = 0;
		((UISprite)mSpriteObjList[mSpriteList_Index]).gameObject.transform.localPosition = new Vector3(0, 0, 0);			
		
		return true;
	}
	
	void GoNext()
	{
		if(mSpriteList_Index >= 0)
		{
			iTween.MoveTo(((UISprite)mSpriteObjList[mSpriteList_Index]).gameObject, iTween.Hash( 	"islocal", true , "position", new Vector3(-750, 0, 0), "ignoretimescale", true,
					"time", 0.5f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
		}
			
		mSpriteList_Index ++;		
		
		if(mSpriteList_Index >= mSpriteList.Count)
		{
			mSpriteList_Index = 0;
		}		
		
		float t_NextPosition = ((UISprite)mSpriteObjList[mSpriteList_Index]).gameObject.transform.localScale.x;
		
		((UISprite)mSpriteObjList[mSpriteList_Index]).gameObject.transform.localPosition = new Vector3(mBannerMaxWidth/2 + t_NextPosition/2 , 0, 0);			
				
		iTween.MoveTo(((UISprite)mSpriteObjList[mSpriteList_Index]).gameObject, iTween.Hash( 	"islocal", true , "position", new Vector3(0, 0, 0), "ignoretimescale", true,
					"time", 0.5f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));

	}
	
	void ClickMe()
	{
		if(mFunctionTarget != null && mFunctionName != string.Empty)
		{
			mFunctionTarget.SendMessage(mFunctionName);
		}
	}
}
