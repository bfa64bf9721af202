/*
 * Holds one candidate list of monster party ids with an on/off switch, and draws one encounter
 * from it. GetRndEnc keeps only the listed ids that exist in the supplied party table and match
 * the current day or night condition, then picks one by weighted random choice.
 */
using System.Collections.Generic;
using UnityEngine;


// ランダムエンカウントリスト
[System.Serializable]
public class RndEncList {
    public bool rndEncFlg;              // このリストにエンカウントフラグが存在しているか
    public List<int> listId;            // モンスターパーティの番号が入る

    // ユーザーデータ
    userDataSet userdata {
        get { return gameDatas.Instance.userData; }
    }

    // ゲームデータ
    GameDataSet gd {
        get { return gameDatas.Instance.userData.GameData; }
    }

    public RndEncList() {
        rndEncFlg = true;
        listId = new List<int>();
    }

    public RndEncList( RndEncList dat ) {
        rndEncFlg = dat.rndEncFlg;
        // A null source list becomes an empty list, so GetRndEnc never iterates null.
        listId = (dat.listId != null) ? CloneObj.CloneObject(dat.listId) : new List<int>();
    }

    // 設定
    public void Set(RndEncList dat) {
        rndEncFlg = dat.rndEncFlg;
        listId = (dat.listId != null) ? CloneObj.CloneObject(dat.listId) : new List<int>();
    }

    // ランダムエンカウント番号を取得
    public int GetRndEnc(List<MonsterPartyDataSet> mp) {
        // -1 is returned when the list is switched off or no party qualifies.
        int ret = -1;
        NTRandomSelect rs = new NTRandomSelect();

        // ランダムエンカウント可能
        if (CheckEncount()) {
            int n;

            // このリストにあるリストIDからエンカウント値を抽出
            foreach (int dat in listId) {
                n = dat;
                MonsterPartyDataSet mpWk;
                // Ids with no matching party in mp are skipped.
                if ((mpWk = mp.Find(a => a.id == n)) != null) {
                    // 曜日条件
                    if (mpWk.timeCond == 0 || ( (mpWk.timeCond == 1 && gd.turn.GetDay()) || (mpWk.timeCond == 2 && !gd.turn.GetDay())) ) {
                        // encounterRate is the weight for this id in the random pick.
                        rs.Add( mpWk.id, mpWk.encounterRate );
                    }
                }
            }

            // 一つのみ抽出で決定
            if (rs.dat.Count > 0) {
                // Gets is only called when there is at least one candidate.
                ret = rs.Gets();
            }
        }


        // 敵出現パーティIDを戻します
        return ret;
    }

    // ランダムエンカウント状態を返す
    public bool CheckEncount() {
        return (rndEncFlg) ? true : false;
    }

    // エンカウント許可
    public void OnEncount() {
        rndEncFlg = true;
    }

    // エンカウント不許可
    public void OffEncount() {
        rndEncFlg = false;
    }
}
