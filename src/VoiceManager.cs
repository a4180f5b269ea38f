/*
 * Plays voice clips by name and tracks idle time. A lazily found singleton lets other code call
 * PlaySound, which maps each name from voice001 to voice033 onto an AudioSource. For voice002 it
 * picks at random among ten clips, and for voice003 it alternates between two; StopVoice stops
 * only voice029 to voice033. Each frame, Update counts seconds without a click or Escape press,
 * separately for the menu and for a dungeon in READY status, and restarts each count once it
 * reaches the limit. None of this runs while SoundManager is absent or has sound effects turned
 * off.
 */
using System.Diagnostics;
using UnityEngine;
using LitJson;
using System;
using Mono.Data;
using Debug = UnityEngine.Debug;

public class VoiceManager : MonoBehaviour
{
	/// <summary>
	/// Each AudioSource is assigned in the Inspector. PlaySound plays the one whose field name
	/// matches the requested name, with voice002_1 to _10 and voice003_1 to _2 each grouped under a
	/// single name.
	/// </summary>
	public AudioSource voice001;//사운드 매니저
	public AudioSource voice002_1;//사운드 매니저
	public AudioSource voice002_2;//사운드 매니저
	public AudioSource voice002_3;//사운드 매니저
	public AudioSource voice002_4;//사운드 매니저
	public AudioSource voice002_5;//사운드 매니저
	public AudioSource voice002_6;//사운드 매니저
	public AudioSource voice002_7;//사운드 매니저
	public AudioSource voice002_8;//사운드 매니저
	public AudioSource voice002_9;//사운드 매니저
	public AudioSource voice002_10;//사운드 매니저
	public AudioSource voice003_1;//사운드 매니저
	public AudioSource voice003_2;//사운드 매니저
	public AudioSource voice004;//사운드 매니저
	public AudioSource voice005;//사운드 매니저
	public AudioSource voice006;//사운드 매니저
	public AudioSource voice007;//사운드 매니저
	public AudioSource voice008;//사운드 매니저
	public AudioSource voice009;//사운드 매니저
	public AudioSource voice010;//사운드 매니저
	public AudioSource voice011;//사운드 매니저
	public AudioSource voice012;//사운드 매니저
	public AudioSource voice013;//사운드 매니저
	public AudioSource voice014;//사운드 매니저
	public AudioSource voice015;//사운드 매니저
	public AudioSource voice016;//사운드 매니저
	public AudioSource voice017;//사운드 매니저
	public AudioSource voice018;//사운드 매니저
	public AudioSource voice019;//사운드 매니저
	public AudioSource voice020;//사운드 매니저
	public AudioSource voice021;//사운드 매니저
	public AudioSource voice022;//사운드 매니저
	public AudioSource voice023;//사운드 매니저
	public AudioSource voice024;//사운드 매니저
	public AudioSource voice025;//사운드 매니저
	public AudioSource voice026;//사운드 매니저
	public AudioSource voice027;//사운드 매니저
	public AudioSource voice028;//사운드 매니저
	public AudioSource voice029;//사운드 매니저
	public AudioSource voice030;//사운드 매니저
	public AudioSource voice031;//사운드 매니저
	public AudioSource voice032;//사운드 매니저
	public AudioSource voice033;//사운드 매니저





	/// <summary>
	/// Flipped each time the menu idle count reaches the limit, so it alternates over successive
	/// 30-second idle spans.
	/// </summary>
	bool m_bFirstVoice;

	float m_fWaitMenuTime;
	float m_fWaitGameTime;
	/// <summary>
	/// Seconds of idleness before a count restarts; the menu and game counts share this limit.
	/// </summary>
	float m_fWaitTimeLimit = 30;

	/// <summary>
	/// While true, the menu idle count does not advance.
	/// </summary>
	public bool m_bWaitVoice;
	/// <summary>
	/// Chooses which voice003 clip plays next; false selects voice003_1.
	/// </summary>
	bool m_bVoice003;
	
	//------------------------------------------------------------------------------------
	// Variables
	//------------------------------------------------------------------------------------

