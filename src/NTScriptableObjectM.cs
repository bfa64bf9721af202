/*
 * Converts each kind of map action (warp, torch, event, search, lock, door, symbol encounter and
 * others) to and from one flat serializable record, NTActionData, so that every kind can be held
 * in the same shape. Each kind has a Set overload that copies its header (index, offset, type) and
 * its data members into the record. A matching Get overload writes those values back into an
 * existing instance passed by ref. Members that have no named field are appended, in a fixed
 * order, to the wkInt, wkBool and wkString work lists, and Get reads them back by fixed index. A
 * record therefore has to be constructed or cleared and then filled by the matching Set before
 * that Get is called. NTActJump is one such action kind: a header plus a data block, with a
 * default constructor, a copy constructor, Set, and ActStart/ActEnd, which switch its active and
 * end flags together.
 */
using UnityEngine;
using System.Collections.Generic;

#region NTActionDataTable
/// <summary>
/// Holds, in one flat set of fields, the members used across all the action kinds it converts. Each
/// kind reads and writes only its own subset, and the other fields keep their defaults. Some slots
/// are shared between kinds: trap damage values live in the healing fields, and a warp's targetDir
/// and a player init's startDir both live in actionDir.
/// </summary>
[System.Serializable]
public class NTActionData
{
    // <ヘッダー>
    public int						actionIndex;					// アクションの識別インデックス										ID:IND	
    public int						actionOffset;					// アクションの記録場所 ゲーム開始時の設定値					ID:OFS	

    // <Data>
    public int						actionType;						// アクションのタイプ													ID:TYP	
																	//データタイプ(マップに配置..等)		// NTCommonDefine.ACTION_TYPE_NAME_NEW
    public bool						playerAnimFlg;					// プレイヤーのアニメーションを実施するかのフラグ　				ID:PAN
    /// <summary>
    /// Most kinds copy into this existing object through NTPSet. The Event and Search overloads
    /// instead replace the reference with the source action's own NTPosition, and their Get hands
    /// this object back the same way.
    /// </summary>
    public NTPosition				actionPosition;					// あたり判定の位置													ID:APS
    public bool						actionActive;					// あたり判定の有効化フラグ											ID:ACT
    public NTPosition				startPosition;					//開始位置															ID:SPS
    public NTPosition				targetPosition;					// 移動先位置														ID:TPS
    public bool						keyFlg;							// キー操作フラグ													ID:KEY
    public int						actionDir;						// 実行後の向き														ID:ADI
    public int						switchDir;						// ドア：ドアのスイッチ角度											ID:SDI
    public int						switchType;						// ドア：スイッチタイプ（視界）										ID:[SYP]
    public bool						lightingFlg;					// トーチ：点灯フラグ												ID:LFG
    /// <summary>
    /// Torch and door kinds keep a current and an initial flag side by side. Set and Get copy both,
    /// so the initial value survives the round trip next to the changed one.
    /// </summary>
    public bool						lightingFlgInit;				// トーチ：初期点灯フラグ											ID:LIN
    public int						playType;							// 演出種別											ID:PTY
    public int						lockType;							// ロックタイプ														ID:LTY
    public bool						lockFlg;							// ロック状態														ID:LOK
    public bool						lockFlgInit;					// 初期ロック状態													ID:LIT
    public int						lockDir;							// ロックを解除できる方向												ID:LDI
    public NTPosition				moveArea1;						// 移動制限①位置													ID:MA1
    public NTPosition				moveArea2;						// 移動制限②位置													ID:MA2
    public int						loopCount;						// ループ回数(自動移動)												ID:LCT
    public int						turnUsage;						// FromTo消費回数													ID:TRN
    /// <summary>
    /// Defaults to -1 in the constructor and Clear, while playCount starts at 0. The two are always
    /// copied as a pair by the kinds that use them.
    /// </summary>
    public int						playMax;							// 演出回数															ID:PMX
    public int						playCount;						// プレイ回数カウント												ID:CNT
    /// <summary>
    /// Only the MoveLock kind copies lockWait, and only the Light kind copies lockTurn. Both stay
    /// at -1 for every other kind.
    /// </summary>
    public int						lockWait;						// ロック待ち時間													ID:WAT
    public int						lockTurn;						// ロックカウント													ID:LCN
    public int						changeMode;						// 切り替えモード（直接・順次）										ID:CMD
    public bool						rndFlg;							// ランダムフラグ													ID:RFG
    public int						itemNo;							// 必要アイテムＮｏ													ID:ITE
    public int						itemUsage;						// 必要アイテム消費数												ID:CNT
    public int						mapNo;							// 移動先のマップNo													ID:MNO
    public int						mapActionIndex;					// マップ上のIndex													ID:MIN
    public string					eventFileName;					// シナリオファイル名称												ID:SCF
    public int						eventType;						// シナリオファイルタイプ											ID:SCT
    public int						dropListNo;						// ドロップリストNo													ID:DRL
    /// <summary>
    /// Search and Treasure assign the source action's List object here rather than copying its
    /// items. After Set, the record and the action refer to one list, so changes made through
    /// either are seen by both, including the dropItem.Clear() performed by Clear.
    /// </summary>
    public List<NTGetItem>			dropItem=new List<NTGetItem>();						// ドロップアイテムリスト											ID:[DRX]
																							// unique_id:プレファブ名称 + プロパティ
    public int						rank;							// レアリティ（宝箱カテゴリ）										ID:[RNK]
    /// <summary>
    /// Shared by Recovery and Trap. Recovery stores its healing values here, and Trap stores
    /// damageType, damageMode and damagePoint in these same three fields and reads them back from
    /// them.
    /// </summary>
    public int						healingType;					// トラップ表示タイプ												ID:HTP
    public int						healingMode;						// トラップ回復・ダメージタイプ：HP・気絶など						ID:HTM
    public int						healingPoint;					// トラップ回復・ダメージポイント									ID:HPT
    /// <summary>
    /// Warp and PlayerInit fill this through NTDamage.Set instead of replacing the object, so the
    /// record keeps its own NTDamage instance.
    /// </summary>
    public NTDamage					damage=new NTDamage();							// ダメージ情報														ID:[DMG]
    public bool						doorAnimFlg;					// ドア： 回転アニメフラグ											ID:[DAF]
    public int						doorState;						// ドア： 初期ドアの状態											ID:DST
    public bool						battleFlg;						// エンカウントフラグ												ID:BFG
    public int						enemyType;						// エンカウント：発生状態											ID:EMY
    
