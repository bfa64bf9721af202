/*
 * Plays the story, the hub and the save screens through the host, and checks both the printed
 * screens and which userdataN.dat files land in the save folder. Most tests reach the second
 * prologue cut with ToCut2, and Then appends their steps and a final quit through Host.Script. A
 * second Run in the same test is a new process over the same HOME, so a file written by the first
 * is what Continue loads. Slot files are named by save number, and slot 0 is the quick save.
 */
using System.IO;
using Xunit;

public class SaveLoadTests
{
    public const string Title = "TitleCanvas/Title_Panel/UiPanel/";
    const string StoryButtons = "avgPlayer/UiControl/CanvasUIHandler/SystemButton/";
    /// <summary>
    /// A click on the lock panel advances the story one step, the same command Host uses.
    /// </summary>
    public const string Next = "click avgPlayer/UiControl/CanvasUIHandler/LockPanel";
    const string Slots = "SaveLoad/saveload_backPanel/saveload_defPanel/";
    const string Pages = "SaveLoad/saveload_backPanel/ButtonPanel/Tab/";
    const string Yes = "click dialogPrefab/dialogPanelBk/dialog_dialogPanel/dialog_yesButton";
    /// <summary>
    /// The three prologue cut texts in order; a resumed run is judged by which of them appear after
    /// the reload.
    /// </summary>
    const string Cut1 = "windowImage/Text: Welcome to Guildhaven, traveller.";
    const string Cut2 = "windowImage/Text: The guild sends its adventurers into the old labyrinth under the town.";
    const string Cut3 = "windowImage/Text: Will you join the guild?";

    /// <summary>
    /// The game's save folder under the test's HOME (LocalApplicationData). .NET names that folder
    /// only when it exists, so a fresh HOME needs it made first.
    /// </summary>
    public static string SaveDir(Host host)
    {
        return host.SaveDir;
    }

    /// <summary>Boot, new game, and the story's second cut, fully typed.</summary>
    static readonly string[] ToCut2 = { "wait 6", "click " + Title + "NewGame", "wait 6", Next, "wait 6" };

    /// <summary>
    /// Every story test starts from the second cut, and the script always ends in quit.
    /// </summary>
    static string[] Then(params string[] more)
    {
        return Host.Script(ToCut2, more);
    }

    [Fact]
    public void SaveInTheStoryThenContinueFromTheTitleResumesAtTheSavedCut()
    {
        using var host = new Host();
        // The first dump catches the save question and the second the slot redrawn with the save's
        // summary; after saveload_ButtonR, Next advances the story, which is why Cut3 must appear.
        string output = host.Run(Then("click " + StoryButtons + "SaveButton", "wait 1", "click " + Slots + "save1", "wait 0.5", "dump",
            Yes, "wait 1", "dump", "click SaveLoad/saveload_backPanel/ButtonPanel/saveload_ButtonR", "wait 1", Next, "wait 6", "dump"));
        Assert.Contains("dialog_dialogText: Save in this slot?", output);
        // The slot shows the save's summary (userSavedataAttach): the node's save name and the values.
        Assert.Contains(Slots + "save1/TextIndex: No. 1", output);
        Assert.Contains(Slots + "save1/Text: Prologue", output);
        Assert.Contains(Slots + "save1/Text1: Difficulty: ", output);
        // Slot save1 on the first page is save number 1, written as userdata1.dat.
        Assert.True(File.Exists(Path.Combine(SaveDir(host), "userdata1.dat")));
        Assert.Contains(Cut3, output);

        // A new process over the same HOME: Continue opens the load screen, which is dumped before
        // save1 is loaded.
        output = host.Run("wait 6", "click " + Title + "Continue", "wait 1", "dump", "click " + Slots + "save1", "wait 0.5", Yes, "wait 6", "dump", "quit");
        Assert.Contains(Slots + "save1/Text: Prologue", output);
        // The load screen hides the empty slots.
        Assert.DoesNotContain(Slots + "save2/", output);
        // The output after the last RootManagerStart holds only what followed the load. Cut2
        // present and Cut1 absent show that the story resumed at the saved cut and did not start
        // over.
        string resumed = output.Substring(output.LastIndexOf("scene: RootManagerStart"));
        Assert.Contains("scene: avgScene", resumed);
        Assert.Contains(Cut2, resumed);
        Assert.DoesNotContain(Cut1, resumed);
    }

    [Fact]
    public void SaveInTheHubByF3ThenContinueFromTheTitleResumesAtTheHubNode()
    {
        using var host = new Host();
        // F3 opens the save screen straight from the hub, with no story button.
        var commands = new System.Collections.Generic.List<string>(Host.ToHub);
        commands.AddRange(new[] { "key F3", "wait 1", "click " + Slots + "save2", "wait 0.5", Yes, "wait 1", "dump", "quit" });
        string output = host.Run(commands.ToArray());
        Assert.Contains("scene: top", output);
        // The hub node's save name, Guildhaven, is what this slot shows in place of Prologue.
        Assert.Contains(Slots + "save2/Text: Guildhaven", output);
        Assert.True(File.Exists(Path.Combine(SaveDir(host), "userdata2.dat")));

        output = host.Run("wait 6", "click " + Title + "Continue", "wait 1", "click " + Slots + "save2", "wait 0.5", Yes, "wait 4", "dump", "quit");
        string resumed = output.Substring(output.IndexOf("scene: title2scene"));
        // The newline requires top to follow RootManagerStart directly, and with no avgScene after
        // the load, the hub resumes without replaying any story.
        Assert.Contains("scene: RootManagerStart\nscene: top", resumed);
        Assert.DoesNotContain("scene: avgScene", resumed);
        Assert.Contains("TopCanvas/SideMenuPanel/Datas/SaveTitle: Guildhaven", resumed);
    }

