/*
 * Holds the battle's action order as a list of InitiativeListData entries and rearranges it for
 * special cases. Entries with side 0 are party characters identified by no, while enemy entries
 * use no together with the group index gno. SetBU021, Replace003004 and AssaultSort reorder the
 * entries in place. Remove marks fallen actors with no = -1 but keeps their entries, and the Add,
 * Insert and Clear methods edit the list directly. Party data is read fresh through ppdata on each
 * use.
 */
using UnityEngine;
using System.Collections.Generic;
using CoreSystem;

namespace BattleSystem
{
    [System.Serializable]
    public class InitiativeList
    {
        public List<InitiativeListData> dat = null;
        private PlayerPartyDataSet ppdata {
            get {
                return gameDatas.Instance.userData.PlayerPartyData;
            }
        }

        //リターン後の初期化。
        public InitiativeList()
        {
            dat = new List<InitiativeListData>();
        }

        //BU-021（聖女の癒し）の行動順を変更する
        public void SetBU021(int idx1, int idx2)
        {
            // Only a later entry is moved forward. Because idx2 > idx1, removing idx2 leaves idx1
            // on the same entry. With [A,B,C,D], idx1 0 and idx2 2, a copy of C gets A's val minus
            // 1 and the list becomes [A,C,B,D].
            if (idx1 > -1 && idx2 > -1 && idx1 < idx2)
            {
                InitiativeListData bu021id = (InitiativeListData)CloneObj.CloneObject(dat[idx2]);
                dat.RemoveAt(idx2);
                bu021id.val = dat[idx1].val - 1f;
                dat.Insert(idx1 + 1, bu021id);
            }
        }

        //003と004の行動順を変更する
        public void Replace003004(List<CommandInput> pci)
        {
            // switchSort 1 on any party entry collapses the party to its lowest-numbered
            // character, then inserts the commands after that character's command, in command
            // order, right after its entry. switchSort 2 mirrors this: it keeps the
            // highest-numbered character and adds the earlier commands in reverse.
            if (dat.FindIndex(_din => { return _din.side == 0 && _din.switchSort == 1; }) > -1)
            {
                // sttno starts at 6, just past the 0 to 5 range, and ends as the smallest party no
                // found.
                int fri = -1, sttno = 6;
                for (int i = 0; i < dat.Count; i++) { if (dat[i].side == 0 && dat[i].no >= 0 && dat[i].no < 6 && dat[i].no < sttno) { sttno = dat[i].no; } }
                // Every party entry except sttno's is dropped, so fri finds that character's entry
                // as the anchor for the chain.
                dat.RemoveAll(_din => { return _din.side == 0 && _din.no != sttno; });
                fri = dat.FindIndex(_din => { return _din.side == 0; });
                for (int i = pci.FindIndex(_pci => { return _pci.attackNo == sttno; }) + 1; i < pci.Count; i++)
                {
                    CharaDataSet ppd = ppdata.GetChara(pci[i].attackNo);
                    if (ppd != null && !(ppd.Death))
                    {
                        // Each new entry goes right after the previous insert, and dead or missing
                        // characters are skipped. The command position i is stored in cmdIdx.
                        dat.Insert(++fri, new InitiativeListData(0, pci[i].attackNo, -1, -1f, i, 0));
                    }
                }
            }
            else if (dat.FindIndex(_din => { return _din.side == 0 && _din.switchSort == 2; }) > -1)
            {
                int fri = -1, sttno = -1;
                for (int i = 0; i < dat.Count; i++) { if (dat[i].side == 0 && dat[i].no >= 0 && dat[i].no < 6 && dat[i].no > sttno) { sttno = dat[i].no; } }
                dat.RemoveAll(_din => { return _din.side == 0 && _din.no != sttno; });
                fri = dat.FindIndex(_din => { return _din.side == 0; });
                // Walks backward from the command before sttno's. With commands for 0, 1, 2 and
                // sttno 2, the order from the anchor becomes 2, 1, 0.
                for (int i = pci.FindIndex(_pci => { return _pci.attackNo == sttno; }) - 1; i >= 0; i--)
                {
                    CharaDataSet ppd = ppdata.GetChara(pci[i].attackNo);
                    if (ppd != null && !(ppd.Death))
                    {
                        dat.Insert(++fri, new InitiativeListData(0, pci[i].attackNo, -1, -1f, i, 0));
                    }
                }
            }
        }

        //指定の位置に要素を入れる
        public void Insert(int insIdx, InitiativeListData insDat, int insCmdIdx)
        {
            insDat.cmdIdx = insCmdIdx;
            dat.Insert(insIdx, insDat);
        }

