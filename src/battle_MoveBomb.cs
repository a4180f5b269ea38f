/*
 * Flies a projectile object from a start to an end position, then shows a hit effect and can
 * notify another object. StartBomb tweens it straight to the target with iTween. StartBall,
 * CharBall, StartBall2 and StartBall3 each build a three-point Bezier curve, and Update steps
 * through its sampled points. Every entry point first stores the power, the attribute, the image
 * type where given and the callback settings, then shows the matching ball effect and fills the
 * path. When the flight ends, BombMoveAniEnd hides the ball effects. It then either plays the
 * power text and attribute effect or schedules destruction, and sends the callback message when
 * one was requested.
 */
using UnityEngine;
using System.Collections.Generic;

public class battle_MoveBomb : MonoBehaviour {
	
	/// <summary>
	/// Duration in seconds of the path tween in BombMove.
	/// </summary>
	public float t;
	/// <summary>
	/// Four points filled by PathSetting and read only by BombMove.
	/// </summary>
	private Vector3[] path;
	private float pathX, pathY;
	public battle_EffectText mPowerTextAni;
	
	private int mPower;
	/// <summary>
	/// Offset of (0,0,-50) that InitBomb sets and PathSetting adds to each path point, so InitBomb
	/// must run before PathSetting.
	/// </summary>
	private Vector3 Z;
	/// <summary>
	/// Chosen at start: when true, BombMoveAniEnd plays the power text and hit effect; when false,
	/// the object is only destroyed after one second.
	/// </summary>
	private bool _isBombAniPlay = false;
	/// <summary>
	/// When true, BombMoveAniEnd calls mFunctionName on mFunctionReceiveobj with mFunctionParam
	/// through SendMessage.
	/// </summary>
	private bool mUseSendMessage = false;
	private GameObject mFunctionReceiveobj = null;
	private string mFunctionName;
	private object mFunctionParam = null;
	/// <summary>
	/// Attribute key that selects the BallEffect index and the EffectPlay clip.
	/// </summary>
	private string mAttribute;
	
	public tk2dAnimatedSprite mAniSprite_fire;
	
	
	// Bezier
	private BezierPath bezierPath;
	/// <summary>
	/// Time since the last Bezier step; Update clears it after each step.
	/// </summary>
	private float		m_fTime	= 0;
	/// <summary>
	/// Set by the Bezier entry points and cleared by Update after the last point.
	/// </summary>
	private bool		m_bStart= false;
	/// <summary>
	/// Index of the next drawing point to place the object on.
	/// </summary>
	private int			m_nCount= 0;
	
	private List<Vector3> drawingPoints;
	
	public GameObject[] BallEffect;
	
	/// <summary>
	/// Start scale stored only by CharBall; while it is zero the per-step shrink in Update is zero
	/// and the scale stays unchanged.
	/// </summary>
	private Vector2		m_fDivPos;
	
	/// <summary>
	/// Set by EffectPlay so Update can hide the fire sprite once its clip stops.
	/// </summary>
	private bool m_bBoomEffect;
	private HeroClass Enermy;
	/// <summary>
	/// Size key that only StartBall2 sets; EffectPlay uses it to pick the fire sprite's scale and
	/// offset.
	/// </summary>
	private string m_sImgType=string.Empty;
	
	// Use this for initialization
	void Awake()
	{
		// Hides every ball effect so that only the one AttributeSetting turns on is visible.
		for(int i =0; i < BallEffect.Length; ++i)
		{
			BallEffect[i].SetActiveRecursively(false);
		}
		mAniSprite_fire.gameObject.SetActiveRecursively(false);
	}
	
