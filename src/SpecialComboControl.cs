/*
 * Shows a combo effect: SetCombo puts one of four textures on both materials, chosen by the combo
 * count, and plays the main animation.
 */
using UnityEngine;

public class SpecialComboControl : MonoBehaviour {

	public GameObject MainAni;
	public GameObject Mat1;
	public GameObject Mat2;

	public Texture2D ComboTex1;
	public Texture2D ComboTex2;
	public Texture2D ComboTex3;
	public Texture2D ComboTex4;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetCombo(int nCombo)
	{
		// Only 3, 6, 9 and 12 or more change the texture; any other count keeps the last texture
		// but still plays the animation.
		if(nCombo == 3)
		{
			Mat1.renderer.material.mainTexture = ComboTex1;
			Mat2.renderer.material.mainTexture = ComboTex1;
		}
		else if(nCombo == 6)
		{
			Mat1.renderer.material.mainTexture = ComboTex2;
			Mat2.renderer.material.mainTexture = ComboTex2;
		}
		else if(nCombo == 9)
		{
			Mat1.renderer.material.mainTexture = ComboTex3;
			Mat2.renderer.material.mainTexture = ComboTex3;
		}
		else if(nCombo >= 12)
		{
			Mat1.renderer.material.mainTexture = ComboTex4;
			Mat2.renderer.material.mainTexture = ComboTex4;
		}

		MainAni.animation.Play();
	}
}
