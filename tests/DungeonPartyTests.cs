using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using static Host;

/// <summary>
/// In the dungeon of "The Old Mine" (see DungeonTests): a skill used on a member outside
/// battle from the dungeon's party screen (memberSelectControl2, DungeonSkill), the temp box a
/// find goes to when the bag is full (TempSceneControl), emptied and closed.
/// </summary>
public class DungeonPartyTests
{
    const string Lock = "click avgPlayer/UiControl/CanvasUIHandler/LockPanel";
    const string Yes = "click dialogPrefab/dialogPanelBk/dialog_dialogPanel/dialog_yesButton";
    const string Main = "DungeonCanvas/statusCanvasMain/";
    const string Temp = "DungeonCanvas/tempBox/";
    const string Time = "DungeonCanvas/miniImage/TimeText: ";
    // The game's ui-mod.ini turns the arrow keys: Right walks north, Down east, Up west.
    const string North = "hold RightArrow 0.3";
    const string East = "hold DownArrow 0.3";
    const string West = "hold UpArrow 0.3";

    static string[] Script(params string[][] parts)
    {
        return parts.SelectMany(p => p).Concat(new[] { "quit" }).ToArray();
    }

    static string After(string output, string marker)
    {
        int i = output.LastIndexOf(marker);
        Assert.True(i >= 0, "missing: " + marker + "\n" + output);
        return output.Substring(i + marker.Length);
    }

    [Fact]
    public void FirstAidFromTheDungeonsPartyScreenHealsTheMemberTheTrapHurt()
    {
        const string Skills = "statusCanvas/SkillEditPanelPrefab/";
        using var host = new Host();
        string output = host.Run(Script(Host.ToHub,
            // In the hub Berta learns First Aid (level 1) and sets it on her palette.
            new[] { "click statusCanvas/memberPanelPrefab/front1", "wait 1.5", "click statusCanvas/unitStatusPanelPrefab/sklButton", "wait 0.5",
                "click " + Skills + "Panel/skill2", "wait 0.2", "click " + Skills + "upButton", "click " + Skills + "applyButton", "wait 0.2",
                "drag " + Skills + "Panel/skill2 " + Skills + "SkillPanel/itemPanel/pskill0", "wait 0.2" },
            Host.ToDungeon,
            // The trap hurts Alan; key 2 opens the party screen on Berta, whose palette's First
            // Aid is dropped on Alan (slot 0).
            new[] { North, "wait 1.5", "key Alpha2", "wait 2", "click " + Main + "inventoryPanelPrefab/SkillPanel/Tab/skillA", "wait 0.5", "dump",
                "drag " + Main + "inventoryPanelPrefab/SkillPanel/itemPanel/pskill0 " + Main + "memberSelectPanel/selectUnits/unit0", "wait 2", "dump" }));
        string before = After(output.Substring(0, output.LastIndexOf(Main + "unitStatusPanelPrefab/dataPanel/unitName")), "scene: dgn01");
        Assert.Contains(Main + "unitStatusPanelPrefab/dataPanel/unitName: Berta", output);
        Assert.Contains(Main + "memberPanelPrefab/front0/Panel/Status/hpImage: HP 90/100", before);
        Assert.Contains(Main + "inventoryPanelPrefab/SkillPanel/itemPanel/pskill0/Text: First Aid", before);
        string after = After(output, Main + "memberPanelPrefab/front0/Panel/Status/TextName: Alan");
        Assert.Contains(Main + "memberPanelPrefab/front0/Panel/Status/hpImage: HP 100/100", after);
        // Level 1 costs 5 MP plus 1 for the level.
        Assert.Contains(Main + "memberPanelPrefab/front1/Panel/Status/mpImage: MP 29/35", after);
    }

    [Fact]
    public void ThePartyScreenClosesBackToTheFloorAndAPotionHealsFromIt()
    {
        const string Front0 = Main + "memberPanelPrefab/front0/Panel/Status/hpImage: ";
        const string Bag = Main + "inventoryPanelPrefab/ItemPanel/itemPanel/";
        using var host = new Host();
        string output = host.Run(Script(Host.ToHub, Host.ToDungeon,
            // Shift closes the party screen opened by key 2: the party walks onto the trap (Alan -10).
            new[] { "key Alpha2", "wait 0.05", "key Alpha2", "wait 2", "key LeftShift", "wait 2", North, "wait 1.5",
                // A potion (the bag's newest) dropped on Alan heals him.
                "key Alpha1", "wait 0.05", "key Alpha1", "wait 2", "dump",
                "drag " + Bag + "inv0 " + Main + "memberSelectPanel/selectUnits/unit0", "wait 2", "dump",
                // Close, then the side menu's home button: back on the floor, the party walks on.
                "click " + Main + "unitStatusPanelPrefab/HideButton", "wait 2",
                "click " + Main + "SideMenuPanel/ButtonPanel/Dun/home_Button", "wait 2", North, "wait 1.5", "dump" }));
        InOrder(After(output, "scene: dgn01"), Front0 + "HP 90/100", Bag + "inv0/Panel/TextCount: x3", Time + "06:05",
            Front0 + "HP 100/100", Bag + "inv0/Panel/TextCount: x2",
            "DungeonCanvas/statusCanvasDungeon/memberPanelSelecterPrefab/front0/", Time + "06:10");
    }

