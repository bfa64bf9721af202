/*
 * Runs the guild storage panel. It builds the category list for the storage side, sorts and pages
 * it into an ItemBoxHandler, and slides in and out with DOTween. Items move between an item's
 * count[1] and count[2] by drag-and-drop or by two generated bulk buttons, and space is checked
 * against FGRMaxCount(1) and FGRMaxCount(2). Every redraw goes through categoryMove: Show,
 * SetSortButton, OnDrawUpdate and each move end there. Show and HideShort lock the event system,
 * and it is unlocked when their motion ends.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UIMod;
using UnityEngine;
using UnityEngine.UI;

public class ItembakPanelHandlerGuild : ComponentsControlBase, IDrawUpdateHandler, UnityEngine.EventSystems.IEventSystemHandler, IShowHideHandler, UnityEngine.EventSystems.IScrollHandler
{
    [SerializeField]
    private ItemBoxHandler m_itemBox;

    private List<ItemDataSet> vItems;

    public PageObject2Handler PageObject2;

    public CoreSystem.valueSetControl CntText;

    /// <summary>
    /// Static, so the last chosen tab is kept across instances and between openings; ShowMotion
    /// redraws it.
    /// </summary>
    public static int category;

    public ToggleGroup TabButtons;

    public GameObject deletePanel;

    public GameObject SortButton;

    public Text SortChButton;

    private int m_sortMode;

    public CoreSystem.coreButtonEvent EndDrag;

    /// <summary>
    /// Reads the live user item list on each access rather than keeping a copy.
    /// </summary>
    private List<ItemDataSet> items
    {
        get
        {
            return gameDatas.Instance.userData.userItem;
        }
    }

    /// <summary>
    /// Gives the zero-based index of the last page. For example, 30 items gives 1 - 1 = 0, 31 items
    /// gives 1, and 0 items gives -1, which is clamped to 0. The division is integer division
    /// before Floor.
    /// </summary>
    public double pageMax
    {
        get
        {
            float num = Mathf.Floor((float)(this.vItems.Count / 30));
            if (this.vItems.Count % 30 == 0)
            {
                --num;
            }
            if ((double)num < 0.0)
            {
                num = 0.0f;
            }
            return (double)num;
        }
    }

    public override void ResetControlComponents()
    {
        CntText = (CoreSystem.valueSetControl)null;
        deletePanel = (GameObject)null;
        TabButtons = (ToggleGroup)null;
        this.SetControlComponents();
    }

    public override void SetControlComponents()
    {
        this.PageObject2 = this.CheckComponents<PageObject2Handler>(this.PageObject2, "PageObject2");
        this.CntText = this.CheckComponents<CoreSystem.valueSetControl>(this.CntText, "Cnt");
        this.deletePanel = this.CheckGameObjects(this.deletePanel, "Delete");
        this.TabButtons = this.CheckComponents<ToggleGroup>(this.TabButtons, "Tab");
        this.SortButton = this.SetCheckComponents<GameObject>(this.SortButton, "Sort");
        this.SortChButton = this.SetCheckComponents<Text>(this.SortChButton, "SortCh/Text");
        this.m_itemBox = this.SetCheckComponents<ItemBoxHandler>(this.m_itemBox, "ItemBoxOut");
    }

    private void Awake()
    {
        this.vItems = new List<ItemDataSet>();
        // The serialized EndDrag event gets OnEndDragDust before it is passed to the item box, so
        // every slot created afterwards reports drag ends here.
        this.EndDrag.AddListener(new UnityEngine.Events.UnityAction<CoreSystem.coreButtonEventData>(this.OnEndDragDust));
        CoreSystem.coreDrugExpander.DrugPlane = "DrugPanel";
        this.m_itemBox.SetEndDrag(this.EndDrag);
        // SetSortButton ends in OnDrawUpdate, so this performs a first draw and needs vItems
        // created above.
        this.SetSortButton(this.m_sortMode);
        this.canvasGroup.blocksRaycasts = false;
        this.gameObject.SetActive(false);
        UIMod.DeleteItems.Init(deletePanel);
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Slides back to x 0 over 0.3 s and then deactivates the object. Hide instead slides to x 305
    /// and leaves the object active.
    /// </summary>
    public void HideShort()
    {
        if (!this.m_isShow || !this.gameObject.activeSelf)
            return;
        CoreSystem.coreButtonExpander.LockEventSystem();
        this.StartCoroutine(this.HideShortMotion());
    }

    private IEnumerator HideShortMotion()
    {
        canvasGroup.blocksRaycasts = false;
        var rt = GetComponent<RectTransform>();
        rt.DOAnchorPos(new Vector2(0f, 0f), Settings.Instance.Duration(0.3f), false).SetEase(Ease.OutCubic);
        // The tween runs while the coroutine waits the same duration, so the state flags change
        // only after the slide finishes.
        yield return new WaitForSeconds(Settings.Instance.Duration(0.3f));
        m_isShow = false;
        gameObject.SetActive(false);
        CoreSystem.coreButtonExpander.UnlockEventSystem();
    }

    public void Show()
    {
        // Repeated calls while shown return early and so neither restart the motion nor lock the
        // event system again.
        if (this.m_isShow)
            return;
        CoreSystem.coreButtonExpander.LockEventSystem();
        this.m_isShow = true;
        this.gameObject.SetActive(true);
        this.StartCoroutine(this.ShowMotion());
    }

    private IEnumerator ShowMotion()
    {
        // Redraws before sliding in so the list reflects current data.
        categoryMove(category);
        m_itemBox.Show();
        var rt = GetComponent<RectTransform>();
        rt.DOAnchorPos(new Vector2(-305f, 0f), Settings.Instance.Duration(0.5f), false)
          .SetEase(Ease.OutCubic)
          .OnComplete(CoreSystem.coreButtonExpander.UnlockEventSystem);
        yield return new WaitForSeconds(Settings.Instance.Duration(0.5f));
        CoreSystem.coreButtonExpander.UnlockEventSystem();
        // Raycasts are enabled only after the slide, so slots cannot be dragged while the panel is
        // still moving.
        canvasGroup.blocksRaycasts = true;
    }

    public void Hide()
    {
        if (!this.m_isShow || !this.gameObject.activeSelf)
            return;
        this.StartCoroutine(this.HideMotion());
    }

    private IEnumerator HideMotion()
    {
        canvasGroup.blocksRaycasts = false;
        var rt = GetComponent<RectTransform>();
        rt.DOAnchorPos(new Vector2(305f, 0f), Settings.Instance.Duration(0.5f), false).SetEase(Ease.OutCubic);
        yield return new WaitForSeconds(Settings.Instance.Duration(0.5f));
        m_isShow = false;
    }

    public void categoryMove(int n)
    {
        category = n;
        if (category < 0)
            category = 0;
        // The list is built for this category with index 2, the same index used for count[2] and
        // FGRMaxCount(2).
        this.vItems = ItemPanelHandler.GetItemLists(this.items, category, 2);
        ItemPanelHandler.sortItem(this.vItems, this.m_sortMode);
        this.PageObject2.pageMax = (int)this.pageMax;
        // Pulls the current page back when the list has shrunk, e.g. after the last item on the
        // final page leaves.
        if (this.PageObject2.pages > this.PageObject2.pageMax)
            this.PageObject2.pages = this.PageObject2.pageMax;
        this.CntText.Set((double)inventoryControl.itemMaxCount(2), (double)gameDatas.Instance.userData.GuildData.FGRMaxCount(2));
        CoreSystem.coreToggleExpander.SetToggleGroup(this.TabButtons, category);
        this.m_itemBox.drawItems(this.vItems, this.PageObject2.pages);
    }

    public void SetSortButton(int n)
    {
        this.m_sortMode = ItemPanelHandler.SetSortButtonExec(this.m_sortMode, n, this.SortChButton);
        this.OnDrawUpdate();
    }

    /// <summary>
    /// Draws from PageObject2.pages, so the page object must update its page before calling; n and
    /// m are not read.
    /// </summary>
    public void pageMove(int n, int m)
    {
        this.m_itemBox.drawItems(this.vItems, this.PageObject2.pages);
    }

    public void OnPointerClick(CoreSystem.coreButtonEventData ev)
    {
    }

    public void OnEndDragDust(CoreSystem.coreButtonEventData ev)
    {
        if ((Object)ev.selectTarget == (Object)null || (Object)ev.selectTargetDrop == (Object)null)
            return;
        itemCView component = ev.selectTarget.GetComponent<itemCView>();
        // Deletion needs all three conditions: disposal below 1, a nonzero count[1] or count[2],
        // and a drop target named "Delete".
        if (component.itemData.article.disposal >= 1 || component.itemData.count[1] == 0 && component.itemData.count[2] == 0 || !((Object)ev.selectTargetDrop).name.Equals("Delete"))
            return;
        ItemPanelHandler.DustExec(component.itemData, 2);
        this.OnDrawUpdate();
    }

    public void OnEndDragInbox(CoreSystem.coreButtonEventData ev)
    {
        // Accepts a drop on "ItemBoxOut" or on any object whose name starts with "invbox".
        if ((Object)ev.selectTargetDrop == (Object)null || !((Object)ev.selectTargetDrop).name.Equals("ItemBoxOut") && ((Object)ev.selectTargetDrop).name.IndexOf("invbox") != 0)
            return;
        itemCView component = ev.selectTarget.GetComponent<itemCView>();
        // Rejects category 24 and above, and any move that would exceed the limit. For example,
        // with 49 of 50 used, 49 + 1 = 50 is allowed, while with 50 used the move is refused.
        if (component.itemData.category >= 24 || (double)(inventoryControl.itemMaxCount(2) + 1) > (double)gameDatas.Instance.userData.GuildData.FGRMaxCount(2))
            return;
        if (component.itemData.count[2] < 0)
            component.itemData.count[2] = 0;
        // Category 23 adds onto the stored amount, while any other category overwrites it. The
        // source is then zeroed and the target capped, so 800 + 300 becomes 999.
        if (component.itemData.category == 23)
            component.itemData.count[2] += component.itemData.count[1];
        else
            component.itemData.count[2] = component.itemData.count[1];
        component.itemData.count[1] = 0;
        if (component.itemData.count[2] > 999)
            component.itemData.count[2] = 999;
        this.OnDrawUpdate();
        // Also asks the panel registered as "ItemPanelGuild" to redraw.
        DrawUpdateHandler.CallDrawUpdate("ItemPanelGuild");
    }

    public void OnEndDragOutbox(CoreSystem.coreButtonEventData ev)
    {
        // Accepts a drop on "ItemBox" or on any name starting with "inv". Unlike the drop into
        // storage, no category limit is checked afterwards.
        if ((Object)ev.selectTargetDrop == (Object)null || !((Object)ev.selectTargetDrop).name.Equals("ItemBox") && ((Object)ev.selectTargetDrop).name.IndexOf("inv") != 0)
            return;
        itemCView component = ev.selectTarget.GetComponent<itemCView>();
        if ((double)(inventoryControl.itemMaxCount(1) + 1) > (double)gameDatas.Instance.userData.GuildData.FGRMaxCount(1))
            return;
        if (component.itemData.count[2] < 0)
            component.itemData.count[2] = 0;
        if (component.itemData.category == 23)
            component.itemData.count[1] += component.itemData.count[2];
        else
            component.itemData.count[1] = component.itemData.count[2];
        component.itemData.count[2] = 0;
        if (component.itemData.count[1] > 999)
            component.itemData.count[1] = 999;
        this.OnDrawUpdate();
        DrawUpdateHandler.CallDrawUpdate("ItemPanelGuild");
    }

    public void OnDrawUpdate()
    {
        this.categoryMove(category);
    }

    public bool enableItemDrop = true;
    /// <summary>
    /// Bulk-move buttons and the button template, sprite and font copied from the SortCh header
    /// button.
    /// </summary>
    Button btnMoveToInventory;
    Button btnMoveToStorage;
    Button buttonBase;
    Sprite buttonBackground;
    Font buttonFont;

    /// <summary>
    /// Anchors the new button to the panel's bottom-left corner at 50×30. It copies the template's
    /// sprite-swap states, sliced background and font so it matches the sort button.
    /// </summary>
    private Button CreateButton(string name, string label, Vector2 position)
    {
        var button = UIMod.Utilities.CreateButton(name, label, rectTransform);

        button.transition = Selectable.Transition.SpriteSwap;
        button.spriteState = buttonBase.spriteState;

        var rectTransform2 = button.transform as RectTransform;
        rectTransform2.anchorMin = Vector2.zero;
        rectTransform2.anchorMax = Vector2.zero;
        rectTransform2.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 50);
        rectTransform2.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 30);
        rectTransform2.anchoredPosition = position;

        var image = button.targetGraphic as Image;
        image.sprite = buttonBackground;
        image.type = Image.Type.Sliced;

        button.GetComponentInChildren<Text>().font = buttonFont;

        return button;
    }

    protected void OnEnable()
    {
        // The buttons are built once, on the first enable, and later enables only reactivate them.
        // This needs a "SortCh" child with a Button, an Image and a "Text" child.
        if (btnMoveToInventory == null) {
            var headerTransform = rectTransform.Find("SortCh");

            var headerButton = headerTransform.GetComponent<Button>();
            buttonBase = headerButton.GetComponent<Button>();
            buttonBackground = headerButton.GetComponent<Image>().sprite;
            buttonFont = headerTransform.Find("Text").GetComponent<Text>().font;

            // Positions are measured from the bottom-left corner: the storage button sits at x 10,
            // the inventory button at x 70, both at y 70.
            btnMoveToStorage = CreateButton("btnMoveToStorage", "⇇", new Vector2(10, 70));
            btnMoveToStorage.onClick.AddListener(MoveAllToStorage);

            btnMoveToInventory = CreateButton("ButtonMoveToInventory", "⇉", new Vector2(70, 70));
            btnMoveToInventory.onClick.AddListener(MoveAllToInventory);
        }

        btnMoveToInventory.gameObject.SetActive(true);
        btnMoveToStorage.gameObject.SetActive(true);
    }

    protected void OnDisable()
    {
        if (btnMoveToInventory != null)
            btnMoveToInventory.gameObject.SetActive(false);

        if (btnMoveToStorage != null)
            btnMoveToStorage.gameObject.SetActive(false);
    }

    protected void OnDestroy()
    {
        if (btnMoveToInventory != null) {
            btnMoveToInventory.onClick.RemoveListener(MoveAllToInventory);
            Destroy(btnMoveToInventory);
        }
        if (btnMoveToStorage != null) {
            btnMoveToStorage.onClick.RemoveListener(MoveAllToStorage);
            Destroy(btnMoveToStorage);
        }
    }

    /// <summary>
    /// Full once the used count reaches the limit. For whole counts this is the same threshold as
    /// the drag handlers' count + 1 &gt; max test.
    /// </summary>
    bool InventoryIsFull()
    {
        return inventoryControl.itemMaxCount(1) >= gameDatas.Instance.userData.GuildData.FGRMaxCount(1);
    }

    bool StorageIsFull()
    {
        return inventoryControl.itemMaxCount(2) >= gameDatas.Instance.userData.GuildData.FGRMaxCount(2);
    }

    void MoveAllToInventory()
    {
        // Goes through the storage list of the current category, with no category filter, as in
        // the drag-out handler. The fullness test runs before each item.
        foreach (var item in vItems) {
            if (InventoryIsFull()) break; // no more room in inventory!
            if (item.count[2] < 0)
                item.count[2] = 0;
            if (item.category == 23)
                item.count[1] += item.count[2];
            else
                item.count[1] = item.count[2];
            item.count[2] = 0;
            if (item.count[1] > 999)
                item.count[1] = 999;
        }
        OnDrawUpdate();
        DrawUpdateHandler.CallDrawUpdate("ItemPanelGuild");
    }

    /// <summary>
    /// Returns the whole list the guild inventory panel last passed to drawItems, not just its
    /// visible page.
    /// </summary>
    List<ItemDataSet> GetInventoryItems()
    {
        // Reference the same inventory items that will be used when the inventory tab will be shown
        var guildPanel = GetComponentInParent<guildControl>();
        var itemPanel = guildPanel.GetComponentInChildren<ItemPanelHandlerGuild>();
        return itemPanel.GetComponentInChildren<ItemBoxHandler>().vItems;
    }

    void MoveAllToStorage()
    {
        foreach (var item in GetInventoryItems()) {
            // Only categories below 24 can go to storage, matching OnEndDragInbox.
            if (item.category < 24) {
                if (StorageIsFull()) break; // no more room in storage!
                if (item.count[2] < 0)
                    item.count[2] = 0;
                if (item.category == 23)
                    item.count[2] += item.count[1];
                else
                    item.count[2] = item.count[1];
                item.count[1] = 0;
                if (item.count[2] > 999)
                    item.count[2] = 999;
            }
        }
        OnDrawUpdate();
        DrawUpdateHandler.CallDrawUpdate("ItemPanelGuild");
    }

    public void OnScroll(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Scrolling down (negative y) moves forward one page and scrolling up moves back one.
        PageObject2.pageMove(eventData.scrollDelta.y < 0 ? 1 : -1);
    }
}