	void Start () 
	{	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Moves at most one drawing point per frame and only once 0.02s have passed. At 30 fps
		// (delta about 0.033s) that is one point each frame, so the flight time grows with the
		// point count and the frame time.
		if(m_bStart)
		{
			m_fTime += Time.deltaTime;
			
			if(0.02f <= m_fTime)
			{
				transform.position = drawingPoints[m_nCount];
				
				// Per-step shrink is the start scale divided by (points + 10), so the last point
				// is not reached at zero scale. For example, 20 points and a start scale of 100
				// shrink by about 3.33 per step and end near 33.3.
				float xSpeed = m_fDivPos.x / (drawingPoints.Count+10);
				float ySpeed = m_fDivPos.y / (drawingPoints.Count+10);
				
				transform.localScale = new Vector3(transform.localScale.x-xSpeed,
													transform.localScale.y-ySpeed,		
													transform.localScale.z);
				
				++m_nCount;
				
				// After the last point is used, the stepping state resets and the end handler runs
				// once.
				if(drawingPoints.Count <= m_nCount)
				{
					m_nCount = 0;
					m_bStart = false;
					
					BombMoveAniEnd();	
				}
				
				// Clears the timer instead of subtracting 0.02, so any extra time from a long
				// frame is dropped.
				m_fTime = 0;
			}
		}
		
		// fire effect false
		if(m_bBoomEffect && mAniSprite_fire.Playing == false)
		{		
			mAniSprite_fire.gameObject.SetActiveRecursively(false);
		}
	}
	
	private void InitBomb()
	{
		mAniSprite_fire.gameObject.SetActiveRecursively(false);
		Z = new Vector3(0,0,-50);
	}
	
	/// <summary>
	/// Straight 0.2s easeOutQuad move to endpos; iTween calls BombMoveAniEnd on this object when it
	/// finishes.
	/// </summary>
	public void StartBomb(Vector3 startpos,Vector3 endpos,string attri,bool bombaniplay,int power,bool message,GameObject functionreceiveobj,string functionname,object param)
	{
		InitBomb();
		_isBombAniPlay = bombaniplay;
		mFunctionName= functionname;
		mFunctionReceiveobj = functionreceiveobj;
		mFunctionParam = param;
		mPower = power;
		mUseSendMessage = message;
		AttributeSetting(attri);
		PathSetting(startpos, endpos);
		// Overwrites the local position PathSetting set, including the Z offset, with the world
		// start position.
		gameObject.transform.position = startpos;
		iTween.MoveTo(this.gameObject,iTween.Hash("position",new Vector3(endpos.x,endpos.y,endpos.z),"time",0.2f,"easetype",iTween.EaseType.easeOutQuad,"oncomplete","BombMoveAniEnd"));
	}
	
	public void StartBall(Vector3 startpos,Vector3 endpos,string attri,bool bombaniplay,int power,bool message,GameObject functionreceiveobj,string functionname,object param, int StartIndex, int EndIndex)
	{
		InitBomb();
		_isBombAniPlay = bombaniplay;
		mFunctionName= functionname;
		mFunctionReceiveobj = functionreceiveobj;
		mFunctionParam = param;
		mPower = power;
		mUseSendMessage = message;
		AttributeSetting(attri);
		PathSetting(startpos, endpos);
		gameObject.transform.position = startpos;
		
		bezierPath = new BezierPath();
		
		List<Vector3> points = new List<Vector3>();
		points.Add(startpos);
		
		Vector3 pos;
			
		// Midpoint of the start and end x values.
		float xPos = endpos.x - ((endpos.x - startpos.x)/2.0f);
		
		// The index order picks the side of the arc: StartIndex >= EndIndex shifts the control
		// point 60 left. For start (0,0) and end (200,100) with StartIndex 3 and EndIndex 1, xPos
		// is 100 and the control point is (40,63).
		if(StartIndex>=EndIndex)
		{
			pos = new Vector3(xPos-60.0f, startpos.y+63f, endpos.z);
		}
		else
			pos = new Vector3(xPos+60.0f, startpos.y+63f, endpos.z);
		points.Add(pos);
		
		
		points.Add(endpos);
			
		bezierPath.SetCurveCount(4);
		bezierPath.Interpolate(points,0.25f);
	
		
		// Update consumes these sampled points one by one.
		drawingPoints = bezierPath.GetDrawingPoints0();
		
		m_fTime		= 0;
		m_nCount	= 0;
		// Set last, after the points and counters are ready, so Update starts at index 0.
		m_bStart	= true;
	}
	
