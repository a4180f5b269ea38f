/*
 * Runs a countdown bar that shrinks toward zero. When time runs out it hides itself, plays a sound
 * and tells mg_puzzle_cross to drop the bubble.
 */
using UnityEngine;

public class ClickGageBar : MonoBehaviour
{
	#region Public Variable
	public UISlicedSprite GageBar;

	public float MaxGageScale = 200;
	public float MaxGageTime = 3;
	#endregion

	#region Private Variable
	bool m_bStartGage = false;
	float m_fCurrentTime = 0;
	float m_fTotalMaxGage = 0;
	#endregion
	#region Base Function
	void Start ()
	{
		
	}
	
	void Update ()
	{
		if (m_bStartGage == true)
		{
			// The width is the remaining fraction times MaxGageScale, set before the decrement.
			// With MaxGageTime 3 and a 1 second delay, 2 seconds left gives 2/4*200 = 100.
			GageBar.transform.localScale = new Vector3( ((m_fCurrentTime / m_fTotalMaxGage)* MaxGageScale), 8 , 1);
			m_fCurrentTime -= Time.deltaTime;
			if (m_fCurrentTime <= 0)
			{
				m_bStartGage = false;
				gameObject.SetActiveRecursively(false);
				SoundManager.instance.PlaySound( "TimeEndDropBubble" );
				mg_puzzle_cross.instance.BubbleDrop();
			}
		}
	}
	#endregion
	public void SetStartGage( bool isResult , float fDelayTime )
	{
		// Calls that repeat the current state are ignored, so a running countdown is not
		// restarted.
		if (isResult == m_bStartGage)
			return;

		m_bStartGage = isResult;
		m_fTotalMaxGage = (MaxGageTime + fDelayTime);
		m_fCurrentTime = m_fTotalMaxGage;
		gameObject.SetActiveRecursively( isResult );
	}
}
