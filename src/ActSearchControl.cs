/*
 * Drives a search point in a dungeon: when the player stands in its trigger and presses the action
 * key, it starts the player's search animation, and when that animation finishes it either hands
 * over a dropped item or unlocks the floor map. ActionInit must run first: it wires up the dungeon
 * and player objects, loads the search sound, hides map points already seen, and on a reload
 * rebuilds the item from saved data. OnTriggerStay calls SearchProc, which gives SearchEndProc to
 * the player motor as a callback. That callback arms the state machine in Update, which waits on
 * two animation states, calls GetItem, then deactivates the object after waitTime.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UIMod;

public class ActSearchControl : MonoBehaviour
{
	private GameObject dc;
	private DCData dCData;
	
	private GameObject player;
	private P_Motor6 pm6;
	private DGData dGData;

	public GameObject particleIcon;

	public NTActSearch actSearch;
	/// <summary>
	/// True only while ActionInit runs; SearchProc reads it and turns off the player animation
	/// while it is set.
	/// </summary>
	private bool initFlg = false;
	 
	/// <summary>
	/// 0 means idle, 1 means a search was started, 2 means a key press was used up and the key must
	/// be released before the next try.
	/// </summary>
	private int procNo = 0;
	
	private GameObject parent;

	private NTDirConvert playerDir = new NTDirConvert();
	
	// ドロップアイテム
	public List<NTGetItem> gets = new List<NTGetItem>();
	
	// アイテムデータセット一時保存
	public List<ItemDataSet> ut;
	public ItemDataSet getItem = null;

	// アイテムオブジェクト
	public Transform itemObj;
	public easyItemChange eic;

	// Playerのアクションの状態
	private AnimatorStateInfo stateInfo;

	// アクションタイプで変化するSE
	private List<string> actionSE = 
			new List<string>(){"SE1110_serch_0","SE1110_serch_1","SE1110_serch_1"};
	
	// 上記SE
	public AudioClip acSE;
	public AudioSource asSE;
	
	// メッセージ用
	public string getMapString = "この階のマップ";

	// SE設定用
	public float putWaite = 0.5f;
	public float tm2 = 0f;

	// 終了処理用
	public float waitTime = 2.0f;	// 待機時間
	private float tm = 0f;			// 待機用
	/// <summary>
	/// -1 idle, 0 waiting for actAnimNameHash[3], 1 waiting for actAnimNameHash[0], 2 counting up
	/// to waitTime, 3 finished.
	/// </summary>
	private int endSwitch = -1;		// 流れ監視

	// アイテム取得用
	private ItemSetting itemSet = new ItemSetting();

	private ItemDataSet addItem;
	private bool maxFlg;
	
	private bool loadFlg;
	
	public void ActionInit()
	{
		if(!actSearch.EndFlg())
		{
			initFlg = true;
			
			dc = GameObject.Find("DungeonControl");
			dCData = dc.GetComponent<DCData>();
			
			// A procSwitch of 200 is treated as loading saved progress, so the item is rebuilt
			// from stored data instead of from the drop table.
			if(dCData.procSwitch == 200)
			{
				loadFlg = true;
			}else{
				loadFlg = false;
			}
			
			dGData = dCData.dGData;
			
			player = dGData.playerObject;
			pm6 = player.GetComponent<P_Motor6>();

			gets = actSearch.data.dropItem;
			ut = dCData.ut;
			itemObj = transform.Find("Item");
			eic = itemObj.GetComponent<easyItemChange>();
			
			GetSEObj();
			
			// 階マップ見済み確認
			CheckMiniMap();

			if(loadFlg)
			{
				SetItemLoad();
			}

			initFlg = false;
		}else{

			gameObject.SetActive(false);
		}
	}

	private void CheckMiniMap()
	{
		// Event type 10 is a floor map; if this floor's mini-map name is already in the seen list,
		// the event is ended and the object hidden.
		if(actSearch.data.eventType == 10 && dGData.miniMapData.miniMap.Find(a => a == dGData.miniMapData.MakeMiniMapName()) != null)
		{
			actSearch.ActEnd();
			gameObject.SetActive(false);
		}else{
			// なにもしない
		}
	}
	
	void Update()
	{
		if(endSwitch == 0)
		{
			stateInfo = pm6.myAnimator.GetCurrentAnimatorStateInfo(0);
			// 補正して終了（開扉待ち）
			if(stateInfo.shortNameHash == pm6.actAnimNameHash[3])
			{
				endSwitch = 1;
				return;
			}
		}else if(endSwitch == 1)
		{
			stateInfo = pm6.myAnimator.GetCurrentAnimatorStateInfo(0);
			// atack_ 10
			if(stateInfo.shortNameHash == pm6.actAnimNameHash[0])
			{
				GetItem();
				
				endSwitch = 2;
				return;						// 待ち処理へ
			}
		}else if(endSwitch == 2){
			
			// tm adds up frame times; with waitTime 2.0 at 60 fps, the object hides after about
			// 121 frames.
			if((tm += Time.deltaTime) > waitTime)
			{
				endSwitch = 3;
				gameObject.SetActive(false);
			}
		}
	}

	private void GetSEObj()
	{
		if((asSE = GetComponent<AudioSource>()) != null)
		{
			// Event types 3 and above fall back to index 2, so event type 10 plays SE1110_serch_1.
			int kind = actSearch.data.eventType >= actionSE.Count ? 2 : actSearch.data.eventType;
			if(kind < actionSE.Count && actionSE[kind] != string.Empty)
			{
				acSE = binaryLoad.AudioLoad(dCData.soundPath + actionSE[kind] + dCData.soundExtension, binaryLoad.LoadType.Auto);
			}
		}
	}
	
	public void SetItem()
	{
		// ドロップアイテム判定
		// ドロップしているか？
		if(gets.Count > 0)
		{
			// ドロップアイテムは入っているか？
			CheckGetItem();

			if(getItem != null)
			{
				//NTGetItemに要素数1のみ
				gets[0].getItem = itemSet.CreateItem(gets[0].getItemCount, getItem.name);
			}
		}
	}

	public void SetItemLoad()
	{	
		// 通常落ちているアイテム以外は対象外
		if(actSearch.data.eventType < 3)
		{
			// Rebuilds itemSet._item from the saved item id and count in the first drop entry.
			itemSet.GetUserItem(gets[0].getItem, gets[0].getItemCount);
			
			getItem = itemSet._item;
		}
	}

	// アクションの終了
	public void SearchEndProc()
	{
		this.SEPlay();
		actSearch.ActEnd();
		
		// Resetting both timers and setting endSwitch to 0 starts the Update sequence.
		tm = 0f;
		tm2 = 0f;
		endSwitch = 0;
	}
	
	
	private void SearchProc()
	{
		// 獲得可能アイテムの表示を終了
		if(particleIcon != null)
		particleIcon.SetActive(false);

		dGData.actionFlg = true;
		dGData.actionType = actSearch.head.actionType;
		// 方向
		dGData.actionDir = actSearch.data.actionDir;
		// 動け
		if(initFlg)
		{
			dGData.actionPlayerAnim = false;
		}else{
			dGData.actionPlayerAnim = actSearch.data.playerAnimFlg;
		}
		
		pm6.ActionSearch(SearchEndProc);
	}

	// プレイヤーが指定エリアに入った場合
	void OnTriggerStay(Collider other)
	{
		if(dGData != null)
		{
			// procNo becomes 2 before the other checks, so one key press makes at most one attempt
			// even if the player is busy, moving or in battle.
			if(procNo == 0 && actSearch.data.keyFlg && dGData.actionKeyFlg)
			{
				procNo = 2;
				
				if(!dGData.actionFlg && !dGData.inputWaitFlg && !dGData.moveFlg2 && actSearch.data.actionActive && !actSearch.EndFlg())
				{
					parent = other.gameObject;
					if(parent == player && actSearch.data.keyFlg && dGData.actionKeyFlg && !dGData.battleInfo.CheckBattle())
					{
						procNo = 1;
						
						// プレイヤーを動かす
						SearchProc();
					}
				}
			}else if(procNo == 2 && !dGData.actionKeyFlg){
				procNo = 0;
			}
		}
	}

	void OnTriggerExit(Collider other)
	{	
		parent = other.gameObject;
		if(parent == player)
		{
			procNo = 0;
		}
	}

	// アイテムを取得する
	public void GetItem()
	{
		// 通常落ちているアイテム
		if(actSearch.data.eventType < 3)
		{			
			// 取得項目がある
			if(itemSet._item == null && gets.Count > 0 && gets[0].getItem > -1)
			{
				// Fills itemSet._item on first use when ActionInit did not load it.
				SetItemLoad();
			}
			
			// DataSetItem
			if(gets.Count > 0 && getItem != null && itemSet != null && itemSet._item != null)
			{
				// アイテムボックスが上限に達するか確認
				int useCnt = inventoryControl.itemMaxCount(1);
				int MaxCount = gameDatas.Instance.userData.GuildData.FGRMaxCount(1);
				// The box counts as full once used slots reach the maximum, e.g. 30 of 30 sets
				// maxFlg; CreateItemInBox receives this flag.
				if(MaxCount <= useCnt)
				{
					maxFlg = true;
				}else{
					maxFlg = false;
				}
				
				// アイテムをアイテムボックスに渡す
				if((addItem = itemSet.CreateItemInBox(gets[0].getItem, maxFlg)) != null)
				{
					dCData.inputDGMNC.ItemDelivery(addItem);
				}
				
				// アイテム取得演出
				eic.ActionInit(getItem.GetTBoxIconNo());
				
				// 入手情報
				dGData.actGetItem = gets[0].getItem;
				dGData.actGetItemCount = gets[0].getItemCount;

				// アイテム取得と演出呼出
				if(itemSet._item.name != string.Empty && itemSet.count > 0)
				{
					dCData.inputDGMNC.DispInfoLog(itemSet._item.unique, itemSet.count);
				}else{	// 不正なアイテム
					dCData.inputDGMNC.DispErrerLogItem(itemSet._item.index, itemSet._item.unique, itemSet.count);
				}
			}else{	// 不正なアイテム
				dCData.inputDGMNC.DispErrerLogItem();
			}
			
		}
		// Map取得
		else if(actSearch.data.eventType == 10)
		{
			// 基本名
			if(dCData.gd.quests.floors[dCData.gd.floorNo].actionFileName.Substring(0,4) == "Test")
			{
				dGData.miniMapData.SetMiniMapName("M01A01");
			}else{
				dGData.miniMapData.SetMiniMapName();
			}
			
			//ミニマップロック解除
			MiniMap.Instance.Unlock();
			//log表示
			
			dCData.inputDGMNC.DispInfoLog("floor map", -1);
		}else{
			// なにもしない
		}
	}
	
	public void CheckGetItem()
	{
		DataSet<ItemDataSet> itemDataSet = gameDatas.loadDataSetDynamicCached< ItemDataSet >();
		
		// ドロップアイテム判定
		// ドロップしているか？
		if(gets.Count > 0)
		{
			// ドロップアイテム確保用参照作成
			getItem = new ItemDataSet(itemDataSet[gets[0].getItem]);
		}else{
			// ドロップアイテムが存在しない
			getItem = null;
		}
	}

	// SE再生
	private void SEPlay()
	{
		// Stopping first restarts the clip from the beginning, and loop is cleared so it plays
		// once.
		asSE.Stop();
		asSE.loop = false;
		
		asSE.clip = acSE;
		asSE.Play();
	}
}
