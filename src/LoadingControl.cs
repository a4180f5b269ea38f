/*
 * Runs the loading scene's start-up sequence after the first tap. It reads the bundled app version
 * file and compares it with the server app version, then compares patch versions and downloads
 * newer patch files. It then loads the first-load asset bundles one at a time and finally loads
 * the main scene additively. ReceiveCheckAppVersion, SetPatchList, NextCheckFile and
 * PluseRealDownCount are public and never called within this class, so after each
 * DownLoadAssetBudle request the flow waits until one of them is invoked. Counters shared between
 * these methods drive the gauge bar. Update polls each frame for the loaded objects and for the
 * end of the scene load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingControl : MonoBehaviour
{
    /// <summary>
    /// Name of the bundled text file whose trimmed content becomes the client app version.
    /// GetClientAppVersion builds a platform-specific path to it.
    /// </summary>
    const string AppVerName = "APPVERSION.txt";

    public static LoadingControl s_instance = null;

    public static LoadingControl instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(LoadingControl)) as LoadingControl;

                if (null == s_instance)
                {
                    Debug.Log("Fail to get LoadingControl Manager Instance");
                }
            }

            return s_instance;
        }
    }

    /// <summary>
    /// Set on the first accepted tap so the version check starts only once.
    /// </summary>
    bool m_bFirstClick = false;
    public GameObject StartImg;

    public string m_sClientAppVersion = string.Empty;
    public string m_sClientPatchVersion = string.Empty;

    WWW loadClientAppVer = null;
    
    /// <summary>
    /// Index of the current server patch list entry while CheckingListDown walks the list.
    /// </summary>
    int m_nPatchListCount = 0;
    /// <summary>
    /// Index into m_ResourceList for the sequential LoadResource and LoadFile chain.
    /// </summary>
    int m_nResourceListCount = 0;

    /// <summary>
    /// While this is true, Update calls CheckLoadResource every frame.
    /// </summary>
    bool m_bLoading = false;

    /// <summary>
    /// Full gauge width. The bar's x scale is the fraction done multiplied by this value.
    /// </summary>
    public float GageBarSize = 0;

    public UILabel Text_contents;
    public UILabel Text_contentsBG;
    public UISlicedSprite Gagebar;
    public UISlicedSprite GagebarBG;

    public NewAppVersionPopControl NewAppCon;
    public NewDownloadDataPopControl NewDownCon;

    public List<ResourceDB> m_ResourceList = new List<ResourceDB>();

    /// <summary>
    /// LoadResource sets this once every list entry has been handled. CheckLoadResource waits for
    /// it before starting the game.
    /// </summary>
    bool m_bResourceLoadEnd = false;

    /// <summary>
    /// The number of first-load objects found in the scene so far, compared against the expected
    /// total below.
    /// </summary>
    int m_nLoadResourceCount = 0;
    int m_nMaxLoadResourceCount = 0;

    /// <summary>
    /// The number of patch entries newer than the client, and how many of them PluseRealDownCount
    /// has reported. Their ratio drives the download gauge.
    /// </summary>
    int m_nMaxPatchListCount = 0;
    int m_nRealPatchListCount = 0;

    /// <summary>
    /// The local database is opened in Awake, so it is ready before Start or Update of this object.
    /// m_bLoadCheck stays true until StartGame clears it.
    /// </summary>
    void Awake()
    {
        GameManager.instance.WriteLogSetting();        

        dbAccess dba = dbAccess.instance;
        dbAccess.instance.m_bLoadCheck = true;
        dba.OpenDB("SHDB.db");

        CMDefineData.IapState = CMDefineData.IAP_STATE.IAP_GOOGLE;
    }

    /// <summary>
    /// Hides the labels and gauge and zeroes the bar width until the first tap.
    /// </summary>
    void Start ()
    {
        Text_contents.gameObject.SetActiveRecursively(false);
        Text_contentsBG.gameObject.SetActiveRecursively(false);
        GagebarBG.gameObject.SetActiveRecursively(false);
        Gagebar.transform.localScale = new Vector3(0.0f, Gagebar.transform.localScale.y, Gagebar.transform.localScale.z);
        Gagebar.gameObject.SetActiveRecursively(false);
	}
	
	void Update ()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
            LoadExitPop.instance.ShowPop();

        // The tap is ignored while the game is starting, while the exit popup is shown, once a tap
        // has been handled, or while the Watch object still exists.
        if (m_bStartGame == false && LoadExitPop.instance.m_bShow == false && m_bFirstClick == false && Input.GetMouseButtonDown(0) == true && NewDownloadDataPopControl.instance.Watch == null)
        {
            // On Android, a PlayerInfo starting with "state:0" shows the loading popup and returns
            // without setting m_bFirstClick, so the next tap is checked again. IsStateZeroOnce
            // records this, so that a later tap with another state hides the popup.
            if(Application.platform == RuntimePlatform.Android && zalvanor.instance.PlayerInfo.Substring(0, 7) == "state:0")
            {
                LoadingPop.instance.Show();
                zalvanor.instance.IsStateZeroOnce = true;
                return;
            }
            else if (Application.platform == RuntimePlatform.Android && zalvanor.instance.PlayerInfo.Substring(0, 7) != "state:0" && zalvanor.instance.IsStateZeroOnce == true)
            {
                LoadingPop.instance.Hide();
                zalvanor.instance.IsStateZeroOnce = false;
            }
			
            // Only Android and the Windows editor start the version check. On other platforms the
            // tap has no further effect.
            if (Application.platform == RuntimePlatform.Android)
            {
                this.StartImg.SetActiveRecursively(false);
                CheckServerVersion();
                Debug.Log("m_bStartGame" + m_bStartGame + "LoadExitPop.instance.m_bShow" + LoadExitPop.instance.m_bShow + "m_bFirstClick" + m_bFirstClick);
                zalvanor.instance.JogetPlayerInfo();
                m_bFirstClick = true;
            }
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
				m_bFirstClick = true;
				StartImg.SetActiveRecursively(false);
				zalvanor.instance.TestLogin = false;
                CheckServerVersion();
            }            
        }

        if (m_bLoading == true)
            CheckLoadResource();

        // When the additive scene load finishes, asyncOperation is cleared first so this block
        // runs once, then the popup is hidden and MainOBJ is destroyed.
        if (asyncOperation != null && asyncOperation.isDone) 
        {
            asyncOperation = null;
            LoadingPop.instance.Hide();
            Destroy(this.MainOBJ);
        }
    }

    void CheckServerVersion()
    {
        Text_contents.gameObject.SetActiveRecursively(true);
        Text_contentsBG.gameObject.SetActiveRecursively(true);
        Text_contents.text = "Checking App Version....";
        Text_contentsBG.text = "Checking App Version....";

        // Reading the version file is asynchronous, so the chain continues inside the coroutine.
        StartCoroutine(GetClientAppVersion());
    }

    void CheckPatchVersion()
    {
        Text_contents.text = "Checking Patch Version....";
        Text_contentsBG.text = "Checking Patch Version....";
        GameManager.instance.WriteLog("Checking Patch Version....");

        dbAccess dba = dbAccess.instance;        
        dba.GetPatchVersion();

        float ClientPatch = float.Parse(m_sClientPatchVersion);
        float ServerPatch = float.Parse(DownLoadAssetBudle.instance.m_sPatchVersion);
        GameManager.instance.WriteLog("Client Patch Ver : "+ClientPatch+" Server Patch Ver : "+ServerPatch);
        // Versions are compared as floats: a client at 1.5 against a server at 1.6 opens the
        // download popup, whose Yes button leads to GetPatchList. An equal or newer client goes
        // straight to loading resources.
        if (ClientPatch < ServerPatch)
        {
            //무료 다운로드 받기 팝업 출력
            NewDownCon.SetContents();
        }
        else
        {
            LoadResourceListDB();
        }
    }

    public void GetPatchList()
    {
        GagebarBG.gameObject.SetActiveRecursively(true);
        Gagebar.gameObject.SetActiveRecursively(true);
        Text_contents.text = "Patch List Download....";
        Text_contentsBG.text = Text_contents.text;

        DownLoadAssetBudle.instance.GetPatchList();
    }

    public void SetPatchList()
    {
        // Resets the patch counters so the walk starts at the first entry, then counts the entries
        // newer than the client. For example, client 1.0 with entries 0.9, 1.1 and 1.2 gives a
        // maximum of 2.
        m_nPatchListCount = 0;
        m_nMaxPatchListCount = 0;
        m_nRealPatchListCount = 0;
        float ClientPatch = float.Parse(m_sClientPatchVersion);
        for (int ii = 0; ii < DownLoadAssetBudle.instance.m_PatchListInfo.Count; ii++)
        {
            float Patch = float.Parse(DownLoadAssetBudle.instance.m_PatchListInfo[ii].m_sVersion);
            if (ClientPatch < Patch)
            {
                m_nMaxPatchListCount++;
                GameManager.instance.WriteLog(Patch + "   " + m_nMaxPatchListCount);
            }
        }

        CheckingListDown();
    }

    void LoadResourceListDB()
    {
        dbAccess dba = dbAccess.instance;
        dba.GetResourceList();

        Text_contents.gameObject.SetActiveRecursively(true);
        Text_contentsBG.gameObject.SetActiveRecursively(true);
        GagebarBG.gameObject.SetActiveRecursively(true);
        Gagebar.gameObject.SetActiveRecursively(true);
        Gagebar.transform.localScale = new Vector3(0.0f, Gagebar.transform.localScale.y, Gagebar.transform.localScale.z);

        m_nResourceListCount = 0;
        // Turning m_bLoading on starts the per-frame polling in Update, alongside the load chain
        // started below.
        m_bLoading = true;

        m_nLoadResourceCount = 0;
        // Only entries whose m_sFirstLoad is "Y" count toward the total that CheckLoadResource
        // waits for.
        for (int ii = 0; ii < m_ResourceList.Count; ii++)
        {
            if (m_ResourceList[ii].m_sFirstLoad == "Y")
                m_nMaxLoadResourceCount++;
        }

        LoadResource();
    }

    void CheckLoadResource()
    {
        // A first-load entry counts as loaded once a GameObject exists whose name is the file name
        // up to the first dot, which is the name LoadFile gives each instance. m_bLoadComplete
        // stops an entry from being counted twice.
        for (int ii = 0; ii < m_ResourceList.Count; ii++)
        {
            if (m_ResourceList[ii].m_sFirstLoad == "Y" && m_ResourceList[ii].m_bLoadComplete == false)
            {

                string[] tmp = m_ResourceList[ii].m_sFileName.Split(new char[] {'.'});
                GameObject FindOBJ = null;
                FindOBJ = GameObject.Find(tmp[0]);
                if(FindOBJ != null)
                {
                    m_ResourceList[ii].m_bLoadComplete = true;
                    m_nLoadResourceCount++;
                }

            }
        }

        // The game starts only after the load chain has passed the whole list and every expected
        // object has been found. The database is closed before StartGame.
        if (m_bResourceLoadEnd && m_nLoadResourceCount >= m_nMaxLoadResourceCount)
        {
            m_bLoading = false;

            dbAccess dba = dbAccess.instance;
            dba.CloseDB();

            StartGame();
        }
    }
    
    void CheckingListDown()
    {
        // When the walk passes the last entry, the gauge is reset and the server patch version is
        // stored before resources load.
        if (m_nPatchListCount >= DownLoadAssetBudle.instance.m_PatchListInfo.Count)
        {
            Gagebar.transform.localScale = new Vector3(0.0f, Gagebar.transform.localScale.y, Gagebar.transform.localScale.z);
            DownloadComplete();
            return;
        }

        float ClientPatch = float.Parse(m_sClientPatchVersion);
        float Patch = float.Parse(DownLoadAssetBudle.instance.m_PatchListInfo[m_nPatchListCount].m_sVersion);

        // A newer entry is downloaded with the gauge at reported/expected: 1 of 4 with GageBarSize
        // 400 gives a scale of 100. Older entries go straight to NextCheckFile. After a download
        // nothing here advances the index, so the walk continues only when NextCheckFile is
        // called.
        if (ClientPatch < Patch)
        {
            Text_contents.text = "Download.....";
            Text_contentsBG.text = Text_contents.text;
            float temp = (float)m_nRealPatchListCount / (float)m_nMaxPatchListCount * GageBarSize;
            Gagebar.transform.localScale = new Vector3(temp, Gagebar.transform.localScale.y, Gagebar.transform.localScale.z);
            DownLoadAssetBudle.instance.DownLoadFile(DownLoadAssetBudle.instance.m_PatchListInfo[m_nPatchListCount].m_sFileName);
        }
        else
        {
            NextCheckFile();
        }
    }

    public void PluseRealDownCount()
    {
        m_nRealPatchListCount++;
    }

    void DownloadComplete()
    {
        dbAccess dba = dbAccess.instance;
        dba.UpdatePatchVersion(DownLoadAssetBudle.instance.m_sPatchVersion);

        LoadResourceListDB();
    }

    /// <summary>
    /// Passes the part of the current entry's file name after its first ';' to CheckResourceList,
    /// so "x;y" passes "y". It then advances the index and checks the next entry.
    /// </summary>
    public void NextCheckFile()
    {
        string[] filename = DownLoadAssetBudle.instance.m_PatchListInfo[m_nPatchListCount].m_sFileName.Split(new char[] { ';' });
        CheckResourceList(filename[1]);
        m_nPatchListCount++;
        CheckingListDown();
    }

    void CheckResourceList(string filename)
    {
        // Empties m_ResourceList, then queries the database with the current entry's first-load
        // flag. It reads m_nPatchListCount before NextCheckFile increments it.
        m_ResourceList.Clear();
        dbAccess dba = dbAccess.instance;
        dba.GetResourceName(filename, DownLoadAssetBudle.instance.m_PatchListInfo[m_nPatchListCount].m_sFirstLoad);
    }    

    private IEnumerator GetClientAppVersion()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Each platform reads the file from its own location. On any other platform
            // loadClientAppVer stays null and the error branch below runs.
            loadClientAppVer = new WWW("file://" + Application.dataPath + "/../../Documents/" + AppVerName);
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            loadClientAppVer = new WWW("file://" + Application.dataPath + "/Plugins/Android/assets/" + AppVerName);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            loadClientAppVer = new WWW("jar:file://" + Application.dataPath + "!/assets/" + AppVerName);
        }

        yield return loadClientAppVer;

        if (loadClientAppVer != null)
        {
            // The trimmed text becomes the client version, the request is released, and the server
            // version request is started.
            m_sClientAppVersion = loadClientAppVer.text.Trim();

            loadClientAppVer.Dispose();
            loadClientAppVer = null;

            DownLoadAssetBudle.instance.GetServerVersion();            
        }
        else
        {
            Text_contents.text = "App Version Error! Restart the Game!";
            Text_contentsBG.text = Text_contents.text;
            GameManager.instance.WriteLog("Get Client App Version" + (loadClientAppVer != null ? loadClientAppVer.error : string.Empty));
        }
    }    

    public void ReceiveCheckAppVersion()
    {
        // Client 1.0 against server 1.1 opens the update popup. An equal or newer client moves on
        // to the patch check.
        float ClientApp = float.Parse(m_sClientAppVersion);
        float ServerApp = float.Parse(DownLoadAssetBudle.instance.m_sAppVersion);

        Text_contents.text = "App Version Checking....";
        Text_contentsBG.text = Text_contents.text;
        if(ClientApp < ServerApp)
        {
            NewAppCon.SetContents();
        }
        else
        {
            CheckPatchVersion();
        }
    }

    #region First Load Resource

    void LoadResource()
    {
        // Past the last entry the labels are cleared and m_bResourceLoadEnd lets CheckLoadResource
        // finish. Files load strictly one at a time, because LoadFile calls back here after each
        // one.
        if(m_nResourceListCount >= m_ResourceList.Count)
        {
            Text_contents.text = string.Empty;
            Text_contentsBG.text = string.Empty;
            m_bResourceLoadEnd = true;
            return;
        }

        // The gauge shows handled/total over the whole list: 3 of 10 with GageBarSize 400 gives
        // 120.
        float temp = (float)m_nResourceListCount / (float)m_ResourceList.Count * GageBarSize;
        Gagebar.transform.localScale = new Vector3(temp, Gagebar.transform.localScale.y, Gagebar.transform.localScale.z);
        string[] filename = m_ResourceList[m_nResourceListCount].m_sFileName.Split(new char[] { '.' });
        Text_contents.text = "Resource Load : " + filename[0];
        Text_contentsBG.text = Text_contents.text;

        StartCoroutine(LoadFile(m_ResourceList[m_nResourceListCount].m_sFileName, m_ResourceList[m_nResourceListCount].m_sFirstLoad));
    }

    IEnumerator LoadFile(string filename, string FstLoad)
    {
        if (filename == "SoundManager_TW")
        {
            Debug.Log("sdafasdf");
        }

        // Entries not flagged "Y" are not loaded, but they still advance the index so the chain
        // goes on.
        if (FstLoad != "Y")
        {
            m_nResourceListCount++;
            LoadResource();
            yield break;
        }

        string filepath = string.Empty;

        // Bundles are read from a local folder that depends on the platform, and on Android that
        // folder is the persistent data path. Unknown platforms log an error and stop, which halts
        // the chain.
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                filepath = string.Format("file://{0}/../../Documents/{1}", Application.dataPath, filename);
                break;
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.WindowsPlayer:
                filepath = string.Format("file://{0}/assetbundle/{1}", Application.dataPath, filename);
                break;
            case RuntimePlatform.Android:
                filepath = string.Format("file://{0}/{1}", Application.persistentDataPath, filename);
                break;
            default:
                Debug.LogError("Out of Range... Application.platform: " + Application.platform);
                yield break;
        }

		WWW download = new WWW(filepath);
        yield return download;
        if (download.isDone)
        {
            AssetBundle AB = download.assetBundle;
            if(AB != null)
            {
                string[] tmp = filename.Split(new char[] { '.' });
                // The prefab is loaded by the file name up to the first dot and instantiated under
                // that same name, which is the name CheckLoadResource searches for. Unload(false)
                // frees the bundle but keeps the instantiated object.
                GameObject oData = AB.Load(tmp[0], typeof(GameObject)) as GameObject;
                if (FstLoad == "Y")
                {
                    GameObject mObject = (GameObject)Instantiate(oData, Vector3.zero, new Quaternion(0, 0, 0, 0));
                    mObject.name = tmp[0];
                }
                AB.Unload(false);

                download.Dispose();
                download = null;

                m_nResourceListCount++;

                LoadResource();
            }
            else
            {
                Text_contents.text = "File Load Error! Restart the Game!";
                Text_contentsBG.text = Text_contents.text;
                GameManager.instance.WriteLog("Load File download.error : "+download.error);
            }
        }        
    }
    #endregion

    /// <summary>
    /// StartGame sets this, and Update polls it until the scene load is done.
    /// </summary>
    AsyncOperation asyncOperation = null;
    public GameObject MainOBJ;
    /// <summary>
    /// Once this is true, Update skips the first-tap handling.
    /// </summary>
    bool m_bStartGame = false;
    void StartGame()
    {
        // The main scene is loaded additively. The KOR locale gets "MainScene" and every other
        // locale gets "MainScene_TAI".
        m_bStartGame = true;

        dbAccess.instance.m_bLoadCheck = false;

        LoadingPop.instance.Show();

        if(CMDefineData.CM_Language == ELocale.KOR)
        {
            asyncOperation = Application.LoadLevelAdditiveAsync("MainScene");
        }
        else
        {
            asyncOperation = Application.LoadLevelAdditiveAsync("MainScene_TAI");
        }
    }

}
