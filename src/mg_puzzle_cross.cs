/*
 * Runs a grid bubble-swap puzzle. nMap holds each cell's bubble index into m_AllBubbleList, with
 * -1 for an empty cell, and mUseBubbleBox holds the on-screen sprites, which are tied to cells
 * only by their "x,y" object names, so every move must update both. Show builds the bubble lists
 * and calls Init, which loads a saved board or creates a random one that falls in row by row;
 * PuzzleReady then turns input on. Dragging lifts one bubble and swaps it with each adjacent cell
 * it passes over; on release DropBubble2 scans for runs of three and switches to PMV_BURST. Update
 * then bursts one merged group per interval, collapses and refills the columns, and rescans until
 * no group remains, reporting each result to mg_dungeon. A scripted tutorial for mission 1, quest
 * 1 runs alongside, limiting which cells may be touched and fixing the refill values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mg_puzzle_cross : MonoBehaviour
{
	/// <summary>
	/// 맵 초기화 값.
	/// </summary>
	private const int Map_ResetValue = -1;
	
	//맵을 구성하는 x축 갯수
	public int mapCountX;
	//맵을 구성하는 y축 갯수
	public int mapCountY;
	//총 버블의 갯수.
	public st_Bubble[] stBubbleEX;
	//사용할 버블 배열
	public ArrayList mDungeonUseBubble;
	/// <summary>
	/// Bubble definitions in the order given by Show's allBubble string; nMap values index into
	/// this list, so that order decides what each stored number means.
	/// </summary>
	private ArrayList m_AllBubbleList;
	public tk2dSprite Test_xBubble;	//테스트용. X자 버블.
	public UISprite puzzleDisable;
	
	//화면에 출력할 버블 동적할당
	private List<tk2dAnimatedSprite> mUseBubbleBox;
	
	//버블 시작 , x축 간격, y축 간격
	public float mapStartPosX;
	public float mapStartPosY;
	/// <summary>
	/// Cell size: GetMapPosition steps by these per column and row, and StartInit makes each hit
	/// rectangle one gap wide and one gap tall.
	/// </summary>
	public float BubbleGap_x;
	public float BubbleGap_y;
	//6번째 빼기 값.
	public float OddRowGap;
	
	//현재 퍼즐의 상태 값.
	private PMV_STATUS PM_Status;
	
	/// <summary>
	/// Column and row of the cell the held bubble is in right now; it moves with each swap, and
	/// ClashBubble2 uses it as the cell the displaced bubble moves into.
	/// </summary>
	private Vector2 m_fMousePos = new Vector2(-1,-1);
	
	//적용 할 버블 맵
	private int[][] nMap;
	
	//딜(?)을 수행할 콤보들을 저장할 리스트
	private ArrayList LinkBubble;
	
	//테스트용. 현재의 버블 상태
	public tk2dTextMesh testmap;
	
	/// <summary>
	/// Value lifted out of nMap by SelectBubble during a drag; the dragged bubble's cell reads -1
	/// until DropBubble2 writes this back, after which it is -1 again.
	/// </summary>
	private int nSelectBubbleNum;
	
	//콤보를 누적 할 변수
	private int nCombo;
	
	//버블 버스팅이 발생하는 시간의 간격
	public float BubbleburstTime = 0.0f;
	//버블이 리필 될 때 움직이는 시간.
	public float BubbleMoveTime = 0.0f;
	//버블이 리필 될 때 버블이 겹쳐 보이기 때문에 오해를 가질 수 있음으로 다른 리필이 준비되는 시간 간격
	public float BubbleRefillTimeGap = 0.0f;
	//최대 버블 버스트 시간
	public float BubbleRefillTime;
	
	//버블 버스트 발생 시간 체크
	float NowTime_BubbleBurst;
	//발생한 콤보 체크
	int BurstCombo;
	//버블 버스트 결과를 저장할 데이터형
	resultBurst BubbleBurstResult;
	
	//맵의 버블 위치 값.
	Rect[][] m_fMpaPos;
	
	//UI카메라
	GameObject MainCam;
	
	//선택한 버블 -> 이동 할 버블
	GameObject m_objSelectBubble;
	//이동 할 버블 -> 선택한 버블
	GameObject m_objChangeBubble;
	
	//버블의 회전축 위치 값
	Vector3 pivot;
	//버블의 움직임a 각도 값
	float m_fAngle;
	//버블의 회전 유무
	bool m_bRotate = false;
	
	//버블이 움직이는 속도
	public float m_fBubbleRotateTime = 2000f;
	
	//버블의 이동 시 현재 위치
	Vector3 SelectPos;
	//버블의 이동 더미 버블이 가지고 있었던 위치.
	Vector3 ChangePos;
	//버블이 이동 중.
	bool m_bMoving;
	//UI레이어 상에서 이동 중인 더미 버블.
	GameObject DummyOBJ;
	//유니티 GUI_모바일 클릭 체크 -> 귀찮음으로 unity GUI 제작 시간 간격 필요.
	public bool m_bClickDown = false;
	
	//버블 영역
	Rect BubbleArea;
	
	/// <summary>
	/// Landing y for each sprite made by CreateBubble_all, in the same order as mUseBubbleBox at
	/// that moment, so index y * mapCountX + x.
	/// </summary>
	private List<float> BubbleDropPosList = new List<float>();
	/// <summary>
	/// Height above its cell from which the opening board falls; at the default drop speed of 2000
	/// per second a row needs 1280 / 2000 = 0.64 s to land.
	/// </summary>
	private float m_fDropPos = 1280f;
	private float m_fDropSpeed = 2000f;
	/// <summary>
	/// Gap between rows starting to fall, so all five rows start within about 0.2 s, well before
	/// the first one lands.
	/// </summary>
	private float m_fDropTerm = 0.05f;
	/// <summary>
	/// One flag per falling row slot; slot i drives row mapCountY - 1 - i, so slot 0 is the bottom
	/// row and only the bottom five rows are driven.
	/// </summary>
	private bool[] m_bBubbleDropList = new bool[5];
	
	/// <summary>
	/// Names of sprites that must slide to a new cell during a refill, paired by index with the
	/// start positions in BubbleUpPos.
	/// </summary>
	private List<string> m_listRefillBubbleName = new List<string>();
	private List<Vector3> BubbleUpPos = new List<Vector3>();
	/// <summary>
	/// Refill speed factor at the start of each refill; StartRefill adds 0.19 to it every frame.
	/// </summary>
	private float m_fStartAccel = 2.5f;
	/// <summary>
	/// Attribute and size of each group burst since the last refill; ArrangeBubbleBox totals these
	/// to choose the index left out of the new bubbles, then clears the list.
	/// </summary>
	public List<ComboResult> m_BubbleBustAttCountList = new List<ComboResult>();
	
	/// <summary>
	/// True once the current drag has made at least one swap; only then does releasing start a
	/// burst check.
	/// </summary>
	bool m_bFirstChangeBubble;
	/// <summary>
	/// True while the gauge bar follows the finger during a drag.
	/// </summary>
	bool m_bFirstChangeBubbleShow;
	public ClickGageBar ClickGageBarOBJ;
	//변수
	float m_fSkillDelayTime;
	//변수
	float m_fClickDelayTime;
	/// <summary>
	/// Keeps later swaps of the same drag from restarting the gauge delay; DropBubble2 clears it.
	/// </summary>
	bool m_bFirstDelayTime = false;
	
	/// <summary>
	/// Seconds a drag must continue after its first swap before the gauge bar starts; reset to
	/// m_fDefaultFirstDelayTime after each use and by Init.
	/// </summary>
	public float m_fFirstDelayTime;
	public float m_fDefaultFirstDelayTime = 3f;
	/// <summary>
	/// True while MousePressBubbleAction counts m_fClickDelayTime toward m_fFirstDelayTime.
	/// </summary>
	bool m_bStartDelay = false;
	
	private float m_fAddLeaderSkillDelayTime;
	public float fFirstDelayTime
	{
		set
		{
			m_fFirstDelayTime = value;
		}
		get
		{
			return m_fFirstDelayTime;
		}
	}
	public float fAddLeaderSkillDelayTime
	{
		set
		{
			m_fAddLeaderSkillDelayTime = value;
		}
		get
		{
			return m_fAddLeaderSkillDelayTime;
		}
	}
	public PlayerAreaControl PlayerControlOBJ;
	
	/// <summary>
	/// Set by CreateBubble_all; Update runs StartDropBubble each frame until every row slot has
	/// landed.
	/// </summary>
	bool m_bStartDropBubble;
	float m_fDropTermTime;
	int m_nDropCount = 0;
	/// <summary>
	/// True once all five row slots have started, which stops the row timer.
	/// </summary>
	bool m_bDropCheck;
	/// <summary>
	/// While set, Update moves the refill sprites each frame through StartRefill.
	/// </summary>
	bool m_bRefillStart;
	/// <summary>
	/// Set when a cascade finds no further group; the next landing in StartRefill clears it, shows
	/// LockScreenSpr and ends the refill loop.
	/// </summary>
	bool m_bBustDropEnd;
	public GameObject LockScreenSpr;
	
	//버블 드랍가속도.
	private float m_fAccel;
	
	public Transform GameUI;
	
	//게임 오버시에 보드판 드랍
	bool m_bGameOverDropBubble;
	
	//컨티뉴 여부
	public bool m_bContinue = false;
	
	public tk2dAnimatedSprite SBubbleStartEffect;
	
	//tuto data
	private int m_nTutoStep3Index = 0;
	/// <summary>
	/// Scripted refill values for tutorial steps 3, 5 and 10, handed out in order by GetTutoStep3,
	/// GetTutoStep5 and GetTutoStep10; SetTutoPuzzle fills them and Init rewinds the indices.
	/// </summary>
	private List<int> TutoStep3 = new List<int>();
	
	private int m_nTutoStep5Index = 0;
	private List<int> TutoStep5 = new List<int>();
	
	private int m_nTutoStep10Index = 0;
	private List<int> TutoStep10 = new List<int>();
	
	public GameObject TutorialOBJ;
	public UILabel TutoText;
	public UILabel TutoTextBG;
	/// <summary>
	/// Current tutorial step; the scripted path runs only while it is below 22, and SaveGameData
	/// stores it with the game.
	/// </summary>
	public int m_nTutoStep = 0;
	/// <summary>
	/// True while a tutorial text is shown and CheckToutorial waits for a tap; false while the
	/// player has to make the step's move.
	/// </summary>
	bool m_bShowTotu = false;
	
	public GameObject TutorialContents;
	public GameObject TutorialArrow;
	public GameObject TutorialArrow1;
	public GameObject TutorialArrow5;
	public GameObject TutorialArrow3;
	public GameObject TutorialArrow2;
	
	private GameObject TutoArea;
	
	bool m_bSaveStageClear = false;
	
	/// <summary>
	/// Set by PuzzleReady and cleared by the first swap of a drag.
	/// </summary>
	public bool m_bReady = true;
	
	/// <summary>
	/// Last state passed to SaveGameData, reused by SaveGameStart.
	/// </summary>
	string m_strGameSaveState = string.Empty;
	
	#region Instance
	/// <summary>
	/// Cached by the instance getter, which searches the scene on first use; if no component exists
	/// it logs and returns null, and the next call searches again.
	/// </summary>
	private static mg_puzzle_cross s_instance = null;

	/// <summary>
	/// Instance
	/// </summary>
	public static mg_puzzle_cross instance
	{
		get
		{
			if( null == s_instance ) //Default manager name
			{
				s_instance = UnityEngine.Object.FindObjectOfType( typeof( mg_puzzle_cross ) ) as mg_puzzle_cross;
				if ( null == s_instance )
				{
					Debug.Log( "Fail to get Manager Instance" );
				}
			}
			return s_instance;
		}
	}

	#endregion
	
	//초기 실행함수 Start.
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		// Nothing below runs before the main game starts or while the quick menu is open,
		// including the tutorial and the drop animations.
		if( !UIManager.instance.bMainGameStart ||
			MenuQuickMenuPop.instance.m_bShow )
			return;
		
		// Tutorial taps are read before the popup and skill check below, so they are handled even
		// while a popup is up.
		CheckToutorial();
		
		// The drop and refill animations run ahead of the popup and skill check, so they keep
		// moving while a popup or skill is active.
		if(m_bGameOverDropBubble)
			GameOverBubbleDrop();
		
		if(m_bStartDropBubble)
		{
			StartDropBubble();
			
		}
		
		if(m_bRefillStart)
		{
			StartRefill();
		}
		
		// Input, bursting and the refill logic pause while a popup is shown or a skill is active.
		if(GameUIManager.instance.bShowPop ||
			mg_dungeon.instance.m_bSkillActive) return;
		
		//현재 퍼즐의 상태에 따른 함수

		if(GetPMVStatus() == PMV_STATUS.PMV_READY)
		{
			//마우스를 입력을 받으면 퍼즐의 상태 -> 마우스 버블 드롭 상태 이벤트 호출.
			if(Input.GetMouseButtonDown(0))
			{
				// Input is read only in PMV_READY. A drop that made a swap switches to PMV_BURST,
				// and the cascade ends in PMV_WAITE, so input stays off until PuzzleReady sets
				// PMV_READY again.
				MouseDownActionBubble();
			}
			
			if(Input.GetMouseButton(0))
			{
				// Press handling runs only after a press landed on a cell and set m_bClickDown.
				if(m_bClickDown)
					MousePressBubbleAction();
			}
			
			//마우스를 입력을 종료하면 버블 드롭 이벤트 호출.
			if(Input.GetMouseButtonUp(0))
			{
				MouseUpBubbleAction();
			}
			
			
			
			//버블의 회전 실행중 일 때에 버블이 180도로 회전했는지 체크 후 180 도 회전한 순간 회전 종료.
			if(m_bRotate == true)
			{
				// RotateAround takes degrees, so at the default 2000 degrees per second the half
				// turn takes 180 / 2000 = 0.09 s; m_bMoving tells StopRotateBubble that a swap is
				// in flight.
				m_bMoving = true;
				//버블의 회전 축은 두 버블의 중간 지점.
				//버블의 회전 함수
				m_objSelectBubble.transform.RotateAround(pivot, Vector3.forward, m_fBubbleRotateTime * Time.deltaTime);
				//상대방 버블의 회전 함수
				m_objChangeBubble.transform.RotateAround(pivot, Vector3.forward, m_fBubbleRotateTime * Time.deltaTime);
				//버블의 회전 각도 값을 누적.
				m_fAngle += m_fBubbleRotateTime * Time.deltaTime;
				
				//180 도에서 버블의 회전 종료.
				if(m_fAngle >= 180.0f)
				{
					// StopRotateBubble places both sprites on each other's start positions, so the
					// final placement does not depend on how far the last frame overshot 180.
					StopRotateBubble();
				}
			}
		}
		
		// Rebuilds the debug text of nMap every frame that gets past the check above.
		Test_ShowMap();
		
		//퍼즐이 버블을 터트리는 상태인 경우
		if(PM_Status == PMV_STATUS.PMV_BURST)
		{
			//버블 타이머의 경과된 시간 체크.
			NowTime_BubbleBurst += Time.deltaTime;
			//체크된 시간이 버블 버스트가 발생하는 시간을 초과하는 경우.
			if(NowTime_BubbleBurst >= BubbleburstTime)
			{
				//버블을 터트린 경우
				if(BurstBubble())
				{
					//버블 버스트 이벤트 발생했기 때문에 버블 버스트 타입 값 리셋.
					NowTime_BubbleBurst = 0;
					// The burst sound plays here only in fever mode.
					if(mg_dungeon.instance.m_bFeverMode)
					{
						SoundManager.instance.PlaySound("bubble_burst", false);
					}
					// Counts the groups burst in this cascade; the count is passed to
					// EndBubbleBurst when the cascade ends. After BurstReset the timer starts at
					// BubbleburstTime, so the first group bursts on the first PMV_BURST frame.
					BurstCombo++;
				}
				else
				{
					//버블을 처음부터 끝까지 다 체크But 버스트가 발생이 안했으면.
					SetStatus(PMV_STATUS.PMV_REFILL);
				}
			}
		}
		
		//버블이 보유한 값을 체크하고 있는 경우.
		if(PM_Status == PMV_STATUS.PMV_REFILL)
		{
			// Collapses the columns, queues the new bubbles and starts their slide. nMap is
			// already final at this point, so the rescan below finds cascades while the sprites
			// are still moving.
			ArrangeBubbleBox();
			Reset_link();
			CheckBoomMap();
			
			// No new group ends the cascade: status goes to PMV_WAITE and m_bBustDropEnd lets
			// StartRefill end the slide. Otherwise bursting resumes with the timer at 0, so the
			// next group waits a full BubbleburstTime.
			if(LinkBubble.Count == 0)
			{
   				SetStatus(PMV_STATUS.PMV_WAITE);
				m_bBustDropEnd = true;
				mg_dungeon.instance.EndBubbleBurst(BurstCombo);
			}
			else
			{
				SetStatus(PMV_STATUS.PMV_BURST);
				NowTime_BubbleBurst = 0;
			}
		}
	}
	/// <summary>
	/// Allocates the grid, the hit rectangles, the lists and the drag dummy; Init, Show and the
	/// input handlers use all of them, so this runs first. In the tutorial case it also finds or
	/// loads the tutorial area and copies its parts into the public fields.
	/// </summary>
	public void StartInit()
	{
		nMap = new int[mapCountX][];
		for(int i = 0;i<mapCountX;i++)
		{
			nMap[i] = new int[mapCountY];
		}
		
		//맵에 표시할 버블을 matrix로 구성하여 관리. 변경이 필요 하면 m_fMpaPos[i][j] 연산 필요.
		m_fMpaPos = new Rect[mapCountX][];
		for(int i = 0;i<mapCountX;i++)
		{
			m_fMpaPos[i] = new Rect[mapCountY];
		}
		
		//맵에 표시 할 버블의 위치 값을 구함.
		for(int j = 0; j<mapCountY ; j++)
		{
			for(int i = 0;i<mapCountX;i++)
			{		
				// Each hit rectangle is one gap square, centred on the cell's row position with no
				// OddRowGap shift. With mapStartPosX 100, mapStartPosY 0 and gaps of 80, cell
				// (1,2) covers x 140 to 220 and y -200 to -120.
				m_fMpaPos[i][j] = new Rect( mapStartPosX - BubbleGap_x/2 + (i * BubbleGap_x),
											mapStartPosY - BubbleGap_y/2 - (j * BubbleGap_y),
											BubbleGap_x,
											BubbleGap_y );
			}
		}
		
		// The Rect fields serve as bounds rather than a size: x is the left edge, width holds the
		// right edge, y the top (-50) and height the bottom (-630). With mapStartPosX 100,
		// BubbleGap_x 80 and 6 columns, x is 60 and width is 540.
		BubbleArea = new Rect(mapStartPosX - BubbleGap_x/2,
							  -50f,
							  mapStartPosX - BubbleGap_x/2 + (mapCountX * BubbleGap_x),
							  -630f );


		//버블시스템 초기화.
		mDungeonUseBubble = new ArrayList();
		m_AllBubbleList = new ArrayList();
		//버블 비교 중복이 동시에 발생해서 버스팅을 했을 때 처리를 위해.
		//저장 객체
		BubbleBurstResult = new resultBurst();
		BubbleBurstResult.BubbleCount = new ArrayList();//실질적으로 사용 할 버블 배열.
		//버블 비교 배열, 임시 map만들어서 비교 시 사용.
		LinkBubble = new ArrayList();
		
		//버블 재 정렬 시 사용할 리스트.
		mUseBubbleBox = new List<tk2dAnimatedSprite>();
		//초기화 시 값을 -1로 초기화 하여 아무 값도 아니면 값이 적용되지 않도록 초기화.
		nSelectBubbleNum = -1;
		
		//animation sprite로 변경 했을 때.
		DummyOBJ = (GameObject)Instantiate( stBubbleEX[0].BubbleBaseImg.gameObject);
		DummyOBJ.transform.position = stBubbleEX[0].BubbleBaseImg.transform.position;
		
		// The drag dummy is a copy of the first bubble prefab, 10 percent larger and 70 percent
		// opaque. When idle it is parked at that prefab's position, and every release path puts it
		// back there.
		DummyOBJ.transform.localScale = new Vector3(DummyOBJ.transform.localScale.x * 1.1f,
											DummyOBJ.transform.localScale.y * 1.1f,
											DummyOBJ.transform.localScale.z);
		DummyOBJ.name = "SelectGameBubble";
		
		tk2dAnimatedSprite DummyBubbleAni = DummyOBJ.GetComponent<tk2dAnimatedSprite>();
		DummyBubbleAni.color = new Color(1.0f, 1.0f, 1.0f, 0.7f);
		
		ClickGageBarOBJ.gameObject.SetActiveRecursively( false );
		
		// The tutorial check used throughout: option on, mission 1, quest 1 and step below 22.
		if(CMDefineData.OPT_Game_tuto == "Y" &&
			UIManager.instance.m_nSelectMissionNum == 1 &&
			UIManager.instance.m_nSelectQuestNum == 1 &&
			m_nTutoStep < 22)
		{
			TutoArea = GameObject.Find("GameTutoArea");
			if(TutoArea == null)
			{
				TutoArea = (GameObject)Instantiate( Resources.Load("GameTutoArea") );
				TutoArea.name = "GameTutoArea";
				TutoArea.transform.parent = GameUI;
			}
			
			TutoAreaControl TAC = TutoArea.GetComponent("TutoAreaControl") as TutoAreaControl;
			TutorialOBJ = TAC.Tutorial;
			TutorialContents = TAC.TutorialContents;
			TutorialArrow = TAC.TutorialArrow;
			TutorialArrow1 = TAC.tuto_arrow01_total;
			TutorialArrow5 = TAC.tuto_arrow05_total;
			TutorialArrow3 = TAC.tuto_arrow03_total;
			TutorialArrow2 = TAC.tuto_arrow02_total;
			TutoText = TAC.TutoText;
			TutoTextBG = TAC.TutoTextBG;
			
			TutorialOBJ.SetActiveRecursively(false);
			TutorialContents.SetActiveRecursively(false);
			TutorialArrow.SetActiveRecursively(false);
			
			TutorialArrow1.animation["tuto_arrow01_ani"].speed = 1.5f;
			TutorialArrow5.animation["tuto_arrow05_ani"].speed = 3.0f;
			TutorialArrow3.animation["tuto_arrow03_ani"].speed = 2.0f;
			TutorialArrow2.animation["tuto_arrow02_ani"].speed = 2.0f;
			
			TutorialArrow1.SetActiveRecursively(false);
			TutorialArrow5.SetActiveRecursively(false);
			TutorialArrow3.SetActiveRecursively(false);
			TutorialArrow2.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Resets the puzzle and builds a board. The tutorial state is rewound, old sprites destroyed
	/// and burst data cleared. The board then comes from the save when one is being loaded and its
	/// state is not "OVR", and from Create_Map_Start otherwise. A saved "OVR" state without
	/// m_bContinue leaves the board empty.
	/// </summary>
	public void Init()
	{
		// The UI camera converts touches to world positions in the mouse handlers.
		if(MainCam == null)
			MainCam = GameObject.Find("UICamera");
		
		if(CMDefineData.OPT_Game_tuto == "Y" &&
			UIManager.instance.m_nSelectMissionNum == 1 &&
			UIManager.instance.m_nSelectQuestNum == 1 &&
			m_nTutoStep < 22)
		{
			TutoArea.transform.localPosition = new Vector3(0,
															TutoArea.transform.localPosition.y,
															TutoArea.transform.localPosition.z);
			TutorialArrow.gameObject.SetActiveRecursively(false);
		}

		m_nTutoStep3Index = 0;
		m_nTutoStep5Index = 0;
		m_nTutoStep10Index = 0;
		
		// Zeroed here and restored from the save below when a game is loaded.
		m_nTutoStep = 0;
		
		SetTutoPuzzle();
		
		// PMV_WAITE keeps Update from reading input or bursting until PuzzleReady; ResetPuzzle
		// then destroys the previous sprites.
		m_BubbleBustAttCountList.Clear();
		//퍼즐의 상태를 원활한 이벤트 처리를 위해서.
		SetStatus(PMV_STATUS.PMV_WAITE);
		//콤보 리셋
		ResetPuzzle();
		//버스팅 리셋
		BurstReset();

		if(SaveLoadManager.instance.m_bLoadGame)
		{
			m_nTutoStep = SaveLoadManager.instance.m_GameData.m_nTutoStep;
			if(!SaveLoadManager.instance.m_bNoGameData)
			{
				if(SaveLoadManager.instance.m_GameData.m_strGameState != "OVR")
				{
					Load_Map();
					
					if(CMDefineData.OPT_Game_tuto == "Y" &&
						UIManager.instance.m_nSelectMissionNum == 1 &&
						UIManager.instance.m_nSelectQuestNum == 1 &&
						m_nTutoStep < 22)
					{
						SetTutoText();
					}
				}
				else
				{
					if(m_bContinue)
					{
						Create_Map_Start();
					}
				}
			}
			else
			{
				Create_Map_Start();
			}
		}
		else
		{
			Create_Map_Start();
		}
		
		// Fills LinkBubble for the new board. Nothing bursts until the status becomes PMV_BURST,
		// and DropBubble2 clears and rescans before that.
		CheckBoomMap();

		LockScreenSpr.SetActiveRecursively(false);
		
		m_fFirstDelayTime = m_fDefaultFirstDelayTime;
	}
	
	/// <summary>
	/// Rebuilds the board from the saved string: one ';'-separated entry per cell in row order,
	/// each "value.specialLevel". The first pass sets nMap and creates each sprite at its cell. The
	/// second pass finds every sprite by name, which needs all of them to exist, and restores its
	/// special level. For example "3.0;1.2" sets cell (0,0) to 3 with no special and cell (1,0) to
	/// 1 at level 2.
	/// </summary>
	void Load_Map()
	{
		string[] sMapData = SaveLoadManager.instance.m_strUseBubbleData.Split(';');
		
		int nIndex = 0;
		for(int i = 0; i < mapCountY ; i++)
		{
			for(int j = 0 ; j < mapCountX ; j++)
			{
				string[] sMapData1 = sMapData[nIndex].Split('.');
				
				// The value indexes m_AllBubbleList, so Show must have built that list in the same
				// order as when the game was saved.
				nMap[j][i] = int.Parse(sMapData1[0]);
				
				//화면에 출력할 버블 설정.
				tk2dAnimatedSprite n_Buble = (tk2dAnimatedSprite)Instantiate(((st_Bubble)m_AllBubbleList[nMap[j][i]]).BubbleBaseImg);
				
				n_Buble.gameObject.name = j.ToString() + "," + i.ToString();
				n_Buble.transform.position = GetMapPosition(j,i);
				mUseBubbleBox.Add(n_Buble);
				
				nIndex++;
			}
		}
		
		nIndex = 0;
		for(int i = 0; i < mapCountY ; i++)
		{
			for(int j = 0 ; j < mapCountX ; j++)
			{
				string[] sMapData1 = sMapData[nIndex].Split('.');
				
				string ballName = j.ToString() + "," + i.ToString();
				GameObject ball = GameObject.Find(ballName);
				ball_controller nowBallController = ball.GetComponent<ball_controller>();

				nowBallController.m_nSpecialLevel = int.Parse(sMapData1[1]);
				
				// Effects are shown only for values below 5; SaveGameData stores level 0 for the
				// rest.
				if(nowBallController.m_nSpecialLevel > 0)
				{
					if(nMap[j][i] < 5)
					{
						nowBallController.SetSpcEffect(nMap[j][i]);
					}
				}
								
				nIndex++;
			}
		}
	}
	
	/// <summary>
	/// Shows the text for tutorial steps that have one and sets m_bShowTotu so CheckToutorial waits
	/// for a tap; for any other step it does nothing. Both labels get the same text.
	/// </summary>
	void SetTutoText()
	{
		switch(m_nTutoStep)
		{
		case 0:
			m_bShowTotu = true;
			TutorialOBJ.SetActiveRecursively(true);
			TutoText.text = CMData.instance.GetText(92100);
			TutoTextBG.text = CMData.instance.GetText(92100);
			break;
		case 2:
			m_bShowTotu = true;
			TutorialOBJ.SetActiveRecursively(true);
			TutoText.text = CMData.instance.GetText(92106);
			TutoTextBG.text = CMData.instance.GetText(92106);
			break;
		case 4:
			m_bShowTotu = true;
			TutorialOBJ.SetActiveRecursively(true);
			TutoText.text = CMData.instance.GetText(92107);
			TutoTextBG.text = CMData.instance.GetText(92107);
			break;
		case 6:
			m_bShowTotu = true;
			TutorialOBJ.SetActiveRecursively(true);
			TutoText.text = CMData.instance.GetText(92108);
			TutoTextBG.text = CMData.instance.GetText(92108);
			break;
		case 7:
			m_bShowTotu = true;
			TutorialOBJ.SetActiveRecursively(true);
			TutoText.text = CMData.instance.GetText(92109);
			TutoTextBG.text = CMData.instance.GetText(92109);
			break;
		case 8:
			m_bShowTotu = true;
			TutorialOBJ.SetActiveRecursively(true);
			TutoText.text = CMData.instance.GetText(92110);
			TutoTextBG.text = CMData.instance.GetText(92110);
			break;
		case 9:
			m_bShowTotu = true;
			TutorialOBJ.SetActiveRecursively(true);
			TutoText.text = CMData.instance.GetText(92111);
			TutoTextBG.text = CMData.instance.GetText(92111);
			break;
		case 11:
			m_bShowTotu = true;
			TutorialOBJ.SetActiveRecursively(true);
			TutoText.text = CMData.instance.GetText(92112);
			TutoTextBG.text = CMData.instance.GetText(92112);
			break;
		case 16:
			m_bShowTotu = true;
			TutorialOBJ.SetActiveRecursively(true);
			TutoText.text = CMData.instance.GetText(92114);
			TutoTextBG.text = CMData.instance.GetText(92114);
			break;
		case 17:
			m_bShowTotu = true;
			TutorialOBJ.SetActiveRecursively(true);
			TutoText.text = CMData.instance.GetText(92115);
			TutoTextBG.text = CMData.instance.GetText(92115);
			break;
		case 18:
			m_bShowTotu = true;
			TutorialOBJ.SetActiveRecursively(true);
			TutoText.text = CMData.instance.GetText(92116);
			TutoTextBG.text = CMData.instance.GetText(92116);
			break;
		case 20:
			m_bShowTotu = true;
			TutorialOBJ.SetActiveRecursively(true);
			TutoText.text = CMData.instance.GetText(92117);
			TutoTextBG.text = CMData.instance.GetText(92117);
			break;
		case 21:
			m_bShowTotu = true;
			TutorialOBJ.SetActiveRecursively(true);
			TutoText.text = CMData.instance.GetText(92118);
			TutoTextBG.text = CMData.instance.GetText(92118);
			break;
		}
	}
	
	/// <summary>
	/// Dims every sprite except the cells the current step's move uses and starts the highlight
	/// animation on the cell the move starts from; cells are matched by sprite name.
	/// </summary>
	void SetTutoAlpha()
	{
		if(m_nTutoStep == 1)
		{
			// Step 1 keeps the first six sprites of mUseBubbleBox at full opacity; on the
			// six-column tutorial board made by CreateBubble_all, those are row 0.
			for(int i = 6; i<mUseBubbleBox.Count; i++)
			{
				mUseBubbleBox[i].color = new Color(1.0f,
												1.0f,
												1.0f,
												0.3f);
			}
		}
		else if(m_nTutoStep == 3)
		{
			for(int i = 0; i<mUseBubbleBox.Count; i++)
			{
				if(mUseBubbleBox[i].gameObject.name == "4,0" ||
					mUseBubbleBox[i].gameObject.name == "4,1")
				{
					if(mUseBubbleBox[i].gameObject.name == "4,0")
					{
						ball_controller nowBallController = mUseBubbleBox[i].GetComponent<ball_controller>();
						nowBallController.SetTutoOraAni(true);
					}
				}
				else
				{
					mUseBubbleBox[i].color = new Color(1.0f,
													1.0f,
													1.0f,
													0.3f);
				}
			}
		}
		else if(m_nTutoStep == 5)
		{
			for(int i = 0; i<mUseBubbleBox.Count; i++)
			{
				if(mUseBubbleBox[i].gameObject.name == "0,2" ||
					mUseBubbleBox[i].gameObject.name == "1,2" ||
					mUseBubbleBox[i].gameObject.name == "2,2" ||
					mUseBubbleBox[i].gameObject.name == "3,2" ||
					mUseBubbleBox[i].gameObject.name == "4,2" ||
					mUseBubbleBox[i].gameObject.name == "5,2")
				{
					if(mUseBubbleBox[i].gameObject.name == "5,2")
					{
						ball_controller nowBallController = mUseBubbleBox[i].GetComponent<ball_controller>();
						nowBallController.SetTutoOraAni(true);
					}
				}
				else
				{
					mUseBubbleBox[i].color = new Color(1.0f,
													1.0f,
													1.0f,
													0.3f);
				}
			}
		}
		else if(m_nTutoStep == 10)
		{
			for(int i = 0; i<mUseBubbleBox.Count; i++)
			{
				if(mUseBubbleBox[i].gameObject.name == "1,1" ||
					mUseBubbleBox[i].gameObject.name == "2,1" ||
					mUseBubbleBox[i].gameObject.name == "3,1")
				{
					if(mUseBubbleBox[i].gameObject.name == "1,1")
					{
						ball_controller nowBallController = mUseBubbleBox[i].GetComponent<ball_controller>();
						nowBallController.SetTutoOraAni(true);
					}
				}
				else
				{
					mUseBubbleBox[i].color = new Color(1.0f,
													1.0f,
													1.0f,
													0.3f);
				}
			}
		}
		else if(m_nTutoStep == 15)
		{
			for(int i = 0; i<mUseBubbleBox.Count; i++)
			{
				if(mUseBubbleBox[i].gameObject.name == "1,3" ||
					mUseBubbleBox[i].gameObject.name == "1,2" ||
					mUseBubbleBox[i].gameObject.name == "1,1" ||
					mUseBubbleBox[i].gameObject.name == "1,0")
				{
					if(mUseBubbleBox[i].gameObject.name == "1,3")
					{
						ball_controller nowBallController = mUseBubbleBox[i].GetComponent<ball_controller>();
						nowBallController.SetTutoOraAni(true);
					}
				}
				else
				{
					mUseBubbleBox[i].color = new Color(1.0f,
													1.0f,
													1.0f,
													0.3f);
				}
			}
		}
	}
	
	/// <summary>
	/// Opens the board for input: status becomes PMV_READY, every sprite is snapped to the cell its
	/// name gives, and the tutorial text is scheduled for steps that begin here. The game is saved
	/// as "ING" on each call.
	/// </summary>
	public void PuzzleReady()
	{
		SetStatus(PMV_STATUS.PMV_READY);
		
		for(int i = 0; i < mUseBubbleBox.Count; i++)
		{
			string[] objectName = mUseBubbleBox[i].gameObject.name.ToString().Trim().Split(',');
				
			int x = int.Parse( objectName[0] );
			int y = int.Parse( objectName[1] );
			
			mUseBubbleBox[i].transform.position = GetMapPosition(x, y);
		}
		
		m_bReady = true;
		
		if(CMDefineData.OPT_Game_tuto == "Y" &&
			UIManager.instance.m_nSelectMissionNum == 1 &&
			UIManager.instance.m_nSelectQuestNum == 1 &&
			m_nTutoStep < 22)
		{
			if(m_nTutoStep == 0)
			{
				// Invoke calls SetTutoText by name after the delay.
				Invoke("SetTutoText", 1.0f);
			}
			else if(m_nTutoStep == 3) // 버블이동용 특수블록 보이기.
			{
				// Steps 3, 10 and 16 are advanced here, so the delayed text is the one for the
				// next step.
				m_nTutoStep++;
				Invoke("SetTutoText", 2.0f);
			}
			else if(m_nTutoStep == 10) // 버블 터트리기.
			{
				m_nTutoStep++;
				Invoke("SetTutoText", 1.0f);
			}
			else if(m_nTutoStep == 8) // 아군 소환 설명 후 튜토 비활성화.
			{
				Invoke("SetTutoText", 1.0f);
			}
			else if(m_nTutoStep == 16) // 용사 소환 설명 후 튜토 비활성화.
			{
				m_nTutoStep++;
				mg_dungeon.instance.TutoActiveLeaderNormalSkill();
				Invoke("SetTutoText", 1.0f);
			}
		}
		else
		{
			LockScreenSpr.SetActiveRecursively(false);
		}
		
		SaveGameData("ING", false);
	}
	
	/// <summary>
	/// Same save as SaveGameData, but it reuses the last state and clear flag given there and does
	/// not add the stage drop reward.
	/// </summary>
	void SaveGameStart()
	{
		if(!mg_dungeon.instance.m_bGameOver)
		{
			for(int i = 0; i < mapCountY ; i++)
			{
				for(int j = 0 ; j < mapCountX ; j++)
				{
					string ballName = j.ToString() + "," + i.ToString();
					
					GameObject ball = GameObject.Find(ballName);
					ball_controller nowBallController = ball.GetComponent<ball_controller>();

					if (nMap[j][i] >= 5) //해골과 폭탄은 특수를 저장 안한다.
					{
						nowBallController.m_nSpecialLevel = 0;
					}
					
					SaveLoadManager.instance.SetBubbleData( nMap[j][i], nowBallController.m_nSpecialLevel );
				}
			}
		}

		int GetRune = 0;
		int GetGold = 0;
		
		GetRune = mg_dungeon.instance.m_nGetRune;
		GetGold = mg_dungeon.instance.m_nGetMoney;

		Debug.Log ( "mg_dungeon.instance.NowStageNum : " + mg_dungeon.instance.NowStageNum + " == " + m_nTutoStep );
		
		SaveLoadManager.instance.SaveBubbleData(mg_dungeon.instance.NowStageNum,
												mg_dungeon.instance.m_bFeverMode,
												mg_dungeon.instance.m_nFeverAtt,
												GetRune,
												GetGold ,
												m_strGameSaveState,
												m_nTutoStep,
												m_bSaveStageClear);
	}

	/// <summary>
	/// Stores every cell with its special level in row order, then the stage, fever state, rune and
	/// gold totals, state and tutorial step. On a stage clear the totals include the drops of stage
	/// NowStageNum - 1. The board is skipped when the game is over.
	/// </summary>
	public void SaveGameData(string sGameState, bool isStageClear)
	{
		// Save all Data
		m_strGameSaveState = sGameState;
		m_bSaveStageClear = isStageClear;
		
		if(!mg_dungeon.instance.m_bGameOver)
		{
			for(int i = 0; i < mapCountY; i++)
			{
				for(int j = 0; j < mapCountX; j++)
				{
					string ballName = j.ToString() + "," + i.ToString();
					
					// Each cell's sprite is found through its "x,y" name.
					GameObject ball = GameObject.Find(ballName);
					ball_controller nowBallController = ball.GetComponent<ball_controller>();

					if (nMap[j][i] >= 5) //해골과 폭탄은 특수를 저장 안한다.
					{
						nowBallController.m_nSpecialLevel = 0;
					}

					// Cells are added in the same row order that Load_Map reads back.
					SaveLoadManager.instance.SetBubbleData( nMap[j][i], nowBallController.m_nSpecialLevel );
				}
			}
		}

		int GetRune = 0;
		int GetGold = 0;
		
		if(m_bSaveStageClear)
		{
			GetRune = mg_dungeon.instance.m_nGetRune + EnemyManager.instance.GetDropRuneCount(mg_dungeon.instance.NowStageNum - 1);
			GetGold = mg_dungeon.instance.m_nGetMoney + EnemyManager.instance.GetDropGoldCount(mg_dungeon.instance.NowStageNum - 1);
		}
		else
		{
			GetRune = mg_dungeon.instance.m_nGetRune;
			GetGold = mg_dungeon.instance.m_nGetMoney;
		}
		
		SaveLoadManager.instance.SaveBubbleData(mg_dungeon.instance.NowStageNum,
												mg_dungeon.instance.m_bFeverMode,
												mg_dungeon.instance.m_nFeverAtt,
												GetRune,
												GetGold ,
												sGameState,
												m_nTutoStep,
												isStageClear);
	}
	
	/// <summary>
	/// Advances the tutorial from outside and shows that step's text.
	/// </summary>
	public void SetNextTuto()
	{
		m_nTutoStep++;
		SetTutoText();
	}
	
	/// <summary>
	/// Shows or hides LockScreenSpr.
	/// </summary>
	public void SetAlpha(bool isResult)
	{
		if(isResult)
			LockScreenSpr.SetActiveRecursively(true);
		else
			LockScreenSpr.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// 퍼즐의 상태 설정.
	/// </summary>
	public void SetStatus(PMV_STATUS st)
	{
		PM_Status = st;
	}
	
	//제거한 제거한 버블 리스트 초기화.
	void Reset_link()
	{
		LinkBubble.RemoveRange(0,LinkBubble.Count);
	}
	
	//버블 터트리기 타입 값 리셋.
	public void BurstReset()
	{
		// Starting the timer at BubbleburstTime makes Update burst the first group on the first
		// PMV_BURST frame.
		NowTime_BubbleBurst = BubbleburstTime;
		ResetCombo();
		BurstCombo = 0;
		LinkBubble.RemoveRange(0,LinkBubble.Count);
	}
	
	/// <summary>
	/// Advances the tutorial on a released tap. While a text is shown, the tap moves to the next
	/// step, which either shows that step's text or hides the text and sets up the step's move with
	/// arrows and dimming, leaving m_bShowTotu false. Steps that finish a tutorial stage call
	/// TutoNextStage. Other steps advance in PuzzleReady and after the moves the mouse handlers
	/// check.
	/// </summary>
	void CheckToutorial()
	{
		if(CMDefineData.OPT_Game_tuto != "Y" &&
			UIManager.instance.m_nSelectMissionNum != 1 &&
			UIManager.instance.m_nSelectQuestNum != 1 &&
			m_nTutoStep >= 22)
			return;
			
		if(m_bShowTotu)
		{
			switch(m_nTutoStep)
			{
			case 0:
				if(Input.GetMouseButtonUp(0))
				{
					m_nTutoStep++;
					if(m_nTutoStep == 1)
					{
						TutorialContents.SetActiveRecursively(true);
						SetTutoAlpha();
						m_bShowTotu = false;
					}
					
					TutorialOBJ.SetActiveRecursively(false);
				}
				break;
			case 2:
				if(Input.GetMouseButtonUp(0))
				{
					m_nTutoStep++;
					if(m_nTutoStep == 3)
					{
						TutorialArrow1.SetActiveRecursively(true);
						SetTutoAlpha();
						m_bShowTotu = false;
					}
					
					TutorialOBJ.SetActiveRecursively(false);
				}
				break;
			case 4:
				if(Input.GetMouseButtonUp(0))
				{
					m_nTutoStep++;
					if(m_nTutoStep == 5)
					{
						TutorialArrow5.SetActiveRecursively(true);
						SetTutoAlpha();
						m_bShowTotu = false;
					}
					
					TutorialOBJ.SetActiveRecursively(false);
				}
				break;
			case 6:
			case 7:
				if(Input.GetMouseButtonUp(0))
				{
					// Step 6 leads to step 7's text; step 7 reaches 8, closes the text and moves
					// on to the next tutorial stage.
					m_nTutoStep++;
					if(m_nTutoStep == 8)
					{
						m_bShowTotu = false;
						TutorialOBJ.SetActiveRecursively(false);
						mg_dungeon.instance.TutoNextStage();
					}
					else
					{
						SetTutoText();
					}
				}
				break;
			case 8:
			case 9:
				if(Input.GetMouseButtonUp(0))
				{
					m_nTutoStep++;
					if(m_nTutoStep == 10)
					{
						TutorialArrow2.SetActiveRecursively(true);
						SetTutoAlpha();
						m_bShowTotu = false;
						TutorialOBJ.SetActiveRecursively(false);
					}
					else
					{
						SetTutoText();
					}
				}
				break;
			case 11:
				if(Input.GetMouseButtonUp(0))
				{
					m_nTutoStep++;
					SetTutoText();
				}
				break;
			case 12:
				if(Input.GetMouseButtonUp(0))
				{
					// Step 12 jumps straight to 16.
					m_nTutoStep = 16;
					m_bShowTotu = false;
					TutorialOBJ.SetActiveRecursively(false);
					mg_dungeon.instance.TutoNextStage();
				}
				break;
			case 14:
				if(Input.GetMouseButtonUp(0))
				{
					m_nTutoStep++;
					if(m_nTutoStep == 15)
					{
						TutorialArrow3.SetActiveRecursively(true);
						SetTutoAlpha();
						m_bShowTotu = false;
					}
					
					TutorialOBJ.SetActiveRecursively(false);
				}
				break;
			case 16:
				if(Input.GetMouseButtonUp(0))
				{
					m_nTutoStep++;
				}
				break;
			case 17:
			case 18:
				if(Input.GetMouseButtonUp(0))
				{
					m_nTutoStep++;
					
					if(m_nTutoStep == 19)
					{
						TutorialArrow.gameObject.SetActiveRecursively(true);
						// Step 19 dims the whole board while TutorialArrow is shown.
						BubbleAlpha(0.3f);
						m_bShowTotu = false;
						TutorialOBJ.SetActiveRecursively(false);
					}
					else
					{
						SetTutoText();
					}
				}
				break;
			case 20:
			case 21:
				if(Input.GetMouseButtonUp(0))
				{
					m_nTutoStep++;
					
					if(m_nTutoStep == 22)
					{
						TutorialArrow.gameObject.SetActiveRecursively(false);
						m_bShowTotu = false;
						TutorialOBJ.SetActiveRecursively(false);
						// Step 22 ends the tutorial path: the bottom buttons leave tutorial mode
						// and the board returns to full opacity.
						PageManager.instance.SetBottomBtn_TutorialMode(false);
						BubbleAlpha(1.0f);
						mg_dungeon.instance.TutoNextStage();
					}
					else
					{
						SetTutoText();
					}
				}
				break;
			}
		}
		else
		{
			switch(m_nTutoStep)
			{
			// Step 1 waits with no text; a tap hides the tutorial contents and shows step 2's
			// text.
			case 1:
				if(Input.GetMouseButtonUp(0))
				{
					TutorialContents.SetActiveRecursively(false);
					BubbleAlpha(1.0f);
					m_nTutoStep++;
					SetTutoText();
				}
				break;
			}
			
		}
	}
	
	/// <summary>
	/// 마우스 입력 값을 Bubble의 Rect 영역에 마우스 입력 값을 넣으나 하나라도 만족하면(==true)
	/// 선택 할 오브젝트와 선택 할 오브젝트의 인덱스 값을 가지고 있으며
	/// 입력받은 값을 기준으로 선택한 객체의 더미객체를 생성.
	/// </summary>
	void MouseDownActionBubble()
	{
		
		// Finds the cell under the touch and lifts its bubble. SelectBubble empties the cell in
		// nMap, the sprite drops to half opacity, the dummy copies its clip and sits 40 units
		// above it, and m_bClickDown turns on the press and release handlers. Only x and y of the
		// converted point are tested.
		Vector3 worldPos = MainCam.camera.ScreenToWorldPoint(Input.mousePosition);
		
		for(int j = 0;j<mapCountY;j++)
		{
			for(int i = 0;i<mapCountX;i++)
			{
				if(m_fMpaPos[i][j].Contains(new Vector2(worldPos.x,worldPos.y)) == true)
				{
					if(CMDefineData.OPT_Game_tuto == "Y" &&
						UIManager.instance.m_nSelectMissionNum == 1 &&
						UIManager.instance.m_nSelectQuestNum == 1 &&
						m_nTutoStep < 22)
					{
						// Steps with no move return before anything is selected. Listed start
						// cells for steps 3, 5, 10 and 15 fall through, and steps not listed here,
						// such as 11 and 12, accept any cell.
						if(m_nTutoStep == 0 ||
							m_nTutoStep == 1 ||
							m_nTutoStep == 2)
						{
							return;
						}
						else if(m_nTutoStep == 3)
						{
							if(i == 4 &&
								j == 0)
							{
								
							}
							else
								return;
						}
						else if(m_nTutoStep == 4)
						{
							return;
						}
						else if(m_nTutoStep == 5)
						{
							if(i == 5 &&
								j == 2)
							{
								
							}
							else
								return;
						}
						else if(m_nTutoStep == 6 ||
								m_nTutoStep == 7 ||
								m_nTutoStep == 8 ||
								m_nTutoStep == 9)
						{
							return;
						}
						else if(m_nTutoStep == 10)
						{
							if(i == 1 &&
								j == 1)
							{
								
							}
							else
								return;
						}
						else if(m_nTutoStep == 15)
						{
							if(i == 1 &&
								j == 3)
							{
								
							}
							else
								return;
						}
						else if(m_nTutoStep == 13 ||
								m_nTutoStep == 14 ||
								m_nTutoStep == 16 ||
								m_nTutoStep == 17 ||
								m_nTutoStep == 18 ||
								m_nTutoStep == 19 ||
								m_nTutoStep == 20 ||
								m_nTutoStep == 21)
						{
							return;
						}
					}
					
					// Records the cell the held bubble is in; swaps move it along.
					m_fMousePos.x = i;
					m_fMousePos.y = j;
					
					string select = i.ToString() + "," + j.ToString();
					
					//선택한 오브젝트의 인덱스 값을 가지고있음으로 이후 버블 보드판에서 작업을 수행할 때 동일한 객체의 값을 참조하여 수행.
					m_objSelectBubble = GameObject.Find(select);
					
					ball_controller nowBallController = m_objSelectBubble.GetComponent<ball_controller>();
					if(CMDefineData.OPT_Game_tuto == "Y" &&
						UIManager.instance.m_nSelectMissionNum == 1 &&
						UIManager.instance.m_nSelectQuestNum == 1 &&
						m_nTutoStep < 22)
					{
						// The highlight stops once the player picks up the cell.
						nowBallController.SetTutoOraAni(false);
					}
					
					//선택한 버블의 영역을 확보.
					SelectBubble(m_objSelectBubble);
					//선택한 버블의 색상 값을 반투명으로 변경.
					tk2dAnimatedSprite oldObjBubbleAni = m_objSelectBubble.GetComponent<tk2dAnimatedSprite>();
					oldObjBubbleAni.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
					
					tk2dAnimatedSprite DummyBubbleAni = (tk2dAnimatedSprite)DummyOBJ.GetComponent<tk2dAnimatedSprite>();
					
					tk2dAnimatedSprite clickBubbleAni = (tk2dAnimatedSprite)m_objSelectBubble.GetComponent<tk2dAnimatedSprite>();
					// Copying the clip makes the dummy show the same bubble type as the lifted
					// one.
					DummyBubbleAni.clipId = clickBubbleAni.clipId;
					DummyBubbleAni.Play();
					
					//Sprite Animation될 때 버블 더미의 위치 값을 입력한 마우스 좌표 값에 넣어줌으로 그 곳을 따라다니게끔 수행
					DummyOBJ.transform.position = new Vector3(m_objSelectBubble.transform.position.x,
																m_objSelectBubble.transform.position.y + 40f,
																m_objSelectBubble.transform.position.z);
					m_bClickDown = true;
					
					// A new drag starts with no swaps and no gauge shown.
					m_bFirstChangeBubble = false;
					m_bFirstChangeBubbleShow = false;
				}
			}
		}
	}
	
	/// <summary>
	/// 마우스 입력과 동일하게 수행되며.
	/// 버블을 클릭하고 있는 경우에 맵의 영역을 벗어나지 않도록 범위 체크 한 후
	/// 선택한 오브젝트의 더미객체가 마우스 입력 값을 이용하여 따라옴.
	/// 마우스 입력 값을 Bubble의 Rect 영역에 마우스 입력 값을 넣으나 하나라도 만족하면(==true)
	/// 선택 할 오브젝트와 선택 할 오브젝트의 인덱스 값을 가지고 있으며
	/// 입력받은 값을 기준으로 선택한 객체의 더미객체를 생성 및 입력받은 더미 객체의 이동 및 갱신,
	/// 이후 버블 위치 변경.
	/// </summary>
	void MousePressBubbleAction()
	{
		// Runs every frame while the button is held after a valid press. It advances the gauge
		// delay, moves the gauge and the dummy with the finger clamped to the board, and calls
		// ChangeBubble when the finger enters a cell other than the held bubble's.
		Vector3 worldPos = MainCam.camera.ScreenToWorldPoint(Input.mousePosition);
		
		// The delay runs only after the first swap of the drag. Once m_fClickDelayTime reaches
		// m_fFirstDelayTime, 3 s by default, the gauge starts with the sum of the skill delay and
		// the leader bonus, and the delay values are reset.
		if(m_bStartDelay)
		{
			m_fClickDelayTime += Time.deltaTime;
			if(m_fFirstDelayTime <= m_fClickDelayTime)
			{
				m_fFirstDelayTime = m_fDefaultFirstDelayTime;
				m_fClickDelayTime = 0.0f;
				m_bStartDelay = false;
				m_bFirstChangeBubbleShow = true;
				
				ClickGageBarOBJ.SetStartGage( true , m_fSkillDelayTime + m_fAddLeaderSkillDelayTime );
			}
		}
		
		// The gauge sits 100 left of and 150 above the finger.
		if(m_bFirstChangeBubbleShow)
			ClickGageBarOBJ.transform.localPosition = new Vector3(worldPos.x - 100,
																	worldPos.y + 150f,
																	0 );
		if(m_bClickDown == true)
		{
			// Clamping keeps the dummy and the hit test inside BubbleArea, so a finger past the
			// board edge is treated as being on the edge.
			if(BubbleArea.x >= worldPos.x)
			{
				worldPos.x = BubbleArea.x;
			}
			if(BubbleArea.width <= worldPos.x)
			{
				// width - 1 keeps x just inside the right edge.
				worldPos.x = BubbleArea.width - 1;
			}
			if(BubbleArea.y <= worldPos.y)
			{
				worldPos.y = BubbleArea.y;
			}
			if(BubbleArea.height >= worldPos.y)
			{
				worldPos.y = BubbleArea.height;
			}
			
			DummyOBJ.transform.position = new Vector3(worldPos.x,
															worldPos.y + 40f,
															0);
		}
		
		for(int j = 0;j<mapCountY;j++)
		{
			for(int i = 0;i<mapCountX;i++)
			{
				// The hit test uses the clamped point, so dragging beyond the board still swaps
				// with the edge cell.
				if(m_fMpaPos[i][j].Contains(new Vector2(worldPos.x,worldPos.y)) == true)
				{
					// Re-entering the held bubble's own cell does nothing.
					if(m_fMousePos.x != i ||
						m_fMousePos.y != j)
					{
						if(CMDefineData.OPT_Game_tuto == "Y" &&
							UIManager.instance.m_nSelectMissionNum == 1 &&
							UIManager.instance.m_nSelectQuestNum == 1 &&
							m_nTutoStep < 22)
						{
							// Tutorial steps 3, 5, 10 and 15 may enter only the listed cells, and
							// any other tutorial step refuses every swap.
							if(m_nTutoStep == 3)
							{
								if(i == 4 &&
									j == 1)
								{
									
								}
								else
									return;
							}
							else if(m_nTutoStep == 5)
							{
								if(i == 0 &&
									j == 2 ||
									i == 1 &&
									j == 2 ||
									i == 2 &&
									j == 2 ||
									i == 3 &&
									j == 2 ||
									i == 4 &&
									j == 2 ||
									i == 5 &&
									j == 2)
								{
									
								}
								else
									return;
							}
							else if(m_nTutoStep == 10)
							{
								if(i == 2 &&
									j == 1 ||
									i == 3 &&
									j == 1)
								{
									
								}
								else
									return;
							}
							else if(m_nTutoStep == 15)
							{
								if(i == 1 &&
									j == 2 ||
									i == 1 &&
									j == 1 ||
									i == 1 &&
									j == 0)
								{
									
								}
								else
									return;
							}
							else
								return;
						}
						
						
						//기존에 선택한 오브젝트와 현재 선택 중인 객체가 다를 경우에 위치 이동.
						ChangeBubble(i, j);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 마우스를 뗀 시점에서 튜토리얼 조건을 확인한 후 선택한 버블을 내려놓음.
	/// </summary>
	void MouseUpBubbleAction()
	{
		// Ends a drag; releases that did not start on a cell are ignored. In tutorial steps 3, 5,
		// 10 and 15 the move is checked: success removes the arrow and restores opacity before the
		// normal drop, while failure releases the bubble, writes the step's cells back and returns
		// without a burst check. Otherwise BubbleDrop puts the bubble down.
		if(m_bClickDown == false)
			return;
		
		// After a swap, the gauge delay is reset for the next drag.
		if(m_bFirstChangeBubble == true)
		{
			m_fFirstDelayTime = m_fDefaultFirstDelayTime;
			m_fClickDelayTime = 0.0f;
		}
		
		if(CMDefineData.OPT_Game_tuto == "Y" &&
			UIManager.instance.m_nSelectMissionNum == 1 &&
			UIManager.instance.m_nSelectQuestNum == 1 && 
			m_nTutoStep < 22)
		{
			if(m_nTutoStep == 3)
			{
				if(nMap[4][0] == 5 ||
					nMap[4][1] == 2)
				{
					TutorialArrow1.SetActiveRecursively(false);
					BubbleAlpha(1.0f);
				}
				else
				{
					// Failed move: the bubble is released without DropBubble2, so no burst check
					// runs.
					StopRotateBubble();
					m_bClickDown = false;
					
					DummyOBJ.transform.position = stBubbleEX[0].BubbleBaseImg.transform.position;
					
					tk2dAnimatedSprite selectBubbleAni = m_objSelectBubble.GetComponent<tk2dAnimatedSprite>();
					selectBubbleAni.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					// The held value goes back into the step's start cell.
					nMap[4][0] = nSelectBubbleNum;
					ball_controller selectBallController = m_objSelectBubble.GetComponent<ball_controller>();
					selectBallController.SetTutoOraAni(true);
					return;
				}
			}
			else if(m_nTutoStep == 5)
			{
				// While the bubble is held its current cell reads -1, so nMap[0][2] == -1 means
				// the drag ended on (0,2); the other values check that the row shifted one cell
				// right along the way.
				if(nMap[0][2] == -1 &&
					nMap[1][2] == 1 &&
					nMap[2][2] == 2 &&
					nMap[3][2] == 5 &&
					nMap[4][2] == 0 &&
					nMap[5][2] == 1)
				{
					TutorialArrow5.SetActiveRecursively(false);
					BubbleAlpha(1.0f);
				}
				else
				{
					StopRotateBubble();
					m_bClickDown = false;
					
					DummyOBJ.transform.position = stBubbleEX[0].BubbleBaseImg.transform.position;
					
					tk2dAnimatedSprite selectBubbleAni = m_objSelectBubble.GetComponent<tk2dAnimatedSprite>();
					selectBubbleAni.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					// The whole row is rewritten to the step's layout and the clips are set to
					// match; each clip is GetAttClipID of the written value, so value 5 at (2,2)
					// gets clip 2 and value 0 at (3,2) gets clip 1.
					nMap[5][2] = nSelectBubbleNum;
					nMap[0][2] = 1;
					nMap[1][2] = 2;
					nMap[2][2] = 5;
					nMap[3][2] = 0;
					nMap[4][2] = 1;
					
					for(int tutoTemp=0; tutoTemp < mUseBubbleBox.Count; tutoTemp++)
					{
						ball_controller tutoBallController;
						switch(mUseBubbleBox[tutoTemp].gameObject.name)
						{
						case "0,2":
							mUseBubbleBox[tutoTemp].clipId = 3;
							tutoBallController = mUseBubbleBox[tutoTemp].GetComponent<ball_controller>();
							tutoBallController.mOraSpr.spriteId = 24;
							break;
						case "1,2":
							mUseBubbleBox[tutoTemp].clipId = 5;
							tutoBallController = mUseBubbleBox[tutoTemp].GetComponent<ball_controller>();
							tutoBallController.mOraSpr.spriteId = 24;
							break;
						case "2,2":
							mUseBubbleBox[tutoTemp].clipId = 2;
							tutoBallController = mUseBubbleBox[tutoTemp].GetComponent<ball_controller>();
							tutoBallController.mOraSpr.spriteId = 1;
							break;
						case "3,2":
							mUseBubbleBox[tutoTemp].clipId = 1;
							tutoBallController = mUseBubbleBox[tutoTemp].GetComponent<ball_controller>();
							tutoBallController.mOraSpr.spriteId = 24;
							break;
						case "4,2":
							mUseBubbleBox[tutoTemp].clipId = 3;
							tutoBallController = mUseBubbleBox[tutoTemp].GetComponent<ball_controller>();
							tutoBallController.mOraSpr.spriteId = 24;
							break;
						case "5,2":
							mUseBubbleBox[tutoTemp].clipId = 1;
							tutoBallController = mUseBubbleBox[tutoTemp].GetComponent<ball_controller>();
							tutoBallController.mOraSpr.spriteId = 24;
							tutoBallController.SetTutoOraAni(true);
							break;
						}
						mUseBubbleBox[tutoTemp].Play();
					}
					
					return;
				}
			}
			else if(m_nTutoStep == 10)
			{
				// Passes when the held bubble ended on (3,1), leaving (1,1) and (2,1) holding 0.
				if(nMap[3][1] == -1 &&
					nMap[1][1] == 0 &&
					nMap[2][1] == 0)
				{
					TutorialArrow2.SetActiveRecursively(false);
					BubbleAlpha(1.0f);
				}
				else
				{
					StopRotateBubble();
					m_bClickDown = false;
					
					DummyOBJ.transform.position = stBubbleEX[0].BubbleBaseImg.transform.position;
					
					tk2dAnimatedSprite selectBubbleAni = m_objSelectBubble.GetComponent<tk2dAnimatedSprite>();
					selectBubbleAni.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					nMap[1][1] = nSelectBubbleNum;
					nMap[2][1] = 0;
					nMap[3][1] = 0;
					
					foreach(tk2dAnimatedSprite temp in mUseBubbleBox)
					{
						switch(temp.gameObject.name)
						{
						case "1,1":
							temp.clipId = 5;
							ball_controller tutoBallController = temp.GetComponent<ball_controller>();
							tutoBallController.SetTutoOraAni(true);
							break;
						case "2,1":
							temp.clipId = 1;
							break;
						case "3,1":
							temp.clipId = 1;
							break;
						}
						temp.Play();
					}
					return;
				}
			}
			else if(m_nTutoStep == 15)
			{
				// Passes when the held bubble ended on (1,0) after moving up column 1 with the
				// expected values behind it.
				if(nMap[1][0] == -1 &&
					nMap[1][3] == 1 &&
					nMap[1][2] == 2 &&
					nMap[1][1] == 3)
				{
					TutorialArrow3.SetActiveRecursively(false);
					BubbleAlpha(1.0f);
				}
				else
				{
					StopRotateBubble();
					m_bClickDown = false;
					
					DummyOBJ.transform.position = stBubbleEX[0].BubbleBaseImg.transform.position;
					
					tk2dAnimatedSprite selectBubbleAni = m_objSelectBubble.GetComponent<tk2dAnimatedSprite>();
					selectBubbleAni.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					nMap[1][3] = nSelectBubbleNum;
					nMap[1][0] = 3;
					nMap[1][1] = 2;
					nMap[1][2] = 1;
					
					foreach(tk2dAnimatedSprite temp in mUseBubbleBox)
					{
						switch(temp.gameObject.name)
						{
						case "1,3":
							temp.clipId = 1;
							ball_controller tutoBallController = temp.GetComponent<ball_controller>();
							tutoBallController.SetTutoOraAni(true);
							break;
						case "1,2":
							temp.clipId = 3;
							break;
						case "1,1":
							temp.clipId = 5;
							break;
						case "1,0":
							temp.clipId = 4;
							break;
						}
						temp.Play();
					}
					return;
				}
			}
		}
		
		BubbleDrop();
	}
	
	/// <summary>
	/// Prepares the row-by-row drop. It clears the slot flags and the landing list and primes the
	/// row timer with a full m_fDropTerm, so the first row starts on the first frame; without that,
	/// the all-slots-idle check would end the drop at once.
	/// </summary>
	private void ResetFirstBubbleDrop()
	{
		m_bDropCheck = false;
		m_fDropTermTime = m_fDropTerm;
		for(int i = 0; i < 5; i++)
		{
			m_bBubbleDropList[i] = false;
		}
		BubbleDropPosList.Clear();
	}
	
	/// <summary>
	/// Game-over form of StartDropBubble: rows fall from their current height to y -800, bottom row
	/// first, and once every slot has stopped all sprites are destroyed and the list is emptied. It
	/// reads mUseBubbleBox as rows of mapCountX sprites with the bottom row last.
	/// </summary>
	void GameOverBubbleDrop()
	{
		if(!m_bDropCheck)
		{
			m_fDropTermTime += Time.deltaTime;
			if(m_fDropTermTime >= m_fDropTerm)
			{
				// Every m_fDropTerm seconds one more row slot starts; after five, m_bDropCheck
				// stops the timer.
				m_bBubbleDropList[m_nDropCount] = true;
				m_nDropCount += 1;
				m_fDropTermTime = 0f;
				if(m_nDropCount >= 5)
				{
					m_bDropCheck = true;
					m_nDropCount = 0;
				}
			}
		}
		
		int nIndex = mapCountY - 1;
		int bubbleCount;
		for(int i = 0; i < m_bBubbleDropList.Length; i++)
		{
			if(m_bBubbleDropList[i])
			{
				// Slot i moves the block of sprites i rows up from the end of the list; with 6
				// columns and 5 rows, slot 0 moves indices 24 to 29.
				bubbleCount = nIndex * mapCountX;
				for(int j = bubbleCount ; j < bubbleCount+mapCountX ; j++)
				{
					mUseBubbleBox[j].transform.position = new Vector3(mUseBubbleBox[j].transform.position.x,
																		mUseBubbleBox[j].transform.position.y - (m_fDropSpeed*Time.deltaTime),
																		mUseBubbleBox[j].transform.position.z);
				}
			}
			nIndex --;
		}
		nIndex = mapCountY - 1;
		for(int i = 0; i < m_bBubbleDropList.Length; i++)
		{
			if(m_bBubbleDropList[i])
			{
				// A row stops when its first sprite passes -800, and the whole row snaps there.
				if(mUseBubbleBox[nIndex*mapCountX].transform.position.y <= -800)
				{
					for(int j = nIndex * mapCountX; j < nIndex * mapCountX + mapCountX ; j++)
					{
						mUseBubbleBox[j].transform.position = new Vector3(mUseBubbleBox[j].transform.position.x,
																			-800,
																			mUseBubbleBox[j].transform.position.z);
					}
					m_bBubbleDropList[i] = false;
				}
			}
			nIndex--;
		}
		
		nIndex = 0;
		
		for(int i = 0; i < m_bBubbleDropList.Length; i++)
		{
			if(!m_bBubbleDropList[i])
			{
				nIndex++;
			}
		}
		
		// When all five slots are idle, the drop is over.
		if(nIndex >= m_bBubbleDropList.Length)
		{
			m_bGameOverDropBubble = false;
			
			for(int i = 0; i<mUseBubbleBox.Count; i++)
			{
				Destroy(mUseBubbleBox[i].gameObject);
			}
			mUseBubbleBox.Clear();
		}
	}
	
	/// <summary>
	/// Drops the freshly created board: each row slot falls at m_fDropSpeed toward the heights
	/// recorded by CreateBubble_all, bottom row first, with m_fDropTerm between rows. When every
	/// slot has landed it hands over to mg_dungeon: the stage text normally, or ReadyGame after a
	/// continue.
	/// </summary>
	void StartDropBubble()
	{
		if(!m_bDropCheck)
		{
			m_fDropTermTime += Time.deltaTime;
			if(m_fDropTermTime >= m_fDropTerm)
			{
				m_bBubbleDropList[m_nDropCount] = true;
				m_nDropCount += 1;
				m_fDropTermTime = 0f;
				if(m_nDropCount >= 5)
				{
					m_bDropCheck = true;
					m_nDropCount = 0;
				}
			}
		}
		
		int nIndex = mapCountY - 1;
		int bubbleCount;
		for(int i = 0; i < m_bBubbleDropList.Length; i++)
		{
			if(m_bBubbleDropList[i])
			{
				bubbleCount = nIndex * mapCountX;
				for(int j = bubbleCount ; j < bubbleCount+mapCountX ; j++)
				{
					mUseBubbleBox[j].transform.position = new Vector3(mUseBubbleBox[j].transform.position.x,
																		mUseBubbleBox[j].transform.position.y - (m_fDropSpeed*Time.deltaTime),
																		mUseBubbleBox[j].transform.position.z);
				}
			}
			nIndex --;
		}
		
		nIndex = mapCountY - 1;
		for(int i = 0; i < m_bBubbleDropList.Length; i++)
		{
			if(m_bBubbleDropList[i])
			{
				// The row's first sprite decides when the row lands, then each sprite snaps to its
				// own recorded height; a sprite at 310 with a 32-unit step reaches 278, below a
				// landing of 300, and snaps to 300.
				if(mUseBubbleBox[nIndex*mapCountX].transform.position.y <= BubbleDropPosList[nIndex*mapCountX])
				{
					for(int j = nIndex * mapCountX; j < nIndex * mapCountX + mapCountX ; j++)
					{
						mUseBubbleBox[j].transform.position = new Vector3(mUseBubbleBox[j].transform.position.x,
																			BubbleDropPosList[j],
																			mUseBubbleBox[j].transform.position.z);
					}
					m_bBubbleDropList[i] = false;
				}
			}
			nIndex--;
		}
		
		nIndex = 0;
		
		for(int i = 0; i < m_bBubbleDropList.Length; i++)
		{
			if(!m_bBubbleDropList[i])
			{
				nIndex++;
			}
		}
		
		if(nIndex >= m_bBubbleDropList.Length)
		{
			m_bStartDropBubble = false;
			
			if(!m_bContinue)
			{
				mg_dungeon.instance.SetStageTextSetting();
			}
			else
			{
				mg_dungeon.instance.ReadyGame();
			}
		}
	}
	
	/// <summary>
	/// Linear search of mUseBubbleBox by object name; -1 when no sprite has that name.
	/// </summary>
	int FindNameIndex(string name)
	{
		for(int i = 0; i < mUseBubbleBox.Count ; i++)
		{
			if(mUseBubbleBox[i].name == name)
			{
				return i;
			}
		}
		
		return -1;
	}
	/// <summary>
	/// Slides every sprite recorded by ArrangeBubbleBox from its start position to the cell its
	/// name now gives. Each frame a sprite moves by its own total distance times the frame time
	/// times m_fAccel, so all sprites cover the same fraction per frame and land in the same frame.
	/// </summary>
	void StartRefill()
	{
		if(m_listRefillBubbleName.Count>0)
		{
			// The speed factor grows per frame, not per second.
			m_fAccel += 0.19f;
			for(int i = 0; i < m_listRefillBubbleName.Count ; i++)
			{
				int BubbleIndex = FindNameIndex(m_listRefillBubbleName[i]);
				
				if(BubbleIndex != -1)
				{
				    string[] objectName = m_listRefillBubbleName[i].Trim().Split(',');
				
				    int x = int.Parse( objectName[0] );
				    int y = int.Parse( objectName[1] );
					
					Vector3 TargetPos = GetMapPosition(x, y);
					
					// Example: start 700 and target 300 give a distance of 400; with m_fAccel 2.69
					// and a 0.016 s frame the step is about 17.2.
					float targetDistance = BubbleUpPos[i].y - TargetPos.y;
					
					mUseBubbleBox[BubbleIndex].transform.position = new Vector3(mUseBubbleBox[BubbleIndex].transform.position.x,
																				mUseBubbleBox[BubbleIndex].transform.position.y - ( ( targetDistance * Time.deltaTime ) * m_fAccel ),
																				mUseBubbleBox[BubbleIndex].transform.position.z);
					
					// Landing snaps exactly onto the cell position, including its z of 80.
					if( mUseBubbleBox[BubbleIndex].transform.position.y <= TargetPos.y )
					{
						mUseBubbleBox[BubbleIndex].transform.position = TargetPos;
						
						// After the cascade has ended, the first landing shows LockScreenSpr and
						// stops Update from calling StartRefill; the rest of this loop still snaps
						// the sprites that land in the same frame.
						if(m_bBustDropEnd)
						{
							LockScreenSpr.SetActiveRecursively(true);
							m_bBustDropEnd = false;
							RefillEnd();	
						}
					}
				}
			}
		}
	}
	
	public void RefillEnd()
	{
		m_bRefillStart = false;
	}
	
	/// <summary>
	/// Locks the screen and starts GameOverBubbleDrop from the next frame.
	/// </summary>
	public void GameOver()
	{
		LockScreenSpr.SetActiveRecursively(true);
		ResetFirstBubbleDrop();
		m_bGameOverDropBubble = true;
	}
	
	/// <summary>
	/// Restarts the puzzle after a continue. Clearing the load flags makes Init build a fresh board
	/// with Create_Map_Start, and m_bContinue makes StartDropBubble finish with ReadyGame instead
	/// of the stage text.
	/// </summary>
	public void ContinuePuzzle()
	{
		if(SaveLoadManager.instance.m_bLoadGame)
		{
			SaveLoadManager.instance.m_bLoadGame = false;
		}
		
		mg_dungeon.instance.m_bLoadData = false;
		
		m_bContinue = true;
		Init();
		mg_dungeon.instance.SetFullHeal();
	}
	
	public void PlayFeverVoice()
	{
	}
	/// <summary>
	/// 선택한 버블 영역과 선택한 버블에게 i,j의 값을 전달.
	/// </summary>
	/// <param name='i'>
	/// 선택한 버블이랑 비교해야 할 i값
	/// </param>
	/// <param name='j'>
	/// j.
	/// </param>
	void ChangeBubble(int i,int j)
	{
		// Moves the held bubble into cell (i, j). A swap still turning is finished first, so both
		// sprites sit at their final cells before new positions are read. If (i, j) is not next to
		// the held bubble, the drag ends, with the tutorial steps checked as in
		// MouseUpBubbleAction and BubbleDrop otherwise.
		StopRotateBubble();
		//선택한 버블이 이동 할 방향에 버블이 존재하는지 체크. 없는 경우 더미 객체 제거 및 버블 강하.
		if (isChangeBubble(i,j) == false)
		{
			if(CMDefineData.OPT_Game_tuto == "Y" &&
				UIManager.instance.m_nSelectMissionNum == 1 &&
				UIManager.instance.m_nSelectQuestNum == 1 && 
				m_nTutoStep < 22)
			{
				if(m_nTutoStep == 3)
				{
					if(nMap[4][0] == 5 ||
						nMap[4][1] == 2)
					{
						TutorialArrow1.SetActiveRecursively(false);
						BubbleAlpha(1.0f);
					}
					else
					{
						StopRotateBubble();
						m_bClickDown = false;
						
						DummyOBJ.transform.position = stBubbleEX[0].BubbleBaseImg.transform.position;
						
						tk2dAnimatedSprite oldObjBubbleAni = m_objSelectBubble.GetComponent<tk2dAnimatedSprite>();
						oldObjBubbleAni.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
						nMap[4][0] = nSelectBubbleNum;
						ball_controller nowBallController = m_objSelectBubble.GetComponent<ball_controller>();
						nowBallController.SetTutoOraAni(true);
						return;
					}
				}
				else if(m_nTutoStep == 5)
				{
					if(nMap[0][2] == -1 &&
						nMap[1][2] == 1 &&
						nMap[2][2] == 2 &&
						nMap[3][2] == 5 &&
						nMap[4][2] == 0 &&
						nMap[5][2] == 1)
					{
						TutorialArrow5.SetActiveRecursively(false);
						BubbleAlpha(1.0f);
					}
					else
					{
						StopRotateBubble();
						m_bClickDown = false;
						
						DummyOBJ.transform.position = stBubbleEX[0].BubbleBaseImg.transform.position;
						
						tk2dAnimatedSprite oldObjBubbleAni = m_objSelectBubble.GetComponent<tk2dAnimatedSprite>();
						oldObjBubbleAni.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
						nMap[5][2] = nSelectBubbleNum;
						nMap[0][2] = 1;
						nMap[1][2] = 2;
						nMap[2][2] = 5;
						nMap[3][2] = 0;
						nMap[4][2] = 1;
						
						for(int tutoTemp=0; tutoTemp < mUseBubbleBox.Count; tutoTemp++)
						{
							switch(mUseBubbleBox[tutoTemp].gameObject.name)
							{
							case "0,2":
								mUseBubbleBox[tutoTemp].clipId = 3;
								ball_controller nowBallController = mUseBubbleBox[tutoTemp].GetComponent<ball_controller>();
								nowBallController.mOraSpr.spriteId = 24;
								break;
							case "1,2":
								mUseBubbleBox[tutoTemp].clipId = 5;
								nowBallController = mUseBubbleBox[tutoTemp].GetComponent<ball_controller>();
								nowBallController.mOraSpr.spriteId = 24;
								break;
							case "2,2":
								mUseBubbleBox[tutoTemp].clipId = 2;
								nowBallController = mUseBubbleBox[tutoTemp].GetComponent<ball_controller>();
								nowBallController.mOraSpr.spriteId = 1;
								break;
							case "3,2":
								mUseBubbleBox[tutoTemp].clipId = 1;
								nowBallController = mUseBubbleBox[tutoTemp].GetComponent<ball_controller>();
								nowBallController.mOraSpr.spriteId = 24;
								break;
							case "4,2":
								mUseBubbleBox[tutoTemp].clipId = 3;
								nowBallController = mUseBubbleBox[tutoTemp].GetComponent<ball_controller>();
								nowBallController.mOraSpr.spriteId = 24;
								break;
							case "5,2":
								mUseBubbleBox[tutoTemp].clipId = 1;
								nowBallController = mUseBubbleBox[tutoTemp].GetComponent<ball_controller>();
								nowBallController.mOraSpr.spriteId = 24;
								nowBallController.SetTutoOraAni(true);
								break;
							}
							mUseBubbleBox[tutoTemp].Play();
						}
						
						return;
					}
				}
				else if(m_nTutoStep == 10)
				{
					if(nMap[3][1] == -1 &&
						nMap[1][1] == 0 &&
						nMap[2][1] == 0)
					{
						TutorialArrow2.SetActiveRecursively(false);
						BubbleAlpha(1.0f);
					}
					else
					{
						StopRotateBubble();
						m_bClickDown = false;
						
						DummyOBJ.transform.position = stBubbleEX[0].BubbleBaseImg.transform.position;
						
						tk2dAnimatedSprite oldObjBubbleAni = m_objSelectBubble.GetComponent<tk2dAnimatedSprite>();
						oldObjBubbleAni.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
						nMap[1][1] = nSelectBubbleNum;
						nMap[2][1] = 0;
						nMap[3][1] = 0;
						
						foreach(tk2dAnimatedSprite temp in mUseBubbleBox)
						{
							switch(temp.gameObject.name)
							{
							case "1,1":
								temp.clipId = 5;
								ball_controller nowBallController = temp.GetComponent<ball_controller>();
								nowBallController.SetTutoOraAni(true);
								break;
							case "2,1":
								temp.clipId = 1;
								break;
							case "3,1":
								temp.clipId = 1;
								break;
							}
							temp.Play();
						}
						return;
					}
				}
				else if(m_nTutoStep == 15)
				{
					if(nMap[1][0] == -1 &&
						nMap[1][3] == 1 &&
						nMap[1][2] == 2 &&
						nMap[1][1] == 3)
					{
						TutorialArrow3.SetActiveRecursively(false);
						BubbleAlpha(1.0f);
					}
					else
					{
						StopRotateBubble();
						m_bClickDown = false;
						
						DummyOBJ.transform.position = stBubbleEX[0].BubbleBaseImg.transform.position;
						
						tk2dAnimatedSprite oldObjBubbleAni = m_objSelectBubble.GetComponent<tk2dAnimatedSprite>();
						oldObjBubbleAni.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
						nMap[1][3] = nSelectBubbleNum;
						nMap[1][0] = 3;
						nMap[1][1] = 2;
						nMap[1][2] = 1;
						
						foreach(tk2dAnimatedSprite temp in mUseBubbleBox)
						{
							switch(temp.gameObject.name)
							{
							case "1,3":
								temp.clipId = 1;
								ball_controller nowBallController = temp.GetComponent<ball_controller>();
			 					nowBallController.SetTutoOraAni(true);
								break;
							case "1,2":
								temp.clipId = 3;
								break;
							case "1,1":
								temp.clipId = 5;
								break;
							case "1,0":
								temp.clipId = 4;
								break;
							}
							temp.Play();
						}
						return;
					}
				}
			}
			
			BubbleDrop();
			return;
		}
		//위치 이동 발생 마우스 클릭 값 벗어 날 시 복귀X
		m_bReady = false;
		// ClashBubble2 reads the old cell from m_fMousePos, so it runs before m_fMousePos is
		// updated below.
		ClashBubble2(m_fMousePos, i, j);
		//버블의 회전 값.
		m_bRotate = true;
		//마우스 입력 값을 통해 오브젝트 이동 값 변경 때 회전축으로 사용 할 Vector3;
		SelectPos = m_objSelectBubble.transform.position;
		// Moving 2 units along z keeps the two turning sprites in front of the others.
		m_objSelectBubble.transform.position = new Vector3(m_objSelectBubble.transform.position.x,
															m_objSelectBubble.transform.position.y,
															m_objSelectBubble.transform.position.z - 2f);
		ChangePos = m_objChangeBubble.transform.position;
		m_objChangeBubble.transform.position = new Vector3(m_objChangeBubble.transform.position.x,
															m_objChangeBubble.transform.position.y,
															m_objChangeBubble.transform.position.z - 2f);
		tk2dAnimatedSprite selectBubbleAni = m_objSelectBubble.GetComponent<tk2dAnimatedSprite>();
		selectBubbleAni.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		tk2dAnimatedSprite targetBubbleAni = m_objChangeBubble.GetComponent<tk2dAnimatedSprite>();
		targetBubbleAni.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// The pivot is the midpoint of the two start positions, so a half turn carries each sprite
		// onto the other's position.
		pivot = new Vector3((SelectPos.x + ChangePos.x) / 2.0f,
								(SelectPos.y + ChangePos.y) / 2.0f,
								(SelectPos.z));
		
		//오브젝트의 버블이 변경되면 이후 버스팅 체크에서 이전 버블 체크버블을 참조하지 않도록 새로 갱신.
		m_fMousePos.x = i;
		m_fMousePos.y = j;
		
		
		// Outside the tutorial, the first swap of a drag starts the gauge delay; the tutorial path
		// does not start it.
		if(CMDefineData.OPT_Game_tuto == "Y" &&
			UIManager.instance.m_nSelectMissionNum == 1 &&
			UIManager.instance.m_nSelectQuestNum == 1 &&
			m_nTutoStep < 22)
		{
		}
		else if(m_bFirstDelayTime == false)
		{
			m_bFirstDelayTime = true;
			m_bStartDelay = true;
		}
		
		// Marks that the drag made a swap, so release runs the burst check.
		m_bFirstChangeBubble = true;
	}
	
	/// <summary>
	/// True when (i, y) is the held bubble's current cell or one of its eight neighbours, diagonals
	/// included. The current cell comes from the held sprite's name, which ClashBubble2 updates on
	/// each swap; for "2,3" it accepts columns 1 to 3 and rows 2 to 4.
	/// </summary>
	bool isChangeBubble(int i,int y)
	{
		string[] objectName = m_objSelectBubble.name.Trim().Split(',');
		
		int x = int.Parse( objectName[0] );
		int j = int.Parse( objectName[1] );
		
		if((x + 1 == i) || (x - 1 == i) || (x == i))
		{
			if((j + 1 == y) || (j - 1 == y) || (j == y))
			{
				return true;
			}
		}
		
		return false;
	}
	/// <summary>
	/// 마우스 뗀 시점에서 변경된 객체의 회전 멈춤.
	/// 변경된 오브젝트의 값을 원상복귀 & 위치값 변경.
	/// </summary>
	void StopRotateBubble()
	{
		// Ends a swap in flight: each sprite jumps to the other's start position with rotation
		// cleared, the held sprite returns to half opacity and the other to full. Does nothing
		// when no swap is running.
		if(m_bMoving == true)
		{
			m_bMoving = false;
			m_fAngle = 0.0f;
			m_bRotate = false;
			
			m_bMoving = false;
			m_objSelectBubble.transform.position = ChangePos;
			m_objSelectBubble.transform.rotation = new Quaternion(0,0,0,0);
			
			m_objChangeBubble.transform.position = SelectPos;
			m_objChangeBubble.transform.rotation = new Quaternion(0,0,0,0);
			
			tk2dAnimatedSprite oldObjBubbleAni = m_objSelectBubble.GetComponent<tk2dAnimatedSprite>();
			oldObjBubbleAni.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
			tk2dAnimatedSprite targetBubbleAni = m_objChangeBubble.GetComponent<tk2dAnimatedSprite>();
			targetBubbleAni.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
	}
	
	/// <summary>
	/// Puts the held bubble down: finishes any swap, stops the drag, parks the dummy, restores full
	/// opacity and lets DropBubble2 write the value back. Ignored before any bubble has been
	/// picked.
	/// </summary>
	public void BubbleDrop()
	{
		if(m_objSelectBubble == null)
			return;
		
		StopRotateBubble();
		
		m_bClickDown = false;
		
		DummyOBJ.transform.position = stBubbleEX[0].BubbleBaseImg.transform.position;
		
		tk2dAnimatedSprite oldObjBubbleAni = m_objSelectBubble.GetComponent<tk2dAnimatedSprite>();
		oldObjBubbleAni.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		DropBubble2();
	}
	
	/// <summary>
	/// Gives every board sprite the same opacity.
	/// </summary>
	public void BubbleAlpha(float alpha)
	{
		for(int j = 0; j < mUseBubbleBox.Count; j++)
		{
			mUseBubbleBox[j].color = new Color(1.0f,
											1.0f,
											1.0f,
											alpha);
		}
	}
	
	/// <summary>
	/// Rebuilds both bubble lists from comma-separated attribute numbers and starts the board with
	/// Init. Each number adds every stBubbleEX entry with that attribute, in the order listed, so
	/// with allBubble "3,1" index 0 of m_AllBubbleList is the entry with attribute 3.
	/// </summary>
	public void Show(string usebubble, string allBubble)
	{
		mDungeonUseBubble.RemoveRange(0,mDungeonUseBubble.Count);
		m_AllBubbleList.RemoveRange(0,m_AllBubbleList.Count);
		
		string[] sAllBubble = allBubble.Split(',');

		for(int i = 0; i < sAllBubble.Length; i++)
		{
			int number = int.Parse(sAllBubble[i]);
			
			for(int j = 0; j < stBubbleEX.Length; j++)
			{
				if( stBubbleEX[j].mAttribute == number )
				{
					m_AllBubbleList.Add(stBubbleEX[j]);
				}
			}
		}
		
		string[] sBubble = usebubble.Split(',');

		for(int i = 0; i < sBubble.Length; i++)
		{
			int number = int.Parse(sBubble[i]);
			
			for(int j=0; j < stBubbleEX.Length; j++)
			{
				if( stBubbleEX[j].mAttribute == number )
				{
					mDungeonUseBubble.Add(stBubbleEX[j]);
				}
			}
		}
		
		Init();
	}
	

	public void Hide()
	{
		
	}
	
	
	/// <summary>
	/// 보유 퍼즐 리스트 버스팅.
	/// </summary>
	bool BurstBubble()
	{
		// Bursts the oldest group in LinkBubble and removes it; false when none is left, which
		// Update takes as the end of the burst round.
		if(LinkBubble.Count == 0)
			return false;
		
		//저장되어있는 타겟 리스트에서 첫번째 리스트 선택.
		ArrayList Pieces = (ArrayList)LinkBubble[0];
		//첫번째 리스트 선택하고나서 버블 터트리기 이벤트 발생.
		BurstBubbleOneCombo(Pieces);
		//터지 버블의 목록을 삭제-> 후 인덱스0번의 리스트는 다음 배열.
		LinkBubble.RemoveAt(0);
		
		return true;
	}
	
	/// <summary>
	/// Bursts one group: each cell's sprite is taken out of mUseBubbleBox and told to burst, and
	/// the cell becomes empty. The attribute comes from the group's last cell, and the death
	/// position and column from the last sprite found; the highest special level among the sprites
	/// is kept. If that last cell held a bubble, the result is recorded for the refill and sent to
	/// mg_dungeon.
	/// </summary>
	void BurstBubbleOneCombo(ArrayList arr)
	{
		int nAtt = 0;
		Vector3 DeathPosition = new Vector3(0,0,0);
		int nIndexI = -1;
		int nIndexJ = -1;
		int nIndexOne = -1;
		
		int SBubbleLevel = 0;
		for(int i = 0; i < arr.Count; i++)//배열로 담은 버블의 위치 정보를 받아서 붙은 애들만큼 이하 작업 수행.
		{
			string[] objectName = arr[i].ToString().Split(',');
				
			nIndexI = int.Parse( objectName[0] );
			nIndexJ = int.Parse( objectName[1] );

			nAtt = nMap[nIndexI][nIndexJ];
			
			tk2dAnimatedSprite target = null;
			for(int k = 0; k < mUseBubbleBox.Count; k++)
			{
				if(mUseBubbleBox[k].gameObject.name == arr[i].ToString())
				{
					target = mUseBubbleBox[k];
					// The sprite leaves the list here; what happens to it next is up to
					// ball_controller.Burst.
					mUseBubbleBox.RemoveAt(k);
					break;
				}
			}
			
			if(target != null)
			{
				DeathPosition = target.transform.position;
				
				ball_controller nowBallController = target.GetComponent<ball_controller>();
				nowBallController.Burst();

				nIndexOne = nIndexI;
				if(SBubbleLevel < nowBallController.m_nSpecialLevel)
				{
					SBubbleLevel = nowBallController.m_nSpecialLevel;
				}
			}
			
			nMap[nIndexI][nIndexJ] = Map_ResetValue;
		}
		
		// nAtt is -1 only if the last cell was already empty.
		if(nAtt > -1)
		{
			ComboResult lastResult = new ComboResult();
			lastResult.mAttribute = ((st_Bubble)m_AllBubbleList[nAtt]).mAttribute;
			lastResult.mBubbleCount = arr.Count;
			m_BubbleBustAttCountList.Add(lastResult);
			
			mg_dungeon.instance.BubbleBurst( lastResult, DeathPosition, nIndexOne, SBubbleLevel );
		}
	}
	
	//버블이 비어있는 상태가 있는지 체크해서 버블을 새로 생성하는게 낳을지 체크해서 낳은 경우는 true
	bool PossibleRefill()
	{
		// True if any cell is empty.
		for(int i = 0; i < mapCountY; i++)
		{
			for(int j = 0; j < mapCountX; j++)
			{
				if(nMap[j][i] == Map_ResetValue)
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// True if any bubble in mDungeonUseBubble has the given attribute.
	/// </summary>
	bool FindUseAtt(int nAtt)
	{
		for(int i = 0; i < mDungeonUseBubble.Count; i++)
		{
			if( ((st_Bubble)mDungeonUseBubble[i]).mAttribute == nAtt )
			{
				
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Collapses the columns after a burst and queues new bubbles above the board. Every move and
	/// spawn is added to m_listRefillBubbleName and BubbleUpPos for StartRefill, which starts once
	/// everything is queued.
	/// </summary>
	void ArrangeBubbleBox()
	{
		m_bRefillStart = false;
		
		m_listRefillBubbleName.Clear();
		BubbleUpPos.Clear();
		
		// Rows are handled from the second lowest upward, row mapCountY - 1 being lowest on
		// screen, so lower bubbles settle before those above look for space. A column reading A,
		// B, empty, C, empty from the top ends as empty, empty, A, B, C.
		for(int j = mapCountY - 2 ; j >= 0 ; j--)
		{
			for(int i = 0 ; i < mapCountX ; i++)
			{
				MoveRefillBubble(i, j);
			}
		}
		
		// Totals the burst bubbles per slot mAttribute - 1. The slot with the largest total is
		// left out of the refill candidates: the first slot on a tie, and slot 0 if nothing burst.
		int[] attCountArr = new int[6];
		
		for(int i = 0; i < attCountArr.Length; i++)
		{
			for(int j = 0; j < m_BubbleBustAttCountList.Count; j++)
			{
				if(m_BubbleBustAttCountList[j].mAttribute - 1 == i)
				{
					attCountArr[i] += m_BubbleBustAttCountList[j].mBubbleCount;
				}
			}
		}
		
		int maxAttNum = -1;
		int maxAttCount = -1;
		
		for(int i = 0; i < attCountArr.Length; i++)
		{
			if(attCountArr[i] > maxAttCount)
			{
				maxAttCount = attCountArr[i];
				maxAttNum = i;
			}
		}
		
		List<int> attNumList = new List<int>();
		for(int i = 0; i < 6; i++)
		{
			if(i != maxAttNum)
			{
				attNumList.Add(i);
			}
		}
		
		List<int> enableAttNumList = new List<int>();
		
		// Of the remaining indices 0 to 5, only those whose m_AllBubbleList entry has an attribute
		// in mDungeonUseBubble may be spawned; every listed index must exist in m_AllBubbleList.
		for(int i = 0; i < attNumList.Count; i++)
		{
			bool isEnable = false;
			
			isEnable = FindUseAtt(((st_Bubble)m_AllBubbleList[attNumList[i]]).mAttribute);
			
			if(isEnable)
			{
				enableAttNumList.Add(attNumList[i]);
			}
		}
		
		for(int i = 0 ; i < mapCountX; i++)
		{
			// After the collapse all blanks are at the top, so a column with k blanks fills rows k
			// - 1 up to 0.
			int MapCountY = BlankMapCount_Y(i);
			for(int j = 0 ; j < MapCountY ; j++)
			{
				int nRand = 0;
				if(CMDefineData.OPT_Game_tuto == "Y" &&
					UIManager.instance.m_nSelectMissionNum == 1 &&
					UIManager.instance.m_nSelectQuestNum == 1 && 
					m_nTutoStep < 22)
				{
					// Tutorial steps 3, 5 and 10 take scripted values; other tutorial steps draw
					// from the first five candidates, which needs at least five.
					if(m_nTutoStep == 3)
					{
						nMap[i][MapCountY - 1 - j] = GetTutoStep3();
					}
					else if(m_nTutoStep == 5)
					{
						nMap[i][MapCountY - 1 - j] = GetTutoStep5();
					}
					else if(m_nTutoStep == 10)
					{
						nMap[i][MapCountY - 1 - j] = GetTutoStep10();
					}
					else
					{
						nRand = Random.Range(0,5);
						nMap[i][MapCountY - 1 - j] = enableAttNumList[nRand];
					}
				}
				else
				{
					nRand = Random.Range(0,enableAttNumList.Count);
					nMap[i][MapCountY - 1 - j] = enableAttNumList[nRand];
				}
				
				// New sprites start above the board at GetMapUPPosition: the one for the lowest
				// blank is closest, and each next one a gap higher.
				tk2dAnimatedSprite n_Buble = (tk2dAnimatedSprite)Instantiate(((st_Bubble)m_AllBubbleList[nMap[i][MapCountY - 1 - j]]).BubbleBaseImg,
												   							GetMapUPPosition(i,j),
												   							Quaternion.identity);
				
				string sName = string.Format("{0},{1}", i, MapCountY - 1 - j);
				n_Buble.gameObject.name = sName;
				mUseBubbleBox.Add(n_Buble);
				m_listRefillBubbleName.Add(sName);
				BubbleUpPos.Add(n_Buble.transform.position);
			}
		}
		m_BubbleBustAttCountList.Clear();
		// The slide starts only after all spawns are queued, and the speed factor is reset.
		m_bRefillStart = true;
		m_fAccel = m_fStartAccel;
	}
	
	//규칙성이 없이 행,열에 맞추어서 움직일 수가 없다. 때문에 규칙에 맞춰서 뭍는 경우는 이동 규칙에 맞 따라 줘야하며
	//규칙에 맞지 않는 경우는 이동에 맞게 인덱스를 변경 해 줌으로스 체크 불가.
	void MoveRefillBubble(int tx, int ty)
	{
		// Moves the bubble at (tx, ty) into the lowest empty cell below it in the column,
		// searching from the bottom up, updating nMap and renaming its sprite; the sprite and its
		// current position are queued for StartRefill. When (tx, ty) is itself empty, two empties
		// trade places and no sprite matches.
		for(int i = mapCountY - 1; i > ty ; i--)
		{
			if(nMap[tx][i] == Map_ResetValue)
			{
				nMap[tx][i] = nMap[tx][ty];
				nMap[tx][ty] = Map_ResetValue;

				for(int j = 0 ; j < mUseBubbleBox.Count ; j++)
				{
					if(mUseBubbleBox[j].gameObject.name == string.Format("{0},{1}", tx, ty))
					{
						string sName = string.Format("{0},{1}", tx, i);
						mUseBubbleBox[j].gameObject.name = sName;
						m_listRefillBubbleName.Add(sName);
						BubbleUpPos.Add(mUseBubbleBox[j].transform.position);
						break;
					}
				}
				
				break;
			}
		}
	}
	
	/// <summary>
	/// Number of empty cells in column tx.
	/// </summary>
	int BlankMapCount_Y(int tx)
	{
		int nKey = 0;
		
		for(int i = 0 ; i < mapCountY ; i++)
		{
			if(nMap[tx][i] == Map_ResetValue)
			{
				nKey++;
			}
		}
		
		return nKey;
	}
	
	/// <summary>
	/// Refill spawn point: row iy is one gap plus 100 plus iy gaps above mapStartPosY, with no
	/// odd-column shift and z 0; StartRefill later snaps each sprite to its real cell, z included.
	/// </summary>
	public Vector3 GetMapUPPosition(int ix, int iy)//보드판 하나 하나의 좌표값을 구하기 위한 함수.
	{
		//기본적으로 6*7 대각선맵 일 경우, map[0][0]에 대해서 map[1][0]은 y에 위치값에 BubbleGap_y/2만큼 내려옴.
		//x의 위치값은 BubbleGap_x * 1
		return new Vector3(mapStartPosX + (ix * BubbleGap_x),
							mapStartPosY + BubbleGap_y + (iy * BubbleGap_y) + 100f,
							0.0f);
	}
	
	/// <summary>
	/// Fills the scripted refill sequences. Each Get call hands out the next value, so a list needs
	/// at least as many entries as bubbles spawned during its step.
	/// </summary>
	void SetTutoPuzzle()
	{
		TutoStep3.Clear();
		TutoStep3.Add(2);
		TutoStep3.Add(0);
		TutoStep3.Add(1);
		
		TutoStep5.Clear();
		TutoStep5.Add(2);
		TutoStep5.Add(0);
		TutoStep5.Add(3);
		TutoStep5.Add(0);
		
		TutoStep5.Add(2);
		TutoStep5.Add(0);
		
		TutoStep5.Add(2);
		TutoStep5.Add(0);
		
		TutoStep5.Add(3);
		TutoStep5.Add(5);
		TutoStep5.Add(0);
		
		TutoStep5.Add(5);
		
		TutoStep5.Add(2);
		
		TutoStep5.Add(5);
		
		TutoStep5.Add(1);
		TutoStep5.Add(0);
		
		TutoStep5.Add(1);
		
		TutoStep5.Add(0);
		
		TutoStep10.Clear();
		TutoStep10.Add(0);
		TutoStep10.Add(1);
		TutoStep10.Add(2);
		TutoStep10.Add(3);
		TutoStep10.Add(0);
		TutoStep10.Add(0);
		TutoStep10.Add(1);
		TutoStep10.Add(2);
		TutoStep10.Add(3);
		TutoStep10.Add(1);
		TutoStep10.Add(2);
		TutoStep10.Add(3);
		TutoStep10.Add(1);
		TutoStep10.Add(2);
		TutoStep10.Add(3);
		TutoStep10.Add(1);
		TutoStep10.Add(2);
		TutoStep10.Add(3);
	}
	
	/// <summary>
	/// Returns the next scripted value and advances; Init rewinds the index.
	/// </summary>
	int GetTutoStep3()
	{
		int nAtt = TutoStep3[m_nTutoStep3Index];
		m_nTutoStep3Index++;
		return nAtt;
	}
	
	int GetTutoStep5()
	{
		int nAtt = TutoStep5[m_nTutoStep5Index];
		m_nTutoStep5Index++;
		return nAtt;
	}
	
	int GetTutoStep10()
	{
		Debug.Log(m_nTutoStep10Index);
		int nAtt = TutoStep10[m_nTutoStep10Index];
		m_nTutoStep10Index++;
		return nAtt;
	}
	
	/// <summary>
	/// Fills every cell with a random index below mDungeonUseBubble.Count and builds the falling
	/// sprites.
	/// </summary>
	void Create_Map()
	{
		for(int i = 0 ; i < mapCountY ; i++)
		{
			for(int j = 0 ; j < mapCountX ; j++)
			{
				int nRand = Random.Range(0,mDungeonUseBubble.Count);
				
				nMap[j][i] = nRand;
			}
		}
		
		//재구성한 버블맵 설정 반영.
		CreateBubble_all();
	}
	
	/// <summary>
	/// Builds the starting board and its falling sprites. The tutorial writes a fixed layout into
	/// columns 0 to 5 and rows 0 to 4, so the grid must be at least that size. Otherwise each row
	/// first leaves out one randomly chosen position of mDungeonUseBubble, so every row lacks at
	/// least one type, then fills each cell with a random remaining type converted to its index in
	/// m_AllBubbleList.
	/// </summary>
	void Create_Map_Start()
	{
		List <int> nEnableNum = new List<int>();
		
		if(CMDefineData.OPT_Game_tuto == "Y" &&
			UIManager.instance.m_nSelectMissionNum == 1 &&
			UIManager.instance.m_nSelectQuestNum == 1 &&
			m_nTutoStep < 22)
		{
			nMap[0][0] = 1;
			nMap[0][1] = 2;
			nMap[0][2] = 1;
			nMap[0][3] = 0;
			nMap[0][4] = 0;
			
			nMap[1][0] = 0;
			nMap[1][1] = 5;
			nMap[1][2] = 2;
			nMap[1][3] = 1;
			nMap[1][4] = 1;

			nMap[2][0] = 1;
			nMap[2][1] = 0;
			nMap[2][2] = 5;
			nMap[2][3] = 2;
			nMap[2][4] = 2;
			
			nMap[3][0] = 0;
			nMap[3][1] = 2;
			nMap[3][2] = 0;
			nMap[3][3] = 5;
			nMap[3][4] = 5;

			nMap[4][0] = 2;
			nMap[4][1] = 5;
			nMap[4][2] = 1;
			nMap[4][3] = 0;
			nMap[4][4] = 0;
			
			nMap[5][0] = 0;
			nMap[5][1] = 2;
			nMap[5][2] = 0;
			nMap[5][3] = 1;
			nMap[5][4] = 1;
		}
		else
		{
			for(int i=0;i<mapCountY;i++)
			{
				nEnableNum.Clear();
				for(int n = 0; n < mDungeonUseBubble.Count ; n++) 
				{
					nEnableNum.Add(n);
				}
				
				int randStaticBubble = 0;
				
				// Random.Range with int bounds excludes the upper one, so any position of
				// mDungeonUseBubble may be left out.
				randStaticBubble = Random.Range(0, mDungeonUseBubble.Count);
				
				//체크되지 않은 버블을 리스트에서 제외.
				for(int n = 0; n < nEnableNum.Count ; n++)
				{
					if(nEnableNum[n] == randStaticBubble)
					{
						nEnableNum.RemoveAt(n);
						break;
					}
				}
				
				for(int j=0;j<mapCountX;j++)
				{
					int nRand = Random.Range(0,nEnableNum.Count);
					
					for(int s=0;s<m_AllBubbleList.Count;s++)
					{
						// Converts a use-list entry into the index nMap stores; the last
						// m_AllBubbleList entry with the same attribute wins.
						if(((st_Bubble)mDungeonUseBubble[nEnableNum[nRand]]).mAttribute == ((st_Bubble)m_AllBubbleList[s]).mAttribute)
						{
							nMap[j][i] = s;
						}
					}
					
				}
			}
		}
		
		//보드판 버블을 갱신.
		CreateBubble_all();
	}
	
	/// <summary>
	/// Re-rolls one cell from the use list and slides a new sprite into it from one gap above.
	/// </summary>
	void Create_MapOnce(int ix, int iy)
	{
		int nRand = Random.Range(0,mDungeonUseBubble.Count);
		
		nMap[ix][iy] = nRand;
		
		//재구성한 버블 맵 설정 반영.
		CreateBubble_Once(ix,iy);
	}
	
	/// <summary>
	/// Creates one sprite per cell in row order at its drop height, m_fDropPos above its cell, and
	/// records each landing height in BubbleDropPosList at the same index; m_bStartDropBubble then
	/// makes Update run StartDropBubble.
	/// </summary>
	void CreateBubble_all()//mapCountX,mapCountY 개 만큼 실제 화면에 뿌려줄 버블을 생성하고 좌표값을 설정해줌.
	{
		ResetFirstBubbleDrop();
		for(int i=0;i<mapCountY;i++)
		{
			for(int j=0;j<mapCountX;j++)
			{
				tk2dAnimatedSprite n_Buble = (tk2dAnimatedSprite)Instantiate(((st_Bubble)m_AllBubbleList[nMap[j][i]]).BubbleBaseImg);
				
				n_Buble.gameObject.name = j + "," + i;
				n_Buble.transform.position = GetDropPosition(j,i);
				// The landing height is the cell's own y: the drop position minus m_fDropPos.
				BubbleDropPosList.Add(n_Buble.transform.position.y - m_fDropPos);
				
				//버블 영역에 생성된 버블을 추가.
			    mUseBubbleBox.Add(n_Buble);
			}
		}
		
		m_bStartDropBubble = true;
	}
	
	/// <summary>
	/// Creates the sprite one gap above the cell and tweens it down over BubbleMoveTime; its prefab
	/// is looked up in mDungeonUseBubble.
	/// </summary>
	void CreateBubble_Once(int ix, int iy)
	{
		Vector3 ItemPos = GetMapPosition(ix, iy);
		tk2dAnimatedSprite n_Buble = (tk2dAnimatedSprite)Instantiate(((st_Bubble)mDungeonUseBubble[nMap[ix][iy]]).BubbleBaseImg,
												   					new Vector3(ItemPos.x,
																				ItemPos.y + BubbleGap_y,
																				ItemPos.z),
												   					Quaternion.identity);
		//오브젝트의 이름은 임의로 설정. 표시하는 방법을 못 찾았음. 텍스트로 하면 overpass draw call이 발생.
		n_Buble.gameObject.name = ix + "," + iy;
		mUseBubbleBox.Add(n_Buble);
		iTween.MoveTo(n_Buble.gameObject,ItemPos,BubbleMoveTime);
	}
	
	/// <summary>
	/// Position of cell (ix, iy): columns step right by BubbleGap_x, rows step down by BubbleGap_y,
	/// odd columns sit OddRowGap lower, and z is 80. With start (0, 0), gaps of 100 and OddRowGap
	/// 50, cell (1, 2) is at (100, -250, 80).
	/// </summary>
	public Vector3 GetMapPosition(int ix, int iy)//보드판 하나 하나의 좌표값을 구하기 위한 함수.
	{
		//기본적으로 6*7 대각선맵 일 경우, map[0][0]에 대해서 map[1][0]은 y에 위치값에 BubbleGap_y/2만큼 내려옴.
		//x의 위치값은 BubbleGap_x * 1
		if(ix % 2 > 0)
		{
			return new Vector3(mapStartPosX + (ix * BubbleGap_x),
								mapStartPosY - OddRowGap - (iy * BubbleGap_y),
								80);
		}
		
		return new Vector3(mapStartPosX + (ix * BubbleGap_x),
							mapStartPosY - (iy * BubbleGap_y),
							80);
	}
	
	/// <summary>
	/// Same as GetMapPosition, raised by m_fDropPos.
	/// </summary>
	public Vector3 GetDropPosition(int ix, int iy)//보드판 하나 하나의 좌표값을 구하기 위한 함수.
	{
		//기본적으로 6*7 대각선맵 일 경우, map[0][0]에 대해서 map[1][0]은 y에 위치값에 BubbleGap_y/2만큼 내려옴.
		//x의 위치값은 BubbleGap_x * 1
		if(ix % 2 > 0)
		{
			return new Vector3(mapStartPosX + (ix * BubbleGap_x),
								mapStartPosY - OddRowGap - (iy * BubbleGap_y) + m_fDropPos,
								80);
		}
		
		return new Vector3(mapStartPosX + (ix * BubbleGap_x),
							mapStartPosY - (iy * BubbleGap_y) + m_fDropPos,
							80);
	}
	
	/// <summary>
	/// Destroys every board sprite and empties the list.
	/// </summary>
	public void ResetPuzzle()
	{
		if(mUseBubbleBox.Count > 0)//보드판 갯수만큼 생성된 객체들을 index정보에 따라 제거 후 리스트 삭제.
		{
			for(int j = 0 ; j < mUseBubbleBox.Count ; j++)
			{
				Destroy(mUseBubbleBox[j].gameObject);
			}
			
			mUseBubbleBox.RemoveRange(0,mUseBubbleBox.Count);
		}
	}
	
	/// <summary>
	/// Selects the busting bubble. 오브젝트에 붙은 애들을 체크한 보상을 갱신시킴
	/// 이후 보상을 실행할 때 UI가 포함되어있는지 추가 필요.
	/// </summary>
	void CheckBoomMap()
	{
		// Tests every cell as the centre of a horizontal and a vertical run of three, adds each
		// run found to LinkBubble through SaveBurst, then merges groups that share cells. Longer
		// runs appear as several overlapping triples that end up in one group.
		for(int j = 0;j<mapCountY;j++)
		{
			for(int i = 0;i<mapCountX;i++)
			{
				ArrayList temp1 = CheckLine_Horizontal(i,j);//해당 버블의 수평 좌표를 확인하여 저장.
				if(temp1 != null)
				{
					SaveBurst(temp1);//배열에 터트릴 리스트를 저장 후 필요 시 처리.
				}
				ArrayList temp2 = CheckLine_Vertical(i,j);//해당 버블의 수직 좌표를 확인하여 저장.
				if(temp2 != null)
				{
					SaveBurst(temp2);//배열에 터트릴 리스트를 저장 후 필요 시 처리.
				}
			}
		}
		
		CheckComboOverlap();//저장된 배열의 중복등을 체크.
	}
	
	/// <summary>
	/// 저장되어있는 터질 리스트에 중복되는 값을 체크하고
	/// 그 후 터지는 버블의 아이템 변환하고 지워지는 버블의 리스트를 컨테이너에 담음.
	/// 후 컨테이너의 처리.
	/// </summary>
	void SaveBurst(ArrayList arr)
	{
		// Adds a run as a new group and counts a combo, or merges it into the first group it
		// shares a cell with. The runs (1,0),(2,0),(3,0) and (2,0),(3,0),(4,0) become one group of
		// four.
		int nOverlapKey = CheckOverlap(arr);
		if(nOverlapKey == -1)//중복된 터질 버블리스트가 아닌경우
		{
			LinkBubble.Add(arr);
			PlusCombo();
		}
		else//중복된 버블리스트 체크 후 (이하 숫자 2,0 의 값이 동일한 값이 들어있고 숫자 4,0 값이 추가 된경우)
		{
			SaveOverlap(arr, nOverlapKey);
		}
	}
	
	//중복되는 위치. 체크. 중복되는 값을 가진 배열인덱스를 리턴
	int CheckOverlap(ArrayList arr)
	{
		// Index of the first group holding any cell of arr, or -1; cells are compared as "x,y"
		// strings by value.
		if(LinkBubble.Count == 0)
		{
			return -1;
		}
		
		for(int i = 0 ; i < arr.Count ; i++)//저장되어있는 배열 갯수 체크.
		{
			for(int j = 0 ; j < LinkBubble.Count ; j++)//이전에 값이 있는 배열 갯수 체크.
			{
				ArrayList checkLinkBubble = (ArrayList)LinkBubble[j];
				for(int n = 0 ; n < checkLinkBubble.Count ; n++)
				{
					if((string)arr[i] == (string)checkLinkBubble[n])//값이 같은 인덱스 리턴.
					{
						return j;
					}
				}
			}
		}
		
		return -1;
	}
	
	//저장하는 리스트의 값이 중복되는 경우 중복되는 배열을 체크하여
	//지워질 것 까지 체크바라고 지워질 애들 체크
	void SaveOverlap(ArrayList arr, int index)
	{
		// Appends the cells of arr that the group at index lacks, so the group holds no
		// duplicates.
		ArrayList checkLinkBubble = (ArrayList)LinkBubble[index];
		
		for(int i = 0 ; i < arr.Count;  i++)
		{
			bool isCheck = true;
			
			for(int j = 0 ; j < checkLinkBubble.Count ; j++)
			{
				if((string)arr[i] == (string)checkLinkBubble[j])//다른 인덱스의 중복되는 값 체크
				{
					isCheck = false;
				}
			}
			
			if(isCheck)// 다른 인덱스의 목록에 없는경우 터트리기 체크 리스트 추가.
			{
				checkLinkBubble.Add(arr[i]);
			}
		}
		
		LinkBubble[index] = checkLinkBubble;
	}
	
	/// <summary>
	/// 	연결된 버블타입을 증가/초기화.
	/// </summary>
	void ResetCombo()
	{
		nCombo = 0;
	}
	
	void PlusCombo()
	{
		// Counts only groups added as new, not runs merged into an existing group.
		nCombo ++;
	}
	
	//LinkBubble의 요소가 1이상 인 경우 1번 요소를 0번과 비교하고
	//요소가 2 이상인 경우 2번 요소를 0과 비교하는 식으로 수행.
	void CheckComboOverlap()
	{
		// Merges groups that became linked only after SaveBurst ran: when a later group shares a
		// cell with group i, it is merged into i and removed, because the grown group may now
		// touch groups already passed.
		if(LinkBubble.Count == 0)
		{
			return;
		}
		
		for(int i = 0 ; i < LinkBubble.Count - 1 ; i++)
		{
			ArrayList CheckTarget = (ArrayList)LinkBubble[i];
			for(int j = i + 1 ; j < LinkBubble.Count ;j++)
			{
				ArrayList Compare = (ArrayList)LinkBubble[j];
				for(int n = 0 ; n < Compare.Count ; n++)
				{
					if(CheckTarget.IndexOf(Compare[n]) >= 0)//터트려진 오브젝트의 인덱스 값을 비교해서 0이상이면. 저장.
					{
						SaveOverlap(Compare, i);
						LinkBubble.RemoveAt(j);
						// Setting j to i lets the loop's j++ resume the scan at i + 1.
						j = i;
						break;
					}
				}
			}
		}
	}
	

	/// <summary>
	/// Checks the line horizontal. 오브젝트에 붙어 있는 수평 오브젝트를 체크.
	/// </summary>
	/// <returns>
	/// The line horizontal.
	/// </returns>
	ArrayList CheckLine_Horizontal(int tX, int tY)
	{
		// Returns the cell and both horizontal neighbours when both match it, else null, so edge
		// columns never qualify as a centre. Values are compared modulo 6, so 7 matches 1, while
		// an empty cell (-1 % 6 is -1 in C#) matches only another empty cell.
		bool Rflag = false;
		bool Lflag = false;
		ArrayList Pieces = new ArrayList();
		Pieces.Add( (tX + "," + tY).ToString() );
		if(tX+1 < mapCountX)
		{
			int a = nMap[tX][tY] % 6;
			int b = nMap[tX+1][tY] % 6;
			if(a == b)
			{
				Lflag = true;
				Pieces.Add( (tX+1 + "," + tY).ToString() );
			}
		}
		if(tX-1 >= 0)
		{
			int a = nMap[tX][tY] % 6;
			int b = nMap[tX-1][tY] % 6;
			if(a == b)
			{
				Rflag = true;
				Pieces.Add( (tX-1 + "," + tY).ToString() );
			}
		}
		if(Rflag && Lflag)
		{
			//성공시엔 값 보고
			return Pieces;
		}
		return null;
	}
	
	/// <summary>
	/// Checks the line vertical. 오브젝트에 붙어 있는 수직 오브젝트를 체크.
	/// </summary>
	/// <returns>
	/// The line vertical.
	/// </returns>
	ArrayList CheckLine_Vertical(int tX, int tY)
	{
		// Same test along the column, using the neighbours above and below.
		bool flagU = false;
		bool flagD = false;
		ArrayList Pieces = new ArrayList();
		Pieces.Add( (tX + "," + tY).ToString() );
		if(tY-1 >= 0)
		{
			int a = nMap[tX][tY] % 6;
			int b = nMap[tX][tY-1] % 6;
			if(a == b)
			{
				flagU = true;
				Pieces.Add( (tX + "," + (tY-1)).ToString() );
			}
		}
		if(tY+1 < mapCountY)
		{
			int a = nMap[tX][tY] % 6;
			int b = nMap[tX][tY+1] % 6;
			if(a == b)
			{
				flagD = true;
				Pieces.Add( (tX + "," + (tY+1)).ToString() );
			}
		}
		if(flagU && flagD)
		{
			//성공시엔 값 보고
			return Pieces;
		}
		return null;
	}
	
	/// <summary>
	/// 현재 터치한 객체 저장.
	/// </summary>
	public void SelectBubble(GameObject obj)
	{
		//GUI에서 클릭중인 오브젝트가 표시되는데 사용하는 string 값을 바탕으로 인덱스 값을 획득.
		string[] objectName = obj.name.Split(',');
			
		// Lifts the bubble: its value goes to nSelectBubbleNum, and its cell reads -1 until
		// DropBubble2 or a tutorial reset writes it back.
		int x = int.Parse( objectName[0] );
		int y = int.Parse( objectName[1] );
		
		nSelectBubbleNum = nMap[x][y];
		nMap[x][y] = -1;
		m_objSelectBubble = obj;
	}
	
	/// <summary>
	/// 선택한 버블과 이동시키는 버블을 체크
	/// 선택한 버블과 이동시키는 버블의 이동 이벤트 발생.
	/// </summary>
	/// <param name='fPos'>
	/// 마우스 위치값 vector2.
	/// </param>
	/// <param name='i'>
	/// x축 들어오는 마우스 값을 가지고 있음.
	/// </param>
	/// <param name='y'>
	/// y축 들어오는 마우스 값을 가지고 있음.
	/// </param>
	public void ClashBubble2(Vector2 fPos,int i,int y)
	{
		// Performs one swap step: the value at target (i, y) moves into the held bubble's previous
		// cell fPos, the target becomes -1 as the held bubble's new place, and the two sprites
		// swap names so each name still matches its cell.
		int Keyi = (int)fPos.x;
		int Keyj = (int)fPos.y;
		
		int n = i;
		int m = y;
		
		nMap[Keyi][Keyj] = nMap[n][m];

		nMap[n][m] = -1;
		
		//버블에게 이동할 버블을 알려주고 서로 버블이 이동하는 방식.
		string changeObjectname = i.ToString()+","+y.ToString();
		
		// The target sprite is found by name before the names change.
		m_objChangeBubble = GameObject.Find(changeObjectname);

		//상대방의 이름과 내 이름 바꿔주기
		string oldName = m_objSelectBubble.name;
		m_objSelectBubble.name = m_objChangeBubble.name;
		m_objChangeBubble.name = oldName;
		
		SoundManager.instance.PlaySound("bubble_move", false);
	}
	
	/// <summary>
	/// Moves the collider's bubble into the first empty cell in row order, updating its nMap value
	/// and name and tweening it there over BubbleMoveTime; does nothing when no cell is empty.
	/// </summary>
	public void ClashBubble(Collider col) //BubbleDrop.prefab에서 사용.
	{
		//버블을 비교해서 빈곳을 찾아 그 좌표로 버블을 이동.
		string sIndex = NowBlankMapIndex();
		
		if(sIndex == string.Empty)
			return;
		
		if(sIndex.IndexOf(",") < 0)
			return;
		
		string[] blank = sIndex.Split(',');
		
		int nIndexI = int.Parse( blank[0] );
		int nIndexJ = int.Parse( blank[1] );
		
		string[] objectName = col.gameObject.name.Trim().Split(',');
		
		int x = int.Parse( objectName[0] );
		int y = int.Parse( objectName[1] );
		
		nMap[nIndexI][nIndexJ] = nMap[x][y];
		
		nMap[x][y] = -1;
		
		col.gameObject.name = sIndex;
		
		iTween.MoveTo(col.gameObject,
						GetMapPosition(nIndexI,nIndexJ),
						BubbleMoveTime);		
	}
	
	/// <summary>
	/// 버블을 내리기 위한 함수. 미사용 버블을 체크하기 위한 함수.
	/// 선택한 버블의 위치 변경하여 비활성화 = 비체크 상태로 되돌림.
	/// </summary>
	public void DropBubble2()
	{
		// Writes the held value into the cell named by the held sprite. If the drag made a swap,
		// the gauge is reset, old groups cleared, the board rescanned and the status set to
		// PMV_BURST; a drag without a swap just puts the bubble back. The drag and delay flags are
		// cleared either way.
		string[] objectName = m_objSelectBubble.name.Trim().Split(',');
		
		int x = int.Parse( objectName[0] );
		int y = int.Parse( objectName[1] );
		
		nMap[x][y] = nSelectBubbleNum;
		nSelectBubbleNum = -1;
		if(m_bFirstChangeBubble == true)
		{
			m_fSkillDelayTime = 0.0f;
			ClickGageBarOBJ.SetStartGage( false , m_fSkillDelayTime + m_fAddLeaderSkillDelayTime );
			BurstReset();
			CheckBoomMap();
			SetStatus(PMV_STATUS.PMV_BURST);
		}
		
		m_bFirstDelayTime = false;
		m_bFirstChangeBubble = false;
		m_bFirstChangeBubbleShow = false;
		
		m_fClickDelayTime = 0.0f;
		m_bStartDelay = false;
	}
	
	/// <summary>
	/// Places the held value into the first empty cell, renames gob to it and starts the burst
	/// check.
	/// </summary>
	public void DropBubble(GameObject gob)
	{
		string sIndex = NowBlankMapIndex();
		
		string[] blank = sIndex.Split(',');
		int nIndexI = int.Parse( blank[0] );
		int nIndexJ = int.Parse( blank[1] );
		
		gob.name = sIndex;
		
		nMap[nIndexI][nIndexJ] = nSelectBubbleNum;
		nSelectBubbleNum = -1;
		BurstReset();
		CheckBoomMap();
		SetStatus(PMV_STATUS.PMV_BURST);
	}
	
	/// <summary>
	/// 비체크 상태의 오브젝트를 찾기 위한 함수. 현재(now) 보드판의 미사용 비어있는 보드판을 찾기 위한 함수.
	/// </summary>
	/// <returns>
	/// The blank map index.
	/// </returns>
	public string NowBlankMapIndex()
	{
		// First empty cell, scanning rows top to bottom and columns left to right, as "x,y"; empty
		// string when none is found.
		for(int i = 0;i<mapCountY;i++)
		{
			for(int j = 0;j<mapCountX;j++)
			{
				if(nMap[j][i] == -1)
				{
					return (j+","+i).ToString();
				}
			}
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// 현재 퍼즐의 상태.
	/// </summary>
	public PMV_STATUS GetPMVStatus()
	{
		return PM_Status;
	}
	
	/// <summary>
	/// Clears the special effect on the bubble at (nX, nY), turns on fever mode with that bubble's
	/// attribute minus one, and saves.
	/// </summary>
	private void UseFeverBubble(int nX, int nY)
	{
		int jX = 0, jY = 0;
		for(int i = 0;i<mUseBubbleBox.Count;i++)
		{
			string[] objectName = mUseBubbleBox[i].gameObject.name.Split(',');
			jX = int.Parse( objectName[0] );
			jY = int.Parse( objectName[1] );
			
			if(nX == jX && nY == jY)
			{
				ball_controller nowBallController = mUseBubbleBox[i].GetComponent<ball_controller>();
				if(nowBallController.m_nSpecialLevel != 0)
				{
					nowBallController.m_nSpecialLevel = 0;
					nowBallController.HideSpcEffect();
				}
			}
		}
		
		mg_dungeon.instance.m_nFeverAtt = ((st_Bubble)m_AllBubbleList[nMap[nX][nY]]).mAttribute - 1;
		mg_dungeon.instance.m_bFeverMode = true;
		
		SaveGameData("ING", false);
	}
	
	public void AddSBubbleCheckList(List<SBubbleCheck> listCheck, int x, int y)
	{
		SBubbleCheck checker = new SBubbleCheck();
		checker.m_nX = x;
		checker.m_nY = y;
		listCheck.Add(checker);
	}

	/// <summary>
	/// Gives the bubble at (nX, nY) and its up to eight neighbours its value, clearing their
	/// special effects. Bounds are fixed at columns 0 to 5 and rows 0 to 4, so at corner (0, 0)
	/// only four cells change.
	/// </summary>
	public void UseSBubble(int nX, int nY)
	{
		int SearchX = 0, jY = 0;
		List<SBubbleCheck> listCheck = new List<SBubbleCheck>();
		
		AddSBubbleCheckList(listCheck, nX, nY);
		
		SearchX = nX - 1;
		if(SearchX >= 0 && SearchX <= 5)
		{
			AddSBubbleCheckList(listCheck, SearchX, nY);
			
			jY = nY - 1;
			if(jY >= 0 && jY <= 4)
			{
				AddSBubbleCheckList(listCheck, SearchX, jY);
			}
			jY = nY + 1;
			if(jY >= 0 && jY <= 4)
			{
				AddSBubbleCheckList(listCheck, SearchX, jY);
			}
		}
		
		SearchX = nX + 1;
		if(SearchX >= 0 && SearchX <= 5)
		{
			AddSBubbleCheckList(listCheck, SearchX, nY);
			
			jY = nY - 1;
			if(jY >= 0 && jY <= 4)
			{
				AddSBubbleCheckList(listCheck, SearchX, jY);
			}
			jY = nY + 1;
			if(jY >= 0 && jY <= 4)
			{
				AddSBubbleCheckList(listCheck, SearchX, jY);
			}
		}
		
		jY = nY - 1;
		if(jY >= 0 && jY <= 4)
		{
			AddSBubbleCheckList(listCheck, nX, jY);
		}
		jY = nY + 1;
		if(jY >= 0 && jY <= 4)
		{
			AddSBubbleCheckList(listCheck, nX, jY);
		}
		
		int intX = 0, intY = 0;
		for(int i = 0;i<mUseBubbleBox.Count;i++)
		{
			string[] objectName = mUseBubbleBox[i].gameObject.name.Split(',');
			intX = int.Parse( objectName[0] );
			intY = int.Parse( objectName[1] );
			
			for(int j = 0; j < listCheck.Count; j++)
			{
				if(intX == listCheck[j].m_nX && intY == listCheck[j].m_nY)
				{
					ball_controller nowBallController = mUseBubbleBox[i].GetComponent<ball_controller>();
					if(nowBallController.m_nSpecialLevel != 0)
					{
						nowBallController.m_nSpecialLevel = 0;
						nowBallController.HideSpcEffect();
					}
					
					// The centre's value is read on each write, and writing the centre itself
					// leaves it unchanged.
					nMap[intX][intY] = nMap[nX][nY];
					
					nowBallController.ChangeBubble(GetAttClipID(nMap[nX][nY]));
				}
			}
		}
	}
	
	/// <summary>
	/// Re-rolls every bubble whose value differs from the given attribute's number: special bubbles
	/// get 0 to 4 plus a matching effect, the rest get 0 to 5, so a re-rolled value can equal that
	/// number.
	/// </summary>
	public void ChangeRandomBubble(string sAtt)
	{
		int Att = GameManager.instance.GetIntAtt(sAtt);
		int jX = 0, jY = 0;
		
		for(int i = 0 ; i < mUseBubbleBox.Count ; i++)
		{
			string[] objectName = mUseBubbleBox[i].gameObject.name.Split(',');
			jX = int.Parse( objectName[0] );
			jY = int.Parse( objectName[1] );
			
			if(nMap[jX][jY] != Att)
			{
				int randBB = 0;
				ball_controller nowBallController = mUseBubbleBox[i].GetComponent<ball_controller>();
				if(nowBallController.m_nSpecialLevel != 0)
				{
					randBB = Random.Range(0, 5);
					nowBallController.SetSpcEffect(randBB);
				}
				else
				{
					randBB = Random.Range(0, 6);
				}
				
				nMap[jX][jY] = randBB;
				nowBallController.ChangeBubble(GetAttClipID(randBB));
			}
		}
	}
	
	/// <summary>
	/// Turns every bubble of SelectBB into ChangeBB, treating 6 as 5 for both. Special bubbles take
	/// the new effect, except when the result is 5, which clears the special level since values of
	/// 5 carry none.
	/// </summary>
	public void ChangeSelectBubble(int SelectBB, int ChangeBB)
	{
		int jX = 0, jY = 0;
		
		if(SelectBB == 6)
			SelectBB = 5;

		if(ChangeBB == 6)
			ChangeBB = 5;
		
		for(int i = 0 ; i < mUseBubbleBox.Count ; i++)
		{
			string[] objectName = mUseBubbleBox[i].gameObject.name.Split(',');
			jX = int.Parse( objectName[0] );
			jY = int.Parse( objectName[1] );
			
			if(nMap[jX][jY] == SelectBB)
			{
				tk2dAnimatedSprite Ball = mUseBubbleBox[i];
				ball_controller nowBallController = Ball.GetComponent<ball_controller>();
				
				if(nowBallController.m_nSpecialLevel != 0)
				{
					if(ChangeBB != 5)
					{
						nowBallController.SetSpcEffect(ChangeBB);
					}
					else
					{
						nowBallController.HideSpcEffect();
						nowBallController.m_nSpecialLevel = 0;
					}
				}

				nMap[jX][jY] = ChangeBB;
				nowBallController.ChangeBubble(GetAttClipID(ChangeBB));
			}
		}
	}
	
	/// <summary>
	/// Maps a bubble value to the clip index passed to ball_controller.ChangeBubble: 0 to 1, 1 to
	/// 3, 2 to 5, 3 to 4, 4 to 0, and any other value to 2.
	/// </summary>
	private int GetAttClipID( int nAtt )
	{
		int nID = 0;
		switch(nAtt)
		{
		case 0:
			nID = 1;
			break;
		case 1:
			nID = 3;
			break;
		case 2:
			nID = 5;
			break;
		case 3:
			nID = 4;
			break;
		case 4:
			nID = 0;
			break;
		default:
			nID = 2;
			break;
		}
		
		return nID;	
	}
	
	/// <summary>
	/// Writes nMap to the debug text mesh, one row per line.
	/// </summary>
	void Test_ShowMap()
	{
		string ColorArr = string.Empty;
		
		for(int i = 0;i<mapCountY;i++)
		{
			for(int j = 0;j<mapCountX;j++)
			{
				ColorArr += nMap[j][i];
				ColorArr += "  ,  ";
			}
			ColorArr += "\n";
		}
		
		testmap.text = ColorArr;
		testmap.Commit();
	}
	
	//퍼즐의 처리 상태 _ 버블 드랍, 버블 터지기, 아무것도 하지 않는 상태.
	public enum PMV_STATUS
	{
		/// <summary>
		/// In the shown code a drop with a swap takes READY to BURST, BURST and REFILL alternate
		/// during a cascade, WAITE follows, and PuzzleReady returns to READY.
		/// </summary>
		PMV_READY = 0,
		PMV_MOVEBUBBLE,
		PMV_BURST,
		PMV_REFILL,
		PMV_WAITE,
	}
}
