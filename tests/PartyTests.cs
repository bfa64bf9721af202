using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using static Host;

/// <summary>
/// The party screen in the hub (memberStatusControl: member bar, status, swap, equip, food),
/// the skill editor and palette, the bag and the guild storage.
/// </summary>
public class PartyTests
{
    const string Lock = "click avgPlayer/UiControl/CanvasUIHandler/LockPanel";
    const string Party = "statusCanvas/";
    const string Members = Party + "memberPanelPrefab/";
    const string Status = Party + "unitStatusPanelPrefab/";
    const string Bag = Party + "inventoryPanelPrefab/ItemPanel/";
    const string Skills = Party + "SkillEditPanelPrefab/";

    /// <summary>The output from the last occurrence of marker on.</summary>
    static string After(string output, string marker)
    {
        int i = output.LastIndexOf(marker);
        Assert.True(i >= 0, "missing: " + marker + "\n" + output);
        return output.Substring(i);
    }

    /// <summary>For each dump, the names on the front cards by slot (front0 to front5).</summary>
    static List<string> Fronts(string output)
    {
        var dumps = new List<SortedDictionary<string, string>>();
        bool inBar = false;
        foreach (string line in output.Split('\n'))
        {
            bool bar = line.StartsWith(Members);
            if (bar && !inBar)
            {
                dumps.Add(new SortedDictionary<string, string>());
            }
            inBar = bar;
            if (bar && line.StartsWith(Members + "front") && line.Contains("/Panel/Status/TextName: "))
            {
                dumps[dumps.Count - 1][line.Substring(Members.Length, 6)] = line.Substring(line.IndexOf(": ") + 2);
            }
        }
        return dumps.Select(d => string.Join(" ", d.Values)).ToList();
    }

    [Fact]
    public void PartyScreenShowsStatusEquipsFeedsAndSwaps()
    {
        using var host = new Host();
        string output = host.Run(Hub("dump",
            "click " + Members + "front1", "wait 1.5", "dump",
            // Sorted by item id, the bag holds: cap, armour, dress, bread, bread, wheat, potion.
            "click " + Bag + "SortCh", "wait 0.2",
            "drag " + Bag + "itemPanel/inv2 " + Status + "dropImage", "wait 0.3",
            "drag " + Bag + "itemPanel/inv2 " + Status + "dropImage", "wait 0.3", "dump",
            "drag " + Status + "equip3 " + Bag + "itemPanel", "wait 0.3", "dump",
            "click " + Status + "excButton", "wait 1.5",
            "drag " + Members + "memberStatusUp/back0 " + Members + "front4", "wait 0.5", "dump"));
        InOrder(output, "scene: top",
            // The new game's party from the tables: four in front, one on the bench.
            Members + "front0/Panel/Status/TextName: Alan", Members + "front3/Panel/Status/TextName: Dora",
            Status + "dataPanel/unitName: Berta", Status + "dataPanel/unitJob: Cleric",
            Status + "dataPanel/hpImage: HP 105/105", Status + "dataPanel/Skp: Skill points 4", Bag + "Cnt: Bag 7/60",
            // The dress is worn (torso, slot 3) and a bread eaten (food, slot 7): both leave the bag.
            Status + "equip3/", Status + "equip7/", Bag + "Cnt: Bag 5/60",
            // The dress taken off goes back to the bag.
            Bag + "Cnt: Bag 6/60",
            Members + "front4/Panel/Status/TextName: Elric");
        Assert.DoesNotContain(Status + "equip3/", output.Substring(output.LastIndexOf(Bag + "Cnt: Bag 6/60")));
        Assert.Equal("Alan Berta Cain Dora Elric", Fronts(output).Last());
    }

