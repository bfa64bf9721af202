// The battle scenes: "BattleCalcMain" (the battle BTLControl loads additively over the dungeon)
// and "BTLScene" (the placeholder battle of debug level 4 and up), with the battle's prefabs.
// Everything of the battle hangs under the root "BattleSystem", the object BTLControl destroys
// when the battle has ended.
using System.Collections.Generic;
using BattleSystem;
using CoreSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void RegisterBattle()
    {
        // Scenes are registered under these names, and other code loads them by the same strings.
        EngineHost.RegisterScene("BattleCalcMain", BattleCalcMain);
        EngineHost.RegisterScene("BTLScene", BattleTestScene);
        EngineHost.RegisterPrefab("battleDamagePlate", () => BattlePrefab("battleDamagePlate", typeof(MeshFilter), typeof(MeshRenderer), typeof(DamageBillboard)));
        EngineHost.RegisterPrefab("battlePanelPlate", () => BattlePrefab("battlePanelPlate", typeof(SpriteRenderer), typeof(PanelBillboard)));
        // No components are given, so this prefab has only its Transform.
        EngineHost.RegisterPrefab("battleParticle", () => BattlePrefab("battleParticle"));
        EngineHost.RegisterPrefab("battleDropItem", BattleDropItem);
        EngineHost.RegisterPrefab("battleUnitCard", BattleUnitCard);
    }

    static GameObject BattlePrefab(string name, params System.Type[] components)
    {
        return new GameObject(name, components);
    }

    /// <summary>One drop of the result screen: an item view with its count and rank.</summary>
    static GameObject BattleDropItem()
    {
        var go = new GameObject("battleDropItem", typeof(RectTransform));
        foreach (string n in new[] { "TextCount", "TextRank" })
        {
            // Each of TextCount and TextRank gets a valueBarControl on Panel/<name>, with a Text
            // child as its target.
            valueBarControl v = SceneKit.Add<valueBarControl>(go, "Panel/" + n);
            v.TextTarget = SceneKit.Add<Text>(go, "Panel/" + n + "/Text");
            v.fix = "{0}";
            v.max1 = 999;
        }
        SceneKit.Add<Image>(go, "Panel/ImageItem");
        SceneKit.Add<Image>(go, "Panel/ImageRank");
        go.AddComponent<itemCView>().SetControlComponents();
        go.AddComponent<coreDrugExpander>();
        return go;
    }

    /// <summary>The placeholder battle: DmyBtl wins after a second; BTLControl destroys "BTL".</summary>
    static void BattleTestScene()
    {
        var kit = new SceneKit();
        kit.Root("BTL").AddComponent<DmyBtl>();
        kit.Done();
    }

    static void BattleCalcMain()
    {
        var kit = new SceneKit();
        GameObject root = kit.Root("BattleSystem");
        // The battle's own event system and dialog (the battle launcher loads the scene alone).
        SceneKit.Add<EventSystem>(root, "EventSystem");
        // Passing false keeps the dialog's local position, rotation and scale instead of its world
        // ones.
        Dialog(kit).transform.SetParent(root.transform, false);
        GameObject camera = SceneKit.Child(root, "BattleCamera");
        // Camera.main finds this camera by its tag.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        SceneKit.Add<SpriteRenderer>(root, "BG");

        GameObject menuObj = SceneKit.Child(root, "MainMenu");
        GameObject mobObj = SceneKit.Child(root, "MobController");
        GameObject playerObj = SceneKit.Child(root, "PlayerController");
        GameObject calcObj = SceneKit.Child(root, "BattleCalc");
        mainmenu mm = menuObj.AddComponent<mainmenu>();
        MobController mc = mobObj.AddComponent<MobController>();
        playerObj.AddComponent<PlayerController>();
        BackGraphic bg = SceneKit.Child(root, "BG").AddComponent<BackGraphic>();
        bg.mc = mc;

        GameObject particle = EngineHost.Prefab("battleParticle");
        EffectController ec = SceneKit.Add<EffectController>(root, "EffectController");
        ec.mm = mm;
        ec.particles = new List<GameObject>();
        // Every entry is the same prefab object, so the list holds 100 references to one
        // GameObject.
        for (int i = 0; i < 100; i++)
        {
            ec.particles.Add(particle);
        }
        GameObject damagePlate = EngineHost.Prefab("battleDamagePlate");
        // Entries 0-3 are one and the same damage plate. Entry 4 is the panel plate.
        mc.billboards = new[] { damagePlate, damagePlate, damagePlate, damagePlate, EngineHost.Prefab("battlePanelPlate") };

        BattleCalc bc = calcObj.AddComponent<BattleCalc>();
        bc.mobCtrl = mobObj;
        bc.mainMenu = menuObj;
        mm.bc = bc;
        BattleMain main = calcObj.AddComponent<BattleMain>();
        main.btlData = calcObj;
        main.playCtrl = playerObj;
        main.mobCtrl = mobObj;
        main.mainMenu = menuObj;
        calcObj.AddComponent<BattleMonster>().bcm = calcObj;
        calcObj.AddComponent<BattlePlayer>().bcm = calcObj;

        // The battle canvas: mob gauges, the face window, the text window, the limit gauge.
        GameObject dw = SceneKit.Child(root, "debugWindow");
        dw.AddComponent<Canvas>();
        DebugWindow debug = dw.AddComponent<DebugWindow>();
        debug.comboBox = SceneKit.Child(dw, "comboBox");
        debug.mobGauge = new List<MobHpBars>();
        debug.GpSel = new List<GameObject>();
        mm.debugText = SceneKit.Add<Text>(dw, "debugText");
        mm.chainImage = SceneKit.Add<Image>(dw, "chainImage");
        SceneKit.Add<Text>(dw, "chainImage/Text");
        DebugWindowTools(dw, debug);

        GameObject face = SceneKit.Child(root, "commandFace");
        face.AddComponent<Image>();
        charaCutinMini2 cutin = face.AddComponent<charaCutinMini2>();
        cutin.window = SceneKit.Add<Image>(face, "Window");
        cutin.text = SceneKit.Add<Text>(face, "Window/Text");
        MobSkillWindow skillWindow = face.AddComponent<MobSkillWindow>();
        skillWindow.window = SceneKit.Add<Image>(face, "MobWindow");
        skillWindow.text = SceneKit.Add<Text>(face, "MobWindow/Text");

        GameObject textWindow = SceneKit.Child(root, "GeneralTextWindow");
        SceneKit.Add<Text>(textWindow, "Panel/Text");
        SceneKit.Child(textWindow, "Panel/Text").AddComponent<Animator>();
        SceneKit.Child(textWindow, "Panel/Text").AddComponent<GeneText>();

        GameObject gauge = SceneKit.Child(root, "LimitGauge");
        LimitGauge lg = gauge.AddComponent<LimitGauge>();
        lg.txtLimitPoint = SceneKit.Add<Text>(gauge, "LimitPoint-Text");
        SceneKit.Child(gauge, "LimitPoint-Text").AddComponent<Outline>();
        lg.txtTurn = SceneKit.Add<Text>(gauge, "Turn-Text");
        lg.txtRound = SceneKit.Add<Text>(gauge, "Round-Text");
        lg.txtUnknown = SceneKit.Add<Text>(gauge, "Backyard-Text");
        lg.imgDayNight = SceneKit.Add<Image>(gauge, "DayNight");
        lg.imgLimitGauge = SceneKit.Add<Slider>(gauge, "Gauge");
        // The limit gauge runs from 0 to 100. The HP, EXP and R bars below use the same range.
        lg.imgLimitGauge.maxValue = 100;
        SceneKit.Add<Image>(gauge, "Gauge/Fill");
        lg.bcm = calcObj;

        SceneKit.Add<AssaultChain>(root, "AssaultChain");

        // The party: the member cards mainmenu draws and one MemberController per slot.
        GameObject status = SceneKit.Child(root, "status");
        memberStatusControl msc = status.AddComponent<memberStatusControl>();
        membersView view = SceneKit.Add<membersView>(status, "memberPanelPrefab");
        SceneKit.Child(status, "memberPanelPrefab/memberStatusUp");
        // The field is named by a string, so the compiler does not check it against membersView.
        SceneKit.Set(view, "m_prefabs", EngineHost.Prefab("battleUnitCard"));
        for (int i = 0; i < 6; i++)
        {
            // P is the slot index 0-5. It matches the name "mem" + i that the result screen looks
            // up.
            SceneKit.Add<MemberController>(playerObj, "mem" + i).P = i;
        }
        mm.msc = msc;
        mm.statusPanels.status = status;

        // The monster groups G0-G2, each with five units M00-M04 and its HP bars.
        for (int g = 0; g < 3; g++)
        {
            GameObject group = SceneKit.Child(root, "G" + g);
            for (int i = 0; i < 5; i++)
            {
                // The number is padded to two digits: i = 3 gives "M03".
                GameObject u = SceneKit.Child(group, string.Format("M{0:D2}", i));
                u.AddComponent<SpriteRenderer>();
                unitController uc = u.AddComponent<unitController>();
                uc.G = g;
                uc.M = i;
                uc.DeadParticle = particle;
                uc.SpawnParticle = particle;
                // Each unit gets its own two Material instances. None are shared between units.
                uc.grayScale = new Material((Shader)null);
                uc.mobSprite = new Material((Shader)null);
            }
            GroupSelecter gs = group.AddComponent<GroupSelecter>();
            gs.groupNo = g;
            gs.DW = debug;
            gs.limtGauge = lg;
            // GpSel and mobGauge each get one entry per group in the same pass, so index g in
            // either list is group g.
            debug.GpSel.Add(group);
            GameObject hp = SceneKit.Child(dw, "MobHp" + g);
            MobHpBars bars = hp.AddComponent<MobHpBars>();
            bars.G = g;
            bars.namePlate = SceneKit.Add<Text>(hp, "Name");
            bars.HpBars = new List<GameObject>();
            for (int i = 0; i < 5; i++)
            {
                Slider bar = SceneKit.Add<Slider>(hp, "Bar" + i);
                bar.maxValue = 100;
                bars.HpBars.Add(bar.gameObject);
            }
            debug.mobGauge.Add(bars);
        }

        // This must follow the mem0-mem5 loop above. The result screen finds each MemberController
        // by that name under PlayerController, and a missing child makes the GetComponent call
        // fail with a null reference.
        BattleResultScreen(root, mm, playerObj);
        BattleCommands(root, mm);
        kit.Done();
    }

    /// <summary>A member card (unitBlockControl) with the parts its SetControlComponents finds.</summary>
    static GameObject BattleUnitCard()
    {
        var card = new GameObject("battleUnitCard", typeof(RectTransform));
        card.AddComponent<Image>();
        card.AddComponent<coreDrugExpander>();
        SceneKit.Add<Text>(card, "Panel/Status/TextName");
        SceneKit.Add<Text>(card, "Panel/Status/TextLevel");
        SceneKit.Child(card, "Panel/LimitBreak");
        SceneKit.Add<Image>(card, "Panel/ImageFace");
        foreach (string bar in new[] { "hpImage", "mpImage" })
        {
            valueBarControl v = SceneKit.Add<valueBarControl>(card, "Panel/Status/" + bar);
            v.TextTarget = SceneKit.Add<Text>(card, "Panel/Status/" + bar + "/Text");
            v.fix = "{0}/{1}";
        }
        // This is added last so that SetControlComponents finds the name, level, face and bars
        // created above.
        card.AddComponent<unitBlockControl>().SetControlComponents();
        return card;
    }

    /// <summary>The result screen (BattleResult on "resultBG"), built hidden: a click or Space closes it.</summary>
    static void BattleResultScreen(GameObject root, mainmenu mm, GameObject playerObj)
    {
        GameObject r = SceneKit.Child(root, "resultBG");
        r.AddComponent<Image>();
        SceneKit.Child(r, "DropItemPanel");
        foreach (string n in new[] { "Round", "Destroy", "MaxDamage", "Evaluation", "Gold", "Score", "TotalGold", "TotalScore" })
        {
            SceneKit.Add<Text>(r, "ResultText/" + n + "-Text");
        }
        // The trailing space is part of this name, which is why it is not built in the loop above.
        // Any lookup must use the same spelling.
        SceneKit.Add<Text>(r, "ResultText/TotalDamage-Text ");
        foreach (string n in new[] { "Round", "Destroy", "MaxDamage", "TotalDamage", "Evaluation" })
        {
            SceneKit.Add<Image>(r, "ResultText/" + n + "-Image");
        }
        SceneKit.Add<Image>(r, "Destruction");
        BattleResult br = r.AddComponent<BattleResult>();
        br.viewItem = EngineHost.Prefab("battleDropItem");
        br.chara = SceneKit.Child(r, "charaImage");
        br.chara.AddComponent<Image>();
        br.getItemImage = SceneKit.Add<Image>(r, "GetItem");
        br.destruction = SceneKit.Button(r, "DestructionButton", "Discard", br.openDialog);
        BattleTempBox(r, br);
        for (int i = 0; i < 6; i++)
        {
            string mp = "Member/mem" + i + "/";
            // Member must already hold six entries here. A shorter array throws
            // IndexOutOfRangeException.
            ResultItems it = br.resultMembers.Member[i];
            it.image = SceneKit.Add<Image>(r, mp + "Image");
            it.Lv = SceneKit.Add<Text>(r, mp + "Lv");
            it.EXP = SceneKit.Add<Text>(r, mp + "EXP-Text");
            it.Trust = SceneKit.Add<Text>(r, mp + "Trust");
            it.EXP_Bar = SceneKit.Add<Slider>(r, mp + "EXP-Bar");
            it.EXP_Bar.maxValue = 100;
            SceneKit.Add<Image>(r, mp + "EXP-Bar/Fill Area/Fill");
            SceneKit.Add<Slider>(r, mp + "R-Bar").maxValue = 100;
            SceneKit.Add<Image>(r, mp + "R-Bar/Fill Area/Fill");
            it.HeartImage = SceneKit.Add<Image>(r, mp + "Heart");
            it.HeartAnim = SceneKit.Child(r, mp + "Heart").AddComponent<HeartAnim>();
            it.HeartAnim.M = i;
            it.LevelUpImage = SceneKit.Add<Image>(r, mp + "LevelUp!");
            it.LevelUpAnim = SceneKit.Child(r, mp + "LevelUp!").AddComponent<LevelUpAnim>();
            it.TrustUpImage = SceneKit.Add<Image>(r, mp + "RankUp!");
            it.TrustUpAnim = SceneKit.Child(r, mp + "RankUp!").AddComponent<LevelUpAnim>();
            // br.member gets the six controllers in slot order, so br.member[i] and Member[i] both
            // stand for slot i.
            br.member.Add(playerObj.transform.Find("mem" + i).GetComponent<MemberController>());
        }
        ClickEvent click = r.AddComponent<ClickEvent>();
        click.BR = br;
        click.mm = mm;
        // Hidden until mainmenu shows it at the end of a won battle.
        r.SetActive(false);
    }

    /// <summary>
    /// The temp box the result hands the drops to when the bag would go past its limit: the drops
    /// (ItemTempPanel), the guild box they can be moved to, and buttons to move or discard them
    /// all. Closing it lets the result screen close (DeliveryEnd).
    /// </summary>
    static void BattleTempBox(GameObject r, BattleResult br)
    {
        GameObject tmc = SceneKit.Child(r, "TMC");
        TempSceneControl temp = tmc.AddComponent<TempSceneControl>();
        // The name the temp box passes in is ignored. Any hide ends the delivery.
        temp.HideMenu = name => br.DeliveryEnd();
        GameObject panel = SceneKit.Child(tmc, "ItemTempPanel");
        panel.AddComponent<ItemTempPanelHandler>().EndDrag.AddListener(temp.OnEndDragGetbox);
        Value(panel, "Cnt", "{0}/{1}");
        SceneKit.Child(panel, "Delete");
        // The temp box's slots take the name "temp". The guild box's slots use "item".
        SceneKit.Add<ItemBoxHandler>(panel, "ItemBox").cname = "temp";
        SceneKit.Button(panel, "MoveAll", "Move all", temp.OnAllMove);
        SceneKit.Button(panel, "DeleteAll", "Discard all", temp.OnAllDelet);
        // Shown (and drawn) with the drops when the box opens.
        GuildBox(tmc).gameObject.SetActive(false);
        br.TMC = tmc;
        br.ItemTempPanel = panel;
    }

    /// <summary>
    /// The command menu: a button per command (palette skills 0-3, attack, guard, items, escape,
    /// auto) and the target choices (enemy groups, party members), wired to mainmenu. Items opens
    /// the item choices: one button per usable item in the bag (mainmenu.BattleItems), named by
    /// the item, built anew each time it opens.
    /// </summary>
    static void BattleCommands(GameObject root, mainmenu mm)
    {
        GameObject menu = SceneKit.Child(root, "BattleMenu");
        menu.AddComponent<Canvas>();
        SceneKit.Button(menu, "Command/Attack", "Attack", mm.OnAttack);
        SceneKit.Button(menu, "Command/Guard", "Guard", mm.OnGuard);
        for (int i = 0; i < 4; i++)
        {
            // Each pass takes its own copy. Otherwise the lambdas would share i and all see 4 once
            // the loop ends.
            int idx = i;
            // Labels count from 1 while OnSkill gets 0-3, so "Skill 1" calls OnSkill(0).
            SceneKit.Button(menu, "Command/Skill" + i, "Skill " + (i + 1), () => mm.OnSkill(idx));
        }
        GameObject items = SceneKit.Child(menu, "Command/Items");
        SceneKit.Button(menu, "Command/Item", "Items", () =>
        {
            for (int i = items.transform.childCount - 1; i >= 0; i--)
            {
                // Children are removed last to first because each DestroyImmediate takes one away
                // at once and shifts the later indices. Destroy would leave the old buttons in
                // place until the frame ends, so the Find below would still see them and no new
                // buttons would be built.
                Object.DestroyImmediate(items.transform.GetChild(i).gameObject);
            }
            foreach (ItemDataSet it in mm.BattleItems())
            {
                // The index is read now, when the button is built, not when it is clicked.
                int index = it.index;
                // Items are matched by name. Of several entries with the same name, only the first
                // gets a button, and its index is the one used.
                if (items.transform.Find(it.name) == null)
                {
                    SceneKit.Button(items, it.name, it.name, () => mm.OnItem(index));
                }
            }
        });
        SceneKit.Button(menu, "Command/Escape", "Escape", mm.OnEscape);
        SceneKit.Button(menu, "Command/Auto", "Auto", mm.OnAuto);
        for (int g = 0; g < 3; g++)
        {
            int group = g;
            // Target buttons have no label. The index is copied per pass so each button keeps its
            // own group or member.
            SceneKit.Button(menu, "Target/Enemy" + g, null, () => mm.OnTargetGroup(group));
        }
        for (int p = 0; p < 6; p++)
        {
            int member = p;
            SceneKit.Button(menu, "Target/Member" + p, null, () => mm.OnTargetMember(member));
        }
    }
}
