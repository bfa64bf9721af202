// The extras and the other screens: the extras menu "ExtraScene" (ExtraControl with its CG, scene
// replay and music pages), the CG viewer "ImageViewer", and the node scenes "movie"
// (moviePlayControl) and "trial" (trial_capBtl). Help pages (HelpTorigger/HelpControl) are built by
// HelpPanel, which other scenes may use too.
using System.Collections.Generic;
using CoreSystem;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The opening movie's node in the node graph (data/Resources/NodeEditData.json): movie 1610,
    /// trial splash 1611, then node 1601, this menu again. Replays (node 1600) also end at 1601.
    /// </summary>
    public const int MovieNode = 1610;

    /// <summary>Story nodes replayed from the scene page: entry name (scene-log tag) and node id.</summary>
    public static readonly string[][] ReplayScenes = { new[] { "S_prologue", "1600", "Prologue" } };

    /// <summary>CG entries: image-log name prefix and the number of images in the set.</summary>
    public static readonly string[][] CgSets = { new[] { "ev01", "2" }, new[] { "ev02", "1" }, new[] { "ev03", "1" } };

    /// <summary>The music page's tracks: file under bgm/ (without .wav) and title; the title plays the first, the prologue the second.</summary>
    public static readonly string[][] BgmTracks = { new[] { "bgm01", "Main Theme" }, new[] { "bgm02", "Town" } };

    static partial void RegisterExtras()
    {
        EngineHost.RegisterScene("ExtraScene", ExtraScene);
        EngineHost.RegisterScene("ImageViewer", ImageViewer);
        EngineHost.RegisterScene("movie", Movie);
        EngineHost.RegisterScene("trial", Trial);
    }

    static void ExtraScene()
    {
        var kit = new SceneKit();
        Common(kit);
        GameObject canvas = kit.Root("ExtraCanvas");
        ExtraControl extra = canvas.AddComponent<ExtraControl>();
        canvas.AddComponent<SceneEasyControl>();
        SceneKit.Add<Image>(canvas, "frontImage");
        GameObject main = SceneKit.Child(canvas, "Panel/Main");
        SceneKit.Button(main, "ButtonRet", "Title", extra.OnReturnTitle);

        var modes = new GameObject[3];
        modes[0] = CgPage(SceneKit.Child(main, "Cg"), extra);
        modes[1] = ScenePage(SceneKit.Child(main, "Scene"), extra);
        modes[2] = BgmPage(SceneKit.Child(main, "Bgm"));
        SceneKit.Set(extra, "m_Mode", modes);

        // The mode tabs: ExtraControl.Init switches on the tab named "Toggle" + mode.
        string[] labels = { "CG", "Scenes", "Music" };
        ToggleGroup tabs = SceneKit.Add<ToggleGroup>(main, "Pages");
        for (int i = 0; i < modes.Length; i++)
        {
            GameObject page = modes[i];
            page.SetActive(false);
            IExtraHandler handler = page.GetComponent<IExtraHandler>();
            Tab(tabs, "Toggle" + i, labels[i], on =>
            {
                page.SetActive(on);
                if (on)
                {
                    handler.InitEvent();
                }
            });
        }

        HelpPanel(kit, main, "HelpButton", new[] { "extra01", "extra02" });
        kit.Done();
    }

    /// <summary>A toggle of a group with a label and its value-changed wiring.</summary>
    static Toggle Tab(ToggleGroup group, string name, string label, UnityEngine.Events.UnityAction<bool> changed)
    {
        GameObject go = SceneKit.Child(group.gameObject, name);
        go.AddComponent<Image>();
        Toggle t = go.AddComponent<Toggle>();
        t.group = group;
        t.onValueChanged.AddListener(changed);
        SceneKit.Label(go, "Label", label);
        return t;
    }

    /// <summary>A number display (valueSetControl) on a text.</summary>
    static valueSetControl Number(GameObject parent, string path, string format)
    {
        Text text = SceneKit.Label(parent, path, "");
        valueSetControl value = text.gameObject.AddComponent<valueSetControl>();
        value.TextTarget = text;
        value.fix = format;
        return value;
    }

    /// <summary>The CG page: one button per image set; a click opens its images in the viewer.</summary>
    static GameObject CgPage(GameObject page, ExtraControl extra)
    {
        ExtraCgControl cg = page.AddComponent<ExtraCgControl>();
        cg.sceneMode = 0;
        Number(page, "ParText", "{0}%");
        ToggleGroup pagesButton = SceneKit.Add<ToggleGroup>(page, "Pages");
        var pages = new List<GameObject>();
        for (int p = 0; p < 2; p++)
        {
            GameObject pg = SceneKit.Child(page, "Page" + (p + 1));
            pages.Add(pg);
            int n = p;
            Tab(pagesButton, "Toggle" + (p + 1), (p + 1).ToString(), on =>
            {
                if (on)
                {
                    extra.SetPages(n);
                    cg.Init();
                }
            });
        }
        for (int i = 0; i < CgSets.Length; i++)
        {
            // Two sets on the first page, the rest on the second.
            GameObject b = SceneKit.Button(pages[i < 2 ? 0 : 1], CgSets[i][0], null, null).gameObject;
            valueSetControl count = b.AddComponent<valueSetControl>();
            count.TextTarget = SceneKit.Label(b, "Count", "");
            count.fix = "{0}/{1}";
            count.max1 = int.Parse(CgSets[i][1]);
            coreButtonExpander ex = b.AddComponent<coreButtonExpander>();
            ex.enableClick = true;
            ex.AddClick(extra.OnViewScene);
        }
        SceneKit.Set(cg, "m_Pages", pages.ToArray());
        return page;
    }

    /// <summary>The scene page: one button per replayable node; the opening movie is always open.</summary>
    static GameObject ScenePage(GameObject page, ExtraControl extra)
    {
        ExtraSceneControl sc = page.AddComponent<ExtraSceneControl>();
        sc.sceneMode = 1;
        Number(page, "ParText", "{0}%");
        SceneKit.Label(page, "TitleText", "");
        ToggleGroup pagesButton = SceneKit.Add<ToggleGroup>(page, "Pages");
        GameObject pg = SceneKit.Child(page, "Page1");
        Tab(pagesButton, "Toggle1", "1", on =>
        {
            if (on)
            {
                extra.SetPages(0);
                sc.Init();
            }
        });
        SceneKit.Button(pg, "enable", "Opening", () => extra.GoNodes(MovieNode));
        foreach (string[] s in ReplayScenes)
        {
            int node = int.Parse(s[1]);
            SceneKit.Button(pg, s[0], s[2], () => extra.GoNodes(node));
        }
        SceneKit.Set(sc, "m_Pages", new[] { pg });
        return page;
    }

    /// <summary>The music page: track list, play/pause/stop, previous/next and the play position.</summary>
    static GameObject BgmPage(GameObject page)
    {
        ExtraBgmControl bgm = page.AddComponent<ExtraBgmControl>();
        bgm.sceneMode = 2;
        bgm.trakData = new List<ExtraBgmControl.TrackDatas>();
        SceneKit.Label(page, "TrackText", "");
        SceneKit.Add<RawImage>(page, "Images/Image");

        // The play position under the slider, in percent (display only).
        Slider slider = SceneKit.Add<Slider>(page, "TrackSlider");
        valueSetControl position = Number(slider.gameObject, "Position", "{0}%");
        slider.onValueChanged.AddListener(v => position.Set(v * 100));

        ToggleGroup tracks = SceneKit.Add<ToggleGroup>(page, "Track");
        for (int i = 0; i < BgmTracks.Length; i++)
        {
            bgm.trakData.Add(new ExtraBgmControl.TrackDatas(BgmTracks[i][0], BgmTracks[i][1]));
            int n = i;
            Tab(tracks, "Toggle" + (i + 1), BgmTracks[i][1], on =>
            {
                if (on)
                {
                    bgm.SelectTrack(n);
                }
            });
        }
        ToggleGroup play = SceneKit.Add<ToggleGroup>(page, "Pages");
        Tab(play, "TogglePlay", "Play", on => { if (on) { bgm.BgmPlay(); } });
        Tab(play, "TogglePause", "Pause", on => { if (on) { bgm.BgmPause(); } });
        Tab(play, "ToggleStop", "Stop", on => { if (on) { bgm.BgmStop(); } });
        SceneKit.Button(page, "Prev", "<", () => bgm.BgmTrack(false));
        SceneKit.Button(page, "Next", ">", () => bgm.BgmTrack(true));
        return page;
    }

    /// <summary>
    /// A help button (HelpTorigger) and its pages (HelpControl, hidden until shown), under parent.
    /// </summary>
    public static HelpControl HelpPanel(SceneKit kit, GameObject parent, string button, string[] images)
    {
        GameObject panel = SceneKit.Child(parent, "HelpPanel");
        SceneKit.Add<RawImage>(panel, "RawImage");
        HelpControl help = panel.AddComponent<HelpControl>();
        PageObject2Handler pages = SceneKit.Add<PageObject2Handler>(panel, "PageObject2");
        valueSetControl label = Number(pages.gameObject, "Image/Page", "{0}/{1}");
        label.plusOne = true;
        pages.m_OnClick.AddListener((p, m) => help.DataDraw());
        SceneKit.Button(pages.gameObject, "Prev", "<", () => pages.pageMove(-1));
        SceneKit.Button(pages.gameObject, "Next", ">", () => pages.pageMove(1));
        SceneKit.Button(panel, "HideButton", "Close", help.Hide);
        HelpTorigger trigger = SceneKit.Child(parent, button).AddComponent<HelpTorigger>();
        SceneKit.Set(trigger, "m_HelpControl", help);
        trigger.imageList = images;
        SceneKit.Button(parent, button, "Help", trigger.onShowHelp);
        return help;
    }

    /// <summary>The CG viewer: the images of one set in turn; a click goes on.</summary>
    static void ImageViewer()
    {
        var kit = new SceneKit();
        Common(kit);
        GameObject canvas = kit.Root("ImageViewerCanvas");
        canvas.AddComponent<Image>();
        canvas.AddComponent<ImageViewerControl>();
        SceneKit.Add<Image>(canvas, "Image");
        kit.Done();
    }

    /// <summary>The movie node scene: plays the movie, a click ends it.</summary>
    static void Movie()
    {
        var kit = new SceneKit();
        Common(kit);
        GameObject canvas = kit.Root("MovieCanvas");
        canvas.AddComponent<Image>();
        moviePlayControl movie = canvas.AddComponent<moviePlayControl>();
        movie.movie = new MovieTexture { duration = 3f };
        movie.duration = 3f;
        SceneKit.Add<RawImage>(canvas, "RawImage");
        SceneKit.Label(canvas, "Caption", "Opening");
        kit.Done();
    }

    /// <summary>The trial splash node scene: fades in, holds and leaves; a click skips it.</summary>
    static void Trial()
    {
        var kit = new SceneKit();
        Common(kit);
        GameObject canvas = kit.Root("TrialCanvas");
        trial_capBtl trial = canvas.AddComponent<trial_capBtl>();
        trial.TrialImage = SceneKit.Add<Image>(canvas, "TrialImage");
        SceneKit.Label(canvas, "TrialImage/Text", "Trial Version");
        SceneKit.Add<Image>(canvas, "Panel");
        kit.Done();
    }
}
