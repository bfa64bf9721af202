using System.Collections.Generic;
using Xunit;

/// <summary>
/// The town from a new game: the hub "top" (side menu, rest), shop, workshop, kitchen,
/// guild and quests. A new game holds the starting items (among them Leather Cap 80G,
/// Leather Armor 150G and Silk Dress 700G, 2 Bread, 3 Wheat, a Guild Medal, a Stone Extractor), the guild's ten magic stones and no gold;
/// the tests first sell the armour for gold and reckon prices from what that brought.
/// </summary>
public class TownTests
{
    const string Menu = "SideMenuPanel/ButtonPanel/Town/";
    const string Dialog = "dialogPrefab/dialogPanelBk/dialog_dialogPanel/";
    const string Yes = "click " + Dialog + "dialog_yesButton";
    const string Shop = "ShopCanvas/shop_Panel/";
    const string Bag = "ShopCanvas/ItemPanelGuild/";

    /// <summary>New game, the prologue in auto mode (joining the guild at the choice), then the hub.</summary>
    static string[] Hub(params string[] then)
    {
        return Host.Script(
        [
            "wait 6", "click TitleCanvas/Title_Panel/UiPanel/NewGame", "wait 6",
            "click avgPlayer/UiControl/CanvasUIHandler/ControlButton/AutoToggle", "wait 12",
            "click avgPlayer/UiControl/SelectHandler/selectButton0", "wait 14",
        ], then);
    }

    /// <summary>In the kitchen: select the first recipe (Bread), Cook, yes.</summary>
    static readonly string[] Cook = { "click KitchenCanvas/shop_Panel/ItemShopPanel/from0", "wait 1",
        "click KitchenCanvas/shop_Panel/cookButton", "wait 1", Yes, "wait 1", "dump" };

    static string[] DoubleClick(string path)
    {
        return new[] { "click " + path, "click " + path, "wait 1" };
    }

    /// <summary>
    /// In the shop, sells one armour piece by dragging it onto the shop and the rest of the bag's
    /// armour tab as a whole (Leather Cap, Leather Armor and Silk Dress, 930G).
    /// </summary>
    static IEnumerable<string> SellArmour()
    {
        return new[] { "click TopCanvas/" + Menu + "shop_Button", "wait 3", "click " + Bag + "Tab/tab2", "wait 1",
            "drag " + Bag + "ItemBox/item0 ShopCanvas/shop_Panel", "wait 1",
            "click " + Bag + "SellTab", "wait 1", Yes, "wait 1", "dump" };
    }

    /// <summary>
    /// Sells the armour, buys the Short Sword, and in the workshop's stone tab picks the sword and
    /// the first magic stone.
    /// </summary>
    static List<string> SwordAndStoneChosen()
    {
        var s = new List<string>(SellArmour());
        s.AddRange(DoubleClick(Shop + "ItemShopPanel/from0"));
        s.AddRange(new[] { "click ShopCanvas/" + Menu + "workshop_Button", "wait 3",
            "click WorkshopCanvas/Panel/Menu/stoneTab", "wait 1", "click WorkshopCanvas/ItemPanelGuild/Tab/tab1", "wait 1" });
        s.AddRange(DoubleClick("WorkshopCanvas/ItemPanelGuild/ItemBox/item0"));
        s.AddRange(new[] { "click WorkshopCanvas/ItemPanelGuild/Tab/tab5", "wait 1" });
        s.AddRange(DoubleClick("WorkshopCanvas/ItemPanelGuild/ItemBox/item0"));
        return s;
    }

    /// <summary>The rest of the first line in text that starts with prefix.</summary>
    static string Line(string text, string prefix)
    {
        int i = text.IndexOf(prefix);
        Assert.True(i >= 0, "missing: " + prefix + "\n" + text);
        string rest = text.Substring(i + prefix.Length);
        return rest.Substring(0, rest.IndexOf('\n'));
    }

    /// <summary>The slots the workshop's bag panel shows in text (one dump).</summary>
    static int Stones(string text)
    {
        return System.Text.RegularExpressions.Regex.Matches(text, "WorkshopCanvas/ItemPanelGuild/ItemBox/item[0-9]+/Panel/TextCount").Count;
    }

    /// <summary>The gold a line "path: Gold N" shows last in text.</summary>
    static int Gold(string text, string path)
    {
        string line = After(text, path + ": Gold ");
        line = line.Substring(path.Length + 7);
        return int.Parse(line.Substring(0, line.IndexOf('\n')));
    }

