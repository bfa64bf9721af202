/*
 * Drives one dungeon symbol each fixed step: either a moving or a stationary encounter, with an
 * optional pillar animator (pillObj), that reacts to the player's grid cell and starts battles.
 * ActionInit must run first. It pulls the shared DCData and DGData from the DungeonControl object,
 * places the symbol on its stored target cell, copies the symbol map and restores any saved move,
 * then clears initFlg so FixedUpdate may act. Each step, FixedUpdate plays any queued sound, then
 * picks one cell move per player turn (SetMove) and walks it (MoveMain), checks the stationary
 * case (SetMove2), or waits for an action-key battle. Battle starts are written into
 * dGData.battleInfo, and BattleEndProc applies the result afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActSymbolEncountControl : MonoBehaviour {

    //-----------------------------
    // 木の柱
    //-----------------------------
    public GameObject pillObj = null;

    /// <summary>
    /// Animator of pillObj; ActionInit and PillEnd refetch it. Its integer parameter "proc" is set
    /// to 1 when a key battle ends and to 2 when the pillar sequence finishes.
    /// </summary>
    public Animator pillanim = null;

    /// <summary>
    /// Per-symbol data that this component reads and writes each step: stored target cell, move
    /// areas, search directions and state flags.
    /// </summary>
    public NTActSymbolEncount actSymbolEncount = new NTActSymbolEncount();


    private Animator sAnimator = null;

    private CharacterController controller = null;

    private Transform myTransform = null;

    /// <summary>
    /// Path component on the same object; here it is only initialised, through NTAStarInit in
    /// ActionInit.
    /// </summary>
    private NTAStarSE2 nTAStarSE = null;
    /// <summary>
    /// Local map copy filled by SetSymMap and indexed by XZ2No() of a cell; a cell whose cost is
    /// zero or less is never entered.
    /// </summary>
    public NTMapDataSym[] mapDataSym = new NTMapDataSym[2500];

    /// <summary>
    /// Player turn seen at the last search; CheckStart compares it with dGData.turnCount so that
    /// the symbol starts at most one cell move per player turn.
    /// </summary>
    public NTTurnCount searchTurn = new NTTurnCount(0, true);

    private GameObject parent = null;
    private GameObject player = null;
    private GameObject dc = null;
    private DCData dCData = null;

    private NTDirConvert playerDir = new NTDirConvert();
    private DGData dGData = null;


    public int battleType = 1; // 0:プレイヤー 1:エネミー (プレイヤー:エネミーは他主導)

    private PlayerMotorSym pms = null;
    private P_Motor6 pm6 = null;
    private int initCount = 0;

    /// <summary>
    /// True until ActionInit finishes; while it is set, FixedUpdate returns right after the sound
    /// step, so no movement runs on partly set-up data.
    /// </summary>
    private bool initFlg = true;

    // 足音ON/OFF
    public string actionSE = string.Empty;
    /// <summary>
    /// Clip loaded in GetSEObj from actionSE; SEPlay assigns it to asSE before playing.
    /// </summary>
    public AudioClip acSE = null;
    public AudioSource asSE = null;

    /// <summary>
    /// Cell the symbol stands on; MoveMain updates it only when a step is complete.
    /// </summary>
    public NTPosition nowPosition = new NTPosition(0, 0);
    /// <summary>
    /// Cell the current move heads to, set by SetMove and LoadProc.
    /// </summary>
    public NTPosition nextPosition = new NTPosition(0, 0);

    /// <summary>
    /// Working cell reused by every check: the move target in SetMove, LoadProc and MoveMain, and a
    /// copy of nowPosition in CheckBattle2, SetMove2 and CheckOnKeyBattle before comparing with the
    /// player.
    /// </summary>
    public NTPositionXZ moveEndXZ = new NTPositionXZ(0, 0);

    private int turnDistCount = 0;
    private int turnDistLength = 0;
    /// <summary>
    /// Distances along one block at which turnDistCount advances. SpeedSet fills the first cost
    /// entries and zeroes the rest, so cost must not exceed the array length of 10.
    /// </summary>
    private float[] turnDist = new float[10];

    /// <summary>
    /// Per-step displacement passed to controller.Move; each MoveMain case sets one axis and then
    /// scales the vector by Time.deltaTime.
    /// </summary>
    private Vector3 moveDir = Vector3.zero;

    /// <summary>
    /// Speed factor after division by cell cost; SpeedSet always rebuilds it from masterSpeedBack.
    /// </summary>
    public float masterSpeed = 1f;

    public float masterSpeedBack;

    public float panSpeed = 100f; //旋回スピード
    public float runSpeed = 6f; //走るスピード

    /// <summary>
    /// Derived in SpeedSet as panSpeed and runSpeed multiplied by masterSpeed.
    /// </summary>
    public float panSpeed2; //旋回スピード
    public float runSpeed2; //走るスピード

    private int cnt = 0;
    private int cnt2 = 0;

    private float speed2 = 0f;

    public float mecanimSpeed = 1.2f;

    public int cost = 1;

    /// <summary>
    /// True from SetMove until MoveMain reaches moveEndXZ or finds no direction; while it is true,
    /// FixedUpdate only calls MoveMain.
    /// </summary>
    public bool mvFlg = false;

    /// <summary>
    /// Battle lock: while set, FixedUpdate does no searching or moving and keeps the sound stopped.
    /// BattleEndProc clears it on result 11.
    /// </summary>
    public bool wkBattleFlg = false;

    IEnumerator cor = null;

    /// <summary>
    /// center, radius and height are paired by index for SetSize. Index 0 gives center -1 with
    /// radius and height -0.01; index 1 gives center 0.5 with radius and height 1.
    /// </summary>
    private List<float> center = new List<float>
    {
        -1f,
        0.5f
    };

    private List<float> radius = new List<float>
    {
        -0.01f,
        1f
    };

    private List<float> height = new List<float>
    {
        -0.01f,
        1f
    };

    /// <summary>
    /// Caches the CharacterController, which SetSize needs, and sizes it: index 1 with no pillObj,
    /// index 0 with one. ActionInit calls this first, before any other SetSize call.
    /// </summary>
    private void Start2()
    {
        controller = GetComponent<CharacterController> ();
		if (pillObj == null)
        {
            SetSize(1);
		}
        else
        {
            SetSize(0);
        }
	}
    // SEStart
    private int seStartSwitch = 0;

    /// <summary>
    /// Seconds that FixedUpdate counts in waitTime after a key battle ends, before it sets the
    /// pillar animation to proc 2.
    /// </summary>
    public float pillAnimTime = 2.0f;
    private float waitTime;
    //----------------------------------------------
    //
    //									 大きさ設定
    //
    //-----------------------------------------------
    private void SetSize(int id)
    {
        controller.center = new Vector3(0, center[id], 0);
        controller.radius = radius[id];
        controller.height = height[id];
    }

	//----------------------------------------------
	//
	//									データ設定
	//
	//-----------------------------------------------
    private void DataSet()
    {
        // Overwrites any Inspector values with fixed speeds. masterSpeedBack is captured here
        // because SpeedSet always derives masterSpeed from it; otherwise it would stay at its
        // default of 0.
        masterSpeed = 1;
        panSpeed = 100; //旋回スピード
        runSpeed = 6; //走るスピード

        masterSpeedBack = masterSpeed;
        sAnimator.speed = mecanimSpeed * masterSpeed;
    }

    //----------------------------------------------
    //
    //						イベント(シンボルエンカウント)座標格納処理
    //
    //-----------------------------------------------
    private bool loadFlg = false;
    private bool loadFlgSE = false;

    /// <summary>
    /// Sets up the symbol and must be called before FixedUpdate can do anything. Ended symbols are
    /// deactivated. Pillar-state symbols jump their animation to proc 2 at ten times speed, or are
    /// deactivated when there is no animator. All others get the full setup below.
    /// </summary>
    public void ActionInit()
    {
        // Turns off the editor area drawing once the symbol is live.
        GizmosFlg = false;
        Start2();
        seStartSwitch = 0;
        if (!actSymbolEncount.EndFlg())
        {
            pillanim = pillObj != null ? pillObj.GetComponent<Animator>() : null;

            if (!actSymbolEncount.CheckPillar())
            {
                initFlg = true;
                initCount = 0;

                // Shared state comes from the object named DungeonControl; if that object or its
                // DCData is missing, the next lines throw.
                dc = GameObject.Find("DungeonControl");
                dCData = dc.GetComponent<DCData>();

                // When procSwitch is 200, loadFlg makes LoadProc rebuild the in-progress move, and
                // loadFlgSE is passed to NTAStarInit as true once.
                if (dCData.procSwitch == 200)
                {
                    loadFlg = true;
                    loadFlgSE = true;
                }
                dGData = dCData.dGData;
                player = dGData.playerObject;

                pm6 = dCData.pm6;

                // If the last battle result was 10 or 11 and it belonged to this symbol's action,
                // the symbol starts locked and stays still until BattleEndProc runs.
                if (dGData.battleInfo.Result == 10 || dGData.battleInfo.Result == 11)
                {
                    if(dGData.battleInfo.battleActIndex == actSymbolEncount.head.actionIndex)
                    {
                        wkBattleFlg = true;
                    }
                }

                sAnimator = GetComponent<Animator>();
                nTAStarSE = GetComponent<NTAStarSE2>();
                // Other controllers and rigidbodies do not collide with this one; encounters are
                // decided by grid-cell comparisons instead.
                controller.detectCollisions = false;
                myTransform = transform;
                // Placement comes from the stored target cell, and both nowPosition and
                // nextPosition start on it, so a reload resumes from the last finished cell.
                myTransform.position = actSymbolEncount.data.targetPosition.GetPositionV();
                nowPosition.Vector3Set(myTransform.position);

                nextPosition.NTPSet(nowPosition);
                // The map copy and the combined move area must exist before LoadProc and SetMove
                // read cell costs and bounds.
                actSymbolEncount.SetSymMap(dGData.mapData, ref mapDataSym);

                actSymbolEncount.SetMoveAreaAll();

                // Resetting to turn 0 lets the first differing player turn trigger a search.
                searchTurn.Set(0, true);

                LoadProc();
                nTAStarSE.NTAStarInit(dCData, loadFlgSE);
                loadFlgSE = false;
                if (pillObj == null)
                {
                    // On a fresh start the facing is binned from the placed rotation; on a load,
                    // mvDir is kept from the saved data. In both cases ChangeDir then aligns the
                    // yaw to it.
                    if (dCData.procSwitch != 200)
                        SetInitDir();
                    ChangeDir();
                    DataSet();
                }
                GetSEObj();

                // Cleared last, so FixedUpdate acts only once everything above is set.
                initFlg = false;
            }
            else
            {
                // Pillar already finished: its animation jumps to proc 2 quickly; without an
                // animator the object is hidden instead.
                if(pillObj != null && pillanim != null)
                {
                    pillanim.speed = 10f;
                    pillanim.SetInteger("proc", 2);
                }
                else
                {
                    this.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Rebuilds a saved move. The target is the current cell plus one step in
    /// searchMoveDir[moveNo]. If moveTraceFlg is set, speed and mvDir are rebuilt too. nextPosition
    /// is set to the target, and loadFlg is cleared so this runs once.
    /// </summary>
    public void LoadProc()
    {
        if (loadFlg)
        {
            moveEndXZ.NTXZSet(nowPosition.xz);
            // Direction values 1, 2, 4 and 8 step up, right, down and left; 3 and any other value
            // leave the target on the current cell.
            switch (actSymbolEncount.data.searchMoveDir[actSymbolEncount.data.moveNo])
            {
                case 1: // 上
                    moveEndXZ.AddZ2(1);
                    break;
                case 2: // 右
                    moveEndXZ.AddX2(1);
                    break;
                case 4: // 下
                    moveEndXZ.SubZ2(1);
                    break;
                case 8: // 左
                    moveEndXZ.SubX2(1);
                    break;
                case 3:
                    break;
            }
            // Speed is set only for a positive direction onto a cell with positive cost. Otherwise
            // the move is cancelled by setting mvDir to -1 and the stored direction to 0.
            if (actSymbolEncount.data.moveTraceFlg)
            {
                // スピードの設定
                if (actSymbolEncount.data.searchMoveDir[actSymbolEncount.data.moveNo] > 0 &&
                    mapDataSym[moveEndXZ.XZ2No()].cost > 0)
                {
                    cost = mapDataSym[moveEndXZ.XZ2No()].cost;
                    SpeedSet();
                    // Converts the bit direction into the facing index used by ChangeDir and
                    // MoveMain: 0 gives -1, 1 gives 0, 2 gives 1, 4 gives 2, and any other value
                    // gives 3.
                    actSymbolEncount.data.mvDir = actSymbolEncount.data.searchMoveDir[actSymbolEncount.data.moveNo] == 0 ? -1 :
                        (actSymbolEncount.data.searchMoveDir[actSymbolEncount.data.moveNo] == 1 ? 0 :
                        (actSymbolEncount.data.searchMoveDir[actSymbolEncount.data.moveNo] == 2 ? 1 :
                        (actSymbolEncount.data.searchMoveDir[actSymbolEncount.data.moveNo] == 4 ? 2 : 3)));
                }
                else
                {
                    actSymbolEncount.data.mvDir = -1;
                    actSymbolEncount.data.searchMoveDir[actSymbolEncount.data.moveNo] = 0;
                }
            }
            nextPosition.XZSet(moveEndXZ);

            loadFlg = false;
        }
        else
        {
            // Without a load, both stored directions are cleared so that no earlier move is
            // replayed; searchMoveDir must hold at least two entries.
            actSymbolEncount.data.searchMoveDir[0] = 0;
            actSymbolEncount.data.searchMoveDir[1] = 0;
        }
    }

    /// <summary>
    /// Forces the pillar animation to proc 2 at ten times speed, writing the parameter only if it
    /// differs. It does nothing without pillObj or its Animator.
    /// </summary>
    public void PillEnd()
    {
        pillanim = pillObj != null ? pillObj.GetComponent<Animator>() : null;

        if (pillObj != null && pillanim != null)
        {
            pillanim.speed = 10f;
            if(pillanim.GetInteger("proc") != 2)
            {
                pillanim.SetInteger("proc", 2);
            }                
        }
    }

    //----------------------------------------------
    //
    //									SEオブジェクト取得
    //
    //-----------------------------------------------
    private void GetSEObj()
	{
        // Sound setup runs only when this object has an AudioSource.
        if ((asSE = GetComponent<AudioSource>()) != null)
        {
            // false
            asSE.playOnAwake = false;
            // Non-pillar symbols loop; SEPlay turns looping on again whenever it starts the clip.
            if (pillObj == null)
            {
                // ループON
                asSE.loop = true;
            }
            else
            {
                // ループOFF
                asSE.loop = false;
            }
            // acSEにサウンドセット
            if (actionSE != string.Empty)
            {
                // The path is dCData.soundPath + actionSE + dCData.soundExtension. With an empty
                // actionSE no clip is loaded and acSE keeps its value.
                acSE = binaryLoad.AudioLoad(dCData.soundPath + actionSE + dCData.soundExtension, binaryLoad.LoadType.Auto);
            }                

            asSE.Stop();
        }
    }

    /// <summary>
    /// Applies the result stored in dGData.battleInfo after a battle with this symbol; only results
    /// 10 and 11 act, each first recording end info through BattleEndMonster. Non-key symbols end
    /// and hide on 10, and on 11 clear their trace and battle lock so they resume.
    /// </summary>
    public void BattleEndProc()
    {
        // 戦闘終了後処理
        if (!actSymbolEncount.data.keyFlg)
        {
            switch (dGData.battleInfo.Result)
            {
                case 10:
                    dGData.battleInfo.BattleEndMonster();   // 戦闘終了情報の格納
                    actSymbolEncount.ActEnd();
                    this.gameObject.SetActive(false);
                    break;
                case 11:
                    dGData.battleInfo.BattleEndMonster();   // 戦闘終了情報の格納
                    actSymbolEncount.ClearTrace();
                    wkBattleFlg = false;
                    break;
            }
        }
        else
        {
            // Key symbols on result 10: one with a pillar animator starts the pillar sequence
            // instead of ending at once.
            switch (dGData.battleInfo.Result)
            {
                case 10:
                    dGData.battleInfo.BattleEndMonster();   // 戦闘終了情報の格納
                    if(pillObj != null && pillanim != null)
                    {
                        asSE.Stop();
                        // Queues the sound as case 2 so that FixedUpdate replays it once fifoFlg
                        // drops; resetting waitTime restarts the pillAnimTime countdown.
                        seStartSwitch = 2;
                        waitTime = 0f;
                        pillanim.speed = 1f;
                        pillanim.SetInteger("proc", 1);
                        // ログ表示
                        for (int j = 0; j < dGData.battleInfo.battleSummon.Count; j++)
                        {
                            dCData.inputDGMNC.DispInfoLogSummon(dGData.battleInfo.battleSummon[j]);
                        }
                        // Summons are logged once and then cleared, so a later battle does not log
                        // them again.
                        dGData.battleInfo.battleSummon.Clear();
                        actSymbolEncount.SetProcSwitch(1);
                        loadFlg = false;
                    }
                    else
                    {
                        actSymbolEncount.ActEnd();
                        this.gameObject.SetActive(false);
                    }
                    break;
                case 11:
                    dGData.battleInfo.BattleEndMonster();   // 戦闘終了情報の格納
                    actSymbolEncount.ClearTrace();
                    wkBattleFlg = false;
                    break;
            }
        }
    }

	//----------------------------------------------
	//
	//								フレーム毎の更新処理
	//
	//-----------------------------------------------
	private void FixedUpdate()
    {
        // FIFOフラグが落ちていたら音を鳴らす
        if (seStartSwitch > 0 && !asSE.isPlaying && !dGData.fifoFlg)
        {
            // Cases 1 and 2 both play the clip. The switch is reset afterwards for any positive
            // value, so each request plays at most once.
            switch (seStartSwitch)
            {
                case 1:
                case 2:
                    SEPlay();
                    break;
            }
            seStartSwitch = 0;
        }

        // Nothing below runs before ActionInit finishes, for pillar-state symbols, or without
        // DCData.
        if (initFlg || actSymbolEncount.CheckPillar() || dCData == null)
            return;

        //削除済か
        if (!loadFlg && !dCData.RestartFlg2)
        {
            //削除済か
            if (!dGData.initFlg)
            {
                //動いていない
                if (!actSymbolEncount.CheckPillarAnim())
                {
                    // Symbols without keyFlg search and move; symbols with keyFlg wait for the
                    // player to use the action key on their cell.
                    if (!actSymbolEncount.data.keyFlg)
                    {
                        //動いていない
                        SpeedSet();
                        // Speed and animator rate are refreshed every step, so changes to
                        // dGData.speedChangeFlg or speedUp apply at once.
                        sAnimator.speed = mecanimSpeed * masterSpeed;
                        if (!wkBattleFlg)
                        {
                            // enemyType 900 takes the stationary path through SetMove2; every
                            // other type moves cell by cell.
                            if (actSymbolEncount.data.enemyType != 900)
                            {
                                // 移動型
                                if (!mvFlg)
                                {
                                    // Stores the CheckStart result in searchFlg and branches on
                                    // it, so a new move is chosen only on a new player turn while
                                    // the player is inside checkArea.
                                    if (actSymbolEncount.data.searchFlg = CheckStart())
                                    {
                                        if (actSymbolEncount.data.moveFlg)
                                        {
                                            // まだ移動していない。
                                            SetMove();
                                            CheckBattle();
                                            MoveMain();
                                        }
                                        else
                                        {
                                            // 移動していない。(次の最大移動量が無い)
                                            SetMove();
                                            CheckBattle();
                                            MoveMain();
                                        }
                                    }
                                }
                                else
                                {
                                    // A move is under way; MoveMain keeps walking until it clears
                                    // mvFlg.
                                    MoveMain();
                                }
                            }
                            else
                            {
                                // 足下型
                                SetMove2();
                                CheckBattle();
                            }
                        }
                        else
                        {
                            // While the battle lock is on, the sound is stopped every step.
                            asSE.Stop();
                        }
                    }
                    else
                    {
                        // 戦闘中
                        if (!wkBattleFlg)
                        {
                            CheckOnKeyBattle();
                        }
                    }
                }
                else
                {
                    // 一定時間経過で終了
                    if((waitTime += Time.deltaTime) > pillAnimTime)
                    {
                        // Inside FixedUpdate, Time.deltaTime is the fixed step. With a 0.02 s
                        // step, the default 2 seconds takes about 100 steps before the animation
                        // and proc switch move to 2.
                        pillanim.SetInteger("proc", 2);
                        actSymbolEncount.SetProcSwitch(2);
                        asSE.Stop();
                    }
                }
            }
        }
        else
        {
            // On the load or restart path, only a non-key symbol checks whether it already shares
            // the player's cell.
            if (!dGData.initFlg && !actSymbolEncount.data.keyFlg)
            {
                CheckBattle2();
            }
        }
    }

    //----------------------------------------------
    //
    //								戦闘判定
    //
    //-----------------------------------------------
    private bool CheckBattle()
    {
        // Starts a battle when moveEndXZ matches the player's next cell (CompXZ with 3), the
        // player is not in an action, and actionType is not 4. Returns true if a battle started.
        // Callers must set moveEndXZ to the cell to test beforehand.
        bool flg = false;

        if (moveEndXZ.CompXZ(dGData.nextPosition.xz, 3) && !dGData.actionFlg && dGData.actionType != 4)
        {
            // 戦闘を開始する
            dGData.battleInfo.StartBattle(battleType, actSymbolEncount.GetEncListNo(), actSymbolEncount.head.actionIndex);
            dGData.battleInfo.SetBattle(true);
            SetSize(0);

            // Only enemyType 900 sets the lock here; for moving types, MoveMain sets it when this
            // returns true.
            switch (actSymbolEncount.data.enemyType)
            {
                case 900:
                    wkBattleFlg = true;
                    break;
            }
            flg = true;
        }
        return flg;
    }

    //----------------------------------------------
    //
    //								戦闘判定２
    //
    //-----------------------------------------------
    private bool CheckBattle2()
    {
        bool flg = false;

        // Unlike CheckBattle, this compares the symbol's own cell with the player's current cell
        // and has no actionFlg or actionType gate.
        moveEndXZ.NTXZSet(nowPosition.xz);
        if (moveEndXZ.CompXZ(dGData.nowPosition.xz, 3))
        {
            // 戦闘を開始する
            dGData.battleInfo.StartBattle(battleType, actSymbolEncount.GetEncListNo(), actSymbolEncount.head.actionIndex);
            dGData.battleInfo.SetBattle(true);
            SetSize(0);
            switch (actSymbolEncount.data.enemyType)
            {
                case 900:
                    wkBattleFlg = true;
                    break;
            }
            flg = true;
        }

        // loadFlg is cleared whether or not a battle starts.
        loadFlg = false;

        return flg;
    }

    //----------------------------------------------
    //
    //							サーチ開始判定
    //
    //-----------------------------------------------
    private bool CheckStart()
    {
        // Returns true only when all of these hold: the player's next position is in checkArea,
        // this symbol is idle, both dGData.moveFlg and moveFlg2 are set, and dGData.turnCount
        // differs from searchTurn. Example: turns 7, 7, 8 give true, false, true.
        bool flg = false;
        // エリア内に自身のポジションが入った時
        if (actSymbolEncount.data.checkArea.CheckNTPosition(dGData.nextPosition))
        {
            // Inside the area, a moving non-key symbol queues its sound; once the player is
            // outside, it stops.
            if (!actSymbolEncount.data.keyFlg)
            {
                // 移動型だったら
                if (actSymbolEncount.data.moveStartFlg)
                {
                    seStartSwitch = 1;
                }
            }
            // プレイヤーが動いている場合
            if (!mvFlg && dGData.moveFlg && dGData.moveFlg2)
            {
                // プレイヤーの現在ポジションが動いたとき
                if (!searchTurn.Comp(dGData.turnCount))
                {
                    searchTurn.Set(dGData.turnCount);
                    actSymbolEncount.data.searchNextFlg = true;
                    flg = true;
                }
            }
        }
        else
        {
            if (!actSymbolEncount.data.keyFlg)
            {
                // 移動型だったら
                if (actSymbolEncount.data.moveStartFlg)
                {
                    asSE.Stop();
                }
            }
        }
        return flg;
    }

    //----------------------------------------------
    //
    //							スピード設定
    //
    //-----------------------------------------------
    private void SpeedSet()
    {
        // Clears every turnDist entry before refilling, so entries left by a larger earlier cost
        // cannot linger.
        cnt = 0;
        while (cnt < turnDist.Length)
        {
            turnDist[cnt] = 0;
            cnt++;
        }

        // masterSpeed is the base, times speedUp when speedChangeFlg is set, divided by the target
        // cell cost. Example: base 1, speedUp 2 and cost 2 give 1; without speedChangeFlg it is
        // 0.5.
        if (dGData.speedChangeFlg)
            masterSpeed = (masterSpeedBack * dGData.speedUp) / cost;
        else
            masterSpeed = masterSpeedBack / cost;

        // Fills turnDist with cost evenly spaced distances that end at blockSizeX. Example:
        // blockSizeX 6 with cost 2 gives 3 and 6 and turnDistLength 2; cost 3 gives 2, 4 and 6.
        cnt = 1;
        cnt2 = 0;
        while (cnt <= cost)
        {
            turnDist[cnt2] = (dGData.blockSizeX / cost) * cnt;
            cnt++;
            cnt2++;
        }
        turnDistLength = cnt - 1;

        // Example: masterSpeed 0.5 with the DataSet defaults gives panSpeed2 50 and runSpeed2 3.
        panSpeed2 = panSpeed * masterSpeed; //旋回スピード
        runSpeed2 = runSpeed * masterSpeed; //走るスピード
    }

    //----------------------------------------------
    //
    //							次最大移動量をセット(足下型)
    //
    //-----------------------------------------------
    private void SetMove2()
    {
        // Stationary symbols never leave nowPosition. moveEndXZ is set to it so that this check
        // and the CheckBattle that follows compare the symbol's cell with the player's next cell.
        moveEndXZ.NTXZSet(nowPosition.xz);
        if (moveEndXZ.CompXZ(dGData.nextPosition.xz, 3))
        {
            dGData.battleInfo.SetBattle(true);
            actSymbolEncount.data.mvDir = -1;
            SetSize(0);
        }
        // CheckSearch on the player's next position decides whether the sound is queued or
        // stopped; key symbols leave the sound alone here.
        if (actSymbolEncount.CheckSearch(dGData.nextPosition))
        {
            // 足下型
            if (!actSymbolEncount.data.keyFlg)
            {
                seStartSwitch = 1;
            }
        }
        else
        {
            // 足下型
            if (!actSymbolEncount.data.keyFlg)
            {
                asSE.Stop();
            }
        }
    }

    //----------------------------------------------
    //
    //							次最大移動量をセット(移動型)
    //
    //-----------------------------------------------
    private void SetMove()
    {
        // Chooses one cell step and marks the symbol as moving; after this, FixedUpdate calls only
        // MoveMain until the step ends. turnDistCount restarts for the new block.
        turnDistCount = 0;
        moveEndXZ.NTXZSet(nowPosition.xz);
        // When the player is about to enter this symbol's cell, no step is taken; the battle flag
        // is raised and the collider is shrunk instead.
        if (!moveEndXZ.CompXZ(dGData.nextPosition.xz, 3))
        {
            // Copy of the start cell, restored if the step would leave the allowed move area.
            NTPositionXZ wkXZ = new NTPositionXZ(moveEndXZ);
            switch (actSymbolEncount.data.searchMoveDir[actSymbolEncount.data.moveNo])
            {
                case 1: // 上
                    moveEndXZ.AddZ2(1);
                    break;
                case 2: // 右
                    moveEndXZ.AddX2(1);
                    break;
                case 4: // 下
                    moveEndXZ.SubZ2(1);
                    break;
                case 8: // 左
                    moveEndXZ.SubX2(1);
                    break;
                case 3:
                    break;
            }

            // A step is accepted only inside the move area and onto a cell with positive cost;
            // otherwise mvDir is -1 and MoveMain ends the turn without moving.
            if (actSymbolEncount.CheckMoveArea(moveEndXZ))
            {
                // スピードの設定
                if (actSymbolEncount.data.searchMoveDir[actSymbolEncount.data.moveNo] > 0 &&
                    mapDataSym[moveEndXZ.XZ2No()].cost > 0)
                {
                    cost = mapDataSym[moveEndXZ.XZ2No()].cost;
                    SpeedSet();
                    actSymbolEncount.data.mvDir = actSymbolEncount.data.searchMoveDir[actSymbolEncount.data.moveNo] == 0 ? -1 :
                        (actSymbolEncount.data.searchMoveDir[actSymbolEncount.data.moveNo] == 1 ? 0 :
                        (actSymbolEncount.data.searchMoveDir[actSymbolEncount.data.moveNo] == 2 ? 1 :
                        (actSymbolEncount.data.searchMoveDir[actSymbolEncount.data.moveNo] == 4 ? 2 : 3)));
                    nextPosition.XZSet(moveEndXZ);
                }
                else
                {
                    actSymbolEncount.data.mvDir = -1;
                    actSymbolEncount.data.searchMoveDir[actSymbolEncount.data.moveNo] = 0;
                }
            }
            else
            {
                moveEndXZ.NTXZSet(wkXZ);
                actSymbolEncount.data.mvDir = -1;
                actSymbolEncount.data.searchMoveDir[actSymbolEncount.data.moveNo] = 0;
            }
        }
        else
        {
            dGData.battleInfo.SetBattle(true);
            actSymbolEncount.data.mvDir = -1;
            SetSize(0);
        }

        // These run on every path, so moveNo always advances and mvFlg is set even when no step
        // was chosen; MoveMain clears mvFlg again at once when mvDir is -1.
        actSymbolEncount.data.moveFlg = false;
        mvFlg = true;
        actSymbolEncount.IncMoveNo();

    }

    //----------------------------------------------
    //
    //						現在の方角を設定
    //
    //-----------------------------------------------
    private void SetInitDir()
    {
        // Bins the yaw into quarters: below 90 gives 0, below 180 gives 1, below 270 gives 2, and
        // anything else gives 3. Example: 100 degrees gives 1, which ChangeDir then snaps to 90.
        if (myTransform.localEulerAngles.y < 90f)
            actSymbolEncount.data.mvDir = 0;
        else
        if (myTransform.localEulerAngles.y < 180f)
            actSymbolEncount.data.mvDir = 1;
        else
        if (myTransform.localEulerAngles.y < 270f)
            actSymbolEncount.data.mvDir = 2;
        else
            actSymbolEncount.data.mvDir = 3;
    }
    //----------------------------------------------
    //
    //							方角を変える
    //
    //-----------------------------------------------
    private void ChangeDir()
    {
        // Sets the yaw directly for mvDir 0 to 3 (0, 90, 180, 270 degrees); -1 or any other value
        // leaves the rotation unchanged.
        switch (actSymbolEncount.data.mvDir)
        {
            case 0:
                //上
                myTransform.eulerAngles = new Vector3(0, 0, 0);
                break;
            case 1:
                //右
                myTransform.eulerAngles = new Vector3(0, 90, 0);
                break;
            case 2:
                //下
                myTransform.eulerAngles = new Vector3(0, 180, 0);
                break;
            case 3:
                //左
                myTransform.eulerAngles = new Vector3(0, 270, 0);
                break;
        }
    }
    //----------------------------------------------
    //
    //						移動(移動型)
    //
    //-----------------------------------------------
    private void MoveMain()
    {
        //モードチェンジ
        if (actSymbolEncount.data.moveStartFlg)
        {
            // mvDir -1 means no step this turn, so mvFlg is cleared and the symbol waits for the
            // next player turn.
            if (actSymbolEncount.data.mvDir > -1)
            {
                switch (actSymbolEncount.data.mvDir)
                {
                    // Each case turns toward its yaw with Slerp, using panSpeed2 / cost times
                    // 0.017453292 as the blend factor. It then sets one axis of moveDir to
                    // runSpeed2 and scales it by Time.deltaTime.
                    case 0:
                        //上
                        //キャラクターを回転
                        if (myTransform.rotation.y > 180f)
                            myTransform.localRotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(0f, 360f, 0f), (panSpeed2 / cost) * 0.017453292f);
                        else
                            myTransform.localRotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(0f, 0f, 0f), (panSpeed2 / cost) * 0.017453292f);
                        //移動量
                        moveDir.z = runSpeed2;

                        //走っている状態の時に加速する処理
                        moveDir *= Time.deltaTime;

                        //ブロックサイズプラス
                        if (myTransform.position.z + moveDir.z < moveEndXZ.XZ2UnityZ())
                        {
                            // While short of the target, turnDistCount advances when the step
                            // crosses target minus (block size minus turnDist[turnDistCount]), at
                            // most once per step. Example: block size 6 and cost 2 give turnDist 3
                            // and 6, so the count leaves index 0 within 3 units of the target.
                            if (myTransform.position.z + moveDir.z >= moveEndXZ.XZ2UnityZ() - (dGData.blockSizeZ - turnDist[turnDistCount]))
                            {
                                turnDistCount++;
                            }
                        }
                        else
                        {
                            // Reaching or passing the target clips the step to land on it and ends
                            // the move. nowPosition and the stored targetPosition become the
                            // target cell, so a reload starts there.
                            moveDir.z = moveEndXZ.XZ2UnityZ() - myTransform.position.z;

                            //動いていない
                            mvFlg = false;
                            nowPosition.XZYSet(moveEndXZ, myTransform.position.y);
                            actSymbolEncount.data.targetPosition.NTPSet(nowPosition);
                        }
                        break;
                    case 1:
                        //キャラクターを回転
                        myTransform.localRotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(0f, 90f, 0f), (panSpeed2 / cost) * 0.017453292f);
                        //移動量
                        moveDir.x = runSpeed2;

                        //走っている状態の時に加速する処理
                        moveDir *= Time.deltaTime;

                        //ブロックサイズプラス
                        if (myTransform.position.x + moveDir.x < moveEndXZ.XZ2UnityX())
                        {
                            if (myTransform.position.x + moveDir.x >= moveEndXZ.XZ2UnityX() - (dGData.blockSizeX - turnDist[turnDistCount]))
                            {
                                turnDistCount++;
                            }
                        }
                        else
                        {
                            moveDir.x = moveEndXZ.XZ2UnityX() - myTransform.position.x;

                            //動いていない
                            mvFlg = false;
                            nowPosition.XZYSet(moveEndXZ, myTransform.position.y);
                            actSymbolEncount.data.targetPosition.NTPSet(nowPosition);
                        }
                        break;

                    // Negative directions mirror the checks: the target lies below the position,
                    // so the thresholds add the remaining block distance instead of subtracting
                    // it.
                    case 2:
                        //下
                        //キャラクターを回転
                        myTransform.localRotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(0f, 180f, 0f), (panSpeed2 / cost) * 0.017453292f);
                        //移動量
                        moveDir.z = -runSpeed2;

                        //走っている状態の時に加速する処理
                        moveDir *= Time.deltaTime;

                        //ブロックサイズプラス
                        if (myTransform.position.z + moveDir.z > moveEndXZ.XZ2UnityZ())
                        {
                            if (myTransform.position.z + moveDir.z <= moveEndXZ.XZ2UnityZ() + (dGData.blockSizeZ - turnDist[turnDistCount]))
                            {
                                turnDistCount++;
                            }
                        }
                        else
                        {
                            moveDir.z = moveEndXZ.XZ2UnityZ() - myTransform.position.z;
                            //動いていない
                            mvFlg = false;
                            nowPosition.XZYSet(moveEndXZ, myTransform.position.y);
                            actSymbolEncount.data.targetPosition.NTPSet(nowPosition);
                        }
                        break;
                    case 3:
                        //キャラクターを回転
                        myTransform.localRotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(0f, 270f, 0f), (panSpeed2 / cost) * 0.017453292f);
                        //移動量
                        moveDir.x = -runSpeed2;

                        //走っている状態の時に加速する処理
                        moveDir *= Time.deltaTime;

                        //ブロックサイズマイナス
                        if (myTransform.position.x + moveDir.x > moveEndXZ.XZ2UnityX())
                        {
                            if (myTransform.position.x + moveDir.x <= moveEndXZ.XZ2UnityX() + (dGData.blockSizeX - turnDist[turnDistCount]))
                            {
                                // This increments the local turnDistCount, as the other
                                // three directions do, leaving the player's
                                // dGData.turnDistCount alone.
                                turnDistCount++;
                            }
                        }
                        else
                        {
                            moveDir.x = moveEndXZ.XZ2UnityX() - myTransform.position.x;
                            //動いていない
                            mvFlg = false;
                            nowPosition.XZYSet(moveEndXZ, myTransform.position.y);
                            actSymbolEncount.data.targetPosition.NTPSet(nowPosition);
                        }
                        break;
                }
                // The animator slows with cell cost, and masterSpeed already includes one division
                // by cost. Example: cost 2 at base speed 1 gives mecanimSpeed / 4, which is 0.3.
                sAnimator.speed = mecanimSpeed * masterSpeed / cost;
                //移動
                controller.Move(moveDir);

                // After the final step, the position is set exactly to the target cell with the
                // height from nowPosition, so rounding or collisions cannot leave the symbol
                // off-grid.
                if (!mvFlg)
                {
                    //移動が終わった時固定ブロックの上に乗る処理
                    myTransform.position = new Vector3(moveEndXZ.XZ2UnityX(), nowPosition.vt.y, moveEndXZ.XZ2UnityZ());
                }
            }
            else
            {
                mvFlg = false;
            }
            // Once the step is over, or there was none, moveFlg is cleared and a battle is checked
            // from the target cell; a started battle locks the symbol with wkBattleFlg.
            if (!mvFlg)
            {
                actSymbolEncount.data.moveFlg = false;
                if (CheckBattle())
                {
                    wkBattleFlg = true;
                }
            }
        }
        else
        {
            // Before moveStartFlg is set, the symbol stays put and passes the player's current
            // position to CheckMoveStart each step.
            actSymbolEncount.CheckMoveStart(dGData.nowPosition);
        }
    }

    //----------------------------------------------
    //
    //						当たり判定
    //
    //-----------------------------------------------
    private void CheckOnKeyBattle()
    {
        // Acts only while the player is idle: no action in progress, no input wait and not moving.
        if (dGData == null || dGData.actionFlg || dGData.inputWaitFlg || dGData.moveFlg) return;
        moveEndXZ.NTXZSet(nowPosition.xz);
        // A battle needs the player on this symbol's cell, keyFlg and the action key; the player
        // is then turned to the symbol's actionDir.
        if (moveEndXZ.CompXZ(dGData.nowPosition.xz, 3))
        {
            playerDir.Set(dGData.playerDir);
            if (actSymbolEncount.data.keyFlg)
            {
                if (dGData.actionKeyFlg)
                {
                    dGData.actionDir = actSymbolEncount.data.actionDir;
                    pm6.ChangeDir();
                    //戦闘開始
                    dGData.battleInfo.StartBattle(2, actSymbolEncount.data.encListNo, actSymbolEncount.head.actionIndex);
                    // Key battles start with type 2 rather than battleType and lock this symbol
                    // with wkBattleFlg until BattleEndProc.
                    dGData.battleInfo.SetBattle(true);
                    wkBattleFlg = true;
                    actSymbolEncount.data.mvDir = -1;
                }
            }
        }
    }

    /// <summary>
    /// True by default so the areas show in the editor; ActionInit switches it off.
    /// </summary>
    public bool GizmosFlg = true;
    /// <summary>
    /// Draws the symbol's areas as wire boxes 3 high, centred at height 1.5. It also recomputes
    /// area sizes and moveAreaAll, so it writes into actSymbolEncount.data while drawing.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (!GizmosFlg)
            return;

        NTPosition pos = new NTPosition(0, 0);
        NTPosition sPos = new NTPosition(0, 0);
        Gizmos.color = Color.yellow;
        foreach (MoveArea ma in actSymbolEncount.data.moveArea)
        {
            ma.start.XZSet(ma.start.xz);
            ma.end.XZSet(ma.end.xz);
            ma.CheckStartEnd();
            ma.SetSize();
            // The box centre is start plus half the size, shifted by 1.5 on x and z.
            pos.Vector3Set(new Vector3(ma.start.vt.x + (ma.size.vt.x / 2f) - 1.5f, 1.5f, ma.start.vt.z + (ma.size.vt.z / 2f) - 1.5f));
            sPos.XZYSet(ma.size.xz, 3f);
            Gizmos.DrawWireCube(pos.GetPositionV(), sPos.GetPositionV());
        }
        Gizmos.color = Color.red;
        // Red: the combined move area, rebuilt by SetMoveAreaAll before it is drawn.
        actSymbolEncount.SetMoveAreaAll();
        actSymbolEncount.data.moveAreaAll.start.XZSet(actSymbolEncount.data.moveAreaAll.start.xz);
        actSymbolEncount.data.moveAreaAll.end.XZSet(actSymbolEncount.data.moveAreaAll.end.xz);
        actSymbolEncount.data.moveAreaAll.CheckStartEnd();
        actSymbolEncount.data.moveAreaAll.SetSize();
        pos.Vector3Set(new Vector3(actSymbolEncount.data.moveAreaAll.start.vt.x + (actSymbolEncount.data.moveAreaAll.size.vt.x / 2f) - 1.5f, 1.5f, actSymbolEncount.data.moveAreaAll.start.vt.z + (actSymbolEncount.data.moveAreaAll.size.vt.z / 2f) - 1.5f));
        sPos.XZYSet(actSymbolEncount.data.moveAreaAll.size.xz, 3f);
        Gizmos.DrawWireCube(pos.GetPositionV(), sPos.GetPositionV());
        // Cyan: a search square centred on nowPosition, 2 * range + 1 cells per side; a range of 2
        // gives 5.
        Gizmos.color = Color.cyan;
        actSymbolEncount.data.searchRangeSE.XZSet(actSymbolEncount.data.searchRangeSE.xz);
        pos.Vector3Set(new Vector3(nowPosition.vt.x, 1.5f, nowPosition.vt.z));
        sPos.XZSet2(0, 0);
        sPos.xz.AddX2((actSymbolEncount.data.searchRangeSE.xz.x * 2) + 1);
        sPos.xz.AddZ2((actSymbolEncount.data.searchRangeSE.xz.z * 2) + 1);
        sPos.XZYSet(sPos.xz, 3f);
        Gizmos.DrawWireCube(pos.GetPositionV(), sPos.GetPositionV());

        // Green: checkArea, drawn from its current size without recomputing it.
        Gizmos.color = Color.green;
        pos.Vector3Set(new Vector3(actSymbolEncount.data.checkArea.start.vt.x + (actSymbolEncount.data.checkArea.size.vt.x / 2f) - 1.5f, 1.5f, actSymbolEncount.data.checkArea.start.vt.z + (actSymbolEncount.data.checkArea.size.vt.z / 2f) - 1.5f));
        sPos.XZYSet(actSymbolEncount.data.checkArea.size.xz, 3f);
        Gizmos.DrawWireCube(pos.GetPositionV(), sPos.GetPositionV());

        // Magenta: checkAreaStart, recomputed the same way as the move areas before drawing.
        Gizmos.color = Color.magenta;
        actSymbolEncount.data.checkAreaStart.start.XZSet(actSymbolEncount.data.checkAreaStart.start.xz);
        actSymbolEncount.data.checkAreaStart.end.XZSet(actSymbolEncount.data.checkAreaStart.end.xz);
        actSymbolEncount.data.checkAreaStart.CheckStartEnd();
        actSymbolEncount.data.checkAreaStart.SetSize();
        pos.Vector3Set(new Vector3(actSymbolEncount.data.checkAreaStart.start.vt.x + (actSymbolEncount.data.checkAreaStart.size.vt.x / 2f) - 1.5f, 1.5f, actSymbolEncount.data.checkAreaStart.start.vt.z + (actSymbolEncount.data.checkAreaStart.size.vt.z / 2f) - 1.5f));
        sPos.XZYSet(actSymbolEncount.data.checkAreaStart.size.xz, 3f);
        Gizmos.DrawWireCube(pos.GetPositionV(), sPos.GetPositionV());

    }

    /// <summary>
    /// Restarts the clip from the beginning and loops it; only FixedUpdate calls this, once
    /// seStartSwitch is set and fifoFlg is clear.
    /// </summary>
    private void SEPlay()
    {
        asSE.Stop();
        asSE.loop = true;
        asSE.clip = acSE;
        asSE.Play();
    }
}
