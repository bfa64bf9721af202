// The town's scenes: the hub "top" (SceneControl, topMainControl and the side menu whose buttons
// change scenes, rest and go to the dungeon) and the facilities the side menu loads by name:
// "shop" (shopControl), "workshop" (shop2Control), "kitchen" (kitchenControl), "guild"
// (guildControl) and "quest" (questControl). Each facility is a SceneControl scene with the same
// side menu, the dialog and the information log; the item rows are the prefabs registered here.
using CoreSystem;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Registers the six town scenes under the names the side menu passes to OnLoadLevel, and the
    /// five prefab builders whose names EngineHost.Prefab looks up. A scene name used in a side
    /// menu button that is not registered here has no match, so the names on both sides must be
    /// kept the same.
    /// </summary>
    static partial void RegisterTown()
    {
        EngineHost.RegisterScene("top", Top);
        EngineHost.RegisterScene("shop", Shop);
        EngineHost.RegisterScene("workshop", Workshop);
        EngineHost.RegisterScene("kitchen", Kitchen);
        EngineHost.RegisterScene("guild", Guild);
        EngineHost.RegisterScene("quest", Quest);
        EngineHost.RegisterPrefab("ItemPrefab", ItemPrefab);
        EngineHost.RegisterPrefab("ItemLPrefab", ItemLPrefab);
        EngineHost.RegisterPrefab("ItemToggleLPrefab", ItemToggleLPrefab);
        EngineHost.RegisterPrefab("InformationLogLine", InformationLogLine);
        EngineHost.RegisterPrefab("StoneTogglePrefab", StoneTogglePrefab);
    }

    /// <summary>
    /// Builds the hub. TownScene comes first so that topMainControl joins SceneControl on the same
    /// canvas root, and kit.Done() comes last, after every root of the scene exists.
    /// </summary>
    static void Top()
    {
        var kit = new SceneKit();
        // The SceneControl is discarded here because the hub, unlike Shop and Workshop, gives it
        // no item panel.
        GameObject root = TownScene(kit, "TopCanvas", out _);
        root.AddComponent<topMainControl>();
        // Passing true marks this as the hub, so the side menu hides its Home button and keeps the
        // Dungeon button.
        SideMenu(kit, root, true);
        // The enchant list of the selected member (the party screen finds it by this name and
        // opens it); it hides itself once awake.
        GameObject enchant = kit.Root("EnchantPanelPrefab");
        // The enchant panel is its own root, not a child of TopCanvas, and its Close button calls
        // the same Hide it uses on itself.
        EnchantControl enchants = enchant.AddComponent<EnchantControl>();
        SceneKit.Label(enchant, "LeftText", "");
        SceneKit.Label(enchant, "RightText", "");
        SceneKit.Button(enchant, "CloseButton", "Close", enchants.Hide);
        TopParty(kit, root);
        TopSaveOptions(kit, root);
        kit.Done();
    }

    /// <summary>
    /// What every town scene has: the camera SceneControl sways, the canvas holding SceneControl
    /// (the scene's own control goes on the same object) with its fade image, the drag plane, the
    /// dialog and the information log.
    /// </summary>
    static GameObject TownScene(SceneKit kit, string canvas, out SceneControl scene)
    {
        // Common runs before any root is made, as in each scene builder in this document.
        Common(kit);
        // The camera is a separate root named "Main Camera", not part of the canvas.
        kit.Root("Main Camera").AddComponent<Camera>();
        GameObject root = kit.Root(canvas);
        // The scene's SceneControl sits on the canvas root; the out parameter lets Shop and
        // Workshop set its "m_ItemPanel" to their guild box afterwards.
        scene = root.AddComponent<SceneControl>();
        SceneKit.Add<Image>(root, "frontImage");
        // The drag plane gets no component here; only the root named "DrugPanel" is made.
        kit.Root("DrugPanel");
        Dialog(kit);
        GameObject log = kit.Root("InformationLog");
        InformationLogControl info = log.AddComponent<InformationLogControl>();
        // The log line template is the InformationLogLine prefab registered in RegisterTown, so
        // that registration must be in place before a town scene is built.
        SceneKit.Set(info, "m_LogLine", EngineHost.Prefab("InformationLogLine"));
        // New lines go under the log's "Lines" child.
        SceneKit.Set(info, "m_LogLines", SceneKit.Child(log, "Lines"));
        return root;
    }

    /// <summary>
    /// The side menu: the party's status (gold, items, time, guild ranks), the clock, and the
    /// buttons wired to SideMenuControl: facilities load their scene by name, the dungeon button
    /// goes through the node graph ("dungeon" connection of the hub node), rest sleeps.
    /// </summary>
    static SideMenuControl SideMenu(SceneKit kit, GameObject root, bool hub)
    {
        // The side menu is a child of the scene's canvas root; SideMenuHandler and SideMenuControl
        // share the panel object.
        GameObject panel = SceneKit.Child(root, "SideMenuPanel");
        panel.AddComponent<SideMenuHandler>();
        SideMenuControl menu = panel.AddComponent<SideMenuControl>();
        // The sleep image is made under the canvas root rather than the panel, and it starts
        // inactive. It becomes SideMenuControl's "m_frontImage" for the rest button.
        Image sleep = SceneKit.Add<Image>(root, "sleepImage");
        sleep.gameObject.SetActive(false);
        SceneKit.Set(menu, "m_frontImage", sleep);
        // With 44100 samples at 44100 Hz and one channel, this is a one-second mono clip; no
        // sample data is set on it here.
        menu.SleepSound = AudioClip.Create("sleep", 44100, 1, 44100, false);

        GameObject datas = SceneKit.Child(panel, "Datas");
        datas.AddComponent<SideMenuDataHandler>();
        SceneKit.Label(datas, "SaveTitle", "");
        SceneKit.Label(datas, "Levels", "");
        // Each Value is a Text with a valueSetControl holding the format. ItemCount and ItemCount2
        // use two placeholders ({0}/{1}); the others use one.
        Value(datas, "Gold", "Gold {0}");
        Value(datas, "ItemCount", "Items {0}/{1}");
        Value(datas, "ItemCount2", "Storage {0}/{1}");
        SceneKit.Label(datas, "Times", "");
        SceneKit.Label(datas, "Lv2", "");
        Value(datas, "Scr", "Score {0}");
        // Ts0 to Ts3 are in the same order as the four guilds in GuildPanel: fighters, thieves,
        // clerics, magicians.
        Value(datas, "Ts0", "Fighters {0}");
        Value(datas, "Ts1", "Thieves {0}");
        Value(datas, "Ts2", "Clerics {0}");
        Value(datas, "Ts3", "Magicians {0}");
        // The day and night images go into Datas, while the clock goes directly under the panel.
        DayClock(panel, datas);

        // Dungeon does not load a scene by name. It calls OnLoadRoots with the node graph
        // connection "dungeon", whereas every facility button calls OnLoadLevel with a scene name
        // registered in RegisterTown.
        SceneKit.Button(panel, "ButtonPanel/Top/dungeon_Button", "Dungeon", () => menu.OnLoadRoots("dungeon"));
        SceneKit.Button(panel, "ButtonPanel/Top/home_Button", "Home", () => menu.OnLoadLevel("top"));
        // This looks up one of the two buttons just made and deactivates it. Top passes true, so
        // "ButtonPanel/Top/home_Button" is hidden; each facility passes false, so
        // "ButtonPanel/Top/dungeon_Button" is hidden instead.
        SceneKit.Child(panel, "ButtonPanel/Top/" + (hub ? "home_Button" : "dungeon_Button")).SetActive(false);
        SceneKit.Button(panel, "ButtonPanel/Town/shop_Button", "Shop", () => menu.OnLoadLevel("shop"));
        SceneKit.Button(panel, "ButtonPanel/Town/workshop_Button", "Workshop", () => menu.OnLoadLevel("workshop"));
        SceneKit.Button(panel, "ButtonPanel/Town/kitchen_Button", "Kitchen", () => menu.OnLoadLevel("kitchen"));
        SceneKit.Button(panel, "ButtonPanel/Town/guild_Button", "Guild", () => menu.OnLoadLevel("guild"));
        SceneKit.Button(panel, "ButtonPanel/Town/quest_Button", "Quests", () => menu.OnLoadLevel("quest"));
        // Rest calls OnSleepEvent, the menu member given the sleep image and SleepSound above.
        SceneKit.Button(panel, "ButtonPanel/Town/rest_Button", "Rest", menu.OnSleepEvent);
        // The Systems group gets only a CanvasGroup here and no buttons.
        SceneKit.Child(panel, "ButtonPanel/Systems").AddComponent<CanvasGroup>();
        return menu;
    }

    /// <summary>The side menu's day and night images (in its Datas) and its clock.</summary>
    static void DayClock(GameObject panel, GameObject datas)
    {
        SceneKit.Add<Image>(datas, "ImageDay");
        SceneKit.Add<Image>(datas, "ImageNit");
        GameObject clock = SceneKit.Child(panel, "clock");
        // SideMenuClockHandler sits on the clock, whose children "back", "short" and "long" are
        // made right after it.
        clock.AddComponent<SideMenuClockHandler>();
        SceneKit.Child(clock, "back");
        SceneKit.Child(clock, "short");
        SceneKit.Child(clock, "long");
    }

    /// <summary>A number drawn into the Text beside it with a format, as valueSetControl does.</summary>
    static valueSetControl Value(GameObject parent, string path, string format)
    {
        // The label starts empty. The valueSetControl goes on the same object, with TextTarget
        // pointing at that label and fix holding the format string, and it is returned so that
        // callers can store it in fields such as "m_goldText".
        Text text = SceneKit.Label(parent, path, "");
        valueSetControl value = text.gameObject.AddComponent<valueSetControl>();
        value.TextTarget = text;
        value.fix = format;
        return value;
    }

    /// <summary>A tab of a toggle group; changed gets the toggle's new state.</summary>
    static Toggle Tab(GameObject group, string name, string label, UnityEngine.Events.UnityAction<bool> changed)
    {
        GameObject go = SceneKit.Child(group, name);
        // The Image is added before the Toggle, on the tab's own object.
        go.AddComponent<Image>();
        Toggle toggle = go.AddComponent<Toggle>();
        SceneKit.Label(go, "Label", label);
        // The group object must already carry a ToggleGroup, as every caller adds one with
        // SceneKit.Add<ToggleGroup>. Without one, GetComponent returns null and the tab is not
        // grouped.
        toggle.group = group.GetComponent<ToggleGroup>();
        // A null handler leaves the tab with no listener; the shop's "Buy" tab is built this way.
        // onValueChanged fires when a tab turns off as well as on, which is why the category
        // callers check the flag before acting.
        if (changed != null)
        {
            toggle.onValueChanged.AddListener(changed);
        }
        return toggle;
    }

    /// <summary>The quantity dialog (itemCountControl) with its digit buttons, OK and cancel.</summary>
    static itemCountControl CountDialog(GameObject parent)
    {
        GameObject go = SceneKit.Child(parent, "itemCount");
        itemCountControl count = go.AddComponent<itemCountControl>();
        SceneKit.Add<CanvasGroup>(go, "PanelBack");
        // Row i pairs the digit label digits[i] with Up i and Down i. For example, Up1 sits beside
        // "Text10" and calls OnCountUP(1).
        string[] digits = { "Text1", "Text10", "Text100" };
        for (int i = 0; i < 3; i++)
        {
            // n copies i because the lambdas run later. A C# for-loop variable is shared across
            // iterations, so capturing i directly would give every button the value 3.
            int n = i;
            Value(go, "PanelBack/PanelMain/" + digits[i], "{0}");
            SceneKit.Button(go, "PanelBack/PanelMain/Up" + i, "+", () => count.OnCountUP(n));
            SceneKit.Button(go, "PanelBack/PanelMain/Down" + i, "-", () => count.OnCountDown(n));
        }
        // Min and Max both go through OnReset and differ only in the argument: 0 for Min, 1 for
        // Max.
        SceneKit.Button(go, "PanelBack/PanelMain/ButtonMin", "Min", () => count.OnReset(0));
        SceneKit.Button(go, "PanelBack/PanelMain/ButtonMax", "Max", () => count.OnReset(1));
        // OK calls OnCountSubmin, and Cancel calls Hide, which closes the dialog.
        SceneKit.Button(go, "PanelBack/PanelMain/ButtonOk", "OK", count.OnCountSubmin);
        SceneKit.Button(go, "PanelBack/PanelMain/ButtonCan", "Cancel", count.Hide);
        return count;
    }

    /// <summary>
    /// Builds a page control with a page label and prev and next buttons that call pageMove(-1) and
    /// pageMove(1). Callers hook their own redraw onto its m_OnClick.
    /// </summary>
    static PageObjectHandler Pages(GameObject parent, string path)
    {
        GameObject go = SceneKit.Child(parent, path);
        PageObjectHandler pages = go.AddComponent<PageObjectHandler>();
        Value(go, "pageText", "Page {0}/{1}");
        SceneKit.Button(go, "prev", "<", () => pages.pageMove(-1));
        SceneKit.Button(go, "next", ">", () => pages.pageMove(1));
        return pages;
    }

    /// <summary>
    /// The guild box panel (ItemPanelHandlerGuild): category tabs, page buttons, the count of
    /// held items, and the item slots (ItemBoxHandler) named "item0".. that can be dragged.
    /// </summary>
    static ItemPanelHandlerGuild GuildBox(GameObject parent)
    {
        // The box panel gets a CanvasGroup before its ItemPanelHandlerGuild.
        GameObject go = SceneKit.Child(parent, "ItemPanelGuild");
        go.AddComponent<CanvasGroup>();
        ItemPanelHandlerGuild panel = go.AddComponent<ItemPanelHandlerGuild>();
        GameObject pages = SceneKit.Child(go, "PageObject2");
        PageObject2Handler page2 = pages.AddComponent<PageObject2Handler>();
        // The page buttons move PageObject2Handler, whose m_OnClick passes the move on to the box
        // panel's pageMove. A page change therefore goes button, then page2, then panel.
        page2.m_OnClick.AddListener(panel.pageMove);
        Value(pages, "Image/Page", "Page {0}/{1}");
        SceneKit.Button(pages, "prev", "<", () => page2.pageMove(-1));
        SceneKit.Button(pages, "next", ">", () => page2.pageMove(1));
        // "Cnt" uses two placeholders, in the form held/limit.
        Value(go, "Cnt", "{0}/{1}");
        // "Delete" is only made as an object here; nothing is wired to it.
        SceneKit.Child(go, "Delete");
        ToggleGroup tabs = SceneKit.Add<ToggleGroup>(go, "Tab");
        string[] names = { "All", "Weapons", "Armour", "Food", "Items", "Stones" };
        // This makes six tabs, tab0 to tab5. For example, turning on "tab3" (Food) calls
        // categoryMove(3), while the tab turning off at the same time calls nothing.
        for (int i = 0; i < names.Length; i++)
        {
            int n = i;
            Tab(tabs.gameObject, "tab" + i, names[i], on => { if (on) panel.categoryMove(n); });
        }
        SceneKit.Label(go, "SortCh/Text", "");
        ItemBoxHandler box = SceneKit.Add<ItemBoxHandler>(go, "ItemBox");
        // cname is set to "item", the prefix of the slot names "item0" onward.
        box.cname = "item";
        return panel;
    }

    // ---------------------------------------------------------------- shop

    static void Shop()
    {
        // Shop passes the out SceneControl so that its "m_ItemPanel" can be pointed at the guild
        // box below.
        var kit = new SceneKit();
        GameObject root = TownScene(kit, "ShopCanvas", out SceneControl scene);
        shopControl shop = root.AddComponent<shopControl>();
        GameObject panel = SceneKit.Child(root, "shop_Panel");
        Value(panel, "priceText", "Total {0}");
        Value(panel, "goldText", "Gold {0}");
        ItemShopPanelHandler list = SceneKit.Add<ItemShopPanelHandler>(panel, "ItemShopPanel");
        // Dropping a row of the shop list calls SetCart, which puts that item in the cart.
        list.OnEndDrug.AddListener(shop.SetCart);
        CartShopPanelHandler cart = SceneKit.Add<CartShopPanelHandler>(panel, "CartShopPanel");
        // The cart has two routes: dragging a cart entry calls DropCart, and clicking one calls
        // EditCart.
        cart.OnEndDrug.AddListener(shop.DropCart);
        cart.OnClick.AddListener(shop.EditCart);
        // Turning a page calls shop.OnPageMove through the page control's m_OnClick.
        PageObjectHandler pages = Pages(panel, "PageObject");
        pages.m_OnClick.AddListener(shop.OnPageMove);
        GameObject type = SceneKit.Add<ToggleGroup>(panel, "shop_BPanel/ShopType").gameObject;
        // "Buy" has no listener; only "Buy back" passes its on/off state to OnSetItemBuyMode.
        Tab(type, "shop_Button00", "Buy", null);
        Tab(type, "shop_Button01", "Buy back", shop.OnSetItemBuyMode);
        GameObject cate = SceneKit.Add<ToggleGroup>(panel, "shop_BPanel/ShopCate").gameObject;
        string[] tabs = { "All", "Weapons", "Shields", "Heads", "Bodies", "Arms", "Legs", "Accessories", "Materials" };
        // The names are "shop_Button1" plus i, so the nine categories run from shop_Button10 (All)
        // to shop_Button18 (Materials), and each calls categoryMove with its index only when it
        // turns on.
        for (int i = 0; i < tabs.Length; i++)
        {
            int n = i;
            Tab(cate, "shop_Button1" + i, tabs[i], on => { if (on) shop.categoryMove(n); });
        }
        SceneKit.Button(panel, "buyButton", "Buy", shop.ExecuteCart);
        SceneKit.Button(panel, "clearButton", "Clear cart", shop.ClearCart);
        // The quantity dialog hangs under the canvas root, and the shop keeps it as itemCountEdit.
        shop.itemCountEdit = CountDialog(root);

        ItemPanelHandlerGuild box = GuildBox(root);
        // Dropping a held item from the guild box calls OnSallEvent. The "Sell tab" button below
        // calls OnTabSallEvent with null.
        box.EndDrag.AddListener(shop.OnSallEvent);
        SceneKit.Button(box.gameObject, "SellTab", "Sell tab", () => shop.OnTabSallEvent(null));
        SceneKit.Set(scene, "m_ItemPanel", box.gameObject);
        // The side menu is added last, and false hides its Dungeon button.
        SideMenu(kit, root, false);
        kit.Done();
    }

    // ---------------------------------------------------------------- kitchen

    static void Kitchen()
    {
        var kit = new SceneKit();
        GameObject root = TownScene(kit, "KitchenCanvas", out _);
        kitchenControl kitchen = root.AddComponent<kitchenControl>();
        GameObject panel = SceneKit.Child(root, "shop_Panel");
        Value(panel, "priceText", "Total {0}");
        // The selected item display reuses the item prefab's parts built straight onto a scene
        // child, rather than a copy of the prefab.
        ItemPrefabParts(SceneKit.Child(panel, "SelectItemSmall"));
        GameObject list = SceneKit.Child(panel, "ItemShopPanel");
        // The ToggleGroup goes on the list before its handler, so the recipe rows made from
        // ItemToggleLPrefab can share one group.
        list.AddComponent<ToggleGroup>();
        ToggleListPanelHandler toggles = list.AddComponent<ToggleListPanelHandler>();
        SceneKit.Set(toggles, "Item", EngineHost.Prefab("ItemToggleLPrefab"));
        // OnClick is given a new coreButtonEvent here, and the listener is added to that new
        // event.
        toggles.OnClick = new coreButtonEvent();
        toggles.OnClick.AddListener(kitchen.OnSelectItem);
        // The cart view draws its entries from the "ItemPrefab" registered in RegisterTown.
        ToggleViewPanelHandler view = SceneKit.Add<ToggleViewPanelHandler>(panel, "CartPanel");
        SceneKit.Set(view, "Item", EngineHost.Prefab("ItemPrefab"));
        PageObjectHandler pages = Pages(panel, "PageObject");
        pages.m_OnClick.AddListener(kitchen.OnPageMove);
        SceneKit.Label(panel, "TextName", "");
        SceneKit.Label(panel, "TextComment", "");
        Value(panel, "TextCount", "x{0}");
        // Count calls EditCart and Cook calls ExecuteCart; the kitchen keeps the quantity dialog
        // as itemCountEdit.
        SceneKit.Button(panel, "countButton", "Count", kitchen.EditCart);
        SceneKit.Button(panel, "cookButton", "Cook", kitchen.ExecuteCart);
        kitchen.itemCountEdit = CountDialog(root);
        SideMenu(kit, root, false);
        kit.Done();
    }

    // ---------------------------------------------------------------- guild

    static void Guild()
    {
        var kit = new SceneKit();
        GameObject root = TownScene(kit, "GuildCanvas", out _);
        // GuildPanel puts guildControl on the same canvas root as SceneControl.
        GuildPanel(root);
        SideMenu(kit, root, false);
        kit.Done();
    }

    /// <summary>The guild's panel (guildControl): guild points, score and each guild's rank up.</summary>
    static void GuildPanel(GameObject root)
    {
        guildControl guild = root.AddComponent<guildControl>();
        GameObject panel = SceneKit.Child(root, "Panel");
        Value(panel, "gpointText", "Guild points {0}");
        // This format uses placeholders {0} and {2}.
        Value(panel, "spointText", "Score {0} (next point at {2})");
        string[] names = { "Fighters", "Thieves", "Clerics", "Magicians" };
        // This makes four blocks, block0 to block3, in the order of names. For example, the
        // rank-up button in block2 calls OnRankUp(2) for the clerics.
        for (int i = 0; i < 4; i++)
        {
            int n = i;
            GameObject block = SceneKit.Child(panel, "List/block" + i);
            SceneKit.Label(block, "name", names[i]);
            Value(block, "rankText", "Rank {0}");
            Value(block, "pointText", "Points {0}");
            Value(block, "costText", "Gold {0}");
            SceneKit.Button(block, "rankUp", "Rank up", () => guild.OnRankUp(n));
        }
    }

    // ---------------------------------------------------------------- quests

    static void Quest()
    {
        var kit = new SceneKit();
        GameObject root = TownScene(kit, "QuestCanvas", out _);
        questControl quest = root.AddComponent<questControl>();
        GameObject panel = SceneKit.Child(root, "Panel");
        // "List/Panel" gets a CanvasGroup and nothing else here.
        SceneKit.Add<CanvasGroup>(panel, "List/Panel");
        // The row template questControl clones for each quest; a click selects that quest.
        GameObject row = SceneKit.Child(panel, "List/row");
        // The row's Toggle is added before coreToggleExpander. ResetControlComponents then runs
        // before AddClick hooks OnSelectQuest onto the row.
        row.AddComponent<Toggle>();
        coreToggleExpander select = row.AddComponent<coreToggleExpander>();
        select.ResetControlComponents();
        select.AddClick(quest.OnSelectQuest);
        SceneKit.Label(row, "Labels", "");
        SceneKit.Label(row, "Label", "");
        SceneKit.Add<Image>(row, "Image");
        // questControl keeps the row object in "m_ToggleList".
        SceneKit.Set(quest, "m_ToggleList", row);
        SceneKit.Add<Image>(panel, "Image");
        SceneKit.Add<Image>(panel, "conImage");
        SceneKit.Label(panel, "titleText", "");
        SceneKit.Label(panel, "mainText", "");
        Value(panel, "LineText", "Progress {0}");
        // Both status labels, "Cleared" and "Under way", get fixed text here.
        SceneKit.Label(panel, "ClearText", "Cleared");
        SceneKit.Label(panel, "NowText", "Under way");
        // The accept button group: its first child's fourth child is the difficulty label.
        GameObject buttons = SceneKit.Child(panel, "GButton");
        buttons.AddComponent<CanvasGroup>();
        // Diff's children are made in the order down, up, mark, label, which puts "label" at child
        // index 3. Adding another child of Diff ahead of "label" would move it away from that
        // index.
        GameObject diff = SceneKit.Child(buttons, "Diff");
        // The difficulty steps go through OnUpDownDiff: -1 for down and +1 for up.
        SceneKit.Button(diff, "down", "-", () => quest.OnUpDownDiff(-1));
        SceneKit.Button(diff, "up", "+", () => quest.OnUpDownDiff(1));
        SceneKit.Child(diff, "mark");
        SceneKit.Label(diff, "label", "Berserk Lv");
        Value(diff, "Panel/Text", "{0}");
        SceneKit.Button(buttons, "applyButton", "Accept", quest.OnApplyQuest);
        // Withdraw is a child of the panel, not of the GButton group with Accept.
        SceneKit.Button(panel, "cancelButton", "Withdraw", quest.OnCancelQuest);
        GameObject medal = SceneKit.Child(panel, "medalQ");
        // The medal reward reuses the item prefab's parts on a child named "ItemSmallPrefab", with
        // its own count beside it.
        ItemPrefabParts(SceneKit.Child(medal, "ItemSmallPrefab"));
        Value(medal, "ValueText", "x{0}");
        SideMenu(kit, root, false);
        kit.Done();
    }

    // ---------------------------------------------------------------- workshop

    static void Workshop()
    {
        var kit = new SceneKit();
        // Workshop, like Shop, keeps the SceneControl so that its "m_ItemPanel" can be set to the
        // guild box.
        GameObject root = TownScene(kit, "WorkshopCanvas", out SceneControl scene);
        shop2Control shop2 = root.AddComponent<shop2Control>();
        GameObject panel = SceneKit.Child(root, "Panel");
        // One item view and one drop image are shared by shop2Control and by every workshop panel
        // built below.
        itemInfoViewBase info = ItemInfo(panel, "ItemInfo");
        Image drop = SceneKit.Add<Image>(panel, "ImageDrop");
        SceneKit.Set(shop2, "m_itemInfo", info);
        SceneKit.Set(shop2, "m_ImageDrop", drop);
        // The Value is stored directly as "m_goldText", since Value returns the valueSetControl it
        // creates.
        SceneKit.Set(shop2, "m_goldText", Value(panel, "goldText", "Gold {0}"));

        // Upgrade: the number of prefix points to add, its material and price.
        AddPrefixControl prefix = WorkshopPanel<AddPrefixControl>(panel, "AddPrefix", info, drop);
        GameObject prefixPanel = prefix.gameObject;
        // Changing the upgrade count redraws the panel through prefix.drawItems.
        AddCount(prefixPanel, prefix.drawItems);
        Value(prefixPanel, "countText", "Upgrade points {0}");
        Value(prefixPanel, "costText", "x{0}");
        SceneKit.Label(prefixPanel, "costName", "");
        ItemPrefabParts(SceneKit.Child(prefixPanel, "ItemSmallPrefab"));
        SceneKit.Button(prefixPanel, "executeButton", "Upgrade", prefix.ExecuteCart);

        // Magic stones: stones put in the cart (drag or double click from the bag) go into free
        // sockets for gold; a Stone Extractor takes them all out again.
        AddStoneControl stone = WorkshopPanel<AddStoneControl>(panel, "AddStone", info, drop);
        GameObject stonePanel = stone.gameObject;
        Value(stonePanel, "BreakText", "Extractors {0}");
        // The stone box is given a new coreButtonEvent, and its drop calls stone.DropBaseItem.
        StoneBoxHandler stones = SceneKit.Add<StoneBoxHandler>(stonePanel, "StoneBox");
        stones.EndDrag = new coreButtonEvent();
        stones.EndDrag.AddListener(stone.DropBaseItem);
        // This makes nine socket images, soket0 to soket8, under StonePanel. The sockets panel
        // below builds the same nine.
        for (int i = 0; i < 9; i++)
        {
            SceneKit.Add<Image>(stonePanel, "StonePanel/soket" + i);
        }
        SceneKit.Button(stonePanel, "executeButton", "Install", stone.ExecuteCart);
        SceneKit.Button(stonePanel, "removeButton", "Remove stones", stone.OnDropItem);

        // Break down: the materials the item gives (BreakerDataSet) for gold.
        BreakItemControl breaker = WorkshopPanel<BreakItemControl>(panel, "BreakItem", info, drop);
        GameObject breakPanel = breaker.gameObject;
        // The break panel's cart view uses the "ItemPrefab" template.
        SceneKit.Set(SceneKit.Add<ToggleViewPanelHandler>(breakPanel, "CartPanel"), "Item", EngineHost.Prefab("ItemPrefab"));
        Value(breakPanel, "BreakText", "Extractors {0}");
        SceneKit.Button(breakPanel, "executeButton", "Break down", breaker.ExecuteCart);
        // This button calls breaker.OnDropItem.
        SceneKit.Button(breakPanel, "removeButton", "Remove stones", breaker.OnDropItem);

        // Open sockets: two upgrade points and a material per socket, for gold.
        opneSocketsControl sockets = WorkshopPanel<opneSocketsControl>(panel, "opneSockets", info, drop);
        GameObject socketPanel = sockets.gameObject;
        AddCount(socketPanel, sockets.drawItems);
        // Only the sockets control is given its cost label, as "m_costText". The upgrade panel's
        // costText is built but not stored in a field here.
        SceneKit.Set(sockets, "m_costText", Value(socketPanel, "costText", "x{0}"));
        Value(socketPanel, "countText", "Sockets {0}");
        SceneKit.Label(socketPanel, "costName", "");
        ItemPrefabParts(SceneKit.Child(socketPanel, "ItemSmallPrefab"));
        for (int i = 0; i < 9; i++)
        {
            SceneKit.Add<Image>(socketPanel, "StonePanel/soket" + i);
        }
        SceneKit.Button(socketPanel, "executeButton", "Open", sockets.ExecuteCart);

        // Synthesize stones: pick a recipe from the stone list, set the number, pay gold and materials.
        GameObject exPanel = SceneKit.Child(panel, "ExStone");
        // ExStone is not built with WorkshopPanel. It gets priceTotal and m_itemInfo but no
        // "m_ImageDrop".
        ExStoneControl ex = exPanel.AddComponent<ExStoneControl>();
        SceneKit.Set(ex, "priceTotal", Value(exPanel, "priceText", "Cost {0}G"));
        SceneKit.Set(ex, "m_itemInfo", info);
        SceneKit.Set(SceneKit.Add<ToggleViewPanelHandler>(exPanel, "CartPanel"), "Item", EngineHost.Prefab("ItemPrefab"));
        GameObject exList = SceneKit.Child(exPanel, "ItemPanel");
        exList.AddComponent<ToggleGroup>();
        // Stone recipes are rows made from "StoneTogglePrefab" in a shared ToggleGroup. Clicking
        // one calls ex.SetSelectItem.
        ToggleViewStonePanelHandler exStones = exList.AddComponent<ToggleViewStonePanelHandler>();
        SceneKit.Set(exStones, "Item", EngineHost.Prefab("StoneTogglePrefab"));
        exStones.OnClick = new coreButtonEvent();
        exStones.OnClick.AddListener(ex.SetSelectItem);
        Value(exPanel, "CountText", "x{0}");
        SceneKit.Button(exPanel, "countButton", "Count", ex.EditCart);
        SceneKit.Button(exPanel, "executeButton", "Synthesize", ex.ExecuteCart);
        // Only the synthesis panel gets a quantity dialog in the workshop.
        ex.itemCountEdit = CountDialog(root);

        GameObject menu = SceneKit.Add<ToggleGroup>(panel, "Menu").gameObject;
        // Each menu tab passes its on/off state to its panel's SetActiveMenu. The upgrade tab has
        // its "m_IsOn" field set to true here; the other four are left as they are.
        SceneKit.Set(Tab(menu, "upgradeTab", "Upgrade", prefix.SetActiveMenu), "m_IsOn", true);
        Tab(menu, "stoneTab", "Magic stones", stone.SetActiveMenu);
        Tab(menu, "breakTab", "Break down", breaker.SetActiveMenu);
        Tab(menu, "socketTab", "Sockets", sockets.SetActiveMenu);
        Tab(menu, "synthTab", "Synthesize", ex.SetActiveMenu);

        ItemPanelHandlerGuild box = GuildBox(root);
        // A drop from the guild box reaches two listeners, shop2.SetBaseItem and then
        // stone.SetBaseItem, in the order they are added.
        box.EndDrag.AddListener(shop2.SetBaseItem);
        box.EndDrag.AddListener(stone.SetBaseItem);
        SceneKit.Set(scene, "m_ItemPanel", box.gameObject);
        SideMenu(kit, root, false);
        kit.Done();
    }

    /// <summary>A workshop panel's control (T on "name"): its total price, the item view and the drop image it draws on.</summary>
    static T WorkshopPanel<T>(GameObject panel, string name, itemInfoViewBase info, Image drop) where T : Component
    {
        // The fields are set by name, so T must have "priceTotal", "m_itemInfo" and "m_ImageDrop".
        // AddPrefixControl, AddStoneControl, BreakItemControl and opneSocketsControl are each
        // built this way. Each gets its own "priceText" label under its own panel.
        GameObject go = SceneKit.Child(panel, name);
        T control = go.AddComponent<T>();
        SceneKit.Set(control, "priceTotal", Value(go, "priceText", "Cost {0}G"));
        SceneKit.Set(control, "m_itemInfo", info);
        SceneKit.Set(control, "m_ImageDrop", drop);
        return control;
    }

    /// <summary>The count to add ("AddCount": up and down buttons), which redraws the panel as it changes.</summary>
    static void AddCount(GameObject parent, UnityEngine.Events.UnityAction draw)
    {
        GameObject count = SceneKit.Child(parent, "AddCount");
        AddCountHandler add = count.AddComponent<AddCountHandler>();
        Value(count, "TextUp", "+{0}");
        // OnClick is given a new UnityEvent, and draw is added to it. The up and down buttons call
        // AddCount(1) and AddCount(-1).
        add.OnClick = new UnityEngine.Events.UnityEvent();
        add.OnClick.AddListener(draw);
        SceneKit.Button(count, "up", "+", () => add.AddCount(1));
        SceneKit.Button(count, "down", "-", () => add.AddCount(-1));
    }

    /// <summary>The item detail view (itemInfoViewBase): name, slot, rank, price, upgrade, stones.</summary>
    static itemInfoViewBase ItemInfo(GameObject parent, string path)
    {
        GameObject go = SceneKit.Child(parent, path);
        itemInfoViewBase info = go.AddComponent<itemInfoViewBase>();
        // This makes eight text labels under "Panel", followed by the item and rank images.
        foreach (string t in new[] { "TextName", "TextEquip", "TextRank", "TextPrice", "TextEnchant", "TextStatus", "TextSocket", "TextComment" })
        {
            SceneKit.Label(go, "Panel/" + t, "");
        }
        SceneKit.Add<Image>(go, "Panel/ImageItem");
        SceneKit.Add<Image>(go, "Panel/ImageRank");
        return info;
    }

    // ---------------------------------------------------------------- prefabs

    /// <summary>A small item slot (itemCView): icon, rank and count, draggable.</summary>
    static GameObject ItemPrefab()
    {
        // Builds a bare RectTransform object that is not parented to any canvas, then adds the
        // shared slot parts.
        var go = new GameObject("ItemPrefab", typeof(RectTransform));
        ItemPrefabParts(go);
        return go;
    }

    static itemCView ItemPrefabParts(GameObject go)
    {
        // Image, Button and CanvasGroup come first; then Draggable, then itemCView and its
        // children.
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        go.AddComponent<CanvasGroup>();
        Draggable(go);
        itemCView view = go.AddComponent<itemCView>();
        Value(go, "Panel/TextCount", "x{0}");
        Value(go, "Panel/TextRank", "R{0}");
        SceneKit.Add<Image>(go, "Panel/ImageItem");
        SceneKit.Add<Image>(go, "Panel/ImageRank");
        // SetControlComponents runs after the view's child parts are created, matching the order
        // in every builder here.
        view.SetControlComponents();
        return view;
    }

    static void Draggable(GameObject go)
    {
        // The object drags itself: it is its own dragTarget, with enableDrag set.
        // SetControlComponents runs after both fields are set.
        coreDrugExpander drag = go.AddComponent<coreDrugExpander>();
        drag.dragTarget = go;
        drag.enableDrag = true;
        drag.SetControlComponents();
    }

    /// <summary>A shop row (itemLView): name, slot, price and rank, draggable to the cart.</summary>
    static GameObject ItemLPrefab()
    {
        // The shop row gets the same base parts and drag as ItemPrefab; only its view is an
        // itemLView.
        var go = new GameObject("ItemLPrefab", typeof(RectTransform));
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        go.AddComponent<CanvasGroup>();
        Draggable(go);
        ItemLParts(go);
        return go;
    }

    static void ItemLParts(GameObject go)
    {
        // itemLView draws two rank texts with the same format, "TextObject/TextRank" and
        // "Panel/TextRank2", plus a RawImage thumbnail.
        itemLView view = go.AddComponent<itemLView>();
        SceneKit.Label(go, "TextObject/TextName", "");
        SceneKit.Label(go, "TextObject/TextAdd", "");
        Value(go, "TextObject/TextPrice", "{0}G");
        Value(go, "TextObject/TextRank", "R{0}");
        Value(go, "Panel/TextRank2", "R{0}");
        SceneKit.Add<Image>(go, "Panel/ImageItem");
        SceneKit.Add<Image>(go, "Panel/ImageRank");
        SceneKit.Add<RawImage>(go, "TextObject/ImageThum");
        view.SetControlComponents();
    }

    /// <summary>A list row that is a toggle (coreToggleExpander).</summary>
    static GameObject TogglePrefab(string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.AddComponent<Image>();
        go.AddComponent<Toggle>();
        coreToggleExpander toggle = go.AddComponent<coreToggleExpander>();
        // ResetControlComponents runs before SetControlComponents on the fresh toggle.
        toggle.ResetControlComponents();
        toggle.SetControlComponents();
        return go;
    }

    /// <summary>A recipe row of the kitchen list: a toggle (coreToggleExpander) drawing an itemLView.</summary>
    static GameObject ItemToggleLPrefab()
    {
        // The recipe row carries both coreToggleExpander and itemLView. Unlike ItemLPrefab, it has
        // no Button, CanvasGroup or drag.
        GameObject go = TogglePrefab("ItemToggleLPrefab");
        ItemLParts(go);
        return go;
    }

    /// <summary>A stone of the synthesis list: a toggle (coreToggleExpander) drawing an itemCView.</summary>
    static GameObject StoneTogglePrefab()
    {
        GameObject go = TogglePrefab("StoneTogglePrefab");
        // The stone row draws an itemCView with the same children as ItemPrefabParts, but it is a
        // toggle with no Button, CanvasGroup or drag.
        itemCView view = go.AddComponent<itemCView>();
        Value(go, "Panel/TextCount", "x{0}");
        Value(go, "Panel/TextRank", "R{0}");
        SceneKit.Add<Image>(go, "Panel/ImageItem");
        SceneKit.Add<Image>(go, "Panel/ImageRank");
        view.SetControlComponents();
        return go;
    }

    static GameObject InformationLogLine()
    {
        var go = new GameObject("InformationLogLine", typeof(RectTransform));
        go.AddComponent<CanvasGroup>();
        // Each log line is a CanvasGroup with an InformationLogHandler and one Text child.
        // SetControlComponents runs after that Text is made.
        InformationLogHandler line = go.AddComponent<InformationLogHandler>();
        SceneKit.Label(go, "Text", "");
        line.SetControlComponents();
        return go;
    }
}
