using UnityEngine;

/// <summary>
/// Plays one tk2d clip and destroys its own object once the clip stops.
/// </summary>
public class FireEffectControl : MonoBehaviour {

	tk2dAnimatedSprite my;
	bool m_bStart;
	void Awake()
	{
		my = GetComponent<tk2dAnimatedSprite>();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Nothing is destroyed before SetAni has started playback.
		if(m_bStart==true)
		{
			if(my.Playing==false)
			{
				Object.Destroy(gameObject);
			}
		}
	}

	public void SetAni(int nId)
	{
		my.clipId = nId;
		my.Play();
		m_bStart = true;
	}
}
