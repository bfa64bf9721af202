/*
 * Keeps a group's monsters and four working lists (battle HP, battle MP, HP checkpoint flags,
 * skill order) aligned index by index. Each accessor first calls CheckData, which creates the
 * working lists when they are missing and pads or trims them to monsterData's count. Reads of an
 * index out of range give 0, null or -1 instead of throwing. RemoveData drops the same index from
 * every list, so the lists stay parallel.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One monster group of a MonsterPartyDataSet: the monster id (-1 = empty group), how many of it
/// the formation holds, and the monsters created for the battle. The battle keeps per-monster
/// working values (battle HP/MP, HP checkpoints, skill order) in lists parallel to monsterData.
/// </summary>
[Serializable]
public class Members
{
    public int id;
    public string name;
    public int count;
    public List<MonsterDataSet> monsterData;

    /// <summary>
    /// These lists are not serialized, so after loading they are null until CheckData builds them
    /// again.
    /// </summary>
    [NonSerialized] private List<int> battleHP;
    [NonSerialized] private List<int> battleMP;
    [NonSerialized] private List<HPPerFlg> hpPer;
    [NonSerialized] private List<int> skillOrder;

    public Members()
    {
        id = -1;
        name = string.Empty;
        count = 0;
        monsterData = new List<MonsterDataSet>();
    }

    // 作業リストを monsterData の数にそろえる
    public void CheckData()
    {
        if (monsterData == null)
        {
            monsterData = new List<MonsterDataSet>();
        }
        if (battleHP == null)
        {
            battleHP = new List<int>();
            battleMP = new List<int>();
            hpPer = new List<HPPerFlg>();
            skillOrder = new List<int>();
        }
        // Padding starts from the monster at the first index with no working entry. With 2 entries
        // and 3 monsters, monster 2's current HP and MP are added.
        while (battleHP.Count < monsterData.Count)
        {
            MonsterDataSet md = monsterData[battleHP.Count];
            battleHP.Add(md.status.hp.now);
            battleMP.Add(md.status.mp.now);
            hpPer.Add(new HPPerFlg());
            skillOrder.Add(0);
        }
        // Trims from the end when monsters were removed from monsterData without RemoveData.
        while (battleHP.Count > monsterData.Count)
        {
            RemoveWork(battleHP.Count - 1);
        }
    }

    public void AddData(MonsterDataSet md)
    {
        CheckData();
        monsterData.Add(md);
        // The second call adds the working entries for the monster just appended.
        CheckData();
    }

    public void RemoveData(int no)
    {
        CheckData();
        if (no > -1 && no < monsterData.Count)
        {
            monsterData.RemoveAt(no);
            RemoveWork(no);
        }
    }

    private void RemoveWork(int no)
    {
        battleHP.RemoveAt(no);
        battleMP.RemoveAt(no);
        hpPer.RemoveAt(no);
        skillOrder.RemoveAt(no);
    }

    public void SetBattleHP(int no)
    {
        CheckData();
        if (no > -1 && no < monsterData.Count)
        {
            // Copies both HP and MP back from the monster's status.
            battleHP[no] = monsterData[no].status.hp.now;
            battleMP[no] = monsterData[no].status.mp.now;
        }
    }

    public int GetBattleHP(int no)
    {
        CheckData();
        return no > -1 && no < monsterData.Count ? battleHP[no] : 0;
    }

    public void SetBattleHPValue(int no, int val)
    {
        CheckData();
        if (no > -1 && no < monsterData.Count)
        {
            battleHP[no] = val;
        }
    }

    public int GetBattleMP(int no)
    {
        CheckData();
        return no > -1 && no < monsterData.Count ? battleMP[no] : 0;
    }

    public void SubBattleMP(int no, int val)
    {
        CheckData();
        if (no > -1 && no < monsterData.Count)
        {
            // MP floors at 0: with 5 MP and a cost of 8 the result is 0.
            battleMP[no] = battleMP[no] - val > 0 ? battleMP[no] - val : 0;
        }
    }

    public HPPerFlg GetHPPerFlg(int no)
    {
        CheckData();
        return no > -1 && no < monsterData.Count ? hpPer[no] : null;
    }

    /// <summary>
    /// The next usable skill of monster no in the order of its skill list (personal AI 7), or -1.
    /// </summary>
    public int GetBattleSkillOrder(int no)
    {
        CheckData();
        if (no < 0 || no >= monsterData.Count)
        {
            return -1;
        }
        List<SkillList2> sk = monsterData[no].activeM.skills;
        for (int n = 0; n < sk.Count; n++)
        {
            // The search starts just after the last skill used and wraps around. With 3 skills and
            // skillOrder 2 it checks 2, 0, 1. Using skill 2 sets skillOrder to 3, which wraps to 0
            // on the next call.
            int idx = (skillOrder[no] + n) % sk.Count;
            if (sk[idx].skillData != null && sk[idx].skillData.CheckUse() && sk[idx].skillData.culcMP() <= battleMP[no])
            {
                skillOrder[no] = idx + 1;
                return sk[idx].skillData.id;
            }
        }
        return -1;
    }
}
