using System;
using System.Collections.Generic;

/// <summary>
/// One item, both as a master entry (Resources "ItemDataSet", data/ItemDataSet.bytes) and as an
/// owned item in userItem. count[1] is the guild box, count[2] the storage and count[3] the amount
/// used up. An owned item gets its id from CreateItem: type 0 items (one per entry) get an id of
/// their own, every other type shares getItemId(index) so entries stack by id.
/// </summary>
[Serializable]
public class ItemDataSet
{
    public enum itemType
    {
        /// <summary>
        /// Equipment and other items kept one per entry; 1 stacks, 2 stacks but is bought once.
        /// </summary>
        weapon = 0
    }

    public int index;                   // マスター番号
    public string id;                   // 所持品の識別子
    public string name;                 // 名前
    public string unique;               // 強化込みの表示名
    public int category;                // 分類 0-27
    public int type;                    // 0:個別 1:スタック 2:一点物
    public int grade;                   // 0なら店で扱う
    public int rank;                    // ランク
    public string equipment;            // 装備箇所
    public EquipLimit equipLimit;       // 装備制限
    public int hangar;                  // 装備しているキャラID(-1:なし)
    public AbilityData addStatus;       // 装備時の能力加算
    public int guardType;               // ガード種別
    public int guardIncidence;          // ガード発生率
    public int damageDecrease;          // ガード時の軽減
    public LimitData limit;             // ダメージリミット
    public int reliance;                // 食べた時の好感度
    public Sockets sockets;             // 錬成石枠
    public string stoneInfo;            // 錬成石の略称(MStoneDataSet.abbreviation)
    public int socketType;              // 枠の属性
    public int colors;                  // 表示色
    public int priceBasic;              // 基本価格
    public int priceUnique;             // この品の価格
    public int material;                // 強化素材のindex
    public int enchantLimit;            // 残り強化ポイント
    public int prefix;                  // 強化値
    public int breaker;                 // 分解表(BreakerDataSet.index)
    public Article article;             // 使用効果
    public List<string> image;          // アイコン
    public string comment;              // 説明
    public List<int> count;             // 個数 [1]ギルドボックス [2]倉庫 [3]使用数

    public ItemDataSet()
    {
        index = -1;
        id = string.Empty;
        name = string.Empty;
        unique = string.Empty;
        category = 0;
        type = 0;
        grade = 0;
        rank = 0;
        equipment = string.Empty;
        equipLimit = new EquipLimit();
        hangar = -1;
        addStatus = new AbilityData();
        guardType = 0;
        guardIncidence = 0;
        damageDecrease = 0;
        limit = new LimitData();
        reliance = 0;
        sockets = new Sockets();
        stoneInfo = string.Empty;
        socketType = 0;
        colors = 0;
        priceBasic = 0;
        priceUnique = 0;
        material = -1;
        enchantLimit = 0;
        prefix = 0;
        breaker = -1;
        article = new Article();
        image = new List<string>();
        comment = string.Empty;
        count = new List<int> { 0, 0, 0, 0 };
    }

    /// <summary>
    /// A null dat leaves the defaults, so a name that matched no master entry gives an item with
    /// an empty name.
    /// </summary>
    public ItemDataSet(ItemDataSet dat) : this()
    {
        Set(dat);
    }

    /// <summary>
    /// Deep copy: lists and nested data are new objects, so the copy never shares them with dat.
    /// </summary>
    public void Set(ItemDataSet dat)
    {
        if (dat == null)
        {
            return;
        }
        index = dat.index;
        id = dat.id;
        name = dat.name;
        unique = dat.unique;
        category = dat.category;
        type = dat.type;
        grade = dat.grade;
        rank = dat.rank;
        equipment = dat.equipment;
        equipLimit = new EquipLimit(dat.equipLimit);
        hangar = dat.hangar;
        addStatus = new AbilityData(dat.addStatus);
        guardType = dat.guardType;
        guardIncidence = dat.guardIncidence;
        damageDecrease = dat.damageDecrease;
        limit = new LimitData(dat.limit);
        reliance = dat.reliance;
        sockets = new Sockets(dat.sockets);
        stoneInfo = dat.stoneInfo;
        socketType = dat.socketType;
        colors = dat.colors;
        priceBasic = dat.priceBasic;
        priceUnique = dat.priceUnique;
        material = dat.material;
        enchantLimit = dat.enchantLimit;
        prefix = dat.prefix;
        breaker = dat.breaker;
        article = new Article(dat.article);
        image = new List<string>(dat.image);
        comment = dat.comment;
        count = new List<int>(dat.count);
    }

    /// <summary>
    /// Id shared by every stacked entry of one master item, e.g. index 757 gives "I00757".
    /// </summary>
    public static string getItemId(int index)
    {
        return string.Format("I{0:00000}", index);
    }

