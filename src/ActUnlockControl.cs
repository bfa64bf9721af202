/*
 * Unlocks cells of the dungeon map when the player stands on its trigger, or during map setup when
 * playType is 1. A keyed unlock also needs the action key pressed while facing the set direction.
 * UnlockProc edits cells of the current map directly, or for another map (mapNo not -1, outside
 * ActionInit) fills dCData.actChange and calls ActionChange. The lock type picks between setting
 * the cell's switch, unlocking sides of the target cell, and also unlocking the facing sides of
 * its four neighbours. initFlg is true only while ActionInit runs, which forces the local branch
 * for anything run in that window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActUnlockControl : MonoBehaviour {

	GameObject player;

	DGData dGData = null;

	NTPositionXZ tpXZ = new NTPositionXZ(0,0);

	NTDirConvert playerDir = new NTDirConvert();

	public NTActUnlock actUnlock = new NTActUnlock();

	GameObject parent;

	GameObject dc;
	DCData dCData;

	bool initFlg;

	bool itemFlg;

	int initCount = 0;

	IEnumerator cor;

	public void ActionInit() {

		initFlg = true;

		dc = GameObject.Find("DungeonControl");
		dCData = dc.GetComponent<DCData>();
		dGData = dCData.dGData;
		player = dGData.playerObject;

		// 初期化処理時
		if(actUnlock.data.playType == 1) {
			StartCor();
		}

		initFlg = false;

	}

	// Update is called once per frame
	void Update () {
		// Once the setup coroutine has counted itself done, the next frame stops it and clears
		// cor.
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
		cor = ActUnlockInit();
		StartCoroutine(cor);
	}

	///********************************
	///　コルーチン停止
	///********************************
	void StopCor() {
		StopCoroutine(cor);
		cor = null;
	}

	IEnumerator ActUnlockInit() {

		while(dGData.initFlg) {
			yield return null;
		}

		// 初期化処理時
		if((actUnlock.data.initType == 1 && dGData.mapPlayType <= 1) || actUnlock.data.initType == 2) {
				if(actUnlock.data.playType == 1) {
					UnlockProc();
				}
		}

		initCount++;
		yield return null;
	}

	///************************
	///　解除アクション処理
	///************************
	public void ActionPlay() {
			// Marks an action as running during the unlock and clears it right after.
			dGData.actionFlg = true;
			dGData.actionType = actUnlock.head.actionType;
			UnlockProc();
		dGData.actionType = 0;
		dGData.actionFlg = false;
	}

	bool itemCheck() {
		// itemNo -1 means no item is needed; itemFlg is assigned only here, so for any other
		// itemNo it keeps its default false and UnlockProc returns early.
		if(actUnlock.data.itemNo == -1) {
			itemFlg = true;
		}
		return itemFlg;
	}

	///***************
	///　解除処理
	///***************
	void UnlockProc() {

		if(actUnlock.EndFlg()) {
			return;
		}

		if(itemCheck() == false) {
			return;
		}

		// Same as mapNo == -1 or initFlg, so during ActionInit even a remote target is edited on
		// the current map.
		if((actUnlock.data.mapNo == -1 && !initFlg) || initFlg) {

				// tpXZ starts at the target cell and is moved to neighbours below, so it is reset
				// to the target before each step.
				tpXZ.XZSet(actUnlock.data.targetPosition.xz.x, actUnlock.data.targetPosition.xz.z);

			switch(actUnlock.data.lockType) {

			// 解除または復活(スイッチ)
			case 1:
					dGData.mapData[tpXZ.XZ2No()].LockSwitchSet(true);
				break;

				// 解除のみ
			case 2:

				// 15 sets all four side bits; if the switch is off it is turned on, otherwise all
				// sides are unlocked.
				if(actUnlock.data.lockDir == 15) {
						if(dGData.mapData[tpXZ.XZ2No()].LockSwitchCheck() == false) {
							dGData.mapData[tpXZ.XZ2No()].LockSwitchSet(true);
						} else {
							dGData.mapData[tpXZ.XZ2No()].UnlockDir2(actUnlock.data.lockDir);
						}
				} else {
					dGData.mapData[tpXZ.XZ2No()].UnlockDir2(actUnlock.data.lockDir);
				}
				break;

				// 解除のみ　両隣も解除する
			case 3:

				if(actUnlock.data.lockDir == 15) {
						if(dGData.mapData[tpXZ.XZ2No()].LockSwitchCheck() == false) {
							dGData.mapData[tpXZ.XZ2No()].LockSwitchSet(true);
						} else {
							dGData.mapData[tpXZ.XZ2No()].UnlockDir2(actUnlock.data.lockDir);

							// Side bits 1, 2, 4, 8 face +z, +x, -z, -x, and each neighbour gets
							// the opposite side (1 to 4, 2 to 8), only when the move succeeds; for
							// lockDir 3 the +z cell unlocks 4 and the +x cell unlocks 8.
							if(tpXZ.AddZ(1)) {
								if((actUnlock.data.lockDir & 1) > 0) {
									dGData.mapData[tpXZ.XZ2No()].UnlockDir2(4);
								}
							}

							tpXZ.XZSet(actUnlock.data.targetPosition.xz.x, actUnlock.data.targetPosition.xz.z);
							if(tpXZ.AddX(1)) {
								if((actUnlock.data.lockDir & 2) > 0) {
									dGData.mapData[tpXZ.XZ2No()].UnlockDir2(8);
								}
							}

							tpXZ.XZSet(actUnlock.data.targetPosition.xz.x, actUnlock.data.targetPosition.xz.z);
							if(tpXZ.SubZ(1)) {
								if((actUnlock.data.lockDir & 4) > 0) {
									dGData.mapData[tpXZ.XZ2No()].UnlockDir2(1);
								}
							}

							tpXZ.XZSet(actUnlock.data.targetPosition.xz.x, actUnlock.data.targetPosition.xz.z);
							if(tpXZ.SubX(1)) {
								if((actUnlock.data.lockDir & 8) > 0) {
									dGData.mapData[tpXZ.XZ2No()].UnlockDir2(2);
								}
							}
						}
				} else {
					dGData.mapData[tpXZ.XZ2No()].UnlockDir2(actUnlock.data.lockDir);

					if(tpXZ.AddZ(1)) {
						if((actUnlock.data.lockDir & 1) > 0) {
							dGData.mapData[tpXZ.XZ2No()].UnlockDir2(4);
						}
					}

					tpXZ.XZSet(actUnlock.data.targetPosition.xz.x, actUnlock.data.targetPosition.xz.z);
					if(tpXZ.AddX(1)) {
						if((actUnlock.data.lockDir & 2) > 0) {
							dGData.mapData[tpXZ.XZ2No()].UnlockDir2(8);
						}
					}

					tpXZ.XZSet(actUnlock.data.targetPosition.xz.x, actUnlock.data.targetPosition.xz.z);
					if(tpXZ.SubZ(1)) {
						if((actUnlock.data.lockDir & 4) > 0) {
							dGData.mapData[tpXZ.XZ2No()].UnlockDir2(1);
						}
					}

					tpXZ.XZSet(actUnlock.data.targetPosition.xz.x, actUnlock.data.targetPosition.xz.z);
					if(tpXZ.SubX(1)) {
						if((actUnlock.data.lockDir & 8) > 0) {
							dGData.mapData[tpXZ.XZ2No()].UnlockDir2(2);
						}
					}
				}
				break;

			case 12:
				// Turns the switch on only when it is off and lockDir is 15, then unlocks the
				// target's sides either way.
				if(actUnlock.data.lockDir == 15 && dGData.mapData[tpXZ.XZ2No()].LockSwitchCheck() == false) {
					dGData.mapData[tpXZ.XZ2No()].LockSwitchSet(true);
				}
				dGData.mapData[tpXZ.XZ2No()].UnlockDir2(actUnlock.data.lockDir);
				break;

			case 13:
				// The reverse of the other types for 15: the switch is turned off, then the target
				// and its neighbours are unlocked as in type 3.
				if(actUnlock.data.lockDir == 15) {
					dGData.mapData[tpXZ.XZ2No()].LockSwitchSet(false);
				}
				dGData.mapData[tpXZ.XZ2No()].UnlockDir2(actUnlock.data.lockDir);

				if(tpXZ.AddZ(1)) {
					if((actUnlock.data.lockDir & 1) > 0) {
						dGData.mapData[tpXZ.XZ2No()].UnlockDir2(4);
					}
				}

				tpXZ.XZSet(actUnlock.data.targetPosition.xz.x, actUnlock.data.targetPosition.xz.z);
				if(tpXZ.AddX(1)) {
					if((actUnlock.data.lockDir & 2) > 0) {
						dGData.mapData[tpXZ.XZ2No()].UnlockDir2(8);
					}
				}

				tpXZ.XZSet(actUnlock.data.targetPosition.xz.x, actUnlock.data.targetPosition.xz.z);
				if(tpXZ.SubZ(1)) {
					if((actUnlock.data.lockDir & 4) > 0) {
						dGData.mapData[tpXZ.XZ2No()].UnlockDir2(1);
					}
				}

				tpXZ.XZSet(actUnlock.data.targetPosition.xz.x, actUnlock.data.targetPosition.xz.z);
				if(tpXZ.SubX(1)) {
					if((actUnlock.data.lockDir & 8) > 0) {
						dGData.mapData[tpXZ.XZ2No()].UnlockDir2(2);
					}
				}
				break;

			}

			// Only the local branch ends the action; the remote branch leaves that to the map
			// change.
			actUnlock.ActEnd();

		} else {

			dCData.actChange.mapNo = actUnlock.data.mapNo;
			dCData.actChange.mapActionIndex = actUnlock.data.mapActionIndex;
			dCData.actChange.mapActionType = actUnlock.head.actionType;

			// A remote switch type or all-sides unlock is sent as a lock change.
			if(actUnlock.data.lockType == 1 || actUnlock.data.lockDir == 15) {
				dCData.actChange.lockFlg = true;
			} else {
				dCData.actChange.lockFlg = false;
			}
			dCData.actChange.lockDir = actUnlock.data.lockDir;

			dCData.actChange.activeFlg = true;
			dCData.ActionChange();
		}

	}



	void OnTriggerStay(Collider other) {

		if(dGData != null) {
			if(actUnlock.EndFlg() == false) {
				parent = other.gameObject;
				if(parent == player) {

					playerDir.Set(dGData.playerDir);

					// Unkeyed unlocks fire on contact; keyed ones need the action key and the
					// player facing a direction that matches actionDir.
					if(actUnlock.data.keyFlg == false || (actUnlock.data.keyFlg == true && dGData.actionKeyFlg == true && playerDir.CheckDirBit(actUnlock.data.actionDir) == true)) {
						ActionPlay();
					}

				}
			}
		}

	}


}
