using System;
using System.Collections.Generic;

/// <summary>
/// The player's saved data: progress, party, characters, skills, items, guild and dungeon state.
/// gameDatas packs it into every save; the master tables it refers to are loaded into gameDatas'
/// extData by OnExternalLoad.
/// </summary>
[Serializable]
public class userDataSet
{
    public GameDataSet GameData;
    public PlayerPartyDataSet PlayerPartyData;
    public GuildDataSet GuildData;
    public List<CharaDataSet> CharaData;
    public List<SkillDataSet> SkillData;
    public List<ItemDataSet> userItem;
    public List<ItemDataSet> reserveUserItem;
    /// <summary>
    /// Items sold in the shop, offered for buy-back.
    /// </summary>
    public List<ItemDataSet> usedItem;
    public DungeonSaveLoad dungeonSaveLoad;
    public MiniMapDataSet miniMapData;
    public int debugLevel;

    /// <summary>
    /// The quest taken, as kept in GameData.
    /// </summary>
    public QuestDataSet QuestData
    {
        get { return GameData.quests; }
    }

    /// <summary>
    /// Entries held in the bag.
    /// </summary>
    public int usedItemCount
    {
        get { return userItem.Count; }
    }

    public userDataSet()
    {
        OnCreateData();
    }

    /// <summary>
    /// Every part new and empty.
    /// </summary>
    public void OnCreateData()
    {
        GameData = new GameDataSet();
        PlayerPartyData = new PlayerPartyDataSet();
        GuildData = new GuildDataSet();
        CharaData = new List<CharaDataSet>();
        SkillData = new List<SkillDataSet>();
        userItem = new List<ItemDataSet>();
        reserveUserItem = new List<ItemDataSet>();
        usedItem = new List<ItemDataSet>();
        dungeonSaveLoad = new DungeonSaveLoad();
        miniMapData = new MiniMapDataSet();
        debugLevel = 0;
    }

    /// <summary>
    /// Master tables read through getExtData (items, quests, magic stones), from
    /// StreamingAssets/data.
    /// </summary>
    public void OnExternalLoad(gameDatas gd)
    {
        gd.loadDataSet<ItemDataSet>();
        gd.loadDataSet<QuestDataSet>();
        gd.loadDataSet<MStoneDataSet>();
    }

    /// <summary>
    /// New-game contents from the tables: a counter per quest, the skill table, the characters, the
    /// starting party (the first entry of the PlayerPartyDataSet table) and the starting items.
    /// </summary>
    public void OnInit()
    {
        GameData.initQuestCounter();
        SkillData = gameDatas.loadDataSetDynamic<SkillDataSet>() ?? new List<SkillDataSet>();
        CharaData = gameDatas.loadDataSetDynamic<CharaDataSet>() ?? new List<CharaDataSet>();
        List<PlayerPartyDataSet> party = gameDatas.loadDataSetDynamic<PlayerPartyDataSet>();
        if (party != null && party.Count > 0)
        {
            PlayerPartyData = party[0];
        }
        // The guild's starting items: each StartItems entry names a master item by index and gives
        // its counts (bag, storage).
        List<ItemDataSet> master = gameDatas.Instance.getExtData<ItemDataSet>();
        List<ItemDataSet> start = gameDatas.loadDataSetDynamic<ItemDataSet>("StartItems");
        if (master != null && start != null)
        {
            foreach (ItemDataSet s in start)
            {
                ItemDataSet m = master.Find(a => a.index == s.index);
                if (m != null)
                {
                    ItemDataSet it = m.CreateItem2(false);
                    it.count = s.count;
                    userItem.Add(it);
                }
            }
        }
    }

    /// <summary>
    /// Back to the state of a new game.
    /// </summary>
    public void OnDataReset()
    {
        OnCreateData();
        OnInit();
    }

    /// <summary>
    /// After a save is loaded: the skills follow the current skill table, keeping the saved
    /// levels.
    /// </summary>
    public void OnUpdate()
    {
        new SkillReload().LoadSkillData();
    }

    /// <summary>
    /// A restore from the quest backup is a load as well.
    /// </summary>
    public void OnRestor()
    {
        OnUpdate();
    }
}
