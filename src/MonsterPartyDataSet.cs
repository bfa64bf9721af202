/*
 * Holds a monster formation and, during battle, the live monsters grouped as member lists,
 * addressed everywhere by (group, index) with GetMonster as the range guard. Damage is applied to
 * a per-monster battle HP kept in Members through SubBattle/SubBattle2, while real HP in status
 * decides full defeat and the non-battle target lists. Targeting helpers write their pick into a
 * CommandInput's targetNo and indexNo[1] and return whether a pick was made. Kills are counted in
 * killedLog and later turned into drops by GetItem. InitSetSkillData or SetBattleHPAll should run
 * before battle so every group has passed CheckData and its skills are loaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BattleSystem;

/// <summary>
/// A monster formation (MonsterPartyDataSet1/2.bytes) and, in battle, the monsters themselves:
/// up to six groups of at most five, groups 0-2 on the field and 3-5 waiting. Positions are
/// (group, index); the battle works on battle HP as PlayerPartyDataSet does.
/// </summary>
[Serializable]
public class MonsterPartyDataSet
{
    public int id;
    public string name;
    public string bg;
    public string bgm;
    public int targetRound;         // 評価の目標ラウンド数
    public int timeCond;            // 0:いつでも 1:昼 2:夜
    public int encounterRate;
    /// <summary>
    /// One Members entry per group; list order is the group number, so indices 0-2 are the field
    /// groups that the targeting code scans.
    /// </summary>
    public List<Members> member;
    /// <summary>
    /// One entry per monster id with its kill count, filled by DelMonster with kill set and read by
    /// GetItem.
    /// </summary>
    public List<KilledLog> killedLog;
    /// <summary>
    /// Its breakCounter is handed to every monster made by AddMonster.
    /// </summary>
    public LimitBreak limitBreak;

    /// <summary>
    /// Group count assumed by CheckDotDamage's result layout.
    /// </summary>
    private const int GroupMax = 6;
    /// <summary>
    /// Groups below this index are on the field; CheckGroup, GetAliveList and GetScope never look
    /// past it.
    /// </summary>
    private const int FieldMax = 3;
    /// <summary>
    /// Monsters per group; AddMonster never fills a group beyond it.
    /// </summary>
    private const int SlotMax = 5;

    public MonsterPartyDataSet()
    {
        id = -1;
        name = string.Empty;
        bg = string.Empty;
        bgm = string.Empty;
        targetRound = 0;
        timeCond = 0;
        encounterRate = 0;
        member = new List<Members>();
        killedLog = new List<KilledLog>();
        limitBreak = new LimitBreak();
    }

    #region 基本
    /// <summary>
    /// no is the group, gno the index in it; returns null for anything out of range, which the
    /// other methods use as their common guard before touching member[no].
    /// </summary>
    public MonsterDataSet GetMonster(int no, int gno)
    {
        if (no < 0 || no >= member.Count || gno < 0 || gno >= member[no].monsterData.Count)
        {
            return null;
        }
        return member[no].monsterData[gno];
    }

    // 戦闘で使うスキルデータを読み直し、作業データを用意する
    public void InitSetSkillData()
    {
        // The two fields are rebuilt when null so AddKilledLog and AddMonster can use them without
        // further checks.
        if (killedLog == null) killedLog = new List<KilledLog>();
        if (limitBreak == null) limitBreak = new LimitBreak();
        foreach (Members mb in member)
        {
            mb.CheckData();
            foreach (MonsterDataSet md in mb.monsterData)
            {
                md.activeM.SetSkillAll();
                md.passiveM.SetSkillAll();
            }
        }
    }

    /// <summary>
    /// Creates cnt monsters of id from the master list. They go first to a group of that id that
    /// is below its formation count, then to any group of that id with room, then to an empty
    /// group (field groups first). Returns the group, or -1 when there is no room.
    /// </summary>
    public int AddMonster(int mid, int cnt, List<MonsterDataSet> md)
    {
        // md is the master list; the new monsters are copies of the entry with id mid.
        MonsterDataSet src = md.Find(a => a.id == mid);
        if (src == null || cnt <= 0)
        {
            return -1;
        }
        // First choice is a group of this id that stays within its formation count: a group of
        // count 3 holding 1 takes cnt 2 (1+2 ≤ 3) but not cnt 3.
        int g = member.FindIndex(a => a.id == mid && a.monsterData.Count + cnt <= a.count);
        if (g < 0)
        {
            // Second choice ignores the formation count: with cnt 3 the same group takes 1+3 ≤ 5.
            g = member.FindIndex(a => a.id == mid && a.monsterData.Count + cnt <= SlotMax);
        }
        if (g < 0)
        {
            // The first empty group in list order, so field groups 0-2 win over waiting ones; it
            // takes this id and name, and cnt becomes its formation count.
            g = member.FindIndex(a => a.monsterData.Count == 0);
            if (g > -1)
            {
                member[g].id = mid;
                member[g].name = src.name;
                member[g].count = cnt;
            }
        }
        if (g < 0)
        {
            return -1;
        }
        GameDataSet gd = gameDatas.Instance.userData.GameData;
        int lv = src.level;
        // The current quest floor's level, when set above 0, replaces the master level.
        if (gd.quests != null && gd.quests.floors != null && gd.floorNo > -1 && gd.floorNo < gd.quests.floors.Count && gd.quests.floors[gd.floorNo].level > 0)
        {
            lv = gd.quests.floors[gd.floorNo].level;
        }
        // Stops at SlotMax, so cnt 7 into an empty group makes only 5 monsters while g is still
        // returned.
        for (int i = 0; i < cnt && member[g].monsterData.Count < SlotMax; i++)
        {
            MonsterDataSet nm = new MonsterDataSet(src);
            nm.activeM.SetSkillAll();
            nm.passiveM.SetSkillAll();
            nm.Create(lv, limitBreak.breakCounter);
            member[g].AddData(nm);
        }
        return g;
    }

    /// <summary>
    /// Takes a monster out of group no (escape, or death when kill is set, which is logged for
    /// the result). Returns 1 when the group is left empty (its id becomes -1).
    /// </summary>
    public int DelMonster(int no, int gno, bool kill)
    {
        // The kill is logged before RemoveData, while md still refers to the removed monster.
        MonsterDataSet md = GetMonster(no, gno);
        if (md != null)
        {
            if (kill)
            {
                AddKilledLog(md.id);
            }
            member[no].RemoveData(gno);
            if (member[no].monsterData.Count == 0)
            {
                // 空のグループ
                member[no].id = -1;
            }
        }
        // Reports the group's state after the call, so an already empty group with a bad gno also
        // gives 1.
        return no > -1 && no < member.Count && member[no].monsterData.Count == 0 ? 1 : 0;
    }

    /// <summary>
    /// flg holds one flag per index of group no; the result is that of the last removal made, taken
    /// after all earlier ones, so 1 means the group ended empty.
    /// </summary>
    public int DelMonster(int no, List<bool> flg, bool kill)
    {
        int ret = 0;
        // 後ろから消すので前の番号がずれない
        for (int i = flg.Count - 1; i >= 0; i--)
        {
            if (flg[i])
            {
                ret = DelMonster(no, i, kill);
            }
        }
        return ret;
    }

    /// <summary>
    /// Keeps one entry per monster id: a second kill of the same id adds 1 to its count.
    /// </summary>
    private void AddKilledLog(int mid)
    {
        KilledLog kl = killedLog.Find(a => a.Comp(mid));
        if (kl != null)
        {
            kl.Add(1);
        }
        else
        {
            killedLog.Add(new KilledLog(mid, 1));
        }
    }

    /// <summary>
    /// Drops of the defeated monsters: each kill rolls each drop of its monster out of 1000, with
    /// the party's bonus added.
    /// </summary>
    public List<TBoxItem> GetItem(List<MonsterDataSet> md, int pas, float other)
    {
        // Each kill rolls every drop of its monster on its own; with rating 50, pas 20 and other 5
        // a roll under 75 of 1000 succeeds (7.5%). Ids missing from md and drops with id -1 give
        // nothing.
        List<TBoxItem> ret = new List<TBoxItem>();
        foreach (KilledLog kl in killedLog)
        {
            MonsterDataSet src = md.Find(a => a.id == kl.id);
            if (src == null)
            {
                continue;
            }
            for (int c = 0; c < kl.count; c++)
            {
                foreach (DropRate dr in src.itemDrops)
                {
                    if (dr.id > -1 && UnityEngine.Random.Range(0, 1000) < dr.rating + pas + other)
                    {
                        ret.Add(new TBoxItem(dr.id, dr.count));
                    }
                }
            }
        }
        return ret;
    }
    #endregion

    #region 戦闘HP
    /// <summary>
    /// CheckData runs on each group before its battle HP is copied per monster.
    /// </summary>
    public void SetBattleHPAll()
    {
        foreach (Members mb in member)
        {
            mb.CheckData();
            for (int i = 0; i < mb.monsterData.Count; i++)
            {
                mb.SetBattleHP(i);
            }
        }
    }

    public void SetBattleHP(int no, int gno)
    {
        if (no > -1 && no < member.Count)
        {
            member[no].SetBattleHP(gno);
        }
    }

    /// <summary>
    /// Alive here means battle HP above 0, not real HP.
    /// </summary>
    public bool CheckBattleAlive(int no, int gno)
    {
        return GetMonster(no, gno) != null && member[no].GetBattleHP(gno) > 0;
    }

    public void DeathBattleHP(int no, int gno)
    {
        if (GetMonster(no, gno) != null)
        {
            member[no].SetBattleHPValue(gno, 0);
        }
    }

    /// <summary>
    /// Returns {HP, MP} in battle terms, {0, 0} for a missing monster.
    /// </summary>
    public List<int> GetBattleHPMP(int no, int gno)
    {
        if (GetMonster(no, gno) == null)
        {
            return new List<int> { 0, 0 };
        }
        return new List<int> { member[no].GetBattleHP(gno), member[no].GetBattleMP(gno) };
    }

    // 対象側（スイッチ2）の値を戦闘HPに反映。倒れたら false
    public bool SubBattle(int no, int gno, BtlDmgList wk)
    {
        return SubBattleSide(no, gno, wk, 2);
    }

    // 行動側（スイッチ1：反撃・吸収）の値を戦闘HPに反映
    public bool SubBattle2(int no, int gno, BtlDmgList wk)
    {
        return SubBattleSide(no, gno, wk, 1);
    }

    /// <summary>
    /// Sums only the channels whose sw matches: battle HP 120 with hpAT 50 and hpRE -30 on the same
    /// switch gives hp 20 and leaves 100.
    /// </summary>
    private bool SubBattleSide(int no, int gno, BtlDmgList wk, int sw)
    {
        MonsterDataSet md = GetMonster(no, gno);
        if (md == null)
        {
            return false;
        }
        if (wk != null)
        {
            int hp = 0;
            int mp = 0;
            if (wk.hpAT.sw == sw) hp += wk.hpAT.val;
            if (wk.adAT.sw == sw) hp += wk.adAT.val;
            if (wk.ctAT.sw == sw) hp += wk.ctAT.val;
            if (wk.hpRE.sw == sw) hp += wk.hpRE.val;
            if (wk.mpAT.sw == sw) mp += wk.mpAT.val;
            if (wk.mpRE.sw == sw) mp += wk.mpRE.val;
            // The result stays within 0 and the monster's real max HP, so recovery cannot
            // overheal.
            member[no].SetBattleHPValue(gno, Mathf.Clamp(member[no].GetBattleHP(gno) - hp, 0, md.status.hp.max));
            member[no].SubBattleMP(gno, mp);
        }
        return member[no].GetBattleHP(gno) > 0;
    }

    /// <summary>
    /// Lowers the monster's own MP, not the battle MP; zero or negative val is ignored.
    /// </summary>
    public void SubMP(int no, int gno, int val)
    {
        MonsterDataSet md = GetMonster(no, gno);
        if (md != null && val > 0)
        {
            md.SubMP(val);
        }
    }
    #endregion

    #region 生死・グループ
    // 全滅しているか（控えのグループも含む）
    public bool CheckDeath()
    {
        // Looks at real HP in every group, waiting ones included, so reserve monsters keep the
        // party from being wiped out.
        foreach (Members mb in member)
        {
            if (mb.monsterData.Exists(a => a.status.hp.now > 0))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True while the command's monster target can still be hit.
    /// </summary>
    public bool CheckDeath(CommandInput ci)
    {
        // indexNo[1] is the target's index in group targetNo.
        return CheckBattleAlive(ci.targetNo, ci.indexNo[1]);
    }

    // グループに戦える者がいるか（場のグループのみ）
    public bool CheckGroup(int no)
    {
        // Waiting groups 3-5 always give false, since they cannot be targeted.
        if (no < 0 || no >= FieldMax || no >= member.Count)
        {
            return false;
        }
        for (int i = 0; i < member[no].monsterData.Count; i++)
        {
            if (CheckBattleAlive(no, i))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Which attack scopes pay off now: 1 when a field group has two or more monsters, 2 when two
    /// or more field groups stand.
    /// </summary>
    public int GetScope()
    {
        // Bit 1 is set when a standing field group lists two or more monsters (dead ones counted),
        // bit 2 when two field groups stand: a group of 3 plus a group of 1 gives 3.
        int ret = 0;
        int groups = 0;
        for (int g = 0; g < FieldMax && g < member.Count; g++)
        {
            if (CheckGroup(g))
            {
                groups++;
                if (member[g].monsterData.Count > 1)
                {
                    ret |= 1;
                }
            }
        }
        if (groups > 1)
        {
            ret |= 2;
        }
        return ret;
    }
    #endregion

    #region ターゲット
    // 場の生存モンスター (group, index) の一覧
    private List<int[]> GetAliveList(bool battle)
    {
        // battle selects by battle HP, otherwise by real HP; only field groups are scanned.
        List<int[]> ret = new List<int[]>();
        for (int g = 0; g < FieldMax && g < member.Count; g++)
        {
            for (int i = 0; i < member[g].monsterData.Count; i++)
            {
                if (battle ? CheckBattleAlive(g, i) : member[g].monsterData[i].status.hp.now > 0)
                {
                    ret.Add(new int[] { g, i });
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// A null pick leaves the command untouched and returns false.
    /// </summary>
    private bool SetTarget(CommandInput ci, int[] t)
    {
        if (t == null)
        {
            return false;
        }
        ci.targetNo = t[0];
        ci.indexNo[1] = t[1];
        return true;
    }

    private int[] GetRandom(List<int[]> lst)
    {
        return lst.Count > 0 ? lst[UnityEngine.Random.Range(0, lst.Count)] : null;
    }

    // HP割合（mode 1 は戦闘HPで見る）
    private double GetHPPer(int no, int gno, int mode)
    {
        // 30 HP of 120 gives 25; a max of 0 gives 0 so the division never runs.
        MonsterDataSet md = member[no].monsterData[gno];
        double hp = mode == 1 ? member[no].GetBattleHP(gno) : md.status.hp.now;
        return md.status.hp.max > 0 ? hp * 100d / md.status.hp.max : 0d;
    }

    // 指定グループで最初に戦える者の番号
    public int GetTargetNo(int no, int mode)
    {
        // Checks battle HP only; -1 when the group is out of range or nobody stands.
        if (no < 0 || no >= member.Count)
        {
            return -1;
        }
        for (int i = 0; i < member[no].monsterData.Count; i++)
        {
            if (CheckBattleAlive(no, i))
            {
                return i;
            }
        }
        return -1;
    }

    public bool GetTargetRandomAllAlive(CommandInput ci)
    {
        return SetTarget(ci, GetRandom(GetAliveList(true)));
    }

    // 行動者本人のHP割合が per 以下なら本人を対象にする
    public bool GetTargetHPMine(CommandInput ci, int per, int mode)
    {
        // The actor must still stand and be at or under per, e.g. 40 of 200 HP is 20% and passes
        // per 30.
        if (!CheckBattleAlive(ci.attackNo, ci.indexNo[0]) || GetHPPer(ci.attackNo, ci.indexNo[0], mode) > per)
        {
            return false;
        }
        ci.targetNo = ci.attackNo;
        ci.indexNo[1] = ci.indexNo[0];
        return true;
    }

    /// <summary>
    /// In group targetNo, the standing monster with the lowest HP% at or under per. self allows
    /// the acting monster itself.
    /// </summary>
    public bool GetTargetHP(CommandInput ci, int per, int mode, bool self)
    {
        // Scans only group ci.targetNo, which the caller must have set.
        int no = ci.targetNo;
        if (no < 0 || no >= member.Count)
        {
            return false;
        }
        int ret = -1;
        for (int i = 0; i < member[no].monsterData.Count; i++)
        {
            // The acting monster is skipped only when self is false, GetAttack() is 1 and it is in
            // this group.
            if (!self && ci.GetAttack() == 1 && ci.attackNo == no && ci.indexNo[0] == i)
            {
                continue;
            }
            // Strict less-than keeps the first of equal HP percentages.
            if (CheckBattleAlive(no, i) && GetHPPer(no, i, mode) <= per &&
                (ret < 0 || GetHPPer(no, i, mode) < GetHPPer(no, ret, mode)))
            {
                ret = i;
            }
        }
        return SetTarget(ci, ret > -1 ? new int[] { no, ret } : null);
    }

    // 場の全グループから HP割合が per 以下で一番低い者
    public bool GetTargetGroupHP(CommandInput ci, int per, int mode)
    {
        // Same lowest-at-or-under-per rule as GetTargetHP, over all field groups.
        int[] ret = null;
        foreach (int[] t in GetAliveList(true))
        {
            if (GetHPPer(t[0], t[1], mode) <= per && (ret == null || GetHPPer(t[0], t[1], mode) < GetHPPer(ret[0], ret[1], mode)))
            {
                ret = t;
            }
        }
        return SetTarget(ci, ret);
    }

    // 支援スキル：効果をまだ持っていない仲間
    public bool GetTargetNoBuff(CommandInput ci)
    {
        // Scope 4 targets the actor itself; otherwise the first standing field monster missing any
        // BU or ST effect of the skill in both buff and rise.
        SkillDataSet sd = ci.GetSkill();
        if (sd == null)
        {
            return false;
        }
        if (sd.scope == 4)
        {
            return SetTarget(ci, new int[] { ci.attackNo, ci.indexNo[0] });
        }
        foreach (int[] t in GetAliveList(true))
        {
            MonsterDataSet md = member[t[0]].monsterData[t[1]];
            if (sd.effect.Exists(a => (a.id.StartsWith("BU") || a.id.StartsWith("ST")) && !md.buff.FindBuff(a.id) && !md.rise.FindBuff(a.id)))
            {
                return SetTarget(ci, t);
            }
        }
        return false;
    }

    // 回復スキル：HP割合が per 以下で一番低い仲間
    public bool GetTargetNoHP(CommandInput ci, int per)
    {
        // Reads real HP (mode 0), unlike the battle-HP scans elsewhere.
        SkillDataSet sd = ci.GetSkill();
        if (sd != null && sd.scope == 4)
        {
            return GetTargetHPMine(ci, per, 0);
        }
        return GetTargetGroupHP(ci, per, 0);
    }

    /// <summary>
    /// Other (OT) skills act on the monster itself. Calling help (OT011/OT012) needs room left in
    /// its group; the newcomer is of the group's kind.
    /// </summary>
    public bool GetTargetOther(CommandInput ci)
    {
        // Fails when the actor is missing, or for OT011/OT012 when its group already holds SlotMax
        // monsters.
        string ot = ci.GetSkillOther();
        if (GetMonster(ci.attackNo, ci.indexNo[0]) == null)
        {
            return false;
        }
        if ((ot == "OT011" || ot == "OT012") && member[ci.attackNo].monsterData.Count >= SlotMax)
        {
            return false;
        }
        // The added id is reset to -1 before the skill runs on the actor.
        ci.SetAddID(-1);
        return SetTarget(ci, new int[] { ci.attackNo, ci.indexNo[0] });
    }

    /// <summary>
    /// A monster target for a party attack: the group chosen on screen when it still stands,
    /// otherwise a random one. Mode 1 looks at battle HP only.
    /// </summary>
    public bool GetTarget(CommandInput ci, int mode)
    {
        // The group picked on screen, taken from the game data.
        int g = (int)gameDatas.Instance.userData.GameData.GetBattleTargetID();
        if (mode == 0 && CheckGroup(g))
        {
            // CheckGroup passed, so GetTargetNo cannot return -1 here.
            return SetTarget(ci, new int[] { g, GetTargetNo(g, 0) });
        }
        return SetTarget(ci, GetRandom(GetAliveList(true)));
    }

    /// <summary>
    /// True when the effect eid is already on every monster the scope reaches, so using it again
    /// would be wasted.
    /// </summary>
    public bool CheckBuff(int no, int gno, string eid, int scope)
    {
        // All/side scopes test every standing field monster, group scope the whole group including
        // dead members, anything else the single monster; an empty list gives false.
        List<MonsterDataSet> lst = new List<MonsterDataSet>();
        if ((scope & ((int)SkillDataSet.ScopeDisp.全体 | (int)SkillDataSet.ScopeDisp.陣営)) > 0)
        {
            foreach (int[] t in GetAliveList(true))
            {
                lst.Add(member[t[0]].monsterData[t[1]]);
            }
        }
        else if ((scope & (int)SkillDataSet.ScopeDisp.グループ) > 0 && no > -1 && no < member.Count)
        {
            lst.AddRange(member[no].monsterData);
        }
        else if (GetMonster(no, gno) != null)
        {
            lst.Add(GetMonster(no, gno));
        }
        return lst.Count > 0 && lst.TrueForAll(a => a.buff.FindBuff(eid) || a.rise.FindBuff(eid) || a.debuff.FindBuff(eid));
    }
    #endregion

    #region AI用の使用記録
    public void AddUseSkill(int no, int gno, int sid)
    {
        if (GetMonster(no, gno) != null)
        {
            // Usage records live in the Members entry through GetHPPerFlg.
            member[no].GetHPPerFlg(gno).AddUseSkill(sid);
        }
    }

    public List<int> GetUseSkill(int no, int gno)
    {
        return GetMonster(no, gno) != null ? member[no].GetHPPerFlg(gno).GetUseSkill() : new List<int>();
    }

    public void ClearAllUseSkill()
    {
        foreach (Members mb in member)
        {
            mb.CheckData();
            for (int i = 0; i < mb.monsterData.Count; i++)
            {
                mb.GetHPPerFlg(i).ClearUseSkill();
            }
        }
    }

    public List<bool> GetChkFlg(int no, int gno)
    {
        return GetMonster(no, gno) != null ? member[no].GetHPPerFlg(gno).GetChkFlg() : new List<bool>();
    }

    // HPの節目（80/60/40/20%）に達していて、その節目の行動が残っているか
    public bool CheckHPPer(int no, int gno)
    {
        MonsterDataSet md = GetMonster(no, gno);
        return md != null && member[no].GetHPPerFlg(gno).CheckHPPer((int)md.HPPer);
    }

    public int GetUsePattern(int no, int gno)
    {
        // 3 is returned for a missing monster.
        return GetMonster(no, gno) != null ? member[no].GetHPPerFlg(gno).GetUsePattern() : 3;
    }

    public int SetUsePattern(int no, int gno, int typ)
    {
        return GetMonster(no, gno) != null ? member[no].GetHPPerFlg(gno).SetUsePattern(typ) : 3;
    }
    #endregion

    #region ターン処理
    /// <summary>
    /// End-of-round damage over time for 6 groups of 5: [g*10+i*2] HP, [g*10+i*2+1] MP, and the
    /// effect code at [60+g*5+i]. Negative values are recovery.
    /// </summary>
    public List<int> CheckDotDamage()
    {
        // 90 entries: HP and MP in the first 60, codes after; group 1 index 2 uses 14, 15 and 67.
        List<int> ret = new List<int>(new int[GroupMax * SlotMax * 3]);
        for (int g = 0; g < GroupMax && g < member.Count; g++)
        {
            for (int i = 0; i < member[g].monsterData.Count && i < SlotMax; i++)
            {
                MonsterDataSet md = member[g].monsterData[i];
                // Monsters at 0 real HP keep zeros.
                if (md.status.hp.now <= 0)
                {
                    continue;
                }
                List<int> de = md.debuff.CheckDotDamage(md.status.hp, md.status.mp, md.resist);
                List<int> bu = md.buff.CheckDotDamage(md.status.hp, md.status.mp, md.resist);
                ret[g * 10 + i * 2] = de[0] + bu[0];
                ret[g * 10 + i * 2 + 1] = de[1] + bu[1];
                // A debuff code wins over a buff code.
                ret[GroupMax * SlotMax * 2 + g * SlotMax + i] = de[2] != 0 ? de[2] : bu[2];
            }
        }
        return ret;
    }
    #endregion

    #region 状態異常による行動の書き換え
    // 石化：行動はそのままに、対象を自分にして害のないものにする
    public void SetBattleDE004(CommandInput ci)
    {
        // The command becomes one aimed at its own side with the actor as target.
        ci.pattern = (int)COMMAND_PATTERN.MONSTER_P_TARGET_ITEM;
        ci.targetNo = ci.attackNo;
        ci.indexNo[1] = ci.indexNo[0];
        // Attack-type skills (type 0) are dropped by clearing attackNo.
        if (ci.GetSkill() != null && ci.GetSkill().CheckSkillType() == 0)
        {
            // 攻撃は取りやめ
            ci.attackNo = -1;
        }
    }

    // 混乱：半分の確率で仲間を狙う
    public void SetBattleDE005(CommandInput ci)
    {
        // A 50% roll; on failure or when no field monster stands, the pattern is kept.
        if (UnityEngine.Random.Range(0, 2) == 0 && GetTargetRandomAllAlive(ci))
        {
            ci.pattern = (int)COMMAND_PATTERN.MONSTER_P_TARGET_ITEM;
        }
    }

    // かみつき（魅了）：攻撃は仲間へ、支援・回復はプレイヤーへ
    public void SetBattleDE011(CommandInput ci, PlayerPartyDataSet pp)
    {
        SkillDataSet sd = ci.GetSkill();
        if (sd == null)
        {
            return;
        }
        // Attacks go to a random standing monster.
        if (sd.CheckSkillType() == 0)
        {
            if (GetTargetRandomAllAlive(ci))
            {
                ci.pattern = (int)COMMAND_PATTERN.MONSTER_P_TARGET_ITEM;
            }
        }
        else
        {
            // SUPPORT picks the player with the highest HP% and skips the provoke check.
            int t = pp.GetAITarget(ci, (int)TARGET_AI.SUPPORT, 0);
            if (t > -1)
            {
                ci.targetNo = t;
                ci.pattern = (int)COMMAND_PATTERN.MONSTER_M_TARGET;
            }
        }
    }
    #endregion
}
