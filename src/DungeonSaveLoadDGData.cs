/*
 * Holds a serializable snapshot of the dungeon's map, movement, speed and action state, and copies
 * it to and from a DGData or another snapshot. Set(DGData) and SetSync(DGData) read the same
 * fields, but SetSync spreads the copy across coroutine steps and then sets SaveSyncEndFlg on the
 * source. Neither reads the positions, turn counts, turnDist, rndEnc or actionTargetPoint.
 * Set(DungeonSaveLoadDGData) reads every field. The two Get methods write the same field list back
 * out, including the fields the DGData reads skip.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// [System.Serializable] lets Unity's serializer store the public fields. A fresh instance
/// describes a 50 by 50 map with highest index 49 (50 - 1), positions at (-1, -1) and a 10-slot
/// turnDist. Every copy method takes mapSizeMaxX and mapSizeMaxZ straight from the other object
/// instead of recomputing them from mapSizeX and mapSizeZ. The pair therefore only agrees if it
/// already agreed in the source.
/// </summary>
[System.Serializable]
public class DungeonSaveLoadDGData
{
	// マップBGMを再生タイプで演奏するかフラグ専用
	public int mapPlayType = 0;
	// ダンジョンファイル追加用ファイル名
	public string addFileName = string.Empty;
	// ダンジョンファイルに記述されたファイル名
	public string mapFileName = string.Empty;
	// ブロック幅X
	public float blockSizeX = 3.0f;
	// ブロック幅Z
	public float blockSizeZ = 3.0f;
	// マップサイズX
	public int mapSizeX = 50;
	// マップサイズZ
	public int mapSizeZ = 50;
	// マップ配列最大値X
	public int mapSizeMaxX = 50 - 1;
	// マップ配列最大値Z
	public int mapSizeMaxZ = 50 - 1;
	// ステップの高さ
	public float stepOffset = 0.5f;

	// ダンジョンマップ読み込み時処理番号
	public int mapFileProc = -1;
	// マッププロセス遷移用SWフラグ
	public int mapProcSwitch = 0;
	
	// プレイヤーの現在地
	public NTPosition nowPosition = new NTPosition(-1, -1);
	// プレイヤーの過去地
	public NTPosition prePosition = new NTPosition(-1, -1);
	// プレイヤーの移動先
	public NTPosition nextPosition = new NTPosition(-1, -1);
	// プレイヤーの方向
	public int playerDir = 0;
	// プレイヤーの歩数管理
	public int moveCount = 0;
	// 90度回転値
	public NTTurnCount turnCount = new NTTurnCount(0, true);
	// 90度回転値（比較用）
	public NTTurnCount turnCountBack = new NTTurnCount(0, true);
	// 90度回転値（比較用2）
	public NTTurnCount turnCountBack2 = new NTTurnCount(0, true);
	// 回転数カウンター
	public int turnDistCount = 0;
	// 回転数割生成用
	public int turnDistLength = 0;
	// 回転数割格納用
	public float[] turnDist = new float[10];
	// マスタースピード
	public float masterSpeed = 1.0f;
	// 急加速数値
	public float speedUp = 1.5f;
	// 急加速フラグ
	public bool speedUpFlg = false;
	// 加重値
	public float speedWeight = 1.0f;
	// 加重値カウンター
	public int speedWeightCount = 0;
	// 加重値使用フラグ
	public bool speedChangeFlg = false;
	// 一歩進んだ時に減っていく値
	public int cost = 1;
	// ダンジョンのBGM番号
	public int soundNo = 0;
	// 遭遇するエンカウント番号
	public int rndEncListNo = 0;

	// キーボードの移動スピード
	public float panSpeed = 100.0f;
	// ダッシュ時のスピード
	public float runSpeed = 6.0f;
	// キーボードの移動スピード（テスト用）
	public float panSpeed2 = 0;
	// ダッシュ時のスピード（テスト用）
	public float runSpeed2 = 0;
	
	// メカニムのスピード
	public float mecanimSpeed = 1.2f;
	// 通常移動速度
	public float actionSpeed = 2.4f;
	// 通常移動距離
	public float moveDist = 3.0f;
	// ジャンプ移動距離
	public float jumpDist = 6.0f;
	// エンカウントしたマップチップ情報
	public NTRndEncount rndEnc = new NTRndEncount();
	// ダメージ発生トリガー
	public int damageSwitch = 0;	// 0:なし 1:トリガー発動 2:実行完了
	// ダメージ数値表示フラグ
	public int damageDispSwitch = 0;
	// 初回マップのアクションファイル名
	public string actionFileName = string.Empty;
	// キーボード受付フラグ
	public bool actionKeyFlg = false;
	// アクションファイルの実行フラグ
	public bool actionFlg = false;
	// アクションファイルの実行終了フラグ
	public	bool actionEndFlg = false;
	// 移動フラグ
	public	int actionType = 0;
	// カメラ動作フラグ
	public bool actionMapMove = false;
	// プレイヤー動作フラグ
	public bool actionPlayerAnim = false;
	// 移動目的地まで半径距離
	public float actionReachDist = 0.8f;
	// 移動目地地
	public NTPosition actionTargetPoint = new NTPosition(-1, -1);
	// 移動後の向き
	public int actionDir = 1;
	// プレイヤー回転数
	public int actionTurn = 0;
	// 特殊イベント用SWフラグ
	public int actionEventSwitch = -1;
	// 特殊イベントから呼び出す後のイベント先ノード名
	public string actionEventNode = string.Empty;
	// 特殊イベントのアイテム取得ナンバー
	public int actGetItem = -1;
	// 特殊イベントのアイテム取得数
	public int actGetItemCount = 0;

	/// <summary>
	/// Copies only value and string fields from the DGData. nowPosition, prePosition, nextPosition,
	/// the three turn counts, turnDist, rndEnc and actionTargetPoint keep whatever this object
	/// already held, either their defaults or an earlier copy.
	/// </summary>
	public void Set( DGData dg )
	{
		mapPlayType = dg.mapPlayType;
		addFileName = dg.addFileName;
		mapFileName = dg.mapFileName;
		blockSizeX = dg.blockSizeX;
		blockSizeZ = dg.blockSizeZ;
		mapSizeX = dg.mapSizeX;
		mapSizeZ = dg.mapSizeZ;
		mapSizeMaxX = dg.mapSizeMaxX;
		mapSizeMaxZ = dg.mapSizeMaxZ;
		stepOffset = dg.stepOffset;
		mapFileProc = dg.mapFileProc;
		mapProcSwitch = dg.mapProcSwitch;
		// The facing is taken here even though the matching position fields are not, so direction
		// and position can come from different sources after this call.
		playerDir = dg.playerDir;
		moveCount = dg.moveCount;
		turnDistCount = dg.turnDistCount;
		turnDistLength = dg.turnDistLength;
		masterSpeed = dg.masterSpeed;
		speedUp = dg.speedUp;
		speedUpFlg = dg.speedUpFlg;
		speedWeight = dg.speedWeight;
		speedWeightCount = dg.speedWeightCount;
		speedChangeFlg = dg.speedChangeFlg;
		cost = dg.cost;
		soundNo = dg.soundNo;
		rndEncListNo = dg.rndEncListNo;
		panSpeed = dg.panSpeed;
		runSpeed = dg.runSpeed;
		panSpeed2 = dg.panSpeed2;
		runSpeed2 = dg.runSpeed2;
		mecanimSpeed = dg.mecanimSpeed;
		actionSpeed = dg.actionSpeed;
		moveDist = dg.moveDist;
		jumpDist = dg.jumpDist;
		damageSwitch = dg.damageSwitch;
		damageDispSwitch = dg.damageDispSwitch;
		actionFileName = dg.actionFileName;
		actionKeyFlg = dg.actionKeyFlg;
		actionFlg = dg.actionFlg;
		actionEndFlg = dg.actionEndFlg;
		actionType = dg.actionType;
		actionMapMove = dg.actionMapMove;
		actionPlayerAnim = dg.actionPlayerAnim;
		actionReachDist = dg.actionReachDist;
		actionDir = dg.actionDir;
		actionTurn = dg.actionTurn;
		actionEventSwitch = dg.actionEventSwitch;
		actionEventNode = dg.actionEventNode;
		actGetItem = dg.actGetItem;
		actGetItemCount = dg.actGetItemCount;
	}

	/// <summary>
	/// Reads the same fields as Set(DGData), but as an iterator, so nothing is copied until it is
	/// enumerated, for example by StartCoroutine. Under Unity's coroutine runner each yield return
	/// 0 waits one frame. The copy therefore spans several frames, and between them this object
	/// holds a mix of old and new values.
	/// </summary>
	public IEnumerator SetSync( DGData dg )
	{
		mapPlayType = dg.mapPlayType;
		addFileName = dg.addFileName;
		mapFileName = dg.mapFileName;
		blockSizeX = dg.blockSizeX;
		blockSizeZ = dg.blockSizeZ;
		mapSizeX = dg.mapSizeX;
		mapSizeZ = dg.mapSizeZ;
		mapSizeMaxX = dg.mapSizeMaxX;
		mapSizeMaxZ = dg.mapSizeMaxZ;
		// First batch done: file names and map size. The two yields in a row let two resumes pass
		// before the next batch.
		yield return 0;
		yield return 0;
		stepOffset = dg.stepOffset;
		mapFileProc = dg.mapFileProc;
		mapProcSwitch = dg.mapProcSwitch;
		playerDir = dg.playerDir;
		moveCount = dg.moveCount;
		yield return 0;
		turnDistCount = dg.turnDistCount;
		turnDistLength = dg.turnDistLength;
		yield return 0;
		yield return 0;
		masterSpeed = dg.masterSpeed;
		speedUp = dg.speedUp;
		speedUpFlg = dg.speedUpFlg;
		speedWeight = dg.speedWeight;
		speedWeightCount = dg.speedWeightCount;
		speedChangeFlg = dg.speedChangeFlg;
		cost = dg.cost;
		soundNo = dg.soundNo;
		rndEncListNo = dg.rndEncListNo;
		panSpeed = dg.panSpeed;
		runSpeed = dg.runSpeed;
		panSpeed2 = dg.panSpeed2;
		runSpeed2 = dg.runSpeed2;
		mecanimSpeed = dg.mecanimSpeed;
		actionSpeed = dg.actionSpeed;
		moveDist = dg.moveDist;
		jumpDist = dg.jumpDist;
		yield return 0;
		damageSwitch = dg.damageSwitch;
		damageDispSwitch = dg.damageDispSwitch;
		actionFileName = dg.actionFileName;
		actionKeyFlg = dg.actionKeyFlg;
		actionFlg = dg.actionFlg;
		actionEndFlg = dg.actionEndFlg;
		actionType = dg.actionType;
		actionMapMove = dg.actionMapMove;
		actionPlayerAnim = dg.actionPlayerAnim;
		actionReachDist = dg.actionReachDist;
		actionDir = dg.actionDir;
		actionTurn = dg.actionTurn;
		actionEventSwitch = dg.actionEventSwitch;
		actionEventNode = dg.actionEventNode;
		actGetItem = dg.actGetItem;
		actGetItemCount = dg.actGetItemCount;
		// The flag is set on the source DGData, not on this object, and only after the last field
		// is copied. Code that waits for it reads a finished copy. Nothing in this class sets it
		// back to false.
		dg.SaveSyncEndFlg = true;
		// The coroutine runs one more step after the flag is raised and then ends.
		yield return 0;
	}
	
	/// <summary>
	/// Full copy from another snapshot. Positions and turn counts are rebuilt through the
	/// NTPosition and NTTurnCount constructors that take the source object. turnDist, rndEnc and
	/// actionTargetPoint are assigned as they are.
	/// </summary>
	public void Set( DungeonSaveLoadDGData dg )
	{
		mapPlayType = dg.mapPlayType;
		addFileName = dg.addFileName;
		mapFileName = dg.mapFileName;
		blockSizeX = dg.blockSizeX;
		blockSizeZ = dg.blockSizeZ;
		mapSizeX = dg.mapSizeX;
		mapSizeZ = dg.mapSizeZ;
		mapSizeMaxX = dg.mapSizeMaxX;
		mapSizeMaxZ = dg.mapSizeMaxZ;
		stepOffset = dg.stepOffset;
		mapFileProc = dg.mapFileProc;
		mapProcSwitch = dg.mapProcSwitch;
		nowPosition = new NTPosition(dg.nowPosition);
		prePosition = new NTPosition(dg.prePosition);
		nextPosition = new NTPosition(dg.nextPosition);
		playerDir = dg.playerDir;
		moveCount = dg.moveCount;
		turnCount = new NTTurnCount(dg.turnCount);
		turnCountBack = new NTTurnCount(dg.turnCountBack);
		turnCountBack2 = new NTTurnCount(dg.turnCountBack2);
		turnDistCount = dg.turnDistCount;
		turnDistLength = dg.turnDistLength;
		// turnDist is an array, so both snapshots now refer to one array. Writing turnDist[0]
		// through either object is seen by the other.
		turnDist = dg.turnDist;
		masterSpeed = dg.masterSpeed;
		speedUp = dg.speedUp;
		speedUpFlg = dg.speedUpFlg;
		speedWeight = dg.speedWeight;
		speedWeightCount = dg.speedWeightCount;
		speedChangeFlg = dg.speedChangeFlg;
		cost = dg.cost;
		soundNo = dg.soundNo;
		rndEncListNo = dg.rndEncListNo;
		panSpeed = dg.panSpeed;
		runSpeed = dg.runSpeed;
		panSpeed2 = dg.panSpeed2;
		runSpeed2 = dg.runSpeed2;
		mecanimSpeed = dg.mecanimSpeed;
		actionSpeed = dg.actionSpeed;
		moveDist = dg.moveDist;
		jumpDist = dg.jumpDist;
		rndEnc = dg.rndEnc;
		damageSwitch = dg.damageSwitch;
		damageDispSwitch = dg.damageDispSwitch;
		actionFileName = dg.actionFileName;
		actionKeyFlg = dg.actionKeyFlg;
		actionFlg = dg.actionFlg;
		actionEndFlg = dg.actionEndFlg;
		actionType = dg.actionType;
		actionMapMove = dg.actionMapMove;
		actionPlayerAnim = dg.actionPlayerAnim;
		actionReachDist = dg.actionReachDist;
		// Unlike nowPosition, prePosition and nextPosition above, this position is assigned
		// directly rather than passed through the NTPosition constructor.
		actionTargetPoint = dg.actionTargetPoint;
		actionDir = dg.actionDir;
		actionTurn = dg.actionTurn;
		actionEventSwitch = dg.actionEventSwitch;
		actionEventNode = dg.actionEventNode;
		actGetItem = dg.actGetItem;
		actGetItemCount = dg.actGetItemCount;
	}
	
	/// <summary>
	/// Writes this snapshot into a DGData, the reverse of Set(DGData). It also writes the
	/// positions, turn counts, turnDist, rndEnc and actionTargetPoint that Set(DGData) never reads.
	/// In a Set(DGData) then Get(DGData) round trip, those fields come back with whatever this
	/// object held before, e.g. (-1, -1) on a fresh instance.
	/// </summary>
	public void Get( DGData dg )
	{
		dg.mapPlayType = mapPlayType;
		dg.addFileName = addFileName;
		dg.mapFileName = mapFileName;
		dg.blockSizeX = blockSizeX;
		dg.blockSizeZ = blockSizeZ;
		dg.mapSizeX = mapSizeX;
		dg.mapSizeZ = mapSizeZ;
		dg.mapSizeMaxX = mapSizeMaxX;
		dg.mapSizeMaxZ = mapSizeMaxZ;
		dg.stepOffset = stepOffset;
		dg.mapFileProc = mapFileProc;
		dg.mapProcSwitch = mapProcSwitch;
		// Assigned as is, with no NTPosition constructor call, unlike Set(DungeonSaveLoadDGData).
		dg.nowPosition = nowPosition;
		dg.prePosition = prePosition;
		dg.nextPosition = nextPosition;
		dg.playerDir = playerDir;
		dg.moveCount = moveCount;
		dg.turnCount = turnCount;
		dg.turnCountBack = turnCountBack;
		dg.turnCountBack2 = turnCountBack2;
		dg.turnDistCount = turnDistCount;
		dg.turnDistLength = turnDistLength;
		// The array itself goes to dg, so this snapshot and dg share one turnDist array
		// afterwards.
		dg.turnDist = turnDist;
		dg.speedUp = speedUp;
		dg.speedUpFlg = speedUpFlg;
		dg.speedWeight = speedWeight;
		dg.speedWeightCount = speedWeightCount;
		dg.speedChangeFlg = speedChangeFlg;
		dg.cost = cost;
		dg.soundNo = soundNo;
		dg.rndEncListNo = rndEncListNo;
		dg.panSpeed = panSpeed;
		dg.runSpeed = runSpeed;
		dg.panSpeed2 = panSpeed2;
		dg.runSpeed2 = runSpeed2;
		dg.mecanimSpeed = mecanimSpeed;
		dg.actionSpeed = actionSpeed;
		dg.moveDist = moveDist;
		dg.jumpDist = jumpDist;
		dg.rndEnc = rndEnc;
		dg.damageSwitch = damageSwitch;
		dg.damageDispSwitch = damageDispSwitch;
		dg.actionFileName = actionFileName;
		dg.actionKeyFlg = actionKeyFlg;
		dg.actionFlg = actionFlg;
		dg.actionEndFlg = actionEndFlg;
		dg.actionType = actionType;
		dg.actionMapMove = actionMapMove;
		dg.actionPlayerAnim = actionPlayerAnim;
		dg.actionReachDist = actionReachDist;
		dg.actionTargetPoint = actionTargetPoint;
		dg.actionDir = actionDir;
		dg.actionTurn = actionTurn;
		dg.actionEventSwitch = actionEventSwitch;
		dg.actionEventNode = actionEventNode;
		dg.actGetItem = actGetItem;
		dg.actGetItemCount = actGetItemCount;
	}
	
	/// <summary>
	/// Same field list as Get(DGData), written into another snapshot. The positions and turn counts
	/// are assigned directly here, while dg.Set(this) would rebuild them through their
	/// constructors.
	/// </summary>
	public void Get( DungeonSaveLoadDGData dg )
	{
		dg.mapPlayType = mapPlayType;
		dg.addFileName = addFileName;
		dg.mapFileName = mapFileName;
		dg.blockSizeX = blockSizeX;
		dg.blockSizeZ = blockSizeZ;
		dg.mapSizeX = mapSizeX;
		dg.mapSizeZ = mapSizeZ;
		dg.mapSizeMaxX = mapSizeMaxX;
		dg.mapSizeMaxZ = mapSizeMaxZ;
		dg.stepOffset = stepOffset;
		dg.mapFileProc = mapFileProc;
		dg.mapProcSwitch = mapProcSwitch;
		dg.nowPosition = nowPosition;
		dg.prePosition = prePosition;
		dg.nextPosition = nextPosition;
		dg.playerDir = playerDir;
		dg.moveCount = moveCount;
		dg.turnCount = turnCount;
		dg.turnCountBack = turnCountBack;
		dg.turnCountBack2 = turnCountBack2;
		dg.turnDistCount = turnDistCount;
		dg.turnDistLength = turnDistLength;
		dg.turnDist = turnDist;
		dg.speedUp = speedUp;
		dg.speedUpFlg = speedUpFlg;
		dg.speedWeight = speedWeight;
		dg.speedWeightCount = speedWeightCount;
		dg.speedChangeFlg = speedChangeFlg;
		dg.cost = cost;
		dg.soundNo = soundNo;
		dg.rndEncListNo = rndEncListNo;
		dg.panSpeed = panSpeed;
		dg.runSpeed = runSpeed;
		dg.panSpeed2 = panSpeed2;
		dg.runSpeed2 = runSpeed2;
		dg.mecanimSpeed = mecanimSpeed;
		dg.actionSpeed = actionSpeed;
		dg.moveDist = moveDist;
		dg.jumpDist = jumpDist;
		dg.rndEnc = rndEnc;
		dg.damageSwitch = damageSwitch;
		dg.damageDispSwitch = damageDispSwitch;
		dg.actionFileName = actionFileName;
		dg.actionKeyFlg = actionKeyFlg;
		dg.actionFlg = actionFlg;
		dg.actionEndFlg = actionEndFlg;
		dg.actionType = actionType;
		dg.actionMapMove = actionMapMove;
		dg.actionPlayerAnim = actionPlayerAnim;
		dg.actionReachDist = actionReachDist;
		dg.actionTargetPoint = actionTargetPoint;
		dg.actionDir = actionDir;
		dg.actionTurn = actionTurn;
		dg.actionEventSwitch = actionEventSwitch;
		dg.actionEventNode = actionEventNode;
		dg.actGetItem = actGetItem;
		dg.actGetItemCount = actGetItemCount;
	}
	
}
