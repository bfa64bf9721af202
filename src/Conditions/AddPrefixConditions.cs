/*
 * Validates a prefix-adding request against the player's gold, the test item's enchant limit and
 * material stock, and prices it from rank and prefix. ErrorCheck casts its argument to
 * AddPrefixControl and returns the first failing message, or an empty string when all checks pass.
 */
using UnityEngine;
using System.Collections.Generic;
using CoreSystem;

namespace Conditions
{
    class AddPrefixConditions
    {
        private gameDatas gd;

        private List<ItemDataSet> qd;
    
        public AddPrefixConditions(gameDatas i)
        {
            gd = i;
        }

        /// <summary>
        /// Fails when no owned item has index so or when that item's count[1] is below co.
        /// </summary>
        public bool GetSource(int so,int co)
        {
            ItemDataSet it = gameDatas.Instance.userData.userItem.Find(a => a.index == so);
            if (it == null) { return false; }
            if (it.count[1] < co) { return false; }
            return true;
        }

        public string ErrorCheck(object obj)
        {
            AddPrefixControl apc = (AddPrefixControl)obj;
            if (gameDatas.Instance.userData.GameData.gold < apc.priceTotalCount)
            {
                return "Insufficient money.";
            }
            if (shop2Control.testItem.enchantLimit < apc.AddCount.addCount)
            {
                return "Insufficient Upgrade Points.";
            }
            if (!GetSource(apc.costItem.index,apc.AddCount.addCount))
            {
                return "Insufficient materials.";
            }
            return string.Empty;
        }

        public int GetCost(ItemDataSet it)
        {
            // Rank 3, prefix 2: 3*3*5 + 2*10*3 = 45 + 60 = 105.
            return (it.rank * it.rank * 5) + (it.prefix * 10 * it.rank);
        }

    }
}
