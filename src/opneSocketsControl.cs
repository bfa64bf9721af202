/*
 * Drives a shop panel that adds sockets to the item in shop2Control.testItem. SetActiveMenu or
 * SetData sizes the AddCount selector to the free slots and calls drawItems, which shows the item,
 * the material and gold needed, and the slots that will exist. ExecuteCart asks for confirmation,
 * and ExecuteCartExec then charges gold, enchant points and material, raises the socket count and
 * redraws. costItem, addCost and priceTotalCount carry values from drawing into the purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CoreSystem;


public class opneSocketsControl :  ComponentsControlBase
   , shop2ControlDataSetHandler
{
	public List<ItemDataSet> carts = new List<ItemDataSet>();


   
    [SerializeField]
	private valueControl priceTotal;

	public int priceTotalCount = 0;

	[SerializeField]
	private itemInfoViewBase m_itemInfo;

	[SerializeField]
    private Image m_ImageDrop;
    [SerializeField]
	private Image[] ImageStone = new Image[9];


	public int addCost = 0;

	public AddCountHandler AddCount = null;

	[SerializeField]
	private valueSetControl m_countText;

	[SerializeField]
	private valueSetControl m_costText;
	[SerializeField]
	private Text m_costName;

	[SerializeField]
	private GameObject m_ItemSmallPrefab;


	public ItemDataSet costItem = null;

	public AudioClip ExecuteCartSound = null;

	#region ComponentsControlBase

    public override void ResetControlComponents()
    {
       SetControlComponents();
    }

	public override void SetControlComponents()
	{
		AddCount = SetCheckComponents(AddCount, "AddCount");

		m_countText = SetCheckComponents(m_countText, "countText");
		m_costName = SetCheckComponents(m_costName, "costName");
		m_ItemSmallPrefab = SetCheckGameObjects("ItemSmallPrefab");


		// The slots are found under StonePanel as soket0 to soket8, one per possible socket.
		for (int i = 0; i < 9; i++)
		{
			ImageStone[ i ] = SetCheckComponents(ImageStone[ i ], "StonePanel/soket" + i);

		}
	}

	#endregion

	void Awake()
	{
		drawItemsClear();
	}

	// Use this for initialization
	void Start()
	{	
		
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	public void SetData()
	{
		if (shop2Control.selectItem != null)
		{
			// Nine sockets is the most an item can have, so an item with 4 sockets can take up to
			// 5 more.
			AddCount.addCountMax= 9-shop2Control.selectItem.sockets.count;
			AddCount.SetCount(0);
		}
		drawItems();
	}


	#region drawItems

	/// <summary>
	/// drawItems!
	/// </summary>
	public void drawItems()
	{
		priceTotalCount = 0;

		if (shop2Control.testItem != null)
		{
			List<ItemDataSet> cItems = gameDatas.Instance.getExtData<ItemDataSet>();

			m_itemInfo.DataDraw(shop2Control.testItem);


			AddCount.enableEvent = true;
			// Each socket costs two enchant points, so 3 sockets give an addCost of 6, shown
			// against the item's enchantLimit.
			addCost = 2 * AddCount.addCount;
			m_countText.TextTarget.text = string.Format("{0}/{1}" , addCost, shop2Control.testItem.enchantLimit);

			{

				costItem = gameDatas.Instance.userData.userItem.Find((ItemDataSet a) => { return a.index == shop2Control.testItem.material; });

				bool bl = true;

				if (costItem != null)
				{
					// The material button is disabled when the owned entry's count[1] is zero or
					// lower than addCount.
					if (costItem.count[1] == 0 || costItem.count[1] < AddCount.addCount)
					{
					   bl = false;
					}
				}
				else
				{
					bl = false;
					// When the material is not owned, the item table entry is used instead, so its
					// name and icon can still be shown.
					costItem = cItems.Find((ItemDataSet a) => { return a.index == shop2Control.testItem.material; });
				}

				// The drawn object comes from CreateItem2 and gets count[1] set to addCount, the
				// amount of material needed.
				var costItemP = costItem.CreateItem2(false);
				costItemP.count[1] = AddCount.addCount;
				m_costName.text = costItemP.name;


				priceTotal.Set(shop2Control.testItem.material);

				m_ItemSmallPrefab.SetActive(true);
				m_ItemSmallPrefab.GetComponent<IDrawShowHideHandler>().DataDraw(costItemP);



				m_ItemSmallPrefab.GetComponent<Button>().interactable = bl;
			}
			for (int i = 0; i < 9; i++)
			{
				// Slots up to the existing sockets plus the pending ones are shown: 3 existing and
				// 2 pending show slots 0 to 4.
				if (i < shop2Control.testItem.sockets.count + AddCount.addCount)
				{
					ImageStone[ i ].gameObject.SetActive(true);
				}
				else
				{
					ImageStone[ i ].gameObject.SetActive(false);
				}

			}


			for (int i = 0; i < 9; i++)
			{
				if (i < shop2Control.testItem.sockets.mStone.Count)
				{
					// Each filled socket takes its icon from the item table entry with the same
					// stoneInfo.
					var item = gameDatas.Instance.getExtData<ItemDataSet>().Find((ItemDataSet a) => { return a.stoneInfo == shop2Control.testItem.sockets.mStone[ i ].info; });

					ImageStone[ i ].overrideSprite = binaryLoad.Load<Sprite>("icons/" + item.image[0] + ".png");


				}
				else
				{
					ImageStone[ i ].overrideSprite = null;
				}
			}

			Conditions.AddSocketConditions AC = new Conditions.AddSocketConditions(gameDatas.Instance);
			var p = AC.GetCost(shop2Control.testItem);
			// The gold cost is the per-socket price from AddSocketConditions times the count, so
			// 500 each for 2 sockets comes to 1000.
			priceTotalCount = p * AddCount.addCount;
			priceTotal.Set(priceTotalCount);
		}

		else
		{
			drawItemsClear();
		}
	}

	#endregion

	#region drawItemsClear

	public void drawItemsClear()
	{
       
        m_ImageDrop.overrideSprite = null;
		m_itemInfo.DataClear();
		m_countText.Set(0, 0);
		m_costName.text = string.Empty;

		AddCount.SetCount(0);
		AddCount.enableEvent = false;
		for (int i = 0; i < 9; i++)
		{
			ImageStone[ i ].gameObject.SetActive(false);
			ImageStone[ i ].overrideSprite = null;

		}
		
		m_ItemSmallPrefab.SetActive(false);
		priceTotalCount = 0;
		priceTotal.Set(priceTotalCount);
	}


	#endregion

	public void OnPointerClick(coreButtonEventData ev)
	{

	}

	#region クリックイベント

	public void ExecuteCart()
	{
		if (shop2Control.testItem == null || this.AddCount.addCount == 0)
		{
			return;
		}
		// Nothing changes until the confirmation dialog calls ExecuteCartExec.
		DialogSelecterYes("Add a socket to this item?", ExecuteCartExec);
	}


	public void ExecuteCartExec(bool b)
	{
		// The same guard is checked again when the dialog callback runs.
		if (shop2Control.testItem == null || this.AddCount.addCount == 0)
		{
			return;
		}

		var er = new Conditions.AddSocketConditions(gameDatas.Instance).ErrorCheck(this);
		// A non-empty string is the message to show, and the purchase stops before anything
		// changes.
		if (er != string.Empty)
		{
			dialogcontrol.QueueDialog(er, null, dialogControl.Mode.Check);
			return;
		}

		gameDatas.Instance.userData.GameData.gold -= priceTotalCount;

		shop2Control.testItem.sockets.count += this.AddCount.addCount;
		shop2Control.testItem.enchantLimit -= addCost;

		// The material is looked up again in the user's items because drawItems may have left
		// costItem pointing at the item table entry.
		costItem = gameDatas.Instance.userData.userItem.Find((ItemDataSet a) => { return a.index == shop2Control.testItem.material; });
		costItem.count[ 1 ] -= this.AddCount.addCount;
		// A material stack that reaches zero is removed from the user's items.
		if (costItem.count[ 1 ] == 0)
		{
			gameDatas.Instance.userData.userItem.Remove(costItem);
		}

		shop2Control.SetExecItem();

		m_countText.Set(0, shop2Control.testItem.enchantLimit);

		AddCount.SetCount(0);
		priceTotalCount = 0;

		// With AddCount back at zero, drawItems redraws the item with no pending sockets and a
		// zero price.
		drawItems();

        DrawUpdateHandler.CallDrawUpdate("ItemPanelGuild");




        m_itemInfo.DataDraw(shop2Control.testItem);


        if (ExecuteCartSound != null)
        {
            soundManager.PlaySystem(ExecuteCartSound);
        }

		DialogSelecter("Socket added.");
    }

    public void ClearCart()
    {
        shop2Control.selectItem = null;
		shop2Control.testItem = null;

		drawItemsClear();
    }


	/// <summary>
	/// 所持金と所持枠の判定
	/// </summary>
	private string ErrorCheck()
	{
		userDataSet user = gameDatas.Instance.userData;
		// Gold is checked first, then free inventory, which is GameData.item minus usedItemCount,
		// compared with the cart size.
		if (user.GameData.gold < priceTotalCount)
		{
			return "Insufficient money.";
		}
		else
		if (user.GameData.item - user.usedItemCount < carts.Count)
		{
			return "Your inventory is full.";
		}

		return string.Empty;
	}

	#endregion

	public void SetActiveMenu(bool b)
	{


		this.gameObject.SetActive(b);

		// Only showing the panel refreshes it; hiding just deactivates the object.
		if (b)
		{
			this.m_itemInfo.gameObject.SetActive(true);
			this.SetData();
		}
	}
}