    public bool						displayFlg;						// シンボルエンカウント： 残存フラグ								ID:DSP
    /// <summary>
    /// SymbolEncount's Set assigns its own moveArea, checkPoint and moveTrace lists to these fields
    /// by reference. After that, the record and the action share those List objects.
    /// </summary>
    public List<MoveArea>			moveArea=new List<MoveArea>();						// 移動可能範囲														ID:[AR%2d]
    public MoveArea					moveAreaAll=new MoveArea();						// 移動可能範囲　全体												ID:ARA
    /// <summary>
    /// The value 5 is set here, in the constructor and in Clear. No Set overload copies
    /// searchRange, so it stays 5 unless changed directly.
    /// </summary>
    public int						searchRange = 5;				// 検知　北東南西　最大範囲										ID:SRA
    public NTPosition				searchRangeSE;					// 検知　南東　最大範囲												ID:SRS
    /// <summary>
    /// Copied as a separate value from the action. It is not derived from checkPoint.Count, so the
    /// two can disagree if only one is changed.
    /// </summary>
    public int						checkPointCount;				//　移動ポイント数													ID:CCT
    public List<NTPosition>			checkPoint= new List<NTPosition>();					// 移動ポイント														ID:[CP%2d]
    /// <summary>
    /// symEncList and encListNo default to -1 and are only copied by the SymbolEncount pair.
    /// </summary>
    public int						symEncList;
    public int						encListNo;						// ID:ELN
    public MoveArea					checkArea=new MoveArea();						// 検知範囲															ID:[CA%2d]
    public MoveArea					checkAreaStart=new MoveArea();						// 検知範囲_開始													ID:[CAS]
    public List<MoveTrace>			moveTrace=new List<MoveTrace>();					// トレースリスト													ID:[TR%2d]

    public int						groupNo;						// グループNo														ID:GRP
    public int						animType;						// 動き方	移動、静止、回転												ID:ANM
    public bool						bossFlg = false;				// ボスフラグ														ID:BOS
    /// <summary>
    /// endFlg and initType are copied by every Set overload except the PlayerInit one, which leaves
    /// both at whatever values the record already held.
    /// </summary>
    public bool						endFlg;
    //初期化タイプ（初期化用）
    public int						initType;						// NTCommonDefine.GAME_START_TYPE_XX

    //ワーク
    public List<int>				wkInt= new List<int>();
    /// <summary>
    /// Together with wkInt, these lists carry members that have no named field, by position. A Set
    /// appends in a fixed order and the matching Get reads fixed indices. For example, Door appends
    /// procSwitch and procSwitch2 to wkInt at indices 0 and 1, and hideFlg to wkBool at index 0.
    /// </summary>
    public List<bool>				wkBool=new List<bool>();
    public List<float>				wkFloat=new List<float>();
    public List<string>				wkString=new List<string>();
    
    /// <summary>
    /// Sets the same defaults that Clear restores, but creates new NTPosition, list, NTDamage and
    /// MoveArea objects instead of clearing existing ones. A default changed here has to be changed
    /// in Clear as well, or a reused record will differ from a new one.
    /// </summary>
    public NTActionData()
    {
			//<ヘッダー>
        actionIndex = -1;				// アクションの識別インデックス										
        actionOffset = -1;				// アクションの記録場所 ゲーム開始時の設定値	
			// <Data>
        actionType = 0;					// アクションのタイプ																												//データタイプ(マップに配置..等)
        playerAnimFlg = true;			// プレイヤーのアニメーションを実施するかのフラグ　					
        actionPosition = new NTPosition(0,0);				// あたり判定の位置
        actionActive = true;			// あたり判定の有効化フラグ
        startPosition = new NTPosition(0, 0);			//開始位置
        targetPosition = new NTPosition(0,0);			// 移動先位置	
        keyFlg = false;					// キー操作フラグ			
        actionDir = 0;					// 実行後の向き
        switchDir = 0;					// ドア：ドアのスイッチ角度
        switchType = 0;					// ドア：スイッチタイプ（視界			
        lightingFlg = false;			// トーチ：点灯フラグ
        lightingFlgInit = false;		// トーチ：初期点灯フラグ			
        playType = 0;					// 演出種別				
        lockType = 0;					// ロックタイプ				
        lockFlg = false;				// ロック状態				
        lockFlgInit = false;			// 初期ロック状態		
        lockDir = 0;					// ロックを解除できる方向	
        moveArea1 = new NTPosition(0, 0);				// 移動制限①位置		
        moveArea2 = new NTPosition(0, 0);				// 移動制限②位置		
        loopCount = 0;					// ループ回数(自動移動)		
        turnUsage = 0;					// FromTo消費回数	
        // Values such as -1 for playMax, item, map and drop-list numbers are the defaults that
        // every kind not copying those members keeps.
        playMax = -1;					// 演出回数				
        playCount = 0;					// プレイ回数カウント	
        lockWait = -1;					// ロック待ち時間	
        lockTurn = -1;					// ロックカウント	
        changeMode = 1;					// 切り替えモード（直接・順次）			
        rndFlg = true;					// ランダムフラグ			
        itemNo = -1;					// 必要アイテムＮｏ			
        itemUsage = -1;					// 必要アイテム消費数		
        mapNo = -1;						// 移動先のマップNo			
        mapActionIndex = -1;			// マップ上のIndex		
        // eventFileName stays null unless the Event kind is Set.
        eventFileName = null;			// シナリオファイル名称		
        eventType = 1;					// シナリオファイルタイプ	
        dropListNo = -1;				// ドロップリストNo	
        dropItem=new List<NTGetItem>();			// ドロップアイテムリスト		
                                        // unique_id:プレファブ名称 + プロパティ
        rank = 0;						// レアリティ（宝箱カテゴリ）
        healingType = 1;				// トラップ表示タイプ		
        healingMode = 1;				// トラップ回復・ダメージタイプ：HP・気絶など
        healingPoint = 0;				// トラップ回復・ダメージポイント	
        damage=new NTDamage();				// ダメージ情報
        doorAnimFlg = false;			// ドア： 回転アニメフラグ
        doorState = 0;					// ドア： 初期ドアの状態		
        battleFlg = false;				// エンカウントフラグ		
        enemyType =1;					// エンカウント：発生状態

        displayFlg = true;				// シンボルエンカウント： 残存フラグ
        moveArea=new List<MoveArea>();					// 移動可能範囲
        moveAreaAll=new MoveArea();					// 移動可能範囲　全体
        searchRange = 5;				// 検知　北東南西　最大範囲
        searchRangeSE=new NTPosition(0, 0);				// 検知　南東　最大範囲
        checkPointCount = 0;			//　移動ポイント数
        checkPoint=new List<NTPosition>();			// 移動ポイント
        symEncList = -1;
        encListNo = -1;
        checkArea=new MoveArea();					// 検知範囲
        checkAreaStart=new MoveArea();					// 検知範囲_開始
        moveTrace=new List<MoveTrace>();				// トレースリスト

        groupNo = 0;					// グループNo
        animType = 0;					// 動き方	移動、静止、回転
        bossFlg = false;				// ボスフラグ
        endFlg = false;

        //初期化タイプ（初期化用）
        initType = 1;

        wkInt = new List<int>();
        wkBool= new List<bool>();
        wkFloat= new List<float>();
        wkString= new List<string>();
    }

