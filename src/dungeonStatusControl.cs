/*
 * Drives the sortie setup panel and its sub-panels: member list, status, skill edit, enchant,
 * inventory and side menu. The selection is held in the static selectId as a character id taken
 * from the party member list, with -1 meaning none. Left clicks on member icons come in through
 * OnPointerClickEvent, and right clicks close the topmost open sub-panel. The initMotion0 to
 * initMotion5 coroutines each switch membersview to the view mode of the same number, wait scaled
 * durations and report a state name through showStateChangeEnd. All of them except initMotion5
 * lock the event system until they finish.
 */
using CoreSystem;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

// 出撃データ設定用パネル
public class dungeonStatusControl : memberStatusControlBase, IPointerClickHandler {

	public bool enableRightclick = true;

	/// <summary>
	/// Character id, not party slot; being static, it is shared by every instance of this panel.
	/// </summary>
	public static int selectId;
	public memberSelectControl selectControl;

	public membersView membersview;
	public midStatusControl StatusPanel;
	public SkillEditControl SkillEditPanel;
	public EnchantControl EnchantPanel;
	public inventoryControl inventoryPanel;
	public SideMenuControl sideMenuPanel;

    /// <summary>
    /// Mirrors the status panel's skill button; without a StatusPanel the getter returns false and
    /// the setter does nothing.
    /// </summary>
    public bool enableSkillEdit
    {
        get 
        { 
            return StatusPanel != null && StatusPanel.sklButton.interactable; 
        }
        set 
        {
            if (StatusPanel != null)
                StatusPanel.sklButton.interactable = value; 
        }
    }

    public bool enableStatusView;
    public bool enableExchange;
    public bool isExchange;

	public bool enableItemExchange;
    public bool enableOpenInventory;
    public bool enableItemUse;
    public bool enableStartShow;

	public int statusMode;
	public int viewModeMember
	{
		get { return membersview.viewModeMember;	}
		set { membersview.viewModeMember = value; }
	}

	public int startShow = -1;
	public bool enableItemUsedMode;			// 消耗品の使用中モードで戦闘準備を開始したためLv、Hp、Mp、状態異常モードレイアウトを 

	public bool selectableClickMode;
	public int inventoryPanelSetMode;
	public bool clickMode;

	/// <summary>
	/// Nulls the cached panel references before SetControlComponents fills them again.
	/// </summary>
	public override void ResetControlComponents()
	{
		membersview = null;
		SkillEditPanel = null;
		SkillEditPanel = null;
		EnchantPanel = null;
		inventoryPanel = null;
		selectControl = null;
		SetControlComponents();
	}

	public override void SetControlComponents()
	{
		membersview = CheckComponents<membersView>(membersview, "memberPanelPrefab");
		StatusPanel = CheckComponents<midStatusControl>(StatusPanel, "unitStatusPanelPrefab");
		SkillEditPanel = CheckComponents<SkillEditControl>(SkillEditPanel, "SkillEditPanelPrefab");
		EnchantPanel = CheckComponents<EnchantControl>(EnchantPanel, "EnchantPanelPrefab");
		inventoryPanel = CheckComponents<inventoryControl>(inventoryPanel, "inventoryPanelPrefab");
		selectControl = CheckComponents<memberSelectControl>(selectControl, "selectObjectPrefab");
	}

	void Awake()
	{
		SetControlComponents();
		coreDrugExpander.DrugPlane = "DrugPanel";
	}

	void Start()
	{
		if (StatusPanel != null)
			StatusPanel.SetEndEvent(OnStateEvent);

		// In click mode the selection starts at character id 0; otherwise nothing is selected.
		if (clickMode)
			selectId = 0;
		else
            selectId = -1;
	}
	void Update()
	{

	}

	/// <summary>
	/// Show turns every feature flag back on, puts the inventory in mode 0 and enters status state
	/// 0.
	/// </summary>
	public void Show()
	{
		viewModeMember = 0;
		enableStatusView = true;
		enableExchange = true;
		enableSkillEdit = true;
		enableOpenInventory = true;
		enableItemUse = true;
        enableItemExchange = true;

		inventoryPanelSetMode = 0;
		inventoryPanel.SetMode(inventoryPanelSetMode);
		SetStatusState(0);
    }

