/*
 * Loading overlay toggled by Show and Hide. While shown it sits at local (0, 0, -190) with
 * mStandbyObj active; while hidden it sits at local x = 3000 with mStandbyObj inactive. Both
 * methods set the full position, so any Y offset is reset to 0.
 */
using UnityEngine;

public class LoadingPop : MonoBehaviour
{
    public GameObject mStandbyObj;
    //-------------------------------------------------------------------------------------------------
    private static LoadingPop	s_instance = null;

    /// <summary>
    /// s_instance is private here, so callers can reach the lazily found instance only through this
    /// property.
    /// </summary>
    public static LoadingPop instance
    {
        get {
            if(s_instance==null)   {
                s_instance = FindObjectOfType(typeof(LoadingPop)) as LoadingPop;
                if(s_instance==null)    {
                    Debug.Log("Fail to get LoadingPop Manager Instance");
                }
            }
            return s_instance;
        }
    }

    //-------------------------------------------------------------------------------------------------
    void Start ()
    {
	
	}
	
	//-------------------------------------------------------------------------------------------------
	void Update ()
    {
	
	}

    //-------------------------------------------------------------------------------------------------
    public void Show()
    {
        gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -190.0f);
        mStandbyObj.SetActiveRecursively(true);
    }

    public void Hide()
    {
        gameObject.transform.localPosition = new Vector3(3000.0f, 0.0f, -190.0f);
        mStandbyObj.SetActiveRecursively(false);
    }

}
