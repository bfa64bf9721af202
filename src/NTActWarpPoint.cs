using UnityEngine;
using System;

/// <summary>
/// Warp action that holds the destination map, position and facing, plus a use limit where -1 means
/// unlimited.
/// </summary>
[System.Serializable]
public class NTActWarpPoint {

	public NTActHeader head;
	public NTActWarpPointMember data;

	public NTActWarpPoint() {

		head = new NTActHeader();
		data = new NTActWarpPointMember();

		head.actionIndex = -1;										// イベントインデックス
		head.actionOffset = -1;										// アクションオフセット
		head.actionType = 1;										// アクションタイプ
		data.playerAnimFlg = false;									// プレイヤーアニメ
		data.actionPosition = new NTPosition(0,0);					// アクション配置座標
		data.actionActive = true;									// アクション表示
		data.mapNo = -1;											// MapNo
		data.targetPosition = new NTPosition(0,0);					// ワープ先座標位置？
		data.targetDir = 1;											// ワープ後の方向
		data.keyFlg = false;										// キー制御
		data.playMax = -1;											// 使用可能回数（発動する最大回数）
		data.playCount = 0;											// アクションした回数（発動した回数　使用可能回数に達したらEMND処理通して終了へ）
		data.itemNo = -1;											// 使用したアイテム
		data.itemUsage = -1;										// 使用料（使用した時に、1悪魔メダル減らす度に指定分のemptyinkがもらえる）
		data.animType = 0;											// アニメーションタイプ
		data.damage = new NTDamage();								// ダメージデータ				// 0:無し 1:ダメージ大　2:ダメージ中　99:特殊
		data.endFlg = false;										// アクション終了済みフラグ
		data.initType = 1;											// 初期状態		

	}
	
	/// <summary>
	/// targetPosition and damage are assigned by reference, so the copy and the source share them.
	/// </summary>
	public NTActWarpPoint(NTActWarpPoint mp) {
		
		head = new NTActHeader();
		data = new NTActWarpPointMember();

		head.actionIndex = mp.head.actionIndex;						// イベントインデックス
		head.actionOffset = mp.head.actionOffset;					// アクションオフセット
		head.actionType = mp.head.actionType;						// アクションタイプ
		data.playerAnimFlg = mp.data.playerAnimFlg;					// プレイヤーアニメ
		data.actionPosition = mp.data.actionPosition;				// アクション配置座標
		data.actionActive = mp.data.actionActive;					// アクション表示
		data.mapNo = mp.data.mapNo;									// MapNo
		data.targetPosition = mp.data.targetPosition;				// ワープ先座標位置？
		data.targetDir = mp.data.targetDir;							// ワープ後の方向
		data.keyFlg = mp.data.keyFlg;								// キー制御
		data.playMax = mp.data.playMax;								// 使用可能回数（発動する最大回数）
		data.playCount = mp.data.playCount;							// アクションした回数（発動した回数　使用可能回数に達したらEMND処理通して終了へ）
		data.itemNo = mp.data.itemNo;								// 使用したアイテム
		data.itemUsage = mp.data.itemUsage;							// 使用料（使用した時に、1悪魔メダル減らす度に指定分のemptyinkがもらえる）
		data.animType = mp.data.animType;							// アニメーションタイプ
		data.damage = mp.data.damage;								// ダメージデータ				// 0:無し 1:ダメージ大　2:ダメージ中　99:特殊
		data.endFlg = mp.data.endFlg;								// アクション終了済みフラグ
		data.initType = mp.data.initType;							// 初期状態		

	}

	//メンバ設定
	public void Set(NTActWarpPoint mp) {

		head.actionIndex = mp.head.actionIndex;						// イベントインデックス
		head.actionOffset = mp.head.actionOffset;					// アクションオフセット
		head.actionType = mp.head.actionType;						// アクションタイプ
		data.playerAnimFlg = mp.data.playerAnimFlg;					// プレイヤーアニメ
		data.actionPosition = mp.data.actionPosition;				// アクション配置座標
		data.actionActive = mp.data.actionActive;					// アクション表示
		data.mapNo = mp.data.mapNo;									// MapNo
		data.targetPosition = mp.data.targetPosition;				// ワープ先座標位置？
		data.targetDir = mp.data.targetDir;							// ワープ後の方向
		data.keyFlg = mp.data.keyFlg;								// キー制御
		data.playMax = mp.data.playMax;								// 使用可能回数（発動する最大回数）
		data.playCount = mp.data.playCount;							// アクションした回数（発動した回数　使用可能回数に達したらEMND処理通して終了へ）
		data.itemNo = mp.data.itemNo;								// 使用したアイテム
		data.itemUsage = mp.data.itemUsage;							// 使用料（使用した時に、1悪魔メダル減らす度に指定分のemptyinkがもらえる）
		data.animType = mp.data.animType;							// アニメーションタイプ
		data.damage = mp.data.damage;								// ダメージデータ				// 0:無し 1:ダメージ大　2:ダメージ中　99:特殊
		data.endFlg = mp.data.endFlg;								// アクション終了済みフラグ
		data.initType = mp.data.initType;							// 初期状態		

	}

	// ワープ先マップNo取得
	public int MapNo(){
		return data.mapNo;
	}

	// ワープ先位置取得
	public NTPosition TargetPosition(){
		return data.targetPosition;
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
public class NTActWarpPointMember {

	// メンバ
	public bool playerAnimFlg;				// プレイヤーアニメ
	public NTPosition actionPosition;		// アクション配置座標
	public bool actionActive;				// アクション表示
	public int mapNo;						// マップNo
	public NTPosition targetPosition;		// ワープ先座標位置？
	public int targetDir;					// ワープ後の方向
	public bool keyFlg;						// キー制御

	public int playMax;						// 使用可能回数
	public int playCount;					// アクションした回数
	public int itemNo;						// 使用したアイテム
	public int itemUsage;					// 使用料
	public int animType;					// アニメーションタイプ
	public NTDamage damage;					// ダメージデータ
	public bool endFlg;						// アクション終了済みフラグ
	public int initType;					// 初期状態
}
