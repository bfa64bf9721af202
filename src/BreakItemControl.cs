/*
 * Runs a shop panel that breaks down the item in shop2Control.testItem into materials, or removes
 * its magic stones. drawItems gets the material list and cost from BreakerConditions and turns
 * each material into a cart entry from the item database. It shows these with the count of user
 * item 799 and the total price. ExecuteCart and OnDropItem open yes/no dialogs whose callbacks
 * make the change. Breaking down pays the cost, merges the cart into the user's items and removes
 * the selected item. Dropping spends one item 799 and resets the stones. Both then redraw this
 * panel and the ItemPanelGuild panel.
 */
using System.Collections.Generic;
using UnityEngine;
using CoreSystem;
using UnityEngine.UI;

public class BreakItemControl : ComponentsControlBase, shop2ControlDataSetHandler
{
    /// <summary>
    /// Reads gameDatas each time, so it always shows the current list.
    /// </summary>
    List<ItemDataSet> uitems { get { return gameDatas.Instance.userData.userItem; } }
    List<BreakerDataSet> brekerData;
    List<ItemDataSet> vItems;

    [SerializeField]
    valueControl priceTotal;
    /// <summary>
    /// Set by drawItems from BreakerConditions.GetCost. ExecuteCartExec subtracts it from gold, so
    /// it must match the item being confirmed.
    /// </summary>
    public int priceTotalCount = 0;

    [SerializeField]
    itemInfoViewBase m_itemInfo;
    [SerializeField]
    ToggleViewPanelHandler m_ToggleViewPanel;
    [SerializeField]
    Image	m_ImageDrop;
	[SerializeField]
    valueControl m_BreakText;

    public AudioClip ExecuteCartSound;
    public AudioClip ExecuteSellSound;

    public override void ResetControlComponents()
    {
        SetControlComponents();
    }

    public override void SetControlComponents()
    {
        m_ToggleViewPanel = this.SetCheckComponents(m_ToggleViewPanel, "CartPanel");
        m_BreakText = this.SetCheckComponents(m_BreakText, "BreakText");
    }

	void Awake ()
    {
        // Gives the panel an empty state before any item is chosen.
        drawItemsClear();
    }

	void Start () 
    {
		
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}

    public void SetData()
    {
        carts.Clear();
        drawItems();
    }
    public void drawItems()
    {
        priceTotalCount = 0;
        if (shop2Control.testItem != null)
        {
            var itemDB = gameDatas.Instance.getExtData<ItemDataSet>();
            m_itemInfo.DataDraw(shop2Control.testItem);

            carts.Clear();
            List<bool> bFlg = new List<bool>();

            var breakers = new Conditions.BreakerConditions(gameDatas.Instance).GetConditions(shop2Control.testItem.breaker, shop2Control.testItem);
            if (breakers != null)
            {
                foreach (var it in breakers)
                {
                    // Materials not found in the database are skipped and get no flag, so carts
                    // and bFlg stay the same length.
                    var material = itemDB.Find(x => x.index == it.material);
                    if (material != null)
                    {
                        var it2 = material.CreateItem2(false);
                        // count[1] holds the quantity, the same slot ExecuteCartExec adds into the
                        // user's items, e.g. a breaker count of 3 gives a cart entry of 3.
                        it2.count[1] = it.count;
                        carts.Add(it2);
                        bFlg.Add(true);
                    }
                }
            }

			var ct = 0;
            var c = gameDatas.Instance.userData.userItem.Find(x => x.index == 799);
            if (c != null)
            {
                ct = c.count[1];
            }
			// Shows count[1] of user item 799, or 0 if the user has none.
			m_BreakText.Set( ct );

			m_ToggleViewPanel.DrawUpdate(carts, bFlg);

            priceTotalCount = new Conditions.BreakerConditions(gameDatas.Instance).GetCost(shop2Control.testItem);
            priceTotal.Set(priceTotalCount);
        }
        else
        {
            drawItemsClear();
        }

        priceTotal.Set(priceTotalCount);
    }

