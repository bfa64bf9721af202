// The dungeon's scenes: "DungeonMain" (the controls, the player, the camera and the dungeon UI) and
// the floor scenes DCData loads additively by the quest's floors[].mapName, each a root named after
// the map with its "Action" list and the action objects the floor's action file describes.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The floor sources under data/json/DGNAct write a cell position as "x,z"; the action
    /// records' NTPosition has no parameterless constructor for the JSON reader to fill.
    /// </summary>
    [ModuleInitializer]
    internal static void DungeonJson()
    {
        LitJson.JsonMapper.RegisterImporter<string, NTPosition>(s =>
        {
            string[] p = s.Split(',');
            return new NTPosition(int.Parse(p[0]), int.Parse(p[1]));
        });
    }

    static partial void RegisterDungeon()
    {
        EngineHost.RegisterScene("DungeonMain", DungeonMain);
        EngineHost.RegisterPrefab("moveMark", () => new GameObject("moveMark"));
        EngineHost.RegisterScene("dgn01", () => Floor("dgn01", Floor1));
        EngineHost.RegisterScene("dgn02", () => Floor("dgn02", Floor2));
    }

    static void DungeonMain()
    {
        var kit = new SceneKit();
        Common(kit);

        GameObject dgd = kit.Root("DungeonGlobalData");
        DGData dg = dgd.AddComponent<DGData>();
        GameObject dcd = kit.Root("DungeonControl");
        DCData dc = dcd.AddComponent<DCData>();
        // The dungeon's calculator serves map skills and traps only, without a battle to join.
        dcd.AddComponent<BattleSystem.BattleCalc>().initCanselFlg = true;

        // The player: a controller one cell wide, the animator the motor and the actions drive.
        GameObject player = kit.Root("Player Prefab");
        CharacterController cc = player.AddComponent<CharacterController>();
        cc.radius = 0.5f;
        cc.height = 2f;
        cc.center = new Vector3(0f, 1f, 0f);
        player.AddComponent<Animator>().runtimeAnimatorController = PlayerAnimator();
        P_Motor6 motor = player.AddComponent<P_Motor6>();
        GameObject body = SceneKit.Child(player, "Body");
        body.AddComponent<MeshRenderer>();
        dg.playerObject = player;
        dg.playerTransform = player.transform;

        // The third-person camera, 20 units from the player, looking down at 60 degrees and turned
        // 45 (screen upper right is north, +Z; lower right east, +X), following the player without
        // turning with it; the arrow camera turns as it does.
        GameObject camera = kit.Root("Main Camera");
        camera.tag = "MainCamera";
        Camera cam = camera.AddComponent<Camera>();
        camera.transform.rotation = Quaternion.Euler(60f, -45f, 0f);
        camera.transform.position = camera.transform.rotation * new Vector3(0f, 0f, -20f);
        camera.AddComponent<MainCamera3rd>().player = player;
        GameObject arrowCamera = SceneKit.Child(camera, "ArrowCamera");
        arrowCamera.AddComponent<Camera>();
        ArrowCameraCtrl acc = arrowCamera.AddComponent<ArrowCameraCtrl>();
        acc.mainCamera = camera;
        acc.arrowCamera = arrowCamera;

        GameObject eff = kit.Root("EffPanel");
        eff.AddComponent<MeshRenderer>();
        EffPanel ep = eff.AddComponent<EffPanel>();
        ep.dCD = dcd;

        GameObject rnd = kit.Root("RndEncControl");
        rnd.AddComponent<RndEncControl>().dc = dcd;

        GameObject ui = kit.Root("DungeonCanvas");
        DungeonMainControl main = ui.AddComponent<DungeonMainControl>();
        GameObject inputMenu = SceneKit.Child(ui, "InputDGMNControl");
        InputDGMNControl idm = inputMenu.AddComponent<InputDGMNControl>();

        GameObject bco = kit.Root("BTLControl");
        bco.AddComponent<AudioSource>();
        BTLControl btl = bco.AddComponent<BTLControl>();
        btl.dc = dcd;
        btl.mainCamera = camera;
        btl.inputDGMNC = inputMenu;

        GameObject par = kit.Root("ParamControl");
        ParamControl pc = par.AddComponent<ParamControl>();
        pc.dc = dcd;
        pc.inputDGMNC = inputMenu;
        pc.playerBody = body;

        GameObject listener = kit.Root("PlayerListener");
        listener.AddComponent<AudioListener>();
        listener.AddComponent<PlayerListener>().playerObject = player;
        btl.playerListener = listener;

        GameObject se = kit.Root("SESound");
        se.AddComponent<AudioSource>();
        se.AddComponent<SEPlay>();
        se.AddComponent<EnvSound>().dc = dcd;

        GameObject input = kit.Root("NTInputCheck");
        NTInputCheck ntic = input.AddComponent<NTInputCheck>();
        ntic.dCD = dcd;
        ntic.dGD = dgd;
        ntic.player = player;
        ntic.mCamera = cam;
        ntic.debugLog = SceneKit.Child(input, "DebugLog");
        ntic.debugLog.AddComponent<TextMesh>();
        // What the battle hides: the listener first (BTLControl turns it off and on itself), then
        // the floor's input.
        btl.disableObj.AddRange(new[] { listener, input });

        GameObject gauge = kit.Root("LoadGuage");
        LoadGuageControl lg = gauge.AddComponent<LoadGuageControl>();
        lg.loadGuageObject = SceneKit.Child(gauge, "Guage");
        lg.loadPlaneObject = SceneKit.Child(gauge, "Guage/Plane");

        GameObject lights = kit.Root("DirLight");
        DirLightControl dl = lights.AddComponent<DirLightControl>();
        dl.dCD = dcd;
        dl.dGD = dgd;
        dl.MapDL = SceneKit.Child(lights, "MapDL");
        dl.MapDL.AddComponent<Light>();
        dl.PlayerDL = SceneKit.Child(player, "PlayerDL");
        dl.PlayerDL.AddComponent<Light>();

        GameObject astar = kit.Root("NTAStar");
        NTAStar nta = astar.AddComponent<NTAStar>();
        nta.player = player;
        nta.dGD = dgd;

        // The marks on the cells of the route the mouse points out.
        GameObject marks = kit.Root("MoveMarks");
        MVMarkOnOff2 mv = marks.AddComponent<MVMarkOnOff2>();
        mv.player = player;
        mv.dGD = dgd;
        mv.moveMarkListObj = SceneKit.Child(marks, "List");
        mv.moveMark = EngineHost.Prefab("moveMark");

        motor.dGD = dgd;
        motor.dCD = dcd;
        motor.effPanel = eff;

        dc.dGD = dgd;
        dc.mainCamera = camera;
        dc.effPanel = eff;
        dc.rndEnc = rnd;
        dc.bco = bco;
        dc.parObj = par;
        dc.iDGMNC = inputMenu;
        dc.plistener = listener;
        dc.SESound = se;
        dc.nTInput = input;
        dc.loadGuage = gauge;

        DungeonUI(kit, ui, idm, dcd, dgd, input);
        SceneKit.Set(main, "m_memberView", idm.statusCanvasDungeon);
        DungeonParty(kit, ui, idm);
        DungeonMenus(kit, ui);
        kit.Done();
    }

    /// <summary>The dungeon UI InputDGMNControl has wired: status views, log, text box, save/load.</summary>
    static void DungeonUI(SceneKit kit, GameObject ui, InputDGMNControl idm, GameObject dcd, GameObject dgd, GameObject input)
    {
        idm.dCD = dcd;
        idm.dGD = dgd;
        idm.nTInput = input;
        Dialog(kit);
        idm.dialogPrefab = GameObject.Find("dialogPrefab");
        // The dialog scales in on its own canvas and fades its canvas group.
        idm.dialogPrefab.AddComponent<Canvas>();
        idm.dialogPrefab.AddComponent<CanvasGroup>();
        GameObject text = SceneKit.Child(ui, "textViewPrefab");
        text.AddComponent<textViewControl>();
        SceneKit.Label(text, "textView_backPanel/textView_backText", "");
        SceneKit.Add<Image>(text, "textView_Image1");
        SceneKit.Add<Image>(text, "textView_Image2");
        SceneKit.Add<Image>(text, "textView_Image3");
        idm.textViewPrefab = text;

        idm.statusCanvasMain = SceneKit.Child(ui, "statusCanvasMain");

        GameObject view = SceneKit.Child(ui, "statusCanvasDungeon");
        view.AddComponent<Canvas>();
        view.AddComponent<CanvasGroup>();
        view.AddComponent<memberStatusControlView>();
        GameObject selecter = SceneKit.Child(view, "memberPanelSelecterPrefab");
        selecter.AddComponent<CanvasGroup>();
        selecter.AddComponent<membersViewSelecter>();
        // The member cards "front0".."front5" are the bar's own, made when it wakes.
        SceneKit.Child(selecter, "memberStatusUp");
        GameObject map = SceneKit.Child(view, "MapView");
        map.AddComponent<MapViewControl>();
        SceneKit.Add<RawImage>(map, "MapImage/PointImage");
        idm.statusCanvasDungeon = view;
        idm.memberPanelSelecterPrefab = selecter;

        GameObject log = SceneKit.Child(ui, "informationLogLinePrefab");
        InformationLogControl ilc = log.AddComponent<InformationLogControl>();
        SceneKit.Set(ilc, "m_LogLine", EngineHost.Prefab("InformationLogLine"));
        SceneKit.Set(ilc, "m_LogLines", SceneKit.Child(log, "Lines"));
        idm.informationLogLinePrefab = log;

        GameObject mini = SceneKit.Child(ui, "miniImage");
        mini.AddComponent<MiniStatusControl>();
        SceneKit.Add<Image>(mini, "ImageDay");
        SceneKit.Add<Image>(mini, "ImageNit");
        SceneKit.Label(mini, "TimeText", "");
        SceneKit.Add<CoreSystem.valueControl>(mini, "LimitText");
        SceneKit.Add<Image>(mini, "LimitPanel");
        idm.miniImage = mini;

        idm.mapButton = SceneKit.Button(ui, "mapButton", null, null).gameObject;

        idm.saveLoad = SaveLoadPanel(kit.Root("SaveLoad")).gameObject;

        GameObject temp = SceneKit.Child(ui, "tempBox");
        temp.AddComponent<TempSceneControl>();
        GameObject tempPanel = SceneKit.Child(temp, "ItemTempPanel");
        tempPanel.AddComponent<ItemTempPanelHandler>();
        SceneKit.Add<CoreSystem.valueSetControl>(tempPanel, "Cnt");
        SceneKit.Child(tempPanel, "Delete");
        SceneKit.Add<ItemBoxHandler>(tempPanel, "ItemBox");
        idm.tempBox = temp;
        idm.itemTempPanel = tempPanel;
    }

    /// <summary>The dungeon's side menu (DungeonMenuControl on SideMenuHandler): the party's data, the clock and "give up the quest".</summary>
    static partial void DungeonMenus(SceneKit kit, GameObject root)
    {
        GameObject menu = SceneKit.Child(root, "DungeonMenu");
        menu.AddComponent<SideMenuHandler>();
        GameObject datas = SceneKit.Child(menu, "Datas");
        datas.AddComponent<SideMenuDataHandler>();
        SceneKit.Label(datas, "SaveTitle", "");
        SceneKit.Label(datas, "Levels", "");
        SceneKit.Label(datas, "Times", "");
        SceneKit.Label(datas, "Lv2", "");
        foreach (string v in new[] { "Gold", "ItemCount", "ItemCount2", "Scr", "Ts0", "Ts1", "Ts2", "Ts3" })
        {
            SceneKit.Add<CoreSystem.valueControl>(datas, v);
        }
        DayClock(menu, datas);
        DungeonMenuControl control = menu.AddComponent<DungeonMenuControl>();
        SceneKit.Button(menu, "ButtonPanel/dungeon_Button", "Give up", control.OnCancelQuest);
        SceneKit.Child(menu, "ButtonPanel/home_Button").SetActive(false);
    }

    /// <summary>The player's animator: idle/run by Speed, the action triggers back to idle.</summary>
    static RuntimeAnimatorController PlayerAnimator()
    {
        var c = new RuntimeAnimatorController();
        foreach (string s in new[] { "Idle", "Run", "jump", "metarigAction", "push", "reach" })
        {
            c.AddState(s, 0.5f);
        }
        c.AddTransition("Idle", "Run", -1f, new AnimatorCondition("Speed", AnimatorConditionMode.Greater, 0.1f));
        c.AddTransition("Run", "Idle", -1f, new AnimatorCondition("Speed", AnimatorConditionMode.Less, 0.1f));
        c.AddTransition(null, "jump", -1f, new AnimatorCondition("ActionType01", AnimatorConditionMode.If));
        c.AddTransition(null, "metarigAction", -1f, new AnimatorCondition("ActionType02", AnimatorConditionMode.If));
        c.AddTransition(null, "push", -1f, new AnimatorCondition("ActionType03", AnimatorConditionMode.If));
        c.AddTransition(null, "reach", -1f, new AnimatorCondition("ActionType04", AnimatorConditionMode.If));
        foreach (string s in new[] { "jump", "metarigAction", "push", "reach" })
        {
            c.AddTransition(s, "Idle", 1f);
        }
        return c;
    }

    // ---- floors ----

    /// <summary>A floor scene: the root named after the map, its cells and its action list.</summary>
    static void Floor(string mapName, Action<GameObject, ActionList> actions)
    {
        var kit = new SceneKit();
        GameObject root = kit.Root(mapName);
        GameObject act = SceneKit.Child(root, "Action");
        ActionList list = act.AddComponent<ActionList>();
        actions(root, list);
        kit.Done();
    }

    /// <summary>
    /// The floor: one solid slab under the whole 50x50 grid, on the floor layer the mouse picks
    /// cells on (one slab, so a walk never catches on the seam between two tiles).
    /// </summary>
    static void Ground(GameObject root)
    {
        GameObject t = SceneKit.Child(root, "Floor");
        t.layer = 21;
        t.transform.position = new Vector3(73.5f, -0.5f, 73.5f);
        t.AddComponent<BoxCollider>().size = new Vector3(150f, 1f, 150f);
    }

    /// <summary>An action object on a cell, listed in the floor's "Action" list as the action file lists it.</summary>
    static GameObject Act(GameObject root, ActionList list, string name, int type, int x, int z)
    {
        GameObject go = SceneKit.Child(root, "Action/" + name);
        go.transform.position = new Vector3(x * 3f, 0f, z * 3f);
        list.actList.Add(new NTActList { actionType = type, obj = go });
        return go;
    }

    /// <summary>A trigger box (the player's controller sets off the action), centred on the cell.</summary>
    static BoxCollider Trigger(GameObject go, Vector3 center)
    {
        BoxCollider b = go.AddComponent<BoxCollider>();
        b.isTrigger = true;
        b.center = center;
        b.size = new Vector3(2f, 2f, 2f);
        return b;
    }

    static Animator Animated(GameObject go, params (string from, string to, AnimatorCondition when)[] moves)
    {
        var c = new RuntimeAnimatorController();
        var states = new List<string>();
        foreach (var m in moves)
        {
            foreach (string st in new[] { m.from, m.to })
            {
                if (st != null && !states.Contains(st))
                {
                    states.Add(st);
                    c.AddState(st, 0.5f);
                }
            }
        }
        foreach (var m in moves)
        {
            c.AddTransition(m.from, m.to, -1f, m.when);
        }
        Animator a = go.AddComponent<Animator>();
        a.runtimeAnimatorController = c;
        return a;
    }

    static AnimatorCondition On(string param)
    {
        return new AnimatorCondition(param, AnimatorConditionMode.If);
    }

    static AnimatorCondition Is(string param, int value)
    {
        return new AnimatorCondition(param, AnimatorConditionMode.Equals, value);
    }

    /// <summary>
    /// A door facing +Z from its cell (rotation 0): the trigger on its own cell and one on the
    /// cell beyond (their distance gives the door's reach), the leaf it animates open, and, for a
    /// locked door, the switch (active: toggled with the action key from the door's cell; inactive:
    /// the door wants its key item).
    /// </summary>
    static ActDoorControl Door(GameObject root, ActionList list, string name, int x, int z, bool lockSwitch, bool lockKey)
    {
        GameObject go = Act(root, list, name, 16, x, z);
        Trigger(go, new Vector3(0f, 1f, 0f));
        Trigger(go, new Vector3(0f, 1f, 3f));
        go.AddComponent<AudioSource>();
        ActDoorControl door = go.AddComponent<ActDoorControl>();
        door.doorSE = "SE_door";
        door.switchSE = "SE_switch";
        door.open1AnimParam = "open1";
        door.open2AnimParam = "open2";
        door.open11AnimParam = "";
        door.open12AnimParam = "";
        door.doorObj = SceneKit.Child(go, "Door");
        door.doorObj.transform.localPosition = new Vector3(0f, 0f, 1.5f);
        Animated(door.doorObj, ("Closed", "Open1", On("open1")), ("Closed", "Open2", On("open2")));
        if (lockSwitch || lockKey)
        {
            door.switchObj = SceneKit.Child(go, "Switch");
            Animated(door.switchObj, ("Off", "On", On("switching")));
            door.switchObj.AddComponent<OnOffColliderTrigger>();
            Trigger(door.switchObj, new Vector3(0f, 1f, 0f));
            door.switchObj.SetActive(lockSwitch);
        }
        return door;
    }

    static void Floor1(GameObject root, ActionList list)
    {
        Ground(root);
        Act(root, list, "PlayerInit", 900, 2, 1).AddComponent<ActPlayerInitControl>();

        GameObject trap = Act(root, list, "Trap", 13, 2, 2);
        Trigger(trap, new Vector3(0f, 1f, 0f));
        trap.AddComponent<AudioSource>();
        ActTrapControl t = trap.AddComponent<ActTrapControl>();
        t.trapSpikesObj = SceneKit.Child(trap, "Spikes");
        Animated(t.trapSpikesObj, ("SpIdle", "SpOn", Is("switching", 1)), ("SpOn", "SpEnd", Is("switching", 2)), ("SpOn", "SpIdle", Is("switching", 0)));

        Door(root, list, "Door", 2, 3, false, false);

        GameObject rec = Act(root, list, "Recovery", 12, 2, 4);
        Trigger(rec, new Vector3(0f, 1f, 0f));
        rec.AddComponent<AudioSource>();
        rec.AddComponent<ActRecoveryControl>().actionSE = "SE_recovery";

        GameObject chest = Act(root, list, "Chest", 9, 3, 5);
        Trigger(chest, new Vector3(0f, 1f, 0f));
        chest.AddComponent<AudioSource>();
        ActTreasureControl tc = chest.AddComponent<ActTreasureControl>();
        tc.openSE = "SE_chest";
        tc.itemSE = "SE_item";
        tc.treasureBoxObj = SceneKit.Child(chest, "Box");
        Animated(tc.treasureBoxObj, ("Closed", "Open", On("open")), ("Open", "Clear", On("clear")));
        ItemShown(tc.treasureBoxObj);

        Door(root, list, "LockedDoor", 2, 6, false, true);

        GameObject ev = Act(root, list, "Event", 4, 2, 7);
        Trigger(ev, new Vector3(0f, 1f, 0f));
        ev.AddComponent<ActEventControl>();

        Door(root, list, "SwitchDoor", 2, 8, true, false);

        Warp(root, list, "Stairs", 2, 9);

        Symbol(root, list, "Slime", 1, 2);

        // West of the recovery point a harvest point, west of (2,5) a mining point, worked with
        // the action key: each gives an item of the floor's drop list.
        Search(root, list, "Harvest", 1, 4);
        Search(root, list, "Mining", 1, 5);
    }

    /// <summary>A point worked with the action key (ActSearchControl), the item it gives shown on it.</summary>
    static void Search(GameObject root, ActionList list, string name, int x, int z)
    {
        GameObject go = Act(root, list, name, 5, x, z);
        Trigger(go, new Vector3(0f, 1f, 0f));
        go.AddComponent<AudioSource>();
        go.AddComponent<ActSearchControl>();
        ItemShown(go);
    }

    /// <summary>
    /// A symbol enemy on its cell: the controller it walks with, its animator and footsteps, the
    /// A* that steers it, and its map copy, which the editor stores filled.
    /// </summary>
    static void Symbol(GameObject root, ActionList list, string name, int x, int z)
    {
        GameObject go = Act(root, list, name, 100, x, z);
        go.AddComponent<CharacterController>();
        go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
        go.AddComponent<AudioSource>();
        go.AddComponent<NTAStarSE2>();
        ActSymbolEncountControl sym = go.AddComponent<ActSymbolEncountControl>();
        for (int i = 0; i < sym.mapDataSym.Length; i++)
        {
            sym.mapDataSym[i] = new NTMapDataSym();
        }
    }

    static void Warp(GameObject root, ActionList list, string name, int x, int z)
    {
        GameObject go = Act(root, list, name, 1, x, z);
        Trigger(go, new Vector3(0f, 1f, 0f));
        go.AddComponent<AudioSource>();
        go.AddComponent<ActWarpPointControl>().actionSE = "SE_warp";
    }

    static void Floor2(GameObject root, ActionList list)
    {
        Ground(root);
        Act(root, list, "PlayerInit", 900, 1, 1).AddComponent<ActPlayerInitControl>();
        Warp(root, list, "Portal", 1, 3);

        GameObject ev = Act(root, list, "Event", 4, 2, 1);
        Trigger(ev, new Vector3(0f, 1f, 0f));
        ev.AddComponent<ActEventControl>();

        // The floor's map, found with the action key.
        Search(root, list, "MapSearch", 0, 1);

        // A torch that lights as the party passes and stays lit.
        GameObject torch = Act(root, list, "Torch", 3, 1, 2);
        Trigger(torch, new Vector3(0f, 1f, 0f));
        ActLightControl light = torch.AddComponent<ActLightControl>();
        light.fireObj = SceneKit.Child(torch, "Fire");
        light.lightObj = SceneKit.Child(torch, "Light");
        light.lightObj.AddComponent<Light>();

        // From the torch's cell, with the action key, over the portal to the cell beyond it.
        GameObject jump = Act(root, list, "Jump", 7, 1, 2);
        Trigger(jump, new Vector3(0f, 1f, 0f));
        jump.AddComponent<ActJumpControl>();

        // North of the map's cell: a lock that shuts the cell ahead as the party steps on (0,2),
        // the switch there (worked facing north) that opens it again, and on (0,3) the lever of
        // the boulder lying on (0,4).
        GameObject lockAct = Act(root, list, "Lock", 14, 0, 2);
        Trigger(lockAct, new Vector3(0f, 1f, 0f));
        lockAct.AddComponent<ActLockControl>();
        GameObject unlock = Act(root, list, "Unlock", 15, 0, 2);
        Trigger(unlock, new Vector3(0f, 1f, 0f));
        unlock.AddComponent<ActUnlockControl>();
        GameObject lever = Act(root, list, "MoveLock", 6, 0, 3);
        Trigger(lever, new Vector3(0f, 1f, 0f));
        lever.AddComponent<AudioSource>();
        ActMoveLockControl ml = lever.AddComponent<ActMoveLockControl>();
        ml.actionSE = "SE_switch";
        ml.switchObj = SceneKit.Child(lever, "Switch");
        Animated(ml.switchObj, ("Off", "On", On("switching")));
        ml.putonObj = SceneKit.Child(lever, "Boulder");
        ml.putonObj.transform.position = new Vector3(0f, 0f, 12f);

        // North of the jump's landing, the point that clears the quest (a warp to map 101).
        Warp(root, list, "ClearPoint", 1, 5);

        // Under the boulder, a survey point worked with the action key: an item of the floor's
        // drop list.
        Search(root, list, "Survey", 0, 4);
    }

    /// <summary>The child "Item" whose five models easyItemChange shows by icon number.</summary>
    static easyItemChange ItemShown(GameObject parent)
    {
        easyItemChange item = SceneKit.Add<easyItemChange>(parent, "Item");
        GameObject[] shown = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            shown[i] = SceneKit.Child(item.gameObject, "Item" + i);
            shown[i].SetActive(false);
        }
        item.Item0 = shown[0];
        item.Item1 = shown[1];
        item.Item2 = shown[2];
        item.Item3 = shown[3];
        item.Item4 = shown[4];
        return item;
    }
}
