/*
 * Stateless string helpers: comma grouping of digits, choosing one of two suffix texts from the
 * last character, MD5 hex digests, mapping tendency codes to text through CMData, reading empty
 * JSON values as zero, and stripping bracketed colour keys. GaugeBar formats its numbers with
 * UsrNumericCheck, and MultiLanguageLabel strips shadow text with RemoveColorKey_InString.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

public static class CMFunction
{

    //숫자 ,붙여주기.
    public static string UsrNumericCheck(string strInputData)
    {
        // Matches the empty position after a digit when one or more whole groups of three digits
        // end that digit run, so "1234567" becomes "1,234,567" and "12345%" becomes "12,345%";
        // other text is left alone.
        Regex numericReg = new Regex(@"(?<=[0-9])(?=([0-9][0-9][0-9])+(?![0-9]))");
        string outStr = numericReg.Replace(strInputData, ",");
        return outStr;
    }

    public static string IsHangul_Jongsung(string data, string attachtxt_isjonsung_true, string attachtxt_isjonsung_false)
    {
        // An empty string throws here, because index -1 is out of range. Characters outside the
        // tested range return the second text. For example, 44033 gives 1 % 588 % 28 = 1, which
        // returns the first text, and 44032 gives 0, which returns the second.
        int lastword = data[data.Length - 1];
        int su;

        if (lastword >= 44032 && lastword <= 55203)
        {
            // The offset mod 28 is the final-consonant index; 0 means the syllable has no final
            // consonant, and any other index returns the first text.
            su = (lastword - 44032) % 588 % 28;
            if (su != 0) return attachtxt_isjonsung_true;
        }

        return attachtxt_isjonsung_false;
    }

    public static string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ascEnc = new UTF8Encoding();


        byte[] local_data = ascEnc.GetBytes(strToEncrypt);
        MD5CryptoServiceProvider local_mcs =
        new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] local_hash = local_mcs.ComputeHash(local_data);
        string local_md5 = string.Empty;
        for (int i = 0; i < local_hash.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, so the 16-byte hash yields 32
            // characters.
            local_md5 += System.Convert.ToString(local_hash[i], 16).PadLeft(2, '0');
        }
        return local_md5.PadLeft(32, '0');
    }

    //캐쉬타입(ATK, HP, REC, SRC, EX)을 한글로 바꿔줌.
    public static string TendencyType_HangleChange(string type)
    {
        //ATK, HP, REC, SRC, EX

        if (type == "ATK")
        {
            return CMData.instance.GetText(90078);
        }
        else if (type == "HP")
        {
            return CMData.instance.GetText(90079);
        }
        else if (type == "REC")
        {
            return CMData.instance.GetText(90080);
        }
        else if (type == "SRC")
        {
            return CMData.instance.GetText(90081);
        }
        else if (type == "EX")
        {
            return CMData.instance.GetText(90082);
        }
        else
        {
            // An unknown code returns this message instead of throwing, so the message can reach
            // the screen.
            return "TendencyType_HangleChange Error -> type : " + type;
        }
    }

    public static int GetJsonStringToInt(string strValue)
    {
        // Only the empty string maps to 0. Null or non-numeric text reaches Parse and throws.
        if (strValue != string.Empty)
        {
            return int.Parse(strValue);
        }
        else
        {
            return 0;
        }
    }

    public static long GetJsonStringToLong(string strValue)
    {
        if (strValue != string.Empty)
        {
            return long.Parse(strValue);
        }
        else
        {
            return 0;
        }
    }

    public static void FileLog(string DataName, string data)
    {
    }

    public static string RemoveColorKey_InString(string instr)
    {
        string trimStr = string.Empty;

        bool bAppend = true;
        for (int i = 0; i < instr.Length; ++i)
        {
            // Appending resumes on the character after ']', before the '[' check runs. So
            // "[ff0000]Hi[-]" yields "Hi", a "][" pair keeps skipping, and an unclosed '[' drops
            // the rest of the string.
            if (i > 0 && instr[i - 1] == ']')
            {
                bAppend = true;
            }
            if (instr[i] == '[')
            {
                bAppend = false;
            }

            if (bAppend)
            {
                trimStr += instr[i];
            }
        }

        return trimStr;
    }
}
