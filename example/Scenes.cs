// The host's scene builders: one per scene name the code and the data load. Each makes only the
// objects the scene's scripts look up by name or have wired in the inspector, with the project's
// own components.
using CoreSystem;
using RootManagers;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    public const string Boot = "Boot";

    public static void Register()
    {
        EngineHost.RegisterScene(Boot, () => RootScene(0));
        EngineHost.RegisterScene("RootManagerStart", () => RootScene(1));
        EngineHost.RegisterScene("RootManagerEnd", () => RootScene(2));
        EngineHost.RegisterScene("splash", Splash);
        EngineHost.RegisterScene("title2scene", Title);
        RegisterStory();
        RegisterSaveOptions();
        RegisterExtras();
        RegisterTown();
        RegisterParty();
        RegisterDungeon();
        RegisterBattle();
        RegisterTools();
    }

    // Each group of scenes registers its builders in a file of its own.
    static partial void RegisterStory();
    static partial void RegisterSaveOptions();
    static partial void RegisterExtras();
    static partial void RegisterTown();
    static partial void RegisterParty();
    static partial void RegisterDungeon();
    static partial void RegisterBattle();
    static partial void RegisterTools();

    // Parts other groups add to a scene built in another file.
    static partial void TitleMenus(SceneKit kit, GameObject canvas, TitleControl title);
    static partial void TopParty(SceneKit kit, GameObject root);
    static partial void TopSaveOptions(SceneKit kit, GameObject root);
    static partial void DungeonMenus(SceneKit kit, GameObject root);
    static partial void DungeonParty(SceneKit kit, GameObject ui, InputDGMNControl menu);

    /// <summary>The scene every UI scene has: an object named EventSystem.</summary>
    public static void Common(SceneKit kit)
    {
        kit.Root("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>The node scenes: RootManager in mode 0 (boot), 1 (start) or 2 (end).</summary>
    static void RootScene(int mode)
    {
        var kit = new SceneKit();
        Common(kit);
        if (mode == 0)
        {
            GameObject sound = kit.Root("SoundManager");
            SceneKit.Set(sound.AddComponent<SoundManager5>(), "audioMixer", Mixer());
        }
        kit.Root("RootManager").AddComponent<RootManager>().mode = mode;
        kit.Done();
    }

    /// <summary>The mixer asset "coreAudioMixer": the groups SoundManager5 finds by name.</summary>
    public static AudioMixer Mixer()
    {
        var groups = new System.Collections.Generic.List<string> { "Master", "Master/Bgm", "Master/System", "Master/Fx", "Master/Voice" };
        for (int i = 1; i < 20; i++)
        {
            groups.Add("Master/Voice/Voice" + i);
        }
        groups.Add("Master/test");
        groups.Add("Master/test/testChild");
        return new AudioMixer("coreAudioMixer", groups.ToArray());
    }

    static void Splash()
    {
        var kit = new SceneKit();
        Common(kit);
        GameObject canvas = kit.Root("SplashCanvas");
        SceneKit.Add<Image>(canvas, "Panel");
        SplashFader fader = canvas.AddComponent<SplashFader>();
        fader.ImageDatas = new[] { new SplashFader.SplashFaderData { Images = SceneKit.Add<Image>(canvas, "Logo") } };
        kit.Done();
    }

    static void Title()
    {
        var kit = new SceneKit();
        Common(kit);
        kit.Root("MainCamera").AddComponent<Camera>();
        GameObject canvas = kit.Root("TitleCanvas");
        TitleControl title = canvas.AddComponent<TitleControl>();
        SceneKit.Set(title, "m_opneSound", AudioClip.Create("open", 44100, 1, 44100, false));
        SceneKit.Set(title, "StartMusic", binaryLoad.AudioLoad("bgm/" + BgmTracks[0][0] + ".wav"));
        SceneKit.Add<Image>(canvas, "Front");
        SceneKit.Label(canvas, "Title_Panel/UiPanel/GameText", "");
        SceneKit.Label(canvas, "Title_Panel/UiPanel/SystemText", "");
        SceneKit.Button(canvas, "Title_Panel/UiPanel/NewGame", "New Game", title.onInitStart);
        SceneKit.Button(canvas, "Title_Panel/UiPanel/Extra", "Extra", title.onSceneRecollection);
        SceneKit.Button(canvas, "Title_Panel/UiPanel/Tutorial", "Tutorial", title.onSceneTutorial);
        SceneKit.Button(canvas, "Title_Panel/UiPanel/Quit", "Quit", title.onQuit);
        TitleMenus(kit, canvas, title);
        TitleDebug(canvas);
        Dialog(kit);
        kit.Done();
    }

    /// <summary>The yes/no dialog scenes find by the name "dialogPrefab".</summary>
    public static GameObject Dialog(SceneKit kit)
    {
        GameObject root = kit.Root("dialogPrefab");
        root.AddComponent<Canvas>();
        root.AddComponent<CanvasGroup>();
        dialogControl dialog = root.AddComponent<dialogControl>();
        const string panel = "dialogPanelBk/dialog_dialogPanel/";
        SceneKit.Label(root, panel + "dialog_dialogText", "");
        SceneKit.Label(root, panel + "dialog_dialogText2", "");
        SceneKit.Button(root, panel + "dialog_yesButton", "Yes", () => dialog.onButtonEvent(true));
        SceneKit.Button(root, panel + "dialog_noButton", "No", () => dialog.onButtonEvent(false));
        SceneKit.Button(root, panel + "dialog_okButton", "OK", () => dialog.onButtonEvent(true));
        return root;
    }
}
