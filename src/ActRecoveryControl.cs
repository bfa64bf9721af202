/*
 * Restores the player's stats once per visit when they stand in this trigger, playing a sound
 * effect and an effect animation and counting the use through NTActRecovery. An action whose
 * EndFlg is already set deactivates its object during ActionInit instead of setting up.
 */
using UnityEngine;

// 回復アクション
public class ActRecoveryControl : MonoBehaviour {
	GameObject dc;
	DCData dCData;
	GameObject player;			// player
	P_Motor6 pm6;
	DGData dGData;				// DGのデータクラス

	public NTActRecovery actRec;
	public GameObject recEffectObj;
	Animator rAnimator;
	public string recEffectAnimParam;	// animatorに渡すパラメータ名
	NTDirConvert playerDir = new NTDirConvert();

	ParamControl parctrl;

	GameObject parent;
	bool initFlg;
	bool recFlg;

	// SE設定
	public string actionSE = string.Empty;
	public AudioClip acSE;
	public AudioSource asSE;		// SE再生用

	// アクション初期化
	public void ActionInit() {
		if (actRec.EndFlg() == false) {
			initFlg = true;
			dc = GameObject.Find("DungeonControl");
			dCData = dc.GetComponent<DCData>();
			dGData = dCData.dGData;
			player = dGData.playerObject;
			parctrl = dCData.parctrl;
			if (recEffectObj != null) {
				rAnimator = recEffectObj.GetComponent<Animator>();
			}
			// SE取得
			GetSEObj();
			initFlg = false;
		} else {
			gameObject.SetActive(false);
		}
	}

	void GetSEObj() {
		// Compornent
		if ((asSE = GetComponent<AudioSource>()) != null) {
			asSE.playOnAwake = false;
			asSE.loop = false;
			if (actionSE != string.Empty) {
				acSE = binaryLoad.AudioLoad(dCData.soundPath + actionSE + dCData.soundExtension, binaryLoad.LoadType.Auto);
			}
		}
	}

	// 使用上限に到達したらrecoveryアクションオブジェクトを停止する
	void CheckStop() {
		// Ends the action only once playCount exceeds playMax, so with playMax 3, playCount must
		// reach 4; playMax -1 disables the limit.
		if ((actRec.data.playMax > -1) && (actRec.data.playCount > actRec.data.playMax)) {
			actRec.ActEnd();
		}
	}

	// 実行時の処理
	public void RecoveryProc() {
		//レコーバリエフェクト表示
		if ((recEffectObj != null) && (rAnimator != null)) {
			rAnimator.SetBool(recEffectAnimParam, true);
		}
		//ターン処理へ遷移
		if (initFlg == false ) {
			dGData.actionEndFlg = true;
		}
	}

	// onTrigger　
	void OnTriggerStay(Collider other) {
		// recFlg limits recovery to one per stay; OnTriggerExit clears it when the player leaves.
		if (recFlg == false) {
			if (dGData != null) {
				if (dGData.fifoFlg == false) {
					if ((dGData.actionFlg == false) && (dGData.inputWaitFlg == false) &&
					(actRec.CheckRecovery())
					) {
						parent = other.gameObject;
						if (parent == player) {
							this.SEPlay();
							// CheckSP's result is passed to RecoveryAll before the effect starts
							// and the use is counted.
							parctrl.RecoveryAll(actRec.CheckSP());
							RecoveryProc();
							// 行動カウント上昇
							actRec.CountUp();
							recFlg = true;
						}
					}
				} else {
					// While fifoFlg is set, the visit is consumed without recovering, so the
					// player must leave and re-enter.
					recFlg = true;
				}
			}
		}
	}
	// onTrigger　
	void OnTriggerExit(Collider other) {
		parent = other.gameObject;
		if (parent == player) {
			recFlg = false;
		}
	}

	// SE再生
	void SEPlay() {
		// SE処理
		if (asSE != null) {
			asSE.Stop();
			asSE.loop = false;
			asSE.clip = acSE;
			asSE.Play();
		}
	}
}
