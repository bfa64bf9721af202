/*
 * Draws one inventory item slot from an ItemDataSet: rank text and colour, optional rank image,
 * icon and count. It routes pointer clicks to either deletion or a double-click action. Deletion
 * and the red delete mark apply only when the slot sits under one of the storage panels that
 * PanelInfo recognises. A left double click goes to the first parent screen found, such as a shop,
 * member status, workshop, guild or temp drop panel. DataDraw must run before the count, delete
 * and click paths, because they all read itemData.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

public class itemCView : ComponentsControlBase, IDrawShowHideHandler, IPointerClickHandler
{
	[System.NonSerialized]
	public ItemDataSet itemData;

	public CoreSystem.valueControl TextCount;
	public CoreSystem.valueControl TextRank;
	
	public Image ImageItem;
	public Image ImageRank;
	public GameObject ImagePanel;

	public int countView = 1;
	
	public itemInfoView	m_itemInfoview;
	/// <summary>
	/// Looks the popup up by its scene object name on every access while it is unresolved, then
	/// caches it once it is found.
	/// </summary>
	public itemInfoView itemInfoview
	{
		get
		{
			if(m_itemInfoview == null){
				GameObject inf = GameObject.Find("ItemInfoPrefab");
				if(inf != null){
					m_itemInfoview = inf.GetComponent<itemInfoView>();
				}
			}
			return m_itemInfoview;
		}
	}

	/// <summary>
	/// Nulls every reference first, so each one goes to CheckComponents as null and is resolved
	/// again under its child path.
	/// </summary>
	public override void ResetControlComponents()
	{
		this.TextCount = null;
		this.TextRank = null;
		this.ImageItem = null;
		this.ImageRank = null;
		this.ImagePanel = null;

		this.SetControlComponents();
	}
	public override void SetControlComponents()
	{
		this.TextCount = this.CheckComponents<CoreSystem.valueControl>(this.TextCount, "Panel/TextCount");
		this.TextRank = this.CheckComponents<CoreSystem.valueControl>(this.TextRank, "Panel/TextRank");
		this.ImageItem = this.CheckComponents<Image>(this.ImageItem, "Panel/ImageItem");
		this.ImageRank = this.CheckComponents<Image>(this.ImageRank, "Panel/ImageRank");
		this.ImagePanel = this.CheckGameObjects(this.ImagePanel, "Panel");
	}

	void OnDestroy()
	{
		if (this.ImageItem != null)
		{
			this.ImageItem.sprite = null;
		}
	}

	private bool markDelete = false;

	/// <summary>
	/// Clears the delete mark so a reused slot is not left tinted. The cast throws if d is not an
	/// ItemDataSet.
	/// </summary>
	public void DataDraw(object d)
	{
		this.MarkDelete = false;
		
		this.gameObject.SetActive(true);
		itemData = (ItemDataSet)d;
		
		this.TextRank.Set( itemData.rank );
	    this.TextRank.TextTarget.color = itemInfoViewBase.GetItemRankColor( this.itemData );
		if (this.ImageRank != null)
		{
            this.ImageRank.sprite = binaryLoad.Load<Sprite>( itemInfoViewBase.GetItemRankImage(itemData) );
		}

        // The icon path uses only the first entry of the item's image list.
        this.ImageItem.sprite = binaryLoad.Load<Sprite>("icons/" + itemData.image[0] + ".png");


		// The count shown is the storage slot chosen by countView, which defaults to 1. The count
		// text is shown only for categories 23 and above.
		this.TextCount.Set( itemData.count[countView] );
		if(itemData.category >= 23){
			TextCount.SetActive( true );
		}else{
			TextCount.SetActive( false );
		}
	}
	public void DataDrawCount()
	{
		this.TextCount.Set( itemData.count[countView] );
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Clears the data and the mark, so CanDelete is false until the slot is drawn again.
	/// </summary>
	public void Hide()
	{
		this.gameObject.SetActive(false);
		this.itemData = null;
		this.MarkDelete = false;
	}

	public void OnViewItemShow()
	{
		if (this.itemInfoview != null && this.itemData != null)
		{
			itemInfoview.DataDraw( this.itemData );
			itemInfoview.Show();
		}
	}
	public void OnViewItemHide()
	{
		if (this.itemInfoview != null)
		{
			itemInfoview.Hide();
		}
	}

	public void Show()
	{
	}

	public bool MarkDelete
	{
		get
		{
			return markDelete;
		}
		private set
		{
			// The tint is changed only on a real change, giving a red (1, 0.3, 0.3) when marked
			// and white otherwise.
			if (markDelete != value)
			{
				this.markDelete = value;
				this.ImageItem.color = this.markDelete ? new Color(1, 0.3f, 0.3f) : Color.white;
			}
		}
	}

	public bool CanDelete
	{
		get
		{
			// count[1] and count[2] are the two storages that PanelInfo maps to StorageId 1 and 2.
			return this.itemData != null && this.itemData.article.disposal < 1 && (this.itemData.count[1] > 0 || this.itemData.count[2] > 0);
		}
	}

	/// <summary>
	/// Returns false with drawUpdate left null when the item is not deletable, when no storage
	/// panel is found, or when that storage holds none of the item. On success the caller must
	/// invoke drawUpdate to redraw the panel.
	/// </summary>
	public bool DeleteItem(out System.Action drawUpdate)
	{
		drawUpdate = null;
		
		if (!this.CanDelete) return false;

		PanelInfo panelInfo = new PanelInfo(this);
		if (panelInfo.StorageId <= 0)
		{
			Debug.LogError("Cannot detect correct panel: " + panelInfo.StorageId);
			return false;
		}
		if (this.itemData.count[panelInfo.StorageId] <= 0) return false;
		
		ItemPanelHandler.DustExec(this.itemData, panelInfo.StorageId);
		drawUpdate = panelInfo.DrawUpdate;
		return true;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// The delete handler consumes middle double clicks and left single clicks. A left double
		// click falls through, because ProcessDeleteEvent returns false for it.
		if (this.CanDelete && ProcessDeleteEvent(eventData)) return;
		// An even click count, such as 2, counts as a double click.
		if (eventData.button == PointerEventData.InputButton.Left && (eventData.clickCount & 0x1) == 0) ProcessDoubleClick();
	}
	private bool ProcessDeleteEvent(PointerEventData eventData)
	{
		if (eventData.button == PointerEventData.InputButton.Middle && (eventData.clickCount & 0x1) == 0)
		{
			System.Action drawUpdate;
			if (DeleteItem(out drawUpdate))
			{
				drawUpdate();
			}
			return true;
		}
		if (eventData.button == PointerEventData.InputButton.Left && eventData.clickCount == 1)
		{
			// The click is consumed even when no storage panel is found, so outside storage a
			// single left click does nothing.
			if (new PanelInfo(this).StorageId > 0) this.MarkDelete = !this.MarkDelete;
			return true;
		}
		return false;
	}
	/// <summary>
	/// Checks parent screens in a fixed order, and the first match handles the click.
	/// </summary>
	private void ProcessDoubleClick()
	{
		shopControl shop = this.GetComponentInParent<shopControl>();
		if (shop != null)
		{
			shop.Sell(this.itemData, 1);
			return;
		}
		
		memberStatusControl ms = this.GetComponentInParent<memberStatusControl>();
		if(ms != null && ms.StatusPanel != null){
			ms.StatusPanel.Equip(this.itemData);
			return;
		}

		shop2Control shop2 = this.GetComponentInParent<shop2Control>();
		if(shop2 != null){
			WorkshopDoubleClick(shop2);
			return;
		}
		
		guildControl guild = this.GetComponentInParent<guildControl>();
		if(guild != null){
			GuildDoubleClick(guild);
			return;
		}
		
		ItemTempPanelHandler drop = this.GetComponentInParent<ItemTempPanelHandler>();
		if(drop != null){
			DropDoubleClick(drop);
		}
	}

	private void DropDoubleClick(ItemTempPanelHandler drop)
	{
		TempSceneControl temp = drop.GetComponentInParent<TempSceneControl>();
		// Reuses the drag-end handler by building event data with this slot as the source and the
		// guild panel's item box as the target.
		ItemBoxHandler inbox = temp.GetComponentInChildren<ItemPanelHandlerGuild>().GetComponentInChildren<ItemBoxHandler>();
		CoreSystem.coreButtonEventData d = new CoreSystem.coreButtonEventData(this.gameObject, inbox.gameObject, null);
		temp.OnEndDragGetbox(d);
	}
	
	void WorkshopDoubleClick(shop2Control workshop)
	{
		// Categories 0–21 go to the workshop item slot. Category 26 items other than index 799 are
		// magic stones, removed when this slot's parent is a stone box and added otherwise.
		if( itemData.category >= 0
		 && itemData.category <= 21 )
		{
			workshop.SetItem( itemData );
		}
		else if( itemData.category == 26
			  && itemData.index != 799)
		{
			AddStoneControl addstone = workshop.GetComponentInChildren<AddStoneControl>();
			StoneBoxHandler stoneBox = this.transform.parent.GetComponent<StoneBoxHandler>();
			
			if (addstone != null)
			{
				if (stoneBox != null)
				{
					addstone.RemoveMagicStone( itemData );
				}
				else
				{
					addstone.AddMagicStone( itemData );
				}
			}
		}
	}
	
	void GuildDoubleClick(guildControl guild)
	{
		// A slot inside the guild's bak panel is moved out to the guild item box. Any other slot
		// is moved into the bak panel's ItemBoxOut child.
		ItembakPanelHandlerGuild bakInBox = this.GetComponentInParent<ItembakPanelHandlerGuild>();
		if (bakInBox != null)
		{
			GameObject outbox = guild.GetComponentInChildren<ItemPanelHandlerGuild>().GetComponentInChildren<ItemBoxHandler>().gameObject;
			CoreSystem.coreButtonEventData d = new CoreSystem.coreButtonEventData(this.gameObject, outbox, null);
			bakInBox.OnEndDragOutbox(d);
			return;
		}
		bakInBox = guild.GetComponentInChildren<ItembakPanelHandlerGuild>();
		if (bakInBox != null)
		{
			GameObject outbox = bakInBox.transform.Find("ItemBoxOut").gameObject;
			CoreSystem.coreButtonEventData d = new CoreSystem.coreButtonEventData(this.gameObject, outbox, null);
			bakInBox.OnEndDragInbox(d);
			return;
		}
	}
	
	private readonly struct PanelInfo
	{
		public readonly System.Action DrawUpdate;
		public readonly int StorageId;

		/// <summary>
		/// Searches parents in order and takes the first match: the three item panels give
		/// StorageId 1 and the three bak panels give 2. With none found, StorageId is -1 and
		/// DrawUpdate is null.
		/// </summary>
		public PanelInfo(Component component)
		{
			ItemPanelHandler panel = component.GetComponentInParent<ItemPanelHandler>();
			if (panel != null)
			{
				this.DrawUpdate = panel.OnDrawUpdate;
				this.StorageId = 1;
				return;
			}

			ItemPanelHandlerBase panelBase = component.GetComponentInParent<ItemPanelHandlerBase>();
			if (panelBase != null)
			{
				this.DrawUpdate = panelBase.OnDrawUpdate;
				this.StorageId = 1;
				return;
			}

			ItemPanelHandlerGuild panelGuild = component.GetComponentInParent<ItemPanelHandlerGuild>();
			if (panelGuild != null)
			{
				this.DrawUpdate = panelGuild.OnDrawUpdate;
				this.StorageId = 1;
				return;
			}

			ItembakPanelHandler bakPanel = component.GetComponentInParent<ItembakPanelHandler>();
			if (bakPanel != null)
			{
				this.DrawUpdate = bakPanel.OnDrawUpdate;
				this.StorageId = 2;
				return;
			}

			ItembakPanelHandlerBase bakPanelBase = component.GetComponentInParent<ItembakPanelHandlerBase>();
			if (bakPanelBase != null)
			{
				this.DrawUpdate = bakPanelBase.OnDrawUpdate;
				this.StorageId = 2;
				return;
			}

			ItembakPanelHandlerGuild bakPanelGuild = component.GetComponentInParent<ItembakPanelHandlerGuild>();
			if (bakPanelGuild != null)
			{
				this.DrawUpdate = bakPanelGuild.OnDrawUpdate;
				this.StorageId = 2;
				return;
			}

			this.DrawUpdate = null;
			this.StorageId = -1;
		}
	}
}
