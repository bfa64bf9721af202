/*
 * Shows a temporary list of items in an item box panel that slides in and out with DOTween, and
 * moves those items into the user's inventory. Awake connects the drag-end event to the box and
 * draws the list. It then deactivates the object, so the panel stays hidden until Show reactivates
 * it, redraws it and slides it to x -300. Hide slides it to x 300, and HideEnd deactivates it once
 * the tween finishes. pages and category are static, so every instance shares them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;
using CoreSystem;

public class ItemTempPanelHandler : ComponentsControlBase, IDrawUpdateHandler, IShowHideHandler, IScrollHandler
{
    [SerializeField] private ItemBoxHandler m_itemBox;

    // 全アイテムリスト
    public List<ItemDataSet> items = new List<ItemDataSet>();
    /// <summary>
    /// The copy of items that is actually drawn and paged. categoryMove rebuilds it, so changes to
    /// items only show after a redraw.
    /// </summary>
    private List<ItemDataSet> vItems;

    // アイテムの表示先
    public CoreSystem.valueSetControl CntText;
    public GameObject viewItem;

    // アイテムの表示位置指定
    GameObject[] viewItems = new GameObject[30];
    public static int pages = 0;
    public static int pagesMax;

    // カテゴリ
    public static int category = 0;
    GameObject itemCount;

    public ToggleGroup Buttons;

    public GameObject deletePanel;

    public double pageMax
    {
        get
        {
            // vItems.Count / 30 is integer division, and one is taken off on an exact multiple: 60
            // items give 1 (pages 0 and 1), 61 give 2, and 0 items give -1, which is clamped to 0.
            float pm = Mathf.Floor(vItems.Count / 30);
            if (vItems.Count % 30 == 0) { pm--; }
            if (pm < 0) { pm = 0; }

            return pm;
        }
    }

    public CoreSystem.coreButtonEvent EndDrag;

    public override void ResetControlComponents()
    {
        CntText = null;
        viewItem = null;
        deletePanel = null;

        SetControlComponents();
    }

    public override void SetControlComponents()
    {
        CntText = this.CheckComponents<CoreSystem.valueSetControl>(CntText, "Cnt");
        viewItem = CheckAttachPrefab(viewItem, "ItemPrefab");
        deletePanel = CheckGameObjects(deletePanel, "Delete");
        m_itemBox = SetCheckComponents<ItemBoxHandler>(m_itemBox, "ItemBox");
    }

    private void Awake()
    {
        vItems = new List<ItemDataSet>();

        EndDrag.AddListener(OnEndDragDust);

        coreDrugExpander.DrugPlane = "DrugPanel";
        m_itemBox.SetEndDrag(EndDrag);

        categoryMove(category);

        m_itemBox.Show();
        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    #region implemented abstract members of ShowHideHandler

    public void Show()
    {
        gameObject.SetActive(true); m_isShow = true;
        categoryMove(category);
        GetComponent<RectTransform>().DOAnchorPos(new Vector2(-300f, 0f), UIMod.Settings.Instance.Duration(0.5f)).SetEase(Ease.OutCubic);

        deletePanel.SetActive(false);
    }

    public void Hide()
    {
        // The guard stops a second Hide from starting another slide tween while the first is still
        // running.
        if (m_isShow)
        {
            m_isShow = false;
            GetComponent<RectTransform>().DOAnchorPos( new Vector2(300f, 0f), UIMod.Settings.Instance.Duration(0.3f)).SetEase(Ease.InCubic).OnComplete(HideEnd);
        }
    }

    public void HideEnd()
    {
        m_isShow = false;
        gameObject.SetActive(false);
    }

    #endregion

    // カテゴリボタンのイベント
    public void categoryMove(int n)
    {
        vItems.Clear();
        vItems.AddRange(items);

        CntText.Set(items.Count, 30);

        m_itemBox.drawItems(vItems, 0);
    }

    // ページ変更ボタンのイベント
    public void pageMove(int n)
    {
        // Steps under 999 move relative to the current page and are clamped to 0..pageMax. Larger
        // values jump straight to the last page if positive, or the first page otherwise.
        if (-999 < n && n < 999)
        {
            pages += n;
            if (pages < 0) { pages = 0; }
            if (pages > pageMax) { pages = (int)pageMax; }
        }
        else
        {
            if (n > 0) { pages = (int)pageMax; }
            else { pages = 0; }
        }

        m_itemBox.drawItems(vItems, 0);
    }

    public void OnAllDelet()
    {
        items.Clear();
    }

    public void OnAllMove()
    {
        int dainax = items.Count;

        // Loops over the starting count and always takes items[0], because SetItemMove removes
        // each item it moves.
        for (int i = 0; i < dainax; i++)
        {
            if (!SetItemMove(items[0]))
                break;
        }
    }

    public bool SetItemMove(ItemDataSet it)
    {
        List<ItemDataSet> itms = gameDatas.Instance.userData.userItem;
        ItemDataSet srcs = itms.Find(a => a.id == it.id);

        if (srcs != null)
        {
            // itmc is the same list object as srcs.count, so the sum goes into the stored item and
            // is capped there: 995 held plus 10 gives 999.
            List<int> itmc = srcs.count;
            itmc[1] += it.count[1];
            if (srcs.count[1] > 999) { srcs.count[1] = 999; }
        }
        else
        {
            // When no inventory entry has the same id, the item object itself is added to the
            // inventory.
            itms.Add(it);
        }

        items.Remove(it);

        return true;
    }

    public void OnPointerClick(coreButtonEventData ev)
    {

    }

    public void OnEndDragDust(coreButtonEventData ev)
    {
    }

    public void OnDrawUpdate()
    {
        if (m_isShow) { categoryMove(0); }
    }

    public void OnScroll(PointerEventData eventData)
    {
        // Scrolling down (negative y) moves one page forward, and scrolling up moves one page
        // back.
        pageMove(eventData.scrollDelta.y < 0 ? 1 : -1);
    }
}
