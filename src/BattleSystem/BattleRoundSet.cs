/*
 * Serializable data holder of five integer fields for one battle round entry.
 */
using UnityEngine;

namespace BattleSystem
{
    [System.Serializable]
    public class BattleRoundSet
    {
        public int aid;
        public int tid;
        public int scope;
        public int attackAtr;
        public int attSkillId;
    }
}
