/*
 * Holds one character's saved data and computes the numbers derived from it. Level follows a
 * quadratic experience curve, and final stats are built from base, growth, passive-skill,
 * equipment and temporary rise/fall values. Battle helpers handle HP, MP, walls, buffs, revival,
 * recast and skill palettes. Much of the work reads global state through gameDatas.Instance: the
 * user's item list, skill data, party membership, difficulty and the party's limit-break counter.
 * Equipping marks items through their hangar and count[1] fields and then re-sums equipment
 * bonuses with CalAggregate. A refresh runs GetPassiveStatus and then SetAllStatus, and the stat
 * properties return the values last written into status.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


[System.Serializable]
public class CharaDataSet
{

    //キャラクタのデータセット

    public enum EquipIndex : int{
        /// <summary>
        /// Enum order gives the slot index into equip: bgr is 0 and Food is 7. CheckAddEquip,
        /// AddEquipstatus, AddEquipstatus3 and GetEquipString all depend on this order, so
        /// inserting a member shifts every slot.
        /// </summary>
        bgr,
        Sidearm,
        Headgear,
        Torso,
        Arms,
        Legs,
        Accessory,
        /// <summary>
        /// Food is slot 7. SubEquipstatus3 and SubEquipstatus32 address it by the literal 7, and
        /// GetEquipstatusCount skips it.
        /// </summary>
        Food
    }
    /// <summary>
    /// fugitive is 0, and garde1 takes its number from StateEnum.ギルド出勤1, one of the two values
    /// CheckGuild accepts for state.
    /// </summary>
    public enum charaState : int{ fugitive = 0, garde1 = (int)StateEnum.ギルド出勤1 }
    /// <summary>
    /// Snapshot for a status screen, filled by GetViewStatus with copies of status and sp plus
    /// level and experience figures.
    /// </summary>
    public class LevelStatusReturn{
        public AbilityData status;
        public double level;   // 実Lv
        /// <summary>
        /// Experience gap between the current and next level as given by CheckNextLevel; it is 0
        /// once the level cap is reached.
        /// </summary>
        public double nextLevel;
        /// <summary>
        /// Total experience at which the current level starts, (level-1)^2 * coeff_Lv.
        /// </summary>
        public double nowLevel;
        public double exp;          // 値算用Exp
        public double viewExp;      // 表示用Exp
        /// <summary>
        /// Total experience at which the next level starts, level^2 * coeff_Lv. This is a total,
        /// not the remaining gap.
        /// </summary>
        public double nextExp;
        public SoulPoint sp;        // SP表記用

        public LevelStatusReturn(){
            status = new AbilityData();
            level = 1;
            nextLevel = 0;
            nowLevel = 0;
            exp = 0; viewExp = 0; nextExp = 0;
            sp = new SoulPoint();
        }
    }

    /// <summary>
    /// An id of -1 marks an unset character, both here and in Clear. Level2SkillPoints,
    /// GetPassiveSkillList and the passive lookups use id to find this character's skills.
    /// </summary>
    public int id;
    public string name;
    public string job;
    public int jobType;
    public bool changeClass;
    public int tribe;
    public int gender;
    public int partyProper;
    public int variety;
    /// <summary>
    /// level and exp are tied by exp = (level-1)^2 * coeff_Lv. Exp2Levels, SetLevels and CheckLevel
    /// convert between the two.
    /// </summary>
    public int level;
    public int exp;
    /// <summary>
    /// coeff_Lv scales the whole level curve. It is a divisor in Exp2Levels and CheckLevel, so it
    /// must not be 0.
    /// </summary>
    public int coeff_Lv;
    public int actCount;
    public int hateBasic;
    public int hateWartime;
    public int trapDecrease;
    /// <summary>
    /// The mg fields describe the guard of the item in slot bgr, and the sg fields describe the
    /// Sidearm item. setBlock overwrites all six from the item list, so values set anywhere else do
    /// not survive a setBlock call.
    /// </summary>
    public int mgType;
    public int mgRate;
    public int mgDecrease;
    public int sgType;
    public int sgRate;
    public int sgDecrease;
    /// <summary>
    /// state is compared against StateEnum values by CheckGuild.
    /// </summary>
    public int state;
    /// <summary>
    /// skillPoint is recomputed from level and skill levels by Level2SkillPoints and can be
    /// negative.
    /// </summary>
    public int skillPoint;
    public int summonID;
    public int employerID;
    public int summonerID;
    public int affinity;
    public int addExpRate;
    public int addGoldRate;
    public int addItemRate;
    public SoulPoint sp;
    /// <summary>
    /// basic + growth * level + passive + aggregate gives the raw value of each stat. status holds
    /// the final values written by FinalStatus or the SetStatus methods, and it also carries
    /// current HP and MP.
    /// </summary>
    public AbilityData basic;
    public AbilityData growth;
    public AbilityData passive;
    public AbilityData status;
    public List<int> resist;
    public List<int> raid;
    /// <summary>
    /// equip holds ten slots, of which indexes 0 to 7 follow EquipIndex. Each slot stores an item
    /// id that is looked up in the user's item list.
    /// </summary>
    public List<Equip> equip;
    /// <summary>
    /// aggregate is the sum of every slot's aggregate. CalAggregate rebuilds it after equipment
    /// changes.
    /// </summary>
    public AbilityData aggregate;
    public RankingSet ranking;
    public List<int> killCount;
    /// <summary>
    /// paletteId selects which palette the battle methods use. palette must keep three entries,
    /// because CheckPalette loops over indexes 0 to 2.
    /// </summary>
    public int paletteId;
    public List<Palette> palette;
    /// <summary>
    /// rise and fall are built with Buff(8). GetRiseFall, SetRise and SetFall index their data per
    /// stat in the GetBaseStatus order. buff and debuff are searched by string ids such as BU016 or
    /// DE009.
    /// </summary>
    public Buff rise;
    public Buff fall;
    public Buff buff;
    public Buff debuff;
    public Reliance reliance;
    public List<string> image;
    public bool replacement;
    public int guardian;
    public int protection;
    public int metamorphosis;
    public bool unitChanged;
    public bool stoneCold;
    /// <summary>
    /// Cached list of this character's skills with classification 2. GetPassiveSkillList fills it
    /// on first use, and RenewalPassiveList forces a rebuild.
    /// </summary>
    public List<SkillDataSet> passiveSkillList;

    /// <summary>
    /// Builds a default character: id and the link ids are -1, level is 1, and every list is
    /// created at the size that later code indexes into.
    /// </summary>
    public CharaDataSet(){
        id                          = -1;
        name                        = string.Empty;
        job                         = string.Empty;
        jobType                     = 0;        // 職業タイプ
        changeClass                 = true;     // 職業を変更可能か
        tribe                       = 0;        // 種族
        gender                      = 0;        // 性別
        partyProper                 = 0;
        variety                     = 0;

        level                       = 1;     // レベル
        exp                         = 0;     // 経験値
        coeff_Lv                    = 100;

        actCount                    = 1;
        hateBasic                   = 0;
        hateWartime                 = 0;
        trapDecrease                = 0;
        mgType                      = 0;
        mgRate                      = 0;
        mgDecrease                  = 0;
        sgType                      = 0;
        sgRate                      = 0;
        sgDecrease                  = 0;
        state                       = 0;
        skillPoint                  = 0;

        summonID                    = -1;   
        employerID                  = -1;   
        summonerID                  = -1;   
        affinity                    = 0;        // 絆ポイント
        addExpRate                  = 0;
        addGoldRate                 = 0;
        addItemRate                 = 0;

        sp                          = new SoulPoint();
        basic                       = new AbilityData();    // 基本ステータス
        growth                      = new AbilityData();    // 成長ステータス
        passive                     = new AbilityData();    // パッシブスキルでのステータス変動値
        status                      = new AbilityData();    // 現在のステータス
        resist                      = new List<int>();      // 抵抗値
        raid                        = new List<int>();      // 無効化
        // The list has ten entries, so slots 8 and 9 exist but have no EquipIndex name.
        equip                       = new List<Equip>{      // 装備欄 0:武器 1:サイドアーム 2:頭 3:胸 4:腕 5:脚 6:アクセサリ 7:食品
            new Equip(),
            new Equip(),
            new Equip(),
            new Equip(),
            new Equip(),
            new Equip(),
            new Equip(),
            new Equip(),
            new Equip(),
            new Equip(),
        };      
        aggregate                   = new AbilityData();
        ranking                     = new RankingSet();
        // There are six counters. The copy constructor copies into these six positions, so a
        // source list longer than six throws.
        killCount                   = new List<int>{    // 属性ごとの撃破数
            0,0,0,0,0,0
        };
        paletteId                   = 0;
        // Three palettes are created; CheckPalette, Set and the copy constructor assume this
        // count.
        palette                     = new List<Palette>{
            new Palette(),
            new Palette(),
            new Palette()
        };
        // Buff(8) supplies the per-stat entries that GetRiseFall, SetRise and SetFall index.
        rise                        = new Buff(8);           // ステータス上昇バフ
        fall                        = new Buff(8);           // ステータス下降バフ
        buff                        = new Buff();           // スキルの効果バフ
        debuff                      = new Buff();           // バッドステータスデバフ
        reliance                    = new Reliance();       // 好感度

        image                       = new List<string>();   // 画像一覧
        replacement                 = true;
        guardian                    = -1;                   // 他者を守護する
        protection                  = 0;
        metamorphosis               = -1;                   // 変身する
        unitChanged                 = false;
        stoneCold                   = false;                // 棒立ちする
    }

    /// <summary>
    /// Deep copy. Value fields are copied, nested objects are built afresh and filled from dat, and
    /// null nested members in dat fall back to defaults where the code checks for null. aggregate
    /// is not copied and stays empty until CalAggregate runs.
    /// </summary>
    public CharaDataSet(CharaDataSet dat){
        id                              = dat.id;
        name                            = dat.name;
        job                             = dat.job;
        jobType                         = dat.jobType;
        changeClass                     = dat.changeClass;
        tribe                           = dat.tribe;
        gender                          = dat.gender;
        partyProper                     = dat.partyProper;
        variety                         = dat.variety;
        level                           = dat.level;
        exp                             = dat.exp;
        coeff_Lv                        = dat.coeff_Lv;

        actCount                        = dat.actCount;
        hateBasic                       = dat.hateBasic;
        hateWartime                     = dat.hateWartime;
        trapDecrease                    = dat.trapDecrease;
        mgType                          = dat.mgType;
        mgRate                          = dat.mgRate;
        mgDecrease                      = dat.mgDecrease;
        sgType                          = dat.sgType;
        sgRate                          = dat.sgRate;
        sgDecrease                      = dat.sgDecrease;
        state                           = dat.state;
        skillPoint                  = dat.skillPoint;
        
        summonID                        = dat.summonID;
        employerID                      = dat.employerID;
        summonerID                      = dat.summonerID;
        affinity                        = dat.affinity;
        addExpRate                      = dat.addExpRate;
        addGoldRate                     = dat.addGoldRate;
        addItemRate                     = dat.addItemRate;

        sp                              = new SoulPoint(dat.sp);
        basic                           = new AbilityData(dat.basic);
        growth                          = new AbilityData(dat.growth);
        passive                         = new AbilityData(dat.passive);
        status                          = new AbilityData(dat.status);
        resist                          = CloneObj.CloneObject(dat.resist);
        raid                            = CloneObj.CloneObject(dat.raid);
        // equip is rebuilt at ten slots and filled by index. dat.equip may hold at most ten
        // entries, or the loop throws ArgumentOutOfRangeException.
        equip                           = new List<Equip>{
            new Equip(),
            new Equip(),
            new Equip(),
            new Equip(),
            new Equip(),
            new Equip(),
            new Equip(),
            new Equip(),
            new Equip(),
            new Equip(),
        };
        if(dat.equip != null){
            for(int i = 0; i < dat.equip.Count; i++) equip[i].Set(dat.equip[i]);
        }
        aggregate                       = new AbilityData();
        ranking                         = new RankingSet(dat.ranking);
        killCount                       = new List<int>{
            0,0,0,0,0,0
        } ;
        // The same limit applies to killCount (at most six entries) and to palette below (at most
        // three).
        if(dat.killCount != null){
            for(int i = 0; i < dat.killCount.Count; i++) killCount[i] = dat.killCount[i];
        }
        paletteId                       = dat.paletteId;
        palette                         = new List<Palette>{
            new Palette(),
            new Palette(),
            new Palette()
        };
        if(dat.palette != null){
            for(int i = 0; i < dat.palette.Count; i++) palette[i].Set(dat.palette[i]);
        }
        // A null buff set in dat is replaced with a fresh one shaped as in the default
        // constructor, with rise and fall again built by Buff(8).
        rise                            = dat.rise == null ? new Buff(8) : CloneObj.CloneObject(dat.rise);
        fall                            = dat.fall == null ? new Buff(8) : CloneObj.CloneObject(dat.fall);
        buff                            = dat.buff == null ? new Buff() : CloneObj.CloneObject(dat.buff);
        debuff                          = dat.debuff == null ? new Buff() : CloneObj.CloneObject(dat.debuff);
        // reliance always starts as a new object and only takes dat's values when dat has one.
        reliance                        = new Reliance();
        if(dat.reliance != null){
            reliance.Set(dat.reliance);
        }
        image                           = dat.image == null ? new List<string>() : CloneObj.CloneObject(dat.image);
        replacement                     = dat.replacement;  // 代用キャラのフラグ
        guardian                        = dat.guardian;     // 守護先
        protection                      = dat.protection;   // 守護状態であるかどうか
        metamorphosis                   = dat.metamorphosis;
        unitChanged                     = dat.unitChanged;  // パーティチェンジした際のフラグ
        stoneCold                       = dat.stoneCold;    // 棒立ち状態であるかどうか
    }

    //
    // データアクセス
    //

    //ゲッター
    public double HP            { get { return status.hp.now ; } }
    public double MP            { get { return status.mp.now ; } }
    /// <summary>
    /// Each stat getter first refreshes passive through GetPassiveStatus, and that also calls
    /// sp.ClearMax through ClearPassive. The value returned is the status field as last written by
    /// FinalStatus or a SetStatus method, so passive changes reach it only after the next such
    /// call.
    /// </summary>
    public double HPmax {
		get {
            GetPassiveStatus();
            GetRiseFall();
            return status.hp.max ; 
        }
	}
    public double MPmax         {
        get {
            GetPassiveStatus();
            GetRiseFall();
            return status.mp.max ; 
        }
    }
    public double POW           { 
        get {
            GetPassiveStatus();
            GetRiseFall();
            return status.pow ; 
        } 
    }
    public double DEF           {
        get {
            GetPassiveStatus();
            GetRiseFall();
            return status.def ; 
        } 
    }
    public double AGI           {
        get {
            GetPassiveStatus();
            GetRiseFall();
            return status.agi; 
            } 
        }
    public double TEC           { 
        get {
            GetPassiveStatus();
            GetRiseFall();
            return status.tec ; 
        } 
    }
    public double MND           { 
        get {
            GetPassiveStatus();
            GetRiseFall();
            return status.mnd ; 
        } 
    }
    public double SHE           { 
        get {
            GetPassiveStatus();
            GetRiseFall();
            return status.she ; 
        } 
    }
    /// <summary>
    /// sp's maximum is rebuilt through SetSpMax before it is read.
    /// </summary>
    public double SP            {
        get{
            SetSpMax();
            return sp.max ;
        }
    }
    /// <summary>
    /// Gives the percentage of max HP left: 30 of 120 gives 25. With hp.max at 0, the double
    /// division yields NaN or infinity rather than throwing.
    /// </summary>
    public double HPPer         { get { return ( (double)status.hp.now / (double)status.hp.max ) * 100d ; } }
    /// <summary>
    /// Reading LEVELS also writes level, because CheckLevel assigns it.
    /// </summary>
    public double LEVELS        { get { return CheckLevel(gamedatas.userData.GameData.difficulty) ; } }
    public double NEXTLEVEL     { get { return CheckNextLevel(gamedatas.userData.GameData.difficulty) ; } }
    public bool Death           { get { return CheckDeath() ; } }
    public bool Guild           { get { return CheckGuild() ; } }
    /// <summary>
    /// These are shortcuts into the global gameDatas singleton. uidat is the user's owned item
    /// list, which equipment slots refer to by id.
    /// </summary>
    private gameDatas gamedatas{ get { return gameDatas.Instance ; } }
    private List<ItemDataSet> itdat{ get { return gameDatas.Instance.getExtData<ItemDataSet>() ; } }
    private List<ItemDataSet> uidat {
        get {
            return gamedatas.userData.userItem;
        }
    }

    // 画面表示用ステータス
    public LevelStatusReturn GetViewStatus(){
        LevelStatusReturn retVal = new LevelStatusReturn();
        // GetPassiveStatus must run before SetAllStatus, which reads passive but does not refresh
        // it.
        GetPassiveStatus();
        SetAllStatus();
        retVal.sp = new SoulPoint(sp);
        retVal.status = new AbilityData(status);
        retVal.exp = exp;
        // CheckLevel also stores the clamped level in the field, and the three formulas below read
        // that field. For example, coeff_Lv 100, level 5 and exp 1700 give nowLevel 1600, viewExp
        // 100 and nextExp 2500.
        retVal.level = CheckLevel(gamedatas.userData.GameData.difficulty);
        retVal.nextLevel = CheckNextLevel(gamedatas.userData.GameData.difficulty);
        retVal.nowLevel = (int)(Mathf.Pow(level-1, 2) * coeff_Lv);
        retVal.viewExp = exp - retVal.nowLevel;
        retVal.nextExp = Mathf.Pow(level, 2) * coeff_Lv;
        return retVal;
    }

    /// <summary>
    /// Overwrites this instance from dat. Unlike the copy constructor, it reuses the existing
    /// basic, growth, passive, status and ranking objects through their Set methods. It clones
    /// equip, aggregate and killCount as whole lists, so their lengths follow dat.
    /// </summary>
    public void Set(CharaDataSet dat){
        id                              = dat.id;
        name                            = dat.name;
        job                             = dat.job;
        jobType                         = dat.jobType;
        changeClass                     = dat.changeClass;
        tribe                           = dat.tribe;
        gender                          = dat.gender;
        partyProper                     = dat.partyProper;
        variety                         = dat.variety;
        level                           = dat.level;
        exp                             = dat.exp;
        coeff_Lv                        = dat.coeff_Lv;

        actCount                        = dat.actCount;
        hateBasic                       = dat.hateBasic;
        hateWartime                     = dat.hateWartime;
        trapDecrease                    = dat.trapDecrease;
        mgType                          = dat.mgType;
        mgRate                          = dat.mgRate;
        mgDecrease                      = dat.mgDecrease;
        sgType                          = dat.sgType;
        sgRate                          = dat.sgRate;
        sgDecrease                      = dat.sgDecrease;
        state                           = dat.state;
        skillPoint                  = dat.skillPoint;

        summonID                        = dat.summonID;
        employerID                      = dat.employerID;
        summonerID                      = dat.summonerID;
        affinity                        = dat.affinity;
        addExpRate                      = dat.addExpRate;
        addGoldRate                     = dat.addGoldRate;
        addItemRate                     = dat.addItemRate;

        // sp is replaced with a new object before Set, so any reference to the previous sp held
        // elsewhere no longer follows this character.
        sp                              = new SoulPoint();
        sp.Set(dat.sp);
        basic.Set(dat.basic);
        growth.Set(dat.growth);
        passive.Set(dat.passive);
        status.Set(dat.status);
        resist = CloneObj.CloneObject(dat.resist);
        raid = CloneObj.CloneObject(dat.raid);
        equip = CloneObj.CloneObject(dat.equip);
        ranking.Set(dat.ranking);
        aggregate = CloneObj.CloneObject(dat.aggregate);
        killCount = CloneObj.CloneObject(dat.killCount);
        paletteId = dat.paletteId;
        // palette is rebuilt at three entries and filled by index; a dat.palette longer than three
        // throws.
        palette = new List<Palette>{
            new Palette(),
            new Palette(),
            new Palette()
        };
        if(dat.palette != null){
            for(int i = 0; i < dat.palette.Count; i++) palette[i].Set(dat.palette[i]);
        }
        rise = CloneObj.CloneObject(dat.rise);
        fall = CloneObj.CloneObject(dat.fall);
        buff = CloneObj.CloneObject(dat.buff);
        debuff = CloneObj.CloneObject(dat.debuff);
        image = CloneObj.CloneObject(dat.image);
        replacement                     = dat.replacement;  // 代用キャラのフラグ
        guardian                        = dat.guardian;     // 守護先
        protection                      = dat.protection;   // 守護状態であるかどうか
        metamorphosis                   = dat.metamorphosis;
        unitChanged                     = dat.unitChanged;
        stoneCold                       = dat.stoneCold;
	}
    
    /// <summary>
    /// This is the inverse of SetLevels. exp / coeff_Lv is integer division before the square root:
    /// exp 1699 with coeff 100 gives 16, sqrt 4, level 5. No cap is applied here; CheckLevel adds
    /// one.
    /// </summary>
    public void Exp2Levels() {     
        level = (int)(Mathf.Sqrt(exp / coeff_Lv) + 1);
    }

    /// <summary>
    /// Returns the highest exp allowed by the game's LimitExp value, one below the exp where level
    /// LimitExp()+1 would begin. If LimitExp() gives 100 and coeff_Lv is 100, the cap is 999999.
    /// </summary>
    public int GetCapExp(){
        return (int)(Mathf.Pow(gameDatas.Instance.userData.GameData.LimitExp(), 2) * coeff_Lv) - 1;
    }

    /// <summary>
    /// Available points are level + 5 minus the levels of this character's 50 skill entries, stored
    /// in SkillData at id*50 to id*50+49. SkillData must therefore be that long, and id must not be
    /// negative. Level 10 with skill levels summing to 12 gives 3, and overspent points give a
    /// negative value.
    /// </summary>
    public void Level2SkillPoints(){
        int total = level + 3 + 2;
        for(int i = 0; i < 50; i++) total -= gameDatas.Instance.userData.SkillData[(id*50) + i].level;
        skillPoint = total;
    }
    /// <summary>
    /// Null palette entries are skipped.
    /// </summary>
    public void PaletteRefreshAll(){
        for(int i = 0; i < palette.Count; i++){          
            if(palette[i] == null) continue;
            palette[i].PaletteRefresh();
        }
    }


    /// <summary>
    /// addHPMP[0] is the HP to restore and addHPMP[1] the MP; zero or negative entries are skipped.
    /// The results of the two TurnAdd calls are combined with bitwise OR.
    /// </summary>
    public int TurnRecovery(List<int> addHPMP){
        int retVal = 0; 
        if(addHPMP[0] > 0) retVal |= status.hp.TurnAdd(addHPMP[0]);
        if(addHPMP[1] > 0) retVal |= status.mp.TurnAdd(addHPMP[1]);
		return retVal; 
    }

    /// <summary>
    /// Fills HP and MP to max, and SP as well only when recSP is true.
    /// </summary>
    public void Recovery(bool recSP){
        status.hp.Max();
        status.mp.Max();
        if(recSP) sp.Max();
    }

    /// <summary>
    /// Copies equips into the first equips.Count slots, so more than ten entries throws.
    /// CalAggregate is not called here, so aggregate keeps its old sum until it is.
    /// </summary>
    public void SetEquip(List<Equip> equips){
        for(int i = 0; i < equips.Count; i++){
            equip[i].Set(equips[i]);
        }
    }

    public void SetNowHPMP(){
        status.hp.CompNowMax();
        status.mp.CompNowMax();
    }

    /// <summary>
    /// Looks the skill up only in the active palette; an id not found there is ignored.
    /// </summary>
    public void SetRecast(int sid, bool half, float comeback){
        int match = palette[paletteId].skills.FindIndex(x => x.id == sid);
        if(match > -1) palette[paletteId].SetRecast(match, half, comeback);
    }

    /// <summary>
    /// Lowers every positive recast in the active palette by sh, floored at 0. Recast 7 with sh 2
    /// becomes 5, and recast 3 with sh 5 becomes 0.
    /// </summary>
    public void shorteningRecast(int sh){
        for(int i = 0; i < palette[paletteId].skills.Count; i++){
            SkillDataSet sds = palette[paletteId].skills[i].skillData;
            if(sds.recast > 0) sds.recast = sds.recast - sh > 0 ? sds.recast - sh : 0;
        }
    }

    // 蘇生
    public bool HealRevive(CommandInput ci){
        // Revival needs the target dead, a skill on the command and no DE009 debuff. RE003 revives
        // outright, while RE002 also requires sp.now above 0. Either one sets HP to 1 and spends
        // no sp here.
        bool retVal = false;
        SkillDataSet sds = ci.GetSkill();  
        if(CheckDeath() && sds != null && !debuff.FindBuff("DE009")){
            if(sds.CheckEffect("RE003")){
                status.hp.SetNow(1);
                retVal = true;
            } else if(sds.CheckEffect("RE002") && sp.now > 0){
                status.hp.SetNow(1);
                retVal = true;
            }
        }
        return retVal;
    }
    // 蘇生チェック
    public bool CheckResurrection(){
        // BU016 is checked first and wins even when BU017 is also present. BU016 revives at 1 HP
        // unless DE022 blocks it, and it is removed only when used. BU017 revives at its own power
        // only while sp.now is above 0, and it is removed in either case.
        bool retVal = false;
        if(buff.FindBuff("BU016") && !debuff.FindBuff("DE022") ){
            status.hp.SetNow(1);
            buff.DelBuff("BU016");
            retVal = true;
        } else if(buff.FindBuff("BU017")){
            if(sp.now > 0){
                status.hp.SetNow(buff.data.Find(x=> x.id == "BU017").power);
                retVal = true;
            }
            buff.DelBuff("BU017");
        }

        return retVal;
    }

    /// <summary>
    /// Sets a BU012 wall equal to bd.remain percent of max HP, passed as both values: HPmax 800
    /// with remain 25 gives 200. Reading HPmax refreshes passive first.
    /// </summary>
    public void SetWall(BuffData bd){
        buff.SetBuff("BU012", (int)((HPmax * bd.remain) / 100d), (int)((HPmax * bd.remain) / 100d));
    }

    // 返り値: 生存しているか
    public bool SubHP(int dam){
        // SubWall takes the damage first and returns the part that passes through to HP.
        int val = buff.SubWall(dam);
        status.hp.Sub(val);
        return status.hp.Check();
    }


    // 戦闘用
    // 引数：SkillDataSetのId
    // 返り値： パレット内のスキルのインデックス
    public int CheckPalette(int skid){
        // Searches palettes 0, 1 and 2 in order and returns the index inside the first palette
        // that has the skill, or -1. It does not report which palette matched.
        int match = -1;
        for(int i = 0 ; i < 3; i++){
            if((match = palette[i].skills.FindIndex(x => x.id == skid)) > -1)
                break;
        }
        return match;
    }

    public int CheckImproper(){
        return debuff.CheckImproper();
    }
    /// <summary>
    /// Both BU013 and BU014 give 9, neither gives 1, and exactly one gives 3. Invalid forces 0.
    /// </summary>
    public int CheckRate(bool Invalid = false){
        int retVal = FindBuff(13) && FindBuff(14) ? 9 : !FindBuff(13) && !FindBuff(14) ? 1: 3;
        if(Invalid) retVal = 0;
        return retVal;
    }

    /// <summary>
    /// Builds a three-digit id, so 13 becomes BU013. FindDebuff does the same with the DE prefix.
    /// </summary>
    public bool FindBuff(int no){
        string query = "BU" + no.ToString("000");
        return buff.FindBuff(query);
    }
    public bool FindDebuff(int no){
        string query = "DE" + no.ToString("000");
        return debuff.FindBuff(query);
    }

    /// <summary>
    /// These three methods read types 0, 1 and 2 of the active palette as the attack, buff and heal
    /// lists.
    /// </summary>
    public List<int> GetAttackSkill(){
        return palette[paletteId].GetTypeIndex(0);
    }
    public List<int> GetBuffSkill(){
        return palette[paletteId].GetTypeIndex(1);
    }
    public List<int> GetHealSkill(){
        return palette[paletteId].GetTypeIndex(2);
    }

    /// <summary>
    /// Returns 60 when the active palette has at least one type-2 skill, and 0 otherwise; a count
    /// of -1 is treated as none.
    /// </summary>
    public int GetRecoveryRate(){
        int cnt = palette[paletteId].GetTypeCount(2);
        int retVal = cnt == -1 || cnt == 0 ? 0 : 60;
        return retVal;
    }

    public int GetBattleType(){
        return palette[paletteId].GetActType();
    }
    public int GetBattleType(double per){
        return palette[paletteId].GetActType(per);
    }
    /// <summary>
    /// Current HP times DEF, multiplied as ints.
    /// </summary>
    public int GetTargetPoint(){
        return status.hp.now * status.def;
    }

    public int SubMP(int val){
        // 賢者効果
        float eff = GetMstoneEffect(49);
        // The effect is already capped at 0.5 by GetMstoneEffect and cuts cost by that fraction,
        // with the multiplier kept at 0.5 or more. An effect of 0.2 turns 50 into 40, and 0,
        // including under DE031, leaves val unchanged. The cast truncates, so 15 at 0.3 costs 10.
        eff = eff > 0.5f ? (1.0f-0.5f):(1.0f - eff);
        if(eff > 0.0f) val = (int)(val * eff);
        status.mp.Sub(val);
        return status.mp.now;
    }
    public int AddMP(int val){
        status.mp.Add(val);
        return status.mp.now;
    }
    /// <summary>
    /// Caps at 100; there is no lower bound.
    /// </summary>
    public void SetProtection(int val){
        protection = val <= 100 ? val : 100;
    }

    /// <summary>
    /// Sums effect id msid over every equipped slot whose id is found in the user's items, then
    /// caps by group: 0 to 15 at 1, the resistance group at 0.5, 51 at 50, 52 at 0.25, and others
    /// uncapped. DE031 makes every effect 0. Two items with 0.3 each for id 20 give 0.6, which is
    /// capped to 0.5.
    /// </summary>
    public float GetMstoneEffect(int msid){
        if(debuff.FindBuff("DE031")) return 0;
        float result = 0f;
        for(int i = 0; i < equip.Count; i++){
            ItemDataSet item = uidat.Find(x => x.id == equip[i].id);
            if(item != null)
                result += item.GetMstoneEffect(msid);
        }
        switch(msid){
            // 属性強化・スレイヤー
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
                result = result > 1f ? 1f:result;
                break;

            // 属性耐性・種族耐性・被クリティカル耐性・その他
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
            case 26:
            case 27:
            case 28:
            case 29:
            case 30:
            case 31:
            case 44:
            case 45:
            case 46:
            case 47:
            case 48:
            case 49:
            case 50:
            case 59:
            case 60:
                result = result > 0.5f ? 0.5f:result;
                break;

            case 51:        // 先制値
                result = result > 50f ? 50f:result;
                break;

            case 52:        // リミットブレイク強化
                result = result > 0.25f ? 0.25f:result;
                break;
            default:
                break;
        }

        return result;
    }
    // スフィア系
    public void SetMStoneSpMax(){
        float mst = GetMstoneEffect(59);
        sp.AddMax((int)mst);
    }

    public void DispPassiveSkillList(){
        List<SkillDataSet> skl = gamedatas.userData.SkillData;
        for(int i = 0; i < passiveSkillList.Count; i++){
        }
    }

    /// <summary>
    /// Resets sp's max bonus and every passive stat before GetPassiveStatus rebuilds them.
    /// </summary>
    public void ClearPassive(){
        sp.ClearMax();
        passive.Clear();
    }

    /// <summary>
    /// Nulling the cache forces GetPassiveSkillList to rebuild the list from SkillData.
    /// </summary>
    public void RenewalPassiveList(){
        passiveSkillList = null;
        GetPassiveSkillList();
    }

    public void GetPassiveSkillList(){
        List<SkillDataSet> skl = gamedatas.userData.SkillData;
        // The cache is kept unless it is null or empty, so a character with no passive skills
        // rescans SkillData on every call.
        if(passiveSkillList != null && passiveSkillList.Count != 0) return;
        passiveSkillList = new List<SkillDataSet>();
        passiveSkillList = skl.FindAll(x => x.characters == id && x.classification == 2);
    }

    /// <summary>
    /// Passes the summed PA003 power from this character's passive skills as the second argument of
    /// SetMax.
    /// </summary>
    public void SetSpMax(){
        sp.SetMax(0, GetPassivePow(passiveSkillList, "PA003"));  // 砂時計補正
    }

    /// <summary>
    /// Only skills with level above 0 count. Each skill contributes through the first of PA001,
    /// PA002 and PA004 to PA009 that it contains. The value is assigned, not added, so a later
    /// skill with the same effect replaces an earlier one. For example, basic pow 100, growth 5,
    /// level 10 and power 20 give (100 + 50) * 20 / 100 = 30.
    /// </summary>
    public void GetPassiveStatus(){
        ClearPassive();
        GetPassiveSkillList();
        foreach(SkillDataSet sd in passiveSkillList){
            if(sd.level <= 0) continue;
            if(sd.classification != 2){
                continue;
            }
            SkillEffect se;
            if((se = sd.effect.Find(x=> x.id == "PA001")) != null)         //HP強化
                passive.hp.max = (basic.hp.max + growth.hp.max * level) * se.GetPower(sd.level) / 100;
            else if((se = sd.effect.Find(x=> x.id == "PA002")) != null)    //MP強化
                passive.mp.max = (basic.mp.max + growth.mp.max * level) * se.GetPower(sd.level) / 100;
            else if((se = sd.effect.Find(x=> x.id == "PA004")) != null)    //腕力強化
                passive.pow = (basic.pow + growth.pow * level) * se.GetPower(sd.level) / 100;
            else if((se = sd.effect.Find(x=> x.id == "PA005")) != null)    //体力強化
                passive.def = (basic.def + growth.def * level) * se.GetPower(sd.level) / 100;
            else if((se = sd.effect.Find(x=> x.id == "PA006")) != null)    //速さ強化
                passive.agi = (basic.agi + growth.agi * level) * se.GetPower(sd.level) / 100;
            else if((se = sd.effect.Find(x=> x.id == "PA007")) != null)    //技　強化
                passive.tec = (basic.tec + growth.tec * level) * se.GetPower(sd.level) / 100;
            else if((se = sd.effect.Find(x=> x.id == "PA008")) != null)    //魔力強化
                passive.mnd = (basic.mnd + growth.mnd * level) * se.GetPower(sd.level) / 100;
            else if((se = sd.effect.Find(x=> x.id == "PA009")) != null)    //抗魔力強化
                passive.she = (basic.she + growth.she * level) * se.GetPower(sd.level) / 100;
        }
    }

    /// <summary>
    /// Returns the power, at the owning skill's level, of the first cached passive skill that has
    /// effid, or 0 when none has it.
    /// </summary>
    public int GetPassiveSkillPower(string effid){
        SkillEffect se = null;
        int retVal = 0;
        SkillDataSet sds = passiveSkillList.Find(x => (se = x.effect.Find(y => y.id == effid)) != null);
        if(se != null) retVal = se.GetPower(sds.level);
        return retVal;
    }

    /// <summary>
    /// Returns at most one entry: a clone of the first passive skill that CheckPassiveID accepts
    /// for sid. The effect's power is raised to power + growth * level and truncated, so 10 + 2 * 3
    /// gives 16. Cloning keeps the cached skill unchanged, and the party index passed is -1 when
    /// this id is not a party member.
    /// </summary>
    public List<SkillDataSet> GetPassiveSkill(List<SkillDataSet> dat, string sid){
        List<SkillDataSet> retVal = new List<SkillDataSet>();
        SkillDataSet parent = null;
        GetPassiveSkillList();
        foreach(SkillDataSet sd in passiveSkillList){
            if(sd.CheckPassiveID(id, gameDatas.Instance.userData.PlayerPartyData.member.FindIndex(a => a == id), 6, sid) > -1){
                parent = CloneObj.CloneObject(sd);
                float tempcar = parent.effect.Find(x=> x.id == sid).power;
                tempcar += parent.effect.Find(x=> x.id == sid).growth * parent.level;
                parent.effect.Find(x=> x.id == sid).power = (int)tempcar;
                retVal.Add(parent);
                break;
            }
        }
        return retVal;
    }

    /// <summary>
    /// Uses the same test as GetPassiveSkill but reports only whether any skill matches.
    /// </summary>
    public bool FindPassive(List<SkillDataSet> dat, string sid){
        bool retVal = false;
        GetPassiveSkillList();
        foreach(SkillDataSet sd in passiveSkillList){
            if(sd.CheckPassiveID(id, gameDatas.Instance.userData.PlayerPartyData.member.FindIndex(a => a == id), 6, sid) > -1){
                retVal = true;
                break;
            }
        }
        return retVal;
    }

    /// <summary>
    /// Adds every positive CheckPassive result for sid: two skills giving 5 and 10 yield 15.
    /// </summary>
    public int GetPassivePow(List<SkillDataSet> dat, string sid){
        List<int> resbuff = new List<int>();
        int retVal = 0;
        int power = 0;
        GetPassiveSkillList();
        foreach(SkillDataSet sd in passiveSkillList){
            if((power = sd.CheckPassive(id, gameDatas.Instance.userData.PlayerPartyData.member.FindIndex(a => a == id), 6, sid)) > 0)
                resbuff.Add(power);
        }
        foreach(int res in resbuff){
            retVal += res;
        }
        return retVal;
    }

    /// <summary>
    /// Rebuilt from scratch so that removed items stop counting. The AddEquipstatus, SubEquipstatus
    /// and RejectEquipstatus methods call it after changing slots.
    /// </summary>
    public void CalAggregate(){
        aggregate.Clear();
        foreach(Equip eq in equip){
            aggregate.AddAll(eq.aggregate);
        }
    }
    /// <summary>
    /// Maps a slot index to its EquipIndex name: 0 gives bgr, 7 gives Food, and 8 or above gives
    /// null. A negative index throws.
    /// </summary>
    public string GetEquipString(int idx){
        string[] str = Enum.GetNames(typeof(EquipIndex));
        if(idx < str.Length)
            return str[idx];
        return null;
    }

    /// <summary>
    /// Counts user items with count[1] above 0 and returns true while that count plus one stays
    /// below GameData.item. With item at 10, a count of 8 allows it and a count of 9 does not.
    /// </summary>
    public bool CheckSubEquip(ItemDataSet it){
        int cnt = 0;
        bool retVal = false;
        foreach(ItemDataSet ids in uidat){
            if(ids.count[1] > 0) cnt++;
        }
        if(cnt + 1 < gamedatas.userData.GameData.item) retVal = true;
        return retVal;
    }

    /// <summary>
    /// With ei at -1 the slot check is skipped. Otherwise codes 10 to 19 report that the item's
    /// equipment kind does not fit slot ei. "No Slot" always gives 10, and "両装" fits either bgr or
    /// Sidearm.
    /// </summary>
    public int CheckAddEquip(int ei, ItemDataSet it){
        if(ei != -1){
            switch(it.equipment){
                case "No Slot":
                    return 10;
                case "Main Weapon":
                    if(ei != (int)EquipIndex.bgr) return 11;
                    break;
                case "Sidearm":
                    if(ei != (int)EquipIndex.Sidearm) return 12;
                    break;
                case "両装":
                    if(ei != (int)EquipIndex.bgr && ei != (int)EquipIndex.Sidearm) return 13;
                    break;
                case "Headgear":
                    if(ei != (int)EquipIndex.Headgear) return 14;
                    break;
                case "Torso":
                    if(ei != (int)EquipIndex.Torso) return 15;
                    break;
                case "Arms":
                    if(ei != (int)EquipIndex.Arms) return 16;
                    break;
                case "Legs":
                    if(ei != (int)EquipIndex.Legs) return 17;
                    break;
                case "Accessory":
                    if(ei != (int)EquipIndex.Accessory) return 18;
                    break;
                case "Food":
                    if(ei != (int)EquipIndex.Food) return 19;
                    break;
                default:
                    break;
            }
        }
        // The job bit is 2^(8 - jobType): jobType 8 gives 1, 5 gives 8 and 0 gives 256. For
        // jobType above 8 the power is below 1 and truncates to 0, so the bit falls back to 1.
        int stamp = (int)(Mathf.Pow(2, (8 - jobType)));
        if(stamp == 0) stamp = 1;

        // Code 1 means a job mismatch. Code 2 means a gender mismatch, where -1 allows any gender.
        // Code 3 is raised when level is below the item's nonzero level value. Code 0 means
        // the item may be equipped.
        if((stamp & it.equipLimit.exclusive) == 0) return 1;
        if(gender != it.equipLimit.gender && it.equipLimit.gender != -1) return 2;
        if(level < it.equipLimit.level && it.equipLimit.level != 0) return 3;
        return 0;
    }

    // MainWeapon, Sidearm, Headgear, Torso, Arms, Legs, Accessory, Foodの装備メソッド
    public void AddEquipstatus(EquipIndex ei, ItemDataSet it){
        try{
            ItemDataSet t_it;
            // The slot is taken from the item's equipment name parsed as EquipIndex. A main weapon
            // goes to slot 0 and a two-handed item to ei. The name is read first, so an unknown
            // name changes nothing. Any exception is caught and ignored.
            EquipIndex eiTmp = it.equipment == "Main Weapon" ? EquipIndex.bgr : it.equipment == "両装" ? ei : (EquipIndex)(int)Enum.Parse(typeof(EquipIndex), it.equipment);
            // The item currently in slot ei goes back to storage. Hangar -1 with count[1] 1 marks
            // an unequipped item, and the new item gets hangar = id with count[1] 0. Every equip
            // method uses the same marking.
            if((t_it = uidat.Find(x => x.id == equip[(int)ei].id)) != null){
                t_it.hangar = -1;
                t_it.count[1] = 1;
            }
            equip[(int)eiTmp].SetEquip(it);
            it.hangar = id;
            it.count[1] = 0;
            CalAggregate();  
        }catch{
        } 
    }
    /// <summary>
    /// Does the same swap at a raw slot index with no exception handling, so an index outside equip
    /// throws.
    /// </summary>
    public void AddEquipstatus2(int setidx, ItemDataSet it){
        ItemDataSet t_it;
        if((t_it = uidat.Find(x => x.id == equip[setidx].id)) != null){
            t_it.hangar = -1;
            t_it.count[1] = 1;
        }
        equip[setidx].SetEquip(it);
        it.hangar = id;
        it.count[1] = 0;
        CalAggregate();
    }
    public void AddEquipstatus3(ItemDataSet it){
        try{
            // The slot comes from the equipment name, with "Main Weapon" read as bgr. A name with
            // no EquipIndex member, such as "両装", makes Enum.Parse throw, and the catch leaves
            // everything unchanged.
            EquipIndex eiTmp = (EquipIndex)(int)Enum.Parse(typeof(EquipIndex), it.equipment.Replace("Main Weapon","bgr"));
            ItemDataSet t_it;
            if((t_it = uidat.Find(x => x.id == equip[(int)eiTmp].id)) != null){
                t_it.hangar = -1;
                t_it.count[1] = 1;
            }
            EquipIndex eiTmp2 = (EquipIndex)(int)Enum.Parse(typeof(EquipIndex), it.equipment.Replace("Main Weapon","bgr"));
            equip[(int)eiTmp2].SetEquip(it);
            it.hangar = id;
            it.count[1] = 0;
            CalAggregate();  
        }catch{
        } 
    }
    /// <summary>
    /// True when the slot holds no item id.
    /// </summary>
    public bool CheckEquipstatus2(int setidx){
        return equip[setidx].id == string.Empty;
    }

    /// <summary>
    /// Out-of-range indexes are ignored. The slot is cleared only if its item is found in the
    /// user's items, but aggregate is recomputed either way.
    /// </summary>
    public void SubEquipstatus(int setidx){
        if(setidx < equip.Count){
            ItemDataSet t_it;
            if((t_it = uidat.Find(x => x.id == equip[setidx].id)) != null){
                t_it.hangar = -1;
                t_it.count[1] = 1;
                equip[setidx].Clear();
            }
            CalAggregate();
        }
    }

    /// <summary>
    /// For food slot 7, a consumed item is removed from the user's item list altogether instead of
    /// going back to storage.
    /// </summary>
    public void SubEquipstatus3(){
        int del;
        if((del = uidat.FindIndex(x => x.id == equip[7].id)) > -1){
            uidat.RemoveAt(del);
            equip[7].GetEquip();        // 消滅した時は初期値に
        }
        CalAggregate();
    }

    /// <summary>
    /// Resets slot 7 when it names an item that no longer exists in the user's items.
    /// </summary>
    public void SubEquipstatus32(){
        if(equip[7].id != string.Empty && uidat.FindIndex(x => x.id == equip[7].id) == -1){
            equip[7].GetEquip();        // 消滅した時は初期値に
        }
        CalAggregate();
    }

    /// <summary>
    /// Works like SubEquipstatus but returns the released item. It returns null when the slot was
    /// out of range or its item was not found.
    /// </summary>
    public ItemDataSet SubEquipstatus2(int setidx){
        ItemDataSet t_it = null;
        if(setidx < equip.Count){
            if((t_it = uidat.Find(x => x.id == equip[setidx].id)) != null){
                t_it.hangar = -1;
                t_it.count[1] = 1;
                equip[setidx].Clear();
            }
            CalAggregate();

        }
        return t_it;
    }
    // 食品を除いた装備アイテムの数
    public int GetEquipstatusCount(){
        // Counts slots 0 to 6 whose item id is found in the user's items.
        int all = 0;
        for(int i = 0; i < 8; i++){
            if(i == 7) continue;
            if(i < equip.Count){
                if(uidat.Find(x => x.id == equip[i].id) != null)
                    all++;
            }
        }
        return all;
    }
    // 装備を外す（bがtrueなら食品は残す）
    public void RejectEquipstatus(bool b){
        // Covers slots 0 to 7 only, so slots 8 and 9 stay equipped.
        for(int i = 0; i < 8; i++){
            if(i == 7 && b) continue;
            if(i < equip.Count){
                ItemDataSet t_it;
                if((t_it = uidat.Find(x => x.id == equip[i].id)) != null){
                    t_it.hangar = -1;
                    t_it.count[1] = 1;
                    equip[i].Clear();
                }
            }
        }
        CalAggregate();
    }

    /// <summary>
    /// lv 5 with coeff_Lv 100 gives exp 1600, the lowest exp of level 5.
    /// </summary>
    public void SetLevels(int lv){
        level = lv;   // レベル
        exp = (int)Mathf.Pow(lv-1, 2) * coeff_Lv;     // 経験値
    }

    /// <summary>
    /// The cap is 80 + 20 * max(playLv, maxLevelAdd), so a value of 1 gives a cap of 100. The
    /// computed level is clamped to the cap and written to level as a side effect.
    /// </summary>
    public int CheckLevel(int playLv){
        int capSt = playLv <= gameDatas.Instance.userData.GameData.maxLevelAdd ? 
                        gameDatas.Instance.userData.GameData.maxLevelAdd : playLv;
        int reLv = (int)Mathf.Pow(exp/coeff_Lv, 0.5f)+1;
        return level = reLv >= 80 + capSt * 20 ? 80 + capSt * 20 : reLv;
    }

    /// <summary>
    /// Clamps exp to GetCapExp, then stores and returns it.
    /// </summary>
    public int CheckExp(){
        int mx = GetCapExp();
        return exp = mx >= exp ? exp : mx;
    }

    /// <summary>
    /// Caps exp at (80 + 20 * capLv)^2 * coeff_Lv, the exp where level cap+1 would begin;
    /// CheckLevel clamps the level back to the cap. capLv 1 with coeff_Lv 100 gives 1000000. When
    /// the avgFlags entry equals 2, the cap is the fixed 19599. No lower bound is applied to a
    /// negative val.
    /// </summary>
    public void AddExp(int val){
        int capLv = gameDatas.Instance.userData.GameData.difficulty <= gameDatas.Instance.userData.GameData.maxLevelAdd ? 
                        gameDatas.Instance.userData.GameData.maxLevelAdd : gameDatas.Instance.userData.GameData.difficulty ;
        int mx = (int)Mathf.Pow(80 + capLv * 20, 2) * coeff_Lv;
        if(gameDatas.Instance.userData.GameData.avgFlags[(int)GlobalFlag.ﾚﾍﾞﾙを99に固定] ==2 ) mx = 19599;
        exp = exp + val <= mx ? exp + val : mx;
    }

    /// <summary>
    /// The gap between levels is (2 * level - 1) * coeff_Lv, so level 5 with coeff 100 needs 900.
    /// It returns 0 at or above the cap, which is computed as in CheckLevel.
    /// </summary>
    public int CheckNextLevel(int playLv){
        int capSt = playLv <= gameDatas.Instance.userData.GameData.maxLevelAdd ? 
                        gameDatas.Instance.userData.GameData.maxLevelAdd : playLv;
        if(level < 80 + capSt * 20)
            return (int)((Mathf.Pow(level, 2) * coeff_Lv) - (Mathf.Pow(level-1, 2) * coeff_Lv));
        return 0;
    }

    /// <summary>
    /// Increments with no cap or exp check; CheckLevelUp is the matching test.
    /// </summary>
    public int LevelUp(){
        int cLv = ++level;
        return cLv;
    }

    /// <summary>
    /// Returns false at or above 80 + 20 * playLv, using playLv as given without CheckLevel's
    /// maxLevelAdd floor. Otherwise it returns true once exp reaches level^2 * coeff_Lv, so level
    /// 5, exp 2500 and coeff 100 give true.
    /// </summary>
    public bool CheckLevelUp(int playLv){
        return level >= 80 + playLv * 20 || exp < (int)Mathf.Pow(level, 2) * coeff_Lv ? false : true;
    }

    /// <summary>
    /// Buckets the value into 0 to 8: 90 and up is 0, 75 to 89 is 1, 50 to 74 is 2, 25 to 49 is 3,
    /// 1 to 24 is 4, and exactly 0 is 5. Values from -1 to -24 give 6, -25 to -49 give 7, and -50
    /// and below give 8.
    /// </summary>
    public int CheckStatusLevel(int cnt){
        int val = cnt;
        if(val >= 90)
            return 0;
        else if(val >= 75)
            return 1;
        else if(val >= 50)
            return 2;
        else if(val >= 25)
            return 3;
        else if(val >= 1)
            return 4;
        else if(val == 0)
            return 5;
        else if(val > -25)
            return 6;
        else if(val > -50)
            return 7;
        return 8;
    }

    /// <summary>
    /// Returns -1 for an index past the list; a negative index throws.
    /// </summary>
    public int ResistLevel(int no){
        if(no < resist.Count)
            return CheckStatusLevel(resist[no]);
        return -1;
    }
    
    public int RaidLevel(int no){
        if(no < raid.Count)
            return CheckStatusLevel(raid[no]);
        return -1;
    }


    /* ステータス変更メソッドゾーン */

    public void SetAllStatus(){
        // setBlock refreshes guard values from the equipped weapons, SetSpMax rebuilds sp's
        // maximum, and FinalStatus rewrites status. passive must already be current, which
        // GetViewStatus ensures.
        setBlock();
        SetSpMax();
        FinalStatus();
    }
    /// <summary>
    /// Sums PA035 passives when turn.dayFlg is set and PA036 passives otherwise; the result is used
    /// as a percentage bonus.
    /// </summary>
    private float GetDayNight(){
        if(gameDatas.Instance.userData.GameData.turn.dayFlg){
            return GetPassivePow(gameDatas.Instance.userData.SkillData, "PA035");
        }else{
            return GetPassivePow(gameDatas.Instance.userData.SkillData, "PA036");
        }
    }
    /// <summary>
    /// Scales (basic + growth * level + passive + aggregate) by cor percent. 200 + 10 * 20 + 0 + 50
    /// with cor 10 gives 495.
    /// </summary>
    public void SetStatusHpMax(int cor){
        status.hp.SetMax((int)((basic.hp.max + (growth.hp.max * level) + passive.hp.max + aggregate.hp.max) * (1 + (cor / 100f))));
    }
    public void SetStatusMpMax(int cor){
        status.mp.SetMax((int)((basic.mp.max + (growth.mp.max * level) + passive.mp.max + aggregate.mp.max) * (1 + (cor / 100f))));
    }
    /// <summary>
    /// Unlike FinalStatus, these per-stat setters add the day/night bonus and cor in one factor.
    /// They use a limit-break factor of 1.25 plus BU026 percent with no Mstone part, and apply no
    /// floor of 50. Base 300 with a bonus of 10 gives 330, or 412 during a limit break with BU026
    /// at 0.
    /// </summary>
    public void SetStatusPow(int cor){
        float eff = GetDayNight();
        float temp = ((float)(basic.pow + (growth.pow * level) + passive.pow + aggregate.pow)) * (((100f+eff+(float)cor) / 100f));
        float temp2 = gameDatas.Instance.userData.PlayerPartyData.limitBreak.breakCounter <= 0 ? 
                        1f : 1.25f + (float)(buff.CheckBuff("BU026") / 100f);
        status.pow = (int)(temp * temp2) ;
    }
    public void SetStatusDef(int cor){
        float eff = GetDayNight();
        float temp = ((float)(basic.def + (growth.def * level) + passive.def + aggregate.def)) * (((100f+eff+(float)cor) / 100f));
        float temp2 = gameDatas.Instance.userData.PlayerPartyData.limitBreak.breakCounter <= 0 ? 
                        1f : 1.25f + (float)(buff.CheckBuff("BU026") / 100f);
        status.def = (int)(temp * temp2) ;
    }
    public void SetStatusAgi(int cor){
        float eff = GetDayNight();
        float temp = ((float)(basic.agi + (growth.agi * level) + passive.agi + aggregate.agi)) * (((100f+eff+(float)cor) / 100f));
        float temp2 = gameDatas.Instance.userData.PlayerPartyData.limitBreak.breakCounter <= 0 ? 
                        1f : 1.25f + (float)(buff.CheckBuff("BU026") / 100f);
        status.agi = (int)(temp * temp2) ;
    }
    public void SetStatusTec(int cor){
        float eff = GetDayNight();
        float temp = ((float)(basic.tec + (growth.tec * level) + passive.tec + aggregate.tec)) * (((100f+eff+(float)cor) / 100f));
        float temp2 = gameDatas.Instance.userData.PlayerPartyData.limitBreak.breakCounter <= 0 ? 
                        1f : 1.25f + (float)(buff.CheckBuff("BU026") / 100f);
        status.tec = (int)(temp * temp2) ;
    }
    public void SetStatusMnd(int cor){
        float eff = GetDayNight();
        float temp = ((float)(basic.mnd + (growth.mnd * level) + passive.mnd + aggregate.mnd)) * (((100f+eff+(float)cor) / 100f));
        float temp2 = gameDatas.Instance.userData.PlayerPartyData.limitBreak.breakCounter <= 0 ? 
                        1f : 1.25f + (float)(buff.CheckBuff("BU026") / 100f);
        status.mnd = (int)(temp * temp2) ;
    }
    public void SetStatusShe(int cor){
        float eff = GetDayNight();
        float temp = ((float)(basic.she + (growth.she * level) + passive.she + aggregate.she)) * (((100f+eff+(float)cor) / 100f));
        float temp2 = gameDatas.Instance.userData.PlayerPartyData.limitBreak.breakCounter <= 0 ? 
                        1f : 1.25f + (float)(buff.CheckBuff("BU026") / 100f);
        status.she = (int)(temp * temp2) ;
    }
    // 基本ステータスをfloatで返す
    public List<float> GetBaseStatus(List<int> cor){
        // Eight entries in the order hp, mp, pow, def, agi, tec, mnd, she. cor must have at least
        // eight entries, as GetRiseFall provides.
        List<float> result = new List<float>();
        result.Add(0);
        result.Add(0);
        result.Add(0);
        result.Add(0);
        result.Add(0);
        result.Add(0);
        result.Add(0);
        result.Add(0);
        result[0] = ((float)(basic.hp.max + (growth.hp.max * level) + passive.hp.max + aggregate.hp.max)) * (1f + ((float)(cor[0]) / 100f));
        result[1] = ((float)(basic.mp.max + (growth.mp.max * level) + passive.mp.max + aggregate.mp.max)) * (1f + ((float)(cor[1]) / 100f));
        result[2] = ((float)(basic.pow + (growth.pow * level) + passive.pow + aggregate.pow)) * (1f + ((float)(cor[2]) / 100f));
        result[3] = ((float)(basic.def + (growth.def * level) + passive.def + aggregate.def)) * (1f + ((float)(cor[3]) / 100f));
        result[4] = ((float)(basic.agi + (growth.agi * level) + passive.agi + aggregate.agi)) * (1f + ((float)(cor[4]) / 100f));
        result[5] = ((float)(basic.tec + (growth.tec * level) + passive.tec + aggregate.tec)) * (1f + ((float)(cor[5]) / 100f));
        result[6] = ((float)(basic.mnd + (growth.mnd * level) + passive.mnd + aggregate.mnd)) * (1f + ((float)(cor[6]) / 100f));
        result[7] = ((float)(basic.she + (growth.she * level) + passive.she + aggregate.she)) * (1f + ((float)(cor[7]) / 100f));
        return result;
    }
    /// <summary>
    /// Rise/fall percentages apply to all eight stats, while the day/night bonus and limit break
    /// apply only to the six non-HP/MP stats, and those six are floored at 50 last. For example,
    /// base pow 200 with rise 20 gives 240, a bonus of 10 gives 264, and a limit break with BU026
    /// at 5 and Mstone at 0.1 gives 264 * 1.4 = 369.
    /// </summary>
    public void FinalStatus(){
        List<float> basestat = GetBaseStatus(GetRiseFall());
        float eff = GetDayNight();
        status.pow = (int)(basestat[2] * (1f + eff / 100f));
        status.def = (int)(basestat[3] * (1f + eff / 100f));
        status.agi = (int)(basestat[4] * (1f + eff / 100f));
        status.tec = (int)(basestat[5] * (1f + eff / 100f));
        status.mnd = (int)(basestat[6] * (1f + eff / 100f));
        status.she = (int)(basestat[7] * (1f + eff / 100f));
        // Limit break is active for the whole party while breakCounter is above 0, and the Mstone
        // part is capped at 0.25 here.
        if(gameDatas.Instance.userData.PlayerPartyData.limitBreak.breakCounter > 0){
            float per = buff.CheckBuff("BU026") / 100f;
            float temp = GetMstoneEffect(Mstone.Types.LimitPoint);
            temp = temp > 0.25f ? 0.25f : temp;
            status.pow = (int)(status.pow*(1.25f+per+temp));
            status.def = (int)(status.def*(1.25f+per+temp));
            status.agi = (int)(status.agi*(1.25f+per+temp));
            status.tec = (int)(status.tec*(1.25f+per+temp));
            status.mnd = (int)(status.mnd*(1.25f+per+temp));
            status.she = (int)(status.she*(1.25f+per+temp));
        }
        // HP and MP maximums take only the rise/fall scaling.
        status.hp.SetMax((int)basestat[0]);
        status.mp.SetMax((int)basestat[1]);
        status.pow = status.pow >= 50 ? status.pow : 50;
        status.agi = status.agi >= 50 ? status.agi : 50;
        status.def = status.def >= 50 ? status.def : 50;
        status.tec = status.tec >= 50 ? status.tec : 50;
        status.mnd = status.mnd >= 50 ? status.mnd : 50;
        status.she = status.she >= 50 ? status.she : 50;
    }

    // 返り値 : 上昇幅
    public List<int> GetRiseFall(){
        // For each stat, the rise power counts while its remain is non-zero, minus the fall power
        // while its remain is non-zero. Rise 30 with fall 10 gives 20, and an expired rise with
        // fall 15 gives -15. rise.data and fall.data need at least eight entries.
        List<int> result = new List<int>(){
            0,0,0,0,0,0,0,0
        };
        for(int i = 0; i < result.Count; i++){
            result[i] = rise.data[i].remain != 0 ? rise.data[i].power : 0;
            result[i] = fall.data[i].remain == 0 ? result[i] : result[i] - fall.data[i].power;
        }
        return result;
    }

    /// <summary>
    /// Power is capped at 100 on the passed dat itself. A new rise replaces the slot only if it is
    /// stronger, or equally strong with a larger remain. Over an entry of 40 with remain 3, 40 with
    /// remain 5 replaces it and 30 with remain 9 does not. An out-of-range typ is ignored, and
    /// SetFall follows the same rule.
    /// </summary>
    public void SetRise(int typ, BuffData dat){
        if(typ < rise.data.Count){
            dat.power = dat.power <= 100 ? dat.power : 100;
            if(dat.power > rise.data[typ].power){
                rise.data[typ].Set(dat.id, dat.power, dat.remain);
            } else if(dat.power == rise.data[typ].power && dat.remain > rise.data[typ].remain){
                rise.data[typ].Set(dat.id, dat.power, dat.remain);
            }
        }
    }

    /// <summary>
    /// Clears every rise entry to an empty id, power 0 and remain 0.
    /// </summary>
    public void DelRise(){
        for(int i = 0; i < rise.data.Count; i++){
            rise.data[i].Set(string.Empty, 0,0);
        }
    }

    public void SetFall(int typ, BuffData dat){
        if(typ < fall.data.Count){
            dat.power = dat.power <= 100 ? dat.power : 100;
            if(dat.power > fall.data[typ].power){
                fall.data[typ].Set(dat.id, dat.power, dat.remain);
            } else if(dat.power == fall.data[typ].power && dat.remain > fall.data[typ].remain){
                fall.data[typ].Set(dat.id, dat.power, dat.remain);
            }
        }
    }

    public void DelFall(){
        for(int i = 0; i < fall.data.Count; i++){
            fall.data[i].Set(string.Empty, 0,0);
        }
    }

    /// <summary>
    /// Clears active fall entries in index order until co of them have been cleared. A co of 0 or
    /// less never matches the counter, so every active fall is cleared.
    /// </summary>
    public void DelFall(int co){
        int cou = 0;
        for(int i = 0; i < fall.data.Count; i++){
            if(fall.data[i].remain > 0){
                fall.data[i].Set(string.Empty, 0,0);
                cou++;
                if(cou == co) break;
            }
        }
    }

    // ステータス画面の数値
    public double StatusViewPhysicalAttack(){
        // POW and TEC each refresh passive data when read. POW 100 with TEC 60 gives 180.
        return (POW * 1.5d) + (TEC * 0.5d);
    }
    public double StatusViewPhysicalHit(){
        // PA047 adds a percentage: TEC 60 with AGI 100 gives 40, or 44 with PA047 at 10.
        return ((TEC + AGI) * 0.25d) * (1 + ((double)GetPassive("PA047")) / 100d);
    }
    public double StatusViewPhysicalLimit(){
        return GetDamageLimit(false);
    }
    public double StatusViewMagicalAttack(){
        return (MND * 1.5d) + (TEC * 0.5d);
    }
    public double StatusViewMagicalAccuracy(){
        return (TEC + MND) * 0.25d;
    }
    public double StatusViewMagicalLimit(){
        return GetDamageLimit(true);
    }
    public double StatusViewCritical(){
        // TEC 60 gives 12 before the PA050 percentage is applied.
        return (TEC * 0.2d) * (1 + ((double)GetPassive("PA050")) / 100d);
    }
    public double StatusViewPhysicalDefense(){
        return DEF;
    }
    public double StatusViewPhysicalBlock(){
        return GetBlockRate(false);
    }
    public double StatusViewPhysicalReduction(){
        return GetBlockReduction(false);
    }
    public double StatusViewPhysicalAvoid(){
        return (AGI * 0.5d)  * (1 + ((double)GetPassive("PA048")) / 100d);
    }
    public double StatusViewMagicalDefense(){
        return SHE;
    }
    public double StatusViewMagicalBlock(){
        return GetBlockRate(true);
    }
    public double StatusViewMagicalReduction(){
        return GetBlockReduction(true);
    }
    public double StatusViewResistance(){
        return SHE * 0.5d;
    }
    /// <summary>
    /// Square root of AGI, so 100 gives 10.
    /// </summary>
    public double StatusViewActionSpeed(){
        return System.Math.Sqrt(AGI);
    }

    /// <summary>
    /// Sums the physical and magical limits of every equipped item found in the user's items. It
    /// also adds each item's raw effect 54, without the DE031 check or cap of GetMstoneEffect. sw
    /// true selects the magical limit.
    /// </summary>
    public double GetDamageLimit(bool sw){
        List<ItemDataSet> items = gameDatas.Instance.userData.userItem;
        int ph = 0;
        int ma =0;
        float mstone = 0f;
        for(int i = 0; i < equip.Count; i++){
            if(equip[i].id != null && equip[i].id.Length > 0){
                int t_find;
                if((t_find = items.FindIndex(x => x.id == equip[i].id)) != -1){
                    ph += items[t_find].limit.physical;
                    ma += items[t_find].limit.magical;
                    float t_eff = items[t_find].GetMstoneEffect(54);     // ダメージリミットUP
                    mstone += t_eff;
                }
            }
        }         
        // With both weapon slots empty, the limits are pow / 2 and mnd / 2; otherwise those halves
        // act as floors. Pow 300 with item limits of 120 gives 150, or 180 with an effect of 0.2.
        if((equip[0].id == null || equip[0].id.Length == 0) && (equip[1].id == null || equip[1].id.Length == 0)){
            ph = status.pow / 2;
            ma = status.mnd / 2;
        }
        else{
            ph = ph <= (int)(status.pow/2) ? (int)(status.pow/2) : ph;
            ma = ma <= (int)(status.mnd/2) ? (int)(status.mnd/2) : ma;
        }
        if(!sw) return ph + (ph * mstone);
        else    return ma + (ma * mstone);
    }
    /// <summary>
    /// Resets all guard values, then copies guard type, rate and damage decrease from the items in
    /// slots bgr and Sidearm. An empty or unknown slot leaves its set at 0.
    /// </summary>
    public void setBlock(){
        mgType = 0;
        mgRate = 0;
        mgDecrease = 0;
        sgType = 0;
        sgRate = 0;
        sgDecrease = 0;

        if(equip[(int)EquipIndex.bgr] != null){
            ItemDataSet t_it;
            if((t_it = gameDatas.Instance.userData.userItem.Find(x => x.id == equip[(int)EquipIndex.bgr].id)) != null){
                mgType = t_it.guardType;
                mgRate = t_it.guardIncidence;
                mgDecrease = t_it.damageDecrease;
            }
        }
        if(equip[(int)EquipIndex.Sidearm] != null){
            ItemDataSet t_it;
            if((t_it = gameDatas.Instance.userData.userItem.Find(x => x.id == equip[(int)EquipIndex.Sidearm].id)) != null){
                sgType = t_it.guardType;
                sgRate = t_it.guardIncidence;
                sgDecrease = t_it.damageDecrease;
            }
        }
    }

    /// <summary>
    /// Guard type 0 counts for both damage kinds, 1 only for physical (sw false) and 2 only for
    /// magical (sw true). Each rate is raised by PA049 percent with integer division, and the
    /// larger of weapon and sidearm wins. mgRate 20 and sgRate 25 with PA049 at 50 give 30 and 37,
    /// so 37.
    /// </summary>
    public double GetBlockRate(bool sw){
        int skpow = GetPassive("PA049");
        setBlock();
        double skillPow = 0;
        double ret = 0;
        if(!sw){
            if(mgType == 0 || mgType == 1)
                skillPow = mgRate + ((mgRate * skpow)/100);
            if(sgType == 0 || sgType == 1)
                ret = sgRate + ((sgRate * skpow)/100);
            if(skillPow > ret)
                ret = skillPow;
            return ret;
        } else {
            if(mgType == 0 || mgType == 2)
                skillPow = mgRate + ((mgRate * skpow)/100);
            if(sgType == 0 || sgType == 2)
                ret = sgRate + ((sgRate * skpow)/100);
            if(skillPow > ret)
                ret = skillPow;
            return ret;
        }

    }
    /// <summary>
    /// Applies the same type rules as GetBlockRate, picking the larger damage decrease with no
    /// passive bonus.
    /// </summary>
    public double GetBlockReduction(bool sw){
        setBlock();
        double skillPow = 0;
        double ret = 0;
        if(!sw){
            if(mgType == 0 || mgType == 1) skillPow = mgDecrease;
            if(sgType == 0 || sgType == 1) ret = sgDecrease;
            if(skillPow > ret) ret = skillPow;
            return ret;
        } else {
            if(mgType == 0 || mgType == 2) skillPow = mgDecrease;
            if(sgType == 0 || sgType == 2) ret = sgDecrease;
            if(skillPow > ret) ret = skillPow;
            return ret;
        }
    }
    /// <summary>
    /// Works like HealRevive but without the DE009 check; living targets are left alone.
    /// </summary>
    public void SetRevive(SkillDataSet sk){
		if(status.hp.now > 0) return ;
        if(sk.effect.Find(a => a.id == "RE003") != null){
            status.hp.SetNow(1);
        } else if(sk.effect.Find(a => a.id == "RE002") != null && sp.now > 0){
            status.hp.SetNow(1);
        } 
    }
	/// <summary>
	/// With BU009, the skill's raw CalPowRepair is used. Otherwise it is scaled by ch's she
	/// percent, two Random.Range(0,10) rolls of 0 to 9 each are added, and it rises 0.5 percent per
	/// reliance level of ch. The PA016 bonus comes from this character. Repair 100, she 150, rolls
	/// totalling 5, reliance level 4 and PA016 at 10 give 155, then 158, then 173.
	/// </summary>
	public int GetHeal(SkillDataSet sk, CharaDataSet ch){
		int result = 0;
		if(sk.effect.Find(a => a.id == "BU009") != null){
			result = sk.CalPowRepair();
		}else{
			result = (sk.CalPowRepair() * ch.status.she/100) + UnityEngine.Random.Range(0,10) + UnityEngine.Random.Range(0,10);
			result = (int)((float)result * ((((float)ch.reliance.CheckLevel() * 5f) / 1000) + 1));			// 好感度で回復量アップ
		}
        int healUp = GetPassive("PA016");               // HP回復量アップ
        result = (int)((float)result + ((float)result * ((float)healUp/100f)));
		return result;
	}

    /// <summary>
    /// Scans all of SkillData rather than the cached list, keeping this character's levelled skills
    /// with condition None that have effect sid.
    /// </summary>
    public List<SkillDataSet> GetEffectivePassive(string sid){
        List<SkillDataSet> retval = new List<SkillDataSet>();
        foreach(SkillDataSet sd in gameDatas.Instance.userData.SkillData){
            if(sd.characters == id && sd.movement.condition == (int)ConditionSetting.None && sd.level > 0){
                if(sd.effect.Find(a => a.id == sid) != null){
                    retval.Add(sd);
                }
            }
        }
        return retval;
    }

    /// <summary>
    /// Sums power + growth * level of sid over cached passive skills with level above 0 and
    /// condition up to BattleTurn. Power 5, growth 1 and level 3 give 8.
    /// </summary>
    public int GetPassive(string sid){
        int result = 0;
        GetPassiveSkillList();
        foreach(SkillDataSet sd in passiveSkillList){
			SkillEffect se = sd.effect.Find(a => a.id == sid);
            if(sd.characters == id && sd.movement.condition <= (int)ConditionSetting.BattleTurn && sd.level > 0){
				se = sd.effect.Find(a => a.id == sid);
				if(se != null){
					result += se.power + (se.growth * sd.level);
				}
            }
        }
        return result;
    }

    /// <summary>
    /// Resets only id and name; every other field keeps its value.
    /// </summary>
    public void Clear(){
        id = -1;
        name = string.Empty;
    }

    public bool CheckDeath(){
        return status.hp.now <= 0;
    }

	/// <summary>
	/// Returns true when the character is dead, the opposite sense of SubHP, and applies no wall.
	/// </summary>
	public bool CalDamage(int dm){
		status.hp.Sub(dm);
		return CheckDeath();
	}

    /// <summary>
    /// True only for the two guild StateEnum values.
    /// </summary>
    public bool CheckGuild(){
        if(state != (int)StateEnum.ギルド出勤1 && state != (int)StateEnum.ギルド出勤2 )return false;
        return true;
    }

    /// <summary>
    /// Lists each effect id from 0 to 63 with a non-zero summed value as one coloured rich-text
    /// line, capping the shown percentage per group. An '@' is appended to the 26th listed line, or
    /// '@ ' is added at the end when fewer than 26 are listed, so the text always carries exactly
    /// one '@'.
    /// </summary>
    public string EnchantList(){
        StringBuilder sb = new StringBuilder();
        List<float> eff = new List<float>();
        int cnt = 0;
        // Effects are computed once up front. DE031 makes them all 0, leaving only the trailing '@
        // '.
        for(int i = 0; i < 64; i++) eff.Add(GetMstoneEffect(i));

        for(int i = 0; i < 64; i++){
            if(eff[i] != 0){
                switch(i){
                    // 属性強化・スレイヤー
                    case 0  : sb.Append(string.Format("<color=#ff6347><Phys＋> Enhances physical-type skills. {0:0}％</color>", (eff[i] * 100) > 100 ? 100 : eff[i] * 100)); break;
                    case 1  : sb.Append(string.Format("<color=#ff6347><Pyro+> Enhances pyro-type skills. {0:0}％</color>", (eff[i] * 100) > 100 ? 100 : eff[i] * 100)); break;
                    case 2  : sb.Append(string.Format("<color=#ff6347><Electra+> Enhances electra-type skills.\u3000{0:0}％</color>", (eff[i] * 100) > 100 ? 100 : eff[i] * 100)); break;
                    case 3  : sb.Append(string.Format("<color=#ff6347><Aquo+> Enhances aquo-type skills. {0:0}％</color>", (eff[i] * 100) > 100 ? 100 : eff[i] * 100)); break;
                    case 4  : sb.Append(string.Format("<color=#ff6347><Lumen+> Enhances lumen-type skills. {0:0}％</color>", (eff[i] * 100) > 100 ? 100 : eff[i] * 100)); break;
                    case 5  : sb.Append(string.Format("<color=#ff6347><Umbro+> Enhances umbro-type skills. {0:0}％</color>", (eff[i] * 100) > 100 ? 100 : eff[i] * 100)); break;
                    case 6  : sb.Append(string.Format("<color=#ff6347><Animal Slayer> Enhances damage to animal-type targets. {0:0}％</color>", (eff[i] * 100) > 100 ? 100 : eff[i] * 100)); break;
                    case 7  : sb.Append(string.Format("<color=#ff6347><Aqua Slayer> Enhances damage to aqua-type targets. {0:0}％</color>", (eff[i] * 100) > 100 ? 100 : eff[i] * 100)); break;
                    case 8  : sb.Append(string.Format("<color=#ff6347> <Undead Slayer>Enhances damage to undead-type targets. {0:0}％</color>", (eff[i] * 100) > 100 ? 100 : eff[i] * 100)); break;
                    case 9  : sb.Append(string.Format("<color=#ff6347><Mystic Slayer> Enhances damage to mystic-type targets. {0:0}％</color>", (eff[i] * 100) > 100 ? 100 : eff[i] * 100)); break;
                    case 10 : sb.Append(string.Format("<color=#ff6347><Armor Slayer> Enhances damage to armor-type targets. {0:0}％</color>", (eff[i] * 100) > 100 ? 100 : eff[i] * 100)); break;
                    case 11 : sb.Append(string.Format("<color=#ff6347><Dragon Slayer> Enhances damage to dragon-type targets. {0:0}％</color>", (eff[i] * 100) > 100 ? 100 : eff[i] * 100)); break;
                    case 12 : sb.Append(string.Format("<color=#ff6347><Small Slayer> Enhances damage to small-size targets. {0:0}％</color>", (eff[i] * 100) > 100 ? 100 : eff[i] * 100)); break;
                    case 13 : sb.Append(string.Format("<color=#ff6347><Medium Slayer> Enhances damage to medium-size targets. {0:0}％</color>", (eff[i] * 100) > 100 ? 100 : eff[i] * 100)); break;
                    case 14 : sb.Append(string.Format("<color=#ff6347><Large Slayer> Enhances damage to large-size targets. {0:0}％</color>", (eff[i] * 100) > 100 ? 100 : eff[i] * 100)); break;
                    case 15 : sb.Append(string.Format("<color=#ff6347><Giant Slayer> Enhances damage to giant-size targets. {0:0}％</color>", (eff[i] * 100) > 100 ? 100 : eff[i] * 100)); break;
                    // 属性耐性・種族耐性
                    case 16 : sb.Append(string.Format("<color=#2e8b57><Phys Resist> Reduces damage of physical-type skills. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 17 : sb.Append(string.Format("<color=#2e8b57><Pyro Resist> Reduces damage of pyro-type skills. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 18 : sb.Append(string.Format("<color=#2e8b57><Electra Resist> Reduces damage of electra-type skills. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 19 : sb.Append(string.Format("<color=#2e8b57><Aquo Resist> Reduces damage of aquo-type skills. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 20 : sb.Append(string.Format("<color=#2e8b57><Lumen Resist> Reduces damage of lumen-type skills. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 21 : sb.Append(string.Format("<color=#2e8b57><Umbro Resist> Reduces damage of umbro-type skills. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 22 : sb.Append(string.Format("<color=#2e8b57><Animal Resist> Reduces damage taken from animal-type targets. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 23 : sb.Append(string.Format("<color=#2e8b57><Aqua Resist> Reduces damage taken from aqua-type targets. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 24 : sb.Append(string.Format("<color=#2e8b57><Undead Resist> Reduces damage taken from undead-type targets. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 25 : sb.Append(string.Format("<color=#2e8b57><Mystic Resist> Reduces damage taken from mystic-type targets. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 26 : sb.Append(string.Format("<color=#2e8b57><Armor Resist> Reduces damage taken from armor-type targets. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 27 : sb.Append(string.Format("<color=#2e8b57><Dragon Resist> Reduces damage taken from dragon-type targets. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 28 : sb.Append(string.Format("<color=#2e8b57><Small Resist> Reduces damage taken from small-size targets. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 29 : sb.Append(string.Format("<color=#2e8b57><Medium Resist> Reduces damage taken from medium-size targets. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 30 : sb.Append(string.Format("<color=#2e8b57><Large Resist> Reduces damage taken from large-size targets. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 31 : sb.Append(string.Format("<color=#2e8b57><Giant Resist> Reduces damage taken from giant-size targets. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    // 状態異常耐性
                    case 32 : sb.Append(string.Format("<color=#daa520><Anti-Sleep> Odds of resisting the sleep effect. {0:0}％</color>", (eff[i] * 100) > 999 ? 999 : eff[i] * 100)); break;
                    case 33 : sb.Append(string.Format("<color=#daa520><Anti-Burn> Odds of resisting the burn effect. {0:0}％</color>", (eff[i] * 100) > 999 ? 999 : eff[i] * 100)); break;
                    case 34 : sb.Append(string.Format("<color=#daa520><Anti-Paralysis> Odds of resisting the paralysis effect. {0:0}％</color>", (eff[i] * 100) > 999 ? 999 : eff[i] * 100)); break;
                    case 35 : sb.Append(string.Format("<color=#daa520><Anti-Poison> Odds of resisting the poison effect. {0:0}％</color>", (eff[i] * 100) > 999 ? 999 : eff[i] * 100)); break;
                    case 36 : sb.Append(string.Format("<color=#daa520><Anti-Daze> Odds of resisting the daze effect. {0:0}％</color>", (eff[i] * 100) > 999 ? 999 : eff[i] * 100)); break;
                    case 37 : sb.Append(string.Format("<color=#daa520><Anti-Curse> Odds of resisting the curse effect. {0:0}％</color>", (eff[i] * 100) > 999 ? 999 : eff[i] * 100)); break;
                    case 38 : sb.Append(string.Format("<color=#daa520><Anti-Bind> Odds of resisting the bind effect. {0:0}％</color>", (eff[i] * 100) > 999 ? 999 : eff[i] * 100)); break;
                    case 39 : sb.Append(string.Format("<color=#daa520><Anti-Silence> Odds of resisting the silence effect. {0:0}％</color>", (eff[i] * 100) > 999 ? 999 : eff[i] * 100)); break;
                    case 40 : sb.Append(string.Format("<color=#daa520><Anti-Instant Death> Odds of resisting the instant death effect. {0:0}％</color>", (eff[i] * 100) > 999 ? 999 : eff[i] * 100)); break;
                    case 41 : sb.Append(string.Format("<color=#daa520><Anti-Weakness> Odds of resisting the weakness effect. {0:0}％</color>", (eff[i] * 100) > 999 ? 999 : eff[i] * 100)); break;
                    case 42 : sb.Append(string.Format("<color=#daa520><Anti-Petrification> Odds of resisting the petrification effect. {0:0}％</color>", (eff[i] * 100) > 999 ? 999 : eff[i] * 100)); break;
                    case 43 : sb.Append(string.Format("<color=#daa520><Anti-Confusion> Odds of resisting the confusion effect. {0:0}％</color>", (eff[i] * 100) > 999 ? 999 : eff[i] * 100)); break;
                    case 44 : sb.Append(string.Format("<color=#daa520><Anti-Crit (Small)> Odds of resisting criticals from small-size targets. {0:0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 45 : sb.Append(string.Format("<color=#daa520><Anti-Crit (Medium)> Odds of resisting criticals from medium-size targets. {0:0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 46 : sb.Append(string.Format("<color=#daa520><Anti-Crit (Large)> Odds of resisting criticals from large-size targets. {0:0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 47 : sb.Append(string.Format("<color=#daa520><Anti-Crit (Giant)> Odds of resisting criticals from giant-size targets. {0:0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    // その他
                    case 48 : sb.Append(string.Format("<color=#000000><Evil Eye> Increases the odds of inflicting ailments. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 49 : sb.Append(string.Format("<color=#000000><Sage> Reduces MP consumption. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 50 : sb.Append(string.Format("<color=#000000><Piercing> Decreases target defense against critical hit damage. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    // Ids 51, 53 and 61 print the raw value, and 57 and 58 print it divided by 10.
                    case 51 : sb.Append(string.Format("<color=#000000><Gale> Increases initiative score. {0:0.0}％</color>", eff[i] > 50 ? 50 : eff[i])); break;
                    case 52 : sb.Append(string.Format("<color=#000000><Awakened> Increases limit break potential. {0:0.0}％</color>", (eff[i] * 100) > 25 ? 25 : eff[i] * 100)); break;
                    case 53 : sb.Append(string.Format("<color=#000000><Jeweled> Increases an item's monetary value. {0:0.0}％</color>", eff[i])); break;
                    case 54 : sb.Append(string.Format("<color=#000000><Keen> Increases damage limit. {0:0.0}％</color>", eff[i] * 100)); break;
                    case 55 : sb.Append(string.Format("<color=#000000><EXP+> Increases EXP obtained. {0:0.0}％</color>", eff[i] * 100)); break;
                    case 56 : sb.Append(string.Format("<color=#000000><G+> Increases money and score obtained. {0:0.0}％</color>", eff[i] * 100)); break;
                    case 57 : sb.Append(string.Format("<color=#000000><Luck+> Increases item drop rate. {0:0.0}％</color>", eff[i] / 10)); break;
                    case 58 : sb.Append(string.Format("<color=#000000><Luck-> Reduces item drop rate. {0:0.0}％</color>", eff[i] / 10)); break;
                    case 59 : sb.Append(string.Format("<color=#000000><Spirited> Odds of not expending RP upon revival. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 60 : sb.Append(string.Format("<color=#000000><Rally> Reduces cooldown time. {0:0.0}％</color>", (eff[i] * 100) > 50 ? 50 : eff[i] * 100)); break;
                    case 61 : sb.Append(string.Format("<color=#000000><Twofold> Enhances effect of magic stones. {0:0.0}％</color>", eff[i])); break;
                    case 62 : sb.Append(string.Format("<color=#000000><Lively> Restores HP at the end of each round. {0:0.0}％</color>", (eff[i] * 100) > 10 ? 10 : eff[i] * 100)); break;
                    case 63 : sb.Append(string.Format("<color=#000000><Spirited> Restores MP at the end of each round. {0:0.0}％</color>", (eff[i] * 100) > 5 ? 5 : eff[i] * 100)); break;
                }
                
                cnt ++;
                // The '@' goes after the 26th line's text and before its newline.
                if(cnt == 26) sb.Append("@");   //ちょっと雑
                sb.Append("\n");
            }
        }
        string res = sb.ToString();
        if(cnt < 26){
            res += "@ ";
        }
        return res;
    }
}