    /// <summary>
    /// Makes this entry an owned item: a type 0 item gets a new id of its own (so it never stacks
    /// and can be told apart when equipped), other types the shared id. It is worn by nobody yet.
    /// drop marks items found in the dungeon (chests, battle drops); they are built the same way
    /// as items bought or made in town.
    /// </summary>
    public void CreateItem(bool drop)
    {
        if (type == (int)itemType.weapon)
        {
            id = getItemId(index) + "-" + Guid.NewGuid().ToString("N");
        }
        else
        {
            id = getItemId(index);
        }
        hangar = -1;
        CreateItem3();
    }

    /// <summary>
    /// A built copy; this entry is left as it is.
    /// </summary>
    public ItemDataSet CreateItem2(bool drop)
    {
        ItemDataSet it = new ItemDataSet(this);
        it.CreateItem(drop);
        return it;
    }

    /// <summary>
    /// Rebuilds what depends on the upgrade level: each prefix point adds a tenth of the master
    /// item's status and damage limits and of the basic price (prefix 3 gives 130%), and the
    /// shown name gets "+prefix". Without a master entry the status is left as it is.
    /// </summary>
    public void CreateItem3()
    {
        float rate = 1f + prefix * 0.1f;
        ItemDataSet bs = null;
        List<ItemDataSet> master = gameDatas.Instance.getExtData<ItemDataSet>();
        if (master != null)
        {
            bs = master.Find(a => a.index == index);
        }
        if (bs != null)
        {
            addStatus.hp.max = (int)(bs.addStatus.hp.max * rate);
            addStatus.mp.max = (int)(bs.addStatus.mp.max * rate);
            addStatus.pow = (int)(bs.addStatus.pow * rate);
            addStatus.def = (int)(bs.addStatus.def * rate);
            addStatus.agi = (int)(bs.addStatus.agi * rate);
            addStatus.tec = (int)(bs.addStatus.tec * rate);
            addStatus.mnd = (int)(bs.addStatus.mnd * rate);
            addStatus.she = (int)(bs.addStatus.she * rate);
            limit.Set((int)(bs.limit.physical * rate), (int)(bs.limit.magical * rate));
        }
        priceUnique = (int)(priceBasic * rate);
        unique = prefix > 0 ? string.Format("{0} +{1}", name, prefix) : name;
    }

    public void SetCount(int c0, int c1, int c2, int c3)
    {
        count[0] = c0;
        count[1] = c1;
        count[2] = c2;
        count[3] = c3;
    }

    public void AddCount(int no, int val)
    {
        count[no] += val;
    }

    public void SubCount(int no, int val)
    {
        count[no] -= val;
    }

    /// <summary>
    /// True when the guild box holds at least val.
    /// </summary>
    public bool CheckCount(int val)
    {
        return count[1] >= val;
    }

    /// <summary>
    /// Sets each stone of stones (matched to MStoneDataSet by stoneInfo) into a free socket,
    /// taking one of it from the inventory, then rebuilds the item.
    /// </summary>
    public void SetMStone(List<ItemDataSet> stones)
    {
        List<MStoneDataSet> msdat = gameDatas.Instance.getExtData<MStoneDataSet>();
        foreach (ItemDataSet st in stones)
        {
            MStoneDataSet ms = msdat.Find(a => a.abbreviation == st.stoneInfo);
            if (ms != null)
            {
                sockets.Add(ms.id);
            }
        }
        CreateItem3();
    }

    /// <summary>
    /// Takes every stone out; they go back to the inventory.
    /// </summary>
    public void ResetMStone()
    {
        sockets.Clear();
        CreateItem3();
    }

    /// <summary>
    /// Cost of setting n stones: AddStoneConditions' cost per stone times n.
    /// </summary>
    public int CalcMStoneCost(int n)
    {
        return new Conditions.AddStoneConditions(gameDatas.Instance).GetCost(this) * n;
    }

    /// <summary>
    /// Sum over the stones with id msid of the stone's size in hundredths (size 5 gives 0.05).
    /// </summary>
    public float GetMstoneEffect(int msid)
    {
        float result = 0f;
        List<MStoneDataSet> msdat = gameDatas.Instance.getExtData<MStoneDataSet>();
        foreach (MStone st in sockets.mStone)
        {
            if (st.id == msid)
            {
                MStoneDataSet ms = msdat.Find(a => a.id == msid);
                if (ms != null)
                {
                    result += ms.size / 100f;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// The skill this item uses (article.effect), or null.
    /// </summary>
    public SkillDataSet GetSkill()
    {
        return gameDatas.Instance.userData.SkillData.Find(a => a.id == article.effect);
    }

    /// <summary>
    /// Which model a chest shows: 0 weapon, 1 shield, 2 armour, 3 food or consumable, 4 other.
    /// </summary>
    public int GetTBoxIconNo()
    {
        if (category <= 8)
        {
            return 0;
        }
        if (category == 9)
        {
            return 1;
        }
        if (category <= 21)
        {
            return 2;
        }
        if (category <= 23)
        {
            return 3;
        }
        return 4;
    }
}