    static string After(string output, string marker)
    {
        int i = output.LastIndexOf(marker);
        Assert.True(i >= 0, "missing: " + marker + "\n" + output);
        return output.Substring(i);
    }

    [Fact]
    public void NewGameReachesTheHubAndRestPassesTheNight()
    {
        using var host = new Host();
        string output = host.Run(Hub("dump", "click TopCanvas/" + Menu + "rest_Button", "wait 5", "dump"));
        Assert.Contains("scene: top", output);
        Assert.Contains("TopCanvas/" + Menu + "shop_Button/Text: Shop", output);
        Assert.Contains("TopCanvas/" + Menu + "quest_Button/Text: Quests", output);
        Assert.Contains("TopCanvas/SideMenuPanel/Datas/SaveTitle: Guildhaven", output);
        Assert.Contains("TopCanvas/SideMenuPanel/Datas/Times: Day 0 06:00", output);
        Assert.Contains("TopCanvas/SideMenuPanel/Datas/Times: Day 0 18:00", output);
    }

    [Fact]
    public void ShopSellsBuysThroughTheCartAndBuysBack()
    {
        using var host = new Host();
        var s = new List<string>(SellArmour());
        // The cart: Meat (a stack not owned) asks for a quantity, 1 + 2 = 3 at 20G, then Buy and yes;
        // then 1 + 1 more Meat onto the owned stack, and the bag's food tab.
        s.AddRange(new[] { "click " + Shop + "shop_BPanel/ShopCate/shop_Button18", "wait 1",
            "drag " + Shop + "ItemShopPanel/from1 " + Shop + "CartShopPanel", "wait 1",
            "click ShopCanvas/itemCount/PanelBack/PanelMain/Up0", "click ShopCanvas/itemCount/PanelBack/PanelMain/Up0",
            "click ShopCanvas/itemCount/PanelBack/PanelMain/ButtonOk", "wait 1", "dump",
            "click " + Shop + "buyButton", "wait 1", Yes, "wait 1", "dump", "click " + Dialog + "dialog_okButton", "wait 1",
            "drag " + Shop + "ItemShopPanel/from1 " + Shop + "CartShopPanel", "wait 1", "click ShopCanvas/itemCount/PanelBack/PanelMain/Up0",
            "click ShopCanvas/itemCount/PanelBack/PanelMain/ButtonOk", "wait 1", "click " + Shop + "buyButton", "wait 1", Yes, "wait 1",
            "click " + Bag + "Tab/tab3", "wait 1", "dump",
            // Buy back the first piece sold by a double click in the buy-back list.
            "click " + Shop + "shop_BPanel/ShopType/shop_Button01", "wait 1",
            "click " + Shop + "shop_BPanel/ShopCate/shop_Button10", "wait 1", "dump" });
        s.AddRange(DoubleClick(Shop + "ItemShopPanel/from0"));
        s.Add("dump");
        string output = host.Run(Hub(s.ToArray()));
        Assert.Matches("InformationLog/Lines/log0/Text: .+ was sold\\.", output);
        Assert.Matches("InformationLog/Lines/log1/Text: [1-9][0-9]* sold\\.", output);
        int sale = output.IndexOf(Shop + "priceText: Total 60");
        Assert.True(sale > 0, output);
        int gold = Gold(output.Substring(0, sale), Shop + "goldText");
        Assert.True(gold >= 300, output);
        string cart = output.Substring(sale);
        Assert.Contains(Shop + "CartShopPanel/cart0/Panel/TextCount: x3", cart);
        Assert.Contains(Dialog + "dialog_dialogText: Item(s) purchased.", cart);
        // The owned stack grew by both purchases.
        Assert.Matches(Bag + "ItemBox/item[0-9]+/Panel/TextCount: x5\n", cart);
        string list = After(cart, Shop + "goldText: Gold " + (gold - 100) + "\n");
        // The buy-back list offers what was sold: the first row is the piece sold by dragging.
        string name = Line(list, Shop + "ItemShopPanel/from0/TextObject/TextName: ");
        Assert.Contains("Text: " + name + " was sold.", output);
        int paid = int.Parse(Line(list, Shop + "ItemShopPanel/from0/TextObject/TextPrice: ").TrimEnd('G'));
        Assert.Contains(Shop + "goldText: Gold " + (gold - 100 - paid) + "\n", list);
    }

