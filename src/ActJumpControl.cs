/*
 * Triggers a jump when the player stands in this trigger and presses the action key. ActionInit
 * fetches shared references from the DungeonControl object. OnTriggerStay checks the shared DGData
 * turn flags, the target cell's lock state and the item rule, and JumpProc hands the move to
 * P_Motor6 with JumpEndProc as the completion callback. procNo blocks repeated jumps until the
 * player leaves the trigger, and playCount against playMax retires the action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// ジャンプアクション
public class ActJumpControl : MonoBehaviour {
	GameObject player;			// player
	P_Motor6 pm6;
	Animator pAnimator;
	DGData dGData;				// DGのデータクラス

	GameObject dc;
	DCData dCData;
	public NTActJump actJump;
	NTDirConvert playerDir = new NTDirConvert();

	GameObject parent;
	bool initFlg;				// 初期化処理中
	int initCount;				// 初期化完了
	int procNo;					// ProcNo
	bool itemFlg;
	private IEnumerator cor;	// コルーチン

	// アクション初期化
	public void ActionInit() {
		initFlg = true;
		initCount = 0;
		dc = GameObject.Find("DungeonControl");
		dCData = dc.GetComponent<DCData>();
		dGData = dCData.dGData;
		player = dGData.playerObject;
		pm6 = dCData.pm6;
		pAnimator = dCData.pAnimator;
		// StartCoroutine runs the init coroutine synchronously up to its first yield, and because
		// initCount was just reset to 0, one of its two branches is taken on the first pass.
		if (actJump.data.actionActive) {
			StartCor();
		}
		initFlg = false;
	}
	// アクション更新
	void Update () {
		// 初期化完了ならコルーチン停止
		if ((initCount > 0) && (cor != null)) {
			// Update clears cor once the init pass has incremented initCount.
			StopCor();
		}
	}

	// コルーチンスタート
	void StartCor() {
		cor = ActJumpInit();
		StartCoroutine(cor);
	}

	// コルーチンストップ
	void StopCor() {
		StopCoroutine(cor);
		cor = null;
	}

	// アクション初期化処理
	IEnumerator ActJumpInit() {
		while (true) {
			// フロアデータが初期化されたら
			if ((dGData.initFlg) && (initCount == 0)) {
				// Active変更　直接番号指定が切り替わり、次回訪問時がOnなら切り替え処理を行う
				if ((((actJump.data.initType == 1) && (dGData.mapPlayType <= 1)) ||
					(actJump.data.initType == 2)) == false) {
					// Leaving here skips initCount++, so initCount stays 0 and Update keeps cor
					// assigned.
					break;
				}
				initCount++;
				break;
			} else if ((dGData.initFlg == false) && (initCount == 0)) {
				// 初回　元々の状態にする
				initCount++;
				break;
			}
			yield return null;
		}
		yield return null;
	}

	// Jump終了処理
	public void JumpEndProc() {
		actJump.data.playCount++;
		// playMax -1 means unlimited; with playMax 2, the second completed jump makes playCount 2
		// and ends the action.
		if ((actJump.data.playMax != -1) && (actJump.data.playCount >= actJump.data.playMax)) {
			actJump.ActEnd();
		}
	}

	// Jump実行
	void JumpProc() {
		// アクションフラグON、アクションタイプ設定
		dGData.actionFlg = true;
		dGData.actionType = actJump.head.actionType;
		dGData.actionTargetPoint.NTPSet(actJump.data.targetPosition);
		dGData.actionDir = actJump.data.actionDir;
		// 指定
		if (actJump.data.turnUsage > -1) {
			// A negative turnUsage becomes 0 turns.
			dGData.actionTurn = actJump.data.turnUsage;
		} else {
			dGData.actionTurn = 0;
		}
		if (initFlg) {
			dGData.actionPlayerAnim = false;
		} else {
			dGData.actionPlayerAnim = true;
		}
		pm6.ActionMoveJump(new P_Motor6.ActionMove(JumpEndProc));
	}

	/// <summary>
	/// Returns true once an itemNo of -1 has set itemFlg; no other line in this class sets it, so
	/// with any other itemNo it stays false.
	/// </summary>
	bool itemCheck() {
		if (actJump.data.itemNo == -1) {
			itemFlg = true;
		}
		return itemFlg;
	}

	// Trigger処理
	void OnTriggerStay(Collider other) {
		if ((dGData != null) && (procNo == 0) && 
			(dGData.actionFlg == false) && 
			(dGData.inputWaitFlg == false) &&	// ターン終わり識別用
			(dGData.moveFlg == false) && 
			(actJump.data.actionActive == true) &&
			(((actJump.data.playMax != -1) && (actJump.data.playCount >= actJump.data.playMax)) == false)) {
			parent = other.gameObject;
			if (parent == player) {
				playerDir.Set(dGData.playerDir);
				// keyが必要 - ActionKeyFlgがOffならスルー
				// 鍵のチェックを行い解除OKならJump
				if ((actJump.data.keyFlg == true) && (dGData.actionKeyFlg == true) &&
					(dGData.mapData[actJump.data.targetPosition.xz.XZ2No() ].LockSwitchCheck() == true) && 
					itemCheck () ) {
					// procNo 1 stops the every-frame Stay check from jumping again until
					// OnTriggerExit resets it to 0.
					procNo = 1;
					JumpProc();
				}
			}
		}
	}
	// Trigger処理
	void OnTriggerExit(Collider other) {
		parent = other.gameObject;
		if (parent == player) {
			procNo = 0;
		}
	}
}