    [Fact]
    public void QuickSaveAndQuickLoadByF1AndF2()
    {
        using var host = new Host();
        // On the first cut F1 quick-saves; on the second F2 loads it back (the keys work while a cut waits for a click).
        string output = host.Run("wait 6", "click " + Title + "NewGame", "wait 6", "key F1", "wait 1", "dump", Yes, "wait 1",
            Next, "wait 6", "key F2", "wait 1", "dump", Yes, "wait 6", "dump", "quit");
        Assert.Contains("dialog_dialogText: Would you like to quicksave?", output);
        // The quick save always goes to slot 0, userdata0.dat.
        Assert.True(File.Exists(Path.Combine(SaveDir(host), "userdata0.dat")));
        Assert.Contains(Cut2, output);
        Assert.Contains("dialog_dialogText: Would you like to quickload?", output);
        // F1 was pressed on the first cut and F2 on the second, so Cut1 present and Cut2 absent
        // after the reload show it returned to where F1 was pressed.
        string resumed = output.Substring(output.LastIndexOf("scene: RootManagerStart"));
        Assert.Contains("scene: avgScene", resumed);
        Assert.Contains(Cut1, resumed);
        Assert.DoesNotContain(Cut2, resumed);
    }

    [Fact]
    public void ASaveInAUserSlotBecomesTheNewestSave()
    {
        using var host = new Host();
        // The save happens before Then's quit, and the file is read only after the host has
        // exited.
        host.Run(Then("click " + StoryButtons + "SaveButton", "wait 1", "click " + Slots + "save1", "wait 0.5", Yes, "wait 1"));
        // systemdata.dat's newUserNo is what the save screen marks NEW.
        var d = new gameDatasData();
        // systemDataSet is another pack in the same systemdata.dat that OptionTests reads options
        // from.
        d.loadData(Path.Combine(SaveDir(host), "systemdata.dat"));
        // The value 1 matches slot save1 on the first page.
        Assert.Equal(1, d.GetPack<systemDataSet>().newUserNo);
    }

    [Fact]
    public void TurningThePageWhileTheSaveDialogIsOpenSavesInTheChosenSlot()
    {
        using var host = new Host();
        // wheel -1 turns the page while the Yes dialog is up; the save must still go to the slot
        // chosen before, number 1, and not to number 11 on the next page.
        host.Run(Then("click " + StoryButtons + "SaveButton", "wait 1", "click " + Slots + "save1", "wait 0.5", "wheel -1", "wait 0.5", Yes, "wait 1"));
        Assert.True(File.Exists(Path.Combine(SaveDir(host), "userdata1.dat")));
        Assert.False(File.Exists(Path.Combine(SaveDir(host), "userdata11.dat")));
    }

    [Fact]
    public void AnOccupiedSlotAsksToOverwriteAndDeleteEmptiesIt()
    {
        using var host = new Host();
        // The second click on save1 finds it occupied and asks to overwrite; No keeps the save,
        // then DeleteButton asks again and Yes removes the file.
        string output = host.Run(Then("click " + StoryButtons + "SaveButton", "wait 1", "click " + Slots + "save1", "wait 0.5", Yes, "wait 1",
            "click " + Slots + "save1", "wait 0.5", "dump", "click dialogPrefab/dialogPanelBk/dialog_dialogPanel/dialog_noButton", "wait 0.5",
            "click " + Slots + "save1/DeleteButton", "wait 0.5", "dump", Yes, "wait 1", "dump"));
        string file = Path.Combine(SaveDir(host), "userdata1.dat");
        Assert.Contains("dialog_dialogText: Overwrite this save file?", output);
        Assert.Contains("dialog_dialogText: Delete save data?", output);
        Assert.False(File.Exists(file));
        // The last dump: the slot drawn empty again.
        Assert.Contains(Slots + "save1/Text: No save data found.", output.Substring(output.LastIndexOf(Slots + "save0")));
    }

    [Fact]
    public void PagesNumberTheSlotsAndTheAutosavePageCannotBeSavedTo()
    {
        using var host = new Host();
        // On tab PageK, slot saveJ is save number 10K+J, so Page1/save1 is No. 11, written as
        // userdata11.dat, and Page10/save2 is No. 102.
        string output = host.Run(Then("click " + StoryButtons + "SaveButton", "wait 1", "click " + Slots + "save0", "wait 0.5", "dump",
            "click " + Pages + "Page1", "wait 0.5", "click " + Slots + "save1", "wait 0.5", Yes, "wait 1", "dump",
            "click " + Pages + "Page10", "wait 0.5", "click " + Slots + "save2", "wait 0.5", "dump"));
        // Page 2's first slot is save number 11.
        Assert.Contains(Slots + "save1/TextIndex: No. 11", output);
        Assert.True(File.Exists(Path.Combine(SaveDir(host), "userdata11.dat")));
        // Page 10 holds the autosaves 101-110 and slot 0 the quick save: saving there asks nothing and writes nothing.
        Assert.Contains(Slots + "save2/TextIndex: No. 102", output.Substring(output.LastIndexOf(Slots + "save0")));
        // No dump ran while a dialog was open, even for the real save on Page1, which was dumped
        // only after Yes; so any dialog text here would have come from save0 or the autosave page.
        Assert.DoesNotContain("dialog_dialogText", output);
        Assert.False(File.Exists(Path.Combine(SaveDir(host), "userdata102.dat")));
        // An absent userdata0.dat shows that clicking save0 did not quick-save either.
        Assert.False(File.Exists(Path.Combine(SaveDir(host), "userdata0.dat")));
    }
}
