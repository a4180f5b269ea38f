/*
 * Runs the battle side of a dungeon run as a frame-driven state machine: Update reads mDStatus and
 * the timer fields each frame and advances one step, while puzzle callbacks (EndBubbleMove,
 * BubbleBurst, EndBubbleBurst) feed combo results in. A player turn flows from bubble bursts into
 * per-hero stored attack, then the BBangTuigi combo multiplier, then one hero attack per 0.1 s
 * tick and damage-over-time debuffs. After that, enemies whose attack turn reached zero hit the
 * player one every 0.5 s, buff attacks run, and the loop returns to READY. Delays between steps go
 * through SetNextWorkReserve, which parks the state in WAIT and later calls the named method by
 * SendMessage. Party and enemy view objects are named with their index into listParty and
 * ListEnemy, and most lookups parse that name back, so the lists and objects must stay aligned.
 * Progress, gold and runes are saved through mg_puzzle_cross with a state tag such as "ING", "OVR"
 * or "CLR", and StartDungeon resumes from that save.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Mono.Data.Sqlite;

/// <summary>
/// Scene component that owns the battle. Other classes reach it through the static instance
/// property, and several fields are public so those classes can read and set battle flags such as
/// m_bGameOver, m_bFeverMode and m_bSkillActive directly.
/// </summary>
public class mg_dungeon : MonoBehaviour 
{
    /// <summary>
    /// Steps of the battle loop. Update has per-frame work only for CREATEENEMY, READY,
    /// RT_BBANGTUIGI, RT_MYARMYATTACK, RT_ENEMYATTACK, BUFFATTACK and RT_GAME_END_EFFECT. WAIT
    /// holds the loop while a reserved call counts down, and the remaining values have no Update
    /// block in this class.
    /// </summary>
    public enum DSTATUS
    {	INIT						= 0,
    	SHOWSTAGEINFO				,
    	CREATEENEMY					,
    	READY						,
    	WAIT						,
    	BREAKEPUZZLE				,
        RT_BBANGTUIGI				,		// 빵튀기 시작
        RT_MYARMYATTACK				,		// 내군대 순차 공격 
        RT_DIEENEMYCLEAR			,		// 적 죽으면 시체 치우기
        RT_ENEMYATTACK				,		// 적군대 순차 공격
        ROUNDOFFTURN				,		// 코스트 1 증가, 턴증가, Hp 20프로 회복
        BUFFATTACK					,
        RT_NEXTSTAGE				,		// 다음 스테이지로 가기.
        RT_GAME_END_EFFECT			,		// 마지막 스테이지 한 사람이 다 죽이면 빛나는 이펙
        RT_GAME_END_EXIT			,
    }

    /// <summary>
    /// Length of each BBangTuigi tick in seconds. Ani_DamageBBangtuigi spends one tick before
    /// applying the combo multiplier and a second before ending the phase, so the phase takes about
    /// twice this value.
    /// </summary>
    private const float mDefaultBBangTuigiTime = 0.5f;			// 버블이 사라지고, 유닛이동후 빵튀기 시작하기전의 딜레이 타임
    /// <summary>
    /// Bubble count at or above which a single burst sets m_bAllAttack on every matching hero, so
    /// that hero strikes each living enemy instead of one target. A 6-bubble burst qualifies and a
    /// 5-bubble one does not.
    /// </summary>
    private const int MaxAllAttackCount = 6;
    
    /// <summary>
    /// Current battle step. Update branches on it every frame, and SetNextWorkReserve parks it at
    /// WAIT so no per-state block runs until the reserved method is sent.
    /// </summary>
    public mg_dungeon.DSTATUS mDStatus;
    /// <summary>
    /// Cached instance, filled lazily by the instance property on first access.
    /// </summary>
    private static mg_dungeon s_instance = null;
    private ArrayList mBBangTuigiText = new ArrayList();
    private ArrayList mGetItem = new ArrayList();
    private ArrayList mReserveItem = new ArrayList();
    /// <summary>
    /// Seconds elapsed in the current BBangTuigi tick; reset to zero by StartBBangTuigi and after
    /// each tick.
    /// </summary>
    private float mNowBBangTuigiTime;
    /// <summary>
    /// Bursts counted in the current player move. BubbleBurst raises it; EndBubbleMove,
    /// StartEnemyAttack and CheckNextStage zero it. Its value picks combo sounds and text, scales
    /// stored attack and heal in CalMyArmyBBangTuigiDamage, and is passed to the LS14 upgrade in
    /// GetLeaderSkillAtt.
    /// </summary>
    private int mBBangTuigiCount;
    private int mNowStageNum;
    public Twinkle_Txt mTxtNowStage;
    /// <summary>
    /// Interval and elapsed time for party attacks in RT_MYARMYATTACK (0.1 s, set by
    /// StartMyArmyAttack) and for buff attacks in BUFFATTACK (0.2 s, set by CheckEndGame). Both
    /// states share this pair.
    /// </summary>
    private float mMaxMyArmyAttackTimeGap;
    private float mNowMyArmyAttackTimeGap;
    /// <summary>
    /// Interval and elapsed time between enemy spawns during CREATEENEMY; StartEnemyCreate sets the
    /// interval to 0.1 s.
    /// </summary>
    private float mMaxEnemyCreateTime;
    private float mNowEnemyCreateTime;
    /// <summary>
    /// Interval and elapsed time between enemy strikes during RT_ENEMYATTACK; StartEnemyAttack sets
    /// the interval to 0.5 s.
    /// </summary>
    private float mMaxEnemyAttackTimeGap;
    private float mNowEnemyAttackTimeGap;
    private int mMyArmyMaxCommonHP;
    private int mMyArmyNowCommonHP;
    /// <summary>
    /// Reservation state for the delayed call. While mNextWorkReserve is true, Update adds frame
    /// time to mNowNextWorkTime and, once it reaches mMaxNextWorkTime, ApplyNextWork sends
    /// mNextWorkFunctionName to this object. Only one reservation exists at a time, so a new
    /// SetNextWorkReserve replaces a pending one.
    /// </summary>
    private bool mNextWorkReserve;
    private float mMaxNextWorkTime;
    private float mNowNextWorkTime;
    private string mNextWorkFunctionName;
    private object mNextWorkFunctionData;
    public battle_MoveBomb mBaseBombPrefab;
    public Twinkle_Txt mBaseTwinkleTxtPrifab;
    /// <summary>
    /// Z depth forced onto every effect start and end point, so balls sit on one layer whatever the
    /// source object's depth.
    /// </summary>
    public float mBaseEffectObjectPos_Z;

    /// <summary>
    /// Returns the cached manager, searching the scene with FindObjectOfType the first time. If
    /// none is found it logs and returns null, and later calls search again.
    /// </summary>
    public static mg_dungeon instance
    {
        get{
            if(null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(mg_dungeon)) as mg_dungeon;	
                if(null == s_instance)
                {								
                    Debug.Log("Fail to get Manager Instance");
                }
            }
            return s_instance;
        }
    }

    public GameObject mainMenu;												// 파티배치의 위치를 조정하는 정보를 가지고 있어서 참조

    public PlayerAreaControl PlayerArea;

    private int m_nMaxStage;
    private int m_nPlayerRecup;
    private int m_nQuestNum;
    /// <summary>
    /// Party button objects, one per non-empty party slot. CreateMyArmy names each with its
    /// listParty index, so int.Parse(name) maps an object back to its hero. The list position and
    /// the slot index differ when slots before it are empty.
    /// </summary>
    private List<PartyPlayerControl> PartyListOBJ = new List<PartyPlayerControl>();

    /// <summary>
    /// Enemy view objects in spawn order, each named with its ListEnemy index. Code that walks this
    /// list parses the name to reach the hero data.
    /// </summary>
    private List<EnemyControl> EnemyListOBJ = new List<EnemyControl>();
    public EnemyControl EnemyOBJ;
    public GameObject EnemyAreaOBJ;
    /// <summary>
    /// Sum of the image widths of enemies spawned so far this stage. CallCreateEnemy_one uses it to
    /// place the next enemy to the right of the previous ones.
    /// </summary>
    private float m_EnemyfWidth;
    /// <summary>
    /// Enemy data for the current stage, taken from EnemyManager in SetEnemyInfo. Current HP,
    /// attack countdown and pending attack live here, not on the view objects.
    /// </summary>
    private List<HeroClass> ListEnemy = new List<HeroClass>();
    /// <summary>
    /// Index of the next enemy CallCreateEnemy_one will spawn; spawning is done when it equals
    /// ListEnemy.Count.
    /// </summary>
    private int m_nEnemyListCount;

    /// <summary>
    /// Party hero data by slot. Slot 0 supplies m_classLeaderSkill and slot 5 supplies
    /// m_classMercSkill, so the list is expected to hold at least six entries. A slot whose
    /// m_nMyHeroSQ is 0 is treated as empty.
    /// </summary>
    private List<HeroClass> listParty = new List<HeroClass>();
    public Vector3 PartyBTNPos = new Vector3(0, 180, 1);
    public PartyPlayerControl PartyPlayerPrefabs;
    /// <summary>
    /// Horizontal step between party buttons; CreateMyArmy adds 20 more after slot 4.
    /// </summary>
    private float SpaceBTNWidth = 116f;

    /// <summary>
    /// Enemies chosen by CalEnemyAttackDamage to strike this round, in view-list order. Update
    /// walks this list one entry per 0.5 s using m_nEnemyAttackCount.
    /// </summary>
    private List<EnemyControl> EnemyAttackList = new List<EnemyControl>();
    private int m_nEnemyAttackCount;
    private bool m_bStartEnemyAttack;
    
    /// <summary>
    /// Heal gathered from heal bubbles this move. CalMyArmyDamage adds to it, and
    /// CalMyArmyBBangTuigiDamage scales it by the combo and adds skill and buff heal.
    /// CallAttackToEnemy applies it on its first tick and zeroes it.
    /// </summary>
    private int m_nFinalRecup;
    public MenuAreaControl MenuAreaCon;
    public int m_nGetMoney;
    public int m_nGetRune;
    
    public GameObject DungeonCam;
    public tk2dSprite DropItemOBJ;
    public Transform EnemyPos;

    private float m_fGameEndTime;
    /// <summary>
    /// Set when a stage is cleared. Update then waits 1 s, loads the next stage's enemies and
    /// starts its intro.
    /// </summary>
    private bool m_bStageEnd;
    private float m_fStageEndTime;
    /// <summary>
    /// Raised when the player's health runs out and no LS06 roll saves them. Update then plays the
    /// game-over sequence, and CheckEndGame hands over to mg_puzzle_cross.GameOver instead of
    /// starting another turn.
    /// </summary>
    public bool m_bGameOver;
    private bool m_bSelectEnemy;
    public GameObject GameOverOBJ;
    public GameObject StageClearOBJ;
    public GameObject StageClearLightOBJ;
    private float m_fGameOverTermTime;
    private bool m_bPlayGameOverAni;
    private bool m_bPlayStageClearAni;
    private bool m_bStartFireWork;
    private float m_fFireWorkTermTime;
    public tk2dAnimatedSprite FireWorkAOBJ;
    public tk2dAnimatedSprite FireWorkBOBJ;

    public GameObject BossStageAni;

    /// <summary>
    /// ListEnemy index of the enemy the player picked for focused attack, or -1 for automatic
    /// targeting. It is cleared whenever that enemy reaches 0 HP.
    /// </summary>
    private int m_nSelectEnemy = -1;

    /// <summary>
    /// Skill objects of the heroes in slots 0 and 5. Their m_sSkillType codes are checked across
    /// the turn: LS12 at setup, LS07 at start, LS04 and LS05 at turn end, LS01/02/11/13/14 on each
    /// hit, LS16 before enemy attacks, LS03/LS10 and LS06 on enemy hits, LS15 on reflect.
    /// </summary>
    private SkillClass m_classLeaderSkill;
    private SkillClass m_classMercSkill;
    /// <summary>
    /// True while the skill info popup is shown because a hero button was held; the next mouse
    /// release hides it.
    /// </summary>
    private bool m_nShowSkillInfo;

    /// <summary>
    /// True from StartSkill until the hero's UseSkillAni stops; Update then runs UseSkill for
    /// m_SelectHero.
    /// </summary>
    private bool m_bUseSkillEffect;
    private int m_nBuffAttackCount;
    /// <summary>
    /// Marks which half of the BBangTuigi phase comes next: false means apply the multiplier, true
    /// means end the phase.
    /// </summary>
    private bool m_bBBangTuigiEnd;

    /// <summary>
    /// Set when an auto skill fires from a button press; it blocks further button handling until
    /// the mouse is released.
    /// </summary>
    private bool m_bUseSkill;
    public tk2dAnimatedSprite DungeonCamEffect;
    public List<BuffDebuffClass> m_PlayerBuffList = new List<BuffDebuffClass>();
    /// <summary>
    /// Hero whose skill animation is playing; UseSkill runs for it when m_bUseSkillEffect finishes.
    /// </summary>
    private HeroClass m_SelectHero = new HeroClass();

    /// <summary>
    /// Fever state, set from outside. While m_bFeverMode is on, SetAttack uses the attribute from
    /// m_nFeverAtt instead of the hero's own.
    /// </summary>
    public bool m_bFeverMode;
    public int m_nFeverAtt;
    /// <summary>
    /// While m_bSkillActive is true, hero buttons are ignored. After m_fSkillActiveTimeLimit
    /// seconds Update clears it, saves with "ING" and calls SetAlpha(false). UseSkillEffect picks
    /// the limit per skill type.
    /// </summary>
    public bool m_bSkillActive;
    private float m_fSkillActiveTime;
    private float m_fSkillActiveTimeLimit = 1.5f;


    public SpecialComboControl SpecialCombo;
    /// <summary>
    /// Item drops expected for this stage, from EnemyManager.GetDropCount in StageSetting. The
    /// m_bCheckNext wait holds until at least this many dropped items report m_bDroped.
    /// </summary>
    private int m_nItemDropCount;
    /// <summary>
    /// Set by CheckEnemyAllDie(true). Update then waits for drops and a short delay before calling
    /// CheckNextStage.
    /// </summary>
    private bool m_bCheckNext;
    private List<RuneBoxControl> DropItemList = new List<RuneBoxControl>();
    /// <summary>
    /// Delay after drops finish before moving to the next stage; 0.5 s by default.
    /// </summary>
    private float m_fEnemyDieDelayTime;
    private float m_fEnemyDieDelayTimeLimit = 0.5f;
    /// <summary>
    /// Effect grade read by other classes while a hit is shown. SetAttack resets it to 0, skill
    /// attacks set 1 or 2, and reflected hits set 1.
    /// </summary>
    public int m_nSkillAttackGrade;
    /// <summary>
    /// Start value for the lowest-HP searches in TargetToEnemy and SettingAttack, larger than any
    /// HP those searches are expected to meet.
    /// </summary>
    public long CheckMaxHp = 9000000000000000000;
    public GameObject MainCamShake;
    public CameraShake DungeonCamShake;
    public CameraShake GameUIShake;
    /// <summary>
    /// Limits ShakeScreen to one shake per UseSkill call; UseSkill clears it.
    /// </summary>
    private bool m_bShkeScreen;
    /// <summary>
    /// Player health as tracked through the enemy round. SetStateEnemyAttack copies current health
    /// here, and each strike subtracts its damage at once, ahead of the ball's arrival, so death is
    /// decided inside CallAttackToMyArmy.
    /// </summary>
    private int m_nCurrentPlayerHealth;
    /// <summary>
    /// Set when a saved game is restored in the "OVR" state, so the game-over sequence does not
    /// save "OVR" a second time.
    /// </summary>
    public bool m_bLoadData;

    /// <summary>
    /// Enemies that struck the player this round, in strike order, and how many of their hits
    /// CheckReflectDamage has processed. ReflectDamage targets the entry at m_nAttackEnemyCount.
    /// </summary>
    private List<int> m_nAttackEnemyList = new List<int>();
    private int m_nAttackEnemyCount;

    private List<SBubbleList> m_SbubbleList = new List<SBubbleList>();

    /// <summary>
    /// AT14 and AT17 effects. AT14 scales stored attack by m_fAT14TurnPassVal in CallAttackToEnemy
    /// and is then cleared. AT17 scales attack gained from matching bursts by m_fAT17TurnAttVal
    /// (any attribute when m_nAT17TurnAttOpt is 5) until EndBBangTuigi clears it. Both are saved
    /// and restored with the game data.
    /// </summary>
    public bool m_bAT14TurnPass;
    public float m_fAT14TurnPassVal;
    public bool m_bAT17TurnAtt;
    public int m_nAT17TurnAttOpt;
    public float m_fAT17TurnAttVal;

    public int nPlayerRecup
    {
        get{
            return	m_nPlayerRecup;
        }
    }

    public int NowStageNum
    {
        get{
            return	mNowStageNum;
        }
    }

    public int MaxStageNum
    {
        get{
            return m_nMaxStage;
        }
    }

    public List<EnemyControl> GetListEnemyOBJ()
    {
        return EnemyListOBJ;
    }

    public EnemyControl GetEnemyOBJ(int Index)
    {
        return EnemyListOBJ[Index];
    }

    public List<HeroClass> GetListEnemy()
    {
        return ListEnemy;
    }

    /// <summary>
    /// Hides the boss-stage banner until ShowNowStageInfo shows it on a boss stage.
    /// </summary>
    void Start () 
    {
        BossStageAni.SetActiveRecursively(false);
    }
	
    // Update is called once per frame
    void Update () 
    {
        // Counts down a call reserved by SetNextWorkReserve. This runs before the state checks
        // below, so a method it sends can change mDStatus and have its effect in the same frame.
        if(mNextWorkReserve)
        {
            mNowNextWorkTime	+= Time.deltaTime;
            if(mNowNextWorkTime >= mMaxNextWorkTime)
            {
                ApplyNextWork();
            }
        }

        // Spawns one enemy each time the 0.1 s interval elapses. The final spawn calls ReadyGame,
        // which leaves CREATEENEMY.
        if( mDStatus == mg_dungeon.DSTATUS.CREATEENEMY )
        {
            mNowEnemyCreateTime += Time.deltaTime;
            if(mNowEnemyCreateTime >= mMaxEnemyCreateTime)
            {
                mNowEnemyCreateTime = 0f;
                CallCreateEnemy_one();
            }
        }


        // Each frame of the BBangTuigi phase advances its timer; the two-tick logic lives in
        // Ani_DamageBBangtuigi.
        if(mDStatus == mg_dungeon.DSTATUS.RT_BBANGTUIGI)
        {
            Ani_DamageBBangtuigi();
        }

        // Every 0.1 s one hero with stored attack fires through CallAttackToEnemy. When no hero is
        // left, that call moves on to EndMyArmyAttack, which leaves this state.
        if(mDStatus == mg_dungeon.DSTATUS.RT_MYARMYATTACK)
        {
            mNowMyArmyAttackTimeGap += Time.deltaTime;
            if(mNowMyArmyAttackTimeGap >= mMaxMyArmyAttackTimeGap)
            {
                mNowMyArmyAttackTimeGap = 0f;
                CallAttackToEnemy();
            }
        }

        // Every 0.5 s the next enemy in EnemyAttackList strikes. After the last one the state
        // becomes ROUNDOFFTURN, which has no block here, so the loop resumes only once
        // EndEnemyAttack is reserved, as EndEnemyTurn or a game-over strike does.
        if(mDStatus == mg_dungeon.DSTATUS.RT_ENEMYATTACK)
        {
            mNowEnemyAttackTimeGap += Time.deltaTime;
            if(mNowEnemyAttackTimeGap >= mMaxEnemyAttackTimeGap)
            {
                mNowEnemyAttackTimeGap = 0f;
                // An attacker whose m_nCurrentATK is 0 sets the timer to the full interval, so the
                // next entry goes on the following frame instead of 0.5 s later.
                CallAttackToMyArmy(m_nEnemyAttackCount);
                m_nEnemyAttackCount++;
                if(m_nEnemyAttackCount >= EnemyAttackList.Count)
                {
                    SetStatus(mg_dungeon.DSTATUS.ROUNDOFFTURN);
                }
            }
        }

        // Clear sequence in two 2 s halves. The first half saves "CLR", plays sounds, shows the
        // clear panel and starts fireworks. The second switches to RT_GAME_END_EXIT and calls
        // GameUIManager.StageClear. StartDungeon sets m_fGameEndTime to 2 when restoring a cleared
        // save, so the first half runs at once.
        if( mDStatus == mg_dungeon.DSTATUS.RT_GAME_END_EFFECT )
        {
            m_fGameEndTime += Time.deltaTime;

            if(!m_bPlayStageClearAni)
            {
                if(m_fGameEndTime >= 2f)
                {
                    mg_puzzle_cross.instance.SaveGameData("CLR",false);
                    SoundManager.instance.StopSound("GameOver");
                    SoundManager.instance.PlaySound("StageClear", false);
                    SoundManager_TW.instance.PlaySound_Kind(13,4,false,2);

                    StageClearOBJ.SetActiveRecursively(true);
                    StageClearLightOBJ.SetActiveRecursively(false);
                    StageClearOBJ.animation.Play();							// 게임 종료를 할때 어둡게 보이는 것을 제거.

                    // Fireworks stay on after this; only init and DungeonAllReset turn
                    // m_bStartFireWork off.
                    m_fGameEndTime = 0f;
                    m_bPlayStageClearAni = true;
                    m_bStartFireWork = true;
                }
            }
            else
            {
                if(m_fGameEndTime >= 2f)
                {
                    SetStatus(mg_dungeon.DSTATUS.RT_GAME_END_EXIT);

                    m_fGameEndTime = 0f;
                    m_bPlayStageClearAni = false;

                    GameUIManager.instance.StageClear();
                }
            }
        }

        // SetEnemyInfo replaces ListEnemy and the enemy objects for the stage number
        // CheckNextStage already raised, before StageSetting starts the intro that ends in
        // spawning them.
        if(m_bStageEnd)
        {
            m_fStageEndTime += Time.deltaTime;
            if(m_fStageEndTime >= 1f)
            {
                m_bStageEnd = false;
                m_fStageEndTime = 0f;

                SetEnemyInfo();
                StageSetting();
            }
        }

        // Game-over sequence. After 2 s it saves "OVR" (skipped for a restored game over), shows
        // the panel and queues the sound 0.5 s later. After 4 more seconds it clears the flag and
        // opens the continue menu.
        if(m_bGameOver)
        {
            m_fGameOverTermTime += Time.deltaTime;

            if(!m_bPlayGameOverAni)
            {
                if(m_fGameOverTermTime >= 2f)
                {
                    if(!m_bLoadData)
                    {
                        mg_puzzle_cross.instance.SaveGameData("OVR",false);
                    }

                    SoundManager.instance.StopSound("GameOver");

                    m_bPlayGameOverAni = true;
                    m_fGameOverTermTime = 0f;
                    GameOverOBJ.SetActiveRecursively(true);
                    Invoke("PlayGameOverSound", 0.5f);
                    GameOverOBJ.animation.Play();							// 게임 종료를 할때 어둡게 보이는 것을 제거.
                }
            }
            else
            {
                if(m_fGameOverTermTime >= 4f)
                {
                    m_bPlayGameOverAni = false;
                    m_bGameOver = false;
                    m_fGameOverTermTime = 0f;

                    GameUIManager.instance.ShowContinueMenu();
                }
            }
        }

        // While fireworks run, every 0.5 s this spawns 2 to 5 of them, because Random.Range with
        // int bounds excludes 6. Each is one of two prefab kinds at random, placed at a random
        // point in a 750 by 1280 box around the origin with a random colour, and destroyed after 1
        // s.
        if(m_bStartFireWork)
        {
            m_fFireWorkTermTime += Time.deltaTime;
            if(m_fFireWorkTermTime >= 0.5f)
            {
                m_fFireWorkTermTime = 0f;
                int nChildCount = UnityEngine.Random.Range(2,6);
                for(int i=0;i<nChildCount;i++)
                {
                    tk2dAnimatedSprite fireWork;
                    int nFireWorkType = UnityEngine.Random.Range(0,2);
                    float nPosX = UnityEngine.Random.Range(-375f, 375f);
                    float nPosY = UnityEngine.Random.Range(-640f, 640f);
                    if(nFireWorkType == 0)
                    {
                        fireWork = (tk2dAnimatedSprite)Instantiate(FireWorkAOBJ);
                    }
                    else
                    {
                        fireWork = (tk2dAnimatedSprite)Instantiate(FireWorkBOBJ);
                    }

                    fireWork.transform.position = new Vector3(nPosX,nPosY,20f);
                    float nColorR = UnityEngine.Random.Range(0f,1f);
                    float nColorG = UnityEngine.Random.Range(0f,1f);
                    float nColorB = UnityEngine.Random.Range(0f,1f);
                    fireWork.color = new Color(nColorR,nColorG,nColorB,1f);

                    fireWork.Play();
                    UnityEngine.Object.DestroyObject(fireWork.gameObject,1f);
                }
            }
        }

        // Hero button handling runs only while READY, while the puzzle reports m_bReady, and while
        // the game is not over. Holding the mouse on a hero either uses a charged skill or shows
        // its info; a release closes the info and clears m_bUseSkill.
        if(mDStatus == mg_dungeon.DSTATUS.READY && mg_puzzle_cross.instance.m_bReady)
        {
            if(!m_bGameOver)
            {
                if(Input.GetMouseButton(0))
                {
                    // In the first tutorial quest, steps up to 21 other than 19 ignore hero
                    // buttons. The return leaves Update, so the BUFFATTACK, skill and next-stage
                    // checks below also wait while the button is held.
                    if(CMDefineData.OPT_Game_tuto == "Y" && UIManager.instance.m_nSelectMissionNum == 1 && UIManager.instance.m_nSelectQuestNum == 1)
                    {
                        if(mg_puzzle_cross.instance.m_nTutoStep <= 21 && mg_puzzle_cross.instance.m_nTutoStep != 19)
                            return;
                    }
                    // Buttons are ignored while a popup is open, a skill is starting or settling,
                    // a stage is ending, the next stage is pending, or the puzzle has a press in
                    // progress.
                    if(!GameUIManager.instance.bShowPop && !m_bUseSkill && !m_bSkillActive && !m_bStageEnd && !m_bCheckNext && !mg_puzzle_cross.instance.m_bClickDown)
                    {
                        for(int i=0;i<PartyListOBJ.Count;i++)
                        {
                            if(PartyListOBJ[i].m_bClick == true)			// 스킬 버튼을 눌렀을때
                            {
                                // The object name holds the hero's listParty slot.
                                int nIndex = int.Parse(PartyListOBJ[i].name);
                                // A hero with no skill (index 0), or with a skill not yet charged,
                                // only shows its info. Charged means m_nCurrentSkillTurn has
                                // reached m_nSkillUseTurn.
                                if(listParty[nIndex].m_nSkillIndex != 0)
                                {
                                    if(listParty[nIndex].m_nCurrentSkillTurn >= listParty[nIndex].m_nSkillUseTurn)
                                    {
                                        // Without auto skill a confirm popup is shown. With it,
                                        // the skill starts at once and m_bUseSkill blocks repeats
                                        // until the mouse is released.
                                        if(!GameManager.instance.m_bAutoSkill)
                                        {
                                            GameUIManager.instance.ShowUseSkill(listParty[nIndex]);
                                        }
                                        else
                                        {
                                            m_bUseSkill = true;
                                            UseSkillEffect(listParty[nIndex]);
                                        }
                                    }
                                    else
                                    {
                                        m_nShowSkillInfo = true;
                                        GameUIManager.instance.ShowSkillInfo(listParty[nIndex]);
                                    }
                                }
                                else
                                {
                                    m_nShowSkillInfo = true;
                                    GameUIManager.instance.ShowSkillInfo(listParty[nIndex]);
                                }
                            }
                        }
                    }
                }

                if(m_nShowSkillInfo)
                {
                    if(Input.GetMouseButtonUp(0))
                    {
                        m_nShowSkillInfo = false;
                        GameUIManager.instance.HideSkillInfo();
                    }
                }

                if(Input.GetMouseButtonUp(0) && m_bUseSkill)
                {
                    m_bUseSkill = false;
                }
            }
        }

        // Buff attacks run one per 0.2 s through PlayerBuffManager.AttackBuffList. Once
        // m_nBuffAttackCount reaches the manager's attack buff count, EndTurn readies the next
        // move.
        if(mDStatus == mg_dungeon.DSTATUS.BUFFATTACK)
        {
            mNowMyArmyAttackTimeGap += Time.deltaTime;
            if(mNowMyArmyAttackTimeGap >= mMaxMyArmyAttackTimeGap)
            {
                mNowMyArmyAttackTimeGap = 0f;
                PlayerBuffManager.instance.AttackBuffList(m_nBuffAttackCount);
                m_nBuffAttackCount ++;
                if(m_nBuffAttackCount >= PlayerBuffManager.instance.GetAttackBuffCount())
                {
                    EndTurn();
                }
            }
        }

        // Waits for the hero's skill animation to stop before applying the skill, so damage lands
        // after the effect. GetHeroListIndex gives a PartyListOBJ position.
        if(m_bUseSkillEffect)
        {
            int Index = GetHeroListIndex(m_SelectHero);
            if(!PartyListOBJ[Index].UseSkillAni.Playing)
            {
                m_bUseSkillEffect = false;
                UseSkill(m_SelectHero);
            }
        }

        // Ends the skill pause after m_fSkillActiveTimeLimit, saving the battle as "ING" and
        // restoring puzzle alpha.
        if(m_bSkillActive)
        {
            m_fSkillActiveTime += Time.deltaTime;
            if(m_fSkillActiveTime >= m_fSkillActiveTimeLimit)
            {
                m_fSkillActiveTime = 0f;
                m_bSkillActive = false;
                mg_puzzle_cross.instance.SaveGameData("ING",false);
                mg_puzzle_cross.instance.SetAlpha(false);
            }
        }

        // After all enemies die, this waits until the dropped-item count reaches m_nItemDropCount,
        // then another 0.5 s, before CheckNextStage. For example, with 2 expected drops and 1
        // landed the timer does not run; once 2 report m_bDroped it runs.
        if(m_bCheckNext)
        {
            if(m_nItemDropCount <= GetEnemyDropCount())
            {
                m_fEnemyDieDelayTime += Time.deltaTime;
                if(m_fEnemyDieDelayTime >= m_fEnemyDieDelayTimeLimit)
                {
                    m_fEnemyDieDelayTime = 0f;
                    m_bCheckNext = false;
                    CheckNextStage();
                }
            }
        }
    }

    /// <summary>
    /// Invoked 0.5 s after the game-over panel appears.
    /// </summary>
    private void PlayGameOverSound()
    {
        SoundManager.instance.PlaySound("GameOver", false);
        SoundManager_TW.instance.PlaySound_Kind(15,4,false,2);
    }

    /// <summary>
    /// Counts dropped items whose m_bDroped flag is set; Update compares the result with
    /// m_nItemDropCount.
    /// </summary>
    private int GetEnemyDropCount()
    {
        int nCheck = 0;

        for(int i = 0; i<DropItemList.Count ;i++)
        {
            if(DropItemList[i].m_bDroped)
            {
                nCheck++;
            }
        }

        return nCheck;
    }

    /// <summary>
    /// Shows and plays the stage-clear light. It is called from outside, since Update's clear
    /// sequence hides it.
    /// </summary>
    public void PlayStageClearLight()
    {
        StageClearLightOBJ.SetActiveRecursively(true);
        StageClearLightOBJ.animation.Play();
    }

    public int GetEnemyAttackCount()
    {
        return EnemyAttackList.Count;
    }
// 적의 턴이 끝났을 때
    public void EndEnemyTurn()
    {
        // Reserves EndEnemyAttack with no delay, putting the loop in WAIT. Called from outside
        // when the enemy strikes have finished.
        SetNextWorkReserve(0f,"EndEnemyAttack", null);
    }


// 스테이지 시작시 초기화
    public void init()
    {
        // Resets per-quest state before a dungeon starts: reads the quest's stage count, hides the
        // end panels, destroys leftover enemy and party objects, and clears selection, drops,
        // reserved work and buffs. Stage number, gold and runes come from the save when a usable
        // one is loaded; otherwise they start at 1, 0 and 0.
        m_bFeverMode = false;
        // UICamera is looked up once and kept for ShakeScreen.
        if(MainCamShake == null)
        {
            MainCamShake = GameObject.Find("UICamera");
        }
        DungeonCam.SetActiveRecursively(true);
        DungeonCam.animation.Stop();

        DungeonCamEffect.gameObject.SetActiveRecursively(false);

        m_bCheckNext = false;
        m_nItemDropCount = 0;
        DropItemList.Clear();

        m_nQuestNum = UIManager.instance.m_nSelectQuestNum;
        QuestClass qc = MissionQuestManager.instance.GetQuest(m_nQuestNum);
        GameUIManager.instance.SettingMap(qc.m_sType);


        m_nMaxStage = qc.m_nStageCount;
        PlayerArea.ClearBuffList();
        PlayerArea.ResetFeverMode();
        mg_puzzle_cross.instance.m_bContinue = false;
        m_fFireWorkTermTime = 0f;
        m_bStartFireWork = false;
        m_bPlayGameOverAni = false;
        GameOverOBJ.SetActiveRecursively(false);
        StageClearOBJ.SetActiveRecursively(false);

        m_nSelectEnemy = -1;
        m_bSelectEnemy = false;
        m_bGameOver = false;
        m_fGameEndTime = 0f;
        // Setting INIT here stops any Update block still running from a previous run.
        SetStatus(mg_dungeon.DSTATUS.INIT);


        if(EnemyListOBJ.Count > 0)
        {
            for(int i = 0;i <  EnemyListOBJ.Count;i++)
            {
                UnityEngine.Object.DestroyObject(EnemyListOBJ[i].gameObject);
            }
        }
        EnemyListOBJ.Clear();

        if(PartyListOBJ.Count > 0)
        {
            for(int i = 0;i <  PartyListOBJ.Count;i++)
            {
                UnityEngine.Object.DestroyObject(PartyListOBJ[i].gameObject);
            }        
        }
        PartyListOBJ.Clear();



        // 이어하기
        if(SaveLoadManager.instance.m_bLoadGame)
        {
            // A save is used only when it has data and is not flagged empty; otherwise the branch
            // below resets as for a new game.
            if(SaveLoadManager.instance.m_strUseGameData.Length > 0 && !SaveLoadManager.instance.m_bNoGameData)
            {
                mNowStageNum = SaveLoadManager.instance.m_GameData.m_nStageNB;
                m_nGetMoney = SaveLoadManager.instance.m_GameData.m_nGetGold;
                m_nGetRune = SaveLoadManager.instance.m_GameData.m_nGetRune;

                string strStageName = string.Empty;
                // A save taken after the last stage can hold a stage number above the maximum, so
                // the label is capped: stage 6 of 5 shows 5/5.
                if(mNowStageNum > m_nMaxStage)
                {
                    strStageName = m_nMaxStage + "/" + m_nMaxStage;
                }
                else
                {
                    strStageName = mNowStageNum + "/" + m_nMaxStage;
                }
                MenuAreaCon.StageText.text = strStageName;
                MenuAreaCon.StageTextBG.text = strStageName;
                MenuAreaCon.MoneyText.text = m_nGetMoney.ToString();
                MenuAreaCon.MoneyTextBG.text = m_nGetMoney.ToString();
                MenuAreaCon.RuenText.text = m_nGetRune.ToString();
                MenuAreaCon.RuenTextBG.text = m_nGetRune.ToString();
                // AT14 and AT17 effects in force at save time carry over.
                m_bAT14TurnPass = SaveLoadManager.instance.m_GameData.m_bAT14TurnPass;
                m_fAT14TurnPassVal = SaveLoadManager.instance.m_GameData.m_fAT14TurnPassVal;
                m_bAT17TurnAtt = SaveLoadManager.instance.m_GameData.m_bAT17TurnAtt;
                m_nAT17TurnAttOpt = SaveLoadManager.instance.m_GameData.m_nAT17TurnAttOpt;
                m_fAT17TurnAttVal = SaveLoadManager.instance.m_GameData.m_fAT17TurnAttVal;
            }
            else
            {
                MenuAreaCon.StageText.text = string.Empty;
                MenuAreaCon.MoneyText.text = "0";
                MenuAreaCon.RuenText.text = "0";
                MenuAreaCon.StageTextBG.text = string.Empty;
                MenuAreaCon.MoneyTextBG.text = "0";
                MenuAreaCon.RuenTextBG.text = "0";
                mNowStageNum = 1;

                m_nGetMoney = 0;
                m_nGetRune = 0;
            }
        }
        else
        {
            MenuAreaCon.StageText.text = string.Empty;
            MenuAreaCon.MoneyText.text = "0";
            MenuAreaCon.RuenText.text = "0";
            MenuAreaCon.StageTextBG.text = string.Empty;
            MenuAreaCon.MoneyTextBG.text = "0";
            MenuAreaCon.RuenTextBG.text = "0";
            mNowStageNum = 1;

            m_nGetMoney = 0;
            m_nGetRune = 0;
        }

        mBBangTuigiCount = 0;
        m_nPlayerRecup = 0;

        // RemoveRange over the full count empties both lists.
        mGetItem.RemoveRange(0,mGetItem.Count);
        mReserveItem.RemoveRange(0,mReserveItem.Count);

        // Cancels any delayed call left from a previous run.
        ResetNextWork();

        m_PlayerBuffList.Clear();
    }

    public void AddDropItem(RuneBoxControl item)
    {
        DropItemList.Add(item);
    }

    public void HideDropItem()
    {
        if(DropItemList.Count <= 0)
        {
            return;
        }

        for(int i = 0;i < DropItemList.Count; i++)
        {
            DropItemList[i].HideStart(mNowStageNum);
        }
        DropItemList.Clear();
    }

    private void DestroyItem()
    {
        if(DropItemList.Count <= 0)
        {
            return;
        }

        for(int i = 0;i < DropItemList.Count; i++)
        {
            DropItemList[i].DestroyItem();
        }
        DropItemList.Clear();
    }

// 스테이지 시작 
    public void StartDungeon()
    {
        // Starts a dungeon: init, party setup, enemy data and puzzle setup. SetArmyInfo must
        // follow the listParty fetch and run before SetCommonMyArmyInfo, which reads the skills it
        // sets. A restored save resumes by its state tag. For a new game nothing here starts the
        // intro; SetStageTextSetting exposes StageSetting for that.
        SoundManager.instance.PlayBGSound("bgm_battle",true);
        PageManager.instance.SetBottomBtn_Active(true);

        PlayerArea.SetMainChar();
        init();
        listParty = PartyManager.instance.GetPartyList();
        
        SetArmyInfo();
        SetCommonMyArmyInfo();
        SetEnemyInfo();
        mg_puzzle_cross.instance.StartInit();

        // The quest rule picks the first string passed to Show. Every branch passes the same
        // second string, and an unknown rule uses the full set.
        QuestClass questTemp = MissionQuestManager.instance.GetQuest(UIManager.instance.m_nSelectQuestNum);
        if(questTemp.m_sRule == "ARQ01")
        {
            mg_puzzle_cross.instance.Show("1,2,3,6","1,2,3,4,5,6");
        }
        else if(questTemp.m_sRule == "ARQ02")
        {
            mg_puzzle_cross.instance.Show("1,2,3,4,5","1,2,3,4,5,6");
        }
        else if(questTemp.m_sRule == "ARQ03")
        {
            mg_puzzle_cross.instance.Show("1,2,3","1,2,3,4,5,6");
        }
        else if(questTemp.m_sRule == "ARQ11")
        {
            mg_puzzle_cross.instance.Show("2,3,4,5,6","1,2,3,4,5,6");
        }
        else if(questTemp.m_sRule == "ARQ12")
        {
            mg_puzzle_cross.instance.Show("1,3,4,5,6","1,2,3,4,5,6");
        }
        else if(questTemp.m_sRule == "ARQ13")
        {
            mg_puzzle_cross.instance.Show("1,2,4,5,6","1,2,3,4,5,6");
        }
        else if(questTemp.m_sRule == "ARQ14")
        {
            mg_puzzle_cross.instance.Show("1,2,3,5,6","1,2,3,4,5,6");
        }
        else if(questTemp.m_sRule == "ARQ15")
        {
            mg_puzzle_cross.instance.Show("1,2,3,4,6","1,2,3,4,5,6");
        }
        else
        {
            mg_puzzle_cross.instance.Show("1,2,3,4,5,6","1,2,3,4,5,6");
        }

        // The opening voice plays only on a fresh start.
        if(!SaveLoadManager.instance.m_bLoadGame)
        {
            VoiceManager.instance.PlaySound("voice001");
        }

        // Restores by saved state. "OVR" enters the game-over sequence 2 s in, with enemies as
        // saved. "CLR" enters the clear sequence 2 s in. Any other state restores the enemies or,
        // when the save was taken between stages, starts the next stage intro.
        if(SaveLoadManager.instance.m_bLoadGame  && !SaveLoadManager.instance.m_bNoGameData)
        {
            if(SaveLoadManager.instance.m_GameData.m_strGameState == "OVR")
            {
                m_bLoadData = true;
                m_bGameOver = true;
                // Starting the timer at 2 makes Update show the game-over panel on the first
                // frame.
                m_fGameOverTermTime = 2f;
                PlayerArea.LoadSetHeal(SaveLoadManager.instance.m_GameData.m_nPlayerHP);
                LoadPlayerInfo();
                LoadEnemy();
            }
            else if(SaveLoadManager.instance.m_GameData.m_strGameState == "CLR")
            {
                mDStatus = mg_dungeon.DSTATUS.RT_GAME_END_EFFECT;
                m_fGameEndTime = 2f;
                PlayerArea.LoadSetHeal(SaveLoadManager.instance.m_GameData.m_nPlayerHP);
                LoadPlayerInfo();
            }
            else
            {
                PlayerArea.LoadSetHeal(SaveLoadManager.instance.m_GameData.m_nPlayerHP);
                LoadPlayerInfo();
                if(SaveLoadManager.instance.m_bNextStage)
                {
                    StageSetting();
                }
                else
                {
                    LoadEnemy();
                }
            }
        }
    }

    /// <summary>
    /// Copies each hero's saved skill charge, matched by m_nMyHeroSQ, lighting the full-skill
    /// effect when charged, then rebuilds player buffs with their saved remaining turns.
    /// PartyListOBJ must already exist, since GetPartyOBJListIndex looks up the slot name.
    /// </summary>
    private void LoadPlayerInfo()
    {
        for(int i=0;i < listParty.Count;i++)
        {
            if(listParty[i].m_nMyHeroSQ != 0)
            {
                for(int j=0;j < SaveLoadManager.instance.m_GameData.m_PartySkillInfo.Count;j++)
                {
                    if(listParty[i].m_nMyHeroSQ == SaveLoadManager.instance.m_GameData.m_PartySkillInfo[j].m_nMyHeroSQ)
                    {
                        listParty[i].m_nCurrentSkillTurn = SaveLoadManager.instance.m_GameData.m_PartySkillInfo[j].m_nCurrentSkillTurn;
                        if(listParty[i].m_nCurrentSkillTurn >= listParty[i].m_nSkillUseTurn)
                        {
                            int Index = GetPartyOBJListIndex(i.ToString());
                            PartyListOBJ[Index].ShowFullSkillEff();
                        }
                    }
                }
            }
        }
        for(int i=0;i < SaveLoadManager.instance.m_GameData.m_PlayerBuffInfo.Count;i++)
        {
            HeroClass hero = PartyManager.instance.GetHeroIndex(SaveLoadManager.instance.m_GameData.m_PlayerBuffInfo[i].m_nMyHeroSQ);
            SkillClass Skill = SkillManager.instance.GetNormalSkill(hero.m_nSkillIndex);
            PlayerBuffManager.instance.LoadSettingBuff(hero,Skill,m_PlayerBuffList,true,null,SaveLoadManager.instance.m_GameData.m_PlayerBuffInfo[i].m_nDotTurn);
        }

    }

    /// <summary>
    /// Recreates enemy objects from ListEnemy with saved HP, attack turn and position, matching
    /// saved entries by position, so m_EnemyInfo needs at least ListEnemy.Count entries in the same
    /// order. Dead enemies are marked and their drops restored; live ones get their saved debuffs.
    /// If all are dead it starts the next-stage wait; otherwise, unless a game over is being
    /// restored, it readies the player.
    /// </summary>
    private void LoadEnemy()
    {
        for(int i=0;i<ListEnemy.Count;i++)
        {

            EnemyControl OB = (EnemyControl)Instantiate(EnemyOBJ);

            ListEnemy[i].m_nEnemyCurrentATKTurn = SaveLoadManager.instance.m_GameData.m_EnemyInfo[i].m_nEnemyCurrentTurn;
            ListEnemy[i].m_nCurrentEnemyHP = SaveLoadManager.instance.m_GameData.m_EnemyInfo[i].m_nEnemyCurrentHP;
            OB.CharImg.atlas = GameManager.instance.GetAtlasName(ListEnemy[i].m_sAtlasName);
            OB.CharImg.spriteName = ListEnemy[i].m_sHeroID;
            OB.SetSize(ListEnemy[i],true);

            OB.transform.parent = EnemyAreaOBJ.transform;
            OB.transform.name = i.ToString();
            OB.transform.position = new Vector3(SaveLoadManager.instance.m_GameData.m_EnemyInfo[i].m_fEnemyPosX,
                                                SaveLoadManager.instance.m_GameData.m_EnemyInfo[i].m_fEnemyPosY,
                                                SaveLoadManager.instance.m_GameData.m_EnemyInfo[i].m_fEnemyPosZ);

            UIButtonMessage UIOB = OB.GetComponent("UIButtonMessage") as UIButtonMessage;
            UIOB.target = gameObject;
            UIOB.functionName = "ClickEnemy";
            EnemyListOBJ.Add(OB);

            // An enemy saved at 0 HP counts toward EnemyManager.m_nDieCount, which decides below
            // whether the stage is already won.
            if(ListEnemy[i].m_nCurrentEnemyHP <= 0)
            {
                ListEnemy[i].m_bEnemyDie = true;
                OB.SetDie(true);
                OB.LoadItemDrop(ListEnemy[i],i);
                EnemyManager.instance.m_nDieCount ++;
            }
            else
            {
                // Debuffs saved for enemy index i are rebuilt with their remaining turns, using
                // the caster found by m_nMyHeroSQ.
                for(int j=0;j < SaveLoadManager.instance.m_GameData.m_EnemyDebuffInfo.Count;j++)
                {
                    if(i == SaveLoadManager.instance.m_GameData.m_EnemyDebuffInfo[j].m_nEnemyIndex)
                    {
                        HeroClass hero = PartyManager.instance.GetHeroIndex(SaveLoadManager.instance.m_GameData.m_EnemyDebuffInfo[j].m_nMyHeroSQ);
                        SkillClass Skill = SkillManager.instance.GetNormalSkill(hero.m_nSkillIndex);
                        PlayerBuffManager.instance.LoadSettingBuff(hero,Skill,OB.m_EnemyDebuffList,false,OB,SaveLoadManager.instance.m_GameData.m_EnemyDebuffInfo[j].m_nDotTurn);
                    }
                }
            }
        }

        if(EnemyManager.instance.m_nDieCount >= ListEnemy.Count)
        {
            CheckEnemyAllDie(true);
        }
        else if(SaveLoadManager.instance.m_GameData.m_strGameState != "OVR")
        {
            ReadyGame();
        }
    }

    /// <summary>
    /// Public entry point to StageSetting.
    /// </summary>
    public void SetStageTextSetting()
    {
        StageSetting();
    }

    // 우군 기본 정보 셋팅(스킬 해당 파티 공격력 추가)
    public void SetArmyInfo()
    {
        // Reads the slot 0 and slot 5 skills, applies LS12 to party HP, creates the buttons, then
        // sets player health from PartyManager's total.
        m_classLeaderSkill = SkillManager.instance.GetLeaderSkill(listParty[0].m_nLeaderSkillIndex);
        m_classMercSkill = SkillManager.instance.GetLeaderSkill(listParty[5].m_nLeaderSkillIndex);
        CheckLS12();
        CreateMyArmy();
        PlayerArea.SetHealth(PartyManager.instance.GetTotalHealth());
    }

    /// <summary>
    /// Applies LS12 from each of the two skills to party hero HP. Option 5 covers every hero; other
    /// options cover only heroes whose attribute matches GetStrAtt(option). HP becomes (int)(HP *
    /// effect / LS12_Probability), so a ratio of 1.5 turns 1000 HP into 1500. With both skills
    /// LS12, a hero can be scaled twice.
    /// </summary>
    private void CheckLS12()
    {
        if(m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS12")
        {
            string strAtt = GameManager.instance.GetStrAtt(m_classLeaderSkill.m_nSkillCalculateOption);
            for(int i=0;i<listParty.Count;i++)
            {
                if(m_classLeaderSkill.m_nSkillCalculateOption != 5)
                {
                    if(listParty[i].m_nMyHeroSQ != 0 && listParty[i].m_sAtt == strAtt)
                    {
                        float fHp = listParty[i].m_nHP * ((float)m_classLeaderSkill.m_nSkillEffectValue / (float)SkillManager.instance.LS12_Probability);
                        listParty[i].m_nHP = (int)fHp;
                    }
                }
                else
                {
                    if(listParty[i].m_nMyHeroSQ != 0)
                    {
                        float fHp = listParty[i].m_nHP * ((float)m_classLeaderSkill.m_nSkillEffectValue / (float)SkillManager.instance.LS12_Probability);
                        listParty[i].m_nHP = (int)fHp;
                    }
                }
            }
        }

        if(m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS12")
        {
            string strAtt = GameManager.instance.GetStrAtt(m_classMercSkill.m_nSkillCalculateOption);
            for(int i=0;i<listParty.Count;i++)
            {
                if(m_classMercSkill.m_nSkillCalculateOption != 5)
                {
                    if(listParty[i].m_nMyHeroSQ != 0 && listParty[i].m_sAtt == strAtt)
                    {
                        float fHp = listParty[i].m_nHP * ((float)m_classMercSkill.m_nSkillEffectValue / (float)SkillManager.instance.LS12_Probability);
                        listParty[i].m_nHP = (int)fHp;
                    }
                }
                else
                {
                    if(listParty[i].m_nMyHeroSQ != 0)
                    {
                        float fHp = listParty[i].m_nHP * ((float)m_classMercSkill.m_nSkillEffectValue / (float)SkillManager.instance.LS12_Probability);
                        listParty[i].m_nHP = (int)fHp;
                    }
                }
            }
        }
    }

    // 우군 기본 정보 셋팅
    private void SetCommonMyArmyInfo()
    {
        // Player heal power is the party's total heal; LS07 skills then set the puzzle's extra
        // delay time.
        m_nPlayerRecup = PartyManager.instance.GetTotalHeal();
        CheckStartLeaderSkill();
    }

    /// <summary>
    /// LS07 on slot 0 assigns fAddLeaderSkillDelayTime and LS07 on slot 5 adds to it, so with both
    /// the values sum. With only slot 5, its value is added to whatever the field already held.
    /// </summary>
    private void CheckStartLeaderSkill()
    {
        if(m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS07")
        {
            mg_puzzle_cross.instance.fAddLeaderSkillDelayTime = SkillManager.instance.GetTypeLeaderValue(m_classLeaderSkill);
        }
        if(m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS07")
        {
            mg_puzzle_cross.instance.fAddLeaderSkillDelayTime += SkillManager.instance.GetTypeLeaderValue(m_classMercSkill);
        }
    }

// 우군 생성
    private void CreateMyArmy()
    {
        // Creates a button for each non-empty slot up to MaxParty, named with the slot index, and
        // resets its skill charge and stored attack. X advances for every slot, filled or not, by
        // SpaceBTNWidth, plus 20 after slot 4. Slots 0 to 4 sit at 0, 116, 232, 348 and 464 from
        // PartyBTNPos.x, and slot 5 sits at 600. PosX stays 0, so all buttons share PartyBTNPos.y.
        float btnPosX = PartyBTNPos.x;
        float PosX = 0f;

        int nCount = 0;
        for(int i=0; i<PartyManager.instance.MaxParty;i++)
        {
            if(listParty[i].m_nMyHeroSQ != 0)
            {
                SkillManager.instance.SetHeroSkillLevel(listParty[i]);

                PartyPlayerControl OB = (PartyPlayerControl)Instantiate(PartyPlayerPrefabs);
                PartyListOBJ.Add(OB);

                PartyListOBJ[nCount].transform.parent = PlayerArea.transform;
                PartyListOBJ[nCount].transform.localPosition = new Vector3(btnPosX, PartyBTNPos.y - PosX, 0);
                PartyListOBJ[nCount].name = i.ToString();
                PartyListOBJ[nCount].SetPlayer(listParty[i]);
                listParty[i].m_nCurrentSkillTurn = 0;

                // Skill charge needed is the skill's turn count less the hero's m_nAddSkillTurn,
                // with a minimum of 1: 5 turns less 2 gives 3, and 5 less 6 gives 1.
                int nSkillTurn = SkillManager.instance.GetNormalSkillTurn(listParty[i].m_nSkillIndex) - listParty[i].m_nAddSkillTurn;
                if(nSkillTurn < 1)
                {
                    nSkillTurn = 1;
                }
                listParty[i].m_nSkillUseTurn = nSkillTurn;
                listParty[i].m_nCurrentATK = 0;
                nCount++;
            }

            if(i >= 4)
            {
                btnPosX += (SpaceBTNWidth + 20f);
            }
            else
            {
                btnPosX += SpaceBTNWidth;
            }
        }
    }

    // 적 기본 정보 셋팅
    public void SetEnemyInfo()
    {
        // Replaces the stage's enemy data: destroys existing enemy objects, asks EnemyManager for
        // the enemies of mNowStageNum, and resets the spawn index. Objects are not recreated here;
        // CallCreateEnemy_one or LoadEnemy do that.
        ListEnemy.Clear();
        EnemyManager.instance.InitEnterEnemy();
        if(EnemyListOBJ.Count > 0)
        {
            for(int i = 0;i <  EnemyListOBJ.Count;i++)
            {
                UnityEngine.Object.DestroyObject(EnemyListOBJ[i].gameObject);
            }
        }
        EnemyListOBJ.Clear();
        
        EnemyManager.instance.SetStageEnemy(mNowStageNum);
        ListEnemy = EnemyManager.instance.GetEnterEnemyList();

        m_nEnemyListCount = 0;
    }

// 예약
    private void SetNextWorkReserve(float ttime, string functionname, object data)
    {
        // Schedules functionname to be sent to this object after ttime seconds and switches to
        // WAIT, which halts the per-state work in Update. A second call before the first fires
        // replaces it. A zero delay still waits for the next Update, since the countdown runs
        // there.
        SetStatus(mg_dungeon.DSTATUS.WAIT);

        mNextWorkReserve		= true;
        mMaxNextWorkTime		= ttime;
        mNowNextWorkTime		= 0f;
        mNextWorkFunctionName	= functionname;
        mNextWorkFunctionData	= data;
    }

    private void ResetNextWork()
    {
        mNextWorkReserve		= false;
        mMaxNextWorkTime		= 0f;
        mNowNextWorkTime		= 0f;
        mNextWorkFunctionName	= string.Empty;
        mNextWorkFunctionData	= null;
    }

    /// <summary>
    /// Copies the name and data to locals and clears the reservation before sending, so the sent
    /// method can reserve its own follow-up without having it wiped.
    /// </summary>
    private void ApplyNextWork()
    {
        string tFunctionName			= mNextWorkFunctionName;
        object tObject					= mNextWorkFunctionData;
        ResetNextWork();
        if(mNextWorkFunctionData == null)
        {
            SendMessage(tFunctionName);
        }
        else
        {
            SendMessage(tFunctionName, tObject);
        }
    }

// 상태를 클래스 안에서는 m_nStatus으로 조작을 하지만, 모든 클래스 안에서 다루기 위해 다음과 같은 설정함수 copy
    private void SetStatus(mg_dungeon.DSTATUS dst)
    {
        // Every state change in this class goes through here except the direct assignments in
        // StartDungeon and CheckEndGame.
        mDStatus = dst;
    }

    private void StageSetting()
    {
        // Starts the current stage's intro: sets the drop count, plays boss music when
        // MissionQuestManager flags the stage as a boss stage, runs the camera flight, then
        // ShowNowStageInfo, whose reserved call leads to enemy spawning.
        m_nItemDropCount = EnemyManager.instance.GetDropCount(mNowStageNum);

        if(MissionQuestManager.instance.CheckBoss(mNowStageNum))
        {
            SoundManager.instance.PlaySound("bossstart", false);
            SoundManager.instance.PlayBGSound("bg_boss",true);
        }
        SoundManager.instance.PlaySound("StageStart", false);

        PlayDungeonCamPlay();
        ShowNowStageInfo();
    }

    private void PlayDungeonCamPlay()
    {
        DungeonCamEffect.gameObject.SetActiveRecursively(true);
        // Plays the camera's "flying" clip at double speed together with the effect sprite.
        DungeonCam.animation["flying"].speed = 2f;
        DungeonCam.animation.Play();
        DungeonCamEffect.Play();
        DungeonCamEffect.gameObject.animation.Play();
    }

// 지금 스테이지 정보 셋팅
    private void ShowNowStageInfo()
    {
        // Shows "current/max" in both stage labels. A boss stage plays the boss banner; any other
        // stage fades in the stage text. Either way EndShowStageInfo is reserved 0.5 s later.
        string strStage		= string.Format("{0}/{1}", mNowStageNum, m_nMaxStage);
        MenuAreaCon.StageText.text = strStage;
        MenuAreaCon.StageTextBG.text = MenuAreaCon.StageText.text;

        if(MissionQuestManager.instance.CheckBoss(mNowStageNum))
        {
            BossStageAni.SetActiveRecursively(true);
            BossStageAni.animation["bossstage_ani"].speed = 1.5f;
            BossStageAni.animation.Play();
        }
        else
        {
            mTxtNowStage.FaidInTxt(strStage + " Stage", "^7", 1.5f);
        }
        SetNextWorkReserve( 0.5f, "EndShowStageInfo", null );
    }

    private void EndShowStageInfo()
    {
        StartEnemyCreate();
    }
// 적이 방어벽을 넘어오는 빈도수
    private void StartEnemyCreate()
    {
        // Resets the spawn timer and width offset and enters CREATEENEMY; the first enemy appears
        // after 0.1 s.
        mMaxEnemyCreateTime = 0.1f;
        mNowEnemyCreateTime = 0f;
        m_EnemyfWidth = 0f;
        SetStatus(mg_dungeon.DSTATUS.CREATEENEMY);
    }
   
    // 설정한 적 생성
    private void CallCreateEnemy_one()
    {
        // Spawns ListEnemy[m_nEnemyListCount] and lays enemies out left to right, centred on the
        // total width. X starts at -total/2 + width so far + 60, then shifts by half the image
        // width minus half the sprite scale. With a total of 400 and a first enemy 200 wide, x is
        // -200 + 0 + 60 + 100 - scale/2. Clicks route to ClickEnemy, and after the last spawn
        // ReadyGame starts the move.
        float infoWidth = EnemyManager.instance.GetTotalWidth()/2;
        EnemyControl OB=(EnemyControl)Instantiate(EnemyOBJ, new Vector3(-infoWidth + m_EnemyfWidth + 60f, 0f, 550f), Quaternion.identity);

        // The attack countdown starts at the enemy's full turn count, and HP starts at its maximum
        // from GetEnemyHP.
        ListEnemy[m_nEnemyListCount].m_nEnemyCurrentATKTurn = ListEnemy[m_nEnemyListCount].m_nEnemyATKTurn;
        ListEnemy[m_nEnemyListCount].m_nCurrentEnemyHP = ListEnemy[m_nEnemyListCount].GetEnemyHP();
        OB.CharImg.atlas = GameManager.instance.GetAtlasName(ListEnemy[m_nEnemyListCount].m_sAtlasName);
        OB.CharImg.spriteName = ListEnemy[m_nEnemyListCount].m_sHeroID;
        OB.SetSize(ListEnemy[m_nEnemyListCount],false);

        OB.transform.parent = EnemyAreaOBJ.transform;
        OB.transform.name = m_nEnemyListCount.ToString();
        Vector2 size = GameManager.instance.GetImageSize(ListEnemy[m_nEnemyListCount].m_sEnemySizeType);
        float rPosX = OB.transform.position.x + size.x/2 - OB.CharImg.transform.localScale.x/2; 
        // Y puts the sprite's bottom on EnemyPos by lifting it by half its scaled height.
        OB.transform.position = new Vector3(rPosX,EnemyPos.position.y+OB.CharImg.transform.localScale.y/2,OB.transform.position.z);

        UIButtonMessage UIOB = OB.GetComponent("UIButtonMessage") as UIButtonMessage;
        UIOB.target = gameObject;
        UIOB.functionName = "ClickEnemy";
        EnemyListOBJ.Add(OB);

        m_EnemyfWidth += size.x;
        m_nEnemyListCount ++;
        SoundManager.instance.PlaySound("EnemyShow", false);
        if(m_nEnemyListCount == ListEnemy.Count)
        {
            ReadyGame();
        }
    }

    // 적을 클릭하였을때 집중공격 OR 집중 공격 취소
    public void ClickEnemy(GameObject obj)
    {
        // Toggles focus on the clicked enemy, whose index comes from the object's name. Clicks on
        // dead enemies, or while the puzzle status is not 0, are ignored. Clicking the focused
        // enemy clears focus; clicking another moves it there after clearing the old marker.
        int nIndex = int.Parse(obj.name);
        if(ListEnemy[nIndex].m_nCurrentEnemyHP <= 0)
        {
            return;
        }

        if((int)mg_puzzle_cross.instance.GetPMVStatus() != 0)
        {
            return;
        }

        if(m_nSelectEnemy == -1)
        {
            m_bSelectEnemy = true;
            m_nSelectEnemy = nIndex;
        }
        else
        {
            if(m_nSelectEnemy == nIndex)
            {
                EnemyListOBJ[m_nSelectEnemy].SetTarget(false);
                m_nSelectEnemy = -1;
                m_bSelectEnemy = false;
            }
            else
            {
                EnemyListOBJ[m_nSelectEnemy].SetTarget(false);
                m_nSelectEnemy = nIndex;
                m_bSelectEnemy = true;
            }
        }
        SoundManager.instance.PlaySound("ClickNormal", false);
        EnemyListOBJ[nIndex].SetTarget(m_bSelectEnemy);
    }
// 준비 완료, 플레이어가 게임을 시작할 수 있음
    public void ReadyGame()
    {
        // Returns control to the player by entering READY and readying the puzzle. Unless
        // continuing, the AT21 cost from m_PlayerBuffList is taken from health first and can end
        // the game; a continue skips it once. Then each hero's all-attack flag and the SBubble
        // list are cleared for the new move.
        System.GC.Collect();
        SetStatus(mg_dungeon.DSTATUS.READY);
        mg_puzzle_cross.instance.SetAlpha(false);
        mg_puzzle_cross.instance.PuzzleReady();
        // 게임이 시작할때 Hp 감소을 체크해줌
        if(!mg_puzzle_cross.instance.m_bContinue)
        {
            float rHp = PlayerBuffManager.instance.GetAT21HPDec(m_PlayerBuffList);
            if(rHp > 0)
            {
                if(PlayerArea.fCurrentHealth - rHp <= 0)
                {
                    mg_puzzle_cross.instance.SetStatus(mg_puzzle_cross.PMV_STATUS.PMV_WAITE);
                    m_bGameOver = true;
                    System.GC.Collect();
                    mg_puzzle_cross.instance.GameOver();
                }
                PlayerArea.DecHP((int)rHp,"F");
            }
        }
        else
        {
            mg_puzzle_cross.instance.m_bContinue = false;
        }

        for(int i = 0;i < PartyListOBJ.Count;i++)
        {
            int nIndex = int.Parse(PartyListOBJ[i].name);
            listParty[nIndex].m_bAllAttack = false;
        }
        m_SbubbleList.Clear();
    }
// 퍼즐을 터트리고 난 후 한번에 빵튀기의 최대값 찾기
    public void EndBubbleMove()
    {
        // Called when the player's bubbles start bursting; zeroes the combo count and the gathered
        // heal for this move.
        SetStatus(mg_dungeon.DSTATUS.BREAKEPUZZLE);
        mBBangTuigiCount = 0;
        m_nFinalRecup = 0;
    }
    // 우군 캐릭터의 공격력과을계산 및 저장 (특수 스킬, 코인 추가 인지 확인 )
    public void BubbleBurst(ComboResult result, Vector3 vec, int nXindex, int nSpecial)
    {
        // Handles one burst from the puzzle: raises the combo count, plays the combo sound (counts
        // of 10 and up share the _10 sound), shows combo text and adds the burst's attack or heal
        // through CalMyArmyDamage.
        mBBangTuigiCount++;
        if(mBBangTuigiCount >= 1)
        {
            string strSoundName = string.Empty;
            if(mBBangTuigiCount >= 10)
            {
                strSoundName = "Puzzle_combo_A_10";
            }
            else
            {
                strSoundName = "Puzzle_combo_A_" + mBBangTuigiCount;
            }
            SoundManager.instance.PlaySound(strSoundName, false);
        }
        CreateBBangTuigiText(vec);
        CalMyArmyDamage(result, vec, nXindex);
    }

    // 플레이어 턴이 끝났을 떄.
    private void PlayerTurnEnd()
    {
        // Ends a move that had no combo, or one cut short by AT14. Applies LS04 and buff heals,
        // then goes to EndBBangTuigi when slot 0 or slot 5 has LS05, so the LS05 attack in
        // CallAttackToEnemy can fire. Otherwise it reserves StartEnemyAttack directly.
        int AllRecp = 0;
        if(m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS04")
        {
            AllRecp = SkillManager.instance.GetHealRecp(m_classLeaderSkill,listParty[0]);
        }
        if(m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS04")
        {
            AllRecp += SkillManager.instance.GetHealRecp(m_classMercSkill,listParty[5]);
        }

        int nAddHeal = PlayerBuffManager.instance.GetAddHeal(m_PlayerBuffList);
        AllRecp += nAddHeal;

        if(AllRecp > 0)
        {
            PlayerArea.SetHealOnecText(AllRecp);
            PlayerArea.SetHeal(AllRecp);
        }

        if(m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS05")
        {
            EndBBangTuigi();
        }
        else if(m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS05")
        {
            EndBBangTuigi();
        }
        else
        {
            SetNextWorkReserve(0f,"StartEnemyAttack", null);
        }
    }

    /// <summary>
    /// Called by the puzzle with the move's combo total. Zero means no match: a voice plays, AT14,
    /// AT17 and over-attack mode are cleared, and the turn ends. Any other total starts the
    /// BBangTuigi phase 0.3 s later.
    /// </summary>
    public void EndBubbleBurst(int nCombo)
    {
        if(nCombo == 0)
        {
            VoiceManager.instance.PlaySound("voice003");

            if(m_bAT14TurnPass || m_bAT17TurnAtt)
            {
                m_bAT14TurnPass = false;
                m_fAT14TurnPassVal = 0f;

                m_bAT17TurnAtt = false;
                m_fAT17TurnAttVal = 0f;
                m_nAT17TurnAttOpt = 0;

                PlayerArea.SetOverAttackMode(false);
            }

            PlayerTurnEnd();
        }
        else
        {
            SetNextWorkReserve(0.3f,"StartBBangTuigi", null);
        }
    }

// 빵튀기  시작
    private void StartBBangTuigi()
    {
        // Enters RT_BBANGTUIGI with a fresh tick timer. m_bBBangTuigiEnd is expected to be false
        // here, so the first tick scales attack.
        SetStatus(mg_dungeon.DSTATUS.RT_BBANGTUIGI);
        mNowBBangTuigiTime = 0f;
    }

// 빵튀기 대미지 애니
    private void Ani_DamageBBangtuigi()
    {
        // Runs the phase as two ticks of mDefaultBBangTuigiTime. The first applies
        // CalMyArmyBBangTuigiDamage with the combo count, and the second calls EndBBangTuigi. The
        // flag toggles back to false so the next move starts with the first tick.
        mNowBBangTuigiTime += Time.deltaTime;
        if(mNowBBangTuigiTime >= mDefaultBBangTuigiTime)
        {
            mNowBBangTuigiTime = 0f;
            if(!m_bBBangTuigiEnd)
            {
                CalMyArmyBBangTuigiDamage(mBBangTuigiCount);							// 빵튀기 한번에 들어오는 양이 늘어나는 것.
                m_bBBangTuigiEnd = true;
            }
            else
            {
                m_bBBangTuigiEnd = false;
                EndBBangTuigi();
            }
        }
    }

    // 빵튀기가 끝나고, 턴이 끝난후 처리
    private void EndBBangTuigi()
    {
        // Clears AT17, which lasts only for the move whose bursts it scaled, then reserves
        // StartMyArmyAttack. In fever mode a voice plays if any hero holds attack.
        if(m_bAT17TurnAtt)
        {
            m_bAT17TurnAtt = false;
            m_nAT17TurnAttOpt = 0;
            m_fAT17TurnAttVal = 0f;
        }

        SetNextWorkReserve( 0f, "StartMyArmyAttack", null );					// 빵튀기를 멈추고 게이지를 멈춰 줌

        if(m_bFeverMode)
        {
            bool bFeverSoundCheck = false;
            for(int i = 0;i<PartyListOBJ.Count;i++)
            {
                int nIndex = int.Parse(PartyListOBJ[i].name);
                if(listParty[nIndex].m_nCurrentATK > 0)
                {
                    bFeverSoundCheck = true;
                    break;
                }
            }
            if(bFeverSoundCheck)
            {
                VoiceManager.instance.PlaySound("voice015");
            }
        }
    }


// 아군 공격하도록 준비
    private void StartMyArmyAttack()
    {
        // Enters RT_MYARMYATTACK with a 0.1 s gap, so the first hero fires 0.1 s later.
        SetStatus(mg_dungeon.DSTATUS.RT_MYARMYATTACK);
        mMaxMyArmyAttackTimeGap = 0.1f;
        mNowMyArmyAttackTimeGap = 0f;
    }

// 아군 공격이 끝난 후
    private void EndMyArmyAttack()
    {
        // Zeroes leftover stored attack, marks RT_DIEENEMYCLEAR and reserves StartEnemyAttack. The
        // delay is 1 s when a live enemy has an HP-loss or AT10 debuff that will tick, or when
        // either skill is LS16; otherwise it is zero.
        ResetPlayerWindow();
        SetStatus(mg_dungeon.DSTATUS.RT_DIEENEMYCLEAR);

        bool bCheckDotDebuff = false;
        for(int i=0;i < EnemyListOBJ.Count;i++)
        {
            int nIndex = int.Parse(EnemyListOBJ[i].name);
            if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
            {
                long DebuffHp = PlayerBuffManager.instance.CheckHPDECDuff(EnemyListOBJ[i].m_EnemyDebuffList, ListEnemy[nIndex]);
                long nAt10 = PlayerBuffManager.instance.CheckAT10Debuff(EnemyListOBJ[i].m_EnemyDebuffList, ListEnemy[nIndex]);
                if(DebuffHp > 0 || nAt10 > 0)
                {
                    bCheckDotDebuff = true;
                    break;
                }
            }
        }

        if(m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS16")
        {
            bCheckDotDebuff = true;
        }
        if(m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS16")
        {
            bCheckDotDebuff = true;
        }
        if(bCheckDotDebuff)
        {
            SetNextWorkReserve(1f, "StartEnemyAttack", null);
        }
        else
        {
            SetNextWorkReserve(0f, "StartEnemyAttack", null);
        }
    }

    public void CheckEnemyAllDie(bool result)
    {
        if(result)
        {
            mg_puzzle_cross.instance.SetStatus(mg_puzzle_cross.PMV_STATUS.PMV_WAITE);
            m_bCheckNext = true;
        }
    }

// 적 공격하도록 준비
    private void StartEnemyAttack()
    {
        // Turn-end phase before enemies strike. It drops over-attack mode unless AT14 or AT17
        // keeps it, applies LS16 turn damage and HP-loss and AT10 debuff damage, and ages live
        // enemies' debuffs. Then, unless EnemyManager reports the stage ended, it counts down
        // attack turns. Attackers start after 1 s when any damage over time ran, otherwise at
        // once; with no attackers, EndEnemyAttack is reserved.
        if(!m_bAT14TurnPass && !m_bAT17TurnAtt)
        {
            if(PlayerArea.m_bOverAttack)
            {
                PlayerArea.SetOverAttackMode(false);
            }
        }

        mBBangTuigiCount = 0;
        // 적의 델레이 체크
        mMaxEnemyAttackTimeGap			= 0.5f;
        mNowEnemyAttackTimeGap			= 0f;
        m_nEnemyAttackCount = 0;

        // The debuff scan runs before the damage is applied, so the 1 s wait depends on the state
        // enemies had going in.
        bool bCheckDotDebuff = false;
        for(int i=0;i < EnemyListOBJ.Count;i++)
        {
            int nIndex = int.Parse(EnemyListOBJ[i].name);
            if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
            {
                long DebuffHp = PlayerBuffManager.instance.CheckHPDECDuff(EnemyListOBJ[i].m_EnemyDebuffList, ListEnemy[nIndex]);
                long nAt10 = PlayerBuffManager.instance.CheckAT10Debuff(EnemyListOBJ[i].m_EnemyDebuffList, ListEnemy[nIndex]);
                if(DebuffHp > 0 || nAt10 > 0)
                {
                    bCheckDotDebuff = true;
                    break;
                }
            }
        }

        // LS16 damage and the debuff ticks land before attack turns count down, so an enemy killed
        // here does not strike this round.
        if(m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS16")
        {
            bCheckDotDebuff = true;
            long i16DamageLS = SkillManager.instance.GetTurnDamage(m_classLeaderSkill,listParty[0]);
            SetTurnAttack(i16DamageLS,m_classLeaderSkill.m_nSkillCalculateOption);
        }
        if(m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS16")
        {
            bCheckDotDebuff = true;
            long i16DamageMS = SkillManager.instance.GetTurnDamage(m_classMercSkill,listParty[5]);
            SetTurnAttack(i16DamageMS,m_classMercSkill.m_nSkillCalculateOption);
        }

        CheckHpDecDeBuff();
        CheckAT10DeBuff();
        
        for(int i=0;i < EnemyListOBJ.Count;i++)
        {
            int nIndex = int.Parse(EnemyListOBJ[i].name);
            if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
            {
                // Debuffs age only on enemies still alive after the damage above.
                PlayerBuffManager.instance.CheckDeleteBuffList(EnemyListOBJ[i].m_EnemyDebuffList,false,EnemyListOBJ[i]);
            }
        }

        // When the stage has ended, nothing further is scheduled here.
        if(!EnemyManager.instance.isStageEnd())
        {
            if(CalEnemyAttackDamage())
            {
                if(bCheckDotDebuff)
                {
                    Invoke("SetStateEnemyAttack",1f);
                }
                else
                {
                    SetStateEnemyAttack();
                }
            }
            else
            {
                SetNextWorkReserve(0f, "EndEnemyAttack", null);
            }
        }
    }

    /// <summary>
    /// Snapshots current health for this round and enters RT_ENEMYATTACK; Update starts the first
    /// strike after 0.5 s.
    /// </summary>
    private void SetStateEnemyAttack()
    {
        m_nCurrentPlayerHealth = (int)PlayerArea.fCurrentHealth;
        m_nAttackEnemyList.Clear();
        m_nAttackEnemyCount = 0;
        SetStatus(mg_dungeon.DSTATUS.RT_ENEMYATTACK);
    }

    private void EndEnemyAttack()
    {
        CheckEndGame();
    }

// 게임이 끝났는지 체크
    public void CheckEndGame()
    {
        // Finishes the enemy round. On game over it hands off to mg_puzzle_cross.GameOver.
        // Otherwise it adds a skill charge and either runs attack buffs in BUFFATTACK at 0.2 s
        // intervals or ends the turn.
        if(m_bGameOver)
        {
            System.GC.Collect();
            mg_puzzle_cross.instance.GameOver();
        }
        else
        {
            MyArmySkillTurnUp();
            bool bAttackBuff = PlayerBuffManager.instance.CheckUseBuffList(m_PlayerBuffList);
            if(!bAttackBuff)
            {
                EndTurn();
            }
            else
            {
                m_nBuffAttackCount = 0;
                mNowMyArmyAttackTimeGap = 0f;
                mMaxMyArmyAttackTimeGap = 0.2f;
                mDStatus = mg_dungeon.DSTATUS.BUFFATTACK;
            }
        }
    }

    /// <summary>
    /// Ages player buffs and readies the next move, unless the clear sequence is running or the
    /// stage has ended.
    /// </summary>
    private void EndTurn()
    {
        if(mDStatus != mg_dungeon.DSTATUS.RT_GAME_END_EFFECT)
        {
            PlayerBuffManager.instance.CheckDeleteBuffList(m_PlayerBuffList,true,null);
            if(!EnemyManager.instance.isStageEnd())
            {
                ReadyGame();
            }
        }
    }

// 속성별 오프셋 맴버로 변경해주기
    private float AttributeOffsetMultiple(string baseAttri, string targetAttri)
    {
        // Attribute factor of attacker against target. F, W and T form a cycle in which F beats T,
        // T beats W and W beats F: the winner deals 2 and the reverse deals 0.5. L and D each deal
        // 2 to the other. Every other pair, including the same attribute, gives 1.
        if(baseAttri == "F")
        {
            if(targetAttri == "W")
            {
                return 0.5f;
            }
            else if(targetAttri == "T")
            {
                return 2f;
            }
        }
        else if(baseAttri == "W")
        {
            if(targetAttri == "T")
            {
                return 0.5f;
            }
            else if(targetAttri == "F")
            {
                return 2f;
            }
        }
        else if(baseAttri == "T")
        {
            if(targetAttri == "W")
            {
                return 2f;
            }
            else if(targetAttri == "F")
            {
                return 0.5f;
            }
        }
        else if(baseAttri == "L")
        {
            if(targetAttri == "D")
            {
                return 2f;
            }
        }
        else if(baseAttri == "D")
        {
            if(targetAttri == "L")
            {
                return 2f;
            }
        }
        return 1f;
    }

    /// <summary>
    /// Bubbles beyond three each add a quarter of base attack: 100 with 3 bubbles stays 100, with 5
    /// becomes 150, with 6 becomes 175. Fewer than 3 would reduce it.
    /// </summary>
    private int CalTotalDamage(int attackpower,int bubblecount)
    {	//	공격력 + ((버블개수 - 3) * 공격력 * 0.25)
        return (int)(attackpower + ((bubblecount-3) * attackpower * 0.25f));
    }

    private int CalOffsetDamage(int totaldamage, float offsetmultiple)
    {	//	최종데미지 - (최종데미지 * 속성상성의 값)
        return (int)(totaldamage - (totaldamage * offsetmultiple));
    }

    /// <summary>
    /// Same scaling as CalTotalDamage, applied to heal: 80 heal with 5 bubbles gives 120.
    /// </summary>
    private int CalTotalHeal(int PlayerRecup,int bubblecount)
    {	//	회복력 + ((버블개수 - 3) * 회복력 * 0.25)
        return (int)(PlayerRecup + ((bubblecount-3) * PlayerRecup * 0.25f));
    }

// 우군 데미지의 오프셋 계산	
    private void CalMyArmyDamage(ComboResult result, Vector3 vec, int nXindex)
    {
        // For one burst, every hero whose attribute matches the burst's (mAttribute - 1 through
        // GetStrAtt) adds CalTotalDamage of its attack to its stored attack, scaled by AT17 when
        // active. A ball then flies from the burst to that hero's button. A burst of attribute 6
        // instead adds heal to m_nFinalRecup and sends a ball to the player area carrying the
        // running heal total.
        for(int i = 0;i < PartyListOBJ.Count;i++)
        {
            string strComboAtt = GameManager.instance.GetStrAtt(result.mAttribute-1);
            if(PartyListOBJ[i].sAtt == strComboAtt)
            {
                int nIndex = int.Parse(PartyListOBJ[i].name);
                float nHeroAtt = listParty[nIndex].GetHeroATK();

                // AT17 스킬 효과 처리
                if(m_bAT17TurnAtt)
                {
                    if(m_nAT17TurnAttOpt == 5)
                    {
                        nHeroAtt = nHeroAtt * m_fAT17TurnAttVal;
                    }
                    else
                    {
                        if(PartyListOBJ[i].sAtt == GameManager.instance.GetStrAtt(m_nAT17TurnAttOpt))
                        {
                            nHeroAtt = nHeroAtt * m_fAT17TurnAttVal;
                        }
                    }
                }

                int nTempATT = CalTotalDamage((int)nHeroAtt,result.mBubbleCount);

                listParty[nIndex].m_nCurrentATK += nTempATT;
                listParty[nIndex].m_nComboCount ++;

                // Once a burst of MaxAllAttackCount bubbles sets the flag, later smaller bursts in
                // the same move leave it set; ReadyGame clears it.
                if(result.mBubbleCount >= MaxAllAttackCount)
                {
                    listParty[nIndex].m_bAllAttack = true;
                }
                else if(!listParty[nIndex].m_bAllAttack)
                {
                    listParty[nIndex].m_bAllAttack = false;
                }

                PartyListOBJ[i].ReserveAttackPower(listParty[nIndex].m_nCurrentATK);

                ShotBall( vec, PartyListOBJ[i].transform.position,PartyListOBJ[i].sAtt,
                         false, 
                         0,
                         true,
                         PartyListOBJ[i].gameObject,
                         "SetAttackPower",
                         null, nXindex, nIndex );
            }
        }

        if(result.mAttribute == 6)
        {
            m_nFinalRecup += CalTotalHeal(m_nPlayerRecup,result.mBubbleCount);
            ShotBall( vec, PlayerArea.transform.position, "6",
                     false, 
                     0,
                     true,
                     PlayerArea.gameObject,
                     "SetHealAni",
                     m_nFinalRecup, nXindex, 3 );
        }
    }

    /// <summary>
    /// Adds a quarter of attack to every hero whose attribute number equals the SBubble's (400
    /// attack gains 100) and sends a ball to the player.
    /// </summary>
    private void CalMyArmyBBangTuigiSBubble(SBubbleList mSbubbleList)
    {
        for(int i = 0;i < PartyListOBJ.Count;i++)
        {
            int nIndex = int.Parse(PartyListOBJ[i].name);
            if(GameManager.instance.GetIntAtt(listParty[nIndex].m_sAtt) == mSbubbleList.m_nAtt)
            {
                listParty[nIndex].m_nCurrentATK += (int)(listParty[nIndex].GetHeroATK() * 0.25f);
                PartyListOBJ[i].ShowBBangTuigiAni(listParty[nIndex].m_nCurrentATK);

                Vector3 recupPos = PlayerArea.GetPlayerPos();
                Vector3 TargetPos = new Vector3( recupPos.x, recupPos.y, recupPos.z);
                CharBall( PartyListOBJ[i].transform.position, TargetPos, PartyListOBJ[i].sAtt,
                         false, 
                         0,
                         false,
                         null,
                         string.Empty,
                         null);
            }
        }
    }
    
// 빵튀기에 대한 오프셋 계산	
    private void CalMyArmyBBangTuigiDamage(int BBangTuigiCount)
    {
        // Applies the move's combo to stored attack and heal. With more than one burst, each
        // hero's stored attack and the heal total are multiplied by 1 + (count - 1) * 0.25, so 4
        // bursts turn 200 into 350. LS04 and buff heal are then added to the heal total. A
        // single-burst move leaves attack unchanged.
        bool bBBangTuigiSoundCheck = false;
        for(int i = 0;i < PartyListOBJ.Count;i++)
        {
            int Index = int.Parse(PartyListOBJ[i].name);
            if(listParty[Index].m_nCurrentATK > 0)
            {
                bBBangTuigiSoundCheck = true;
                break;
            }
        }
        if(bBBangTuigiSoundCheck)
        {
            SoundManager.instance.PlaySound("number_count", false);
        }

        for(int i = 0;i < PartyListOBJ.Count;i++)
        {
            int nIndex = int.Parse(PartyListOBJ[i].name);
            if(listParty[nIndex].m_nCurrentATK > 0)
            {
                if(BBangTuigiCount > 1)
                {
                    int tATK	= listParty[nIndex].m_nCurrentATK;
                    float bbRatio = (( BBangTuigiCount-1)*0.25f) + 1f;
                    listParty[nIndex].m_nCurrentATK = (int)(tATK * bbRatio );
                    PartyListOBJ[i].ShowBBangTuigiAni(listParty[nIndex].m_nCurrentATK);
                }
                Vector3 recupPos = PlayerArea.GetPlayerPos();
                Vector3 TargetPos = new Vector3( recupPos.x, recupPos.y, recupPos.z);
                CharBall( PartyListOBJ[i].transform.position, TargetPos, PartyListOBJ[i].sAtt,
                         false, 
                         0,
                         false,
                         null,
                         string.Empty,
                         null);
            }
        }
        // 최대 HP회복 추가하기

        int AllRecp = 0;
        if(m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS04")
        {
            AllRecp = SkillManager.instance.GetHealRecp(m_classLeaderSkill,listParty[0]);
        }
        if(m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS04")
        {
            AllRecp += SkillManager.instance.GetHealRecp(m_classMercSkill,listParty[5]);
        }
        int nAddHeal = PlayerBuffManager.instance.GetAddHeal(m_PlayerBuffList);
        AllRecp += nAddHeal;

        if(m_nFinalRecup > 0)
        {
            SoundManager.instance.PlaySound("number_count", false);
            // Heal gets the same multiplier: 100 heal after 3 bursts becomes 150 before skill heal
            // is added.
            if(BBangTuigiCount > 1)
            {
                float rCombo = ((BBangTuigiCount - 1) * 0.25f) + 1f;
                m_nFinalRecup = (int)(m_nFinalRecup * rCombo);
                m_nFinalRecup += AllRecp;
                PlayerArea.ShowBBangTuigiAni(m_nFinalRecup);
            }
            else if(AllRecp > 0)
            {
                m_nFinalRecup += AllRecp;
                PlayerArea.ShowBBangTuigiAni(m_nFinalRecup);
            }
        }
        else if(AllRecp > 0)
        {
            m_nFinalRecup += AllRecp;
            PlayerArea.ShowBBangTuigiAni(m_nFinalRecup);
        }
    }
// 리스트를 ENEMYHP별로 정리
    private int SortEnemyHPList(HeroClass m1, HeroClass m2)
    {
        HeroClass hcTemp1 = m1;
        HeroClass hcTemp2 = m2;

        if(hcTemp1.m_nCurrentEnemyHP > hcTemp2.m_nCurrentEnemyHP)
        {
            return 0;
        }
        else
        {
            return -1;
        }
    }
    /// <summary>
    /// Picks the ListEnemy index to hit when nothing is focused: the living enemy with the lowest
    /// current HP. On a tie it takes the one whose attack comes soonest (lowest
    /// m_nEnemyCurrentATKTurn), with the first in view order winning on equal turns. For HP 50, 50
    /// and 80 with turns 3 and 1 on the first two, the second enemy is picked. Returns -1 when no
    /// enemy is alive.
    /// </summary>
    private int TargetToEnemy(int armyindex)
    {
        int nTargetIndex = -1;
        long lMinHp = CheckMaxHp;
        int s_index = -1;
        for(int i=0;i<EnemyListOBJ.Count;i++)
        {
            int nIndex = int.Parse(EnemyListOBJ[i].name);
            if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
            {
                if(lMinHp > ListEnemy[nIndex].m_nCurrentEnemyHP)
                {
                    lMinHp = ListEnemy[nIndex].m_nCurrentEnemyHP;
                    s_index = nIndex;
                }
            }
        }

        if(s_index != -1)
        {
            List<int> DoubleTargetEnemy = new List<int> ();
            DoubleTargetEnemy.Clear();
            for(int i=0;i<EnemyListOBJ.Count;i++)
            {
                int nIndex = int.Parse(EnemyListOBJ[i].name);
                if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                {
                    if(lMinHp == ListEnemy[nIndex].m_nCurrentEnemyHP)
                    {
                        DoubleTargetEnemy.Add(nIndex);
                    }
                }
            }

            if(DoubleTargetEnemy.Count == 1)
            {
                return DoubleTargetEnemy[0];
            }
            else
            {
                int nCheck = 999;
                for(int i=0;i < DoubleTargetEnemy.Count;i++)
                {
                    if(nCheck > ListEnemy[DoubleTargetEnemy[i]].m_nEnemyCurrentATKTurn)
                    {
                        nCheck = ListEnemy[DoubleTargetEnemy[i]].m_nEnemyCurrentATKTurn;
                        s_index = DoubleTargetEnemy[i];
                    }
                }
            }

            return s_index;
        }
        else
        {
            for(int i=0;i<EnemyListOBJ.Count;i++)
            {
                int nIndex = int.Parse(EnemyListOBJ[i].name);
                if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                {
                    nTargetIndex = nIndex;
                    return nTargetIndex;
                }
            }
        }

        return nTargetIndex;
    }

    // 우군이 적군으로 공격하기 시작
    private void CallAttackToEnemy()
    {
        // One tick of the party attack. The heal gathered this move is applied first. The first
        // hero in button order with stored attack is boosted by AT20/AT21 buffs and AT14, passes
        // through GetLeaderSkillAtt, and hits every living enemy if it has all-attack, or else the
        // focused or TargetToEnemy target. Its attack is zeroed and the tick ends. When no hero
        // has attack left, LS05 fires, and one tick later the phase ends.
        bool bCheck = true;					//  우군 클래스 끝날 체크

        if(m_nFinalRecup > 0)
        {
            PlayerArea.SetHeal(m_nFinalRecup);
            m_nFinalRecup = 0;
        }

        for(int i = 0;i < PartyListOBJ.Count;i++)
        {
            int nIndex = int.Parse(PartyListOBJ[i].name);
            if(listParty[nIndex].m_nCurrentATK > 0)
            {
                listParty[nIndex].m_nCurrentATK = PlayerBuffManager.instance.GetAT2021IncAttack(m_PlayerBuffList,listParty[nIndex].m_nCurrentATK);

                // AT14 스킬 효과
                if(m_bAT14TurnPass)
                {
                    // AT14 multiplies the firing hero's attack, so 400 with a 1.5 ratio becomes
                    // 600.
                    float fDamage = (float)listParty[nIndex].m_nCurrentATK * m_fAT14TurnPassVal;
                    listParty[nIndex].m_nCurrentATK = (int)fDamage;
                }

                if(listParty[nIndex].m_bAllAttack)
                {
                    for(int EnemyIndex = 0;EnemyIndex<EnemyListOBJ.Count;EnemyIndex++)
                    {
                        int Index = int.Parse(EnemyListOBJ[EnemyIndex].name);
                        if(ListEnemy[Index].m_nCurrentEnemyHP > 0 && !ListEnemy[Index].m_bEnemyDie)
                        {
                            // All-attack works out the skill bonus per enemy from the same stored
                            // attack, so each living enemy takes the full amount.
                            int leaderAtk = GetLeaderSkillAtt(listParty[nIndex].m_nCurrentATK,listParty[nIndex]);
                            SetAttack(true,nIndex,Index,i,EnemyIndex,leaderAtk);
                        }
                    }
                    listParty[nIndex].m_nCurrentATK = 0;
                    PartyListOBJ[i].ShowBBangTuigiAni(0);
                    PartyListOBJ[i].HideWindEffect();
                    bCheck = false;
                    break;
                }
                else
                {
                    int targetEnemyIndex;
                    if(m_nSelectEnemy != -1)
                    {
                        targetEnemyIndex = m_nSelectEnemy;
                    }
                    else
                    {
                        targetEnemyIndex = TargetToEnemy(i);
                    }
                    // With no living target, the attack is discarded so the hero is not retried.
                    if(targetEnemyIndex == -1)
                    {
                        listParty[nIndex].m_nCurrentATK = 0;
                        PartyListOBJ[i].ShowBBangTuigiAni(0);
                        PartyListOBJ[i].HideWindEffect();
                        bCheck = false;
                        break;
                    }
                    int leaderAtk = GetLeaderSkillAtt(listParty[nIndex].m_nCurrentATK,listParty[nIndex]);
                    SetAttack(false,nIndex,targetEnemyIndex,i,0,leaderAtk);
                    listParty[nIndex].m_nCurrentATK = 0;
                    PartyListOBJ[i].ShowBBangTuigiAni(0);
                    bCheck = false;
                    break;
                }
            }
        }

        // 전투 스킬 사용
        if(m_classLeaderSkill != null && bCheck && !SkillManager.instance.bUseLeaderSkill)
        {
            if(m_classLeaderSkill.m_sSkillType == "LS05")
            {
                SkillManager.instance.bUseLeaderSkill = true;
                for(int i = 0;i<EnemyListOBJ.Count;i++)
                {
                    int nIndex = int.Parse(EnemyListOBJ[i].name);
                    if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                    {
                        int attackAtk = SkillManager.instance.GetAddAttackDamage(m_classLeaderSkill,listParty[0],ListEnemy[nIndex]);
                        int leaderAtk = GetLeaderSkillAtt(attackAtk,listParty[0]);
                        int PartyIndex = GetPartyOBJListIndex("0");
                        SetAttack(true,0,nIndex,PartyIndex,i,leaderAtk);
                    }
                }
                bCheck = false;
            }
        } 
        if(m_classMercSkill != null && bCheck && !SkillManager.instance.bUseMercSkill)
        {
            if(m_classMercSkill.m_sSkillType == "LS05")
            {
                SkillManager.instance.bUseMercSkill = true;
                for(int i = 0;i<EnemyListOBJ.Count;i++)
                {
                    int nIndex = int.Parse(EnemyListOBJ[i].name);
                    if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                    {
                        int attackAtk = SkillManager.instance.GetAddAttackDamage(m_classMercSkill,listParty[5],ListEnemy[nIndex]);
                        int leaderAtk = GetLeaderSkillAtt(attackAtk,listParty[5]);
                        int PartyIndex = GetPartyOBJListIndex("5");
                        SetAttack(true,5,nIndex,PartyIndex,i,leaderAtk);
                    }
                }
                bCheck = false;
            }
        }

        if(m_bAT14TurnPass)
        {
            m_bAT14TurnPass = false;
            m_fAT14TurnPassVal = 0f;
        }

        // Both LS05 flags are cleared only when the phase ends, so LS05 fires at most once per
        // attack phase.
        if(bCheck)
        {
            PlayerArea.HideText();
            EndMyArmyAttack();

            SkillManager.instance.bUseLeaderSkill = false;
            SkillManager.instance.bUseMercSkill = false;
        }
        else
        {
            PlayerArea.CharAniAttack();
        }
    }

    /// <summary>
    /// Position in PartyListOBJ of the object named strIndex (a listParty slot), or -1 when that
    /// slot has no button.
    /// </summary>
    private int GetPartyOBJListIndex(string strIndex)
    {
        for(int i=0;i<PartyListOBJ.Count;i++)
        {
            if(PartyListOBJ[i].name == strIndex)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Position in EnemyListOBJ of the object named with ListEnemy index nIndex, or -1 when none
    /// matches.
    /// </summary>
    public int GetEnemyOBJListIndex(int nIndex)
    {
        for(int i=0;i<EnemyListOBJ.Count;i++)
        {
            if(EnemyListOBJ[i].name == nIndex.ToString())
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Applies the attack-raising skill types of slot 0 and then slot 5 to nATK: LS01 by hero
    /// attribute, LS11 and LS13 by health percentage, and LS14 by combo count, with LS02 by hero
    /// tendency type applied last. Health percentage is current/max * 100, so 300 of 1000 gives 30.
    /// </summary>
    private int GetLeaderSkillAtt(int nATK,HeroClass hero)
    {
        int nResult = nATK;

        float AllHp = (float)PlayerArea.fCurrentHealth / (float)PlayerArea.fMaxHealth * 100;
        if(m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS01")
        {
            nResult = SkillManager.instance.GetAttAtkUpgrade(m_classLeaderSkill,GameManager.instance.GetIntAtt(hero.m_sAtt),nResult);
        }
        if(m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS11")
        {
            nResult = SkillManager.instance.GetHPDownAtkUpgrade(m_classLeaderSkill,(int)AllHp,nResult);
        }
        if(m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS13")
        {
            nResult = SkillManager.instance.GetHPUpAtkUpgrade(m_classLeaderSkill,(int)AllHp,nResult);
        }
        if(m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS14")
        {
            nResult = SkillManager.instance.GetComboAtkUpgrade(m_classLeaderSkill,mBBangTuigiCount,nResult);
        }

        if(m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS01")
        {
            nResult = SkillManager.instance.GetAttAtkUpgrade(m_classMercSkill,GameManager.instance.GetIntAtt(hero.m_sAtt),nResult);
        }
        if(m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS11")
        {
            nResult = SkillManager.instance.GetHPDownAtkUpgrade(m_classMercSkill,(int)AllHp,nResult);
        }
        if(m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS13")
        {
            nResult = SkillManager.instance.GetHPUpAtkUpgrade(m_classMercSkill,(int)AllHp,nResult);
        }
        if(m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS14")
        {
            nResult = SkillManager.instance.GetComboAtkUpgrade(m_classMercSkill,mBBangTuigiCount,nResult);
        }

        if(m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS02")
        {
            nResult = SkillManager.instance.GetTypeAtkUpgrade(m_classLeaderSkill,GameManager.instance.GetIntType(hero.m_sTendencyType),nResult);
        }
        if(m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS02")
        {
            nResult = SkillManager.instance.GetTypeAtkUpgrade(m_classMercSkill,GameManager.instance.GetIntType(hero.m_sTendencyType),nResult);
        }
        return nResult;
    }

    // 우군 캐릭터 공격
    // bAllAtk			: 전체 공격인지 체크
    // nPartyIndex		: 캐릭터중 공격을 하는 캐릭터(OBJ 리스트의 인덱스가 아님)
    // nEnemyIndex		: 공격을 받는 몬스터(OBJ 리스트의 인덱스가 아님)
    // nPartyOBJListIndex	: 우군 OBJ 리스트의 인덱스
    // nEnemyOBJTargetIndex	: 수학 OBJ 리스트의 인덱스
    // nATK			: 계산된 공격력
    private void SetAttack(bool bAllAtk ,int nPartyIndex, int nEnemyIndex, int nPartyOBJListIndex, int nEnemyOBJTargetIndex,int nATK)
    {
        // 스킬연출 관련
        m_nSkillAttackGrade = 0;

        // Resolves one ordinary hit from a party hero; for single-target hits the enemy object
        // position is found by name. Attack is multiplied by the attribute factor, then enemy
        // defence, less DEF debuffs and floored at 0, is subtracted, and a hit never deals less
        // than 1. For example, 300 attack at factor 2 is 600, and defence 100 leaves 500; defence
        // 700 leaves 1. HP is floored at 0, and the ball carries the damage and remaining HP.
        int damageATT = nATK;
        if(!bAllAtk)
        {
            nEnemyOBJTargetIndex = 0;
            for(int i=0;i<EnemyListOBJ.Count;i++)
            {
                if(EnemyListOBJ[i].name == nEnemyIndex.ToString())
                {
                    nEnemyOBJTargetIndex = i;
                    break;
                }
            }
        }

        string triAtt = listParty[nPartyIndex].m_sAtt;
        // Fever mode swaps in m_nFeverAtt's attribute for both the factor and the ball's look and
        // sound.
        if(m_bFeverMode)
        {
            triAtt = GameManager.instance.GetStrAtt(m_nFeverAtt);
        }

        float offsetMultiple = AttributeOffsetMultiple(triAtt, ListEnemy[nEnemyIndex].m_sAtt);
        float rEnemyDef = 0f;
        if(offsetMultiple == 2f)
        {
            rEnemyDef = ListEnemy[nEnemyIndex].GetEnemyDEF();
        }
        else if(offsetMultiple == 0.5f)
        {
            rEnemyDef = ListEnemy[nEnemyIndex].GetEnemyDEF();
        }
        else
        {
            rEnemyDef = ListEnemy[nEnemyIndex].GetEnemyDEF();
        }

        int DecEnemyDef = PlayerBuffManager.instance.GetEnemyDEFDec(EnemyListOBJ[nEnemyOBJTargetIndex].m_EnemyDebuffList,ListEnemy[nEnemyIndex]);
        rEnemyDef -= (float)DecEnemyDef;
        if(rEnemyDef < 0)
        {
            rEnemyDef = 0;
        }

        int rHP = 1;
        if(rEnemyDef < (damageATT * offsetMultiple))
        {
            rHP = (int)((damageATT * offsetMultiple) - rEnemyDef);
        }

        ListEnemy[nEnemyIndex].m_nCurrentEnemyHP -= rHP;

        if(ListEnemy[nEnemyIndex].m_nCurrentEnemyHP <= 0)
        {
            ListEnemy[nEnemyIndex].m_nCurrentEnemyHP = 0;
        }
        // The ball aims at the enemy's horizontal centre, offset by half its sprite scale, and
        // starts at the player's attack position.
        float targetEnemyPos = EnemyListOBJ[nEnemyOBJTargetIndex].CharImg.transform.localScale.x/2;
        Vector3 eEnemyPos	= new Vector3(EnemyListOBJ[nEnemyOBJTargetIndex].transform.position.x + targetEnemyPos,
                                          EnemyListOBJ[nEnemyOBJTargetIndex].transform.position.y,EnemyListOBJ[nEnemyOBJTargetIndex].transform.position.z);
        Vector3 recupPos = PlayerArea.GetAttackPlayerPos();
        Vector3 StartType = new Vector3(recupPos.x, recupPos.y,recupPos.z);
        CreateAttackBall( ListEnemy[nEnemyIndex].m_sEnemySizeType, StartType,eEnemyPos, triAtt,
                         true, 
                         rHP,
                         true,
                         EnemyListOBJ[nEnemyOBJTargetIndex].gameObject,
                         "Hit",
                         (object)ListEnemy[nEnemyIndex].m_nCurrentEnemyHP);

        PartyListOBJ[nPartyOBJListIndex].HideWindEffect();

        // A killed enemy drops its pending attack and loses focus, so later targeting skips it.
        if(ListEnemy[nEnemyIndex].m_nCurrentEnemyHP <= 0)
        {
            ListEnemy[nEnemyIndex].m_nCurrentATK = 0;
            if(nEnemyIndex == m_nSelectEnemy)
            {
                m_nSelectEnemy = -1;
                m_bSelectEnemy = false;
            }
            EnemyListOBJ[nEnemyOBJTargetIndex].SetTarget(false);
        }
    }

    // HPDEC디버프 상태를 체크해서 데미지를 줌
    private void CheckHpDecDeBuff()
    {
        // Applies each living enemy's HP-loss debuff damage at once, clamps HP at 0, plays the hit
        // and the debuff number in the "D" style, and clears focus from any enemy it kills.
        for(int i=0;i<EnemyListOBJ.Count;i++)
        {
            int Enemyindex = int.Parse(EnemyListOBJ[i].name);
            if(ListEnemy[Enemyindex].m_nCurrentEnemyHP > 0 && !ListEnemy[Enemyindex].m_bEnemyDie)
            {
                long DebuffHp = PlayerBuffManager.instance.CheckHPDECDuff(EnemyListOBJ[i].m_EnemyDebuffList, ListEnemy[Enemyindex]);
                if(DebuffHp > 0)
                {
                    ListEnemy[Enemyindex].m_nCurrentEnemyHP	-= DebuffHp;
                    if(ListEnemy[Enemyindex].m_nCurrentEnemyHP <= 0)
                    {
                        ListEnemy[Enemyindex].m_nCurrentEnemyHP = 0;
                    }
                    EnemyListOBJ[i].Hit(DebuffHp);
                    EnemyListOBJ[i].PlayDebuffAni((int) DebuffHp,"D");
                    if(ListEnemy[Enemyindex].m_nCurrentEnemyHP <= 0)
                    {
                        ListEnemy[Enemyindex].m_nCurrentATK = 0;
                        if(Enemyindex == m_nSelectEnemy)
                        {
                            m_nSelectEnemy = -1;
                            m_bSelectEnemy = false;
                        }
                        EnemyListOBJ[i].SetTarget(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same as CheckHpDecDeBuff for the AT10 debuff; both run in StartEnemyAttack, with HP loss
    /// first.
    /// </summary>
    private void CheckAT10DeBuff()
    {
        for(int i=0;i<EnemyListOBJ.Count;i++)
        {
            int Enemyindex = int.Parse(EnemyListOBJ[i].name);
            if(ListEnemy[Enemyindex].m_nCurrentEnemyHP > 0 && !ListEnemy[Enemyindex].m_bEnemyDie)
            {
                long DebuffHp = PlayerBuffManager.instance.CheckAT10Debuff(EnemyListOBJ[i].m_EnemyDebuffList, ListEnemy[Enemyindex]);
                if(DebuffHp > 0)
                {
                    ListEnemy[Enemyindex].m_nCurrentEnemyHP	-= DebuffHp;
                    if(ListEnemy[Enemyindex].m_nCurrentEnemyHP <= 0)
                    {
                        ListEnemy[Enemyindex].m_nCurrentEnemyHP = 0;
                    }
                    EnemyListOBJ[i].Hit(DebuffHp);
                    EnemyListOBJ[i].PlayDebuffAni((int) DebuffHp,"D");
                    if(ListEnemy[Enemyindex].m_nCurrentEnemyHP <= 0)
                    {
                        ListEnemy[Enemyindex].m_nCurrentATK = 0;
                        if(Enemyindex == m_nSelectEnemy)
                        {
                            m_nSelectEnemy = -1;
                            m_bSelectEnemy = false;
                        }
                        EnemyListOBJ[i].SetTarget(false);
                    }
                }
            }
        }
    }
// 스테이지 시작시 몬스터를 잡아서 드롭 시 골드 추가 하기
    public void SetGetMoney(int nCurrentStage)
    {
        // Adds the stage's drop gold to the run total and updates both money labels.
        m_nGetMoney += MissionQuestManager.instance.GetDropGold(nCurrentStage);
        MenuAreaCon.MoneyText.text = m_nGetMoney.ToString();
        MenuAreaCon.MoneyTextBG.text = MenuAreaCon.MoneyText.text;
    }

// 몬스터 죽이면 골드
    public void SetGetKillGold()
    {
        // Adds kill gold for the current stage and saves the battle as "ING", so the reward
        // survives a restore.
        m_nGetMoney += MissionQuestManager.instance.GetKillGold(mNowStageNum);
        MenuAreaCon.MoneyText.text = m_nGetMoney.ToString();
        MenuAreaCon.MoneyTextBG.text = MenuAreaCon.MoneyText.text;
        mg_puzzle_cross.instance.SaveGameData("ING",false);
    }

    /// <summary>
    /// The run's rune count goes up by one per call.
    /// </summary>
    public void SetGetRune()
    {
        m_nGetRune ++;
        MenuAreaCon.RuenText.text = m_nGetRune.ToString();
        MenuAreaCon.RuenTextBG.text = MenuAreaCon.RuenText.text;
    }

// 초기화 체크(팝업 O)
    public void ResetPlayerWindow()
    {
        // Zeroes any stored attack left on heroes and resets their number display and wind effect.
        for(int i = 0;i < PartyListOBJ.Count;i++)
        {
            int nIndex = int.Parse(PartyListOBJ[i].name);
            if(listParty[nIndex].m_nCurrentATK > 0)
            {
                listParty[nIndex].m_nCurrentATK = 0;
                PartyListOBJ[i].ShowBBangTuigiAni(0);
                PartyListOBJ[i].HideWindEffect();
            }
        }
    }

    ////////////////////////////////스킬알림 메세지를 1턴 내려줌
    private void MyArmySkillTurnUp()
    {
        SkillTurnInc();
    }
// 중복성으로 inc 다로 저장
    private void SkillTurnInc()
    {
        // Adds one skill charge to every hero with a skill. The full-skill effect is shown when
        // the charge is about to reach the use count (current >= use - 1 before the add); with a
        // use count of 3, going from 2 to 3 lights it. The charge keeps rising past the use count.
        for(int i=0;i<listParty.Count;i++)
        {
            if(listParty[i].m_nMyHeroSQ != 0 && listParty[i].m_nSkillIndex != 0)
            {
                if(listParty[i].m_nCurrentSkillTurn >= listParty[i].m_nSkillUseTurn - 1)
                {
                    int PartyIndex = GetPartyOBJListIndex(i.ToString());
                    PartyListOBJ[PartyIndex].ShowFullSkillEff();
                    listParty[i].m_nCurrentSkillTurn ++;
                }
                else
                {
                    listParty[i].m_nCurrentSkillTurn ++;
                }
            }
        }
    }

    // 적들 턴 남은 수를 1 감소시키면서, 0 일 경우, 공격턴을 클래스에 넣기
    private bool CalEnemyAttackDamage()
    {
        // Counts down every enemy's attack turn, dead or alive, and updates the turn display. Each
        // living enemy whose turn reaches 0 joins EnemyAttackList with its attack stored in
        // m_nCurrentATK. Returns false when nobody attacks this round.
        EnemyAttackList.Clear();
        // 적의 공격turn이 끝난 녀석들을 체크
        m_bStartEnemyAttack = false;
        int totalAtk = 0;
        for(int i = 0;i < EnemyListOBJ.Count;i++)
        {
            int nIndex = int.Parse(EnemyListOBJ[i].name);
            ListEnemy[nIndex].m_nEnemyCurrentATKTurn --;
            EnemyListOBJ[i].decreaseTurn(ListEnemy[nIndex].m_nEnemyCurrentATKTurn);
            if(ListEnemy[nIndex].m_nEnemyCurrentATKTurn <= 0 && ListEnemy[nIndex].m_nCurrentEnemyHP > 0)
            {
                ListEnemy[nIndex].m_nCurrentATK = ListEnemy[nIndex].GetEnemyATK();
                EnemyAttackList.Add(EnemyListOBJ[i]);
                totalAtk += ListEnemy[nIndex].GetEnemyATK();
            }
        }
        if(EnemyAttackList.Count <= 0)
        {
            return false;
        }
        return true;
    }
// 적이 아군을 공격(적캐릭터 감소 추가)
    private void CallAttackToMyArmy(int nEnemyAttackCount)
    {
        // One enemy strike. If an earlier strike already ended the game, EndEnemyAttack is
        // reserved instead. Otherwise damage starts at enemy attack, is raised by received-damage
        // buffs and lowered by LS03/LS10 on slots 0 and 5, then reduced by player damage-reduction
        // and enemy attack debuffs, to at least 1, or to 0 under a damage guard. The ball carries
        // "attribute,damage" to PlayerArea.Hit, while health drops now and the enemy's countdown
        // restarts.
        int Enemyindex = int.Parse(EnemyAttackList[nEnemyAttackCount].name);
        if(m_bGameOver && m_nCurrentPlayerHealth <= 0)
        {
            SetNextWorkReserve(0f,"EndEnemyAttack", null);
        }
        else
        {
            if(ListEnemy[Enemyindex].m_nCurrentATK > 0)
            {
                if(!m_bStartEnemyAttack)
                {
                    m_bStartEnemyAttack = true;
                }

                // Health percentage before this strike, used by LS10 and LS06: 250 of 1000 gives
                // 25.
                float rhpper = m_nCurrentPlayerHealth / PlayerArea.fMaxHealth * 100;

                float targetEnemyPosX = EnemyAttackList[nEnemyAttackCount].CharImg.transform.localScale.x/2;
                float targetEnemyPosY = EnemyAttackList[nEnemyAttackCount].CharImg.transform.localScale.y/2;

                Vector3 eEnemyPos = new Vector3(EnemyAttackList[nEnemyAttackCount].transform.position.x + targetEnemyPosX,
                                                EnemyAttackList[nEnemyAttackCount].transform.position.y + targetEnemyPosY,
                                                EnemyAttackList[nEnemyAttackCount].transform.position.z);
                int Damage = ListEnemy[Enemyindex].GetEnemyATK();

                if(m_PlayerBuffList.Count > 0)
                {
                    // 받는 피해량 증가
                    Damage = PlayerBuffManager.instance.GetRecvDamageInc(m_PlayerBuffList,Damage);
                }
                if(m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS03")
                {
                    Damage = SkillManager.instance.GetATTDamageDecValue(m_classLeaderSkill, GameManager.instance.GetIntAtt(ListEnemy[Enemyindex].m_sAtt),Damage);
                }
                else if(m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS10")
                {
                    Damage = SkillManager.instance.GettHPDamageDecValue(m_classLeaderSkill, (int)rhpper, Damage);
                }
                if(m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS03")
                {
                    Damage = SkillManager.instance.GetATTDamageDecValue(m_classMercSkill, GameManager.instance.GetIntAtt(ListEnemy[Enemyindex].m_sAtt),Damage);
                }
                else if(m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS10")
                {
                    Damage = SkillManager.instance.GettHPDamageDecValue(m_classMercSkill, (int)rhpper, Damage);
                }

                int rEnemyATKDec = 0;
                if(EnemyAttackList[nEnemyAttackCount].m_EnemyDebuffList.Count > 0)
                {
                    rEnemyATKDec = PlayerBuffManager.instance.GetEnemyATKDec(EnemyAttackList[nEnemyAttackCount].m_EnemyDebuffList,ListEnemy[Enemyindex]);
                }
                int rDamageDec = 0;
                if(m_PlayerBuffList.Count > 0)
                {
                    rDamageDec = PlayerBuffManager.instance.GetDamageDec(m_PlayerBuffList,ListEnemy[Enemyindex]);
                }
                // For example, 120 after skills with 30 reduction and a 20 debuff leaves 70;
                // reductions totalling 150 leave 1.
                int Temp = Damage - rDamageDec - rEnemyATKDec;
                if(Temp <= 0)
                {
                    Temp = 1;
                }

                if(m_PlayerBuffList.Count > 0)
                {
                    if(PlayerBuffManager.instance.GetDamageGuard(m_PlayerBuffList,ListEnemy[Enemyindex]))
                    {
                        Temp = 0;
                    }
                }
                string strDamageData = ListEnemy[Enemyindex].m_sAtt + "," + Temp;
                CreateEnemyAttackBall( eEnemyPos, PlayerArea.transform.position,ListEnemy[Enemyindex].m_sAtt,
                                      false, 
                                      ListEnemy[Enemyindex].GetEnemyATK(),
                                      true,
                                      PlayerArea.gameObject,
                                      "Hit",
                                      strDamageData);

                // Strike order is recorded so CheckReflectDamage can reflect to the right enemy as
                // each ball lands.
                m_nAttackEnemyList.Add(Enemyindex);

                m_nCurrentPlayerHealth -= Temp;
                if(m_nCurrentPlayerHealth <= 0)
                {
                    CheckUserDie((int)rhpper);
                }

                // After striking, the enemy's countdown restarts from its full attack turn.
                ListEnemy[Enemyindex].m_nEnemyCurrentATKTurn = ListEnemy[Enemyindex].m_nEnemyATKTurn;
                ListEnemy[Enemyindex].m_nCurrentATK = 0;

                EnemyAttackList[nEnemyAttackCount].decreaseTurn(ListEnemy[Enemyindex].m_nEnemyCurrentATKTurn);
            }
            else
            {
                mNowEnemyAttackTimeGap = mMaxEnemyAttackTimeGap;
            }
        }
    }


// 유저 죽는거 체크(유저 죽었을때 리버스 체크)
    private void CheckUserDie(int nHPper)
    {
        // Decides death after health drops to 0. An LS06 skill applies when its calculate option
        // is at most the health percentage before the hit. It rolls 1 to LS06_Probability and
        // saves the player when the roll is below its effect value, so with effect 30, rolls 1 to
        // 29 save. Slot 0 is tried first, and only when it fails does slot 5 get its own roll.
        // Without LS06, the game is over.
        if(m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS06" && m_classLeaderSkill.m_nSkillCalculateOption <= nHPper)
        {
            int LeaderUseSkill = SkillManager.instance.LS06_Probability + 1;
            int nLeaderRecover = UnityEngine.Random.Range(1,LeaderUseSkill);

            if(nLeaderRecover >= m_classLeaderSkill.m_nSkillEffectValue)
            {
                if(m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS06" && m_classMercSkill.m_nSkillCalculateOption <= nHPper)
                {
                    int nMercRecover = UnityEngine.Random.Range(1,LeaderUseSkill);

                    if(nMercRecover >= m_classMercSkill.m_nSkillEffectValue)
                    {
                        m_bGameOver = true;
                    }
                }
                else
                {
                    m_bGameOver = true;
                }
            }
        }
        else if(m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS06" && m_classMercSkill.m_nSkillCalculateOption <= nHPper)
        {
            int MercUseSkill = SkillManager.instance.LS06_Probability + 1;
            int nMercRecover = UnityEngine.Random.Range(1,MercUseSkill);

            if(nMercRecover >= m_classMercSkill.m_nSkillEffectValue)
            {
                m_bGameOver = true;
            }
        }
        else
        {
            m_bGameOver = true;
        }
    }

// 다음 stage 체크해주는 함수
    private void CheckNextStage()
    {
        // Moves past a cleared stage: hides drops and raises the stage number. Past the last stage
        // it starts the clear sequence and turns off the first-quest tutorial option. Otherwise,
        // unless tutorial step 5, 10, 15 or 19 takes over, the 1 s stage transition starts, skills
        // gain a charge, and the battle is saved as "ING" with the second argument true.
        mBBangTuigiCount = 0;
        
        HideDropItem();

        mNowStageNum ++;
        if(mNowStageNum > m_nMaxStage)
        {
            mg_puzzle_cross.instance.SetStatus(mg_puzzle_cross.PMV_STATUS.PMV_WAITE);
            SetStatus(mg_dungeon.DSTATUS.RT_GAME_END_EFFECT);
            if(CMDefineData.OPT_Game_tuto == "Y" && UIManager.instance.m_nSelectMissionNum == 1 && UIManager.instance.m_nSelectQuestNum == 1)
            {
                CMDefineData.OPT_Game_tuto = "N";
                dbAccess.instance.UpdateGameTutoOption();
            }
        }
        else
        {
            if(CMDefineData.OPT_Game_tuto == "Y" && UIManager.instance.m_nSelectMissionNum == 1 && UIManager.instance.m_nSelectQuestNum == 1)
            {
                switch (mg_puzzle_cross.instance.m_nTutoStep) 
                {
                case 5: 
                case 10:
                    mg_puzzle_cross.instance.SetNextTuto();
                    return;
                case 15:
                    mg_puzzle_cross.instance.SetNextTuto();
                    return;
                case 19:
                    mg_puzzle_cross.instance.SetNextTuto();
                    return;
                }
            }
            m_bStageEnd = true;
            // 스킬
            SkillTurnInc();
            mg_puzzle_cross.instance.SaveGameData("ING",true);
        }
    }

    /// <summary>
    /// Fully charges slot 0's skill for the tutorial and shows its full-skill effect.
    /// </summary>
    public void TutoActiveLeaderNormalSkill()
    {
        listParty[0].m_nCurrentSkillTurn = listParty[0].m_nSkillUseTurn;

        int PartyIndex = GetPartyOBJListIndex("0");
        PartyListOBJ[PartyIndex].ShowFullSkillEff();
    }

    /// <summary>
    /// Starts the 1 s stage transition and adds a skill charge, as CheckNextStage's normal path
    /// does, without saving.
    /// </summary>
    public void TutoNextStage()
    {
        m_bStageEnd = true;
        SkillTurnInc();
    }

// 빵튀기 3칸 이상시 표시 등
    private void CreateBBangTuigiText(Vector3 vec)
    {
        // Combo feedback from the second burst on. Counts 3, 6, 9, and 12 and up get the special
        // combo object, destroyed after 1 s, with a voice at exactly 3, 6, 9 and 12. Other counts
        // get "N Combo" twinkle text at EnemyPos.
        vec.z = mBaseEffectObjectPos_Z;
        if(mBBangTuigiCount > 1)
        {
            if(mBBangTuigiCount == 3 || mBBangTuigiCount == 6 || mBBangTuigiCount == 9 || mBBangTuigiCount >= 12)
            {
                if(mBBangTuigiCount == 3)
                {
                    VoiceManager.instance.PlaySound("voice004");
                }
                else if(mBBangTuigiCount == 6)
                {
                    VoiceManager.instance.PlaySound("voice005");
                }
                else if(mBBangTuigiCount == 9)
                {
                    VoiceManager.instance.PlaySound("voice006");
                }
                else if(mBBangTuigiCount == 12)
                {
                    VoiceManager.instance.PlaySound("voice007");
                }
                SpecialComboControl spOB = (SpecialComboControl)Instantiate(SpecialCombo, new Vector3(EnemyPos.position.x + 128f, EnemyPos.position.y + 572, EnemyPos.position.z - 50), Quaternion.identity);
                spOB.SetCombo(mBBangTuigiCount);
                Destroy(spOB.gameObject, 1f);
            }
            else
            {
                Twinkle_Txt tt = (Twinkle_Txt)Instantiate(mBaseTwinkleTxtPrifab, EnemyPos.position, Quaternion.identity);
                tt.TwinkleTxt2( mBBangTuigiCount + " Combo", 1);
            }
        }
    }

    private bool DeleteBBangTuigiText()
    {
        if(mBBangTuigiText.Count <= 0)
        {
            return	false;
        }

        if(mBBangTuigiText.Count == 1)
        {
            SoundManager.instance.PlaySound("BBangTuigiEnd", false);
        }
        else
        {
            SoundManager.instance.PlaySound("BBangTuigi", false);
        }

        ((Twinkle_Txt)mBBangTuigiText[0]).ExpandOutObjectDelete();
        mBBangTuigiText.RemoveAt(0);

        return	true;
    }
// 공격 관련 이펙트 
    private void CreateAttackBall(string sImgType, Vector3 bpos, Vector3 tpos, string attri, bool bombani, int power, bool usemsg, GameObject functionobj, string functionname, object functionparam)
    {
        // Forces both ends onto the effect depth, plays the attribute sound, and launches a ball
        // through StartBall2 with the enemy size type and the message target, name and parameter.
        bpos.z = mBaseEffectObjectPos_Z;
        tpos.z = mBaseEffectObjectPos_Z;
        PlayeSoundAtt(attri);

        battle_MoveBomb OB=(battle_MoveBomb)Instantiate(mBaseBombPrefab, bpos, Quaternion.identity);
        OB.StartBall2(sImgType, bpos, tpos, attri, bombani, power, usemsg, functionobj, functionname, functionparam);
    }

// 속성별 공격 사운드 발생
    private void PlayeSoundAtt(string attri)
    {
        // Attribute codes without a sound here, such as "6", play nothing.
        if(attri == "F")
        {
            SoundManager.instance.PlaySound("atk_fire", false);
        }
        else if(attri == "W")
        {
            SoundManager.instance.PlaySound("atk_water", false);
        }
        else if(attri == "T")
        {
            SoundManager.instance.PlaySound("atk_tree", false);
        }
        else if(attri == "L")
        {
            SoundManager.instance.PlaySound("atk_light", false);
        }
        else if(attri == "D")
        {
            SoundManager.instance.PlaySound("atk_dark", false);
        }
    }
    // 적 공격 이펙트 
    private void CreateEnemyAttackBall(Vector3 bpos, Vector3 tpos, string attri, bool bombani, int power,bool usemsg,
                                       GameObject functionobj,
                                       string functionname,
                                       object functionparam)
    {
        // Enemy-side ball with the same depth and sound handling as CreateAttackBall, launched
        // through StartBall3 without a size type.
        bpos.z = mBaseEffectObjectPos_Z;
        tpos.z = mBaseEffectObjectPos_Z;
        PlayeSoundAtt(attri);
        battle_MoveBomb OB=(battle_MoveBomb)Instantiate(mBaseBombPrefab, bpos, Quaternion.identity);
        OB.StartBall3(bpos, tpos,attri,bombani,power,usemsg,
                      functionobj,
                      functionname,
                      functionparam);
    }
// 아군 공격 이펙트
    private void ShotBall(Vector3 bpos, Vector3 tpos, string attri, bool bombani, int power, bool usemsg, GameObject functionobj, string functionname, object functionparam,int StartIndex,int EndIndex)
    {
        // Burst-to-hero ball with no sound; the start and end indices pass through to StartBall.
        bpos.z = mBaseEffectObjectPos_Z;
        tpos.z = mBaseEffectObjectPos_Z;
        battle_MoveBomb OB=(battle_MoveBomb)Instantiate(mBaseBombPrefab, bpos, Quaternion.identity);
        OB.StartBall(bpos,tpos,attri,bombani,power,usemsg,
                     functionobj,
                     functionname,
                     functionparam,
                     StartIndex,EndIndex);
    }

    /// <summary>
    /// Hero-to-player ball used in the BBangTuigi phase; callers pass no message target.
    /// </summary>
    private void CharBall(Vector3 bpos, Vector3 tpos, string attri, bool bombani, int power, bool usemsg, GameObject functionobj, string functionname, object functionparam)
    {
        bpos.z = mBaseEffectObjectPos_Z;
        tpos.z = mBaseEffectObjectPos_Z;
        battle_MoveBomb OB=(battle_MoveBomb)Instantiate(mBaseBombPrefab, bpos, Quaternion.identity);
        OB.CharBall(bpos,tpos,attri,bombani,power,usemsg,
                    functionobj,
                    functionname,
                    functionparam);
    }

// 던전 선택창에 들어갈때 캐릭터 정리하기
    private void DungeonClear()
    {
        DungeonAllReset();
    }

    /// <summary>
    /// Tears down a dungeon: hides the camera, has EnemyManager destroy its enemies, destroys
    /// drops, stops fireworks and the clear sound, resets the puzzle, and destroys the enemy and
    /// party objects.
    /// </summary>
    public void DungeonAllReset()
    {
        DungeonCam.SetActiveRecursively(false);
        EnemyManager.instance.DestoryEnemylist();
        DestroyItem();
        m_bStartFireWork = false;
        GameOverOBJ.SetActiveRecursively(false);
        StageClearOBJ.SetActiveRecursively(false);
        SoundManager.instance.StopSound("StageClear");
        SoundManager_TW.instance.PlaySound_Kind(13,4,false,2);
        mg_puzzle_cross.instance.ResetPuzzle();
        if(EnemyListOBJ.Count > 0)
        {
            for(int i = 0;i <  EnemyListOBJ.Count;i++)
            {
                UnityEngine.Object.DestroyObject(EnemyListOBJ[i].gameObject);
            }
        }
        EnemyListOBJ.Clear();

        if(PartyListOBJ.Count > 0)
        {
            for(int i = 0;i <  PartyListOBJ.Count;i++)
            {
                UnityEngine.Object.DestroyObject(PartyListOBJ[i].gameObject);
            }        
        }
        PartyListOBJ.Clear();
    }

    /// <summary>
    /// Starts a hero's skill. It dims the puzzle and blocks input for m_fSkillActiveTimeLimit: 2.5
    /// s for the listed damage types when they act at once, 1 s otherwise. It then plays the button
    /// effect through StartSkill and spends the charge. The skill itself waits in Update for the
    /// animation to end.
    /// </summary>
    public void UseSkillEffect(HeroClass hero)
    {
        mg_puzzle_cross.instance.SetAlpha(true);

        m_bSkillActive = true;
        SkillClass Skill = SkillManager.instance.GetNormalSkill(hero.m_nSkillIndex);
        if(Skill != null)
        {
            if(Skill.m_sSkillType == "AT01" || Skill.m_sSkillType == "AT02" || Skill.m_sSkillType == "AT03" ||
               Skill.m_sSkillType == "AT04" || Skill.m_sSkillType == "AT10" || Skill.m_sSkillType == "AT12" ||
               Skill.m_sSkillType == "AT15" || Skill.m_sSkillType == "AT18" || Skill.m_sSkillType == "AT19" )
            {
                if(Skill.m_nSkillContinueTurn == 0)
                {
                    m_fSkillActiveTimeLimit = 2.5f;
                }
                else
                {
                    m_fSkillActiveTimeLimit = 1f;
                }
            }
            else
            {
                m_fSkillActiveTimeLimit = 1f;
            }
        }
        m_SelectHero	= hero;
        this.StartSkill(hero);
        hero.m_nCurrentSkillTurn = 0;
    }

    /// <summary>
    /// Flags the pending effect and plays the button animation whose end Update waits for.
    /// </summary>
    public void StartSkill(HeroClass SkillHero)
    {
        m_bUseSkillEffect = true;

        int Index = GetHeroListIndex(SkillHero);
        PartyListOBJ[Index].ShowUseSkillEffect();
        SoundManager.instance.PlaySound("Skill_Attack", false);
    }

    /// <summary>
    /// Applies the hero's skill by type. A skill whose m_nSkillContinueTurn is 0 acts now;
    /// otherwise many types become a buff on the player or a debuff on each living enemy. Other
    /// types heal, change bubbles, shift enemy turns, charge other heroes, or set the AT14/AT17
    /// flags. The full-skill effect is hidden at the end.
    /// </summary>
    public void UseSkill(HeroClass hero)
    {
        m_bShkeScreen = false;			// 흔들림 초기화
        SkillClass Skill = SkillManager.instance.GetNormalSkill(hero.m_nSkillIndex);
        if(Skill == null)
        {
            return;
        }

        switch (Skill.m_sSkillType) 
        {
        //////////////// 공격 계열 스킬
        case "AT01":
            {
                if(Skill.m_nSkillContinueTurn == 0)
                {
                    SettingAttack(hero,Skill);
                }
                else
                {
                    PlayerBuffManager.instance.AddBuff(hero,Skill,m_PlayerBuffList,true,null);
                }
            }
            break;
        case "AT02":
            {
                if(Skill.m_nSkillContinueTurn == 0)
                {
                    SettingAttack(hero,Skill);
                }
                else
                {
                    for(int i=0;i < EnemyListOBJ.Count;i++)
                    {
                        int nIndex = int.Parse(EnemyListOBJ[i].name);
                        if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                        {
                            PlayerBuffManager.instance.AddBuff(hero,Skill,EnemyListOBJ[i].m_EnemyDebuffList,false,EnemyListOBJ[i]);
                        }
                    }
                }
            }
            break;
        case "AT03":
            {
                // AT03 hits every living enemy, then, when health is below max, heals the player
                // by the damage worked out for the last enemy.
                int nSkillDamage = 0;
                for(int i=0;i < EnemyListOBJ.Count;i++)
                {
                    int nIndex = int.Parse(EnemyListOBJ[i].name);
                    if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                    {
                        nSkillDamage = SkillManager.instance.GetNormalAttackDamage(Skill,hero,ListEnemy[nIndex]);
                        int ATK = nSkillDamage;
                        int hpIndex = GetHeroListNameIndex(hero);
                        int OBJIndex = GetHeroListIndex(hero);

                        SetSkillAttack(hpIndex,nIndex,OBJIndex,i,ATK,true,false);
                    }
                }

                if(PlayerArea.fCurrentHealth < PlayerArea.fMaxHealth)
                {
                    PlayerArea.SetHealOnecText(nSkillDamage);
                    PlayerArea.SetHeal(nSkillDamage);
                }
            }
            break;
        case "AT04":
            {
                if(Skill.m_nSkillContinueTurn == 0)
                {
                    SettingAttack(hero,Skill);
                }
                else
                {
                    PlayerBuffManager.instance.AddBuff(hero,Skill,m_PlayerBuffList,true,null);
                }
            }
            break;
        case "AR01":
            {
                if(Skill.m_nSkillContinueTurn == 0)
                {
                    SkillManager.instance.SkillUseHpRecup(Skill,hero);
                }
                else
                {
                    PlayerBuffManager.instance.AddBuff(hero,Skill,m_PlayerBuffList,true,null);
                }
            }
            break;
        case "AR02":
            {
                SkillManager.instance.SkillUseFullHpRecup();
            }
            break;

        case "AC01":
            {
                if(Skill.m_nSkillContinueTurn == 0)
                {

                }
                else
                {
                    PlayerBuffManager.instance.AddBuff(hero,Skill,m_PlayerBuffList,true,null);
                }
            }
            break;
        case "AC02":
            {
                // Effect value 7 selects the random bubble change by hero attribute; any other
                // value goes to ChangeSelectBubble.
                if(Skill.m_nSkillEffectValue != 7)
                {
                    mg_puzzle_cross.instance.ChangeSelectBubble(Skill.m_nSkillCalculateOption,Skill.m_nSkillEffectValue);
                }
                else
                {
                    mg_puzzle_cross.instance.ChangeRandomBubble(hero.m_sAtt);
                }
            }
            break;
        case "AC03":
            {
                if(Skill.m_nSkillContinueTurn == 0)
                {

                }
                else
                {
                    for(int i=0;i < EnemyListOBJ.Count;i++)
                    {
                        int nIndex = int.Parse(EnemyListOBJ[i].name);
                        if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                        {
                            PlayerBuffManager.instance.AddBuff(hero,Skill,EnemyListOBJ[i].m_EnemyDebuffList,false,EnemyListOBJ[i]);
                        }
                    }
                }
            }
            break;
        case "AC04":
            {
                if(Skill.m_nSkillContinueTurn == 0)
                {
                    // An instant AC04 sets the puzzle's first delay; a lasting one adds to it and
                    // also registers a buff.
                    mg_puzzle_cross.instance.fFirstDelayTime = SkillManager.instance.GetTypeNormalValue(Skill);
                }
                else
                {
                    mg_puzzle_cross.instance.fFirstDelayTime += SkillManager.instance.GetTypeNormalValue(Skill);
                    PlayerBuffManager.instance.AddBuff(hero,Skill,m_PlayerBuffList,true,null);
                }
            }
            break;
        case "AC05":
            {
                if(Skill.m_nSkillContinueTurn == 0)
                {
                    
                }
                else
                {
                    for(int i=0;i < EnemyListOBJ.Count;i++)
                    {
                        int nIndex = int.Parse(EnemyListOBJ[i].name);
                        if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                        {
                            PlayerBuffManager.instance.AddBuff(hero,Skill,EnemyListOBJ[i].m_EnemyDebuffList,false,EnemyListOBJ[i]);
                        }
                    }
                }
            }
            break;
        case "AC06":
            {
                for(int i=0;i < EnemyListOBJ.Count;i++)
                {
                    int nIndex = int.Parse(EnemyListOBJ[i].name);
                    if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                    {
                        SkillManager.instance.SetEnemyTurn(Skill,ListEnemy[nIndex]);
                        EnemyListOBJ[i].decreaseTurn(ListEnemy[nIndex].m_nEnemyCurrentATKTurn);
                    }
                }
            }
            break;
        case "AT10":
            {
                for(int i=0;i < EnemyListOBJ.Count;i++)
                {
                    int nIndex = int.Parse(EnemyListOBJ[i].name);
                    if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                    {
                        PlayerBuffManager.instance.AddBuff(hero,Skill,EnemyListOBJ[i].m_EnemyDebuffList,false,EnemyListOBJ[i]);
                    }
                }
            }
            break;
        case "AT11":
            {
                SettingAttack(hero,Skill);
            }
            break;
        case "AT12":
            {
                SettingAttack(hero,Skill);
            }
            break;
        case "AT13":
            {
                // AT13 adds the effect value to the charge of every other hero with a skill,
                // capping it at the use count and lighting the full effect when that is reached.
                for(int i=0;i < listParty.Count;i++)
                {
                    if(listParty[i].m_nMyHeroSQ != 0 && listParty[i].m_nSkillIndex != 0 && hero.m_nMyHeroSQ != listParty[i].m_nMyHeroSQ)
                    {
                        listParty[i].m_nCurrentSkillTurn += Skill.m_nSkillEffectValue;
                        if(listParty[i].m_nSkillUseTurn <= listParty[i].m_nCurrentSkillTurn)
                        {
                            listParty[i].m_nCurrentSkillTurn = listParty[i].m_nSkillUseTurn;
                            int PartyIndex = GetPartyOBJListIndex(i.ToString());
                            PartyListOBJ[PartyIndex].ShowFullSkillEff();
                        }
                    }
                }
            }
            break;
        case "AT14":
            {
                // AT14 stores its multiplier, turns on over-attack mode, halts the puzzle, and
                // ends the move at once through PlayerTurnEnd.
                m_bAT14TurnPass = true;
                m_fAT14TurnPassVal = (float)Skill.m_nSkillEffectValue / (float)SkillManager.instance.AT14_Probability;

                PlayerArea.SetOverAttackMode(true);
                mg_puzzle_cross.instance.SetStatus(mg_puzzle_cross.PMV_STATUS.PMV_WAITE);
                PlayerTurnEnd();
            }
            break;
        case "AT15":
            {
                for(int i=0;i < EnemyListOBJ.Count;i++)
                {
                    int nIndex = int.Parse(EnemyListOBJ[i].name);
                    if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                    {
                        // AT15 hits every living enemy for attack * option / AT15_Probability and
                        // heals by recovery * effect / AT15_Probability.
                        float fTemp = hero.GetHeroATK() * ((float)Skill.m_nSkillCalculateOption / (float)SkillManager.instance.AT15_Probability);
                        int hpIndex = GetHeroListNameIndex(hero);
                        int OBJIndex = GetHeroListIndex(hero);

                        SetSkillAttack(hpIndex,nIndex,OBJIndex,i,(int)fTemp,true,false);
                    }
                }

                float fRecup = hero.GetHeroREC() * ((float)Skill.m_nSkillEffectValue / (float)SkillManager.instance.AT15_Probability);
                PlayerArea.SetHealOnecText((int)fRecup);
                PlayerArea.SetHeal((int)fRecup);
            }
            break;
        case "AT16":
            {
                PlayerBuffManager.instance.AddBuff(hero,Skill,m_PlayerBuffList,true,null);
            }
            break;
        case "AT17":
            {
                // AT17 only stores the multiplier and attribute option; CalMyArmyDamage applies
                // them to bursts in this move.
                m_bAT17TurnAtt = true;
                m_fAT17TurnAttVal = (float)Skill.m_nSkillEffectValue / (float)SkillManager.instance.AT17_Probability;
                m_nAT17TurnAttOpt = Skill.m_nSkillCalculateOption;

                PlayerArea.SetOverAttackMode(true);
            }
            break;
        case "AT18":
            {
                SettingAttack(hero,Skill);
            }
            break;
        case "AT19":
            {
                SettingAttack(hero,Skill);
            }
            break;
        case "AT20":
            {
                PlayerBuffManager.instance.AddBuff(hero,Skill,m_PlayerBuffList,true,null);
            }
            break;
        case "AT21":
            {
                // AT21 costs a share of max health, which can end the game, then adds its buff;
                // ReadyGame reads that buff list for a further AT21 cost each move.
                float sHp = PlayerArea.fMaxHealth * SkillManager.instance.GetAT21DecHP(Skill);

                if(PlayerArea.fCurrentHealth - sHp <= 0)
                {
                    mg_puzzle_cross.instance.SetStatus(mg_puzzle_cross.PMV_STATUS.PMV_WAITE);
                    m_bGameOver = true;
                    System.GC.Collect();
                    mg_puzzle_cross.instance.GameOver();
                }
                PlayerArea.DecHP((int)sHp,"F");

                PlayerBuffManager.instance.AddBuff(hero,Skill,m_PlayerBuffList,true,null);
            }
            break;
        }
        int Index = GetHeroListIndex(hero);
        PartyListOBJ[Index].HideFullSkillEff();
    }

    /// <summary>
    /// PartyListOBJ position of the hero's button, matched by m_nMyHeroSQ, or -1.
    /// </summary>
    private int GetHeroListIndex(HeroClass hero)
    {
        for(int i = 0; i < PartyListOBJ.Count; i ++)
        {
            int hpIndex = int.Parse(PartyListOBJ[i].name);
            if(listParty[hpIndex].m_nMyHeroSQ == hero.m_nMyHeroSQ)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The hero's listParty slot, found through the button names, or -1 when the hero has no
    /// button.
    /// </summary>
    private int GetHeroListNameIndex(HeroClass hero)
    {
        for(int i = 0; i < PartyListOBJ.Count; i ++)
        {
            int hpIndex = int.Parse(PartyListOBJ[i].name);
            if(listParty[hpIndex].m_nMyHeroSQ == hero.m_nMyHeroSQ)
            {
                return hpIndex;
            }
        }
        return -1;
    }

// 설정된 스킬 공격

    public void SettingAttack(HeroClass hero,SkillClass Skill)
    {
        // Damage side of instant attack skills. AT01, AT02 and AT11 hit every living enemy for
        // damage worked out per enemy, with AT02 and AT11 using neither attribute nor defence.
        // AT04 hits one chosen enemy, AT12 costs health first, AT18 rolls one damage for all, and
        // AT19 hits all while ignoring defence. m_nSkillAttackGrade is 2 when the calculate option
        // is non-zero, else 1, and always 2 for AT12, AT18 and AT19.
        if(Skill.m_sSkillType == "AT01")
        {
            for(int i=0;i < EnemyListOBJ.Count;i++)
            {
                int nIndex = int.Parse(EnemyListOBJ[i].name);
                if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                {
                    int nSkillDamage = SkillManager.instance.GetNormalAttackDamage(Skill,hero,ListEnemy[nIndex]);
                    int ATK = nSkillDamage;
                    int hpIndex = GetHeroListNameIndex(hero);
                    int OBJIndex = GetHeroListIndex(hero);

                    if(Skill.m_nSkillCalculateOption != 0)
                    {
                        m_nSkillAttackGrade = 2;
                    }
                    else
                    {
                        m_nSkillAttackGrade = 1;
                    }
                    SetSkillAttack(hpIndex,nIndex,OBJIndex,i,ATK,true,false);
                }
            }
        }
        else if(Skill.m_sSkillType == "AT02")
        {
            for(int i=0;i < EnemyListOBJ.Count;i++)
            {
                int nIndex = int.Parse(EnemyListOBJ[i].name);
                if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                {
                    int nSkillDamage = SkillManager.instance.GetNormalAttackDamage(Skill,hero,ListEnemy[nIndex]);
                    int ATK = nSkillDamage; 
                    int hpIndex = GetHeroListNameIndex(hero);
                    int OBJIndex = GetHeroListIndex(hero);

                    if(Skill.m_nSkillCalculateOption != 0)
                    {
                        m_nSkillAttackGrade = 2;
                    }
                    else
                    {
                        m_nSkillAttackGrade = 1;
                    }
                    SetSkillAttack(hpIndex,nIndex,OBJIndex,i,ATK,false,true);
                }
            }
        }
        else if(Skill.m_sSkillType == "AT04")
        {
            int hpIndex = GetHeroListNameIndex(hero);
            int OBJIndex = GetHeroListIndex(hero);

            int nSkillDamage = 0;

            nSkillDamage = SkillManager.instance.GetNormalAttackDamage(Skill,hero,null);
            int ATK = nSkillDamage;

            int nEnemyIndex = 0;
            // AT04 target: the focused enemy if there is one. Otherwise it takes the lowest-HP
            // living enemy when that enemy has already taken damage, else the enemy with the best
            // attribute factor when that factor beats 0.5, else the first living enemy.
            if(m_nSelectEnemy != -1)
            {
                nEnemyIndex = m_nSelectEnemy;
            }
            else
            {
                bool bHpFull = false;
                bool bGoodAtt = false;

                long lMinHp = CheckMaxHp;
                int s_index = -1;
                for(int i=0;i<EnemyListOBJ.Count;i++)
                {
                    int nIndex = int.Parse(EnemyListOBJ[i].name);
                    if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                    {
                        if(lMinHp > ListEnemy[nIndex].m_nCurrentEnemyHP)
                        {
                            lMinHp = ListEnemy[nIndex].m_nCurrentEnemyHP;
                            nEnemyIndex = i;
                            s_index = nIndex;
                        }
                    }
                }
                if(s_index != -1)
                {
                    if(ListEnemy[s_index].m_nCurrentEnemyHP < ListEnemy[s_index].GetEnemyHP())
                    {
                        bHpFull = true;
                    }
                }

                if(!bHpFull)
                {
                    float fGoodAtt = 0;
                    for(int i=0;i<EnemyListOBJ.Count;i++)
                    {
                        int nIndex = int.Parse(EnemyListOBJ[i].name);
                        if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                        {
                            float nGoodAttCheck = AttributeOffsetMultiple(hero.m_sAtt,ListEnemy[nIndex].m_sAtt);
                            if(fGoodAtt < nGoodAttCheck)
                            {
                                fGoodAtt = nGoodAttCheck;
                                nEnemyIndex = i;
                            }
                        }
                    }
                    if(fGoodAtt > 0.5f)
                    {
                        bGoodAtt = true;
                    }
                }

                if(!bHpFull && !bGoodAtt)
                {
                    for(int i=0;i<EnemyListOBJ.Count;i++)
                    {
                        int nIndex = int.Parse(EnemyListOBJ[i].name);
                        if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                        {
                            nEnemyIndex = i;
                            break;
                        }
                    }
                }
            }


            int ATK2 = ATK;
            int OBJIndex2 = GetEnemyOBJListIndex(nEnemyIndex);
            if(Skill.m_nSkillCalculateOption != 0)
            {
                m_nSkillAttackGrade = 2;
            }
            else
            {
                m_nSkillAttackGrade = 1;
            }
            SetSkillAttack(hpIndex,nEnemyIndex,OBJIndex,OBJIndex2,ATK2,true,false);
        }
        else if(Skill.m_sSkillType == "AT11")
        {
            int nSkillDamage = 0;
            for(int i=0;i < EnemyListOBJ.Count;i++)
            {
                int nIndex = int.Parse(EnemyListOBJ[i].name);
                if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                {
                    nSkillDamage = SkillManager.instance.GetAT11DecDamage(Skill,hero,ListEnemy[nIndex]);
                    int ATK = nSkillDamage;
                    int hpIndex = GetHeroListNameIndex(hero);
                    int OBJIndex = GetHeroListIndex(hero);

                    if(Skill.m_nSkillCalculateOption != 0)
                    {
                        m_nSkillAttackGrade = 2;
                    }
                    else
                    {
                        m_nSkillAttackGrade = 1;
                    }
                    SetSkillAttack(hpIndex,nIndex,OBJIndex,i,ATK,false,true);
                }
            }
        }
        else if(Skill.m_sSkillType == "AT12")
        {
            int nSkillDamage = 0;
            // AT12 costs a share of current health. If that would leave 0 or less, the game ends
            // instead of attacking; the health is deducted in both cases.
            float sHp = PlayerArea.fCurrentHealth * SkillManager.instance.GetAT12DecHP(Skill);

            if(PlayerArea.fCurrentHealth - sHp > 0)
            {
                for(int i=0;i < EnemyListOBJ.Count;i++)
                {
                    int nIndex = int.Parse(EnemyListOBJ[i].name);
                    if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                    {
                        nSkillDamage = SkillManager.instance.GetAT12Damage(Skill,hero);
                        int ATK = nSkillDamage;
                        int hpIndex = GetHeroListNameIndex(hero);
                        int OBJIndex = GetHeroListIndex(hero);

                        m_nSkillAttackGrade = 2;
                        SetSkillAttack(hpIndex,nIndex,OBJIndex,i,ATK,true,false);
                    }
                }
            }
            else
            {
                mg_puzzle_cross.instance.SetStatus(mg_puzzle_cross.PMV_STATUS.PMV_WAITE);
                m_bGameOver = true;
                System.GC.Collect();
                mg_puzzle_cross.instance.GameOver();
            }
            PlayerArea.DecHP((int)sHp,hero.m_sAtt);
        }
        else if(Skill.m_sSkillType == "AT18")
        {
            // AT18 damage is a random whole number between the two scaled attacks, with the + 1
            // making the upper bound inclusive: ratios 1.0 and 2.0 on 300 attack give 300 to 600.
            float tTemp1 = hero.GetHeroATK() * ((float)Skill.m_nSkillCalculateOption / (float)SkillManager.instance.AT18_Probability);
            float tTemp2 = hero.GetHeroATK() * ((float)Skill.m_nSkillEffectValue / (float)SkillManager.instance.AT18_Probability);
            int fDamage = UnityEngine.Random.Range((int)tTemp1,(int)tTemp2+1);
            for(int i=0;i < EnemyListOBJ.Count;i++)
            {
                int nIndex = int.Parse(EnemyListOBJ[i].name);
                if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                {
                    int hpIndex = GetHeroListNameIndex(hero);
                    int OBJIndex = GetHeroListIndex(hero);

                    m_nSkillAttackGrade = 2;
                    SetSkillAttack(hpIndex,nIndex,OBJIndex,i,fDamage,true,false);
                }
            }
        }
        else if(Skill.m_sSkillType == "AT19")
        {
            float fDamage = hero.GetHeroATK() * ((float)Skill.m_nSkillEffectValue / (float)SkillManager.instance.AT19_Probability);
            for(int i=0;i < EnemyListOBJ.Count;i++)
            {
                int nIndex = int.Parse(EnemyListOBJ[i].name);
                if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
                {
                    int hpIndex = GetHeroListNameIndex(hero);
                    int OBJIndex = GetHeroListIndex(hero);


                    m_nSkillAttackGrade = 2;
                    SetSkillAttack(hpIndex,nIndex,OBJIndex,i,(int)fDamage,true,true);
                }
            }
        }
    }

// 우군 캐릭터 공격
    // nPartyIndex		: 캐릭터중 공격을 하는 캐릭터(OBJ 리스트의 인덱스가 아님)
    // nEnemyIndex		: 공격을 받는 몬스터(OBJ 리스트의 인덱스가 아님)
    // nPartyOBJListIndex	: 우군 OBJ 리스트의 인덱스
    // nEnemyOBJTargetIndex	: 수학 OBJ 리스트의 인덱스
    // nATK			: 계산된 공격력
    private void SetSkillAttack(int nPartyIndex, int nEnemyIndex, int nPartyOBJListIndex, int nEnemyOBJTargetIndex,int nATK, bool isAttackAtt, bool isNoDef)
    {
        // Resolves one skill hit. Bonus attack is nATK times the hero's m_fAddAttHeal truncated to
        // a whole number, so 1.5 adds nATK once and anything below 1 adds nothing. Defence is
        // halved at factor 2, doubled at 0.5, skipped with isNoDef, lowered by DEF debuffs and
        // floored at 0. Damage is (attack - defence) * factor, at least 1: 300 attack, factor 2
        // and defence 100 (halved to 50) give 500.
        int aATK = 0;
        aATK = nATK * (int)listParty[nPartyIndex].m_fAddAttHeal;

        int damageATT = nATK + aATK;

        float offsetMultiple = 1f;
        if(isAttackAtt)
        {
            offsetMultiple = AttributeOffsetMultiple(listParty[nPartyIndex].m_sAtt, ListEnemy[nEnemyIndex].m_sAtt);
        }
        float rEnemyDef = 0f;
        if(!isNoDef)
        {
            if(offsetMultiple == 2f)
            {
                rEnemyDef = ListEnemy[nEnemyIndex].GetEnemyDEF() * 0.5f;
            }
            else if(offsetMultiple == 0.5f)
            {
                rEnemyDef = ListEnemy[nEnemyIndex].GetEnemyDEF() * 2f;
            }
            else
            {
                rEnemyDef = ListEnemy[nEnemyIndex].GetEnemyDEF();
            }
        }
        int DecEnemyDef = PlayerBuffManager.instance.GetEnemyDEFDec(EnemyListOBJ[nEnemyOBJTargetIndex].m_EnemyDebuffList,ListEnemy[nEnemyIndex]);
        rEnemyDef -= (float)DecEnemyDef;
        if(rEnemyDef < 0)
        {
            rEnemyDef = 0;
        }

        int rHP = 1;
        if(rEnemyDef < damageATT)
        {
            rHP = (int)((damageATT-rEnemyDef) * offsetMultiple );
        }

        ListEnemy[nEnemyIndex].m_nCurrentEnemyHP -= rHP;

        if(ListEnemy[nEnemyIndex].m_nCurrentEnemyHP <= 0)
        {
            ListEnemy[nEnemyIndex].m_nCurrentEnemyHP = 0;
        }
        float targetEnemyPos = EnemyListOBJ[nEnemyOBJTargetIndex].CharImg.transform.localScale.x/2;
        Vector3 eEnemyPos	= new Vector3(EnemyListOBJ[nEnemyOBJTargetIndex].transform.position.x + targetEnemyPos,
                                          EnemyListOBJ[nEnemyOBJTargetIndex].transform.position.y,
                                          EnemyListOBJ[nEnemyOBJTargetIndex].transform.position.z);
        Vector3 recupPos = new Vector3(PartyListOBJ[nPartyOBJListIndex].transform.position.x,
                                       PartyListOBJ[nPartyOBJListIndex].transform.position.y,
                                       PartyListOBJ[nPartyOBJListIndex].transform.position.z);
        CreateAttackBall( ListEnemy[nEnemyIndex].m_sEnemySizeType, recupPos, eEnemyPos, listParty[nPartyIndex].m_sAtt,
                         true, 
                         rHP,
                         true,
                         EnemyListOBJ[nEnemyOBJTargetIndex].gameObject,
                         "Hit",
                         (object)ListEnemy[nEnemyIndex].m_nCurrentEnemyHP);

        PartyListOBJ[nPartyOBJListIndex].HideWindEffect();

        if(ListEnemy[nEnemyIndex].m_nCurrentEnemyHP <= 0)
        {
            ListEnemy[nEnemyIndex].m_nCurrentATK = 0;
            if(nEnemyIndex == m_nSelectEnemy)
            {
                m_nSelectEnemy = -1;
                m_bSelectEnemy = false;
            }
            EnemyListOBJ[nEnemyOBJTargetIndex].SetTarget(false);
        }
    }

    /// <summary>
    /// Hides the game-over panel and heals to max; called from outside.
    /// </summary>
    public void SetFullHeal()
    {
        GameOverOBJ.SetActiveRecursively(false);
        PlayerArea.SetHealOnecText((int)PlayerArea.fMaxHealth);
        PlayerArea.SetHeal((int)PlayerArea.fMaxHealth);
    }

    /// <summary>
    /// Restores the battle music for the current stage, using the boss track on boss stages.
    /// </summary>
    public void PlayerBG()
    {
        if(MissionQuestManager.instance.CheckBoss(mNowStageNum))
        {
            SoundManager.instance.PlayBGSound("bg_boss",true);
        }
        else
        {
            SoundManager.instance.PlayBGSound("bgm_battle",true);
        }
    }

    /// <summary>
    /// Restarts every enemy's attack countdown and drops pending attacks, updating the turn
    /// display.
    /// </summary>
    public void EnemyAttackReset()
    {
        for(int i = 0;i < EnemyListOBJ.Count;i++)
        {
            int nIndex = int.Parse(EnemyListOBJ[i].name);
            ListEnemy[nIndex].m_nEnemyCurrentATKTurn = ListEnemy[nIndex].m_nEnemyATKTurn;
            ListEnemy[nIndex].m_nCurrentATK = 0;
            EnemyListOBJ[i].decreaseTurn(ListEnemy[nIndex].m_nEnemyCurrentATKTurn);
        }
    }

    /// <summary>
    /// Shakes the UI camera and the dungeon camera at most once per UseSkill.
    /// </summary>
    public void ShakeScreen()
    {
        if(!m_bShkeScreen)
        {
            CameraShake cs = MainCamShake.GetComponent("CameraShake") as CameraShake;
            cs.StartShake();
            DungeonCamShake.StartShake();
            m_bShkeScreen = true;
        }
    }

    /// <summary>
    /// LS16 turn damage: each living enemy takes nATK times the attribute factor of nAtt, with no
    /// defence, so 200 at factor 0.5 deals 100. A result below 1 is skipped.
    /// </summary>
    private void SetTurnAttack(long nATK, int nAtt)
    {
        for(int i=0;i < EnemyListOBJ.Count;i++)
        {
            int nIndex = int.Parse(EnemyListOBJ[i].name);
            if(ListEnemy[nIndex].m_nCurrentEnemyHP > 0 && !ListEnemy[nIndex].m_bEnemyDie)
            {
                float offsetMultiple = 1f;
                offsetMultiple = AttributeOffsetMultiple(GameManager.instance.GetStrAtt(nAtt), ListEnemy[nIndex].m_sAtt);

                float fDamage = nATK * offsetMultiple;
                long IntDamage = (long)fDamage;

                if(IntDamage > 0)
                {
                    ListEnemy[nIndex].m_nCurrentEnemyHP -= IntDamage;
                    if(ListEnemy[nIndex].m_nCurrentEnemyHP <= 0)
                    {
                        ListEnemy[nIndex].m_nCurrentEnemyHP = 0;
                    }

                    EnemyListOBJ[i].Hit(IntDamage);
                    EnemyListOBJ[i].PlayDebuffAni((int)IntDamage,GameManager.instance.GetStrAtt(nAtt));

                    if(ListEnemy[nIndex].m_nCurrentEnemyHP <= 0)
                    {
                        ListEnemy[nIndex].m_nCurrentATK = 0;
                        if(nIndex == m_nSelectEnemy)
                        {
                            m_nSelectEnemy = -1;
                            m_bSelectEnemy = false;
                        }
                        EnemyListOBJ[i].SetTarget(false);
                    }
                }
            }
        }
    }
// 데미지 반사하는 스킬
    public void CheckReflectDamage(int nDamage)
    {
        // Called as each enemy ball lands. LS15 on slot 0 and on slot 5 each reflect with a 20 in
        // 100 chance against the enemy at m_nAttackEnemyCount. The count then advances while
        // entries remain, so the next landing maps to the next attacker.
        if(m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS15")
        {
            int rReflect = UnityEngine.Random.Range(0,100);
            if(rReflect < 20)
            {
                Debug.Log("m_classLeaderSkill : " + m_classLeaderSkill.m_nSkillCalculateOption);
                ReflectDamage(listParty[0],m_classLeaderSkill,nDamage);
            }
        }

        if(m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS15")
        {
            int rReflect = UnityEngine.Random.Range(0,100);
            if(rReflect < 20)
            {
                Debug.Log("m_classMercSkill : " + m_classMercSkill.m_nSkillCalculateOption);
                ReflectDamage(listParty[5],m_classMercSkill,nDamage);
            }
        }

        if(m_nAttackEnemyList.Count > m_nAttackEnemyCount)
        {
            m_nAttackEnemyCount ++;
        }
    }

    /// <summary>
    /// Reflects only while that enemy is alive, with damage from GetReflrectAttackDamage.
    /// </summary>
    private void ReflectDamage(HeroClass hero, SkillClass Skill, int nDamage)
    {
        if(ListEnemy[m_nAttackEnemyList[m_nAttackEnemyCount]].m_nCurrentEnemyHP > 0 && !ListEnemy[m_nAttackEnemyList[m_nAttackEnemyCount]].m_bEnemyDie )
        {
            nDamage = SkillManager.instance.GetReflrectAttackDamage(Skill,nDamage);
            int ATK = nDamage;
            int hpIndex = GetHeroListNameIndex(hero);
            int OBJIndex = GetHeroListIndex(hero);

            m_nSkillAttackGrade = 1;
            SetReflectDamage(hpIndex,m_nAttackEnemyList[m_nAttackEnemyCount],OBJIndex,GetEnemyOBJListIndex(m_nAttackEnemyList[m_nAttackEnemyCount]),ATK,true,Skill.m_nSkillCalculateOption);
        }
    }

    /// <summary>
    /// Works like SetSkillAttack, except the attribute comes from the skill's option through
    /// GetStrAtt and there is no bonus attack or isNoDef. For example, 200 at factor 2 against
    /// defence 80 (halved to 40) deals 320.
    /// </summary>
    private void SetReflectDamage(int nPartyIndex, int nEnemyIndex, int nPartyOBJListIndex, int nEnemyOBJTargetIndex,int nATK, bool isAttackAtt, int nAtt)
    {
        int damageATT = nATK;

        float offsetMultiple = 1f;
        if(isAttackAtt)
        {
            offsetMultiple = AttributeOffsetMultiple(GameManager.instance.GetStrAtt(nAtt), ListEnemy[nEnemyIndex].m_sAtt);
        }
        float rEnemyDef;
        if(offsetMultiple == 2f)
        {
            rEnemyDef = ListEnemy[nEnemyIndex].GetEnemyDEF() * 0.5f;
        }
        else if(offsetMultiple == 0.5f)
        {
            rEnemyDef = ListEnemy[nEnemyIndex].GetEnemyDEF() * 2f;
        }
        else
        {
            rEnemyDef = ListEnemy[nEnemyIndex].GetEnemyDEF();
        }

        int DecEnemyDef = PlayerBuffManager.instance.GetEnemyDEFDec(EnemyListOBJ[nEnemyOBJTargetIndex].m_EnemyDebuffList,ListEnemy[nEnemyIndex]);
        rEnemyDef -= (float)DecEnemyDef;
        if(rEnemyDef < 0)
        {
            rEnemyDef = 0;
        }

        int rHP = 1;
        if(rEnemyDef < damageATT)
        {
            rHP = (int)((damageATT-rEnemyDef) * offsetMultiple );
        }

        ListEnemy[nEnemyIndex].m_nCurrentEnemyHP -= rHP;

        if(ListEnemy[nEnemyIndex].m_nCurrentEnemyHP <= 0)
        {
            ListEnemy[nEnemyIndex].m_nCurrentEnemyHP = 0;
        }
        float targetEnemyPos = EnemyListOBJ[nEnemyOBJTargetIndex].CharImg.transform.localScale.x/2;
        Vector3 eEnemyPos	= new Vector3(EnemyListOBJ[nEnemyOBJTargetIndex].transform.position.x + targetEnemyPos,
                                          EnemyListOBJ[nEnemyOBJTargetIndex].transform.position.y,
                                          EnemyListOBJ[nEnemyOBJTargetIndex].transform.position.z);
        Vector3 recupPos = new Vector3(PartyListOBJ[nPartyOBJListIndex].transform.position.x,
                                       PartyListOBJ[nPartyOBJListIndex].transform.position.y,
                                       PartyListOBJ[nPartyOBJListIndex].transform.position.z);
        CreateAttackBall( ListEnemy[nEnemyIndex].m_sEnemySizeType, recupPos, eEnemyPos,GameManager.instance.GetStrAtt(nAtt),
                         true, 
                         rHP,
                         true,
                         EnemyListOBJ[nEnemyOBJTargetIndex].gameObject,
                         "Hit",
                         (object)ListEnemy[nEnemyIndex].m_nCurrentEnemyHP);

        PartyListOBJ[nPartyOBJListIndex].HideWindEffect();

        if(ListEnemy[nEnemyIndex].m_nCurrentEnemyHP <= 0)
        {
            ListEnemy[nEnemyIndex].m_nCurrentATK = 0;
            if(nEnemyIndex == m_nSelectEnemy)
            {
                m_nSelectEnemy = -1;
                m_bSelectEnemy = false;
            }
            EnemyListOBJ[nEnemyOBJTargetIndex].SetTarget(false);
        }
    }
}
