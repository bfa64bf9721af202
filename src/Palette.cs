/*
 * Holds eleven equipped-skill slots and answers battle queries about them. Slots 0-8 are the
 * editable palette and slots 9 and 10 hold the two neutral skills. Each slot keeps a skill id,
 * where a negative id marks an empty slot, plus SkillDataSet data looked up by that id in the
 * user's skill list. The counting helpers sort skill types into three groups: 0-1, 2-3 and 4-5.
 * The attack-power and random-selection methods build on those groups to pick a skill that fits an
 * MP budget, and the edit methods swap or move an already equipped skill instead of adding a
 * second copy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class Palette
{
    #region クラス変数

    /// <summary>
    /// Indexed by fixed position and always given eleven entries by the constructor. Other methods
    /// index it directly: CountType reads 0-7, CountType2 reads from 9, and PaletteClear clears
    /// 0-8.
    /// </summary>
    public List<SkillList> skills;      //実際の装備一覧

    /// <summary>
    /// Read through on every access, so each lookup sees the current user skill list rather than a
    /// snapshot.
    /// </summary>
    private List<SkillDataSet> sdat { get { return gameDatas.Instance.userData.SkillData; } }
    #endregion

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public Palette()
    {
        // Slot order is fixed, and the copy constructor and Set copy into these positions by
        // index.
        skills = new List<SkillList>();
        skills.Add(new SkillList());        //0番目格闘
        skills.Add(new SkillList());        //1番目格闘
        skills.Add(new SkillList());        //2番目格闘
        skills.Add(new SkillList());        //3番目格闘
        skills.Add(new SkillList());        //4番目格闘
        skills.Add(new SkillList());        //5番目格闘
        skills.Add(new SkillList());        //6番目格闘
        skills.Add(new SkillList());        //7番目格闘
        skills.Add(new SkillList());        //8番目
        skills.Add(new SkillList());        //9ニュートラルスキル1
        skills.Add(new SkillList());        //10ニュートラルスキル2
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public Palette(Palette dat) : this()
    {
        // Rehydrates the source palette in place: any slot with an id but no resolved data gets
        // its definition from the user data. The new instance's slots then take over the source's
        // contents.
        int i = 0;
        // Slots are matched by position, so the source must not have more slots than the eleven
        // created by this().
        foreach (SkillList sl in dat.skills)
        {
            if ((sl.id > -1) && (sl.skillData == null))
            {
                sl.Set(sdat.Find((SkillDataSet a) => { return (a.id == sl.id); }));
            }
            if (sl.id > -1) skills[i].Set(sl); else skills[i].Clear();
            i++;
        }
    }

    /// <summary>
    /// Does the same copy as the copy constructor, but into this existing palette. Source slots
    /// that have an id but no data are first resolved from the user skill list, which also changes
    /// the source. Each target slot then copies its source slot, or is cleared when the source id
    /// is negative.
    /// </summary>
    public void Set(Palette dat)
    {
        int i = 0;
        foreach (SkillList sl in dat.skills)
        {
            if ((sl.id > -1) && (sl.skillData == null))
            {
                sl.Set(sdat.Find((SkillDataSet a) => { return (a.id == sl.id); }));
            }
            if (sl.id > -1) skills[i].Set(sl); else skills[i].Clear();
            i++;
        }
    }

    /// <summary>
    /// クールタイムクロック回復を設定（半分完了リセット）
    /// </summary>
    public void SetRecast(int pidx, bool half,float comeback)
    {
        // Out-of-range indices are ignored; the recast state itself lives on the slot's
        // SkillDataSet.
        if ((pidx > -1)&&(pidx < skills.Count))
        {
            skills[pidx].skillData.RecastSet(half, comeback);
        }
    }

    /// <summary>
    /// クールタイムカウント
    /// </summary>
    public void DecRecast()
    {
        for (int i = 0; i < skills.Count; i++)
        {
            // Only equipped slots tick their cooldown; empty slots are skipped.
            if (skills[i].id > -1)
            {
                skills[i].skillData.RecastDec();
            }
        }
    }

    /// <summary>
    /// Scans slots 0-7 only. With sw 10 it returns three counts [types 0-1, types 2-3, types 4-5]
    /// over every equipped skill. With sw 0, 1 or 2 it returns the slot indices of usable equipped
    /// skills in that group. Any other sw returns an empty list, and types outside 0-5 are never
    /// counted.
    /// </summary>
    public List<int> CountType(int sw)
    {
        List<int> n = new List<int> { 0,0,0};

        List<int> id = new List<int>();

        for (int i = 0;i< 8; i++)
        {
            // sw 10 skips the CheckUse test, so the counts include skills that are currently
            // unusable.
            if ((sw == 10) || (skills[i].skillData.CheckUse()))
            {
                if (skills[i].id > -1)
                {
                    switch (skills[i].skillData.type)
                    {
                        case 0://近接攻撃
                        case 1://遠隔攻撃
                            n[0]++;
                            if (sw == 0)
                            {
                                id.Add(i);
                            }
                            break;
                        case 2://近接状態
                        case 3://遠隔状態
                            n[1]++;
                            if (sw == 1)
                            {
                                id.Add(i);
                            }
                            break;
                        case 4://特殊技（攻）
                        case 5://特殊技（状態）
                            n[2]++;
                            if (sw == 2)
                            {
                                id.Add(i);
                            }
                            break;
                    }
                }
            }
        }
        // Example: slots 0-7 holding types 0, 1 and 4 with five empty slots give [2, 0, 1] for sw
        // 10, and [0, 1] for sw 0 when both attack skills are usable.
        if (sw == 10)
        {
            return n;
        }
        else
        {
            return id;
        }
    }

    /// <summary>
    /// スキルの種類別の数取得
    /// </summary>
    public List<int> CountType2(int sw,int attid)
    {
        // Uses the same grouping and return rule as CountType, but over the neutral slots from
        // index 9 to the end. Usability is always checked here, even for sw 10.
        List<int> n = new List<int> { 0, 0, 0 };

        List<int> id = new List<int>();

        // Starting at 9 leaves slot 8 out of both CountType and CountType2.
        for (int i = 9; i < skills.Count; i++)
        {
            if (skills[i].skillData.CheckUse() && skills[i].id > -1)
            {
                switch (skills[i].skillData.type)
                {
                    case 0://近接攻撃
                    case 1://遠隔攻撃
                        n[0]++;
                        if (sw == 0)
                        {
                            id.Add(i);
                        }
                        break;
                    case 2://近接状態
                    case 3://遠隔状態
                        n[1]++;
                        if (sw == 1)
                        {
                            id.Add(i);
                        }
                        break;
                    case 4://特殊技（攻）
                    case 5://特殊技（状態）
                        n[2]++;
                        if (sw == 2)
                        {
                            id.Add(i);
                        }
                        break;
                }
            }
        }
        if (sw == 10)
        {
            return n;
        }
        else
        {
            return id;
        }
    }

    /// <summary>
    /// 指定した種類のスキル数を返す
    /// </summary>
    public int GetTypeCount(int typ)
    {
        // Counts come from slots 0-7 and include unusable skills; typ outside 0-2 gives -1.
        List<int> n = CountType(10);

        if ((typ >= 0) && (typ < 3))
        {
            return n[typ];
        }
        return -1;
    }

    /// <summary>
    /// 最大スキル数
    /// </summary>
    public int GetActType()
    {
        // Picks the dominant group. Ties favour group 2 over both others, then group 0 over group
        // 1. Example: [2,2,2] and [0,0,0] both return 2, and [3,3,1] returns 0 because group 1
        // must strictly exceed group 0.
        List<int> n = CountType(10);

        if ((n[2] >= n[0]) && (n[2] >= n[1]))
        {
            return 2;
        }
        else if(n[1]> n[0])
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    public int GetActType(double per)
    {
        int tuto;
        // per sets the minimum group-2 count: up to 30 needs 1, up to 50 needs 2 and up to 80
        // needs 3. Above 80 it needs 100, which slots 0-7 can never reach, so group 2 is then
        // never chosen.
        if (per <= 30)
        {
            tuto = 1;
        }
        else if (per <= 50)
        {
            tuto = 2;
        }
        else if (per <= 80)
        {
            tuto = 3;
        }
        else
        {
            tuto = 100;
        }

        List<int> n = CountType(10);
        // Example: per 45 sets tuto to 2. Counts [1,3,2] return 2, while [1,3,1] fall through and
        // return 1 because 3 > 1.
        if (tuto <= n[2])
        {
            return 2;
        }
        else if (n[1] > n[0])
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 指定した種類が装備しているスキルをListに返す
    /// </summary>
    public List<int> GetTypeIndex(int typ)
    {
        // typ 0-2 gives usable slot indices from 0-7; typ 10 would give the three counts instead.
        return CountType(typ);
    }


    /// <summary>
    /// スキルのデータを返す
    /// </summary>
    public SkillDataSet GetSkill(int skid)
    {
        // Matches on the resolved skill's id rather than the slot id and takes the first match
        // over all eleven slots. A negative skid skips the search.
        SkillList sl = (skid <= -1) ? null : skills.Find((SkillList a) => { return (a.skillData.id == skid); });

        if (sl != null)
        {
            // A found but currently unusable skill is reported the same way as a missing one.
            if (sl.skillData.CheckUse())
            {
                return sl.skillData;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 攻撃技の最大パワー
    /// </summary>
    public int GetAttackPowerMax(int nowMP,int rate)
    {
        // Looks at usable group-0 skills in slots 0-7 and keeps the one whose AT001 effect has the
        // highest power and whose useMP times rate fits nowMP. It returns that slot's skill id, or
        // -1. Power must beat the best so far, so the first slot wins ties and power 0 is never
        // picked.
        int retid = -1;
        int pow = 0;
        List<int> n = GetTypeIndex(0);
        for (int i = 0;i < n.Count; i++)
        {
            if (skills[n[i]].skillData.CheckUse())
            {
                SkillEffect se = skills[n[i]].skillData.effect.Find((a) => { return (a.id == "AT001"); });
                if ((se != null)&&(pow < se.power))
                {
                    // Example: useMP 5 with rate 2 needs nowMP of at least 10.
                    if (skills[n[i]].skillData.useMP * rate <= nowMP)
                    {
                        retid = skills[n[i]].id;
                        pow = se.power;
                    }
                }
            }
        }
        return retid;
    }
    /// <summary>
    /// Ranks by power times hit and also requires a scope match. Scope 0 accepts any scp; otherwise
    /// at least one bit must overlap. Example: scope 6 passes with scp 2 (6 &amp; 2 = 2) and fails
    /// with scp 1.
    /// </summary>
    public int GetAttackPowerMax(int nowMP, int rate,int scp)
    {
        int retid = -1;
        int pow = 0;
        List<int> n = GetTypeIndex(0);
        for (int i = 0; i < n.Count; i++)
        {
            SkillDataSet skdat = skills[n[i]].skillData;
            if (skdat.CheckUse())
            {
                SkillEffect se = skdat.effect.Find((a) => { return (a.id == "AT001"); });
                if ((se != null) && (pow < se.power * skdat.hit))
                {
                    if (skdat.useMP * rate <= nowMP)
                    {
                        if ((skdat.scope == 0)||((skdat.scope > 0) && ((skdat.scope & scp) > 0)))
                        {
                            retid = skills[n[i]].id;
                            pow = se.power * skdat.hit;
                        }
                    }
                }
            }
        }
        return retid;
    }
    /// <summary>
    /// 攻撃技の最大パワー
    /// </summary>
    public List<float> GetAttackPowerMax(int nowMP, int rate, int scp,List<int> rst)
    {
        // Holds [skill id, score] and stays [-1, 0] when nothing qualifies.
        List<float> rlst =new List<float> { -1, 0 };
        List<int> n = GetTypeIndex(0);
        for (int i = 0; i < n.Count; i++)
        {
            SkillDataSet skdat = skills[n[i]].skillData;
            if (skdat.CheckUse())
            {
                SkillEffect sef = skdat.effect.Find((a) => { return (a.id == "AT001"); });
                if (sef !=null)
                {
                    // Power times hit, reduced by the resistance percent in rst for the skill's
                    // attribute, so rst needs an entry for every attribute value. Example: power
                    // 40, hit 2 and resistance 25 give 80 × 0.75 = 60.
                    float pow = ((float)sef.power * (float)skdat.hit) * ((100f - rst[skdat.attribute])/ 100f);
                    // The score must strictly beat the current best, which starts at 0, so a
                    // resistance of 100 or more never qualifies.
                    if ((rlst[1] < pow) && (skdat.useMP * rate <= nowMP))
                    {
                        if ((skdat.scope == 0) || ((skdat.scope > 0) && ((skdat.scope & scp) > 0)))
                        {
                            rlst[0] = skills[n[i]].id;
                            rlst[1] = pow;
                        }
                    }
                }
            }
        }
        return rlst;
    }

    /// <summary>
    /// ランダムで選ばれた攻撃スキル
    /// </summary>
    public int SetRandomSkillAttack(int nowmp,int rate)
    {
        // Candidates are the usable group-0 slots from 0-7. The first returned slot index is
        // turned into its skill id, or -1 is returned when nothing can be afforded.
        List<int> lst = new List<int>();
        lst.AddRange(CountType(0));

        List<int> rlst = SelectSkill(1,nowmp, rate, lst);
        if (rlst.Count > 0)
        {
            return skills[rlst[0]].id;
        }
        else
        {
            return -1;
        }
    }

    public List<int> SetRandomSkill(int s,int attid,int nowmp,int rate)
    {
        List<int> lst = new List<int>();
        // attid is matched against resolved skill ids; a negative, missing or unusable reference
        // leaves pc at 3.
        SkillList sl = attid <= -1 ? null : skills.Find((SkillList a) => { return (a.skillData.id == attid); });


        // pc is a two-bit group mask: 1 selects group 0, 2 selects group 2 and 3 selects both. A
        // usable referenced skill of type 0-1 gives 1; any other type, including types 2-3, gives
        // 2.
        int pc = (sl == null) || (!sl.skillData.CheckUse()) ? 3 : (sl.skillData.type < 2) ?1:2;

        if ((pc & 1) > 0)
        {
            // Each selected group takes candidates from slots 0-7 and from the neutral slots.
            lst.AddRange(CountType(0));
            lst.AddRange(CountType2(0, attid));
        }
        if ((pc & 2) > 0)
        {
            lst.AddRange(CountType(2));
            lst.AddRange(CountType2(2, attid));
        }
        return SelectSkill(s, nowmp, rate, lst);
    }

    public List<int> SelectSkill(int s, int nowmp, int rate, List<int> lst)
    {
        // Each slot index in lst that is usable and whose useMP times rate fits nowmp is added
        // with the value 10. Duplicate indices are added again. Callers read the returned entries
        // as slot indices.
        NTRandomSelect nrs = new NTRandomSelect();

        for (int i = 0; i < lst.Count; i++)
        {
            if (skills[lst[i]].skillData.CheckUse() && 
                (skills[lst[i]].skillData.useMP * rate <= nowmp))
            {
                nrs.Add(lst[i],10);
            }
        }
        return nrs.Gets(s,nowmp);
    }

    /// <summary>
    /// パレットを編集する
    /// </summary>
    public void PaletteRefresh()
    {
        // Replaces each slot's data with the current entry from the user skill list. Slots with
        // null data are skipped, and an empty slot whose data still carries an id is refilled by
        // that data id.
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i].skillData != null)
            {
                if (skills[i].id > -1)
                {
                    skills[i].Set(sdat.Find((SkillDataSet a) => { return (a.id == skills[i].id); }));
                }
                else if (skills[i].skillData.id > -1)
                {
                    skills[i].Set(sdat.Find((SkillDataSet a) => { return (a.id == skills[i].skillData.id); }));
                }
            }
        }
    }

    /// <summary>
    /// Puts skillid into slot idx. If some slot j already holds it, the two slots swap, and j
    /// receives the skill idx held before. If no slot holds it, it is simply placed in idx. Indices
    /// at or above the slot count are ignored.
    /// </summary>
    public void PaletteSet(int idx,int skillid)
    {
        SkillList sl = new SkillList();
        if (idx >= skills.Count) return;

        int j;
        for (j = 0; j < skills.Count; j++)
        {
            if (skills[j].id == skillid)
            {
                // This lookup must run before the next line, because once skills[idx] is
                // overwritten its id becomes skillid.
                sl.Set(sdat.Find((SkillDataSet a) => { return (a.id == skills[idx].id); }));
                skills[idx].Set(sdat.Find((SkillDataSet a) => { return (a.id == skillid); }));
                skills[j].Set(sl);
                break;
            }
        }
        if (j >= skills.Count)
        {
            skills[idx].Set(sdat.Find((SkillDataSet a) => { return (a.id == skillid); }));
        }
    }

    /// <summary>
    /// Swaps like the id version, except that when idx was empty the skill is moved instead and
    /// slot j is cleared.
    /// </summary>
    public void PaletteSet(int idx, SkillDataSet dat)
    {
        SkillList sl = new SkillList();
        if (idx >= skills.Count) return;

        int j;
        for (j = 0; j < skills.Count; j++)
        {
            if (skills[j].id == dat.id)
            {
                if (skills[idx].id > -1)
                {
                    sl.Set(sdat.Find((SkillDataSet a) => { return (a.id == skills[idx].id); }));
                    skills[idx].Set(dat);
                    skills[j].Set(sl);
                }
                else
                {
                    skills[idx].Set(dat);
                    skills[j].Clear();
                }
                break;
            }
        }

        if (j >= skills.Count)
        {
            skills[idx].Set(dat);
        }
    }

    public void PaletteSet(int lv, int idx, SkillDataSet dat)
    {
        SkillList sl = new SkillList();
        // The level is written into dat before the range check, so the passed data is changed even
        // when idx is out of range; after that it behaves like PaletteSet(idx, dat).
        dat.level = lv;
        if (idx >= skills.Count) return;

        int j;
        for (j = 0; j < skills.Count; j++)
        {
            if (skills[j].id == dat.id)
            {
                if (skills[idx].id > -1)
                {
                    sl.Set(sdat.Find((SkillDataSet a) => { return (a.id == skills[idx].id); }));
                    skills[idx].Set(dat);
                    skills[j].Set(sl);
                }
                else
                {
                    skills[idx].Set(dat);
                    skills[j].Clear();
                }
                break;
            }
        }

        if (j >= skills.Count)
        {
            skills[idx].Set(dat);
        }
    }

    public void PaletteClear()
    {
        // Clears palette slots 0-8 only; the neutral skills in 9 and 10 stay equipped.
        for (int i = 0; i < 9; i++)
        {
            skills[i].Clear();
        }
    }

    public void PaletteDel(int idx)
    {
        // Indices at or above the slot count are ignored.
        if (idx >= skills.Count) return;

        skills[idx].Clear();
    }

    public void PaletteDel(SkillDataSet dat)
    {
        // Clears only the first slot holding dat's id.
        for (int i=0;i<skills.Count;i++)
        {
            if (skills[i].id == dat.id)
            {
                skills[i].Clear();
                break;
            }
        }
    }
}
