/*
 * Plays voice clips held in four arrays of 48 Unity AudioSources, one array per sound group,
 * through a singleton found in the scene on first use. Callers choose a clip by group and slot
 * through PlaySound_Kind, which may add a random offset, or by the clip's object name through
 * PlaySound. PlaySound_Kind reads the name of the AudioSource in the chosen slot and hands it to
 * PlaySound, whose per-group switch maps that name back to a slot. While StartSound is set, Update
 * plays two timed group-4 clips: one every 120 seconds, and one after 120 seconds with no new left
 * click.
 */
using UnityEngine;
using Mono.Data.Sqlite;
 

public class SoundManager_TW : MonoBehaviour {
	
	/// <summary>
	/// Cached instance. It is public, so it can also be assigned directly, and then the getter
	/// skips the scene search.
	/// </summary>
	static public SoundManager_TW s_instance = null;
	
	/// <summary>
	/// The first read while s_instance is null searches the scene for an active SoundManager_TW and
	/// caches it. If none exists, it logs and returns null without caching anything, so every later
	/// read searches and logs again until an instance appears. Update uses the result directly.
	/// </summary>
	public static SoundManager_TW instance
	{
		get
		{
			if (null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(SoundManager_TW)) as SoundManager_TW;
				if (null == s_instance)
				{
					Debug.Log("Fail to get SoundManager Manager Instance");
				}
			}
			return s_instance;
		}
	}
	
 	 /// <summary>
 	 /// These are public fields, so Unity serializes them, and the arrays set in the Inspector
 	 /// replace this 48-slot default. Arrays are picked by kind: 1 Aria, 2 Lyn, 3 Mai, 4 CBT. Slot
 	 /// i is played only if its object's name matches the case label numbered i+1, for example slot
 	 /// 0 "a-voice001" and slot 43 "a-voice044".
 	 /// </summary>
 	 public AudioSource[] m_Aria_S = new AudioSource [48];
	 public AudioSource[] m_Lyn_S = new AudioSource [48];
	 public AudioSource[] m_Mai_S = new AudioSource [48];
	 public AudioSource[] m_CBT_S = new AudioSource [48];
 
	
	 /// <summary>
	 /// Holds the Time.time of the last left click or of the last idle clip, whichever is later.
	 /// Update measures the 120-second idle window from it. Left at 0, it lets the first idle clip
	 /// fire as soon as StartSound is on and Time.time exceeds 120.
	 /// </summary>
	 public float fNoAction = 0.0f;
 	 /// <summary>
 	 /// Holds the Time.time of the last periodic clip. Because it starts at 0, enabling StartSound
 	 /// after 120 seconds of play fires the first periodic clip on that same frame.
 	 /// </summary>
 	 public float fAction = 0.0f;
	
	/// <summary>
	/// Gates both of Update's timers. While it is false, fAction and fNoAction keep their old
	/// values, so switching it on late can fire both clips in the same frame.
	/// </summary>
	public bool StartSound = false;
	
	void Start()
	{
	}
	
	/// <summary>
	/// Returns 0, 1 or 2 for the three exact strings. Any other string, including null, yields 3.
	/// These results are zero-based, unlike the 1-to-4 kind numbers the playing methods take.
	/// </summary>
	public int CharKindReturn(string name)
	{
		if(name =="cha01" ) return 0;
		else if(name =="cha02" ) return 1;
		else if(name =="cha03" ) return 2;
		else return 3;		
	}
	
	/// <summary>
	/// Stops those of four consecutive CBT slots, starting at index, that are currently playing.
	/// Any kind other than 4 does nothing. index must be 0 to 44 so that index+3 stays inside the
	/// 48 slots; otherwise an IndexOutOfRangeException is thrown. Example: index 0 stops slots 0–3,
	/// the range Update draws its periodic clip from.
	/// </summary>
	public  void PlaySound_Stop(int index,int kind)
	{
		if(kind ==4)
		{
			for(int i=index;i<index+4;i++)
			{
				if(m_CBT_S[i].isPlaying )
				m_CBT_S[i].Stop();
			}
		}
	}
	
	/// <summary>
	/// Plays one clip of group kind, chosen at random among addcount consecutive slots starting at
	/// index, and loops it if bloop is set. A kind other than 1–4 does nothing. With the default
	/// addcount of 1, the slot is exactly index.
	/// </summary>
	public  void PlaySound_Kind(int index,int kind,bool bloop,int addcount = 1)
	{
		// Unity's integer Random.Range excludes its maximum, so the offset runs from 0 to
		// addcount-1. For example, index 33 with addcount 5 gives a slot from 33 to 37. The sum
		// must stay below 48, or the array access below throws.
		index = index + Random.Range(0,addcount);
		// The slot is not played directly. Its object's name is passed to PlaySound, which
		// switches on that name to find a slot again. If the name matches no case label, nothing
		// plays. If it carries another slot's label, that other slot plays instead.
		if(kind == 1) PlaySound(m_Aria_S[index].name,bloop,kind);
		if(kind == 2) PlaySound(m_Lyn_S[index].name,bloop,kind);
		if(kind == 3) PlaySound(m_Mai_S[index].name,bloop,kind);
		if(kind == 4) PlaySound(m_CBT_S[index].name,bloop,kind);
	}
	
	/// <summary>
	/// Runs every frame. With StartSound off, it does nothing.
	/// </summary>
	void Update()
	{
		if(StartSound)
		{
			// fAction is reset before the clip plays, so the next periodic clip comes 120 seconds
			// after this one. Clicks do not affect this timer.
			if(Time.time - fAction  > 120.0f)
			{
				fAction = Time.time;
				
				// Plays a random CBT slot from 0 to 3, without looping.
				SoundManager_TW.instance.PlaySound_Kind(  0,4,false,4);
			}
			
			
			// GetMouseButtonDown is true only on the frame the left button goes down. Each new
			// press restarts the idle window, but holding the button does not keep restarting it.
			if(Input.GetMouseButtonDown(0))
			{
				fNoAction = Time.time;
			}
			else if(Time.time - fNoAction  > 120.0f)
			{
				// After 120 seconds with no new press, plays a random CBT slot from 33 to 37 and
				// restarts the window. An idle user therefore hears one of these clips every 120
				// seconds.
				SoundManager_TW.instance.PlaySound_Kind(  33,4, false,5);
				fNoAction = Time.time;
			}
		}
	}
	
	/// <summary>
	/// Picks the group by type (1 Aria, 2 Lyn, 3 Mai, 4 CBT) and finds the slot by an exact,
	/// case-sensitive match of name. Unknown names or types do nothing. AudioSource.Play restarts a
	/// source that is already playing from its beginning. loop is set right after Play and applies
	/// to the playback just started.
	/// </summary>
	public void PlaySound(string name, bool bLoop, int type)
	{
		if(type == 1) //Aria
		{
			switch(name)
			{
				// Names a-voice001 to a-voice048 map one-to-one onto slots 0 to 47. Only slot 43
				// does anything extra.
				case "a-voice001":	m_Aria_S[0].Play();		m_Aria_S[0].loop = bLoop;		break;
				case "a-voice002":	m_Aria_S[1].Play();		m_Aria_S[1].loop = bLoop;		break;
				case "a-voice003":	m_Aria_S[2].Play();		m_Aria_S[2].loop = bLoop;		break;
				case "a-voice004":	m_Aria_S[3].Play();		m_Aria_S[3].loop = bLoop;		break;
				case "a-voice005":	m_Aria_S[4].Play();		m_Aria_S[4].loop = bLoop;		break;
				
				case "a-voice006":	m_Aria_S[5].Play();		m_Aria_S[5].loop = bLoop;		break;
				case "a-voice007":	m_Aria_S[6].Play();		m_Aria_S[6].loop = bLoop;		break;
				case "a-voice008":	m_Aria_S[7].Play();		m_Aria_S[7].loop = bLoop;		break;
				case "a-voice009":	m_Aria_S[8].Play();		m_Aria_S[8].loop = bLoop;		break;
				case "a-voice010":	m_Aria_S[9].Play();		m_Aria_S[9].loop = bLoop;		break;
				
				case "a-voice011":	m_Aria_S[10].Play();		m_Aria_S[10].loop = bLoop;		break;
				case "a-voice012":	m_Aria_S[11].Play();		m_Aria_S[11].loop = bLoop;		break;
				case "a-voice013":	m_Aria_S[12].Play();		m_Aria_S[12].loop = bLoop;		break;
				case "a-voice014":	m_Aria_S[13].Play();		m_Aria_S[13].loop = bLoop;		break;
				case "a-voice015":	m_Aria_S[14].Play();		m_Aria_S[14].loop = bLoop;		break;
				
				case "a-voice016":	m_Aria_S[15].Play();		m_Aria_S[15].loop = bLoop;		break;
				case "a-voice017":	m_Aria_S[16].Play();		m_Aria_S[16].loop = bLoop;		break;
				case "a-voice018":	m_Aria_S[17].Play();		m_Aria_S[17].loop = bLoop;		break;
				case "a-voice019":	m_Aria_S[18].Play();		m_Aria_S[18].loop = bLoop;		break;
				case "a-voice020":	m_Aria_S[19].Play();		m_Aria_S[19].loop = bLoop;		break;
				
				case "a-voice021":	m_Aria_S[20].Play();		m_Aria_S[20].loop = bLoop;		break;
				case "a-voice022":	m_Aria_S[21].Play();		m_Aria_S[21].loop = bLoop;		break;
				case "a-voice023":	m_Aria_S[22].Play();		m_Aria_S[22].loop = bLoop;		break;
				case "a-voice024":	m_Aria_S[23].Play();		m_Aria_S[23].loop = bLoop;		break;
				case "a-voice025":	m_Aria_S[24].Play();		m_Aria_S[24].loop = bLoop;		break;
				
				case "a-voice026":	m_Aria_S[25].Play();		m_Aria_S[25].loop = bLoop;		break;
				case "a-voice027":	m_Aria_S[26].Play();		m_Aria_S[26].loop = bLoop;		break;
				case "a-voice028":	m_Aria_S[27].Play();		m_Aria_S[27].loop = bLoop;		break;
				case "a-voice029":	m_Aria_S[28].Play();		m_Aria_S[28].loop = bLoop;		break;
				case "a-voice030":	m_Aria_S[29].Play();		m_Aria_S[29].loop = bLoop;		break;
				
				case "a-voice031":	m_Aria_S[30].Play();		m_Aria_S[30].loop = bLoop;		break;
				case "a-voice032":	m_Aria_S[31].Play();		m_Aria_S[31].loop = bLoop;		break;
				case "a-voice033":	m_Aria_S[32].Play();		m_Aria_S[32].loop = bLoop;		break;
				case "a-voice034":	m_Aria_S[33].Play();		m_Aria_S[33].loop = bLoop;		break;
				case "a-voice035":	m_Aria_S[34].Play();		m_Aria_S[34].loop = bLoop;		break;
				
				case "a-voice036":	m_Aria_S[35].Play();		m_Aria_S[35].loop = bLoop;		break;
				case "a-voice037":	m_Aria_S[36].Play();		m_Aria_S[36].loop = bLoop;		break;
				case "a-voice038":	m_Aria_S[37].Play();		m_Aria_S[37].loop = bLoop;		break;
				case "a-voice039":	m_Aria_S[38].Play();		m_Aria_S[38].loop = bLoop;		break;
				case "a-voice040":	m_Aria_S[39].Play();		m_Aria_S[39].loop = bLoop;		break;
				
				case "a-voice041":	m_Aria_S[40].Play();		m_Aria_S[40].loop = bLoop;		break;
				case "a-voice042":	m_Aria_S[41].Play();		m_Aria_S[41].loop = bLoop;		break;
				case "a-voice043":	m_Aria_S[42].Play();		m_Aria_S[42].loop = bLoop;		break;
				
				// Slot 43 is shared across the three character groups. Before this group's slot 43
				// plays, slot 43 of the other two groups is stopped, so only one of the three can
				// be heard at a time. CBT slot 43 is not part of this rule.
				case "a-voice044": 	
									if(m_Lyn_S[43].isPlaying)		m_Lyn_S[43].Stop();
									if(m_Mai_S[43].isPlaying)		m_Mai_S[43].Stop();
																	
									m_Aria_S[43].Play();		m_Aria_S[43].loop = bLoop;		break;				
				case "a-voice045":	m_Aria_S[44].Play();		m_Aria_S[44].loop = bLoop;		break;
				case "a-voice046":	m_Aria_S[45].Play();		m_Aria_S[45].loop = bLoop;		break;
				case "a-voice047":	m_Aria_S[46].Play();		m_Aria_S[46].loop = bLoop;		break;
				case "a-voice048":			m_Aria_S[47].Play();		m_Aria_S[47].loop = bLoop;		break;
					
			}
		}
		
		
		
		if(type == 2) //Lyn
		{
			
			
			switch(name)
			{
				// l-voice names map onto Lyn slots one-to-one, the same way as the Aria cases.
				case "l-voice001":	m_Lyn_S[0].Play();		m_Lyn_S[0].loop = bLoop;		break;
				case "l-voice002":	m_Lyn_S[1].Play();		m_Lyn_S[1].loop = bLoop;		break;
				case "l-voice003":	m_Lyn_S[2].Play();		m_Lyn_S[2].loop = bLoop;		break;
				case "l-voice004":	m_Lyn_S[3].Play();		m_Lyn_S[3].loop = bLoop;		break;
				case "l-voice005":	m_Lyn_S[4].Play();		m_Lyn_S[4].loop = bLoop;		break;
				
				case "l-voice006":	m_Lyn_S[5].Play();		m_Lyn_S[5].loop = bLoop;		break;
				case "l-voice007":	m_Lyn_S[6].Play();		m_Lyn_S[6].loop = bLoop;		break;
				case "l-voice008":	m_Lyn_S[7].Play();		m_Lyn_S[7].loop = bLoop;		break;
				case "l-voice009":	m_Lyn_S[8].Play();		m_Lyn_S[8].loop = bLoop;		break;
				case "l-voice010":	m_Lyn_S[9].Play();		m_Lyn_S[9].loop = bLoop;		break;
				
				case "l-voice011":	m_Lyn_S[10].Play();		m_Lyn_S[10].loop = bLoop;		break;
				case "l-voice012":	m_Lyn_S[11].Play();		m_Lyn_S[11].loop = bLoop;		break;
				case "l-voice013":	m_Lyn_S[12].Play();		m_Lyn_S[12].loop = bLoop;		break;
				case "l-voice014":	m_Lyn_S[13].Play();		m_Lyn_S[13].loop = bLoop;		break;
				case "l-voice015":	m_Lyn_S[14].Play();		m_Lyn_S[14].loop = bLoop;		break;
				
				case "l-voice016":	m_Lyn_S[15].Play();		m_Lyn_S[15].loop = bLoop;		break;
				case "l-voice017":	m_Lyn_S[16].Play();		m_Lyn_S[16].loop = bLoop;		break;
				case "l-voice018":	m_Lyn_S[17].Play();		m_Lyn_S[17].loop = bLoop;		break;
				case "l-voice019":	m_Lyn_S[18].Play();		m_Lyn_S[18].loop = bLoop;		break;
				case "l-voice020":	m_Lyn_S[19].Play();		m_Lyn_S[19].loop = bLoop;		break;
				
				case "l-voice021":	m_Lyn_S[20].Play();		m_Lyn_S[20].loop = bLoop;		break;
				case "l-voice022":	m_Lyn_S[21].Play();		m_Lyn_S[21].loop = bLoop;		break;
				case "l-voice023":	m_Lyn_S[22].Play();		m_Lyn_S[22].loop = bLoop;		break;
				case "l-voice024":	m_Lyn_S[23].Play();		m_Lyn_S[23].loop = bLoop;		break;
				case "l-voice025":	m_Lyn_S[24].Play();		m_Lyn_S[24].loop = bLoop;		break;
				
				case "l-voice026":	m_Lyn_S[25].Play();		m_Lyn_S[25].loop = bLoop;		break;
				case "l-voice027":	m_Lyn_S[26].Play();		m_Lyn_S[26].loop = bLoop;		break;
				case "l-voice028":	m_Lyn_S[27].Play();		m_Lyn_S[27].loop = bLoop;		break;
				case "l-voice029":	m_Lyn_S[28].Play();		m_Lyn_S[28].loop = bLoop;		break;
				case "l-voice030":	m_Lyn_S[29].Play();		m_Lyn_S[29].loop = bLoop;		break;
				
				case "l-voice031":	m_Lyn_S[30].Play();		m_Lyn_S[30].loop = bLoop;		break;
				case "l-voice032":	m_Lyn_S[31].Play();		m_Lyn_S[31].loop = bLoop;		break;
				case "l-voice033":	m_Lyn_S[32].Play();		m_Lyn_S[32].loop = bLoop;		break;
				case "l-voice034":	m_Lyn_S[33].Play();		m_Lyn_S[33].loop = bLoop;		break;
				case "l-voice035":	m_Lyn_S[34].Play();		m_Lyn_S[34].loop = bLoop;		break;
				
				case "l-voice036":	m_Lyn_S[35].Play();		m_Lyn_S[35].loop = bLoop;		break;
				case "l-voice037":	m_Lyn_S[36].Play();		m_Lyn_S[36].loop = bLoop;		break;
				case "l-voice038":	m_Lyn_S[37].Play();		m_Lyn_S[37].loop = bLoop;		break;
				case "l-voice039":	m_Lyn_S[38].Play();		m_Lyn_S[38].loop = bLoop;		break;
				case "l-voice040":	m_Lyn_S[39].Play();		m_Lyn_S[39].loop = bLoop;		break;
				
				case "l-voice041":	m_Lyn_S[40].Play();		m_Lyn_S[40].loop = bLoop;		break;
				case "l-voice042":	m_Lyn_S[41].Play();		m_Lyn_S[41].loop = bLoop;		break;
				case "l-voice043":	m_Lyn_S[42].Play();		m_Lyn_S[42].loop = bLoop;		break;

				// Follows the same slot-43 rule as the Aria group: Aria and Mai slot 43 are
				// stopped first.
				case "l-voice044": 	
					if(m_Aria_S[43].isPlaying)		m_Aria_S[43].Stop();
					if(m_Mai_S[43].isPlaying)		m_Mai_S[43].Stop();
												
					m_Lyn_S[43].Play();		m_Lyn_S[43].loop = bLoop;		break;	
				
				case "l-voice045":	m_Lyn_S[44].Play();		m_Lyn_S[44].loop = bLoop;		break;
				case "l-voice046":	m_Lyn_S[45].Play();		m_Lyn_S[45].loop = bLoop;		break;
				case "l-voice047":	m_Lyn_S[46].Play();		m_Lyn_S[46].loop = bLoop;		break;
				case "l-voice048":			m_Lyn_S[47].Play();		m_Lyn_S[47].loop = bLoop;		break;
			}
		}
		
		
		
				
		if(type == 3) //Mai
		{
			switch(name)
			{
				// m-voice names map onto Mai slots one-to-one.
				case "m-voice001":	m_Mai_S[0].Play();		m_Mai_S[0].loop = bLoop;		break;
				case "m-voice002":	m_Mai_S[1].Play();		m_Mai_S[1].loop = bLoop;		break;
				case "m-voice003":	m_Mai_S[2].Play();		m_Mai_S[2].loop = bLoop;		break;
				case "m-voice004":	m_Mai_S[3].Play();		m_Mai_S[3].loop = bLoop;		break;
				case "m-voice005":	m_Mai_S[4].Play();		m_Mai_S[4].loop = bLoop;		break;
				
				case "m-voice006":	m_Mai_S[5].Play();		m_Mai_S[5].loop = bLoop;		break;
				case "m-voice007":	m_Mai_S[6].Play();		m_Mai_S[6].loop = bLoop;		break;
				case "m-voice008":	m_Mai_S[7].Play();		m_Mai_S[7].loop = bLoop;		break;
				case "m-voice009":	m_Mai_S[8].Play();		m_Mai_S[8].loop = bLoop;		break;
				case "m-voice010":	m_Mai_S[9].Play();		m_Mai_S[9].loop = bLoop;		break;
				
				case "m-voice011":	m_Mai_S[10].Play();		m_Mai_S[10].loop = bLoop;		break;
				case "m-voice012":	m_Mai_S[11].Play();		m_Mai_S[11].loop = bLoop;		break;
				case "m-voice013":	m_Mai_S[12].Play();		m_Mai_S[12].loop = bLoop;		break;
				case "m-voice014":	m_Mai_S[13].Play();		m_Mai_S[13].loop = bLoop;		break;
				case "m-voice015":	m_Mai_S[14].Play();		m_Mai_S[14].loop = bLoop;		break;
				
				case "m-voice016":	m_Mai_S[15].Play();		m_Mai_S[15].loop = bLoop;		break;
				case "m-voice017":	m_Mai_S[16].Play();		m_Mai_S[16].loop = bLoop;		break;
				case "m-voice018":	m_Mai_S[17].Play();		m_Mai_S[17].loop = bLoop;		break;
				case "m-voice019":	m_Mai_S[18].Play();		m_Mai_S[18].loop = bLoop;		break;
				case "m-voice020":	m_Mai_S[19].Play();		m_Mai_S[19].loop = bLoop;		break;
				
				case "m-voice021":	m_Mai_S[20].Play();		m_Mai_S[20].loop = bLoop;		break;
				case "m-voice022":	m_Mai_S[21].Play();		m_Mai_S[21].loop = bLoop;		break;
				case "m-voice023":	m_Mai_S[22].Play();		m_Mai_S[22].loop = bLoop;		break;
				case "m-voice024":	m_Mai_S[23].Play();		m_Mai_S[23].loop = bLoop;		break;
				case "m-voice025":	m_Mai_S[24].Play();		m_Mai_S[24].loop = bLoop;		break;
				
				case "m-voice026":	m_Mai_S[25].Play();		m_Mai_S[25].loop = bLoop;		break;
				case "m-voice027":	m_Mai_S[26].Play();		m_Mai_S[26].loop = bLoop;		break;
				case "m-voice028":	m_Mai_S[27].Play();		m_Mai_S[27].loop = bLoop;		break;
				case "m-voice029":	m_Mai_S[28].Play();		m_Mai_S[28].loop = bLoop;		break;
				case "m-voice030":	m_Mai_S[29].Play();		m_Mai_S[29].loop = bLoop;		break;
				
				case "m-voice031":	m_Mai_S[30].Play();		m_Mai_S[30].loop = bLoop;		break;
				case "m-voice032":	m_Mai_S[31].Play();		m_Mai_S[31].loop = bLoop;		break;
				case "m-voice033":	m_Mai_S[32].Play();		m_Mai_S[32].loop = bLoop;		break;
				case "m-voice034":	m_Mai_S[33].Play();		m_Mai_S[33].loop = bLoop;		break;
				case "m-voice035":	m_Mai_S[34].Play();		m_Mai_S[34].loop = bLoop;		break;
				
				case "m-voice036":	m_Mai_S[35].Play();		m_Mai_S[35].loop = bLoop;		break;
				case "m-voice037":	m_Mai_S[36].Play();		m_Mai_S[36].loop = bLoop;		break;
				case "m-voice038":	m_Mai_S[37].Play();		m_Mai_S[37].loop = bLoop;		break;
				case "m-voice039":	m_Mai_S[38].Play();		m_Mai_S[38].loop = bLoop;		break;
				case "m-voice040":	m_Mai_S[39].Play();		m_Mai_S[39].loop = bLoop;		break;
				
				case "m-voice041":	m_Mai_S[40].Play();		m_Mai_S[40].loop = bLoop;		break;
				case "m-voice042":	m_Mai_S[41].Play();		m_Mai_S[41].loop = bLoop;		break;
				case "m-voice043":	m_Mai_S[42].Play();		m_Mai_S[42].loop = bLoop;		break;

				// Follows the slot-43 rule again: Aria and Lyn slot 43 are stopped before Mai's
				// plays.
				case "m-voice044": 	
					if(m_Aria_S[43].isPlaying)		m_Aria_S[43].Stop();
					if(m_Lyn_S[43].isPlaying)		m_Lyn_S[43].Stop();
					
					m_Mai_S[43].Play();		m_Mai_S[43].loop = bLoop;		break;	
				
				case "m-voice045":	m_Mai_S[44].Play();		m_Mai_S[44].loop = bLoop;		break;
				case "m-voice046":	m_Mai_S[45].Play();		m_Mai_S[45].loop = bLoop;		break;
				case "m-voice047":	m_Mai_S[46].Play();		m_Mai_S[46].loop = bLoop;		break;
				case "m-voice048":			m_Mai_S[47].Play();		m_Mai_S[47].loop = bLoop;		break;
			}
		}
			
		 
		
		
		// CBT is the only group that Update and PlaySound_Stop act on.
		if(type == 4) //CBT
		{
			switch(name)
			{
				case "cbt-voice001":	m_CBT_S[0].Play();		m_CBT_S[0].loop = bLoop;		break;
				case "cbt-voice002":	m_CBT_S[1].Play();		m_CBT_S[1].loop = bLoop;		break;
				case "cbt-voice003":	m_CBT_S[2].Play();		m_CBT_S[2].loop = bLoop;		break;
				case "cbt-voice004":	m_CBT_S[3].Play();		m_CBT_S[3].loop = bLoop;		break;
				case "cbt-voice005":	m_CBT_S[4].Play();		m_CBT_S[4].loop = bLoop;		break;
				
				case "cbt-voice006":	m_CBT_S[5].Play();		m_CBT_S[5].loop = bLoop;		break;
				case "cbt-voice007":	m_CBT_S[6].Play();		m_CBT_S[6].loop = bLoop;		break;
				case "cbt-voice008":	m_CBT_S[7].Play();		m_CBT_S[7].loop = bLoop;		break;
				case "cbt-voice009":	m_CBT_S[8].Play();		m_CBT_S[8].loop = bLoop;		break;
				// Slots 9 to 12 form a mutually exclusive set. Each of these four cases stops all
				// four before playing its own, so starting one cuts off whichever of them was
				// playing. Stop on a source that is not playing has no effect.
				case "cbt-voice010":	m_CBT_S[9].Stop();		m_CBT_S[10].Stop();		m_CBT_S[11].Stop();		m_CBT_S[12].Stop();		  m_CBT_S[9].Play();		m_CBT_S[9].loop = bLoop;		break;
				
				case "cbt-voice011":	m_CBT_S[9].Stop();		m_CBT_S[10].Stop();		m_CBT_S[11].Stop();		m_CBT_S[12].Stop();		 m_CBT_S[10].Play();		m_CBT_S[10].loop = bLoop;		break;
				case "cbt-voice012":	m_CBT_S[9].Stop();		m_CBT_S[10].Stop();		m_CBT_S[11].Stop();		m_CBT_S[12].Stop();		 m_CBT_S[11].Play();		m_CBT_S[11].loop = bLoop;		break;
				case "cbt-voice013":	m_CBT_S[9].Stop();		m_CBT_S[10].Stop();		m_CBT_S[11].Stop();		m_CBT_S[12].Stop();		 m_CBT_S[12].Play();		m_CBT_S[12].loop = bLoop;		break;
				case "cbt-voice014":	m_CBT_S[13].Play();		m_CBT_S[13].loop = bLoop;		break;
				
				case "cbt-voice015":	m_CBT_S[14].Play();		m_CBT_S[14].loop = bLoop;		break;
				case "cbt-voice016":	m_CBT_S[15].Play();		m_CBT_S[15].loop = bLoop;		break;
				case "cbt-voice017":	m_CBT_S[16].Play();		m_CBT_S[16].loop = bLoop;		break;
				case "cbt-voice018":	m_CBT_S[17].Play();		m_CBT_S[17].loop = bLoop;		break;
				case "cbt-voice019":	m_CBT_S[18].Play();		m_CBT_S[18].loop = bLoop;		break;
				
				case "cbt-voice020":	m_CBT_S[19].Play();		m_CBT_S[19].loop = bLoop;		break;
				case "cbt-voice021":	m_CBT_S[20].Play();		m_CBT_S[20].loop = bLoop;		break;
				case "cbt-voice022":	m_CBT_S[21].Play();		m_CBT_S[21].loop = bLoop;		break;
				case "cbt-voice023":	m_CBT_S[22].Play();		m_CBT_S[22].loop = bLoop;		break;
				case "cbt-voice024":	m_CBT_S[23].Play();		m_CBT_S[23].loop = bLoop;		break;
				
				case "cbt-voice025":	m_CBT_S[24].Play();		m_CBT_S[24].loop = bLoop;		break;
				case "cbt-voice026":	m_CBT_S[25].Play();		m_CBT_S[25].loop = bLoop;		break;
				case "cbt-voice027":	m_CBT_S[26].Play();		m_CBT_S[26].loop = bLoop;		break;
				case "cbt-voice028":	m_CBT_S[27].Play();		m_CBT_S[27].loop = bLoop;		break;
				case "cbt-voice029":	m_CBT_S[28].Play();		m_CBT_S[28].loop = bLoop;		break;
				
				case "cbt-voice030":	m_CBT_S[29].Play();		m_CBT_S[29].loop = bLoop;		break;
				case "cbt-voice031":	m_CBT_S[30].Play();		m_CBT_S[30].loop = bLoop;		break;
				case "cbt-voice032":	m_CBT_S[31].Play();		m_CBT_S[31].loop = bLoop;		break;
				case "cbt-voice033":	m_CBT_S[32].Play();		m_CBT_S[32].loop = bLoop;		break;
				case "cbt-voice034":	m_CBT_S[33].Play();		m_CBT_S[33].loop = bLoop;		break;
				
				case "cbt-voice035":	m_CBT_S[34].Play();		m_CBT_S[34].loop = bLoop;		break;
				case "cbt-voice036":	m_CBT_S[35].Play();		m_CBT_S[35].loop = bLoop;		break;
				case "cbt-voice037":	m_CBT_S[36].Play();		m_CBT_S[36].loop = bLoop;		break;
				case "cbt-voice038":	m_CBT_S[37].Play();		m_CBT_S[37].loop = bLoop;		break;
				case "cbt-voice039":	m_CBT_S[38].Play();		m_CBT_S[38].loop = bLoop;		break;
				
				case "cbt-voice040":	m_CBT_S[39].Play();		m_CBT_S[39].loop = bLoop;		break;
				case "cbt-voice041":	m_CBT_S[40].Play();		m_CBT_S[40].loop = bLoop;		break;
				case "cbt-voice042":	m_CBT_S[41].Play();		m_CBT_S[41].loop = bLoop;		break;
				case "cbt-voice043":	m_CBT_S[42].Play();		m_CBT_S[42].loop = bLoop;		break;
				// Slot 43 is stopped and started again, so a repeat request restarts it from the
				// beginning. It does not touch slot 43 of the character groups.
				case "cbt-voice044":	m_CBT_S[43].Stop();		m_CBT_S[43].Play();		m_CBT_S[43].loop = bLoop;		break;	
				
				case "cbt-voice045":	m_CBT_S[44].Play();		m_CBT_S[44].loop = bLoop;		break;
				case "cbt-voice046":	m_CBT_S[45].Play();		m_CBT_S[45].loop = bLoop;		break;
				case "cbt-voice047":	m_CBT_S[46].Play();		m_CBT_S[46].loop = bLoop;		break;
				// This is the last CBT slot. Any name not listed here falls through the switch and
				// plays nothing.
				case "cbt-voice048":			m_CBT_S[47].Play();		m_CBT_S[47].loop = bLoop;		break;
			}
		}
		
	}
		
	
}
