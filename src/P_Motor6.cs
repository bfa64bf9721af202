/*
 * Moves the player one map tile at a time from FixedUpdate, reading input, map and battle state
 * from a shared DGData component and writing position, turn counts and flags back to it. Start
 * launches a coroutine that waits for DGData setup, builds the speed table and animator hashes,
 * then enables the tick. Each tick handles a pending battle result, or runs KeyCheck to choose the
 * next tile and MoveMain to walk there, or, while an action is active, runs the action named by
 * actionType. Previous, current and next tiles plus two levels of turn-count history let failed or
 * cancelled steps roll back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class P_Motor6 : MonoBehaviour
{
    /// <summary>
    /// Scene object whose DGData component is the shared state this script polls and updates every
    /// tick: input, map tiles, speeds, positions, turn counts and battle info.
    /// </summary>
    public GameObject dGD;
    DGData dGData;

    /// <summary>
    /// Scene object whose DCData component supplies the minimap redraw target and the player
    /// listener that PositionEscape switches off.
    /// </summary>
    public GameObject dCD;
    DCData dCData;

    /// <summary>
    /// Panel whose EffPanel runs the fade that ActionMoveSet starts after a map placement.
    /// </summary>
    public GameObject effPanel;
    EffPanel ep;

    /// <summary>
    /// Every step goes through CharacterController.Move, so colliders can stop the player short of
    /// the target tile; MoveErrCheck watches for that stall.
    /// </summary>
    CharacterController controller;
    public Animator myAnimator;
    Transform myTransform;

    //　速度
    float masterSpeedBack;
    float masterSpeedBack2;

    //　速度変更
    float speedWeight;
    /// <summary>
    /// Divisor for the current step: the target tile's cost, multiplied by speedWeight while
    /// DGData.speedWeightCount is nonzero; SpeedSet also uses it as the number of turn marks within
    /// one tile.
    /// </summary>
    float speed2;

    /// <summary>
    /// Loop counters kept as fields; SpeedSet and the route copy in KeyCheck both overwrite cnt, so
    /// its value means nothing between calls.
    /// </summary>
    int cnt = 0;
    int cnt2 = 0;
    float waitTime;             //　待
    float waitAddTime = 0.7f;       //　加算
    /// <summary>
    /// True from the tick a step or turn starts until MoveMain reaches the target tile or a
    /// roll-back clears it; every write is mirrored into DGData.moveFlg2.
    /// </summary>
    bool mvFlg;          //　移動中
    /// <summary>
    /// Per-tick displacement handed to CharacterController.Move; it is reused across ticks rather
    /// than rebuilt, and on arrival its travel axis is trimmed to the exact remaining distance.
    /// </summary>
    Vector3 moveDir = Vector3.zero;
    NTPositionXZ pPositionXZ = new NTPositionXZ(0, 0); //　プレイヤー
    /// <summary>
    /// Target tile of the current step or jump; KeyCheck resets it to the player's own tile while
    /// idle, and the direction switches move it one tile from there.
    /// </summary>
    NTPositionXZ moveEndXZ = new NTPositionXZ(0, 0);   //　移動場所
    /// <summary>
    /// Scratch tile that CheckPosition fills with the tile the player stands on after a Move.
    /// </summary>
    NTPositionXZ endPositionXZ = new NTPositionXZ(0, 0);

    //　オートマップ
    List<NTNode> moveRoot = new List<NTNode>();
    /// <summary>
    /// Index into moveRoot of the node the next route step heads for; MoveMain advances it on each
    /// arrival.
    /// </summary>
    int moveRootCount;
    int listCount1;
    int cost;

    bool lockFlg;       //　ロック
    bool shiftFlg;      //　シフト
    //　初期設定
    bool initFlg = true;
    /// <summary>
    /// Position seen on the previous tick, compared by MoveErrCheck to count ticks without
    /// movement; KeyCheck resets it to zero while idle.
    /// </summary>
    Vector3 checkPosition;        //　確認位置
    int moveErrCount = 0;       //　移動エラー回数
    bool retErr;            //　戻りエラー

    //　アクション
    public bool actionFlg;
    /// <summary>
    /// Raised when an action completes and lowered again on the next idle tick that gets past the
    /// battle and panel-skill checks, so outside code can poll it for completion.
    /// </summary>
    public bool actionEndFlg;
    /// <summary>
    /// Local copies of DGData.actionType and actionFlg taken by the Action* entry points;
    /// FixedUpdate branches on these, and each finishing action clears the copies and DGData
    /// together.
    /// </summary>
    public int actionType;
    /// <summary>
    /// 0 until a jump's target and distances are set up, 1 while ActionMoveMain carries it out;
    /// reset to 0 on landing.
    /// </summary>
    int actJumpProc;
    /// <summary>
    /// Tile distance to the jump target on each axis; ActionMoveMain multiplies run speed by it, so
    /// a two-tile jump moves twice as fast and takes about as long as a one-tile one.
    /// </summary>
    int actDistX;
    int actDistZ;
    /// <summary>
    /// Stage of the Enter_Map animation sequence in FixedUpdate: 0 fires the trigger, 1 and 2 watch
    /// animator states, 3 finishes and resets to 0.
    /// </summary>
    int actAnimSwitch;
    /// <summary>
    /// Filled from actAnimName in the same order, so index 0 is Idle, 1 Run and 3 metarigAction;
    /// reordering actAnimName changes which states FixedUpdate compares the base layer's
    /// shortNameHash against.
    /// </summary>
    public List<int> actAnimNameHash = new List<int>();
    List<string> actAnimName = new List<string>() {
                                                        "Idle",
                                                        "Run",
                                                        "jump",
                                                        "metarigAction",
                                                        "push",
                                                        "reach"
                                                   };
    AnimatorStateInfo stateInfo;

    int atakState;
    /// <summary>
    /// Time.time after which ActionMoveMain begins moving a jump, set 0.1 s after the jump trigger
    /// fires.
    /// </summary>
    float actWait;

    /// <summary>
    /// Animator Speed saved when inputMode leaves 0; inputModeBackFlg makes sure it is saved once
    /// per switch and put back once when inputMode returns to 0.
    /// </summary>
    float speedBack;

    bool inputModeBackFlg;

    /// <summary>
    /// Set after a battle result of 10 or 11 has been passed to BattleEndPlayer; while set, a
    /// nonzero Result is ignored so the end call is not repeated every tick.
    /// </summary>
    public bool checkBattleFlg;

    /// <summary>
    /// Caches components and seeds DGData.nowPosition from the spawn position before the init
    /// coroutine starts; FixedUpdate does nothing until that coroutine clears initFlg.
    /// </summary>
    void Start()
    {
        myAnimator = GetComponent<Animator>();
        dGData = dGD.GetComponent<DGData>();
        dCData = dCD.GetComponent<DCData>();
        controller = GetComponent<CharacterController>();
        ep = effPanel.GetComponent<EffPanel>();

        myTransform = transform;
        dGData.nowPosition.Vector3Set(myTransform.position);

        cor = PM_Init();
		StartCoroutine(cor);
    }

	/// <summary>
	/// Handle of the PM_Init coroutine, kept so the first active FixedUpdate can stop it.
	/// </summary>
	IEnumerator cor;

    /// <summary>
    /// Runs across several frames: waits for DGData to finish initialising, captures its
    /// masterSpeed as the base for later speed scaling, computes speeds for the start tile, builds
    /// the animation hashes, and only then clears initFlg.
    /// </summary>
    IEnumerator PM_Init()
    {
        //　データ初期化待ち
        while (dGData.initFlg) { yield return null; }

        // Captured once; SpeedSet always divides this base rather than the current
        // DGData.masterSpeed, so repeated calls do not compound. Example: base 4 on a cost-2 tile
        // gives 2, and moving on to a cost-1 tile gives 4 again.
        masterSpeedBack = dGData.masterSpeed;

        SpeedSet();

        yield return null;


        SetActAnimNameHash();

        yield return null;

        initFlg = false;

        yield return null;
    }

    /// <summary>
    /// Must run only once, since each call appends another full set of hashes after the first.
    /// </summary>
    void SetActAnimNameHash()
    {
        for (int i = 0; i < actAnimName.Count; i++)
        {
            actAnimNameHash.Add(Animator.StringToHash(actAnimName[i]));
        }
    }

    /// <summary>
    /// Fixed-rate tick that does all movement; it returns early until both DGData and this
    /// component have finished initialising.
    /// </summary>
    void FixedUpdate()
    {
        if (dGData.initFlg || initFlg) { return; }

		// The first active tick stops the init coroutine and drops its handle, so later ticks skip
		// this block.
		if (cor != null)
		{
			StopCoroutine(cor);
			cor = null;
		}

        // Idle branch: battle results first, then input and one tile step; the else branch runs
        // the active action instead.
        if (!actionFlg)
        {
            //　Battle Check
            if (!mvFlg && dGData.battleInfo.CheckBattle())
            {
				myAnimator.SetFloat("Speed", 0f);

				// Once a result has been handled, wait here until Result goes back to 0 so
				// BattleEndPlayer is not called again.
				if (checkBattleFlg)
				{
					if (dGData.battleInfo.Result != 0)
					{ return; }
				}

                // Result 0 starts the battle; 10 and 11 end the player's side and set
                // checkBattleFlg. Any other value matches no case and only keeps input blocked
                // this tick.
                switch (dGData.battleInfo.Result)
                {
                    //　初回
                    case 0:
						dGData.battleInfo.SetBattleResult("Battle");

						checkBattleFlg = false;

		                break;

                    //　攻撃成功
                    case 10:
                        dGData.battleInfo.BattleEndPlayer();
						checkBattleFlg = true;
						break;

                    //　攻撃失敗
                    case 11:
                        dGData.battleInfo.BattleEndPlayer();
						checkBattleFlg = true;

						break;
                }

                return;
            }

            //　パネルスキル
            if (!mvFlg && dGData.actionType == 4) { return; }

            // Lowered here, so actionEndFlg stays up only until the first idle tick after an
            // action ends.
            actionEndFlg = false;

            //　スピード設定
            SpeedChange();
            // KeyCheck may set moveType to 1 in this same tick, so the switch below begins moving
            // without a tick's delay.
            KeyCheck();

            switch (dGData.moveType)
            {
                //　停止
                case 0:
                    myAnimator.SetFloat("Speed", 0f);
                    break;

                //　移動
                case 1:
                    // A stall of ten or more ticks makes MoveErrCheck roll the step back, and
                    // MoveMain is skipped for that tick.
                    if (!MoveErrCheck())
                    {
                        MoveMain();
                    }
                    break;
            }
        }
        else
        {
            //　Battle Check
            if (!dGData.initFlg2)
            {
                dGData.battleInfo.BattleEndPlayer();
                dGData.battleInfo.BattleEndMonster();
            }

            switch (actionType)
            {
                //　warp
                case 1:
                    ActionMoveWarp();
                    // The warp case and case 900 finish in the tick they are seen: actionEndFlg is
                    // raised and both the local and DGData action flags are cleared.
                    actionEndFlg = true;
                    dGData.actionType = actionType = 0;
                    dGData.actionFlg = actionFlg = false;
                    break;

                //　静止
                case 4:
                    // Still-stand action: zeroes the run animation once no step is in progress;
                    // this case does not clear the action flags, so it lasts until outside code
                    // does.
                    if (mvFlg) { break; }
                    myAnimator.SetFloat("Speed", 0f);
                    break;

                //　Enter_Map
                case 5:
                    // Without the player-animation flag Enter_Map ends at once below; with it, the
                    // sub-switch advances at most one stage per tick.
                    if (dGData.actionPlayerAnim)
                    {
                        switch (actAnimSwitch)
                        {
                            //　Idle
                            case 0:
                                // Applies the action's animator speed and fires the entry
                                // animation, then waits in stage 1.
                                myAnimator.speed = dGData.actionSpeed;
                                myAnimator.SetTrigger("ActionType02");
                                actAnimSwitch = 1;
                                break;

                            case 1:
                                // Stage 1 moves on when the base layer reaches metarigAction, or
                                // goes straight to the finish stage if it is already in Run,
                                // zeroing the Speed parameter first.
                                stateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);

                                //　metarigAction
                                if (stateInfo.shortNameHash == actAnimNameHash[3])
                                {
                                    actAnimSwitch = 2;
                                    break;
                                }

                                //　Run
                                if (stateInfo.shortNameHash == actAnimNameHash[1])
                                {
                                    myAnimator.SetFloat("Speed", 0f);
                                    actAnimSwitch = 3;
                                    break;
                                }

                                break;
                            case 2:
                                // Stage 2 waits for the animation to return to Idle, or to be in
                                // Run, before finishing.
                                stateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);

                                //　Idle
                                if (stateInfo.shortNameHash == actAnimNameHash[0])
                                {
                                    actAnimSwitch = 3;
                                    break;
                                }

                                //　Run
                                if (stateInfo.shortNameHash == actAnimNameHash[1])
                                {
                                    myAnimator.SetFloat("Speed", 0f);
                                    actAnimSwitch = 3;
                                    break;
                                }


                                break;
                            case 3:
                                // Finishing resets actAnimSwitch so the next Enter_Map starts
                                // again at stage 0.
                                actionEndFlg = true;
                                dGData.actionType = actionType = 0;
                                dGData.actionFlg = actionFlg = false;
                                actAnimSwitch = 0;
                                break;
                        }

                        break;
                    }

                    dGData.actionType = actionType = 0;
                    dGData.actionFlg = actionFlg = false;
                    break;
                //　敵の方を向く
                case 6:
                    // Turn-to-enemy: fires the animation if enabled and ends the action in the
                    // same tick; actionEndFlg is raised only when the animation plays. Case 16
                    // behaves the same way.
                    if (dGData.actionPlayerAnim)
                    {

                        myAnimator.speed = dGData.actionSpeed;
                        myAnimator.SetTrigger("ActionType04");
                        actionEndFlg = true;
                    }

                    dGData.actionType = actionType = 0;
                    dGData.actionFlg = actionFlg = false;
                    break;

                //　宝箱のジャンプ
                case 7:
                    // Without player animation the jump case does nothing this tick and leaves the
                    // action active.
                    if (!dGData.actionPlayerAnim) { break; }

                    // First jump tick fixes the landing tile and per-axis distances, delays
                    // movement by 0.1 s and fires the jump animation; ActionMoveMain's guard
                    // returns until that delay has passed.
                    if (actJumpProc == 0)
                    {
                        moveEndXZ = dGData.actionTargetPoint.xz;
                        // Example: standing on x 2, z 5 with the target at x 2, z 7 gives actDistX
                        // 0 and actDistZ 2.
                        actDistX = Mathf.Abs(dGData.nowPosition.xz.x - moveEndXZ.x);
                        actDistZ = Mathf.Abs(dGData.nowPosition.xz.z - moveEndXZ.z);
                        actWait = Time.time + 0.1f;
                        myAnimator.SetTrigger("ActionType01");
                        actJumpProc = 1;
                        ActionMoveMain();
                    }
                    else
                    {
                        ActionMoveMain();
                    }

                    break;

                // 敵の方を向く
                case 16:
                    if (dGData.actionPlayerAnim)
                    {

                        myAnimator.speed = dGData.actionSpeed;
                        myAnimator.SetTrigger("ActionType04");
                        actionEndFlg = true;
                    }

                    dGData.actionType = actionType = 0;
                    dGData.actionFlg = actionFlg = false;
                    break;

                //　エンカウントmovestate
                case 900:
                    ActionMoveWarp();
                    actionEndFlg = true;
                    dGData.actionType = actionType = 0;
                    dGData.actionFlg = actionFlg = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Recomputes speeds only when DGData.speedWeight differs from the last value seen, so SpeedSet
    /// does not run every tick.
    /// </summary>
    void SpeedChange()
    {
        if (dGData.speedWeight != speedWeight)
        {
            speedWeight = dGData.speedWeight;
            SpeedSet();
        }
    }

    /// <summary>
    /// Derives per-tile speeds from the base master speed and the tile cost, and builds turnDist,
    /// the distances within a tile at which MoveMain counts one more turn.
    /// </summary>
    void SpeedSet()
    {
        // Every entry is cleared first so values left over from a costlier tile cannot be read.
        for (cnt = 0; cnt < dGData.turnDist.Length; cnt++)
        {
            dGData.turnDist[cnt] = 0;
        }

        //　speed用変数初期化
        speed2 = (dGData.speedWeightCount != 0) ? dGData.speedWeight * dGData.cost : dGData.cost;

        //　すばやさアップ
        if (dGData.speedChangeFlg)
        {
            // Both branches divide by the same amount, because when speedWeightCount is 0 speed2
            // already equals cost. Example: base 4, cost 2, no weight and speedUp 1.5 give 4 × 1.5
            // / 2 = 3.
            dGData.masterSpeed = (dGData.speedWeightCount != 0) ? (masterSpeedBack * dGData.speedUp) / speed2 : (masterSpeedBack * dGData.speedUp) / dGData.cost;
            dGData.speedUpFlg = true;
        }
        else
        {
            // Example without speed-up: base 4, cost 2, speedWeight 2 and speedWeightCount 1 give
            // speed2 4 and masterSpeed 1.
            dGData.masterSpeed = (dGData.speedWeightCount != 0) ? masterSpeedBack / speed2 : masterSpeedBack / dGData.cost;
            dGData.speedUpFlg = false;
        }

        //　master設定
        dGData.panSpeed2 = dGData.panSpeed * dGData.masterSpeed;
        dGData.runSpeed2 = dGData.runSpeed * dGData.masterSpeed;

        // Fills turnDist[i] = blockSizeX / speed2 × (i + 1) for each whole step up to speed2.
        // Example: blockSizeX 2 and speed2 2 give {1, 2} and turnDistLength 2; speed2 1.5 gives
        // {1.33} and length 1. turnDist must hold at least speed2 entries.
        cnt = 1;
        cnt2 = 0;

        while (cnt <= speed2)
        {
            dGData.turnDist[cnt2] = (dGData.blockSizeX / speed2) * cnt;
            cnt ++;
            cnt2++;
        }

        // cnt ends one past the last step written, so this is the number of entries filled.
        dGData.turnDistLength = cnt - 1;
    }

    /// <summary>
    /// Plans movement while idle: reads the current input source and either turns in place, starts
    /// a one-tile step or starts an auto route; while moving or on a route it updates the route's
    /// end state and queues the next route step.
    /// </summary>
    void KeyCheck()
    {
        if (!mvFlg && !dGData.autoMoveFlg)
        {
            //　Input_Mode
            if (dGData.inputMode == 0)
            {
                // Returning to input mode 0: put back the animator speed saved when the mode was
                // left.
                if (inputModeBackFlg)
                {
                    myAnimator.SetFloat("Speed", speedBack);

                    inputModeBackFlg = false;
                }

                // Resets planning to the player's own tile and restarts stall counting before any
                // input is read.
                dGData.moveType = 0;
                pPositionXZ.Unity2XZSet(myTransform.position);
                moveEndXZ.Unity2XZSet(myTransform.position);
                checkPosition = Vector3.zero;
                moveErrCount = 0;

                //　INPUTTYPE
                switch (dGData.inputType)
                {
                    //　ボタン
                    case 1:
                        if (dGData.moveType == 0)
                        {
                            // A pressed direction different from the current facing only turns the
                            // player; otherwise a held move key sets the step direction. Either
                            // one starts the move state below, and the tile step itself is applied
                            // after the switch.
                            if (dGData.inputKeyDir > -1 && dGData.inputKeyDir != dGData.playerDir)
                            {
                                //　方角だけ変える
                                dGData.moveDir = dGData.inputKeyDir;
                                dGData.rotateFlg = true;
                            }
                            else
                            {
                                if (dGData.inputKeyMove > -1)
                                {
                                    //　移動
                                    dGData.moveDir = dGData.inputKeyMove;
                                }
                                dGData.rotateFlg = false;
                            }

                            if (dGData.rotateFlg || dGData.inputKeyMove > -1)
                            {
                                dGData.moveType = 1;
                                dGData.moveFlg = true;
                                dGData.turnDistCount = 0;
                                dGData.moveEndFlg = false;
                                dGData.moveFlg2 = mvFlg = true;
                            }
                        }
                        break;

                    //　マウス（ウィンドウ上）
                    case 2:
                        if (!dGData.actionKeyFlg && dGData.moveType == 0)
                        {
                            // mouseMove -1 means turn toward mouseDir only; any other value is the
                            // step direction. Unlike buttons, mouse input always starts the move
                            // state.
                            if (dGData.mouseMove == -1)
                            {
                                //　方角だけ変える
                                dGData.moveDir = dGData.mouseDir;
                                dGData.rotateFlg = true;
                            }
                            else
                            {
                                //　移動
                                dGData.moveDir = dGData.mouseMove;
                                dGData.rotateFlg = false;
                            }

                            dGData.moveType = 1;
                            dGData.moveFlg = true;
                            dGData.turnDistCount = 0;
                            dGData.moveEndFlg = false;
                            dGData.moveFlg2 = mvFlg = true;
                        }
                        break;

                    //　Input3
                    case 3:
                        //　クリック位置確定 前回終了時にセットし入力イベントで読み込まれるまで描画しない
                        if (!dGData.actionKeyFlg && dGData.mouseButtonLeft && dGData.moveRootMarkPutEndFlg)
                        {
                            dGData.moveRootCopyFlg = true;
                            moveRoot.Clear();
                            for (cnt = 0; cnt < dGData.moveRootCount; cnt++)
                            {
                                moveRoot.Add(new NTNode(dGData.moveRoot[cnt]));
                            }

                            dGData.moveType = 1;
                            moveRootCount = 1;      //　0:現在地
                            dGData.turnDistCount = 0;
                            dGData.autoMoveFlg = true;
                            dGData.autoMoveEndType = 1;
                            dGData.moveEndFlg = false;
                            dGData.moveRootCopyFlg = false;

                            AutoMoveNextDirSet();
                        }
                        break;
                    default:
                        // Any other input type clears the direction; the run animation is stopped
                        // only when no key is held.
                        dGData.moveDir = -1;
                        dGData.rotateFlg = false;
                        dGData.moveFlg = false;
                        if (!dGData.inputKeyFlg)
                        {
                            myAnimator.SetFloat("Speed", 0);
                        }
                        break;
                }

                // For a button or mouse step that is not a turn, move the target one tile and load
                // its cost, sound and encounter list; SpeedSet runs here so speed and turnDist
                // match the tile being entered, and one turn is counted at the start. If the step
                // call returns false, no tile data is loaded and no turn is counted.
                if ((dGData.inputType == 1 || dGData.inputType == 2) && dGData.moveType == 1 && !dGData.rotateFlg && !dGData.actionKeyFlg)
                {
                    switch (dGData.moveDir)
                    {
                        //　↑
                        case 0:
                            if (moveEndXZ.AddZ(1))
                            {
                                dGData.cost = dGData.mapData[moveEndXZ.XZ2No()].cost;
                                dGData.soundNo = dGData.mapData[moveEndXZ.XZ2No()].soundNo;
                                dGData.rndEncListNo = dGData.mapData[moveEndXZ.XZ2No()].rndEncListNo;
                                SpeedSet();
                                dGData.turnCount.Inc();
                            }
                            break;
                        //　→
                        case 1:
                            if (moveEndXZ.AddX(1))
                            {
                                dGData.cost = dGData.mapData[moveEndXZ.XZ2No()].cost;
                                dGData.soundNo = dGData.mapData[moveEndXZ.XZ2No()].soundNo;
                                dGData.rndEncListNo = dGData.mapData[moveEndXZ.XZ2No()].rndEncListNo;
                                SpeedSet();
                                dGData.turnCount.Inc();
                            }
                            break;
                        //　↓
                        case 2:
                            if (moveEndXZ.SubZ(1))
                            {
                                dGData.cost = dGData.mapData[moveEndXZ.XZ2No()].cost;
                                dGData.soundNo = dGData.mapData[moveEndXZ.XZ2No()].soundNo;
                                dGData.rndEncListNo = dGData.mapData[moveEndXZ.XZ2No()].rndEncListNo;
                                SpeedSet();
                                dGData.turnCount.Inc();
                            }
                            break;

                        //　←
                        case 3:
                            if (moveEndXZ.SubX(1))
                            {
                                dGData.cost = dGData.mapData[moveEndXZ.XZ2No()].cost;
                                dGData.soundNo = dGData.mapData[moveEndXZ.XZ2No()].soundNo;
                                dGData.rndEncListNo = dGData.mapData[moveEndXZ.XZ2No()].rndEncListNo;
                                SpeedSet();
                                dGData.turnCount.Inc();
                            }
                            break;
                    }

                    // nextPosition and the minimap marker move to the target before the player has
                    // walked there.
                    dGData.nextPosition.XZYSet(moveEndXZ, myTransform.position.y);

                    dGData.miniMapData.nowPosition.NTPSet(dGData.nextPosition);
                }
            }
            else
            {
                // Leaving input mode 0 freezes the run animation once, keeping the old value in
                // speedBack.
                if (!inputModeBackFlg)
                {
                    speedBack = myAnimator.GetFloat("Speed");
                    myAnimator.SetFloat("Speed", 0);

                    inputModeBackFlg = true;
                }
            }
        }
        else
        {
            //　マウススキル使用時の切り替え
            if (dGData.inputMode == 0)
            {
                // Route end state: 1 while the button that started the route is held; releasing
                // left, or a battle, goes to 2, releasing right goes to 5; pressing again, button
                // input or a battle then sets 3, which MoveMain treats as stop at the next tile; 4
                // waits for inputWaitFlg to clear, then returns to 0.
                switch (dGData.autoMoveEndType)
                {
                    case 1:
                        if (!dGData.mouseButtonLeft || dGData.battleInfo.CheckBattle())
                        {
                            dGData.autoMoveEndType = 2;
                        }
                        else if (!dGData.mouseButtonRight)
                        {
                            dGData.autoMoveEndType = 5;
                        }
                        break;
                    case 2:
                        if (dGData.mouseButtonLeft || dGData.inputType == 1 || dGData.battleInfo.CheckBattle())
                        {
                            dGData.inputWaitFlg = true;
                            dGData.autoMoveEndType = 3;
                        }
                        break;
                    case 5:
                        if (dGData.mouseButtonRight || dGData.inputType == 1 || dGData.battleInfo.CheckBattle())
                        {
                            dGData.inputWaitFlg = true;
                            dGData.autoMoveEndType = 3;
                        }
                        break;
                    //　入力待ち
                    case 4:
                        if (!dGData.inputWaitFlg)
                        {
                            dGData.autoMoveEndType = 0;
                        }
                        break;
                    default:
                        break;
                }

                // Queues the next route step; it returns early while a step is still in progress,
                // so route steps are chained only at tile boundaries.
                AutoMoveNextDirSet();
            }
            else
            {
                // In other input modes only the local move flag is dropped; DGData.moveFlg2 is
                // left as it was.
                mvFlg = false;
            }
        }
    }

    /// <summary>
    /// Stall detector for input mode 0 while the right button is up: counts ticks in which the
    /// position has not changed and, once the count reaches 10, rolls back with MoveBack and
    /// returns true so MoveMain is skipped.
    /// </summary>
    bool MoveErrCheck()
    {
        retErr = false;

        if (!dGData.mouseButtonRight && dGData.inputMode == 0)
        {
            ////　移動中状態の場合
            if (moveErrCount < 10)
            {
                // Exact Vector3 equality; any movement at all resets the count. Example: blocked
                // by a wall for ten ticks brings the count to 10, and the next stationary tick
                // rolls back.
                if (checkPosition == myTransform.position)
                {
                    moveErrCount++;
                }
                else
                {
                    checkPosition = myTransform.position;
                    moveErrCount = 0;
                }
            }
            else
            {
                if (!mvFlg)
                {
                    dGData.moveCount--;
                }

                MoveBack();
                retErr = true;
            }
        }

        return retErr;
    }

    /// <summary>
    /// Undoes a stalled step: cancels any route, snaps the player back to DGData.nowPosition and
    /// restores the turn count saved at the last arrival, discarding turns counted during the
    /// failed step.
    /// </summary>
    void MoveBack()
    {
        if (dGData.autoMoveFlg)
        {
            dGData.autoMoveFlg = false;
            dGData.autoMoveEndType = 0;
            dGData.moveEndFlg = true;
        }

        myAnimator.SetFloat("Speed", 0);
        transform.position = new Vector3(dGData.nowPosition.vt.x, dGData.nowPosition.vt.y, dGData.nowPosition.vt.z);
        dGData.turnCount.Set(dGData.turnCountBack.count, dGData.turnCountBack.dayFlg);
        dGData.miniMapData.nowPosition.NTPSet(dGData.nowPosition);
        dGData.moveFlg2 = mvFlg = false;
    }

    /// <summary>
    /// Undoes the last completed step: returns to prePosition, makes it current, and restores both
    /// turnCount and turnCountBack from turnCountBack2, stepping the two-level history back one
    /// place.
    /// </summary>
    void MoveBack2()
    {
        if (dGData.autoMoveFlg)
        {
            dGData.autoMoveFlg = false;
            dGData.autoMoveEndType = 0;
            dGData.moveEndFlg = true;
        }

        myAnimator.SetFloat("Speed", 0);
        // The minimap mark on the tile being left is cleared before nowPosition changes.
        dGData.miniMap.Clear(dGData.nowPosition.xz);
        transform.position = new Vector3(dGData.prePosition.vt.x, dGData.prePosition.vt.y, dGData.prePosition.vt.z);
        dGData.nowPosition.Vector3Set(myTransform.position);
        dGData.turnCount.Set(dGData.turnCountBack2.count, dGData.turnCountBack2.dayFlg);
        dGData.turnCountBack.Set(dGData.turnCountBack2.count, dGData.turnCountBack2.dayFlg);
        dGData.miniMapData.nowPosition.NTPSet(dGData.nextPosition);
        dGData.moveFlg2 = mvFlg = false;
    }

    /// <summary>
    /// Used when the tile reached after a Move is off the map or has no positive cost: returns to
    /// prePosition and restores turnCount from turnCountBack, leaving the history itself unchanged.
    /// </summary>
    void MoveBack3()
    {
        if (dGData.autoMoveFlg)
        {
            dGData.autoMoveFlg = false;
            dGData.autoMoveEndType = 0;
            dGData.moveEndFlg = true;
        }

        myAnimator.SetFloat("Speed", 0);
        transform.position = new Vector3(dGData.prePosition.vt.x, dGData.prePosition.vt.y, dGData.prePosition.vt.z);
        dGData.nowPosition.Vector3Set(myTransform.position);
        dGData.turnCount.Set(dGData.turnCountBack.count, dGData.turnCountBack.dayFlg);        //　ひとつ前に戻す
        dGData.miniMapData.nowPosition.NTPSet(dGData.nowPosition);
        dGData.moveFlg2 = mvFlg = false;
    }

    /// <summary>
    /// Starts one route step toward moveRoot[moveRootCount], taking its direction from that node's
    /// parentDirection, loading the target tile's cost, sound and encounter list and counting a
    /// turn exactly as a manual step does.
    /// </summary>
    void AutoMoveNextDirSet()
    {
        //　auto move end
        if (dGData.autoMoveEndType == 0 || moveRoot.Count <= 0 || mvFlg)
        {
            return;
        }

        dGData.moveFlg2 = mvFlg = true;

        // moveRootCount must stay below moveRoot.Count; MoveMain ends the route once the index
        // reaches DGData.moveRootCount.
        dGData.moveDir = moveRoot[moveRootCount].parentDirection;

        switch (dGData.moveDir)
        {
            //　↑
            case 0:
                if (moveEndXZ.AddZ(1))
                {
                    dGData.cost = dGData.mapData[moveEndXZ.XZ2No()].cost;
                    dGData.soundNo = dGData.mapData[moveEndXZ.XZ2No()].soundNo;
                    dGData.rndEncListNo = dGData.mapData[moveEndXZ.XZ2No()].rndEncListNo;
                    SpeedSet();
                    dGData.turnCount.Inc();
                }
                break;
            //　→
            case 1:
                if (moveEndXZ.AddX(1))
                {
                    dGData.cost = dGData.mapData[moveEndXZ.XZ2No()].cost;
                    dGData.soundNo = dGData.mapData[moveEndXZ.XZ2No()].soundNo;
                    dGData.rndEncListNo = dGData.mapData[moveEndXZ.XZ2No()].rndEncListNo;
                    SpeedSet();
                    dGData.turnCount.Inc();
                }
                break;
            //　↓
            case 2:
                if (moveEndXZ.SubZ(1))
                {
                    dGData.cost = dGData.mapData[moveEndXZ.XZ2No()].cost;
                    dGData.soundNo = dGData.mapData[moveEndXZ.XZ2No()].soundNo;
                    dGData.rndEncListNo = dGData.mapData[moveEndXZ.XZ2No()].rndEncListNo;
                    SpeedSet();
                    dGData.turnCount.Inc();
                }
                break;
            //　←
            case 3:
                if (moveEndXZ.SubX(1))
                {
                    dGData.soundNo = dGData.mapData[moveEndXZ.XZ2No()].soundNo;
                    dGData.cost = dGData.mapData[moveEndXZ.XZ2No()].cost;
                    dGData.rndEncListNo = dGData.mapData[moveEndXZ.XZ2No()].rndEncListNo;
                    SpeedSet();
                    dGData.turnCount.Inc();
                }
                break;
        }

        // Same bookkeeping as a manual step: next tile set, moving state raised and the turnDist
        // index reset to the start of the tile.
        dGData.nextPosition.XZYSet(moveEndXZ, myTransform.position.y);
        dGData.moveFlg = true;
        dGData.rotateFlg = false;
        dGData.turnDistCount = 0;
        dGData.moveEndFlg = false;
        dGData.moveFlg2 = mvFlg = true;

        dGData.miniMapData.nowPosition.NTPSet(dGData.nextPosition);
    }

    /// <summary>
    /// Shifts the turn history on each arrival: the older snapshot moves to turnCountBack2, then
    /// the current count becomes turnCountBack. Swapping the two lines would copy the current count
    /// into both.
    /// </summary>
    void TurnCountBack()
    {
        dGData.turnCountBack2.Set(dGData.turnCountBack.count, dGData.turnCountBack.dayFlg);        //　ひとつ前に戻す
        dGData.turnCountBack.Set(dGData.turnCount.count, dGData.turnCount.dayFlg);        //　ひとつ前に戻す
    }

    /// <summary>
    /// Advances one tick of the current step: turns the model toward the step direction, moves
    /// along one axis at runSpeed2, counts mid-tile turns from turnDist, and on reaching the target
    /// clamps the last move, commits the new tile and shifts the turn history. It then validates
    /// the tile and either finishes the step or rolls it back.
    /// </summary>
    void MoveMain()
    {
        if (dGData.initFlg2)
        {
            dGData.initFlg2 = false;
        }

        if (!dGData.rotateFlg)
        {
            myAnimator.SetFloat("Speed", 1);
        }
        else
        {
            myAnimator.SetFloat("Speed", 0);
        }

        switch (dGData.moveDir)
        {
            //　↑
            case 0:

                if (myTransform.rotation.y > 180)
                {
                    // The Slerp factor is panSpeed2 / cost scaled by Deg2Rad, so each tick covers
                    // that fraction of the remaining angle and turning slows on costlier tiles.
                    myTransform.localRotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(0, 360, 0), dGData.panSpeed2 / dGData.cost * Mathf.Deg2Rad);
                }
                else
                {
                    myTransform.localRotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(0, 0, 0), dGData.panSpeed2 / dGData.cost * Mathf.Deg2Rad);
                }

                // Turn-only input ends the step in this same tick; the code after the switch still
                // snaps the player to the tile centre.
                if (dGData.rotateFlg)
                {
                    moveDir.x = moveDir.y = moveDir.z = 0;
                    dGData.moveFlg2 = mvFlg = false;
                }
                else
                {
                    // runSpeed2 is per second; scaling by deltaTime turns it into this tick's
                    // distance.
                    moveDir.z = dGData.runSpeed2;
                    moveDir *= Time.deltaTime;

                    // Before arrival, a turn is counted when the player passes the next turnDist
                    // mark. Example: block size 2 on both axes and cost 2 give turnDist {1, 2};
                    // the first mark is 1 unit before the target, so a cost-2 tile counts one turn
                    // on entry and one halfway. At most one mark counts per tick.
                    if (myTransform.position.z + moveDir.z < moveEndXZ.XZ2UnityZ())
                    {
                        if (myTransform.position.z + moveDir.z >= moveEndXZ.XZ2UnityZ() - (dGData.blockSizeZ - dGData.turnDist[dGData.turnDistCount]))
                        {
                            dGData.turnCount.Inc();
                            dGData.turnDistCount++;
                        }
                    }
                    else
                    {
                        // Arrival: a weighted speed lasts for speedWeightCount tiles, one used up
                        // per arrival.
                        if (dGData.speedWeightCount > 0)
                        {
                            dGData.speedWeightCount--;
                        }

                        // Trims the last move so it lands exactly on the target line instead of
                        // overshooting.
                        moveDir.z = moveEndXZ.XZ2UnityZ() - myTransform.position.z;

                        dGData.moveFlg2 = mvFlg = false;
                        // prePosition takes the old tile before nowPosition becomes the target,
                        // keeping the one-step history that MoveBack2 and MoveBack3 return to.
                        dGData.prePosition.NTPSet(dGData.nowPosition);
                        dGData.nowPosition.XZYSet(moveEndXZ, myTransform.position.y);
                        dGData.moveCount++;

                        TurnCountBack();
                    }
                }

                // playerDir is the facing KeyCheck compares the pressed direction against to
                // decide on turn-only input.
                dGData.playerDir = 0;
                break;

            //　→
            case 1:

                myTransform.localRotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(0, 90, 0), dGData.panSpeed2 / dGData.cost * Mathf.Deg2Rad);

                if (dGData.rotateFlg)
                {
                    moveDir.x = moveDir.y = moveDir.z = 0;
                    dGData.moveFlg2 = mvFlg = false;
                }
                else
                {
                    moveDir.x = dGData.runSpeed2;
                    moveDir *= Time.deltaTime;

                    if (myTransform.position.x + moveDir.x < moveEndXZ.XZ2UnityX())
                    {
                        if (myTransform.position.x + moveDir.x >= moveEndXZ.XZ2UnityX() - (dGData.blockSizeX - dGData.turnDist[dGData.turnDistCount]))
                        {
                            dGData.turnCount.Inc();
                            dGData.turnDistCount++;
                        }
                    }
                    else
                    {
                        if (dGData.speedWeightCount > 0)
                        {
                            dGData.speedWeightCount--;
                        }

                        moveDir.x = moveEndXZ.XZ2UnityX() - myTransform.position.x;
                        dGData.moveFlg2 = mvFlg = false;
                        dGData.prePosition.NTPSet(dGData.nowPosition);
                        dGData.nowPosition.XZYSet(moveEndXZ, myTransform.position.y);
                        dGData.moveCount++;

                        TurnCountBack();
                    }
                }

                dGData.playerDir = 1;
                break;
            //　↓
            case 2:

                myTransform.localRotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(0, 180, 0), dGData.panSpeed2 / dGData.cost * Mathf.Deg2Rad);

                if (dGData.rotateFlg)
                {
                    moveDir.x = moveDir.y = moveDir.z = 0;
                    dGData.moveFlg2 = mvFlg = false;
                }
                else
                {
                    moveDir.z = -dGData.runSpeed2;
                    moveDir *= Time.deltaTime;

                    // Down and left mirror up and right: arrival is when the coordinate falls to
                    // the target, and turn marks are measured above it.
                    if (myTransform.position.z + moveDir.z > moveEndXZ.XZ2UnityZ())
                    {
                        if (myTransform.position.z + moveDir.z <= moveEndXZ.XZ2UnityZ() + (dGData.blockSizeZ - dGData.turnDist[dGData.turnDistCount]))
                        {
                            dGData.turnCount.Inc();
                            dGData.turnDistCount++;
                        }
                    }
                    else
                    {
                        if (dGData.speedWeightCount > 0)
                        {
                            dGData.speedWeightCount--;
                        }

                        moveDir.z = moveEndXZ.XZ2UnityZ() - myTransform.position.z;
                        dGData.moveFlg2 = mvFlg = false;
                        dGData.prePosition.NTPSet(dGData.nowPosition);
                        dGData.nowPosition.XZYSet(moveEndXZ, myTransform.position.y);
                        dGData.moveCount++;

                        TurnCountBack();
                    }
                }

                dGData.playerDir = 2;
                break;
            //　←
            case 3:
                myTransform.localRotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(0, 270, 0), dGData.panSpeed2 / dGData.cost * Mathf.Deg2Rad);

                if (dGData.rotateFlg)
                {
                    moveDir.x = moveDir.y = moveDir.z = 0;
                    dGData.moveFlg2 = mvFlg = false;
                }
                else
                {
                    moveDir.x = -dGData.runSpeed2;
                    moveDir *= Time.deltaTime;

                    if (myTransform.position.x + moveDir.x > moveEndXZ.XZ2UnityX())
                    {
                        if (myTransform.position.x + moveDir.x <= moveEndXZ.XZ2UnityX() + (dGData.blockSizeX - dGData.turnDist[dGData.turnDistCount]))
                        {
                            dGData.turnCount.Inc();
                            dGData.turnDistCount++;
                        }
                    }
                    else
                    {
                        if (dGData.speedWeightCount > 0)
                        {
                            dGData.speedWeightCount--;
                        }

                        moveDir.x = moveEndXZ.XZ2UnityX() - myTransform.position.x;

                        dGData.moveFlg2 = mvFlg = false;
                        dGData.prePosition.NTPSet(dGData.nowPosition);
                        dGData.nowPosition.XZYSet(moveEndXZ, myTransform.position.y);
                        dGData.moveCount++;

                        TurnCountBack();
                    }
                }

                dGData.playerDir = 3;
                break;
        }

        // Animator playback follows the same master speed and tile cost as the movement.
        myAnimator.speed = dGData.mecanimSpeed * dGData.masterSpeed / dGData.cost;

        // Adds a downward component before each Move so the controller is pulled toward the
        // ground.
        moveDir.y -= 20 * Time.deltaTime;
        controller.Move(moveDir);

        //　移動先が問題なかったら
        if (CheckPosition())
        {
            //　移動終了
            if (!mvFlg)
            {
                // On arrival the player is placed at the exact tile centre on x and z, leaving y
                // to the controller.
                myTransform.position = new Vector3(moveEndXZ.XZ2UnityX(), myTransform.position.y, moveEndXZ.XZ2UnityZ());

                dGData.miniMap.Set(dGData.nowPosition.xz);

                //　auto move end
                if (dGData.autoMoveFlg)
                {
                    dGData.turnDistCount = 0;

                    // The route ends when the index passes the last node, when stop state 3 is set
                    // or when DGData.autoMoveCansel is raised; state 4 then waits in KeyCheck for
                    // inputWaitFlg to clear.
                    if (++moveRootCount >= dGData.moveRootCount || dGData.autoMoveEndType == 3 || dGData.autoMoveCansel)
                    {
                        dGData.autoMoveFlg = false;
                        dGData.autoMoveEndType = 4;
                        dGData.moveEndFlg = true;
                        dGData.autoMoveCansel = false;
                    }
                }

                //　通常入力以外の場合
                if (dGData.inputMode != 0)
                {
                    dGData.moveFlg = false;
                    dGData.inputType = 0;
                }

                dCData.inputDGMNC.minisc.DrawUpdate();

                return;
            }
            else
            {
                return;
            }
        }
        else
        {
            // The tile under the player failed CheckPosition, so the step is undone with
            // MoveBack3.
            MoveBack3();
        }
    }

    /// <summary>
    /// True only when the player's position maps to a map tile and that tile's cost is above 0; a
    /// tile with cost 0 or less makes MoveMain roll the step back.
    /// </summary>
    bool CheckPosition()
    {
        bool rtnFlg = false;
        if (endPositionXZ.Unity2XZSet(myTransform.position) && dGData.mapData[endPositionXZ.XZ2No()].cost > 0)
        {
            rtnFlg = true;
        }

        return (rtnFlg);
    }

    /// <summary>
    /// Moves the player straight to moveEndXZ for an action, using the facing in playerDir and a
    /// speed of runSpeed × tile distance × masterSpeed; on arrival it commits the tile, adds
    /// actionTurn to the turn count and finishes the action.
    /// </summary>
    void ActionMoveMain()
    {
        // && binds before ||, so this returns when actionType <= 0, or for a jump (type 7) while
        // Time.time has not yet passed actWait.
        if (actionType <= 0 || actionType == 7 && (actionType != 7 || !(actWait < Time.time))) { return; }

        // Packs the direction as one bit: 0 gives 1, 1 gives 2, 2 gives 4 and 3 gives 8, the same
        // values ChangeDir reads from actionDir.
        dGData.moveDir2 = 1 << dGData.moveDir;

        switch (dGData.playerDir)
        {
            //　↑
            case 0:
                // A jump keeps the facing set by ChangeDir; other actions turn toward the
                // direction as MoveMain does.
                if (actionType != 7)
                {
                    if (myTransform.rotation.y > 180)
                    {
                        myTransform.localRotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(0, 360, 0), dGData.panSpeed2 / dGData.cost * Mathf.Deg2Rad);
                    }
                    else
                    {
                        myTransform.localRotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(0, 0, 0), dGData.panSpeed2 / dGData.cost * Mathf.Deg2Rad);
                    }
                }

                // Speed grows with the tile distance along the travel axis; for example actDistZ 2
                // doubles it.
                moveDir.z = dGData.runSpeed * actDistZ * dGData.masterSpeed;

                moveDir *= Time.deltaTime;

                if (myTransform.position.z + moveDir.z >= moveEndXZ.XZ2UnityZ())
                {
                    if (dGData.speedWeightCount > 0)
                    {
                        dGData.speedWeightCount--;
                    }

                    moveDir.z = moveEndXZ.XZ2UnityZ() - myTransform.position.z;

                    dGData.prePosition.NTPSet(dGData.nowPosition);
                    dGData.nowPosition.XZYSet(moveEndXZ, myTransform.position.y);
                    dGData.moveCount++;
                    // Arrival commits the tile like MoveMain, but adds actionTurn instead of
                    // per-tile turns and clears DGData.actionFlg, which triggers the finish block
                    // below.
                    dGData.turnCount.Add(dGData.actionTurn);
                    TurnCountBack();
                    myAnimator.SetInteger("ActionType", 0);
                    dGData.actionFlg = false;
                }

                dGData.playerDir = 0;
                break;
            //　→
            case 1:

                if (actionType != 7)
                {
                    myTransform.localRotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(0, 90, 0), dGData.panSpeed2 / dGData.cost * Mathf.Deg2Rad);
                }

                moveDir.x = dGData.runSpeed * actDistX * dGData.masterSpeed;
                moveDir *= Time.deltaTime;

                if (myTransform.position.x + moveDir.x >= moveEndXZ.XZ2UnityX())
                {
                    if (dGData.speedWeightCount > 0)
                    {
                        dGData.speedWeightCount--;
                    }

                    moveDir.x = moveEndXZ.XZ2UnityX() - myTransform.position.x;
                    dGData.prePosition.NTPSet(dGData.nowPosition);
                    dGData.nowPosition.XZYSet(moveEndXZ, myTransform.position.y);
                    dGData.moveCount++;
                    dGData.turnCount.Add(dGData.actionTurn);
                    TurnCountBack();
                    myAnimator.SetInteger("ActionType", 0);
                    dGData.actionFlg = false;
                }

                dGData.playerDir = 1;
                break;
            //　↓
            case 2:
                if (actionType != 7)
                {
                    myTransform.localRotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(0, 180, 0), dGData.panSpeed2 / dGData.cost * Mathf.Deg2Rad);
                }

                moveDir.z = -dGData.runSpeed * actDistZ * dGData.masterSpeed;
                moveDir *= Time.deltaTime;

                if (myTransform.position.z + moveDir.z <= moveEndXZ.XZ2UnityZ())
                {
                    if (dGData.speedWeightCount > 0)
                    {
                        dGData.speedWeightCount--;
                    }

                    moveDir.z = moveEndXZ.XZ2UnityZ() - myTransform.position.z;
                    dGData.prePosition.NTPSet(dGData.nowPosition);
                    dGData.nowPosition.XZYSet(moveEndXZ, myTransform.position.y);
                    dGData.moveCount++;
                    dGData.turnCount.Add(dGData.actionTurn);
                    TurnCountBack();
                    myAnimator.SetInteger("ActionType", 0);
                    dGData.actionFlg = false;
                }

                dGData.playerDir = 2;
                break;
            //　←
            case 3:

                if (actionType != 7)
                {
                    myTransform.localRotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(0, 270, 0), dGData.panSpeed2 / dGData.cost * Mathf.Deg2Rad);
                }

                moveDir.x = -dGData.runSpeed * actDistX * dGData.masterSpeed;
                moveDir *= Time.deltaTime;

                // Moving left also counts turnDist marks for non-jump actions, which the other
                // three directions do not.
                if (myTransform.position.x + moveDir.x > moveEndXZ.XZ2UnityX())
                {
                    if (actionType != 7 && myTransform.position.x + moveDir.x <= moveEndXZ.XZ2UnityX() + (dGData.blockSizeX - dGData.turnDist[dGData.turnDistCount]))
                    {
                        dGData.turnCount.Inc();
                        dGData.turnDistCount++;
                    }
                }
                else
                {
                    if (dGData.speedWeightCount > 0)
                    {
                        dGData.speedWeightCount--;
                    }

                    moveDir.x = moveEndXZ.XZ2UnityX() - myTransform.position.x;

                    dGData.prePosition.NTPSet(dGData.nowPosition);
                    dGData.nowPosition.XZYSet(moveEndXZ, myTransform.position.y);
                    dGData.moveCount++;
                    dGData.turnCount.Add(dGData.actionTurn);
                    TurnCountBack();
                    myAnimator.SetInteger("ActionType", 0);
                    dGData.actionFlg = false;
                }

                dGData.playerDir = 3;
                break;
        }

        // A jump gets no downward pull during its flight.
        if (actionType != 7)
        {
            moveDir.y -= 20 * Time.deltaTime;
        }

        controller.Move(moveDir);

        //　移動先が問題なかったら
        if (!dGData.actionFlg)
        {
            // On finish, prePosition takes the previous nextPosition while nowPosition and
            // nextPosition both become the landing tile.
            myTransform.position = new Vector3(moveEndXZ.XZ2UnityX(), myTransform.position.y, moveEndXZ.XZ2UnityZ());
            dGData.prePosition.NTPSet(dGData.nextPosition);
            dGData.nowPosition.XZYSet(moveEndXZ, myTransform.position.y);
            dGData.nextPosition.NTPSet(dGData.nowPosition);

            dGData.miniMap.Set(dGData.nowPosition.xz);
            // actJumpProc returns to 0 so the next jump sets up its target and distances again.
            actJumpProc = 0;

            actionEndFlg = true;

            dGData.actionType = actionType = 0;
            dGData.actionFlg = actionFlg = false;

            dGData.miniMapData.nowPosition.NTPSet(dGData.nowPosition);

            dCData.inputDGMNC.minisc.DrawUpdate();
        }
    }

    /// <summary>
    /// Sets the facing instantly from DGData.actionDir's bit values (1 up, 2 right, 4 down, 8 left)
    /// and records playerDir; any other value leaves both unchanged.
    /// </summary>
    public void ChangeDir()
    {
        switch (dGData.actionDir)
        {
            //　←
            case 8:
                myTransform.eulerAngles = new Vector3(0, 270, 0);
                dGData.playerDir = 3;
                break;
            //　↑
            case 1:
                myTransform.eulerAngles = new Vector3(0, 0, 0);
                dGData.playerDir = 0;
                break;
            //　→
            case 2:
                myTransform.eulerAngles = new Vector3(0, 90, 0);
                dGData.playerDir = 1;
                break;
            //　↓
            case 4:
                myTransform.eulerAngles = new Vector3(0, 180, 0);
                dGData.playerDir = 2;
                break;
        }
    }

    /// <summary>
    /// Places the player directly on actionTargetPoint, 0.05 above its y, faces actionDir and makes
    /// previous, current and next positions all that tile, so a roll-back returns to it; it also
    /// queues the tile's sound.
    /// </summary>
    void ActionMoveSet()
    {
        myTransform.position = new Vector3(dGData.actionTargetPoint.vt.x, dGData.actionTargetPoint.vt.y + 0.05f, dGData.actionTargetPoint.vt.z);
        ChangeDir();
        dGData.nowPosition.Vector3Set(myTransform.position);
        dGData.nextPosition.NTPSet(dGData.nowPosition);
        dGData.prePosition.NTPSet(dGData.nowPosition);
        dGData.miniMapData.nowPosition.NTPSet(dGData.nextPosition);
        dGData.miniMap.Set(dGData.nowPosition.xz);

        dGData.soundNo = dGData.mapData[dGData.nowPosition.xz.XZ2No()].soundNo;
        dGData.soundStartSwitch = 1;

        // The fade runs only once DGData has finished initialising.
        if (!dGData.initFlg)
        {
            ep.StartFIFO(1, 0.3f);
        }
    }

    void ActionMoveWarp()
    {

    }

    /// <summary>
    /// Callback run by the Action* entry points after they have copied the action state.
    /// </summary>
    public delegate void ActionMove();

    /// <summary>
    /// The action entry points share one pattern: copy DGData.actionFlg and actionType so
    /// FixedUpdate runs that action, adjust facing or position where needed, then call the callback
    /// synchronously; only ActionMoveBack accepts a null callback.
    /// </summary>
    public void ActionMoveReach(ActionMove callback)
    {
        actionFlg = dGData.actionFlg;
        actionType = dGData.actionType;

        ChangeDir();

        callback();
    }

    /// <summary>
    /// Moves the player 1000 units away on both x and z at the current height, switches off the
    /// player listener and clears posEscFlg.
    /// </summary>
    public void PositionEscape()
    {
        myTransform.position = new Vector3(-1000, myTransform.position.y, -1000);

        dCData.pl.PlayerListenerOff();

        dGData.posEscFlg = false;
    }

    //　ジャンプ
    public void ActionMoveJump(ActionMove callback)
    {
        // The jump faces its direction before the action state is copied, so the first
        // ActionMoveMain tick already uses the new playerDir.
        ChangeDir();

        actionFlg = dGData.actionFlg;
        actionType = dGData.actionType;

        callback();
    }

    //　warpPoint
    public void ActionWarpPoint(ActionMove callback)
    {
        actionFlg = dGData.actionFlg;
        actionType = dGData.actionType;

        callback();
    }

    //　イベント
    public void ActionEvent(ActionMove callback)
    {
        actionFlg = dGData.actionFlg;
        actionType = dGData.actionType;

        callback();
    }

    //　search
    public void ActionSearch(ActionMove callback)
    {
        actionFlg = dGData.actionFlg;
        actionType = dGData.actionType;

        ChangeDir();

        callback();
    }

    //　マップセット
    public void ActionPlayerInit(ActionMove callback)
    {
        actionFlg = dGData.actionFlg;
        actionType = dGData.actionType;

        // ActionMoveSet calls ChangeDir itself; the second call sets the same facing again.
        ActionMoveSet();
        ChangeDir();

        callback();
    }

    //　イベント移動戻り
    public void ActionMoveBack(ActionMove callback)
    {
        // Lowers moveCount, which MoveMain raised on arrival, then undoes the last completed step.
        dGData.moveCount--;

        MoveBack2();

        if (callback != null)
        {
            callback();
        }
    }

    void BattleMoveBack()
    {
        if (dGData.autoMoveFlg)
        {
            dGData.autoMoveFlg = false;
            dGData.autoMoveEndType = 0;
            dGData.moveEndFlg = true;
        }

        myAnimator.SetFloat("Speed", 0);
        dGData.miniMap.Clear(dGData.nowPosition.xz);
        transform.position = new Vector3(dGData.prePosition.vt.x, dGData.prePosition.vt.y, dGData.prePosition.vt.z);
        dGData.nowPosition.Vector3Set(myTransform.position);
        dGData.moveFlg2 = mvFlg = false;
    }
}
