/*
 * Serializable wrapper holding a list of SkillDataSet that starts empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class SkillDataSetList
{

    public List<SkillDataSet> skills;

    public SkillDataSetList()
    {
        skills = new List<SkillDataSet>();
    }
}
