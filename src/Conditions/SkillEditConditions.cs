using System.Collections.Generic;
using CoreSystem;

namespace Conditions
{
    /// <summary>
    /// Skill tree of a character and the checks for raising a skill's level.
    /// </summary>
    internal class SkillEditConditions
    {
        private gameDatas gd;

        /// <summary>
        /// A 7 by 9 tree: matrix holds a skill id per cell, -1 for an empty cell; file is the
        /// background image under skilltree/.
        /// </summary>
        public class SkillMaps
        {
            public int[] matrix;
            public string file;
        }

        public SkillEditConditions(gameDatas i)
        {
            gd = i;
        }

        /// <summary>
        /// The character's own skills (characters == id) fill the cells in SkillData order.
        /// </summary>
        public SkillMaps GetSkillMaps(int id)
        {
            SkillMaps ss = new SkillMaps();
            ss.matrix = new int[63];
            ss.file = string.Format("skilltree{0:00}", id);
            for (int i = 0; i < 63; i++)
            {
                ss.matrix[i] = -1;
            }
            int n = 0;
            foreach (SkillDataSet sd in gd.userData.SkillData)
            {
                if (sd.characters == id && n < 63)
                {
                    ss.matrix[n++] = sd.id;
                }
            }
            return ss;
        }

        /// <summary>
        /// A skill shows on the tree once every hidden prerequisite (level -1) has been learned,
        /// i.e. has a level above 0.
        /// </summary>
        public bool GetConditions(int id)
        {
            List<SkillDataSet> skl = gd.userData.SkillData;
            SkillDataSet sk = skl.Find(a => a.id == id);
            if (sk == null)
            {
                return false;
            }
            foreach (Premise pr in sk.premise)
            {
                if (pr.level == -1)
                {
                    SkillDataSet d = skl.Find(a => a.id == pr.id);
                    if (d == null || d.level <= 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Empty when the pending level-up may be applied: enough skill points, every shown
        /// prerequisite at its level and the character at the skill's level (penLevel).
        /// </summary>
        public string ErrorCheck(SkillEditControl sc)
        {
            CharaDataSet ch = gd.userData.CharaData[sc.selectId];
            SkillDataSet sk = sc.selectSkill;
            if (ch.skillPoint < sc.costLevel)
            {
                return "Insufficient skill points.";
            }
            foreach (Premise pr in sk.premise)
            {
                if (pr.level != -1)
                {
                    SkillDataSet d = gd.userData.SkillData.Find(a => a.id == pr.id);
                    if (d != null && d.level < pr.level)
                    {
                        return "Prerequisite skill level too low.";
                    }
                }
            }
            if (sk.penLevel > 0 && sk.penLevel > ch.level)
            {
                return "Character level too low.";
            }
            return string.Empty;
        }
    }
}
