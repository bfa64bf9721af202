/*
 * Shows the user's items in a fixed grid of 30 slots, filtered by category and split into pages of
 * 30. Awake builds the 30 slot objects once and routes every slot's drag-end through the shared
 * EndDrag event to OnEndDragDust. categoryMove filters the shared user item list into vItems,
 * clamps the page, refreshes the page and count labels, and then calls drawItems. drawItems fills
 * the slots for the current page and hides the rest. pages and category are static, so every
 * instance shares them and they keep their values between shows.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UI;

public class ItemPanelHandlerBase : ComponentsControlBase , IDrawUpdateHandler, IScrollHandler
{

	/// <summary>
	/// Fixed pool of 30 slot views, created in Awake; the 30 here matches the page size used by
	/// pageMax and drawItems.
	/// </summary>
	GameObject[] viewItems = new GameObject[30];

	public List<ItemDataSet> vItems;
	public CoreSystem.valueSetControl pageText;
	public CoreSystem.valueSetControl CntText;
	public Button bakButton;
	public ToggleGroup TabButtons;
	public Button SwapButton;

	public GameObject viewItem;

	public List<GameObject> dropObject = new List<GameObject>();
	public bool enableItemDrop = true;

	public static int pages = 0;
	public static int pagesMax = 0;
	public static int category = 0;

	private GameObject itemCount;
	public GameObject deletePanel;

	public  CoreSystem.coreButtonEvent EndDrag = new CoreSystem.coreButtonEvent();

	List<ItemDataSet> items
	{
		get
		{
			return gameDatas.Instance.userData.userItem;
		}
	}

	/// <summary>
	/// Zero-based index of the last page. With 65 items, 65/30 is 2 and the remainder is 5, so
	/// pages run 0..2. With 60 items, 2 drops to 1 because the remainder is 0. With no items, -1 is
	/// clamped to 0.
	/// </summary>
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
	/// <summary>
	/// Clears each reference this class fills, then reruns SetControlComponents with all of them
	/// null.
	/// </summary>
	public override void ResetControlComponents()
	{
		pageText = null;
		CntText = null;
		viewItem = null;
		deletePanel = null;
		bakButton = null;
		SwapButton = null;
		TabButtons = null;
		SetControlComponents();
	}

	public override void SetControlComponents()
	{
		pageText = this.CheckComponents<CoreSystem.valueSetControl>(pageText, "Trans/Page");
		CntText = this.CheckComponents<CoreSystem.valueSetControl>(CntText, "Cnt");
		viewItem = CheckAttachPrefab(viewItem, "ItemPrefab");
		deletePanel = CheckGameObjects(deletePanel, "Delete");
		bakButton = this.CheckComponents<Button>(bakButton, "bakButton");
		SwapButton = this.CheckComponents<Button>(SwapButton, "Swap");
		TabButtons = this.CheckComponents<ToggleGroup>(TabButtons, "Tab");
	}
	#endregion
	void Awake ()
	{
		// viewItem must already be set here. Slot j sits at column j%5 and row j/5, 60 units
		// apart, with row 0 at y=300; slot 7 lands at (120, 240).
		for(int j = 0; j < 30; j++){
			viewItems[j] = Instantiate(viewItem);
			viewItems[j].transform.SetParent (gameObject.transform.FindChild("itemPanel"));
            viewItems[j].transform.localScale = Vector3.one;
			viewItems[j].name = "inv"+j;
			((RectTransform) viewItems[j].transform).anchoredPosition = new Vector2( (j%5) * 60, 300 - (j/5) * 60  );

			viewItems[j].GetComponent<itemCView>().countView = 1;
			CoreSystem.coreDrugExpander drug = viewItems[j].GetComponent<CoreSystem.coreDrugExpander>();
			drug.enableClick = false;
			drug.enableEnter = true;
			drug.enableExit = true;
            drug.SetEndDrag(EndDrag);
			// The slot index travels with the drag so handlers can tell which slot was dragged.
			drug.DragData = j;
		}
		vItems = new List<ItemDataSet>();
		EndDrag.AddListener(OnEndDragDust);
		CoreSystem.coreDrugExpander.DrugPlane = "DrugPanel";
        UIMod.DeleteItems.Init(deletePanel);
	}

	void Start ()
	{
	}

	void Update()
	{

	}

	public void updateDraw(){
		categoryMove(category);
	}

	/// <summary>
	/// Negative categories become 0, and 0 or any unmatched value shows every item. Each filter
	/// also requires count[1] &gt; 0.
	/// </summary>
	public  void categoryMove(int n){
		category = n;
		if (category < 0) {
			category = 0;
		}
        IEnumerable<ItemDataSet> itms = null;
		switch (category){
		case 1:
                itms = items.Where(x => x.category >= (int)ItemType.ArmW && x.category <= (int)ItemType.AcceL && x.count[1] > 0);
			break;
		case 2:
                itms = items.Where(x => x.category >= (int)ItemType.LeftH && x.category <= (int)ItemType.Complement && x.count[1] > 0);
			break;
		case 3:
                itms = items.Where(x => x.category == (int)ItemType.T && x.count[1] > 0);
			break;
		case 4:
                itms = items.Where(x => x.category >= (int)ItemType.EWeapon && x.count[1] > 0);
			break;
		default:
                itms = items.Where(x => x.count[1] > 0);
			break;
		}

		vItems.Clear();
		vItems.AddRange (itms);

		// The page is only pulled down to the new limit; switching category does not reset it to
		// 0.
		if (pages > pageMax) {
			pages = (int)pageMax;
		}

		pageText.Set (pages, pageMax);
		CntText.Set(inventoryControl.itemMaxCount(1), gameDatas.Instance.userData.GuildData.FGRMaxCount(1));
        CoreSystem.coreToggleExpander.SetToggleGroup(TabButtons, category);

		drawItems ();
	}

	/// <summary>
	/// A step inside (-999, 999) moves relative to the current page and is clamped to [0, pageMax]:
	/// from page 1 with pageMax 2, n=5 gives 2. Any larger magnitude jumps straight to the last
	/// page (positive) or the first page.
	/// </summary>
	public  void pageMove(int n){
        if (-999 < n && n < 999)
        {
            pages = pages + n;
            if (pages < 0){ 
				pages = 0;
			}
			if (pages > pageMax){ 
				pages = (int)pageMax;
			}
		}else{
			if (n > 0) {
				pages = (int)pageMax;
			} else {
				pages = 0;
			}
		}

		drawItems ();
		pageText.Set (pages, pageMax);
	}

	public  void drawItems ()
	{
		// Slot j shows vItems[pages*30 + j] while that index exists. With 65 items on page 2, cnt
		// is 60, so slots 0–4 draw and slots 5–29 hide.
		int cnt = pages * 30;
		for (int j = 0; j < 30; j++) {
			if( j < vItems.Count - cnt){
				viewItems[j].GetComponent<itemCView>().DataDraw(vItems[cnt+j]);
			} else {
				viewItems[j].GetComponent<itemCView>().Hide();
			}
		}
	}
	


	public void OnPointerClick(CoreSystem.coreButtonEventData ev)
    {
	}

    public void OnDrawUpdate()
    {
        if (m_isShow)
        {
            categoryMove(category);
        }
    }

    /// <summary>
    /// Acts only when the drag has both a source slot and a drop target, the item's
    /// article.disposal is below 1, and the target is named "Delete". It also needs count[1] or
    /// count[2] to be non-zero.
    /// </summary>
    public void OnEndDragDust(CoreSystem.coreButtonEventData ev)
    {
        if (ev.selectTarget == null || ev.selectTargetDrop == null) return;
        itemCView sItem = ev.selectTarget.GetComponent<itemCView>();
        if (sItem.itemData.article.disposal >= 1) return;
        if (ev.selectTargetDrop.name.Equals("Delete")){
            if (sItem.itemData.count[1] != 0 || sItem.itemData.count[2] != 0){
                ItemPanelHandler.DustExec(sItem.itemData, 1);
                OnDrawUpdate();
            }
		}
	}

    /// <summary>
    /// m_isShow is set before the slide starts, so OnDrawUpdate redraws during it. The panel jumps
    /// to x=300, eases to 0, and then ShowEnd switches to category 4.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        m_isShow = true;
        var controller = GetComponent<RectTransform>().anchoredPosition;
        controller.x = 300f;
        GetComponent<RectTransform>().anchoredPosition = controller;
        GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 0), UIMod.Settings.Instance.Duration(0.3f), false).SetEase(Ease.OutCubic).OnComplete(ShowEnd);
    }
    public void ShowEnd()
    {
        categoryMove(4);
    }

    /// <summary>
    /// Only a shown panel slides out. HideEnd clears the flag and deactivates the object once the
    /// tween completes.
    /// </summary>
    public void Hide()
    {
        if (m_isShow)
        {
            GetComponent<RectTransform>().DOAnchorPos(new Vector2(300, 0), UIMod.Settings.Instance.Duration(0.3f), false).SetEase(Ease.OutCubic).OnComplete(HideEnd);
        }
    }
    public void HideEnd()
    {
        m_isShow = false;
        gameObject.SetActive(false);
    }

    #region Scroll
    /// <summary>
    /// A negative scroll delta moves forward one page; any other delta, zero included, moves back
    /// one.
    /// </summary>
    public void OnScroll(PointerEventData eventData)
    {
        pageMove(eventData.scrollDelta.y < 0 ? 1 : -1);
    }
    #endregion
}