	public static VoiceManager s_instance = null;
	/// <summary>
	/// The first read searches the scene with FindObjectOfType and caches the result. If no
	/// VoiceManager exists, it logs a message and returns null, and the search is repeated on the
	/// next read.
	/// </summary>
	public static VoiceManager instance 
	{ 
		get 
		{
			if (null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(VoiceManager)) as VoiceManager;
				if (null == s_instance)
				{
					Debug.Log("Fail to get VoiceManager Manager Instance");
				}
			}
			return s_instance;
		} 
	}
	
	//------------------------------------------------------------------------------------
	// Methods
	//------------------------------------------------------------------------------------
	
	void Start()
	{

	}
	


	void Update()
	{
		if(SoundManager.instance == null || !SoundManager.instance.m_bPlaySoundEffect)
		{
			GameObject go = GameObject.Find("SoundManager");
			return;
		}

		// A left click or Escape counts as activity and restarts both idle counts.
		if(Input.GetMouseButtonDown(0))
		{
			m_fWaitMenuTime = 0;
			m_fWaitGameTime = 0;
		}

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			m_fWaitMenuTime = 0;
			m_fWaitGameTime = 0;
		}

		if(UIManager.instance != null)
		{
			//메뉴
			if(UIManager.instance.bMainGameStart == false)
			{
				if(m_bWaitVoice)
				{
					
				}
				else
				{
					m_fWaitMenuTime += Time.deltaTime;
					if(m_fWaitMenuTime >= m_fWaitTimeLimit)
					{
						m_fWaitMenuTime = 0;
						
						if(!m_bFirstVoice)
						{
							m_bFirstVoice = true;
						}
						else
						{
							m_bFirstVoice = false;
						}
						
						
					}
				}
			}
			
			
			else
			{
				//게임
				if(mg_dungeon.instance.mDStatus == mg_dungeon.DSTATUS.READY)
				{
					// Game idle time only builds up while the dungeon is READY; any other status
					// clears it at once.
					m_fWaitGameTime += Time.deltaTime;
					if(m_fWaitGameTime >= m_fWaitTimeLimit)
					{
						m_fWaitGameTime = 0;
					}
				}
				else
				{
					if(m_fWaitGameTime > 0)
					{
						m_fWaitGameTime = 0;
					}
				}
			}

		}


		
		
		
		
		
		
		
	}

	/// <summary>
	/// Only these five sources are stopped; clips on the other sources are left as they are.
	/// </summary>
	public void StopVoice()
	{
		voice029.Stop();
		voice030.Stop();
		voice031.Stop();
		voice032.Stop();
		voice033.Stop();
	}
	
	public void PlaySound(string name)
	{
		// With sound effects off nothing plays, and a name not listed in the switch also plays
		// nothing.
		if (!SoundManager.instance.m_bPlaySoundEffect)
			return;		
		
		switch(name)
		{
			case "voice001" : voice001.Play(); break;
			case "voice002" :
				// Random.Range with int bounds excludes the upper bound, so rand is 1 to 10 and
				// each of the ten clips has a one-in-ten chance; a value of 10 falls through to
				// the final else.
				int rand = UnityEngine.Random.Range(1 , 11);
			if(rand == 1)
				voice002_1.Play();
			else if( rand == 2)
				voice002_2.Play();
			else if( rand == 3)
				voice002_3.Play();
			else if( rand == 4)
				voice002_4.Play();
			else if( rand == 5)
				voice002_5.Play();
			else if( rand == 6)
				voice002_6.Play();
			else if( rand == 7)
				voice002_7.Play();
			else if( rand == 8)
				voice002_8.Play();
			else if( rand == 9)
				voice002_9.Play();
			else
				voice002_10.Play();
			break;
			
			case "voice003" : 
				if(!m_bVoice003)
				{
					voice003_1.Play();
					m_bVoice003 = true;
				}
				else
				{
					voice003_2.Play();
					m_bVoice003 = false;
				}
				break;
				
			case "voice004" : voice004.Play(); break;
			case "voice005" : voice005.Play(); break;
			case "voice006" : voice006.Play(); break;
			case "voice007" : voice007.Play(); break;
			case "voice008" : voice008.Play(); break;
			case "voice009" : voice009.Play(); break;
			case "voice010" : voice010.Play(); break;
			case "voice011" : voice011.Play(); break;
			case "voice012" : voice012.Play(); break;
			case "voice013" : voice013.Play(); break;
			case "voice014" : voice014.Play(); break;
			case "voice015" : voice015.Play(); break;
			case "voice016" : voice016.Play(); break;
			case "voice017" : voice017.Play(); break;
			case "voice018" : voice018.Play(); break;
			case "voice019" : voice019.Play(); break;
			case "voice020" : voice020.Play(); break;
			case "voice021" : voice021.Play(); break;
			case "voice022" : voice022.Play(); break;
			case "voice023" : voice023.Play(); break;
			case "voice024" : voice024.Play(); break;
			case "voice025" : voice025.Play(); break;
			case "voice026" : voice026.Play(); break;
			case "voice027" : voice027.Play(); break;
			case "voice028" : voice028.Play(); break;
			case "voice029" : voice029.Play(); break;
			case "voice030" : voice030.Play(); break;
			case "voice031" : voice031.Play(); break;
			case "voice032" : voice032.Play(); break;
			case "voice033" : voice033.Play(); break;
		}
	}
}
