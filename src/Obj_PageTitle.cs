using UnityEngine;

public class Obj_PageTitle : MonoBehaviour {
	
	public MultiLanguageLabel	mlb_title;
    public GameObject           mobj_BtnBack;
	
	GameObject	mFunctionTarget;
	string 		mFunctionName;
	
	/// <summary>
	/// Use this for initialization
	/// </summary>
	private void Start() 
	{
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	private void Update() 
	{
	}
	
	/// <summary>
	/// 제목을 출력 해준다.
	/// </summary>
	public void SetTitle(bool usebackbtn, string name, GameObject ftarget = null, string fname = "", object fparam = null)
	{
		if(usebackbtn == false)
		{
			// The back button is destroyed, not hidden, so a later call with usebackbtn true
			// cannot bring it back; the title moves left into its place.
			Destroy(mobj_BtnBack);
			mlb_title.gameObject.transform.localPosition = new Vector3(-331f, -3f, -1f);
		}

		mlb_title.SetText_String(name);
		
		mFunctionTarget	= ftarget;
		mFunctionName	= fname;
	}

	public void ClickBack()
	{
		// With no target or an empty name, the back click does nothing.
		if(mFunctionTarget != null && mFunctionName != string.Empty)
		{
			mFunctionTarget.SendMessage(mFunctionName);
		}
	}
}
