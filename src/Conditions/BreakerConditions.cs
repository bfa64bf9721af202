/*
 * Picks the material list for breaking the item in shop2Control.testItem and validates the
 * request. The constructor caches the user's items and loads every BreakerDataSet; GetConditions
 * turns how far the item's prefix exceeds its rank into a tier, maps the tier to a window of
 * entries, and FindCount copies that window out of the breaker array of the data set matched by
 * testItem.breaker. ErrorCheck checks gold only, and GetSource checks a flat list of item index
 * and amount pairs.
 */
using UnityEngine;
using System.Collections.Generic;
using CoreSystem;

namespace Conditions
{
    class BreakerConditions
    {
        private gameDatas gd;
    
        private List<ItemDataSet> qd;

        private List<BreakerDataSet> bd;

        public BreakerConditions(gameDatas i)
        {
            gd = i;
            qd = gd.userData.userItem;
            bd = gameDatas.loadDataSetDynamic<BreakerDataSet>();
        }

        /// <summary>
        /// Returns breaker[shift] through breaker[shift+length-1]; the matched set's array needs at
        /// least shift+length entries, which for tier 17 is 8.
        /// </summary>
        public List<Breaker> FindCount(int id, int shift, int length)
        {
            var it = bd.Find(a => a.index == shop2Control.testItem.breaker);
            var ar = new List<Breaker>();
            for (int i = shift; i < (shift+length); i++)
            {
                ar.Add(it.breaker[i]);
            }
            return ar;
        }

        public List<Breaker> GetConditions(int id,ItemDataSet ti)
        {
            int sft = 0;
            int len = 2;
            int pre = -1;
            // Surplus of prefix over rank, floored at 0; the chain below takes the first threshold
            // it fits under, e.g. prefix 12, rank 5 gives 7, which first fits under 8, so tier 5
            // and window sft 1, len 2.
            int ppf = ti.prefix - ti.rank;
            if (ppf < 0) { ppf = 0;  }
            if (pre == -1 && (ppf <= 0)) { pre = 0; }
            if (pre == -1 && (ppf <= 1)) { pre = 1; }
            if (pre == -1 && (ppf <= 2)) { pre = 2; }
            if (pre == -1 && (ppf <= 4)) { pre = 3; }
            if (pre == -1 && (ppf <= 6)) { pre = 4; }
            if (pre == -1 && (ppf <= 8)) { pre = 5; }
            if (pre == -1 && (ppf <= 10)) { pre = 6; }
            if (pre == -1 && (ppf <= 13)) { pre = 7; }
            if (pre == -1 && (ppf <= 16)) { pre = 8; }
            if (pre == -1 && (ppf <= 19)) { pre = 9; }
            if (pre == -1 && (ppf <= 22)) { pre = 10; }
            if (pre == -1 && (ppf <= 25)) { pre = 11; }
            if (pre == -1 && (ppf <= 28)) { pre = 12; }
            if (pre == -1 && (ppf <= 31)) { pre = 13; }
            if (pre == -1 && (ppf <= 35)) { pre = 14; }
            if (pre == -1 && (ppf <= 40)) { pre = 15; }
            if (pre == -1 && (ppf <= 50)) { pre = 16; }

            // Only a surplus above 10000 leaves pre at -1, which no case matches, so the defaults
            // sft 0, len 2 are used.
            if (pre == -1 && (ppf <= 10000)) { pre = 17; }

            switch (pre)
            {
                case 0: sft = 0; len = 1; break;
                case 1: sft = 1; len = 1; break;
                case 2: sft = 0; len = 2; break;
                case 3: sft = 2; len = 1; break;
                case 4: sft = 1; len = 2; break;
                case 5: sft = 1; len = 2; break;
                case 6: sft = 2; len = 2; break;
                case 7: sft = 4; len = 1; break;
                case 8: sft = 3; len = 2; break;
                case 9: sft = 3; len = 2; break;
                case 10: sft = 4; len = 2; break;
                case 11: sft = 4; len = 2; break;
                case 12: sft = 4; len = 2; break;
                case 13: sft = 5; len = 2; break;
                case 14: sft = 5; len = 2; break;
                case 15: sft = 5; len = 2; break;
                case 16: sft = 5; len = 2; break;
                case 17: sft = 6; len = 2; break;
            }
            return FindCount(id,sft,len);
        }

        public bool GetSource(int[] so)
        {
            List<ItemDataSet> qt = gameDatas.Instance.userData.userItem;
            // so holds pairs: even positions are item indexes, odd positions the required amounts
            // compared with count[1]; any missing item or shortfall fails.
            for (int i = 0; i < so.Length; i += 2)
            {
                ItemDataSet it = qt.Find(a => a.index == so[i]);
                if (it == null) { return false; }
                if (it.count[1] < so[i + 1]) { return false; }
            }
            return true;
        }

        public string ErrorCheck(object obj)
        {
            BreakItemControl bic = (BreakItemControl)obj;
            if (gameDatas.Instance.userData.GameData.gold < bic.priceTotalCount)
            {
                return "Insufficient money.";
            }
            return string.Empty;
        }

        public int GetCost(ItemDataSet it)
        {
            return (it.rank * it.rank * 5)+(it.prefix*10*it.rank);
        }

    }
}
