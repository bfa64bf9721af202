// Save/load and options: the save screen (SaveLoadControl) with its slot prefab
// "saveload_ButtonPrefab" (saveloadButtonControl), and the options screen (OptionControl with its
// main, battle and audio panels). The title and the hub "top" hold both; other scenes can add the
// save screen with SaveLoadPanel.
using CoreSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void RegisterSaveOptions()
    {
        EngineHost.RegisterPrefab("saveload_ButtonPrefab", SaveLoadButton);
    }

    /// <summary>The title's Continue (the load screen) and Options buttons, and the two screens.</summary>
    static partial void TitleMenus(SceneKit kit, GameObject canvas, TitleControl title)
    {
        SaveLoadControl save = SaveLoadPanel(kit.Root("SaveLoad"));
        OptionControl option = OptionPanel(kit.Root("Option"));
        SceneKit.Button(canvas, "Title_Panel/UiPanel/Continue", "Continue", () => save.OnLoadShow(null));
        SceneKit.Button(canvas, "Title_Panel/UiPanel/Option", "Option", option.Show);
    }

    /// <summary>
    /// The hub's save, load, quick save/load and options buttons in the side menu's "Systems"
    /// group (whose CanvasGroup topMainControl reads to allow the F1-F4 keys), and the two screens.
    /// </summary>
    static partial void TopSaveOptions(SceneKit kit, GameObject root)
    {
        SaveLoadControl save = SaveLoadPanel(kit.Root("SaveLoad"));
        OptionControl option = OptionPanel(kit.Root("Option"));
        GameObject systems = SceneKit.Child(root, "SideMenuPanel/ButtonPanel/Systems");
        if (systems.GetComponent<CanvasGroup>() == null)
        {
            systems.AddComponent<CanvasGroup>();
        }
        SceneKit.Button(systems, "Save", "Save", save.OnSaveShow);
        SceneKit.Button(systems, "Load", "Load", () => save.OnLoadShow(null));
        SceneKit.Button(systems, "QuickSave", "Quick Save", save.OnQuickSaveCall);
        SceneKit.Button(systems, "QuickLoad", "Quick Load", save.OnQuickLoadCall);
        SceneKit.Button(systems, "Option", "Option", option.Show);
        SceneKit.Button(option.gameObject, "BackPanel/TitleButton", "Title", option.OnTitleGobback);
    }

    /// <summary>The story's system buttons (save, load, quick save, quick load) and the save screen they open.</summary>
    static partial void StorySaveOptions(SceneKit kit, GameObject player)
    {
        SaveLoadControl save = SaveLoadPanel(kit.Root("SaveLoad"));
        GameObject ui = SceneKit.Child(player, "UiControl");
        SceneKit.Set(ui.GetComponent<AvgSystem.AvgUiControl>(), "m_SaveLoadHandler", save);
        const string buttons = "CanvasUIHandler/SystemButton/";
        SceneKit.Child(ui, buttons + "SaveButton").GetComponent<Button>().onClick.AddListener(save.OnSaveShow);
        SceneKit.Child(ui, buttons + "LoadButton").GetComponent<Button>().onClick.AddListener(() => save.OnLoadShow(null));
        SceneKit.Child(ui, buttons + "QSaveButton").GetComponent<Button>().onClick.AddListener(save.OnQuickSaveCall);
        SceneKit.Child(ui, buttons + "QLoadButton").GetComponent<Button>().onClick.AddListener(save.OnQuickLoadCall);
    }

    /// <summary>
    /// Makes go the save screen: SaveLoadControl on a canvas, the back panel with the slot panel
    /// (where Awake puts the eleven slots, "save0" to "save10"), the page tabs 0-10, the play time
    /// and the return button (also the right click).
    /// </summary>
    public static SaveLoadControl SaveLoadPanel(GameObject go)
    {
        go.AddComponent<Canvas>();
        go.AddComponent<CanvasGroup>();
        SaveLoadControl save = go.AddComponent<SaveLoadControl>();
        SceneKit.Add<Image>(go, "saveload_backPanel");
        SceneKit.Add<CanvasGroup>(go, "saveload_backPanel/saveload_defPanel");
        SceneKit.Label(go, "saveload_backPanel/ButtonPanel/PlayTimes", "");
        GameObject tab = SceneKit.Child(go, "saveload_backPanel/ButtonPanel/Tab");
        ToggleGroup pages = tab.AddComponent<ToggleGroup>();
        for (int i = 0; i <= 10; i++)
        {
            int page = i;
            Toggle t = OptTab(pages, "Page" + i, i < 10 ? "Page " + (i + 1) : "Auto");
            OptExpander<coreToggleExpander, Toggle>(t.gameObject).AddClick(ev => save.OnPageMove(page));
        }
        SceneKit.Button(go, "saveload_backPanel/ButtonPanel/saveload_ButtonR", "Return", save.Hide);
        return save;
    }

    /// <summary>The slot prefab: a button with the texts and images saveloadButtonControl draws, and its delete button.</summary>
    static GameObject SaveLoadButton()
    {
        var go = new GameObject("saveload_ButtonPrefab", typeof(RectTransform));
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        OptExpander<coreButtonExpander, Button>(go);
        saveloadButtonControl slot = go.AddComponent<saveloadButtonControl>();
        foreach (string name in new[] { "TextIndex", "TextDate", "TextTime", "Text", "Text1" })
        {
            SceneKit.Add<Text>(go, name);
        }
        for (int i = 0; i < 6; i++)
        {
            SceneKit.Add<Text>(go, "TextLevel" + i);
            SceneKit.Add<Image>(go, "ImageLevel" + i);
        }
        SceneKit.Add<Image>(go, "NewImage");
        SceneKit.Add<Image>(go, "Image");
        SceneKit.Button(go, "DeleteButton", "Delete", null);
        OptExpander<coreButtonExpander, Button>(SceneKit.Child(go, "DeleteButton"));
        slot.SetControlComponents();
        return go;
    }

    /// <summary>A coreButtonExpander (or coreToggleExpander) on go's Button (Toggle), clicks enabled, as set in the inspector.</summary>
    static T OptExpander<T, S>(GameObject go) where T : coreExpanderBase<S> where S : Selectable
    {
        T e = go.AddComponent<T>();
        e.enableClick = true;
        e.SetControlComponents();
        return e;
    }

    /// <summary>A toggle of the group with a label.</summary>
    static Toggle OptTab(ToggleGroup group, string name, string label)
    {
        Toggle t = SceneKit.Add<Toggle>(group.gameObject, name);
        t.group = group;
        SceneKit.Label(t.gameObject, "Label", label);
        return t;
    }

    /// <summary>A toggle group whose toggles stand for the values 0, 1, ... (false, true for two); onSelect gets the value of the toggle turned on.</summary>
    static ToggleGroup OptChoice(GameObject parent, string path, UnityAction<int> onSelect, params string[] labels)
    {
        ToggleGroup group = SceneKit.Add<ToggleGroup>(parent, path);
        for (int i = 0; i < labels.Length; i++)
        {
            int value = i;
            Toggle t = OptTab(group, labels[i], labels[i]);
            if (onSelect != null)
            {
                t.onValueChanged.AddListener(b => onSelect(value));
            }
        }
        return group;
    }

    /// <summary>A two-toggle group (off, on) whose second toggle reports the value, as the game's bool groups read it.</summary>
    static ToggleGroup OptSwitch(GameObject parent, string path, UnityAction<bool> onChange, string off = "Off", string on = "On")
    {
        ToggleGroup group = OptChoice(parent, path, null, off, on);
        group.GetComponentsInChildren<Toggle>(true)[1].onValueChanged.AddListener(onChange);
        return group;
    }

    static Slider OptSlider(GameObject parent, string path, float min, float max, UnityAction<float> onChange)
    {
        Slider s = SceneKit.Add<Slider>(parent, path);
        s.minValue = min;
        s.maxValue = max;
        s.onValueChanged.AddListener(onChange);
        return s;
    }

    static Toggle OptCheck(GameObject parent, string path, string label, UnityAction<bool> onChange)
    {
        Toggle t = SceneKit.Add<Toggle>(parent, path);
        SceneKit.Label(t.gameObject, "Label", label);
        t.onValueChanged.AddListener(onChange);
        return t;
    }

    /// <summary>
    /// Makes go the options screen: OptionControl on a canvas, the tabs (Main, Battle, Audio), the
    /// return and reset buttons, and the three panels with the controls their scripts find.
    /// </summary>
    public static OptionControl OptionPanel(GameObject go)
    {
        go.AddComponent<Canvas>();
        go.AddComponent<CanvasGroup>();
        OptionControl option = go.AddComponent<OptionControl>();
        GameObject back = SceneKit.Child(go, "BackPanel");
        ToggleGroup tabs = SceneKit.Add<ToggleGroup>(back, "ButtonPanels");
        string[] tabNames = { "Main", "Battle", "Audio" };
        for (int i = 0; i < tabNames.Length; i++)
        {
            int mode = i;
            OptTab(tabs, tabNames[i], tabNames[i]).onValueChanged.AddListener(b => option.ShowMode(mode));
        }
        SceneKit.Button(back, "ButtonPanels/ReturnButton", "Return", option.Hide);
        SceneKit.Button(back, "ResetButton", "Reset", option.OnResetSetting);

        GameObject main = SceneKit.Child(back, "MainPanel");
        OptionMainControl m = main.AddComponent<OptionMainControl>();
        OptSwitch(main, "FullScreen", m.onFullScreen, "Window", "Full Screen");
        OptSlider(main, "TextAuto/Slider", 0f, 10f, m.onTextAuto);
        SceneKit.Label(main, "TextAuto/waitText", "");
        // The toggle form of the text speed is the designer's alternative; the slider is in use.
        OptChoice(main, "TextSpeed", null, "Instant", "Typed").gameObject.SetActive(false);
        OptSlider(main, "TextSpeed2/Slider", 0f, 10f, m.onTextSpeed);
        OptSwitch(main, "TextSkip", m.onTextSkip, "Read", "All");
        OptSwitch(main, "TextSkipSelect", m.onTextSkipSelect, "Go on", "Stop");
        OptSwitch(main, "TextSkipScene", m.onTextSkipScene, "Go on", "Stop");
        OptSlider(main, "WindowAlpha/Slider", 0f, 1f, m.onWindowAlpha);
        SceneKit.Add<Image>(main, "windowImageBak/windowImage");
        OptChoice(main, "SceneSkip", m.onSceneSkip, "Play", "Skip", "Skip seen");
        OptChoice(main, "SceneHSkip", m.onSceneHSkip, "Play", "Skip", "Skip seen");
        OptSwitch(main, "SceneHSkipEx", m.onSceneHSkipEx);
        OptCheck(main, "Confirmation/Toggle0", "Quick load", m.onToggle0);
        OptCheck(main, "Confirmation/Toggle1", "Quick save", m.onToggle1);
        OptCheck(main, "Confirmation/Toggle2", "Quit", m.onToggle2);
        OptCheck(main, "Confirmation/Toggle3", "Rest", m.onToggle3);
        OptCheck(main, "Confirmation/Toggle4", "Boss battle", m.onToggle4);
        OptSwitch(main, "BackVoice", m.onBackVoice);
        OptSwitch(main, "viceCut", m.onViceCut);
        OptSwitch(main, "moveAction", m.onMoveAction);
        ToggleGroup quality = SceneKit.Add<ToggleGroup>(main, "Qsetting");
        for (int i = 0; i < QualitySettings.names.Length; i++)
        {
            int level = i;
            OptTab(quality, "Quality_" + i, QualitySettings.names[i]).onValueChanged.AddListener(b => m.onQSetting(level));
        }

        GameObject battle = SceneKit.Child(back, "BattlePanel");
        OptionBattleControl bc = battle.AddComponent<OptionBattleControl>();
        OptCheck(battle, "BattleWait", "Click to go on", bc.onBattleWait);
        OptSlider(battle, "BattleTime/Slider", 0f, 2f, bc.onWaitTime);
        SceneKit.Label(battle, "BattleTime/Text2", "");
        OptChoice(battle, "Cutin", bc.onCutin, "All", "Once", "None");
        OptChoice(battle, "EffectLevel", bc.onEffectLevel, "High", "Middle", "Low");
        OptChoice(battle, "AutoSkill", bc.onAutoSkill, "Attack", "Skill", "Full");
        OptCheck(battle, "BattleVoice", "Voice", bc.onVoice);
        // The dungeon groups are read as "first toggle = on".
        OptChoice(battle, "MoveSpeed", null, "Fast", "Normal").GetComponentsInChildren<Toggle>(true)[0].onValueChanged.AddListener(bc.onMoveSpeed);
        OptChoice(battle, "RootSearch", null, "On", "Off").GetComponentsInChildren<Toggle>(true)[0].onValueChanged.AddListener(bc.onRouteSearch);

        GameObject audio = SceneKit.Child(back, "AudioPanel");
        VolumeControl v = audio.AddComponent<VolumeControl>();
        OptSlider(audio, "Master", 0f, 1f, v.onMasterVolume);
        OptSlider(audio, "Bgm", 0f, 1f, v.onBgmVolume);
        OptSlider(audio, "System", 0f, 1f, v.onSystemVolume);
        OptSlider(audio, "Fx", 0f, 1f, v.onFxVolume);
        OptSlider(audio, "Voice", 0f, 1f, v.onVoiceVolume);
        return option;
    }
}
