/*
 * Lets the player pick the target of an item use or an attack (all allies, front or back row, one
 * ally panel, all enemies or one enemy) and reports the choice through callbackSelected. A caller
 * first registers its listener and enemy objects with SetSelectedSetup, then calls
 * SetSelectbleShow. That call sets flags on the parent memberStatusControl and picks a mode
 * through SetSelectableMode, which shows one group of selector objects. Hover highlighting is
 * faked by sending pointer enter and exit events to member panels and enemy objects. A choice ends
 * by a drop (OnEndDragUse then OnSelectedUnits), a click (OnSelectedClickUnits) or a cancel
 * (OnCancellSelect). Each of these invokes the callback, hides the inventory panel, resets to mode
 * 0, deactivates this object and restores the modal state.
 */
using System.Collections.Generic;
using BattleSystem;
using CoreSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class memberSelectControl : ComponentsControlBase
{
	/// <summary>
	/// Found among the parents by SetControlComponents; almost every method dereferences it, so
	/// that lookup must have run before any selection starts.
	/// </summary>
	[SerializeField]
	private memberStatusControl			m_msc;

	public GameObject					g_Allunit;
	public GameObject					g_selectFrontBack;
	public GameObject					g_selectUnits;

	public GameObject					g_AllEnemy;
	public GameObject					g_selectEnemy;
	/// <summary>
	/// Starts with three empty slots and is replaced by SetSelectedSetup; OnSelectReset and
	/// OnSelectEnemyAll read indices 0 to 2, so any array passed in needs at least three entries.
	/// </summary>
	public GameObject[]					g_callbackEnemy = new GameObject[3];

	/// <summary>
	/// Listeners get the chosen target's name and its data; an empty string tells them the
	/// selection was cancelled.
	/// </summary>
	public unitSelectCallback 			callbackSelected;						///< 選択コールバック
	/// <summary>
	/// 0 means nothing selectable, 1 all allies, 2 front/back rows, 3 single ally, 4 all enemies, 5
	/// single enemy; GetSelectableObjects and SetSelectableMode both switch on it.
	/// </summary>
	public int							selectableMode;							///< 選択できるオブジェクトのモードをセットします

	[System.Serializable]
	public class unitSelectCallback : UnityEvent<string, System.Object>
	{
	}

	//	----------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>

	public override void ResetControlComponents()
	{
		// References are cleared and then looked up again by SetControlComponents below.
		g_Allunit			= null;
		g_selectFrontBack	= null;
		g_selectUnits		= null;
		g_selectEnemy		= null;
		m_msc				= null;

		SetControlComponents();
	}

	//	----------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>

	public override void SetControlComponents()
	{
		g_Allunit			= CheckGameObjects(g_Allunit, "allunit");
		g_selectFrontBack	= CheckGameObjects(g_selectFrontBack, "selectFrontBack");
		g_selectUnits		= CheckGameObjects(g_selectUnits, "selectUnits");

		g_AllEnemy			= CheckGameObjects(g_AllEnemy, "allenemy");
		g_selectEnemy		= CheckGameObjects(g_selectEnemy, "selectEnemy");

		// The status control is taken from the parent chain, not from the inspector value.
		m_msc				= GetComponentInParent<memberStatusControl>();
	}

	//	----------------------------------------
	/// <summary>
	///	起動時
	/// </summary>

	void Awake()
	{
		// The selector starts hidden and is only shown again through SetSelectbleShow or
		// SetSelectableMode.
		this.gameObject.SetActive(false);
	}

	void Start()
	{
	}

	//	----------------------------------------
	/// <summary>
	/// ある間ずっと実行
	/// </summary>

	void Update()
	{
		// Input is ignored whenever CoreModal.checkModal returns false for this component.
		if (!CoreModal.checkModal(this))
		{
			return;
		}

		// A right click pressed this frame cancels only while the left button is not held, so a
		// right click during a drag does nothing.
		if (Input.GetMouseButton(0) == false &&
			Input.GetMouseButtonDown(1) == true)
		{
			if(m_msc.selectableClickMode)
			{
				OnCancellSelect();
			}
		}
	}

	//	----------------------------------------
	/// <summary>
	/// @brief	新選択画面表示
	/// @param  n 選択可能オブジェクトの設定
	/// </summary>

	public void SetSelectbleShow(int n)
	{
		// Codes 1 to 3 are item actions that open the inventory panel in modes 2, 3 and 4; codes
		// 10 to 15 are attacks that map to selectable mode n - 10, e.g. 13 gives mode 3 with the
		// six single-ally selectors. Any other code changes nothing.
		switch(n)
		{
		//	アイテム使用
		case 1:
			// Item use works by dragging, so click mode is off and enableItemUsedMode lets
			// OnBeginDrag choose targets from the skill scope; no mode is set yet, so the object
			// is activated directly.
			m_msc.selectableClickMode		= false;
			m_msc.inventoryPanel.Show(2);
			m_msc.enableItemUsedMode		= true;
			this.gameObject.SetActive(true);
			break;
			
		//	アイテム取り除き
		case 2:
			m_msc.selectableClickMode		= true;
			m_msc.inventoryPanel.Show(3);
			SetSelectableMode(2);
			break;

		//	アイテム受け渡し
		case 3:
			// Unlike the other codes, this one neither sets a mode nor activates the selector.
			m_msc.selectableClickMode		= false;
			m_msc.inventoryPanel.Show(4);
			break;

		//	攻撃 通常
		case 10:
			SetSelectableMode (0);
			m_msc.selectableClickMode		= true;
			break;

		//	攻撃 全体
		case 11:
			SetSelectableMode (1);
			m_msc.selectableClickMode		= true;
			break;
			
		//	攻撃 前列後列
		case 12:
			// Only codes 12 and 13 claim the modal through CoreModal.setModal; the exit paths all
			// call restorModal.
			CoreModal.setModal(this);
			SetSelectableMode (2);
			m_msc.selectableClickMode		= true;
			break;
			
		//	攻撃 個別
		case 13:
			CoreModal.setModal(this);
			SetSelectableMode (3);
			m_msc.selectableClickMode		= true;
			break;
			
		//	攻撃 敵全体
		case 14:
			SetSelectableMode (4);
			m_msc.selectableClickMode		= true;
			break;
			
		//	攻撃 敵単独
		case 15:
			SetSelectableMode (5);
			m_msc.selectableClickMode		= true;
			break;
		}
	}

	//	----------------------------------------
	/// <summary>
	/// @brief	対象はいない
	/// </summary>

	public void OnSelectReset()
	{
		// Sends pointer exit to all six member panels and the three enemy objects so no highlight
		// is left over; SetSelectableMode calls this before every mode change.
		membersView membersview	= m_msc.membersview;

		ExecuteEvents.Execute<IPointerExitHandler>(membersview.panels[0], new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
        ExecuteEvents.Execute<IPointerExitHandler>(membersview.panels[1], new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
		ExecuteEvents.Execute<IPointerExitHandler>(membersview.panels[2], new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
		ExecuteEvents.Execute<IPointerExitHandler>(membersview.panels[3], new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
        ExecuteEvents.Execute<IPointerExitHandler>(membersview.panels[4], new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
        ExecuteEvents.Execute<IPointerExitHandler>(membersview.panels[5], new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);

		ExecuteEvents.Execute<IPointerExitHandler>(g_callbackEnemy[0], new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
	    ExecuteEvents.Execute<IPointerExitHandler>(g_callbackEnemy[1], new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
		ExecuteEvents.Execute<IPointerExitHandler>(g_callbackEnemy[2], new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
	}

	//	----------------------------------------
	/// <summary>
	/// @brief	全体を選択した時
	/// </summary>

	public void OnSelectAll()
	{
		membersView membersview	= m_msc.membersview;

        // Simulates the pointer entering all six member panels so they all show as highlighted.
        ExecuteEvents.Execute<IPointerEnterHandler>(membersview.panels[0], new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        ExecuteEvents.Execute<IPointerEnterHandler>(membersview.panels[1], new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
		ExecuteEvents.Execute<IPointerEnterHandler>(membersview.panels[2], new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
		ExecuteEvents.Execute<IPointerEnterHandler>(membersview.panels[3], new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        ExecuteEvents.Execute<IPointerEnterHandler>(membersview.panels[4], new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        ExecuteEvents.Execute<IPointerEnterHandler>(membersview.panels[5], new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
	}
	
	//	----------------------------------------
	/// <summary>
	/// @brief 前列後列選択
	/// </summary>

	public void OnSelectFrontBack(int n)
	{
		membersView membersview	= m_msc.membersview;

		// 0 highlights panels 0 to 2 (front row), 1 highlights panels 3 to 5 (back row); other
		// values highlight nothing.
		switch(n)
		{
		//	前列選択
		case 0:
	        ExecuteEvents.Execute<IPointerEnterHandler>(membersview.panels[0], new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
		    ExecuteEvents.Execute<IPointerEnterHandler>(membersview.panels[1], new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
			ExecuteEvents.Execute<IPointerEnterHandler>(membersview.panels[2], new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
			break;
		
		//	後列選択
		case 1:
		    ExecuteEvents.Execute<IPointerEnterHandler>(membersview.panels[3], new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
	        ExecuteEvents.Execute<IPointerEnterHandler>(membersview.panels[4], new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
			ExecuteEvents.Execute<IPointerEnterHandler>(membersview.panels[5], new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
			break;
		}
	}

	//	----------------------------------------
	/// <summary>
	/// @brief ユニット個別,全体選択
	/// </summary>

	public void OnSelectUnits(int n)
	{
		membersView membersview	= m_msc.membersview;
        // n is used directly as the panel index, so it must be 0 to 5.
        ExecuteEvents.Execute<IPointerEnterHandler>(membersview.panels[n], new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
	}

	//	----------------------------------------
	/// <summary>
	/// @brief 敵全体を選択した時
	/// </summary>

	public void OnSelectEnemyAll()
	{
		ExecuteEvents.Execute<IPointerEnterHandler>(g_callbackEnemy[0], new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        ExecuteEvents.Execute<IPointerEnterHandler>(g_callbackEnemy[1], new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
		ExecuteEvents.Execute<IPointerEnterHandler>(g_callbackEnemy[2], new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
	}

	//	----------------------------------------
	/// <summary>
	/// @brief 敵個別を選択した時
	/// </summary>

	public void OnSelectEnemyUnits(int n)
	{
		// n indexes the array set by SetSelectedSetup.
		ExecuteEvents.Execute<IPointerEnterHandler>(g_callbackEnemy[n], new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
	}

	//	----------------------------------------
	/// <summary>
	/// @brief 選択終了コールバックを設定する
	/// </summary>

	public void SetSelectedSetup(UnityAction<string, System.Object> c, GameObject[] o)
	{
		// Clearing first leaves only the newest runtime listener, so an earlier caller's listener
		// is not called again; persistent listeners set in the inspector are not removed by this.
		callbackSelected.RemoveAllListeners();
		callbackSelected.AddListener(c);
		g_callbackEnemy = o;
	}

	//	----------------------------------------
	/// <summary>
	/// @brief ユニットを選択終了した時
	/// </summary>

	public void OnSelectedUnits(string s, object o)
	{
		// A drop with no target name is ignored, and nothing is torn down.
		if(s == string.Empty)
		{
			return;
		}

		// The data must be an ItemDataSet or the cast throws; only type 1 is accepted, and only
		// outside click mode, so drops and clicks cannot both end a selection.
		var data		= (ItemDataSet)o;
		if(data.type != 1 || m_msc.selectableClickMode)
		{
			return;
		}

		// The callback runs before teardown, so listeners still see the current mode and the
		// active selector.
		callbackSelected.Invoke(s, o);
		SetSelectableMode(0);
		m_msc.inventoryPanel.Hide();
		this.gameObject.SetActive(false);
		CoreModal.restorModal(this);
	}

	//	----------------------------------------
	/// <summary>
	/// @brief ユニットをクリックした時
	/// </summary>

	public void OnSelectedClickUnits(coreButtonEventData ev)
	{
		// Clicks count only in click mode; the callback gets the clicked object's name and null
		// data.
		if(!m_msc.selectableClickMode)
		{
			return;
		}

		callbackSelected.Invoke(ev.selectTarget.name, null);
		m_msc.inventoryPanel.Hide();
		SetSelectableMode(0);
		this.gameObject.SetActive(false);
		CoreModal.restorModal(this);
	}
	
	//	----------------------------------------
	/// <summary>
	/// @brief	キャンセルボタンを押した時
	/// </summary>

	public void OnCancellSelect()
	{
		// Sends the empty-string cancel signal, then tears down exactly as a successful selection
		// does.
		callbackSelected.Invoke(string.Empty, null);
		SetSelectableMode(0);
		m_msc.inventoryPanel.Hide();
		this.gameObject.SetActive(false);
		CoreModal.restorModal(this);
	}

	//	----------------------------------------
	/// <summary>
	/// @brief	オールデリートボタンを押した時
	/// </summary>

	public void OnAllDelet()
	{
		// Only forwards to the temporary item panel and hides the inventory; the mode and the
		// active state stay as they are.
		m_msc.inventoryPanel.ItemTempPanel.OnAllDelet();
		m_msc.inventoryPanel.Hide();
	}

	//	----------------------------------------
	/// <summary>
	/// @brief	オールムーブボタンを押した時
	/// </summary>

	public void OnAllMove()
	{
		m_msc.inventoryPanel.ItemTempPanel.OnAllMove();
		m_msc.inventoryPanel.Hide();
	}

	//	----------------------------------------
	/// <summary>
	/// @brief	モード別に選択できるオブジェクトを返す
	/// </summary>

	public List<GameObject> GetSelectableObjects()
	{
		// A fresh list is built on every call; mode 0 or an unknown mode returns it empty.
		var list	= new List<GameObject>();
		list.Clear();

		switch(selectableMode)
		{
		//	全体
		case 1:
			list.Add(g_Allunit);
			break;

		//	前列後列
		case 2:
			// Children are looked up by name, so these child objects must exist or reading
			// .gameObject throws.
			list.Add(g_selectFrontBack.transform.Find("frontunit").gameObject);
			list.Add(g_selectFrontBack.transform.Find("backunit").gameObject);
			break;

		//	個別
		case 3:
			list.Add(g_selectUnits.transform.Find("unit0").gameObject);
			list.Add(g_selectUnits.transform.Find("unit1").gameObject);
			list.Add(g_selectUnits.transform.Find("unit2").gameObject);
			list.Add(g_selectUnits.transform.Find("unit3").gameObject);
			list.Add(g_selectUnits.transform.Find("unit4").gameObject);
			list.Add(g_selectUnits.transform.Find("unit5").gameObject);
			break;

		//	敵全体
		case 4:
			list.Add(g_AllEnemy);
			break;

		//	敵単独
		case 5:
			list.Add(g_selectEnemy.transform.Find("enemy0").gameObject);
			list.Add(g_selectEnemy.transform.Find("enemy1").gameObject);
			list.Add(g_selectEnemy.transform.Find("enemy2").gameObject);
			break;
		}

		return list;
	}

	//	----------------------------------------
	/// <summary>
	/// @brief	選択できるオブジェクトのモードをセットします
	/// </summary>

	public void SetSelectableMode(int n)
	{
		// Highlights are cleared before the mode changes, so panels lit in the old mode do not
		// stay lit.
		OnSelectReset();
		selectableMode			= n;

		switch(selectableMode)
		{
		//	未解決
		case 0:
			// Mode 0 hides the selector itself and every group; each of the modes 1 to 5 below
			// shows the selector and exactly one group.
			this.gameObject.SetActive(false);
			g_Allunit.SetActive(false);
			g_selectFrontBack.SetActive(false);
			g_selectUnits.SetActive(false);
			g_AllEnemy.SetActive(false);
			g_selectEnemy.SetActive(false);
			break;

		//	全体
		case 1:
			this.gameObject.SetActive(true);
			g_Allunit.SetActive(true);
			g_selectFrontBack.SetActive(false);
			g_selectUnits.SetActive(false);
			g_AllEnemy.SetActive(false);
			g_selectEnemy.SetActive(false);
			break;

		//	前列後列
		case 2:
			this.gameObject.SetActive(true);
			g_Allunit.SetActive(false);
			g_selectFrontBack.SetActive(true);
			g_selectUnits.SetActive(false);
			g_AllEnemy.SetActive(false);
			g_selectEnemy.SetActive(false);
			break;

		//	個別
		case 3:
			this.gameObject.SetActive(true);
			g_Allunit.SetActive(false);
			g_selectFrontBack.SetActive(false);
			g_selectUnits.SetActive(true);
			g_AllEnemy.SetActive(false);
			g_selectEnemy.SetActive(false);
			break;

		//	敵全体
		case 4:
			this.gameObject.SetActive(true);
			g_Allunit.SetActive(false);
			g_selectFrontBack.SetActive(false);
			g_selectUnits.SetActive(false);
			g_AllEnemy.SetActive(true);
			g_selectEnemy.SetActive(false);
			break;

		//	敵単独
		case 5:
			this.gameObject.SetActive(true);
			g_Allunit.SetActive(false);
			g_selectFrontBack.SetActive(false);
			g_selectUnits.SetActive(false);
			g_AllEnemy.SetActive(false);
			g_selectEnemy.SetActive(true);
			break;
		}
	}

	//	----------------------------------------
	//	選択モード
	//	----------------------------------------

	//	----------------------------------------
	/// <summary>
	/// @brief	ドラック開始時
	/// </summary>

	public void OnBeginDrag(coreButtonEventData ev)
	{
		// Only applies after SetSelectbleShow(1) has turned on item-use mode.
		if(!m_msc.enableItemUsedMode)
		{
			return;
		}

		var pItem			= ev.selectTarget.GetComponent<itemCView>();
		// Skill scope chooses the targets: 0 or 1 gives single enemy (5), 2 or 3 all enemies (4),
		// 4 or 5 single ally (3), 6 front/back (2), 7 or 8 all allies (1). For example, scope 6
		// shows the frontunit and backunit selectors. Other scopes keep the current mode.
		switch(pItem.itemData.GetSkill().scope)
		{
		//	単体
		case 0:
		case 1:
			SetSelectableMode(5);
			break;

		//	全体
		case 2:
		case 3:
			SetSelectableMode(4);
			break;

		//	単体
		case 4:
		case 5:
			SetSelectableMode(3);
			break;

		//	前列後列
		case 6:
			SetSelectableMode(2);
			break;

		//	全体
		case 7:
		case 8:
			SetSelectableMode(1);
			break;
		}
	}

	//	----------------------------------------
	/// <summary>
	/// @brief	ドロップ終了時
	/// </summary>

	public void OnEndDragUse(coreButtonEventData ev)
	{
		// A drop onto nothing ends here with no callback.
		if(!ev.selectTargetDrop)
		{
			return;
		}

		// The drop must land on one of the objects the current mode makes selectable, as judged by
		// coreDrugExpander.GetDropGameObject.
		if(coreDrugExpander.GetDropGameObject(GetSelectableObjects(), ev) == null)
		{
			return;
		}

		// The battle menu is found by its scene path; if it is not there, the drop is ignored.
		var pMenuObject	= GameObject.Find("BattleSystem/MainMenu");
		if(!pMenuObject)
		{
			return;
		}

		var pMenu		= pMenuObject.GetComponent<BattleSystem.mainmenu>();
		if(pMenu)
		{
			var pItem	= ev.selectTarget.GetComponent<itemCView>();
			// The menu's dropCheck decides whether the item may go to this target. OnSelectedUnits
			// then applies its own type and click-mode checks before invoking the callback.
			if(pMenu.dropCheck(ev.selectTargetDrop.name, pItem.itemData))
			{
				OnSelectedUnits(ev.selectTargetDrop.name, pItem.itemData);
			}
		}
	}
}
