/*
 * Drives a dungeon floor from startup to exit. Once the dGD object is active, it gathers scene
 * components and loads either saved or fresh quest data. A fresh start reads every floor's map
 * grid and action records from binary files into per-floor stores; it then loads the current floor
 * scene additively and pushes the stored action state into the scene's action objects. Coroutines
 * report progress through the proc*Flg booleans, and Update polls those flags to stop finished
 * coroutines and to run battle restarts, town exits and a multi-frame save state machine. Before a
 * save or a floor change, action state flows back from the scene objects into the stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RootManagers;


[Serializable]
public class DCData : MonoBehaviour
{
	/// <summary>
	/// Object whose activation CheckDGDataObj waits for; its DGData component holds the live player
	/// and floor state that most methods here read and write.
	/// </summary>
	public GameObject dGD;
	public DGData dGData;

	public GameObject mainCamera;

	public P_Motor6 pm6;
	public Animator pAnimator;

	public GameObject effPanel;
	public EffPanel ep;

	public GameObject rndEnc;
	public RndEncControl rec;

	public GameObject bco;
	public BTLControl btlctrl;

	public GameObject parObj;
	public ParamControl parctrl;

	public GameObject iDGMNC;
	public InputDGMNControl inputDGMNC;

	public GameObject plistener;
	public PlayerListener pl;

	public GameObject SESound;
	public SEPlay se;
	public EnvSound es;

	public GameObject nTInput;
	public NTInputCheck ntic;

	public GameObject loadGuage;
	public LoadGuageControl lgctrl;

	public BattleSystem.BattleCalc dgnbc;

	private DCData mydc;
	
	private CoreSystem.SoundManager5 sounds;

	//Quest
	public int procSwitch = 1;
	public string questName = string.Empty;
	/// <summary>
	/// Number of floors in the quest, set by QuestLoad. The per-floor arrays and stores in this
	/// class have five slots, so a quest with more than five floors has no slot for the extra ones.
	/// </summary>
	public int mapCount;
	public string[] mapName = new string[] {string.Empty,string.Empty,string.Empty,string.Empty,string.Empty};

	/// <summary>
	/// MapLoad builds each grid path as streamingAssetsPath + mapPath + the floor's mapName +
	/// mapExtension, so a floor named F1 reads &lt;streamingAssetsPath&gt;/DGNMap/F1.bytes.
	/// </summary>
	public string mapPath = "/DGNMap/";
	public string mapExtension = ".bytes";

	/// <summary>
	/// Visits per floor, raised by MapSet. A value above 1 marks a revisit: the treasure and search
	/// rolls are then skipped, and ActionSet calls SetItemLoad instead.
	/// </summary>
	public int[] mapPlayCount = new int[5];
	
	/// <summary>
	/// True for a floor once its grid file has loaded; MapSet only points dGData at floors marked
	/// here.
	/// </summary>
	public bool[] mapLoadFlg = new bool[5];
	
	/// <summary>
	/// Index of the floor in play, used for qd.floors and every per-floor array. FloorMove changes
	/// it to actChange.mapNo, and SetStartPlayerInit resets it to 0.
	/// </summary>
	public int currentMapNo;
	public int nextMapNo = -1;

	//Action
	public string actionPath = "/DGNAct/";
	/// <summary>
	/// ObjSet reads each floor's action records from streamingAssetsPath + actionPath + the floor's
	/// actionFileName + this extension.
	/// </summary>
	public string actionExtension = ".bytes";
	public bool[] actionLoadFlg = new bool[5];
	
	[HideInInspector]
	public List<LNTActList> actList = new List<LNTActList>();

	/// <summary>
	/// Each per-floor action store has five elements, one per floor, with the records in the l
	/// member. AddSet replaces l with the lists read from the floor's action file, and
	/// ActionUpLoadProc writes live state back into l at head.actionOffset.
	/// </summary>
	[HideInInspector]
	public List<LNTActWarpPoint> actWarpPoint = new List<LNTActWarpPoint>{ new LNTActWarpPoint(),new LNTActWarpPoint(),new LNTActWarpPoint(),
															   new LNTActWarpPoint(),new LNTActWarpPoint()};
	[HideInInspector]
	public List<LNTActSwitch> actSwitch = new List<LNTActSwitch>();
	
	[HideInInspector]
	public List<LNTActLight> actLight = new List<LNTActLight>{ new LNTActLight(),new LNTActLight(),new LNTActLight(),
															   new LNTActLight(),new LNTActLight()};
	[HideInInspector]
	public List<LNTActEvent> actEvent = new List<LNTActEvent>{ new LNTActEvent(),new LNTActEvent(),new LNTActEvent(),
															   new LNTActEvent(),new LNTActEvent()};

	[HideInInspector]
	public List<LNTActSearch> actSearch = new List<LNTActSearch>{ new LNTActSearch(),new LNTActSearch(),new LNTActSearch(),
															   new LNTActSearch(),new LNTActSearch()};
	
	[HideInInspector]
	public List<LNTActMoveLock> actMoveLock = new List<LNTActMoveLock>(){ new LNTActMoveLock(),new LNTActMoveLock(),new LNTActMoveLock(),
															   new LNTActMoveLock(),new LNTActMoveLock()};
	[HideInInspector]
	public List<LNTActJump> actJump = new List<LNTActJump>{ new LNTActJump(),new LNTActJump(),new LNTActJump(),
															   new LNTActJump(),new LNTActJump()};
	[HideInInspector]
	public List<LNTActDestroy> actDestroy = new List<LNTActDestroy>();
	
	[HideInInspector]
	public List<LNTActTreasure> actTreasure = new List<LNTActTreasure>{ new LNTActTreasure(),new LNTActTreasure(),new LNTActTreasure(),
															   new LNTActTreasure(),new LNTActTreasure()};
	[HideInInspector]
	public List<LNTActMoveObj> actMoveObj = new List<LNTActMoveObj>();
	[HideInInspector]
	public List<LNTActPut> actPut = new List<LNTActPut>();

	[HideInInspector]
	public List<LNTActRecovery> actRecovery = new List<LNTActRecovery>{ new LNTActRecovery(),new LNTActRecovery(),new LNTActRecovery(),
															   new LNTActRecovery(),new LNTActRecovery()};
	[HideInInspector]
	public List<LNTActTrap> actTrap = new List<LNTActTrap>{ new LNTActTrap(),new LNTActTrap(),new LNTActTrap(),
															   new LNTActTrap(),new LNTActTrap()};

	[HideInInspector]
	public List<LNTActLock> actLock = new List<LNTActLock>{ new LNTActLock(),new LNTActLock(),new LNTActLock(),
															   new LNTActLock(),new LNTActLock()};
	[HideInInspector]
	public List<LNTActUnlock> actUnlock = new List<LNTActUnlock>{ new LNTActUnlock(),new LNTActUnlock(),new LNTActUnlock(),
															   new LNTActUnlock(),new LNTActUnlock()};
	[HideInInspector]
	public List<LNTActDoor> actDoor = new List<LNTActDoor>{ new LNTActDoor(),new LNTActDoor(),new LNTActDoor(),
															   new LNTActDoor(),new LNTActDoor()};
	
	public List<LNTActSymbolEncount> actSymbolEncount = new List<LNTActSymbolEncount>{ new LNTActSymbolEncount(),new LNTActSymbolEncount(),new LNTActSymbolEncount(),
															   new LNTActSymbolEncount(),new LNTActSymbolEncount()};
	
	[HideInInspector]
	public List<LNTActRandomEncount> actRandomEncount = new List<LNTActRandomEncount>();
	
	[HideInInspector]
	public List<LNTActPlayerInit> actPlayerInit = new List<LNTActPlayerInit>{ new LNTActPlayerInit(),new LNTActPlayerInit(),new LNTActPlayerInit(),
															   new LNTActPlayerInit(),new LNTActPlayerInit()};

	public int CurrentDirLight;

	/// <summary>
	/// Per-floor cell grids filled by MapLoad; OffRndEnc, OnRndEnc, OnLock and OffLock edit cells
	/// here by floor and cell number.
	/// </summary>
	public LNTMapData[] mapData2 = new LNTMapData[5];

	/// <summary>
	/// Minimap state per floor; MapSet and LoadProc hand the current floor's entry to dGData.
	/// </summary>
	public MiniMapData[] allMiniMap = new MiniMapData[]{ new MiniMapData(), new MiniMapData(), new MiniMapData(),
		new MiniMapData(), new MiniMapData()};

	public string bgmPath = "bgm/";
	public string soundPath = "se/";
	public string soundExtension = ".ogg";
	/// <summary>
	/// Player sound names. PlayerSELoad turns each non-empty one into a clip in acSE, so the
	/// indexes line up while no entry is empty.
	/// </summary>
	public List<string> SE_Player = new List<string>{"SE0788_walkinlabyrinth.01","SE0788_walkinlabyrinth.01ecoh","SE0788_walkinlabyrinth_grass",
										"SE0788_walkinlabyrinth.noisy01ecoh","SE0788_walkinlabyrinth.sand01","SE0788_walkinlabyrinth.sand01ecoh",
										"SE0788_walkinlabyrinth.steel01","SE0788_walkinlabyrinth.steel01ecoh","SE0788_walkinlabyrinth.water01",
										"SE0788_walkinlabyrinth.water01ecoh","SE0788_walkinlabyrinth.water02","SE0788_walkinlabyrinth.water02ecoh",
										"SE1111_jumpstart","SE1111_jumpend"};

	public List<AudioClip> acSE = new List<AudioClip>();
	/// <summary>
	/// Indexes into acSE for the jump sounds, matching the positions of SE1111_jumpstart and
	/// SE1111_jumpend in SE_Player.
	/// </summary>
	public int SE_PlayerJumpStart = 12;
	public int SE_PlayerJumpEnd = 13;

	/// <summary>
	/// This and the next three properties read through the gameDatas singleton on every access
	/// instead of caching a reference.
	/// </summary>
	private PlayerPartyDataSet ppdata{
		get{
			return gameDatas.Instance.userData.PlayerPartyData;
		}
	}

	private GameDataSet gddata{
		get{
			return gameDatas.Instance.userData.GameData;
		}

	}
	private List<ItemDataSet>utdata{
		get{
			return gameDatas.Instance.userData.userItem;
		}
	}
	
	private NTBattleInfo btlinfo{
		get{
			return gameDatas.Instance.userData.GameData.battleInfo;
		}
	}

	//Action
	[HideInInspector]
	public List<NTActWarpPoint> addWarpPoint;
	/// <summary>
	/// The add* lists collect one floor's records while ObjSet reads its action file.
	/// ActionInstance gives each floor new lists, and ActionSet later reuses these fields to point
	/// at the current floor's stored list.
	/// </summary>
	[HideInInspector]
	public List<NTActSwitch> addSwitch;
	[HideInInspector]
	public List<NTActLight> addLight;
	[HideInInspector]
	public List<NTActEvent> addEvent;
	[HideInInspector]
	public List<NTActSearch> addSearch;
	[HideInInspector]
	public List<NTActMoveLock> addMoveLock;
	[HideInInspector]
	public List<NTActJump> addJump;
	[HideInInspector]
	public List<NTActDestroy> addDestroy;
	[HideInInspector]
	public List<NTActTreasure> addTreasure;

	[HideInInspector]
	public List<NTActMoveObj> addMoveObj;
	[HideInInspector]
	public List<NTActPut> addPut;
	[HideInInspector]
	public List<NTActRecovery> addRecovery;

	[HideInInspector]
	public List<NTActTrap> addTrap;

	[HideInInspector]
	public List<NTActLock> addLock;
	[HideInInspector]
	public List<NTActUnlock> addUnlock;
	[HideInInspector]
	public List<NTActDoor> addDoor;
	
	[HideInInspector]
	public List<NTActSymbolEncount> addSymbolEncount;
	
	[HideInInspector]
	public List<NTActRandomEncount> addRandomEncount;

	[HideInInspector]
	public List<NTActPlayerInit> addPlayerInit;

	/// <summary>
	/// Scratch records. The *Read methods fill a new one per file record, and ActionSet points them
	/// at a scene component's record before copying stored data in.
	/// </summary>
	[HideInInspector]
	public NTActWarpPoint wkActWarpPoint1 = new NTActWarpPoint();
	[HideInInspector]
	public NTActSwitch wkActSwitch1 = new NTActSwitch();
	[HideInInspector]
	public NTActLight wkActLight1 = new NTActLight();
	[HideInInspector]
	public NTActEvent wkActEvent1 = new NTActEvent();
	[HideInInspector]
	public NTActSearch wkActSearch1 = new NTActSearch();
	[HideInInspector]
	public NTActMoveLock wkActMoveLock1 = new NTActMoveLock();
	[HideInInspector]
	public NTActJump wkActJump1 = new NTActJump();
	[HideInInspector]
	public NTActDestroy wkActDestroy1 = new NTActDestroy();
	[HideInInspector]
	public NTActTreasure wkActTreasure1 = new NTActTreasure();
	
	[HideInInspector]
	public NTActMoveObj wkActMoveObj1 = new NTActMoveObj();
	[HideInInspector]
	public NTActPut wkActPut1 = new NTActPut();
	[HideInInspector]
	public NTActRecovery wkActRecovery1 = new NTActRecovery();

	[HideInInspector]
	public NTActTrap wkActTrap1 = new NTActTrap();

	[HideInInspector]
	public NTActLock wkActLock1 = new NTActLock();
	[HideInInspector]
	public NTActUnlock wkActUnlock1 = new NTActUnlock();
	[HideInInspector]
	public NTActDoor wkActDoor1 = new NTActDoor();
	
	[HideInInspector]
	public NTActSymbolEncount wkActSymbolEncount1 = new NTActSymbolEncount();
	
	[HideInInspector]
	public NTActRandomEncount wkActRandomEncount1 = new NTActRandomEncount();
	
	[HideInInspector]
	public NTActPlayerInit wkActPlayerInit1 = new NTActPlayerInit();

	/// <summary>
	/// Components found on the action object being processed. After ActionSet, playerInitControl is
	/// the last player-start component it found, which FloorMove reuses for moves within the same
	/// floor.
	/// </summary>
	private ActWarpPointControl warpPointControl;
	private ActLightControl lightControl;
	private ActEventControl eventControl;
	private ActSearchControl searchControl;
	private ActMoveLockControl moveLockControl;
	private ActJumpControl jumpControl;
	private ActTreasureControl treasureControl;
	private ActRecoveryControl recoveryControl;

	private ActTrapControl trapControl;
	
	private ActLockControl lockControl;
	private ActUnlockControl unlockControl;
	private ActDoorControl doorControl;

	private ActSymbolEncountControl symbolEncountControl;

	private ActPlayerInitControl playerInitControl;

	/// <summary>
	/// 50 by 50 cells, the same 2500 as the length of wkMapData2.
	/// </summary>
	private int mapSizeX = 50;
	private int mapSizeZ = 50;

	private NTPositionXZ cnt = new NTPositionXZ(0,0);

	private NTMapData wkMapData = new NTMapData();

	private float wkx;
	private float wky;
	private float wkz;
	private float wkw;

	private GameObject wkObj;

	private string[] csvString2;
	private System.IO.StringReader csvReader;
	private string[] spString;

	private int wkMapCount;
	private int listCount;

	/// <summary>
	/// Position in actL.actList shared by ActionSet, ActionUpLoadProc and the upload loops; each of
	/// these relies on it being reset to 0 before a pass.
	/// </summary>
	private int actCount;
	/// <summary>
	/// Per-type cursors into the stored lists. ActionSet takes the next stored record of a type
	/// each time actList yields that type, so stored order must match scene order. ActCountClear
	/// resets the plain cursors and ActCount2Clear those ending in 2.
	/// </summary>
	private int actWarpPointCount;
	private int actWarpPointCount2;
	private int actSwitchCount;
	private int actSwitchCount2;
	private int actLightCount;
	private int actLightCount2;
	private int actEventCount;
	private int actEventCount2;
	private int actSearchCount;
	private int actSearchCount2;
	private int actMoveLockCount;
	private int actMoveLockCount2;
	private int actJumpCount;
	private int actJumpCount2;
	private int actDestroyCount;
	private int actDestroyCount2;
	private int actTreasureCount;
	private int actTreasureCount2;
	private int actMoveObjCount;
	private int actMoveObjCount2;
	private int actPutCount;
	private int actPutCount2;
	private int actRecoveryCount;
	private int actRecoveryCount2;
	private int actTrapCount;
	private int actTrapCount2;
	private int actLockCount;
	private int actLockCount2;
	private int actUnlockCount;
	private int actUnlockCount2;
	private int actDoorCount;
	private int actDoorCount2;
	private int actSymbolEncountCount;
	private int actSymbolEncountCount2;
	private int actRandomEncountCount;
	private int actRandomEncountCount2;

	private int actPlayerInitCount;
	private int actPlayerInitCount2;
	
	/// <summary>
	/// Completion flags for the init steps. DCDInitEndCheck waits until eight of them are true, and
	/// Update stops the matching coroutine when a flag rises.
	/// </summary>
	public bool procQuestLoadFlg;
	public bool procActionLoadFlg;
	public bool procLoadProcFlg;
	public bool procMapLoadFlg;
	public bool procSceneLoadFlg;
	public bool procMapSetFlg;
	/// <summary>
	/// Handshake with ActionSet: InitProc raises procActionSetStartFlg to let ActionSet begin, and
	/// ActionSet raises procActionSetFlg when done. Update clears both after stopping the
	/// coroutine.
	/// </summary>
	public bool procActionSetFlg;
	public bool procTreasureSetFlg;
	public bool procInitSetFlg;
	public bool procActionSetStartFlg;

	/// <summary>
	/// Buffer for a floor grid; MapLoad replaces it with each loaded array, which then becomes that
	/// floor's mapData2 entry.
	/// </summary>
	private NTMapData[] wkMapData2 = new NTMapData[2500];

	/// <summary>
	/// Request consumed by ActionChange and FloorMove: target floor (mapNo, where -1 means the
	/// current one), position, direction, damage and lock settings.
	/// </summary>
	public NTActChange actChange = new NTActChange();

	public bool actPlayerPositionChangeFlg = false;

	/// <summary>
	/// Set outside this class. SceneLoad and InitProc both wait for it, and FloorMove clears it so
	/// they wait again for the next floor's scene.
	/// </summary>
	public bool actionListStart = false;
	/// <summary>
	/// actChange.mapNo values that mean leaving for town. CheckTown maps 100 to dialogNode[0]
	/// ("town") and 101 to dialogNode[1] ("clear").
	/// </summary>
	public int townNo = 100;
	public int townNo2 = 101;
	public List<string> dialogNode = new List<string>{"town","clear"};
	
	public int dialogNo = 0;
	/// <summary>
	/// While set, Update skips all battle handling; CheckTown and CheckTownStatus set it.
	/// </summary>
	public bool townDialogFlg;
	public int retTownDialog = 0;

	/// <summary>
	/// Found by SceneLoad as the object named Action in the loaded floor. actL.actList is the
	/// scene-side list that every action pass walks.
	/// </summary>
	public GameObject actObj;
	public ActionList actL;

	private AsyncOperation map_AsyncOpe;

	private int tcnt;
	private NTActionData wkact;
	
	private List<NTActionData> actData = new List<NTActionData>();

	private NTRandomSelect rndsel = new NTRandomSelect();
	
	private List<int> retsel;
	
	private int rscnt;

	/// <summary>
	/// True during a floor change. It makes ActionUpLoadProc leave player-start records alone and
	/// changes how InitProc ends.
	/// </summary>
	private bool floorMoveFlg = false;

	/// <summary>
	/// Name of the loaded floor scene; SceneDestroy destroys the object found under this name.
	/// </summary>
	private string objMap;
	private string objAct;
	
	private IEnumerator cordGDchk;
	private IEnumerator corEndchk;//初期化終了チェック
	private IEnumerator corLoad;//LoadProc
	private IEnumerator corScene;//シーン読み込み
	private IEnumerator corInit;//初期化

	private IEnumerator corFlmv;//フロア移動
	private bool procFloormove;
	/// <summary>
	/// Set when ActionChange starts a move to another floor, and cleared when Update sees the scene
	/// load finish; SaveProc skips its upload while it is set.
	/// </summary>
	private bool actionWarpFlg;
	
	//DG
	private bool dGDObjFlg = false;

	//Battle
	public bool battleFlg = false;
	/// <summary>
	/// Keeps the battle restart in Update from firing twice before DCDInitEndCheck clears it.
	/// </summary>
	public bool battleFlg2 = false;
	public bool battleWaitFlg;
	public float battleWait = 5f;
	public float battleWaitTime;

	//Save
	public bool saveFlg = false;//セーブするタイミングか
	public int saveProcSwitch;//セーブ画面のシーケンス用
	public bool saveProcFlg = false;//セーブ画面中か
	
	private IEnumerator cordc;
	private IEnumerator cordg;
	/// <summary>
	/// This class only clears it; SaveProc step 5 waits for it and for dGData.SaveSyncEndFlg to
	/// become true.
	/// </summary>
	public bool SaveSyncEndFlg;
	public bool RestartFlg = false;//再読み込みするかどうか
	public bool RestartFlg2 = false;

	public bool actionUpLoadIEFlg;
	private IEnumerator corup;
	/// <summary>
	/// 0 when idle, 1 while an upload runs and 2 after it has finished. FloorMove and SaveProc use
	/// it to upload once and to continue only when it is not 1.
	/// </summary>
	private int actionUpLoadSwitch;

	
	/// <summary>
	/// Set when a save has already uploaded the action state, so FloorMove does not upload again;
	/// FloorMove clears it after switching floors.
	/// </summary>
	private bool saveProcUpLoadFlg;

	private IEnumerator coras;//アクションセット

	private List<GameObject> mapPrefab = new List<GameObject>{null,null,null,null,null};
	private List<GameObject> mapIns = new List<GameObject>{null,null,null,null,null};

	//マップチェンジとかに必要なデータ
	public bool ActionChangeFlg;

	public bool playInitFlg;

	public float actionUpLoadPer;
	public float actionSetPer;
	public float saveProcPer;

	public List<DropListDataSet> dropList;

	/// <summary>
	/// Also called from Update to restart after a battle. Any earlier wait is stopped first so only
	/// one CheckDGDataObj runs; Update detects its end through dGDObjFlg.
	/// </summary>
	private void Start () {

		if(cordGDchk != null){
			StopCoroutine(cordGDchk);
			cordGDchk = null;
		}

		cordGDchk = CheckDGDataObj();
		StartCoroutine(cordGDchk);
	}

	/// <summary>
	/// On the first run, caches components from the linked objects and loads data through SetData.
	/// On a restart (RestartFlg2), those are kept and only the init flags are raised. Both paths go
	/// on to Start3 and then reset avgFlags2[0], which GoTown later fills.
	/// </summary>
	private void Start2 () {

		if(!RestartFlg2){
			dGData = dGD.GetComponent<DGData>();
			dGData.initFlg = true;
			dGData.initFlg2 = true;
			pm6 = dGData.playerObject.GetComponent<P_Motor6>();
			pAnimator = dGData.playerObject.GetComponent<Animator>();
			ep = effPanel.GetComponent<EffPanel>();
			rec = rndEnc.GetComponent<RndEncControl>();
			btlctrl = bco.GetComponent<BTLControl>();
			parctrl = parObj.GetComponent<ParamControl>();
			inputDGMNC = iDGMNC.GetComponent<InputDGMNControl>();
			pl = plistener.GetComponent<PlayerListener>();
			se = SESound.GetComponent<SEPlay>();
			es = SESound.GetComponent<EnvSound>();
			ntic = nTInput.GetComponent<NTInputCheck>();
			mydc = transform.GetComponent<DCData>();
			lgctrl = loadGuage.GetComponent<LoadGuageControl>();
			dgnbc = this.GetComponent<BattleSystem.BattleCalc>();
			SetData();
			sounds = CoreSystem.SoundManager5.Instance;
			Start3();
		}else{
			dGData.initFlg = true;
			dGData.initFlg2 = true;
			Start3();
		}

		gameDatas.Instance.userData.GameData.avgFlags2[0] = 0;
	}

	/// <summary>
	/// ActionSet is started first so it is already waiting on procActionSetStartFlg when DCDInit
	/// launches SceneLoad and InitProc; DCDInitEndCheck then watches for all the steps to finish.
	/// </summary>
	private void Start3 () {

		StartCorActionSet();
		DCDInitSet();
		DCDInit();

		if(corEndchk != null){
			StopCoroutine(corEndchk);
			corEndchk = null;
		}

		corEndchk = DCDInitEndCheck();
		StartCoroutine(corEndchk);
	}


	/// <summary>
	/// Polls each frame until dGD is active, then raises dGDObjFlg. Update reacts by stopping this
	/// coroutine and calling Start2, so Start2 runs from Update rather than from here.
	/// </summary>
	private IEnumerator CheckDGDataObj(){
		
		while (!dGD.activeSelf) {
			yield return 0;
		}

		dGDObjFlg = true;
		
		yield return 0;
	}
	
	/// <summary>
	/// Restarts ActionSet from the beginning. Its cursors are reset by the callers (DCDInit and
	/// FloorMove call ActCountClear) before procActionSetStartFlg lets it run.
	/// </summary>
	private void StartCorActionSet(){
		
		if(coras != null){
			StopCoroutine(coras);
			coras = null;
		}
		
		coras = ActionSet();
		StartCoroutine(coras);
	}

	/// <summary>
	/// Public references to the game data, filled by SetData on the first start.
	/// </summary>
	public PlayerPartyDataSet pp;
	public QuestDataSet qd;
	public GameDataSet gd;
	public List<ItemDataSet> ut;
	public List <MonsterPartyDataSet> mp;
	public List <SkillDataSet> wksd;
	public userDataSet uds;
	public DungeonSaveLoad dsl;

	/// <summary>
	/// Picks MonsterPartyDataSet2 when difficulty is 4 or more, otherwise MonsterPartyDataSet1.
	/// dungeonSaveLoad.Get receives this component and dGData before battleInfo and the minimap are
	/// linked. Player sounds load here, so a restart, which skips SetData, does not load them
	/// again.
	/// </summary>
	private void SetData(){
		gd = gddata;
		qd = gddata.quests;
		pp = ppdata;
		
		ut = utdata;
		mp = gd.difficulty >= 4 ? gameDatas.loadDataSetDynamic<MonsterPartyDataSet>("MonsterPartyDataSet2") : 
			gameDatas.loadDataSetDynamic<MonsterPartyDataSet>("MonsterPartyDataSet1");

		gameDatas.Instance.userData.dungeonSaveLoad.Get(this.transform.GetComponent<DCData>(),dGData);

		dGData.battleInfo = gd.battleInfo;

		PlayerSELoad();

		uds = gameDatas.Instance.userData;
		dsl = gameDatas.Instance.userData.dungeonSaveLoad;

		dGData.miniMapData = gameDatas.Instance.userData.miniMapData;

		qd.SetRndEnc();

		DBLog();
	}
	
	/// <summary>
	/// Creates one Short Sword per step from itemMaxCount(1) up to FGRMaxCount(1). With 3 and 5
	/// that makes two swords, and none when the first value is not lower.
	/// </summary>
	private void DBSet(){
		ItemSetting setI = new ItemSetting();
		
		for(int i = inventoryControl.itemMaxCount(1); i<gameDatas.Instance.userData.GuildData.FGRMaxCount(1);i++){
			setI.CreateInBox(1,"Short Sword");
		}
	}
	
	/// <summary>
	/// Shows the first character's passive skills and keeps the skills whose characters value is 0
	/// in wksd.
	/// </summary>
	private void DBLog(){
		uds.CharaData[0].DispPassiveSkillList();
		wksd = uds.SkillData.FindAll(a => a.characters == 0);
	}

	/// <summary>
	/// Per-frame driver, and the order matters. The start handshake, action changes and coroutine
	/// cleanup come first. Town exit, battle start or restart follow, and the save state machine
	/// and quick save come last.
	/// </summary>
	private void Update () {
		if(dGDObjFlg){
			dGDObjFlg = false;

			// The null check makes Start2 run once per Start, even if dGDObjFlg rises again.
			if(cordGDchk != null){
				StopCoroutine(cordGDchk);
				cordGDchk = null;

				Start2();
			}
		}

		if(ActionChangeFlg){
			ActionChange();
		}

		// DCDInitEndCheck is also stopped early once dGData.initFlg is cleared elsewhere.
		if(corEndchk != null && !dGData.initFlg){
			StopCoroutine(corEndchk);
			corEndchk = null;
		}

		if(corLoad != null && procLoadProcFlg){
			StopCoroutine(corLoad);
			corLoad = null;
		}

		// A warp to another floor counts as complete once its scene has loaded, so actionWarpFlg
		// ends here.
		if(corScene != null && procSceneLoadFlg){
			StopCoroutine(corScene);
			corScene = null;
			actionWarpFlg = false;
		}
		if(corInit != null && procInitSetFlg){
			StopCoroutine(corInit);
			corInit = null;
		}
		
		if(corFlmv != null && procFloormove){
			StopCoroutine(corFlmv);
			corFlmv = null;
			procFloormove = false;
		}
		
		if(coras != null && procActionSetFlg){
			StopCoroutine(coras);
			coras = null;
			procActionSetFlg = false;
			procActionSetStartFlg = false;
		}

		// While retTownDialog is 1 or 2, CheckGoTown runs every frame and the normal save branch
		// below is skipped.
		if(retTownDialog > 0){
			CheckGoTown();
		}

		// A new battle starts when battleInfo.battleFlg rises; battleFlg keeps BTLStart from being
		// called again on later frames.
		if(!townDialogFlg){
			if(!battleFlg){
				if(dGData.battleInfo.battleFlg){
					btlctrl.BTLStart();
					battleFlg = true;
				}
			}else{
				// Battle finished and the floor shown again (BTLControl.BTLEnd sets RestartFlg): restart
				// the whole init chain with RestartFlg2 set, which reuses existing components and skips
				// reloading saved data.
				if(!dGData.battleInfo.battleFlg && dGData.battleInfo.CheckSceneEnd() && !battleFlg2 && RestartFlg){
					battleFlg2 = true;
					
					RestartFlg = false;
					RestartFlg2 = true;
					Start();
				}
			}
		}

		// Save requests are taken only when idle. A quick save jumps to step 2, and an event save
		// (actionEventSwitch 2) starts at step 1 with a fade. After that, SaveProc advances once
		// per frame.
		if(retTownDialog == 0 && saveProcSwitch == 0){
			if(saveProcFlg){//クイックセーブ
				saveFlg = true;
				saveProcSwitch = 2;
			}else if(dGData.actionEventSwitch == 2){
				saveFlg = true;
				saveProcSwitch = 1;
			}
		}else if(retTownDialog == 0 && saveProcSwitch != 0){
			
			SaveProc();
		}
		
		// Quick save runs in two phases. The first frame starts the save at step 2; later frames
		// wait for saveProcSwitch to return to 0, which step 5 does when saveProcFlg is set,
		// before reporting completion.
		if(dGData.quickSaveFlg){
			if(!dGData.quickSaveStartFlg){
				dGData.quickSaveStartFlg = true;
				saveProcFlg = true;
				saveFlg = true;
				saveProcSwitch = 2;
				
				SaveProc();
			}else{
				if(saveProcSwitch == 0){
					dGData.quickSaveFlg = false;
					
					inputDGMNC.slc.OnQuickSaveCall();
					dGData.quickSaveEndFlg = true;
					dGData.quickSaveStartFlg = false;
				}
			}
		}
	}

	//retTownDialog = 0 通常
	//retTownDialog = 1 町へ移動
	//retTownDialog = 2 ダンジョンに戻る
	private void CheckGoTown(){
		// Value 1 sets up a save once, with saveFlg marking it as started, and then calls GoTown
		// every frame. GoTown advances the save until it is done and then leaves for town. Value 2
		// walks the player back and fades in through CheckGoTownCansel.
		switch(retTownDialog){
		case 1:
			if(!saveFlg){
				dGData.moveCount = 0;
				
				saveProcFlg = true;
				saveProcSwitch = 2;
				
				saveFlg = true;
			}
			GoTown();
			break;
		case 2:
			//ダンジョンに戻る
			pm6.ActionMoveBack(CheckGoTownCansel);
			retTownDialog = 0;
			break;
		}
	}

	/// <summary>
	/// With a save pending it only advances SaveProc, since Update's own save branch is off while
	/// retTownDialog is nonzero. Once the save clears saveProcFlg, it resets moves and the player
	/// start to floor 0 and clears encounter boosts. It then stores the milestone 56 effect as a
	/// truncated percentage in avgFlags2[0] (0.25 stores 25) before switching the root node.
	/// </summary>
	private void GoTown(){
		
		if(saveProcFlg){
			SaveProc();
		}else{
			dGData.moveCount = 0;
			dsl.dg.moveCount = 0;
			SetStartPlayerInit();
			qd.ClearAllRndEncBoost();
			float avgDugPer = gameDatas.Instance.userData.PlayerPartyData.GetMstoneEffect(56);
			gameDatas.Instance.userData.GameData.avgFlags2[0] = (int)(avgDugPer * 100.0f);
			defaultNodeEventClass dnec = new defaultNodeEventClass();
			dnec.GoTown();
			RootManager.nextRootNode(dialogNode[dialogNo]);
			RootManager.goRootNode();
		}
	}
	
	private void CheckGoTownCansel(){
		ep.StartFIFO(1,0.3f);
	}

	/// <summary>
	/// Chooses between resuming and a fresh start. When save data exists, procSwitch becomes 200,
	/// which sends DCDInit to LoadProc and makes ActionSet raise the load flags. Otherwise play
	/// counts and moves are zeroed and procSwitch is 1. InitProc sets procSwitch to 0 when init
	/// completes.
	/// </summary>
	private void CheckNewGame(){
		if(gameDatas.Instance.userData.dungeonSaveLoad != null){
			if(gameDatas.Instance.userData.dungeonSaveLoad.CheckSaveData()){
				questName = qd.name;
				
				procSwitch = 200;
				gameDatas.Instance.userData.dungeonSaveLoad.SaveSwitchClear();//念のため初期化
			}else{
				//新しいデータの生成
				questName = qd.name;
				for(int i = 0; i < mapPlayCount.Length; i++){
					mapPlayCount[i] = 0;
				}
				dGData.moveCount = 0;
				procSwitch = 1;
				
			}
		}else{//新しいデータの生成
			questName = qd.name;
			for(int i = 0; i < mapPlayCount.Length; i++){
				mapPlayCount[i] = 0;
			}
			dGData.moveCount = 0;
			procSwitch = 1;
		}
	}

	/// <summary>
	/// Clears the completion flags before DCDInit starts the steps. battleInfo is taken from game
	/// data only on a first start; on a restart, the one from the finished battle stays.
	/// </summary>
	private void DCDInitSet(){

		CheckNewGame();

		procQuestLoadFlg = false;
		procActionLoadFlg = false;
		procLoadProcFlg = false;
		
		procMapLoadFlg = false;
		procSceneLoadFlg = false;
		procInitSetFlg = false;
		procMapSetFlg = false;
		procTreasureSetFlg = false;

		if(!RestartFlg2){
			dGData.battleInfo = btlinfo;
		}
	}

	/// <summary>
	/// A fresh start reads quest, action and map data for all floors up front, while a resume
	/// relies on the save. Both paths then reset the action cursors and start SceneLoad and
	/// InitProc, which run side by side and meet through the proc flags.
	/// </summary>
	private void DCDInit(){
		if(!RestartFlg2){
			dGData.turnCount = gd.turn;
		}

		if(procSwitch != 200){
			QuestLoad();
			procQuestLoadFlg = true;
			
			ActionLoad();
			procLoadProcFlg = true;
			
			MapLoad();
			
		}else{
			LoadProc();
			procQuestLoadFlg = true;
		}

		ntic.DungeonOpsionSet();

		ActCountClear();
		actCount = 0;
		
		procSceneLoadFlg = false;
		corScene = SceneLoad();
		StartCoroutine(corScene);
		
		procInitSetFlg = false;
		corInit = InitProc();
		StartCoroutine(corInit);
	}

	//LoadProc
	private void LoadProc(){
		// Restores this component and dGData from the save, then points dGData at the current
		// floor's grid and minimap. On a restart, the state already in memory is kept.
		if(!RestartFlg2){
			gameDatas.Instance.userData.dungeonSaveLoad.Get(this.transform.GetComponent<DCData>(),dGData);
			dGData.turnCount = gd.turn;
			dGData.mapData = mapData2[currentMapNo].l;
			dGData.miniMap = allMiniMap[currentMapNo];
		}

		procLoadProcFlg = true;
	}
	
	//BGMPlay
	public void BGMPlay(){
		// Plays bgmPath followed by the current floor's backMusic name.
		sounds.StopPlayBgm(bgmPath+qd.floors[currentMapNo].backMusic);
	}

	/// <summary>
	/// Each clip loads from soundPath + name + soundExtension, so SE1111_jumpstart loads
	/// se/SE1111_jumpstart.ogg. Each call appends, so a second call would add another full set
	/// after the first.
	/// </summary>
	public void PlayerSELoad(){
		for(int i = 0; i < SE_Player.Count; i++){
			if(SE_Player[i] != string.Empty){
				acSE.Add(binaryLoad.AudioLoad(soundPath + SE_Player[i] + soundExtension, binaryLoad.LoadType.Auto));
			}
		}
	}

	//InitProc
	private IEnumerator InitProc(){
		
		// Waits for the scene's action list and the load step. On a fresh start or floor change it
		// runs MapSet once before letting ActionSet begin; on a resume it lets ActionSet begin
		// directly. It then waits for ActionSet to finish before initializing parameters,
		// recording the floor and resetting procSwitch.
		while(true){
			if(actionListStart && procLoadProcFlg){
				if(!procActionSetStartFlg){
					if(procSwitch != 200){
						if(!procMapSetFlg){
							MapSet();
							procActionSetStartFlg = true;
						}
						
						yield return null;
					}else{
						procActionSetStartFlg = true;
					}
				}else{
					if(procActionSetFlg){
						break;
					}
				}
			}
			yield return null;
		}

		parctrl.ActionInit();
		
		// Fades in on a first start, or on a floor change while initFlg is still set, clearing the
		// init flags in the floor-change case; a floor change with initFlg already cleared only
		// clears them.
		if(!floorMoveFlg || floorMoveFlg && dGData.initFlg){
			if(floorMoveFlg){
				dGData.initFlg = false;
				dGData.initFlg2 = false;
			}
			ep.StartFIFO(1,0.5f);
		}else{
			dGData.initFlg = false;
			dGData.initFlg2 = false;
		}
		
		floorMoveFlg = false;
		
		actChange.Clear();
		gd.SetFloorNo(currentMapNo);
		
		procInitSetFlg = true;
		
		procSwitch = 0;
		
		yield return null;
	}
	
	//DCDInitEndCheck
	private IEnumerator DCDInitEndCheck(){
		
		// Besides waiting for the eight completion flags, it turns the player listener on once
		// dGData.soundStartSwitch reaches 1, moving the switch to 2 so this happens only once.
		while(true){
			//フラグがオンになって居たらリスナー初期化
			if(dGData.soundStartSwitch == 1){
				dGData.soundStartSwitch = 2;
				pl.PlayerListenerOn();
			}

			if(procQuestLoadFlg && procActionLoadFlg && procLoadProcFlg && procMapLoadFlg && procSceneLoadFlg
			   && procMapSetFlg && procTreasureSetFlg && procInitSetFlg){
				break;
			}
			
			yield return null;
		}
		
		actionSetPer = 100f;
		
		// The encounter that started the battle is settled before RestartFlg2 is cleared;
		// ActionSet's player-start case has already read RestartFlg2 by this point.
		if(RestartFlg2){//バトル終了後
			ActionSymEncBtlEnd();
		}
		RestartFlg2 = false;
		// Waits only if a battle was in progress; otherwise battle state and the init flags that
		// hold the player are cleared at once.
		while(battleFlg && !dGData.battleInfo.CheckBattleEnd()){
			yield return 0;
		}

		dGData.battleInfo.Clear();
		dGData.battleInfo.ClearSceneEnd();
		pm6.checkBattleFlg = false;
		battleFlg = false;
		battleFlg2 = false;
		
		dGData.initFlg = false;
		dGData.initFlg2 = false;
		
		yield return null;
	}

	/// <summary>
	/// A battleActIndex above -1 means the battle came from an action in actL.actList. Only an
	/// active, unfinished symbol encounter (type 100) at that index is told the battle ended.
	/// rec.CheckEnd receives 0 for such action battles and 1 otherwise.
	/// </summary>
	public void ActionSymEncBtlEnd(){
		if(dGData.battleInfo.battleActIndex > -1){
			if(dGData.battleInfo.battleActIndex < actL.actList.Count){
				if(actL.actList[dGData.battleInfo.battleActIndex].actionType == 100){
					symbolEncountControl = actL.actList[dGData.battleInfo.battleActIndex].obj.GetComponent<ActSymbolEncountControl>();
					if(symbolEncountControl != null){
						if(actL.actList[dGData.battleInfo.battleActIndex].obj.activeSelf){
							if(!symbolEncountControl.actSymbolEncount.EndFlg())
							{
								symbolEncountControl.BattleEndProc();
							}
						}
					}
				}
			}

			rec.CheckEnd(0);
		}else{
			rec.CheckEnd(1);
		}
	}

	/// <summary>
	/// Copies the live record of the scene action at actCount back into its floor store slot given
	/// by head.actionOffset, so the next ActionSet or save sees the changed state. Types without a
	/// case are not kept. Progress is (actCount + 1) / count * 100, so the second of four actions
	/// gives 50.
	/// </summary>
	private void ActionUpLoadProc(){
		switch(actL.actList[actCount].actionType){
		    case 1:
			wkObj = actL.actList[actCount].obj;
			warpPointControl = wkObj.GetComponent<ActWarpPointControl>();
			if(warpPointControl != null){
				actWarpPoint[currentMapNo].l[warpPointControl.actWarpPoint.head.actionOffset].Set(warpPointControl.actWarpPoint);
			}
			break;
		
		    case 3:
			wkObj = actL.actList[actCount].obj;
			if((lightControl = wkObj.GetComponent<ActLightControl>()) != null){
				actLight[currentMapNo].l[lightControl.actLight.head.actionOffset].Set(lightControl.actLight);
			}
			break;
			
		    case 4:
			wkObj = actL.actList[actCount].obj;
			if((eventControl = wkObj.GetComponent<ActEventControl>()) != null){
				actEvent[currentMapNo].l[eventControl.actEvent.head.actionOffset].Set(eventControl.actEvent);
			}
			break;
			
		    case 5:
			wkObj = actL.actList[actCount].obj;
			if((searchControl = wkObj.GetComponent<ActSearchControl>()) != null){
				actSearch[currentMapNo].l[searchControl.actSearch.head.actionOffset].Set(searchControl.actSearch);
			}
			break;
			
		    case 6:
			wkObj = actL.actList[actCount].obj;
			if((moveLockControl = wkObj.GetComponent<ActMoveLockControl>()) != null){
				actMoveLock[currentMapNo].l[moveLockControl.actMoveLock.head.actionOffset].Set(moveLockControl.actMoveLock);
			 }
			break;
			
		    case 7:
			wkObj = actL.actList[actCount].obj;
			if((jumpControl = wkObj.GetComponent<ActJumpControl>()) != null){
				actJump[currentMapNo].l[jumpControl.actJump.head.actionOffset].Set(jumpControl.actJump);
			}
			break;
		
		    case 9:
			wkObj = actL.actList[actCount].obj;
			if((treasureControl = wkObj.GetComponent<ActTreasureControl>()) != null){
				actTreasure[currentMapNo].l[treasureControl.actTreasure.head.actionOffset].Set(treasureControl.actTreasure);
			}
			break;
			
		    case 12:
			wkObj = actL.actList[actCount].obj;
			if((recoveryControl = wkObj.GetComponent<ActRecoveryControl>()) != null){
				actRecovery[currentMapNo].l[recoveryControl.actRec.head.actionOffset].Set(recoveryControl.actRec);
			}
			break;
			
		    case 13:
			wkObj = actL.actList[actCount].obj;
			if((trapControl = wkObj.GetComponent<ActTrapControl>()) != null){
				actTrap[currentMapNo].l[trapControl.actTrap.head.actionOffset].Set(trapControl.actTrap);
			}
			break;
			
		    case 14:
			wkObj = actL.actList[actCount].obj;
			if((lockControl = wkObj.GetComponent<ActLockControl>()) != null){
				actLock[currentMapNo].l[lockControl.actLock.head.actionOffset].Set(lockControl.actLock);
			}
			break;
			
		    case 15:
			wkObj = actL.actList[actCount].obj;
			if((unlockControl = wkObj.GetComponent<ActUnlockControl>()) != null){
				actUnlock[currentMapNo].l[unlockControl.actUnlock.head.actionOffset].Set(unlockControl.actUnlock);
			}
			break;
			
		    case 16:
			wkObj = actL.actList[actCount].obj;
			if((doorControl = wkObj.GetComponent<ActDoorControl>()) != null){
				actDoor[currentMapNo].l[doorControl.actDoor.head.actionOffset].Set(doorControl.actDoor);
			}
			break;
			
		    case 100:
			wkObj = actL.actList[actCount].obj;
			if((symbolEncountControl = wkObj.GetComponent<ActSymbolEncountControl>()) != null){
				actSymbolEncount[currentMapNo].l[symbolEncountControl.actSymbolEncount.head.actionOffset].Set(symbolEncountControl.actSymbolEncount);
			}
			break;
			
		    // The player start is left alone during a floor change. During a save, the current
		    // position and the direction converted by No2Bit become the start, so a load resumes
		    // where the player stood.
		    case 900:
			if(!floorMoveFlg){
				wkObj = actL.actList[actCount].obj;
				if((playerInitControl = wkObj.GetComponent<ActPlayerInitControl>()) != null){
					if(saveFlg){
						playerInitControl.actPlayerInit.data.startPosition.NTPSet(dGData.nowPosition);
						NTDirConvert ndc = new NTDirConvert();
						ndc.Set(dGData.playerDir);
						playerInitControl.actPlayerInit.data.startDir = ndc.No2Bit();
					}
					actPlayerInit[currentMapNo].l[playerInitControl.actPlayerInit.head.actionOffset].Set(playerInitControl.actPlayerInit);
				}
			}
			break;
			
		    default:
			break;
		}

		lgctrl.perDat[2] = ((float)(actCount + 1) / (float)actL.actList.Count) * 100.0f;
	}

	//ActionUpLoadIE
	public IEnumerator ActionUpLoadIE(){
		// Same pass as ActionUpLoad, spread over frames one action at a time; actionUpLoadSwitch
		// stays 1 until every action has been copied.
		lgctrl.perDat[2] = 0;
		
		actionUpLoadSwitch = 1;
		ActCount2Clear();
		actCount = 0;
		
		while(actCount < actL.actList.Count){
			ActionUpLoadProc();
			
			yield return 0;
			
			actCount++;
		}
		
		actionUpLoadSwitch = 2;
		
		yield return 0;
	}

	/// <summary>
	/// Copies the whole list in one call, so callers see actionUpLoadSwitch go from 0 straight to
	/// 2.
	/// </summary>
	public void ActionUpLoad(){
		lgctrl.perDat[2] = 0;
		
		actionUpLoadSwitch = 1;
		ActCount2Clear();
		actCount = 0;
		
		while(actCount < actL.actList.Count){
			ActionUpLoadProc();
			
			actCount++;
		}
		
		actionUpLoadSwitch = 2;
	}
	
	/// <summary>
	/// Stops player input and marks the first player start of floor actChange.mapNo as position
	/// (-1,-1) with direction 0.
	/// </summary>
	private void PlayerEscape(){
		//プレイヤーに対する入力をストップ
		pl.PlayerListenerOff();
		actPlayerInit[actChange.mapNo].l[0].data.startPosition.NTPSet(new NTPosition(-1,-1));
		actPlayerInit[actChange.mapNo].l[0].data.startDir = 0;
	}
	
	//フロア移動
	public IEnumerator FloorMove(){
		
		// Waits each frame until the fade is in place (fifoFlg set, no fade running, no escape). A
		// move within the same floor (mapNo -1 or the current floor) just reinitializes the
		// player-start component at the target. A move to another floor takes at least two passes:
		// first the action state is uploaded unless a save already did it, then the old scene is
		// torn down and the load chain restarts for the new floor.
		while(true){
			if(!dGData.fifoProcFlg && dGData.fifoFlg && !dGData.posEscFlg){
				if(actChange.mapNo == -1 || actChange.mapNo == currentMapNo){
					playerInitControl.actPlayerInit.data.startPosition.NTPSet(actChange.targetPosition);
					playerInitControl.actPlayerInit.data.startDir = actChange.actionDir;
					playerInitControl.actPlayerInit.data.damage.Set(actChange.damage);
					playerInitControl.ActionInit();

					break;
				}else{
					dGData.initFlg = true;
					dGData.initFlg2 = true;
					dGData.actionMapMove = true;

					floorMoveFlg = true;
					actionListStart = false;
					
					// First pass: upload unless a save has already done so. ActionUpLoad finishes
					// in one call, so the next pass can go on.
					if(actionUpLoadSwitch == 0 && !saveProcUpLoadFlg){
						ActionUpLoad();
					}else if(actionUpLoadSwitch != 1 && saveProcSwitch == 0){
						actionUpLoadSwitch = 0;
						qd.ClearRndEncBoost(currentMapNo);
						SceneDestroy();
						
						// The target position goes into the new floor's first player-start record,
						// which ActionSet hands to the scene's player-start component.
						currentMapNo = actChange.mapNo;
						gd.SetFloorNo(currentMapNo);
						
						//次の階の入り口に移動させる
						actPlayerInit[actChange.mapNo].l[0].data.startPosition.NTPSet(actChange.targetPosition);
						actPlayerInit[actChange.mapNo].l[0].data.startDir = actChange.actionDir;
						actPlayerInit[actChange.mapNo].l[0].data.damage.Set(actChange.damage);
						
						// Cursors are reset and procMapSetFlg is cleared so the restarted
						// ActionSet and InitProc run the full floor setup, including MapSet.
						ActCountClear();
						actCount = 0;
						
						procMapSetFlg = false;
						
						//action再セットのコルーチン
						StartCorActionSet();
						
						procSceneLoadFlg = false;
						
						if(corScene != null){
							StopCoroutine(corScene);
							corScene = null;
						}

						corScene = SceneLoad();
						StartCoroutine(corScene);
						
						procInitSetFlg = false;
						
						if(corInit != null){
							StopCoroutine(corInit);
							corInit = null;
						}
						
						corInit = InitProc();
						StartCoroutine(corInit);

						//フラグの初期化
						saveProcUpLoadFlg = false;
						
						break;
					}
				}
			}
			
			yield return 0;
		}
		
		// Update stops this coroutine once procFloormove is set.
		procFloormove = true;
		
		yield return 0;
	}
	
	/// <summary>
	/// Same as CheckTown but always uses dialogNode[0].
	/// </summary>
	public void CheckTownStatus(){
		dialogNo = 0;
		retTownDialog = 0;
		saveFlg = false;
		townDialogFlg = true;
	}

	/// <summary>
	/// dialogNo is the offset from townNo: mapNo 100 gives 0 and 101 gives 1. saveFlg is cleared so
	/// a later town choice in CheckGoTown starts a new save.
	/// </summary>
	public void CheckTown(){
		dialogNo = actChange.mapNo - townNo;
		retTownDialog = 0;
		saveFlg = false;
		townDialogFlg = true;
	}
	
	//アクションモードにより行動を変更
	public void ActionChange(){
		// Case 1 sends the town map numbers to the dialog and anything else through FloorMove,
		// flagging a warp only when the floor really changes. Case 6 edits the stored move-lock
		// record on the target floor whose actionIndex matches, setting both lockFlg and
		// lockFlgInit. The request flag is cleared on every path.
		switch(actChange.mapActionType){
		    case 1://フロア移動
			if(actChange.mapNo == townNo || actChange.mapNo == townNo2){
				CheckTown();
			}else{
				if(actChange.mapNo != -1 && actChange.mapNo != currentMapNo){
					actionWarpFlg = true;
				}
				corFlmv = FloorMove();
				StartCoroutine(corFlmv);
			}
			break;
		case 6://ムーブロック
			if(actChange.mapNo > -1 && actChange.mapActionIndex > -1 && actChange.mapActionType > -1){
				foreach(NTActMoveLock aml in actMoveLock[actChange.mapNo].l){
					if(aml.head.actionIndex == actChange.mapActionIndex){
						aml.data.lockFlg = actChange.lockFlg;
						aml.data.lockFlgInit = actChange.lockFlg;
						aml.data.actionActive = actChange.activeFlg;
						break;
					}
				}
			}
			break;
		default:
			break;
		}
		
		ActionChangeFlg = false;
	}
	
	/// <summary>
	/// Only records the floor count that ActionLoad and MapLoad loop over.
	/// </summary>
	private void QuestLoad(){
		mapCount = qd.floors.Count;

		procQuestLoadFlg = true;
	}
	
	private void QuestDebugLog(){
		for(int i = 0; i<qd.floors.Count;i++){
			for(int i2 = 0; i2<qd.floors[i].rndEncList.Count;i2++){
				for(int i3 = 0; i3<qd.floors[i].rndEncList[i2].listId.Count;i3++)
				{
				}
			}
		}
	}

	//SceneDestroy
	private void SceneDestroy(){
		// Destroys the object found under the floor scene name; unused assets are freed only when
		// the optimization setting is on.
		Destroy(GameObject.Find(objMap));

		if(UIMod.Settings.Instance.Optimization){
			Resources.UnloadUnusedAssets();
		}
	}
	//SceneLoad
	private IEnumerator SceneLoad(){
		// Loads the floor scene additively only if no object carries its name. Otherwise only the
		// flags are raised, and actL and the music stay as they were.
		if(GameObject.Find(qd.floors[currentMapNo].mapName) == null){
			
			map_AsyncOpe = Application.LoadLevelAdditiveAsync(qd.floors[currentMapNo].mapName);
			map_AsyncOpe.allowSceneActivation = false;
			objMap = qd.floors[currentMapNo].mapName;
			
			yield return null;
			
			while (true)
			{
				// With activation held back, Unity's async load stops at 0.9 progress. Activation
				// is then allowed, but the loop keeps waiting for actionListStart so the Action
				// object exists before it is looked up.
				if(map_AsyncOpe.progress >= 0.9f){
					map_AsyncOpe.allowSceneActivation = true;
					if(actionListStart){
						break;
					}
				}
				
				yield return null;
			}
			
			actObj = GameObject.Find("Action");
			actL = actObj.GetComponent<ActionList>();

			rec.FloorInit();
			
			procSceneLoadFlg = true;
			
			dGData.initFlg2 = true;
			
			BGMPlay();
		}else{
			objMap = qd.floors[currentMapNo].mapName;
			procSceneLoadFlg = true;
			dGData.initFlg2 = true;
		}
		
		
		yield return null;
	}
	
	public void OffRndEnc(int mapno,int posno){//エンカウントを0に戻す
		mapData2[mapno].l[posno].SetOffRndEnc();
	}

	public void OnRndEnc(int mapno,int posno){//エンカウントを100に戻す
		mapData2[mapno].l[posno].SetOnRndEnc();
	}

	/// <summary>
	/// Lock and unlock every direction of one cell; ActionSet uses them to block a warp point's
	/// cell while the warp is active and unfinished.
	/// </summary>
	public void OnLock(int mapno,int posno){
		mapData2[mapno].l[posno].LockDirAll();
	}

	public void OffLock(int mapno,int posno){
		mapData2[mapno].l[posno].UnlockDirAll();
	}

	//アクションのインスタンスのオペレーション
	private IEnumerator ActionSet(){
		// Waits for InitProc to raise procActionSetStartFlg, then walks actL.actList one action
		// per frame. Each action takes the next stored record of its type and finds that record's
		// scene object by head.actionIndex. The record is copied into the object's component,
		// which is initialized when active. A floor needs at least as many stored records of a
		// type as actList holds.
		while(true){
			if(procActionSetStartFlg){
				if(actCount >= actL.actList.Count){
					break;
				}
				switch(actL.actList[actCount].actionType){
				case 1:
					addWarpPoint = actWarpPoint[currentMapNo].l;
					wkObj = actL.actList[addWarpPoint[actWarpPointCount].head.actionIndex].obj;
					if(wkObj != null){
						warpPointControl = wkObj.GetComponent<ActWarpPointControl>();
						if(warpPointControl != null){
							wkActWarpPoint1 = warpPointControl.actWarpPoint;
							wkActWarpPoint1.Set(addWarpPoint[actWarpPointCount++]);
							// Active, unfinished warp points turn off random encounters and lock
							// their cell; finished or inactive ones restore both.
							if(wkObj.activeSelf){
								if(!wkActWarpPoint1.EndFlg()){
									OffRndEnc(currentMapNo,warpPointControl.actWarpPoint.data.actionPosition.xz.XZ2No());
									
									OnLock(currentMapNo,warpPointControl.actWarpPoint.data.actionPosition.xz.XZ2No());
								}else{
									OnRndEnc(currentMapNo,warpPointControl.actWarpPoint.data.actionPosition.xz.XZ2No());
									
									OffLock(currentMapNo,warpPointControl.actWarpPoint.data.actionPosition.xz.XZ2No());
								}
								
								//直前にセットした情報を使わせる
								warpPointControl.ActionInit();
							}else{
								OnRndEnc(currentMapNo,warpPointControl.actWarpPoint.data.actionPosition.xz.XZ2No());
								
								OffLock(currentMapNo,warpPointControl.actWarpPoint.data.actionPosition.xz.XZ2No());
							}
						}
					}
					break;
					
				case 3:
					addLight = actLight[currentMapNo].l;
					wkObj = actL.actList[addLight[actLightCount].head.actionIndex].obj;
					if(wkObj != null){
						lightControl = wkObj.GetComponent<ActLightControl>();
						if(lightControl != null){
							wkActLight1 = lightControl.actLight;
							wkActLight1.Set(addLight[actLightCount++]);
							
							lightControl.ActionInit();
						}
					}
					break;
					
				case 4:
					addEvent = actEvent[currentMapNo].l;
					wkObj = actL.actList[addEvent[actEventCount].head.actionIndex].obj;
					if(wkObj != null){
						eventControl = wkObj.GetComponent<ActEventControl>();
						if(eventControl != null){
							wkActEvent1 = eventControl.actEvent;
							wkActEvent1.Set(addEvent[actEventCount++]);
							// Same rule without locking: encounters are off at the cell while the
							// action is active and unfinished, and back on otherwise.
							if(wkObj.activeSelf){
								eventControl.ActionInit();
								if(!wkActEvent1.EndFlg()){
									OffRndEnc(currentMapNo,eventControl.actEvent.data.actionPosition.xz.XZ2No());
								}else{
									OnRndEnc(currentMapNo,eventControl.actEvent.data.actionPosition.xz.XZ2No());
								}
							}else{
								OnRndEnc(currentMapNo,eventControl.actEvent.data.actionPosition.xz.XZ2No());
							}
						}
					}
					break;
				case 5:
					addSearch = actSearch[currentMapNo].l;
					wkObj = actL.actList[addSearch[actSearchCount].head.actionIndex].obj;
					if(wkObj != null){
						searchControl = wkObj.GetComponent<ActSearchControl>();
						if(searchControl != null){
							wkActSearch1 = searchControl.actSearch;
							wkActSearch1.Set(addSearch[actSearchCount++]);
							if(wkObj.activeSelf){
								searchControl.ActionInit();
								if(!wkActSearch1.EndFlg()){
									OffRndEnc(currentMapNo,searchControl.actSearch.data.actionPosition.xz.XZ2No());
								}else{
									OnRndEnc(currentMapNo,searchControl.actSearch.data.actionPosition.xz.XZ2No());
								}
								// On a revisit, the item rolled on the first visit is reloaded
								// instead of being rolled again; the first roll happens in
								// ActSearchSet.
								if(wkObj.activeSelf && !wkActSearch1.EndFlg() && mapPlayCount[currentMapNo] > 1){
									searchControl.SetItemLoad();
								}
							}else{
								OnRndEnc(currentMapNo,searchControl.actSearch.data.actionPosition.xz.XZ2No());
							}
						}
					}
					break;
				case 6:
					addMoveLock = actMoveLock[currentMapNo].l;
					wkObj = actL.actList[addMoveLock[actMoveLockCount].head.actionIndex].obj;
					if(wkObj != null){
						moveLockControl = wkObj.GetComponent<ActMoveLockControl>();
						if(moveLockControl != null){
							wkActMoveLock1 = moveLockControl.actMoveLock;
							wkActMoveLock1.Set(addMoveLock[actMoveLockCount++]);
							
							if(wkObj.activeSelf){
								moveLockControl.ActionInit();
							}
						}
					}
					break;
				case 7:
					addJump = actJump[currentMapNo].l;
					wkObj = actL.actList[addJump[actJumpCount].head.actionIndex].obj;
					if(wkObj != null){
						jumpControl = wkObj.GetComponent<ActJumpControl>();
						if(jumpControl != null){
							wkActJump1 = jumpControl.actJump;
							wkActJump1.Set(addJump[actJumpCount++]);
							if(wkObj.activeSelf){
								jumpControl.ActionInit();
								if(!wkActJump1.EndFlg()){
									OffRndEnc(currentMapNo,jumpControl.actJump.data.actionPosition.xz.XZ2No());
								}else{
									OnRndEnc(currentMapNo,jumpControl.actJump.data.actionPosition.xz.XZ2No());
								}
								
							}else{
								OnRndEnc(currentMapNo,jumpControl.actJump.data.actionPosition.xz.XZ2No());
							}
						}
					}
					break;
				case 9:
					addTreasure = actTreasure[currentMapNo].l;
					wkObj = actL.actList[addTreasure[actTreasureCount].head.actionIndex].obj;
					if(wkObj != null){
						treasureControl = wkObj.GetComponent<ActTreasureControl>();
						if(treasureControl != null){
							wkActTreasure1 = treasureControl.actTreasure;
							wkActTreasure1.Set(addTreasure[actTreasureCount++]);
							if(wkObj.activeSelf){
								treasureControl.ActionInit();
								if(!wkActTreasure1.EndFlg()){
									OffRndEnc(currentMapNo,treasureControl.actTreasure.data.actionPosition.xz.XZ2No());
								}else{
									OnRndEnc(currentMapNo,treasureControl.actTreasure.data.actionPosition.xz.XZ2No());
								}
								// Same reload rule for chests, whose first roll happens in
								// ActTreasureSet.
								if(wkObj.activeSelf && !wkActTreasure1.EndFlg() && mapPlayCount[currentMapNo] > 1){
									treasureControl.SetItemLoad();
								}
							}else{
								OnRndEnc(currentMapNo,treasureControl.actTreasure.data.actionPosition.xz.XZ2No());
							}
						}
					}
					break;
				case 12:
					addRecovery = actRecovery[currentMapNo].l;
					wkObj = actL.actList[addRecovery[actRecoveryCount].head.actionIndex].obj;
					if(wkObj != null){
						recoveryControl = wkObj.GetComponent<ActRecoveryControl>();
						if(recoveryControl != null){
							wkActRecovery1 = recoveryControl.actRec;
							wkActRecovery1.Set(addRecovery[actRecoveryCount++]);
							
							// Recovery points touch the encounter setting only when active; an
							// inactive one leaves the cell as it was.
							if(wkObj.activeSelf){
								recoveryControl.ActionInit();
								if(!wkActRecovery1.EndFlg()){
									OffRndEnc(currentMapNo,recoveryControl.actRec.data.actionPosition.xz.XZ2No());
								}else{
									OnRndEnc(currentMapNo,recoveryControl.actRec.data.actionPosition.xz.XZ2No());
								}
							}
						}
					}
					break;
				case 13:
					addTrap = actTrap[currentMapNo].l;
					wkObj = actL.actList[addTrap[actTrapCount].head.actionIndex].obj;
					if(wkObj != null){
						trapControl = wkObj.GetComponent<ActTrapControl>();
						if(trapControl != null){
							wkActTrap1 = trapControl.actTrap;
							wkActTrap1.Set(addTrap[actTrapCount++]);
							
							if(wkObj.activeSelf){
								trapControl.ActionInit();
								if(!wkActTrap1.EndFlg()){
									OffRndEnc(currentMapNo,trapControl.actTrap.data.actionPosition.xz.XZ2No());
								}else{
									OnRndEnc(currentMapNo,trapControl.actTrap.data.actionPosition.xz.XZ2No());
								}
							}else{
								OnRndEnc(currentMapNo,trapControl.actTrap.data.actionPosition.xz.XZ2No());
							}
						}
					}
					break;
				case 14:
					addLock = actLock[currentMapNo].l;
					wkObj = actL.actList[addLock[actLockCount].head.actionIndex].obj;
					if(wkObj != null){
						lockControl = wkObj.GetComponent<ActLockControl>();
						if(lockControl != null){
							wkActLock1 = lockControl.actLock;
							wkActLock1.Set(addLock[actLockCount++]);
							
							if(wkObj.activeSelf){
								lockControl.ActionInit();
							}
						}
					}
					break;
				case 15:
					addUnlock = actUnlock[currentMapNo].l;
					wkObj = actL.actList[addUnlock[actUnlockCount].head.actionIndex].obj;
					if(wkObj != null){
						unlockControl = wkObj.GetComponent<ActUnlockControl>();
						if(unlockControl != null){
							wkActUnlock1 = unlockControl.actUnlock;
							wkActUnlock1.Set(addUnlock[actUnlockCount++]);
							
							if(wkObj.activeSelf){
								unlockControl.ActionInit();
							}
						}
					}
					break;
				case 16:
					addDoor = actDoor[currentMapNo].l;
					wkObj = actL.actList[addDoor[actDoorCount].head.actionIndex].obj;
					if(wkObj != null){
						doorControl = wkObj.GetComponent<ActDoorControl>();
						if(doorControl != null){
							wkActDoor1 = doorControl.actDoor;
							wkActDoor1.Set(addDoor[actDoorCount++]);
							
							if(wkObj.activeSelf){
								doorControl.ActionInit();
							}
						}
					}
					break;
				case 100:
					addSymbolEncount = actSymbolEncount[currentMapNo].l;
					wkObj = actL.actList[addSymbolEncount[actSymbolEncountCount].head.actionIndex].obj;
					if(wkObj != null){
						symbolEncountControl = wkObj.GetComponent<ActSymbolEncountControl>();
						if(symbolEncountControl != null){
							wkActSymbolEncount1 = symbolEncountControl.actSymbolEncount;
							wkActSymbolEncount1.Set(addSymbolEncount[actSymbolEncountCount++]);
							
							// Symbol encounters do not touch the grid; a stored pillEndFlg replays
							// PillEnd after init.
							if(wkObj.activeSelf){
								symbolEncountControl.ActionInit();
								if(symbolEncountControl.actSymbolEncount.data.pillEndFlg){
									symbolEncountControl.PillEnd();
								}
							}
						}
					}
					break;
				case 900:
					addPlayerInit = actPlayerInit[currentMapNo].l;
					wkObj = actL.actList[addPlayerInit[actPlayerInitCount].head.actionIndex].obj;
					if(wkObj != null){
						playerInitControl = wkObj.GetComponent<ActPlayerInitControl>();
						if(playerInitControl != null){
							wkActPlayerInit1 = playerInitControl.actPlayerInit;
							wkActPlayerInit1.Set(addPlayerInit[actPlayerInitCount++]);
							
							if(RestartFlg2){
								if(dGData.battleInfo.battleType == 1 || dGData.battleInfo.battleType >= 10){
									if(dGData.battleInfo.Result == 11){//後退ならプレイヤー初期座標を強制的にプレバトル座標に戻す
										wkActPlayerInit1.data.startPosition.NTPSet(dGData.prePosition);
									}
								}
							}
							playerInitControl.ActionInit();
						}
					}
					break;
				default:
					break;
				}
				
				actCount++;
				
				// The denominator is count + 2 to leave room for the treasure and search steps, so
				// with 8 actions, the third reaches 30.
				lgctrl.perDat[1] = ((float)actCount / (float)(actL.actList.Count+2)) * 100.0f;
				yield return 0;
			}
			yield return 0;
		}
		
		ActTreasureSet();
		lgctrl.perDat[1] = (float)actCount + (float)(1 / (actL.actList.Count+2) * 100);
		
		ActSearchSet();
		
		lgctrl.perDat[1] = 100.0f;
		
		// On a resume these steps never ran through DCDInit, so their flags are raised here to let
		// DCDInitEndCheck finish.
		if(procSwitch == 200){
			procActionLoadFlg = true;
			procMapLoadFlg = true;
			procTreasureSetFlg = true;
			procMapSetFlg = true;
		}
		
		procActionSetFlg = true;
		
		yield return 0;
	}
	
	private void ActCountClear(){
		actWarpPointCount = 0;
		actSwitchCount = 0;
		actLightCount = 0;
		actEventCount = 0;
		actSearchCount = 0;
		actMoveLockCount = 0;
		actJumpCount = 0;
		actDestroyCount = 0;
		actTreasureCount = 0;
		
		actMoveObjCount = 0;
		actPutCount = 0;
		actRecoveryCount = 0;
		
		actTrapCount = 0;
		
		actLockCount = 0;
		actUnlockCount = 0;
		actDoorCount = 0;
		
		actSymbolEncountCount = 0;
		
		actRandomEncountCount = 0;
		
		actPlayerInitCount = 0;
	}
	
	private void ActCount2Clear(){
		actWarpPointCount2 = 0;
		actSwitchCount2 = 0;
		actLightCount2 = 0;
		actEventCount2 = 0;
		actSearchCount2 = 0;
		actMoveLockCount2 = 0;
		actJumpCount2 = 0;
		actDestroyCount2 = 0;
		actTreasureCount2 = 0;
		
		actMoveObjCount2 = 0;
		actPutCount2 = 0;
		actRecoveryCount2 = 0;
		
		actTrapCount2 = 0;
		
		actLockCount2 = 0;
		actUnlockCount2 = 0;
		actDoorCount2 = 0;
		
		actSymbolEncountCount2 = 0;
		
		actRandomEncountCount2 = 0;
		
		actPlayerInitCount2 = 0;
	}
	
	/// <summary>
	/// A floor whose file cannot be read keeps mapLoadFlg false, and MapSet then leaves dGData's
	/// grid unchanged for it.
	/// </summary>
	private void MapLoad(){
		wkMapCount = 0;
		while(wkMapCount < mapCount){
			if((wkMapData2 = binaryLoad.LoadFromBinaryFile<NTMapData[]>(Application.streamingAssetsPath
				                                              + mapPath + qd.floors[wkMapCount].mapName + mapExtension)) != null){
				mapData2[wkMapCount].l = wkMapData2;
				
				mapLoadFlg[wkMapCount] = true;
			}

			wkMapCount++;
		}
		
		procMapLoadFlg = true;
	}
	
	//MapSet
	private void MapSet(){
		// The first entry raises the play count from 0 to 1 and sets mapPlayType 1; each return
		// raises it further and sets 2. procMapSetFlg is set even when the grid did not load.
		if(mapLoadFlg[currentMapNo]){
			dGData.mapData = mapData2[currentMapNo].l;
			dGData.miniMap = allMiniMap[currentMapNo];
			
			mapPlayCount[currentMapNo]++;
			
			if(mapPlayCount[currentMapNo] > 1){
				dGData.mapPlayType = 2;
			}else{
				dGData.mapPlayType = 1;
			}
		}	
		
		procMapSetFlg = true;
	}

	private void DebugLogMap(){
		for(int l3 = 49; l3>= 0; l3--){
		}
	}

	/// <summary>
	/// Reads every floor's action file in order. wkMapCount is the floor index shared by ObjSet and
	/// AddSet, and actionLoadFlg is set even when a file is missing.
	/// </summary>
	private void ActionLoad(){
		wkMapCount = 0;
		while(wkMapCount < mapCount){
			ActionInstance();
			ObjSet();
			actionLoadFlg[wkMapCount] = true;
			wkMapCount++;
		}

		procActionLoadFlg = true;
	}

	
	/// <summary>
	/// New lists per floor. AddSet stores these list objects themselves, so reusing them would make
	/// floors share records.
	/// </summary>
	private void ActionInstance(){
		addWarpPoint = new List<NTActWarpPoint>();
		addSwitch = new List<NTActSwitch>();
		addLight = new List<NTActLight>();
		addEvent = new List<NTActEvent>();
		addSearch = new List<NTActSearch>();
		addMoveLock = new List<NTActMoveLock>();
		addJump = new List<NTActJump>();
		addDestroy = new List<NTActDestroy>();
		addTreasure = new List<NTActTreasure>();
		
		addMoveObj = new List<NTActMoveObj>();
		addPut = new List<NTActPut>();
		addRecovery = new List<NTActRecovery>();
		
		addTrap = new List<NTActTrap>();
		
		addLock = new List<NTActLock>();
		addUnlock = new List<NTActUnlock>();
		addDoor = new List<NTActDoor>();
		
		addSymbolEncount = new List<NTActSymbolEncount>();
		
		addRandomEncount = new List<NTActRandomEncount>();
		
		addPlayerInit = new List<NTActPlayerInit>();
	}
	
	/// <summary>
	/// Sorts each record by actionType into the add* lists; types 2, 8, 10, 11 and unknown types
	/// are skipped. When the file is missing it returns before AddSet, leaving that floor's stores
	/// at their defaults.
	/// </summary>
	private void ObjSet(){
		actData = binaryLoad.LoadFromBinaryFile<List<NTActionData>>(Application.streamingAssetsPath + actionPath
			+ qd.floors[wkMapCount].actionFileName + actionExtension);

		if(actData == null){
			return;
		}

		listCount = 0;
		while(listCount < actData.Count)
		{
			wkact = actData[listCount];
			
			switch(wkact.actionType){
			case 2:
				break;
			case 8:
				break;
			case 10:
				break;
			case 11:
				break;
				
			case 1://アクションワープイベント
				ActWarpPointRead();
				break;
			case 3://アクションライトイベント
				ActLightRead();
				break;
			case 4://アクションイベント
				ActEventRead();
				break;
			case 5://アクションサーチ
				ActSearchRead();
				break;
			case 6://アクションムーブロック
				ActMoveLockRead();
				break;
			case 7://アクションジャンプ
				ActJumpRead();
				break;
			case 9://アクショントレジャー
				ActTreasureRead();
				break;
			case 12://アクションリカバリー
				ActRecoveryRead();
				break;
			case 13://アクショントラップ
				ActTrapRead();
				break;
			case 14://アクションロック
				ActLockRead();
				break;
			case 15://アクションアンロック
				ActUnlockRead();
				break;
			case 16://アクションドア
				ActDoorRead();
				break;
			case 100://アクションシンボルエンカウント
				ActSymbolEncountRead();
				break;
			case 900://スタート位置指定
				ActPlayerInitRead();
				break;
			default:
				break;
			}
			listCount++;
		}

		AddSet();
	}
	
	/// <summary>
	/// Only the handled types are stored; the switch, destroy, move-object, put and
	/// random-encounter lists are built but not kept.
	/// </summary>
	private void AddSet(){
		actWarpPoint[wkMapCount].l = addWarpPoint;
		actLight[wkMapCount].l = addLight;
		actEvent[wkMapCount].l = addEvent;
		actSearch[wkMapCount].l = addSearch;
		actMoveLock[wkMapCount].l = addMoveLock;
		actJump[wkMapCount].l = addJump;
		actTreasure[wkMapCount].l = addTreasure;
		
		actRecovery[wkMapCount].l = addRecovery;
		
		actTrap[wkMapCount].l = addTrap;
		
		actLock[wkMapCount].l = addLock;
		actUnlock[wkMapCount].l = addUnlock;
		actDoor[wkMapCount].l = addDoor;
		
		actSymbolEncount[wkMapCount].l = addSymbolEncount;

		actPlayerInit[wkMapCount].l = addPlayerInit;
	}
	
	//NTActWarpPoint
	private void ActWarpPointRead(){
		// Each *Read method creates a fresh record, fills it from the current file record by
		// reference and appends it, so every stored record is a separate object.
		wkActWarpPoint1 = new NTActWarpPoint();
		wkact.Get(ref wkActWarpPoint1);
		addWarpPoint.Add(wkActWarpPoint1);
	}
	//NTActLight
	private void ActLightRead(){
		wkActLight1 = new NTActLight();
		wkact.Get(ref wkActLight1);
		addLight.Add(wkActLight1);
	}
	//NTActEvent
	private void ActEventRead(){
		wkActEvent1 = new NTActEvent();
		wkact.Get(ref wkActEvent1);
		addEvent.Add(wkActEvent1);
	}
	//NTActSearch
	private void ActSearchRead(){
		wkActSearch1 = new NTActSearch();
		wkact.Get(ref wkActSearch1);
		addSearch.Add(wkActSearch1);
	}
	//NTActMoveLock
	private void ActMoveLockRead(){
		wkActMoveLock1 = new NTActMoveLock();
		wkact.Get(ref wkActMoveLock1);
		addMoveLock.Add(wkActMoveLock1);
	}
	//NTActJump
	private void ActJumpRead(){
		wkActJump1 = new NTActJump();
		wkact.Get(ref wkActJump1);
		addJump.Add(wkActJump1);
	}
	//NTActTreasure
	private void ActTreasureRead(){
		wkActTreasure1 = new NTActTreasure();
		wkact.Get(ref wkActTreasure1);
		addTreasure.Add(wkActTreasure1);
	}
	//NTActRecovery
	private void ActRecoveryRead(){
		wkActRecovery1 = new NTActRecovery();
		wkact.Get(ref wkActRecovery1);
		addRecovery.Add(wkActRecovery1);
	}
	//NTActTrap
	private void ActTrapRead(){
		wkActTrap1 = new NTActTrap();
		wkact.Get(ref wkActTrap1);
		addTrap.Add(wkActTrap1);
	}
	//NTActLock
	private void ActLockRead(){
		wkActLock1 = new NTActLock();
		wkact.Get(ref wkActLock1);
		addLock.Add(wkActLock1);
	}
	//NTActUnlock
	private void ActUnlockRead(){
		wkActUnlock1 = new NTActUnlock();
		wkact.Get(ref wkActUnlock1);
		addUnlock.Add(wkActUnlock1);
	}
	//NTActDoor
	private void ActDoorRead(){
		wkActDoor1 = new NTActDoor();
		wkact.Get(ref wkActDoor1);
		addDoor.Add(wkActDoor1);
	}
	//NTActSymbolEncount
	private void ActSymbolEncountRead(){
		wkActSymbolEncount1 = new NTActSymbolEncount();
		wkact.Get(ref wkActSymbolEncount1);
		addSymbolEncount.Add(wkActSymbolEncount1);
	}
	//NTActPlayerInit
	private void ActPlayerInitRead(){
		wkActPlayerInit1 = new NTActPlayerInit();
		wkact.Get(ref wkActPlayerInit1);
		// The start is copied into the target fields so the file's original start survives later
		// saves and floor moves that overwrite startPosition; SetStartPlayerInit restores it from
		// there.
		wkActPlayerInit1.data.targetPosition.NTPSet(wkActPlayerInit1.data.startPosition);
		wkActPlayerInit1.data.targetDir = wkActPlayerInit1.data.startDir;
		addPlayerInit.Add(wkActPlayerInit1);
	}
	
	/// <summary>
	/// Returns [item id, count], or [-1, 0] when the drop list yields nothing.
	/// </summary>
	private List<int> GetDropItem(DropListDataSet dldat){
		List<int> allReturn = new List<int>{-1,0};

		TBoxItem retItem = dldat.GetItem();

		if(retItem != null){
			allReturn[0] = retItem.id;
			allReturn[1] = retItem.count;
		}

		return allReturn;
	}
	

	
	private void ActSearchSet(){
		//マップセット済みの場合は行わない
		if(procSwitch == 200 || mapPlayCount[currentMapNo] > 1){
			return;
		}
		
		// Each search point rolls from the floor's mining, harvest or survey table, chosen by
		// eventType; other event types get no roll.
		addSearch = actSearch[currentMapNo].l;
		for(int i = 0; i < addSearch.Count; i++)
		{
			switch(addSearch[i].data.eventType)
			{
			case 0://採掘
				searchControl = actL.actList[addSearch[i].head.actionIndex]
					.obj.GetComponent<ActSearchControl>();
				List<int> dropItemA = GetDropItem(new DropListDataSet(gameDatas.loadDataSetDynamicCached<DropListDataSet>()[qd.floors[currentMapNo].mining]));
				searchControl.actSearch.DropItemSet(dropItemA[0],dropItemA[1]);
				searchControl.CheckGetItem();
				break;
			case 1://収穫
				searchControl = actL.actList[addSearch[i].head.actionIndex]
					.obj.GetComponent<ActSearchControl>();
				List<int> dropItemH = GetDropItem(new DropListDataSet(gameDatas.loadDataSetDynamicCached<DropListDataSet>()[qd.floors[currentMapNo].harvest]));
				searchControl.actSearch.DropItemSet(dropItemH[0],dropItemH[1]);
				searchControl.CheckGetItem();
				break;
			case 2://探査
				searchControl = actL.actList[addSearch[i].head.actionIndex]
					.obj.GetComponent<ActSearchControl>();
				List<int> dropItemS = GetDropItem(new DropListDataSet(gameDatas.loadDataSetDynamicCached<DropListDataSet>()[qd.floors[currentMapNo].survey]));
				searchControl.actSearch.DropItemSet(dropItemS[0],dropItemS[1]);
				searchControl.CheckGetItem();
				break;
			default:
				break;
			}
		}
		
		// Every unfinished search point then receives its item, including those with an event type
		// that had no roll.
		for(int i = 0; i < actSearch[currentMapNo].l.Count;i++){
			searchControl = actL.actList[actSearch[currentMapNo].l[i].head.actionIndex]
				.obj.GetComponent<ActSearchControl>();
			if(!searchControl.actSearch.EndFlg()){
				searchControl.SetItem();
			}
		}
	}
	
	/// <summary>
	/// Skipped on a resume or revisit, but procTreasureSetFlg is set either way. Every chest rolls
	/// an item from the table picked by its rank through the floor's tBoxRank, and chests with
	/// rndFlg join a random pool.
	/// </summary>
	private void ActTreasureSet(){
		//マップセット済みの場合は行わない
		if(procSwitch != 200 && mapPlayCount[currentMapNo] <= 1){
			addTreasure = actTreasure[currentMapNo].l;
			rndsel.AllClear();
			rscnt = 0;
			while(rscnt < addTreasure.Count)
			{
				if(addTreasure[rscnt].data.rndFlg){
					rndsel.Add(addTreasure[rscnt].head.actionIndex,1);
				}
				
				treasureControl = actL.actList[addTreasure[rscnt].head.actionIndex]
					.obj.GetComponent<ActTreasureControl>();
				List<int> dropItem = GetDropItem(new DropListDataSet(gameDatas.loadDataSetDynamicCached<DropListDataSet>()[qd.floors[currentMapNo].tBoxRank[treasureControl.actTreasure.data.rank]]));
				treasureControl.actTreasure.DropItemSet(dropItem[0],dropItem[1]);
				treasureControl.CheckGetItem();
				rscnt++;
			}
			
			// If the pool holds more chests than tBoxRnd, the surplus is drawn and ended. With 5
			// pooled chests and tBoxRnd 2, rndsel is asked for 3, and each returned chest gets
			// ActionEnd after sorting.
			if(rndsel.dat.Count > qd.floors[currentMapNo].tBoxRnd)
			{
				retsel = rndsel.Gets(rndsel.dat.Count - qd.floors[currentMapNo].tBoxRnd);
				retsel.Sort();
				
				rscnt = 0;
				while(rscnt < retsel.Count)
				{
					treasureControl = actL.actList[retsel[rscnt]]
						.obj.GetComponent<ActTreasureControl>();
					treasureControl.ActionEnd();
					rscnt++;
				}
			}
			
			//抽選を勝ったアイテムを各宝箱にコピー
			for(int i = 0; i < actTreasure[currentMapNo].l.Count;i++)
			{
				treasureControl = actL.actList[actTreasure[currentMapNo].l[i].head.actionIndex]
					.obj.GetComponent<ActTreasureControl>();
				
				if(!treasureControl.actTreasure.EndFlg()){
					treasureControl.SetItem();
				}
			}
		}
		
		procTreasureSetFlg = true;
	}
	
	/// <summary>
	/// Stops music and sounds and switches to the root node named by dGData.actionEventNode;
	/// SaveProc calls it after an event save.
	/// </summary>
	private void GoADVScene()
	{
		sounds.StopBgm();
		sounds.StopSoundAll();

		RootManager.nextRootNode(dGData.actionEventNode);
		RootManager.goRootNode();
	}
	
	/// <summary>
	/// For a normal save, the current position and converted direction become the floor's first
	/// player start. For a town exit, the start is reset to floor 0's original one.
	/// </summary>
	public void SaveProcPlayerInit(){
		if(retTownDialog != 1){
			actPlayerInit[currentMapNo].l[0].data.startPosition.NTPSet(dGData.nowPosition);
			NTDirConvert ndc = new NTDirConvert();
			ndc.Set(dGData.playerDir);
			actPlayerInit[currentMapNo].l[0].data.startDir = ndc.No2Bit();
		}else{
			SetStartPlayerInit();
		}
	}
	
	/// <summary>
	/// Uses targetPosition and targetDir, which ActPlayerInitRead copied from the file, and
	/// switches currentMapNo to 0.
	/// </summary>
	public void SetStartPlayerInit(){
		//プレイヤーの初期値をリセット
		currentMapNo = 0;
		actPlayerInit[currentMapNo].l[0].data.startPosition.NTPSet(actPlayerInit[currentMapNo].l[0].data.targetPosition);
		actPlayerInit[currentMapNo].l[0].data.startDir = actPlayerInit[currentMapNo].l[0].data.targetDir;
	}
	
	/// <summary>
	/// Multi-frame save, one step per call: 1 fades, 2 uploads action state, 3 waits for movement
	/// and upload to stop and stores the player start. Step 4 starts the two write coroutines, 5
	/// collects them, and 6 moves to the event scene. Progress in perDat[3] goes 0, 50, 60, then 20
	/// per finished writer up to 100.
	/// </summary>
	private void SaveProc(){
		switch(saveProcSwitch){
			
		case 0:
			break;
		
		case 1://セーブシーン特定のフェードイン
			ep.StartFIFO(2,0.5f);//フェードイン
			saveProcSwitch = 2;
			break;
		
		case 2://初期化用情報かき換え＋アクションセットでセーブ
			lgctrl.perDat[3] = 0;
			
			dGData.actionFlg = false;
			dGData.actionType = 0;
			dGData.actionEventSwitch = 0;
			
			// Upload is skipped while the player is moving, a warp is running or an upload has
			// already happened; saveProcUpLoadFlg tells FloorMove the upload is done.
			if(!dGData.moveFlg2 && !actionWarpFlg && actionUpLoadSwitch == 0){//マップ移動中は止める
				if(actionUpLoadIEFlg){
					saveProcUpLoadFlg = true;
					ActionUpLoad();
				}else{
					saveProcUpLoadFlg = true;
					ActionUpLoad();
				}
			}
			
			lgctrl.perDat[3] = 50;
			saveProcSwitch = 3;
			break;
			
		case 3://アクションの終了確認
			// Waits until movement stops and no upload is running, then resets the upload switch
			// for the next save or floor move.
			if(!dGData.moveFlg2 && actionUpLoadSwitch != 1){
				actionUpLoadIEFlg = false;
				actionUpLoadSwitch = 0;
				
				SaveProcPlayerInit();
				
				saveProcUpLoadFlg = false;
				
				saveProcSwitch = 4;
				
				lgctrl.perDat[3] = 60;
			}
			
			break;
		case 4://ファイルの書き込み
			// Coroutines for this component and for dGData run side by side between SaveSyncStart
			// and SaveSyncEnd.
			if(cordc != null){
				cordc = null;
			}
			cordc = gameDatas.Instance.userData.dungeonSaveLoad.dc.SetSync(transform.GetComponent<DCData>());
			
			if(cordg != null){
				cordg = null;
			}
			cordg = gameDatas.Instance.userData.dungeonSaveLoad.dg.SetSync(dGData);
			
			gameDatas.Instance.userData.dungeonSaveLoad.SaveSyncStart();
			StartCoroutine(cordc);
			StartCoroutine(cordg);

			saveProcSwitch = 5;
			break;
		case 5:
			//完了したものから落としていく
			if(SaveSyncEndFlg && cordc != null){
				StopCoroutine(cordc);
				cordc = null;
				lgctrl.perDat[3] += 20;
			}
			if(dGData.SaveSyncEndFlg && cordg != null){
				StopCoroutine(cordg);
				cordg = null;
				lgctrl.perDat[3] += 20;
			}
			// A quick save returns to idle at 0, which Update's quick save and GoTown watch for;
			// an event save goes on to step 6.
			if(SaveSyncEndFlg && dGData.SaveSyncEndFlg){
				gameDatas.Instance.userData.dungeonSaveLoad.SaveSyncEnd();
				SaveSyncEndFlg = false;
				dGData.SaveSyncEndFlg = false;
				lgctrl.perDat[3] = 100;
				
				if(saveProcFlg){//クイックセーブ時
					saveProcFlg = false;
					saveProcSwitch = 0;
				}else{
					saveProcSwitch = 6;
				}
			}

			break;
		case 6://セーブ完了⇒ADV
			// Step 10 has no case, so later calls do nothing while the scene changes.
			saveProcSwitch = 10;
			GoADVScene();

			break;
		default:
			break;
		}
	}
}
