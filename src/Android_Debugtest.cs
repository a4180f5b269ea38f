using UnityEngine;

/// <summary>
/// Test object of the Android payment flow: holds the item last chosen for a purchase, which the
/// zalvanor payment answer logs beside the item the shop page chose.
/// </summary>
public class Android_Debugtest : MonoBehaviour
{
    static Android_Debugtest s_instance = null;
    public static Android_Debugtest instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(Android_Debugtest)) as Android_Debugtest;
                if (null == s_instance)
                {
                    Debug.Log("Fail to get Android_Debugtest Instance");
                }
            }
            return s_instance;
        }
    }

    public string SelectItem = string.Empty;
}
