/*
 * Shows the user's items whose count[2] is above zero in a 5-by-6 grid of 30 reused slots,
 * filtered by a category tab and paged 30 at a time. Awake builds the slots once and hides the
 * panel. Show slides the panel in, and categoryMove rebuilds the filtered list, clamps the page
 * and redraws; pageMove and the mouse wheel change only the page. The page and category are
 * static, so every instance shares them and they carry over between showings. Dragging a slot onto
 * the object named Delete disposes of the item, and a drop that lands on a slot moves that item's
 * count[1] into count[2].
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

public class ItembakPanelHandler : ComponentsControlBase, IDrawUpdateHandler, IScrollHandler
{
	[SerializeField]
	private inventoryControl m_inv;

	/// <summary>
	/// Fixed pool of slots reused on every page; the 30 here, in pageMax and in drawItems must
	/// agree.
	/// </summary>
	private GameObject[] viewItems = new GameObject[30];

	/// <summary>
	/// Filtered copy for the current tab, rebuilt by categoryMove; pageMax and drawItems read only
	/// this list.
	/// </summary>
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
			// Gives the zero-based index of the last page. 31 items give 1, and exactly 30 give 1
			// - 1 = 0. Zero items give -1, which is clamped to 0, so an empty list still has page
			// 0.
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

	/// <summary>
	/// Nulls every reference before SetControlComponents, so nothing is carried over into the
	/// lookups.
	/// </summary>
	public override void ResetControlComponents()
	{
		pageText = null;
		CntText = null;
		viewItem = null;
		deletePanel = null;
		TabButtons = null;
		m_inv = null;
		SetControlComponents();
	}

	public override void SetControlComponents()
	{
		pageText = CheckComponents(pageText, "Trans/Page");
		CntText = CheckComponents(CntText, "Cnt");
		viewItem = CheckAttachPrefab(viewItem, "ItemPrefab");
		deletePanel = CheckGameObjects(deletePanel, "Delete");
		TabButtons = CheckComponents(TabButtons, "Tab");
		m_inv = CheckComponentInParent(m_inv);
	}

	private void Awake()
	{
		// viewItem must already be assigned here. Slot i sits at column i%5 and row i/5, 60 units
		// apart, so slot 7 lands at (120, 240).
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
		if (!m_isShow)
		{
			m_isShow = true;
			base.gameObject.SetActive(true);
			// The coroutine starts only after SetActive(true), because Unity cannot start
			// coroutines on an inactive object.
			StartCoroutine(ShowMotion());
		}
	}

	private IEnumerator<WaitForSeconds> ShowMotion()
	{
		isMotion = true;
		// Input is ignored while the slide runs and is turned back on after the same duration.
		canvasGroup.blocksRaycasts = false;
		m_isShow = true;
		categoryMove(category);
		base.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-300f, 0f), Settings.Instance.Duration(0.3f)).SetEase(Ease.OutCubic);
		yield return new WaitForSeconds(Settings.Instance.Duration(0.3f));
		canvasGroup.blocksRaycasts = true;
	}

	public void Hide()
	{
		// The activeSelf check matters because StartCoroutine fails on an inactive object.
		if (m_isShow && base.gameObject.activeSelf)
		{
			StartCoroutine(HideMotion());
		}
	}

	/// <summary>
	/// Hides at once with no slide, and also unlocks the event system, which HideMotion does not
	/// do.
	/// </summary>
	public void HideEnd()
	{
		m_isShow = false;
		base.gameObject.SetActive(false);
		coreButtonExpander.UnlockEventSystem();
	}

	private IEnumerator<WaitForSeconds> HideMotion()
	{
		canvasGroup.blocksRaycasts = false;
		base.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0f, 0f), Settings.Instance.Duration(0.3f)).SetEase(Ease.OutCubic);
		yield return new WaitForSeconds(Settings.Instance.Duration(0.3f));
		canvasGroup.blocksRaycasts = true;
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
		// Tab 1 keeps categories 0–6, tab 2 keeps 9–22, tab 3 keeps exactly 23 and tab 4 keeps 24
		// and up. Every branch also needs count[2] > 0. Tab 0 and any tab above 4 show all of
		// them.
		enumerable = ((category != 1) ? ((category != 2) ? ((category != 3) ? ((category != 4) ? items.Where((ItemDataSet x) => x.count[2] > 0) : items.Where((ItemDataSet x) => x.category >= 24 && x.count[2] > 0)) : items.Where((ItemDataSet x) => x.category == 23 && x.count[2] > 0)) : items.Where((ItemDataSet x) => x.category >= 9 && x.category <= 22 && x.count[2] > 0)) : items.Where((ItemDataSet x) => x.category >= 0 && x.category <= 6 && x.count[2] > 0));
		vItems.Clear();
		vItems.AddRange(enumerable);
		// The shared page can be past the new last page. For example, page 3 with only 40 items is
		// pulled back to 1.
		if (pages > (int)pageMax)
		{
			pages = (int)pageMax;
		}
		pageText.Set(pages, pageMax);
		CntText.Set(inventoryControl.itemMaxCount(2), gameDatas.Instance.userData.GuildData.FGRMaxCount(2));
		coreToggleExpander.SetToggleGroup(TabButtons, category);
		drawItems();
	}

	public bool checkEauipSet(CharaDataSet ch, ItemDataSet it)
	{
		// Works out the bit for the job. jobType 3 gives 2^5 = 32 and jobType 8 gives 1. Above 8
		// the fraction truncates to 0, which is then forced to 1.
		int num = (int)Mathf.Pow(2f, 8 - ch.jobType);
		if (num == 0)
		{
			num = 1;
		}
		if ((num & it.equipLimit.exclusive) == 0)
		{
			return false;
		}
		// A gender of -1 or a level of 0 on the item means no limit on that field.
		if (ch.gender != it.equipLimit.gender && it.equipLimit.gender != -1)
		{
			return false;
		}
		if (ch.level < it.equipLimit.level && it.equipLimit.level != 0)
		{
			return false;
		}
		return true;
	}

	public void pageMove(int n)
	{
		// Steps inside (-999, 999) move relative to the page and are clamped to [0, pageMax].
		// Larger steps jump straight to the last or first page.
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
		// With 35 items on page 1, the offset is 30, so slots 0–4 show items 30–34 and slots 5–29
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

	public void OnPointerClick(coreButtonEventData ev)
	{
	}

	public void OnEndDragDust(coreButtonEventData ev)
	{
		if (enableItemDrop && !(ev.selectTarget == null) && !(ev.selectTargetDrop == null))
		{
			itemCView component = ev.selectTarget.GetComponent<itemCView>();
			// Items with disposal >= 1, or with both counts at zero, are never deleted.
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

	public void OnEndDragBox(coreButtonEventData ev)
	{
		if (m_isShow)
		{
			List<GameObject> dragObjects = new List<GameObject>();
			for (int i = 0; i < 30; i++)
			{
				dragObjects.Add(viewItems[i]);
			}
			// The transfer happens only when GetDropGameObject reports a drop on one of the 30
			// slots.
			if (coreDrugExpander.GetDropGameObject(dragObjects, ev) != null)
			{
				itemCView component = ev.selectTarget.GetComponent<itemCView>();
				// The whole count[1] moves into count[2], so 5 and 3 become 0 and 8. Then every
				// draw handler is told to refresh.
				component.itemData.count[2] += component.itemData.count[1];
				component.itemData.count[1] = 0;
				DrawUpdateHandler.CallDrawUpdate();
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
		// A negative y (wheel down) goes to the next page. Any other value goes back one page,
		// including a y of 0.
		pageMove((eventData.scrollDelta.y < 0f) ? 1 : (-1));
	}
}
