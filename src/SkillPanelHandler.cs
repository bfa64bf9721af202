using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using CoreSystem;


/// <summary>
///  メンバー管理画面のスキル枠 panelSkill.cs
/// </summary>
public class SkillPanelHandler : ComponentsControlBase , IDrawUpdateHandler
{
	[SerializeField]
	SkillViewPanelHandler SkillViewPanel		= null;
	int pages;
	/// <summary>
	/// Tab buttons, one for each palette; the index of the on toggle is the palette number.
	/// </summary>
	public ToggleGroup TabButtons;
	public coreButtonEvent hideStatus;
	int selectId = -1;

	/// <summary>
	/// コンポーネントの参照を削除
	/// </summary>
	public override void ResetControlComponents()
	{
		TabButtons			= null;
		SkillViewPanel		= null;
		SetControlComponents(); // 再取得
	}
	
	/// <summary>
	/// コンポーネントを取得
	/// </summary>
	public override void SetControlComponents()
	{
		// アイテム枠リストの背景イメージ
		
		SkillViewPanel		= this.CheckComponents <SkillViewPanelHandler>(SkillViewPanel, "itemPanel"	);
		TabButtons			= this.CheckComponents <ToggleGroup>(TabButtons, "Tab");
	}


	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// 動的構築の場合を除く初期化
		gameObject.SetActive(false);

	}
		// 開始時のパラメータ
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

	/// <summary>
	/// 初期化
	/// </summary>
	public void pageMoveInit()
	{
		selectId							= memberStatusControl.selectId;
		if (selectId != -1)
		{
			// Opens on the palette the character last had selected.
			pages							= gameDatas.Instance.userData.CharaData[selectId].paletteId;
			List<SkillList> ss				= gameDatas.Instance.userData.CharaData[selectId].palette[pages].skills;
			SkillViewPanel.drawItems(ss);
			coreToggleExpander.SetToggleGroup(TabButtons, pages);
		}
	}

	/// <summary>
	/// パレット変更時の処理
	/// </summary>
	public void pageMove(int n)
	{
		// The palette number is not range-checked here; it must be a valid index into the palette
		// list.
		selectId						= memberStatusControl.selectId;

		pages							= n;
		coreToggleExpander.SetToggleGroup(TabButtons, pages);

		drawItems();
	}

	/// <summary>
	/// ページしたの表示
	/// </summary>
	public void drawItems()
	{
		if (selectId != -1)
		{
			// Saves the palette the player is viewing, so it opens on that palette next time.
			gameDatas.Instance.userData.CharaData[selectId].paletteId = pages;

			List<SkillList> ss = gameDatas.Instance.userData.CharaData[selectId].palette[pages].skills;
			SkillViewPanel.drawItems(ss);
		}
	}


		/// <summary>
	/// 選択時の表示処理
	/// </summary>
	/// <param name="ev">ドラッグイベント</param>
	public void OnPointerClick(coreButtonEventData ev)
	{
	}
	
	
	/// <summary>
	/// メニュー表示
	/// </summary>
	public void Show()
	{
		gameObject.SetActive(true);
		m_isShow = true;
		pageMoveInit();
	}


	/// <summary>
	/// 終了の処理
	/// </summary>
	public void Hide()
	{
		// Only hides when it is currently shown, so calling this twice does nothing the second
		// time.
		if( m_isShow )
		{
			m_isShow = false;
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// リロード
	/// </summary>
	public void OnDrawUpdate()
	{
		drawItems();
	}
	
	/// <summary>
	/// アイテムボタンのドロップ後の処理
	/// </summary>
	/// <param name="ev">ドラッグイベント</param>
	public void OnEndDrag(coreButtonEventData ev)
	{
	}

}
