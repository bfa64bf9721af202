using System.IO;
using System.Linq;
using Xunit;
using static Host;

/// <summary>
/// The UI mod: ui-mod.ini beside the data folder (UIMod.Settings, IniFile).
/// </summary>
public class UIModTests
{
    const string Main = ExtrasTests.Main;
    const string Bag = "statusCanvas/inventoryPanelPrefab/ItemPanel/";

    /// <summary>The hub's quest screen: the quest is accepted, which leads into its dungeon.</summary>
    static string[] Dungeon(params string[] then)
    {
        var s = new System.Collections.Generic.List<string>(ToDungeon);
        s.AddRange(then);
        return Hub(s.ToArray());
    }

    static string[] Keys(string key, int n)
    {
        var s = new System.Collections.Generic.List<string>();
        for (int i = 0; i < n; i++)
        {
            s.AddRange(new[] { "key " + key, "wait 0.1" });
        }
        return s.ToArray();
    }

    /// <summary>The bag slot holding the x3 stack (wheat) in each dump, in order.</summary>
    static string[] StackSlots(string output)
    {
        var slots = new System.Collections.Generic.List<string>();
        foreach (string line in output.Split('\n'))
        {
            if (line.StartsWith(Bag + "itemPanel/inv") && line.EndsWith("/Panel/TextCount: x3"))
            {
                slots.Add(line.Substring((Bag + "itemPanel/").Length, 4));
            }
        }
        return slots.ToArray();
    }

    [Fact]
    public void IniIsWrittenWhenAbsentAndReadBackOnTheNextStart()
    {
        using var host = new Host();
        string ini = Path.Combine(host.Home, "ui-mod.ini");
        host.Run("wait 5", "quit");
        string[] written = File.ReadAllLines(ini);
        Assert.Equal(17, written.Length);
        Assert.Contains("UIAnimationSpeed = 0.1", written);
        Assert.Contains("MiniMapTransparency = 0.75", written);
        Assert.Contains("KeySave = F3", written);
        Assert.Contains("KeyIncreaseSpeed = KeypadPlus", written);

        // Slow animations: a scene's fade out takes 0.5 s x 2 before the jump (0.05 s by default);
        // the loading screens 2 s instead of 0.1 s.
        string[] edited = { "# slow animations", "[ui]", "UIAnimationSpeed = 2" };
        File.WriteAllLines(ini, edited);
        string output = host.Run("wait 9", "click TitleCanvas/Title_Panel/UiPanel/Extra", "wait 3",
            "click " + Main + "Pages/Toggle1", "wait 0.5", "click " + Main + "Scene/Page1/enable", "wait 0.5", "dump",
            "wait 1", "quit");
        InOrder(output, "scene: ExtraScene", Main + "Scene/Page1/enable/Text: Opening", "scene: RootManagerStart");
        // A file that exists is read, never rewritten.
        Assert.Equal(edited, File.ReadAllLines(ini));
    }

    [Fact]
    public void TutorialFixPatchesTheTutorialScenarioAsItLoads()
    {
        // GoD2_tutorial has the 221 cuts and the marker entries the fix rewrites; a missing one
        // would stop the load before the first line.
        using var host = new Host();
        string output = host.Run("wait 5", "click TitleCanvas/Title_Panel/UiPanel/Tutorial", "wait 4", "dump",
            "click avgPlayer/UiControl/CanvasUIHandler/LockPanel", "wait 0.2",
            "click avgPlayer/UiControl/CanvasUIHandler/LockPanel", "wait 1", "dump", "quit");
        InOrder(output, "scene: RootManagerStart", "scene: avgScene",
            "windowImage/Text: Welcome to the tutorial.", "windowImage/Text: Tutorial 2 of 221.");
    }

