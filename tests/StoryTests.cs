using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using static Host;

/// <summary>
/// New game through the node graph, the story player (AvgDataControl) on the prologue
/// scenario (data/json/scenario/prologue.json).
/// </summary>
public class StoryTests
{
    const string Window = "avgPlayer/UiControl/WindowHandler/windowImage/";
    const string Lock = "click avgPlayer/UiControl/CanvasUIHandler/LockPanel";
    const string Select = "avgPlayer/UiControl/SelectHandler/selectButton";
    const string Line1 = "Welcome to Guildhaven, traveller.";
    const string Line2 = "The guild sends its adventurers into the old labyrinth under the town.";

    /// <summary>From the boot to the title, New Game, and the first line of the prologue.</summary>
    static string[] NewGame(params string[] then)
    {
        return Script(["wait 6", "click TitleCanvas/Title_Panel/UiPanel/NewGame", "wait 6"], then);
    }

    [Fact]
    public void NewGameWalksTheNodesToTheStoryAndThenTheHub()
    {
        using var host = new Host();
        string output = host.Run(NewGame("dump", Lock, "wait 0.2", Lock, "wait 1", Lock, "wait 1",
            "click " + Select + "0", "wait 2", "key Return", "wait 1", "key Return", "wait 4", "dump"));
        // The hub's node names the save title the hub shows.
        InOrder(output, "scene: title2scene", "scene: RootManagerStart", "scene: avgScene",
            Window + "Text: " + Line1, "scene: RootManagerEnd", "scene: RootManagerStart", "scene: top", "SaveTitle: Guildhaven");
    }

    [Fact]
    public void StoryTypesTextTakesAChoiceAndEndsToTheNextNode()
    {
        using var host = new Host();
        string output = host.Run(NewGame("dump", Lock, "wait 0.3", "dump", Lock, "wait 1", "dump",
            Lock, "wait 1", "dump", "click " + Select + "0", "wait 2", "dump", "key Return", "wait 1", "dump",
            "key Return", "wait 2"));
        InOrder(output, Window + "Name: Aria", Window + "Text: " + Line1,
            // typed out: part of the line a moment after it starts; a click shows the rest
            Window + "Text: The g\n", Window + "Text: " + Line2,
            Window + "Text: Will you join the guild?", Select + "0/Text: Join", Select + "1/Text: Not yet",
            Window + "Text: Then welcome aboard!", Window + "Text: Let us go to town.",
            "scene: RootManagerEnd", "scene: RootManagerStart");
        Assert.DoesNotContain("Take your time", output);
    }

    [Fact]
    public void EachChoiceJumpsToItsLabel()
    {
        using var host = new Host();
        string output = host.Run(NewGame(Lock, "wait 0.2", Lock, "wait 1", Lock, "wait 1",
            "click " + Select + "1", "wait 2", "dump", "key Return", "wait 1", "dump"));
        InOrder(output, Window + "Text: Take your time. The guild hall is always open.", Window + "Text: Let us go to town.");
        Assert.DoesNotContain("Then welcome aboard!", output);
    }

