/*
 * Unity component that stores the last string passed to AndroidLog in the public androidLog field;
 * Start and Update do nothing.
 */
using UnityEngine;

public class IATManager : MonoBehaviour
{
	public string androidLog = "nolog";
	
	string ID = "YOUR_IAT_APP_ID";
	bool btest = true;
	public string teststr = string.Empty;
	
	void  Start()
	{
	}
	
	void AndroidLog(string newAndroidLog)
	{
		androidLog = newAndroidLog;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
