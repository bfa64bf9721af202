/*
 * Holds one monster's data and derives its combat stats from several sources: base values,
 * per-level growth, difficulty settings, game flags, passive skills, rise/fall buffs, day or
 * night, and a break counter. The Calc methods scale basic plus level × growth. GetPassiveStatus
 * rebuilds passive from passive skill effects, GetRiseFall nets rise against fall per stat, and
 * FinalStatus combines all of these into status, keeping pow through she at 50 or more. The stat
 * getters rerun these steps on every read, so results follow changes in the shared game data.
 * Create sets the level, computes status, fills HP and MP, and scales the exp and gold rewards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// モンスターデータのクラス。
/// </summary>
[System.Serializable]
public class MonsterDataSet
{
  public int id;
  public string name;
  public int identifier;
  public int size;
  public int tribe;
  public int level;
  public int actCount;
  public int type;
  public int hateBasic;
  public int hateWartime;
  public AbilityData basic;
  public AbilityData growth;
  public AbilityData passive;
  public AbilityData status;
  public int goldRate;
  public int expRate;
  /// <summary>
  /// Candidates for GetItemIndex, which picks one by index.
  /// </summary>
  public List<DropRate> itemDrops;
  public int personalAI;
  public int targetSelector;
  public int damageDecrease;
  public int mgType;
  public int mgRate;
  public int mgDecrease;
  public int sgType;
  public int sgRate;
  public int sgDecrease;
  public ActiveM activeM;
  public PassiveM passiveM;
  /// <summary>
  /// Read by index in CheckStatusLevel; cnt must be a valid index here.
  /// </summary>
  public List<int> resist;
  public int publicKilling;
  public List<string> image;
  public string constitution;
  public string weakness;
  public bool unitChanged;
  public Buff rise;
  public Buff fall;
  public Buff buff;
  public Buff debuff;
  /// <summary>
  /// Break counter from the last FinalStatus call, reused by the stat getters so a read keeps the
  /// break bonus. It stays 0 until FinalStatus or SetAllStatus runs.
  /// </summary>
  private int lastBreakCounter;

  public double HP
  {
    // Returns the stored current value without recomputing any stat.
    get { return this.status.hp.now; }
  }
  public double MP
  {
    get { return this.status.mp.now; }
  }
  public double HPmax
  {
    // Each stat getter recomputes passives and rise/fall into status; the stats past HP and MP go
    // through FinalStatus with the break counter it was last given, keeping the break bonus and the
    // floor of 50.
    get { this.GetPassiveStatus(); var cor = this.GetRiseFall(); this.SetStatusHpMax(cor[0], 0); return this.status.hp.max; }
  }
  public double MPmax
  {
    get { this.GetPassiveStatus(); var cor = this.GetRiseFall(); this.SetStatusMpMax(cor[1], 0); return this.status.mp.max; }
  }
  public double POW
  {
    get { this.GetPassiveStatus(); this.FinalStatus(this.lastBreakCounter); return this.status.pow; }
  }
  public double DEF
  {
    get { this.GetPassiveStatus(); this.FinalStatus(this.lastBreakCounter); return this.status.def; }
  }
  public double AGI
  {
    get { this.GetPassiveStatus(); this.FinalStatus(this.lastBreakCounter); return this.status.agi; }
  }
  public double TEC
  {
    get { this.GetPassiveStatus(); this.FinalStatus(this.lastBreakCounter); return this.status.tec; }
  }
  public double MND
  {
    get { this.GetPassiveStatus(); this.FinalStatus(this.lastBreakCounter); return status.mnd; }
  }
  public double SHE
  {
    get { this.GetPassiveStatus(); this.FinalStatus(this.lastBreakCounter); return status.she; }
  }
  public double HPPer
  {
    // Uses status.hp.max as it stands, without the HPmax recompute. For example, 30 of 120 gives
    // 25.
    get { return (double)this.status.hp.now / (double)this.status.hp.max * 100f; }
  }

  // ゲームデータからいろいろ取る部分を共通化------------------
  private GameDataSet gamedata
  {
    // These shortcuts read through gameDatas.Instance on each use, so every Calc call sees the
    // current difficulty settings and flags.
    get { return gameDatas.Instance.userData.GameData; }
  }
  private List<SkillDataSet> skilldata
  {
    get { return gameDatas.Instance.userData.SkillData; }
  }
  private PlayerPartyDataSet ppdata
  {
    get { return gameDatas.Instance.userData.PlayerPartyData; }
  }
  // ゲームデータからいろいろ取る部分を共通化-----------------


  /// <summary>
  /// コンストラクタ。
  /// </summary>
  public MonsterDataSet()
  {
    this.id = -1;
    this.name = string.Empty;
    this.identifier = 0;
    this.size = 0;
    this.tribe = 0;
    this.level = 0;
    this.actCount = 1;
    this.type = 0;
    this.hateBasic = 0;
    this.hateWartime = 0;
    this.basic = new AbilityData();
    this.growth = new AbilityData();
    this.passive = new AbilityData();
    this.status = new AbilityData();
    this.goldRate = 0;
    this.expRate = 0;
    this.itemDrops = new List<DropRate>();
    this.personalAI = 1;
    this.targetSelector = 0;
    this.damageDecrease = 0;
    this.mgType = 0;
    this.mgRate = 0;
    this.mgDecrease = 0;
    this.sgType = 0;
    this.sgRate = 0;
    this.sgDecrease = 0;
    this.activeM = new ActiveM();
    this.passiveM = new PassiveM();
    this.resist = new List<int>();
    this.publicKilling = 0;
    this.image = new List<string>();
    this.constitution = string.Empty;
    this.weakness = string.Empty;
    this.unitChanged = false;
    // The eight slots line up with the eight entries GetRiseFall reads by index.
    this.rise = new Buff(8);   // 限界値を延ばしたら対応してください
    this.fall = new Buff(8);   // 限界値を延ばしたら対応してください
    this.buff = new Buff();
    this.debuff = new Buff();
  }


  /// <summary>
  /// コンストラクタ（コピー用）。
  /// </summary>
  public MonsterDataSet(MonsterDataSet dat)
  {
    this.id = dat.id;
    this.name = dat.name;
    this.identifier = dat.identifier;
    this.size = dat.size;
    this.tribe = dat.tribe;
    this.level = dat.level;
    this.actCount = dat.actCount;
    this.type = dat.type;
    this.hateBasic = dat.hateBasic;
    this.hateWartime = dat.hateWartime;
    this.basic = new AbilityData(dat.basic);
    this.growth = new AbilityData(dat.growth);
    this.passive = new AbilityData(dat.passive);
    this.status = new AbilityData(dat.status);
    this.goldRate = dat.goldRate;
    this.expRate = dat.expRate;
    // The lists and buffs go through CloneObj.CloneObject instead of taking dat's references. The
    // AbilityData and skill holders are built fresh from dat's values.
    this.itemDrops = CloneObj.CloneObject<List<DropRate>>(dat.itemDrops);
    this.personalAI = dat.personalAI;
    this.targetSelector = dat.targetSelector;
    this.damageDecrease = dat.damageDecrease;
    this.mgType = dat.mgType;
    this.mgRate = dat.mgRate;
    this.mgDecrease = dat.mgDecrease;
    this.sgType = dat.sgType;
    this.sgRate = dat.sgRate;
    this.sgDecrease = dat.sgDecrease;
    this.activeM = new ActiveM(dat.activeM);
    this.passiveM = new PassiveM(dat.passiveM);
    this.resist = CloneObj.CloneObject(dat.resist);
    this.publicKilling = dat.publicKilling;
    this.image = CloneObj.CloneObject(dat.image);
    this.constitution = dat.constitution;
    this.weakness = dat.weakness;
    this.unitChanged = dat.unitChanged;
    // A null rise or fall in dat is replaced by a new 8-slot Buff, and a null buff or debuff by a
    // default Buff.
    this.rise = (dat.rise != null) ? CloneObj.CloneObject<Buff>(dat.rise) : new Buff(8);
    this.fall = (dat.fall != null) ? CloneObj.CloneObject<Buff>(dat.fall) : new Buff(8);
    this.buff = (dat.buff != null) ? CloneObj.CloneObject<Buff>(dat.buff) : new Buff();
    this.debuff = (dat.debuff != null) ? CloneObj.CloneObject<Buff>(dat.debuff) : new Buff();
  }


  /// <summary>
  /// データを設定する。（コピー用）
  /// </summary>
  /// <param name="dat">ディープコピーデータ</param>
  public void Set(MonsterDataSet dat)
  {
    this.id = dat.id;
    this.name = dat.name;
    this.identifier = dat.identifier;
    this.size = dat.size;
    this.tribe = dat.tribe;
    this.level = dat.level;
    this.actCount = dat.actCount;
    this.type = dat.type;
    this.hateBasic = dat.hateBasic;
    this.hateWartime = dat.hateWartime;
    // These six members are filled through Set on the objects this instance already holds, so
    // outside references to them stay attached. The lists and buffs below are replaced by new
    // objects.
    this.basic.Set(dat.basic);
    this.growth.Set(dat.growth);
    this.passive.Set(dat.passive);
    this.status.Set(dat.status);
    this.goldRate = dat.goldRate;
    this.expRate = dat.expRate;
    this.itemDrops = CloneObj.CloneObject<List<DropRate>>(dat.itemDrops);
    this.personalAI = dat.personalAI;
    this.targetSelector = dat.targetSelector;
    this.damageDecrease = dat.damageDecrease;
    this.mgType = dat.mgType;
    this.mgRate = dat.mgRate;
    this.mgDecrease = dat.mgDecrease;
    this.sgType = dat.sgType;
    this.sgRate = dat.sgRate;
    this.sgDecrease = dat.sgDecrease;
    this.activeM.Set(dat.activeM);
    this.passiveM.Set(dat.passiveM);
    this.resist = CloneObj.CloneObject(dat.resist);
    this.publicKilling = dat.publicKilling;
    this.image = CloneObj.CloneObject(dat.image);
    this.constitution = dat.constitution;
    this.weakness = dat.weakness;
    this.unitChanged = dat.unitChanged;
    this.rise = CloneObj.CloneObject<Buff>(dat.rise);
    this.fall = CloneObj.CloneObject<Buff>(dat.fall);
    this.buff = CloneObj.CloneObject<Buff>(dat.buff);
    this.debuff = CloneObj.CloneObject<Buff>(dat.debuff);
  }


  /// <summary>
  ///	スキルのリキャストをリセットする 
  /// </summary>
  public void SetRecast(int sid)
  {
    // FindIndex gives -1 when no active skill has id sid, and that index is passed to
    // activeM.SetRecast as is.
    this.activeM.SetRecast(this.activeM.skills.FindIndex(a => { return (a.id == sid); }), false);
  }

  /// <summary>
  /// 指定したHPで結界を張る 
  /// </summary>
  public void SetWall(int buffListRemain)
  {
    // buffListRemain is a percentage of the freshly recomputed HPmax. With HPmax 800 and 25, both
    // values given to SetBuff for BU012 are 200.
    this.buff.SetBuff("BU012", (int)(this.HPmax * (double)buffListRemain / (double)100), (int)(this.HPmax * (double)buffListRemain / (double)100));
  }

  /// <summary>
  /// HPの減算を行い、true（死んだ）、false（生きてる）を返す。
  /// </summary>
  public bool SubHP(int dam)
  {
    // 結界
    int damLimit = this.buff.SubWall(dam);

    // Only the damage left after buff.SubWall reaches HP. The result is whatever status.hp.Check
    // reports for the new value.
    this.status.hp.Sub(damLimit);
    return this.status.hp.Check();
  }

  /// <summary>
  /// 持ってるアイテムを落とすかどうかを決定する。
  /// </summary>
  public int GetItemIndex()
  {
    NTRandomSelect r = new NTRandomSelect();
    // Below difficulty 4 the loop starts at index 1, so the first drop entry is never picked.
    // Every other entry has weight 1, so with three drops at difficulty 2, indices 1 and 2 are
    // equally likely.
    int free = gameDatas.Instance.userData.GameData.difficulty < 4 ? 1 : 0;
    for(int i = free; i < this.itemDrops.Count; i++)
      r.Add(i, 1);
    // Returns -1 when there is no candidate, such as an empty list, or a single drop below
    // difficulty 4.
    if(r.dat.Count == 0)
      return -1;
    return r.Gets(1)[0];
  }

  /// <summary>
  /// 状態異常数を返す
  /// </summary>
  public int CheckImproper()
  {
    return this.debuff.CheckImproper();
  }

  /// <summary>
  /// 怯み値を返す
  /// </summary>
  public int CheckRate(bool Invalid = false)
  {
    // Returns 3 when BU013 or BU014 is active and 1 otherwise; Invalid forces 0 in either case.
    int Ret = (this.FindBuff(13) == false && this.FindBuff(14) == false) ? 1 : 3;
    if(Invalid == true)
      Ret = 0;
    return Ret;
  }

  /// <summary>
  /// buffチェック
  /// </summary>
  public bool FindBuff(int no)
  {
    // no is zero-padded to three digits, so 26 looks up BU026.
    string s = "BU" + no.ToString("000");
    return this.buff.FindBuff(s);
  }

  /// <summary>
  /// debuffチェック
  /// </summary>
  public bool FindDebuff(int no)
  {
    // Same padding for debuffs: 5 looks up DE005.
    string s = "DE" + no.ToString("000");
    return this.debuff.FindBuff(s);
  }

  /// <summary>
  /// MPを減らす
  /// </summary>
  public int SubMP(int val)
  {
    this.status.mp.Sub(val);
    // Returns the MP left after status.mp.Sub has applied its own limits.
    return this.status.mp.now;
  }

  /// <summary>
  /// MPを増やす
  /// </summary>
  public int AddMP(int val)
  {
    this.status.mp.Add(val);
    return this.status.mp.now;
  }

  /// <summary>
  /// 撃破フラグの計算用の値を返す
  /// </summary>
  public int GetTargetPoint()
  {
    // Uses the def already stored in status, not a recomputed one.
    return this.status.hp.now * this.status.def;
  }

  /// <summary>
  /// パッシブ初期化
  /// </summary>
  public void ClearPassive()
  {
    this.passive.Clear();
  }

  /// <summary>
  /// 現在のパッシブスキルによるステータス増減を計算する。
  /// </summary>
  public void GetPassiveStatus()
  {
    // Clearing first makes each call rebuild passive from scratch rather than add to the previous
    // result.
    this.ClearPassive();
    for(int i = 0; i < this.passiveM.skills.Count; i++)
    {
      SkillEffect ef;
      // GetPower is taken as a percent of the basic value. If two skills carry the same effect id,
      // the later one overwrites the earlier one instead of adding to it.
      if((ef = this.passiveM.skills[i].skillData.effect.Find(a => { return (a.id == "PA001"); })) != null)
      {
        this.passive.hp.max = this.basic.hp.max * ef.GetPower(this.passiveM.skills[i].level) / 100;
      }
      if((ef = this.passiveM.skills[i].skillData.effect.Find(a => { return (a.id == "PA002"); })) != null)
      {
        this.passive.mp.max = this.basic.mp.max * ef.GetPower(this.passiveM.skills[i].level) / 100;
      }
      if((ef = this.passiveM.skills[i].skillData.effect.Find(a => { return (a.id == "PA004"); })) != null)
      {
        this.passive.pow = this.basic.pow * ef.GetPower(this.passiveM.skills[i].level) / 100;
      }
      if((ef = this.passiveM.skills[i].skillData.effect.Find(a => { return (a.id == "PA005"); })) != null)
      {
        this.passive.def = this.basic.def * ef.GetPower(this.passiveM.skills[i].level) / 100;
      }
      if((ef = this.passiveM.skills[i].skillData.effect.Find(a => { return (a.id == "PA006"); })) != null)
      {
        this.passive.agi = this.basic.agi * ef.GetPower(this.passiveM.skills[i].level) / 100;
      }
      if((ef = this.passiveM.skills[i].skillData.effect.Find(a => { return (a.id == "PA007"); })) != null)
      {
        this.passive.tec = this.basic.tec * ef.GetPower(this.passiveM.skills[i].level) / 100;
      }
      if((ef = this.passiveM.skills[i].skillData.effect.Find(a => { return (a.id == "PA008"); })) != null)
      {
        this.passive.mnd = this.basic.mnd * ef.GetPower(this.passiveM.skills[i].level) / 100;
      }
      if((ef = this.passiveM.skills[i].skillData.effect.Find(a => { return (a.id == "PA009"); })) != null)
      {
        this.passive.she = this.basic.she * ef.GetPower(this.passiveM.skills[i].level) / 100;
      }
    }
  }

  /// <summary>
  /// スキルの効果を追加する。
  /// </summary>
  public void SetAllPassive(List<SkillDataSet> dat)
  {
    // Rebuilds passive from passiveM through GetPassiveStatus.
    this.GetPassiveStatus();
  }
  public void SetPassiveHpMax(List<SkillDataSet> dat)
  {
    // Each SetPassive method zeroes its one passive field, then hands passive to every skill in
    // dat to set it.
    this.passive.hp.max = 0;
    foreach(SkillDataSet s in dat)
      s.SetStatusPassiveHpMax(this.passive);
  }
  public void SetPassiveMpMax(List<SkillDataSet> dat)
  {
    this.passive.mp.max = 0;
    foreach(SkillDataSet s in dat)
      s.SetStatusPassiveMpMax(this.passive);
  }
  public void SetPassivePow(List<SkillDataSet> dat)
  {
    this.passive.pow = 0;
    foreach(SkillDataSet s in dat)
      s.SetStatusPassivePow(this.passive);
  }
  public void SetPassiveDef(List<SkillDataSet> dat)
  {
    this.passive.def = 0;
    foreach(SkillDataSet s in dat)
      s.SetStatusPassiveDef(this.passive);
  }
  public void SetPassiveAgi(List<SkillDataSet> dat)
  {
    this.passive.agi = 0;
    foreach(SkillDataSet s in dat)
      s.SetStatusPassiveAgi(this.passive);
  }
  public void SetPassiveTec(List<SkillDataSet> dat)
  {
    this.passive.tec = 0;
    foreach(SkillDataSet s in dat)
      s.SetStatusPassiveTec(this.passive);
  }
  public void SetPassiveMnd(List<SkillDataSet> dat)
  {
    this.passive.mnd = 0;
    foreach(SkillDataSet s in dat)
      s.SetStatusPassiveMnd(this.passive);
  }
  public void SetPassiveShe(List<SkillDataSet> dat)
  {
    this.passive.she = 0;
    foreach(SkillDataSet s in dat)
      s.SetStatusPassiveShe(this.passive);
  }

  /// <summary>
  /// 合計ステータスをセットする
  /// </summary>
  public void SetAllStatus(int breakCounter)
  {
    // Goes through FinalStatus, which also stores breakCounter for the getters.
    this.FinalStatus(breakCounter);
  }
  private float GetDayNight()
  {
    // 昼夜ステータス
    if(gameDatas.Instance.userData.GameData.turn.dayFlg == true)
      return this.GetPassivePow("PA035");
    return this.GetPassivePow("PA036");
  }
  //パッシブ等の補正を基礎能力値に加算した後、増減値を乗算する。
  public void SetStatusHpMax(int cor, int breakCounter)
  {
    // cor / 100 is float division, so 50 gives a factor of 1.5,
    // 150 gives 2.5.
    int dCor = (int)((this.CalcHPMax() + this.passive.hp.max) * (1 + cor / 100f));
    this.status.hp.SetMax(dCor);
  }
  public void SetStatusMpMax(int cor, int breakCounter)
  {
    int dCor = (int)((this.CalcMPMax() + this.passive.mp.max) * (1 + cor / 100f));
    this.status.mp.SetMax(dCor);
  }
  public void SetStatusPow(int cor, int breakCounter)
  {
    var dayNight = this.GetDayNight();
    // The factor here is 1 + (dayNight + cor) / 100, so with dayNight 0 and
    // cor 0 the stat is multiplied by 1.
    float dCor = (this.CalcPow() + this.passive.pow) * (float)(1 + (dayNight + cor) / 100.0);
    // The break factor is 1.0 when breakCounter is 0 or less. Otherwise it is 1.25 plus BU026 as a
    // percent, so BU026 at 10 gives 1.35. For example, pow 400 with cor 20 and dayNight 0 becomes
    // 480, then 648 with that bonus.
    float breakCor = (breakCounter <= 0) ? 1.00f : 1.25f + this.buff.CheckBuff("BU026") / 100f;
    // No floor of 50 is applied here, unlike FinalStatus.
    this.status.pow = (int)(dCor * breakCor);
  }
  public void SetStatusDef(int cor, int breakCounter)
  {
    var dayNight = this.GetDayNight();
    // Same steps as SetStatusPow, applied to def.
    float dCor = (this.CalcDef() + this.passive.def) * (float)(1 + (dayNight + cor) / 100.0);
    float breakCor = (breakCounter <= 0) ? 1.00f : 1.25f + this.buff.CheckBuff("BU026") / 100f;
    this.status.def = (int)(dCor * breakCor);
  }
  public void SetStatusAgi(int cor, int breakCounter)
  {
    var dayNight = this.GetDayNight();
    float dCor = (this.CalcAgi() + this.passive.agi) * (float)(1 + (dayNight + cor) / 100.0);
    float breakCor = (breakCounter <= 0) ? 1.00f : 1.25f + this.buff.CheckBuff("BU026") / 100f;
    this.status.agi = (int)(dCor * breakCor);
  }
  public void SetStatusTec(int cor, int breakCounter)
  {
    var dayNight = this.GetDayNight();
    float dCor = (this.CalcTec() + this.passive.tec) * (float)(1 + (dayNight + cor) / 100.0);
    float breakCor = (breakCounter <= 0) ? 1.00f : 1.25f + this.buff.CheckBuff("BU026") / 100f;
    this.status.tec = (int)(dCor * breakCor);
  }
  public void SetStatusMnd(int cor, int breakCounter)
  {
    var dayNight = this.GetDayNight();
    float dCor = (this.CalcMnd() + this.passive.mnd) * (float)(1 + (dayNight + cor) / 100.0);
    float breakCor = (breakCounter <= 0) ? 1.00f : 1.25f + this.buff.CheckBuff("BU026") / 100f;
    this.status.mnd = (int)(dCor * breakCor);
  }
  public void SetStatusShe(int cor, int breakCounter)
  {
    var dayNight = this.GetDayNight();
    // Same steps as SetStatusPow, applied to she.
    float dCor = (this.CalcShe() + this.passive.she) * (float)(1 + (dayNight + cor) / 100.0);
    float breakCor = (breakCounter <= 0) ? 1.00f : 1.25f + this.buff.CheckBuff("BU026") / 100f;
    this.status.she = (int)(dCor * breakCor);
  }

  /// <summary>
  /// 各パラメータ独立計算結果を取得
  /// </summary>
  public List<float> GetBaseStatus(List<int> cor)
  {
    // Eight slots in the order hp, mp, pow, def, agi, tec, mnd, she. cor needs at least eight
    // entries in that same order, as GetRiseFall returns them.
    List<float> ret = new List<float>();
    ret.Add(0.0f);
    ret.Add(0.0f);
    ret.Add(0.0f);
    ret.Add(0.0f);
    ret.Add(0.0f);
    ret.Add(0.0f);
    ret.Add(0.0f);
    ret.Add(0.0f);
    ret[0] = (this.CalcHPMax() + this.passive.hp.max) * (1 + cor[0] / 100f);
    ret[1] = (this.CalcMPMax() + this.passive.mp.max) * (1 + cor[1] / 100f);
    // Only the rise/fall percent is applied here. FinalStatus adds the day/night and break factors
    // afterwards.
    ret[2] = (this.CalcPow() + this.passive.pow) * (1 + cor[2] / 100f);
    ret[3] = (this.CalcDef() + this.passive.def) * (1 + cor[3] / 100f);
    ret[4] = (this.CalcAgi() + this.passive.agi) * (1 + cor[4] / 100f);
    ret[5] = (this.CalcTec() + this.passive.tec) * (1 + cor[5] / 100f);
    ret[6] = (this.CalcMnd() + this.passive.mnd) * (1 + cor[6] / 100f);
    ret[7] = (this.CalcShe() + this.passive.she) * (1 + cor[7] / 100f);
    return ret;
  }

  /// <summary>
  /// ステータスの合計を計算する。
  /// </summary>
  public void FinalStatus(int breakCounter)
  {
    // Stored first so later stat getters repeat this calculation with the same break counter.
    this.lastBreakCounter = breakCounter;
    var ret = this.GetBaseStatus(this.GetRiseFall());

    // 昼夜ステータス
    var dayNight = this.GetDayNight();
    // dayNight is a float, so dayNight / 100 keeps its fraction: 20 gives 1.2, and ret[2] of 500
    // becomes 600. This factor multiplies the rise/fall one, whereas SetStatusPow adds the two
    // percents.
    this.status.pow = (int)(ret[2] * (1 + dayNight / 100));
    this.status.def = (int)(ret[3] * (1 + dayNight / 100));
    this.status.agi = (int)(ret[4] * (1 + dayNight / 100));
    this.status.tec = (int)(ret[5] * (1 + dayNight / 100));
    this.status.mnd = (int)(ret[6] * (1 + dayNight / 100));
    this.status.she = (int)(ret[7] * (1 + dayNight / 100));

    // The break bonus applies to the already truncated stats: pow 600 with BU026 at 0 becomes 750.
    if(breakCounter > 0)
    {
      var plus = this.buff.CheckBuff("BU026") / 100f;  //誓約のステ上昇値
      this.status.pow = (int)(this.status.pow * (1.25f + plus));
      this.status.def = (int)(this.status.def * (1.25f + plus));
      this.status.agi = (int)(this.status.agi * (1.25f + plus));
      this.status.tec = (int)(this.status.tec * (1.25f + plus));
      this.status.mnd = (int)(this.status.mnd * (1.25f + plus));
      this.status.she = (int)(this.status.she * (1.25f + plus));
    }


    // HP and MP max get only the rise/fall factor, with no day/night or break factor.
    this.status.hp.SetMax((int)ret[0]);
    this.status.mp.SetMax((int)ret[1]);
    // Done last, so a stat pushed low by fall, a negative dayNight or truncation still ends at 50.
    this.status.pow = (this.status.pow >= 50) ? this.status.pow : 50; //ステータス最低値チェック
    this.status.agi = (this.status.agi >= 50) ? this.status.agi : 50;
    this.status.def = (this.status.def >= 50) ? this.status.def : 50;
    this.status.tec = (this.status.tec >= 50) ? this.status.tec : 50;
    this.status.mnd = (this.status.mnd >= 50) ? this.status.mnd : 50;
    this.status.she = (this.status.she >= 50) ? this.status.she : 50;
  }

  /// <summary>
  /// ステータス上昇・低下による増減値を計算する。
  /// </summary>
  public List<int> GetRiseFall()
  {
    List<int> ret = new List<int>();
    ret.Add(0); ret.Add(0); ret.Add(0); ret.Add(0);
    ret.Add(0); ret.Add(0); ret.Add(0); ret.Add(0); // 後で増やす場合注意です。

    //ステータス上昇値から低下値を差し引く
    for(int i = 0; i < ret.Count; i++)
    {
      // A slot counts only while its remain is non-zero. For example, rise 30 with fall 10, both
      // active, gives 20; with only the fall active the result is -10.
      ret[i] = (this.rise.data[i].remain != 0) ? this.rise.data[i].power : 0;
      ret[i] = (this.fall.data[i].remain == 0) ? ret[i] : ret[i] - this.fall.data[i].power;
    }
    return ret;
  }

  /// <summary>
  /// パッシブスキルをチェックする。
  /// </summary>
  public int GetPassivePow(string sid)
  {
    int val = 0;
    foreach(SkillList3 s in this.passiveM.skills)
    {
      // If several passive skills carry sid, the last one in passiveM.skills wins; the result is 0
      // when none do.
      SkillEffect ef = s.skillData.effect.Find(a => { return (a.id == sid); });
      if(ef != null)
        val = ef.GetPower(s.level);
    }
    return val;
  }

  /// <summary>
  /// ステータス上昇データを設定する
  /// </summary>
  public void SetRise(int typ, BuffData dat)
  {
    // A new rise is taken only if typ is within the slot count and dat.power is higher than the
    // stored power, so a weaker rise never replaces a stronger one.
    if(typ < this.rise.data.Count && dat.power > this.rise.data[typ].power)
      this.rise.data[typ].Set(dat.id, dat.power, dat.remain);
  }

  /// <summary>
  /// ステータス上昇データを全削除
  /// </summary>
  public void DelRise()
  {
    // Clears every rise slot, so GetRiseFall yields no rise for any stat.
    for(int i = 0; i < this.rise.data.Count; i++)
      this.rise.data[i].Set(string.Empty, 0, 0);
  }

  /// <summary>
  /// ステータス低下データを設定する
  /// </summary>
  public void SetFall(int typ, BuffData dat)
  {
    if(typ < this.fall.data.Count && dat.power > this.fall.data[typ].power)
      this.fall.data[typ].Set(dat.id, dat.power, dat.remain);
  }

  /// <summary>
  /// ステータス低下データを先頭から個数指定で全削除
  /// </summary>
  public void DelFall(int co)
  {
    int c = 0;
    // Clears slots starting at index 0 until co slots are done: co 3 clears slots 0–2. A co of 0
    // or less, or one above the slot count, clears every slot, because ++c never equals it first.
    for(int i = 0; i < this.fall.data.Count; i++)
    {
      this.fall.data[i].Set(string.Empty, 0, 0);
      if((++c) == co)
        break;
    }
  }

  /// <summary>
  /// 最大HPの計算
  /// </summary>
  public int CalcHPMax()
  {
    // The factor is 1 + (0.7 × (difficulty − 2) + 0.5 × difficulty2) × DiffFact(), which is 1 at
    // difficulty 2 with difficulty2 0. Basic 100 plus level 10 × growth 20 then gives 300.
    // avgFlags[43] adds a percent on top, avgFlags[20] at 1 or more cuts the value to 85% with
    // integer division, and the result is at least 25.
    int c = (int)((this.basic.hp.max + this.level * this.growth.hp.max) * (1.0f + (0.7f * (this.gamedata.difficulty - 2) + 0.5f * this.gamedata.difficulty2) * this.gamedata.DiffFact()));
    // 感情ゲージ
    c = (int)(c * (1.0f + gameDatas.Instance.userData.GameData.avgFlags[43] / 100f));
    if(gameDatas.Instance.userData.GameData.avgFlags[20] >= 1)
      c = (c * 85) / 100;
    return (c >= 25) ? c : 25;
  }

  /// <summary>
  /// 最大MPの計算
  /// </summary>
  public int CalcMPMax()
  {
    // Same steps as CalcHPMax, using the MP values.
    int c = (int)((this.basic.mp.max + this.level * this.growth.mp.max) * (1.0f + (0.7f * (this.gamedata.difficulty - 2) + 0.5f * this.gamedata.difficulty2) * this.gamedata.DiffFact()));
    // 感情ゲージ
    c = (int)(c * (1.0f + gameDatas.Instance.userData.GameData.avgFlags[43] / 100f));
    if(gameDatas.Instance.userData.GameData.avgFlags[20] >= 1)
      c = (c * 85) / 100;
    return (c >= 25) ? c : 25;
  }

  /// <summary>
  /// 攻撃力の計算
  /// </summary>
  public int CalcPow()
  {
    // Uses a fixed scale of 1 + ((difficulty − 2) × 0.3 + difficulty2) × 0.2 with no DiffFact,
    // avgFlags[44] instead of 43, and a floor of 50. At difficulty 4 with difficulty2 0 the factor
    // is 1.12, so 250 becomes 280.
    int c = (int)((this.basic.pow + this.level * this.growth.pow) * (1.0f + ((this.gamedata.difficulty - 2) * 0.3f + this.gamedata.difficulty2) * 0.2f));
    // 感情ゲージ
    c = (int)(c * (1.0f + gameDatas.Instance.userData.GameData.avgFlags[44] / 100f));
    if(gameDatas.Instance.userData.GameData.avgFlags[20] >= 1)
      c = (c * 85) / 100;
    return (c >= 50) ? c : 50;
  }

  /// <summary>
  /// 防御力の計算
  /// </summary>
  public int CalcDef()
  {
    // Same steps as CalcPow, using def.
    int c = (int)((this.basic.def + this.level * this.growth.def) * (1.0f+((this.gamedata.difficulty-2)*0.3f+this.gamedata.difficulty2) * 0.2f));
    // 感情ゲージ
    c = (int)(c * (1.0f + gameDatas.Instance.userData.GameData.avgFlags[44] / 100f));
    if(gameDatas.Instance.userData.GameData.avgFlags[20] >= 1)
      c = (c * 85) / 100;
    return (c >= 50) ? c : 50;
  }

  /// <summary>
  /// 素早さの計算
  /// </summary>
  public int CalcAgi()
  {
    int c = (int)((this.basic.agi + this.level * this.growth.agi) * (1.0f + ((this.gamedata.difficulty - 2) * 0.3f + this.gamedata.difficulty2) * 0.2f));
    // 感情ゲージ
    c = (int)(c * (1.0f + gameDatas.Instance.userData.GameData.avgFlags[44] / 100f));
    if(gameDatas.Instance.userData.GameData.avgFlags[20] >= 1)
      c = (c * 85) / 100;
    return (c >= 50) ? c : 50;
  }

  /// <summary>
  /// 技巧の計算
  /// </summary>
  public int CalcTec()
  {
    // Same steps as CalcPow, using tec.
    int c = (int)((this.basic.tec + this.level * this.growth.tec) * (1.0f + ((this.gamedata.difficulty - 2) * 0.3f + this.gamedata.difficulty2) * 0.2f));
    // 感情ゲージ
    c = (int)(c * (1.0f + gameDatas.Instance.userData.GameData.avgFlags[44] / 100f));
    if(gameDatas.Instance.userData.GameData.avgFlags[20] >= 1)
      c = (c * 85) / 100;
    return (c >= 50) ? c : 50;
  }

  /// <summary>
  /// 精神の計算
  /// </summary>
  public int CalcMnd()
  {
    int c = (int)((this.basic.mnd + this.level * this.growth.mnd) * (1.0f + ((this.gamedata.difficulty - 2) * 0.3f + this.gamedata.difficulty2) * 0.2f));
    // 感情ゲージ
    c = (int)(c * (1.0f + gameDatas.Instance.userData.GameData.avgFlags[44] / 100f));
    if(gameDatas.Instance.userData.GameData.avgFlags[20] >= 1)
      c = (c * 85) / 100;
    return (c >= 50) ? c : 50;
  }

  /// <summary>
  /// 魔法防御の計算
  /// </summary>
  public int CalcShe()
  {
    // Same steps as CalcPow, using she.
    int c = (int)((this.basic.she + this.level * this.growth.she) * (1.0f + ((this.gamedata.difficulty - 2) * 0.3f + this.gamedata.difficulty2) * 0.2f));
    // 感情ゲージ
    c = (int)(c * (1.0f + gameDatas.Instance.userData.GameData.avgFlags[44] / 100f));
    if(gameDatas.Instance.userData.GameData.avgFlags[20] >= 1)
      c = (c * 85) / 100;
    return (c >= 50) ? c : 50;
  }


  /// <summary>
  /// 経験値の計算
  /// </summary>
  public int CalExp()
  {
    // Adds 10% of expRate per point that difficulty + difficulty2 is above 2, times DiffFact().
    // The result is truncated and kept at 1 or more. For example, expRate 50 at difficulty 3 with
    // DiffFact() returning 1 gives 55; a sum below 2 lowers the reward instead.
    int c = (int)(this.expRate + this.expRate * (this.gamedata.difficulty + this.gamedata.difficulty2 - 2) * 0.1f* this.gamedata.DiffFact());

    return (c >= 1) ? c : 1;
  }

  /// <summary>
  /// Goldの計算
  /// </summary>
  public int CalGold()
  {
    // Same formula as CalExp, applied to goldRate.
    int c = (int)(this.goldRate + this.goldRate * (this.gamedata.difficulty + this.gamedata.difficulty2 - 2) * 0.1f * this.gamedata.DiffFact());

    return (c >= 1) ? c : 1;
  }

  /// <summary>
  /// クリエイトする（各ステータスの高値を計算する）
  /// </summary>
  public void Create(int lv, int breakCounter)
  {
    // D is a level offset built from game flags: flag 75 times (flag 76 + 1), plus flags 65 and
    // 74. It is added to lv before CalLevel.
    int D = (gameDatas.Instance.userData.GameData.avgFlags[75] * (gameDatas.Instance.userData.GameData.avgFlags[76] + 1)) + gameDatas.Instance.userData.GameData.avgFlags[65] + gameDatas.Instance.userData.GameData.avgFlags[74];
    this.level = this.gamedata.CalLevel(lv + D);
    // Status is computed before HP and MP are filled, so Max() fills to the new maxima.
    this.SetAllStatus(breakCounter);
    this.status.hp.Max();
    this.status.mp.Max();
    // expRate and goldRate are replaced by the scaled values that CalExp and CalGold derive from
    // them.
    this.expRate = this.CalExp();
    this.goldRate = this.CalGold();
  }

  /// <summary>
  /// 抵抗値を見て、ステータス異常の耐性Rankを返す
  /// </summary>
  public int CheckStatusLevel(int cnt)
  {
    // Maps resist[cnt] to a rank: 100 or more gives 0, 90–99 gives 1, 75–89 gives 2, 50–74 gives
    // 3, 25–49 gives 4 and 0–24 gives 5. Negative values give 6 down to −24, 7 down to −49, and 8
    // beyond. For example, 60 gives 3 and −30 gives 7; each later check overrides the earlier
    // ones.
    int zhikou = this.resist[cnt];
    int Ret = -1;
    if(zhikou >= 0)
      Ret = 5;
    if(zhikou >= 25)
      Ret = 4;
    if(zhikou >= 50)
      Ret = 3;
    if(zhikou >= 75)
      Ret = 2;
    if(zhikou >= 90)
      Ret = 1;
    if(zhikou >= 100)
      Ret = 0;
    if(zhikou <= -1)
      Ret = 6;
    if(zhikou <= -25)
      Ret = 7;
    if(zhikou <= -50)
      Ret = 8;
    return Ret;
  }

  /// <summary>
  /// オリジナルデータをクリア
  /// </summary>
  public void Clear()
  {
    // Resets only id and name; stats, lists and buffs keep their values.
    this.id = -1;
    this.name = null;
  }
}
