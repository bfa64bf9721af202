/*
 * Drives the help pages, the title's quit dialog and the shop's information log through the host.
 * Each test checks state by splitting the output at a line that every dump prints. Such a split
 * gives one piece before the first dump and one more per dump, so the piece count and index pick
 * out each dump. SystemData points at systemdata.dat in the save folder.
 */
using System.IO;
using Xunit;

/// <summary>
/// The other screens: help pages (HelpTorigger, HelpControl) in the extras, the quit dialog of
/// the title (dialogControl), the information log (InformationLogControl) in the shop; the movie
/// and trial splash node scenes are in ExtrasTests.
/// </summary>
public class ScreensTests
{
    const string Quit = "click TitleCanvas/Title_Panel/UiPanel/Quit";
    const string Panel = "dialogPrefab/dialogPanelBk/dialog_dialogPanel/";
    /// <summary>
    /// The help panel lives under the extras screen's main panel, whose path ExtrasTests supplies
    /// along with the Extras script helper.
    /// </summary>
    const string Help = ExtrasTests.Main + "HelpPanel/";

    static string SystemData(Host host)
    {
        return Path.Combine(host.SaveDir, "systemdata.dat");
    }

    [Fact]
    public void HelpPagesTurnAndClose()
    {
        using var host = new Host();
        string output = host.Run(ExtrasTests.Extras("dump", "click " + ExtrasTests.Main + "HelpButton", "wait 0.2", "dump",
            "click " + Help + "PageObject2/Next", "wait 0.2", "click " + Help + "PageObject2/Next", "wait 0.2", "dump",
            "click " + Help + "HideButton", "wait 0.2", "dump"));
        // The return button's text is printed once per dump, so four dumps give five pieces, and
        // dumps[k] runs from the k-th dump's marker to the next.
        string[] dumps = output.Split("ExtraCanvas/Panel/Main/ButtonRet/Text: Title");
        Assert.Equal(5, dumps.Length);
        Assert.DoesNotContain("HelpPanel", dumps[1]);
        Assert.Contains(Help + "PageObject2/Image/Page: 1/2", dumps[2]);
        Assert.Contains(Help + "PageObject2/Image/Page: 2/2", dumps[3]); // the last page stays the last
        Assert.DoesNotContain("HelpPanel", dumps[4]);
    }

    [Fact]
    public void QuitFromTheTitleAsksThenSavesAndEnds()
    {
        using var host = new Host();
        // Yes ends the game, so the second dump never runs.
        string output = host.Run("wait 5", Quit, "wait 0.5", "dump", "click " + Panel + "dialog_yesButton", "wait 1",
            "dump", "quit");
        Assert.Contains(Panel + "dialog_dialogText: Are you sure you want to quit?", output);
        // The run ended at Yes: the title was not dumped a second time.
        Assert.Single(output.Split('\n'), l => l.StartsWith("TitleCanvas/Title_Panel/UiPanel/Quit/Text"));
        // SaveDir takes the first SaveDatas folder found, so this also needs the quit to have left
        // that folder behind.
        Assert.True(File.Exists(SystemData(host)));
    }

    [Fact]
    public void EscapeAnswersNoToTheQuitDialog()
    {
        using var host = new Host();
        // Escape answers the first dialog; the second round uses the No button itself.
        string output = host.Run("wait 5", Quit, "wait 0.5", "key Escape", "wait 0.5", "dump",
            Quit, "wait 0.5", "click " + Panel + "dialog_noButton", "wait 0.5", "dump", "quit");
        // No dump from the first title line on shows dialog text, so both dialogs had closed
        // before their dumps.
        Assert.DoesNotContain("dialog_dialogText", output.Substring(output.IndexOf("TitleCanvas")));
        // Two title dumps, each with the quit button's text once, give three pieces.
        Assert.Equal(3, output.Split("TitleCanvas/Title_Panel/UiPanel/Quit/Text").Length);
    }

    [Fact]
    public void TheInformationLogShowsASaleAndDropsItAfterItsTimeOut()
    {
        using var host = new Host();
        const string Lock = "click avgPlayer/UiControl/CanvasUIHandler/LockPanel";
        // These are the same steps as Host.ToHub, then the shop's sell tab, where Yes makes the
        // sale that is logged.
        string output = host.Run("wait 6", "click TitleCanvas/Title_Panel/UiPanel/NewGame", "wait 6", Lock, "wait 0.2",
            Lock, "wait 1", Lock, "wait 1", "click avgPlayer/UiControl/SelectHandler/selectButton0", "wait 2",
            "key Return", "wait 1", "key Return", "wait 4",
            "click TopCanvas/SideMenuPanel/ButtonPanel/Town/shop_Button", "wait 3",
            "click ShopCanvas/ItemPanelGuild/SellTab", "wait 0.5", "click " + Panel + "dialog_yesButton", "wait 1", "dump",
            "wait 6", "dump", "quit");
        // priceText is printed once per dump: three pieces for two dumps, dumps[1] right after the
        // sale and dumps[2] six seconds later.
        string[] dumps = output.Split("ShopCanvas/shop_Panel/priceText");
        Assert.Equal(3, dumps.Length);
        // \d+ matches whatever sum the sale reported; the sale's line is the first, log0.
        Assert.Matches(@"InformationLog/Lines/log0/Text: \d+ sold\.", dumps[1]);
        // a line leaves 5 s after it came
        Assert.DoesNotContain("InformationLog/Lines/log", dumps[2]);
    }
}
