/*
 * Lets the player spend gold and a material item to raise the prefix value of the item held in
 * shop2Control.testItem. drawItems finds the material in the inventory, falling back to the master
 * item data so its name can still be shown. It shows the amount chosen in AddCount and prices it
 * with AddPrefixConditions. ExecuteCart asks for confirmation, and ExecuteCartExec checks
 * AddPrefixConditions.ErrorCheck, deducts gold and material, moves the amount from enchantLimit
 * into prefix, refreshes every character's equipment and redraws. priceTotalCount is shared
 * between drawing and executing, so it must come from the latest drawItems.
 */
using UnityEngine;
using System.Collections.Generic;
using CoreSystem;
using CoreSystem.Manager;
using Conditions;
using UnityEngine.UI;
using CoreSystem.UI;
using siblingTools;

public class AddPrefixControl : ComponentsControlBase , shop2ControlDataSetHandler {
	[SerializeField]
	valueControl priceTotal;
	
	/**
	 * 合計金額
	 * */
	public int priceTotalCount = 0;

	[SerializeField]
	private itemInfoViewBase m_itemInfo;

	[SerializeField]
	private Image m_ImageDrop;

	private int addCount;

	public AddCountHandler AddCount;

	[SerializeField]
	private valueSetControl m_countText;

	[SerializeField]
	private valueSetControl m_costText;

	[SerializeField]
	private Text m_costName;

	[SerializeField]
	private GameObject m_ItemSmallPrefab;

	public List<ItemDataSet> carts = new List<ItemDataSet> ();
	/// <summary>
	/// Set by drawItems from the inventory or, when the player owns none of the material, from the
	/// master item data.
	/// </summary>
	public ItemDataSet costItem;

	public AudioClip ExecuteCartSound;

	public override void ResetControlComponents(){
		this.SetControlComponents();
	}

	public override void SetControlComponents(){
		AddCount = this.SetCheckComponents<AddCountHandler>( AddCount, "AddCount" );
		m_countText = this.SetCheckComponents<valueSetControl>( m_countText, "countText" );
		m_costText = this.SetCheckComponents<valueSetControl>( m_costText, "costText" );
		m_costName = this.SetCheckComponents<Text>( m_costName, "costName" );
		m_ItemSmallPrefab = this.SetCheckGameObjects( "ItemSmallPrefab" );
	}