    [Fact]
    public void ABoughtSwordGoesInTheMainWeaponSlot()
    {
        using var host = new Host();
        // Sell the armour tab for gold, buy the Short Sword (double click), home, give it to Alan.
        string output = host.Run(Hub("click TopCanvas/SideMenuPanel/ButtonPanel/Town/shop_Button", "wait 3",
            "click ShopCanvas/ItemPanelGuild/Tab/tab2", "wait 1", "click ShopCanvas/ItemPanelGuild/SellTab", "wait 1",
            "click dialogPrefab/dialogPanelBk/dialog_dialogPanel/dialog_yesButton", "wait 1",
            "click ShopCanvas/shop_Panel/ItemShopPanel/from0", "click ShopCanvas/shop_Panel/ItemShopPanel/from0", "wait 1",
            "click ShopCanvas/SideMenuPanel/ButtonPanel/Top/home_Button", "wait 3",
            "click " + Members + "front0", "wait 1.5", "click " + Bag + "Tab/Weapons", "wait 0.3",
            "drag " + Bag + "itemPanel/inv0 " + Status + "dropImage", "wait 0.3", "dump"));
        InOrder(After(output, Status + "dataPanel/unitName: Alan"), Status + "equip0/", Bag + "Cnt: Bag 4/60");
    }

    [Fact]
    public void SwapKeepsThePartySizeAndTheBenchTakesWhoIsDropped()
    {
        using var host = new Host();
        string output = host.Run(Hub("click " + Members + "front1", "wait 1.5",
            "click " + Status + "excButton", "wait 1.5", "dump",
            "drag " + Members + "front0 " + Members + "front2", "wait 0.3", "dump",
            "drag " + Members + "front1 " + Members + "memberStatusUp", "wait 0.3", "dump",
            "drag " + Members + "memberStatusUp/back0 " + Members + "front5", "wait 0.3", "dump"));
        List<string> fronts = Fronts(output);
        Assert.Equal(new[] { "Alan Berta Cain Dora", "Cain Berta Alan Dora", "Cain Alan Dora", "Cain Alan Dora Berta" },
            fronts.Skip(fronts.Count - 4));
    }

    [Fact]
    public void OnlyAMemberWithinTheItemsLimitsCanWearIt()
    {
        using var host = new Host();
        // The dress (third by id) is for women only: Alan cannot wear it, Berta can.
        string output = host.Run(Hub("click " + Members + "front0", "wait 1.5", "click " + Bag + "SortCh", "wait 0.2",
            "drag " + Bag + "itemPanel/inv2 " + Status + "dropImage", "wait 0.3", "dump",
            "click " + Members + "front1", "wait 1.5",
            "drag " + Bag + "itemPanel/inv2 " + Status + "dropImage", "wait 0.3", "dump"));
        string alan = After(output, Status + "dataPanel/unitName: Alan");
        alan = alan.Substring(0, alan.IndexOf(Status + "dataPanel/unitName: Berta"));
        Assert.Contains(Bag + "Cnt: Bag 7/60", alan);
        Assert.DoesNotContain(Status + "equip", alan);
        InOrder(After(output, Status + "dataPanel/unitName: Berta"), Status + "equip3/", Bag + "Cnt: Bag 6/60");
    }

    [Fact]
    public void SkillPointsRaiseASkillThatThenGoesOnThePalette()
    {
        using var host = new Host();
        string output = host.Run(Hub("click " + Members + "front1", "wait 1.5",
            "click " + Status + "sklButton", "wait 0.5", "dump",
            "click " + Skills + "Panel/skill2", "wait 0.2", "click " + Skills + "upButton", "click " + Skills + "applyButton",
            "wait 0.2", "dump",
            "drag " + Skills + "Panel/skill2 " + Skills + "SkillPanel/itemPanel/pskill0", "wait 0.2", "dump",
            // Dragged on the palette from its slot to the fourth, it moves there.
            "drag " + Skills + "SkillPanel/itemPanel/pskill0 " + Skills + "SkillPanel/itemPanel/pskill3", "wait 0.2", "dump"));
        InOrder(output, Skills + "Panel/skill2/Label: 0", Skills + "Image/SPointText: Skill points 4",
            Skills + "DataPanel/NameText: First Aid", Skills + "ImageLevel/LevelText: Level 1/5",
            Skills + "Image/SPointText: Skill points 3", Skills + "Panel/skill2/Label: 1",
            Skills + "SkillPanel/itemPanel/pskill0/Text: First Aid", Skills + "SkillPanel/itemPanel/pskill3/Text: First Aid");
        Assert.DoesNotContain(Skills + "SkillPanel/itemPanel/pskill0/Text", After(output, Skills + "Panel/skill2/Label"));
    }

