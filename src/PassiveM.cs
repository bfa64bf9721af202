/*
 * Serializable holder for a list of SkillList3 entries. The copy constructor and Set replace the
 * list with the result of CloneObj.CloneObject.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PassiveM
{
    //スキルリスト
    public List<SkillList3> skills;

    public PassiveM()
    {
        skills = new List<SkillList3>(); ;
    }

    public PassiveM(PassiveM dat)
    {
        skills = CloneObj.CloneObject(dat.skills);
    }

    public void Set(PassiveM dat)
    {
        skills = CloneObj.CloneObject(dat.skills);
    }

    //全てのスキルをリストテーブルにコピー
    public void SetSkillAll()
    {
        // Calls SetSkill on each entry in list order.
        for (int i = 0; i < skills.Count; i++)
        {
            skills[i].SetSkill();
        }
    }

}
