/*
 * Shows one page of up to 30 items as a 5-column grid of prefab slots under this object,
 * rebuilding every slot on each draw. drawItems stores the list and page, destroys the previous
 * slots, then instantiates one slot per item on that page and hands the item to its itemCView.
 * Drag handlers must be set through SetBeginDrag and SetEndDrag before a draw, because
 * SetInstanceItem copies them onto each new slot's drag component. The overload that takes a
 * character also tints each slot gray or white according to that character's equip check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemBoxHandler : ComponentsControlBase
{
    [System.NonSerialized]
    public List<ItemDataSet> vItems;

    public GameObject viewItem;

    public int pages;

    public string cname = string.Empty;

    private CoreSystem.coreButtonEvent BeginDrag;

    private CoreSystem.coreButtonEvent EndDrag;

    /// <summary>
    /// One GameObject per grid slot; the size 30 matches the page size used by drawItems and
    /// ResetInstanceItem.
    /// </summary>
    private GameObject[] Items = new GameObject[30];

    /// <summary>
    /// Copied into each new slot's itemCView, and used by UpdateInstanceItem as the index into an
    /// item's count array.
    /// </summary>
    public int countView = 1;

    public override void ResetControlComponents()
    {
        this.viewItem = (GameObject)null;
        this.SetControlComponents();
    }

    public override void SetControlComponents()
    {
        this.viewItem = this.CheckAttachPrefab(this.viewItem, "ItemPrefab");
    }

    private void Awake()
    {
        this.vItems = this.vItems ?? new List<ItemDataSet>();
        // DrugPlane is a static name shared by every coreDrugExpander; the guild storage panel
        // assigns the same value.
        CoreSystem.coreDrugExpander.DrugPlane = "DrugPanel";
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void SetBeginDrag(CoreSystem.coreButtonEvent e)
    {
        this.BeginDrag = e;
    }

    public void SetEndDrag(CoreSystem.coreButtonEvent e)
    {
        this.EndDrag = e;
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        this.m_isShow = true;
    }

    public void Hide()
    {
        this.m_isShow = false;
        this.gameObject.SetActive(false);
    }

    public void drawItems(List<ItemDataSet> v, int pp)
    {
        this.pages = pp;
        this.vItems = v;
        int num1 = 0;
        this.ResetInstanceItem();
        // First list index on the page: page 2 starts at item 60, so slots 0..29 show items
        // 60..89. On a short last page the slots past the list end stay empty.
        int index1 = this.pages * 30;
        for (int index2 = 0; index2 < 30; ++index2)
        {
            if (index1 < this.vItems.Count && (Object)this.Items[index2] == (Object)null)
            {
                this.SetInstanceItem(index2);
                this.Items[index2].GetComponent<itemCView>().DataDraw(this.vItems[index1]);
                ++num1;
            }
            ++index1;
        }
    }

    public void drawItems(List<ItemDataSet> v, int pp, CharaDataSet ch)
    {
        this.pages = pp;
        this.vItems = v;
        int num1 = 0;
        this.ResetInstanceItem();
        int index1 = this.pages * 30;
        for (int index2 = 0; index2 < 30; ++index2)
        {
            if (index1 < this.vItems.Count && (Object)this.Items[index2] == (Object)null)
            {
                this.SetInstanceItem(index2);
                this.Items[index2].GetComponent<itemCView>().DataDraw(this.vItems[index1]);
                if (ch != null)
                {
                    // Gray marks an item whose CheckAddEquip(-1, item) result is nonzero and whose
                    // category is below 21; everything else is white. With a null character the
                    // colors are left as the prefab sets them.
                    if (ch.CheckAddEquip(-1, this.vItems[index1]) != 0 && this.vItems[index1].category < 21)
                        this.SetColor(index2, Color.gray);
                    else
                        this.SetColor(index2, Color.white);
                }
                ++num1;
            }
            ++index1;
        }
    }

    public void SetColor(int i, Color co)
    {
        // -1 stands for no slot and is ignored, as is any index at or past the 30-slot array.
        if (i == -1 || i >= this.Items.Length)
            return;
        this.Items[i].GetComponent<itemCView>().ImageItem.color = co;
        this.Items[i].GetComponent<itemCView>().ImageRank.color = co;
    }

    /// <summary>
    /// Object.Destroy only takes effect at the end of the frame, so the array entries are nulled
    /// here to let drawItems refill the slots at once.
    /// </summary>
    public void ResetInstanceItem()
    {
        for (int index = 0; index < 30; ++index)
        {
            if ((Object)this.Items[index] != (Object)null)
                Object.Destroy((Object)this.Items[index]);
            this.Items[index] = (GameObject)null;
        }
    }

    /// <summary>
    /// Keeps a slot only while it still shows the same item instance (reference comparison) and its
    /// displayed count equals im.count at the slot's countView. Otherwise the slot is destroyed and
    /// null is returned so the caller can rebuild it. A null obj returns null without destroying
    /// anything.
    /// </summary>
    public GameObject UpdateInstanceItem(GameObject obj, ItemDataSet im)
    {
        if ((Object)obj == (Object)null)
            return (GameObject)null;
        if ((Object)obj != (Object)null && im == null)
        {
            Object.Destroy((Object)obj);
            return (GameObject)null;
        }
        if ((object)obj.GetComponent<itemCView>().itemData != (object)im)
        {
            Object.Destroy((Object)obj);
            return (GameObject)null;
        }
        if ((double)obj.GetComponent<itemCView>().TextCount.value1 != (double)im.count[obj.GetComponent<itemCView>().countView])
        {
            Object.Destroy((Object)obj);
            return (GameObject)null;
        }
        return obj;
    }

    public void SetInstanceItem(int i)
    {
        this.Items[i] = Object.Instantiate<GameObject>(this.viewItem);
        this.Items[i].transform.SetParent(this.gameObject.transform);
        this.Items[i].transform.localScale = Vector3.one;
        this.Items[i].name = this.cname + ((object)i).ToString();
        // Column is i % 5 and row is i / 5, 60 units apart, with rows going down from y 300. For
        // example, slot 7 lands at (120, 240) and slot 29 at (240, 0).
        this.Items[i].GetComponent<RectTransform>().anchoredPosition = new Vector2((float)(60 * (i % 5)), (float)(300 - 60 * (i / 5)));
        this.Items[i].GetComponent<itemCView>().countView = this.countView;
        CoreSystem.coreDrugExpander component = this.Items[i].GetComponent<CoreSystem.coreDrugExpander>();
        component.enableClick = false;
        component.enableEnter = true;
        component.enableExit = true;
        // The slot index travels with the drag so the end-drag handler can tell which slot was
        // moved.
        component.DragData = (object)i;
        // A handler left unset here leaves that event unassigned on the slot's drag component.
        if (this.BeginDrag != null)
            component.SetBeginDrag(this.BeginDrag);
        if (this.EndDrag == null)
            return;
        component.SetEndDrag(this.EndDrag);
    }
}
