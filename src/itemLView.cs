/*
 * Shows one item row. DataDraw takes an ItemDataSet, fills in the name, extra text, price, ranks,
 * icon and category thumbnail, and activates the row. A double left click buys one of the item
 * through a parent shop, or crafts it through a parent kitchen when there is no shop.
 * OnViewItemShow and OnViewItemHide drive an info view that is found by scene object name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.EventSystems;
using CoreSystem;
using Game.Define.UI.Common;

public class itemLView : ComponentsControlBase, IDrawShowHideHandler,IPointerClickHandler
{
	///////////////////////////////////////////////////////////////////////////////
	public Text						TextName;						// アイテム名
	public Text						TextAdd;						// 付加情報
	public valueControl				TextPrice;						// 価格
	public valueControl				TextRank;						// ランク
	public valueControl				TextRank2;						// ランク

	public Image					ImageItem;						// アイテム画像
	Sprite							m_ImageItemSprite;				// アイテム画像
	public Image					ImageRank;						// ランクマーク画像

	public RawImage					ImageThum;						// カテゴリサムネ画像
	Texture2D						m_ImageThumTexture;				// カテゴリサムネ画像

	public GameObject				ImagePanel;						// 画像パネル
	public GameObject				TextObject;						// テキストオブジェクト

	private IEnumerator				loadItemImageIE	= null;

	[NonSerialized]public ItemDataSet		itemData;
	public itemInfoView 				m_itemInfoview;

	public bool	shiftPrice	= false;

	/// <summary>
	/// Searches by name only while nothing has been found yet; a hit is cached, and a miss is
	/// searched again on the next read.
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
		ImageThum	= this.CheckComponents<RawImage>(ImageThum,	"TextObject/ImageThum");
		// Object
		ImagePanel	= CheckGameObjects(ImagePanel,	"Panel");
		TextObject	= CheckGameObjects(TextObject,	"TextObject");
	}

	/*
	 * スタート時処理
	 */
	void Start()
	{
	}

	/*
	 * 更新時処理
	 */
	void Update()
	{
	}

	/*
	 * 解放処理
	 */
	void OnDestroy()
	{
		// Drops the sprite and texture references when the row is destroyed.
		ImageItem.sprite = null;
		ImageThum.texture = null;
	}

	/*
	 * 描画
	 */
	public void DataDraw(object d)
	{
		base.gameObject.SetActive(true);

		// The cast throws InvalidCastException if d is not an ItemDataSet.
		itemData = (ItemDataSet)d;

		TextName.text	= itemData.name;
		TextName.horizontalOverflow = HorizontalWrapMode.Overflow;
		TextAdd.text	= itemData.equipment;
		// shiftPrice chooses priceBasic instead of priceUnique.
		if ( shiftPrice == true )
			TextPrice.Set(itemData.priceBasic);
		else
			TextPrice.Set(itemData.priceUnique);
		TextRank.Set(itemData.rank);
		TextRank2.Set(itemData.rank);

		// The icon path is built from the first image name; for example, image[0] "sword" gives
		// icons/sword.png.
		string	fn				= "icons/" + itemData.image[0] + ".png";
		ImageItem.sprite		= binaryLoad.Load<Sprite>(fn);

		// The thumbnail uses the raw category, written two digits wide: category 5 loads
		// icons/icon_goods_type_05.png.
		fn						= string.Format("icons/icon_goods_type_{0:00}.png",itemData.category);
		ImageThum.texture		= binaryLoad.Load<Texture2D>(fn);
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

	public void OnPointerClick(PointerEventData eventData)
	{
		// Acts only on left clicks with an even click count, such as a double click; single clicks
		// fall through.
		if (eventData.button != PointerEventData.InputButton.Left || (eventData.clickCount % 2) != 0)
		{
			return;
		}

		// A parent shop takes precedence; the kitchen is tried only when there is no shop, and
		// with neither the click does nothing.
		shopControl	scontrol = base.GetComponentInParent<shopControl>();
		if (scontrol != null)
		{
			scontrol.Buy(itemData,1);
			return;
		}

		kitchenControl	kitchen = base.GetComponentInParent<kitchenControl>();
		if (kitchen != null)
		{
			kitchen.Craft(itemData);
			return;
		}
	}

	// カテゴリーインデクサ
	int[]	m_itemcat = new int[]{0,1,2,3,4,5,0,6,7,7,7,8,8,8,9,9,11,10,10,11,12,13,13,13,13,13};
}
