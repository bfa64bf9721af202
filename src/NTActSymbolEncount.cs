/*
 * Holds the state of one symbol-encounter action and the logic that uses it. It builds a bounding
 * area and a padded check area from the move areas, and stamps those areas into a 2500-cell map
 * with the edge direction bits cleared. It also tests positions against the search and start
 * areas, and records a trace of steps that can later be trimmed and read back one direction at a
 * time. SetMoveAreaAll must run after moveArea changes, because SetSymMap masks its edges on
 * moveAreaAll. GetTrace must only run while moveTrace is non-empty, which a true CheckTrace
 * guarantees.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class NTActSymbolEncount {

	public NTActHeader head;
	public NTActSymbolEncountMember data;

	/// <summary>
	/// Starts as action type 100 with index and offset -1 and empty area and trace lists.
	/// checkAreaSize is 5, the padding SetCheckArea adds. symEncList -1 and encListNo 0 are the two
	/// list numbers GetEncListNo picks between.
	/// </summary>
	public NTActSymbolEncount() {

		head = new NTActHeader();
		data = new NTActSymbolEncountMember();

		head.actionIndex = -1;										// イベントインデックス
		head.actionOffset = -1;										// アクションオフセット
		head.actionType = 100;										// アクションタイプ
		data.playerAnimFlg = false;									// プレイヤーアニメ
		data.actionPosition = new NTPosition(0,0);					// 配置座標
		data.actionActive = false;									// 表示状態
		data.targetPosition = new NTPosition(0,0);					// 現在座標
		data.keyFlg = false;										// キー制御
		data.actionDir = 0;											// 方向
		data.enemyType = 1;											// 敵タイプ
		data.displayFlg = true;										// 表示フラグ
		data.moveArea = new List<MoveArea>();						// 移動エリア
		data.moveAreaAll = new MoveArea();							// 移動エリア全体
		data.searchRangeSE = new NTPosition(0,0);					// 探索エリア
		data.checkPointCount = -1;									// チェックポイント数
		data.checkPoint = new List<NTPosition>();					// チェックポイント					
		data.symEncList = -1;										// 遭遇リストNo
		data.encListNo = 0;											// 遭遇リストNo
		data.checkArea = new MoveArea();							// チェックエリア
		data.checkAreaStart = new MoveArea();						// チェック開始エリア
		data.moveTrace = new List<MoveTrace>();						// 移動トレース
		data.bossFlg = false;										// ボスフラグ
		data.pillEndFlg = false;									// 柱終了
		data.endFlg = false;										// アクション終了済みフラグ
		data.initType = 1;											// 初期状態		
		data.moveNo = 0;											// 位置移動No
		data.searchMoveDir = new int[]{0,0};						// 探索時移動方向x,z
		data.searchNextFlg = false;									// 探索次サーチフラグ
		data.moveFlg = false;										// 移動フラグ
		data.mvDir = 0;												// 移動方向
		data.searchCanselFlg = false;								// 探索キャンセルフラグ
		data.searchFlg = false;										// 探索フラグ
		data.checkAreaSize = 5;										// チェックエリアサイズ	
		data.moveStartFlg = false;									// 移動開始フラグ
		data.playerTraceFlg = false;								// プレイヤートレースフラグ
		data.moveTraceFlg = false;									// 移動トレースフラグ
		data.procSwitch = 0;										// 処理スイッチ

	}

	/// <summary>
	/// Builds a new instance from se. Positions, move areas and lists go through the NTPosition and
	/// MoveArea constructors and CloneObj.CloneObject rather than plain assignment; searchRangeSE
	/// and all value fields are assigned as they are.
	/// </summary>
	public NTActSymbolEncount(NTActSymbolEncount se) {

		head = new NTActHeader();
		data = new NTActSymbolEncountMember();

		head.actionIndex = se.head.actionIndex;						// イベントインデックス
		head.actionOffset = se.head.actionOffset;					// アクションオフセット
		head.actionType = se.head.actionType;						// アクションタイプ
		data.playerAnimFlg = se.data.playerAnimFlg;					// プレイヤーアニメ
		data.actionPosition = new NTPosition(se.data.actionPosition);	// 配置座標
		data.actionActive = se.data.actionActive;					// 表示状態
		data.targetPosition = new NTPosition(se.data.targetPosition);	// 現在座標
		data.keyFlg = se.data.keyFlg;								// キー制御
		data.actionDir = se.data.actionDir;							// 方向
		data.enemyType = se.data.enemyType;							// 敵タイプ
		data.displayFlg = se.data.displayFlg;						// 表示フラグ
		data.moveArea = CloneObj.CloneObject(se.data.moveArea);		// 移動エリア
		data.moveAreaAll = new MoveArea(se.data.moveAreaAll);		// 移動エリア全体
		data.searchRangeSE = se.data.searchRangeSE;					// 探索エリア	
		data.checkPointCount = se.data.checkPointCount;			// チェックポイント数
		data.checkPoint = CloneObj.CloneObject(se.data.checkPoint);		// チェックポイント
		data.symEncList = se.data.symEncList;						// 遭遇リストNo
		data.encListNo = se.data.encListNo;							// 遭遇リストNo
		data.checkArea = new MoveArea(se.data.checkArea);			// チェックエリア
		data.checkAreaStart = new MoveArea(se.data.checkAreaStart);	// チェック開始エリア
		data.moveTrace = CloneObj.CloneObject(se.data.moveTrace);		// 移動トレース
		data.bossFlg = se.data.bossFlg;								// ボスフラグ
		data.pillEndFlg = se.data.pillEndFlg;						// 柱終了
		data.endFlg = se.data.endFlg;								// アクション終了フラグ
		data.initType = se.data.initType;							// 初期状態
		data.moveNo = se.data.moveNo;								// 位置移動No
		data.searchMoveDir = CloneObj.CloneObject(se.data.searchMoveDir);	// 探索時移動方向x,z
		data.searchNextFlg = se.data.searchNextFlg;					// 探索次サーチフラグ
		data.moveFlg = se.data.moveFlg;								// 移動フラグ
		data.mvDir = se.data.mvDir;									// 移動方向
		data.searchCanselFlg = se.data.searchCanselFlg;				// 探索キャンセルフラグ
		data.searchFlg = se.data.searchFlg;							// 探索フラグ
		data.checkAreaSize = se.data.checkAreaSize;					// チェックエリアサイズ
		data.moveStartFlg = se.data.moveStartFlg;					// 移動開始フラグ
		data.playerTraceFlg = se.data.playerTraceFlg;				// プレイヤートレースフラグ
		data.moveTraceFlg = se.data.moveTraceFlg;					// 移動トレースフラグ
		data.procSwitch = se.data.procSwitch;						// 処理スイッチ

	}

	// 設定
	public void Set(NTActSymbolEncount se) {

		// Same field-by-field copy as the copy constructor, but written into the existing head and
		// data objects, so anything already holding them sees the new values.
		head.actionIndex = se.head.actionIndex;						// イベントインデックス
		head.actionOffset = se.head.actionOffset;					// アクションオフセット
		head.actionType = se.head.actionType;						// アクションタイプ
		data.playerAnimFlg = se.data.playerAnimFlg;					// プレイヤーアニメ
		data.actionPosition = new NTPosition(se.data.actionPosition);	// 配置座標
		data.actionActive = se.data.actionActive;					// 表示状態
		data.targetPosition = new NTPosition(se.data.targetPosition);	// 現在座標
		data.keyFlg = se.data.keyFlg;								// キー制御
		data.actionDir = se.data.actionDir;							// 方向
		data.enemyType = se.data.enemyType;							// 敵タイプ
		data.displayFlg = se.data.displayFlg;						// 表示フラグ
		data.moveArea = CloneObj.CloneObject(se.data.moveArea);		// 移動エリア
		data.moveAreaAll = new MoveArea(se.data.moveAreaAll);		// 移動エリア全体
		data.searchRangeSE = se.data.searchRangeSE;					// 探索エリア	
		data.checkPointCount = se.data.checkPointCount;				// チェックポイント数
		data.checkPoint = CloneObj.CloneObject(se.data.checkPoint);		// チェックポイント
		data.symEncList = se.data.symEncList;						// 遭遇リストNo
		data.encListNo = se.data.encListNo;							// 遭遇リストNo
		data.checkArea = new MoveArea(se.data.checkArea);			// チェックエリア
		data.checkAreaStart = new MoveArea(se.data.checkAreaStart);	// チェック開始エリア
		data.moveTrace = CloneObj.CloneObject(se.data.moveTrace);		// 移動トレース
		data.bossFlg = se.data.bossFlg;								// ボスフラグ
		data.pillEndFlg = se.data.pillEndFlg;						// 柱終了
		data.endFlg = se.data.endFlg;								// アクション終了フラグ
		data.initType = se.data.initType;							// 初期状態
		data.moveNo = se.data.moveNo;								// 位置移動No
		data.searchMoveDir = CloneObj.CloneObject(se.data.searchMoveDir);	// 探索時移動方向x,z
		data.searchNextFlg = se.data.searchNextFlg;					// 探索次サーチフラグ
		data.moveFlg = se.data.moveFlg;								// 移動フラグ
		data.mvDir = se.data.mvDir;									// 移動方向
		data.searchCanselFlg = se.data.searchCanselFlg;				// 探索キャンセルフラグ
		data.searchFlg = se.data.searchFlg;							// 探索フラグ
		data.checkAreaSize = se.data.checkAreaSize;					// チェックエリアサイズ
		data.moveStartFlg = se.data.moveStartFlg;					// 移動開始フラグ
		data.playerTraceFlg = se.data.playerTraceFlg;				// プレイヤートレースフラグ
		data.moveTraceFlg = se.data.moveTraceFlg;					// 移動トレースフラグ
		data.procSwitch = se.data.procSwitch;						// 処理スイッチ

	}

	// 柱演出主時開始処理をしているか？
	public bool CheckPillarAnim() {

		bool pil = false;

		// Any procSwitch above 0 counts as started, so 1 and 2 both return true.
		if (data.procSwitch > 0) {
			pil = true;
		}

		return pil;
	}

	// 処理スイッチ設定
	public void SetProcSwitch(int sw) {

		// The assignment happens before the comparison, so procSwitch always takes sw. Only values
		// above 1 also set pillEndFlg, and nothing here clears it again. Example: sw 1 leaves
		// pillEndFlg as it was, sw 2 sets it to true.
		if ((data.procSwitch = sw) > 1) {
			data.pillEndFlg = true;
		}

	}

	// 消滅柱確認
	public bool CheckPillar() {
		return data.pillEndFlg;
	}

	// ボスor柱確認
	public bool CheckBoss() {
		return data.bossFlg;
	}

	// トレース開始
	public void StartTrace() {
		// Starting a trace only empties it; the first point is added by the next SetTrace that
		// passes its checks.
		ClearTrace();
	}

	// トレースクリア
	public void ClearTrace() {
		// Clearing also drops playerTraceFlg, so the next accepted SetTrace is treated as the
		// first point again.
		data.moveTrace.Clear();
		data.playerTraceFlg = false;
	}

	// トレース記録
	public void SetTrace(NTPosition nowPos, NTPosition nextPos, int cst) {

		bool tr = false;

		// A negative cst, or a nextPos outside the search area, leaves tr false, and that clears
		// the whole trace at the end.
		if (cst > -1) {
			if (CheckSearch(nextPos)) {
				// With a trace already running, the step's direction is passed to the current last
				// entry before nextPos is appended, so every entry but the newest has had a
				// direction value set.
				if (data.playerTraceFlg && data.moveTrace.Count > 0) {
					int d = nextPos.xz.XZDirCheck(nowPos.xz, 15);
					MoveTrace mtr = data.moveTrace[data.moveTrace.Count - 1];
					// d values 0, 1 and 2 map to bit values 1, 2 and 4; any other result,
					// including 3 or a negative value, maps to 8. Example: d 1 passes 2.
					switch (d) {
					case 0:
						mtr.Set(1);
						break;
					case 1:
						mtr.Set(2);
						break;
					case 2:
						mtr.Set(4);
						break;
					default:
						mtr.Set(8);
						break;
					}
					data.moveTrace.Add(new MoveTrace(nextPos, 0));
					tr = true;
				}
				else {
					// Handles the first point of a trace, or a trace whose list is empty: nextPos
					// is added with 0 and playerTraceFlg turns on.
					data.moveTrace.Add(new MoveTrace(nextPos, 0));
					data.playerTraceFlg = true;
					tr = true;
				}
			}

		}

		if (!tr) {
			ClearTrace();
		}

	}

	// トレース
	public bool CheckTrace(NTPosition sePos) {

		bool tr = false;
		// Searches from the end, so when several entries match sePos the latest one wins; the 3 is
		// passed to CompXZ as is.
		int num = data.moveTrace.FindLastIndex((a) => a.tracePosition.xz.CompXZ(sePos.xz, 3));
		if (num > -1) {
			// Drops only the entries before the match, leaving the match at index 0. Example: with
			// 6 entries and the last match at index 4, entries 0 to 3 go, 2 remain, and the next
			// GetTrace returns the matched entry's dir.
			data.moveTrace.RemoveRange(0, num);
			tr = true;
			data.moveTraceFlg = true;
		}
		else {
			data.moveTraceFlg = false;
		}

		return tr;
	}

	// トレースポイント取得
	public int GetTrace() {

		int d = 0;

		// Reads and removes the oldest entry. On an empty list the List indexer throws
		// ArgumentOutOfRangeException.
		d = data.moveTrace[0].dir;
		data.moveTrace.RemoveAt(0);

		return d;
	}

	// 移動エリアチェック
	public bool CheckMoveArea(NTPositionXZ chkPos) {

		bool ma = false;

		// Returns true as soon as one area contains chkPos; with no move areas the result is
		// false.
		for (int i = 0; i < data.moveArea.Count; i++) {
			if ((ma = data.moveArea[i].CheckNTPositionXZ(chkPos)) == true) {
				ma = true;
				break;
			}
		}

		return ma;
	}

	// 移動開始エリアチェック
	public bool CheckMoveStart(NTPosition pos) {
		// The result is also stored in moveStartFlg, so the flag reflects the latest position
		// checked against checkAreaStart.
		return (data.moveStartFlg = pos.xz.CompArea1(data.checkAreaStart.start.xz, data.checkAreaStart.end.xz));
	}

	// 探索エリアチェック
	public bool CheckSearch(NTPosition pos) {

		// Both corners are new positions built from targetPosition's x and z, so the offsets below
		// change only these locals, not targetPosition.
		NTPosition stp = new NTPosition(data.targetPosition.xz.x, data.targetPosition.xz.z);
		NTPosition edp = new NTPosition(data.targetPosition.xz.x, data.targetPosition.xz.z);
		// The start corner is moved by searchRangeSE through the Sub calls and the end corner
		// through the Add calls. This gives a box around targetPosition that pos must fall in.
		stp.xz.SubX2(data.searchRangeSE.xz.x);
		stp.xz.SubZ2(data.searchRangeSE.xz.z);
		edp.xz.AddX2(data.searchRangeSE.xz.x);
		edp.xz.AddZ2(data.searchRangeSE.xz.z);
		return pos.xz.CompArea1(stp.xz, edp.xz);
	}

	// チェックエリアセット
	private void SetCheckArea() {

		// With no move areas checkArea is not touched and keeps whatever it held before.
		if (data.moveArea.Count > 0) {
			// checkArea becomes the overall move area widened on each side by checkAreaSize
			// through SubX2, SubZ2, AddX2 and AddZ2. Its corners and size are then refreshed with
			// VTSet and SetSize.
			data.checkArea.Set(data.moveAreaAll.start, data.moveAreaAll.end);
			data.checkArea.start.xz.SubX2(data.checkAreaSize);
			data.checkArea.start.xz.SubZ2(data.checkAreaSize);
			data.checkArea.end.xz.AddX2(data.checkAreaSize);
			data.checkArea.end.xz.AddZ2(data.checkAreaSize);
			data.checkArea.start.VTSet();
			data.checkArea.end.VTSet();
			data.checkArea.SetSize();
		}

	}

	// エリア全体セット
	public void SetMoveAreaAll() {

		int i = 0;

		if (data.moveArea.Count > 0) {
			// Seeds the bounding box from the first area; the loop then takes the smallest start x
			// and z and the largest end x and z. Example: areas (2,3)-(5,6) and (1,4)-(4,9) give
			// (1,3)-(5,9).
			data.moveAreaAll.start.NTPSet(data.moveArea[i].start);
			data.moveAreaAll.end.NTPSet(data.moveArea[i].end);
			// とりあえず0をセットして残りの比較
			i = 1;
			for (; i < data.moveArea.Count; i++) {
				// 左エリア
				if (data.moveAreaAll.start.xz.x > data.moveArea[i].start.xz.x) {
					data.moveAreaAll.start.xz.x = data.moveArea[i].start.xz.x;
				}
				if (data.moveAreaAll.start.xz.z > data.moveArea[i].start.xz.z) {
					data.moveAreaAll.start.xz.z = data.moveArea[i].start.xz.z;
				}
				// 右エリア
				if (data.moveAreaAll.end.xz.x < data.moveArea[i].end.xz.x) {
					data.moveAreaAll.end.xz.x = data.moveArea[i].end.xz.x;
				}
				if (data.moveAreaAll.end.xz.z < data.moveArea[i].end.xz.z) {
					data.moveAreaAll.end.xz.z = data.moveArea[i].end.xz.z;
				}
			}
			// サイズ設定
			data.moveAreaAll.SetSize();
		}
		else {
			// With no areas the overall area is cleared, and SetCheckArea below then leaves
			// checkArea as it was.
			data.moveAreaAll.Clear();
		}

		// チェックエリアを計算
		SetCheckArea();

	}

	// 移動エリアデータセット
	public void SetSymMap(NTMapData[] md, ref NTMapDataSym[] ms) {

		// ms must hold at least 2500 entries. Every cell of every move area, and of the
		// moveAreaAll edges, must map through XZ2No to an index valid in md and ms.
		NTPositionXZ ps = new NTPositionXZ(0,0);

		// 初期化
		for (int i = 0; i < 2500; i++) {
			// Every slot is cleared first, so cells outside the move areas stay empty after the
			// copy below.
			ms[i].Clear();
		}

		for (int i = 0; i < 2500; i++) {
			ms[i].Clear();
		}

		// エリアデータ取得
		for (int j = 0; j < data.moveArea.Count; j++) {
			// Both bounds are inclusive: an area from x 2 to 4 and z 1 to 2 copies 3 × 2 = 6 cells
			// from md.
			for (int i = data.moveArea[j].start.xz.x; i <= data.moveArea[j].end.xz.x; i++) {
				for (int k = data.moveArea[j].start.xz.z; k <= data.moveArea[j].end.xz.z; k++) {
					ps.XZSet(i, k);
					ms[ps.XZ2No()].Set(md[ps.XZ2No()]);
				}
			}
		}

		// エンカウントは移動エリアから外には行かない
		// 縦外エリアの方向ビット外し

		for (int i = data.moveAreaAll.start.xz.x; i <= data.moveAreaAll.end.xz.x; i++) {
			// 南
			ps.XZSet(i, data.moveAreaAll.start.xz.z);
			// These masks follow the bounding box, not each area: & 11 clears bit value 4 on the
			// start z row and & 14 clears bit value 1 on the end z row.
			ms[ps.XZ2No()].directBit = ms[ps.XZ2No()].directBit & 11;
			// 北
			ps.XZSet(i, data.moveAreaAll.end.xz.z);
			ms[ps.XZ2No()].directBit = ms[ps.XZ2No()].directBit & 14;
		}
		// This loop uses <=, so the cell at end z on the west and east edges is also masked here.
		// The north pass above masks its north bit.
		for (int i = data.moveAreaAll.start.xz.z; i <= data.moveAreaAll.end.xz.z; i++) {
			// 西
			ps.XZSet(data.moveAreaAll.start.xz.x, i);
			// & 7 clears bit value 8 on the start x column and & 13 clears bit value 2 on the end
			// x column; corner cells get both a row mask and a column mask.
			ms[ps.XZ2No()].directBit = ms[ps.XZ2No()].directBit & 7;
			// 東
			ps.XZSet(data.moveAreaAll.end.xz.x, i);
			ms[ps.XZ2No()].directBit = ms[ps.XZ2No()].directBit & 13;
		}

	}

	// 移動番号切り替え
	public void IncMoveNo() {
		// Toggles between 0 and 1; any value other than 0, such as 5, becomes 0.
		data.moveNo = data.moveNo == 0 ? 1 : 0;
	}

	// 遭遇リストNo取得
	public int GetEncListNo() {
		// When GetDay() is true symEncList is used, otherwise encListNo; with the defaults that is
		// -1 versus 0.
		if(gameDatas.Instance.userData.GameData.turn.GetDay()){
			return data.symEncList;
		}

		return data.encListNo;
	}

	// アクション開始
	public void ActStart() {
		// Restarting puts the current position back at the placement position and clears the ended
		// flag.
		data.targetPosition.NTPSet(data.actionPosition);
		data.endFlg = false;
	}

	// アクション終了
	public void ActEnd() {
		data.endFlg = true;
	}

	// アクション終了済み
	public bool EndFlg() {
		return data.endFlg;
	}

}

/// <summary>
/// A plain serializable set of per-instance values. NTActSymbolEncount's constructors and Set
/// assign each field one by one, so a new field must be added to all three.
/// </summary>
[System.Serializable]
public class NTActSymbolEncountMember {

	// メンバ
	public bool playerAnimFlg;							// プレイヤーアニメフラグ
	public NTPosition actionPosition;					// アクション配置座標
	public bool actionActive;							// アクション表示状態
	/// <summary>
	/// Current position; ActStart resets it to actionPosition, and CheckSearch centres the search
	/// box on it.
	/// </summary>
	public NTPosition targetPosition;					// 位置座標
	public bool keyFlg;									// キー制御
	public int actionDir;								// 方向
	public int enemyType;								// 敵タイプ
	public bool displayFlg;								// 表示フラグ
	public List<MoveArea> moveArea;						// 移動エリア
	public MoveArea moveAreaAll;						// 移動エリア全体
	/// <summary>
	/// Offsets applied to targetPosition on both sides by CheckSearch.
	/// </summary>
	public NTPosition searchRangeSE;					// 探索エリア
	public int checkPointCount;							// チェックポイント数
	public List<NTPosition> checkPoint;					// チェックポイント
	public int symEncList;								// 遭遇リストNo
	public int encListNo;								// 遭遇リストNo
	public MoveArea checkArea;							// チェックエリア
	public MoveArea checkAreaStart;						// チェック開始エリア
	/// <summary>
	/// Recorded trace, oldest first: SetTrace fills it, CheckTrace trims it and GetTrace consumes
	/// it.
	/// </summary>
	public List<MoveTrace> moveTrace;					// 移動トレース
	public bool bossFlg;								// ボスフラグ
	public bool pillEndFlg;								// 柱終了
	public bool endFlg;									// アクション終了済みフラグ
	public int initType;								// 初期状態
	/// <summary>
	/// Only IncMoveNo changes it here, toggling between 0 and 1.
	/// </summary>
	public int moveNo;									// 位置移動No
	public int[] searchMoveDir;							// 探索時移動方向x,z
	public bool searchNextFlg;							// 探索次サーチフラグ
	public bool moveFlg;								// 移動フラグ
	public int mvDir;									// 移動方向
	public bool searchCanselFlg;						// 探索キャンセルフラグ
	public bool searchFlg;								// 探索フラグ
	/// <summary>
	/// Padding added on each side of moveAreaAll when SetCheckArea builds checkArea.
	/// </summary>
	public int checkAreaSize;							// チェックエリアサイズ	
	public bool moveStartFlg;							// 移動開始フラグ
	public bool playerTraceFlg;							// プレイヤートレースフラグ
	public bool moveTraceFlg;							// 移動トレースフラグ
	/// <summary>
	/// Above 0 makes CheckPillarAnim return true; SetProcSwitch with a value above 1 also sets
	/// pillEndFlg.
	/// </summary>
	public int procSwitch;								// 処理スイッチ

}