    /// <summary>
    /// Restores the constructor's defaults in place. It empties lists and calls Clear on the
    /// position, damage and area objects rather than replacing them. Because some Set overloads
    /// store the source action's own lists in this record, clearing afterwards also empties those
    /// lists in that action.
    /// </summary>
    public void Clear()
    {
        //<ヘッダー>
        actionIndex                                 = -1;				// アクションの識別インデックス
        actionOffset                                = -1;				// アクションの記録場所 ゲーム開始時の設定値
        // <Data>
        actionType                                  = 0;				// アクションのタイプ															//データタイプ(マップに配置..等)
        playerAnimFlg                               = true;				// プレイヤーのアニメーションを実施するかのフラグ　
        // Clear on the existing objects keeps the same instances the record already holds. This
        // matters for kinds whose Get copies into them with NTPSet.
        actionPosition.Clear();								// あたり判定の位置
        actionActive                                = true;				// あたり判定の有効化フラグ
        startPosition.Clear();							//開始位置
        targetPosition.Clear();							// 移動先位置	
        keyFlg                                      = false;				// キー操作フラグ	
        actionDir                                   = 0;				// 実行後の向き
        switchDir                                   = 0;				// ドア：ドアのスイッチ角度
        switchType                                  = 0;				// ドア：スイッチタイプ（視界	
        lightingFlg                                 = false;				// トーチ：点灯フラグ
        lightingFlgInit                             = false;				// トーチ：初期点灯フラグ
        playType                                    = 0;				// 演出種別
        lockType                                    = 0;				// ロックタイプ
        lockFlg                                     = false;				// ロック状態
        lockFlgInit                                 = false;				// 初期ロック状態
        lockDir                                     = 0;				// ロックを解除できる方向
        moveArea1.Clear();									// 移動制限①位置
        moveArea2.Clear();									// 移動制限②位置
        loopCount                                   = 0;				// ループ回数(自動移動)
        turnUsage                                   = 0;				// FromTo消費回数
        playMax                                     = -1;				// 演出回数
        playCount                                   = 0;				// プレイ回数カウント
        lockWait                                    = -1;				// ロック待ち時間
        lockTurn                                    = -1;				// ロックカウント
        changeMode                                  = 1;				// 切り替えモード（直接・順次）
        rndFlg                                      = true;				// ランダムフラグ
        itemNo                                      = -1;				// 必要アイテムＮｏ
        itemUsage                                   = -1;				// 必要アイテム消費数
        mapNo                                       = -1;				// 移動先のマップNo
        mapActionIndex                              = -1;				// マップ上のIndex
        eventFileName                               = null;				// シナリオファイル名称
        eventType                                   = 1;				// シナリオファイルタイプ
        dropListNo                                  = -1;				// ドロップリストNo
        dropItem.Clear();						// ドロップアイテムリスト	
                                        // unique_id:プレファブ名称 + プロパティ
        rank                                        = 0;				// レアリティ（宝箱カテゴリ）
        healingType                                 = 1;				// トラップ表示タイプ
        healingMode                                 = 1;				// トラップ回復・ダメージタイプ：HP・気絶など
        healingPoint                                = 0;				// トラップ回復・ダメージポイント
        damage.Clear();							// ダメージ情報
        doorAnimFlg                                 = false;				// ドア： 回転アニメフラグ
        doorState                                   = 0;				// ドア： 初期ドアの状態
        battleFlg                                   = false;				// エンカウントフラグ
        enemyType                                   = 1;				// エンカウント：発生状態

        displayFlg                                  = true;				// シンボルエンカウント： 残存フラグ
        moveArea.Clear();						// 移動可能範囲
        moveAreaAll.Clear();						// 移動可能範囲　全体
        searchRange                                 = 5;				// 検知　北東南西　最大範囲
        searchRangeSE.Clear();							// 検知　南東　最大範囲
        checkPointCount                             = 0;				//　移動ポイント数
        checkPoint.Clear();						// 移動ポイント
        symEncList                                  = -1;
        encListNo                                   = -1;
        checkArea.Clear();						// 検知範囲
        checkAreaStart.Clear();						// 検知範囲_開始
        moveTrace.Clear();						// トレースリスト

        groupNo                                     = 0;				// グループNo
        animType                                    = 0;				// 動き方	移動、静止、回転
        bossFlg                                     = false;				// ボスフラグ
        endFlg                            = false;

        //初期化タイプ（初期化用）
        initType                                    = 1;

        // Emptying the work lists lets the next Set's appends start at index 0 again. Without it,
        // a second Set adds after the first action's values, and Get still reads the first
        // action's values at indices 0, 1 and so on.
        wkInt.Clear();								// ワークスペース
        wkBool.Clear();								// ワークスペース
        wkFloat.Clear();							// ワークスペース
        wkString.Clear();							// ワークスペース
    }
    // ---------------------------------
    //
    // Warp ポイント
    //NTActWarpPoint
    // ---------------------------------
    public void Set( NTActWarpPoint act )
    {
        // Copies the warp's header, map number, target position, item and play counters, animType
        // and damage. No work lists are used.
        actionIndex = act.head.actionIndex;
        actionOffset = act.head.actionOffset;
        actionType = act.head.actionType;
        playerAnimFlg = act.data.playerAnimFlg;
        actionPosition.NTPSet( act.data.actionPosition);
        actionActive = act.data.actionActive;
        mapNo = act.data.mapNo;

        targetPosition.NTPSet(act.data.targetPosition);
        // The warp has no actionDir member, so its targetDir is kept in the shared actionDir field
        // and written back to targetDir by Get.
        actionDir = act.data.targetDir;
        keyFlg = act.data.keyFlg;
        playMax = act.data.playMax;
        playCount = act.data.playCount;
        itemNo = act.data.itemNo;
        itemUsage = act.data.itemUsage;
        animType = act.data.animType;

        // Copies the values into the record's own NTDamage through NTDamage.Set, so later edits to
        // the warp's damage object do not reach the record.
        damage.Set(act.data.damage);
        endFlg = act.data.endFlg;
        initType = act.data.initType;
    }

    public void Get( ref NTActWarpPoint act )
    {
        // Writes into the caller's existing warp object, so its head and data must already exist.
        // Positions and damage are copied into the objects it already holds rather than replaced.
        act.head.actionIndex = actionIndex;
        act.head.actionOffset = actionOffset;
        act.head.actionType = actionType;
        act.data.playerAnimFlg = playerAnimFlg;
        act.data.actionPosition.NTPSet(actionPosition);
        act.data.actionActive = actionActive;
        act.data.mapNo = mapNo;

        act.data.targetPosition.NTPSet(targetPosition);
        act.data.targetDir = actionDir;
        act.data.keyFlg = keyFlg;
        act.data.playMax = playMax;
        act.data.playCount = playCount;
        act.data.itemNo = itemNo;
        act.data.itemUsage = itemUsage;

        act.data.damage.Set(damage);
        act.data.endFlg = endFlg;
        act.data.initType = initType;
    }

