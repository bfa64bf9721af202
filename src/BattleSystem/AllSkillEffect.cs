/*
 * Holds four lists of applied skill-effect data; the constructor creates all four empty and Clear
 * empties them together.
 */
using System;
using System.Collections.Generic;

namespace BattleSystem {

    /// <summary>
    /// 対象全員分の付与済みスキル効果、
    /// </summary>
    [Serializable]
    public class AllSkillEffect {
        public List<SkillEffect> skiEff;
        public List<int> turn;
        public List<string> resist;
        public List<int> delLevel;
        public AllSkillEffect () {
            skiEff = new List<SkillEffect> ();
            turn = new List<int> ();
            resist = new List<string> ();
            delLevel = new List<int> ();
        }

        /// <summary>
        /// Clears the existing list instances instead of replacing them, so any other code holding
        /// these lists sees them emptied.
        /// </summary>
        public void Clear () {
            this.skiEff.Clear ();
            turn.Clear ();
            resist.Clear ();
            delLevel.Clear ();
        }
    }

}
