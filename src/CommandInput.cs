/*
 * Holds one command: attacker and target numbers, their two indexes, a category that selects a
 * skill or an item, a pattern and an extra id. Set fills every field, Cancel returns them to the
 * constructor defaults, and Change rewrites only the target side. The lookups read the shared
 * skill and item lists from gameDatas.Instance.userData on each call, so results follow whatever
 * that data holds at the time of the call.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CommandInput {
    public int attackNo;
    public int targetNo;
    /// <summary>
    /// Always two slots: [0] is the attacker index and [1] is the target index. Set, Cancel and
    /// Change write by position and rely on both slots being present.
    /// </summary>
    public List<int> indexNo;
    public CommandCategory category;

    //[0]下方向へ
    //[1]上方向へ
    //[10]全体攻撃
    public int pattern;
    public int addId;
    private List<SkillDataSet> sdat { get { return gameDatas.Instance.userData.SkillData; } }
    private List<ItemDataSet> idat { get { return gameDatas.Instance.userData.userItem; } }

    public CommandInput()
    {
        attackNo = -1;
        targetNo = -1;
        indexNo = new List<int>() { -1, -1 };
        category = new CommandCategory();
        pattern = 0;
        addId = -1;
    }

    public CommandInput(CommandInput dat)
    {
        attackNo = dat.attackNo;
        targetNo = dat.targetNo;
        indexNo = CloneObj.CloneObject(dat.indexNo);
        category = new CommandCategory(dat.category);
        pattern = dat.pattern;
        addId = dat.addId;
    } 

    /// <summary>
    /// This overload has no aid argument and resets addId to -1.
    /// </summary>
    public void Set(int att, int tar, int attidx, int taridx, int typ, int sid, int ptn)
    {
        attackNo = att;
        targetNo = tar;
        indexNo[0] = attidx;
        indexNo[1] = taridx;
        category.Set(typ, sid);
        pattern = ptn;
        addId = -1;
    }

    public void Set(int att, int tar, int attidx, int taridx, int typ, int sid, int ptn, int aid)
    {
        attackNo = att;
        targetNo = tar;
        indexNo[0] = attidx;
        indexNo[1] = taridx;
        category.Set(typ, sid);
        pattern = ptn;
        addId = aid;
    }

    public void SetAddID(int aid)
    {
        addId = aid;
    }

    public void Cancel()
    {
        attackNo = -1;
        targetNo = -1;
        indexNo[0] = -1;
        indexNo[1] = -1;
        category.Set(0, -1);
        pattern = 0;
        addId = -1;
    }

    //攻撃指定のみ変更（設定可能な攻撃方向の選別）
    public void Change(int tar, int taridx, int ptn)
    {
        targetNo = tar;
        indexNo[1] = taridx;
        //0と1の指定が可能ならの話
        pattern = ptn;
    }

    //効果を与える側の取得
    //
    //[0]下方向へ
    //[1]上方向へ
    //[10]全体攻撃
    public int GetAttack()
    {
        // Pattern 0 or 10 gives 0 and any other value gives 1; for example, pattern 1 gives 1.
        return (pattern == 0 || pattern == 10) ? 0 : 1;
    }

    //効果を受ける側の取得
    //
    //[0]下方向へ
    //[1]上方向へ
    //[10]全体攻撃
    public int GetTarget()
    {
        // Pattern 1 or 10 gives 0, otherwise 1. Pattern 10 makes both sides 0, while pattern 0
        // gives attack 0 and target 1.
        return (pattern == 1 || pattern == 10) ? 0 : 1;
    }

    public SkillDataSet GetSkill()
    {
        SkillDataSet dat = null;
        // Type 0 looks up the skill by category.id. Any other type uses the item's article.effect
        // as the skill id, and the result is null when no item or no skill matches.
        if (category.type == 0)
        {
            dat = sdat.Find(a => a.id == category.id);
        } else
        {
            ItemDataSet it;
            if ((it = GetItem()) != null)
            {
                dat = sdat.Find(a => a.id == it.article.effect);
            }
        }
        return dat;
    }

    //データ取得だけ
    public ItemDataSet GetItem()
    {
        ItemDataSet dat = null;
        if (category.type == 1)
        {
            // Items are matched on their index field rather than an id, and only for type 1; every
            // other type returns null.
            dat = idat.Find(a => a.index == category.id);
        }
        return dat;
    }

    public string GetSkillOther()
    {
        SkillDataSet sk = GetSkill();

        if (sk != null)
        {
            //効果の指定
            SkillEffect check;
            // Returns the id of the first effect whose first two characters are OT, or an empty
            // string when there is no skill or no such effect.
            if ((check = sk.effect.Find(a => a.id.Substring(0,2) == "OT")) != null)
            {
                return check.id;
            }
        }
        return string.Empty;
    }
}