    // ---------------------------------
    //
    // Torch
    //NTActLight
    // ---------------------------------
    public void Set(NTActLight act)
    {
        // Copies the current and initial lit and lock states, lockTurn, and the item and map
        // references. No work lists are involved, so this pair's Get does not depend on list
        // contents.
        actionIndex = act.head.actionIndex;
        actionOffset = act.head.actionOffset;
        actionType = act.head.actionType;
        playerAnimFlg = act.data.playerAnimFlg;
        actionPosition.NTPSet(act.data.actionPosition);
        actionActive = act.data.actionActive;

        lightingFlg = act.data.lightingFlg;
        lightingFlgInit = act.data.lightingFlgInit;
        lockFlg = act.data.lockFlg;
        lockFlgInit = act.data.lockFlgInit;
        lockTurn = act.data.lockTurn;
        itemNo = act.data.itemNo;
        itemUsage = act.data.itemUsage;
        mapNo = act.data.mapNo;
        mapActionIndex = act.data.mapActionIndex;
        endFlg = act.data.endFlg;
        initType = act.data.initType;
    }

    public void Get(ref NTActLight act)
    {
        // Reads only named fields, so it returns defaults rather than throwing when the record was
        // never filled from a torch.
        act.head.actionIndex = actionIndex;
        act.head.actionOffset = actionOffset;
        act.head.actionType = actionType;
        act.data.playerAnimFlg = playerAnimFlg;
        act.data.actionPosition.NTPSet(actionPosition);
        act.data.actionActive = actionActive;

        act.data.lightingFlg = lightingFlg;
        act.data.lightingFlgInit = lightingFlgInit;
        act.data.lockFlg = lockFlg;
        act.data.lockFlgInit = lockFlgInit;
        act.data.lockTurn = lockTurn;
        act.data.itemNo = itemNo;
        act.data.itemUsage = itemUsage;
        act.data.mapNo = mapNo;
        act.data.mapActionIndex = mapActionIndex;
        act.data.endFlg = endFlg;
        act.data.initType = initType;
    }

    // ---------------------------------
    //
    // Event
    //NTActEvent
    // ---------------------------------
    public void Set(NTActEvent act)
    {
        // The event's idName has no named field and is appended to wkString. It lands at index 0,
        // where Get reads it, only if wkString was empty beforehand.
        actionIndex = act.head.actionIndex;
        actionOffset = act.head.actionOffset;
        actionType = act.head.actionType;
        playerAnimFlg = act.data.playerAnimFlg;
        // The record now holds the event's own NTPosition object instead of a copy made through
        // NTPSet as in the other kinds.
        actionPosition = act.data.actionPosition;
        actionActive = act.data.actionActive;

        eventFileName = act.data.eventFileName;
        wkString.Add(act.data.idName);
        keyFlg = act.data.keyFlg;
        actionDir = act.data.actionDir;
        playMax = act.data.playMax;
        playCount = act.data.playCount;
        eventType = act.data.eventType;
        endFlg = act.data.endFlg;
        initType = act.data.initType;
    }

    public void Get(ref NTActEvent act)
    {
        // Reads wkString[0], so it throws ArgumentOutOfRangeException on a new or cleared record
        // that was never filled by Set(NTActEvent).
        act.head.actionIndex = actionIndex;
        act.head.actionOffset = actionOffset;
        act.head.actionType = actionType;
        act.data.playerAnimFlg = playerAnimFlg;
        act.data.actionPosition =  actionPosition;
        act.data.actionActive = actionActive;

        act.data.eventFileName = eventFileName;
        // If several events were Set without a Clear in between, index 0 still holds the first
        // event's idName.
        act.data.idName = wkString[0];
        act.data.keyFlg = keyFlg;
        act.data.actionDir = actionDir;
        act.data.playMax = playMax;
        act.data.playCount =  playCount;
        act.data.eventType = eventType;
        act.data.endFlg = endFlg;
        act.data.initType = initType;
    }

    // ---------------------------------
    //
    // Search
    //NTActSearch
    // ---------------------------------
    public void Set(NTActSearch act)
    {
        // Copies the search's key and direction settings, eventType, and its drop list number and
        // list. No work lists are used.
        actionIndex = act.head.actionIndex;
        actionOffset = act.head.actionOffset;
        actionType = act.head.actionType;
        playerAnimFlg = act.data.playerAnimFlg;
        actionPosition = act.data.actionPosition;
        actionActive = act.data.actionActive;

        keyFlg = act.data.keyFlg;
        actionDir = act.data.actionDir;
        eventType = act.data.eventType;
        dropListNo = act.data.dropListNo;
        // Assigns the same List object, not its items. See the note on the dropItem field.
        dropItem = act.data.dropItem;
        endFlg = act.data.endFlg;
        initType = act.data.initType;
    }

    public void Get(ref NTActSearch act)
    {
        // Hands the record's dropItem list and position objects back to the action by reference.
        // After a Set/Get round trip, the action and the record hold the same objects.
        act.head.actionIndex = actionIndex;
        act.head.actionOffset = actionOffset;
        act.head.actionType = actionType;
        act.data.playerAnimFlg = playerAnimFlg;
        act.data.actionPosition =  actionPosition;
        act.data.actionActive =  actionActive;

        act.data.keyFlg = keyFlg;
        act.data.actionDir = actionDir;
        act.data.eventType = eventType;
        act.data.dropListNo = dropListNo;
        act.data.dropItem = dropItem;
        act.data.endFlg = endFlg;
        act.data.initType = initType;
    }

    // ---------------------------------
    //
    // MovewLock
    //NTActMoveLock
    // ---------------------------------
    public void Set(NTActMoveLock act)
    {
        // Copies the lock and switch state, play counters, lockWait, and the item and map
        // references. Three extra counters then go to the work list.
        actionIndex = act.head.actionIndex;
        actionOffset = act.head.actionOffset;
        actionType = act.head.actionType;
        playerAnimFlg = act.data.playerAnimFlg;
        actionPosition.NTPSet(act.data.actionPosition);
        actionActive = act.data.actionActive;

        keyFlg = act.data.keyFlg;
        actionDir = act.data.actionDir;
        lockFlg = act.data.lockFlg;
        lockFlgInit = act.data.lockFlgInit;
        switchType = act.data.switchType;
        playMax = act.data.playMax;
        playCount = act.data.playCount;
        lockWait = act.data.lockWait;
        itemNo = act.data.itemNo;
        itemUsage = act.data.itemUsage;
        mapNo = act.data.mapNo;
        mapActionIndex = act.data.mapActionIndex;
        // Append order defines the indices Get reads: procSwitch goes to wkInt[0], procSwitch2 to
        // wkInt[1], and onoffCount to wkInt[2].
        wkInt.Add(act.data.procSwitch);
        wkInt.Add(act.data.procSwitch2);
        wkInt.Add(act.data.onoffCount);
        endFlg = act.data.endFlg;
        initType = act.data.initType;
    }

