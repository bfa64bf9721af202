/*
 * Lists the user's items for the guild screen. Filtering and sorting are delegated to
 * ItemPanelHandler, drawing to an ItemBoxHandler, and page state to a PageObject2Handler.
 * categoryMove rebuilds vItems: categories 1 and 2 are narrowed to items the character selected in
 * memberStatusControl can equip, and category 9 to that character's equipped items. It then sets
 * the page limit and hands the list and current page to the item box. Show and Hide slide the
 * panel and block raycasts while it is hidden or sliding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UI;

public class ItemPanelHandlerGuild : ComponentsControlBase , IDrawUpdateHandler, IShowHideHandler, IScrollHandler
{
	List<ItemDataSet> vItems;

    [SerializeField]
    private ItemBoxHandler m_itemBox;

	public CoreSystem.valueSetControl CntText;
	public GameObject bakButton;
	public ToggleGroup TabButtons;
    public PageObject2Handler PageObject2;

    public CoreSystem.coreButtonEvent EndDrag = new CoreSystem.coreButtonEvent();

	/// <summary>
	/// Per-instance here, unlike the static category in ItemPanelHandlerBase.
	/// </summary>
	public int category = 0;
	public int countView = 1;

    public GameObject SortButton;
    public Text SortChButton;
    private int m_sortMode;
    public ItembakPanelHandlerGuild SortSlave;
    
	private GameObject itemCount;
	public GameObject deletePanel;

	List<ItemDataSet> items
	{
		get
		{
			return gameDatas.Instance.userData.userItem;
		}
	}

	public double pageMax
	{
		get
		{
			float tp = Mathf.Floor(vItems.Count/30);
			if( vItems.Count % 30 == 0 ){
				tp = tp - 1;
			}
			if (tp < 0)
			{
				tp = 0;
			}
			return tp;
		}
	}

    #region 継承
    public override void ResetControlComponents()
    {
        CntText = null;
        deletePanel = null;
        TabButtons = null;
        SetControlComponents();
    }

    public override void SetControlComponents()
    {
        PageObject2 = this.CheckComponents<PageObject2Handler>(PageObject2, "PageObject2");
        CntText = this.CheckComponents<CoreSystem.valueSetControl>(CntText, "Cnt");
        deletePanel = CheckGameObjects(deletePanel, "Delete");
        TabButtons = this.CheckComponents<ToggleGroup>(TabButtons, "Tab");
        SortButton = this.SetCheckComponents<GameObject>(SortButton, "Sort");
        SortChButton = this.SetCheckComponents<Text>(SortChButton, "SortCh/Text");
        m_itemBox = this.SetCheckComponents<ItemBoxHandler>(m_itemBox, "ItemBox");
    }
    #endregion

    /// <summary>
    /// m_itemBox must be assigned before Awake runs. The first categoryMove always draws, but the
    /// OnDrawUpdate inside SetSortButton redraws only if m_isShow is already set. Raycasts stay off
    /// until ShowMotion finishes.
    /// </summary>
    void Awake ()
	{

        vItems = new List<ItemDataSet>();
		EndDrag.AddListener(OnEndDragDust);
        CoreSystem.coreDrugExpander.DrugPlane = "DrugPanel";

        m_itemBox.countView = countView;
        m_itemBox.SetEndDrag(EndDrag);
        categoryMove(category);
        SetSortButton(ItemPanelHandler.sortMode);
        canvasGroup.blocksRaycasts = false;
        m_itemBox.Show();
        UIMod.DeleteItems.Init(deletePanel);
    }

	void Start ()
	{
	}

	void Update()
	{
        
	}

    #region データ処理(内部的)

    /// <summary>
    /// The page resets to 0 only when the category actually changes; re-running the same category
    /// keeps the page and relies on the clamp below.
    /// </summary>
    public void categoryMove(int n){
        if(category != n)
            PageObject2.pages = 0;
        category = n;
		if (category < 0) {
			category = 0;
		}
        List<ItemDataSet> itms = ItemPanelHandler.GetItemLists(items, category, 1);

		vItems.Clear();

        if (category == 1 || category == 2)
        {
            // 装備できないアイテムを除く
            CharaDataSet SelectCharaData = gameDatas.Instance.userData.CharaData.Find(a => a.id == memberStatusControl.selectId);
            if (SelectCharaData != null)
            {
                foreach (ItemDataSet d in itms)
                {
                    // An item is kept only when CheckAddEquip(-1, d) returns 0. With no matching
                    // character, every filtered item is kept.
                    if (SelectCharaData.CheckAddEquip(-1, d) == 0)
                    {
                        vItems.Add(d);
                    }
                }
            }
            else
            {
                vItems.AddRange(itms);
            }
		}else if(category == 9){
			// 装備アイテムのみ
			CharaDataSet SelectCharaData = gameDatas.Instance.userData.CharaData.Find(a => a.id == memberStatusControl.selectId);
			if(SelectCharaData != null){
				// Walks equipment slots 0–7. For each slot holding a non-empty id, the matching
				// userItem entry is added. With no matching character, vItems stays empty.
				for(int i = 0; i < 8; i++){
					if (SelectCharaData.equip[i] != null && SelectCharaData.equip[i].id != string.Empty)
                    {
                        ItemDataSet itm = gameDatas.Instance.userData.userItem.Find(a => a.id == SelectCharaData.equip[i].id);
						vItems.Add(itm);
                    }
                }
            }
        } else{
			vItems.AddRange (itms);
		}
        // Sorting happens before paging, so each page follows the sorted order.
        ItemPanelHandler.sortItem(vItems, -1);

        // Same zero-based last-page formula as ItemPanelHandlerBase: 65 items give 2, and 60 items
        // give 1.
        PageObject2.pageMax = (int)pageMax;
        if (PageObject2.pages > PageObject2.pageMax) {
			PageObject2.pages = PageObject2.pageMax;
		}
		CntText.Set(inventoryControl.itemMaxCount(countView), gameDatas.Instance.userData.GuildData.FGRMaxCount(countView));
        m_itemBox.drawItems(vItems, PageObject2.pages);
	}

    /// <summary>
    /// Stores the mode, lets SetSortButtonExec update the label, then redraws if the panel is
    /// shown.
    /// </summary>
    public void SetSortButton(int n)
    {
        m_sortMode = n;
        ItemPanelHandler.SetSortButtonExec(m_sortMode, SortChButton);
        OnDrawUpdate();
    }

    #endregion

    #region データ処理(外部的)

    /// <summary>
    /// Both arguments are ignored; the current vItems is redrawn at whatever page PageObject2
    /// holds.
    /// </summary>
    public void pageMove(int n, int m)
    {
        m_itemBox.drawItems(vItems, PageObject2.pages);
    }

    #endregion

    #region データ処理(UIに対して)

    /// <summary>
    /// Returns a new list, so callers that add or remove entries do not change vItems.
    /// </summary>
    public List<ItemDataSet> GetItemDatas()
    {
        return new List<ItemDataSet>(vItems);
    }

    #endregion

    #region データ転送

    public void OnPointerClick(CoreSystem.coreButtonEventData ev)
    {
	}
	
    public void OnSwitchButton(bool b)
    {
        bakButton.SetActive(b);
    }

    public void OnDrawUpdate()
    {
        if (m_isShow)
        {
            categoryMove(category);
        }
    }

    /// <summary>
    /// Unlike ItemPanelHandlerBase, an item whose count[1] is 0 or below shows a dialog instead of
    /// being broken down.
    /// </summary>
    public void OnEndDragDust(CoreSystem.coreButtonEventData ev)
    {
        if (ev.selectTarget == null || ev.selectTargetDrop == null) return;
        itemCView sItem = ev.selectTarget.GetComponent<itemCView>();
        if (sItem.itemData.article.disposal >= 1) return;
        if (ev.selectTargetDrop.name.Equals("Delete")){
            if (sItem.itemData.count[1] <= 0){
                dialogcontrol.QueueDialog("Equipped items cannot be broken down.", null, dialogControl.Mode.Check);
                return ;
            }
            ItemPanelHandler.DustExec(sItem.itemData, 1);
			OnDrawUpdate();
		}
	}

    #endregion

    #region Show/Hide
    /// <summary>
    /// The guard stops a second Show from restarting the slide while the panel is visible.
    /// </summary>
    public void Show()
    {
        if (!m_isShow)
        {
            gameObject.SetActive(true);
            m_isShow = true;
            StartCoroutine(ShowMotion());
        }
    }
    /// <summary>
    /// The panel starts at x=300 and eases to 0 over the scaled 0.5s. Raycasts turn on only after
    /// the same wait, so clicks and drags cannot land mid-slide.
    /// </summary>
    IEnumerator ShowMotion()
    {
        var controller = GetComponent<RectTransform>().anchoredPosition;
        controller.x = 300f;
        GetComponent<RectTransform>().anchoredPosition = controller;
        GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 0), UIMod.Settings.Instance.Duration(0.5f), false).SetEase(Ease.OutCubic);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));
        canvasGroup.blocksRaycasts = true;
    }

    public void Hide()
    {
        if (m_isShow && gameObject.activeSelf)
        {
            StartCoroutine(HideMotion());
        }
    }
    /// <summary>
    /// Raycasts are blocked first, then the panel slides to x=305 over the scaled 0.3s. Only after
    /// the wait is it marked hidden and deactivated.
    /// </summary>
    IEnumerator HideMotion()
    {
        canvasGroup.blocksRaycasts = false;
        GetComponent<RectTransform>().DOAnchorPos(new Vector2(305, 0), UIMod.Settings.Instance.Duration(0.3f), false).SetEase(Ease.InCubic);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.3f));
        m_isShow = false;
        gameObject.SetActive(false);
    }
    #endregion

    #region Scroll
    public void OnScroll(PointerEventData eventData)
    {
        PageObject2.pageMove(eventData.scrollDelta.y < 0 ? 1 : -1);
    }
    #endregion
}
