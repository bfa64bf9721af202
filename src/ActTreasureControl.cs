/*
 * Runs a treasure box that is opened by contact or by ActionPlay. Opening plays the open sound and
 * animation, takes the first drop item into the inventory, then after timed waits shows the item,
 * logs it and ends the action. ActionInit gathers dungeon data, the "Item" child and the Animator.
 * A coroutine then waits for dungeon setup to finish before loading sounds, applying the lock and
 * visibility state and, on a restore (procSwitch 200), reloading the saved item. With a full
 * inventory, GetItem leaves the action flags set and maxFlg2 makes OnTriggerStay hand the item
 * over once the player stops moving; TBAnimWait waits for that before ending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActTreasureControl : MonoBehaviour {

	GameObject dc;
	DCData dCData;

	public GameObject player;

	DGData dGData = null;

	public GameObject treasureBoxObj;
	GameObject parent;
	Animator tAnimator;

	public string openAnimParam = "open";
	public string clearAnimParam = "clear";

	public NTActTreasure actTreasure = new NTActTreasure();
	public List<NTGetItem> gets = new List<NTGetItem>();

	public string openSE = string.Empty;
	public string itemSE = string.Empty;

	/// <summary>
	/// Holds the open sound and then the item sound, but only for names that are set, so with an
	/// empty openSE the item sound sits at index 0.
	/// </summary>
	List<AudioClip> acSE = new List<AudioClip>();

	public float openIdleWait = 2.0f;
	public float ItemWait = 2.0f;

	// アイテムテーブル宣言
	public List<ItemDataSet> ut;
	public ItemDataSet getItem;
	ItemSetting itemSet = new ItemSetting();

	public easyItemChange eic;
	public Transform itemObj;

	AudioSource asSE;

	int initCount = 0;

	IEnumerator cor;
	IEnumerator animcor;

	ItemDataSet addItem;

	bool maxFlg;
	bool maxFlg2;

	bool loadFlg;

	int stayProc;

	public void ActionInit() {
		if(!actTreasure.EndFlg()) {
			dc = GameObject.Find("DungeonControl");
			dCData = dc.GetComponent<DCData>();

			// A procSwitch of 200 marks a restore, after which the saved item is reloaded rather
			// than created.
			if(dCData.procSwitch == 200) {
				loadFlg = true;
			} else {
				loadFlg = false;
			}

			dGData = dCData.dGData;

			player = dGData.playerObject;

			gets = actTreasure.data.dropItem;

			// アイテムオブジェクト
			ut = dCData.ut;

			itemObj = treasureBoxObj.transform.Find("Item");
			eic = itemObj.GetComponent<easyItemChange>();

			tAnimator = treasureBoxObj.GetComponent<Animator>();

			// 初期化処理時
			StartCor();

		} else {
			ActionEnd();
		}

	}

	///********************************
	///　コルーチン開始（初期化専用）
	///********************************
	void StartCor() {
		cor = ActTreasureInit();
		StartCoroutine(cor);
	}

	IEnumerator ActTreasureInit() {
		// Holds the rest of setup until the dungeon has finished its own initialization.
		while(dGData.initFlg) {
			yield return null;
		}

		GetSEObj();

		// 初期化処理時
		if((actTreasure.data.initType == 1 && dGData.mapPlayType <= 1) || actTreasure.data.initType == 2) {
			// トレジャーの仕掛けが起動している場合
			if(treasureBoxObj != null) {
				// An active box that needs a key item locks its cell switch; KeyCheck sets it
				// again when the matching item number is given.
				if(actTreasure.data.actionActive == true && actTreasure.data.itemNo > -1) {
					dGData.mapData[actTreasure.data.actionPosition.xz.XZ2No()].LockSwitchSet(false);
				}
				if(actTreasure.data.rndFlg == true) {
					// A random box is hidden while inactive or once it has ended.
					if(actTreasure.data.actionActive == false || actTreasure.data.endFlg == true) {
						treasureBoxObj.SetActive(false);
					}
				}
			}
		}

		// リストア時
		if(loadFlg == true) {
			SetItemLoad();
		}

		initCount++;
		yield return null;
		StopCoroutine(cor);
		yield return null;

	}

	///********************
	///　サウンド初期処理
	///********************
	void GetSEObj() {

		if((asSE = GetComponent<AudioSource>()) != null) {
			asSE.playOnAwake = false;
			asSE.loop = false;
			if(openSE != string.Empty) {
				acSE.Add(binaryLoad.AudioLoad(dCData.soundPath + openSE + dCData.soundExtension));
			}
			if(itemSE != string.Empty) {
				acSE.Add(binaryLoad.AudioLoad(dCData.soundPath + itemSE + dCData.soundExtension));
			}

		}

	}

	///***************************
	///　アイテムデータ取得
	///***************************
	public void SetItem() {

		CheckGetItem();

		// Needs CheckGetItem to have filled getItem first, and stores the created item in
		// gets[0].getItem.
		gets[0].getItem = itemSet.CreateItem(gets[0].getItemCount, getItem.name);

	}

	///***************************
	///　アイテムデータ取得（ロード処理時）
	///***************************
	public void SetItemLoad() {

		// Rebuilds the item in itemSet from the stored item id and count, with no new item
		// created.
		itemSet.GetUserItem(gets[0].getItem, gets[0].getItemCount);

	}

	///***********************
	///　アクション処理再起動
	///***********************
	public void ActionActive(bool actFlg) {
		actTreasure.data.actionActive = actFlg;
		if(actFlg == true) {
			actTreasure.ActStart();
			treasureBoxObj.SetActive(true);
		} else {
			actTreasure.ActEnd();
			treasureBoxObj.SetActive(false);
		}

	}

	///***********************
	///　アクション処理終了
	///***********************
	public void ActionEnd() {
		// Stops the wait coroutine first, so it cannot call ActionEnd again later.
		if(animcor != null) {
			StopCoroutine(animcor);
			animcor = null;
		}
		actTreasure.ActEnd();
		treasureBoxObj.SetActive(false);
	}

	///***************
	///　キーチェック
	///***************
	public void KeyCheck(int itemNo) {
		if(itemNo == actTreasure.data.itemNo) {
			dGData.mapData[actTreasure.data.actionPosition.xz.XZ2No()].LockSwitchSet(true);
		}
	}

	///***********************
	///　トレジャーアクション
	///***********************
	public void ActionPlay() {
		// Blocks other actions for the length of the call and resets the type afterwards, unless
		// GetItem found the inventory full and left them set for the delivery.
		dGData.actionFlg = true;
		dGData.actionType = actTreasure.head.actionType;
		TBProc();
		if(maxFlg == false) {
			dGData.actionType = 0;
			dGData.actionFlg = false;
		}
	}

	void OnTriggerEnter(Collider other) {
		if(dGData != null) {
			if(actTreasure.data.actionActive == true) {
				if(!actTreasure.data.endFlg) {
					parent = other.gameObject;
					if(parent == player) {
						TBProc();
					}
				}
			}
		}

	}

	void OnTriggerStay(Collider other) {

		if(maxFlg2 == true) {

			// stayProc goes 0 to 1 when the player is in the trigger, then 1 to 2 when the player
			// has stopped moving and the item is delivered, which also clears maxFlg2 and lets
			// TBAnimWait finish.
			switch(stayProc) {

			case 0:
				if(dGData != null) {
					parent = other.gameObject;
					if(parent == player) {
						stayProc = 1;
					}
				}
				break;

			case 1:

				if(dGData.moveFlg2 == false) {
					dCData.inputDGMNC.ItemDelivery(addItem);
					stayProc = 2;
					maxFlg2 = false;
				}
				break;

			}

		}

	}

	/// <summary>
	/// Ends the action before opening, so it is already ended by the time TBAnimWait runs; only the
	/// first drop entry takes part.
	/// </summary>
	void TBProc() {
		actTreasure.ActEnd();
		TBOpen();
		TBDrop();
		TBClear();
		animcor = TBAnimWait();
		StartCoroutine(animcor);
	}

	public void GetItem() {

		// If no item is held yet but a stored id exists, the item is first reloaded from it.
		if(gets.Count > 0 && itemSet._item == null && gets[0].getItem > -1) {
			SetItemLoad();
		}

		if(gets.Count > 0 && getItem != null && itemSet != null && itemSet._item != null) {

			int itemCount = inventoryControl.itemMaxCount(1);
			int itemLength = gameDatas.Instance.userData.GuildData.FGRMaxCount(1);

			// With the capacity at 30, a count of 29 is not full, while a count of 30 sets maxFlg,
			// auto-move end type 3 and keeps other actions blocked.
			if(itemCount < itemLength) {
				maxFlg = false;
			} else {
				dGData.autoMoveEndType = 3;
				dGData.actionType = actTreasure.head.actionType;
				dGData.actionFlg = true;
				maxFlg = true;
			}

			// A non-null result is an item still waiting to be handed over, which turns on the
			// delivery path in OnTriggerStay.
			if((addItem = itemSet.CreateItemInBox(gets[0].getItem, maxFlg)) != null) {
				maxFlg2 = true;
			}

			// Records the taken item and count in the shared dungeon data.
			dGData.actGetItem = gets[0].getItem;
			dGData.actGetItemCount = gets[0].getItemCount;

		}

	}

	void GetItemDisp() {

		if(itemSet._item != null) {
			eic.ActionInit(itemSet._item.GetTBoxIconNo());
		}

		if(gets.Count > 0 && itemSet._item != null) {
			// Logs the item's unique name and count, or an empty entry with count 0 when there is
			// no item.
			dCData.inputDGMNC.DispInfoLog(itemSet._item.unique, itemSet.count);
		} else {
			dCData.inputDGMNC.DispInfoLog(string.Empty, 0);
		}

	}

	public void CheckGetItem() {
		if(gets.Count > 0) {
			// Takes a copy of the cached item table entry at the index of the stored item id.
			getItem = new ItemDataSet(gameDatas.loadDataSetDynamicCached<ItemDataSet>()[gets[0].getItem]);
		}
	}

	void TBDrop() {

	}

	void TBOpen() {
		SEPlay(0);
		tAnimator.SetBool(openAnimParam, true);
		GetItem();
	}

	void TBClear() {
		tAnimator.SetBool(clearAnimParam, true);
	}
	
	IEnumerator TBAnimWait() {

		// With both waits at 2 s the item is shown 2 s after opening, and the box ends no sooner
		// than 4 s, later if a delivery is still pending.
		float time = Time.time + openIdleWait;
		int proc = 0;

		while(true) {

			switch(proc) {

			case 0:
				if(Time.time > time) {
					SEPlay(1);
					GetItemDisp();
					proc = 1;
					time = Time.time + ItemWait;
				}
				break;

			case 1:
				if(Time.time > time && maxFlg2 == false) {
					proc = 2;
				}
				break;

			}

			if(proc == 2) {
				break;
			}
			yield return null;

		}

		ActionEnd();

		yield return null;

	}

	///**************************
	///　サウンド再生（単発用）
	///**************************
	void SEPlay(int acNo) {
		asSE.Stop();
		asSE.loop = false;
		// Index 0 is the first loaded clip and index 1 the second, as set by GetSEObj.
		asSE.clip = acSE[acNo];
		asSE.Play();
	}

}
