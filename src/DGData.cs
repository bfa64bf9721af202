/*
 * Holds the shared state of one dungeon session as public fields on a single component: map
 * layout, player position and turn data, movement tuning, input state, the route buffer, action
 * events and many flags. Other components read and write these fields directly; DirLightControl,
 * for one, reads turnCount and masterSpeed every frame. The only logic here is Awake, which fills
 * the route buffer with sentinel nodes.
 */
using UnityEngine;
using CoreSystem;
using Talmevia.uGUI;
using System.Collections.Generic;

[System.Serializable]
public class DGData : MonoBehaviour {
    public bool initFlg = true;
    public bool initFlg2 = true;

    public string addFileName = "t";
    //マックのデータ読み込むファイル名
    public string mapFileName = string.Empty;

    //層面のチップを配置する位置
    public float blockSizeX = 3.0f;
    public float blockSizeZ = 3.0f;

    //層面マックのサイス
    public int mapSizeX = 50;    //層面のデータの大きさ
    public int mapSizeZ = 50;    //層面のデータの大きさ
    /// <summary>
    /// Each maximum is the size minus one, the highest index along that axis: 50 cells give indices
    /// 0 to 49. mapData holds mapSizeX times mapSizeZ cells, 50 × 50 = 2500, so changing a size
    /// means changing the maximums and the array length with it.
    /// </summary>
    public int mapSizeMaxX = 49; //層面のデータの最大
    public int mapSizeMaxZ = 49; //層面のデータの最大
    //層面のデータ
    public NTMapData[] mapData = new NTMapData[2500];

    public float stepOffset = 0.5f;

    public int mapFileProc = -1;
    
    /// <summary>
    /// All three positions start at (-1,-1), outside the 0 to 49 cell range, until a real position
    /// is assigned.
    /// </summary>
    public NTPosition nowPosition = new NTPosition(-1,-1);
    public NTPosition prePosition = new NTPosition(-1, -1);
    public NTPosition nextPosition = new NTPosition(-1, -1);

    /// <summary>
    /// DirLightControl reads turnCount with GetTime every frame to turn and dim the lights; the two
    /// Back counters start with the same values.
    /// </summary>
    public NTTurnCount turnCount = new NTTurnCount(0,true);
    public NTTurnCount turnCountBack = new NTTurnCount(0, true);
    public NTTurnCount turnCountBack2 = new NTTurnCount(0, true);

    /// <summary>
    /// Fixed at ten slots, so any index into it must stay within 0 to 9.
    /// </summary>
    public float[] turnDist = new float[10];//移動距離履歴

    /// <summary>
    /// DirLightControl multiplies its light rotation rate by masterSpeed, so 2.0 also turns the map
    /// light twice as fast.
    /// </summary>
    public float masterSpeed = 1.0f;    //歩く速度 １．０が初期設定
    public float speedUp = 1.5f;        //加速の移動比重
    public float speedWeight = 1.0f;    //加速の移動比重
    public int cost = 1;
    public float panSpeed = 100.0f; //移動時に移動方向を変える角速度
    public float runSpeed = 6.0f;   //移動の速さ（プレイヤの歩幅）
    public float mecanimSpeed = 1.2f;   //プレイヤーの足の進む初期設定
    public float actionSpeed = 2.4f;   //プレイヤーの足の進むアクション設定
    public float moveDist = 3.0f;       //移動の歩幅（目的位置までの距離）
    public float jumpDist = 6.0f;       //移動の歩幅（目的位置までの距離）
    public bool moveEndFlg = true;
    
    public int inputKeyDir = -1;
    public int inputKeyMove = -1;
    public NTInputKeyList inputKey = new NTInputKeyList();

    public int mouseDir = -1;
    public int mouseMove = -1;
    public int mouseArrowArea = -1;
    public float directionArea = 50.0f;             ///矢印部分のサイス
    public Vector2 touchPosition = new Vector2(0, 0);
    public Vector3 msStart = new Vector3(0, 80, 0);
    public Vector3 msEnd = new Vector3(1279, 719, 0);
    public Vector3 OutStart = new Vector3(0, 660, 0);
    public Vector3 OutEnd = new Vector3(41, 719, 0);

    public bool moveRoolSearchFlg = true;

