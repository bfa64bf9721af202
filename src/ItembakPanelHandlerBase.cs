/*
 * Shows the user's items whose count[2] is above zero in a 5-by-6 grid of 30 reused slots,
 * filtered by a category tab and paged 30 at a time. Awake builds the slots and hides the panel.
 * Show activates the panel, rebuilds the list through categoryMove and slides in from x = 300;
 * when the slide completes, ShowEnd switches to tab 4. The page and category are static, so all
 * instances share them and they persist between showings. Dropping a slot on the object named
 * Delete disposes of the item and redraws.
 */
using System.Collections.Generic;
using System.Linq;
using CoreSystem;
using DG.Tweening;
using UIMod;
using UIUpdateFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItembakPanelHandlerBase : ComponentsControlBase, IDrawUpdateHandler, IScrollHandler
{
	private GameObject[] viewItems = new GameObject[30];

	private List<ItemDataSet> vItems;

	public valueSetControl pageText;

	public valueSetControl CntText;

	public GameObject viewItem;

	public static int pages;

	public static int pagesMax;

	public static int category;

	public bool enableItemDrop = true;

	public ToggleGroup TabButtons;

	public GameObject deletePanel;

	public coreButtonEvent EndDrag;

	private List<ItemDataSet> items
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
			// Gives the zero-based last page. 31 items give 1, 30 give 0, and 0 items give -1,
			// which is clamped to 0.
			float num = Mathf.Floor((float)(vItems.Count / 30));
			if (vItems.Count % 30 == 0f)
			{
				num -= 1f;
			}
			if (num < 0f)
			{
				num = 0f;
			}
			return (double)num;
		}
	}

	public override void ResetControlComponents()
	{
		pageText = null;
		CntText = null;
		viewItem = null;
		deletePanel = null;
		TabButtons = null;
		SetControlComponents();
	}

	public override void SetControlComponents()
	{
		pageText = CheckComponents(pageText, "Trans/Page");
		CntText = CheckComponents(CntText, "Cnt");
		viewItem = CheckAttachPrefab(viewItem, "ItemPrefab");
		deletePanel = CheckGameObjects(deletePanel, "Delete");
		TabButtons = CheckComponents(TabButtons, "Tab");
	}

	private void Awake()
	{
		// viewItem and EndDrag must be assigned before this runs. Slot i goes to (60*(i%5),
		// 300-60*(i/5)), so slot 12 is at (120, 180).
		for (int i = 0; i < 30; i++)
		{
			viewItems[i] = Object.Instantiate(viewItem);
			viewItems[i].transform.SetParent(base.gameObject.transform.FindChild("itemPanel"));
			viewItems[i].transform.localScale = Vector3.one;
			viewItems[i].name = "inv" + i;
			viewItems[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(60 * (i % 5), 300 - 60 * (i / 5));
			viewItems[i].GetComponent<itemCView>().countView = 2;
			coreDrugExpander component = viewItems[i].GetComponent<coreDrugExpander>();
			component.enableClick = false;
			component.enableEnter = true;
			component.enableExit = true;
			component.SetEndDrag(EndDrag);
			component.DragData = i;
		}
		vItems = new List<ItemDataSet>();
		EndDrag.AddListener(OnEndDragDust);
		coreDrugExpander.DrugPlane = "DrugPanel";
		base.gameObject.SetActive(false);
		DeleteItems.Init(deletePanel);
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Show()
	{
		// Show has no m_isShow check, so calling it again snaps the panel back to x = 300 and
		// replays the slide.
		base.gameObject.SetActive(true);
		m_isShow = true;
		categoryMove(category);
		Vector2 anchoredPosition = base.GetComponent<RectTransform>().anchoredPosition;
		anchoredPosition.x = 300f;
		base.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
		base.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0f, 0f), Settings.Instance.Duration(0.3f)).SetEase(Ease.OutCubic)
			.OnComplete(ShowEnd);
	}

	/// <summary>
	/// Called from the tween's OnComplete, so each Show ends on tab 4 whatever category was saved
	/// before.
	/// </summary>
	public void ShowEnd()
	{
		categoryMove(4);
	}

	public void Hide()
	{
		if (m_isShow)
		{
			// Slides out to x = 300, the spot Show starts from. The object is deactivated only
			// when the tween completes.
			base.GetComponent<RectTransform>().DOAnchorPos(new Vector2(300f, 0f), Settings.Instance.Duration(0.3f)).SetEase(Ease.OutCubic)
				.OnComplete(HideEnd);
		}
	}

	public void HideEnd()
	{
		m_isShow = false;
		base.gameObject.SetActive(false);
	}

	public void categoryMove(int n)
	{
		category = n;
		if (category < 0)
		{
			category = 0;
		}
		IEnumerable<ItemDataSet> enumerable = null;
		// Tab 1 keeps categories 0–6, tab 2 keeps 9–22, tab 3 keeps 23 and tab 4 keeps 24 and up,
		// each also needing count[2] > 0. Tab 0 and tabs above 4 keep all of them.
		enumerable = ((category != 1) ? ((category != 2) ? ((category != 3) ? ((category != 4) ? items.Where((ItemDataSet x) => x.count[2] > 0) : items.Where((ItemDataSet x) => x.category >= 24 && x.count[2] > 0)) : items.Where((ItemDataSet x) => x.category == 23 && x.count[2] > 0)) : items.Where((ItemDataSet x) => x.category >= 9 && x.category <= 22 && x.count[2] > 0)) : items.Where((ItemDataSet x) => x.category >= 0 && x.category <= 6 && x.count[2] > 0));
		vItems.Clear();
		vItems.AddRange(enumerable);
		// Pulls the shared page back when the new list is shorter. For example, page 2 with 25
		// items becomes 0.
		if (pages > (int)pageMax)
		{
			pages = (int)pageMax;
		}
		pageText.Set(pages, pageMax);
		CntText.Set(inventoryControl.itemMaxCount(2), gameDatas.Instance.userData.GuildData.FGRMaxCount(2));
		coreToggleExpander.SetToggleGroup(TabButtons, category);
		drawItems();
	}

	public void pageMove(int n)
	{
		// Relative steps are clamped to [0, pageMax]. Steps of ±999 or more jump to the last or
		// first page.
		if (-999 < n && n < 999)
		{
			pages += n;
			if (pages < 0)
			{
				pages = 0;
			}
			if (pages > (int)pageMax)
			{
				pages = (int)pageMax;
			}
		}
		else if (n > 0)
		{
			pages = (int)pageMax;
		}
		else
		{
			pages = 0;
		}
		drawItems();
		pageText.Set(pages, pageMax);
	}

	public void drawItems()
	{
		// With 65 items on page 2, the offset is 60, so slots 0–4 show items 60–64 and the rest
		// are hidden.
		int num = pages * 30;
		for (int i = 0; i < 30; i++)
		{
			if (i < vItems.Count - num)
			{
				viewItems[i].GetComponent<itemCView>().DataDraw(vItems[num + i]);
			}
			else
			{
				viewItems[i].GetComponent<itemCView>().Hide();
			}
		}
	}

	public void OnEndDragDust(coreButtonEventData ev)
	{
		if (enableItemDrop && !(ev.selectTarget == null) && !(ev.selectTargetDrop == null))
		{
			itemCView component = ev.selectTarget.GetComponent<itemCView>();
			// Items with disposal >= 1, or with both counts at zero, are left alone.
			if (component.itemData.article.disposal >= 1 || (component.itemData.count[1] == 0 && component.itemData.count[2] == 0))
			{
				return;
			}
			if (ev.selectTargetDrop.name.Equals("Delete"))
			{
				ItemPanelHandler.DustExec(component.itemData, 2);
				OnDrawUpdate();
			}
		}
	}

	public void OnDrawUpdate()
	{
		if (m_isShow)
		{
			categoryMove(category);
		}
	}

	public void OnScroll(PointerEventData eventData)
	{
		// Wheel down goes forward one page; anything else goes back one.
		pageMove((eventData.scrollDelta.y < 0f) ? 1 : (-1));
	}
}