    [Fact]
    public void TheHubsSaveKeyIsTheOneTheIniNames()
    {
        using var host = new Host();
        File.WriteAllLines(Path.Combine(host.Home, "ui-mod.ini"), new[] { "KeySave = G" });
        string output = host.Run(Hub("key F3", "wait 1", "dump", "key G", "wait 1", "dump"));
        string[] dumps = output.Split("TopCanvas/SideMenuPanel/Datas/SaveTitle");
        Assert.Equal(3, dumps.Length);
        Assert.DoesNotContain("saveload_defPanel/save1/TextIndex: No. 1", dumps[1]);
        Assert.Contains("saveload_defPanel/save1/TextIndex: No. 1", dumps[2]);
    }

    [Fact]
    public void MarkedItemsAreDeletedTogetherAndASecondClickUnmarks()
    {
        using var host = new Host();
        string output = host.Run(Hub("click statusCanvas/memberPanelPrefab/front1", "wait 1.5", "dump",
            "click " + Bag + "itemPanel/inv0", "click " + Bag + "itemPanel/inv1", "click " + Bag + "itemPanel/inv2",
            "click " + Bag + "itemPanel/inv1", "wait 0.2", "click " + Bag + "Delete", "wait 0.5", "dump"));
        // The potions (x3, marked) go with the third item; the wheat (x3, unmarked again) stays.
        InOrder(output, Bag + "Cnt: Bag 7/60", Bag + "itemPanel/inv0/Panel/TextCount: x3", Bag + "Cnt: Bag 5/60");
        Assert.Equal(new[] { "inv0", "inv1", "inv0" }, StackSlots(output));
    }

    [Fact]
    public void SortButtonCyclesTheElevenSortsAndTiesKeepTheirOrder()
    {
        using var host = new Host();
        var commands = new System.Collections.Generic.List<string> { "click statusCanvas/memberPanelPrefab/front1", "wait 1.5", "dump" };
        for (int i = 0; i < 11; i++)
        {
            commands.AddRange(new[] { "click " + Bag + "SortCh", "wait 0.2", "dump" });
        }
        string output = host.Run(Hub(commands.ToArray()));
        string[] slots = StackSlots(output);
        // Two stacks of three (wheat, potions) in each of the twelve dumps.
        Assert.Equal(24, slots.Length);
        // 0 obtained (newest first), 1/2 item id one way and the other
        Assert.Equal(new[] { "inv0", "inv1", "inv5", "inv6", "inv0", "inv1" }, slots[..6]);
        // 7/8 rank: every bag item is rank 1, so both keep the same order
        Assert.Equal(slots[14..16], slots[16..18]);
        // after 10 the button comes back to 0
        InOrder(output, Bag + "SortCh/Text: Obtained", Bag + "SortCh/Text: Item ID #   ↓",
            Bag + "SortCh/Text: Upgrade Points ↑", Bag + "SortCh/Text: Obtained");
        Assert.Equal(new[] { "inv0", "inv1" }, slots[22..]);
    }

    [Fact]
    public void MiniMapTransparencyKeysStayWithinTheirRangeAndAreSavedToTheIni()
    {
        using var host = new Host();
        host.Run(Dungeon(Keys("RightBracket", 3).Concat(Keys("LeftBracket", 1)).ToArray()));
        string[] ini = File.ReadAllLines(Path.Combine(host.Home, "ui-mod.ini"));
        // 0.75 up three times stops at 1, then one down
        Assert.Contains("MiniMapTransparency = 0.9", ini);
        Assert.Equal(17, ini.Length);
    }

    [Fact]
    public void SpeedKeysQuickenTheDungeonUpToFourTimes()
    {
        // Each step is five minutes; the same 0.4 s walk goes farther at a higher speed.
        const string Walk = "hold RightArrow 0.4";
        const string Time = "DungeonCanvas/miniImage/TimeText: ";
        using var host = new Host();
        string four = host.Run(Dungeon(Keys("KeypadPlus", 6).Concat(new[] { Walk, "wait 0.05", "dump" }).ToArray()));
        // Twelve presses stop at 4: two down leave 3, not 5.
        string three = host.Run(Dungeon(Keys("KeypadPlus", 12).Concat(Keys("KeypadMinus", 2))
            .Concat(new[] { Walk, "wait 0.05", "dump" }).ToArray()));
        Assert.Contains(Time + "06:20", four);
        Assert.Contains(Time + "06:10", three);
    }
}
