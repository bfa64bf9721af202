/*
 * Toggles a light when the player walks into this trigger and toggles it back when they walk out,
 * keeping fireObj, lightObj and the NTActLight data in step. ActionInit fetches shared references
 * and, for an active light, starts a coroutine that waits for floor data to finish initialising
 * and then applies the configured starting state. Update stops that coroutine once initCount is
 * set. triggerFlg pairs each Enter with one Exit, and lockFlg freezes the current state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 灯りアクション
public class ActLightControl : MonoBehaviour {
	GameObject dc;
	DCData dCData;
	GameObject player;			// player
	DGData dGData;				// DGのデータクラス

	public NTActLight actLight = new NTActLight ();
	public GameObject fireObj;
	public GameObject lightObj;

	bool triggerFlg;
	GameObject parent;
	bool itemFlg;

	int initCount;				// 初期化完了
	private IEnumerator cor;	// コルーチン

	// アクション初期化
	public void ActionInit() {
		dc = GameObject.Find("DungeonControl");
		dCData = dc.GetComponent<DCData>();
		dGData = dCData.dGData;
		player = dGData.playerObject;
		if (actLight.data.actionActive) {
			StartCor();
		}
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
		cor = ActLightInit();
		StartCoroutine(cor);
	}

	// コルーチンストップ
	void StopCor() {
		StopCoroutine(cor);
		cor = null;
	}

	// アクション初期化処理
	IEnumerator ActLightInit() {
		// Waits frame by frame while DGData still reports its own initialisation in progress.
		while (dGData.initFlg) {
			yield return null;
		}
		// initType 2 always applies the initial light and lock values; initType 1 applies them
		// only when mapPlayType is at most 1.
		if (((actLight.data.initType == 1) && (dGData.mapPlayType <= 1)) ||
			(actLight.data.initType == 2)) {
			if (actLight.data.actionActive) {
				if (fireObj != null) {
					fireObj.SetActive(actLight.data.lightingFlgInit);
				}
				// fireObj is optional here and in the other handlers, while lightObj is used
				// without a null check.
				lightObj.SetActive(actLight.data.lightingFlgInit);
				actLight.OnOff(actLight.data.lightingFlgInit, actLight.data.lockFlgInit);
			}
		}
		initCount++;
		yield return null;
	}

	// 外部から灯り活性化ソフトスイッチ onTrigger実行可否操作
	public void ActionActive(bool actFlg) {
		// Only a real change of the active flag re-syncs the visible objects to lightingFlg.
		if (actLight.data.actionActive != actFlg) {
			actLight.data.actionActive = actFlg;
			// Active変更時は灯りの状態を反映
			if (fireObj != null) {
				fireObj.SetActive(actLight.data.lightingFlg);
			}
			lightObj.SetActive(actLight.data.lightingFlg);
		}
	}

	// ライトとロックOnOffのセット　ライトはOnTriggerで上書きされたのでその後はこれをコール、明示的になるようにバラけさせた
	public void SetLightLock (bool lt, bool lk) {
		actLight.data.lightingFlg = lt;
		actLight.data.lockFlg = lk;
		// Passes lightingFlg to OnOff as requested.
		actLight.OnOff(actLight.data.lightingFlg, actLight.data.lockFlg);
	}

	bool itemCheck() {
		if (actLight.data.itemNo == -1) {
			itemFlg = true;
		}
		return (itemFlg);
	}

	// onTrigger　灯り点灯痔
	void OnTriggerEnter(Collider other) {
		// データがあり、アクティブ済み、LockがOn、トリガーが有効ならなにもしない
		if ((dGData != null) &&
			(actLight.data.actionActive) &&
			(actLight.data.lockFlg == false) &&
			(triggerFlg == false)) {
			parent = other.gameObject;
			// 対象キャラならトリガー内フラグ設定と灯りの状態変更
			if ((parent == player) && (itemCheck() == true)) {
				actLight.OnOff(!actLight.data.lightingFlg, actLight.data.lockFlg);
				// 灯りの状態に応じて火を点ける・消す
				if (fireObj != null) {
					// The objects follow lightingFlg as it stands after OnOff, so the visuals
					// match the data.
					fireObj.SetActive(actLight.data.lightingFlg);
				}
				lightObj.SetActive(actLight.data.lightingFlg);
				// 繰り返し対策フラグ
				triggerFlg = true;
				// LockTurn -1ならDungeonレベルで両フラグONしても通る　-1ならOnTriggerで消えない。
				if (actLight.data.lockTurn == -1) {
					// With lockTurn -1, the first toggle locks the light, so neither this handler
					// nor OnTriggerExit changes it again.
					actLight.data.lockFlg = true;
				}
			}
		}
	}
	void OnTriggerExit(Collider other) {
		// アクティブしてないか、LockExitならスルー
		if ((actLight.data.actionActive) &&
			(actLight.data.lockFlg == false) &&
			(triggerFlg == true)) {
			// Exit only reverses a toggle made by this object's Enter, since triggerFlg must be
			// true.
			if ((other.gameObject == player) && (itemCheck() == true)) {
				actLight.OnOff(!actLight.data.lightingFlg, actLight.data.lockFlg);
				// 灯りの状態に応じて火を点ける・消す
				if (fireObj != null) {
					fireObj.SetActive(actLight.data.lightingFlg);
				}
				lightObj.SetActive(actLight.data.lightingFlg);
				// 繰り返し対策フラグ
				triggerFlg = false;
			}
		}
	}
}
