/*
 * Shows up to rowCount entries of a list as toggles in a two-column grid, rebuilding every item on
 * each DrawUpdate. A caller can cut a page from the data with GetItemCount and draw it with
 * DrawUpdate. DrawUpdate hands each entry to the item's IDrawShowHideHandler and checks the item
 * whose entry equals the selection. GetGameObject returns the panel plus its item slots. Each item
 * reports its index through DragData and the shared OnClick event.
 */
using CoreSystem;
using System;
using System.Collections.Generic;
using RootManagers;
using UnityEngine;
using UnityEngine.UI;

//*****************************************************
/// <summary>
/// リスト表示画面クラス
/// </summary>
public class ToggleListPanelHandler : ComponentsControlBase
{
//**********************************************************************************
    [SerializeField] private GameObject Item;
    [SerializeField] private ToggleGroup m_Togglegroup;
	
    /// <summary>
    /// Slots indexed by position; only the first rowCount are used.
    /// </summary>
    GameObject[] Items = new GameObject[12];

    /// <summary>
    /// Passed to every created item, so one handler receives the clicks from all of them.
    /// </summary>
    public coreButtonEvent OnClick;

    private int rowCount = 10;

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

        // Slots with no item hold null, so the list always has rowCount + 1 elements.
        for (int i = 0; i < rowCount; i++)
        {
            go.Add(Items[i]);
        }
        return go;
    }

    public List<T> GetItemCount<T>(List<T> itm, int p)
    {
        List<T> retList = new List<T>();
        // Example: 25 entries and p 20 give s 5 and elements 20 to 24; a p at or past the end
        // gives an empty list.
        int s = itm.Count - p;

        if (s > rowCount){ s = rowCount; }

        for (int i = p; i < p + s; i++)
        {
            retList.Add(itm[i]);
        }
        return retList;
    }
    //**********************************************************************************
    //リスト表示処理
    public void DrawUpdate<T>(List<T> itm, T si)
    {
        // Clears the checked toggle before the old items are destroyed, so no earlier selection
        // remains.
        m_Togglegroup.SetAllTogglesOff();

        ResetInstanceItem();

        for (int i = 0; i < rowCount; i++)
        {
            if (i < itm.Count)
            {
                SetInstanceItem(i);
				
                Items[i].GetComponent<IDrawShowHideHandler>().DataDraw(itm[i]);
				
                // Compares with Equals; if several entries match, the toggle group keeps only one
                // of them on.
                if (itm[i].Equals(si))
                {
                    Items[i].GetComponent<Toggle>().isOn = true;
                }
            }
        }
    }
    //**********************************************************************************
    public void ResetInstanceItem()
    {
        for (int i = 0; i < rowCount; i++)
        {
            if (Items[i] != null)
            {
                Destroy(Items[i]);
            }
            Items[i] = null;
        }
    }

    public void SetInstanceItem(int i)
    {
        // Sized for rowCount/2 rows of 60 units: with rowCount 10 the panel is 480 by 300.
        GetComponent<RectTransform>().sizeDelta = new Vector2(480, (60 * (rowCount/2)));
        Items[i] = Instantiate(Item) as GameObject;
        Items[i].transform.SetParent(transform);
        Items[i].transform.localScale = Vector3.one;
        Items[i].name = "from" + i;
        // Even indices go to the left column and odd ones to the right; i 3 lands at (240, -60).
        Items[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(240*(i%2),-(60 * (i/2)));
        Items[i].GetComponent<Toggle>().group = m_Togglegroup;
		
        coreToggleExpander ct = Items[i].GetComponent<coreToggleExpander>();
        // The item's index is stored as DragData so the click handler can tell which entry was
        // chosen.
        ct.DragData = i;
        ct.SetClick(OnClick);

    }
    //**********************************************************************************
}
