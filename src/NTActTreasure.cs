/*
 * Describes a treasure action: its placement, item and drop-list numbers, the drop items and the
 * ended state. Instances are built with defaults, or copied from another treasure through the copy
 * constructor or Set. DropItemSet replaces the drop list with one fixed item. ActStart, ActEnd and
 * EndFlg set, clear and read the ended flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class NTActTreasure {

	public NTActHeader head;
	public NTActTreasureMember data;

	/// <summary>
	/// Defaults are action type 9, playType 1, rndFlg on, no item or drop list (-1) and an empty
	/// dropItem list, so DropItemSet can run on a new instance.
	/// </summary>
	public NTActTreasure() {

		head = new NTActHeader();
		data = new NTActTreasureMember();

		head.actionIndex = -1;										// イベントインデックス
		head.actionOffset = -1;										// アクションオフセット
		head.actionType = 9;										// アクションタイプ
		data.playerAnimFlg = false;									// プレイヤーアニメ
		data.actionPosition = new NTPosition(0,0);					// アクション配置座標
		data.actionActive = false;									// アクション表示
		data.playType = 1;											// 使用可能回数	-1≒無限、1≒１回
		data.rndFlg = true;											// ランダムフラグ
		data.itemNo = -1;											// アイテム番号
		data.itemUsage = -1;										// アイテム使用料
		data.dropListNo = -1;										// ドロップリストNo
		data.dropItem = new List<NTGetItem>();						// ドロップアイテム
		data.rank = 0;												// ドロップ瞬間幸運ノートランク
		data.battleFlg = false;										// バトルフラグ
		data.procInDir = 0;											// 箱を開けた後の方向
		data.endFlg = false;										// アクション終了済みフラグ
		data.initType = 1;											// 初期状態		

	}
	
	public NTActTreasure(NTActTreasure at) {
		
		head = new NTActHeader();
		data = new NTActTreasureMember();

		head.actionIndex = at.head.actionIndex;						// イベントインデックス
		head.actionOffset = at.head.actionOffset;					// アクションオフセット
		head.actionType = at.head.actionType;						// アクションタイプ
		data.playerAnimFlg = at.data.playerAnimFlg;					// プレイヤーアニメ
		data.actionPosition = at.data.actionPosition;				// アクション配置座標
		data.actionActive = at.data.actionActive;					// アクション表示
		data.playType = at.data.playType;							// 使用可能回数	-1≒無限、1≒１回
		data.rndFlg = at.data.rndFlg;								// ランダムフラグ
		data.itemNo = at.data.itemNo;								// アイテム番号
		data.itemUsage = at.data.itemUsage;							// アイテム使用料
		data.dropListNo = at.data.dropListNo;						// ドロップリストNo
		// A source with a null dropItem yields an empty list rather than null, which keeps
		// dropItem usable by DropItemSet; otherwise the list goes through CloneObj.CloneObject.
		data.dropItem = at.data.dropItem == null ? new List<NTGetItem>() : CloneObj.CloneObject(at.data.dropItem);
																	// ドロップアイテム
		data.rank = at.data.rank;									// ドロップ瞬間幸運ノートランク
		data.battleFlg = at.data.battleFlg;							// バトルフラグ
		data.procInDir = at.data.procInDir;							// 箱を開けた後の方向
		data.endFlg = at.data.endFlg;								// アクション終了済みフラグ
		data.initType = at.data.initType;							// 初期状態		
	}

	// メンバ設定処理
	public void Set(NTActTreasure at) {

		// Set builds new head and data objects instead of writing into the current ones, so
		// references to the old objects keep the old values.
		head = new NTActHeader();
		data = new NTActTreasureMember();

		head.actionIndex = at.head.actionIndex;						// イベントインデックス
		head.actionOffset = at.head.actionOffset;					// アクションオフセット
		head.actionType = at.head.actionType;						// アクションタイプ
		data.playerAnimFlg = at.data.playerAnimFlg;					// プレイヤーアニメ
		data.actionPosition = at.data.actionPosition;				// アクション配置座標
		data.actionActive = at.data.actionActive;					// アクション表示
		data.playType = at.data.playType;							// 使用可能回数	-1≒無限、1≒１回
		data.rndFlg = at.data.rndFlg;								// ランダムフラグ
		data.itemNo = at.data.itemNo;								// アイテム番号
		data.itemUsage = at.data.itemUsage;							// アイテム使用料
		data.dropListNo = at.data.dropListNo;						// ドロップリストNo
		data.dropItem = at.data.dropItem == null ? new List<NTGetItem>() : CloneObj.CloneObject(at.data.dropItem);
																	// ドロップアイテム
		data.rank = at.data.rank;									// ドロップ瞬間幸運ノートランク
		data.battleFlg = at.data.battleFlg;							// バトルフラグ
		data.procInDir = at.data.procInDir;							// 箱を開けた後の方向
		data.endFlg = at.data.endFlg;								// アクション終了済みフラグ
		data.initType = at.data.initType;							// 初期状態		
	}

	// ドロップアイテムを直接指定
	public void DropItemSet(int id, int cnt) {

		// The list ends with exactly one entry, whatever it held before. Example: DropItemSet(12,
		// 3) leaves one NTGetItem with getItem 12 and getItemCount 3.
		data.dropItem.Clear();						// 既存アイテムを削除

		data.dropItem.Add(new NTGetItem());			// 新規に確保
		data.dropItem[0].getItem = id;				// No
		data.dropItem[0].getItemCount = cnt;		// cnt

	}

	// アクション開始
	public void ActStart() {
		// Only the ended flag changes; the item and drop data are kept.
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

[System.Serializable]
public class NTActTreasureMember {

	// メンバ
	public bool playerAnimFlg;				// プレイヤーアニメ
	public NTPosition actionPosition;		// アクション配置座標
	public bool actionActive;				// アクション表示
	public int playType;					// 使用可能回数	-1≒無限、1≒１回
	public bool rndFlg;						// ランダムフラグ
	public int itemNo;						// アイテム番号
	public int itemUsage;					// アイテム使用料
	public int dropListNo;					// ドロップリストNo
	/// <summary>
	/// Never null after any of the shown constructors or Set.
	/// </summary>
	public List<NTGetItem> dropItem;		// ドロップアイテム
	public int rank;						// ドロップ瞬間幸運ノートランク
	public bool battleFlg;					// バトルフラグ
	public int procInDir;					// 箱を開けた後の方向
	public bool endFlg;						// アクション終了済みフラグ
	public int initType;					// 初期状態
}