    [Fact]
    public void ShopRefusesWhatTheGoldCannotPay()
    {
        using var host = new Host();
        var s = new List<string> { "click TopCanvas/" + Menu + "shop_Button", "wait 3" };
        s.AddRange(DoubleClick(Shop + "ItemShopPanel/from0"));
        s.AddRange(new[] { "dump", "click " + Dialog + "dialog_okButton", "wait 1",
            "drag " + Shop + "ItemShopPanel/from2 " + Shop + "CartShopPanel", "wait 1",
            "click " + Shop + "buyButton", "wait 1", Yes, "wait 1", "dump" });
        string output = host.Run(Hub(s.ToArray()));
        Assert.Contains(Shop + "ItemShopPanel/from0/TextObject/TextName: Short Sword", output);
        // Guild rank 0 sells rank 1 stock only: the rank 2 Long Sword is not offered.
        Assert.DoesNotContain("Long Sword", output);
        string first = After(output, Shop + "priceText: Total 0");
        Assert.Contains(Dialog + "dialog_dialogText: Insufficient money.", first);
        string cart = After(output, Shop + "priceText: Total 150");
        Assert.Contains(Dialog + "dialog_dialogText: Insufficient money.", cart);
        Assert.DoesNotContain(Shop + "goldText", output);
    }

    [Fact]
    public void KitchenCooksBreadFromWheatAndSaltForGold()
    {
        using var host = new Host();
        var s = new List<string>(SellArmour());
        s.AddRange(new[] { "click " + Shop + "shop_BPanel/ShopCate/shop_Button18", "wait 1" });
        s.AddRange(DoubleClick(Shop + "ItemShopPanel/from4"));
        s.AddRange(new[] { "dump", "click ShopCanvas/" + Menu + "kitchen_Button", "wait 3", "dump" });
        s.AddRange(Cook);
        string output = host.Run(Hub(s.ToArray()));
        int gold = Gold(output.Substring(0, output.IndexOf("scene: kitchen")), Shop + "goldText");
        Assert.True(gold >= 225, output);
        Assert.Contains("KitchenCanvas/shop_Panel/ItemShopPanel/from0/TextObject/TextName: Bread", output);
        Assert.Contains("KitchenCanvas/shop_Panel/ItemShopPanel/from0/TextObject/TextPrice: 200G", output);
        Assert.Contains(Dialog + "dialog_dialogText: Cooking complete.", output);
        string kitchen = After(output, "scene: kitchen");
        Assert.Contains("KitchenCanvas/SideMenuPanel/Datas/Gold: Gold " + gold + "\n", kitchen);
        Assert.Contains("KitchenCanvas/SideMenuPanel/Datas/Gold: Gold " + (gold - 200) + "\n", kitchen);
    }

    [Fact]
    public void KitchenRefusesWithoutIngredients()
    {
        using var host = new Host();
        var s = new List<string> { "click TopCanvas/" + Menu + "kitchen_Button", "wait 3" };
        s.AddRange(Cook);
        string output = host.Run(Hub(s.ToArray()));
        Assert.Contains(Dialog + "dialog_dialogText: Insufficient ingredients.", output);
    }

    [Fact]
    public void GuildRankUpNeedsGuildPoints()
    {
        using var host = new Host();
        string output = host.Run(Hub("click TopCanvas/" + Menu + "guild_Button", "wait 3", "dump",
            "click GuildCanvas/Panel/List/block0/rankUp", "wait 1", Yes, "wait 1", "dump"));
        Assert.Contains("GuildCanvas/Panel/gpointText: Guild points 0", output);
        Assert.Contains("GuildCanvas/Panel/List/block0/pointText: Points 1", output);
        Assert.Contains("GuildCanvas/Panel/List/block0/costText: Gold 500", output);
        string after = After(output, Dialog + "dialog_dialogText: Insufficient Guild Points.");
        Assert.Contains("GuildCanvas/Panel/List/block0/rankText: Rank 0", output);
        Assert.DoesNotContain("rankText: Rank 1", output);
    }

