/*
 * Shows a one-button notice whose text is the first line of the text resource "myletter". The
 * popup moves in at x = 0 and back out to WaitUIPosX, with HidePop invoked 0.4 seconds after the
 * disappear animation starts.
 */
using UnityEngine;

public class WatchResultPop : MonoBehaviour {

	public static WatchResultPop s_instance = null;
	
	public static WatchResultPop instance
	{
		get
		{
			if( null == s_instance )
			{
				s_instance = (WatchResultPop)FindObjectOfType( typeof( WatchResultPop ) );
				
				if( null == s_instance )
				{
					Debug.Log( "Fail to get Page_Login Instance" );
				}
			}
			return s_instance;
		}
	}


	private void Start()
	{


	}

	public bool m_bShow;
	public float WaitUIPosX = 750.0f;
	public GameObject MainAni;
	public UILabel Contents;
	public UILabel ContentsBG;
	public UISlicedSprite BG;
	public UIAtlas maintenance;
	
	public GameObject YesBTN;

	// Update is called once per frame
	private void Update () 
	{

		
	}


	public void ClickYesBTN()
	{
		Invoke("HidePop",0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}

	public void ShowPopElse(int index)
	{

		m_bShow = true;

		transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);
		MainAni.animation.Play("Appear_scaleMax1.1");

		TextAsset txt = (TextAsset)Resources.Load("myletter");
		// If the resource has CRLF line endings, the first line keeps its trailing '\r'; an empty
		// resource yields one empty line.
		var lines = txt.text.Split('\n');
				
		Contents.text = lines[0];
		ContentsBG.text = lines[0];
	}
	
	public void HidePop()
	{
		m_bShow = false;
		
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
	}
}
