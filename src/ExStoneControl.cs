/*
 * Runs the magic-stone synthesis screen. drawItemsList lists stones with master index 767–799 that
 * have a synthesis recipe. SetSelectItem picks one and loads its recipe into sourceItem. drawItems
 * then rebuilds the material cart, the per-material "have enough" flags and the fee for TotalCount
 * units. ExecuteCart asks for confirmation. ExecuteCartExec runs only if
 * StoneConditions.ErrorCheck returns an empty string; it deducts gold, adds the stones and
 * subtracts the materials. drawItemsClear drops the selection, resets every total and redraws the
 * list.
 */
using CoreSystem;
using System.Collections.Generic;
using Conditions;
using UnityEngine;
using UnityEngine.Events;

public class ExStoneControl : ComponentsControlBase, shop2ControlDataSetHandler
{
	private List<BreakerDataSet> brekerData;
	private List<ItemDataSet> vItems;
	[System.NonSerialized]
	public ItemDataSet selectItems;	//選択アイテム
	[SerializeField]
	private valueControl priceTotal;	//予算
	[SerializeField]
	private valueControl m_CountText;	//数量
	/// <summary>
	/// The fee that drawItems computes; ExecuteCartExec deducts exactly this amount, so it must be
	/// current before a purchase.
	/// </summary>
	public int priceTotalCount;	//予算(実数)
	public itemCountControl itemCountEdit;
	private string selectName = string.Empty;
	/// <summary>
	/// Number of stones to synthesize; it multiplies both the fee and each material count, and
	/// every reset sets it back to 1.
	/// </summary>
	public int TotalCount = 1;	//購入予定

	/// <summary>
	/// Recipe layout: [0] is the fee per stone, followed by pairs of (material master index, amount
	/// per stone). drawItems expects this to be the fee plus whole pairs.
	/// </summary>
	[System.NonSerialized]
	public int[] sourceItem;

	/// <summary>
	/// Holds cloned material entries whose count[1] is the total amount needed; ExecuteCartExec
	/// subtracts these amounts from the inventory.
	/// </summary>
	private List<ItemDataSet> carts = new List<ItemDataSet>();	//かごの中

	[SerializeField]
	private itemInfoViewBase m_itemInfo;
	[SerializeField]
	private ToggleViewPanelHandler m_ToggleViewPanel;
	[SerializeField]
	private ToggleViewStonePanelHandler m_ItemPanel;

	public AudioClip ExecuteCartSound; // ベースオーディオクリップ

	public override void ResetControlComponents()
	{
		SetControlComponents ();
	}

	public override void SetControlComponents()
	{
		m_ToggleViewPanel = SetCheckComponents<ToggleViewPanelHandler>(m_ToggleViewPanel,"CartPanel");
		m_ItemPanel = SetCheckComponents<ToggleViewStonePanelHandler>(m_ItemPanel,"ItemPanel");
		m_CountText = SetCheckComponents<valueControl>(m_CountText,"CountText");
	}

	// Use this for initialization
	void Start()
	{
		drawItemsClear(false);
	}

	// Update is called once per frame
	void Update()
	{

	}

	//明細を見て購入を確定する
	public void ExecuteCart()
	{
		if (selectItems == null)
			return;
		DialogSelecterYes ("Synthesize this magic stone?",ExecuteCartExec);
	}

	//強化実行
	public void ExecuteCartExec(bool b) 
	{
		if (selectItems == null)
			return;

		// Any non-empty text is an error: it is shown in a dialog, and no gold or items change.
		string errorCheck = new StoneConditions(gameDatas.Instance).ErrorCheck (this);
		if(errorCheck != string.Empty)
		{
			dialogcontrol.QueueDialog(errorCheck,null,dialogControl.Mode.Check);
			return;//エラー
		}

		//代金の減額
		userDataSet user = gameDatas.Instance.userData;
		user.GameData.gold -= priceTotalCount;

		//ストーンの購入（拡張データより引っ張ってくる）
		ItemDataSet addData = user.userItem.Find (a => a.id == selectItems.id);
		// If the player already owns the stone, its count grows. Otherwise the selected entry
		// itself is added with count TotalCount.
		if (addData != null) {
			addData.count [1] += TotalCount;
		} else {
			selectItems.count[1] = TotalCount;
			user.userItem.Add (selectItems);
		}

		//消費アイテムの減算
		foreach (ItemDataSet data in carts) {
			ItemDataSet temp = data;
			ItemDataSet subData = user.userItem.Find (a => a.id == temp.id);
			// A material that is not in the inventory is skipped.
			if (subData != null) {
				subData.count [1] -= temp.count [1];//PNack回避
			}
		}

		//SE再生
		if(ExecuteCartSound != null)
		{
			soundManager.PlaySystem(ExecuteCartSound);
		}

		//戦果報告
		informationLogControl.QueueDialog (string.Format ("{0} stone(s) synthesized.", selectItems.name));

		//かごの中を空にする
		carts.Clear ();
		// Totals are reset and the panels refreshed. drawItemsClear then drops the selection, so
		// the screen returns to the bare list.
		priceTotalCount = 0;
		TotalCount = 1;
		m_ItemPanel.DrawUpdateCount ();
		drawItems ();
		DrawUpdateHandler.CallDrawUpdate ("ItemPanelGuild");
		//再描画
		drawItemsClear (true);
	}