    [Fact]
    public void QuestAcceptedLeadsToTheDungeonAndGivingUpRestoresTheMedal()
    {
        using var host = new Host();
        string output = host.Run(Hub("click TopCanvas/" + Menu + "quest_Button", "wait 3", "dump",
            "click QuestCanvas/Panel/GButton/Diff/up", "wait 1", "dump",
            "click QuestCanvas/Panel/GButton/applyButton", "wait 1", Yes, "wait 8",
            "click DungeonCanvas/DungeonMenu/ButtonPanel/dungeon_Button", "wait 1", Yes, "wait 8",
            "click TopCanvas/" + Menu + "quest_Button", "wait 3", "dump"));
        Assert.Contains("QuestCanvas/Panel/List/Panel/list0/Label: The Old Mine", output);
        Assert.DoesNotContain("QuestCanvas/Panel/List/Panel/list1", output);
        Assert.Contains("QuestCanvas/Panel/medalQ/ValueText: x1", output);
        // At difficulty Easy the berserk level stays 0.
        Assert.DoesNotContain("GButton/Diff/Panel/Text: 1", output);
        string dungeon = After(output, "scene: DungeonMain");
        string back = After(dungeon, "scene: quest");
        Assert.Contains("scene: top", dungeon);
        Assert.Contains("QuestCanvas/Panel/medalQ/ItemSmallPrefab/Panel/TextCount: x1", back);
        Assert.DoesNotContain("NowText", back);
    }

    [Fact]
    public void EnchantListShowsTheStoneOfTheWornSword()
    {
        using var host = new Host();
        List<string> s = SwordAndStoneChosen();
        s.AddRange(new[] { "click WorkshopCanvas/Panel/AddStone/executeButton", "wait 1", Yes, "wait 1",
            "click " + Dialog + "dialog_okButton", "wait 1",
            "click WorkshopCanvas/SideMenuPanel/ButtonPanel/Top/home_Button", "wait 3",
            "click statusCanvas/memberPanelPrefab/front0", "wait 1.5",
            "click statusCanvas/inventoryPanelPrefab/ItemPanel/Tab/Weapons", "wait 0.3",
            "drag statusCanvas/inventoryPanelPrefab/ItemPanel/itemPanel/inv0 statusCanvas/unitStatusPanelPrefab/dropImage", "wait 0.3",
            "click statusCanvas/EnchantButton", "wait 0.5", "dump" });
        string output = host.Run(Hub(s.ToArray()));
        Assert.Contains("EnchantPanelPrefab/EnchantScrollRect/Viewport/Content/LeftText: <color=#ff6347><Mystic Slayer>", After(output, "scene: top"));
    }

    [Fact]
    public void WorkshopUpgradesABoughtSwordWithIronOre()
    {
        using var host = new Host();
        var s = new List<string>(SellArmour());
        s.AddRange(DoubleClick(Shop + "ItemShopPanel/from0"));
        s.AddRange(new[] { "click " + Shop + "shop_BPanel/ShopCate/shop_Button18", "wait 1" });
        s.AddRange(DoubleClick(Shop + "ItemShopPanel/from6"));
        s.AddRange(new[] { "click ShopCanvas/" + Menu + "workshop_Button", "wait 3",
            "click WorkshopCanvas/ItemPanelGuild/Tab/tab1", "wait 1" });
        s.AddRange(DoubleClick("WorkshopCanvas/ItemPanelGuild/ItemBox/item0"));
        s.AddRange(new[] { "click WorkshopCanvas/Panel/AddPrefix/AddCount/up", "wait 1", "dump",
            "click WorkshopCanvas/Panel/AddPrefix/executeButton", "wait 1", Yes, "wait 1", "dump" });
        string output = host.Run(Hub(s.ToArray()));
        const string Info = "WorkshopCanvas/Panel/ItemInfo/Panel/";
        string before = After(output, "scene: workshop");
        Assert.Contains(Info + "TextName: Short Sword", before);
        Assert.Contains(Info + "TextEnchant: +0 (6)", before);
        Assert.Contains("WorkshopCanvas/Panel/AddPrefix/priceText: Cost 5G", before);
        Assert.Contains("WorkshopCanvas/Panel/AddPrefix/costName: Iron Ore", before);
        int gold = Gold(before.Substring(0, before.IndexOf(Info + "TextName: Short Sword +1")), "WorkshopCanvas/SideMenuPanel/Datas/Gold");
        string after = After(before, Info + "TextName: Short Sword +1");
        Assert.Contains(Info + "TextEnchant: +1 (5)", after);
        Assert.Contains("WorkshopCanvas/SideMenuPanel/Datas/Gold: Gold " + (gold - 5) + "\n", after);
        Assert.Contains(Dialog + "dialog_dialogText: Item upgraded.", after);
    }