    public void drawItemsClear()
    {
        m_ImageDrop.overrideSprite = null;
        m_itemInfo.DataClear();
		m_BreakText.Set( 0 );
        m_ToggleViewPanel.ResetInstanceItem();

        carts.Clear();
		
		var ct = 0;
		var c = gameDatas.Instance.userData.userItem.Find(x => x.index == 799);
		if (c != null)
		{
			ct = c.count[1];
		}
		
		m_BreakText.Set( ct );
        priceTotalCount = 0;
        priceTotal.Set(priceTotalCount);
    }
    public void OnDropItem()
    {
        if (shop2Control.testItem != null)
        {
            DialogSelecterYes("Remove magic stone?", OnDropItemExec);
        }
    }
    public void OnDropItemExec(bool b)
    {
        // Stops on No, on no selected item, or when the item has no magic stones.
        if (!b || shop2Control.testItem == null || shop2Control.testItem.sockets.mStone.Count == 0)
        {
            return;
        }

        ItemDataSet c = gameDatas.Instance.userData.userItem.Find(x => x.index == 799);
        // Removing the stones costs one of user item 799. A missing entry or a count of 0 stops
        // here with a message.
        if (c == null || c.count[1] == 0)
        {
            dialogcontrol.QueueDialog("Insufficient Break Stones.", null, dialogControl.Mode.Check);
            return;
        }
        c.count[1]--;

        shop2Control.testItem.ResetMStone();
        shop2Control.SetExecItem();
        DrawUpdateHandler.CallDrawUpdate("ItemPanelGuild");

        drawItems();
        m_itemInfo.DataDraw(shop2Control.testItem);
        if (ExecuteSellSound != null) soundManager.PlaySystem(ExecuteSellSound);
        DialogSelecter("Magic stone removed.");
    }
    public void ExecuteCart()
    {
        if (shop2Control.testItem != null)
        {
            // An item whose count[1] is zero or less is refused with the equipped-item message.
            if (shop2Control.testItem.count[1] <= 0)
            {
                dialogcontrol.QueueDialog("Equipped items cannot be broken down.", null, dialogControl.Mode.Check);
                return;
            }
            
            DialogSelecterYes("Break down this item?", ExecuteCartExec);
        }
    }

    public void ExecuteCartExec(bool b)
    {
        if (shop2Control.testItem == null)
        {
            return;
        }
        // ErrorCheck is given this panel. Any non-empty message stops the break-down before gold
        // or items change.
        var msg = new Conditions.BreakerConditions(gameDatas.Instance).ErrorCheck(this);
        if (msg != string.Empty)
        {
            dialogcontrol.QueueDialog(msg, null, dialogControl.Mode.Check);
            return;
        }

        userDataSet uData = gameDatas.Instance.userData;
        uData.GameData.gold -= priceTotalCount;
        // Each cart entry adds to the user's item with the same index, or is appended as a new
        // entry, e.g. 5 owned plus 3 in the cart gives 8.
        foreach (var it in carts)
        {
            var cu = uData.userItem.Find(x => x.index == it.index);
            if (cu != null)
            {
                cu.count[1] += it.count[1];
            }
            else
            {
                uData.userItem.Add(it);
            }
        }
        carts.Clear();

        // Removes selectItem from the user's items, then clears both selectItem and testItem so no
        // later draw shows the broken item.
        gameDatas.Instance.userData.userItem.Remove(shop2Control.selectItem);
        shop2Control.selectItem = null;
        shop2Control.testItem = null;
        priceTotalCount = 0;

        drawItemsClear();
        DrawUpdateHandler.CallDrawUpdate("ItemPanelGuild");
        m_itemInfo.DataDraw(shop2Control.testItem);
        if (ExecuteCartSound!=null) soundManager.PlaySystem(ExecuteCartSound);
        DialogSelecter("Item broken down.");
    }

    /// <summary>
    /// Shared by drawItems, which fills it, and ExecuteCartExec, which hands its entries to the
    /// user and clears it.
    /// </summary>
    public List<ItemDataSet> carts = new List<ItemDataSet>();

    public void ClearCart()
    {
        carts.Clear();
        drawItemsClear();
    }
    public void SetActiveMenu(bool b)
    {
        gameObject.SetActive(b);
        // Opening the menu shows the info view and rebuilds the cart for the current item.
        if (b)
        {
            m_itemInfo.gameObject.SetActive(true);
            SetData();
        }
    }
}
