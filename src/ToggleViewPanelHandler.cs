/*
 * Lays out one item per list entry in a single horizontal row, 60 units apart, and enables each
 * item's Button from a matching flag list. DrawUpdate destroys the previous items, then creates,
 * draws and enables the new ones. GetItemCount can first cut a page of at most rowCount entries
 * from a longer list. No click event is wired here.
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
public class ToggleViewPanelHandler : ComponentsControlBase
{
//**********************************************************************************
    [SerializeField] private GameObject Item;

    /// <summary>
    /// Fixed capacity of 12 slots, independent of rowCount.
    /// </summary>
    GameObject[] Items = new GameObject[12];

    /// <summary>
    /// Public, so the inspector can change it; it sets both the page size and the panel width.
    /// </summary>
    public int rowCount = 10;

    //継承**********************************************************************
    public override void ResetControlComponents()
    {
        SetControlComponents();
    }
    //継承**********************************************************************
    public override void SetControlComponents()
    {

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

        // Returns the panel followed by the first rowCount slots, with null for the empty ones.
        for (int i = 0; i < rowCount; i++)
        {
            go.Add(Items[i]);
        }
        return go;
    }

    public List<T> GetItemCount<T>(List<T> itm, int p)
    {
        List<T> retList = new List<T>();
        // Example: 14 entries and p 10 give s 4 and elements 10 to 13.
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
    public void DrawUpdate<T>(List<T> itm,List<bool> bl)
    {
        ResetInstanceItem();

        // Not limited by rowCount: every entry gets an item, so itm is meant to be a page from
        // GetItemCount, and bl needs at least as many flags as itm has entries.
        for (int i = 0; i < itm.Count; i++)
        {
            SetInstanceItem(i);
				
            Items[i].GetComponent<IDrawShowHideHandler>().DataDraw(itm[i]);
				
            Items[i].GetComponent<Button>().interactable = bl[i];

        }
    }
    //**********************************************************************************
    public void ResetInstanceItem()
    {
        // Clears all 12 slots, not just rowCount, so nothing from a longer earlier draw is left
        // behind.
        for (int i = 0; i < Items.Length; i++)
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
        // The panel width is 60 per slot, which gives 600 with the default rowCount of 10.
        GetComponent<RectTransform>().sizeDelta = new Vector2(60 * rowCount, 60);
        Items[i] = Instantiate(Item) as GameObject;
        Items[i].transform.SetParent(transform);
        Items[i].transform.localScale = Vector3.one;
        Items[i].name = "cart" + i;
        // Item i sits at x 60·i, so item 3 is at 180.
        Items[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(60 * i ,0);

    }
    //**********************************************************************************
}
