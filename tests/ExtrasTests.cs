using System.Collections.Generic;
using Xunit;
using static Host;

/// <summary>
/// The extras from the title: the CG gallery and its viewer, the music player and the scene
/// replay (ExtraControl, ExtraCgControl, ImageViewerControl, ExtraBgmControl, ExtraSceneControl).
/// </summary>
public class ExtrasTests
{
    public const string Main = "ExtraCanvas/Panel/Main/";
    const string Bgm = Main + "Bgm/";
    const string Lock = "click avgPlayer/UiControl/CanvasUIHandler/LockPanel";

    /// <summary>From the boot to the title, then the Extra button.</summary>
    public static string[] Extras(params string[] then)
    {
        return Script(["wait 5", "click TitleCanvas/Title_Panel/UiPanel/Extra", "wait 2"], then);
    }

    [Fact]
    public void MusicPlayerPlaysPausesAndStopsTheOpenTrackThenBackToTheTitle()
    {
        using var host = new Host();
        string output = host.Run(Extras("click " + Main + "Pages/Toggle2", "wait 0.5",
            "click " + Bgm + "Pages/TogglePlay", "wait 1.5", "dump",
            "click " + Bgm + "Pages/TogglePause", "wait 1", "dump",
            "click " + Bgm + "Pages/TogglePlay", "wait 1", "dump",
            "click " + Bgm + "Pages/ToggleStop", "wait 0.5", "dump", "click " + Main + "ButtonRet", "wait 2"));
        // bgm01.wav lasts 4 s: 1.5 s in, still there after a pause, 2.5 s in after resuming, 0 when stopped
        InOrder(output, "scene: ExtraScene", Bgm + "TrackText: Main Theme", Bgm + "TrackSlider/Position: 37%",
            Bgm + "TrackSlider/Position: 37%", Bgm + "TrackSlider/Position: 6", Bgm + "TrackSlider/Position: 0%",
            "scene: title2scene");
    }

    [Fact]
    public void LockedTracksAndEntriesDoNotOpenOnAFreshStart()
    {
        using var host = new Host();
        string output = host.Run(Extras("dump",
            "click " + Main + "Cg/Page1/ev01", "wait 1",
            "click " + Main + "Pages/Toggle1", "wait 0.5", "dump",
            "click " + Main + "Scene/Page1/S_prologue", "wait 1",
            "click " + Main + "Pages/Toggle2", "wait 0.5",
            "click " + Bgm + "Track/Toggle2", "wait 0.2", "dump"));
        Assert.Contains(Main + "Cg/ParText: 0%", output);
        Assert.Contains(Main + "Scene/ParText: 50%", output); // "enable" (the opening) is always open
        Assert.DoesNotContain("scene: ImageViewer", output);
        Assert.DoesNotContain("scene: avgScene", output);
        // the second track is not picked: the player still shows the first
        Assert.StartsWith(Bgm + "TrackText: Main Theme", output.Substring(output.LastIndexOf(Bgm + "TrackText: ")));
    }

    [Fact]
    public void ASeenStoryOpensItsCgInTheViewerAndReplaysInRecollection()
    {
        using var host = new Host();
        // A new game plays the prologue: on joining, the event picture advEvents/ev01a and bgm/bgm02;
        // its scene tag S_prologue.
        host.Run(Hub());
        string output = host.Run(Extras("dump",
            "click " + Main + "Cg/Page1/ev01", "wait 1", "dump",
            "click ImageViewerCanvas", "wait 1.5",
            "click " + Main + "Pages/Toggle1", "wait 0.5", "dump",
            "click " + Main + "Scene/Page1/S_prologue", "wait 6", "dump",
            Lock, "wait 0.2", Lock, "wait 1", Lock, "wait 1", "click avgPlayer/UiControl/SelectHandler/selectButton0",
            "wait 2", "key Return", "wait 1", "key Return", "wait 4",
            "click " + Main + "Pages/Toggle2", "wait 0.5", "click " + Bgm + "Track/Toggle2",
            "click " + Bgm + "Pages/TogglePlay", "wait 1", "dump"));
        InOrder(output, "scene: ExtraScene", Main + "Cg/ParText: 25%", Main + "Cg/Page1/ev01/Count: 1/2",
            "scene: ImageViewer", "scene: ExtraScene", Main + "Scene/ParText: 100%",
            "scene: RootManagerStart", "scene: avgScene", "Welcome to Guildhaven, traveller.",
            "scene: RootManagerEnd", "scene: RootManagerStart", "scene: ExtraScene",
            Bgm + "TrackText: Town", Bgm + "TrackSlider/Position: 25%");
        Assert.DoesNotContain("scene: top", output);
    }

    [Fact]
    public void TheOpeningMovieAndTheTrialSplashLeadBackToTheExtras()
    {
        using var host = new Host();
        string output = host.Run(Extras("click " + Main + "Pages/Toggle1", "wait 0.5",
            "click " + Main + "Scene/Page1/enable", "wait 2", "dump", "click MovieCanvas", "wait 2", "dump",
            "click TrialCanvas", "wait 3", "dump"));
        InOrder(output, "scene: movie", "MovieCanvas/Caption: Opening", "scene: RootManagerEnd", "scene: trial",
            "TrialCanvas/TrialImage/Text: Trial Version", "scene: RootManagerEnd", "scene: ExtraScene",
            Main + "Scene/Page1/enable/Text: Opening");
    }
}
