/*
 * Lets the player fill an item's free magic-stone sockets with stones from the inventory for gold,
 * or remove its installed stones by spending one item of index 799. Stones enter carts through
 * SetBaseItem or AddMagicStone only when a socket is free, enough copies are owned and the item is
 * category 26 and not 799. Each cart change calls drawItems, which refreshes the break-stone
 * count, the socket view and the price from CalcMStoneCost(carts.Count). ExecuteCartExec checks
 * AddStoneConditions, deducts that price and writes carts into the item with SetMStone.
 * OnDropItemExec spends one break stone and calls ResetMStone.
 */
using UnityEngine;
using System.Collections.Generic;
using CoreSystem;
using CoreSystem.Manager;
using Conditions;
using UnityEngine.UI;
using CoreSystem.UI;

public class AddStoneControl : ComponentsControlBase , shop2ControlDataSetHandler {

	[SerializeField]
	private valueControl priceTotal;

	/**
	 * 合計金額
	 * */
	public int priceTotalCount = 0;
	
	[SerializeField]
	private itemInfoViewBase m_itemInfo;

	public StoneBoxHandler StoneBox;
	
	[SerializeField]
	private Image m_ImageDrop;

	private int addCost;

	[SerializeField]
	private valueSetControl m_BreakText;

	[SerializeField]
	private Image[] ImageStone = new Image[9];

	/// <summary>
	/// Planned stones not yet installed, one entry per stone, so one inventory item can appear
	/// several times up to its owned count.
	/// </summary>
	public List<ItemDataSet> carts = new List<ItemDataSet> ();
	private ItemDataSet costItem;

	public AudioClip ExecuteCartSound;
	public AudioClip ExecuteSellSound;
	
	public override void ResetControlComponents(){
		this.SetControlComponents();
	}
	
	public override void SetControlComponents(){
		m_BreakText = this.SetCheckComponents<valueSetControl>( m_BreakText, "BreakText" );
		StoneBox = this.SetCheckComponents<StoneBoxHandler>( StoneBox, "StoneBox" );
		for(int ii = 0;ii < 9;ii++){
			ImageStone[ii] = this.SetCheckComponents<Image>( ImageStone[ii], "StonePanel/soket"+ii.ToString() );
		}
	}
	