	/// <summary>
	/// Same flow as StartBall, but the control point sits directly over the midpoint and the object
	/// shrinks along the way.
	/// </summary>
	public void CharBall(Vector3 startpos,Vector3 endpos,string attri,bool bombaniplay,int power,bool message,GameObject functionreceiveobj,string functionname,object param)
	{
		InitBomb();
		_isBombAniPlay = bombaniplay;
		mFunctionName= functionname;
		mFunctionReceiveobj = functionreceiveobj;
		mFunctionParam = param;
		mPower = power;
		mUseSendMessage = message;
		AttributeSetting(attri);
		PathSetting(startpos, endpos);
		gameObject.transform.position = startpos;
		
		bezierPath = new BezierPath();
		
		List<Vector3> points = new List<Vector3>();
		points.Add(startpos);
		
		Vector3 pos;
			
		float xPos = endpos.x - ((endpos.x - startpos.x)/2.0f);
		
		pos = new Vector3(xPos, startpos.y+63f, endpos.z);
		
		
		points.Add(pos);
		
		
		points.Add(endpos);
			
		bezierPath.SetCurveCount(4);
		bezierPath.Interpolate(points,0.25f);
	
		
		drawingPoints = bezierPath.GetDrawingPoints0();

		m_fTime		= 0;
		m_nCount	= 0;
		m_bStart	= true;
		
		// Records the current scale so Update's per-step shrink is non-zero for this flight only.
		m_fDivPos = new Vector2(transform.localScale.x, transform.localScale.y);
	}
	
	/// <summary>
	/// Also stores the image type for EffectPlay. The control point is 150 above the end and
	/// shifted 60 toward the start side. With a start x of 300 and an end x of 100, xPos is 200 and
	/// the control x is 260.
	/// </summary>
	public void StartBall2(string sImgType, Vector3 startpos, Vector3 endpos, string attri, bool bombaniplay, int power, bool message, GameObject functionreceiveobj, string functionname, object param)
	{
		InitBomb();
		m_sImgType = sImgType;
		_isBombAniPlay = bombaniplay;
		mFunctionName = functionname;
		mFunctionReceiveobj = functionreceiveobj;
		mFunctionParam = param;
		mPower = power;
		mUseSendMessage = message;
		AttributeSetting(attri);
		
		PathSetting(startpos, endpos);
		gameObject.transform.position = startpos;
		
		bezierPath = new BezierPath();
		
		List<Vector3> points = new List<Vector3>();
		
		points.Add(startpos);
		
		Vector3 pos;
			
		float xPos = endpos.x - ((endpos.x - startpos.x)/2.0f);
		
		if(startpos.x>=endpos.x)
		{
			pos = new Vector3(xPos+60.0f, endpos.y+150f, endpos.z);
		}
		else
			pos = new Vector3(xPos-60.0f, endpos.y+150f, endpos.z);
		
		points.Add(pos);
		
		
		points.Add(endpos);
		
		
			
		bezierPath.SetCurveCount(4);
		bezierPath.Interpolate(points,0.25f);
		
		drawingPoints = bezierPath.GetDrawingPoints0();
		
		m_fTime		= 0;
		m_nCount	= 0;
		m_bStart	= true;
	}
	
	/// <summary>
	/// Wider arc: the control point is 200 toward the start side of the midpoint and 100 above the
	/// start y.
	/// </summary>
	public void StartBall3(Vector3 startpos, Vector3 endpos, string attri, bool bombaniplay, int power, bool message, GameObject functionreceiveobj, string functionname, object param)
	{
		InitBomb();
		
		_isBombAniPlay = bombaniplay;
		mFunctionName = functionname;
		mFunctionReceiveobj = functionreceiveobj;
		mFunctionParam = param;
		mPower = power;
		mUseSendMessage = message;
		AttributeSetting(attri);
		
		PathSetting(startpos, endpos);
		gameObject.transform.position = startpos;
		
		bezierPath = new BezierPath();
		
		List<Vector3> points = new List<Vector3>();
		
		points.Add(startpos);
		
		Vector3 pos;
			
		float xPos = endpos.x - ((endpos.x - startpos.x)/2.0f);
		
		if(startpos.x>=endpos.x)
		{
			pos = new Vector3(xPos+200.0f, startpos.y+100f, endpos.z);
		}
		else
			pos = new Vector3(xPos-200.0f, startpos.y+100f, endpos.z);
		
		points.Add(pos);
		
		
		points.Add(endpos);
		
		
			
		bezierPath.SetCurveCount(4);
		bezierPath.Interpolate(points,0.25f);
		
		drawingPoints = bezierPath.GetDrawingPoints0();
		
		m_fTime		= 0;
		m_nCount	= 0;
		m_bStart	= true;
	}
	
