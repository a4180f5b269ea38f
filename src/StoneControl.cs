/*
 * Controls one result capsule. ShowStoneEffect plays its effect and, once the effect stops, tells
 * ResultPanelControl so the slot can be hidden. ShowStone fades the capsule sprite in over about a
 * third of a second.
 */
using UnityEngine;
using LitJson;
using System.Security.Cryptography;

public class StoneControl : MonoBehaviour
{	
	public tk2dAnimatedSprite Stone_Effect;
	
	
	private bool m_bPlay = false;
	private bool m_bShowStone = false;
	
	private float m_fAlpha = 0;
	
	UISprite StoneSpr;
	
	private void Start ()
	{
	 
		
	}
	
	// Update is called once per frame
	private void Update ()
	{
		// m_bPlay makes the report go out once per play.
		if( m_bPlay == true && Stone_Effect.Playing == false)
		{
			ResultPanelControl.instance.ShowHeroThumnail();
			m_bPlay = false;		
		}
		
		if(m_bShowStone == true)
		{
			m_fAlpha += Time.deltaTime*3;
			StoneSpr.alpha = m_fAlpha;
			
			if(m_fAlpha >= 1)
			{
				StoneSpr.alpha = 1;
				m_bShowStone = false;
			}
		}
	}
	
	public void ShowStoneEffect()
	{
		Stone_Effect.gameObject.SetActiveRecursively(true);
		
		Stone_Effect.Play();
		m_bPlay = true;	
	}
	
	public void HideStoneEffect()
	{
		Stone_Effect.gameObject.SetActiveRecursively(false);
		
	}
	

	public void SetSpr(int nLV)
	{
		// StoneSpr is fetched only here, so SetSpr must run before ShowStone. Levels 1 to 5 get
		// their own sprite, and any other value gets the sixth.
		StoneSpr = base.GetComponent<UISprite>();
		
		if(nLV == 1)
			StoneSpr.spriteName = "Resultcapsule1";
		else if(nLV == 2)
			StoneSpr.spriteName = "Resultcapsule2";
		else if(nLV == 3)
			StoneSpr.spriteName = "Resultcapsule3";
		else if(nLV == 4)
			StoneSpr.spriteName = "Resultcapsule4";
		else if(nLV == 5)
			StoneSpr.spriteName = "Resultcapsule5";
		else
			StoneSpr.spriteName = "Resultcapsule6";
	}
	
	public void ShowStone()
	{
		m_fAlpha = 0;
		m_bShowStone = true;
	}
	
}
