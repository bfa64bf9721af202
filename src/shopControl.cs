/*
 * Runs the shop screen. In normal mode the stock is a cached catalog built from the extended item
 * data. In buy-back mode the stock is the live usedItem list, which holds copies of items the
 * player sold. categoryMove filters the current source into vItems, which are shown 12 per page.
 * Purchases go through a cart of up to 8 entries or through Buy, and both check gold and inventory
 * space first. Sales come from drag-drops, the count dialog, Sell, or a sell-all on the guild
 * panel tab. Selling moves gold, shrinks the bag stacks and, for some categories, records the sale
 * in usedItem.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CoreSystem;
using System.Collections.Generic;
using System.Linq;

public class shopControl : SceneControlBase, IDrawUpdateHandler, IScrollHandler
{
	public itemCountControl				itemCountEdit;

	/// <summary>
	/// items is the current source list, titems is the cached catalog and vItems is the filtered
	/// view the item panel draws.
	/// </summary>
	private List<ItemDataSet> items;
	private List<ItemDataSet> titems;
	private List<ItemDataSet> vItems;
	private List<ItemDataSet> uitems { get { return gameDatas.Instance.userData.userItem; } }
	private List<ItemDataSet> bitems { get { return gameDatas.Instance.userData.usedItem; }}
	/// <summary>
	/// The cart entries are the very objects that ExecuteCartExec later puts into the bag.
	/// </summary>
	public	List<ItemDataSet>	carts = new List<ItemDataSet>();

	[SerializeField]
	private valueControl			priceTotal;

	[SerializeField]
	private valueControl			m_goldText;

	/// <summary>
	/// Both values are zero-based; pageMax is the last page index and never less than 0 once
	/// drawItems has run.
	/// </summary>
	public int						pages;
	public int						pageMax;
	public int						category;
	/// <summary>
	/// drawItems recomputes this as the sum of priceUnique × count over the cart, and
	/// ExecuteCartExec charges it as is.
	/// </summary>
	public int						priceTotalCount;

	[SerializeField]
	private ItemShopPanelHandler m_itemShopPanelHandler;
	[SerializeField]
	private CartShopPanelHandler m_cartShopPanelHandler;
	[SerializeField]
	private PageObjectHandler m_pageObjectHandler;

	/// <summary>
	/// buyMode true means buy-back. buyModeGrade is the grade ceiling used by categoryMove: 99 in
	/// buy-back and 0 otherwise.
	/// </summary>
	public bool	buyMode = false;
	public int	buyModeGrade = 0;
	/// <summary>
	/// SallItem and SallCount hold the pending sale between a drop or Sell call and the count
	/// dialog's callback.
	/// </summary>
	private int SallCount = 1;
	ItemDataSet	SallItem = null;

	public AudioClip	ExecuteCartSound;
	public AudioClip	ExecuteSellSound;

	[SerializeField]
	private ItemPanelHandlerGuild m_ItemPanelGuild;

	public override void ResetControlComponents()
	{
		priceTotal =				null;
		m_itemShopPanelHandler =	null;
		m_cartShopPanelHandler =	null;
		SetControlComponents();
	}

	public override void SetControlComponents()
	{
		priceTotal		=	CheckComponents(priceTotal,				"shop_Panel/priceText");
		m_itemShopPanelHandler = CheckComponents(m_itemShopPanelHandler, "shop_Panel/ItemShopPanel");
		m_cartShopPanelHandler = CheckComponents(m_cartShopPanelHandler, "shop_Panel/CartShopPanel");
		m_pageObjectHandler = CheckComponents(m_pageObjectHandler, "shop_Panel/PageObject");
		m_goldText		=	SetCheckComponents<valueControl>( m_goldText,				"shop_Panel/goldText" );
		m_ItemPanelGuild =	SetCheckComponents(m_ItemPanelGuild,  "ItemPanelGuild");
	}

	void Awake()
	{
		category = 0;

		buyModeGrade = 0;
		buyMode = false;

		// items must be set before any categoryMove, and vItems must exist before it, since
		// categoryMove clears vItems.
		SetItemSource();
		vItems = new List<ItemDataSet> ();

		coreToggleExpander.SetToggleGroup (transform, "shop_Panel/shop_BPanel/ShopType", "shop_Button00");
		coreToggleExpander.SetToggleGroup (transform, "shop_Panel/shop_BPanel/ShopCate", "shop_Button10");
	}

	void Start ()
	{
	}
	
	void Update ()
	{
		// The gold text is reset only when the shown value differs from the stored gold.
		if( m_goldText.value1 != gameDatas.Instance.userData.GameData.gold ) {
			m_goldText.Set( gameDatas.Instance.userData.GameData.gold );
		}
	}

	public void SetItemBuyMode( bool n )
	{
		this.buyMode = n;
		SetItemSource();
	}
	public void SetItemSource()
	{
		// Buy-back mode uses usedItem itself, so removing a bought entry from usedItem also
		// removes it from the shop list.
		if (buyMode) {
			this.items = gameDatas.Instance.userData.usedItem;
			buyModeGrade = 99;
		}
		else {
			// The catalog is built only once. It holds copies made by CreateItem2 of the items
			// with category ≤ 23, grade 0 and rank ≤ 9.
			if (titems == null) {
				titems = new List<ItemDataSet> ();
				foreach (ItemDataSet it in gameDatas.Instance.getExtData<ItemDataSet>().FindAll( x => x.category <= 23 && x.grade == 0 && x.rank <= 9 )) {
					titems.Add( it.CreateItem2( false ));
				}
			}
			this.items = titems;
			buyModeGrade = 0;
		}
	}

	public void OnSetItemBuyMode( bool n )
	{
		SetItemBuyMode( n );
		// The cart is cleared because its entries come from the source that was just replaced.
		carts.Clear();
		categoryMove( category );
	}

	public void OnSallEvent( coreButtonEventData drugEvent)
	{
		if (drugEvent.selectTargetDrop == null) {
			return;
		}
		// The drop counts only on shop_Panel, on ItemShopPanel, or on an object whose name starts
		// with "from".
		if(	!drugEvent.selectTargetDrop.name.Equals("shop_Panel") &&
			!drugEvent.selectTargetDrop.name.Equals("ItemShopPanel") &&
			!drugEvent.selectTargetDrop.name.IndexOf("from").Equals(0)) {
			return;
		}

		SallItem = drugEvent.selectTarget.GetComponent<itemCView>().itemData;
		this.SallCount = 1;
		if (SallItem == null) {
			return;
		}

		// A stack with count[1] of 0 or less is refused with the equipped-items message.
		if( SallItem.count[1] <= 0 ) {
			dialogcontrol.QueueDialog( "Equipped items cannot be sold.");
			return;
		}

		// Items with disposal 2 or higher are silently not sold. A stack larger than one opens the
		// count dialog starting at 1, and a single item sells at once.
		if( SallItem.article.disposal < 2 ) {
			if( SallItem.count[1] > 1 ) {
				itemCountEdit.Show(new itemCountControl.itemCountData(1, SallItem), OnSallEventCount);
				return;
			}

			OnSallEventCallBack(true);
		}
	}
	public void OnSallEventCount( itemCountControl.itemCountData da )
	{
		ItemDataSet	it = (ItemDataSet)da.objects;
		SallCount = da.count;
		// The count is clamped into 1 to the stack size: 8 requested from a stack of 5 sells 5,
		// and 0 sells 1.
		if(SallCount > it.count[1]) {
			SallCount = it.count[1];
		}
		if(SallCount==0) {
			SallCount = 1;
		}
		OnSallEventCallBack( true );

	}
	public void OnSallEventCallBack( bool b )
	{

		if (b) {
			OnSallEventExec( SallItem, SallCount );
			DrawUpdateHandler.CallDrawUpdate("ItemPanelGuild");
			categoryMove(category);
			if (ExecuteSellSound != null) {
				soundManager.PlaySystem (ExecuteSellSound);
			}

			// SallItem is read after OnSallEventExec has run, which may already have removed it
			// from the bag.
			var name = string.IsNullOrEmpty(SallItem.unique) ? SallItem.name : SallItem.unique;
			informationLogControl.QueueDialog(name + " was sold.");
		}
		SallItem = null;
	}
	public void OnTabSallEvent( coreButtonEventData ev )
	{
		if (m_ItemPanelGuild.GetItemDatas().Count == 0) {
			return;
		}
		// Guild panel category 9 is refused as a whole.
		if(m_ItemPanelGuild.category==9) {
			dialogcontrol.QueueDialog("Equipped items cannot be sold.");
			return;
		}

		DialogSelecterYes( "Would you like to sell your items?;All items in the currently selected category will be sold.", OnTabSallEventCallBack );
	}

	public void OnTabSallEventCallBack( bool b )
	{
		if( !b ) return;
	
		List<ItemDataSet>	its = m_ItemPanelGuild.GetItemDatas();
		if ( its.Count == 0 ) return;

		int count = 0;
		foreach (ItemDataSet it in its ) {
			// Each stack with a positive count and disposal below 2 is sold whole, and count adds
			// up the units sold. For example, stacks of 3 and 1 report "4 sold."
			if( it.count[1] > 0 && it.article.disposal < 2 ) {
				SallCount = 1;
				if( it.count[1] > 1 ) {
					SallCount = it.count[1];
				}
				OnSallEventExec( it, SallCount );
				count += SallCount;
			}
		}
		DrawUpdateHandler.CallDrawUpdate("ItemPanelGuild");
		categoryMove(category);
		if (ExecuteSellSound != null) {
			soundManager.PlaySystem (ExecuteSellSound);
		}

		informationLogControl.QueueDialog(string.Format("{0} sold.", count));
	}

	/// <summary>
	/// The stack leaves userItem only when it reaches zero and its category is below 23. Category
	/// 23 entries stay in the list with a count of 0. Categories 0–6 and 9–21 go to usedItem, which
	/// is capped at 90 entries by dropping index 0 before each add. What is added there is a copy
	/// holding the count sold, so the bag's entry is never shared with it.
	/// </summary>
	public void OnSallEventExec( ItemDataSet it, int sl )
	{
		// Gold is credited before the stack shrinks: a priceUnique of 30 with sl of 4 adds 120.
		gameDatas.Instance.userData.GameData.AddGold( it.priceUnique * sl );
		it.count[1] -= sl;
		if( it.count[1]==0 && it.category < 23 ) {
			gameDatas.Instance.userData.userItem.Remove( it );
		}
		if((it.category>=0 && it.category<=6) ||
			(it.category>=9 && it.category<=21)) {
			if( gameDatas.Instance.userData.usedItem.Count >= 90 ) {
				gameDatas.Instance.userData.usedItem.RemoveAt( 0 );
			}
			ItemDataSet sold = new ItemDataSet( it );
			sold.count[1] = sl;
			gameDatas.Instance.userData.usedItem.Add(sold);
		}
	}


	public void SetCart( coreButtonEventData drugEvent )
	{
		// Only drops onto CartShopPanel, or onto an object whose name starts with "cart", are
		// handled.
		if( drugEvent.selectTargetDrop == null || (!drugEvent.selectTargetDrop.name.Equals("CartShopPanel") && !drugEvent.selectTargetDrop.name.IndexOf("cart").Equals(0) ) ) {
			return;
		}
		ItemDataSet newItem = drugEvent.selectTarget.GetComponent<itemLView>().itemData;
		// In buy-back mode any cart entry with the same id blocks the add. In normal mode only a
		// same-id entry of type 2 blocks it. Either way the cart is capped at 8 entries.
		if( !(buyMode ? carts.Any( eitems => eitems.id == newItem.id ) : carts.Any( eitems => eitems.id == newItem.id && eitems.type == 2 )) && carts.Count < 8 ) {
			if( newItem.type == 1 ) {
				// Type 1 stacks with a count of 999 are skipped. The catalog entry is copied so
				// the dialog never changes it. The count is zeroed so AddCartCallback adds only
				// what the dialog returns.
				if( newItem != null && newItem.count[1] != 999 ) {
					if( !buyMode ) newItem = newItem.CreateItem2( false );
					newItem.count[1] = 0;
					itemCountEdit.Show(new itemCountControl.itemCountData(1, newItem), AddCartCallback);
				}
			} else {
				if( buyMode ) {
					// In buy-back mode the usedItem entry itself goes into the cart; in normal
					// mode a fresh copy of the catalog entry is added.
					AddCart( 1, newItem );
				} else {
					AddCart( 1, newItem.CreateItem2( false ));
				}
			}
		}

		drawItems();
	}

	public void DropCart( coreButtonEventData drugEvent )
	{
		if( drugEvent.selectTargetDrop == null ) return;
		// Dropping a cart entry anywhere other than the cart zeroes its count and removes it.
		if( drugEvent.selectTargetDrop.name!="CartShopPanel" && !drugEvent.selectTargetDrop.name.IndexOf("cart").Equals(0) ) {
			ItemDataSet it = drugEvent.selectTarget.GetComponent<itemCView>().itemData;
			if (it != null) {
				it.count[1] = 0;
				carts.Remove(it);
			}
			drawItems();
		}

	}

	public void EditCart( coreButtonEventData drugEvent )
	{
		ItemDataSet newItem = drugEvent.selectTarget.GetComponent<itemCView>().itemData;
		// Only type 1 items open the count dialog, starting from their current cart count.
		if( newItem!=null && newItem.type==1 ) {
			itemCountEdit.Show(new itemCountControl.itemCountData(newItem.count[1], newItem), EditCartCallback);
		}
		drawItems();
	}
	public void EditCartCallback( itemCountControl.itemCountData da )
	{
		ItemDataSet newItem = (ItemDataSet)da.objects;
		itemLimitCheck( da.count, newItem );

		drawItems();
		// 個数変更
	}
	public void AddCartCallback( itemCountControl.itemCountData da )
	{
		ItemDataSet newItem = (ItemDataSet)da.objects;
		ItemDataSet eit = carts.FirstOrDefault( eitems => eitems.id == newItem.id );
		// 修正
		if( eit != null ) {
			newItem.count[1] = eit.count[1];
			carts.Remove( eit );
		}
		itemLimitCheck( da.count + newItem.count[1], newItem );
		carts.Add( newItem );
		drawItems();
	}
	public void AddCart( int it, ItemDataSet newItem )
	{
		itemLimitCheck( it, newItem );
		carts.Add( newItem );
	}

	public void itemLimitCheck( int it, ItemDataSet newItem )
	{
		ItemDataSet eit = uitems.FirstOrDefault( eitems => eitems.id == newItem.id );
		if( eit != null && newItem.type==1 ) {
			// For a type 1 item already in the bag, the count is clamped so the bag total stays at
			// or below 999. With 995 owned, a request of 10 becomes 4. Other items take the
			// requested count unchanged.
			if( it > (999-eit.count[1])) {
				it = 999-eit.count[1];
			}
			newItem.count[1] = it;
		} else {
			newItem.count[1] = it;
		}
	}

	public void ExecuteCart()
	{
		if( carts.Count == 0 ) return;

		DialogSelecterYes( "Purchase the item(s) in your cart?", ExecuteCartExec );
	}

	public void ExecuteCartExec( bool b )
	{
		if( carts.Count == 0 ) return;

		// ErrorCheck returns an empty string when there is enough gold and inventory space.
		string str = ErrorCheck();
		if( str != string.Empty ) {
			dialogcontrol.QueueDialog( str );
			return;
		}

		gameDatas.Instance.userData.GameData.gold -= priceTotalCount;

		foreach (ItemDataSet it in carts) {
			addUserItems( uitems, it );
			if( buyMode ) {
				// In buy-back mode the bought entry is removed from usedItem, the live list shown
				// as stock.
				gameDatas.Instance.userData.usedItem.Remove( it );
			}
		}
		carts.Clear();
		DrawUpdateHandler.CallDrawUpdate("ItemPanelGuild");
		categoryMove(category);

		if( ExecuteCartSound != null ) {
			soundManager.PlaySystem( ExecuteCartSound );
		}

		DialogSelecter( "Item(s) purchased." );
	}

	public void ClearCart()
	{
		carts.Clear();
		drawItems();
	}



	public void addUserItems( List<ItemDataSet> its, ItemDataSet it )
	{
		// A stack with the same id is increased and capped at 999. Otherwise the given object
		// itself is added, so it becomes the bag's entry.
		ItemDataSet found = its.FirstOrDefault( eitems => eitems.id == it.id );
		if( found != null ) {
			found.count[1] += it.count[1];
			if( found.count[1]>999) {
				found.count[1] = 999;
			}
		} else {
			its.Add( it );
		}
	}

	public void categoryMove( int n )
	{
		category = n;
		// Negative categories become 0. Values of 9 and above use the default filter, as 0 does.
		if( category < 0 ) category = 0;

		List<ItemDataSet> vit = null;

		// The rank ceiling is 10 in buy-back mode and otherwise the guild's fighters value, raised
		// to 1 when it is 0.
		int		rk = buyMode ? 10 : gameDatas.Instance.userData.GuildData.fighters;
		if( rk == 0 ) rk = 1;

		switch( category ) {
		// Case 1 keeps categories 0–8. Case 2 keeps category 9. Cases 3–7 match equipment slot
		// names. Case 8 keeps category 23. The default keeps every category up to 23.
		case 1:
			vit = items.FindAll( x =>
				x.category >= 0 &&
				x.category <= 8 &&
				x.grade <= buyModeGrade &&
				x.rank <= rk );
			break;
		case 2:
			vit = items.FindAll( x =>
				x.category == 9 &&
				x.grade <= buyModeGrade &&
				x.rank <= rk );
			break;
		case 3:
			vit = items.FindAll( x =>
				x.equipment == "Headgear"  &&
				x.grade <= buyModeGrade &&
				x.rank <= rk );
			break;
		case 4:
			vit = items.FindAll( x =>
				x.equipment == "Torso"  &&
				x.grade <= buyModeGrade &&
				x.rank <= rk );
			break;
		case 5:
			vit = items.FindAll( x =>
				x.equipment == "Arms"   &&
				x.grade <= buyModeGrade &&
				x.rank <= rk );
			break;
		case 6:
			vit = items.FindAll( x =>
				x.equipment == "Legs"  &&
				x.grade <= buyModeGrade &&
				x.rank <= rk );
			break;
		case 7:
			vit = items.FindAll( x =>
				x.equipment == "Accessory" &&
				x.grade <= buyModeGrade &&
				x.rank <= rk );
			break;
		case 8:
			vit = items.FindAll( x =>
				x.category == 23 &&
				x.grade <= buyModeGrade &&
				x.rank <= rk );
			break;
		default:
			vit = items.FindAll( x =>
				x.category <= 23 &&
				x.grade <= buyModeGrade &&
				x.rank <= rk );
			break;
		}

		vItems.Clear();
		// With a member selected and a category from 1 to 7, only items for which that character's
		// CheckAddEquip(-1, it) returns 0 are listed.
		if (memberStatusControl.selectId != -1 && category != 0 && category < 8)
		{
			CharaDataSet chr = gameDatas.Instance.userData.CharaData[memberStatusControl.selectId];
			foreach (ItemDataSet it in vit)
			{
				if (chr.CheckAddEquip(-1, it) == 0)
					vItems.Add(it);
			}
		}
		else
		{
			foreach (ItemDataSet it in vit)
			{
				vItems.Add(it);
			}
		}

		this.pages = 0;
		// The page count uses 12 items per page. 25 items give pageMax 2; 24 give 2 and then 1
		// after the exact-multiple step; 0 items give -1, which drawItems raises to 0.
		this.pageMax = (int)Mathf.Floor( vItems.Count/12 );
		if (vItems.Count % 12==0) {
			this.pageMax--;
		}
		drawItems();
	}
	public void OnPageMove( int n, int m )
	{
		pages = n;
		drawItems();
	}
	public void drawItems()
	{
		// Page n shows vItems from index n×12 onward.
		int offset = pages * 12;

		m_itemShopPanelHandler.DrawUpdate(m_itemShopPanelHandler.GetItemCount(vItems, offset));
		m_cartShopPanelHandler.DrawUpdate(carts);

		priceTotalCount = 0;
		for( int i=0; i<carts.Count; i++ ) {
			priceTotalCount += carts[i].priceUnique * carts[i].count[1];
		}
		priceTotal.Set( priceTotalCount );

		if( pageMax <= 0 ) {
			pageMax = 0;
		}
		m_pageObjectHandler.SetPage(pages, pageMax);
	}

	public void OnPointerClick( coreButtonEventData ev )
	{
	}

	// チェックエラー確認
	private string ErrorCheck()
	{
		userDataSet userData = gameDatas.Instance.userData;
		// gold check
		if( userData.GameData.gold < priceTotalCount ) {
			return "Insufficient money.";
		}
		// Free slots are FGRMaxCount(1) minus itemMaxCount(1), and they must cover the new bag
		// entries the cart would create.
		if (userData.GuildData.FGRMaxCount(1) - inventoryControl.itemMaxCount(1) < GetAddItemCount())
			return "Your inventory is full.";

		return string.Empty;
	}

	private int GetAddItemCount()
	{
		ItemDataSet it;
		int count = 0;
		
		// Each cart entry needs one slot, except a category 23 item whose id is already in the
		// bag. A cart of 3 holding one owned category 23 item needs 2 slots.
		foreach (ItemDataSet eit in carts)
        {
			it = eit;
			if (it.category == 23)
			{
				if (gameDatas.Instance.userData.userItem.FindIndex(a => a.id == it.id) == -1)
					count++;
			}
			else
				count++;
        }
		return count;
	}

	public void OnDrawUpdate()
	{
		// The view is filtered again from the current source, keeping the current category.
		categoryMove( category );
		DrawUpdateHandler.CallDrawUpdate("ItemPanelGuild");
	}


	public override void Show()
	{
		m_isShow = true;
	}

	public override void ShowEnd()
	{
		// The stock view opens on category 0, which shows every category up to 23.
		categoryMove( 0 );
	}
	
	public override void Hide()
	{
		m_isShow = false;
	}


	public override void HideEnd()
	{
	}

	/// <summary>
	/// Follows the same rules as OnSallEvent without the drop check. When the stack holds more than
	/// one, the count dialog result replaces quantity.
	/// </summary>
	public void Sell(ItemDataSet item, int quantity = 1)
	{
		SallItem = item;
		this.SallCount = quantity;
		if (item == null)
			return;

		if (item.count[1] <= 0) {
			dialogcontrol.QueueDialog( "Equipped items cannot be sold.");
			return;
		}

		if (item.article.disposal < 2) {
			if (item.count[1] > 1) {
				itemCountEdit.Show(new itemCountControl.itemCountData(1, item), OnSallEventCount);
				return;
			}

			OnSallEventCallBack(true);
		}
	}

	/// <summary>
	/// Applies the same slot rule as GetAddItemCount to a single item.
	/// </summary>
	private int RequiredInventorySpace(ItemDataSet item)
	{
		int count = 0;

		if (item.category == 23)
		{
			if (gameDatas.Instance.userData.userItem.FindIndex(a => a.id == item.id) == -1)
				count++;
		}
		else
			count++;

		return count;
	}

	public void Buy(ItemDataSet item, int quantity = 1)
	{
		// In normal mode a copy is bought so the catalog entry stays unchanged; the count is then
		// clamped by itemLimitCheck before pricing.
		ItemDataSet newItem = buyMode ? item : item.CreateItem2(false);
		itemLimitCheck(quantity, newItem);

		int price = newItem.priceUnique * newItem.count[1];
		var userData = gameDatas.Instance.userData;
		if (userData.GameData.gold < price)
		{
			dialogcontrol.QueueDialog("Insufficient money.");
			return;
		}

		if (userData.GuildData.FGRMaxCount(1) - inventoryControl.itemMaxCount(1) < RequiredInventorySpace(newItem))
		{
			dialogcontrol.QueueDialog("Your inventory is full.");
			return;
		}

		gameDatas.Instance.userData.GameData.gold -= price;

		addUserItems(uitems, newItem);

		if (buyMode) {
			gameDatas.Instance.userData.usedItem.Remove( newItem );
		}

		DrawUpdateHandler.CallDrawUpdate("ItemPanelGuild");

		var old_pages = pages;
		// categoryMove resets pages to 0, so the page saved before the purchase is restored
		// afterwards.
		categoryMove( category );
		OnPageMove( old_pages, 0 );

		if( ExecuteCartSound != null ) {
			soundManager.PlaySystem( ExecuteCartSound );
		}
	}

	public void OnScroll (PointerEventData eventData)
	{
		// Scrolling down (negative y) moves forward one page, and scrolling up moves back one.
		m_pageObjectHandler.pageMove(eventData.scrollDelta.y < 0 ? 1 : -1);
	}
}