    [Fact]
    public void WorkshopInstallsAMagicStoneAndTheExtractorTakesItOut()
    {
        using var host = new Host();
        List<string> s = SwordAndStoneChosen();
        s.AddRange(new[] { "dump", "click WorkshopCanvas/Panel/AddStone/executeButton", "wait 1", Yes, "wait 1", "dump",
            "click " + Dialog + "dialog_okButton", "wait 1",
            "click WorkshopCanvas/Panel/AddStone/removeButton", "wait 1", Yes, "wait 1", "dump" });
        string output = host.Run(Hub(s.ToArray()));
        const string Info = "WorkshopCanvas/Panel/ItemInfo/Panel/";
        string before = After(output, "scene: workshop");
        Assert.Contains(Info + "TextSocket: 0/2", before);
        Assert.Contains("WorkshopCanvas/Panel/AddStone/priceText: Cost 100G", before);
        string stones = before.Substring(0, before.IndexOf(Info + "TextSocket: 1/2 "));
        int gold = Gold(stones, "WorkshopCanvas/SideMenuPanel/Datas/Gold");
        Assert.Contains("WorkshopCanvas/Panel/AddStone/BreakText: Extractors 1", before);
        string after = before.Substring(before.IndexOf(Info + "TextSocket: 1/2 "));
        Assert.Contains("WorkshopCanvas/SideMenuPanel/Datas/Gold: Gold " + (gold - 100) + "\n", after);
        string installed = after.Substring(0, after.IndexOf(Info + "TextSocket: 0/2"));
        int slots = Stones(stones);
        Assert.Equal(slots - 1, Stones(installed));
        Assert.Contains(Dialog + "dialog_dialogText: Magic stone installed.", installed);
        // The Stone Extractor takes the stone out again: the socket is free, the stone is back in the
        // bag and the extractor is used up (one slot each way).
        string removed = After(after, Info + "TextSocket: 0/2");
        Assert.Contains("WorkshopCanvas/Panel/AddStone/BreakText: Extractors 0", removed);
        Assert.Equal(slots - 1, Stones(removed));
        Assert.Contains(Dialog + "dialog_dialogText: Magic stone removed.", removed);
    }

    [Fact]
    public void WorkshopBreaksDownASwordAndChargesSocketsAndSynthesis()
    {
        using var host = new Host();
        const string W = "WorkshopCanvas/";
        var s = new List<string>(SellArmour());
        s.AddRange(DoubleClick(Shop + "ItemShopPanel/from0"));
        s.AddRange(new[] { "click " + Shop + "shop_BPanel/ShopCate/shop_Button18", "wait 1" });
        s.AddRange(DoubleClick(Shop + "ItemShopPanel/from6"));
        s.AddRange(new[] { "click ShopCanvas/" + Menu + "workshop_Button", "wait 3",
            "click " + W + "Panel/Menu/socketTab", "wait 1", "click " + W + "ItemPanelGuild/Tab/tab1", "wait 1" });
        s.AddRange(DoubleClick(W + "ItemPanelGuild/ItemBox/item0"));
        s.AddRange(new[] { "click " + W + "Panel/opneSockets/AddCount/up", "wait 1", "dump",
            "click " + W + "Panel/opneSockets/executeButton", "wait 1", Yes, "wait 1", "dump",
            "click " + Dialog + "dialog_okButton", "wait 1",
            "click " + W + "Panel/Menu/synthTab", "wait 1", "click " + W + "Panel/ExStone/ItemPanel/stone0", "wait 1",
            "click " + W + "Panel/ExStone/executeButton", "wait 1", Yes, "wait 1", "dump",
            "click " + Dialog + "dialog_okButton", "wait 1",
            "click " + W + "Panel/Menu/breakTab", "wait 1" });
        s.AddRange(DoubleClick(W + "ItemPanelGuild/ItemBox/item0"));
        s.AddRange(new[] { "dump", "click " + W + "Panel/BreakItem/executeButton", "wait 1", Yes, "wait 1", "dump" });
        string output = host.Run(Hub(s.ToArray()));
        string workshop = After(output, "scene: workshop");
        int gold = Gold(workshop.Substring(0, workshop.IndexOf(W + "Panel/ItemInfo/Panel/TextSocket: 0/3")), W + "SideMenuPanel/Datas/Gold");
        // A socket costs rank x 200 gold, two upgrade points and an Iron Ore.
        Assert.Contains(W + "Panel/opneSockets/priceText: Cost 200G", workshop);
        Assert.Contains(W + "Panel/opneSockets/costName: Iron Ore", workshop);
        Assert.Contains(Dialog + "dialog_dialogText: Socket added.", workshop);
        Assert.Contains(W + "SideMenuPanel/Datas/Gold: Gold " + (gold - 200) + "\n", workshop);
        int after = gold - 200;
        // The first stone recipe costs 500 gold and a Magic Ore: the gold is there, the ore is not.
        Assert.Contains(W + "Panel/ExStone/priceText: Cost 500G", workshop);
        Assert.Contains(W + "Panel/ExStone/CartPanel/cart0/Panel/TextCount: x1", workshop);
        Assert.Contains(Dialog + "dialog_dialogText: Insufficient materials.", After(workshop, W + "Panel/ExStone/priceText: Cost 500G"));
        // Breaking the Short Sword +0 gives one Iron Ore for 5 gold; the sword leaves the bag.
        string broken = After(workshop, W + "Panel/BreakItem/priceText: Cost 5G");
        Assert.Contains(W + "Panel/BreakItem/CartPanel/cart0/Panel/TextCount: x1", broken);
        Assert.Contains(Dialog + "dialog_dialogText: Item broken down.", output);
        Assert.Contains(W + "SideMenuPanel/Datas/Gold: Gold " + (after - 5) + "\n", After(output, W + "Panel/BreakItem/priceText: Cost 0G"));
    }

