/*
 * Holds the player's party slots and, during battle, per-slot working copies of HP and MP plus
 * auto-battle skill history and roles. CheckBattleData builds these lists on first use and fills
 * them from the characters, so any battle method can be called first. Damage lists are applied to
 * battle HP through SubBattle/SubBattle2; death checks and most AI target picks read the
 * characters' real state instead, while the mode 1 variants read battle HP. Auto-battle picks
 * return {skill id, target slot} pairs with -1 meaning none or left to target selection.
 * Transformation swaps the id in a slot and reloads that slot's battle HP.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BattleSystem;

/// <summary>
/// The player's party: character ids by slot (-1 = empty). Slots 0-2 are the front row, 3-5 the
/// back row, later slots the reserve. The battle works on a copy of HP/MP ("battle HP") that
/// SetBattleHPAll takes from the characters; the real values change when the damage is shown.
/// </summary>
[Serializable]
public class PlayerPartyDataSet
{
    /// <summary>
    /// Indexed by slot; any count works, but only slots 0-5 take part in battle.
    /// </summary>
    public List<int> member;
    public LimitBreak limitBreak;
    public int encount;                 // ランダムエンカウント率への加算（％）

    // 戦闘中だけの作業データ（セーブしない）
    [NonSerialized] private List<int> battleHP;
    /// <summary>
    /// The four lists share one length from CheckBattleData and are indexed by slot.
    /// </summary>
    [NonSerialized] private List<int> battleMP;
    [NonSerialized] private List<UseSkillList> useSkill;
    [NonSerialized] private List<int> battleType;

    /// <summary>
    /// Slots 0-5 are the ones targeted, checked for death and ticked down each round.
    /// </summary>
    private const int PartyMax = 6;         // 戦闘に出る人数
    /// <summary>
    /// Also the minimum length of the battle lists, so damage data for 14 slots always has a place.
    /// </summary>
    private const int SlotMax = 14;         // ダメージリストの枠数

    public PlayerPartyDataSet()
    {
        member = new List<int> { -1, -1, -1, -1, -1, -1 };
        limitBreak = new LimitBreak();
    }

    /// <summary>
    /// Characters are found by id in the shared user data on every access.
    /// </summary>
    private List<CharaDataSet> charaData { get { return gameDatas.Instance.userData.CharaData; } }

    #region 基本
    public CharaDataSet GetChara(int no)
    {
        // Empty slots (-1) and out-of-range numbers give null, which every caller treats as no
        // character.
        if (no < 0 || no >= member.Count || member[no] < 0)
        {
            return null;
        }
        int cid = member[no];
        return charaData.Find(a => a.id == cid);
    }

    // 枠 a と枠 b の入れ替え
    public void ChangeMember(int a, int b)
    {
        if (a > -1 && b > -1 && a < member.Count && b < member.Count)
        {
            int wk = member[a];
            member[a] = member[b];
            member[b] = wk;
        }
    }

    /// <summary>
    /// Puts character id into slot no (-1 empties it). A character already in another slot
    /// swaps places with the one in no.
    /// </summary>
    public void SetMember(int no, int id)
    {
        if (no < 0 || no >= member.Count)
        {
            return;
        }
        // Swaps with any slot holding id: {5, 7, -1} with SetMember(0, 7) becomes {7, 5, -1};
        // SetMember(2, 5) gives {-1, 7, 5}.
        int other = id > -1 ? member.IndexOf(id) : -1;
        if (other > -1 && other != no)
        {
            member[other] = member[no];
        }
        member[no] = id;
    }

    // 戦闘メンバー全員（空き枠は除く）
    public List<CharaDataSet> GetAllChara()
    {
        List<CharaDataSet> ret = new List<CharaDataSet>();
        for (int i = 0; i < PartyMax; i++)
        {
            CharaDataSet cd = GetChara(i);
            if (cd != null)
            {
                ret.Add(cd);
            }
        }
        return ret;
    }

    /// <summary>
    /// The strongest value of the stone effect among the battle members.
    /// </summary>
    public float GetMstoneEffect(int msid)
    {
        // Starts at 0, so a party without the stone, or with only negative values, gives 0.
        float ret = 0f;
        foreach (CharaDataSet cd in GetAllChara())
        {
            float f = cd.GetMstoneEffect(msid);
            ret = f > ret ? f : ret;
        }
        return ret;
    }

    /// <summary>
    /// Sum of one passive effect over the battle members.
    /// </summary>
    public int GetPassive(string sid)
    {
        int ret = 0;
        foreach (CharaDataSet cd in GetAllChara())
        {
            // GetPassiveSkillList runs on each member before its GetPassive value is added.
            cd.GetPassiveSkillList();
            ret += cd.GetPassive(sid);
        }
        return ret;
    }

    public void ClearLimitBreak()
    {
        limitBreak.ClearLimitBreak();
    }

    /// <summary>
    /// Back in town: buffs, ailments, stat changes and cooldowns of every member are cleared.
    /// </summary>
    public void GoTownReset()
    {
        // Goes through every slot, reserve included, unlike the battle loops limited to 0-5.
        for (int i = 0; i < member.Count; i++)
        {
            CharaDataSet cd = GetChara(i);
            if (cd == null)
            {
                continue;
            }
            cd.buff.Clear();
            cd.debuff.Clear();
            cd.DelRise();
            cd.DelFall();
            foreach (Palette pl in cd.palette)
            {
                foreach (SkillList sl in pl.skills)
                {
                    if (sl.skillData != null)
                    {
                        sl.skillData.recast = 0;
                    }
                }
            }
        }
    }

    public void PaletteRefreshAllMember()
    {
        for (int i = 0; i < member.Count; i++)
        {
            CharaDataSet cd = GetChara(i);
            if (cd != null)
            {
                cd.PaletteRefreshAll();
            }
        }
    }

    // 戦闘開始時：スキル使用履歴と役割を消す
    public void ResetBattleSkill()
    {
        // Makes sure the lists exist before they are reset; battleType -1 means no role chosen.
        CheckBattleData();
        for (int i = 0; i < useSkill.Count; i++)
        {
            useSkill[i].ClearUseSkill();
            battleType[i] = -1;
        }
        PaletteRefreshAllMember();
    }
    #endregion

    #region 戦闘HP
    private void CheckBattleData()
    {
        // Sized to at least SlotMax: 6 members give 14, 20 members give 20.
        int n = member.Count > SlotMax ? member.Count : SlotMax;
        // Rebuilding wipes skill history and roles too, so it happens only when the lists are
        // missing or too short.
        if (battleHP == null || battleHP.Count < n)
        {
            battleHP = new List<int>(new int[n]);
            battleMP = new List<int>(new int[n]);
            useSkill = new List<UseSkillList>();
            battleType = new List<int>();
            for (int i = 0; i < n; i++)
            {
                useSkill.Add(new UseSkillList());
                battleType.Add(-1);
            }
            // Runs after the lists are assigned; its own CheckBattleData call then finds them long
            // enough and does not rebuild again.
            SetBattleHPAll();
        }
    }

    public void SetBattleHPAll()
    {
        CheckBattleData();
        for (int i = 0; i < member.Count; i++)
        {
            SetBattleHP(i);
        }
    }

    public void SetBattleHP(int no)
    {
        CheckBattleData();
        if (no < 0 || no >= battleHP.Count)
        {
            return;
        }
        CharaDataSet cd = GetChara(no);
        // Empty slots get 0 so they never count as standing.
        battleHP[no] = cd != null ? cd.status.hp.now : 0;
        battleMP[no] = cd != null ? cd.status.mp.now : 0;
    }

    public bool CheckBattleAlive(int no)
    {
        CheckBattleData();
        // Only slots 0-5 can stand, whatever their battle HP.
        return no > -1 && no < PartyMax && GetChara(no) != null && battleHP[no] > 0;
    }

    public void DeathBattleHP(int no)
    {
        CheckBattleData();
        if (no > -1 && no < battleHP.Count)
        {
            battleHP[no] = 0;
        }
    }

    public List<int> GetBattleHPMP(int no)
    {
        CheckBattleData();
        if (no < 0 || no >= battleHP.Count)
        {
            return new List<int> { 0, 0 };
        }
        return new List<int> { battleHP[no], battleMP[no] };
    }

    /// <summary>
    /// Applies the channels aimed at the target (switch 2). False when the battle HP is gone.
    /// </summary>
    public bool SubBattle(int no, BtlDmgList wk)
    {
        return SubBattleSide(no, wk, 2);
    }

    /// <summary>
    /// Applies the channels aimed back at the actor (switch 1: counter, drain).
    /// </summary>
    public bool SubBattle2(int no, BtlDmgList wk)
    {
        return SubBattleSide(no, wk, 1);
    }

    private bool SubBattleSide(int no, BtlDmgList wk, int sw)
    {
        CheckBattleData();
        CharaDataSet cd = GetChara(no);
        if (cd == null)
        {
            return false;
        }
        if (wk != null)
        {
            // 負の値は回復
            int hp = 0;
            int mp = 0;
            if (wk.hpAT.sw == sw) hp += wk.hpAT.val;
            if (wk.adAT.sw == sw) hp += wk.adAT.val;
            if (wk.ctAT.sw == sw) hp += wk.ctAT.val;
            if (wk.hpRE.sw == sw) hp += wk.hpRE.val;
            if (wk.mpAT.sw == sw) mp += wk.mpAT.val;
            if (wk.mpRE.sw == sw) mp += wk.mpRE.val;
            // Battle HP 120 hit by hpAT 50 and hpRE -30 on this switch drops by 20 to 100; the
            // clamp keeps it within 0 and the real max.
            battleHP[no] = Mathf.Clamp(battleHP[no] - hp, 0, cd.status.hp.max);
            battleMP[no] = Mathf.Clamp(battleMP[no] - mp, 0, cd.status.mp.max);
        }
        return battleHP[no] > 0;
    }

    public void SubMP(int no, int val)
    {
        CharaDataSet cd = GetChara(no);
        if (cd != null && val > 0)
        {
            CheckBattleData();
            // Real MP is spent through the character and battle MP takes the value SubMP returns.
            battleMP[no] = cd.SubMP(val);
        }
    }
    #endregion

    #region 生死
    // 戦闘メンバーが全滅しているか
    public bool CheckDeath()
    {
        return CheckDeathMain();
    }

    // 指定枠が戦闘不能（空き枠も含む）
    public bool CheckDeath(int no)
    {
        CharaDataSet cd = GetChara(no);
        // Uses the character's real death flag; an empty slot counts as dead.
        return cd == null || cd.Death;
    }

    /// <summary>
    /// True while the command's party target can still be hit.
    /// </summary>
    public bool CheckDeath(CommandInput ci)
    {
        return CheckBattleAlive(ci.targetNo);
    }

    // 戦闘メンバー（0-5）が全滅しているか
    public bool CheckDeathMain()
    {
        for (int i = 0; i < PartyMax; i++)
        {
            if (!CheckDeath(i))
            {
                return false;
            }
        }
        return true;
    }

    // 列（0:前列 1:後列）が全滅しているか
    public bool CheckDeathMain(int row)
    {
        // Row 0 checks slots 0-2, row 1 slots 3-5.
        for (int i = row * 3; i < row * 3 + 3; i++)
        {
            if (!CheckDeath(i))
            {
                return false;
            }
        }
        return true;
    }
    #endregion

    #region ターゲット
    private List<int> GetAliveList(bool battle)
    {
        List<int> ret = new List<int>();
        for (int i = 0; i < PartyMax; i++)
        {
            // battle selects by battle HP, otherwise by the real death flag.
            if (battle ? CheckBattleAlive(i) : !CheckDeath(i))
            {
                ret.Add(i);
            }
        }
        return ret;
    }

    private int GetRandom(List<int> lst)
    {
        return lst.Count > 0 ? lst[UnityEngine.Random.Range(0, lst.Count)] : -1;
    }

    // 生存者からランダム（実HP）
    public int GetAIRnd(int scope)
    {
        // scope is not read; the pick is random among members not dead.
        return GetRandom(GetAliveList(false));
    }

    // 生存者からランダム（戦闘HP：このターンに倒れた者を拾わない）
    public int GetAIRnd2(int scope)
    {
        return GetRandom(GetAliveList(true));
    }

    /// <summary>
    /// Picks a party slot by the AI rule ai (TARGET_AI). Mode 1 leaves the acting member out.
    /// Monster attacks go to a provoking (BU018) member first. -1 when nobody can be chosen.
    /// </summary>
    public int GetAITarget(CommandInput ci, int ai, int mode)
    {
        // Candidates are members not dead in real terms, whatever ai is.
        List<int> lst = GetAliveList(false);
        // The actor is excluded only when GetAttack() is 0.
        if (mode == 1 && ci.GetAttack() == 0)
        {
            lst.Remove(ci.attackNo);
        }
        if (lst.Count == 0)
        {
            return -1;
        }
        // For GetAttack() 1 and any rule but SUPPORT, members with BU018 take priority and one of
        // them is chosen at random.
        if (ci.GetAttack() == 1 && ai != (int)TARGET_AI.SUPPORT)
        {
            List<int> prov = lst.FindAll(a => GetChara(a).buff.FindBuff("BU018"));
            if (prov.Count > 0)
            {
                return GetRandom(prov);
            }
        }
        // Ties keep the earlier slot, since every comparison below is strict.
        int ret = lst[0];
        switch ((TARGET_AI)ai)
        {
        case TARGET_AI.HP_LOW:
            foreach (int i in lst)
            {
                if (GetChara(i).HPPer < GetChara(ret).HPPer) ret = i;
            }
            break;
        case TARGET_AI.SUPPORT:
            foreach (int i in lst)
            {
                if (GetChara(i).HPPer > GetChara(ret).HPPer) ret = i;
            }
            break;
        case TARGET_AI.HEALTHY:
            // CheckImproper 0 members are preferred; if none, any candidate.
            List<int> act = lst.FindAll(a => GetChara(a).CheckImproper() == 0);
            ret = GetRandom(act.Count > 0 ? act : lst);
            break;
        case TARGET_AI.HATE:
            foreach (int i in lst)
            {
                CharaDataSet a = GetChara(i);
                CharaDataSet b = GetChara(ret);
                // Compares basic plus wartime hate.
                if (a.hateBasic + a.hateWartime > b.hateBasic + b.hateWartime) ret = i;
            }
            break;
        default:
            ret = GetRandom(lst);
            break;
        }
        return ret;
    }

    /// <summary>
    /// Mode 0 chooses among living members, mode 1 among those still standing in battle HP. The
    /// choice goes into targetNo; false when nobody is left.
    /// </summary>
    public bool GetTarget(CommandInput ci, int mode)
    {
        int t = GetRandom(GetAliveList(mode == 1));
        if (t < 0)
        {
            return false;
        }
        ci.targetNo = t;
        return true;
    }

    // スキル範囲が列・全体の時の対象番号（列は 0:前列 1:後列）
    private bool SetScopeTarget(CommandInput ci, SkillDataSet sd, int no)
    {
        // Scope 6 is a row target: slot 4 becomes row 1.
        if (sd.scope == 6)
        {
            ci.targetNo = no / 3;
        }
        else
        {
            ci.targetNo = no;
        }
        return true;
    }

    // 支援スキル：まだその効果を持っていない者を選ぶ
    public bool GetTargetNoBuff(CommandInput ci)
    {
        SkillDataSet sd = ci.GetSkill();
        if (sd == null)
        {
            return false;
        }
        if (sd.scope == 4)
        {
            ci.targetNo = ci.attackNo;
            return true;
        }
        // Checked in slot order; the first member lacking any BU or ST effect of the skill in both
        // buff and rise is chosen.
        foreach (int i in GetAliveList(false))
        {
            CharaDataSet cd = GetChara(i);
            if (sd.effect.Exists(a => (a.id.StartsWith("BU") || a.id.StartsWith("ST")) && !cd.buff.FindBuff(a.id) && !cd.rise.FindBuff(a.id)))
            {
                return SetScopeTarget(ci, sd, i);
            }
        }
        return false;
    }

    // 回復スキル：HP割合が per 以下で一番低い者、蘇生なら戦闘不能者
    public bool GetTargetNoHP(CommandInput ci, int per)
    {
        SkillDataSet sd = ci.GetSkill();
        if (sd == null)
        {
            return false;
        }
        // RE002/RE003 skills look only for the first dead member in 0-5 and fail when there is
        // none.
        if (sd.CheckEffect("RE002") || sd.CheckEffect("RE003"))
        {
            for (int i = 0; i < PartyMax; i++)
            {
                CharaDataSet cd = GetChara(i);
                if (cd != null && cd.Death)
                {
                    return SetScopeTarget(ci, sd, i);
                }
            }
            return false;
        }
        if (sd.scope == 4)
        {
            // targetNo is set to the actor even when the HP check then returns false.
            ci.targetNo = ci.attackNo;
            return GetChara(ci.attackNo) != null && GetChara(ci.attackNo).HPPer <= per;
        }
        int ret = -1;
        foreach (int i in GetAliveList(false))
        {
            // 30% beats 45% when both are at or under per; equal values keep the earlier slot.
            if (GetChara(i).HPPer <= per && (ret < 0 || GetChara(i).HPPer < GetChara(ret).HPPer))
            {
                ret = i;
            }
        }
        return ret > -1 && SetScopeTarget(ci, sd, ret);
    }

    public int GetHPPerMin()
    {
        // -1 when nobody is alive.
        int ret = -1;
        foreach (int i in GetAliveList(false))
        {
            if (ret < 0 || GetChara(i).HPPer < GetChara(ret).HPPer)
            {
                ret = i;
            }
        }
        return ret;
    }
    #endregion

    #region オート戦闘のスキル選択
    public void AddUseSkill(int no, int sid)
    {
        CheckBattleData();
        if (no > -1 && no < useSkill.Count)
        {
            useSkill[no].AddUseSkill(sid);
        }
    }

    public int SetBattleType(int no, int typ)
    {
        CheckBattleData();
        if (no > -1 && no < battleType.Count)
        {
            battleType[no] = typ;
        }
        return typ;
    }

    // パレット構成と味方の最低HP割合から役割（0:攻撃 1:支援 2:回復）を決める
    public int GetType(int no, double per)
    {
        CharaDataSet cd = GetChara(no);
        return cd != null ? cd.GetBattleType(per) : 0;
    }

    // 使用可能でMPが足りるか
    private bool CheckUseSkill(CharaDataSet cd, SkillDataSet sd)
    {
        // The MP cost times the rate must fit current MP: cost 20 at rate 0.5 needs 10.
        return sd != null && sd.id > -1 && sd.CheckUse() && sd.culcMP() * cd.CheckRate(false) <= cd.status.mp.now;
    }

    private SkillDataSet GetPaletteSkill(CharaDataSet cd, int idx)
    {
        List<SkillList> sl = cd.palette[cd.paletteId].skills;
        // Out-of-range slots and empty entries (id -1) give null, which CheckUseSkill rejects.
        return idx < sl.Count && sl[idx].id > -1 ? sl[idx].skillData : null;
    }

    // 対象番号：自分だけが対象のスキルは自分、それ以外は選択に任せる(-1)
    private List<int> SkillTarget(SkillDataSet sd, int no)
    {
        // Scope 4 skills target the actor's slot; all others leave -1.
        return new List<int> { sd.id, sd.scope == 4 ? no : -1 };
    }

    /// <summary>
    /// The plain Attack (palette slot 9), or with strong set the strongest affordable attack.
    /// </summary>
    public List<int> GetBattleSkillNormal(int no, bool strong)
    {
        CharaDataSet cd = GetChara(no);
        if (cd == null)
        {
            return new List<int> { -1, -1 };
        }
        if (strong)
        {
            // The strongest attack that current MP at this rate can pay for; -1 falls back to slot
            // 9.
            int sid = cd.palette[cd.paletteId].GetAttackPowerMax((int)cd.MP, cd.CheckRate(false));
            if (sid > -1)
            {
                return new List<int> { sid, -1 };
            }
        }
        SkillDataSet sd = GetPaletteSkill(cd, 9);
        return CheckUseSkill(cd, sd) ? new List<int> { sd.id, -1 } : new List<int> { -1, -1 };
    }

    /// <summary>
    /// Goes through palette slots 0-8 in order and returns the first usable skill not used yet in
    /// this battle; when all were used the round starts over. supportOnly keeps to types 2 and 3.
    /// </summary>
    public List<int> GetBattleSkillOrder(int no, bool supportOnly)
    {
        CharaDataSet cd = GetChara(no);
        if (cd == null)
        {
            return new List<int> { -1, -1 };
        }
        CheckBattleData();
        // A first pass that finds only used skills clears the history and tries once more; if the
        // second pass fails too, the history is cleared again and {-1, -1} returned.
        for (int pass = 0; pass < 2; pass++)
        {
            for (int i = 0; i < 9; i++)
            {
                SkillDataSet sd = GetPaletteSkill(cd, i);
                // With supportOnly, only skills whose CheckSkillType is 1 are accepted.
                if (CheckUseSkill(cd, sd) && (!supportOnly || sd.CheckSkillType() == 1) &&
                    !useSkill[no].GetUseSkill().Contains(sd.id))
                {
                    return SkillTarget(sd, no);
                }
            }
            useSkill[no].ClearUseSkill();
        }
        return new List<int> { -1, -1 };
    }

    /// <summary>
    /// Support role: the first support skill whose effects some living member still lacks.
    /// Without supportOnly it falls back to the plain order.
    /// </summary>
    public List<int> GetBattleSkillOrder2(int no, bool supportOnly)
    {
        CharaDataSet cd = GetChara(no);
        if (cd == null)
        {
            return new List<int> { -1, -1 };
        }
        for (int i = 0; i < 9; i++)
        {
            SkillDataSet sd = GetPaletteSkill(cd, i);
            if (CheckUseSkill(cd, sd) && sd.CheckSkillType() == 1)
            {
                // A throwaway command asks GetTargetNoBuff whether this skill still has a target;
                // its pick is discarded.
                CommandInput ci = new CommandInput();
                ci.attackNo = no;
                ci.category.Set((int)eCommand.Skill, sd.id);
                if (GetTargetNoBuff(ci))
                {
                    return new List<int> { sd.id, sd.scope == 4 ? no : -1 };
                }
            }
        }
        return supportOnly ? new List<int> { -1, -1 } : GetBattleSkillOrder(no, false);
    }

    // 防御（パレット10番）
    public List<int> GetBattleSkillNormalDefence(int no)
    {
        CharaDataSet cd = GetChara(no);
        SkillDataSet sd = cd != null ? GetPaletteSkill(cd, 10) : null;
        return cd != null && CheckUseSkill(cd, sd) ? new List<int> { sd.id, no } : new List<int> { -1, -1 };
    }

    /// <summary>
    /// Healer role: a revive skill for a fallen member, else a heal skill for the member with the
    /// lowest HP under 60%. Returns the skill id and the target slot.
    /// </summary>
    public List<int> GetBattleSkillHeal2(int no)
    {
        CharaDataSet cd = GetChara(no);
        if (cd == null)
        {
            return new List<int> { -1, -1 };
        }
        for (int i = 0; i < 9; i++)
        {
            SkillDataSet sd = GetPaletteSkill(cd, i);
            if (CheckUseSkill(cd, sd) && sd.CheckSkillType() == 2)
            {
                CommandInput ci = new CommandInput();
                ci.attackNo = no;
                ci.category.Set((int)eCommand.Skill, sd.id);
                // 60 is the HP% threshold; the returned target may be a row number when the
                // skill's scope is 6.
                if (GetTargetNoHP(ci, 60))
                {
                    return new List<int> { sd.id, ci.targetNo };
                }
            }
        }
        return new List<int> { -1, -1 };
    }
    #endregion

    #region ターン処理
    public void DecRecast()
    {
        for (int i = 0; i < PartyMax; i++)
        {
            CharaDataSet cd = GetChara(i);
            if (cd != null)
            {
                // Only the active palette of each battle member is ticked down.
                cd.palette[cd.paletteId].DecRecast();
            }
        }
    }

    /// <summary>
    /// End-of-round damage over time for 14 slots: [2i] HP, [2i+1] MP (negative = recovery),
    /// [28+i] the special effect code. Only living battle members are counted.
    /// </summary>
    public List<int> CheckDotDamage()
    {
        // 42 entries; slots 6-13 always stay 0.
        List<int> ret = new List<int>(new int[SlotMax * 3]);
        for (int i = 0; i < PartyMax; i++)
        {
            CharaDataSet cd = GetChara(i);
            if (cd == null || cd.Death)
            {
                continue;
            }
            List<int> de = cd.debuff.CheckDotDamage(cd.status.hp, cd.status.mp, cd.resist);
            List<int> bu = cd.buff.CheckDotDamage(cd.status.hp, cd.status.mp, cd.resist);
            // 活力・気力の魔石（ラウンド終了時に回復）
            float hpRec = Mathf.Min(cd.GetMstoneEffect(62), 0.1f);
            float mpRec = Mathf.Min(cd.GetMstoneEffect(63), 0.05f);
            ret[i * 2] = de[0] + bu[0] - (int)(cd.status.hp.max * hpRec);
            ret[i * 2 + 1] = de[1] + bu[1] - (int)(cd.status.mp.max * mpRec);
            // A debuff code wins over a buff code.
            ret[SlotMax * 2 + i] = de[2] != 0 ? de[2] : bu[2];
        }
        return ret;
    }
    #endregion

    #region 状態異常による行動の書き換え
    // 石化：防御しかできない
    public void SetBattleDE004(CommandInput ci)
    {
        CharaDataSet cd = GetChara(ci.attackNo);
        SkillDataSet sd = cd != null ? GetPaletteSkill(cd, 10) : null;
        // Without a defence skill in slot 10 the command is left as it was.
        if (sd != null && sd.id > -1)
        {
            ci.category.Set((int)eCommand.Skill, sd.id);
            ci.pattern = (int)COMMAND_PATTERN.PLAYER_P_TARGET;
            ci.targetNo = ci.attackNo;
        }
    }

    // 混乱：半分の確率で味方を狙う
    public void SetBattleDE005(CommandInput ci)
    {
        // A 50% roll to retarget a random member still standing in battle HP; the pattern changes
        // only when one is found.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            int t = GetAIRnd2(0);
            if (t > -1)
            {
                ci.pattern = (int)COMMAND_PATTERN.PLAYER_P_TARGET;
                ci.targetNo = t;
            }
        }
    }

    // かみつき（魅了）：攻撃は味方へ、支援・回復は敵へ
    public void SetBattleDE011(CommandInput ci, MonsterPartyDataSet mp)
    {
        SkillDataSet sd = ci.GetSkill();
        if (sd == null)
        {
            return;
        }
        if (sd.CheckSkillType() == 0)
        {
            CommandInput wk = new CommandInput(ci);
            // RANDOM with mode 1 leaves out the actor when GetAttack() is 0.
            int t = GetAITarget(wk, (int)TARGET_AI.RANDOM, 1);
            if (t > -1)
            {
                ci.pattern = (int)COMMAND_PATTERN.PLAYER_P_TARGET;
                ci.targetNo = t;
            }
        }
        else if (mp.GetTargetRandomAllAlive(ci))
        {
            ci.pattern = (int)COMMAND_PATTERN.PLAYER_M_TARGET;
        }
    }
    #endregion

    #region 変身
    /// <summary>
    /// Slot P now holds the character newId in place of origId (BU061).
    /// </summary>
    public void transformUnit(int newId, int origId, int P, GameObject panel)
    {
        CharaDataSet nc = charaData.Find(a => a.id == newId);
        CharaDataSet oc = charaData.Find(a => a.id == origId);
        if (nc == null || P < 0 || P >= member.Count)
        {
            return;
        }
        if (oc != null)
        {
            oc.buff.DelBuff("BU061");
        }
        // The slot changes before SetBattleHP, which reads the character from the slot.
        member[P] = newId;
        nc.unitChanged = true;
        nc.metamorphosis = origId;
        nc.SetAllStatus();
        // Filled to max before the battle HP copy, so the new form starts at full HP and MP.
        nc.status.hp.Max();
        nc.status.mp.Max();
        SetBattleHP(P);
        ShowPanel(panel, nc);
    }

    /// <summary>
    /// Ends a transformation: slot P goes back to backId.
    /// </summary>
    public void releaseUnit(int curId, int backId, int P, GameObject panel)
    {
        CharaDataSet cc = charaData.Find(a => a.id == curId);
        CharaDataSet bc = charaData.Find(a => a.id == backId);
        if (bc == null || P < 0 || P >= member.Count)
        {
            return;
        }
        if (cc != null)
        {
            cc.unitChanged = false;
            cc.metamorphosis = -1;
            cc.buff.DelBuff("BU061");
        }
        // Battle HP is then taken from backId's stored status.
        member[P] = backId;
        SetBattleHP(P);
        ShowPanel(panel, bc);
    }

    private void ShowPanel(GameObject panel, CharaDataSet cd)
    {
        if (panel != null && panel.GetComponent<unitBlockControl>() != null)
        {
            panel.GetComponent<unitBlockControl>().show(cd, limitBreak);
        }
    }
    #endregion
}
