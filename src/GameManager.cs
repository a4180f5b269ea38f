/*
 * Acts as a scene-wide helper singleton that other code reaches through the static instance
 * property, which finds the component in the scene on first use and caches it until quit. It maps
 * element letters (F, W, T, L, D) and stat names to indexes, frame sprite names, image sizes and
 * text ids. It hashes strings with MD5 and then salted SHA-1, and encrypts and decrypts strings
 * with a key derived from SavePassword. It also reference-counts atlases by GameObject name:
 * LoadAtlas finds or instantiates an atlas and raises its count, and DestoryAtlas or
 * DeleteAllAtlas lowers or clears the counts and destroys the scene object.
 */
using System;
using System.IO;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Base64Incoding and Base64Decoding both derive their key from this text, and the ASCII digits
    /// of its length form the salt, so changing its text or length makes previously encrypted
    /// strings undecodable.
    /// </summary>
    private const string SavePassword = "SAVE_PASSWORD_PLACEHOLDER";

    private string description;


    List<string[]> MenuTextList;
    
    PlayerClass m_classPlayer;

    public UIFont MainFont;

    public bool m_bAutoSkill = false;
    public StreamWriter FileWrite;



    /// <summary>
    /// Assets stored by atlas name; LoadAtlas instantiates from here only when no scene object with
    /// that name exists.
    /// </summary>
    public IDictionary<string, UnityEngine.Object> m_AssetBundleList = new Dictionary<string, UnityEngine.Object>();
    /// <summary>
    /// Counts outstanding LoadAtlas calls per name; DestoryAtlas destroys the scene object when the
    /// count reaches zero.
    /// </summary>
    public IDictionary<string, int> m_LoadAtlasCount = new Dictionary<string, int>();

    //instance
    public static GameManager s_instance = null;


    /// <summary>
    /// The first read after startup or quit searches the scene with FindObjectOfType and caches the
    /// result; if nothing is found it logs, returns null, and the next read searches again.
    /// </summary>
    public static GameManager instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = (UnityEngine.Object.FindObjectOfType(typeof(GameManager)) as GameManager);
                if (null == s_instance)
                {
                    UnityEngine.Debug.Log("Fail to get GameManager Manager Instance");
                }
            }
            return s_instance;
        }
    }

    public PlayerClass classPlayer
    {
        get
        {
            return m_classPlayer;
        }
    }
    void OnApplicationQuit()
    {
        // Clearing the cache on quit makes the next read of instance do a fresh scene lookup
        // instead of returning a destroyed component.
        s_instance = null;
    }

    // Use this for initialization
    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    public void WriteLogSetting()
    {

    }

    public void WriteLog(string sLog)
    {
        UnityEngine.Debug.Log(sLog);
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Escape calls ShowPop with false only when a PageManager exists and its current page is
        // one of the main tabs accepted by GetMainBtnGroup.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(PageManager.instance != null)
            {
                if (GetMainBtnGroup())
                {
                    MenuQuickMenuPop.instance.ShowPop(false);
                }
            }
        }
    }

    private bool GetMainBtnGroup()
    {
        // Compares the current page name exactly against six main-tab names; any other page
        // returns false. Needs PageManager.instance to be non-null, which Update checks first.
        if (PageManager.instance.mNowPageName == "gomainpage_home")
            return true;
        else if((PageManager.instance.mNowPageName == "gomainpage_play"))
            return true;
        else if((PageManager.instance.mNowPageName == "gomainpage_hero"))
            return true;
        else if((PageManager.instance.mNowPageName == "gomainpage_shop"))
            return true;
        else if((PageManager.instance.mNowPageName == "gomainpage_gacha"))
            return true;
        else if((PageManager.instance.mNowPageName == "gomainpage_etc"))
            return true;

        return false;
    }

    public string GetNumToString(int nNum)
    {
        // Adds group separators and keeps at least one digit, so 1234567 becomes "1,234,567" and 0
        // becomes "0"; the separator character follows the current culture.
        string nowNumText = string.Format("{0:#,##0}", nNum);
        return nowNumText;
    }

    public string GetAttFrame(string sNum)
    {
        string sFrame = string.Empty;
        // Unknown letters, including lowercase ones, return an empty string instead of a frame
        // name.
        if (sNum == "F")
        {
            sFrame = "frame_fire";
        }
        else if (sNum == "W")
        {
            sFrame = "frame_water";
        }
        else if (sNum == "T")
        {
            sFrame = "frame_tree";
        }
        else if (sNum == "L")
        {
            sFrame = "frame_light";
        }
        else if (sNum == "D")
        {
            sFrame = "frame_dark";
        }
        
        return sFrame;
    }
    public int RandomAttIndex()
    {
        // The integer overload of Range excludes its upper bound, so results are 1 through 5,
        // while GetIntAtt maps the five letters to 0 through 4.
        int sNum = UnityEngine.Random.Range(1, 6);
        return sNum;
    }

    public UIAtlas GetAtlasName(string name)
    {
        // Returns null when no active object has this name or when it has no UIAtlas component.
        GameObject Obj = GameObject.Find(name);
        if(Obj != null)
        {
            UIAtlas r = Obj.GetComponent("UIAtlas") as UIAtlas;
            return r;
        }

        return null;
    }
    
    public string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        // The digest is written as 32 lowercase hex characters, each byte padded to two digits
        // (0x0a becomes "0a").
        byte[] hashBytes = md5.ComputeHash(bytes);

        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        // The hex text, not the raw digest, goes into chk_sha1, so the result is a 40-character
        // salted SHA-1 hex string. Sixteen bytes always give 32 characters, so PadLeft leaves the
        // text unchanged.
        return chk_sha1(hashString.PadLeft(32, '0'));
    }

    public int GetIntAtt(string sAtt)
    {
        int nAtt = 0;
        // Maps the letters F, W, T, L and D to 0 through 4, the inverse of GetStrAtt over those
        // values; any other string gives 5.
        switch (sAtt)
        {
            case "F": nAtt = 0; break;
            case "W": nAtt = 1; break;
            case "T": nAtt = 2; break;
            case "L": nAtt = 3; break;
            case "D": nAtt = 4; break;
            default: nAtt = 5; break;
        }

        return nAtt;
    }
    public string GetStrAtt(int nAtt)
    {
        switch(nAtt)
        {
            case 0: return "F";
            case 1: return "W";
            case 2: return "T";
            case 3: return "L";
            case 4: return "D";
            default: return "6";
        }
    }

    /// <summary>
    /// Unrecognised stat names log an error and return -1, so callers must check for it before
    /// using the result as an enum value.
    /// </summary>
    public int GetIntType( string sType )
    {
        switch (sType)
        {
            case "ATK":
                return (int)CMDefine.CHARAINFO_HPATK.ATK;
            case "HP":
                return (int)CMDefine.CHARAINFO_HPATK.HP;
            case "REC":
                return (int)CMDefine.CHARAINFO_HPATK.REC;
            case "EX":
                return (int)CMDefine.CHARAINFO_HPATK.EX;
            default:
                UnityEngine.Debug.LogError("Out of Range... sType: " + sType);
                return -1;
        }
    }

    /// <summary>
    /// Returns a fixed width and height for T1 to T4; any other key logs an error and returns (0,
    /// 0).
    /// </summary>
    public Vector2 GetImageSize( string sType )
    {
        Vector2 cVec = new Vector2(0, 0);
        switch (sType)
        {
            case "T1":
                cVec.x = 623;
                cVec.y = 450;
                break;
            case "T2":
                cVec.x = 311;
                cVec.y = 450;
                break;
            case "T3":
                cVec.x = 207;
                cVec.y = 390;
                break;
            case "T4":
                cVec.x = 103;
                cVec.y = 240;
                break;
            default:
                UnityEngine.Debug.LogError("Out of Range... sType:" + sType);
                break;
        }
        return cVec;
    }
    /// <summary>
    /// Unknown letters fall back to 91014, the same id GetIntTypeText_int returns for REC.
    /// </summary>
    public int GetIntNameText(string sAtt)
    {
        switch (sAtt)
        {
            case "F": return 90019;    //화
            case "W": return 90020;    //수
            case "T": return 90021;    //목
            case "L": return 90022;    //광
            case "D": return 90023;    //암
            default: return 91014;
        }
    }
    /// <summary>
    /// Uses the same table as GetIntNameText keyed by the GetIntAtt index, so
    /// GetIntNameText_int(GetIntAtt(s)) equals GetIntNameText(s) for every s; for example, an
    /// unknown letter gives index 5 and then 91014 in both.
    /// </summary>
    public int GetIntNameText_int(int sAtt)
    {
        switch (sAtt)
        {
            case 0: return 90019;    //화
            case 1: return 90020;    //수
            case 2: return 90021;    //목
            case 3: return 90022;    //광
            case 4: return 90023;    //암
            default: return 91014;
        }
    }

    /// <summary>
    /// Returns a text id for each CHARAINFO_HPATK value; any other value logs an error and returns
    /// -1.
    /// </summary>
    public int GetIntTypeText_int(int type)
    {
        switch (type)
        {
            case (int)CMDefine.CHARAINFO_HPATK.ATK:
                return 91012;
            case (int)CMDefine.CHARAINFO_HPATK.HP:
                return 91013;
            case (int)CMDefine.CHARAINFO_HPATK.REC:
                return 91014;
            case (int)CMDefine.CHARAINFO_HPATK.EX:
                return 90024;
            default:
                UnityEngine.Debug.LogError("Out of Range... type:" + type.ToString());
                return -1;
        }
    }

    public string chk_sha1(string pwd)
    {
        // Wraps the input in the fixed prefix "ks" and suffix "su", then hashes its ASCII bytes;
        // ASCII encoding turns non-ASCII characters into '?' before hashing.
        string salt = "ks" + pwd + "su";
        string sha1 = string.Empty;
        string a = string.Empty;

        System.Security.Cryptography.SHA1CryptoServiceProvider SHA1Hasher = new SHA1CryptoServiceProvider();
        ASCIIEncoding AE = new ASCIIEncoding();
        byte[] HashBytes = SHA1Hasher.ComputeHash(AE.GetBytes(salt));

        foreach (byte b in HashBytes)
        {
            a = b.ToString("X").ToLower();
            // Format "X" gives no leading zero below 16 (0x5 gives "5"), so a "0" is added to keep
            // two characters per byte and 40 in total.
            sha1 += (a.Length == 1 ? "0" : "") + a;
        }

        return sha1;

    }

    //===========================================================
    //==========            AssetBundle         =================
    //===========================================================

    public UIAtlas LoadAtlas(string sName)     
     {
         GameObject obj = null;
         UIAtlas atlas = null;

         // An atlas already in the scene is reused by name. Only otherwise is the stored asset
         // instantiated and renamed to sName, so that later GameObject.Find calls here and in
         // DestoryAtlas locate the clone despite Unity's "(Clone)" suffix.
         obj = GameObject.Find(sName);
         if ( obj != null )
         {
             atlas = obj.GetComponent("UIAtlas") as UIAtlas;
         }
         else if (m_AssetBundleList.ContainsKey(sName))
         {
            obj = (GameObject)UnityEngine.Object.Instantiate((GameObject)m_AssetBundleList[sName], new Vector3(0f, 0f, 0f), new Quaternion(0, 0, 0, 0));
            obj.name = sName;
            atlas = obj.GetComponent("UIAtlas") as UIAtlas;
         }
         
        // The count rises even when no atlas was found, so each LoadAtlas call needs one matching
        // DestoryAtlas before the object is destroyed.
        if ( m_LoadAtlasCount.ContainsKey(sName ))
        {
            m_LoadAtlasCount[sName]++;
        }
        else
        {
            m_LoadAtlasCount.Add(sName, 1);
        }
            
         return atlas;
     }
    
    public void DestoryAtlas(string sName)
    {
        if(m_LoadAtlasCount.ContainsKey(sName))
        {
            // For example, two loads give a count of 2. The first destroy leaves 1 and keeps the
            // object; the second reaches 0, destroys the object, resets its bundle and removes the
            // entry. Names that are not tracked are ignored.
            m_LoadAtlasCount[sName]--;

            if(0 >= m_LoadAtlasCount[sName] )
            {
                GameObject obj = GameObject.Find(sName);
                if (obj != null)
                {
                    GameObject.Destroy(obj);
                    DownLoadAssetBudle.instance.ResetUnload(sName);
                }

                if( m_LoadAtlasCount.ContainsKey(sName))
                {
                    m_LoadAtlasCount.Remove(sName);
                }
            }
        }

        // A full collection runs on every call, even when nothing was destroyed.
        GC.Collect();
    }

    public void DeleteAllAtlas()
    {
        // Only names tracked in m_LoadAtlasCount are destroyed; m_AssetBundleList keeps its
        // entries. The counts are cleared after the loop, so the dictionary is not changed while
        // it is being iterated.
        foreach (KeyValuePair<string, int> item in m_LoadAtlasCount)
        {
            GameObject obj = GameObject.Find(item.Key);
            if (obj != null)
            {
                DownLoadAssetBudle.instance.ResetUnload(obj.name);
                GameObject.Destroy(obj);
            }
        }
        m_LoadAtlasCount.Clear();
        GC.Collect();
    }




    //time

    public long GetTimeStamp()
    {
        // Local time in 100-nanosecond ticks counted from year 1.
        return System.DateTime.Now.Ticks;

    }

    public int GetMillisecondTime()
    {
        DateTime tempdate= DateTime.Now;
        // Joins hour, minute, second and millisecond without padding; for example, 9:05:07.042
        // gives "95742", which parses to 95742.
        string tempTime = string.Format("{0}{1}{2}{3}", tempdate.Hour.ToString(), tempdate.Minute.ToString(), tempdate.Second.ToString(), tempdate.Millisecond.ToString());
        return int.Parse(tempTime);

    }

    public string Base64Incoding(string InputText)
    {
        // Empty input is returned unchanged; null input throws when Length is read.
        if (InputText.Length <= 0)
            return InputText;

        RijndaelManaged RijndaelCipher = new RijndaelManaged();
        byte[] PlainText = System.Text.Encoding.Unicode.GetBytes(InputText);
        // The salt is the ASCII form of the password's length in decimal.
        byte[] Salt = Encoding.ASCII.GetBytes(SavePassword.Length.ToString());
        PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(SavePassword, Salt);

        //Creates a symmetric encryptor object. 
        ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));
        MemoryStream memoryStream = new MemoryStream();
        
        //Defines a stream that links data streams to cryptographic transformations
        CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write);
        cryptoStream.Write(PlainText, 0, PlainText.Length);
        // Flushing writes the final padded block, and it must come before ToArray or the
        // ciphertext would be incomplete.
        cryptoStream.FlushFinalBlock();

        byte[] CipherBytes = memoryStream.ToArray();
        memoryStream.Close();
        cryptoStream.Close();

        // Base64 is applied only to the encrypted bytes, so the output is the ciphertext of the
        // UTF-16 text, not Base64 of the input.
        string EncryptedData = Convert.ToBase64String(CipherBytes);
        return EncryptedData;
    }
    public string Base64Decoding(string InputText)
    {
        if (InputText.Length <= 0)
            return InputText;

        RijndaelManaged RijndaelCipher = new RijndaelManaged();
        // Input that is not valid Base64 throws FormatException here; a wrong key or corrupted
        // data makes the reads below throw CryptographicException.
        byte[] EncryptedData = Convert.FromBase64String(InputText);
        byte[] Salt = Encoding.ASCII.GetBytes(SavePassword.Length.ToString());
        PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(SavePassword, Salt);

        //Creates a symmetric Rijndael decryptor object.
        ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));
        MemoryStream memoryStream = new MemoryStream(EncryptedData);
        
        //Defines the cryptographics stream for decryption.THe stream contains decrypted data
        CryptoStream cryptoStream = new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read);
        // A buffer as long as the ciphertext is enough, because padding makes the plaintext
        // shorter, and DecryptedCount records how much of it is filled.
        byte[] PlainText = new byte[EncryptedData.Length];
        // .NET's CryptoStream may return part of the data per Read, so it reads until the end.
        int DecryptedCount = 0, nRead;
        while ((nRead = cryptoStream.Read(PlainText, DecryptedCount, PlainText.Length - DecryptedCount)) > 0) DecryptedCount += nRead;
        memoryStream.Close();
        cryptoStream.Close();

        // Decodes only the bytes actually read, as UTF-16 to match the encoding used by
        // Base64Incoding.
        string DecryptedData = Encoding.Unicode.GetString(PlainText, 0, DecryptedCount);
        return DecryptedData;
    }

    public void SavePrefsforString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
    public string LoadPrefsforString(string key)
    {
        // PlayerPrefs returns an empty string when the key is missing.
        return PlayerPrefs.GetString(key);
    }

    public string GetCurrentMissionQuest()
    {
        string sQuest = string.Empty;

        int nQuest = MissionQuestManager.instance.GetQuestNo(CMData.instance.mPlayerInfo.m_nCurrentClearStage);
        // For example, mission 3 with quest 7 gives "(3-7 " followed by the text for id 90120 and
        // ")".
        sQuest = "(" + CMData.instance.mPlayerInfo.m_nCurrentClearMission.ToString() + "-" + nQuest.ToString() + " " +CMData.instance.GetText(90120) + ")";

        return sQuest;
    }

}