    [Fact]
    public void AFindThatTheFullBagCannotTakeWaitsInTheTempBoxUntilDiscarded()
    {
        using var host = new Host();
        // Quick-saved on the recovery point (2,4), short of the chest.
        host.Run(Script(Host.ToHub, Host.ToDungeon, new[] { North, "wait 1.5", North, "wait 1.5", North, "wait 1.5" }, Host.QuickSave));
        // In the save the bag is filled to its 60 (the guild box counts items below category 24)
        // and the chest's find is armour instead of the key (which, as a key, would always fit).
        string file = Directory.GetFiles(Path.Combine(host.Home, ".local", "share"), "userdata0.dat", SearchOption.AllDirectories).Single();
        var data = new gameDatasData();
        data.loadData(file);
        userDataSet user = data.GetPack<userDataSet>();
        ItemDataSet cap = user.userItem.First(a => a.name == "Leather Cap");
        while (user.userItem.Count(a => a.count[1] > 0 && a.category < 24) < 60)
        {
            user.userItem.Add(new ItemDataSet(cap));
        }
        int key = user.reserveUserItem.FindIndex(a => a.name == "Cellar Key");
        var armour = new ItemDataSet(user.userItem.First(a => a.name == "Leather Armor"));
        armour.id = user.reserveUserItem[key].id;
        armour.SetCount(0, 0, -1, 0);
        user.reserveUserItem[key] = armour;
        data.SetPack(user);
        data.saveData(file);

        string output = host.Run(Script(Host.ToHub, Host.ToDungeon, Host.QuickLoad,
            new[] { North, "wait 1.5", East, "wait 6", "dump",
                "click " + Temp + "ItemTempPanel/DeleteAll", "wait 1", "dump", West, "wait 1.5", "dump" }));
        // The quick load brings the floor back: from there, two steps (five minutes each) to the chest.
        string dungeon = After(output, "scene: dgn01");
        int closedAt = dungeon.IndexOf(Time + "06:25", dungeon.IndexOf(Time + "06:25") + 1);
        Assert.True(closedAt > 0, output);
        string opened = dungeon.Substring(0, closedAt);
        Assert.Contains("Lines/log0/Text: Obtained 1 Leather Armor", opened);
        Assert.Contains(Temp + "ItemTempPanel/ItemBox/0/", opened);
        Assert.Contains(Temp + "ItemPanelGuild/Cnt: 60/60", opened);
        // Discarded, the box closes and hands the dungeon its input back: the party walks on.
        string closed = dungeon.Substring(closedAt);
        Assert.DoesNotContain(Temp, closed);
        Assert.Contains(Time + "06:30", closed);
    }

    [Fact]
    public void ARevivalCherryFromTheDungeonsPartyScreenRevivesAFallenMember()
    {
        using var host = new Host();
        host.Run(Script(Host.ToHub, Host.ToDungeon, Host.QuickSave));
        // In the quick save Berta has fallen and the bag holds a cherry made from the item table.
        string file = Directory.GetFiles(Path.Combine(host.Home, ".local", "share"), "userdata0.dat", SearchOption.AllDirectories).Single();
        var data = new gameDatasData();
        data.loadData(file);
        userDataSet user = data.GetPack<userDataSet>();
        user.CharaData[1].status.hp.SetNow(0);
        var items = binaryLoad.LoadFromBinaryFile<List<ItemDataSet>>(Path.Combine(host.Data, "StreamingAssets", "data", "ItemDataSet.bytes"));
        var cherry = new ItemDataSet(items.Single(a => a.name == "Revival Cherry"));
        cherry.id = "cherry";
        cherry.SetCount(0, 1, 0, 0);
        user.userItem.Add(cherry);
        data.SetPack(user);
        data.saveData(file);

        // Alan's party screen (key 1): the cherry dropped on Berta (slot 1).
        string output = host.Run(Script(Host.ToHub, Host.ToDungeon, Host.QuickLoad,
            new[] { "key Alpha1", "wait 0.05", "key Alpha1", "wait 2", "dump",
                "drag " + Main + "inventoryPanelPrefab/ItemPanel/itemPanel/inv0 " + Main + "memberSelectPanel/selectUnits/unit1", "wait 2", "dump" }));
        const string Berta = Main + "memberPanelPrefab/front1/Panel/Status/hpImage: HP ";
        InOrder(After(output, "scene: dgn01"), Berta + "0/105", Berta + "1/105");
    }
}
