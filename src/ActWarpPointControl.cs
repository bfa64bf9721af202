/*
 * Runs a warp point that moves the player to a target map and position. ActionInit fetches the
 * dungeon parts. A point that has ended turns random encounters back on and clears the lock at its
 * cell, then hides itself; an active one starts a coroutine that loads its sound. While the player
 * stands on an active point with plays left, movement first blocks actions and plays the sound
 * once. After the player stops, the first frame starts a fade; a later frame, with the fade done,
 * moves the player out of place and hands target, direction and damage to actChange through
 * WarpPointProc. Leaving the trigger resets procNo.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class ActWarpPointControl : MonoBehaviour {

	GameObject player;
	P_Motor6 pm6;
	Animator pAnimator;

	DGData dGData;

	public NTActWarpPoint actWarpPoint = new NTActWarpPoint();

	public string actionSE = string.Empty;

	GameObject dc;
	DCData dCData;
	EffPanel ep;
	GameObject parent;

	bool initFlg;

	int initCount = 0;

	int procNo;

	bool kflg = false;

	public AudioClip acSE;
	public AudioSource asSE;
	SEPlay se;
	bool seFlg = false;
	CoreSystem.SoundManager5 sounds;

	IEnumerator cor;

	public void ActionInit() {

		initFlg = true;
		initCount = 0;

		dc = GameObject.Find("DungeonControl");
		dCData = dc.GetComponent<DCData>();
		dGData = dCData.dGData;
		player = dGData.playerObject;
		pm6 = dCData.pm6;
		pAnimator = dCData.pAnimator;
		se = dCData.se;
		sounds = CoreSystem.SoundManager5.Instance;
		ep = dCData.ep;

		// 初期化処理時
		if(!actWarpPoint.EndFlg()) {

			if(actWarpPoint.data.actionActive == true) {
				StartCor();

			}

			initFlg = false;
		} else {

			dCData.OnRndEnc(dCData.currentMapNo, actWarpPoint.data.actionPosition.xz.XZ2No());
			dCData.OffLock(dCData.currentMapNo, actWarpPoint.data.actionPosition.xz.XZ2No());
		
			gameObject.SetActive(false);

			initFlg = false;

		}

	}

	// Update is called once per frame
	void Update () {
		if(initCount > 0) {
			if(cor != null) {
				StopCor();
			}
		}
	}

	///********************************
	///　コルーチン開始（初期化専用）
	///********************************
	void StartCor() {
		cor = ActWarpPointInit();
		StartCoroutine(cor);
	}

	///********************************
	///　コルーチン停止
	///********************************
	void StopCor() {
		StopCoroutine(cor);
		cor = null;
	}

	IEnumerator ActWarpPointInit() {

		while(true) {
			// 初期化処理中であれば
			if(dGData.initFlg && initCount == 0) {
				GetSEObj();
				if((actWarpPoint.data.initType == 1 && dGData.mapPlayType <= 1) || actWarpPoint.data.initType == 2) {
					initCount++;
				}
				break;
			} else if(!dGData.initFlg && initCount == 0) {
				GetSEObj();
				initCount++;
				break;
			}

			yield return null;
		}

		yield return null;

	}

	///********************
	///　サウンド初期処理
	///********************
	void GetSEObj() {

		if((asSE = GetComponent<AudioSource>()) != null) {
			asSE.playOnAwake = false;
			asSE.loop = false;
			se.SetSEVolume(asSE.volume);
			if(actionSE != string.Empty) {
				acSE = binaryLoad.AudioLoad(dCData.soundPath + actionSE + dCData.soundExtension);
			}
		}

	}

	///******************************
	///　ワープポイントアクション
	///******************************
	void WarpPointProc() {

		dCData.actChange.SetMapNo(actWarpPoint.data.mapNo);
		dCData.actChange.SetMapActionType(actWarpPoint.head.actionType);
		dCData.actChange.SetTargetPosition(actWarpPoint.data.targetPosition, actWarpPoint.data.targetDir);
		dCData.actChange.actionDir = actWarpPoint.data.targetDir;
		dCData.actChange.damage.Set(actWarpPoint.data.damage);
		dCData.actChange.SetActiveFlg(true);
		dCData.ActionChangeFlg = true;

		// Resets the fade step so the next warp starts a new fade.
		procNo = 0;

	}

	///********************
	///　カギチェック
	///********************
	public bool KeyCheck() {
		// Returns false for a keyed point and true otherwise.
		kflg =  true;
		if(actWarpPoint.data.keyFlg) {
			kflg = false;
		}
		return kflg;
	}

	///******************************************
	///　ワープポイントアクション　判定
	///******************************************
	void OnTriggerStay(Collider other) {

		if(dGData != null) {
			if(dGData.actionFlg == false) {
				parent = other.gameObject;
				if(parent == player) {
					if(dGData.initFlg2 == false) {
						if(actWarpPoint.data.actionActive == true) {
							// ワープポイントアクション処理終了していない
							if(actWarpPoint.data.playMax == -1 || (actWarpPoint.data.playMax != -1 && actWarpPoint.data.playCount < actWarpPoint.data.playMax)) {

								if(dGData.moveFlg2 == true) {
									dCData.inputDGMNC.StatusLockOn();
									dGData.autoMoveEndType = 3;
									dGData.actionFlg = true;
									dGData.posEscFlg = true;

									if(seFlg == false) {
										// seFlg keeps the sound from replaying each frame while
										// moving, and it is cleared once the player stops.
										sounds.PlaySound(string.Empty, dCData.soundPath + acSE.name, 0);
										seFlg = true;
									}
									
								} else {

									if(seFlg == true) {
										seFlg = false;
									}

									if(procNo == 0) {

										procNo = 1;
										// procNo 1 marks the fade as started, so later frames wait
										// for it to finish.
										ep.StartFIFO(2, 0.3f);

									} else {

										if(dGData.fifoProcFlg == false && dGData.fifoFlg == true) {
											pm6.PositionEscape();
											dGData.actionFlg = true;
											WarpPointProc();
										}

									}

								}

							}
						}
					}
				}
			}
		}

	}

	void ActWarpPointCansel() {

	}

	void OnTriggerExit(Collider other) {
		parent = other.gameObject;
		if(parent == player) {
			procNo = 0;
		}
	}

}