    /// <summary>
    /// Sized like mapData, one node per cell (2500 = 50 × 50). The initializer leaves default
    /// elements; Awake replaces each with a sentinel node.
    /// </summary>
    public NTNode[] moveRoot = new NTNode[2500];
    public List<GameObject> markData = new List<GameObject>();
    public NTRndEncount rndEnc = new NTRndEncount();

    public bool fifoFlg = true;
    
    public string actionFileName = string.Empty;
    public float actionReachDist = 0.8f;
    public NTPosition actionTargetPoint = new NTPosition(-1,-1);
    public int actionDir = 1;
    public int actionEventSwitch = -1;
    public string actionEventNode = string.Empty;
    
    private void Awake()    //起動直後に一回だけ呼ばれる行動の前に行う初期化
    {
        // The bound 2500 must equal the length of moveRoot, or the loop runs past the end or
        // leaves nodes unset.
        for (int idx = 0; idx < 2500; idx++)
        {
            // Assigning through a ref local writes the new node straight into the array slot, so
            // the reset holds even if NTNode is a value type.
            ref NTNode node = ref this.moveRoot[idx];
            node = new NTNode(-1, -1, -1, -1, 0, -1, -1, -1, 0);
        }
    }
    public NTBlockData[] blockData;
    public int mapProcSwitch;
    
    public MiniMapData miniMap;
    public MiniMapDataSet miniMapData;
    public GameObject playerObject;
    public Transform playerTransform;

    public int playerDir; //プレイヤの向き 0: -X 1:-Z 2:+X 3:+Z
    public int moveCount;  //移動カウント
    public int turnDistCount = 0;
    public int turnDistLength = 0;

    public bool speedUpFlg = false; //移動速度を増加する。
    public int speedWeightCount = 0;
    public bool speedChangeFlg = false;
    
    public int mapPlayType;
    public int soundNo = 0;
    public int rndEncListNo;

    public float panSpeed2;
    public float runSpeed2;
    public int moveType;
    public bool moveFlg = false;
    public bool moveFlg2 = false;
    public bool rotateFlg = false;
    public bool autoMoveFlg = false;
    public int autoMoveEndType = 0;
    public bool actionMoveFlg = false; //ダンジョンのイベントシーン時の移動
    public bool autoMoveCansel = false;
    public bool moveStopFlg = false;
    public int moveDir;
    public int moveDir2;

    public int inputMode = 0; //0 キーボード/ジョイパッド   1 マウス   2 スマフォタッチ
    public int inputType = 0;
    public bool inputKeyFlg = false; //どんなキーボタンが押さるのかチェック
    public bool inputKeySpeedUp = false;
    public bool inputWaitFlg = false;   //入力防止
    public bool mouseDirFlg = false;
    public bool mouseButtonLeft = false;
    public bool mouseButtonRight = false;
    public float mouseWheel = 0.0f;
    public bool mousePointFlg = false;
    public NTPositionXZ selectPositionXZ;
    public int mouseTouchSwitch = 0;
    public bool menuFlg = false;
    public int moveRootCount;
    public bool moveRootFlg = false;
    public bool moveRootCopyFlg = false;
    public bool moveLayer = false;
    public bool moveRootMarkOnOffFlg = false;

    public bool moveRootMarkFlg = false;
    public bool moveRootMarkPutFlg = false;
    public bool moveRootMarkPutEndFlg = false;

    public bool fifoProcFlg = false;
    public bool posEscFlg = false;
    public int damageSwitch = 0;
    public int damageDispSwitch = 0;
    public bool battleStartFlg = false;

    public SoundManager5 sounds; //サウンド管理用
    public int soundStartSwitch = 0;
    
    
    public bool actionKeyFlg = false;
    public bool actionFlg = false;
    public bool actionEndFlg = false;
    public int actionType;
    public bool actionMapMove = false;
    public bool actionPlayerAnim = false;

    public int actionTurn = 0;

    public bool actionFlgInput = false;

    public NTBattleInfo battleInfo;
    public int actGetItem = 0;
    public int actGetItemCount = 0;
    public bool invDeliveryFlg = false;

    public bool miniMapFlg = false;

    public bool SaveSyncEndFlg = false;
    public bool quickSaveFlg = false;// クイックセーブ（更新セーブ）
    public bool quickSaveStartFlg = false; //クイックセーブの開始
    public bool quickSaveEndFlg = false; //クイックセーブ強制終了

}
