/*
 * Places stone items in a grid rowCount columns wide, with up to 33 slots, each item a toggle in
 * one group. DrawUpdate clears the selection, destroys the old items and creates one item per
 * entry. It draws each item through IDrawShowHideHandler and enables its toggle from the matching
 * flag. DrawUpdateCount later refreshes only the count display of the existing items, without
 * rebuilding them. Clicks from all items go to the shared OnClick event, with the item's index as
 * DragData.
 */
using CoreSystem;
using System.Collections.Generic;
using RootManagers;
using UnityEngine;
using UnityEngine.UI;

//*****************************************************
/// <summary>
/// リスト表示画面クラス
/// </summary>
public class ToggleViewStonePanelHandler : ComponentsControlBase
{
//**********************************************************************************
    [SerializeField] private GameObject Item;
    [SerializeField] private ToggleGroup m_Togglegroup;
	
    /// <summary>
    /// 33 slots; with the default 7 columns that is four full rows plus five items in a fifth.
    /// </summary>
    GameObject[] Items = new GameObject[33];

    public coreButtonEvent OnClick;


    /// <summary>
    /// Number of grid columns, also used as the page size by GetItemCount and GetGameObject.
    /// </summary>
    public int rowCount = 7;

    //継承**********************************************************************
    public override void ResetControlComponents()
    {
        SetControlComponents();
    }
    //継承**********************************************************************
    public override void SetControlComponents()
    {
        m_Togglegroup = GetComponent<ToggleGroup>();

    }
    //**********************************************************************************
    void Awake()
    {

    }
    //**********************************************************************************
    // Use this for initialization
    void Start()
    {
    }
    //**********************************************************************************
    // Update is called once per frame
    void Update()
    {
    }
    //**********************************************************************************

    //**********************************************************************************
    public List<GameObject> GetGameObject()
    {
        List<GameObject> go = new List<GameObject>();
        go.Add(gameObject);

        for (int i = 0; i < rowCount; i++)
        {
            go.Add(Items[i]);
        }
        return go;
    }
    //**********************************************************************************
    public List<T> GetItemCount<T>(List<T> itm, int p)
    {
        List<T> retList = new List<T>();
        int s = itm.Count - p;

        // Example: 40 entries and p 35 give s 5 and elements 35 to 39.
        if (s > rowCount){ s = rowCount; }

        for (int i = p; i < p + s; i++)
        {
            retList.Add(itm[i]);
        }
        return retList;
    }
    //**********************************************************************************
    //リスト表示処理
    public void DrawUpdate<T>(List<T> itm,List<bool> bl)
    {
        m_Togglegroup.SetAllTogglesOff();

        ResetInstanceItem();

        // Creates one item per entry with no cap, so itm can hold at most 33 entries and bl needs
        // at least as many flags as itm.
        for (int i = 0; i < itm.Count; i++)
        {
            SetInstanceItem(i);
				
            Items[i].GetComponent<IDrawShowHideHandler>().DataDraw(itm[i]);
				
            Items[i].GetComponent<Toggle>().interactable = bl[i];

        }
    }
    //**********************************************************************************
    public void ResetInstanceItem()
    {
        // Uses the fixed capacity 33 rather than rowCount, so every slot is emptied.
        for (int i = 0; i < 33; i++)
        {
            if (Items[i] != null)
            {
                Destroy(Items[i]);
            }
            Items[i] = null;
        }
    }
    //**********************************************************************************
    public void DrawUpdateCount()
    {
        // Updates the counts in place, keeping the items and their toggle state.
        for (int i = 0; i < 33; i++)
        {
            if (Items[i] != null)
            {
                Items[i].GetComponent<itemCView>().DataDrawCount();
            }
        }
    }
    //**********************************************************************************
    public void SetInstanceItem(int i)
    {
		
        Items[i] = Instantiate(Item) as GameObject;
        Items[i].transform.SetParent(transform);
        Items[i].transform.localScale = Vector3.one;
        Items[i].name = "stone" + i;
        Items[i].GetComponent<Toggle>().group = m_Togglegroup;
        // Columns step 66 to the right from x 10 and rows step 72 down from y 288; with 7 columns,
        // item 9 is in column 2, row 1, at (142, 216).
        Items[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(10 + 66 * (i % rowCount), 288 - 72 * (i / rowCount));
        // Every new item starts with a count display of 1.
        Items[i].GetComponent<itemCView>().countView = 1;
		
        coreToggleExpander ct = Items[i].GetComponent<coreToggleExpander>();
        // The item's index is stored for the click handler.
        ct.DragData = i;
        ct.SetClick(OnClick);

    }
    //**********************************************************************************
}
