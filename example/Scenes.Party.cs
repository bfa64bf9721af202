// The party screens: in the hub "top", the party screen (memberStatusControl) with the member bar
// (membersView), the status panel (midStatusControl), the inventory (inventoryControl: the bag and
// the skill palette) and the skill editor (SkillEditControl); the "storage" scene (bag and guild
// storage side by side); and the prefabs those panels instantiate.
using CoreSystem;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void RegisterParty()
    {
        EngineHost.RegisterScene("storage", Storage);
        EngineHost.RegisterPrefab("unitBlockPrefab", UnitBlockPrefab);
        EngineHost.RegisterPrefab("skillEditIconPrefab", SkillEditIconPrefab);
        EngineHost.RegisterPrefab("SkillViewPrefab", SkillViewPrefab);
    }

    /// <summary>
    /// The hub's party screen, shown at start in mode 0 (view, swap, equip, skills); the side
    /// menu gets the storage button, and the scene closes the screen when it changes scene.
    /// </summary>
    static partial void TopParty(SceneKit kit, GameObject root)
    {
        memberStatusControl party = PartyScreen(kit, "statusCanvas");
        party.enableStartShow = true;
        party.startShow = 0;
        SideMenuControl menu = root.GetComponentInChildren<SideMenuControl>();
        party.sideMenuPanel = menu;
        SceneKit.Button(menu.gameObject, "ButtonPanel/Town/storage_Button", "Storage", () => menu.OnLoadLevel("storage"));
        SceneKit.Set(root.GetComponent<SceneControl>(), "m_memberViewTop", party.gameObject);
        // The selected member's enchant list (the panel the party screen finds by name).
        SceneKit.Button(party.gameObject, "EnchantButton", "Enchants", () => party.EnchantPanel.Show());
    }

    static memberStatusControl PartyScreen(SceneKit kit, string name)
    {
        GameObject go = kit.Root(name);
        go.AddComponent<Canvas>();
        go.AddComponent<CanvasGroup>();
        memberStatusControl party = go.AddComponent<memberStatusControl>();
        GameObject members = SceneKit.Child(go, "memberPanelPrefab");
        members.AddComponent<membersView>();
        SceneKit.Child(members, "memberStatusUp");
        SkillEditControl skills = SkillEditPanel(go);
        midStatusControl status = StatusPanel(go, party, skills);
        InventoryPanel(go, status);
        return party;
    }

    /// <summary>
    /// The status panel: the member's data, the buttons (skills, swap mode, unequip all, close)
    /// and "dropImage", where an item dragged from the bag is equipped or eaten.
    /// </summary>
    static midStatusControl StatusPanel(GameObject parent, memberStatusControl party, SkillEditControl skills)
    {
        GameObject go = SceneKit.Child(parent, "unitStatusPanelPrefab");
        go.AddComponent<CanvasGroup>();
        midStatusControl status = go.AddComponent<midStatusControl>();
        SceneKit.Add<RawImage>(go, "unitImage");
        GameObject data = SceneKit.Child(go, "dataPanel");
        SceneKit.Label(data, "unitName", "");
        SceneKit.Label(data, "unitJob", "");
        Value(data, "unitLevel", "Lv {0}");
        Value(data, "unitReliance", "Trust {0}");
        Bar(data, "expImage", "Exp {0}/{1}");
        Bar(data, "hpImage", "HP {0}/{1}");
        Bar(data, "mpImage", "MP {0}/{1}");
        SceneKit.Add<valueSpControl>(data, "spImage");
        Value(data, "Skp", "Skill points {0}");
        foreach (string s in new[] { "Pow", "Def", "Agi", "Tec", "Mag", "Res" })
        {
            // The stat and the net rise or fall on it.
            Text text = SceneKit.Label(data, s, "");
            valueStaControl stat = text.gameObject.AddComponent<valueStaControl>();
            stat.TextTarget = text;
            stat.fix = "{1} ({2}{3})";
        }
        foreach (string s in new[] { "atk0", "atk1", "atk2", "mag0", "mag1", "mag2", "cle", "dfp0", "dfp1", "dfp2", "avd", "mdf0", "mdf1", "mdf2", "mdd", "spd" })
        {
            Value(data, "midStatusA_" + s, "{0}");
        }
        for (int i = 0; i < 12; i++)
        {
            SceneKit.Add<valueClassControl>(data, "midStatusA_res" + (i % 4) + (i / 4));
            SceneKit.Add<valueClassControl>(data, "midStatusA_tag" + (i % 6) + (i / 6));
            SceneKit.Add<Image>(data, "buffImage" + i);
            SceneKit.Add<Image>(data, "debuffImage" + i);
        }
        SceneKit.Add<Image>(go, "dropImage");
        SceneKit.Button(go, "sklButton", "Skills", skills.Show);
        SceneKit.Button(go, "excButton", "Swap", party.onExchengeMode);
        SceneKit.Button(go, "rejectButton", "Unequip all", () => status.OnRejectClick(null));
        SceneKit.Button(go, "HideButton", "Close", party.HideStatus);
        return status;
    }

    /// <summary>
    /// The inventory beside the status panel: the bag (ItemPanelHandler) with its category tabs,
    /// sort button and bin ("Delete"), and the skill palette (SkillSetPanelHandler).
    /// </summary>
    static void InventoryPanel(GameObject parent, midStatusControl status)
    {
        GameObject go = SceneKit.Child(parent, "inventoryPanelPrefab");
        go.AddComponent<Image>();
        inventoryControl inventory = go.AddComponent<inventoryControl>();
        inventory.StatusPanel = status;
        GameObject bag = SceneKit.Child(go, "ItemPanel");
        ItemPanelHandler items = bag.AddComponent<ItemPanelHandler>();
        Pages2(bag);
        Value(bag, "Cnt", "Bag {0}/{1}");
        SceneKit.Child(bag, "Delete");
        SceneKit.Child(bag, "bakButton").AddComponent<Button>();
        SceneKit.Child(bag, "retButton");
        SceneKit.Button(bag, "Swap", "Equipped", () => items.categoryMove(9));
        GameObject tabs = SceneKit.Add<ToggleGroup>(bag, "Tab").gameObject;
        string[] names = { "All", "Weapons", "Armour", "Food", "Items", "Books", "Intangible", "Ingredients", "Medicine", "Equipped" };
        for (int i = 0; i < names.Length; i++)
        {
            int n = i;
            SceneKit.Button(tabs, names[i], names[i], () => items.categoryMove(n));
        }
        SceneKit.Child(bag, "Sort");
        SceneKit.Button(bag, "SortCh", "", () => items.SetSortButton(-1));
        SceneKit.Add<ItemBoxHandler>(bag, "itemPanel").cname = "inv";
        SkillPalette(go);
    }

    /// <summary>
    /// A skill palette: the tabs of the three palettes, the set skills ("pskill0".."pskill8",
    /// dragged to reorder) over slots of the same names that take a skill dropped from the editor,
    /// and the button that clears the shown palette.
    /// </summary>
    static SkillSetPanelHandler SkillPalette(GameObject parent)
    {
        GameObject go = SceneKit.Child(parent, "SkillPanel");
        SkillSetPanelHandler palette = go.AddComponent<SkillSetPanelHandler>();
        GameObject list = SceneKit.Child(go, "itemPanel");
        for (int i = 0; i < 9; i++)
        {
            SceneKit.Add<Image>(list, "pskill" + i);
        }
        SkillViewPanelHandler view = list.AddComponent<SkillViewPanelHandler>();
        view.interactable = true;
        view.enableDrag = true;
        view.EndDrag.AddListener(palette.OnEndDrag);
        GameObject tabs = SceneKit.Add<ToggleGroup>(go, "Tab").gameObject;
        string[] names = { "skillA", "skillB", "skillC" };
        for (int i = 0; i < 3; i++)
        {
            int n = i;
            SceneKit.Button(tabs, names[i], "Palette " + (char)('A' + i), () => palette.pageMove(n));
        }
        SceneKit.Button(go, "clearButton", "Clear", () => palette.OnResetPalette(null));
        return palette;
    }

    /// <summary>
    /// The skill editor: the member's skill tree ("Panel", icons "skill0".. that a double click
    /// raises), the selected skill's data, the level buttons and its own palette to drop skills on.
    /// </summary>
    static SkillEditControl SkillEditPanel(GameObject parent)
    {
        GameObject go = SceneKit.Child(parent, "SkillEditPanelPrefab");
        SkillEditControl edit = go.AddComponent<SkillEditControl>();
        GameObject tree = SceneKit.Child(go, "Panel");
        tree.AddComponent<Image>();
        tree.AddComponent<ToggleGroup>();
        skillEditIconPanelHandler icons = tree.AddComponent<skillEditIconPanelHandler>();
        SkillSetPanelHandler palette = SkillPalette(go);
        icons.OnClick.AddListener(edit.OnPointerClickEvent);
        icons.OnEnter.AddListener(edit.OnPointerEnterEvent);
        icons.OnExit.AddListener(edit.OnPointerExitEvent);
        icons.EndDrag.AddListener(palette.OnSetEndDrag);
        GameObject data = SceneKit.Child(go, "DataPanel");
        SceneKit.Label(data, "NameText", "");
        SceneKit.Label(data, "MemoText", "");
        Value(data, "PowerText", "Power {0}");
        Value(data, "MpText", "MP {0}");
        Value(data, "LevelmText", "Lv {0}");
        Value(data, "RtText", "Recast {0}");
        SceneKit.Add<Image>(data, "skillImage");
        SceneKit.Add<RawImage>(data, "StarImage");
        Value(go, "ImageLevel/LevelText", "Level {0}/{1}");
        Value(go, "Image/SPointText", "Skill points {0}");
        Value(go, "Image/CPointText", "Cost {0}");
        for (int i = 0; i < 3; i++)
        {
            string p = "Premise/premise" + i;
            SceneKit.Add<Image>(go, p + "/Image");
            Value(go, p + "/Label", "Lv {0}");
            SceneKit.Label(go, p + "/Text", "");
        }
        Value(go, "Premise/penLevel/Point", "Needs Lv {0}");
        SceneKit.Button(go, "upButton", "+", () => edit.SetSkillLevel(1));
        SceneKit.Button(go, "downButton", "-", () => edit.SetSkillLevel(-1));
        SceneKit.Button(go, "applyButton", "Apply", edit.ApplySkillLevel);
        SceneKit.Button(go, "resetButton", "Reset", edit.OnResetSkillLevel);
        SceneKit.Button(go, "CloseButton", "Close", edit.Hide);
        return edit;
    }

    /// <summary>
    /// Guild storage, the guild's (guildControl, which its move-all buttons look up): the bag
    /// (ItemPanelGuild, the town's guild box panel) and the storage (ItembakPanelHandlerGuild,
    /// opened by the bag's "bakButton"); an item dragged from one box onto the other moves.
    /// </summary>
    static void Storage()
    {
        var kit = new SceneKit();
        GameObject root = TownScene(kit, "StorageCanvas", out SceneControl scene);
        GuildPanel(root);
        ItemPanelHandlerGuild bag = GuildBox(root);
        GameObject go = SceneKit.Child(root, "ItembakPanelGuild");
        go.AddComponent<CanvasGroup>();
        ItembakPanelHandlerGuild storage = go.AddComponent<ItembakPanelHandlerGuild>();
        Pages2(go);
        Value(go, "Cnt", "Storage {0}/{1}");
        SceneKit.Child(go, "Delete");
        SceneKit.Add<ToggleGroup>(go, "Tab");
        SceneKit.Child(go, "Sort");
        SceneKit.Button(go, "SortCh", "", () => storage.SetSortButton(-1));
        ItemBoxHandler box = SceneKit.Add<ItemBoxHandler>(go, "ItemBoxOut");
        box.cname = "out";
        box.countView = 2;
        bag.EndDrag.AddListener(storage.OnEndDragInbox);
        storage.EndDrag.AddListener(storage.OnEndDragOutbox);
        bag.bakButton = SceneKit.Button(bag.gameObject, "bakButton", "Storage", storage.Show).gameObject;
        SceneKit.Set(scene, "m_ItemPanel", bag.gameObject);
        SceneKit.Set(scene, "m_ItemPanel2", go);
        SideMenu(kit, root, false);
        kit.Done();
    }

    static void Pages2(GameObject parent)
    {
        GameObject go = SceneKit.Child(parent, "PageObject2");
        go.AddComponent<PageObject2Handler>();
        Value(go, "Image/Page", "Page {0}/{1}");
    }

    /// <summary>A bar drawn as text, as valueBarControl does with its format.</summary>
    static valueBarControl Bar(GameObject parent, string path, string format)
    {
        Text text = SceneKit.Label(parent, path, "");
        valueBarControl bar = text.gameObject.AddComponent<valueBarControl>();
        bar.TextTarget = text;
        bar.fix = format;
        return bar;
    }

    /// <summary>A member card: face, name, level and HP/MP, clicked to select and dragged to swap.</summary>
    static GameObject UnitBlockPrefab()
    {
        var go = new GameObject("unitBlockPrefab", typeof(RectTransform));
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        go.AddComponent<CanvasGroup>();
        Draggable(go);
        unitBlockControl unit = go.AddComponent<unitBlockControl>();
        SceneKit.Label(go, "Panel/Status/TextName", "");
        SceneKit.Label(go, "Panel/Status/TextLevel", "");
        Bar(go, "Panel/Status/hpImage", "HP {0}/{1}");
        Bar(go, "Panel/Status/mpImage", "MP {0}/{1}");
        SceneKit.Child(go, "Panel/LimitBreak");
        SceneKit.Add<Image>(go, "Panel/ImageFace");
        unit.SetControlComponents();
        return go;
    }

    /// <summary>A skill of the skill tree: its level, clicked to select, dragged to a palette.</summary>
    static GameObject SkillEditIconPrefab()
    {
        var go = new GameObject("skillEditIconPrefab", typeof(RectTransform));
        go.AddComponent<Image>();
        go.AddComponent<Toggle>();
        go.AddComponent<CanvasGroup>();
        coreToggleExpander toggle = go.AddComponent<coreToggleExpander>();
        toggle.SetControlComponents();
        coreToggleDrugExpander drag = go.AddComponent<coreToggleDrugExpander>();
        SceneKit.Set(drag, "m_ButtonTarget", toggle);
        drag.dragTarget = go;
        skillEditIconHandler icon = go.AddComponent<skillEditIconHandler>();
        SceneKit.Label(go, "Label", "");
        SceneKit.Add<Image>(go, "Image");
        SceneKit.Add<RawImage>(go, "StarImage");
        icon.SetControlComponents();
        return go;
    }

    /// <summary>A skill set on a palette: its name and level, dragged to reorder.</summary>
    static GameObject SkillViewPrefab()
    {
        var go = new GameObject("SkillViewPrefab", typeof(RectTransform));
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        go.AddComponent<CanvasGroup>();
        coreButtonExpander button = go.AddComponent<coreButtonExpander>();
        button.SetControlComponents();
        coreButtonDrugExpander drag = go.AddComponent<coreButtonDrugExpander>();
        SceneKit.Set(drag, "m_ButtonTarget", button);
        drag.dragTarget = go;
        SkillViewHandler view = go.AddComponent<SkillViewHandler>();
        SceneKit.Label(go, "Text", "");
        SceneKit.Add<Image>(go, "Image");
        SceneKit.Add<RawImage>(go, "StarImage");
        view.SetControlComponents();
        return go;
    }
}
