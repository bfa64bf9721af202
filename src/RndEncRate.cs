/*
 * Tracks an area's encounter chance as a percentage that climbs with each move. Turn either uses
 * up a wait turn or counts a move and recomputes rate. The new rate is rateMin plus rateUp per
 * move, capped at rateMax, then shifted by the boost and clamped to 0–100. CheckBattle rolls
 * against rate plus the party's encount value, but only once no wait turns remain. BattleEnd and
 * Init restart the climb and load the wait count from wait or exitWait.
 */
using UnityEngine;
using RootManagers;


// ランダムエンカウント制御
[System.Serializable]
public class RndEncRate {

    // 値
    public int rateMin;             // 最低確率
    public int rateMax;             // 最大確率
    public int rateUp;              // 増加値
    public int exitWait;            // 初回抜出待機ターン
    public int wait;                // 待機ターン

    // 現在値
    public int rate;                // エンカウント率
    public int moveCount;           // 移動カウント
    public int rateBoost;           // 一時上昇値
    public int boostCount;
    public int waitCount;           // 待機カウント

    // プレイヤーパーティデータ
    PlayerPartyDataSet ppdata {
        get { return gameDatas.Instance.userData.PlayerPartyData; }
    }

    /// <summary>
    /// exitWait and boostCount are not assigned here, so they keep the C# default of 0.
    /// </summary>
    public RndEncRate() {
        rateMin = 0;
        rateMax = 0;
        rateUp = 0;
        wait = 0;
        rate = 0;
        moveCount = 0;
        rateBoost = 0;
        waitCount = 0;
    }

    // 中身を指定で複製
    public RndEncRate(RndEncRate dat) {
        rateMin = dat.rateMin;
        exitWait = dat.exitWait;
        rateMax = dat.rateMax;
        rateUp = dat.rateUp;
        wait = dat.wait;
        rate = dat.rate;
        moveCount = dat.moveCount;
        rateBoost = dat.rateBoost;
        waitCount = dat.waitCount;
    }

    // 設定
    public void Set(RndEncRate dat) {
        rateMin = dat.rateMin;
        exitWait = dat.exitWait;
        rateMax = dat.rateMax;
        rateUp = dat.rateUp;
        wait = dat.wait;
        rate = dat.rate;
        moveCount = dat.moveCount;
        rateBoost = dat.rateBoost;
        waitCount = dat.waitCount;
    }

    // ブースター値セット
    public void SetBoost(int val) {
        // Clamps the boost to -100..100; for example, 150 becomes 100 and -120 becomes -100.
        rateBoost = (val <= 100) ? ((val >= -100) ? val : -100) : 100;
    }

    // ブースター値初期化
    public void ClearBoost() {
        rateBoost = 0;
    }

    // エンカウント率UP
    public void RateUp() {
        // Example: rateMin 5, rateUp 3 and moveCount 4 give 17; with rateMax 15 that becomes 15,
        // and a boost of 10 makes 25.
        rate = rateMin + rateUp * moveCount;
        if (rate > rateMax) {
            rate = rateMax;
        }

        rate += rateBoost;
        if (rate > 100) {
            rate = 100;
        } else if (rate < 0) {
            rate = 0;
        }
    }

    // 移動ターン
    public void Turn() {
        // Wait turns are used up first and do not raise the rate.
        if (waitCount > 0) {
            waitCount -- ;
        } else {
            moveCount ++;
            RateUp();
        }
    }

    // 移動ターン(キャンセル)
    public void TurnCansel() {
        // moveCount is not checked against zero; a negative count gives a rate below rateMin, held
        // at 0 by RateUp's clamp.
        moveCount --;
        RateUp();
    }

    // バトル終了
    public void BattleEnd() {
        rate = rateMin;
        moveCount = 0;
        waitCount = wait;
    }

    // 初期化(移動後にイベントに突入する時用)
    public void Init() {
        rate = rateMin;
        moveCount = 0;
        waitCount = exitWait;
    }

    // エンカウント判定
    public bool CheckBattle() {
        // The integer Random.Range excludes its upper bound, so r is 0..99; a total of 25 hits for
        // r 0..24, which is 25 in 100.
        int r = Random.Range(0, 100);

        // 待機カウント中はエンカウントしない
        if (waitCount == 0) {
            // encount is added after RateUp's clamp, so the total can go above 100 (always hits)
            // or below 0 (never hits).
            if (r < rate + ppdata.encount) {
                return true;
            }

        }
        return false;
    }
}
