/*
 * Holds game-wide settings as public static fields that any code can read or overwrite at run
 * time, with an enumeration of purchase stores whose current value, IapState, starts as
 * IAP_GOOGLE.
 */
using UnityEngine;

public static class CMDefineData
{
    public static string OPT_Menu_tuto = string.Empty;
    public static string OPT_Game_tuto = string.Empty;

    //========================================================================

    
    //로컬 데이타
    public static ELocale CM_Language = ELocale.TAI;

    //폰트
    public static string CM_FONT = string.Empty;

    //성격타입. 
    public static string CM_TendencyType_ATK = "ATK";
    /// <summary>
    /// These five codes must match the literals compared in CMFunction.TendencyType_HangleChange.
    /// Any other code falls through to its error string.
    /// </summary>
    public static string CM_TendencyType_HP = "HP";
    public static string CM_TendencyType_REC = "REC";
    public static string CM_TendencyType_SRC = "SRC";
    public static string CM_TendencyType_EX = "EX";

    //자주 쓰이는 숫자.
    public static float CM_PageAniSpeed = 0.1f; //페이지 이동 효과 애니메이션        

    public static int CM_SortType_MaxNum = 4;
    public static int CM_SortType = 0;

    public static int CM_SYSTEM_ERROR_NUM = 0; //System_Check Error Num

    public static int CM_MAXCHAR_USERCODE = 9; //유저 코드 최대 글자.
    public static int CM_MAXCHAR_NICKNAME = 8; //닉네임 최대 글자.

    public static int CM_HONORGACHALIMIT = 100;


    //============================================================

    public enum IAP_STATE
    {
        IAP_GOOGLE,
        IAP_TSTORE,
        IAP_OLLEHKT,
        IAP_SAMSUNGAPPS,
        IAP_APPSTORE,
        IAP_ZALVANOR
    }


    public static IAP_STATE IapState = IAP_STATE.IAP_GOOGLE;

}