	void Awake(){
		drawItemsClear ();
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetData(){
		// The cart is emptied whenever the menu opens, so a plan never carries over to another
		// item.
		carts.Clear ();
		drawItems ();
	}
	
	public void drawItems(){
		priceTotalCount = 0;
		if (shop2Control.testItem != null) {	
			List<ItemDataSet> extItemList = gameDatas.Instance.getExtData<ItemDataSet> ();
			m_itemInfo.DataDraw (shop2Control.testItem);

			costItem = gameDatas.Instance.userData.userItem.Find(itItem=>itItem.index == shop2Control.testItem.material);

			if( costItem == null ){
				costItem = extItemList.Find(itItem=>itItem.index == shop2Control.testItem.material);
			}
			priceTotal.Set (shop2Control.testItem.material);

			int num = 0;
				// Index 799 is the stone OnDropItemExec spends, and its owned count is shown in
				// the break text.
				ItemDataSet itemStone = gameDatas.Instance.userData.userItem.Find(item=>item.index == 799);
				if(itemStone != null){
					num = itemStone.count[1];
				}

			m_BreakText.Set(num);
			StoneBoxViews ();

			//ここで必要費用を計算
			priceTotalCount = (int)shop2Control.testItem.CalcMStoneCost(carts.Count);
			priceTotal.Set(priceTotalCount);
			
		}else{
			drawItemsClear();
		}
	}
	
	public void StoneBoxViews(){

		// Images past socketCount are hidden; a count above 9 still shows only nine.
		int socketCount = shop2Control.testItem.sockets.count;
		for(int ii = 0;ii < 9;ii++){
			if(ii < socketCount){
				ImageStone[ii].gameObject.SetActive(true);
			}else{
				ImageStone[ii].gameObject.SetActive(false);
			}
		}

		//ここの数は計画中のストーン
		//ストーンBOX
		List<ItemDataSet> itemList = new List<ItemDataSet>();
		List<bool> carryEqList = new List<bool>();

		// Installed stones are mapped to master items by stoneInfo, so itemList holds installed
		// stones first and planned cart stones after them.
		for(int ii = 0;ii < socketCount; ii++){
			if(ii < shop2Control.testItem.sockets.mStone.Count){
				ItemDataSet tempIem = gameDatas.Instance.getExtData<ItemDataSet>().Find(a=>a.stoneInfo == shop2Control.testItem.sockets.mStone[ii].info);
				itemList.Add(tempIem);
				carryEqList.Add(false);
			}
		}
		foreach(ItemDataSet iiItem in carts){
			itemList.Add(iiItem);
			carryEqList.Add(true);
		}

		// The bool list runs parallel to itemList: false for installed stones, true for planned
		// ones.
		StoneBox.drawItems(itemList, carryEqList);
	}

	public void drawItemsClear(){
		m_ImageDrop.overrideSprite = null;
		m_itemInfo.DataClear();
		m_BreakText.Set(0);
		// The break-stone count is shown even when no item is selected.
		int num = 0;
		ItemDataSet itemStone = gameDatas.Instance.userData.userItem.Find(item=>item.index == 799);
		if(itemStone != null){
			num = itemStone.count[1];
		}
		m_BreakText.Set(num);
		for(int ii = 0;ii < 9 ; ii ++){
			ImageStone[ii].gameObject.SetActive(false);
		}
		StoneBox.ResetInstanceItem();

		priceTotalCount = 0;
		priceTotal.Set(priceTotalCount);
	}

	/******************************
	 * 
	 * new機能
	 * 
	 * マジックストーンを外す
	 * 
	 * *****************************/
	public void OnDropItem(){
		if (shop2Control.testItem != null) {
			DialogSelecterYes("Remove magic stone?", OnDropItemExec);
		}
	}

	/// <summary>
	/// b is false when the player declined the dialog.
	/// </summary>
	public void OnDropItemExec(bool b){
		if(!b){
			return;
		}
		//操作が不正な箇所はスルーさせています。
		if (shop2Control.testItem == null || shop2Control.testItem.sockets.mStone.Count == 0) {
			return;
		}

		ItemDataSet breakCost = gameDatas.Instance.userData.userItem.Find(itItem=>itItem.index == 799);

		if(breakCost == null || breakCost.count[1] == 0){
			dialogcontrol.QueueDialog("Insufficient Break Stones.");
			return;
		}

		// One break stone pays for a single ResetMStone call, however many stones are installed.
		breakCost.count[1] -= 1; 

		shop2Control.testItem.ResetMStone ();
		shop2Control.SetExecItem ();

		DrawUpdateHandler.CallDrawUpdate("ItemPanelGuild");

		drawItems ();
		m_itemInfo.DataDraw(shop2Control.testItem);

		if(ExecuteSellSound != null){
			soundManager.PlaySystem(ExecuteSellSound);
		}
		DialogSelecter("Magic stone removed.");
	}

	public void ExecuteCart(){
		if (shop2Control.testItem != null && carts.Count != 0) {
			DialogSelecterYes("Install this magic stone?",ExecuteCartExec);
		}
	}
	
	public void ExecuteCartExec(bool b){
		if(shop2Control.testItem == null || carts.Count == 0){
			return;
		}
		
		string error = new AddStoneConditions (gameDatas.Instance).ErrorCheck (this);
		if (error != string.Empty) {
			dialogcontrol.QueueDialog (error);
			return;
		}

		// priceTotalCount comes from the drawItems that followed the last cart change.
		gameDatas.Instance.userData.GameData.gold -= priceTotalCount;
		
		shop2Control.testItem.SetMStone (carts);
		shop2Control.SetExecItem ();
		// Cleared after SetMStone so the following drawItems prices an empty cart.
		carts.Clear ();
		priceTotalCount = 0;

		drawItems ();

		DrawUpdateHandler.CallDrawUpdate("ItemPanelGuild");

		m_itemInfo.DataDraw(shop2Control.testItem);
		
		if(ExecuteCartSound != null){
			soundManager.PlaySystem(ExecuteCartSound);
		}
		DialogSelecter("Magic stone installed.");
	}
	
	public void ClearCart(){
		shop2Control.selectItem = null;
		shop2Control.testItem = null;
		drawItemsClear ();
	}

	public void SetBaseItem( coreButtonEventData drugEvent ){
		// Accepted only while this menu is active, the drop lands on the AddStone area or a socket
		// image, and an item is selected.
		if (this.gameObject.activeSelf &&
		   drugEvent.selectTargetDrop != null &&
		   (drugEvent.selectTargetDrop.name.Equals ("AddStone") || drugEvent.selectTargetDrop.name.IndexOf("soket") == 0) && shop2Control.testItem != null) {
			
			// Room check: e.g. 3 sockets with 1 installed and 1 in the cart leaves room for one
			// more.
			if (shop2Control.testItem.sockets.count > shop2Control.testItem.sockets.mStone.Count + carts.Count) {
				ItemDataSet im = drugEvent.selectTarget.GetComponent<itemCView> ().itemData;
				if (CheckItemCount (im)) {
					// Only category 26 is accepted, and the break stone 799 can never be
					// installed.
					if(!drugEvent.selectTargetDrop.name.Equals ("StonePanel") && im.category == 26 && im.index != 799){
						carts.Add (im);
						drawItems ();
					}
				}
			}
		}
	}

	public bool CheckItemCount(ItemDataSet im){
		List<ItemDataSet> tempSearch = carts.FindAll (itItem=>itItem.index == im.index);

		// True while more copies are owned than the cart holds, e.g. owning 2 with 2 already in
		// the cart gives false.
		return im.count[1] >= tempSearch.Count + 1;
	}

	public void DropBaseItem( coreButtonEventData drugEvent ){
		if (drugEvent.selectTargetDrop != null){
			ItemDataSet im = drugEvent.selectTarget.GetComponent<itemCView>().itemData;
			if (!drugEvent.selectTargetDrop.name.Equals ("StonePanel") && im.category == 26) {
				// List.Remove takes out only the first matching entry, so duplicates leave one at
				// a time.
				carts.Remove (im);
				drawItems ();
			}
		}
	}

	public void SetActiveMenu(bool b){
		this.gameObject.SetActive (b);
		if (b) {
			m_itemInfo.gameObject.SetActive(true);
			SetData();
		}
	}

	/************************************
	 * 
	 * 管理機能
	 * 
	 * *********************************/
	public void AddMagicStone(ItemDataSet item){
		// Same rules as SetBaseItem without the drag checks; testItem must be set because it is
		// read directly.
		if (shop2Control.testItem.sockets.count > shop2Control.testItem.sockets.mStone.Count + carts.Count) {
			if (CheckItemCount (item)) {
				if(item.category == 26 && item.index != 799){
					carts.Add (item);
					drawItems ();
				}
			}
		}

	}

	public void RemoveMagicStone(ItemDataSet item){
		if (item.category == 26) {
			carts.Remove (item);
			drawItems ();
		}
	}
}
