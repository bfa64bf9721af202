using UnityEngine;
using System;

/// <summary>
/// Lock/unlock action that can point to an action on another map through mapNo and mapActionIndex;
/// -1 means unset.
/// </summary>
[System.Serializable]
public class NTActUnlock {

	public NTActHeader head;
	public NTActUnlockMember data;

	public NTActUnlock() {

		head = new NTActHeader();
		data = new NTActUnlockMember();

		head.actionIndex = -1;										// イベントインデックス
		head.actionOffset = -1;										// アクションオフセット
		head.actionType = 15;										// アクションタイプ
		data.playerAnimFlg = false;									// プレイヤーアニメ
		data.actionPosition = new NTPosition(0,0);					// 配置座標
		data.actionActive = false;									// 表示状態
		data.targetPosition = new NTPosition(0,0);					// 影座標
		data.keyFlg = false;										// キー制御
		data.actionDir = 0;											// 方向
		data.playType = 1;											// 使用可能回数	-1≒無限、1≒１回
		data.lockType = 1;											// ロック状態
		data.lockDir = 0;											// 動作方向	east:拾った場合west:拾った場合
		data.itemNo = -1;											// アイテム番号
		data.itemUsage = -1;										// アイテム使用料
		data.mapNo = -1;											// アクション配置するマップ番号
		data.mapActionIndex = -1;									// アクション配置するマップのアクションインデックス
		data.endFlg = false;										// アクション終了済みフラグ
		data.initType = 1;											// 初期状態		

	}
	
	/// <summary>
	/// Position fields are assigned by reference, so the copy and the source share the same
	/// NTPosition objects.
	/// </summary>
	public NTActUnlock(NTActUnlock lc) {
		
		head = new NTActHeader();
		data = new NTActUnlockMember();

		head.actionIndex = lc.head.actionIndex;						// イベントインデックス
		head.actionOffset = lc.head.actionOffset;					// アクションオフセット
		head.actionType = lc.head.actionType;						// アクションタイプ
		data.playerAnimFlg = lc.data.playerAnimFlg;					// プレイヤーアニメ
		data.actionPosition = lc.data.actionPosition;				// 配置座標
		data.actionActive = lc.data.actionActive;					// 表示状態
		data.targetPosition = lc.data.targetPosition;				// 影座標
		data.keyFlg = lc.data.keyFlg;								// キー制御
		data.actionDir = lc.data.actionDir;							// 方向
		data.playType = lc.data.playType;							// 使用可能回数	-1≒無限、1≒１回
		data.lockType = lc.data.lockType;							// ロック状態
		data.lockDir = lc.data.lockDir;								// 動作方向	east:拾った場合west:拾った場合
		data.itemNo = lc.data.itemNo;								// アイテム番号
		data.itemUsage = lc.data.itemUsage;							// アイテム使用料
		data.mapNo = lc.data.mapNo;									// アクション配置するマップ番号
		data.mapActionIndex = lc.data.mapActionIndex;				// アクション配置するマップのアクションインデックス
		data.endFlg = lc.data.endFlg;								// アクション終了済みフラグ
		data.initType = lc.data.initType;							// 初期状態		
	}

	// メンバ設定処理
	public void Set(NTActUnlock lc) {

		// Unlike the trap and treasure Set, this writes into the existing head and data objects
		// instead of replacing them.
		head.actionIndex = lc.head.actionIndex;						// イベントインデックス
		head.actionOffset = lc.head.actionOffset;					// アクションオフセット
		head.actionType = lc.head.actionType;						// アクションタイプ
		data.playerAnimFlg = lc.data.playerAnimFlg;					// プレイヤーアニメ
		data.actionPosition = lc.data.actionPosition;				// 配置座標
		data.actionActive = lc.data.actionActive;					// 表示状態
		data.targetPosition = lc.data.targetPosition;				// 影座標
		data.keyFlg = lc.data.keyFlg;								// キー制御
		data.actionDir = lc.data.actionDir;							// 方向
		data.playType = lc.data.playType;							// 使用可能回数	-1≒無限、1≒１回
		data.lockType = lc.data.lockType;							// ロック状態
		data.lockDir = lc.data.lockDir;								// 動作方向	east:拾った場合west:拾った場合
		data.itemNo = lc.data.itemNo;								// アイテム番号
		data.itemUsage = lc.data.itemUsage;							// アイテム使用料
		data.mapNo = lc.data.mapNo;									// アクション配置するマップ番号
		data.mapActionIndex = lc.data.mapActionIndex;				// アクション配置するマップのアクションインデックス
		data.endFlg = lc.data.endFlg;								// アクション終了済みフラグ
		data.initType = lc.data.initType;							// 初期状態		
	}

	// アクション開始
	public void ActStart() {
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
public class NTActUnlockMember {

	// メンバ
	public bool playerAnimFlg;				// プレイヤーアニメ
	public NTPosition actionPosition;		// アクション配置座標
	public bool actionActive;				// アクション表示
	public NTPosition targetPosition;		// 表示座標位置座標
	public bool keyFlg;						// キー制御
	public int actionDir;					// 方向

	public int playType;					// 使用可能回数	-1≒無限、1≒１回
	public int lockType;					// ロック状態
	public int lockDir;						// 動作方向	east:拾った場合west:拾った場合
	public int itemNo;						// アイテム番号
	public int itemUsage;					// アイテム使用料
	public int mapNo;						// アクション配置するマップ番号
	public int mapActionIndex;				// アクション配置するマップのアクションインデックス
	public bool endFlg;						// アクション終了済みフラグ
	public int initType;					// 初期状態
}