	/// <summary>
	/// Clearing here starts the panel blank, with AddCount events disabled until an item is drawn.
	/// </summary>
	void Awake(){
		drawItemsClear ();
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// The amount is reset before drawing, so a newly shown item starts at zero cost.
	/// </summary>
	public void SetData(){
		AddCount.SetCount (0);
		drawItems ();
	}
	
	public void drawItems(){
		if (shop2Control.testItem != null) {
			List<ItemDataSet> extItemList = gameDatas.Instance.getExtData<ItemDataSet> ();
			m_itemInfo.DataDraw (shop2Control.testItem);
			AddCount.enableEvent = true;
			m_countText.Set(shop2Control.testItem.enchantLimit);
			m_costText.Set(AddCount.addCount);
			costItem = gameDatas.Instance.userData.userItem.Find(itItem=>itItem.index == shop2Control.testItem.material);
			// b controls whether the material button is clickable: it is false when none is owned
			// or fewer than the chosen amount, e.g. 2 owned with addCount 3 gives false.
			bool b = true;
			if(costItem != null){
				if(costItem.count[1] == 0 || costItem.count[1] < AddCount.addCount){
					b = false;
				}
			}else{
				b = false;
				costItem = extItemList.Find(itItem=>itItem.index == shop2Control.testItem.material);
			}

			// The object from CreateItem2 gets count[1] set to the chosen amount, and that is what
			// the small item view draws.
			ItemDataSet tempItem = costItem.CreateItem2(false);
			tempItem.count[1] = AddCount.addCount;
			m_costName.text = tempItem.name;

			m_ItemSmallPrefab.SetActive(true);
			IDrawShowHideHandler IDHandler = m_ItemSmallPrefab.GetComponent<IDrawShowHideHandler>();
			IDHandler.DataDraw(tempItem);

			m_ItemSmallPrefab.GetComponent<Button>().interactable = b;

			// Price is the per-step cost times the amount, e.g. a cost of 500 with addCount 3
			// gives 1500.
			priceTotalCount = (new AddPrefixConditions(gameDatas.Instance)).GetCost( shop2Control.testItem ) * AddCount.addCount;
			priceTotal.Set(priceTotalCount);

		}else{
			drawItemsClear();
		}
	}

	public void drawItemsClear(){
		m_ImageDrop.overrideSprite = null;
		m_itemInfo.DataClear();
		m_countText.Set(0);
		m_costText.Set(0);
		m_costName.text = string.Empty;
		AddCount.SetCount (0);
		AddCount.enableEvent = false;
		m_ItemSmallPrefab.SetActive(false);

		priceTotalCount = 0;
		priceTotal.Set(priceTotalCount);

	}

	public void OnPointerClick(coreButtonEventData ev){

	}

	public void ExecuteCart(){
		if (shop2Control.testItem != null && AddCount.addCount != 0) {
			// The work runs in ExecuteCartExec, the callback passed to the yes dialog.
			DialogSelecterYes("Upgrade this item?",ExecuteCartExec);
		}
	}

	public void ExecuteCartExec(bool b){
		// Checked again because the callback runs later than ExecuteCart's own check.
		if(shop2Control.testItem == null || AddCount.addCount == 0){
			return;
		}
		
		string error = new AddPrefixConditions (gameDatas.Instance).ErrorCheck (this);
		if (error != string.Empty) {
			dialogcontrol.QueueDialog (error);
			return;
		}

		gameDatas.Instance.userData.GameData.gold -= priceTotalCount;
		// The amount moves from enchantLimit to prefix, e.g. prefix 2 and limit 5 with addCount 3
		// become 5 and 2.
		shop2Control.testItem.prefix += AddCount.addCount;
		shop2Control.testItem.enchantLimit -= AddCount.addCount;
		shop2Control.testItem.CreateItem3();

		// Looked up again in the inventory because drawItems may have left costItem pointing at
		// the master data entry; the stack is removed once it reaches zero.
		costItem = gameDatas.Instance.userData.userItem.Find(itItem=>itItem.index == shop2Control.testItem.material);

		costItem.count[1] -= AddCount.addCount;

		if(costItem.count[1] == 0){
			gameDatas.Instance.userData.userItem.Remove(costItem);
		}

		shop2Control.SetExecItem ();
		m_costText.Set(0);
		AddCount.SetCount (0);
		priceTotalCount = 0;
		// Each character's equipment is re-set from the inventory item with the same id, then
		// stats and current HP/MP are recalculated, so the upgrade reaches whoever wears the item.
		foreach (CharaDataSet cd in gameDatas.Instance.userData.CharaData) {
			if(cd != null){
				foreach(Equip eq in cd.equip){
					if(eq.id != string.Empty){
						ItemDataSet tempIS = gameDatas.Instance.userData.userItem.Find(item=> eq.id.Equals( item.id ) );
						if( tempIS != null ){
							eq.SetEquip (tempIS);
						}
					}
				}
				cd.CalAggregate();
				cd.SetNowHPMP();
			}
		}
		// Redrawn after the amount was reset, so the shown cost and price return to zero.
		drawItems ();
		DrawUpdateHandler.CallDrawUpdate("ItemPanelGuild");
		m_itemInfo.DataDraw(shop2Control.testItem);
		if(ExecuteCartSound != null){
			soundManager.PlaySystem(ExecuteCartSound);
		}
		DialogSelecter("Item upgraded.");
	}

	public void ClearCart(){
		shop2Control.selectItem = null;
		shop2Control.testItem = null;
		drawItemsClear ();
	}

	string ErrorCheck(){
		userDataSet ud = gameDatas.Instance.userData;
		if (ud.GameData.gold < priceTotalCount) {
			return "Insufficient money.";
		}
		if ((ud.GameData.item - ud.usedItemCount ) < carts.Count) {
			return "Your inventory is full.";
		}
		return string.Empty;
	}

	public void SetActiveMenu(bool b){
		this.gameObject.SetActive (b);
		if (b) {
			m_itemInfo.gameObject.SetActive(true);
			SetData();
		}
	}
}
