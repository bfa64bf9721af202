/*
 * Manages up to rowCount item views in a two-column list, building each from a prefab only when
 * needed. GetItemCount cuts one page of at most rowCount items starting at offset p. DrawUpdate
 * matches each slot against that page: a view already showing the same ItemDataSet is kept, any
 * other is destroyed, and a slot with data but no view gets a new one. Each new view forwards
 * click and drag events to the four public events, carrying its slot index.
 */
using UnityEngine;
using Event;

public class ItemShopPanelHandler : ComponentsControlBase
{
    [SerializeField]
    GameObject Item;

    [System.Serializable]
    public class PageObjectEvent : UnityEngine.Events.UnityEvent<int,int> { }

    /// <summary>
    /// A null entry means no view has been built for that slot.
    /// </summary>
    private GameObject[] Items = new GameObject[12];

    public CoreSystem.coreButtonEvent OnClick = new CoreSystem.coreButtonEvent();
    public CoreSystem.coreButtonEvent OnBeginDrug = new CoreSystem.coreButtonEvent();
    public CoreSystem.coreButtonEvent OnDrug = new CoreSystem.coreButtonEvent();
    public CoreSystem.coreButtonEvent OnEndDrug = new CoreSystem.coreButtonEvent();

    public int rowCount = 12;
    #region 初期化

    public override void ResetControlComponents()
    {
        SetControlComponents();
    }

    public override void SetControlComponents()
    {
        Item = CheckAttachPrefab(Item, "ItemLPrefab");
    }

    void Awake ()
	{
	}
	
	void Start () {
	}

	void Update () {
	    
	}

    #endregion

    #region 内部的処理

    /// <summary>
    /// The panel's own object comes first, then rowCount slot views, some of which may be null.
    /// </summary>
    public System.Collections.Generic.List<GameObject> GetGameObject()
    {
        System.Collections.Generic.List<GameObject> tGet = new System.Collections.Generic.List<GameObject>();
        tGet.Add(gameObject);
        for (int i = 0; i < rowCount; i++)
        {
            tGet.Add(Items[i]);
        }
        return tGet;
    }

    public System.Collections.Generic.List<ItemDataSet> GetItemCount(System.Collections.Generic.List<ItemDataSet> itm, int p)
    {
        System.Collections.Generic.List<ItemDataSet> tGet = 
            new System.Collections.Generic.List<ItemDataSet>();
        // With 30 items and p=24, cnt is 6, giving items 24–29. With p=12, 18 is capped to 12.
        // When p exceeds the count, cnt is negative and the result is empty.
        int cnt = itm.Count - p;
        if(cnt > rowCount)
        {
            cnt = rowCount;
        }

        for(int i = p;i < p + cnt;i++)
        {
            tGet.Add(itm[i]);
        }

        return tGet;
    }

    public void DrawUpdate(System.Collections.Generic.List<ItemDataSet> itm)
    {
        for (int i = 0; i < rowCount; i++)
        {
            if(i < itm.Count)
            {
                Items[i] = UpdateInstanceItem(Items[i], itm[i]);
            }else
            {
                Items[i] = UpdateInstanceItem(Items[i], null);
            }

            // A view is built only for a slot that has data but is null after the update step,
            // whether it was never built or was just destroyed.
            if (i < itm.Count && Items[i] == null)
            {
                SetInstanceItem(i);
                Items[i].GetComponent<itemLView>().DataDraw(itm[i]);
            }
        }
    }

    /// <summary>
    /// A view survives only when its itemData compares equal with != to im. A null obj returns
    /// null, and a null im or a different item destroys the view.
    /// </summary>
    public GameObject UpdateInstanceItem(GameObject obj, ItemDataSet im)
    {
        if(obj == null)
        {
            return null;
        }
        if (obj != null && im == null)
        {
            Destroy(obj);
            return null;
        }
        if(obj.GetComponent<itemLView>().itemData != im)
        {
            Destroy(obj);
            return null;
        }
        return obj;
    }

    public void ResetInstanceItem()
    {
        for (int i = 0; i < rowCount; i++)
        {
            if(Items[i] != null)
            {
                Destroy(Items[i]);
            }
            Items[i] = null;
        }
    }

    public void SetInstanceItem(int i)
    {
        // The height is set on every build: 60 * (12/2) = 360 with the default rowCount.
        GetComponent<RectTransform>().sizeDelta = new Vector2(480, 60 * (rowCount / 2));
        Items[i] = Instantiate(Item) as GameObject;
        Items[i].transform.SetParent(transform);
        Items[i].transform.localScale = Vector3.one;
        Items[i].name = "from" + i;
        // Even slots go in the left column and odd slots at x=240, with 60 units per row going
        // down; slot 5 lands at (240, -120).
        Items[i].GetComponent<RectTransform>().anchoredPosition = new Vector2((i % 2) * 240, -(60 * (i / 2)));
        CoreSystem.coreDrugExpander drug = Items[i].GetComponent<CoreSystem.coreDrugExpander>();
        drug.enableEnter = true;
        drug.enableExit = true;
        drug.DragData = i;
        drug.SetClick(OnClick);
        drug.SetBeginDrag(OnBeginDrug);
        drug.SetDrag(OnDrug);
        drug.SetEndDrag(OnEndDrug);
    }

    #endregion


}
