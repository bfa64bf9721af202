/*
 * Unlocks map cells in DGData.mapData, either during floor setup (playType 1) or when the player
 * stands in this trigger. ActionPlay wraps LockProc in the shared action flags. LockProc clears
 * the whole cell lock or only chosen direction bits, optionally mirrors them onto the four
 * neighbouring cells, and then ends the action so later triggers do nothing. When the target
 * belongs to another map and this is not init, it writes the change into dCData.actChange and
 * calls ActionChange instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// ロックアクション
public class ActLockControl : MonoBehaviour {
	GameObject player;			// player
	DGData dGData;				// DGのデータクラス

	GameObject parent;

	GameObject dc;
	DCData dCData;
	public NTActLock actLock = new NTActLock();
	NTPositionXZ tpXZ = new NTPositionXZ(0, 0);
	NTDirConvert playerDir = new NTDirConvert();

	bool initFlg;				// 初期化処理中
	bool itemFlg;
	int initCount;				// 初期化完了
	private IEnumerator cor;	// コルーチン

	// アクション初期化
	public void ActionInit() {
		// initFlg is true only for the duration of ActionInit; LockProc uses it to decide whether
		// to apply the change to this map.
		initFlg = true;
		dc = GameObject.Find("DungeonControl");
		dCData = dc.GetComponent<DCData>();
		dGData = dCData.dGData;
		player = dGData.playerObject;
		// ロック解除
		if (actLock.data.playType == 1) {
			// StartCoroutine runs ActLockInit up to its first yield at once. If DGData is already
			// initialised, LockProc runs here while initFlg is still true; otherwise it runs on a
			// later frame with initFlg false.
			StartCor();
		}
		initFlg = false;
	}
	// アクション更新
	void Update () {
		// 初期化完了ならコルーチン停止
		if ((initCount > 0) && (cor != null)) {
			StopCor();
		}
	}

	// コルーチンスタート
	void StartCor() {
		cor = ActLockInit();
		StartCoroutine(cor);
	}

	// コルーチンストップ
	void StopCor() {
		StopCoroutine(cor);
		cor = null;
	}

	// アクション初期化処理
	IEnumerator ActLockInit() {
		while (dGData.initFlg) {
			yield return null;
		}
		if (((actLock.data.initType == 1) && (dGData.mapPlayType <= 1)) ||
			(actLock.data.initType == 2)) {
			if (actLock.data.playType == 1) {
				LockProc();
			}
		}
		initCount++;
		yield return null;
	}

	// action play
	public void ActionPlay() {
		// アクションフラグON、アクションタイプ設定
		dGData.actionFlg = true;
		dGData.actionType = actLock.head.actionType;
		// rec実行
		LockProc();
		// アクションフラグOFF、アクションタイプ設定
		dGData.actionType = 0;
		// LockProc returns without waiting for any motion, so the action flags are held only for
		// this call.
		dGData.actionFlg = false;
	}

	bool itemCheck() {
		if (actLock.data.itemNo == -1) {
			itemFlg = true;
		}
		return (itemFlg);
	}

	// ロック解除実行
	void LockProc() {
		// 使用済みならスルー
		if (actLock.EndFlg()) {
			return;
		}
		// 対象がアイテムの場合はNoチェック
		if (itemCheck() == false) {
			return;
		}
		// MAPNo -1なら初期化時の場合のみ乗り込み(該当初期化時以外はLockが解除できない可能性あり)
		if (((actLock.data.mapNo == -1) && (initFlg == false)) ||
			(initFlg == true)) {
			// 座標設定
			tpXZ.XZSet(actLock.data.targetPosition.xz.x, actLock.data.targetPosition.xz.z);
			// tpXZ holds the target cell; lockDir is a 4-bit direction mask in which 15 means all
			// four directions.
			switch (actLock.data.lockType) {
				// タイプ1なら向きは考慮しない
			case 1:
				dGData.mapData[tpXZ.XZ2No()].LockSwitchSet(false);
				break;
			case 2:
				// 15(全方位)指定ならタイプ1と同様
				if (actLock.data.lockDir == 15) {
					dGData.mapData[tpXZ.XZ2No()].LockSwitchSet(false);
				} else {
					// LockDirに合わせ対象方位だけ解除
					dGData.mapData[tpXZ.XZ2No()].LockDir(actLock.data.lockDir);
				}
				break;
			case 3:
				// 15(全方位)指定ならタイプ1と同様
				if (actLock.data.lockDir == 15) {
					dGData.mapData[tpXZ.XZ2No()].LockSwitchSet(false);
				} else {
					// LockDirに合わせ対象方位だけ解除
					dGData.mapData[tpXZ.XZ2No()].LockDir(actLock.data.lockDir);
					// 申請向き[0]を南がわにもセット
					if (tpXZ.AddZ(1) == true) {
						if ((actLock.data.lockDir & 0x01) > 0) {
							dGData.mapData[tpXZ.XZ2No()].LockDir(4);
						}
					}
					// tpXZ is reset before each neighbour because the previous Add or Sub moved
					// it.
					tpXZ.XZSet(actLock.data.targetPosition.xz.x, actLock.data.targetPosition.xz.z);
					if (tpXZ.AddX(1) == true) {
						if ((actLock.data.lockDir & 0x02) > 0) {
							dGData.mapData[tpXZ.XZ2No()].LockDir(8);
						}
					}
					tpXZ.XZSet(actLock.data.targetPosition.xz.x, actLock.data.targetPosition.xz.z);
					if (tpXZ.SubZ(1) == true) {
						if ((actLock.data.lockDir & 0x04) > 0) {
							dGData.mapData[tpXZ.XZ2No()].LockDir(1);
						}
					}
					tpXZ.XZSet(actLock.data.targetPosition.xz.x, actLock.data.targetPosition.xz.z);
					if (tpXZ.SubX(1) == true) {
						if ((actLock.data.lockDir & 0x08) > 0) {
							dGData.mapData[tpXZ.XZ2No()].LockDir(2);
						}
					}
				}
				break;
			default:
				break;
			}
			// action最後の場合は終了処理
			actLock.ActEnd();
		} else {
			// 別Mapの別設定の場合(新規保存場所更新)
			dCData.actChange.mapNo = actLock.data.mapNo;
			dCData.actChange.mapActionIndex = actLock.data.mapActionIndex;
			dCData.actChange.mapActionType = actLock.head.actionType;
			// lockType指定　Dir 15　が　ロック
			if ((actLock.data.lockType == 1) ||
				(actLock.data.lockDir == 15)) {
				// lockType 1 or the all-direction mask is reported as a full lock change;
				// otherwise lockDir carries the partial mask.
				dCData.actChange.lockFlg = true;
			} else {
				dCData.actChange.lockFlg = false;
			}
			dCData.actChange.lockDir = actLock.data.lockDir;
			dCData.actChange.activeFlg = true;
			dCData.ActionChange();
		}
	}

	// onTrigger　
	void OnTriggerStay(Collider other) {
		// データが有効下でないタイプならなにもしない
		if ((dGData != null) && (actLock.EndFlg() == false)) {
			parent = other.gameObject;
			// 対象キャラならトリガー内フラグ設定
			if (parent == player) {
				playerDir.Set(dGData.playerDir);
				//Key有りならキーフラグがONかつ方角が既定　（方角が指定してあったら）
				if ((actLock.data.keyFlg == false) || 
					((actLock.data.keyFlg == true) && 
						(dGData.actionKeyFlg == true) && 
						(playerDir.CheckDirBit(actLock.data.actionDir) == true))) {
					ActionPlay();
				}
			}
		}
	}
}