    [Fact]
    public void ASecondClickWhileTheChoiceHidesIsIgnored()
    {
        using var host = new Host();
        string output = host.Run(NewGame(Lock, "wait 0.2", Lock, "wait 1", Lock, "wait 1",
            "click " + Select + "1", "wait 0.2", "click " + Select + "0", "wait 2", "dump"));
        Assert.Contains(Window + "Text: Take your time. The guild hall is always open.", output);
        Assert.DoesNotContain("Then welcome aboard!", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void WindowHidesAndTheBacklogKeepsLinesWithTheirVoice()
    {
        using var host = new Host();
        string output = host.Run(NewGame("key LeftShift", "wait 0.2", "dump", "key LeftShift", "wait 0.2", "dump",
            Lock, "wait 0.2", Lock, "wait 1",
            "click avgPlayer/UiControl/CanvasUIHandler/SystemButton/LogButton", "wait 0.2", "dump",
            "click logPanel(Clone)/Button", "wait 0.2",
            "click avgPlayer/UiControl/CanvasLogControl/logObject/logButton", "wait 0.2", "dump"));
        string[] dumps = output.Split("scene: avgScene\n")[1].Split(Window + "Name: Aria\n");
        // Hidden: nothing of the window until shown again.
        Assert.DoesNotContain(Line1, dumps[0]);
        Assert.Contains(Window + "Text: " + Line1, dumps[1]);
        const string log = "avgPlayer/UiControl/CanvasLogControl/logObject/";
        InOrder(output, log + "logPanel/Panel/logPanel(Clone)/Text: " + Line2, log + "logPanel/Panel/logPanel(Clone)/Text: " + Line1,
            log + "logPanel/Panel/logPanel(Clone)/Button/Text: Voice", log + "logButton/Text: Close");
        // Only the voiced line has the replay button; closing the log returns to the line.
        Assert.Single(output.Split('\n').Where(l => l.EndsWith("Button/Text: Voice")));
        Assert.Contains(Window + "Text: " + Line2, output.Split(log + "logButton/Text: Close")[1]);
    }

    [Fact]
    public void SkipStopsAtUnreadTextAndAtChoices()
    {
        using var host = new Host();
        const string skip = "click avgPlayer/UiControl/CanvasUIHandler/ControlButton/SkipToggle";
        // First play: nothing is read yet, so skip stops at the next line.
        string first = host.Run(NewGame(skip, "wait 6", "dump", Lock, "wait 1", "click " + Select + "0", "wait 2",
            "key Return", "wait 1", "key Return", "wait 3"));
        Assert.Contains(Window + "Text: " + Line2, first);
        Assert.DoesNotContain(Select + "0/Text: Join", first);
        Assert.Contains("scene: RootManagerEnd", first);
        // Second play: the read lines fly by and skip stops at the choice.
        string second = host.Run(NewGame(skip, "wait 1", "dump"));
        Assert.Contains(Select + "0/Text: Join", second);
    }

    [Fact]
    public void SceneSkipPassesTaggedCutsButNotTheChoice()
    {
        using var host = new Host();
        // Options on the title: scene skip "always" for story scenes (tag S_).
        string output = host.Run("wait 6", "click TitleCanvas/Title_Panel/UiPanel/Option", "wait 1",
            "click Option/BackPanel/MainPanel/SceneSkip/Skip", "click Option/BackPanel/ButtonPanels/ReturnButton", "wait 1",
            "click TitleCanvas/Title_Panel/UiPanel/NewGame", "wait 6", "dump", "click " + Select + "0", "wait 3", "quit");
        InOrder(output, "scene: avgScene", Select + "0/Text: Join", "scene: RootManagerEnd");
        Assert.DoesNotContain(Line1, output);
        Assert.DoesNotContain(Line2, output);
    }

    [Fact]
    public void AutoModeAdvancesWithoutClicksWhenTheVoiceOrTheAutoTimeEnds()
    {
        using var host = new Host();
        string output = host.Run(NewGame("click avgPlayer/UiControl/CanvasUIHandler/ControlButton/AutoToggle",
            "wait 5", "dump", "wait 4", "dump", "click " + Select + "0", "wait 1.4", "dump", "wait 1", "dump", "wait 1", "dump", "wait 2"));
        string[] dumps = output.Split(Window + "Name: Aria\n").Skip(1).ToArray();
        // The line is typed out, shown for the auto time (2 s), and play moves on to the choice.
        Assert.Contains(Window + "Text: " + Line2, dumps[0]);
        Assert.Contains(Select + "0/Text: Join", dumps[1]);
        // A voiced line moves on when its voice (1 s) ends, a line with none after the auto time.
        Assert.Contains(Window + "Text: Then welcome aboard!", dumps[2]);
        Assert.Contains(Window + "Text: Let us go to town.", dumps[3]);
        Assert.Contains(Window + "Text: Let us go to town.\n", dumps[4]);
        Assert.Contains("scene: RootManagerEnd", dumps[4]);
    }
}
