/*
 * Acts as a blocking stand-by overlay. Show brings it on-screen at x 0 and z -190 and activates
 * its content, while Hide moves it to x 3000 and deactivates it; Page_SelectMainChar wraps its
 * server calls with these two methods.
 */
using UnityEngine;

public class Page_StandBy : MonoBehaviour {
	
	private static Page_StandBy s_instance = null;

	public GameObject mStandbyObj;

	public static Page_StandBy instance
	{
		get
		{
			if (null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(Page_StandBy)) as Page_StandBy;
				if (null == s_instance)
				{
					Debug.Log("Fail to get ServerManager Manager Instance");
				}
			}
			
			return s_instance;
		}
	}

	public void Show()
	{
		gameObject.transform.localPosition = new Vector3( 0.0f , 0.0f , -190 );
		mStandbyObj.SetActiveRecursively(true);
	}

	public void Hide()
	{
		gameObject.transform.localPosition = new Vector3( 3000.0f , 0.0f , -190 );
		mStandbyObj.SetActiveRecursively(false);
	}
}