        //アサルトのソート前と後
        public AssaultChainData AssaultSort(AssaultChainData ac)
        {
            List<InitiativeListData> kindop = new List<InitiativeListData>();
            AssaultChainData cloneAc = new AssaultChainData(ac);
            int ins0 = -1;

            // The clone's member list is rebuilt in initiative order rather than copied from ac.
            cloneAc.member = new List<int>();

            if (ac.flg == true)
            {
                for (int i = 0; i < dat.Count; i++)
                {
                    // Party entries named in ac.member are pulled out. The i-- after RemoveAt
                    // keeps the scan on the element that slid into place.
                    if (dat[i].side == 0 && ac.member.FindIndex(_acme => { return _acme == dat[i].no; }) > -1)
                    {
                        kindop.Add(new InitiativeListData(dat[i]));
                        cloneAc.member.Add(dat[i].no);
                        // ins0 keeps the index of the first match; later removals lie after it, so
                        // it stays valid.
                        ins0 = ins0 != -1 ? ins0 : i;
                        dat.RemoveAt(i--);
                    }
                }
                if (kindop.Count > 0)
                {
                    // The matches go back as one block at ins0, so [E1,P0,E2,P1] with members 0
                    // and 1 becomes [E1,P0,P1,E2]. With no match, the chain is ended on the clone.
                    dat.InsertRange(ins0, kindop);
                    cloneAc.flg = ac.flg;
                }
                else { cloneAc.End(); }
            }
            return cloneAc;
        }

        //すぽっと追加
        public void Add()
        {
            dat.Add(new InitiativeListData());
        }
        public void Add(int wkside, int wkno, int wkgno, float wkval, int wkcmdIdx, int wkswSort)
        {
            dat.Add(new InitiativeListData(wkside, wkno, wkgno, wkval, wkcmdIdx, wkswSort));
        }

        //死んだやつは消とけ消とけ
        public void Remove(int cino, int wkside, int wkno, int wkgno)
        {
            //味方だったらー
            if (wkside == 0)
            {
                // Party entries are marked rather than removed. Find returns one match at a time,
                // and the loop repeats until no entry with that no remains.
                while (dat.Find(_dkill => { return _dkill.side == 0 && _dkill.no == wkno; })!=null)
                {
                    dat.Find(_dkill => { return _dkill.side == 0 && _dkill.no == wkno; }).no = -1;
                }
                return;
            }
            //敵だったらー
            if (dat.Find(_dkill => { return _dkill.side == 1 && _dkill.no == wkno && _dkill.gno == wkgno; }) != null)
            {
                dat.Find(_dkill => { return _dkill.side == 1 && _dkill.no == wkno && _dkill.gno == wkgno; }).no = -1;
            }
            // Group members behind the removed one move down a slot, so removing gno 1 turns gno
            // 2, 3 and 4 into 1, 2 and 3. Ascending i prevents double shifts, because an entry
            // lowered to i-1 is not matched again.
            for (int i = wkgno + 1; i < 5; i++)
            {
                List<InitiativeListData> dats = dat.FindAll(_dlist => { return _dlist.no == wkno && _dlist.gno == i; });
                if (dats != null)
                {
                    for (int j = 0; j < dats.Count; j++)
                    {
                        dats[j].gno = i - 1;
                    }
                }
            }
        }

        //クリアァ。
        public void Clear()
        {
            dat.Clear();
        }
    }

    [System.Serializable]
    public class InitiativeListData
    {
        //味方or敵
        public int side;
        //キャラ番号
        public int no;
        //敵グループの中のキャラ番号
        public int gno;
        //計算した値
        public float val;
        //使用者の使用コマンドの番号
        public int cmdIdx;
        //アクションの特殊なソート
        public int switchSort;

        //null初期化
        public InitiativeListData()
        {
            // -1 marks an unset side, number, group and command, and switchSort 0 triggers no
            // special reordering.
            this.side = -1;
            this.no = -1;
            this.gno = -1;
            this.val = 0f;
            this.cmdIdx = -1;
            this.switchSort = 0;
        }

        public InitiativeListData(InitiativeListData dat)
        {
            this.side = dat.side;
            this.no = dat.no;
            this.gno = dat.gno;
            this.val = dat.val;
            this.cmdIdx = dat.cmdIdx;
            this.switchSort = dat.switchSort;
        }

        public InitiativeListData(int wkside, int wkno, int wkgno, float wkval, int wkcmdIdx, int wkswSort)
        {
            this.side = wkside;
            this.no = wkno;
            this.gno = wkgno;
            this.val = wkval;
            this.cmdIdx = wkcmdIdx;
            this.switchSort = wkswSort;
        }

        /// <summary>
        /// Copies values into this existing instance, so anything holding it sees the change; the
        /// copy constructor makes a new object instead.
        /// </summary>
        public void Set(InitiativeListData dat)
        {
            this.side = dat.side;
            this.no = dat.no;
            this.gno = dat.gno;
            this.val = dat.val;
            this.cmdIdx = dat.cmdIdx;
            this.switchSort = dat.switchSort;
        }

        public void Set(int wkside, int wkno, int wkgno, float wkval, int wkcmdIdx, int wkswSort)
        {
            this.side = wkside;
            this.no = wkno;
            this.gno = wkgno;
            this.val = wkval;
            this.cmdIdx = wkcmdIdx;
            this.switchSort = wkswSort;
        }
    }
}
