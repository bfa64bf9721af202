/*
 * Holds the dungeon's map and action state in serializable form and moves it to and from DCData or
 * another instance of this class. The constructor gives every per-map array and act list five
 * default entries and starts the add lists empty, so a fresh object is complete before anything is
 * loaded. Set copies from a source and Get writes into a target. Both assign the arrays and lists
 * themselves rather than cloning them, so the two sides share them afterwards. SetSync copies only
 * the scalar fields over several frames and then raises the source's SaveSyncEndFlg.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DungeonSaveLoadDCData {
    //変数
    public string questName;        //クエスト名
    public int mapCount;             //マップ数
    public string[] mapName;         //マップ名
    public string mapPath;           //マップパス
    public string mapExtension;      //マップ拡張子
    public int[] mapPlayCount;       //マップ来訪数
    public bool[] mapLoadFlg;        //ロードした一度でもしたマップはtrue
    public int currentMapNo;         //現在いるマップのナンバー
    public int nextMapNo;            //次のマップのナンバー
    public string actionPath;        //アクションパス
    public string actionExtension;   //アクション拡張子
    public bool[] actionLoadFlg;     //ロードした一度でもしたアクションデータはtrue

    //FileSystemData
    public List<LNTActList> actList;
    /// <summary>
    /// Each LNTAct list from here down starts with five entries, one per slot, while actList above
    /// starts empty.
    /// </summary>
    public List<LNTActWarpPoint> actWarpPoint;
    public List<LNTActLight> actLight;
    public List<LNTActEvent> actEvent;
    public List<LNTActSearch> actSearch;
    public List<LNTActMoveLock> actMoveLock;
    public List<LNTActJump> actJump;
    public List<LNTActTreasure> actTreasure;
    public List<LNTActRecovery> actRecovery;
    public List<LNTActTrap> actTrap;
    public List<LNTActLock> actLock;
    public List<LNTActUnlock> actUnlock;
    public List<LNTActDoor> actDoor;
    public List<LNTActSymbolEncount> actSymbolEncount;
    public List<LNTActPlayerInit> actPlayerInit;
    public int CurrentDirLight;
    /// <summary>
    /// Set and Get pass this array through only when its first entry has a non-null l; otherwise a
    /// fresh five-entry array is used instead.
    /// </summary>
    public LNTMapData[] mapData2;
    public MiniMapData[] allMiniMap;

    //追加分
    public List<NTActWarpPoint> addWarpPoint;
    /// <summary>
    /// These add lists hold NT types rather than the LNT ones used above, and Set and Get move them
    /// by reference like every other list.
    /// </summary>
    public List<NTActLight> addLight;
    public List<NTActEvent> addEvent;
    public List<NTActSearch> addSearch;
    public List<NTActMoveLock> addMoveLock;
    public List<NTActJump> addJump;
    public List<NTActTreasure> addTreasure;
    public List<NTActRecovery> addRecovery;
    public List<NTActTrap> addTrap;
    public List<NTActLock> addLock;
    public List<NTActUnlock> addUnlock;
    public List<NTActDoor> addDoor;
    public List<NTActSymbolEncount> addSymbolEncount;
    public List<NTActPlayerInit> addPlayerInit;
    /// <summary>
    /// dropList has no act counterpart and, like the add lists, starts empty.
    /// </summary>
    public List<DropListDataSet> dropList;

    /// <summary>
    /// Builds a complete default state in which no field is null: five-slot arrays and lists, empty
    /// strings for text, and -1 for nextMapNo. DungeonSaveLoad creates instances this way before
    /// calling Set on them.
    /// </summary>
    public DungeonSaveLoadDCData() {
        //変数
        this.questName = string.Empty;        //クエスト名
        this.mapCount = 0;             //マップ数
        // Five empty names, so indexes 0 to 4 are valid before any data is set.
        this.mapName = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };         //マップ名
        this.mapPath = string.Empty;           //マップパス
        this.mapExtension = string.Empty;      //マップ拡張子
        // New int and bool arrays start at zero and false for all five maps.
        this.mapPlayCount = new int[5];       //マップ来訪数
        this.mapLoadFlg = new bool[5];        //ロードした一度でもしたマップはtrue
        this.currentMapNo = 0;         //現在いるマップのナンバー
        this.nextMapNo = -1;            //次のマップのナンバー
        this.actionPath = string.Empty;        //アクションパス
        this.actionExtension = string.Empty;   //アクション拡張子
        this.actionLoadFlg = new bool[5];     //ロードした一度でもしたアクションデータはtrue

        //FileSystemData
        this.actList = new List<LNTActList>();
        // Five default entries per list, so slots 0 to 4 exist before any load.
        this.actWarpPoint = new List<LNTActWarpPoint> { new LNTActWarpPoint(),
                                                   new LNTActWarpPoint(),
                                                   new LNTActWarpPoint(),
                                                   new LNTActWarpPoint(),
                                                   new LNTActWarpPoint() };
        this.actLight = new List<LNTActLight> { new LNTActLight(),
                                           new LNTActLight(),
                                           new LNTActLight(),
                                           new LNTActLight(),
                                           new LNTActLight() };
        this.actEvent = new List<LNTActEvent> { new LNTActEvent(),
                                           new LNTActEvent(),
                                           new LNTActEvent(),
                                           new LNTActEvent(),
                                           new LNTActEvent() };
        this.actSearch = new List<LNTActSearch> { new LNTActSearch(),
                                             new LNTActSearch(),
                                             new LNTActSearch(),
                                             new LNTActSearch(),
                                             new LNTActSearch() };
        this.actMoveLock = new List<LNTActMoveLock> { new LNTActMoveLock(),
                                                 new LNTActMoveLock(),
                                                 new LNTActMoveLock(),
                                                 new LNTActMoveLock(),
                                                 new LNTActMoveLock() };

        this.actJump = new List<LNTActJump> { new LNTActJump(),
                                         new LNTActJump(),
                                         new LNTActJump(),
                                         new LNTActJump(),
                                         new LNTActJump() };
        this.actTreasure = new List<LNTActTreasure> { new LNTActTreasure(),
                                                 new LNTActTreasure(),
                                                 new LNTActTreasure(),
                                                 new LNTActTreasure(),
                                                 new LNTActTreasure() };
        this.actRecovery = new List<LNTActRecovery> { new LNTActRecovery(),
                                                 new LNTActRecovery(),
                                                 new LNTActRecovery(),
                                                 new LNTActRecovery(),
                                                 new LNTActRecovery() };
        this.actTrap = new List<LNTActTrap> { new LNTActTrap(),
                                         new LNTActTrap(),
                                         new LNTActTrap(),
                                         new LNTActTrap(),
                                         new LNTActTrap() };
        this.actLock = new List<LNTActLock> { new LNTActLock(),
                                         new LNTActLock(),
                                         new LNTActLock(),
                                         new LNTActLock(),
                                         new LNTActLock() };
        this.actUnlock = new List<LNTActUnlock> { new LNTActUnlock(),
                                             new LNTActUnlock(),
                                             new LNTActUnlock(),
                                             new LNTActUnlock(),
                                             new LNTActUnlock() };
        this.actDoor = new List<LNTActDoor> { new LNTActDoor(),
                                         new LNTActDoor(),
                                         new LNTActDoor(),
                                         new LNTActDoor(),
                                         new LNTActDoor() };

        this.actSymbolEncount = new List<LNTActSymbolEncount> { new LNTActSymbolEncount(),
                                                           new LNTActSymbolEncount(),
                                                           new LNTActSymbolEncount(),
                                                           new LNTActSymbolEncount(),
                                                           new LNTActSymbolEncount() };
        this.actPlayerInit = new List<LNTActPlayerInit> { new LNTActPlayerInit(),
                                                     new LNTActPlayerInit(),
                                                     new LNTActPlayerInit(),
                                                     new LNTActPlayerInit(),
                                                     new LNTActPlayerInit() };
        this.CurrentDirLight = 0;
        // This is the same five-entry shape that Set and Get fall back to when the source's first
        // entry has no l.
        this.mapData2 = new LNTMapData[] { new LNTMapData(),
                                      new LNTMapData(),
                                      new LNTMapData(),
                                      new LNTMapData(),
                                      new LNTMapData() };
        // Unlike mapData2, allMiniMap has no fallback in Set or Get, so a null source array is
        // stored as null.
        this.allMiniMap = new MiniMapData[] { new MiniMapData(),
                                         new MiniMapData(),
                                         new MiniMapData(),
                                         new MiniMapData(),
                                         new MiniMapData() };

        //追加分
        this.addWarpPoint = new List<NTActWarpPoint>();
        // The add lists and dropList start empty rather than with five entries.
        this.addLight = new List<NTActLight>();
        this.addEvent = new List<NTActEvent>();
        this.addSearch = new List<NTActSearch>();
        this.addMoveLock = new List<NTActMoveLock>();
        this.addJump = new List<NTActJump>();
        this.addTreasure = new List<NTActTreasure>();
        this.addRecovery = new List<NTActRecovery>();
        this.addTrap = new List<NTActTrap>();
        this.addLock = new List<NTActLock>();
        this.addUnlock = new List<NTActUnlock>();
        this.addDoor = new List<NTActDoor>();
        this.addSymbolEncount = new List<NTActSymbolEncount>();
        this.addPlayerInit = new List<NTActPlayerInit>();
        this.dropList = new List<DropListDataSet>();
    }

    /// <summary>
    /// Copies every field from dc except mapPath, mapExtension, actionPath and actionExtension,
    /// which keep their current values. Arrays and lists are assigned, not cloned, so an edit to
    /// dc.actList after Set also shows here. dc must be non-null.
    /// </summary>
    public void Set(DCData dc) {
        // A null quest name becomes an empty string. Apart from mapData2, no other reference field
        // is checked, so a null list in dc is stored as null.
        this.questName = (dc.questName == null) ? string.Empty : dc.questName;
        this.mapCount = dc.mapCount;
        this.mapName = dc.mapName;
        this.mapPlayCount = dc.mapPlayCount;
        this.mapLoadFlg = dc.mapLoadFlg;
        this.currentMapNo = dc.currentMapNo;
        this.nextMapNo = dc.nextMapNo;
        this.actionLoadFlg = dc.actionLoadFlg;
        this.actList = dc.actList;
        this.actWarpPoint = dc.actWarpPoint;
        this.actLight = dc.actLight;
        this.actEvent = dc.actEvent;
        this.actSearch = dc.actSearch;
        this.actMoveLock = dc.actMoveLock;
        this.actJump = dc.actJump;
        this.actTreasure = dc.actTreasure;
        this.actRecovery = dc.actRecovery;
        this.actTrap = dc.actTrap;
        this.actLock = dc.actLock;
        this.actUnlock = dc.actUnlock;
        this.actDoor = dc.actDoor;
        this.actSymbolEncount = dc.actSymbolEncount;
        this.actPlayerInit = dc.actPlayerInit;
        this.CurrentDirLight = dc.CurrentDirLight;
        // The source array is kept only when it is non-null and its first element's l is set. For
        // example, a dc whose mapData2[0].l is null yields five new LNTMapData objects instead.
        // The test reads mapData2[0] directly, so the source array needs at least one element and
        // a non-null first entry.
        this.mapData2 = (dc.mapData2 != null && dc.mapData2[0].l != null) ? dc.mapData2 : new LNTMapData[] { new LNTMapData(),
                                                                                                        new LNTMapData(),
                                                                                                        new LNTMapData(),
                                                                                                        new LNTMapData(),
                                                                                                        new LNTMapData() };
        this.allMiniMap = dc.allMiniMap;

        // The add lists are shared with dc as well, so appending through either reference changes
        // the same list.
        this.addWarpPoint = dc.addWarpPoint;
        this.addLight = dc.addLight;
        this.addEvent = dc.addEvent;
        this.addSearch = dc.addSearch;
        this.addMoveLock = dc.addMoveLock;
        this.addJump = dc.addJump;
        this.addTreasure = dc.addTreasure;
        this.addRecovery = dc.addRecovery;
        this.addTrap = dc.addTrap;
        this.addLock = dc.addLock;
        this.addUnlock = dc.addUnlock;
        this.addDoor = dc.addDoor;
        this.addSymbolEncount = dc.addSymbolEncount;
        this.addPlayerInit = dc.addPlayerInit;
        this.dropList = dc.dropList;
    }

    /// <summary>
    /// Coroutine form of Set that copies only questName, mapCount, currentMapNo, nextMapNo and
    /// CurrentDirLight, and leaves the arrays and lists alone. When it runs under StartCoroutine,
    /// each yield return 0 lets Unity resume it on a later frame, so the work is spread over three
    /// steps.
    /// </summary>
    public IEnumerator SetSync(DCData dc) {
        this.questName = (dc.questName == null) ? string.Empty : dc.questName;
        this.mapCount = dc.mapCount;
        this.currentMapNo = dc.currentMapNo;
        this.nextMapNo = dc.nextMapNo;
        // The first yield separates the quest name and map numbers from the light value copied
        // next.
        yield return 0;

        this.CurrentDirLight = dc.CurrentDirLight;
        yield return 0;

        // This is set only after both earlier steps have run, so a true value means all five
        // fields were copied; if the coroutine is stopped early, nothing is flagged.
        dc.SaveSyncEndFlg = true;
        yield return 0;
    }

    /// <summary>
    /// Does the same field-by-field copy as Set(DCData), but from another instance of this class;
    /// DungeonSaveLoad's copy constructor uses it. The four path and extension strings are not
    /// copied, so on a fresh instance they remain empty. The new instance and the source then share
    /// the same lists and arrays.
    /// </summary>
    public void Set(DungeonSaveLoadDCData dc) {
        this.questName = (dc.questName == null) ? string.Empty : dc.questName;
        this.mapCount = dc.mapCount;
        this.mapName = dc.mapName;
        this.mapPlayCount = dc.mapPlayCount;
        this.mapLoadFlg = dc.mapLoadFlg;
        this.currentMapNo = dc.currentMapNo;
        this.nextMapNo = dc.nextMapNo;
        this.actionLoadFlg = dc.actionLoadFlg;
        this.actList = dc.actList;
        this.actWarpPoint = dc.actWarpPoint;
        this.actLight = dc.actLight;
        this.actEvent = dc.actEvent;
        this.actSearch = dc.actSearch;
        this.actMoveLock = dc.actMoveLock;
        this.actJump = dc.actJump;
        this.actTreasure = dc.actTreasure;
        this.actRecovery = dc.actRecovery;
        this.actTrap = dc.actTrap;
        this.actLock = dc.actLock;
        this.actUnlock = dc.actUnlock;
        this.actDoor = dc.actDoor;
        this.actSymbolEncount = dc.actSymbolEncount;
        this.actPlayerInit = dc.actPlayerInit;
        this.CurrentDirLight = dc.CurrentDirLight;

        // Uses the same guard as the other Set. This overload also reads mapData2[0].l without
        // first testing mapData2[0] itself, so the first entry must exist.
        this.mapData2 = (dc.mapData2 != null && dc.mapData2[0].l != null) ? dc.mapData2 : new LNTMapData[] { new LNTMapData(),
                                                                                                        new LNTMapData(),
                                                                                                        new LNTMapData(),
                                                                                                        new LNTMapData(),
                                                                                                        new LNTMapData() };
        this.allMiniMap = dc.allMiniMap;
        this.addWarpPoint = dc.addWarpPoint;
        this.addLight = dc.addLight;
        this.addEvent = dc.addEvent;
        this.addSearch = dc.addSearch;
        this.addMoveLock = dc.addMoveLock;
        this.addJump = dc.addJump;
        this.addTreasure = dc.addTreasure;
        this.addRecovery = dc.addRecovery;
        this.addTrap = dc.addTrap;
        this.addLock = dc.addLock;
        this.addUnlock = dc.addUnlock;
        this.addDoor = dc.addDoor;
        this.addSymbolEncount = dc.addSymbolEncount;
        this.addPlayerInit = dc.addPlayerInit;
        this.dropList = dc.dropList;
    }

    /// <summary>
    /// The mirror of Set: it writes this instance's fields into dc, replacing dc's references with
    /// the ones held here, and leaves dc's path and extension strings untouched.
    /// DungeonSaveLoad.Get calls it to restore saved state.
    /// </summary>
    public void Get(DCData dc) {
        dc.questName = this.questName;
        dc.mapCount = this.mapCount;
        dc.mapName = this.mapName;
        dc.mapPlayCount = this.mapPlayCount;
        dc.mapLoadFlg = this.mapLoadFlg;
        dc.currentMapNo = this.currentMapNo;
        dc.nextMapNo = this.nextMapNo;
        dc.actionLoadFlg = this.actionLoadFlg;
        dc.actList = this.actList;
        dc.actWarpPoint = this.actWarpPoint;
        dc.actLight = this.actLight;
        dc.actEvent = this.actEvent;
        dc.actSearch = this.actSearch;
        dc.actMoveLock = this.actMoveLock;
        dc.actJump = this.actJump;
        dc.actTreasure = this.actTreasure;
        dc.actRecovery = this.actRecovery;
        dc.actTrap = this.actTrap;
        dc.actLock = this.actLock;
        dc.actUnlock = this.actUnlock;
        dc.actDoor = this.actDoor;
        dc.actSymbolEncount = this.actSymbolEncount;
        dc.actPlayerInit = this.actPlayerInit;
        dc.CurrentDirLight = this.CurrentDirLight;
        // The extra check on mapData2[0] lets a null first entry also fall back to five new
        // LNTMapData objects; the array still needs at least one element.
        dc.mapData2 = (this.mapData2 != null && this.mapData2[0] != null && this.mapData2[0].l != null) ? this.mapData2 : new LNTMapData[] { new LNTMapData(),
                                                                                                               new LNTMapData(),
                                                                                                               new LNTMapData(),
                                                                                                               new LNTMapData(),
                                                                                                               new LNTMapData() };
        // allMiniMap has no fallback here either, so a null array is written to dc as null.
        dc.allMiniMap = this.allMiniMap;

        // The add lists and dropList are handed over as the same objects, so later changes made
        // through dc reach this instance too.
        dc.addWarpPoint = this.addWarpPoint;
        dc.addLight = this.addLight;
        dc.addEvent = this.addEvent;
        dc.addSearch = this.addSearch;
        dc.addMoveLock = this.addMoveLock;
        dc.addJump = this.addJump;
        dc.addTreasure = this.addTreasure;
        dc.addRecovery = this.addRecovery;
        dc.addTrap = this.addTrap;
        dc.addLock = this.addLock;
        dc.addUnlock = this.addUnlock;
        dc.addDoor = this.addDoor;
        dc.addSymbolEncount = this.addSymbolEncount;
        dc.addPlayerInit = this.addPlayerInit;
        dc.dropList = this.dropList;
    }

    /// <summary>
    /// Same as Get(DCData), but the target is another instance of this class. Afterwards both
    /// instances hold the same arrays and lists, so this is a shallow transfer, not an independent
    /// copy.
    /// </summary>
    public void Get(DungeonSaveLoadDCData dc) {
        dc.questName = this.questName;
        dc.mapCount = this.mapCount;
        dc.mapName = this.mapName;
        dc.mapPlayCount = this.mapPlayCount;
        dc.mapLoadFlg = this.mapLoadFlg;
        dc.currentMapNo = this.currentMapNo;
        dc.nextMapNo = this.nextMapNo;
        dc.actionLoadFlg = this.actionLoadFlg;
        dc.actList = this.actList;
        dc.actWarpPoint = this.actWarpPoint;
        dc.actLight = this.actLight;
        dc.actEvent = this.actEvent;
        dc.actSearch = this.actSearch;
        dc.actMoveLock = this.actMoveLock;
        dc.actJump = this.actJump;
        dc.actTreasure = this.actTreasure;
        dc.actRecovery = this.actRecovery;
        dc.actTrap = this.actTrap;
        dc.actLock = this.actLock;
        dc.actUnlock = this.actUnlock;
        dc.actDoor = this.actDoor;
        dc.actSymbolEncount = this.actSymbolEncount;
        dc.actPlayerInit = this.actPlayerInit;
        dc.CurrentDirLight = this.CurrentDirLight;
        // The fallback matches the other Get: a null array, a null first entry or a null l gives
        // five fresh LNTMapData objects.
        dc.mapData2 = (this.mapData2 != null && this.mapData2[0] != null && this.mapData2[0].l != null) ? this.mapData2 : new LNTMapData[] { new LNTMapData(),
                                                                                                               new LNTMapData(),
                                                                                                               new LNTMapData(),
                                                                                                               new LNTMapData(),
                                                                                                               new LNTMapData() };
        dc.allMiniMap = this.allMiniMap;

        // As above, every add list and dropList ends up shared by both instances.
        dc.addWarpPoint = this.addWarpPoint;
        dc.addLight = this.addLight;
        dc.addEvent = this.addEvent;
        dc.addSearch = this.addSearch;
        dc.addMoveLock = this.addMoveLock;
        dc.addJump = this.addJump;
        dc.addTreasure = this.addTreasure;
        dc.addRecovery = this.addRecovery;
        dc.addTrap = this.addTrap;
        dc.addLock = this.addLock;
        dc.addUnlock = this.addUnlock;
        dc.addDoor = this.addDoor;
        dc.addSymbolEncount = this.addSymbolEncount;
        dc.addPlayerInit = this.addPlayerInit;
        dc.dropList = this.dropList;
    }
}
