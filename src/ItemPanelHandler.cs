/*
 * Drives the inventory item list panel. categoryMove filters the user's items for the selected tab
 * through GetItemLists, narrows the equipment tabs by the selected character, sorts the result by
 * the shared static sortMode, and then hands the current page to the item box to draw. Show,
 * OnDrawUpdate, SetSortButton and tab changes all go through categoryMove, while pageMove and
 * OnScroll only redraw or change page. Drag-end events from the item box reach OnEndDragDust,
 * which zeroes or removes an item dropped on the Delete panel and then redraws. Every instance and
 * every static helper shares the static category and sortMode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using CoreSystem;
using DG.Tweening;
using CoreSystem.Extensions;
using LitJson;

public class ItemPanelHandler : ComponentsControlBase, IDrawUpdateHandler, IScrollHandler
{
	///////////////////////////////////////////////////////////////////////////////
	private 	List<ItemDataSet>				vItems		= new List<ItemDataSet>();
	private		inventoryControl			m_inv;							// inv

	// コンポーネント
	public		PageObject2Handler			PageObject2;					// ページ操作
	public		valueSetControl				CntText;
	public		UnityEngine.UI.Button		bakButton;
	public		ToggleGroup					TabButtons;						// カテゴリー // tab buttons
	public		UnityEngine.UI.Button		SwapButton;						// 武器一覧に移動ボタン
	[SerializeField]
	private		ItemBoxHandler 				m_itemBox;						// アイテム表示箱

	/// <summary>
	/// Static, so the selected tab carries over between panel instances; UpdateTabButton also uses
	/// it directly as an index into the tab toggles.
	/// </summary>
	public static int							category;						// カテゴリー

	// オプションパネル
	GameObject									itemCount;						// アイテム数を表示する

	public GameObject							deletePanel;					// ごみ箱パネル

	// ソートボタン
	public		GameObject			SortButton;
	public		Text				SortChButton;
	public 		List<GameObject>	dropObject  = new List<GameObject>();
	/// <summary>
	/// Shared sort index in the range 0..10, advanced by SetSortButtonExec and read by sortItem
	/// whenever it is passed -1.
	/// </summary>
	public static int				sortMode      = 0;
	int									m_sortMode    = 0;
	public		bool				enableItemDrop = true;			// アイテムのドロップを有効に

	bool	m_enableSwap = true;

	public  bool		enableSwap
	{
		get { return m_enableSwap; }
		// Keeps the swap button's interactable state in step with the flag.
		set { m_enableSwap = value; SwapButton.interactable = m_enableSwap; }
	}

	/// <summary>
	/// -1 means no lock; any other value makes categoryMove use that category and disables the
	/// other tabs.
	/// </summary>
	int		m_lockCategory = -1;
	public int	lockCategory
	{
		get { return m_lockCategory; }
		set { SetLockCategory(value); }
	}

	public CoreSystem.coreButtonEvent			BeginDrag;

	public CoreSystem.coreButtonEvent			EndDrag;

	// ページマックスを取得する
	public double pageMax
	{
		// Last zero-based page index at 30 items per page: 31 items give floor(1.03) = 1; exactly
		// 30 give 1 and then minus one, 0; an empty list gives 0 and then -1, which is clamped to
		// 0.
		get { double ret = System.Math.Floor((double)(vItems.Count / 30f)); if (vItems.Count % 30 == 0) { ret--;} if ( ret < 0 ) ret = 0; return ret; }
	}

	private List<ItemDataSet> items
	{
		// The full user inventory, which categoryMove filters into vItems.
		get { return gameDatas.Instance.userData.userItem; }
	}

	public override void ResetControlComponents()
	{
		PageObject2 = null;
		CntText = null;
		deletePanel = null;
		bakButton = null;
		SwapButton = null;
		TabButtons = null;
		m_inv = null;
		SetControlComponents();
	}

	public override void SetControlComponents()
	{
		// CheckComponents
		PageObject2 = this.CheckComponents<PageObject2Handler>(PageObject2, "PageObject2");
		CntText = this.CheckComponents<valueSetControl>(CntText, "Cnt");
		deletePanel = CheckGameObjects(deletePanel, "Delete");
		bakButton = this.CheckComponents<Button>(bakButton, "bakButton");
		SwapButton = this.CheckComponents<Button>(SwapButton, "Swap");
		TabButtons = this.CheckComponents<ToggleGroup>(TabButtons, "Tab");

		// SetCheckComponents
		SortButton		= this.SetCheckComponents<GameObject>(SortButton, "Sort");
		SortChButton	= this.SetCheckComponents<Text>(SortChButton, "SortCh/Text");
		m_itemBox = this.SetCheckComponents<ItemBoxHandler>(m_itemBox, "itemPanel");
	}

	private void Awake()
	{
		// m_inv must be found first, because its StatusPanel decides whether a second drag-end
		// listener is added.
		m_inv = GetComponentInParent<inventoryControl>();
		vItems = new List<ItemDataSet>();
		EndDrag.AddListener(OnEndDragDust);
		if (m_inv.StatusPanel != null)
		{
			EndDrag.AddListener(m_inv.StatusPanel.OnEndDragEqup);
		}
		coreDrugExpander.DrugPlane = "DrugPanel";
		m_itemBox.SetBeginDrag(BeginDrag);
		m_itemBox.SetEndDrag(EndDrag);

		// Applies the stored sort label and runs categoryMove, so the list is already built during
		// Awake.
		SetSortButton(ItemPanelHandler.sortMode);
		UIMod.DeleteItems.Init(deletePanel);
	}

	void Start()
	{
	}

	void Update ()
	{
	}

	public void SetLockCategory ( int n )
	{
		m_lockCategory = n;
		UpdateTabButton();
	}

	public void UpdateTabButton()
	{
		// The toggles' child order must match the category numbers, because category indexes this
		// array directly.
		Toggle[] toggles = TabButtons.GetComponentsInChildren<Toggle>();
		if (toggles.Length == 0)
			return;

		if ( m_lockCategory == -1 )
		{
			foreach (Toggle tg in toggles)
			{
				tg.interactable = true;
			}
			if ( category != -1 )
				toggles[category].isOn = true;
		}
		else
		{
			// When locked, every tab is disabled, and then only the current category's tab is
			// enabled again and selected.
			foreach (Toggle tg in toggles)
			{
				tg.interactable = false;
			}
			if ( category != -1 )
			{
				toggles[category].interactable = true;
				toggles[category].isOn = true;
			}
		}
	}

	/*
	 * 情報
	 */
	public void ShowInfo(coreButtonEventData drugEvent)
	{
	}

	/*
	 * 情報非表示
	 */
	public void HideInfo(coreButtonEventData drugEvent)
	{
	}

	/*
	 * アイテムリスト取得
	 */
	static public List<ItemDataSet> GetItemLists(List<ItemDataSet> im, int ct, int co)
	{
		// co chooses which slot of each item's count array must be positive; the default branch
		// serves category 0 and any unlisted value, and shows held items below category 24.
		switch (ct)
		{
		default:	// 全て表示
			return im.FindAll(delegate (ItemDataSet x) { return x.count[co] > 0 && x.category < 24; });
		case 1:	// 武器
			return im.FindAll(delegate (ItemDataSet x) { return  x.category >=  0 && x.category <=  9 && x.count[co] > 0; });
		case 2:	// 防具
			return im.FindAll(delegate (ItemDataSet x) { return x.category >= 10 && x.category <= 21 && x.count[co] > 0; });
		case 3:	// 料理
			// With debugLevel 1, cases 3 to 8 drop the held-count test and list every item of
			// their category.
			if (gameDatas.Instance.userData.debugLevel == 1)	// デバック
			{	// 料理全表示
				return im.FindAll(delegate (ItemDataSet x) { return x.category == 22 || x.category == 23; });
			}
			else
			{	// 持っている料理のみ表示
				return im.FindAll(delegate (ItemDataSet x) { return (x.category == 22 || x.category == 23) && x.count[co] > 0; });
			}
		case 4:	// アイテム
			if (gameDatas.Instance.userData.debugLevel == 1)	// デバッグ
			{	// 全アイテム表示
				return im.FindAll(delegate (ItemDataSet x) { return x.category >= 24; });
			}
			else
			{   // 所持アイテムのみ
				return im.FindAll(delegate (ItemDataSet x) { return x.category >= 24 && x.count[co] > 0; });
			}
		case 5:	// 書籍
			if (gameDatas.Instance.userData.debugLevel == 1)	// デバック
			{	// 書籍全表示
				return im.FindAll(delegate (ItemDataSet x) { return x.category == 26; });
			}
			else
			{	// 持っている書籍のみ表示
				return im.FindAll(delegate (ItemDataSet x) { return x.category == 26 && x.count[co] > 0; });
			}
		case 6:	// 無形
			if (gameDatas.Instance.userData.debugLevel == 1)	// デバック
			{	// 無形全表示
				return im.FindAll(delegate (ItemDataSet x) { return x.category == 27; });
			}
			else
			{	// 持っている無形のみ表示
				return im.FindAll(delegate (ItemDataSet x) { return x.category == 27 && x.count[co] > 0; });
			}
		case 7:	// 食材
			if (gameDatas.Instance.userData.debugLevel == 1)	// デバック
			{	// 食材全表示
				return im.FindAll(delegate (ItemDataSet x) { return x.category == 24; });
			}
			else
			{	// 持っている食材のみ表示
				return im
					.FindAll(delegate (ItemDataSet x) { return x.category == 24 && x.count[co] > 0; });
			}
		case 8:	// 薬品
			if (gameDatas.Instance.userData.debugLevel == 1)	// デバック
			{	// 薬品全表示
				return im.FindAll(delegate (ItemDataSet x) { return x.category == 25; });
			}
			else
			{	// 持っている薬品のみ表示
				return im.FindAll(delegate (ItemDataSet x) { return x.category == 25 && x.count[co] > 0; });
			}
		case 9:	// 装備
			// Ignores co and keeps categories up to 21 whose count[1] and count[2] are both zero.
			return im.FindAll(delegate (ItemDataSet x) { return  x.category <= 21 && x.count[1] == 0 && x.count[2] == 0; });
		}
	}

	/*
	 * カテゴリー移動
	 */
	public void categoryMove(int n)
	{
		// The page resets only when the requested tab differs, and this is checked before the lock
		// is applied.
		if (category != n)
			PageObject2.pages = 0;

		if (m_lockCategory != -1)
			category = m_lockCategory;
		else
			category    = n;
		// Clamps negative values, including -1, to category 0.
		if (category < 0) category = 0;
		List<ItemDataSet> lists		= GetItemLists(items,category,1);

		vItems.Clear();
		// Weapon and armor tabs keep only items for which the selected character's CheckAddEquip
		// returns 0; with no matching character, the whole list is shown.
		if (category == 1 || category == 2)
		{
			CharaDataSet qds		= gameDatas.Instance.userData.CharaData.Find(delegate (CharaDataSet a) { return a.id == memberStatusControl.selectId; });
			if (qds != null)
			{
				foreach(ItemDataSet ids in lists)
				{
					if (qds.CheckAddEquip(-1,ids) == 0)
					{
						vItems.Add(ids);
					}
				}
			}
			else
				vItems.AddRange(lists);
		}
		else if (category == 9)
		{
			CharaDataSet	qds = gameDatas.Instance.userData.CharaData.Find(delegate (CharaDataSet a) { return a.id == memberStatusControl.selectId; });
			if (qds != null)
			{
				// Builds category 9 from the selected character's first eight equip slots instead
				// of the filtered list, looking up each occupied slot in the inventory by id.
				for ( int k = 0 ; k < 8 ; k++ )
				{
					if (qds.equip[k] != null && qds.equip[k].id != string.Empty)
					{
						ItemDataSet	ids	= gameDatas.Instance.userData.userItem.Find(delegate (ItemDataSet a) { return a.id == qds.equip[k].id; });
						vItems.Add(ids);
					}
				}
			}
		}
		else
			vItems.AddRange(lists);

		// -1 makes sortItem use the shared sortMode.
		sortItem(vItems,-1);

		// はじめにページ上限を調整する
		PageObject2.pageMax	= (int)pageMax;
		// Keeps the current page inside the new pageMax when the list has shrunk; for example,
		// page 2 with 40 items (pageMax 1) drops to page 1.
		if (PageObject2.pages > PageObject2.pageMax)
		{
			PageObject2.pages = PageObject2.pageMax;
		}

		CntText.Set(inventoryControl.itemMaxCount(1), gameDatas.Instance.userData.GuildData.FGRMaxCount(1));

		if (m_lockCategory != -1)
		{
			coreToggleExpander.SetToggleGroup(TabButtons, m_lockCategory);
		}
		else
		{
			coreToggleExpander.SetToggleGroup(TabButtons, category);
		}

		CharaDataSet	cds = null;
		// The item box receives a character only on tab 0 and only while a member is selected.
		if (category == 0 && memberStatusControl.selectId != -1)
		{
			cds = gameDatas.Instance.userData.CharaData.Find(delegate (CharaDataSet a) { return a.id == memberStatusControl.selectId; });
		}

		m_itemBox.drawItems(vItems,PageObject2.pages,cds);
	}

	/*
	 * ソートボタンの値設定
	 */
	public void SetSortButton(int n)
	{
		m_sortMode   = n;
		SetSortButtonExec(n, SortChButton);
		categoryMove(category);
	}

	/*
	 * ソートボタンの値設定実行
	 */
	static public void SetSortButtonExec(int n, Text t)
	{
		// A null Text returns before sortMode is touched.
		if (t == null) return;

		// -1 steps to the next mode, and values past 10 wrap to 0, so stepping from 10 shows
		// Obtained again.
		if (n == -1)
			sortMode++;
		else
			sortMode = n;

		// ソートモード値を表示する名称
		string[] SortWords = new string[]
		{
			"Obtained",
			"Item ID #   ↓", "Item ID #   ↑", "Alphabetical   ↓", "Alphabetical   ↑", "Price   ↓", "Price   ↑",
			"Rank ↓", "Rank ↑", "Upgrade Points ↓", "Upgrade Points ↑"
		};

		if (sortMode > 10)
		{
			sortMode = 0;
		}

		t.text = SortWords[sortMode];
	}

	/*
	 * ソートボタンの値設定実行2
	 */
	static public int SetSortButtonExec(int c, int n, Text t)
	{
		// Cycles the same way as above, but on the caller's counter c, leaving the static sortMode
		// unchanged; it returns the new value, or c as it was when t is null.
		if (t == null) return c;

		// ソートモード値を表示する名称
		string[] SortWords = new string[]
		{
			"Obtained",
			"Item ID #   ↓", "Item ID #   ↑", "Alphabetical   ↓", "Alphabetical   ↑", "Price   ↓", "Price   ↑",
			"Rank ↓", "Rank ↑", "Upgrade Points ↓", "Upgrade Points ↑"
		};

		if (n == -1)
			c++;
		else
			c = n;
		if (c > 10)
		{
			c = 0;
		}

		t.text = SortWords[c];
		return c;
	}

	/*
	 * sortMode を基づいてソートする
	 */
	static public void sortItem(List<ItemDataSet> it, int n)
	{
		if (it == null)
		{
			return;
		}

		// Passing -1 sorts by the shared sortMode; UIMod.ItemsSort.Sort does the actual ordering.
		if (n == -1)
		{
			n = sortMode;
		}

		// ソートメソッド呼出
		UIMod.ItemsSort.Sort(it, n);
	}
	
	/*
	 * ページ変
	 */
	public void pageMove(int n,int m)
	{
		// Redraws vItems at the page PageObject2 currently holds, without filtering again.
		CharaDataSet	cds = null;
		if (category == 0 && memberStatusControl.selectId != -1)
		{
			cds = gameDatas.Instance.userData.CharaData.Find(delegate (CharaDataSet a) { return a.id == memberStatusControl.selectId; });
		}

		m_itemBox.drawItems(vItems,PageObject2.pages,cds);
	}

	/*
	 * 表示
	 */
	public void Show()
	{
		base.gameObject.SetActive(true);
		m_isShow	= true;
		// Always opens on category 0 and selects the toggle named All before drawing.
		category		= 0;

		coreToggleExpander.SetToggleGroup(TabButtons, "All");
		m_itemBox.Show();
		OnDrawUpdate();
	}

	/*
	 * 隠す
	 */
	public void Hide()
	{
		if (m_isShow)
		{
			m_isShow	= false;
			base.gameObject.SetActive(false);
		}
	}

	/*
	 * 描画更新
	 */
	public void OnDrawUpdate()
	{
		// Does nothing while hidden, so redraw requests made then are skipped until Show rebuilds
		// the list.
		if (m_isShow)
		{
			categoryMove(ItemPanelHandler.category);
		}
	}

	/*
	 * 降ろすアクション
	 */
	public void OnEndDragDust(coreButtonEventData ev)
	{
		// Ignored when drops are disabled or when the drag lacks a source or a drop target.
		if (enableItemDrop == false || ev.selectTarget == null || ev.selectTargetDrop == null)
		{
			return;
		}

		itemCView	ic	= ev.selectTarget.GetComponent<itemCView>();

		if (ic.itemData.article.disposal >= 1)	// ディスポーザフラグが一以上なら消せない
		{
			return;
		}

		// An item is discarded only when dropped on an object named Delete, the same name
		// SetControlComponents uses to look up deletePanel.
		if (ev.selectTargetDrop.name.Equals("Delete"))
		{
			// An item whose count[1] is zero or less is refused with a dialog and left as it is.
			if (ic.itemData.count[1] <= 0)
			{
				dialogcontrol.QueueDialog("Equipped items cannot be broken down.", null, dialogControl.Mode.Check);
				return;
			}
			// Discards using count slot 1, then rebuilds the list so the change shows.
			DustExec(ic.itemData,1);
			OnDrawUpdate();
		}
	}

	/*
	 * itemCountSetExecの実施
	 */
	static public void DustExec(ItemDataSet ic,int n)
	{
		// Categories 23 to 26 stay in the inventory with count[n] set to 0; every other item is
		// removed from the list outright.
		if ( ic.category >= 23 && ic.category <= 26 )
		{
			ic.count[n]				= 0;
			return;
		}

		gameDatas.Instance.userData.userItem.Remove(ic);
	}

	static public void itemDataSetUpdates()
	{
		int fgiCount	= gameDatas.Instance.userData.userItem.Count;

		// Each pass removes at most the first category 26 entry whose id equals string.Empty, so
		// running as many passes as the starting Count is enough to clear them all.
		for (int i = 0; i < fgiCount; i++)
		{
			int	fgi			= gameDatas.Instance.userData.userItem.FindIndex(delegate (ItemDataSet a) { return a.category == 26 && a.id == string.Empty; });

			if (fgi != -1)
			{
				gameDatas.Instance.userData.userItem.RemoveAt(fgi);
			}
		}
	}

	static public void fixCuisineInv()
	{
		int fgiCount	= gameDatas.Instance.userData.userItem.Count;

		for (int i = 0; i < fgiCount; i++)
		{
			// Uses the same one-removal-per-pass pattern for category 22 entries with count[1] at
			// most 0 and count[2] not positive.
			int	fgi			= gameDatas.Instance.userData.userItem.FindIndex(delegate (ItemDataSet a) { return a.category == 22 && a.count[1] <= 0 && !(a.count[2] > 0); });

			if (fgi != -1)
			{
				gameDatas.Instance.userData.userItem.RemoveAt(fgi);
			}
		}
	}

	// ホイールアクション
	public void OnScroll(PointerEventData eventData)
	{
		// Scrolling down (negative y) moves one page forward; any other delta, including zero,
		// moves one page back.
		PageObject2.pageMove(eventData.scrollDelta.y < 0 ? 1 : -1);
	}
}
