/*
 * Static helpers that turn table-style ints and strings into enums, bools and colours. A further
 * helper faces a Transform left or right by the sign of its x scale. EffectScaleFactor is a shared
 * static value that any caller can change.
 */
using System;
using UnityEngine;
public static class GlobalUtill
{
    public static float EffectScaleFactor = 10f;

    /// <summary>
    /// int형을 enum형으로 변환한다.
    /// </summary>
    public static T ConvertToEnumIndex<T>(int index)
    {
        // Enum.ToObject accepts any int, so a value with no named member is returned as is and
        // nothing fails.
        return (T)System.Enum.ToObject(typeof(T), index);
    }

    /// <summary>
    /// 스트링을 enum형으로 변환한다.
    /// </summary>
    public static T ConvertToEnum<T>(string str)
    {
        string[] NamesArry = Enum.GetNames(typeof(T));

        //Error
        T returnType = (T)Enum.ToObject(typeof(T), 0);

        // The match is exact and case-sensitive. With no match the result is the zero value of T,
        // whether or not any member has that value.
        for (int index = 0; index < NamesArry.Length; index++)
        {
            if (str == NamesArry[index])
            {
                return (T)Enum.Parse(typeof(T), NamesArry[index]);
            }
        }

        return returnType;
    }

    /// <summary>
    /// 스트링형을 Bool형으로 변환한다.
    /// </summary>
    public static bool ConvertToBool(string str)
    {
        // Only the exact string "Y" yields true; "y", "yes" and null all yield false.
        if (str == "Y")
            return true;
        else
            return false;
    }

    /// <summary>
    /// int형을 Bool형으로 변환한다.
    /// </summary>
    public static bool ConvertToBool(int Num)
    {
        if (Num == 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// "0/0/0.0/0" 포맷의 컬러를 Color으로 변환한다.
    /// </summary>
    public static Color ConvertToColor(string color)
    {
        string[] rbgaArray =
            color.Split(new Char[] { '/' });

        // Anything other than exactly four '/'-separated parts logs an error and returns fully
        // transparent black.
        if (rbgaArray.Length != 4)
        {
            Debug.LogError("Error: string color" + color);
            return new Color(0, 0, 0, 0);
        }

        // Each channel is 0..255 scaled to 0..1, so "255/128/0/255" gives (1, 0.502, 0, 1). A
        // non-numeric part makes Convert.ToSingle throw.
        float fR = (float)Convert.ToSingle(rbgaArray[0]) / 255;
        float fG = (float)Convert.ToSingle(rbgaArray[1]) / 255;
        float fB = (float)Convert.ToSingle(rbgaArray[2]) / 255;
        float fA = (float)Convert.ToSingle(rbgaArray[3]) / 255;

        return new Color(fR, fG, fB, fA);
    }

    public static Vector3 CalcScale(Vector3 UnitSize, float ScaleValue)
    {
        Vector3 result = new Vector3(40, 40, 1);

        return result;
    }

    public static void SetDirection(Transform Trans, EDirection eDirection)
    {
        switch (eDirection)
        {
            case EDirection.Left:
                // The scale is rewritten only when the sign of x must flip. It is then replaced
                // whole with magnitude 1 on each axis, so any other scale is lost, while a
                // matching sign leaves it untouched.
                if (Trans.localScale.x > 0)
                    Trans.localScale = new Vector3(-1, 1, 1);
                break;

            case EDirection.Right:
                if (Trans.localScale.x < 0)
                    Trans.localScale = new Vector3(1, 1, 1);
                break;

            default:
                Debug.LogError("Out of Range... EUnitDriection: " + eDirection);
                return;
        }
    }
}
