/*
 * Runs the kitchen screen. Recipes are the category-22 entries of the item master data, and
 * categoryMove keeps those that KitchenConditions lists ingredients for, priced at their making
 * cost, in pages of ten. Selecting a recipe resets the batch count to 1. drawItems then shows the
 * ingredients scaled by that count, whether the user holds enough of each, and the total price.
 * ExecuteCartExec checks the conditions, charges gold, moves ingredients from count[1] into
 * count[3] and adds one new item per craft. It then rebuilds the list and redraws the panel named
 * ItemPanel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using CoreSystem;

public class kitchenControl : SceneControlBase, IDrawUpdateHandler, IScrollHandler
{
    public itemCountControl itemCountEdit;

    /// <summary>
    /// All recipe entries of category 22, loaded once in Awake.
    /// </summary>
    List<ItemDataSet> items;
    List<ItemDataSet> uitems { get { return gameDatas.Instance.userData.userItem; } }
    List<ItemDataSet> bitems { get { return gameDatas.Instance.userData.usedItem; } }

    /// <summary>
    /// Copies of the craftable recipes, each carrying its making price in priceUnique. This is the
    /// paged list.
    /// </summary>
    List<ItemDataSet> vItems;

    public List<ItemDataSet> carts = new List<ItemDataSet>();
    [SerializeField] CoreSystem.valueControl priceTotal;
    [SerializeField] itemCView m_SelectItemSmall;

    public int pages;
    public int pageMax;
    public int TotalCount;
    /// <summary>
    /// Set by drawItems and charged by ExecuteCartExec, so drawItems must run after any change to
    /// the selection or the count.
    /// </summary>
    public int priceTotalCount;
    /// <summary>
    /// Flat pairs of (item index, amount per craft): {12, 2, 40, 1} means 2 of item 12 and 1 of
    /// item 40.
    /// </summary>
    public int[] sourceItem;

    [SerializeField] ToggleListPanelHandler m_ItemkitchenPanelHandler;
    [SerializeField] ToggleViewPanelHandler m_ToggleViewPanelHandler;

    [SerializeField] PageObjectHandler m_pageObjectHandler;

    [System.NonSerialized]
    public ItemDataSet selectItems;

    [SerializeField] Text m_TextName;
    [SerializeField] Text m_TextComment;
    [SerializeField] valueSetControl m_TextCount;

    public AudioClip ExecuteCartSound;

    public override void ResetControlComponents()
    {
        priceTotal = null;
        m_SelectItemSmall = null;
        m_ToggleViewPanelHandler = null;

        SetControlComponents();
    }

    public override void SetControlComponents()
    {
        priceTotal       = CheckComponents<valueControl      >(priceTotal      , "shop_Panel/priceText"      );
        m_SelectItemSmall= CheckComponents<itemCView         >(m_SelectItemSmall, "shop_Panel/SelectItemSmall");

        m_ItemkitchenPanelHandler = CheckComponents<ToggleListPanelHandler>(m_ItemkitchenPanelHandler, "shop_Panel/ItemShopPanel");
        m_ToggleViewPanelHandler  = CheckComponents<ToggleViewPanelHandler>(m_ToggleViewPanelHandler , "shop_Panel/CartPanel"    );

        m_pageObjectHandler = CheckComponents<PageObjectHandler>(m_pageObjectHandler, "shop_Panel/PageObject");

        m_TextName    = SetCheckComponents<Text           >(m_TextName   , "shop_Panel/TextName"   );
        m_TextComment = SetCheckComponents<Text           >(m_TextComment, "shop_Panel/TextComment");
        m_TextCount   = SetCheckComponents<valueSetControl>(m_TextCount  , "shop_Panel/TextCount"  );
    }

    void Awake()
    {
        memberStatusControl.selectId = -1;
        items = gameDatas.Instance.getExtData<ItemDataSet>().FindAll(x => x.category == 22);
        vItems = new List<ItemDataSet>();

        m_SelectItemSmall.Hide();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    // 作成リスト
    public void OnSelectItem(coreButtonEventData ev)
    {
        // A new selection always starts again at a batch count of 1.
        selectItems = ev.selectTarget.GetComponent<itemLView>().itemData;
        TotalCount = 1;
        drawItems();
    }

    // 数量エディット
    public void EditCart()
    {
        // Opens the count editor only when a recipe is selected. The callback stores the edited
        // count and redraws.
        if (selectItems != null)
            itemCountEdit.Show(new itemCountControl.itemCountData(TotalCount,null), EditCartCallback);
    }

    public void EditCartCallback(itemCountControl.itemCountData da)
    {
        TotalCount = da.count;
        drawItems();
    }

    // 作成
    public void ExecuteCart()
    {
        if (selectItems != null)
            DialogSelecterYes("Cook this recipe?", ExecuteCartExec);
    }

    public void ExecuteCartExec(bool b)
    {
        if (selectItems == null)
            return;

        // A non-empty message is queued as a dialog, and the method returns before any gold or
        // items are touched.
        string message = new Conditions.KitchenConditions(gameDatas.Instance, items).ErrorCheck(this);

        if (message != string.Empty)
        {
            dialogcontrol.QueueDialog(message);
            return;
        }

        // Gold is charged once for the whole batch, using the total from the last drawItems:
        // priceUnique 50 × count 3 takes 150.
        gameDatas.Instance.userData.GameData.gold -= priceTotalCount;

        for (int j = 0; j < TotalCount; j++)
        {
            // Steps through sourceItem two at a time. With {12, 2, 40, 1} and a count of 3, item
            // 12 loses 6 and item 40 loses 3 across the loop. An ingredient the user does not hold
            // is skipped.
            for (int i = 0; i < sourceItem.Length; i+=2)
            {
                ItemDataSet src = gameDatas.Instance.userData.userItem.Find(a => a.id == ItemDataSet.getItemId(sourceItem[i]));

                if (src != null)
                {
                    src.count[1] -= sourceItem[i + 1];
                    src.count[3] += sourceItem[i + 1];
                }

            }

            // Each craft adds a separate new item with count[1] = 1, so a batch of 3 adds three
            // entries.
            var newItem = selectItems.CreateItem2(false);
            newItem.count[1] = 1;
            uitems.Add(newItem);
        }

        // The selection is cleared before the rebuild, so drawItems empties the detail area.
        selectItems = null;

        categoryMove();

        DrawUpdateHandler.CallDrawUpdate("ItemPanel");

        if (ExecuteCartSound != null) soundManager.PlaySystem(ExecuteCartSound);

        DialogSelecter("Cooking complete.");
    }

    // 作成リストを空にする
    public void ClearCart()
    {
        carts.Clear();

        drawItems();
    }

    // カテゴリ移動
    public void categoryMove()
    {
        // The list is rebuilt from scratch each time and always goes back to page 0.
        vItems.Clear();

        Conditions.KitchenConditions c = new Conditions.KitchenConditions(gameDatas.Instance, items);

        foreach (var al in items)
        {
            // Recipes that get no ingredient list from the conditions are left out.
            if (c.GetConditions(al.index) != null)
            {
                var n = al.CreateItem2(false);
                n.priceUnique = c.GetMakingPrice(al.index);
                vItems.Add(n);
            }
        }

        pages = 0;
        // Pages of ten: 25 recipes give 2, 20 give 1, and none give -1.
        pageMax = (int)Mathf.Floor(vItems.Count/10);
        if (vItems.Count % 10 == 0) { pageMax--; }
        drawItems();
    }

    // ページ移動
    public void OnPageMove(int n,int m)
    {
        pages = n;
        drawItems();
    }

    // リストアイテム表示更新
    public void drawItems()
    {
        // Index of the first entry on the current page: page 2 starts at 20.
        int l = pages * 10;
        var a = m_ItemkitchenPanelHandler.GetItemCount(vItems, l);

        m_ItemkitchenPanelHandler.DrawUpdate(a, selectItems);

        priceTotalCount = 0;

        if (selectItems != null)
        {
            Conditions.KitchenConditions c = new Conditions.KitchenConditions(gameDatas.Instance, items);

            sourceItem = c.GetConditions(selectItems.index);

            var dats = gameDatas.Instance.getExtData<ItemDataSet>();
            var UserItems = gameDatas.Instance.userData.userItem;

            List<ItemDataSet> itemss = new List<ItemDataSet>();
            List<bool > itemsh = new List<bool>();

            for (int i = 0; i < sourceItem.Length; i += 2)
            {
                // The amount needed for the whole batch: 2 per craft × count 3 = 6.
                int dain = sourceItem[i + 1] * TotalCount;

                // A display copy built from master data, with count[1] set to the needed amount.
                // The variable is then reused to look up what the user holds.
                ItemDataSet i1 = new ItemDataSet(dats.Find(x => x.index == sourceItem[i]));
                i1.CreateItem(false);
                i1.count[1] = dain;

                itemss.Add(i1);

                i1 = UserItems.Find(x => x.id == ItemDataSet.getItemId(sourceItem[i]));

                // These flags run parallel to itemss. An ingredient is false when the user holds
                // none, or when the held count[1] is below the need.
                if (i1 == null)
                    itemsh.Add(false);
                else
                    itemsh.Add(i1.count[1] >= dain);
            }



            m_TextName.text = selectItems.name;
            m_TextName.fontSize = 15;
            m_TextComment.text = selectItems.comment;
            m_TextComment.fontSize = 13;
            m_TextComment.verticalOverflow = VerticalWrapMode.Overflow;
            m_TextCount.Set(TotalCount);
            m_ToggleViewPanelHandler.DrawUpdate(itemss, itemsh);
            m_SelectItemSmall.DataDraw(selectItems);

            // Total cost is the making price times the batch count: 50 × 3 = 150.
            priceTotalCount = selectItems.priceUnique * TotalCount;
        } else {
            drawItemsClear();
        }

        priceTotal.Set(priceTotalCount);

        m_pageObjectHandler.SetPage(pages, pageMax);
    }

    public void drawItemsClear()
    {
        m_TextName.text = string.Empty;
        m_TextComment.text = string.Empty;
        m_TextCount.Set(0);
        m_ToggleViewPanelHandler.ResetInstanceItem();
        m_SelectItemSmall.Hide();
        priceTotalCount = 0;
    }

    public void OnPointerClick (coreButtonEventData ev)
    {
    }
    private string ErrorCheck()
    {
        // Checks money first, so a player short on both gold and space sees only the money
        // message.
        if (gameDatas.Instance.userData.GameData.gold < priceTotalCount)
        {
            return "Insufficient money.";
        }

        // Fails when the current count plus the batch would pass the limit from the guild data.
        if (inventoryControl.itemMaxCount(1) + TotalCount > gameDatas.Instance.userData.GuildData.FGRMaxCount(1))
        {
            return "Your inventory is full.";
        }

        return string.Empty;
    }

    public void OnDrawUpdate ()
    {
        categoryMove();
    }

    public override void Show()
    {
        // Only sets the flag. The list itself is built in ShowEnd, after the screen has finished
        // showing.
        m_isShow = true;
    }

    public override void ShowEnd()
    {
        categoryMove();
    }

    public override void Hide()
    {
        m_isShow = false;
    }

    public override void HideEnd()
    {
    }

    public void Craft(ItemDataSet item)
    {
        // The page is saved because ExecuteCartExec calls categoryMove, which sets pages to 0.
        var cpage = pages;
        selectItems = item;
        TotalCount = 1;
        // drawItems must run first to fill sourceItem and priceTotalCount, which ExecuteCartExec
        // uses.
        drawItems();
        ExecuteCartExec(true);
        OnPageMove(cpage, 0);
    }

    public void OnScroll(PointerEventData eventData)
    {
        // Scrolling down (negative y) asks the page handler to move one page forward, and
        // scrolling up moves one page back.
        m_pageObjectHandler.pageMove(eventData.scrollDelta.y < 0 ? 1 : -1);
    }
}
