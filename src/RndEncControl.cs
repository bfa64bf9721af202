/*
 * Drives random encounters on a dungeon floor as a small per-frame state machine. Start launches a
 * coroutine that waits until the DCData component has its dGData, then takes a turn-count snapshot
 * and the quest data. Update finishes initialization once that coroutine reports done. After that,
 * while no action runs and no battle is flagged, procNo steps from 0 (turn advanced) to 1
 * (encounter roll) and sometimes to 2 (rate adjustment), then back to 0. CheckEnd clears the
 * battle state so the cycle can resume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


// ランダムエンカウント制御
public class RndEncControl : MonoBehaviour {

    public GameObject dc;           // 参照用
    DCData dCData;                  // 参照用

    DGData dGData;                  // フロア進行データ
    public int procNo;              // 進行順
    public NTTurnCount turn;        // 経過ターン
    public QuestDataSet qd;         // 現在のデータ

    /// <summary>
    /// 0 means no battle; 1 means this component started a random battle; 2 means a battle was
    /// already running. Any nonzero value stops Update's cycle until CheckEnd sets it back to 0.
    /// </summary>
    int battleSwitch;               // バトル状態

    /// <summary>
    /// True while initializing; Update runs the encounter cycle only once this is false.
    /// </summary>
    bool initFlg;                   // 初期化が完了しているか？
    /// <summary>
    /// Set by CheckDGDataObj when dGData is ready; Update reads it once to end initialization.
    /// </summary>
    bool checkEndFlg;
    IEnumerator cor = null;

    void Start() {
        initFlg = true;
        checkEndFlg = false;
        dCData = dc.GetComponent<DCData>();

        // Start can run again from Update when RestartFlg2 is set, so any earlier wait coroutine
        // is stopped before a new one begins.
        if (cor != null) {
            StopCoroutine(cor);
            cor = null;
        }
        cor = CheckDGDataObj();
        StartCoroutine(cor);
    }

    IEnumerator CheckDGDataObj() {
        // The other object may start after this one, so this polls once per frame until dGData
        // exists.
        while (dCData.dGData == null) {
            yield return 0;
        }

        dGData = dCData.dGData;
        // Snapshot of the turn count; CheckTurn compares the live count against it to detect a new
        // turn.
        turn = new NTTurnCount(dGData.turnCount);
        qd = dCData.qd;

        checkEndFlg = true;
        yield return 0;
    }

    // 階層データ初期化
    public void FloorInit() {
        dCData.qd.RndEncInit(dCData.currentMapNo);
    }


    // 毎フレームの動き
    void Update() {

        // 初期化が完了しているか？(片方のオブジェクトの開始より、もう片方の開始が先行した場合の為に必要)
        if (!initFlg) {
            if (!dCData.RestartFlg2) {
                // While dGData is still initializing, nothing is checked this frame.
                if (dGData.initFlg) {
                    return;
                }

                // ターン管理
                if (!dGData.actionFlg) {
                    // エンカウント開始有?
                    if (battleSwitch != 0) {
                        return;
                    }

                    // 0 waits for a new turn, 1 rolls for an encounter, 2 adjusts the encounter
                    // rate; procNo is also forced to 0 whenever an action is in progress.
                    switch (procNo) {
                        case 0:
                            CheckTurn();
                            break;
                        case 1:
                            CheckEnc();
                            break;
                        case 2:
                            RndEncTurn();
                            break;
                    }

                } else {
                    // イベントの開始をチェック
                    procNo = 0;
                }

            } else {
                // Restarting sets initFlg back to true, so the cycle pauses until the wait
                // coroutine reports again.
                Start();
            }

        } else {
            if (checkEndFlg) {
                checkEndFlg = false;
                if (cor != null) {
                    StopCoroutine(cor);
                    cor = null;
                }

                // From here on, Update runs the encounter cycle.
                initFlg = false;
            }
        }
    }

    // ターンチェック
    // クオタニオン回転終了後に実施
    void CheckTurn() {
        // Moves to the encounter roll only when the turn count differs from the snapshot, no
        // rotation is running and moveFlg2 is set. Updating the snapshot stops the same turn from
        // being rolled twice.
        if (!turn.Comp(dGData.turnCount) && !dGData.rotateFlg && dGData.moveFlg2) {
            procNo = 1;
            turn.Set(dGData.turnCount);
        }
    }

    // エンカウントチェック
    // CheckTurnで1にしたら動作
    void CheckEnc() {

        // なにかバトル中ならなにもしない
        if (!dGData.battleInfo.CheckBattle()) {
            // フィールドエンカウント有り
            if (dGData.mapData[dGData.nextPosition.xz.XZ2No() ].GetRndEncNo() > -1) {
                // ランダムエンカウント可能エリア
                if (dCData.qd.RndEncCheck(dCData.currentMapNo, dGData.rndEncListNo)) {
                    // Stays -1 when the list yields no party.
                    int monsterId = -1;
                    // The list used is the one at rndEncListNo on the current floor, filtered
                    // against the party table dCData.mp.
                    if ((monsterId = dCData.qd.floors[dCData.currentMapNo].rndEncList[dGData.rndEncListNo].GetRndEnc(dCData.mp) ) > -1) {
                        // モンスターグループ生成
                        dGData.battleInfo.StartBattle(0, monsterId, -1);
                        // Marks the battle as started here, so that CheckEnd(0) also ends the
                        // monster side.
                        battleSwitch = 1;
                    } else {
                        // No party qualified, so this goes back to waiting without a rate change.
                        procNo = 0;
                    }
                } else {
                    // ランダムプロシージャ
                    procNo = 2;
                }
            } else {
                procNo = 0;
            }

        } else {
            // A battle is already running, so the cycle freezes until CheckEnd resets
            // battleSwitch.
            battleSwitch = 2;
        }
    }

    // エンカウント率調整
    void RndEncTurn() {
        dCData.qd.RndEncTurn(dCData.currentMapNo);

        procNo = 0;
    }

    // バトル終了
    public void CheckEnd( int sw ) {
        // 自動バトル終了
        if (sw == 0 && battleSwitch == 1 || sw == 1) {
            // && binds tighter than ||, so this runs for sw 1 in every case, and for sw 0 only
            // when battleSwitch is 1.
            dGData.battleInfo.BattleEndMonster();
        }
        dCData.qd.RndEncBattleEnd( dCData.currentMapNo );

        procNo = 0;
        battleSwitch = 0;
    }
}
