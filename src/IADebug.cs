/*
 * Static debug helpers: leveled logging to the Unity console, bit-flag masks that switch message
 * categories on and off, and pass-throughs to DebugConsole.Instance for on-screen text. Every
 * method carries Conditional("UNITY_EDITOR"), so calls to it are dropped wherever that symbol is
 * not defined, and none of them run in player builds.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class IADebug
{
    /// <summary>
    /// These two masks are changed by EnableStateMsg and EnableDebugConsolMsgType respectively.
    /// </summary>
    public static EMSG_STATE_TYPE s_eStateTypeFlag;
    public static EDEBUG_CONSOLE_MSG_TYPE s_eDCMsgTypeFlag;
    
    public static EDEBUG_UPDATE_TEST_TYPE s_eUpdateTestFlag;
    
	[Conditional("UNITY_EDITOR")]
	public static void Log(ELOG_TYPE eType, string LogMsg)
	{
        switch (eType)
        {
            case ELOG_TYPE.Log:            Debug.Log(LogMsg);     break;
            case ELOG_TYPE.Error:          Debug.LogError(LogMsg);    break;
            case ELOG_TYPE.Warning:        Debug.LogWarning(LogMsg); break;
            // System messages go to the ordinary log, the same as Log. An undefined enum value
            // falls to the default and is reported as an error along with its value.
            case ELOG_TYPE.System:         Debug.Log( LogMsg); break;
            
            default:    Debug.LogError("Out of Range... ELOG_TYPE: " + eType); break;
        }		
	}
    
    [Conditional("UNITY_EDITOR")]
    public static void EnableStateMsg(EMSG_STATE_TYPE eType, bool Enable )
    {
        // OR sets the given bits, and AND with the complement clears them, leaving other
        // categories unchanged: with flags A|B, disabling B leaves A.
        if( Enable == true )
            s_eStateTypeFlag |= eType;
        else
            s_eStateTypeFlag &= ~eType;
        
        Debug.Log( string.Format("EMSG_STATE_TYPE: {0}.... {1}", eType.ToString(), Enable.ToString()));
    }
    
    [Conditional("UNITY_EDITOR")]
    public static void LogState(EMSG_STATE_TYPE eType, string Msg )
    {
        if (((s_eStateTypeFlag & eType )!=0))
        {   
        }
    }
    
    [Conditional("UNITY_EDITOR")]
    public static void EnableDebugConsolMsgType(EDEBUG_CONSOLE_MSG_TYPE eType, bool bEnable )
    {
        if( bEnable == true )
            s_eDCMsgTypeFlag |= eType;
        else
            s_eDCMsgTypeFlag &= ~eType;        
    }
    
    [Conditional("UNITY_EDITOR")]
    public static void LogGUI( EDEBUG_CONSOLE_MSG_TYPE eType, string text )
    {
    }
    
    [Conditional("UNITY_EDITOR")]
    public static void LogGUI( string text )
    {
        DebugConsole.Instance.LogMessage(text);   
    }

    
    [Conditional("UNITY_EDITOR")]
    public static void LogGUI( string text, ELOG_TYPE eType )
    {
    }
    
    
    [Conditional("UNITY_EDITOR")]
    public static void LogGUI(string text, ELOG_TYPE eType, Color TextColor)
    {
    }

    [Conditional("UNITY_EDITOR")]
    public static void LogGUI(string text, Color TextColor)
    {
        DebugConsole.Instance.LogMessage(text,TextColor);   
    }
    
    [Conditional("UNITY_EDITOR")]
    public static void LogGUI(string text, ELOG_TYPE eType, Color TextColor, bool useCustomColor)
    {
    }
    
    [Conditional("UNITY_EDITOR")]
    public static void ClearLogGUI()
    {
         DebugConsole.Instance.ClearLog();
    }
    
    [Conditional("UNITY_EDITOR")]
    public static void LogEW(EDEBUG_CONSOLE_MSG_TYPE eType, string Text )
    {
    }
}
