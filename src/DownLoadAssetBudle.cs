/*
 * Runs a patch-and-load sequence against a web server and local storage. One coroutine reads a
 * version text into the app and patch version fields. Another parses a colon-separated file list
 * into m_PatchListInfo. Per-file downloads are written into a platform-dependent folder. Local
 * asset bundles are then opened, a same-named prefab is instantiated from each, and the bundle is
 * cached by name until ResetUnload releases it. Each network step reports success to
 * LoadingControl and failure as on-screen error text, with most failures also logged through
 * GameManager.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.IO;

public class DownLoadAssetBudle : MonoBehaviour
{
    /// <summary>
    /// Filled lazily by the instance getter; stays null if no such component exists in the scene.
    /// </summary>
    public static DownLoadAssetBudle s_instance = null;

    public static DownLoadAssetBudle instance
    {
        get
        {
            if (null == s_instance)
            {
                // The scene search runs on each access until an instance is found; after that the
                // cached reference is returned.
                s_instance = FindObjectOfType(typeof(DownLoadAssetBudle)) as DownLoadAssetBudle;
                if (null == s_instance)
                {
                    Debug.Log("Fail to get DownLoadAssetBudle Manager Instance");
                }
            }

            return s_instance;
        }
    }

    const string WebServerVersionPath = "http://patch.example/gs/patch/version.html";
    const string WebServerPatchListPath = "http://patch.example/gs/patch/PatchList.txt";
    const string WebServerDownLoadPath = "http://patch.example/gs/patch/download/";

	/// <summary>
	/// Written only by LoadFile and handed out by GetAtlasData; bundles loaded through LoadAtlas go
	/// into AtlasAssetBundle instead.
	/// </summary>
	AssetBundle assetBundle;
	string m_strFilepath;
    public string m_sAppVersion = string.Empty;
    public string m_sPatchVersion = string.Empty;

    public System.Collections.Generic.List<PatchInfo> m_PatchListInfo = new System.Collections.Generic.List<PatchInfo>();

    /// <summary>
    /// Keyed by bundle file name before its first '.'; LoadAtlas reuses entries, AtlasLoadFile adds
    /// them and ResetUnload removes them.
    /// </summary>
    System.Collections.Generic.Dictionary<string ,AssetBundle> AtlasAssetBundle = new System.Collections.Generic.Dictionary<string , AssetBundle>();

    public AssetBundle GetAtlasData()
    {
		return assetBundle;
    }

    void Start()
    {
        AtlasAssetBundle.Clear();
    }

    /// <summary>
    /// 取得伺服器的版本資料
    /// </summary>
    public void GetServerVersion()
    {
        StartCoroutine(CheckServerVersion());
    }
    IEnumerator CheckServerVersion()
    {
        WWW www = new WWW(WebServerVersionPath);
        yield return www;
        // The line-count test guarantees indexes 0 and 1 exist; each of those lines must also
        // contain ':' so that index 1 of its split exists.
        if (string.IsNullOrEmpty(www.error) && www.text.Split('\n').Length > 1)
        {
            string tmptext = www.text;
            string[] splitTextArray = tmptext.Split('\n');

            string[] tmpAppVer = splitTextArray[0].Split(':');
            string[] tmpPatchVer = splitTextArray[1].Split(':');

            // Trim drops the '\r' left by CRLF text, since splitting is on '\n' only; e.g.
            // "App:1.2\r\nPatch:5" gives "1.2" and "5".
            m_sAppVersion = tmpAppVer[1].ToString().Trim();
            m_sPatchVersion = tmpPatchVer[1].ToString().Trim();

            www.Dispose();
            www = null;

            LoadingControl.instance.ReceiveCheckAppVersion();
        }
        else
        {
            LoadingControl.instance.Text_contents.text = "Server Check Error! Restart the Game!";
            LoadingControl.instance.Text_contentsBG.text = "Server Check Error! Restart the Game!";
        }
    }

    /// <summary>
    /// 取得伺服器檔案清單
    /// </summary>
    public void GetPatchList()
    {
        StartCoroutine(GetPatchListDown());
    }
    IEnumerator GetPatchListDown()
    {
        WWW www = new WWW(WebServerPatchListPath);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            string tmptext = www.text;
            string[] splitTextArray = tmptext.Split('\n');

            Debug.Log(www.text);

            // The list is rebuilt from scratch on every successful fetch, so entries from an
            // earlier fetch never remain.
            m_PatchListInfo.Clear();
            for (int i = 0; i < splitTextArray.Length; i++)
            {
                // Blank lines, including the empty piece after a trailing newline, are skipped.
                if (string.IsNullOrEmpty(splitTextArray[i].Trim()))
                {
                    continue;
                }
                PatchInfo sfile = new PatchInfo();
                // Each line is "version:name:size:firstload"; e.g. "3:ui.unity3d:2048:1" yields
                // version "3", name "ui.unity3d", size "2048", first-load "1", all kept as
                // strings. Fields cannot themselves contain ':'.
                string[] tmp = splitTextArray[i].Split(':');
                sfile.m_sVersion = tmp[0].ToString().Trim();
                Debug.Log(sfile.m_sFileName);
                sfile.m_sFileName = tmp[1].ToString().Trim();
                sfile.m_sFileSize = tmp[2].ToString().Trim();
                sfile.m_sFirstLoad = tmp[3].ToString().Trim();

                m_PatchListInfo.Add(sfile);
            }

            www.Dispose();
            www = null;

            // Called only after the whole list is parsed.
            LoadingControl.instance.SetPatchList();
        }
        else
        {
            LoadingControl.instance.Text_contents.text = "Patch list down Error! Restart the Game!";
            LoadingControl.instance.Text_contentsBG.text = "Patch list down Error! Restart the Game!";
            GameManager.instance.WriteLog("Patch List Down : " + www.error);
        }
    }

    /// <summary>
    /// The full string is appended to the download URL, while only the part after ';' becomes the
    /// local file name.
    /// </summary>
    public void DownLoadFile(string filename)
    {
        StartCoroutine(LoadWeb(filename));
    }

    IEnumerator LoadFile(string filepath)
    {
        assetBundle = null;

		WWW download = new WWW("file://" + m_strFilepath);
        yield return download;
		assetBundle = download.assetBundle;
        if (assetBundle != null)
        {
        }
    }

    IEnumerator LoadWeb(string filename)
    {
        WWW download = new WWW(WebServerDownLoadPath + filename);
        yield return download;

        if (string.IsNullOrEmpty(download.error))
        {
            string filepath = string.Empty;
            string folder = string.Empty;
            // E.g. "12;lobby.unity3d" gives a local name of "lobby.unity3d"; a name without ';'
            // has no index 1.
            string[] sRealName = filename.Split(';');
            // Only these three platforms get a target folder.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                folder = Application.dataPath + "/../../Documents/";
                filepath = "file://" + Application.dataPath + "/../../Documents/" + sRealName[1];
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                folder = Application.dataPath + "/assetbundle/";
                filepath = Application.dataPath + "/assetbundle/" + sRealName[1];
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                folder = Application.persistentDataPath + "/";
                filepath = Application.persistentDataPath + "/" + sRealName[1];
            }

            // Names that resolve outside the target folder, such as "../x", are refused: the error
            // text is shown and the download sequence is not advanced.
            if (folder.Length > 0 && !IsInsideFolder(folder, sRealName[1]))
            {
                download.Dispose();
                download = null;
                LoadingControl.instance.Text_contents.text = "Download Error! Restart the Game!";
                LoadingControl.instance.Text_contentsBG.text = "Download Error! Restart the Game!";
                GameManager.instance.WriteLog("Invalid patch file name : " + sRealName[1]);
                yield break;
            }

            File.WriteAllBytes(filepath, download.bytes);
            download.Dispose();
            download = null;

            // The counter and the next file check happen only after the bytes are on disk.
            LoadingControl.instance.PluseRealDownCount();
            LoadingControl.instance.NextCheckFile();

        }
        else
        {
            LoadingControl.instance.Text_contents.text = "Download Error! Restart the Game!";
            LoadingControl.instance.Text_contentsBG.text = "Download Error! Restart the Game!";
            GameManager.instance.WriteLog("No Load Web File : " + download.error);
        }
    }

    /// <summary>
    /// Both paths are made absolute, and the folder gets exactly one trailing separator, so
    /// "/d/assetbundle2/x" does not match "/d/assetbundle". For example, base "/d/assetbundle/"
    /// with "../x" resolves to "/d/x" and returns false. Comparison is ordinal and therefore
    /// case-sensitive. An empty name is rejected.
    /// </summary>
    static bool IsInsideFolder(string baseDir, string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return false;
        }
        string root = Path.GetFullPath(baseDir).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(Path.Combine(baseDir, name));
        return full.StartsWith(root, System.StringComparison.Ordinal);
    }

    #region 讀取Asset元件.
    /// <summary>
    /// 讀取Prefab
    /// </summary>
    public void LoadAtlas(string name, GameObject ftarget, string fname)
    {
        GameObject objA = null; //暫存讀取的檔案
        GameObject viewStage = null; //UI Stage資料

        // Instantiated objects are renamed to the bundle name, which is what lets this lookup
        // detect them later.
        viewStage = GameObject.Find(name);
        if (viewStage != null)
        {
            if (ftarget != null)
            {
                ftarget.SendMessage(fname); //傳送解除save 重新LOAD
            }
            return;
        }

        if (AtlasAssetBundle.ContainsKey(name) == true)
        {

            // The bundle must contain a GameObject asset named exactly like its key.
            objA = AtlasAssetBundle[name].Load(name, typeof(GameObject)) as GameObject;
            viewStage = (GameObject)Instantiate(objA, Vector3.zero, new Quaternion(0, 0, 0, 0));
            viewStage.name = name;

            if (ftarget != null)
            {
                ftarget.SendMessage(fname); //傳送解除save 重新LOAD
            }
            return;
        }
        string sRealName = name + ".unity3d";
        string filepath = string.Empty;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            filepath = Application.dataPath + "/../../Documents/" + sRealName;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            filepath = Application.dataPath + "/assetbundle/" + sRealName;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            filepath = Application.persistentDataPath + "/" + sRealName;
        }

        if (!File.Exists(filepath))
        {
            return;
        }


        StartCoroutine(AtlasLoadFile(sRealName, ftarget, fname));
    }

    IEnumerator AtlasLoadFile(string filename, GameObject ftarget, string fname)
    {
        string filepath = string.Empty;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            filepath = "file://" + Application.dataPath + "/../../Documents/" + filename;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            filepath = "file://" + Application.dataPath + "/assetbundle/" + filename;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            filepath = "file://" + Application.persistentDataPath + "/" + filename;
        }

        WWW download = new WWW(filepath);
        yield return download;

        if (download.isDone == true && download.assetBundle != null)
        {
            // tmp[0] is the text before the first '.', e.g. "Lobby.unity3d" gives "Lobby",
            // matching the name LoadAtlas received when that name has no dot.
            string[] tmp = filename.Split('.');

            // Dictionary.Add throws on an existing key, so a second load of the same name must not
            // finish before the first is unloaded.
            AtlasAssetBundle.Add(tmp[0],download.assetBundle);
            if (download.assetBundle.name == "SoundManager_TW")
            {
                Debug.Log("sdafdas");
            }
            GameObject oData = download.assetBundle.Load(tmp[0], typeof(GameObject)) as GameObject;
            GameObject mObject = (GameObject)Instantiate(oData, Vector3.zero, new Quaternion(0, 0, 0, 0));
            mObject.name = tmp[0];
            // The WWW is released, but the bundle stays open in the cache for later instantiation.
            download.Dispose();
            download = null;

            if (ftarget != null)
            {
                // SendMessage calls the method named fname on ftarget's components.
                ftarget.SendMessage(fname); //傳送解除save 重新LOAD
                GameManager.instance.WriteLog("LoadAtlas Return function name : " + fname);
            }
        }
        else
        {
            GameManager.instance.WriteLog("LoadAtlas download.error : " + download.error);
        }
    }

    /// <summary>
    /// Unload(false) frees the bundle while keeping already-loaded assets and their instances.
    /// Removing the key makes the next LoadAtlas reopen the file. For an unknown name, only the
    /// collection runs.
    /// </summary>
    public void ResetUnload(string name)
    {
        System.GC.Collect();
        if (AtlasAssetBundle.ContainsKey(name)) 
        { 
		    AtlasAssetBundle[name].Unload(false);
            AtlasAssetBundle.Remove(name);
        }
    }
    #endregion
}
