/*
 * Models a trap action that can fire a limited or unlimited number of times. CheckTrap says
 * whether it may still fire, and CountUp records a hit and ends the action once it can no longer
 * fire. The constructors and Set copy every field from another trap. ActStart, ActEnd and EndFlg
 * manage the ended state that CheckTrap also reads.
 */
using UnityEngine;
using System;

[System.Serializable]
public class NTActTrap {

	public NTActHeader head;
	public NTActTrapMember data;

	/// <summary>
	/// Defaults give action type 13, an active trap, playMax -1 for no hit limit and damagePoint
	/// 100.
	/// </summary>
	public NTActTrap() {

		head = new NTActHeader();
		data = new NTActTrapMember();

		head.actionIndex = -1;										// イベントインデックス
		head.actionOffset = -1;										// アクションオフセット
		head.actionType = 13;										// アクションタイプ
		data.playerAnimFlg = false;									// プレイヤーアニメ
		data.actionPosition = new NTPosition(0,0);					// アクション配置座標
		data.actionActive = true;									// アクション表示
		data.keyFlg = false;										// キー制御
		data.actionDir = 0;											// 方向

		data.playMax = -1;											// 使用可能回数
		data.playCount = 0;											// 当たり回数
		data.damageType = 1;										// ダメージタイプ
		data.damageMode = 1;										// ダメージモード
		data.damagePoint = 100;										// ダメージポイント

		data.endFlg = false;										// アクション終了済みフラグ
		data.initType = 1;											// 初期状態		
	}
	
	public NTActTrap(NTActTrap at) {

		head = new NTActHeader();
		data = new NTActTrapMember();

		head.actionIndex = at.head.actionIndex;						// イベントインデックス
		head.actionOffset = at.head.actionOffset;					// アクションオフセット
		head.actionType = at.head.actionType;						// アクションタイプ
		data.playerAnimFlg = at.data.playerAnimFlg;					// プレイヤーアニメ
		data.actionPosition = at.data.actionPosition;				// アクション配置座標
		data.actionActive = at.data.actionActive;					// アクション表示
		data.keyFlg = at.data.keyFlg;								// キー制御
		data.actionDir = at.data.actionDir;							// 方向

		data.playMax = at.data.playMax;								// 使用可能回数
		data.playCount = at.data.playCount;							// 当たり回数
		data.damageType = at.data.damageType;						// ダメージタイプ
		data.damageMode = at.data.damageMode;						// ダメージモード
		data.damagePoint = at.data.damagePoint;						// ダメージポイント

		data.endFlg = at.data.endFlg;								// アクション終了済みフラグ
		data.initType = at.data.initType;							// 初期状態		
	}

	// メンバ設定処理
	public void Set(NTActTrap at) {

		// Set swaps in new head and data objects rather than writing into the current ones, so
		// code still holding the old objects does not see the copied values.
		head = new NTActHeader();
		data = new NTActTrapMember();

		head.actionIndex = at.head.actionIndex;						// イベントインデックス
		head.actionOffset = at.head.actionOffset;					// アクションオフセット
		head.actionType = at.head.actionType;						// アクションタイプ
		data.playerAnimFlg = at.data.playerAnimFlg;					// プレイヤーアニメ
		data.actionPosition = at.data.actionPosition;				// アクション配置座標
		data.actionActive = at.data.actionActive;					// アクション表示
		data.keyFlg = at.data.keyFlg;								// キー制御
		data.actionDir = at.data.actionDir;							// 方向

		data.playMax = at.data.playMax;								// 使用可能回数
		data.playCount = at.data.playCount;							// 当たり回数
		data.damageType = at.data.damageType;						// ダメージタイプ
		data.damageMode = at.data.damageMode;						// ダメージモード
		data.damagePoint = at.data.damagePoint;						// ダメージポイント

		data.endFlg = at.data.endFlg;								// アクション終了済みフラグ
		data.initType = at.data.initType;							// 初期状態
	}

	// トラップチェック
	public bool CheckTrap() {

		bool chk = false;

		if (!data.endFlg && data.actionActive) {
			// playMax -1 means no limit; otherwise firing stops once playCount reaches playMax.
			// Example: playMax 3 allows counts 0, 1 and 2.
			if (data.playMax == -1 || data.playCount < data.playMax) {
				chk = true;
			}
		}

		return chk;
	}

	// カウントアップ判定
	public int CountUp() {

		// The hit is counted first, then the trap ends if it can no longer fire. Example: with
		// playMax 1, playCount becomes 1, CheckTrap is false, ActEnd runs and 1 is returned. An
		// inactive trap is ended on any call.
		data.playCount++;
		if (!CheckTrap()) {
			ActEnd();
		}

		return data.playCount;
	}

	// アクション開始
	public void ActStart() {
		// Clears only endFlg; playCount is kept, so a trap that used up its limit still fails
		// CheckTrap.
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
public class NTActTrapMember {

	// メンバ
	public int actionIndex;			// アクションインデックス
	public int actionOffset;		// アクションオフセット
	public int actionType;			// アクションタイプ
	public bool playerAnimFlg;		// プレイヤーアニメ
	public NTPosition actionPosition;	// アクション配置座標
	public bool actionActive;		// アクション表示
	public bool keyFlg;				// キー制御
	public int actionDir;			// 方向
	public int playMax;				// 使用可能回数
	public int playCount;			// 当たり回数
	public int damageType;			// ダメージタイプ
	public int damageMode;			// ダメージモード
	public int damagePoint;			// ダメージポイント
	public bool endFlg;				// アクション終了済みフラグ
	public int initType;			// 初期状態
}
