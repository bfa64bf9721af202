/*
 * Removes the pending actions of characters or enemies that can no longer act from the command
 * lists, then removes them from the initiative list. Callers Add entries, call DeleteList, and
 * call Clear before reuse. Only the cn of the last Add is kept.
 */
using System.Collections.Generic;
using System;

namespace BattleSystem {
    /// <summary>
    /// 削除する優先順位を決定するクラス
    /// </summary>
    public class DelList {
        /// <summary>
        /// Holds the cn from the most recent Add, or -1 after construction or Clear. DeleteList
        /// passes it to every il.Remove call.
        /// </summary>
        public int cino;
        public List<DelListData> dat;

        public DelList() {
            cino = -1;
            dat = new List<DelListData>();
        }

        /// <summary>
        /// 削除リストに追加
        /// </summary>
        public void Add(int cn, int side, int no, int gno) {
            cino = cn;
            dat.Add(new DelListData(side, no, gno));
        }

        public void Clear() {
            cino = -1;
            dat.Clear();
        }

        /// <summary>
        /// 削除リスト内容を比較
        /// </summary>
        public int DLCompareTo(DelListData d1, DelListData d2) {
            if (d1.delSide > d2.delSide) {
                return 1;
            } else if (d1.delSide < d2.delSide) {
                return -1;
            } else if (d1.delNo > d2.delNo) {
                return 1;
            } else if (d1.delNo < d2.delNo) {
                return -1;
            } else if (d1.delGno > d2.delGno) {
                return -1;
            } else if (d1.delGno < d2.delGno) {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 行動不能になったキャラクター・エネミーの実行予定行動を削除
        /// </summary>
        public void DeleteList(InitiativeList il, List<CommandInput> cp, List<CommandInput> cm, List<CommandInput> cr) {
            // DLCompareTo orders entries by side and no ascending, then gno descending. Handling
            // the higher gno first keeps the stored gno values valid: removing gno 1 shifts gno 3
            // down to 2, so removing gno 1 first would leave the stored 3 stale.
            dat.Sort(
                delegate (DelListData a, DelListData b) {
                    return DLCompareTo(a, b);
                }
            );
            // リストの中身を確認
            for (int i = 0; i < dat.Count; i++) {
                // 行動不能になったのがプレイヤーの場合
                if (dat[i].delSide == 0) {
                    int tamNo; // タムTの探索行列番号
                    // 探索開始
                    while ((tamNo = cp.FindIndex(a => a.attackNo == dat[i].delNo)) > -1) {
                        cp[tamNo].attackNo = -1;
                    }
                } else {
                    // 行動不能になったのがエネミーの場合
                    // InitiativeList内のエネミーを検索
                    List<InitiativeListData> ldt = il.dat.FindAll(a => a.no == dat[i].delNo && a.gno == dat[i].delGno);
                    // 該当するエネミーがいた場合
                    if (ldt != null) {
                        for (int j = 0; j < ldt.Count; j++) {
                            cm[ldt[j].cmdIdx].attackNo = -1;
                        }
                        // cm内の以下のcoがいた場合
                        for (int co = dat[i].delGno + 1; co < 5; co++) {
                            int oyaEnemNo; // 親のenemyの探索行数
                                           // cmの中身のindexNo[0]（親のenemy番号）の数を-1する
                            while ((oyaEnemNo = cm.FindIndex(a => a.attackNo == dat[i].delNo && a.indexNo[0] == co)) > -1) {
                                cm[oyaEnemNo].indexNo[0]--;
                            }
                        }
                    }
                }
                il.Remove(cino, dat[i].delSide, dat[i].delNo, dat[i].delGno);
            }
        }
    }
}
