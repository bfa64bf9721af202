/*
 * Shows one item entry in the same way as itemLView, but starts hidden and maps the category
 * through m_itemcat to pick its thumbnail sprite. DataDraw activates the object, fills in name,
 * extra text, price and ranks, then loads the icon and thumbnail; Hide deactivates it.
 * OnViewItemShow and OnViewItemHide drive an info view found by scene object name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using DG.Tweening;
using CoreSystem;
using Game.Define.UI.Common;

public class itemLbView : ComponentsControlBase, IDrawShowHideHandler
{
	///////////////////////////////////////////////////////////////////////////////
	public Text						TextName;						// アイテム名
	public Text						TextAdd;						// 付加情報
	public valueControl				TextPrice;						// 価格
	public valueControl				TextRank;						// ランク
	public valueControl				TextRank2;						// ランク

	public Image					ImageItem;						// アイテム画像
	public Image					ImageRank;						// ランクマーク画像
	public Image					ImageThum;						// カテゴリサムネ画像

	public GameObject				ImagePanel;						// 画像パネル
	public GameObject				TextObject;						// テキストオブジェクト

	private IEnumerator				loadItemImageIE	= null;

	[NonSerialized]public ItemDataSet		itemData;
	public itemInfoView 				m_itemInfoview;

	/// <summary>
	/// Searches the scene by name until an info view is found, then returns the cached one.
	/// </summary>
	public itemInfoView itemInfoview
	{
		get
		{
			if (m_itemInfoview == null)
			{
				GameObject obj = GameObject.Find("ItemInfoPrefab");
				if (obj != null)
					m_itemInfoview = obj.GetComponent<itemInfoView>();
			}
			return m_itemInfoview;
		}
	}

	// カテゴリーインデクサ
	int[]	m_itemcat = new int[]{0,1,2,3,4,5,0,6,7,7,7,8,8,8,9,9,11,10,10,11,12,13,13,13,13,13};

	public override void ResetControlComponents()
	{
		TextName = null;
		TextAdd = null;
		TextPrice = null;
		TextRank = null;
		TextRank2 = null;
		ImageItem = null;
		ImageRank = null;
		ImageThum = null;
		ImagePanel = null;
		TextObject = null;
		SetControlComponents();
	}

	public override void SetControlComponents()
	{
		// Text
		TextName	= this.CheckComponents<Text>(TextName,		 "TextObject/TextName");
		TextAdd		= this.CheckComponents<Text>(TextAdd,		 "TextObject/TextAdd");
		TextPrice	= this.CheckComponents<valueControl>(TextPrice,		 "TextObject/TextPrice");
		TextRank	= this.CheckComponents<valueControl>(TextRank,		 "TextObject/TextRank");
		TextRank2	= this.CheckComponents<valueControl>(TextRank2,		 "Panel/TextRank2");
		// Image
		ImageItem	= this.CheckComponents<Image>(ImageItem,	"Panel/ImageItem");
		ImageRank	= this.CheckComponents<Image>(ImageRank,	"Panel/ImageRank");
		ImageThum	= this.CheckComponents<Image>(ImageThum,	"TextObject/ImageThum");
		// Object
		ImagePanel	= CheckGameObjects(ImagePanel,	"Panel");
		TextObject	= CheckGameObjects(TextObject,	"TextObject");
	}

	/*
	 * スタート時処理
	 */
	void Start()
	{
		// Starts inactive, so the entry becomes visible only through DataDraw.
		Hide();
	}

	/*
	 * 更新時処理
	 */
	void Update()
	{
	}

	/*
	 * 描画
	 */
	public void DataDraw(object d)
	{
		base.gameObject.SetActive(true);

		itemData = (ItemDataSet)d;

		TextName.text	= itemData.name;
		TextAdd.text	= itemData.equipment;
		// Always shows priceUnique.
		TextPrice.Set(itemData.priceUnique);
		TextRank.Set(itemData.rank);
		TextRank2.Set(itemData.rank);
		ImageItem.sprite		= null;
		string	fn				= "icons/" + itemData.image[0] + ".png";

		ImageItem.sprite		= binaryLoad.Load<Sprite>(fn);

		// Category 8 maps to m_itemcat[8] = 7, which loads icons/icon_goods_type_07.png as a
		// Sprite.
		fn						= string.Format("icons/icon_goods_type_{0:00}.png",m_itemcat[itemData.category]);
		ImageThum.sprite		= binaryLoad.Load<Sprite>(fn);
	}

	/*
	 * 非表示
	 */
	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	/*
	 * アイテム情報表示
	 */
	public void OnViewItemShow()
	{
		// Needs both a reachable info view and an item already set by DataDraw.
		if (itemInfoview != null && itemData != null)
		{
			itemInfoview.DataDraw(itemData);
			itemInfoview.Show();
		}
	}

	/*
	 * アイテム情報非表示
	 */
	public void OnViewItemHide()
	{
		if (itemInfoview != null)
		{
			itemInfoview.Hide();
		}
	}

	public void Show()
	{

	}
}