    public void SetSelectbleShow(int n)
    {
        if (selectControl != null)
        {
            selectControl.SetSelectbleShow(n);
        }
    }

    public void SetSelectedSetup(UnityAction<string, object> c, GameObject[] o)
    {
        if (selectControl != null)
        {
            selectControl.SetSelectedSetup(c, o);
        }
    }

    public void OnSelectedUnits(string s, object o)
    {
        if (selectControl != null)
        {
            selectControl.OnSelectedUnits(s, o);
        }
    }

    public List<GameObject> GetSelectableObjects()
    {
        if (selectControl != null)
        {
            return selectControl.GetSelectableObjects();
        }

        return null;
    }

    public void SetSelectableMode(int n)
    {
        if (selectControl != null)
        {
            selectControl.SetSelectableMode(n);
        }
    }

	public void SetSelect(int n)
	{
		if (n == -1)
		{
			selectId = -1;
		}
		else
		{
			// Converts party slot n to the character id stored there; n of -1 clears the
			// selection. The member view refreshes in both cases.
			selectId = gameDatas.Instance.userData.PlayerPartyData.member[n];
		}
		membersview.SetSelectUpdate();
    }

    /// <summary>
    /// Entering exchange always goes to state 2. Leaving it goes to state 3 only if at least one of
    /// the six party slots holds a member; with an empty party, exchange mode stays on.
    /// </summary>
    public void onExchengeMode()
    {
        if (isExchange)
        {
            List<int> party = gameDatas.Instance.userData.PlayerPartyData.member;
            List<int> partylist = new List<int>();
            for (int n = 0; n < 6; n++)
            {
                if (party[n] != -1)
                    partylist.Add(party[n]);
            }
            if (partylist.Count != 0)
            {
                isExchange = false;
                SetStatusState(3);
            }
        }
        else
        {
            isExchange = true;
            SetStatusState(2);
        }
    }

	public void ShowStatus(int cn)
	{
		PlayerPartyDataSet plp = gameDatas.Instance.userData.PlayerPartyData;

		// An empty slot (-1) shows nothing, but selectUnitsMode is still switched on below.
		if (plp.member[cn] != -1 && StatusPanel != null)
		{
			CharaDataSet chd = gameDatas.Instance.userData.CharaData[plp.member[cn]];
			StatusPanel.Show(chd);
			if (enableOpenInventory)
				if (inventoryPanel != null) inventoryPanel.Show(-1);
		}
        unitBlockControl.selectUnitsMode = true;
	}

	public void HideStatus()
	{
		if (StatusPanel != null)
		{
			SetStatusState(4);
		}
	}

	public void HideAll()
	{
		SetStatusState(5);
	}

	public void OnPointerClickEvent(coreButtonEventData ev)
	{
		// Drags and buttons other than the left one are ignored; the icon's DragData holds the
		// party slot index.
		if (ev.eventData.dragging || ev.eventData.button != PointerEventData.InputButton.Left)
			return;

		int cn = (int)ev.selectTarget.GetComponent<coreDrugExpander>().DragData;
		int id = gameDatas.Instance.userData.PlayerPartyData.member[cn];

		// In click mode, with the status panel open, clicking another member swaps the status
		// shown. With the panel closed, clicking the member already selected opens it, while
		// clicking a different member only moves the selection and redraws.
		if (clickMode)
		{
			unitBlockControl.selectUnitsMode = true;
			if (StatusPanel != null && StatusPanel.isShow)
			{
				if (selectId != id)
				{
					ShowStatus(cn);
					SetSelect(cn);
					DrawUpdateHandler.CallDrawUpdate();
				}
			}
			else
			{
				if (selectId == id)
				{
					if (StatusPanel != null) ShowStatus(cn);
					SetSelect(cn);
				}
				else
				{
					SetSelect(cn);
					DrawUpdateHandler.CallDrawUpdate();
				}
			}
		}
		else
		{
			// Outside click mode only a new member reacts. Opening status the first time goes
			// through the view-mode-1 animation, while an open panel just switches viewMode and
			// shows the new member.
			if (selectId != id)
			{
                if (sideMenuPanel != null && !StatusPanel.isShow && viewModeMember == 1)
					sideMenuPanel.Show();
				if (!StatusPanel.isShow)
				{
					membersview.onViewMode(1);
				}
				else
				{
					membersview.viewMode = 1;
				}
				ShowStatus(cn);
				SetSelect(cn);
			}
		}
	}

