// The dungeon's party screen and temp box: "statusCanvasMain" (the party screen, opened from a
// member of the dungeon's member bar, with the targets of items and skills used on members,
// memberSelectControl2) and what the temp box "tempBox" needs beside its drops (the guild box and
// the buttons to move or discard them).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void DungeonParty(SceneKit kit, GameObject ui, InputDGMNControl menu)
    {
        GameObject go = menu.statusCanvasMain;
        go.AddComponent<Canvas>();
        go.AddComponent<CanvasGroup>();
        memberStatusControl party = go.AddComponent<memberStatusControl>();
        party.enableDungeonUI = true;
        GameObject members = SceneKit.Child(go, "memberPanelPrefab");
        membersView view = members.AddComponent<membersView>();
        SceneKit.Child(members, "memberStatusUp");
        SkillEditControl skills = SkillEditPanel(go);
        midStatusControl status = StatusPanel(go, party, skills);
        status.enableDungeonUI = true;
        InventoryPanel(go, status);
        memberSelectControl2 use = MemberTargets(go);
        SceneKit.Set(use, "m_membersview", view);
        ItemPanelHandler bag = go.transform.Find("inventoryPanelPrefab/ItemPanel").GetComponent<ItemPanelHandler>();
        bag.BeginDrag.AddListener(use.OnBeginDrag);
        bag.EndDrag.AddListener(use.OnEndDragUse);
        SkillViewPanelHandler palette = go.transform.Find("inventoryPanelPrefab/SkillPanel/itemPanel").GetComponent<SkillViewPanelHandler>();
        palette.BeginDrag.AddListener(use.OnBeginDrag);
        palette.EndDrag.AddListener(use.OnEndDragUse);

        // A member clicked on the dungeon's member bar closes the bar and opens the party screen on them.
        membersViewSelecter bar = menu.memberPanelSelecterPrefab.GetComponent<membersViewSelecter>();
        bar.PointerClick.AddListener(menu.statusCanvasDungeon.GetComponent<memberStatusControlView>().OnDungeonHide);
        bar.PointerClick.AddListener(e => party.ShowDungeon());
        // The side menu's home button (which the status panel's Shift and right click press) closes
        // the screen back to the floor: the member bar shows again and the floor takes the keys.
        Button home = SceneKit.Button(go, "SideMenuPanel/ButtonPanel/Dun/home_Button", "Back", party.HideAll);
        home.onClick.AddListener(menu.MemberStatusShow);
        home.onClick.AddListener(menu.nTInput.GetComponent<NTInputCheck>().DungeonInputOn);

        GameObject temp = menu.itemTempPanel;
        TempSceneControl box = menu.tempBox.GetComponent<TempSceneControl>();
        temp.GetComponent<ItemTempPanelHandler>().EndDrag.AddListener(box.OnEndDragGetbox);
        SceneKit.Button(temp, "MoveAll", "Move all", box.OnAllMove);
        SceneKit.Button(temp, "DeleteAll", "Discard all", box.OnAllDelet);
        // Shown (and drawn) with the drops when the box opens.
        GuildBox(menu.tempBox).gameObject.SetActive(false);
    }

    /// <summary>
    /// The targets an item or skill dragged from the bag or palette is dropped on, by its scope:
    /// a member ("unit0".."unit5"), a row, the party, everyone; and the effect shown on each member.
    /// </summary>
    static memberSelectControl2 MemberTargets(GameObject parent)
    {
        GameObject go = SceneKit.Child(parent, "memberSelectPanel");
        go.AddComponent<CanvasGroup>();
        SceneKit.Add<Image>(go, "allunit");
        SceneKit.Add<Image>(go, "allunit2");
        SceneKit.Add<Image>(go, "selectFrontBack/frontunit");
        SceneKit.Add<Image>(go, "selectFrontBack/backunit");
        for (int i = 0; i < 6; i++)
        {
            SceneKit.Add<Image>(go, "selectUnits/unit" + i);
            SceneKit.Add<RawImage>(go, "efx/RawImage" + i);
        }
        memberSelectControl2 use = go.AddComponent<memberSelectControl2>();
        use.movies = new[] { new MovieTexture { duration = 1f }, new MovieTexture { duration = 1f }, new MovieTexture { duration = 1f } };
        return use;
    }
}