    public void Get(ref NTActMoveLock act)
    {
        // Needs at least three entries in wkInt, put there by Set(NTActMoveLock) after a Clear or
        // construction. Otherwise it throws ArgumentOutOfRangeException when reading them.
        act.head.actionIndex = actionIndex;
        act.head.actionOffset = actionOffset;
        act.head.actionType = actionType;
        act.data.playerAnimFlg = playerAnimFlg;
        act.data.actionPosition.NTPSet(actionPosition);
        act.data.actionActive = actionActive;

        act.data.keyFlg = keyFlg;
        act.data.actionDir = actionDir;
        act.data.lockFlg = lockFlg;
        act.data.lockFlgInit = lockFlgInit;
        act.data.switchType = switchType;
        act.data.playMax = playMax;
        act.data.playCount = playCount;
        act.data.lockWait = lockWait;
        act.data.itemNo = itemNo;
        act.data.itemUsage = itemUsage;
        act.data.mapNo = mapNo;
        act.data.mapActionIndex = mapActionIndex;
        act.data.procSwitch = wkInt[0];
        act.data.procSwitch2 = wkInt[1];
        act.data.onoffCount = wkInt[2];
        act.data.endFlg = endFlg;
        act.data.initType = initType;
    }
    // ---------------------------------
    //
    // Jump
    //NTActJump
    // ---------------------------------
    public void Set(NTActJump act)
    {
        // Jump is the only kind here that copies turnUsage. It also copies the target position,
        // key and direction settings, play counters, and item requirements.
        actionIndex = act.head.actionIndex;
        actionOffset = act.head.actionOffset;
        actionType = act.head.actionType;
        playerAnimFlg = act.data.playerAnimFlg;
        actionPosition.NTPSet(act.data.actionPosition);
        actionActive = act.data.actionActive;

        targetPosition.NTPSet(act.data.targetPosition);
        keyFlg = act.data.keyFlg;
        actionDir = act.data.actionDir;
        turnUsage = act.data.turnUsage;
        playMax = act.data.playMax;
        playCount = act.data.playCount;
        itemNo = act.data.itemNo;
        itemUsage = act.data.itemUsage;
        endFlg = act.data.endFlg;
        initType = act.data.initType;
    }

    public void Get(ref NTActJump act)
    {
        // Reads only named fields, so it has no ordering requirement on the work lists. The target
        // position is copied into the jump's existing object with NTPSet.
        act.head.actionIndex = actionIndex;
        act.head.actionOffset = actionOffset;
        act.head.actionType = actionType;
        act.data.playerAnimFlg = playerAnimFlg;
        act.data.actionPosition.NTPSet(actionPosition);
        act.data.actionActive = actionActive;

        act.data.targetPosition.NTPSet(targetPosition);
        act.data.keyFlg = keyFlg;
        act.data.actionDir = actionDir;
        act.data.turnUsage = turnUsage;
        act.data.playMax = playMax;
        act.data.playCount = playCount;
        act.data.itemNo = itemNo;
        act.data.itemUsage = itemUsage;
        act.data.endFlg = endFlg;
        act.data.initType = initType;
    }

    // ---------------------------------
    //
    // 宝箱
    //NTActTreasure
    // ---------------------------------

    public void Set(NTActTreasure act)
    {
        // Copies the treasure's play type, random flag, item requirement, drop list and rarity,
        // and battle flag. It copies no keyFlg or actionDir.
        actionIndex = act.head.actionIndex;
        actionOffset = act.head.actionOffset;
        actionType = act.head.actionType;
        playerAnimFlg = act.data.playerAnimFlg;
        actionPosition.NTPSet(act.data.actionPosition);
        actionActive = act.data.actionActive;
        playType = act.data.playType;
        rndFlg = act.data.rndFlg;
        itemNo = act.data.itemNo;
        itemUsage = act.data.itemUsage;
        dropListNo = act.data.dropListNo;
        // Shares the treasure's list object with the record in the same way the Search kind does.
        dropItem = act.data.dropItem;
        rank = act.data.rank;
        battleFlg = act.data.battleFlg;
        // procInDir is the only work-list value for this kind and becomes wkInt[0].
        wkInt.Add(act.data.procInDir);
        endFlg = act.data.endFlg;
        initType = act.data.initType;
    }

    public void Get(ref NTActTreasure act)
    {
        // Reads wkInt[0] for procInDir, so the record must have been filled by Set(NTActTreasure)
        // with an empty wkInt beforehand.
        act.head.actionIndex = actionIndex;
        act.head.actionOffset = actionOffset;
        act.head.actionType = actionType;
        act.data.playerAnimFlg = playerAnimFlg;
        act.data.actionPosition.NTPSet(actionPosition);
        act.data.actionActive = actionActive;
        act.data.playType = playType;
        act.data.rndFlg = rndFlg;
        act.data.itemNo = itemNo;
        act.data.itemUsage = itemUsage;
        act.data.dropListNo = dropListNo;
        act.data.dropItem = dropItem;
        act.data.rank = rank;
        act.data.battleFlg = battleFlg;
        act.data.procInDir = wkInt[0];
        act.data.endFlg = endFlg;
        act.data.initType = initType;
    }


    public void Set(NTActRecovery act)
    {
        // Copies the healing type, mode and point into their named fields, along with the key,
        // direction and play counters.
        actionIndex = act.head.actionIndex;
        actionOffset = act.head.actionOffset;
        actionType = act.head.actionType;
        playerAnimFlg = act.data.playerAnimFlg;
        actionPosition.NTPSet(act.data.actionPosition);
        actionActive = act.data.actionActive;
        keyFlg = act.data.keyFlg;
        actionDir = act.data.actionDir;
        playMax = act.data.playMax;
        playCount = act.data.playCount;
        healingType = act.data.healingType;
        healingMode = act.data.healingMode;
        healingPoint = act.data.healingPoint;
        endFlg = act.data.endFlg;
        initType = act.data.initType;
    }

    public void Get(ref NTActRecovery act)
    {
        // The inverse of the Recovery Set above. It uses only named fields, so it has no
        // dependency on the work lists.
        act.head.actionIndex = actionIndex;
        act.head.actionOffset = actionOffset;
        act.head.actionType = actionType;
        act.data.playerAnimFlg = playerAnimFlg;
        act.data.actionPosition.NTPSet(actionPosition);
        act.data.actionActive = actionActive;
        act.data.keyFlg = keyFlg;
        act.data.actionDir = actionDir;
        act.data.playMax = playMax;
        act.data.playCount = playCount;
        act.data.healingType = healingType;
        act.data.healingMode = healingMode;
        act.data.healingPoint = healingPoint;
        act.data.endFlg = endFlg;
        act.data.initType = initType;
    }

