/*
 * Holds the state of one action event in a serializable header and member pair, and decides
 * whether the event may play. An event starts from fixed defaults, or copies another event through
 * the copy constructor or Set. Callers then ask CheckEvent whether it may run, raise the play
 * count with CountUp, and mark the current run finished or restarted through ActEnd and ActStart,
 * which only flip endFlg.
 */
using UnityEngine;

[System.Serializable]
public class NTActEvent
{
    public NTActHeader head;
    public NTActEventMember data;

    /// <summary>
    /// The defaults make an event that is active, not ended and allowed to play once, since playMax
    /// is 1 and playCount is 0, so CheckEvent returns true until the first CountUp.
    /// </summary>
    public NTActEvent()
    {
        this.head = new NTActHeader();

        this.data = new NTActEventMember();

        this.head.actionIndex = -1;
        this.head.actionOffset = -1;
        this.head.actionType = 4;
        this.data.playerAnimFlg = false;
        this.data.actionPosition = new NTPosition(0, 0);
        this.data.actionActive = true;
        this.data.eventFileName = string.Empty;
        this.data.idName = string.Empty;
        this.data.keyFlg = true;
        this.data.actionDir = 15;     // 全方向
        this.data.playMax = 1;        // 再生回数
        this.data.playCount = 0;      // 現在再生回数
        this.data.eventType = 1;      // １：表示orジャンプ　２：待機座標移動 ５) フォールベルト移動
        this.data.endFlg = false;     // 現在のARTが終了しているか
        this.data.initType = 1;       // 初期化タイプ
    }

    /// <summary>
    /// Builds a new head and data, then copies field by field, so the copy does not share those two
    /// objects with ev; only the fields listed here are taken over.
    /// </summary>
    public NTActEvent(NTActEvent ev)
    {
        this.head = new NTActHeader();

        this.data = new NTActEventMember();

        this.head.actionIndex = ev.head.actionIndex;
        this.head.actionOffset = ev.head.actionOffset;
        this.head.actionType = ev.head.actionType;
        this.data.playerAnimFlg = ev.data.playerAnimFlg;
        this.data.actionPosition = ev.data.actionPosition;
        this.data.actionActive = ev.data.actionActive;
        this.data.eventFileName = ev.data.eventFileName;
        this.data.idName = ev.data.idName;
        this.data.keyFlg = ev.data.keyFlg;
        this.data.actionDir = ev.data.actionDir;
        this.data.playMax = ev.data.playMax;
        this.data.playCount = ev.data.playCount;
        this.data.eventType = ev.data.eventType;
        this.data.endFlg = ev.data.endFlg;
        this.data.initType = ev.data.initType;
    }

    /// <summary>
    /// Overwrites this event's existing head and data in place rather than replacing them; ev and
    /// both of its parts must be non-null.
    /// </summary>
    public void Set(NTActEvent ev)
    {
        this.head.actionIndex = ev.head.actionIndex;
        this.head.actionOffset = ev.head.actionOffset;
        this.head.actionType = ev.head.actionType;
        this.data.playerAnimFlg = ev.data.playerAnimFlg;
        this.data.actionPosition = ev.data.actionPosition;
        this.data.actionActive = ev.data.actionActive;
        this.data.eventFileName = ev.data.eventFileName;
        this.data.idName = ev.data.idName;
        this.data.keyFlg = ev.data.keyFlg;
        this.data.actionDir = ev.data.actionDir;
        this.data.playMax = ev.data.playMax;
        this.data.playCount = ev.data.playCount;
        this.data.eventType = ev.data.eventType;
        this.data.endFlg = ev.data.endFlg;
        this.data.initType = ev.data.initType;
    }

    /// <summary>
    /// Returns true only when the event is not ended, is active, and either has no play limit
    /// (playMax -1) or still has plays left; with playMax 2, playCount 0 and 1 pass, while 2 fails.
    /// </summary>
    public bool CheckEvent()
    {
        bool ActFlg = false;
        if ((this.data.endFlg == false) && (this.data.actionActive))
        {
            // 再生回数が-1（無制限）か再生回数を超えていない場合はＯＫ
            if ((this.data.playMax == -1) || (this.data.playCount < this.data.playMax))
            {
                ActFlg = true;
            }
        }
        return ActFlg;
    }

    public int CountUp()
    {
        // Pre-increment, so the returned value is the new count; nothing here stops it at playMax,
        // so the limit is applied only through CheckEvent.
        int count = ++this.data.playCount;

        return count;
    }

    public void ActStart()
    {
        // Clears only endFlg; playCount is not reset, so a used-up event stays blocked in
        // CheckEvent.
        this.data.endFlg = false;
    }

    public void ActEnd()
    {
        this.data.endFlg = true;
    }

    public bool EndFlg()
    {
        return this.data.endFlg;
    }
}

/// <summary>
/// Public fields with the Serializable attribute, so Unity can store and edit them as plain data.
/// </summary>
[System.Serializable]
public class NTActEventMember
{
    public int actionIndex;                          // アニメーションパターン指定用
    public int actionOffset;                         // アニメーションオフセット指定用
    public int actionType;                           // イベントのアニメーションタイプ
    public bool playerAnimFlg;                       // プレイヤーアニメーション発生時にアニメーションを発生させるか
    public NTPosition actionPosition;                // アクションの発生座標
    public bool actionActive;                        // アクションのＯＮＯＦＦネームを記憶
    public string eventFileName;                     // コリジョンファイル名
    public string idName;                            // 検索IDネーム
    public bool keyFlg;                              // 上下ボタンを押さえているか
    public int actionDir;                            // 発動方向
    public int playMax;                              // 再生時の表示回数
    public int playCount;                            // 何回動作したかを記憶しているメンバ
    public int eventType;                            // イベント実行タイプ
    public bool endFlg;                              // 現在のイベント実行が終了したか
    public int initType;                             // 初期化タイプ

    public NTActEventMember() { }
}

/// <summary>
/// Carries the animation selection fields that NTActEvent reads and copies.
/// </summary>
[System.Serializable]
public class NTActHeader
{
    public int actionIndex;                          // アニメーションパターン指定用
    public int actionOffset;                         // アニメーションオフセット指定用
    public int actionType;                           // イベントのアニメーションタイプ

    public NTActHeader() { }
}
