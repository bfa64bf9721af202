/*
 * Validates a socket-opening request from an opneSocketsControl against gold, the test item's
 * enchant limit and material stock, returning the first failing message or an empty string, and
 * prices it at 200 gold per rank.
 */
using UnityEngine;
using CoreSystem;

namespace Conditions
{
    class AddSocketConditions
    {
        private gameDatas gd;

        public AddSocketConditions(gameDatas i)
        {
            gd = i;
        }

        public bool GetSource(int so, int co)
        {
            ItemDataSet it = gameDatas.Instance.userData.userItem.Find(a => a.index == so);
            if (it == null) { return false; }
            if (it.count[1] < co) { return false; }
            return true;
        }

        public string ErrorCheck(object obj)
        {
            opneSocketsControl apc = (opneSocketsControl)obj;
            if (gameDatas.Instance.userData.GameData.gold < apc.priceTotalCount)
            {
                return "Insufficient money.";
            }
            // Upgrade points are compared with addCost here, while the material check below uses
            // AddCount.addCount.
            if (shop2Control.testItem.enchantLimit < apc.addCost)
            {
                return "Insufficient Upgrade Points.";
            }
            if (!GetSource(apc.costItem.index, apc.AddCount.addCount))
            {
                return "Insufficient materials.";
            }
            return string.Empty;
        }

        public int GetCost(ItemDataSet it)
        {
            // Rank 4 costs 800.
            return it.rank * 200;
        }

    }
}
