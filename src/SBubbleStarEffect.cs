/*
 * Moves the object to a target over 0.4 s with a quint ease-in, and iTween's oncomplete calls
 * EndMove, which destroys the object.
 */
using UnityEngine;

public class SBubbleStarEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void SetStart (Vector3 target) {
		iTween.MoveTo(gameObject, iTween.Hash("position", target, "time", 0.4f,
		                                      "easetype",iTween.EaseType.easeInQuint,
		                                      "looptype", iTween.LoopType.none,
		                                      "oncomplete","EndMove"));
		
		
	}
	
	public void EndMove()
	{
		Destroy(gameObject);
	}
	
}