	//かごの中をクリアする
	public void ClearCart()
	{
		selectName = string.Empty;
		carts.Clear();
		drawItemsClear (false);
	}

	public void SetData()
	{
		selectName = string.Empty;
		carts.Clear();
		drawItemsClear (false);
	}

	public void SetSelectItem(coreButtonEventData ev)
	{
		selectName = ev.selectTarget.name;//上記のItemDataからSetする
		// The player's own entry is preferred so that owned counts are shown. Otherwise the master
		// entry is used, prepared with CreateItem(false).
		selectItems = gameDatas.Instance.userData.userItem.Find (a => a.id == ItemDataSet.getItemId(ev.selectTarget.GetComponent<itemCView> ().itemData.index));
		if (selectItems == null) {
			selectItems = gameDatas.Instance.getExtData<ItemDataSet>().Find(a => a.index == ev.selectTarget.GetComponent<itemCView> ().itemData.index);//探す（システムから）
			selectItems.CreateItem (false);
		}

		sourceItem = new StoneConditions(gameDatas.Instance).GetConditions(selectItems.index);//調合素材データ取得

		TotalCount = 1;
		drawItems();
	}

	//所持ストーン一覧から
	public void drawItemsList()
	{
		//addItemsの所持数を反映

		var stoneCondition = new StoneConditions(gameDatas.Instance);
		//ベースになるデータ
		List<ItemDataSet> addItems = new List<ItemDataSet>();
		// Only the master indices 767–799 inclusive are candidates, and only those for which
		// GetConditions returns a recipe are listed. The owned entry replaces the master one when
		// present, and every listed flag is true.
		List<ItemDataSet> data = gameDatas.Instance.getExtData<ItemDataSet>().FindAll(a => a.index >= 767 && a.index <= 799);
		List<bool> fIve = new List<bool> ();
		foreach (var temp in data)
		{
			var re = temp;
			if (stoneCondition.GetConditions(re.index) != null)
			{
				re.CreateItem (false);
				ItemDataSet addData = gameDatas.Instance.userData.userItem.Find (a => a.id == ItemDataSet.getItemId(re.index));
				if (addData != null) {
					addItems.Add (addData);
				} else {
					addItems.Add (re);
				}
				fIve.Add (true);
			}
		}
		m_ItemPanel.DrawUpdate (addItems,fIve);
	}

	//明細情報
	public void drawItems()
	{
		//かごを初期化
		carts.Clear();
		priceTotalCount = 0;
		//ｸﾘｽﾀﾙ数追加
		if (selectItems != null) 
		{
			List<bool> fIve = new List<bool>();
			// Example: sourceItem {100, 770, 2, 771, 1} with TotalCount 3 gives i = 1 and 3, so
			// the cart holds 770×6 and 771×3, and the fee is 300.
			for(int i=1; i<sourceItem.Length; i+=2)
			{
				int count = sourceItem[i+1]*TotalCount;//Count追加
				// The master entry is cloned so that writing count[1] below does not change the
				// master data.
				ItemDataSet data = CloneObj.CloneObject(gameDatas.Instance.getExtData<ItemDataSet>().Find(a => a.index == sourceItem[i]));
				data.CreateItem(false);//硬化されている可能性が高いので書き換える
				data.count[1] = count;//購入数をセット
				carts.Add (data);//かごに入れる（外まで登録してないので注意）

				//調合条件を満たしているか
				data = gameDatas.Instance.userData.userItem.Find(a => a.id == ItemDataSet.getItemId(sourceItem[i]));
				if(data == null)
				{
					fIve.Add (false);
				}
				else
				{
					// The flag is true when the owned count covers the need; a material that is
					// not owned gives false.
					fIve.Add (data.count[1] >= count);
				}
			}
			priceTotalCount += sourceItem[0]*TotalCount; //調合料金


			m_ToggleViewPanel.DrawUpdate (carts,fIve);
		}
		else
		{
			m_ToggleViewPanel.ResetInstanceItem ();
		}
		m_CountText.Set (TotalCount);
		priceTotal.Set(priceTotalCount);
	}


	//明細情報切り替え
	public void drawItemsClear(bool b)
	{
		// The selection and recipe are cleared before the list and panels are redrawn, so nothing
		// from the old selection is kept.
		selectItems = null;
		sourceItem = null;
		drawItemsList();//一覧を作る
		m_ToggleViewPanel.ResetInstanceItem ();
		carts.Clear();
		TotalCount = 1;
		priceTotalCount = 0;
		priceTotal.Set(priceTotalCount);
		m_CountText.Set (TotalCount);
	}


	//数量編集
	public void EditCart()
	{
		if(selectItems != null)
		{
			itemCountEdit.Show(new itemCountControl.itemCountData(TotalCount,null),EditCartCallback);
		}
	}
	//数量編集コールバック
	public void EditCartCallback(itemCountControl.itemCountData da)
	{
		// The new quantity takes effect only after drawItems recalculates the cart and fee.
		TotalCount = da.count;
		drawItems();
	}

	//Storeからのクリック
	public void OnPointerClick(coreButtonEventData ev)
	{
	}

	public void SetActiveMenu(bool b) 
	{
		gameObject.SetActive (b);
		// Opening the menu hides the item info panel and starts from an empty selection.
		if (b) {
			m_itemInfo.gameObject.SetActive (false);
			carts.Clear ();
			drawItemsClear (false);
		}
	}
}