	/// <summary>
	/// Tweens in local space through the four PathSetting points over t seconds with easeInOutQuad,
	/// then calls BombMoveAniEnd.
	/// </summary>
	private void BombMove()
	{
		iTween.MoveTo(
		  gameObject, 
			iTween.Hash
			(
				"islocal", true,
				"path", path,
				"time", t,
				"easetype", iTween.EaseType.easeInOutQuad,
				"movetopath", false,
				"oncomplete", "BombMoveAniEnd",
				"oncompletetarget", gameObject
			)
		);
	}
	/// <summary>
	/// Reached from the iTween oncomplete callback or from Update after the last Bezier point.
	/// </summary>
	private void BombMoveAniEnd()
	{	
		for(int i =0; i < BallEffect.Length; ++i)
		{
			BallEffect[i].SetActiveRecursively(false);
		}
		
		// Both branches end in destruction after one second, because EffectPlay schedules its own
		// Destroy.
		if(_isBombAniPlay)
		{
			mPowerTextAni.Start_RandomMoveInFadeOutAni(mPower,mAttribute);
			EffectPlay();
			
		}
		else
		{
			Destroy(gameObject,1.0f);
		}
		
		if(mUseSendMessage)
		{
			if(mFunctionReceiveobj == null)
				Debug.Break();
			
			mFunctionReceiveobj.SendMessage(mFunctionName , mFunctionParam);
		}
	}
	
	
	/// <summary>
	/// Clip by attribute: F is 0, W is 1, T is 2, L is 3 and D is 4. Image type T1 gives the
	/// largest sprite (550x600) down to T4 (250x300). T and D keep the sprite's local position.
	/// With no matching attribute no clip starts, but the object is still destroyed.
	/// </summary>
	private void EffectPlay()
	{
		m_bBoomEffect = true;
		
		switch(mAttribute)
		{
			case "F" :
				if(m_sImgType=="T4")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(250.0f,300.0f,1.0f);
					mAniSprite_fire.transform.localPosition = new Vector3(0.0f,30.0f,0.0f);
				}
				else if(m_sImgType=="T3")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(350.0f,400.0f,1.0f);	
					mAniSprite_fire.transform.localPosition = new Vector3(0.0f,-50.0f,0.0f);
				}
				else if(m_sImgType=="T2")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(450.0f,500.0f,1.0f);	
					mAniSprite_fire.transform.localPosition = new Vector3(0.0f,-50.0f,0.0f);
				}
				else if(m_sImgType=="T1")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(550.0f,600.0f,1.0f);	
					mAniSprite_fire.transform.localPosition = new Vector3(0.0f,-30.0f,0.0f);
				}
				mAniSprite_fire.clipId = 0;
				mAniSprite_fire.Play();
			break;
			
			case "W" :
				if(m_sImgType=="T4")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(250.0f,300.0f,1.0f);
					mAniSprite_fire.transform.localPosition = new Vector3(0.0f,30.0f,0.0f);
				}
				else if(m_sImgType=="T3")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(350.0f,400.0f,1.0f);	
					mAniSprite_fire.transform.localPosition = new Vector3(0.0f,-50.0f,0.0f);
				}
				else if(m_sImgType=="T2")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(450.0f,500.0f,1.0f);	
					mAniSprite_fire.transform.localPosition = new Vector3(0.0f,-50.0f,0.0f);
				}
				else if(m_sImgType=="T1")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(550.0f,600.0f,1.0f);	
					mAniSprite_fire.transform.localPosition = new Vector3(0.0f,-30.0f,0.0f);
				}
				mAniSprite_fire.clipId = 1;
				mAniSprite_fire.Play();
			break;
			
			case "T" :
				if(m_sImgType=="T4")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(250.0f,300.0f,1.0f);
				}
				else if(m_sImgType=="T3")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(350.0f,400.0f,1.0f);	
				}
				else if(m_sImgType=="T2")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(450.0f,500.0f,1.0f);	
				}
				else if(m_sImgType=="T1")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(550.0f,600.0f,1.0f);	
				}
				mAniSprite_fire.clipId = 2;
				mAniSprite_fire.Play();
			break;
			
			case "L" :
				if(m_sImgType=="T4")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(250.0f,300.0f,1.0f);
					mAniSprite_fire.transform.localPosition = new Vector3(0.0f,130.0f,0.0f);
				}
				else if(m_sImgType=="T3")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(350.0f,400.0f,1.0f);	
					mAniSprite_fire.transform.localPosition = new Vector3(0.0f,100.0f,0.0f);
				}
				else if(m_sImgType=="T2")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(450.0f,500.0f,1.0f);	
					mAniSprite_fire.transform.localPosition = new Vector3(0.0f,130.0f,0.0f);
				}
				else if(m_sImgType=="T1")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(550.0f,600.0f,1.0f);	
					mAniSprite_fire.transform.localPosition = new Vector3(0.0f,220.0f,0.0f);
				}
				mAniSprite_fire.clipId = 3;
				mAniSprite_fire.Play();
			break;
			
			case "D" :
				if(m_sImgType=="T4")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(250.0f,300.0f,1.0f);
				}
				else if(m_sImgType=="T3")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(350.0f,400.0f,1.0f);	
				}
				else if(m_sImgType=="T2")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(450.0f,500.0f,1.0f);	
				}
				else if(m_sImgType=="T1")
				{
					mAniSprite_fire.gameObject.SetActiveRecursively(true);
					mAniSprite_fire.transform.localScale = new Vector3(550.0f,600.0f,1.0f);	
				}
				mAniSprite_fire.clipId = 4;
				mAniSprite_fire.Play();
			break;
		}
		Destroy(gameObject,1.0f);		
	}
	

	/// <summary>
	/// For start (0,0) and end (100,50), the points are (0,0,-50), (50,51,-50), (95,53,-50) and
	/// (100,50,-50). The third point moves 5 units from the end x toward zero.
	/// </summary>
	private void PathSetting(Vector3 startVec,Vector3 endVec)
	{
		gameObject.transform.localPosition = startVec+Z;
		path = new Vector3[4];
		path[0] = startVec+Z;
		
		pathX = startVec.x + ((endVec.x - startVec.x)/2.0f);
		pathY = endVec.y + 1 ;
		
		path[1] = new Vector3(pathX,pathY,0)+Z;
		
		if(endVec.x >=0){
			pathX = endVec.x - 5;
		}else{
			pathX = endVec.x + 5;
		}
		pathY = endVec.y + 3 ;
		path[2] = new Vector3(pathX,pathY,0)+Z;
		
		path[3] = endVec + Z;
	}
	
	private void AttributeSetting(string attribute)
	{
		mAttribute = attribute;
		// The returned number indexes BallEffect directly, so it must lie within 0 and Length-1.
		int mAttributeNum = GameManager.instance.GetIntAtt(mAttribute);

		BallEffect[mAttributeNum].SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Unpacks 0xRRGGBB into 0–1 channels with full alpha; for example, 0xff8000 gives r 1, g about
	/// 0.502 and b 0.
	/// </summary>
	private Color HexToRGB(int pColor)
	{
		Color tempColor;
		tempColor.r = ((pColor & 0xff0000) >> 0x10) / 255f;
		tempColor.g = ((pColor & 0xff00) >> 8) / 255f;
		tempColor.b = (pColor & 0xff) / 255f;
		tempColor.a = 1f;
		
		return tempColor;
	}
}