    public void Set(NTActTrap act)
    {
        // Trap values use the healing fields as storage. For example, a trap with damagePoint 20
        // is held as healingPoint 20 and comes back out as damagePoint 20.
        actionIndex = act.head.actionIndex;
        actionOffset = act.head.actionOffset;
        actionType = act.head.actionType;
        playerAnimFlg = act.data.playerAnimFlg;
        actionPosition.NTPSet(act.data.actionPosition);
        actionActive = act.data.actionActive;
        keyFlg = act.data.keyFlg;
        actionDir = act.data.actionDir;
        playMax = act.data.playMax;
        playCount = act.data.playCount;
        healingType = act.data.damageType;
        healingMode = act.data.damageMode;
        healingPoint = act.data.damagePoint;
        endFlg = act.data.endFlg;
        initType = act.data.initType;
    }

    public void Get(ref NTActTrap act)
    {
        // Writes healingType, healingMode and healingPoint back to damageType, damageMode and
        // damagePoint. This reverses the mapping made by Set(NTActTrap).
        act.head.actionIndex = actionIndex;
        act.head.actionOffset = actionOffset;
        act.head.actionType = actionType;
        act.data.playerAnimFlg = playerAnimFlg;
        act.data.actionPosition.NTPSet(actionPosition);
        act.data.actionActive = actionActive;
        act.data.keyFlg = keyFlg;
        act.data.actionDir = actionDir;
        act.data.playMax = playMax;
        act.data.playCount = playCount;
        act.data.damageType = healingType;
        act.data.damageMode = healingMode;
        act.data.damagePoint = healingPoint;
        act.data.endFlg = endFlg;
        act.data.initType = initType;
    }

    // ---------------------------------
    //
    // Look
    //NTActLock
    // ---------------------------------
    public void Set(NTActLock act)
    {
        // The Lock kind copies its target position, play type, lock type and unlock direction, and
        // the item and map references. It uses no work lists.
        actionIndex = act.head.actionIndex;
        actionOffset = act.head.actionOffset;
        actionType = act.head.actionType;
        playerAnimFlg = act.data.playerAnimFlg;
        actionPosition.NTPSet(act.data.actionPosition);
        actionActive = act.data.actionActive;
        targetPosition.NTPSet(act.data.targetPosition);
        keyFlg = act.data.keyFlg;
        actionDir = act.data.actionDir;
        playType = act.data.playType;
        lockType = act.data.lockType;
        lockDir = act.data.lockDir;
        itemNo = act.data.itemNo;
        itemUsage = act.data.itemUsage;
        mapNo = act.data.mapNo;
        mapActionIndex = act.data.mapActionIndex;
        endFlg = act.data.endFlg;
        initType = act.data.initType;
    }

    public void Get(ref NTActLock act)
    {
        // The inverse of the Lock Set above. The positions are copied into the lock's existing
        // objects with NTPSet.
        act.head.actionIndex = actionIndex;
        act.head.actionOffset = actionOffset;
        act.head.actionType = actionType;
        act.data.playerAnimFlg = playerAnimFlg;
        act.data.actionPosition.NTPSet(actionPosition);
        act.data.actionActive = actionActive;
        act.data.targetPosition.NTPSet(targetPosition);
        act.data.keyFlg = keyFlg;
        act.data.actionDir = actionDir;
        act.data.playType = playType;
        act.data.lockType = lockType;
        act.data.lockDir = lockDir;
        act.data.itemNo = itemNo;
        act.data.itemUsage = itemUsage;
        act.data.mapNo = mapNo;
        act.data.mapActionIndex = mapActionIndex;
        act.data.endFlg = endFlg;
        act.data.initType = initType;
    }

    // ---------------------------------
    //
    // Unlook
    //NTActUnlock
    // ---------------------------------
    public void Set(NTActUnlock act)
    {
        // Copies exactly the same members as the Lock kind. Once a record is filled, only
        // actionType tells the two kinds apart.
        actionIndex = act.head.actionIndex;
        actionOffset = act.head.actionOffset;
        actionType = act.head.actionType;
        playerAnimFlg = act.data.playerAnimFlg;
        actionPosition.NTPSet(act.data.actionPosition);
        actionActive = act.data.actionActive;
        targetPosition.NTPSet(act.data.targetPosition);
        keyFlg = act.data.keyFlg;
        actionDir = act.data.actionDir;
        playType = act.data.playType;
        lockType = act.data.lockType;
        lockDir = act.data.lockDir;
        itemNo = act.data.itemNo;
        itemUsage = act.data.itemUsage;
        mapNo = act.data.mapNo;
        mapActionIndex = act.data.mapActionIndex;
        endFlg = act.data.endFlg;
        initType = act.data.initType;
    }

    public void Get(ref NTActUnlock act)
    {
        // Mirrors the Unlock Set above member for member, so this pair also reads no work lists.
        act.head.actionIndex = actionIndex;
        act.head.actionOffset = actionOffset;
        act.head.actionType = actionType;
        act.data.playerAnimFlg = playerAnimFlg;
        act.data.actionPosition.NTPSet(actionPosition);
        act.data.actionActive = actionActive;
        act.data.targetPosition.NTPSet(targetPosition);
        act.data.keyFlg = keyFlg;
        act.data.actionDir = actionDir;
        act.data.playType = playType;
        act.data.lockType = lockType;
        act.data.lockDir = lockDir;
        act.data.itemNo = itemNo;
        act.data.itemUsage = itemUsage;
        act.data.mapNo = mapNo;
        act.data.mapActionIndex = mapActionIndex;
        act.data.endFlg = endFlg;
        act.data.initType = initType;
    }

    // ---------------------------------
    //
    // Door
    //NTActDoor
    // ---------------------------------
    public void Set(NTActDoor act)
    {
        // Copies the door's animation flag, switch direction and type, lock state, door state, and
        // the item and map references. Three extra members then go to the work lists.
        actionIndex = act.head.actionIndex;
        actionOffset = act.head.actionOffset;
        actionType = act.head.actionType;
        playerAnimFlg = act.data.playerAnimFlg;
        actionPosition.NTPSet(act.data.actionPosition);
        actionActive = act.data.actionActive;
        doorAnimFlg = act.data.doorAnimFlg;

        keyFlg = act.data.keyFlg;
        actionDir = act.data.actionDir;
        switchDir = act.data.switchDir;
        lockFlg = act.data.lockFlg;
        lockFlgInit = act.data.lockFlgInit;
        switchType = act.data.switchType;
        doorState = act.data.doorState;
        itemNo = act.data.itemNo;
        itemUsage = act.data.itemUsage;
        mapNo = act.data.mapNo;
        mapActionIndex = act.data.mapActionIndex;
        // procSwitch goes to wkInt[0] and procSwitch2 to wkInt[1], while hideFlg goes separately
        // to wkBool[0]. Each list keeps its own count.
        wkInt.Add(act.data.procSwitch);
        wkInt.Add(act.data.procSwitch2);
        wkBool.Add(act.data.hideFlg);
        endFlg = act.data.endFlg;
        initType = act.data.initType;
    }

