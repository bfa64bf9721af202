/*
 * One icon in the skill-edit grid. DataDraw stores the skill in itemData and shows its level, its
 * icon and a star for limited skills. Single clicks are handled through the panel's event wiring.
 * This handler reacts only to a left click with an even click count: it selects the skill on the
 * parent SkillEditControl, adds one pending level and applies it at once.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using CoreSystem;


/// <summary>
/// 本のコントロール // アイテム所有枠コントロールhandler.cs
/// </summary>
public class skillEditIconHandler : ComponentsControlBase , IPointerClickHandler
{
	[NonSerialized]
	public  SkillDataSet		itemData = null;			// アイテムデータ	
	/// <summary>
	/// コンポーネントの参照を削除
	/// </summary>
	public override void ResetControlComponents()
	{
		m_Text			= null;
		m_Image			= null;
		m_StarImage		= null;
		// 再取得
		SetControlComponents();
	}
	
	/// <summary>
	/// コンポーネントを取得
	/// </summary>
	public override void SetControlComponents()
	{
		m_Text			= this.CheckComponents<Text >(m_Text, "Label");
		m_Image			= this.CheckComponents<Image>(m_Image, "Image");
		m_StarImage		= this.CheckComponents <RawImage>(m_StarImage, "StarImage");
	}


	/// @cond	
	[SerializeField]
	Text			m_Text			= null;					// メッセージ格納テキスト
	[SerializeField]
	Image			m_Image			= null;					// イメージ
	[SerializeField]
	RawImage		m_StarImage		= null;					// スター
	/// @endcond


	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{

	}

	// 更新
	void Update()
	{

	}


	/// <summary>
	/// 情報表示
	/// </summary>
	/// <param name="drugEvent">ドラッグイベント</param>
	public void ShowInfo(coreButtonEventData drugEvent)
	{

	}
	
	
	/// <summary>
	/// 情報をを消去
	/// </summary>
	/// <param name="drugEvent">ドラッグイベント</param>
	public void HideInfo(coreButtonEventData drugEvent)
	{

	}

	void OnDestroy()
	{
		// Drops the loaded sprite reference when the icon is destroyed, for example by
		// ResetInstanceItem.
		m_Image.sprite = null;
	}
	/// <summary>
	/// データを設定
	/// </summary>
	/// <param name="d">スキルデータ</param>
	public void DataDraw(SkillDataSet d)
	{
		itemData = d;
		m_Text.text = d.level.ToString();
		m_Image.sprite = binaryLoad.Load<Sprite>("skillIcon/" + d.icon[0] + ".png");
		m_StarImage.enabled = (d.classification == (int)SkillDataSet.skillType.limited);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// 非表示
	/// </summary>
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	// ボタンがクリックされたら動かす
	public new void OnPointerClick(PointerEventData eventData)
	{
		// clickCount 2 of a double-click passes, while 1 and 3 return, so a single click never
		// spends points here.
		if (eventData.button != PointerEventData.InputButton.Left || eventData.clickCount % 2 != 0)
		{
			return;
		}

		SkillEditControl ec = GetComponentInParent<SkillEditControl>();
		if (ec != null && itemData != null)
		{
			ec.selectSkill = itemData;
			// ApplySkillLevel still runs ErrorCheck, so a failing condition shows its dialog and
			// nothing changes.
			ec.SetSkillLevel(1);
			ec.ApplySkillLevel();
		}

	}

}
