/*
 * Serializable per-floor encounter record: an enable flag that starts true and an integer list
 * that starts empty.
 */
using System.Collections.Generic;


// ランダムエンカウント
// 階層です
// 値は常にコロコロ変わるやつです
[System.Serializable]
public class RndEncData {
    public bool rndEncountFlg;      // ランダムエンカウント許可フラグ
    public List<int> no;            // ランダム番号

    public RndEncData() {
        rndEncountFlg = true;
        no = new List<int>();
    }
}
