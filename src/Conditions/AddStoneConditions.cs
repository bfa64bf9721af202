/*
 * Checks only that the player's gold covers an AddStoneControl's total price, returning a message
 * or an empty string, and prices the action at 100 times rank squared.
 */
using UnityEngine;
using System.Collections.Generic;
using CoreSystem;

namespace Conditions
{
    class AddStoneConditions
    {
        private gameDatas gd;

        private List<ItemDataSet> qd;

        public AddStoneConditions(gameDatas i)
        {
            gd = i;
        }

        public string ErrorCheck(object obj)
        {
            AddStoneControl apc = (AddStoneControl)obj;
            if (gameDatas.Instance.userData.GameData.gold < apc.priceTotalCount)
            {
                return "Insufficient money.";
            }
            return string.Empty;
        }

        public int GetCost(ItemDataSet it)
        {
            // Rank 3 costs 9*100 = 900.
            return (it.rank * it.rank) * 100;
        }

    }
}