    public void Get(ref NTActDoor act)
    {
        // Reads wkInt[0], wkInt[1] and wkBool[0]. These exist only if the record was filled by
        // Set(NTActDoor) starting from empty lists.
        act.head.actionIndex = actionIndex;
        act.head.actionOffset = actionOffset;
        act.head.actionType = actionType;
        act.data.playerAnimFlg = playerAnimFlg;
        act.data.actionPosition.NTPSet(actionPosition);
        act.data.actionActive = actionActive;
        act.data.doorAnimFlg = doorAnimFlg;

        act.data.keyFlg = keyFlg;
        act.data.actionDir = actionDir;
        act.data.switchDir = switchDir;
        act.data.lockFlg = lockFlg;
        act.data.lockFlgInit = lockFlgInit;
        act.data.switchType = switchType;
        act.data.doorState = doorState;
        act.data.itemNo = itemNo;
        act.data.itemUsage = itemUsage;
        act.data.mapNo = mapNo;
        act.data.mapActionIndex = mapActionIndex;
        act.data.procSwitch = wkInt[0];
        act.data.procSwitch2 = wkInt[1];
        act.data.hideFlg = wkBool[0];
        act.data.endFlg = endFlg;
        act.data.initType = initType;
    }

    // ---------------------------------
    //
    // SymbolEncount
    //NTActSymbolEncount
    // ---------------------------------

    public void Set(NTActSymbolEncount act)
    {
        // Copies the most state of any kind: the header and position, the display and boss flags,
        // the movement and detection areas, the check points and trace list, and a block of
        // runtime movement values kept in the work lists.
        actionIndex = act.head.actionIndex;
        actionOffset = act.head.actionOffset;
        actionType = act.head.actionType;
        playerAnimFlg = act.data.playerAnimFlg;
        actionPosition.NTPSet(act.data.actionPosition);
        actionActive = act.data.actionActive;
        targetPosition.NTPSet(act.data.targetPosition);
        keyFlg = act.data.keyFlg;
        actionDir = act.data.actionDir;
        enemyType = act.data.enemyType;
        displayFlg = act.data.displayFlg;

        // moveArea, checkPoint and moveTrace are List objects assigned by reference, so the record
        // and the encounter share them. The MoveArea fields are assigned directly too, not copied
        // member by member.
        moveArea = act.data.moveArea;
        moveAreaAll = act.data.moveAreaAll;
        searchRangeSE.NTPSet(act.data.searchRangeSE);
        checkPointCount = act.data.checkPointCount;
        checkPoint = act.data.checkPoint;
        symEncList = act.data.symEncList;
        encListNo = act.data.encListNo;
        checkArea = act.data.checkArea;
        checkAreaStart = act.data.checkAreaStart;
        moveTrace = act.data.moveTrace;

        bossFlg = act.data.bossFlg;
        endFlg = act.data.endFlg;
        initType = act.data.initType;

        // The two lists fill in interleaved order, and the indices come from that order. wkInt
        // receives moveNo at 0, searchMoveDir[0] at 1, searchMoveDir[1] at 2, mvDir at 3,
        // checkAreaSize at 4 and procSwitch at 5. wkBool receives searchNextFlg at 0, moveFlg at
        // 1, searchCanselFlg at 2, searchFlg at 3, moveStartFlg at 4, playerTraceFlg at 5 and
        // moveTraceFlg at 6.
        wkInt.Add(act.data.moveNo);
        wkInt.Add(act.data.searchMoveDir[0]);
        wkInt.Add(act.data.searchMoveDir[1]);
        wkBool.Add(act.data.searchNextFlg);
        wkBool.Add(act.data.moveFlg);
        wkInt.Add(act.data.mvDir);
        wkBool.Add(act.data.searchCanselFlg);
        wkBool.Add(act.data.searchFlg);
        wkInt.Add(act.data.checkAreaSize);
        wkBool.Add(act.data.moveStartFlg);
        wkBool.Add(act.data.playerTraceFlg);
        wkBool.Add(act.data.moveTraceFlg);

        wkInt.Add(act.data.procSwitch);
    }

    public void Get(ref NTActSymbolEncount act)
    {
        // Gives the record's shared lists and areas back to the encounter, then restores the
        // runtime values from the work lists.
        act.head.actionIndex = actionIndex;
        act.head.actionOffset =  actionOffset;
        act.head.actionType = actionType;
        act.data.playerAnimFlg = playerAnimFlg;
        act.data.actionPosition.NTPSet(actionPosition);
        act.data.actionActive = actionActive;
        act.data.targetPosition.NTPSet(targetPosition);
        act.data.keyFlg = keyFlg;
        act.data.actionDir = actionDir;
        act.data.enemyType = enemyType;
        act.data.displayFlg = displayFlg;

        act.data.moveArea = moveArea;
        act.data.moveAreaAll = moveAreaAll;
        act.data.searchRangeSE.NTPSet(searchRangeSE);
        act.data.checkPointCount = checkPointCount;
        act.data.checkPoint = checkPoint;
        act.data.symEncList = symEncList;
        act.data.encListNo = encListNo;
        act.data.checkArea = checkArea;
        act.data.checkAreaStart = checkAreaStart;
        act.data.moveTrace = moveTrace;

        act.data.bossFlg = bossFlg;
        act.data.endFlg = endFlg;
        act.data.initType = initType;

        // These indices must match the append order in Set(NTActSymbolEncount). Inserting or
        // reordering an Add there requires the same change here, or values land in the wrong
        // members.
        act.data.moveNo = wkInt[0];
        act.data.searchMoveDir[0] = wkInt[1];
        act.data.searchMoveDir[1] = wkInt[2];
        act.data.searchNextFlg = wkBool[0];
        act.data.moveFlg = wkBool[1];
        act.data.mvDir = wkInt[3];
        act.data.searchCanselFlg = wkBool[2];
        act.data.searchFlg = wkBool[3];
        act.data.checkAreaSize = wkInt[4];
        act.data.moveStartFlg = wkBool[4];
        act.data.playerTraceFlg = wkBool[5];
        act.data.moveTraceFlg = wkBool[6];

        // procSwitch was appended to wkInt last, so it is read from index 5.
        act.data.procSwitch = wkInt[5];
    }

    // ---------------------------------
    //
    // PlayerInit
    // NTActPlayerInit
    // ---------------------------------
    public void Set(NTActPlayerInit	act)
    {
        // Copies the start and target positions, the start direction and the damage. It does not
        // copy playerAnimFlg, keyFlg, endFlg or initType, which keep the record's current values.
        actionIndex = act.head.actionIndex;
        actionOffset = act.head.actionOffset;
        actionType = act.head.actionType;
        actionPosition.NTPSet(act.data.actionPosition);
        actionActive = act.data.actionActive;
        startPosition.NTPSet(act.data.startPosition);
        targetPosition.NTPSet(act.data.targetPosition);
        // Stored in the shared actionDir field and returned to startDir by Get.
        actionDir = act.data.startDir;
        damage.Set(act.data.damage);
        // targetDir becomes wkInt[0] and dirLight becomes wkInt[1].
        wkInt.Add(act.data.targetDir);
        wkInt.Add(act.data.dirLight);
    }

