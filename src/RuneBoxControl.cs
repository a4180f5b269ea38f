/*
 * Runs one dropped gold or rune pickup from landing to collection. PlayerRuneDrop must be called
 * first: it stores the item kind, the delay and the positions, and precomputes the curved flight
 * path. Update then plays the drop and the idle animation. Once HideStart is called, Update moves
 * the object along the path while shrinking it, then reports the pickup through mg_dungeon and
 * destroys it. DestroyItem removes the object without reporting anything.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuneBoxControl : MonoBehaviour {

	public GameObject RuneOBJ;
	public tk2dAnimatedSprite RuneTailOBJ;
	public tk2dAnimatedSprite GoldBoxAni;
	float m_fPlayTime = 0f;
	float m_fDelayTime = 0f;
	bool m_bPlayRnueAni = false;
	Vector3 m_vOBJPos = new Vector3(0f, 0f, 0f);
	Vector3 m_vRunePos = new Vector3(0f, 0f, 0f);
	Vector3 m_vMoneyPos = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// 0 means gold, which selects the gold sounds, the gold box animation, the menu gold position
	/// and SetGetMoney. Any other value is handled as a rune, but the idle step in Update reacts
	/// only to 0 and 1.
	/// </summary>
	int m_nItemIndex = 0;
	
	BezierPath bezierPath;
	float m_fBezierTime = 0f;
	bool m_bBezierStart = false;
	int m_nBezierCount = 0;
	List<Vector3> drawingBezierPoints;
	/// <summary>
	/// Holds the scale the object had when PlayerRuneDrop ran; each flight step in Update subtracts
	/// a slice of it.
	/// </summary>
	Vector2 m_fDivPos;
	public bool m_bDroped = false; 
	public Texture2D[] StoneTexture;
	public GameObject ItemStone;
	int m_nCurrentStage = 0;

	// Use this for initialization
	void Start () {
	}

    // Update is called once per frame
	void Update () {
		// Waits m_fDelayTime seconds after PlayerRuneDrop, plays the drop once, then snaps the
		// object to the stored spawn position.
		if(m_bPlayRnueAni)
		{
			m_fPlayTime += Time.deltaTime;
			if(m_fPlayTime >= m_fDelayTime)
			{
				if(m_nItemIndex == 0)
				{
					SoundManager.instance.PlaySound("DropGold", false);
					RuneOBJ.animation.Play("item_caps_drop");
					GoldBoxAni.clipId = 1;
					GoldBoxAni.Play();
				}
				else
				{
					SoundManager.instance.PlaySound("DropRune", false);
					RuneOBJ.animation.Play("item_caps_drop");
				}

				m_fPlayTime = 0f;
				m_bPlayRnueAni = false;

				transform.position = m_vOBJPos;
				RuneTailOBJ.Play();
			}
		}

		// Runs once, after the drop animation has finished. It switches to idle and hides the
		// tail, and m_bDroped stops it from repeating.
		if(m_nItemIndex == 0 && !m_bDroped && !m_bPlayRnueAni && !RuneOBJ.animation.IsPlaying("item_caps_drop"))
		{
			RuneOBJ.animation.Play("item_caps_idle");
			GoldBoxAni.clipId = 0;
			GoldBoxAni.Play();
			RuneTailOBJ.gameObject.SetActiveRecursively(false);
			m_bDroped = true;
		}
		else if(m_nItemIndex == 1	 && !m_bDroped && !m_bPlayRnueAni && !RuneOBJ.animation.IsPlaying("item_caps_drop"))
		{
			RuneOBJ.animation.Play("item_caps_idle");
			RuneTailOBJ.gameObject.SetActiveRecursively(false);
			m_bDroped = true;
		}

		if(m_bBezierStart)
		{
			m_fBezierTime += Time.deltaTime;
			// Moves at most one path point per frame, at least 0.02 s apart, because the timer is
			// reset rather than reduced. Each step subtracts the start scale divided by (point
			// count + 10). With 40 points each step takes 1/50, so the box ends at 10/50, one
			// fifth of its size.
			if(m_fBezierTime >= 0.02f)
			{
				transform.position = drawingBezierPoints[m_nBezierCount];
				float fdivX = m_fDivPos.x/(drawingBezierPoints.Count + 10);
				float fdivY = m_fDivPos.y/(drawingBezierPoints.Count + 10);
				transform.localScale = new Vector3(transform.localScale.x-fdivX, transform.localScale.y-fdivY, transform.localScale.z);
				m_nBezierCount++;
				if(m_nBezierCount >= drawingBezierPoints.Count)
				{
					// After the last point the pickup is reported according to its kind, then the
					// object destroys itself.
					m_nBezierCount = 0;
					m_bBezierStart = false;
					if(m_nItemIndex == 0)
						mg_dungeon.instance.SetGetMoney(m_nCurrentStage);
					else
						mg_dungeon.instance.SetGetRune();

					DestroyObject(gameObject);
				}

				m_fBezierTime = 0f;
			}
		}
	}

	public void PlayerRuneDrop(float fTime, int nIndex, Vector3 vMenuRune, Vector3 vMenuGold, Vector3 vOBJPos, int nLV)
	{
		m_nItemIndex = nIndex;
		m_fPlayTime = 0f;
		m_fDelayTime = fTime;
		m_bPlayRnueAni = true;
		m_vOBJPos = vOBJPos;
		m_vRunePos = vMenuRune;
		m_vMoneyPos = vMenuGold;
		m_fDivPos = new Vector2(transform.localScale.x, transform.localScale.y);
		                        
		bezierPath = new BezierPath();
		List<Vector3> points = new List<Vector3>();
		
		points.Add(m_vOBJPos);
		
		Vector3 EndPos;
		
		if(m_nItemIndex == 0)
		{
			EndPos = m_vMoneyPos;
		}
		else
		{
			EndPos = m_vRunePos;

			// Levels 1 to 5 pick StoneTexture 0 to 4, and any other level picks entry 5, so the
			// array needs six textures.
			if( nLV == 1 )
				ItemStone.renderer.material.mainTexture = StoneTexture[0];
			else if( nLV == 2 )
				ItemStone.renderer.material.mainTexture = StoneTexture[1];
			else if( nLV == 3 )
				ItemStone.renderer.material.mainTexture = StoneTexture[2];
			else if( nLV == 4 )
				ItemStone.renderer.material.mainTexture = StoneTexture[3];
			else if( nLV == 5 )
				ItemStone.renderer.material.mainTexture = StoneTexture[4];
			else
				ItemStone.renderer.material.mainTexture = StoneTexture[5];
		}
		

		Vector3 Mid3Pos;
		
		// These are the midpoint of start and end. The control point is then pushed 30 units
		// horizontally toward the start's side, which bows the curve. A start x of 0 and an end x
		// of 100 give a midpoint x of 50 and a control x of 20.
		float fXPos1 = EndPos.x-((EndPos.x-m_vOBJPos.x)/2);
		float fYPos1 = EndPos.y-((EndPos.y-m_vOBJPos.y)/2);

		if(m_vOBJPos.x <= EndPos.x)
		{
			Mid3Pos = new Vector3(fXPos1-30, fYPos1, m_vOBJPos.z);
		}
		else
		{
			Mid3Pos = new Vector3(fXPos1+30, fYPos1, m_vOBJPos.z);
		}
		
		points.Add(Mid3Pos);
		
		points.Add(EndPos);
		
		
		bezierPath.SetCurveCount(5);
		
		bezierPath.Interpolate(points, 0.25f);
		
		// This sampled list is what Update walks through during the flight started by HideStart.
		drawingBezierPoints = bezierPath.GetDrawingPoints0();

		m_fBezierTime = 0f;
	}

	public void HideStart(int nCurrentStage)
	{
		m_nCurrentStage = nCurrentStage;
		m_bBezierStart = true;
		RuneOBJ.animation.Play("item_base");

		if(m_nItemIndex == 0)
			SoundManager.instance.PlaySound("GetGold", false);
		else
			SoundManager.instance.PlaySound("GetRune", false);
	}

	public void DestroyItem()
	{
		DestroyObject(gameObject);
	}
}
