/*
 * Keeps a resumable snapshot of a battle in progress and restores it later. During play, the
 * bubble string built by SetBubbleData and a hand-built JSON snapshot of enemies, buffs and skill
 * turns are Base64-encoded. They go to two text files chosen per platform, to a SQLite table
 * TBMB_SAVEDATA, or to both. A resume runs LoadSaveState to check the STATE flag, then
 * LoadBattleData, which reads the table and rebuilds party, stage, enemy and result data in other
 * managers. It then validates the file snapshot and falls back to the table copy if the check
 * fails. LoadGame then loads each enemy atlas in a callback chain before starting the game UI.
 * Every query needs the connection that Start opens.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Found through the lazy instance property, so one copy must exist in the scene; the Unity
/// lifecycle opens the database in Start and closes it in OnApplicationQuit.
/// </summary>
public class SaveLoadManager : MonoBehaviour
{
    /// <summary>
    /// Cache filled by the instance getter on first use and cleared on quit, so a later access
    /// searches the scene again.
    /// </summary>
    private static SaveLoadManager s_instance = null;
	
	private const string m_strBubbleString = "bubbledata" ;
	private const string m_strGameString = "gamedata" ;
	/// <summary>
	/// Decoded party JSON taken from the PARTY_DATA column by LoadBattleData and parsed by
	/// SetPartySetting.
	/// </summary>
	private string m_strPartyData = string.Empty ;
	/// <summary>
	/// Set from the caller by SaveBattleData and encoded into BATTLE_DATA by UpdateBattleData; on
	/// load it is replaced by the decoded column value and parsed by SetBattleSetting.
	/// </summary>
	private string m_strBattleData = string.Empty ;
	
	/// <summary>
	/// Connection string in the "URI=file:&lt;path&gt;" form built by ConnectDB.
	/// </summary>
	private string connection;
	/// <summary>
	/// Stays null until OpenDB finds the database file; BasicQuery and ParamQuery dereference it,
	/// so no query may run before Start has connected.
	/// </summary>
	private IDbConnection dbcon;
	/// <summary>
	/// Holds the command from the most recent query; CloseDB disposes it.
	/// </summary>
	private IDbCommand dbcmd;
    private IDataReader reader;
	private StringBuilder builder;
    private IDbTransaction transaction;

	/// <summary>
	/// Mirrors the STATE column: LoadSaveState sets it true for 'Y', and UpdateGameEnd clears it.
	/// </summary>
	public bool m_bLoadGame = false ;
	/// <summary>
	/// Reset at the start of LoadBattleData, set by the catch blocks of SetPartySetting and
	/// SetBattleSetting, and returned as the load result, so true means failure.
	/// </summary>
	private bool m_bWrongData = false ;

    /// <summary>
    /// Atlas names already requested during the current LoadGame run, used to avoid downloading the
    /// same atlas twice.
    /// </summary>
    private List<string> LoadResourceDummyList = new List<string>();
    /// <summary>
    /// Index into the enemy list of the next atlas to process; LoadGame resets it to 0 and
    /// RecvLoadData advances it.
    /// </summary>
    private int m_nLoadResourceCount = 0;

    /// <summary>
    /// Parent transform given to a newly instantiated GameUI object in LoadResource.
    /// </summary>
    public Transform GameUITarget;
    /// <summary>
    /// Object passed to LoadGame and deactivated once every atlas is loaded.
    /// </summary>
    private GameObject mLoginGameOBJ;
	
	/// <summary>
	///  버블 로드 데이터
	/// </summary>
	private string m_strSaveBubbleData = string.Empty ;
	/// <summary>
	/// Decoded contents of BubbleData.txt, or the table copy when the file copy fails
	/// CheckBubbleData.
	/// </summary>
	public string m_strUseBubbleData = string.Empty ;
	/// <summary>
	/// Decoded contents of GameData.txt, or the table copy when the file copy fails CheckGameData.
	/// </summary>
	public string m_strUseGameData = string.Empty ;
	/// <summary>
	/// Decoded BUBBLE_DATA column. LoadBattleData fills it before LoadGameData runs, so it can
	/// serve as the fallback.
	/// </summary>
	public string m_strUseBubbleDataDB = string.Empty ;
	/// <summary>
	/// Decoded GAME_DATA column, filled the same way as the fallback for the game snapshot.
	/// </summary>
	public string m_strUseGameDataDB = string.Empty ;
	/// <summary>
	/// LoadGameData only ever sets this to true: when a file is missing, or when neither the file
	/// nor the table copy passes its check.
	/// </summary>
	public bool m_bNoGameData = false ;
	/// <summary>
	/// Set when the game snapshot had to come from the table copy rather than from GameData.txt.
	/// </summary>
	public bool m_bNextStage = false ;
	
	/// <summary>
	/// Filled field by field by CheckGameData. A failed check can leave it partly overwritten, so
	/// it is meaningful only after a check that returned true.
	/// </summary>
	public GameData m_GameData = new GameData() ;

    /// <summary>
    /// Lazy singleton accessor: on first use it searches the scene with FindObjectOfType. If
    /// nothing is found it logs and returns null, and it searches again on the next call.
    /// </summary>
    public static SaveLoadManager instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(SaveLoadManager)) as SaveLoadManager;

                if (null == s_instance)
                {
                    Debug.Log("Fail to get SaveLoadManager Manager Instance");
                }
            }

            return s_instance;
        }
    }

	/// <summary>
	/// Closes the database before clearing the cached instance, so the command and connection are
	/// released on exit.
	/// </summary>
	void OnApplicationQuit()
	{
		CloseDB();
        s_instance = null;
	}	
	// Use this for initialization
	void Start ()
	{
		// The database is opened here rather than in Awake, so other components must not call the
		// query methods before this Start has run.
		OpenDB("SHDB_SAVE.db");
	}
	
	/// <summary>
	/// Builds the database path for the current platform and connects only if the file already
	/// exists; the database file is never created here. On platforms other than iOS, Windows and
	/// Android the path stays empty, File.Exists returns false and dbcon remains null.
	/// </summary>
	public void OpenDB(string p)
	{
		string filepath = string.Empty ;
        // On iOS the path climbs two levels above Application.dataPath into the app's Documents
        // folder; Android uses persistentDataPath and Windows uses dataPath directly.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // iOS
            filepath = Application.dataPath + "/../../Documents/" + p;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            // windows
            filepath = Application.dataPath + "/" + p;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // android
            filepath = Application.persistentDataPath + "/" + p;
        }
		
		// A missing file returns silently, with no connection and no error.
		if( !File.Exists(filepath) )
			return ;
		
        ConnectDB(filepath);
	}
	
    /// <summary>
    /// Opens the connection immediately; ConnectDB is only reached after OpenDB has confirmed the
    /// file exists.
    /// </summary>
    private void ConnectDB(string filepath)
    {
        connection = "URI=file:" + filepath;
        dbcon = new Mono.Data.Sqlite.SqliteConnection(connection);
        dbcon.Open();
    }
	
	/// <summary>
	/// Disposes the command before closing the connection and nulls both, so a second call does
	/// nothing. The reader is only dropped, not closed; every query method in this class closes its
	/// reader itself.
	/// </summary>
	public void CloseDB()
	{
        reader = null;

        if (dbcmd != null)
        {
            dbcmd.Dispose();
            dbcmd = null;
        }
	
        if (dbcon != null)
        {
            dbcon.Close();
            dbcon = null;
        }
	}
	
	/// <summary>
	/// Runs any SQL through ExecuteReader, for UPDATE statements as well as SELECTs, and keeps the
	/// command in dbcmd. The caller owns the returned reader and must Close it, as every caller
	/// here does.
	/// </summary>
	public IDataReader BasicQuery(string query)
	{
		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;
        
		reader = dbcmd.ExecuteReader();
		return reader;
	}
	
	private IDataReader ParamQuery(string query, params object[] values)
	{
		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;
		for( int i = 0; i < values.Length; i++ )
		{
			IDbDataParameter param = dbcmd.CreateParameter();
			param.ParameterName = "@p" + i.ToString();
			param.Value = values[i];
			dbcmd.Parameters.Add(param);
		}
        
		reader = dbcmd.ExecuteReader();
		return reader;
	}
	
	/// <summary>
	/// 버블 데이터 파싱.
	/// </summary>
	public void SetBubbleData(int nAtt,int nSBubble)
	{
		// Appends one "attribute.bubble;" entry to the pending buffer. Calls with (3,1) and then
		// (0,2) leave "3.1;0.2;". The buffer keeps growing until UpdateGameData or
		// UpdateStageClearData empties it.
		m_strSaveBubbleData += nAtt.ToString() + "." + nSBubble.ToString() + ";";
	}
	
	/// <summary>
	/// Serializes the current dungeon state into one JSON object and routes it to the files, the
	/// table or both. isClearStage empties the three enemy arrays, and sGameState decides whether
	/// an in-battle save also reaches the table. The enemy arrays pair GetListEnemy and
	/// GetListEnemyOBJ by index, so both lists must be in the same order and the object list at
	/// least as long.
	/// </summary>
	public void SaveBubbleData(int nStageNB, bool bFeverMode, int m_nFeverAtt, int nRune, int nGold, string sGameState, int nTutoStep, bool isClearStage)
	{
		string strBubbleData = string.Empty ;
		// Drops the trailing separator: "3.1;0.2;" becomes "3.1;0.2". That makes the entry count
		// equal the split count that CheckBubbleData tests; an empty buffer stays empty.
		if( m_strSaveBubbleData.Length > 0 )
			strBubbleData = m_strSaveBubbleData.Substring(0,m_strSaveBubbleData.Length-1) ;

		StringBuilder strjson = new StringBuilder();
		// Every value is written as a quoted string, which is why the loader converts each one
		// back with CMFunction or float.Parse. GameCD is taken from ResultCode so that
		// CheckGameData can reject a snapshot belonging to a different battle.
		strjson.AppendFormat("{{\"GameCD\":\"{0}\",\"GameState\":\"{1}\",\"StageNB\":\"{2}\",",ResultDataManager.instance.ResultCode,sGameState, nStageNB.ToString());
		// FeverMode is stored as "1" or "0"; the loader treats any value above 0 as true.
		if( bFeverMode ) strjson.Append("\"FeverMode\":\"1\",");
		else strjson.Append("\"FeverMode\":\"0\",");
		strjson.AppendFormat("\"FeverAtt\":\"{0}\",\"GetRune\":\"{1}\",\"GetGold\":\"{2}\",",m_nFeverAtt.ToString(), nRune.ToString(), nGold.ToString());
		// The AT14 and AT17 keys are written in both branches, so the snapshot always contains
		// them; off means zeros.
		if( mg_dungeon.instance.m_bAT14TurnPass )
			strjson.AppendFormat("\"AT14TurnPass\":\"1\",\"AT14TurnPassVal\":\"{0}\",",mg_dungeon.instance.m_fAT14TurnPassVal.ToString());		
		else strjson.Append("\"AT14TurnPass\":\"0\",\"AT14TurnPassVal\":\"0\",");	
		if( mg_dungeon.instance.m_bAT17TurnAtt )
			strjson.AppendFormat("\"AT17TurnAtt\":\"1\",\"AT17TurnAttOpt\":\"{0}\",\"AT17TurnAttVal\":\"{1}\",",mg_dungeon.instance.m_nAT17TurnAttOpt.ToString(),mg_dungeon.instance.m_fAT17TurnAttVal.ToString());		
		else strjson.Append("\"AT17TurnAtt\":\"0\",\"AT17TurnAttOpt\":\"0\",\"AT17TurnAttVal\":\"0\",");	
		// Each enemy entry stores its list index, turn, HP and world position; the index is what
		// ties debuff entries back to an enemy on load.
		strjson.Append("\"Enemy_data\":[");
		List<HeroClass> enemylist= mg_dungeon.instance.GetListEnemy();
		List<EnemyControl> enemyObjlist = mg_dungeon.instance.GetListEnemyOBJ();
		if (!isClearStage)
		{
			for (int i=0; i<enemylist.Count; i++)
			{
				strjson.AppendFormat("{{\"EnemyIndex\":\"{0}\",\"EnemyCurrentTurn\":\"{1}\",\"EnemyCurrentHP\":\"{2}\",",i.ToString(), enemylist[i].m_nEnemyCurrentATKTurn.ToString(), enemylist[i].m_nCurrentEnemyHP.ToString());
				strjson.AppendFormat("\"EnemyPosX\":\"{0}\",\"EnemyPosY\":\"{1}\",\"EnemyPosZ\":\"{2}\"}}",enemyObjlist[i].transform.position.x.ToString(),enemyObjlist[i].transform.position.y.ToString(),enemyObjlist[i].transform.position.z.ToString());
				// A comma goes between elements only, none after the last, so the array stays
				// valid JSON; with one enemy no comma is written.
				if( i < enemylist.Count-1 )
					strjson.Append(",");
			}
		}
		
		strjson.Append("],");
		strjson.Append("\"Enemy_Debuffdata\":[");
		// strDunff collects elements that each end in a comma. The final comma is cut off before
		// the text is appended, and the builder is cleared and reused for the skill and buff
		// arrays further down.
		StringBuilder strDunff = new StringBuilder();
		if (!isClearStage)
		{
			for (int i =0; i<enemylist.Count; i++)
			{
				// Debuffs of enemies with HP 0 or less are not saved, so a restored snapshot
				// carries debuffs only for living enemies.
				if (enemylist[i].m_nCurrentEnemyHP>0)
				{
					for (int ii=0; ii<enemyObjlist[i].m_EnemyDebuffList.Count; ii++)
					{
						strDunff.AppendFormat("{{\"EnemyIndex\":\"{0}\",\"MyHeroSQ\":\"{1}\",\"BuffDebuffTurn\":\"{2}\"}},",i.ToString(),enemyObjlist[i].m_EnemyDebuffList[ii].m_classHero.m_nMyHeroSQ.ToString(),enemyObjlist[i].m_EnemyDebuffList[ii].m_nBuffDebuffTurn.ToString());
					}
				}
			}		
			// With no living debuffed enemy nothing is appended and the array stays empty, "[]".
			if (strDunff.Length>0)
			{
				string str = strDunff.ToString();
				strjson.Append(str.Substring(0,str.Length-1)); 
			}
		}
		
		strjson.Append("],");
		// Health is cast to int, which truncates: 57.8 is saved as 57.
		int nPlayerHP = (int)mg_dungeon.instance.PlayerArea.fCurrentHealth;
		strjson.AppendFormat("\"PlayerHP\":\"{0}\",",nPlayerHP.ToString());
		strjson.Append("\"Player_SkillInfo\":[");
		List<HeroClass> m_HeroClassList = PartyManager.instance.GetPartyList();
		// Clears the debuff text so it does not leak into the skill array.
		strDunff.Remove(0,strDunff.Length);
		for (int i =0; i<m_HeroClassList.Count; i++)
		{
			// Slots whose MyHeroSQ is 0 are skipped. SetBattleSetting sets that value for empty
			// party slots, so only filled slots store a skill turn.
			if (m_HeroClassList[i].m_nMyHeroSQ!=0) 
				strDunff.AppendFormat("{{\"MyHeroSQ\":\"{0}\",\"SkillTurn\":\"{1}\"}},",m_HeroClassList[i].m_nMyHeroSQ.ToString(),m_HeroClassList[i].m_nCurrentSkillTurn.ToString());
			
		}
		if (strDunff.Length>0)
		{
			string str = strDunff.ToString();
			strjson.Append(str.Substring(0,str.Length-1)); 
		}
			
		strjson.Append("],");
		strjson.Append("\"Player_Buffdata\":[");
		// Cleared again before the player buff array is built in the same way.
		strDunff.Remove(0,strDunff.Length);
		for (int i =0; i<mg_dungeon.instance.m_PlayerBuffList.Count; i++)
		{
			strDunff.AppendFormat("{{\"MyHeroSQ\":\"{0}\",\"BuffDebuffTurn\":\"{1}\"}},",mg_dungeon.instance.m_PlayerBuffList[i].m_classHero.m_nMyHeroSQ.ToString(),mg_dungeon.instance.m_PlayerBuffList[i].m_nBuffDebuffTurn.ToString());
		}
		if (strDunff.Length>0)
		{
			string str = strDunff.ToString();
			strjson.Append(str.Substring(0,str.Length-1)); 
		}
		strjson.Append("],");
		// TutoStep is the last key and closes the top-level object.
		strjson.AppendFormat("\"TutoStep\":\"{0}\"}}" , nTutoStep.ToString());
				
		string sData = strjson.ToString() ;
		// Routing: an unfinished stage always rewrites both files, and also writes the table when
		// sGameState is not "ING". A cleared stage writes only the table and leaves the files as
		// they were. Both update methods empty the bubble buffer afterwards.
		if( !isClearStage )
		{
			UpdateGameData( strBubbleData, sData );

			if( sGameState != "ING" )
			{
				UpdateStageClearData( strBubbleData, sData );
				
			}
		}
		else
		{
			UpdateStageClearData( strBubbleData, sData );
		}
	}
	
	/// <summary>
	/// Parses a game snapshot into m_GameData and reports whether it is usable. It fails on a
	/// GameCD that differs from the current ResultCode, or on any exception from the parser, a
	/// missing key or a bad number. Fields assigned before a failure keep their new values.
	/// </summary>
	private bool CheckGameData( string sData )
	{
		try
		{
			JsonData jsonGameObjects = JsonMapper.ToObject(sData);
			
			// Compared after Trim against the ResultCode that SetBattleSetting loads from bt_uuid,
			// so LoadBattleData must run SetBattleSetting before this check.
			if( (jsonGameObjects["GameCD"].ToString().Trim()) != ResultDataManager.instance.ResultCode )
				return false;
			
			m_GameData.m_strGameState		= jsonGameObjects["GameState"].ToString().Trim();
			m_GameData.m_nStageNB			= CMFunction.GetJsonStringToInt(jsonGameObjects["StageNB"].ToString().Trim());
			int nFeverMode					= CMFunction.GetJsonStringToInt(jsonGameObjects["FeverMode"].ToString().Trim());
			
			if( nFeverMode > 0 )	m_GameData.m_bFeverMode = true;
			else					m_GameData.m_bFeverMode = false;
			
			m_GameData.m_nFeverAtt			= CMFunction.GetJsonStringToInt(jsonGameObjects["FeverAtt"].ToString().Trim());
			m_GameData.m_nGetRune			= CMFunction.GetJsonStringToInt(jsonGameObjects["GetRune"].ToString().Trim());
			m_GameData.m_nGetGold			= CMFunction.GetJsonStringToInt(jsonGameObjects["GetGold"].ToString().Trim());
			m_GameData.m_nTutoStep			= CMFunction.GetJsonStringToInt(jsonGameObjects["TutoStep"].ToString().Trim());
			
			// The AT14 and AT17 keys sit in their own try, so a missing key or a bad float here is
			// ignored and the enemy, buff and skill lists still load. A field not reached keeps
			// its earlier value.
			try
			{
				int nAT14TurnPass				= CMFunction.GetJsonStringToInt(jsonGameObjects["AT14TurnPass"].ToString().Trim());
				if( nAT14TurnPass > 0 )
				{
					m_GameData.m_bAT14TurnPass 		= true;
					m_GameData.m_fAT14TurnPassVal 	= float.Parse(jsonGameObjects["AT14TurnPassVal"].ToString().Trim());
				}
				else
				{
					m_GameData.m_bAT14TurnPass 		= false;
					m_GameData.m_fAT14TurnPassVal 	= 0 ;
				}
				int nAT17TurnAtt					= CMFunction.GetJsonStringToInt(jsonGameObjects["AT17TurnAtt"].ToString().Trim());
				if( nAT17TurnAtt > 0 )
				{
					m_GameData.m_bAT17TurnAtt 		= true;
					m_GameData.m_nAT17TurnAttOpt 	= CMFunction.GetJsonStringToInt(jsonGameObjects["AT17TurnAttOpt"].ToString().Trim());
					m_GameData.m_fAT17TurnAttVal 	= float.Parse(jsonGameObjects["AT17TurnAttVal"].ToString().Trim());
				}
				else
				{
					m_GameData.m_bAT17TurnAtt 		= false;
					m_GameData.m_nAT17TurnAttOpt 	= 0 ;
					m_GameData.m_fAT17TurnAttVal 	= 0 ;
				}
			}catch
			{}
			
			// Each list is replaced by a new instance rather than cleared, so a failed parse
			// further down leaves a fresh, partly filled list.
			m_GameData.m_EnemyInfo = new List<EnemyInfo>();
			
			for( int i = 0; i < jsonGameObjects["Enemy_data"].Count; i++ )
			{
				EnemyInfo enemyInfo					= new EnemyInfo();
				enemyInfo.m_nEnemyIndex				= CMFunction.GetJsonStringToInt(jsonGameObjects["Enemy_data"][i]["EnemyIndex"].ToString().Trim());
				enemyInfo.m_nEnemyCurrentTurn		= CMFunction.GetJsonStringToInt(jsonGameObjects["Enemy_data"][i]["EnemyCurrentTurn"].ToString().Trim());
				enemyInfo.m_nEnemyCurrentHP			= CMFunction.GetJsonStringToInt(jsonGameObjects["Enemy_data"][i]["EnemyCurrentHP"].ToString().Trim());
				enemyInfo.m_fEnemyPosX				= float.Parse(jsonGameObjects["Enemy_data"][i]["EnemyPosX"].ToString().Trim());
				enemyInfo.m_fEnemyPosY				= float.Parse(jsonGameObjects["Enemy_data"][i]["EnemyPosY"].ToString().Trim());
				enemyInfo.m_fEnemyPosZ				= float.Parse(jsonGameObjects["Enemy_data"][i]["EnemyPosZ"].ToString().Trim());
				m_GameData.m_EnemyInfo.Add(enemyInfo);
			}
			
			m_GameData.m_EnemyDebuffInfo = new List<EnemyDebuffList>();
			for( int i = 0; i < jsonGameObjects["Enemy_Debuffdata"].Count; i++ )
			{
				EnemyDebuffList enemyDebuffInfo				= new EnemyDebuffList();
				enemyDebuffInfo.m_nEnemyIndex				= CMFunction.GetJsonStringToInt(jsonGameObjects["Enemy_Debuffdata"][i]["EnemyIndex"].ToString().Trim());
				// Hero references are read as long here, while the party loader reads the same
				// kind of value as int.
				enemyDebuffInfo.m_nMyHeroSQ					= CMFunction.GetJsonStringToLong(jsonGameObjects["Enemy_Debuffdata"][i]["MyHeroSQ"].ToString().Trim());
				enemyDebuffInfo.m_nDotTurn					= CMFunction.GetJsonStringToInt(jsonGameObjects["Enemy_Debuffdata"][i]["BuffDebuffTurn"].ToString().Trim());
				m_GameData.m_EnemyDebuffInfo.Add(enemyDebuffInfo);
			}
			
			m_GameData.m_nPlayerHP							= CMFunction.GetJsonStringToInt(jsonGameObjects["PlayerHP"].ToString().Trim());
			m_GameData.m_PartySkillInfo						= new List<PartySkillInfo>();
			for( int i = 0; i < jsonGameObjects["Player_SkillInfo"].Count; i++ )
			{
				PartySkillInfo sKillInfo						= new PartySkillInfo();
				sKillInfo.m_nMyHeroSQ							= CMFunction.GetJsonStringToLong(jsonGameObjects["Player_SkillInfo"][i]["MyHeroSQ"].ToString().Trim());
				sKillInfo.m_nCurrentSkillTurn					= CMFunction.GetJsonStringToInt(jsonGameObjects["Player_SkillInfo"][i]["SkillTurn"].ToString().Trim());
				m_GameData.m_PartySkillInfo.Add(sKillInfo);
			}
			
			m_GameData.m_PlayerBuffInfo	= new List<EnemyDebuffList>();
			for( int i = 0; i < jsonGameObjects["Player_Buffdata"].Count; i++ )
			{
				EnemyDebuffList enemyBuffInfo				= new EnemyDebuffList();
				enemyBuffInfo.m_nMyHeroSQ					= CMFunction.GetJsonStringToLong(jsonGameObjects["Player_Buffdata"][i]["MyHeroSQ"].ToString().Trim());
				enemyBuffInfo.m_nDotTurn					= CMFunction.GetJsonStringToInt(jsonGameObjects["Player_Buffdata"][i]["BuffDebuffTurn"].ToString().Trim());
				m_GameData.m_PlayerBuffInfo.Add(enemyBuffInfo);
			}
		}
		catch
		{
			return false ;
		}
		
		return true ;
	}
	
	/// <summary>
	/// Accepts a bubble snapshot only when splitting on ';' yields exactly 30 entries, unless the
	/// state last parsed by CheckGameData is "OVR", which accepts anything. The check therefore
	/// depends on CheckGameData having run first. An empty string splits into one entry and fails
	/// outside "OVR".
	/// </summary>
	private bool CheckBubbleData( string sData )
	{
		string[] valueStrings		= sData.Split(';');
				
		if( m_GameData.m_strGameState != "OVR" )
			if( 30 != valueStrings.Length )
				return false;
		
		return true ;
	}
	
	/// <summary>
	/// Restores the in-battle snapshots, game data first and then bubble data, preferring the files
	/// and falling back to the table copies that LoadBattleData has already decoded. Any failure
	/// that has no fallback sets m_bNoGameData.
	/// </summary>
	private void LoadGameData()
	{
		// 게임정보
		string filepath = string.Empty ;
        // Same platform-to-folder mapping as OpenDB, pointing at GameData.txt.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // iOS
			filepath = Application.dataPath + "/../../Documents/GameData.txt";
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            // windows
			filepath = Application.dataPath + "/GameData.txt";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // android
			filepath = Application.persistentDataPath + "/GameData.txt" ;
        }
		
		// On platforms other than iOS, Windows and Android the path is empty, so File.Exists fails
		// and this is treated as no game data.
		if( !File.Exists(filepath) )
		{// 게임정보가 없으면 끄읏
			m_bNoGameData = true ;
		}
		else
		{
			// The file holds Base64 text written by UpdateGameData, and it is decoded before
			// parsing.
			StreamReader sr = new StreamReader(filepath, Encoding.Default, true);
			m_strUseGameData = GameManager.instance.Base64Decoding(sr.ReadToEnd().ToString().Trim());
			sr.Close();
			// If the file copy fails, the table copy is tried. When it passes, it replaces the
			// file text and m_bNextStage records that the fallback was used.
			if( !CheckGameData(m_strUseGameData) )
			{
				if( !CheckGameData( m_strUseGameDataDB ) )
					m_bNoGameData = true ;
				else
				{
					m_strUseGameData 	= m_strUseGameDataDB ;
					m_bNextStage 		= true ;
				}
			}
		}
		// 버블정보
		string filepath2 = string.Empty ;
        // Same mapping again for BubbleData.txt.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // iOS
			filepath2 = Application.dataPath + "/../../Documents/BubbleData.txt";
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            // windows
			filepath2 = Application.dataPath + "/BubbleData.txt";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // android
			filepath2 = Application.persistentDataPath + "/BubbleData.txt" ;
        }
		
		// A missing bubble file marks the save unusable even when the game data was valid.
		if( !File.Exists(filepath2) )
		{// 버블정보가 없으면 끄읏
			m_bNoGameData = true ;
		}
		else
		{
			StreamReader sr = new StreamReader(filepath2, Encoding.Default, true);
			m_strUseBubbleData = GameManager.instance.Base64Decoding(sr.ReadToEnd().ToString().Trim());
			sr.Close();
			
			// The bubble check is skipped once game data has failed, since the save is already
			// unusable. m_strUseBubbleData still holds the decoded file text in that case.
			if( !m_bNoGameData )
			{
				// CheckBubbleData reads m_GameData.m_strGameState, which at this point comes from
				// whichever game copy was parsed last above.
				if( !CheckBubbleData(m_strUseBubbleData) )
				{
					if( !CheckBubbleData(m_strUseBubbleDataDB) )
						m_bNoGameData = true ;
					else
						m_strUseBubbleData = m_strUseBubbleDataDB ;
				}
			}
		}
	}
	
	/// <summary>
	/// Writes both snapshots, Base64-encoded, into the table through bound parameters. The UPDATE
	/// has no WHERE clause, so it sets these columns on every row of TBMB_SAVEDATA. It then empties
	/// the pending bubble buffer.
	/// </summary>
	private void UpdateStageClearData(string sBubbleData, string strGameData)
	{
		string strBubbleData = GameManager.instance.Base64Incoding( sBubbleData );
		string strPartyData = GameManager.instance.Base64Incoding( strGameData );
		string query = "UPDATE TBMB_SAVEDATA SET BUBBLE_DATA=@p0, GAME_DATA=@p1";
		Debug.Log("Query : " + query);		
		Debug.Log("UpdateStageClearData Update -> db connect");
		IDataReader reader = ParamQuery(query, strBubbleData, strPartyData);
		// The reader must be closed before the next command runs on the same connection.
		reader.Close();
		m_strSaveBubbleData = string.Empty ;
	}
	
	/// <summary>
	/// Overwrites BubbleData.txt and GameData.txt with the Base64 forms of the two strings and then
	/// empties the pending bubble buffer. Outside iOS, Windows and Android the path is empty and
	/// the FileStream constructor throws before anything is written.
	/// </summary>
	private void UpdateGameData(string sBubbleData, string strGameData)
	{
		// 버블정보
		string filepath = string.Empty ;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // iOS
			filepath = Application.dataPath + "/../../Documents/BubbleData.txt";
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            // windows
			filepath = Application.dataPath + "/BubbleData.txt";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // android
			filepath = Application.persistentDataPath + "/BubbleData.txt";
        }
		
		// FileMode.Create truncates an existing file, so each save fully replaces the previous
		// snapshot.
		FileStream fileStream = new FileStream(filepath, FileMode.Create, FileAccess.Write);
		StreamWriter sw = new StreamWriter(fileStream, Encoding.UTF8);
		string 		 strBubbleData = GameManager.instance.Base64Incoding( sBubbleData );
		sw.Write( strBubbleData );
		sw.Flush();
		// Closing the writer also closes the underlying FileStream.
		sw.Close();
		// 게임정보
		string filepath2 = string.Empty ;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // iOS
			filepath2 = Application.dataPath + "/../../Documents/GameData.txt";
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            // windows
			filepath2 = Application.dataPath + "/GameData.txt";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // android
			filepath2 = Application.persistentDataPath + "/GameData.txt";
        }
		// Same pattern for the game snapshot: the old file is truncated and replaced in full.
		FileStream fileStream2 = new FileStream(filepath2, FileMode.Create, FileAccess.Write);
		StreamWriter sw2 = new StreamWriter(fileStream2, Encoding.UTF8);
		string 		 strGameDataSave = GameManager.instance.Base64Incoding( strGameData );
		sw2.Write( strGameDataSave );
		sw2.Flush();
		sw2.Close();
		m_strSaveBubbleData = string.Empty ;
	}
		
	/// <summary>
	/// Captures the party's current hero stats as JSON and stores them, with the battle string from
	/// the caller, in the table. It first replaces both snapshot files with the encoded empty
	/// string, so any earlier in-battle snapshot is discarded when a new battle is saved.
	/// </summary>
	public void SaveBattleData(string battledata)
	{
		List<HeroClass> partylist = PartyManager.instance.GetPartyList();
		m_strBattleData = battledata ;
		
		StringBuilder strjson = new StringBuilder();
		strjson.Append("{\"party_data\":[");
		
		// The counter lets the loop add a comma after every hero except the last. For three heroes
		// the commas follow entries 0 and 1 only.
		int i = 0 ;
		foreach( HeroClass classHero in partylist )
		{
			// The key names here must match those read by SetPartySetting, which reads them back
			// by the same slot order.
			strjson.AppendFormat("{{\"MyHeroSQ\":\"{0}\",\"HeroSQ\":\"{1}\",\"HeroID\":\"{2}\",\"LV\":\"{3}\",\"AddHP\":\"{4}\","
				,classHero.m_nMyHeroSQ.ToString()
				,classHero.m_nHeroSQ.ToString()
				,classHero.m_sHeroID
				,classHero.m_nLV.ToString()
				,classHero.m_nAddHP.ToString() );
			strjson.AppendFormat("\"AddATK\":\"{0}\",\"AddRecup\":\"{1}\",\"SkillLV\":\"{2}\",\"HeroNameSQ\":\"{3}\",\"Att\":\"{4}\","
				,classHero.m_nAddATK.ToString()
				,classHero.m_nAddRecup.ToString()
				,classHero.m_nSkillLV.ToString()
				,classHero.m_nHeroNameSQ.ToString()
				,classHero.m_sAtt );
			strjson.AppendFormat("\"ClassLV\":\"{0}\",\"TribeType\":\"{1}\",\"TendencyType\":\"{2}\",\"ContentSQ\":\"{3}\",\"SkillIndex\":\"{4}\","
				,classHero.m_nClassLV.ToString()
				,classHero.m_sTribeType
				,classHero.m_sTendencyType
				,classHero.m_nContentSQ.ToString()
				,classHero.m_nSkillIndex.ToString() );
			strjson.AppendFormat("\"LeaderSkillIndex\":\"{0}\",\"HP\":\"{1}\",\"ATK\":\"{2}\",\"Recup\":\"{3}\",\"DEF\":\"{4}\","
				,classHero.m_nLeaderSkillIndex.ToString()
				,classHero.m_nHP.ToString()
				,classHero.m_nATK.ToString()
				,classHero.m_nRecup.ToString()
				,classHero.m_nDEF.ToString() );
			strjson.AppendFormat("\"HelpCount\":\"{0}\",\"FriendType\":\"{1}\",\"FriendName\":\"{2}\",\"UserLevel\":\"{3}\",\"MemCD\":\"{4}\"}}"
				,classHero.m_nHelpCount.ToString()
				,classHero.m_sFriendType
				,classHero.m_sFriendName
				,classHero.m_nUserLevel.ToString()
				,classHero.m_sMemCD );	
			
			if( i < partylist.Count-1 )
				strjson.Append(",");
			
			i++ ;
		}
		
		strjson.Append("]}");
		
		// Files are cleared before the table row is marked 'Y', so a resume never pairs the new
		// battle with an old file snapshot.
		UpdateGameData(string.Empty, string.Empty);
		UpdateBattleData(strjson.ToString());
	}
	
	/// <summary>
	/// Encodes the party JSON and the stored battle string and sets STATE to 'Y'. LoadSaveState
	/// reads that flag to decide whether a battle can be resumed. The mission and quest numbers
	/// come from UIManager and are restored into it by LoadBattleData.
	/// </summary>
	private void UpdateBattleData(string strParty)
	{
		string strPartyData = GameManager.instance.Base64Incoding( strParty );
		string strBattleData = GameManager.instance.Base64Incoding( m_strBattleData );
		
		string query = "UPDATE TBMB_SAVEDATA SET STATE='Y', MIS_SQ=@p0, QST_SQ=@p1, PARTY_DATA=@p2, BATTLE_DATA=@p3";
		Debug.Log("Query : " + query);		
		Debug.Log("UpdateBattleData Update -> db connect");
		IDataReader reader = ParamQuery(query
									,UIManager.instance.m_nSelectMissionNum
									,UIManager.instance.m_nSelectQuestNum
									,strPartyData
									,strBattleData);
		reader.Close();
	}
	
	/// <summary>
	/// Marks the saved battle as finished. STATE 'N' makes LoadSaveState report false, and the
	/// in-memory flag is cleared right away.
	/// </summary>
	public void UpdateGameEnd()
	{
		m_bLoadGame = false ;
		string query = "UPDATE TBMB_SAVEDATA SET STATE='N'";
		Debug.Log("Query : " + query);		
		Debug.Log("UpdateGameEnd Update -> db connect");
		IDataReader reader = BasicQuery(query);
		reader.Close();
	}
	
	/// <summary>
	/// Reads STATE from the first row. Only the trimmed value "Y" means a resumable battle. If the
	/// table has no rows, m_bLoadGame keeps whatever value it had.
	/// </summary>
	public bool LoadSaveState()
	{
		string query = "SELECT STATE FROM TBMB_SAVEDATA";
		IDataReader reader = BasicQuery(query);
		if(reader.Read())
		{
			string state = reader.GetString(0).ToString().Trim();
			if( state == "Y" )
				m_bLoadGame = true ;
			else m_bLoadGame = false ;
		}
		
		Debug.Log("Success LoadSaveState!");
		reader.Close();
		return m_bLoadGame;
	}
	
	/// <summary>
	/// Restores a saved battle and returns true on failure. It reads the first row, decodes four
	/// Base64 columns, applies party and battle data and then runs LoadGameData. The mission and
	/// quest lists are fetched only when parsing succeeded. With no row, the string fields keep
	/// their previous values.
	/// </summary>
	public bool LoadBattleData()
	{
		m_bWrongData = false ;
		
		string query = "SELECT MIS_SQ, QST_SQ, PARTY_DATA, BATTLE_DATA, BUBBLE_DATA, GAME_DATA FROM TBMB_SAVEDATA";
		IDataReader reader = BasicQuery(query);
		if(reader.Read())
		{
			// Columns are read by position, so their order must match the SELECT list above.
			UIManager.instance.m_nSelectMissionNum 	= reader.GetInt32(0);
			UIManager.instance.m_nSelectQuestNum 	= reader.GetInt32(1);
			m_strPartyData  						= GameManager.instance.Base64Decoding(reader.GetString(2).ToString().Trim());
			m_strBattleData  						= GameManager.instance.Base64Decoding(reader.GetString(3).ToString().Trim());
			m_strUseBubbleDataDB					= GameManager.instance.Base64Decoding(reader.GetString(4).ToString().Trim());
			m_strUseGameDataDB						= GameManager.instance.Base64Decoding(reader.GetString(5).ToString().Trim());
			Debug.Log( "m_strUseGameDataDB" + m_strUseGameDataDB);
		}
		
		Debug.Log("Success LoadBattleData!");
		reader.Close();
		
		// Order matters. SetBattleSetting reads the skill indexes that SetPartySetting has just
		// restored, and may overwrite tutorial slots. LoadGameData needs both the table copies
		// decoded here and the ResultCode set by SetBattleSetting.
		SetPartySetting();
		SetBattleSetting();
		LoadGameData();
		
		if (!m_bWrongData)
		{
			dbAccess dm = dbAccess.instance;
			dm.GetMyMissionList();
			dm.GetMyQuestList(UIManager.instance.m_nSelectMissionNum);	
		}
		return m_bWrongData;
	}
	
	/// <summary>
	/// Copies saved hero fields onto the existing party list entries in place, pairing list slot i
	/// with party_data element i. A shorter array, a missing key or a bad number throws, the catch
	/// sets m_bWrongData, and slots already updated keep their new values.
	/// </summary>
	private void SetPartySetting()
	{
		try
		{		
			JsonData jsonPartyDatas 	= JsonMapper.ToObject(m_strPartyData);
			List<HeroClass> partylist 	= PartyManager.instance.GetPartyList();
			
			for( int i = 0; i < partylist.Count; i++ )
			{
				partylist[i].m_nMyHeroSQ                   	= CMFunction.GetJsonStringToInt(jsonPartyDatas["party_data"][i]["MyHeroSQ"].ToString().Trim()) ;
                partylist[i].m_nHeroSQ                   	= CMFunction.GetJsonStringToInt(jsonPartyDatas["party_data"][i]["HeroSQ"].ToString().Trim()) ;
                // String fields are copied as text and trimmed; numeric ones go through
                // CMFunction.GetJsonStringToInt.
                partylist[i].m_sHeroID                   	= jsonPartyDatas["party_data"][i]["HeroID"].ToString().Trim() ;
                partylist[i].m_nLV                          = CMFunction.GetJsonStringToInt(jsonPartyDatas["party_data"][i]["LV"].ToString().Trim()) ;
                partylist[i].m_nAddHP                       = CMFunction.GetJsonStringToInt(jsonPartyDatas["party_data"][i]["AddHP"].ToString().Trim()) ;
                partylist[i].m_nAddATK                      = CMFunction.GetJsonStringToInt(jsonPartyDatas["party_data"][i]["AddATK"].ToString().Trim()) ;
                partylist[i].m_nAddRecup                    = CMFunction.GetJsonStringToInt(jsonPartyDatas["party_data"][i]["AddRecup"].ToString().Trim()) ;
                partylist[i].m_nSkillLV                     = CMFunction.GetJsonStringToInt(jsonPartyDatas["party_data"][i]["SkillLV"].ToString().Trim()) ;
                partylist[i].m_nHeroNameSQ                  = CMFunction.GetJsonStringToInt(jsonPartyDatas["party_data"][i]["HeroNameSQ"].ToString().Trim()) ;
                partylist[i].m_sAtt                         = jsonPartyDatas["party_data"][i]["Att"].ToString().Trim() ;
                partylist[i].m_nClassLV                     = CMFunction.GetJsonStringToInt(jsonPartyDatas["party_data"][i]["ClassLV"].ToString().Trim()) ;
                partylist[i].m_sTribeType                   = jsonPartyDatas["party_data"][i]["TribeType"].ToString().Trim() ;
                partylist[i].m_sTendencyType                = jsonPartyDatas["party_data"][i]["TendencyType"].ToString().Trim() ;
                partylist[i].m_nContentSQ                   = CMFunction.GetJsonStringToInt(jsonPartyDatas["party_data"][i]["ContentSQ"].ToString().Trim()) ;
                partylist[i].m_nSkillIndex                  = CMFunction.GetJsonStringToInt(jsonPartyDatas["party_data"][i]["SkillIndex"].ToString().Trim()) ;
                partylist[i].m_nLeaderSkillIndex            = CMFunction.GetJsonStringToInt(jsonPartyDatas["party_data"][i]["LeaderSkillIndex"].ToString().Trim()) ;
                partylist[i].m_nHP                          = CMFunction.GetJsonStringToInt(jsonPartyDatas["party_data"][i]["HP"].ToString().Trim()) ;
                partylist[i].m_nATK                         = CMFunction.GetJsonStringToInt(jsonPartyDatas["party_data"][i]["ATK"].ToString().Trim()) ;
                partylist[i].m_nRecup                       = CMFunction.GetJsonStringToInt(jsonPartyDatas["party_data"][i]["Recup"].ToString().Trim()) ;
                partylist[i].m_nDEF                         = CMFunction.GetJsonStringToInt(jsonPartyDatas["party_data"][i]["DEF"].ToString().Trim()) ;
                partylist[i].m_nHelpCount                   = CMFunction.GetJsonStringToInt(jsonPartyDatas["party_data"][i]["HelpCount"].ToString().Trim()) ;
                partylist[i].m_sFriendType                  = jsonPartyDatas["party_data"][i]["FriendType"].ToString().Trim() ;
                partylist[i].m_sFriendName                  = jsonPartyDatas["party_data"][i]["FriendName"].ToString().Trim() ;
                partylist[i].m_nUserLevel                   = CMFunction.GetJsonStringToInt(jsonPartyDatas["party_data"][i]["UserLevel"].ToString().Trim()) ;
                partylist[i].m_sMemCD                       = jsonPartyDatas["party_data"][i]["MemCD"].ToString().Trim() ;
			}
		}
		catch
		{
			m_bWrongData = true ;
		}
	}
	
	/// <summary>
	/// Applies the stored battle response to the game managers only when its "result" value is "1";
	/// any other value changes nothing and flags no error. bt_uuid becomes
	/// ResultDataManager.ResultCode, the value SaveBubbleData writes as GameCD. Any exception sets
	/// m_bWrongData and leaves the changes already made in place.
	/// </summary>
	private void SetBattleSetting()
	{
		try
		{
			// 배틀정보
			JsonData jsonBattleData 		= JsonMapper.ToObject(m_strBattleData);
			
			/// Mem Fighter Data ///
			List<HeroClass> partylist = PartyManager.instance.GetPartyList();
			
			if( string.Equals(jsonBattleData["result"].ToString(),"1" ) )
			{
                // In the tutorial quest, mission 1 quest 1 with the tutorial option "Y", the saved
                // party is replaced by a fixed roster. Slots 0 to 2 depend on the main character
                // number, 1 to 3, and any other number leaves them as loaded. The writes reach
                // index 5, so the party list needs at least six entries or the catch flags wrong
                // data.
                if (CMDefineData.OPT_Game_tuto == "Y" && UIManager.instance.m_nSelectMissionNum == 1
                    && UIManager.instance.m_nSelectQuestNum == 1)
                {
                    if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
                    {
                        partylist[0].m_nMyHeroSQ = 1;
                        partylist[0].m_nHeroSQ = 1;
                        partylist[0].m_sHeroID = "F_ceasar_01_T3";
                        partylist[0].m_nHeroNameSQ = 100000;
                        partylist[0].m_sAtt = "F";
                        partylist[0].m_nClassLV = 2;
                        partylist[0].m_nSkillIndex = 1;
                        partylist[0].m_nLeaderSkillIndex = 0;
                        partylist[0].m_nSkillLV = 1;
                        partylist[0].m_nHP = 65;
                        partylist[0].m_nATK = 42;
                        partylist[0].m_nRecup = 11;

                        partylist[1].m_nMyHeroSQ = 2;
                        partylist[1].m_nHeroSQ = 53;
                        partylist[1].m_sHeroID = "W_dongdong_01_T4";
                        partylist[1].m_nHeroNameSQ = 100052;
                        partylist[1].m_sAtt = "W";
                        partylist[1].m_nClassLV = 1;
                        partylist[1].m_nSkillIndex = 0;
                        partylist[1].m_nLeaderSkillIndex = 0;
                        partylist[1].m_nSkillLV = 0;
                        partylist[1].m_nHP = 71;
                        partylist[1].m_nATK = 36;
                        partylist[1].m_nRecup = 11;

                        partylist[2].m_nMyHeroSQ = 3;
                        partylist[2].m_nHeroSQ = 55;
                        partylist[2].m_sHeroID = "T_dongdong_01_T4";
                        partylist[2].m_nHeroNameSQ = 100054;
                        partylist[2].m_sAtt = "T";
                        partylist[2].m_nClassLV = 1;
                        partylist[2].m_nSkillIndex = 0;
                        partylist[2].m_nLeaderSkillIndex = 0;
                        partylist[2].m_nSkillLV = 0;
                        partylist[2].m_nHP = 71;
                        partylist[2].m_nATK = 36;
                        partylist[2].m_nRecup = 11;
                    }
                    else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
                    {
                        partylist[0].m_nMyHeroSQ = 1;
                        partylist[0].m_nHeroSQ = 11;
                        partylist[0].m_sHeroID = "W_william_01_T3";
                        partylist[0].m_nHeroNameSQ = 100010;
                        partylist[0].m_sAtt = "W";
                        partylist[0].m_nClassLV = 2;
                        partylist[0].m_nSkillIndex = 2;
                        partylist[0].m_nLeaderSkillIndex = 69;
                        partylist[0].m_nSkillLV = 1;
                        partylist[0].m_nHP = 62;
                        partylist[0].m_nATK = 42;
                        partylist[0].m_nRecup = 11;

                        partylist[1].m_nMyHeroSQ = 2;
                        partylist[1].m_nHeroSQ = 51;
                        partylist[1].m_sHeroID = "F_dongdong_01_T4";
                        partylist[1].m_nHeroNameSQ = 100050;
                        partylist[1].m_sAtt = "F";
                        partylist[1].m_nClassLV = 1;
                        partylist[1].m_nSkillIndex = 0;
                        partylist[1].m_nLeaderSkillIndex = 0;
                        partylist[1].m_nSkillLV = 0;
                        partylist[1].m_nHP = 39;
                        partylist[1].m_nATK = 42;
                        partylist[1].m_nRecup = 9;

                        partylist[2].m_nMyHeroSQ = 3;
                        partylist[2].m_nHeroSQ = 55;
                        partylist[2].m_sHeroID = "T_dongdong_01_T4";
                        partylist[2].m_nHeroNameSQ = 100054;
                        partylist[2].m_sAtt = "T";
                        partylist[2].m_nClassLV = 1;
                        partylist[2].m_nSkillIndex = 0;
                        partylist[2].m_nLeaderSkillIndex = 0;
                        partylist[2].m_nSkillLV = 0;
                        partylist[2].m_nHP = 71;
                        partylist[2].m_nATK = 36;
                        partylist[2].m_nRecup = 11;
                    }
                    else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
                    {
                        partylist[0].m_nMyHeroSQ = 1;
                        partylist[0].m_nHeroSQ = 178;
                        partylist[0].m_sHeroID = "T_robin_01_T4";
                        partylist[0].m_nHeroNameSQ = 100177;
                        partylist[0].m_sAtt = "T";
                        partylist[0].m_nClassLV = 2;
                        partylist[0].m_nSkillIndex = 3;
                        partylist[0].m_nLeaderSkillIndex = 0;
                        partylist[0].m_nSkillLV = 1;
                        partylist[0].m_nHP = 62;
                        partylist[0].m_nATK = 42;
                        partylist[0].m_nRecup = 11;

                        partylist[1].m_nMyHeroSQ = 2;
                        partylist[1].m_nHeroSQ = 51;
                        partylist[1].m_sHeroID = "F_dongdong_01_T4";
                        partylist[1].m_nHeroNameSQ = 100050;
                        partylist[1].m_sAtt = "F";
                        partylist[1].m_nClassLV = 1;
                        partylist[1].m_nSkillIndex = 0;
                        partylist[1].m_nLeaderSkillIndex = 0;
                        partylist[1].m_nSkillLV = 0;
                        partylist[1].m_nHP = 39;
                        partylist[1].m_nATK = 42;
                        partylist[1].m_nRecup = 9;

                        partylist[2].m_nMyHeroSQ = 3;
                        partylist[2].m_nHeroSQ = 53;
                        partylist[2].m_sHeroID = "W_dongdong_01_T4";
                        partylist[2].m_nHeroNameSQ = 100052;
                        partylist[2].m_sAtt = "W";
                        partylist[2].m_nClassLV = 1;
                        partylist[2].m_nSkillIndex = 0;
                        partylist[2].m_nLeaderSkillIndex = 0;
                        partylist[2].m_nSkillLV = 0;
                        partylist[2].m_nHP = 71;
                        partylist[2].m_nATK = 36;
                        partylist[2].m_nRecup = 11;
                    }

                    // Slots 3 to 5 get the same fixed heroes whatever the main character is.
                    partylist[3].m_nMyHeroSQ = 4;
                    partylist[3].m_nHeroSQ = 57;
                    partylist[3].m_sHeroID = "L_dongdong_01_T4";
                    partylist[3].m_nHeroNameSQ = 100056;
                    partylist[3].m_sAtt = "L";
                    partylist[3].m_nClassLV = 1;
                    partylist[3].m_nSkillIndex = 0;
                    partylist[3].m_nLeaderSkillIndex = 0;
                    partylist[3].m_nSkillLV = 0;
                    partylist[3].m_nHP = 93;
                    partylist[3].m_nATK = 93;
                    partylist[3].m_nRecup = 10;

                    partylist[4].m_nMyHeroSQ = 4;
                    partylist[4].m_nHeroSQ = 59;
                    partylist[4].m_sHeroID = "D_dongdong_01_T4";
                    partylist[4].m_nHeroNameSQ = 100058;
                    partylist[4].m_sAtt = "D";
                    partylist[4].m_nClassLV = 1;
                    partylist[4].m_nSkillIndex = 0;
                    partylist[4].m_nLeaderSkillIndex = 0;
                    partylist[4].m_nSkillLV = 0;
                    partylist[4].m_nHP = 41;
                    partylist[4].m_nATK = 43;
                    partylist[4].m_nRecup = 8;

                    partylist[5].m_nMyHeroSQ = 5;
                    partylist[5].m_nHeroSQ = 1;
                    partylist[5].m_sHeroID = "F_ceasar_01_T3";
                    partylist[5].m_nHeroNameSQ = 100000;
                    partylist[5].m_sAtt = "F";
                    partylist[5].m_nClassLV = 2;
                    partylist[5].m_nSkillIndex = 1;
                    partylist[5].m_nLeaderSkillIndex = 0;
                    partylist[5].m_nSkillLV = 1;
                    partylist[5].m_nHP = 65;
                    partylist[5].m_nATK = 42;
                    partylist[5].m_nRecup = 11;
                    // Only slot 5 takes the player's user code as its member code.
                    partylist[5].m_sMemCD = CMData.instance.mPlayerInfo.m_sUserCode;
                }
                else
                {
                    // Outside the tutorial, the leader slot's hero reference is matched against
                    // fighter_data entries by mhro_sq. The first match copies basic and leader
                    // skill settings onto the SkillClass objects that SkillManager returns for
                    // slot 0's skill indexes. An index of 0 or a null lookup skips that skill.
                    int ldr = CMFunction.GetJsonStringToInt(jsonBattleData["mem_data"]["slot_ld_mhro_sq"].ToString().Trim());
                    if (ldr != 0)
                    {
                        for (int j = 0; j < jsonBattleData["fighter_data"].Count; j++)
                        {
                            if (ldr == CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["mhro_sq"].ToString().Trim()))
                            {
                                if (partylist[0].m_nSkillIndex > 0)
                                {
                                    SkillClass message = SkillManager.instance.GetNormalSkill(partylist[0].m_nSkillIndex);
                                    if (message != null)
                                    {
                                        message.m_nSkillTurn = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_turn"].ToString().Trim());
                                        message.m_sSkillType = jsonBattleData["fighter_data"][j]["bsc_skl_type"].ToString().Trim();
                                        message.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_cal_op"].ToString().Trim());
                                        message.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_efct_val"].ToString().Trim());
                                        message.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_dot_turn"].ToString().Trim());
                                    }
                                }

                                if (partylist[0].m_nLeaderSkillIndex > 0)
                                {
                                    SkillClass message = SkillManager.instance.GetLeaderSkill(partylist[0].m_nLeaderSkillIndex);
                                    if (message != null)
                                    {
                                        message.m_nSkillTurn = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["ldr_skl_turn"].ToString().Trim());
                                        message.m_sSkillType = jsonBattleData["fighter_data"][j]["ldr_skl_type"].ToString().Trim();
                                        message.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["ldr_skl_cal_op"].ToString().Trim());
                                        message.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["ldr_skl_efct_val"].ToString().Trim());
                                        message.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["ldr_skl_dot_turn"].ToString().Trim());
                                    }
                                }
                                // Only the first fighter entry with a matching reference is used.
                                break;
                            }
                        }
                    }

                    // Slots 2 to 5 repeat the lookup for the basic skill only. A slot value of 0
                    // instead sets that party entry's MyHeroSQ to 0, which SaveBubbleData later
                    // uses to skip empty slots. The leader slot is never cleared this way.
                    int slot_mhro_sq2 = CMFunction.GetJsonStringToInt(jsonBattleData["mem_data"]["slot_mhro_2_sq"].ToString().Trim());
                    if (slot_mhro_sq2 != 0)
                    {
                        for (int j = 0; j < jsonBattleData["fighter_data"].Count; j++)
                        {
                            if (slot_mhro_sq2 == CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["mhro_sq"].ToString().Trim()))
                            {
                                if (partylist[1].m_nSkillIndex > 0)
                                {
                                    SkillClass message = SkillManager.instance.GetNormalSkill(partylist[1].m_nSkillIndex);
                                    if (message != null)
                                    {
                                        message.m_nSkillTurn = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_turn"].ToString().Trim());
                                        message.m_sSkillType = jsonBattleData["fighter_data"][j]["bsc_skl_type"].ToString().Trim();
                                        message.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_cal_op"].ToString().Trim());
                                        message.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_efct_val"].ToString().Trim());
                                        message.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_dot_turn"].ToString().Trim());
                                    }
                                }
                                break;
                            }
                        }
                    }
                    else
                        partylist[1].m_nMyHeroSQ = 0;

                    int slot_mhro_sq3 = CMFunction.GetJsonStringToInt(jsonBattleData["mem_data"]["slot_mhro_3_sq"].ToString().Trim());
                    if (slot_mhro_sq3 != 0)
                    {
                        for (int j = 0; j < jsonBattleData["fighter_data"].Count; j++)
                        {
                            if (slot_mhro_sq3 == CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["mhro_sq"].ToString().Trim()))
                            {
                                if (partylist[2].m_nSkillIndex > 0)
                                {
                                    SkillClass message = SkillManager.instance.GetNormalSkill(partylist[2].m_nSkillIndex);
                                    if (message != null)
                                    {
                                        message.m_nSkillTurn = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_turn"].ToString().Trim());
                                        message.m_sSkillType = jsonBattleData["fighter_data"][j]["bsc_skl_type"].ToString().Trim();
                                        message.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_cal_op"].ToString().Trim());
                                        message.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_efct_val"].ToString().Trim());
                                        message.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_dot_turn"].ToString().Trim());
                                    }
                                }
                                break;
                            }
                        }
                    }
                    else
                        partylist[2].m_nMyHeroSQ = 0;

                    int slot_mhro_sq4 = CMFunction.GetJsonStringToInt(jsonBattleData["mem_data"]["slot_mhro_4_sq"].ToString().Trim());
                    if (slot_mhro_sq4 != 0)
                    {
                        for (int j = 0; j < jsonBattleData["fighter_data"].Count; j++)
                        {
                            if (slot_mhro_sq4 == CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["mhro_sq"].ToString().Trim()))
                            {
                                if (partylist[3].m_nSkillIndex > 0)
                                {
                                    SkillClass message = SkillManager.instance.GetNormalSkill(partylist[3].m_nSkillIndex);
                                    if (message != null)
                                    {
                                        message.m_nSkillTurn = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_turn"].ToString().Trim());
                                        message.m_sSkillType = jsonBattleData["fighter_data"][j]["bsc_skl_type"].ToString().Trim();
                                        message.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_cal_op"].ToString().Trim());
                                        message.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_efct_val"].ToString().Trim());
                                        message.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_dot_turn"].ToString().Trim());
                                    }
                                }
                                break;
                            }
                        }
                    }
                    else
                        partylist[3].m_nMyHeroSQ = 0;

                    int slot_mhro_sq5 = CMFunction.GetJsonStringToInt(jsonBattleData["mem_data"]["slot_mhro_5_sq"].ToString().Trim());
                    if (slot_mhro_sq5 != 0)
                    {
                        for (int j = 0; j < jsonBattleData["fighter_data"].Count; j++)
                        {
                            if (slot_mhro_sq5 == CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["mhro_sq"].ToString().Trim()))
                            {
                                if (partylist[4].m_nSkillIndex > 0)
                                {
                                    SkillClass message = SkillManager.instance.GetNormalSkill(partylist[4].m_nSkillIndex);
                                    if (message != null)
                                    {
                                        message.m_nSkillTurn = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_turn"].ToString().Trim());
                                        message.m_sSkillType = jsonBattleData["fighter_data"][j]["bsc_skl_type"].ToString().Trim();
                                        message.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_cal_op"].ToString().Trim());
                                        message.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_efct_val"].ToString().Trim());
                                        message.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jsonBattleData["fighter_data"][j]["bsc_skl_dot_turn"].ToString().Trim());
                                    }
                                }
                                break;
                            }
                        }
                    }
                    else
                        partylist[4].m_nMyHeroSQ = 0;
                }

				/// Result Data ///
				ResultDataManager.instance.ResultCode = jsonBattleData["bt_uuid"].ToString().Trim(); // gamecode

				// The reward point is read from qst_data after ResultCode has been set from
				// bt_uuid just above.
				ResultDataManager.instance.m_nMercRewrdPoint = CMFunction.GetJsonStringToInt(jsonBattleData["qst_data"]["hs_rewrd_point"].ToString().Trim());

				/// Battle Data ///
				MissionQuestManager.instance.ClearStageList();
				// The stage list is cleared first, so the stages from stg_data fully replace any
				// earlier ones, in file order.
				for (int i = 0; i < jsonBattleData["stg_data"].Count; i++)
				{
					StageClass stage 					= new StageClass();
					stage.m_nStageNB           			= CMFunction.GetJsonStringToInt(jsonBattleData["stg_data"][i]["stg_no"].ToString().Trim());
					stage.m_sBoss               		= jsonBattleData["stg_data"][i]["boss_yn"].ToString().Trim();
					stage.m_nAppearEnemy            	= CMFunction.GetJsonStringToInt(jsonBattleData["stg_data"][i]["appr_hro_cnt"].ToString().Trim());
					stage.m_nDropGold               	= CMFunction.GetJsonStringToInt(jsonBattleData["stg_data"][i]["drop_gold"].ToString().Trim());
					stage.m_nKillGold              		= CMFunction.GetJsonStringToInt(jsonBattleData["stg_data"][i]["hro_kill_gold"].ToString().Trim());
					stage.m_sStageBG                	= jsonBattleData["stg_data"][i]["stg_bg"].ToString().Trim();
					MissionQuestManager.instance.AddStage(stage);
				}

				// Enemies are rebuilt from hero_data. Each one is loaded through InventoryManager
				// by hero number and overwritten with the saved values. An entry that lookup
				// returns null for is dropped without error, so the enemy list can be shorter than
				// hero_data.
				EnemyManager.instance.ClearEnemyList();
				for (int i = 0; i < jsonBattleData["hero_data"].Count; i++)
				{
					HeroClass classHero = new HeroClass();
					classHero.m_nStageNo			= CMFunction.GetJsonStringToInt(jsonBattleData["hero_data"][i]["stg_no"].ToString().Trim());
					classHero.m_nHeroSQ				= CMFunction.GetJsonStringToInt(jsonBattleData["hero_data"][i]["hro_sq"].ToString().Trim());
					classHero.m_nLV					= CMFunction.GetJsonStringToInt(jsonBattleData["hero_data"][i]["curr_lv"].ToString().Trim());
					classHero.m_sDropYN 			= jsonBattleData["hero_data"][i]["drop_state"].ToString().Trim();
					classHero.m_nDropGold  			= CMFunction.GetJsonStringToInt(jsonBattleData["hero_data"][i]["drop_gold"].ToString().Trim());
					classHero.m_sHeroID  			= jsonBattleData["hero_data"][i]["hro_id"].ToString().Trim();
					classHero.m_nHeroNameSQ  		= CMFunction.GetJsonStringToInt(jsonBattleData["hero_data"][i]["hro_nm_sq"].ToString().Trim());
					classHero.m_sAtt  				= jsonBattleData["hero_data"][i]["attr_cd_no"].ToString().Trim();
					classHero.m_nClassLV  			= CMFunction.GetJsonStringToInt(jsonBattleData["hero_data"][i]["cls_lv_no"].ToString().Trim());
					classHero.m_sTribeType       	= jsonBattleData["hero_data"][i]["tribe_type_no"].ToString().Trim();
 					classHero.m_sTendencyType      	= jsonBattleData["hero_data"][i]["cls_type_no"].ToString().Trim();
 					classHero.m_sSex  				= jsonBattleData["hero_data"][i]["hro_sex"].ToString().Trim();
					classHero.m_nEnemyATKTurn  		= CMFunction.GetJsonStringToInt(jsonBattleData["hero_data"][i]["atk_turn"].ToString().Trim());
					classHero.m_sEnemySizeType  	= jsonBattleData["hero_data"][i]["enmy_pos"].ToString().Trim();
					classHero.m_sAtlasName         	= jsonBattleData["hero_data"][i]["atlas_nm"].ToString().Trim();
					classHero.m_nHP					= CMFunction.GetJsonStringToInt(jsonBattleData["hero_data"][i]["curr_hp"].ToString().Trim());
					classHero.m_nATK				= CMFunction.GetJsonStringToInt(jsonBattleData["hero_data"][i]["curr_atk"].ToString().Trim());
					classHero.m_nRecup				= CMFunction.GetJsonStringToInt(jsonBattleData["hero_data"][i]["curr_heal"].ToString().Trim());
					classHero.m_nDEF				= CMFunction.GetJsonStringToInt(jsonBattleData["hero_data"][i]["curr_def"].ToString().Trim());
					
					HeroClass mytenp = InventoryManager.instance.DBLoad_VirtualHero_One(classHero.m_nHeroSQ);
					if( null != mytenp )
					{
						mytenp.m_nStageNo 		= classHero.m_nStageNo;
						mytenp.m_nHeroSQ  		= classHero.m_nHeroSQ ;
						mytenp.m_sDropYN  		= classHero.m_sDropYN;
						mytenp.m_nDropGold 		= classHero.m_nDropGold;
						mytenp.m_nLV  			= classHero.m_nLV;
						mytenp.m_sHeroID  		= classHero.m_sHeroID;
						mytenp.m_nHeroNameSQ  	= classHero.m_nHeroNameSQ ;
						mytenp.m_sAtt  			= classHero.m_sAtt;
						mytenp.m_nClassLV  		= classHero.m_nClassLV;
						mytenp.m_sTribeType  	= classHero.m_sTribeType;
						mytenp.m_sTendencyType  = classHero.m_sTendencyType;
						mytenp.m_sSex  			= classHero.m_sSex;
						mytenp.m_nEnemyATKTurn  = classHero.m_nEnemyATKTurn;
						mytenp.m_sEnemySizeType = classHero.m_sEnemySizeType;
						mytenp.m_sAtlasName 	= classHero.m_sAtlasName;
						mytenp.m_nHP  			= classHero.m_nHP;
						mytenp.m_nATK  			= classHero.m_nATK;
						mytenp.m_nRecup 		= classHero.m_nRecup;
						mytenp.m_nDEF  			= classHero.m_nDEF;
                        if (CMDefineData.OPT_Game_tuto == "Y" && UIManager.instance.m_nSelectMissionNum == 1
                            && UIManager.instance.m_nSelectQuestNum == 1)
                        {
                            // The tutorial quest weakens enemies with integer division: HP 90
                            // becomes 30, ATK 41 becomes 20 and DEF 5 becomes 2.
                            mytenp.m_nHP = classHero.m_nHP / 3;
                            mytenp.m_nATK = classHero.m_nATK / 2;
                            mytenp.m_nDEF = classHero.m_nDEF / 2;
                        }

						// The order of hero_data sets the enemy list order, which LoadResource
						// walks to load atlases.
						EnemyManager.instance.AddEnemyList(mytenp);
					}
				}

				// Init runs before the fields are filled, so values this parse does not set fall
				// back to their initial state, not to a previous battle.
				ResultDataManager.instance.m_BattleData.Init();
				ResultDataManager.instance.m_BattleData.m_nClearQuestCount	= CMFunction.GetJsonStringToInt(jsonBattleData["battle_data"]["clr_qst_cnt"].ToString().Trim());
				ResultDataManager.instance.m_BattleData.m_sMissionClear		= jsonBattleData["battle_data"]["mission_clear"].ToString().Trim();
				ResultDataManager.instance.m_BattleData.m_nBT_Gold			= CMFunction.GetJsonStringToInt(jsonBattleData["battle_data"]["bt_gold"].ToString().Trim());
				ResultDataManager.instance.m_BattleData.m_nBT_Crystal		= CMFunction.GetJsonStringToInt(jsonBattleData["battle_data"]["bt_crystal"].ToString().Trim());
				ResultDataManager.instance.m_BattleData.m_nBT_Exp			= CMFunction.GetJsonStringToInt(jsonBattleData["battle_data"]["bt_exp"].ToString().Trim());			

				// The final player totals after the battle come from mem_result_data. The key
				// mem_exp_sq is read into the final level field.
				ResultDataManager.instance.m_ResultData.Init();
				ResultDataManager.instance.m_ResultData.m_nFinalLV			= CMFunction.GetJsonStringToInt(jsonBattleData["mem_result_data"]["mem_exp_sq"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalExp			= CMFunction.GetJsonStringToInt(jsonBattleData["mem_result_data"]["mem_exp"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalMaxExp		= CMFunction.GetJsonStringToInt(jsonBattleData["mem_result_data"]["curr_max_exp"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalMaxMana		= CMFunction.GetJsonStringToInt(jsonBattleData["mem_result_data"]["max_mana"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalQuestRank	= CMFunction.GetJsonStringToInt(jsonBattleData["mem_result_data"]["mem_curr_rank"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalMissionSQ	= CMFunction.GetJsonStringToInt(jsonBattleData["mem_result_data"]["mem_curr_mis"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalQuestSQ		= CMFunction.GetJsonStringToInt(jsonBattleData["mem_result_data"]["mem_curr_qst"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalMaxFndCount	= CMFunction.GetJsonStringToInt(jsonBattleData["mem_result_data"]["max_fnd_cnt"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalGold		= CMFunction.GetJsonStringToInt(jsonBattleData["mem_result_data"]["mem_gold"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalCrystal		= CMFunction.GetJsonStringToInt(jsonBattleData["mem_result_data"]["mem_crystal"].ToString().Trim());

				// Drop results are cleared and rebuilt from thero_result_data, using the same
				// inventory lookup and drop-on-null rule as the enemies.
				ResultDataManager.instance.ClearDropHero();
				for (int i = 0; i < jsonBattleData["thero_result_data"].Count; i++)
				{
					HeroClass temp = new HeroClass();
					temp.m_nTMP_SQ					= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["thro_sq"].ToString().Trim());
					temp.m_nHeroSQ					= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["hro_sq"].ToString().Trim());
					temp.m_sHeroID					= jsonBattleData["thero_result_data"][i]["hro_id"].ToString().Trim();
					temp.m_sHeroName				= jsonBattleData["thero_result_data"][i]["hro_nm"].ToString().Trim();
					temp.m_sLvUpTypeNo				= jsonBattleData["thero_result_data"][i]["lv_up_type_no"].ToString().Trim();
					temp.m_nLV						= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["curr_lv"].ToString().Trim());
					temp.m_nMaxLV					= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["max_lv"].ToString().Trim());
					temp.m_nCurrentExp				= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["curr_exp"].ToString().Trim());
					temp.m_nMaxExp					= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["max_exp"].ToString().Trim());
					temp.m_nSkillLV					= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["curr_skl_lv"].ToString().Trim());
					temp.m_nCost					= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["curr_cost"].ToString().Trim());
					temp.m_nMaxSocket				= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["sok_cnt"].ToString().Trim());
					temp.m_nSocket1_HeroSQ			= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["sok_1_mhro_sq"].ToString().Trim());
					temp.m_nSocket2_HeroSQ			= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["sok_2_mhro_sq"].ToString().Trim());
					temp.m_nSocket3_HeroSQ			= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["sok_3_mhro_sq"].ToString().Trim());
					temp.m_nSocket4_HeroSQ			= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["sok_4_mhro_sq"].ToString().Trim());
					temp.m_nSocket5_HeroSQ			= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["sok_5_mhro_sq"].ToString().Trim());
					temp.m_nSellCost				= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["sell_money"].ToString().Trim());
					temp.m_nHP						= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["curr_hp"].ToString().Trim());
					temp.m_nATK						= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["curr_atk"].ToString().Trim());
					temp.m_nRecup					= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["curr_heal"].ToString().Trim());
					temp.m_nAddHP					= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["ad_hp"].ToString().Trim());
					temp.m_nAddATK					= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["ad_atk"].ToString().Trim());
					temp.m_nAddRecup				= CMFunction.GetJsonStringToInt(jsonBattleData["thero_result_data"][i]["ad_heal"].ToString().Trim());
					HeroClass mytenp 				= InventoryManager.instance.DBLoad_VirtualHero_One(temp.m_nHeroSQ);
					
					if( null != mytenp )
					{
						mytenp.m_nTMP_SQ			= temp.m_nTMP_SQ;
						mytenp.m_nHeroSQ			= temp.m_nHeroSQ;
						mytenp.m_sHeroID			= temp.m_sHeroID;

						mytenp.m_sHeroName			= temp.m_sHeroName;
						mytenp.m_sLvUpTypeNo		= temp.m_sLvUpTypeNo;
						mytenp.m_nLV				= temp.m_nLV;

						mytenp.m_nMaxLV				= temp.m_nMaxLV;
						mytenp.m_nCurrentExp		= temp.m_nCurrentExp;
						mytenp.m_nMaxExp			= temp.m_nMaxExp;
						mytenp.m_nSkillLV			= temp.m_nSkillLV;
						mytenp.m_nCost				= temp.m_nCost;
						mytenp.m_nMaxSocket			= temp.m_nMaxSocket;
						mytenp.m_nSocket1_HeroSQ	= temp.m_nSocket1_HeroSQ;
						mytenp.m_nSocket2_HeroSQ	= temp.m_nSocket2_HeroSQ;
						mytenp.m_nSocket3_HeroSQ	= temp.m_nSocket3_HeroSQ;
						mytenp.m_nSocket4_HeroSQ	= temp.m_nSocket4_HeroSQ;
						mytenp.m_nSocket5_HeroSQ	= temp.m_nSocket5_HeroSQ;
						mytenp.m_nSellCost			= temp.m_nSellCost;
						mytenp.m_nHP				= temp.m_nHP;
						mytenp.m_nATK				= temp.m_nATK;
						mytenp.m_nRecup				= temp.m_nRecup;
						mytenp.m_nAddHP				= temp.m_nAddHP;
						mytenp.m_nAddATK			= temp.m_nAddATK;
						mytenp.m_nAddRecup			= temp.m_nAddRecup;


                        // Each restored drop is flagged as new before being added to the result
                        // list.
                        mytenp.m_bNewHero = true;
						ResultDataManager.instance.AddDropHero(mytenp);
					}
					
				}
			}
		}
		catch
		{
			// Any failure during parsing lands here. The managers keep whatever the code above had
			// already applied.
			m_bWrongData = true ;
		}
	}
	
	/// <summary>
	/// Starts the atlas loading chain for the enemy list that SetBattleSetting built. Resetting the
	/// counter and the requested-name list lets a second call start from the first enemy again.
	/// </summary>
	public void LoadGame( GameObject LoginObject)
    {
        mLoginGameOBJ = LoginObject;
        m_nLoadResourceCount = 0;
        LoadResourceDummyList.Clear();
		LoadResource();
	}

    /// <summary>
    /// Handles one enemy per step: finish, reuse an atlas already requested, or request a download
    /// naming RecvLoadData as the callback. Each RecvLoadData calls back here, so atlases load
    /// strictly in enemy-list order. With names [A, B, A], A and B are requested, and the third
    /// step reaches RecvLoadData directly because A is already listed.
    /// </summary>
    private void LoadResource()
    {
        List<HeroClass> menu_list = EnemyManager.instance.GetEnemyList();
        // The chain ends once every enemy has been handled; an empty enemy list ends it
        // immediately.
        if (m_nLoadResourceCount >= menu_list.Count)
        {
            GameObject gameui = null;
            gameui = GameObject.Find("GameUI");
            // GameUI is instantiated, placed at x=3000 and initialised only when no object of that
            // name exists yet, so a repeated load reuses it.
            if (gameui == null)
            {
                gameui = (GameObject)GameObject.Instantiate(Resources.Load("GameUI"), new Vector3(3000, 0, 0), Quaternion.identity);
                gameui.transform.parent = GameUITarget;
                gameui.name = "GameUI";

                GameUIManager.instance.InitGameUI();
                GameUIManager.instance.CreateGameShopList();

                // The main character number selects which character set prefab is created, if it
                // does not already exist; numbers other than 1 to 3 create none.
                if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
                {
                    GameObject game_mini = GameObject.Find("game_mini_set");
                    if (game_mini == null)
                    {
                        game_mini = (GameObject)GameObject.Instantiate(Resources.Load("MainChar_mini"));
                        game_mini.name = "game_mini_set";
                        game_mini.transform.position = new Vector3(3000, 0, 0);
                    }
                }
                else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
                {
                    GameObject game_kai = GameObject.Find("game_kai_set");
                    if (game_kai == null)
                    {
                        game_kai = (GameObject)GameObject.Instantiate(Resources.Load("MainChar_kai"));
                        game_kai.name = "game_kai_set";
                        game_kai.transform.position = new Vector3(3000, 0, 0);
                    }
                }
                else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
                {
                    GameObject game_aria = GameObject.Find("game_aria_set");
                    if (game_aria == null)
                    {
                        game_aria = (GameObject)GameObject.Instantiate(Resources.Load("MainChar_aria"));
                        game_aria.name = "game_aria_set";
                        game_aria.transform.position = new Vector3(3000, 0, 0);
                    }
                }
            }
            
            // Final handover: the waiting page is hidden, the object passed to LoadGame is
            // deactivated, and UIManager starts the game.
            Page_StandBy.instance.Hide();
            mLoginGameOBJ.SetActiveRecursively(false);
            UIManager.instance.GameStart();

            return;
        }

        // A repeated atlas name skips the download but still goes through RecvLoadData, so the
        // counter advances and GameManager.LoadAtlas runs for this enemy too.
        if (LoadResourceDummyList.Contains(menu_list[m_nLoadResourceCount].m_sAtlasName))
        {
            RecvLoadData();
            return;
        }

        LoadResourceDummyList.Add(menu_list[m_nLoadResourceCount].m_sAtlasName);
        DownLoadAssetBudle.instance.LoadAtlas(menu_list[m_nLoadResourceCount].m_sAtlasName, this.gameObject, "RecvLoadData");
	}

    /// <summary>
    /// Public so it can be named as the download callback. It loads the atlas for the enemy at the
    /// current counter, advances the counter and continues the chain. Calling it outside the chain
    /// would skip an enemy.
    /// </summary>
    public void RecvLoadData()
    {
        List<HeroClass> menu_list = EnemyManager.instance.GetEnemyList();
        GameManager.instance.LoadAtlas(menu_list[m_nLoadResourceCount].m_sAtlasName);

        m_nLoadResourceCount++;

        LoadResource();
	}
}
