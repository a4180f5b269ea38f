/*
 * Holds six label references, three texts and their background copies, for other code to set.
 */
using UnityEngine;

public class MenuAreaControl : MonoBehaviour {
	
	public UILabel MoneyText;
	public UILabel StageText;
	public UILabel RuenText;
	public UILabel MoneyTextBG;
	public UILabel StageTextBG;
	public UILabel RuenTextBG;
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
	
	}
}
