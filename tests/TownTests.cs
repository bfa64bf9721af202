using System.Collections.Generic;
using Xunit;

/// <summary>
/// The town from a new game: the hub "top" (side menu, rest), J9 shop, J10 workshop, J11 kitchen,
/// J12 guild and J13 quests. A new game holds the starting items (Leather Cap 80G, Leather Armor
/// 150G, 2 Bread, 3 Wheat, a Guild Medal), the guild's ten magic stones and no gold.
/// </summary>
public class TownTests
{
    const string Menu = "SideMenuPanel/ButtonPanel/Town/";
    const string Dialog = "dialogPrefab/dialogPanelBk/dialog_dialogPanel/";
    const string Yes = "click " + Dialog + "dialog_yesButton";
    const string Shop = "ShopCanvas/shop_Panel/";
    const string Bag = "ShopCanvas/ItemPanelGuild/";

    /// <summary>New game, the prologue skipped (skip mode, the choice, the last lines), then the hub.</summary>
    static string[] Hub(params string[] then)
    {
        var s = new List<string>
        {
            "wait 6", "click TitleCanvas/Title_Panel/UiPanel/NewGame", "wait 6",
            "click avgPlayer/UiControl/CanvasUIHandler/ControlButton/SkipToggle", "wait 4",
            "click avgPlayer/UiControl/SelectHandler/selectButton0", "wait 2",
            "key Return", "wait 1", "key Return", "wait 1", "key Return", "wait 6",
        };
        s.AddRange(then);
        s.Add("quit");
        return s.ToArray();
    }

    static string[] DoubleClick(string path)
    {
        return new[] { "click " + path, "click " + path, "wait 1" };
    }

    /// <summary>Sells the two armour pieces from the bag's armour tab (150G + 80G).</summary>
    static IEnumerable<string> SellArmour()
    {
        var s = new List<string> { "click TopCanvas/" + Menu + "shop_Button", "wait 3",
            "click " + Bag + "Tab/tab2", "wait 1" };
        s.AddRange(DoubleClick(Bag + "ItemBox/item0"));
        s.AddRange(DoubleClick(Bag + "ItemBox/item0"));
        return s;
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
        s.Add("dump");
        // The cart: Wheat (a stack) asks for a quantity, 1 + 2 = 3 at 10G, then Buy and yes.
        s.AddRange(new[] { "click " + Shop + "shop_BPanel/ShopCate/shop_Button18", "wait 1",
            "drag " + Shop + "ItemShopPanel/from0 " + Shop + "CartShopPanel", "wait 1",
            "click ShopCanvas/itemCount/PanelBack/PanelMain/Up0", "click ShopCanvas/itemCount/PanelBack/PanelMain/Up0",
            "click ShopCanvas/itemCount/PanelBack/PanelMain/ButtonOk", "wait 1", "dump",
            "click " + Shop + "buyButton", "wait 1", Yes, "wait 1", "dump",
            // Buy back the Leather Armor (150G) by a double click in the buy-back list.
            "click " + Shop + "shop_BPanel/ShopType/shop_Button01", "wait 1", "dump" });
        s.AddRange(DoubleClick(Shop + "ItemShopPanel/from0"));
        s.Add("dump");
        string output = host.Run(Hub(s.ToArray()));
        Assert.Contains("InformationLog/Lines/log0/Text: Leather Armor was sold.", output);
        Assert.Contains("InformationLog/Lines/log1/Text: Leather Cap was sold.", output);
        Assert.Contains(Shop + "goldText: Gold 230", output);
        string cart = After(output, Shop + "CartShopPanel/cart0/Panel/TextCount: x3");
        Assert.Contains(Shop + "priceText: Total 30", cart);
        string bought = After(cart, Dialog + "dialog_dialogText: Item(s) purchased.");
        Assert.Contains(Shop + "goldText: Gold 200", bought);
        string list = After(bought, Shop + "ItemShopPanel/from0/TextObject/TextName: Leather Armor");
        Assert.Contains(Shop + "ItemShopPanel/from1/TextObject/TextName: Leather Cap", list);
        string back = After(list, Shop + "goldText: Gold 50");
        Assert.Contains(Shop + "ItemShopPanel/from0/TextObject/TextName: Leather Cap", back);
        Assert.DoesNotContain("Leather Armor", back);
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
        string first = After(output, Shop + "priceText: Total 0");
        Assert.Contains(Dialog + "dialog_dialogText: Insufficient money.", first);
        string cart = After(output, Shop + "priceText: Total 150");
        Assert.Contains(Dialog + "dialog_dialogText: Insufficient money.", cart);
        Assert.DoesNotContain(Shop + "goldText", output);
        Assert.Contains(Bag + "Cnt: 4/60", cart);
    }

    [Fact]
    public void KitchenCooksBreadFromWheatAndSaltForGold()
    {
        using var host = new Host();
        var s = new List<string>(SellArmour());
        s.AddRange(new[] { "click " + Shop + "shop_BPanel/ShopCate/shop_Button18", "wait 1" });
        s.AddRange(DoubleClick(Shop + "ItemShopPanel/from4"));
        s.AddRange(new[] { "dump", "click ShopCanvas/" + Menu + "kitchen_Button", "wait 3", "dump" });
        s.AddRange(DoubleClick("KitchenCanvas/shop_Panel/ItemShopPanel/from0"));
        s.Add("dump");
        string output = host.Run(Hub(s.ToArray()));
        Assert.Contains(Shop + "goldText: Gold 225", output);
        Assert.Contains("scene: kitchen", output);
        Assert.Contains("KitchenCanvas/shop_Panel/ItemShopPanel/from0/TextObject/TextName: Bread", output);
        Assert.Contains("KitchenCanvas/shop_Panel/ItemShopPanel/from0/TextObject/TextPrice: 200G", output);
        Assert.Contains(Dialog + "dialog_dialogText: Cooking complete.", output);
        Assert.Contains("KitchenCanvas/SideMenuPanel/Datas/Gold: Gold 25", After(output, "scene: kitchen"));
    }

    [Fact]
    public void KitchenRefusesWithoutIngredients()
    {
        using var host = new Host();
        var s = new List<string> { "click TopCanvas/" + Menu + "kitchen_Button", "wait 3" };
        s.AddRange(DoubleClick("KitchenCanvas/shop_Panel/ItemShopPanel/from0"));
        s.Add("dump");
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
        Assert.Contains("QuestCanvas/Panel/medalQ/ValueText: x1", output);
        // At difficulty Easy the berserk level stays 0.
        Assert.DoesNotContain("GButton/Diff/Panel/Text: 1", output);
        string dungeon = After(output, "scene: DungeonMain");
        string back = After(dungeon, "scene: quest");
        Assert.Contains("scene: top", dungeon);
        Assert.Contains("QuestCanvas/Panel/medalQ/ItemSmallPrefab/Panel/TextCount: x1", back);
        Assert.DoesNotContain("NowText", back);
    }
}