    [Fact]
    public void WorkshopSynthesizesAMagicStoneFromMagicOre()
    {
        using var host = new Host();
        const string W = "WorkshopCanvas/";
        var s = new List<string>(SellArmour());
        s.AddRange(new[] { "click " + Shop + "shop_BPanel/ShopCate/shop_Button18", "wait 1" });
        s.AddRange(DoubleClick(Shop + "ItemShopPanel/from5")); // Magic Ore, 50G
        s.AddRange(new[] { "click ShopCanvas/" + Menu + "workshop_Button", "wait 3",
            "click " + W + "Panel/Menu/synthTab", "wait 1", "click " + W + "Panel/ExStone/ItemPanel/stone0", "wait 1", "dump",
            "click " + W + "Panel/ExStone/executeButton", "wait 1", Yes, "wait 1", "dump" });
        string output = host.Run(Hub(s.ToArray()));
        string workshop = After(output, "scene: workshop");
        Assert.Contains("Lines/log0/Text: Giant Magic Stone stone(s) synthesized.", workshop);
        string before = workshop.Substring(0, workshop.IndexOf(W + "Panel/ExStone/priceText: Cost 0G"));
        Assert.Contains(W + "Panel/ExStone/priceText: Cost 500G", before);
        Assert.Contains(W + "Panel/ExStone/ItemPanel/stone0/Panel/TextCount: x1", before);
        int gold = Gold(before, W + "SideMenuPanel/Datas/Gold");
        // The gold and the ore are spent and the guild holds a second Giant Magic Stone.
        string after = After(workshop, W + "Panel/ExStone/priceText: Cost 0G");
        Assert.Contains(W + "SideMenuPanel/Datas/Gold: Gold " + (gold - 500) + "\n", after);
        Assert.Contains(W + "Panel/ExStone/ItemPanel/stone0/Panel/TextCount: x2", after);
    }

    /// <summary>
    /// New game to the hub, saved in slot 2 (F3); the save is changed by edit, then continued from
    /// the title to the hub, where the rest of the commands run.
    /// </summary>
    static string[] EditedSave(Host host, System.Action<userDataSet> edit, params string[] then)
    {
        const string Slot = "click SaveLoad/saveload_backPanel/saveload_defPanel/save2";
        host.Run(Hub("key F3", "wait 1", Slot, "wait 0.5", Yes, "wait 1"));
        string file = System.IO.Path.Combine(host.SaveDir, "userdata2.dat");
        var data = new gameDatasData();
        data.loadData(file);
        userDataSet user = data.GetPack<userDataSet>();
        edit(user);
        data.SetPack(user);
        data.saveData(file);
        return Host.Script(["wait 6", "click TitleCanvas/Title_Panel/UiPanel/Continue", "wait 1", Slot, "wait 0.5", Yes, "wait 4"], then);
    }