    public void Get(ref NTActPlayerInit act)
    {
        // Reads wkInt[0] and wkInt[1], so the record has to come from Set(NTActPlayerInit) with an
        // empty wkInt beforehand.
        act.head.actionIndex = actionIndex;
        act.head.actionOffset = actionOffset;
        act.head.actionType = actionType;
        act.data.actionPosition.NTPSet(actionPosition);
        act.data.actionActive = actionActive;
        act.data.startPosition.NTPSet(startPosition);
        act.data.targetPosition.NTPSet(targetPosition);
        act.data.startDir = actionDir;
        act.data.damage.Set(damage);
        act.data.targetDir = wkInt[0];
        act.data.dirLight = wkInt[1];
    }

}  //NTActionData

//
//移動
//
[System.Serializable]
public class NTActJump
{
    // <神様特有　ヘッダー>
    public NTActHeader 	head;
    /// <summary>
    /// Each constructor creates head and data, and none of the methods here replace them
    /// afterwards. NTActionData.Get(ref NTActJump) relies on this when it writes into them.
    /// </summary>
    public NTActJumpMember data;
    
    /// <summary>
    /// Sets the jump's defaults, including actionType 16 in the header. Some defaults differ from
    /// those in NTActionData: keyFlg starts true here, and turnUsage starts at -1.
    /// </summary>
    public NTActJump()			
    {
        // <神様特有　ヘッダー>
        head                                = new NTActHeader();
        data                                = new NTActJumpMember();

        //////////////////////////////////////////////////////////　ヘッダー情報

        // <Header>
        head.actionIndex                               = -1;				// アクションの識別インデックス
        head.actionOffset                              = -1;				// アクションの記録場所 ゲーム開始時の設定値

        //////////////////////////////////////////////////////////　データ情報

        //ID:ATP

        // <Data>
        head.actionType                                = 16;				// アクションのタイプ							//データタイプ(マップに配置..等)

        //ID:PAN

        data.playerAnimFlg                          = true;				// プレイヤーのアニメーションを実施するかのフラグ　

        //ID:APS

        data.actionPosition                             = new NTPosition(0, 0);				// あたり判定の位置

        //ID:ACT

        data.actionActive                           = true;				// あたり判定の有効化フラグ

        //ID:TPS

        data.targetPosition                             = new NTPosition(0, 0);				// 移動先位置

        //ID:KEY

        data.keyFlg                                 = true;				// キー操作フラグ

        //ID:ADI

        data.actionDir                              = 0;				// 実行後の向き

        //ID:TRN

        data.turnUsage                              = -1;				// FromTo消費回数

        //ID:PMX

        data.playMax                                = -1;				// 演出回数

        //ID:CNT

        data.playCount                              = 0;				// プレイ回数カウント

        //ID:ITE

        data.itemNo                                 = -1;				// 必要アイテムＮｏ

        //ID:CNT

        data.itemUsage                              = -1;				// 必要アイテム消費数

        // A new jump starts with endFlg false and actionActive true, the same state that ActStart
        // sets.
        data.endFlg = false;

        //初期化タイプ（初期化用）

        data.initType                               = 1;
    }

    // ---------------
    // クローン用コピーコンストラクター
    // ---------------
    public NTActJump(NTActJump aj)
    {
        // Allocates a new head and data for the clone, so they are not shared with the source. The
        // members are then copied one by one.
        head                                = new NTActHeader();
        data                                = new NTActJumpMember();

        // <Header>
        head.actionIndex                               = aj.head.actionIndex;				// アクションの識別インデックス
        head.actionOffset                              = aj.head.actionOffset;				// アクションの記録場所 ゲーム開始時の設定値

        //////////////////////////////////////////////////////////　データ情報

        // <Data>
        head.actionType                                = aj.head.actionType;				// アクションのタイプ													//データタイプ(マップに配置..等)

        data.playerAnimFlg                          = aj.data.playerAnimFlg;				// プレイヤーのアニメーションを実施するかのフラグ　

        // Both positions are assigned directly from the source rather than copied with NTPSet, as
        // NTActionData does.
        data.actionPosition                             = aj.data.actionPosition;				// あたり判定の位置

        data.actionActive                           = aj.data.actionActive;				// あたり判定の有効化フラグ

        data.targetPosition                             = aj.data.targetPosition;				// 移動先位置

        data.keyFlg                                 = aj.data.keyFlg;

        data.actionDir                              = aj.data.actionDir;

        data.turnUsage                              = aj.data.turnUsage;

        data.playMax                                = aj.data.playMax;

        data.playCount                              = aj.data.playCount;

        data.itemNo                                 = aj.data.itemNo;

        data.itemUsage                              = aj.data.itemUsage;

        data.endFlg                                 = aj.data.endFlg;

        //初期化タイプ（初期化用）

        data.initType                               = aj.data.initType;

    }
    /// <summary>
    /// Copies into the existing head and data instead of allocating new ones, unlike the copy
    /// constructor. Code already holding references to them sees the new values.
    /// </summary>
    public void Set(NTActJump aj)
    {
        // <神様特有　ヘッダー>
        head.actionIndex                            = aj.head.actionIndex;				// アクションの識別インデックス
        head.actionOffset                           = aj.head.actionOffset;				// アクションの記録場所 ゲーム開始時の設定値

        //////////////////////////////////////////////////////////　データ情報

        // <Data>
        head.actionType                             = aj.head.actionType;				// アクションのタイプ															//データタイプ(マップに配置..等)


        data.playerAnimFlg                          = aj.data.playerAnimFlg;				// プレイヤーのアニメーションを実施するかのフラグ　

        data.actionPosition                         = aj.data.actionPosition;				// あたり判定の位置

        data.actionActive                           = aj.data.actionActive;				// あたり判定の有効化フラグ


        data.targetPosition                         = aj.data.targetPosition;				// 移動先位置

        data.keyFlg                                 = aj.data.keyFlg;

        data.actionDir                              = aj.data.actionDir;

        data.turnUsage                              = aj.data.turnUsage;

        data.playMax                                = aj.data.playMax;

        data.playCount                              = aj.data.playCount;

        data.itemNo                                 = aj.data.itemNo;

        data.itemUsage                              = aj.data.itemUsage;

        data.endFlg                                 = aj.data.endFlg;

        //初期化タイプ（初期化用）

        data.initType                               = aj.data.initType;
    }
//--------
// 標準アクション管理メソッド
//--------
    public void ActStart()
    {
        // Clears endFlg while enabling hit detection, so EndFlg reports false until ActEnd is
        // called.
        data.actionActive = true;
        data.endFlg = false;
    }

    public void ActEnd()
    {
        // Disables hit detection and sets endFlg together. ActStart reverses both.
        data.actionActive = false;
        data.endFlg = true;
    }

    public bool EndFlg()
    {
        // Reports only data.endFlg, which ActStart, ActEnd, Set and NTActionData.Get can all
        // change.
        return data.endFlg;
    }

}  // NTActJump

#endregion
