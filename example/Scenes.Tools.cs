// The developers' test tools: the debug menu scene (node "debug" of the node graph), the battle
// launcher "testMenu" (BattleController, the cut-in test charaCutinMini), the dungeon quest picker
// (DungeonMenu with TitleDispTest1), the text view test (testbt2) and the battle scene's debug
// window (DebugWindow), which the battle scene's builder adds.
using BattleSystem;
using Talmevia.uGUI;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The node of the debug menu in the node graph (data/Resources/NodeEditData.json).</summary>
    public const int DebugNode = 1900;

    static partial void RegisterTools()
    {
        EngineHost.RegisterScene("debugMenu", DebugMenuScene);
        EngineHost.RegisterScene("testMenu", TestMenuScene);
        EngineHost.RegisterScene("dungeonMenu", DungeonMenuScene);
        EngineHost.RegisterScene("textViewTest", TextViewTestScene);
    }

    /// <summary>
    /// The title's debug entry (Title calls it): a fade (SceneEasyControl) whose node jump opens
    /// the debug node. TitleControl.onDebugStart cannot lead there: any start save enters node 1.
    /// </summary>
    public static void TitleDebug(GameObject canvas)
    {
        SceneEasyControl fade = ToolsFade(canvas, "DebugFade");
        SceneKit.Button(canvas, "Title_Panel/UiPanel/Debug", "Debug", () => fade.Hide(DebugNode.ToString(), SceneEasyControl.JUMPTYPE.Node));
    }

    /// <summary>A SceneEasyControl with its overlay "frontImage".</summary>
    static SceneEasyControl ToolsFade(GameObject parent, string path)
    {
        GameObject go = SceneKit.Child(parent, path);
        SceneKit.Add<Image>(go, "frontImage");
        return go.AddComponent<SceneEasyControl>();
    }

    static void DebugMenuScene()
    {
        var kit = new SceneKit();
        Common(kit);
        GameObject canvas = kit.Root("DebugMenu");
        SceneEasyControl fade = ToolsFade(canvas, "Fade");
        SceneKit.Label(canvas, "Caption", "Debug Menu");
        foreach (string[] b in new[]
        {
            new[] { "BattleTest", "Battle Test", "testMenu" },
            new[] { "DungeonTest", "Dungeon Test", "dungeonMenu" },
            new[] { "TextTest", "Text View Test", "textViewTest" },
            new[] { "Title", "Title", "title2scene" },
        })
        {
            string scene = b[2];
            SceneKit.Button(canvas, "Buttons/" + b[0], b[1], () => fade.Hide(scene, SceneEasyControl.JUMPTYPE.Scene));
        }
        kit.Done();
    }

    /// <summary>The battle launcher: BattleController and its setup buttons, and the cut-in test.</summary>
    static void TestMenuScene()
    {
        var kit = new SceneKit();
        Common(kit);
        GameObject canvas = kit.Root("TestMenu");
        BattleController bc = canvas.AddComponent<BattleController>();
        bc.BG = SceneKit.Add<SpriteRenderer>(canvas, "BG").gameObject;
        bc.txt = SceneKit.Label(canvas, "LoadText", "");
        bc.ListText = SceneKit.Label(canvas, "ListText", "");
        bc.loadSkillText = SceneKit.Label(canvas, "Message", "");
        bc.inputLevel = InputBox(canvas, "Level", "1");
        bc.SkillName = InputBox(canvas, "SkillName", "AT001");
        bc.SkillLevel = InputBox(canvas, "SkillLevel", "5");
        bc.dunList = SceneKit.Add<ComboBox>(canvas, "DunList");
        bc.mobList = SceneKit.Add<ComboBox>(canvas, "MobList");
        bc.difficulty = SceneKit.Add<ComboBox>(canvas, "Difficulty");
        bc.difficulty.AddItems("0", "1", "2", "3", "4", "5");
        bc.difficulty.SelectedIndex = 2;
        for (int i = 0; i < 6; i++)
        {
            Toggle t = SceneKit.Add<Toggle>(canvas, "Berserk/Toggle" + i);
            t.isOn = i == 0;
            bc.berserkToggle.Add(t);
        }
        SceneKit.Button(canvas, "Buttons/DungeonSelect", "Dungeon", bc.onDungeonList);
        SceneKit.Button(canvas, "Buttons/MobSelect", "Party", bc.selectMobs);
        SceneKit.Button(canvas, "Buttons/SkillLevel", "Skill Level", bc.setSkillLevels);
        SceneKit.Button(canvas, "Buttons/PartyFull", "Party Full", bc.PartyFull);
        SceneKit.Button(canvas, "Buttons/LimitPoint", "Limit Point", bc.AddLimitPoint);
        SceneKit.Button(canvas, "Buttons/CreateItem", "Items", bc.CreateItem);
        SceneKit.Button(canvas, "Buttons/Weapons", "Weapons", bc.TestGetEquipment);
        SceneKit.Button(canvas, "Buttons/Level", "Level", bc.setPlayerLevel);
        SceneKit.Button(canvas, "Buttons/HpMp", "HP/MP Full", bc.hpmpFull);
        SceneKit.Button(canvas, "Buttons/Passive", "Passive +1", bc.AddPassiveLevel);
        SceneKit.Button(canvas, "Buttons/Skills", "Reload Skills", bc.loadSkillData);
        SceneKit.Button(canvas, "Buttons/Equip", "Equip", bc.itemSetup);
        bc.StartButton = SceneKit.Button(canvas, "Buttons/Start", "Start", bc.BattleStart);
        bc.StartButton.interactable = false;

        // The party panel the setup buttons redraw, with the battle's member cards.
        bc.status = SceneKit.Child(canvas, "status");
        bc.status.AddComponent<memberStatusControl>();
        SceneKit.Child(bc.status, "memberPanelPrefab/memberStatusUp");
        SceneKit.Set(SceneKit.Add<membersView>(bc.status, "memberPanelPrefab"), "m_prefabs", EngineHost.Prefab("battleUnitCard"));

        GameObject cutin = SceneKit.Child(canvas, "CutinMini");
        charaCutinMini mini = cutin.AddComponent<charaCutinMini>();
        mini.Panel = SceneKit.Child(cutin, "Panel");
        mini.Window = SceneKit.Child(cutin, "Window");
        mini.Face = SceneKit.Add<Image>(mini.Panel, "Face").gameObject;
        mini.text = SceneKit.Label(mini.Panel, "SkillName", "");
        SceneKit.Button(canvas, "Buttons/Cutin", "Cut-in", mini.movePanel);
        kit.Done();
    }

    /// <summary>
    /// The test panel of the battle scene's debug window (the battle builder calls this with its
    /// "debugWindow"): the result toggles and the display test buttons, and exit to "testMenu".
    /// </summary>
    public static void DebugWindowTools(GameObject dw, DebugWindow debug)
    {
        string[] toggles = { "HPHeal", "MPHeal", "HPDama", "MPDama", "crit", "miss", "resi", "bloc" };
        foreach (string name in toggles)
        {
            SceneKit.Set(debug, name, SceneKit.Add<Toggle>(dw, "Tools/" + name));
        }
        debug.HPDama.isOn = true;
        SceneKit.Button(dw, "Tools/EnemyOne", "Enemy: one", debug.enemyDamageOne);
        SceneKit.Button(dw, "Tools/EnemyAll", "Enemy: all", debug.enemyDamageAll);
        SceneKit.Button(dw, "Tools/PlayerOne", "Party: one", debug.playerDamageOne);
        SceneKit.Button(dw, "Tools/PlayerHeal", "Party heal, enemy damage", debug.PlayerHealEnemyDamage);
        SceneKit.Button(dw, "Tools/EnemyHeal", "Enemy heal, party damage", debug.EnemyHealPlayerDamage);
        SceneKit.Button(dw, "Tools/Summons", "Summons", debug.callSummons);
        SceneKit.Button(dw, "Tools/Hide", "Hide", debug.hide);
        SceneKit.Button(dw, "Tools/Exit", "Exit", debug.exit);
    }

    static InputField InputBox(GameObject parent, string path, string text)
    {
        InputField f = SceneKit.Add<InputField>(parent, path);
        f.text = text;
        return f;
    }

    /// <summary>
    /// The dungeon quest picker; its debugLevel 4 makes the dungeon's battles the placeholder
    /// battle (BTLScene, DmyBtl). The caption is TitleDispTest1's.
    /// </summary>
    static void DungeonMenuScene()
    {
        var kit = new SceneKit();
        Common(kit);
        GameObject canvas = kit.Root("DungeonMenu");
        DungeonMenu menu = canvas.AddComponent<DungeonMenu>();
        menu.questList = SceneKit.Add<ComboBox>(canvas, "QuestList");
        menu.debugLevel = 4;
        SceneKit.Button(canvas, "Start", "Start", menu.startDungeon);
        TitleDispTest1 title = canvas.AddComponent<TitleDispTest1>();
        title.titleText1 = SceneKit.Label(canvas, "Title/Text1", "").gameObject;
        title.titleText2 = SceneKit.Label(canvas, "Title/Text2", "").gameObject;
        title.titleText3 = SceneKit.Label(canvas, "Title/Text3", "").gameObject;
        title.titleText4 = SceneKit.Label(canvas, "Title/Text4", "").gameObject;
        kit.Done();
    }

    /// <summary>The text view test: testbt2's two buttons fill textViewControl.</summary>
    static void TextViewTestScene()
    {
        var kit = new SceneKit();
        Common(kit);
        GameObject canvas = kit.Root("TextViewTest");
        GameObject view = SceneKit.Child(canvas, "textView");
        SceneKit.Label(view, "textView_backPanel/textView_backText", "");
        for (int i = 1; i <= 3; i++)
        {
            SceneKit.Add<Image>(view, "textView_Image" + i);
        }
        textViewControl control = view.AddComponent<textViewControl>();
        testbt2 test = canvas.AddComponent<testbt2>();
        SceneKit.Set(test, "textview", control);
        test.filename = "textViewTest";
        test.idname = "test2";
        SceneKit.Button(canvas, "Test1", "Test 1", test.onTestbt);
        SceneKit.Button(canvas, "Test2", "Test 2", test.onTestbt2);
        kit.Done();
    }
}