    [Fact]
    public void ShopRefusesWhatTheFullBagCannotHold()
    {
        using var host = new Host();
        // In the save the bag is filled to its 60 (items below category 24) and the gold pays a sword.
        var s = new List<string> { "click TopCanvas/" + Menu + "shop_Button", "wait 3" };
        s.AddRange(DoubleClick(Shop + "ItemShopPanel/from0"));
        s.Add("dump");
        string output = host.Run(EditedSave(host, user =>
        {
            ItemDataSet cap = user.userItem.Find(a => a.name == "Leather Cap");
            while (user.userItem.FindAll(a => a.count[1] > 0 && a.category < 24).Count < 60)
            {
                user.userItem.Add(new ItemDataSet(cap));
            }
            user.GameData.gold = 1000;
        }, s.ToArray()));
        string shop = After(output, "scene: shop");
        Assert.Contains(Dialog + "dialog_dialogText: Your inventory is full.", shop);
        Assert.Contains(Shop + "goldText: Gold 1000\n", shop);
    }

    [Fact]
    public void ShopChargesForWhatTheBagTakesAndBuysBackOnlyWhatWasSold()
    {
        using var host = new Host();
        // In the save the bag holds 999 Wheat (full) and 3 Silk Dresses in one entry, and 1000 gold.
        // A double click on Wheat adds none and costs nothing; one dress sold and bought back leaves 3,
        // so the armour tab then sells 5 (cap, armour, 3 dresses).
        var s = new List<string> { "click TopCanvas/" + Menu + "shop_Button", "wait 3",
            "click " + Shop + "shop_BPanel/ShopCate/shop_Button18", "wait 1" };
        s.AddRange(DoubleClick(Shop + "ItemShopPanel/from0"));
        s.AddRange(new[] { "dump", "click " + Bag + "Tab/tab2", "wait 1", "drag " + Bag + "ItemBox/item0 ShopCanvas/shop_Panel", "wait 1",
            "click ShopCanvas/itemCount/PanelBack/PanelMain/ButtonOk", "wait 1",
            "click " + Shop + "shop_BPanel/ShopType/shop_Button01", "wait 1", "click " + Shop + "shop_BPanel/ShopCate/shop_Button10", "wait 1" });
        s.AddRange(DoubleClick(Shop + "ItemShopPanel/from0"));
        s.AddRange(new[] { "click " + Bag + "SellTab", "wait 1", Yes, "wait 1", "dump" });
        string output = host.Run(EditedSave(host, user =>
        {
            user.userItem.Find(a => a.name == "Wheat").count[1] = 999;
            user.userItem.Find(a => a.name == "Silk Dress").count[1] = 3;
            user.GameData.gold = 1000;
        }, s.ToArray()));
        string shop = After(output, "scene: shop");
        Assert.DoesNotContain("Gold 990", shop);
        Assert.Contains("Text: 5 sold.", shop);
    }

    [Fact]
    public void GuildRankUpSpendsAGuildPointAndTheGold()
    {
        using var host = new Host();
        // In the save the score of 10 gives one guild point (sqrt(score / 10)) and the gold pays rank 1.
        string output = host.Run(EditedSave(host, user =>
        {
            user.GameData.score = 10;
            user.GuildData.guildPoint = 1;
            user.GameData.gold = 600;
        }, "click TopCanvas/" + Menu + "guild_Button", "wait 3", "dump",
            "click GuildCanvas/Panel/List/block0/rankUp", "wait 1", Yes, "wait 1", "dump"));
        string guild = After(output, "scene: guild");
        Assert.Contains("GuildCanvas/Panel/gpointText: Guild points 1", guild);
        Assert.Contains("GuildCanvas/Panel/List/block0/costText: Gold 500", guild);
        // After the rank-up (each line below shows only then): rank 1, the point and 500 gold spent.
        Assert.Contains("GuildCanvas/Panel/List/block0/rankText: Rank 1", guild);
        Assert.Contains("GuildCanvas/Panel/gpointText: Guild points 0", guild);
        Assert.Contains("GuildCanvas/Panel/List/block0/costText: Gold 2000", guild);
        Assert.Contains("GuildCanvas/SideMenuPanel/Datas/Gold: Gold 100\n", guild);
    }
}
