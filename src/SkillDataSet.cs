/*
 * Holds one skill's serialized definition and live state, and turns them into numbers other
 * systems use. Most values come from effect entries looked up by id and scaled by level, either as
 * power + growth * level or through SkillEffect.GetPower(level). The passive setters add bonuses
 * to AbilityData or SoulPoint, GetBuffData and GetBuffDatas build buff records for a Buff, and the
 * Check methods answer eligibility questions. charge and recast are countdowns: ChargeSet or
 * RecastSet loads them, the Dec methods step them toward 0, and CheckUse stays false while either
 * is above 0. level, capped at maxLevel by LevelUp, feeds nearly every formula.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class SkillDataSet
{

    //スキルをどう表示するか
    public enum ScopeDisp
    {
        /// <summary>
        /// Each member is a distinct bit, so ChangeScopeDisp can OR several into one int; bits 10,
        /// 11 and 13 to 15 are not used.
        /// </summary>
        単体 = (1 << 0),
        グループ = (1 << 1),
        全体 = (1 << 2),
        陣営 = (1 << 3),
        味方 = (1 << 4),
        敵 = (1 << 5),
        除自 = (1 << 6),
        本人 = (1 << 7),
        個別 = (1 << 8),
        範囲 = (1 << 9),
        オーバーキル = (1 << 12),
        ランダム = (1 << 16)
    }

    public enum skillType { normal, limited, perk }  // classification 0..2

    public int id;                          // ＩＤ番号
    public string name;                     // スキル名
    /// <summary>
    /// CheckUse treats -1 as not bound to any character, and for that value it skips its level
    /// check.
    /// </summary>
    public int characters;                  // 対象キャラクターＩＤ
    public int category;                    // スキル分類
    public int type;                        // スキル属性
    public int attribute;                   // スキル攻撃属性
    /// <summary>
    /// The first CheckPassive overload only counts skills whose classification is 2.
    /// </summary>
    public int classification;              // スキル系統
    /// <summary>
    /// level is the multiplier in every growth formula; at 0 or below, the passive setters and
    /// CheckPassive contribute nothing, and CheckUse refuses skills bound to a character.
    /// </summary>
    public int level;                       // 現在の強化レベル
    public int maxLevel;                    // 最大強化レベル
    public int usePoint;                    // 強化費用
    /// <summary>
    /// movement.condition gates the passive checks: 0 always passes, 1 needs the index below sw,
    /// and 2 needs it at or above sw.
    /// </summary>
    public Movement movement;               // スキル起動形態
    public int useMP;                       // スキル消費MP
    public int growthMP;                    // スキル消費MP増加分
    public int maximum;                     // スキル限界レベル
    public int penLevel;                    // スキルペナルティレベル
    /// <summary>
    /// ChangeScopeDisp maps 0..11 to target bits; any other value gives no target bits.
    /// </summary>
    public int scope;                       // スキル影響範囲
    public int range;                       // スキル射程
    public int hit;                         // スキル的中率
    /// <summary>
    /// For display, 0 picks 個別 or 範囲 depending on whether 単体 is set; 1 and 3 add オーバーキル, and 2 and
    /// 3 add ランダム.
    /// </summary>
    public int display;                     // スキル名表示タイプ
    /// <summary>
    /// recast and charge are countdowns loaded from their Basic values, and CheckUse blocks while
    /// either is above 0.
    /// </summary>
    public int recast;                      // スキル再使用間隔
    public int recastBasic;                 // スキル再使用間隔（基本）
    public int charge;                      // スキルリチャージ間隔
    public int chargeBasic;                 // スキルリチャージ間隔（基本）
    /// <summary>
    /// Lookups here use Find or FindIndex, so only the first entry with a given id counts, except
    /// in the passive setters and CheckDEOnly, which scan every entry.
    /// </summary>
    public List<SkillEffect> effect;        // スキル効果
    public List<Premise> premise;           // スキル発動条件
    public string extendPremise;             // スキル発動条件拡張部
    public int displayTarget;
    public List<int> displayEffect;
    public List<string> displaySound;
    public List<string> icon;               // ライバル情報用アイコンファイル名
    public string comment;
    public List<string> voice;

    public SkillDataSet()
    {
        // Every list starts empty rather than null, so the foreach and Find calls below can run on
        // a fresh instance; id and characters start at -1.
        id = -1;
        name = string.Empty;
        characters = -1;
        category = 0;
        type = 0;
        attribute = 0;
        classification = 0;
        level = 0;
        maxLevel = 0;
        usePoint = 0;
        movement = new Movement();
        useMP = 0;
        growthMP = 0;
        maximum = 0;
        penLevel = 0;
        scope = 0;
        range = 0;
        hit = 0;
        display = 0;
        recast = 0;
        recastBasic = 0;
        charge = 0;
        chargeBasic = 0;
        effect = new List<SkillEffect>();
        premise = new List<Premise>();
        extendPremise = string.Empty;
        displayTarget = 0;
        displayEffect = new List<int>();
        displaySound = new List<string>();
        icon = new List<string>();
        voice = new List<string>();
        comment = string.Empty;
    }

    public SkillDataSet(SkillDataSet dat)
    {
        // Value fields and strings are assigned, since strings are immutable. movement is rebuilt
        // through Movement's copy constructor, and each list is passed through
        // CloneObj.CloneObject instead of being assigned directly. dat must not be null.
        id = dat.id;
        name = dat.name;
        characters = dat.characters;
        category = dat.category;
        type = dat.type;
        attribute = dat.attribute;
        classification = dat.classification;
        level = dat.level;
        maxLevel = dat.maxLevel;
        usePoint = dat.usePoint;
        movement = new Movement(dat.movement);
        useMP = dat.useMP;
        growthMP = dat.growthMP;
        maximum = dat.maximum;
        penLevel = dat.penLevel;
        scope = dat.scope;
        range = dat.range;
        hit = dat.hit;
        display = dat.display;
        recast = dat.recast;
        recastBasic = dat.recastBasic;
        charge = dat.charge;
        chargeBasic = dat.chargeBasic;
        effect = CloneObj.CloneObject<List<SkillEffect>>(dat.effect);
        premise = CloneObj.CloneObject<List<Premise>>(dat.premise);
        extendPremise = dat.extendPremise;
        displayTarget = dat.displayTarget;
        displayEffect = CloneObj.CloneObject(dat.displayEffect);
        displaySound = CloneObj.CloneObject(dat.displaySound);
        icon = CloneObj.CloneObject(dat.icon);
        voice = CloneObj.CloneObject(dat.voice);
        comment = dat.comment;

    }

    public void Set(SkillDataSet dat)
    {
        // Copies the same fields as the copy constructor, but movement is updated in place through
        // movement.Set, so this instance's movement must already exist; the lists are replaced
        // with CloneObject results.
        id = dat.id;
        name = dat.name;
        characters = dat.characters;
        category = dat.category;
        type = dat.type;
        attribute = dat.attribute;
        classification = dat.classification;
        level = dat.level;
        maxLevel = dat.maxLevel;
        usePoint = dat.usePoint;
        movement.Set(dat.movement);
        useMP = dat.useMP;
        growthMP = dat.growthMP;
        maximum = dat.maximum;
        penLevel = dat.penLevel;
        scope = dat.scope;
        range = dat.range;
        hit = dat.hit;
        display = dat.display;
        recast = dat.recast;
        recastBasic = dat.recastBasic;
        charge = dat.charge;
        chargeBasic = dat.chargeBasic;
        effect = CloneObj.CloneObject<List<SkillEffect>>(dat.effect);
        premise = CloneObj.CloneObject<List<Premise>>(dat.premise);
        extendPremise = dat.extendPremise;
        displayTarget = dat.displayTarget;
        displayEffect = CloneObj.CloneObject(dat.displayEffect);
        displaySound = CloneObj.CloneObject(dat.displaySound);
        icon = CloneObj.CloneObject(dat.icon);
        voice = CloneObj.CloneObject(dat.voice);
        comment = dat.comment;

    }

    public int ChangeScopeDisp()
    {
        // Example with scope 4 and display 0: 本人|味方|単体 = 128+16+1 = 145, and since 単体 is set, 個別
        // is added, returning 401. With scope 2 and display 0: 敵|全体 = 36, with no 単体, so 範囲 is
        // added, giving 548.
        int disp = 0;

        switch (scope)
        {

            case 0:
                disp = (int)ScopeDisp.敵 | (int)ScopeDisp.単体;
                break;
            case 1:
                disp = (int)ScopeDisp.敵 | (int)ScopeDisp.グループ;
                break;
            case 2:
                disp = (int)ScopeDisp.敵 | (int)ScopeDisp.全体;
                break;
            case 3:
                disp = (int)ScopeDisp.敵 | (int)ScopeDisp.陣営;
                break;
            case 4:
                disp = (int)ScopeDisp.本人 | (int)ScopeDisp.味方 | (int)ScopeDisp.単体;
                break;
            case 5:
                disp = (int)ScopeDisp.味方 | (int)ScopeDisp.単体;
                break;
            case 6:
                disp = (int)ScopeDisp.味方 | (int)ScopeDisp.グループ;
                break;
            case 7:
                disp = (int)ScopeDisp.味方 | (int)ScopeDisp.全体;
                break;
            case 8:
                disp = (int)ScopeDisp.味方 | (int)ScopeDisp.陣営;
                break;
            case 9:
                disp = (int)ScopeDisp.敵 | (int)ScopeDisp.味方 | (int)ScopeDisp.全体;
                break;
            case 10:
                disp = (int)ScopeDisp.敵 | (int)ScopeDisp.味方 | (int)ScopeDisp.陣営;
                break;
            case 11:
                disp = (int)ScopeDisp.除自 | (int)ScopeDisp.敵 | (int)ScopeDisp.味方 | (int)ScopeDisp.陣営;
                break;
        }

        // A scope outside 0..11 leaves disp at 0, so display 0 then returns 範囲 alone (512); a
        // display outside 0..3 leaves the scope bits unchanged.
        switch (display)
        {

            case 0:
                disp = ((disp & (int)ScopeDisp.単体) != 0) ? disp | (int)ScopeDisp.個別 : disp | (int)ScopeDisp.範囲;
                break;

            case 1:
                disp |= (int)ScopeDisp.個別 | (int)ScopeDisp.オーバーキル;
                break;
            case 2:
                disp |= (int)ScopeDisp.個別 | (int)ScopeDisp.ランダム;
                break;
            case 3:
                disp |= (int)ScopeDisp.個別 | (int)ScopeDisp.オーバーキル | (int)ScopeDisp.ランダム;
                break;
        }

        return disp;
    }

    public bool CheckOverKill()
    {
        // True only for display 1 or 3, the same two codes that add the オーバーキル bit in
        // ChangeScopeDisp.
        if (display != 1 && display != 3)
            return false;

        return true;

    }

    //スキル分類
    public int CheckSkillType()
    {
        // Folds type into three buckets: 0 or 1 give 0, 2 or 3 give 1, and any other value,
        // negatives included, gives 2.
        if (type == 0 || type == 1)
            return 0;
        else if (type == 2 || type == 3)
            return 1;
        else
            return 2;
    }

    public int CheckSupportSkill(string st)
    {
        // Returns -1 unless st is "ST001"; then the result is the truncated square root of level
        // plus 1, so level 4 gives 3 and level 8 also gives 3 (2.83 truncates to 2).
        int val = -1;

        if (st == "ST001")
            val = (int)Mathf.Sqrt((float)level) + 1;

        return val;
    }

    //ステータス変化（所有者が参照）
    public void SetStatusPassiveHpMax(AbilityData dat)
    {
        // Each passive setter returns early when level is 0 or below, then adds power + growth *
        // level for every effect with its id, so duplicate entries stack; for example, power 10,
        // growth 2 and level 3 add 16.
        if (level <= 0)
            return;

        foreach (var skill in effect)
        {
            if (skill.id == "PA001")
                dat.hp.AddMax(skill.power + skill.growth * level);
        }
    }

    public void SetStatusPassiveMpMax(AbilityData dat)
    {
        if (level <= 0)
            return;

        foreach (var skill in effect)
        {
            if (skill.id == "PA002")
                dat.mp.AddMax(skill.power + skill.growth * level);
        }
    }

    //ＳＰ値最大変化の追加（6/30）
    public void SetStatusPassiveSpMax(SoulPoint dat)
    {
        // Follows the same pattern, but adds to a SoulPoint directly rather than through
        // AbilityData.
        if (level <= 0)
            return;

        foreach (var skill in effect)
        {
            if (skill.id == "PA003")
                dat.AddMax(skill.power + skill.growth * level);
        }
    }

    public void SetStatusPassivePow(AbilityData dat)
    {
        if (level <= 0)
            return;

        foreach (var skill in effect)
        {
            if (skill.id == "PA004")
                dat.AddPow(skill.power + skill.growth * level);
        }
    }
    public void SetStatusPassiveDef(AbilityData dat)
    {
        if (level <= 0)
            return;

        foreach (var skill in effect)
        {
            if (skill.id == "PA005")
                dat.AddDef(skill.power + skill.growth * level);
        }
    }
    public void SetStatusPassiveAgi(AbilityData dat)
    {
        if (level <= 0)
            return;

        foreach (var skill in effect)
        {
            if (skill.id == "PA006")
                dat.AddAgi(skill.power + skill.growth * level);
        }
    }
    public void SetStatusPassiveTec(AbilityData dat)
    {
        if (level <= 0)
            return;

        foreach (var skill in effect)
        {
            if (skill.id == "PA007")
                dat.AddTec(skill.power + skill.growth * level);
        }
    }
    public void SetStatusPassiveMnd(AbilityData dat)
    {
        if (level <= 0)
            return;

        foreach (var skill in effect)
        {
            if (skill.id == "PA008")
                dat.AddMnd(skill.power + skill.growth * level);
        }
    }
    public void SetStatusPassiveShe(AbilityData dat)
    {
        if (level <= 0)
            return;

        foreach (var skill in effect)
        {
            if (skill.id == "PA009")
                dat.AddShe(skill.power + skill.growth * level);
        }
    }

    public int GetEffectPower(string eid)
    {
        // Returns SkillEffect.GetPower(level) for the first effect with id eid, or -1 when there
        // is none.
        int val = -1;

        SkillEffect skef = effect.Find(a => a.id == eid);

        if (skef != null)
        {
            val = skef.GetPower(level);
        }

        return val;

    }

    public int SetEffectPower(string eid, int val)
    {
        // This method and the next two forward to the first effect matching eid and return what
        // SkillEffect returns; -1 means no effect has that id.
        int newVal = -1;

        SkillEffect skef = effect.Find(a => a.id == eid);

        if (skef != null)
        {
            newVal = skef.SetPower(val);
        }

        return newVal;
    }

    public int AddEffectPower(string eid, int val)
    {
        int newVal = -1;

        SkillEffect skef = effect.Find(a => a.id == eid);

        if (skef != null)
        {
            newVal = skef.AddPower(val);
        }

        return newVal;

    }

    public int SubEffectPower(string eid, int val)
    {
        int newVal = -1;

        SkillEffect skef = effect.Find(a => a.id == eid);

        if (skef != null)
        {
            newVal = skef.SubPower(val);
        }

        return newVal;

    }


    #region//効果処理
    //デバフのみ？
    public bool CheckDEOnly()
    {
        // True when every effect's id begins with "DE"; an empty effect list also yields true,
        // because both counts are 0.
        List<SkillEffect> skef = effect.FindAll(a => a.id.Substring(0, 2) == "DE");

        bool b = false;

        if (skef != null)
        {
            if (skef.Count == effect.Count)
                b = true;
        }
        return b;
    }

    public bool CheckDEOnly2()
    {
        // True when there is no AT001 effect and at least one DE or WE effect, unless an OT effect
        // is also present.
        bool b = false;

        List<SkillEffect> skef1 = effect.FindAll(a => a.id == "AT001");

        List<SkillEffect> skef2 = effect.FindAll(a => a.id.Substring(0, 2) == "OT");

        List<SkillEffect> skef3 = effect.FindAll(a => a.id.Substring(0, 2) == "DE");
        List<SkillEffect> skef4 = effect.FindAll(a => a.id.Substring(0, 2) == "WE");

        if (skef1.Count == 0)
            if (skef3.Count > 0 || skef4.Count > 0)
                b = true;

        // This test runs after the first, so an OT entry turns a DE or WE match back to false.
        if (skef1.Count == 0)
            if (skef2.Count > 0)
                b = false;

        return b;
    }

    public bool CheckEffect(string eid)
    {
        SkillEffect skef = effect.Find(a => a.id == eid);

        if (skef != null)
            return true;
        else
            return false;

    }

    public BuffData GetBuffData(string eid, AbilityData status)
    {
        // Builds one BuffData for effect eid. When the skill has no such effect, or eid matches no
        // case, the freshly constructed BuffData is returned unchanged. Depending on the case,
        // power comes from the raw skef.power or from skef.GetPower(level).
        BuffData dat = new BuffData();


        var udata = gameDatas.Instance.userData;
        var pdata = udata.PlayerPartyData;


        BuffData extRemainBuff = new BuffData();
        BuffData extUnstableBuff = new BuffData();



        // A BU010 effect supplies the remain override that most cases use; it is built from
        // GetPower(level) / 10, and set to null when absent so the cases can test for it.
        SkillEffect skef = effect.Find(a => a.id == "BU010");

        if (skef != null)
        {
            extRemainBuff.Set(skef.id, skef.power, skef.GetPower(level) / 10);
        }
        else
        {
            extRemainBuff = null;
        }


        // BU002 gives a second override that only BU001 consults, and there it takes priority over
        // BU010.
        skef = effect.Find(a => a.id == "BU002");
        if (skef != null)
        {
            extUnstableBuff.Set(skef.id, skef.power, skef.GetPower(level));
        }
        else
        {
            extUnstableBuff = null;
        }


        skef = effect.Find(a => a.id == eid);

        if (skef != null)
        {
            switch (eid)
            {
                case "BU001":       /*カウンター*/
                    dat.power = skef.power;
                    skef = effect.Find(a => a.id == "BU002");
                    // Priority order: the BU002 remain, then the BU010 remain, then 1.
                    dat.remain = (extUnstableBuff != null) ? extUnstableBuff.remain : (extRemainBuff != null) ? extRemainBuff.remain : 1;
                    dat.id = eid;
                    break;
                case "BU003":       /*吸収*/
                case "BU004":       /*反射*/
                    dat.power = skef.GetPower(level);
                    dat.remain = (extRemainBuff != null) ? extRemainBuff.remain : skef.GetPower(level);
                    dat.id = eid;
                    break;
                case "BU013":       /*怒*/
                case "BU014":       /*哀*/
                case "BU015":       /*魅*/
                case "BU030":       /*畏*/
                case "BU031":       /*玩*/
                case "BU032":       /*慈*/
                    dat.power = skef.power;
                    dat.remain = (extRemainBuff != null) ? extRemainBuff.remain : skef.GetPower(level);
                    dat.id = eid;
                    break;
                case "BU005":       /*命中強化*/
                case "BU006":       /*重攻撃力増強*/
                case "BU007":       /*障壁無視*/
                case "BU008":       /*絶対重攻撃力*/
                case "BU011":       /*満腹*/
                case "BU026":       /*呪撃力増強*/
                    dat.power = skef.GetPower(level);
                    dat.remain = (extRemainBuff != null) ? extRemainBuff.remain : 10;
                    dat.id = eid;
                    break;
                case "BU009":       /*背水*/
                    dat.power = 0;
                    dat.remain = 0;
                    dat.id = eid;
                    break;
                case "BU012":       /*攻撃不能*/
                    // Neither this case nor BU021 and BU061 consult the BU010 override.
                    dat.power = skef.GetPower(level);
                    dat.remain = skef.GetPower(level);
                    dat.id = eid;
                    break;
                case "BU016":       /*混乱*/
                    dat.power = skef.power;
                    dat.remain = (extRemainBuff != null) ? extRemainBuff.remain : skef.GetPower(level);
                    dat.id = eid;
                    break;

                case "BU017":       /*防御強化*/
                case "ST001":       /*堅固*/
                case "ST002":       /*守護*/
                case "ST003":       /*鋼鉄*/
                case "ST004":       /*硬質*/
                case "ST005":       /*障壁*/
                case "ST006":       /*守勢*/
                case "ST007":       /*隠密障壁*/
                case "ST008":       /*平防御*/
                    dat.power = skef.GetPower(level);
                    dat.remain = (extRemainBuff != null) ? extRemainBuff.remain : 10;
                    dat.id = eid;
                    break;

                case "BU018":       /*挑発*/
                    dat.power = skef.GetPower(level);
                    dat.remain = (extRemainBuff != null) ? extRemainBuff.remain : 5;
                    dat.id = eid;
                    break;

                case "BU019":   /*回避命中強化*/
                case "BU020":   /*魔法攻撃力増強*/
                case "BU024":   /*治撃力増強*/
                case "BU025":   /*標的*/
                    dat.power = skef.GetPower(level);
                    dat.remain = (extRemainBuff != null) ? extRemainBuff.remain : 10;
                    dat.id = eid;
                    break;
                case "BU021":   /*復讐*/
                    dat.power = skef.power;
                    dat.remain = 1;
                    dat.id = eid;
                    break;
                case "BU022":   /*攻撃無効*/
                    dat.power = skef.GetPower(level);
                    dat.remain = (extRemainBuff != null) ? extRemainBuff.remain : 2;
                    dat.id = eid;
                    break;
                case "BU023":   /*潜伏*/
                    dat.power = skef.GetPower(level);
                    dat.remain = (extRemainBuff != null) ? extRemainBuff.remain : 10;
                    dat.id = eid;
                    break;

                case "BU027":   /*指揮*/
                case "BU028":   /*報酬*/
                case "BU029":   /*鼓舞*/
                    dat.power = skef.GetPower(level);
                    dat.remain = (extRemainBuff != null) ? extRemainBuff.remain : 5;
                    dat.id = eid;
                    break;
                case "BU034":   /*高潔*/
                case "BU035":   /*攻撃--*/
                case "BU036":   /*魔攻--*/
                case "BU037":   /*拡散*/
                case "BU038":   /*収束*/
                case "BU039":   /*落胆*/
                case "BU040":   /*沈黙*/
                case "BU041":   /*麻痺*/
                case "BU042":   /*脆弱*/
                case "BU043":   /*崩し*/
                case "BU044":   /*盲目*/
                case "BU045":   /*減速*/
                    // Integer division runs before the square root: she 95 gives 9, whose root
                    // truncates to 3, and that is added to the level power.
                    dat.power = skef.GetPower(level) + (int)Mathf.Sqrt((float)(status.she / 10));
                    dat.remain = (extRemainBuff != null) ? extRemainBuff.remain : 10;
                    dat.id = eid;
                    break;
                case "BU052":       /*かばう*/
                case "BU053":       /*かばわれる*/
                    // Multiplication runs before division, so power 30 with she 150 gives 4500 /
                    // 100 = 45 without truncating first.
                    dat.power = skef.GetPower(level) * status.she / 100;
                    dat.remain = (extRemainBuff != null) ? extRemainBuff.remain : 10;
                    dat.id = eid;
                    break;

                case "BU054":   /*怒MAX*/
                case "BU055":   /*喜MAX*/
                case "BU056":   /*哀MAX*/
                case "BU057":   /*憎MAX*/
                case "BU058":   /*恐MAX*/
                case "BU059":   /*玩MAX*/
                case "BU060":   /*慈MAX*/
                    dat.power = skef.GetPower(level);
                    dat.remain = (extRemainBuff != null) ? extRemainBuff.remain : 5;

                    dat.id = eid;
                    break;

                case "BU061":
                    dat.power = skef.GetPower(level);
                    // remain is fixed at 999, regardless of any override.
                    dat.remain = 999;
                    dat.id = eid;
                    break;

            }


        }
        return dat;
    }

    public Buff GetBuffDatas(AbilityData status)
    {
        // Calls GetBuffData for each effect in list order, and passes to set.SetBuff only results
        // that are non-null and whose id is not string.Empty.
        Buff set = new Buff();

        BuffData dat = new BuffData();

        for (int i = 0; i < effect.Count; i++)
        {
            BuffData newData = GetBuffData(effect[i].id, status);

            dat = newData;

            if (newData != null && dat.id != string.Empty)
            {
                set.SetBuff(dat);
            }
        }

        return set;
    }




    public int CheckPassive(int cha, int group, int sw, string sid)
    {
        // Returns power + growth * level for the first effect sid, or 0. It needs a skill of
        // character cha with classification 2 and level above 0, whose movement.condition allows
        // group against sw. For example, condition 1 with sw 3 passes for group 2 and fails for
        // group 3.
        int result = -1;
        if (characters == cha && classification == 2 && level > 0)
        {
            if (movement.condition == 0 || (movement.condition == 1 && group < sw) || (movement.condition == 2 && group >= sw))
                result = effect.FindIndex(a => a.id == sid);
        }

        if (result == -1)
        {
            return 0;
        }
        else
        {
            return effect[result].power + effect[result].growth * level;
        }

    }

    public int CheckPassiveID(int cha, int group, int sw, string sid)
    {
        // Uses the same gates without the classification test, and returns this skill's id when
        // effect sid exists, otherwise -1.
        if (characters == cha && level > 0)
        {
            if (movement.condition == 0 || (movement.condition == 1 && group < sw) || (movement.condition == 2 && group >= sw))
            {
                if (effect.FindIndex(a => a.id == sid) > -1)
                    return id;
            }
        }

        return -1;
    }

    public int CheckAttPassive(int atr, int idx, int sw)
    {
        // Maps atr 0..5 onto PA024..PA029 and returns power + growth * level for the first match;
        // an atr outside that range or a failed condition gives 0. Neither character nor level is
        // checked, so at level 0 the base power is still returned.
        int result = -1;

        if (movement.condition == 0 || (movement.condition == 1 && idx < sw) || (movement.condition == 2 && idx >= sw))
        {
            switch (atr)
            {
                case 0:
                    result = effect.FindIndex(a => a.id == "PA024");
                    break;
                case 1:
                    result = effect.FindIndex(a => a.id == "PA025");
                    break;
                case 2:
                    result = effect.FindIndex(a => a.id == "PA026");
                    break;
                case 3:
                    result = effect.FindIndex(a => a.id == "PA027");
                    break;
                case 4:
                    result = effect.FindIndex(a => a.id == "PA028");
                    break;
                case 5:
                    result = effect.FindIndex(a => a.id == "PA029");
                    break;
            }
        }

        if (result == -1)
        {
            return 0;
        }
        else
        {
            return effect[result].power + effect[result].growth * level;
        }

    }

    public int CheckDefPassive(int atr, int idx, int sw)
    {
        // Works like CheckAttPassive, with atr 0..5 mapped to PA018..PA023 instead.
        int result = -1;

        if (movement.condition == 0 || (movement.condition == 1 && idx < sw) || (movement.condition == 2 && idx >= sw))
        {
            switch (atr)
            {

                case 0:
                    result = effect.FindIndex(a => a.id == "PA018");
                    break;
                case 1:
                    result = effect.FindIndex(a => a.id == "PA019");
                    break;
                case 2:
                    result = effect.FindIndex(a => a.id == "PA020");
                    break;
                case 3:
                    result = effect.FindIndex(a => a.id == "PA021");
                    break;
                case 4:
                    result = effect.FindIndex(a => a.id == "PA022");
                    break;
                case 5:
                    result = effect.FindIndex(a => a.id == "PA023");
                    break;
            }
        }
        if (result == -1)
        {
            return 0;
        }
        else
        {
            return effect[result].power + effect[result].growth * level;
        }

    }

    public int CheckPassive(int id, int idx, string sid, int sw)
    {
        // Told apart from the first CheckPassive by the string's position: sid comes third and sw
        // last. It checks character and level but not classification.
        int result = -1;

        if (characters == id && level > 0)
        {
            if (movement.condition == 0 || (movement.condition == 1 && idx < sw) || (movement.condition == 2 && idx >= sw))
            {
                result = effect.FindIndex(a => a.id == sid);
            }
        }

        if (result == -1)
        {
            return 0;
        }
        else
        {
            return effect[result].power + effect[result].growth * level;
        }

    }



    //攻撃力を取得

    public int culcPower()
    {
        // Later matches override earlier ones, so AT999 wins over RE001, which wins over AT001.
        // The AT999 value is divided by 10 with truncation: power 25, growth 3 and level 2 give 31
        // / 10 = 3. No match, or an empty list, gives 0.
        int power = 0;

        if (effect.Count == 0)
            return power;

        SkillEffect skef = effect.Find(a => a.id == "AT001");
        SkillEffect skef2 = effect.Find(a => a.id == "RE001");
        SkillEffect skef3 = effect.Find(a => a.id == "AT999");

        if (skef != null)
        {
            power = skef.power + skef.growth * level;
        }

        if (skef2 != null)
        {
            power = skef2.power + skef2.growth * level;
        }

        if (skef3 != null)
        {
            power = (skef3.power + skef3.growth * level) / 10;
        }


        return power;

    }

    //スキル消費MPを計算

    public int culcMP()
    {
        // For example, useMP 5, growthMP 2 and level 3 cost 11.
        return useMP + growthMP * level;
    }

    //チャージ系統

    public int CalPowRepair()
    {
        // Takes the first effect in list order whose id is RE001 or RE004 and returns its
        // GetPower(level), or 0 when neither is present.
        int pow = 0;

        SkillEffect skef2 = effect.Find(a => (a.id == "RE001" || a.id == "RE004"));

        if (skef2 != null)
        {

            pow = skef2.GetPower(level);

        }

        return pow;
    }




    #endregion




    #region//レベルアップ
    public bool CheckLevelUp()
    {
        // LevelUp relies on this check, so LevelUp never raises level past maxLevel.
        if (level < maxLevel)
            return true;
        else
            return false;

    }

    public void LevelUp()
    {
        if (CheckLevelUp())
            level++;
    }

    public int CheckLevelUpUsePoint()
    {
        // The next level costs (level + 1) * usePoint, so level 2 with usePoint 100 costs 300; the
        // result is -1 once level has reached maxLevel.
        if (CheckLevelUp())
            return (level + 1) * usePoint;
        else
            return -1;
    }

    public int ReductUsePoint()
    {
        // Sums every step cost paid to reach the current level, usePoint * level * (level + 1) /
        // 2; level 3 with usePoint 100 gives 600, matching 100 + 200 + 300 from
        // CheckLevelUpUsePoint.
        return (((level * (level + 1)) / 2) * usePoint);
    }
    #endregion

    //使用状態
    #region//使用処理
    public bool CheckUse()
    {
        // Usable only when both countdowns are 0. A characters value of -1 skips the level check,
        // any other value needs level above 0, and values below -1 always fail. For example,
        // characters -1 at level 0 is usable, but characters 5 at level 0 is not.
        if (charge > 0 || recast > 0 || (characters != -1 && (characters <= -1 || level <= 0)))
        {
            return false;
        }
        return true;
    }


    public void ChargeSet()
    {
        charge = chargeBasic;
    }

    public void ChargeDec()
    {
        // Clamped so repeated decrements stop at 0 instead of going negative.
        charge = (charge > 0) ? charge - 1 : 0;
    }


    public void RecastSet(bool h, float c)
    {

        // With h false, recast is recastBasic * c truncated, plus 1; with h true, recastBasic is
        // first halved by integer division. For recastBasic 5 and c 1.5, false gives 7 + 1 = 8,
        // and true gives 2 * 1.5 = 3, plus 1 = 4.
        recast = (!h) ? (int)((recastBasic * c)) + 1 : (int)(((recastBasic / 2) * c)) + 1;
    }

    public void RecastDec()
    {
        // Uses the same clamp at 0 as ChargeDec.
        recast = (recast > 0) ? recast - 1 : 0;
    }

    public void SkillInit()
    {
        // Only the charge countdown is reloaded; recast keeps its current value.
        ChargeSet();
    }
    #endregion
    //スキルの実装部
    public string GetEffectList()
    {
        // Appends each effect's name, id, power and growth after a fixed label; an empty list
        // returns the label alone.
        string s = "スキル効果：";

        foreach (SkillEffect e in effect)
        {
            s += "【" + e.name + "[" + e.id + "]】 性能=" + e.power.ToString() + " 成長=" + e.growth.ToString();
        }

        return s;
    }


    public bool CheckAttribute()
    {
        // True only when both type and attribute are 0.
        if (type != 0 || attribute != 0)
            return false;

        return true;
    }


}