    [Fact]
    public void RaisingASkillNeedsEnoughPointsAndResetRefundsThem()
    {
        const string dialog = "dialogPrefab/dialogPanelBk/dialog_dialogPanel/";
        using var host = new Host();
        string output = host.Run(Hub("click " + Members + "front1", "wait 1.5",
            "click " + Status + "sklButton", "wait 0.5", "click " + Skills + "Panel/skill2", "wait 0.2",
            "click " + Skills + "upButton", "click " + Skills + "upButton", "click " + Skills + "upButton",
            "click " + Skills + "upButton", "click " + Skills + "upButton", "click " + Skills + "upButton", "wait 0.2", "dump",
            "click " + Skills + "applyButton", "wait 0.5", "dump", "click " + dialog + "dialog_okButton", "wait 0.5",
            "click " + Skills + "downButton", "click " + Skills + "applyButton", "wait 0.2", "dump",
            "click " + Skills + "resetButton", "wait 0.5", "click " + dialog + "dialog_yesButton", "wait 0.5", "dump"));
        InOrder(output,
            // Five levels (the skill's maximum) cost five points; the member has four.
            Skills + "ImageLevel/LevelText: Level 5/5", Skills + "Image/CPointText: Cost 5",
            dialog + "dialog_dialogText: Insufficient skill points.", Skills + "Panel/skill2/Label: 0",
            // Four levels fit.
            Skills + "Panel/skill2/Label: 4", Skills + "Image/SPointText: Skill points 0",
            // A reset gives back every level of the member's tree: 4 + Attack 1 + Guard 1.
            Skills + "Panel/skill2/Label: 0", Skills + "Image/SPointText: Skill points 6");
    }

    [Fact]
    public void BagSortsDiscardsAndMovesItemsToStorage()
    {
        const string Box = "StorageCanvas/ItemPanelGuild/";
        const string Store = "StorageCanvas/ItembakPanelGuild/";
        using var host = new Host();
        string output = host.Run(Hub("click " + Members + "front1", "wait 1.5", "dump",
            "click " + Bag + "SortCh", "wait 0.2",
            "drag " + Bag + "itemPanel/inv6 " + Bag + "Delete", "wait 0.2", "dump",
            "click TopCanvas/SideMenuPanel/ButtonPanel/Town/storage_Button", "wait 2",
            "click " + Box + "bakButton", "wait 1", "dump",
            "click " + Store + "btnMoveToStorage", "wait 0.5", "dump",
            "click " + Store + "ButtonMoveToInventory", "wait 0.5", "dump",
            "drag " + Box + "ItemBox/item6 " + Store + "ItemBoxOut", "wait 0.3", "dump",
            "drag " + Box + "ItemBox/item5 " + Box + "Delete", "drag " + Store + "ItemBoxOut/out0 " + Store + "Delete", "wait 0.3", "dump"));
        InOrder(output, Bag + "Cnt: Bag 7/60", Bag + "SortCh/Text: Obtained",
            // Sorted by id the potions (x3) come last; in the bin they are gone.
            Bag + "Cnt: Bag 6/60", Bag + "SortCh/Text: Item ID #   ↓",
            "scene: storage", Box + "Cnt: 6/60", Store + "Cnt: Storage 1/120", Store + "ItemBoxOut/out0/Panel/TextCount: x2",
            // Move all, the first thing done in the scene: the whole bag into storage, then all of storage back.
            Box + "Cnt: 0/60", Store + "Cnt: Storage 7/120", Box + "Cnt: 7/60", Store + "Cnt: Storage 0/120",
            Box + "Cnt: 6/60", Box + "ItemBox/item5/Panel/TextCount: x3", Store + "ItemBoxOut/out0/Panel/TextCount: x2",
            // Each bin empties the count its box shows: a stack in the bag, a stack in storage.
            Box + "Cnt: 5/60", Store + "Cnt: Storage 0/120");
        Assert.DoesNotContain(Bag + "itemPanel/inv6", output.Substring(output.IndexOf(Bag + "SortCh/Text: Item ID")));
    }
}
