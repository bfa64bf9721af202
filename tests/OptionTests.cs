/*
 * Drives the options screen through the host and checks what it stores in systemdata.dat in the
 * save folder. Each test makes one Host, so its temporary HOME and saves last across several Run
 * calls within the test. A second Run is a new start of the game that reads what the first one
 * left. Saved loads that file through gameDatasData and takes its OptionDataSet pack, so
 * assertions can look past the screen to the stored values.
 */
using System.IO;
using Xunit;

public class OptionTests
{
    const string Options = "TitleCanvas/Title_Panel/UiPanel/Option";
    const string Panel = "Option/BackPanel/";
    const string Yes = "dialogPrefab/dialogPanelBk/dialog_dialogPanel/dialog_yesButton";

    /// <summary>The option data in the save folder's systemdata.dat.</summary>
    static OptionDataSet Saved(Host host)
    {
        var d = new gameDatasData();
        // SaveLoadTests.SaveDir returns host.SaveDir, the first SaveDatas folder found under
        // HOME's .local/share, so indexing it throws if that folder does not exist yet.
        d.loadData(Path.Combine(SaveLoadTests.SaveDir(host), "systemdata.dat"));
        return d.GetPack<OptionDataSet>();
    }

    [Fact]
    public void OptionsChangedOnTheTitleSurviveARestartAndReset()
    {
        // Disposing the Host at the end of the test deletes the temporary HOME, with its copied
        // data and every save made here.
        using var host = new Host();
        // The main panel's quick save confirmation off, the battle panel's click wait on.
        string output = host.Run("wait 6", "click " + Options, "wait 1",
            "click " + Panel + "MainPanel/Confirmation/Toggle1",
            "click " + Panel + "ButtonPanels/Battle", "click " + Panel + "BattlePanel/BattleWait",
            "dump", "click " + Panel + "ButtonPanels/ReturnButton", "wait 1", "quit");
        // This is read from the printed dump while the battle panel was open, not from the stored
        // file.
        Assert.Contains(Panel + "BattlePanel/BattleTime/Text2: 0.50Seconds", output);
        // Run returns only after the process exits, so this reads what closing the screen wrote.
        OptionDataSet saved = Saved(host);
        Assert.False(saved.defaultOption.quickSaveDialog);
        Assert.True(saved.battleOption.clickWait);

        // The next start reads them back: the screen shows them and closing it writes them again.
        host.Run("wait 6", "click " + Options, "wait 1", "click " + Panel + "ButtonPanels/ReturnButton", "wait 1", "quit");
        // Nothing was toggled in this run, so the values can only have come from loading the file
        // and writing it back unchanged.
        saved = Saved(host);
        Assert.False(saved.defaultOption.quickSaveDialog);
        Assert.True(saved.battleOption.clickWait);

        // Reset puts every panel back to its defaults.
        output = host.Run("wait 6", "click " + Options, "wait 1", "click " + Panel + "ResetButton", "wait 0.5", "dump",
            "click " + Yes, "wait 0.5", "click " + Panel + "ButtonPanels/ReturnButton", "wait 1", "quit");
        // The dump sits between ResetButton and Yes, so it catches the reset question while it is
        // open.
        Assert.Contains("dialog_dialogText: Reset settings to default state?", output);
        saved = Saved(host);
        // Both flags are now the opposite of what the first run stored, which tells a working
        // reset apart from an unchanged file.
        Assert.True(saved.defaultOption.quickSaveDialog);
        Assert.False(saved.battleOption.clickWait);
    }

    [Fact]
    public void AVolumeSlidOnTheAudioTabSurvivesARestart()
    {
        using var host = new Host();
        host.Run("wait 6", "click " + Options, "wait 1", "click " + Panel + "ButtonPanels/Audio",
            "slide " + Panel + "AudioPanel/Master 0.25", "click " + Panel + "ButtonPanels/ReturnButton", "wait 1", "quit");
        // 0.25 is exact in binary floating point, so Assert.Equal can compare it with no
        // tolerance.
        Assert.Equal(0.25f, Saved(host).audioOption.MasterVolume);

        // The next start loads it into the slider, so closing the screen writes it again.
        host.Run("wait 6", "click " + Options, "wait 1", "click " + Panel + "ButtonPanels/ReturnButton", "wait 1", "quit");
        Assert.Equal(0.25f, Saved(host).audioOption.MasterVolume);
        // BgmVolume was not slid in either run, so this checks that storing the master volume left
        // the other volumes as they were.
        Assert.Equal(0.7f, Saved(host).audioOption.BgmVolume);
    }

    [Fact]
    public void WithTheQuickSaveConfirmationOffF1SavesWithoutAsking()
    {
        using var host = new Host();
        // The option change and the new game happen in one Run, so the toggle must take effect in
        // the same session, not only after a restart.
        string output = host.Run("wait 6", "click " + Options, "wait 1", "click " + Panel + "MainPanel/Confirmation/Toggle1",
            "click " + Panel + "ButtonPanels/ReturnButton", "wait 1", "click TitleCanvas/Title_Panel/UiPanel/NewGame", "wait 6",
            "key F1", "wait 1", "dump", "quit");
        // F1 is pressed once with no Yes, yet the slot 0 file must appear.
        Assert.DoesNotContain("Would you like to quicksave?", output);
        Assert.True(File.Exists(Path.Combine(SaveLoadTests.SaveDir(host), "userdata0.dat")));
    }

    [Fact]
    public void TheHubsOptionsScreenGoesBackToTheTitle()
    {
        using var host = new Host();
        // Host.ToHub plays the new game and prologue up to the hub; the options screen here is
        // opened from the hub's side menu, not the title.
        var commands = new System.Collections.Generic.List<string>(Host.ToHub);
        commands.AddRange(new[] { "click TopCanvas/SideMenuPanel/ButtonPanel/Systems/Option", "wait 1",
            "click " + Panel + "TitleButton", "wait 0.5", "dump", "click " + Yes, "wait 1", "quit" });
        string output = host.Run(commands.ToArray());
        Assert.Contains("dialog_dialogText: Return to the title screen?", output);
        Assert.Contains("scene: top", output);
        // Searching only from the dialog text on shows that title2scene came after the answer, not
        // just at boot.
        Assert.Contains("scene: title2scene", output.Substring(output.IndexOf("Return to the title screen?")));
    }
}
