/*
 * Runs a switch that flips the lock state of one map cell and shows or hides the matching scene
 * objects. ActionInit gathers references, locates the cell from putonObj's position and starts a
 * coroutine that applies the starting lock state at once; Update clears it when initCount is set.
 * Each flip goes through LockUnlock, which sets the shared action flags and asks P_Motor6 to play
 * a reach motion. LockUnlockProc is that motion's callback: it commits lockFlg, plays the sound
 * effect and animator, and updates the cell or records the change for another map. OnTriggerStay
 * and the OnOff handlers decide when a flip happens, guarded by procSwitch, lockWait, playCount
 * and onoffCount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Switch式ロックアクション
public class ActMoveLockControl : MonoBehaviour {
	GameObject player;
	P_Motor6 pm6;
	Animator pAnimator;
	DGData dGData;
	Renderer ren;

	public string switchAnimParam = "switching";		// animatorに渡すパラメータ名
	public GameObject switchObj;		// スイッチングを行うオブジェクト
	GameObject dc;
	DCData dCData;
	Animator animator;

	public string hideObjsName = "HideObjs";
	public ParticleSystem particleRemove;
	public Animator animatorRemove;
	public GameObject removeObj;
	public GameObject putonObj;
	public GameObject hideObj;
	Transform targetTransform;
	GameObject parent;

	public NTActMoveLock actMoveLock = new NTActMoveLock();
	NTPositionXZ tpXZ = new NTPositionXZ(0, 0);
	NTDirConvert playerDir = new NTDirConvert();

	bool initFlg;						// 初期化処理中
	int initCount;				// 初期化完了
	bool lockFlg;				// 鍵On/ff

	bool itemFlg;
	int itemNo = -1;
	GameObject hideObjs;

	// SE設定
	public string actionSE = string.Empty;
	public AudioClip acSE;
	public AudioSource asSE;		// SE再生用

	bool loadFlg;

	private IEnumerator cor;	// コルーチン

	private List<ItemDataSet> wkit;


	// Use this for initialization
	void Start () {
	}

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

		// 出現消滅のエフェクトがあればオブジェクト再生可能度
		if (removeObj != null) {
			particleRemove = removeObj.GetComponentInChildren<ParticleSystem>();
			// A switch already used (playCount above 0) starts with the removal effect's parent
			// object inactive.
			if ((actMoveLock.data.playCount > 0) && (particleRemove != null)) {
				particleRemove.transform.parent.gameObject.SetActive(false);
			}
		}

		// ローダー使用ならloadFlgをOn(チェックは初期化時の一回限り)
		if (dCData.procSwitch == 200) {
			loadFlg = true;
		} else {
			loadFlg = false;
		}

		// hideObjがあれば開発用透明オブジェクト消しを行う
		if (hideObj != null) {
			ren = hideObj.GetComponent<MeshRenderer>();
			// FindChild looks only among hideObj's direct children for hideObjsName.
			hideObjs = hideObj.transform.FindChild(hideObjsName).gameObject;
		}

		// putonObjがあれば位置座標を受け取る
		if (putonObj != null) {
			targetTransform = putonObj.transform;
			// tpXZ becomes the cell this switch locks; without putonObj it stays at its initial
			// (0,0).
			tpXZ.Unity2XZSet(targetTransform.position);
		}
		if (switchObj != null) {
			animator = switchObj.GetComponent<Animator>();
		}
		// onoffCount starts at 0, below the 3 that OnOffOnTriggerEnter requires, so OnOff flips
		// wait for HideOnTriggerExit to set it to 5.
		actMoveLock.data.onoffCount = 0;
		if (actMoveLock.data.actionActive) {
			// initCount is 0 here, so the coroutine takes a branch on its first pass,
			// synchronously inside StartCoroutine, while initFlg is still true.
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
		cor = ActMoveLockInit();
		StartCoroutine(cor);
	}

	// コルーチンストップ
	void StopCor() {
		StopCoroutine(cor);
		cor = null;
	}

	// アクション初期化処理
	IEnumerator ActMoveLockInit() {
		while (true) {
			// フロアデータが初期化されたら
			if ((dCData.procSwitch != 200) && (dGData.initFlg) && (initCount == 0)) {
				// SE取得
				GetSEObj();
				// Active変更　直接番号指定が切り替わり、次回訪問時がOnなら切り替え処理を行う
				if ((actMoveLock.data.initType == 1) && (dGData.mapPlayType <= 1)) {
					LockUnlock(actMoveLock.data.lockFlgInit);
				} else {
					LockUnlock(actMoveLock.data.lockFlg);
				}
				initCount++;
				break;
			} else if (initCount == 0) {
				// SE取得
				GetSEObj();
				// 初回　元々の状態にする
				LockUnlock(actMoveLock.data.lockFlg);
				initCount++;
				break;
			}
			yield return null;
		}
		yield return null;
	}

	// SEのインスタンス取得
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

	// ロック制御処理（繰り返し再生可能のため、lockActionIndexUse()で識別する）
	public void LockUnlockProc() {
		// Commits the state that LockUnlock stored in the lockFlg field; until this callback runs,
		// actMoveLock.data.lockFlg still holds the previous state.
		actMoveLock.data.lockFlg = lockFlg;
		// SE 処理(初期化時はスキップ)
		if (initCount > 0) {
			SEPlay();
		}
		// アニメーター処理（switchイベントでコールした場合)
		if ((switchObj != null) && (animator != null)) {
			animator.SetBool(switchAnimParam, actMoveLock.data.lockFlg);
		}
		// 再描画フラグ //前のマップで行ったイベントのロックを解除if
		if (((actMoveLock.data.mapNo == -1) && (initFlg == false)) ||
			(initFlg == true)) {
			// The cell receives the inverse of lockFlg: lockFlg true calls LockSwitchSet(false).
			dGData.mapData[tpXZ.XZ2No()].LockSwitchSet(lockFlg == false ? true : false);
			// lockFlg true shows putonObj, hides removeObj, and makes the hideObj renderer and its
			// children visible; false reverses each of these and resets procSwitch2. ren and
			// hideObjs are set only when hideObj exists, matching these guards.
			if (lockFlg) {
				if (removeObj != null) {
					removeObj.SetActive(false);
				}
				if (putonObj != null) {
					putonObj.SetActive(true);
				}
				if (hideObj != null) {
					ren.enabled = true;
					if (hideObjs != null) {
						hideObjs.SetActive (true);
					}
				}
			} else {
				if (putonObj != null) {
					putonObj.SetActive(false);
				}
				if (removeObj != null) {
					removeObj.SetActive(true);
				}
				if (hideObj != null) {
					ren.enabled = false;
					if (hideObjs != null) {
						hideObjs.SetActive (false);
					}
				}
				// 再判定数初期化
				actMoveLock.data.procSwitch2 = 0;
			}
		} else {
			// For another map's action outside setup, the state is queued through dCData.actChange
			// and ActionChange instead of touching this map's cells.
			dCData.actChange.mapNo = actMoveLock.data.mapNo;
			dCData.actChange.mapActionIndex = actMoveLock.data.mapActionIndex;
			dCData.actChange.mapActionType = actMoveLock.head.actionType;
			dCData.actChange.lockFlg = actMoveLock.data.lockFlg;
			dCData.actChange.activeFlg = true;
			dCData.ActionChange();
		}
		// Only flips outside setup raise actionEndFlg.
		if (initFlg == false ) {
			dGData.actionEndFlg = true;
		}
	}

	IEnumerator InputWaitCheck() {
		while (dGData.inputWaitFlg == false) {
			yield return null;
		}
		dGData.actionEndFlg = true;
		yield return null;
	}

	// 実行
	void LockUnlock (bool fl) {
		dGData.actionFlg = true;
		dGData.actionType = actMoveLock.head.actionType;
		dGData.actionDir = actMoveLock.data.actionDir;
		// The requested state waits in the lockFlg field until P_Motor6 calls LockUnlockProc.
		lockFlg = fl;
		pm6.ActionMoveReach(new P_Motor6.ActionMove(LockUnlockProc));
	}

	// 鍵のチェック
	bool itemCheck() {
		// Resets itemFlg and itemNo on every call, so each check starts from no usable item.
		itemFlg = false;
		itemNo = -1;
		if (actMoveLock.data.itemNo == -1) {
			itemFlg = true;
		} else if ((wkit = dCData.ut.FindAll(a => a.index == actMoveLock.data.itemNo)) != null) {
			// itemNo records the position within wkit of the first matching entry whose count[1]
			// is above 0.
			for (int i = 0; i < wkit.Count; i++) {
				if (wkit[i].count[1] > 0) {
					// ここでLockの解除
					itemFlg = true;
					// 有効itemの数量を減少させる
					itemNo = i;
					break;
				}
			}
		}
		return (itemFlg);
	}
	void SubItem() {
		if (itemNo > -1) {
			// Uses wkit and itemNo from the itemCheck call just before, consuming one unit and
			// logging the item name; resetting itemNo stops a second deduction.
			wkit[itemNo].SubCount(1, 1);
			dCData.inputDGMNC.DispInfoLogUse(wkit[itemNo].name, 1);
			itemNo = -1;
		}
	}

	// onTrigger
	void OnTriggerStay(Collider other) {
		// データが有効、アクション中のフラグやプレイヤーのターン中フラグが立っていたら 入力無効
		if ((dGData != null) &&
			((dGData.actionFlg == false) && (dGData.inputWaitFlg == false))) {
			// Switch式否アクションかつ、プロセスSwitchが待機中
			if ((actMoveLock.data.actionActive == true) && (actMoveLock.data.procSwitch == 0)) {
				parent = other.gameObject;
				// 対象キャラならトリガー内フラグ設定
				if (parent == player) {
					// 方向を渡す
					playerDir.Set(dGData.playerDir);
					// switchType 0..外部トリガー　1..Enter式　2..ExitEnter式　3..Stay式　コール待
					// switchTypeに応じた要件と回数既定、キー方向既定確認
					if ((((actMoveLock.data.switchType == 0) && (actMoveLock.data.playCount == 0)) ||
						(actMoveLock.data.switchType == 1) ||
						(actMoveLock.data.switchType == 2) ||
						((actMoveLock.data.switchType == 3) && (actMoveLock.data.playCount == 0))) && 
						(((actMoveLock.data.keyFlg == true) && (dGData.actionKeyFlg == true)) || 
						(actMoveLock.data.keyFlg == false)) &&
						(itemCheck() == true)) {
						// 0..　そのまま改造卵 手動設定
						if (initFlg) {
							dGData.actionPlayerAnim = false;
						} else {
							dGData.actionPlayerAnim = actMoveLock.data.playerAnimFlg;
						}
						// ON/OFF待ち
						if (actMoveLock.data.lockWait > 0) {
							actMoveLock.data.lockWait--;
							if (actMoveLock.data.lockWait == 0) {
								LockUnlock(((actMoveLock.data.lockFlg == true) ? false : true));
								actMoveLock.data.onoffCount = 1;
								// アイテム減少
								SubItem();
							}
							actMoveLock.data.procSwitch = 2;
						} else if ((actMoveLock.data.lockWait == -1) &&
							((actMoveLock.data.playMax == -1) || 
						(actMoveLock.data.playCount < actMoveLock.data.playMax))) {
							LockUnlock(((actMoveLock.data.lockFlg == true) ? false : true));
							actMoveLock.data.playCount++;
							actMoveLock.data.onoffCount = 1;
							// アイテム減少
							SubItem();
							if (actMoveLock.data.keyFlg == false) {
								actMoveLock.data.procSwitch = 2;
							} else {
								// procSwitch 1 lets the key-release branch below re-arm the switch
								// without leaving the trigger; procSwitch 2 waits for
								// OnTriggerExit.
								actMoveLock.data.procSwitch = 1;
							}
						}
					}
				}
			} else {
				// Switch式容認アクションでなく、プロセスSwitchが1(キー必要時確認途中)ならキー方向入力切り替わりで初期化
				// アクションキーフラグの初回Keyダウンかつプロセススイッチが１のとき（キー方向待ち）
				if ((dGData.actionKeyFlg == false) && 
					(actMoveLock.data.procSwitch == 1)) {
					actMoveLock.data.procSwitch = 0;
				}
			}
		}
	}
	// Trigger処理
	void OnTriggerExit(Collider other) {
		// 入れたので可能にする Original 再判定可能は、キー方向入力切替で再設定（除く即時）
		actMoveLock.data.procSwitch = 0;
	}

	// HideObj実行
	void HideOnTriggerEnter (Collider collider) {
	}

	// HideObj実行
	void HideOnTriggerStay (Collider collider) {
	}

	// HideObj実行
	void HideOnTriggerExit (Collider collider) {
		// 再判定　一定数回数後可能のみ
		actMoveLock.data.onoffCount = 5;
	}

	void OnOffOnTriggerEnter (Collider collider) {
		if ((dGData != null) && (actMoveLock.data.onoffCount >= 3)) {
			// 動作中であること
			if (((actMoveLock.data.switchType == 2) || (actMoveLock.data.switchType == 3)) && (actMoveLock.data.actionActive == true)) {
				parent = collider.gameObject;
				// 対象キャラならトリガー内フラグ設定
				if (parent == player) {
					dGData.actionPlayerAnim = false;
					// ロックスイッチ
					// 2..Enter式 そのままでOK? Exit式は抜けたらOn
					// ON/OFF待ち
					if (actMoveLock.data.lockWait > 0) {
						actMoveLock.data.lockWait--;
						if (actMoveLock.data.lockWait == 0) {
							LockUnlock(((actMoveLock.data.lockFlg == true) ? false : true));
							if (actMoveLock.data.lockFlg == true) {
								// This reads actMoveLock.data.lockFlg, which LockUnlockProc
								// updates only when P_Motor6 calls it back.
								dGData.autoMoveCansel = true;
							}
						}
					} else if (actMoveLock.data.lockWait == -1) {
						// 避けする仕組みを作らない場合
						if ((actMoveLock.data.switchType > 0) || 
							((actMoveLock.data.switchType == 0) && (actMoveLock.data.playCount == 0))) {
							if ((actMoveLock.data.playMax == -1) || (actMoveLock.data.playCount < actMoveLock.data.playMax)) {
								LockUnlock(((actMoveLock.data.lockFlg == true) ? false : true));
								actMoveLock.data.playCount++;
								if (actMoveLock.data.lockFlg == true) {
									dGData.autoMoveCansel = true;
								}
							}
						}
					}
					// 避けする仕組みを作る場合
					// 5から運ばせてネクストカウントへ
					if (actMoveLock.data.onoffCount == 5) {
						actMoveLock.data.onoffCount = 4;
					} else if (actMoveLock.data.onoffCount == 4) {
						actMoveLock.data.onoffCount = 3;
					}
				}
			}
		}
	}
	// Trigger処理
	void OnOffOnTriggerStay(Collider collider) {
	}
	// Trigger処理
	void OnOffOnTriggerExit(Collider collider) {
		switch (actMoveLock.data.switchType) {
		case 2:
			if (actMoveLock.data.onoffCount > 3) {
				actMoveLock.data.onoffCount = 2;
			}
			break;
		case 3:
			if (actMoveLock.data.onoffCount == 3) {
				actMoveLock.data.onoffCount = 2;
			}
			break;
		default:
			break;
		}
	}

	// SE再生
	void SEPlay() {
		// SE処理
		if (asSE != null) {
			// Stopping first makes a repeated trigger restart the clip from the beginning.
			asSE.Stop();
			asSE.loop = false;
			asSE.clip = acSE;
			asSE.Play();
		}
	}
}