	/// <summary>
	/// Each right click closes one layer, in this order: skill edit, enchant, exchange mode, then
	/// the status panel when membersview is in view mode 1.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		if (!enableRightclick || eventData.button != PointerEventData.InputButton.Right)
			return;

		if (SkillEditPanel != null && SkillEditPanel.isShow)
		{
			SkillEditPanel.Hide();
			return;
		}

		if (EnchantPanel != null && EnchantPanel.isShow)
		{
			EnchantPanel.Hide();
			return;
		}

		if (membersview.isExchange)
		{
			membersview.onViewMode(3);
			return;
		}

		if (membersview.viewMode == 1)
		{
			if (StatusPanel != null && StatusPanel.isShow)
			{
				if (!clickMode)
				{
                    unitBlockControl.selectUnitsMode = false;
                    SetSelect(-1);
				}
				HideStatus();
			}
		}
	}
	protected override IEnumerator initMotion0()
	{
		coreButtonExpander.LockEventSystem();
        if (sideMenuPanel != null)
            sideMenuPanel.Show();

		PlayerPartyDataSet plp = gameDatas.Instance.userData.PlayerPartyData;
        // Maps the stored character id back to a party slot; if it is not in the party, cn is -1
        // and SetSelect clears the selection.
        int cn = gameDatas.Instance.userData.PlayerPartyData.member.FindIndex(a => a == selectId);
		if (cn != -1)
			ShowStatus(cn);

		SetSelect(cn);
		membersview.onViewMode(0);

		// Waits are scaled through UIMod.Settings.Duration, so every animation step follows that
		// global setting.
		yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(1.2f));
		membersview.onViewModeend(0);
		showStateChangeEnd("Show");
		coreButtonExpander.UnlockEventSystem();
	}

	protected override IEnumerator initMotion1()
	{
		coreButtonExpander.LockEventSystem();

		membersview.onViewMode(1);

		yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(1.2f));
		membersview.onViewModeend(1);
		yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(1.2f));
		showStateChangeEnd("ShowStatus");
		coreButtonExpander.UnlockEventSystem();
	}

	protected override IEnumerator initMotion2()
	{
		coreButtonExpander.LockEventSystem();
		membersview.onViewMode(2);

		yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(1.2f));
		membersview.onViewModeend(2);
		yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(1.2f));
		showStateChangeEnd("ShowStatusExchange");
		coreButtonExpander.UnlockEventSystem();
	}

	protected override IEnumerator initMotion3()
	{
		coreButtonExpander.LockEventSystem();
		
		membersview.onViewMode(3);

		yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(1.2f));
		membersview.onViewModeend(3);
		yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(1.2f));
		showStateChangeEnd("HideStatusExchange");
		coreButtonExpander.UnlockEventSystem();
	}

	protected override IEnumerator initMotion4()
	{
		coreButtonExpander.LockEventSystem();

		membersview.onViewMode(4);
		StatusPanel.Hide();
		// The inventory stays open when enableStartShow is set; the side menu is hidden only when
		// viewModeMember is 1.
		if (inventoryPanel != null)
			if (!enableStartShow)
				inventoryPanel.Hide();
        if (sideMenuPanel != null)
            if (viewModeMember == 1)
                sideMenuPanel.Hide();
        unitBlockControl.selectUnitsMode = false;
        SetSelect(-1);

		yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(1.2f));
		membersview.onViewModeend(4);

		yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(1.2f));
		showStateChangeEnd("HideStatus");
		coreButtonExpander.UnlockEventSystem();
    }

	/// <summary>
	/// Closes every sub-panel without locking input, waits a shorter scaled time and also invokes
	/// OnEndEvent with "HideAll".
	/// </summary>
	protected override IEnumerator initMotion5()
	{
		membersview.onViewMode(5);

		if (StatusPanel != null)
		{
			StatusPanel.Hide();
		}

		if (SkillEditPanel != null)
		{
			SkillEditPanel.Hide();
		}

		if (EnchantPanel != null)
		{
			EnchantPanel.Hide();
		}

		if (inventoryPanel != null)
		{
			inventoryPanel.Hide();
		}

		yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));
		showStateChangeEnd("HideAll");
		if (OnEndEvent != null)
			OnEndEvent.Invoke("HideAll");
	}
}
