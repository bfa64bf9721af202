/*
 * Draws a row of item slots, one prefab instance per item, up to rowCount. GetItemCount cuts a
 * page of items starting at p. DrawUpdate destroys the previous instances and builds new ones from
 * that list. Each instance is wired to the shared click and drag events.
 */
using CoreSystem;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CartShopPanelHandler : ComponentsControlBase
{
	[System.Serializable]
	public class PageObjectEvent : UnityEvent<int, int>
	{
	}

	[SerializeField]
	private GameObject Item;

	public coreButtonEvent OnClick;

	public coreButtonEvent OnBeginDrug;

	public coreButtonEvent OnDrug;

	public coreButtonEvent OnEndDrug;

	/// <summary>
	/// Every loop runs to rowCount, which must stay at most 12, the size of this array.
	/// </summary>
	private GameObject[] Items = new GameObject[12];

	public int rowCount = 8;

	public override void ResetControlComponents()
	{
		SetControlComponents();
	}

	public override void SetControlComponents()
	{
		Item = CheckAttachPrefab(Item, "ItemPrefab");
	}

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Returns the panel first, then rowCount slots, which are null where no item was drawn.
	/// </summary>
	public List<GameObject> GetGameObject()
	{
		List<GameObject> list = new List<GameObject>();
		list.Add(base.gameObject);
		for (int i = 0; i < rowCount; i++)
		{
			list.Add(Items[i]);
		}
		return list;
	}

	/// <summary>
	/// Example: with 20 items, p 16 gives items 16 to 19, and with 30 items, p 0 gives the first 8;
	/// a p past the end gives an empty list.
	/// </summary>
	public List<ItemDataSet> GetItemCount(List<ItemDataSet> itm, int p)
	{
		List<ItemDataSet> list = new List<ItemDataSet>();
		int num;
		if ((num = itm.Count - p) > rowCount)
		{
			num = rowCount;
		}
		for (int i = p; i < p + num; i++)
		{
			list.Add(itm[i]);
		}
		return list;
	}

	/// <summary>
	/// Draws itm from index 0, so a page is shown by passing the slice from GetItemCount.
	/// </summary>
	public void DrawUpdate(List<ItemDataSet> itm)
	{
		ResetInstanceItem();
		for (int i = 0; i < rowCount; i++)
		{
			if (i >= itm.Count)
			{
				continue;
			}
			SetInstanceItem(i);
			Items[i].GetComponent<itemCView>().DataDraw(itm[i]);
		}
	}

	public void ResetInstanceItem()
	{
		for (int i = 0; i < rowCount; i++)
		{
			if (Items[i] != null)
			{
				Object.Destroy(Items[i]);
			}
			Items[i] = null;
		}
	}

	public void SetInstanceItem(int i)
	{
		Items[i] = Object.Instantiate(Item);
		Items[i].transform.SetParent(base.transform);
		Items[i].transform.localScale = Vector3.one;
		Items[i].name = "cart" + i.ToString();
		// Slots sit 60 units apart along x, and DragData gives the event handlers the slot index.
		Items[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(60f * i, 0f);
		Items[i].GetComponent<itemCView>().countView = 1;
		coreDrugExpander component2 = Items[i].GetComponent<coreDrugExpander>();
		component2.enableDrag = true;
		component2.enableEnter = true;
		component2.enableExit = true;
		component2.DragData = i;
		component2.SetClick(OnClick);
		component2.SetBeginDrag(OnBeginDrug);
		component2.SetDrag(OnDrug);
		component2.SetEndDrag(OnEndDrug);
	}
}
