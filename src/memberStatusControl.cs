/*
 * Drives a party-member status screen: it sets which actions are allowed from a numeric status
 * mode, shows or hides the member list and the status, skill, enchant, inventory and side-menu
 * panels, and tracks the selected character. Public entry points such as Show, ShowDungeon,
 * ShowStatus, HideStatus, HideAll, onExchengeMode and the click handler call SetStatusState from
 * the base class, which starts one of the initMotion coroutines. Each coroutine blocks raycasts,
 * runs a member-view transition with half-second waits scaled by UIMod settings, then reports a
 * state name through showStateChangeEnd. The static selectId holds the chosen character's data
 * index and is shared with memberStatusControlView. The static exitStatus is refreshed every frame
 * from whether any party member has nonzero HP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class memberStatusControl : memberStatusControlBase
{
    /// <summary>
    /// Every use of selectControl here is null-checked, so without it the selection helpers simply
    /// do nothing.
    /// </summary>
    [SerializeField]
    public memberSelectControl selectControl;
    
    [SerializeField]
    public membersView membersview;

    [SerializeField]
    public midStatusControl StatusPanel;

    [SerializeField]
    public SkillEditControl SkillEditPanel;

    [SerializeField]
    public EnchantControl EnchantPanel;

    [SerializeField]
    public inventoryControl inventoryPanel;

    [SerializeField]
    public SideMenuControl sideMenuPanel;

    /// <summary>
    /// Update sets this group's interactable to exitStatus every frame, so the side-menu buttons
    /// are disabled while no party member has HP left.
    /// </summary>
    [SerializeField]
    public CanvasGroup sideMenuButtonLock;


    public bool enableRightclick = true;

    [HideInInspector]
    public bool enableExchange = false;

    [HideInInspector]
    public bool isExchange = false;

    /// <summary>
    /// Backed by the status panel's skill button rather than a field: it reads false and ignores
    /// writes when StatusPanel is null.
    /// </summary>
    public bool enableSkillEdit
    {
        get { return StatusPanel != null && StatusPanel.sklButton.interactable; }
        set { if (StatusPanel != null) { StatusPanel.sklButton.interactable = value; } }
    }

    [HideInInspector]
    public bool enableItemExchange = false;

    [HideInInspector]
    public bool enableOpenInventory = false;

    [HideInInspector]
    public bool enableItemUse = false;

    [HideInInspector]
    public bool enableStartShow = false;

    /// <summary>
    /// Show passes this mode to SetStatusMode; Start calls Show on its own only when
    /// enableStartShow is set and this is not -1.
    /// </summary>
    [HideInInspector]
    public int startShow = -1;

    /// <summary>
    /// Holds the last mode given to SetStatusMode; values other than 0–4 and 7–10 store the number
    /// but leave every flag as it was.
    /// </summary>
    [HideInInspector]
    public int statusMode = 0;

    [HideInInspector]
    public bool enableItemUsedMode = false;

    [HideInInspector]
    public bool selectableClickMode = false;

    /// <summary>
    /// SetStatusMode and ShowDungeon pass this value to inventoryPanel.SetMode.
    /// </summary>
    [HideInInspector]
    public int inventoryPanelSetMode;

    /// <summary>
    /// Reads and writes go straight to membersview, so membersview must be assigned; initMotion4
    /// hides the side menu only when this is 1.
    /// </summary>
    public int viewModeMember
    {
        get { return membersview.viewModeMember; }
        set { membersview.viewModeMember = value; }
    }

    /// <summary>
    /// Assignments here have no effect; the member view's flag is changed through
    /// SetEnableStatusView.
    /// </summary>
    public bool enableStatusView
    {
        get { return membersview.enableStatusView; }
        set { }
    }

    /// <summary>
    /// Chooses the starting selectId in Awake: 0 when set, -1 (nothing selected) when not.
    /// </summary>
    public bool clickMode = false;

    /// <summary>
    /// HideStatus and HideAll do nothing while this is false, so the screen stays open while no
    /// party member is alive.
    /// </summary>
    public static bool exitStatus = true;

    [HideInInspector]
    public bool enableDungeonUI = false;


    /// <summary>
    /// Clears the cached member-view, skill, enchant and inventory references before they are
    /// looked up again by prefab name.
    /// </summary>
    public override void ResetControlComponents()
    {
        membersview = null;
        SkillEditPanel = null;
        SkillEditPanel = null;
        EnchantPanel = null;
        inventoryPanel = null;

        SetControlComponents();
    }


    /// <summary>
    /// Each reference is passed with its prefab name to CheckComponents and replaced by the result.
    /// </summary>
    public override void SetControlComponents()
    {
        membersview = this.CheckComponents(membersview, "memberPanelPrefab");
        StatusPanel = this.CheckComponents(StatusPanel, "unitStatusPanelPrefab");
        SkillEditPanel = this.CheckComponents(SkillEditPanel, "SkillEditPanelPrefab");
        EnchantPanel = this.CheckComponents(EnchantPanel, "EnchantPanelPrefab");
        inventoryPanel = this.CheckComponents(inventoryPanel, "inventoryPanelPrefab");
    }


    /// <summary>
    /// Awake also resets the static selectId, which changes the selection seen by every other user
    /// of that field.
    /// </summary>
    void Awake()
    {
        // DrugPlane is set through the type name, so this value is shared by every
        // coreDrugExpander.
        CoreSystem.coreDrugExpander.DrugPlane = "DrugPanel";
        if (StatusPanel != null)
        {
            // The status panel's end event is routed to OnStateEvent, so listeners get its state
            // names as well as this class's own.
            StatusPanel.SetEndEvent(this.OnStateEvent);
        }

        if (clickMode)
        {
            selectId = 0;
        }
        else
        {
            selectId = -1;
        }
        isMotion = false;
    }


    void Start()
    {
        // A dungeon UI is opened through ShowDungeon instead, so the automatic start show is
        // skipped.
        if (!enableDungeonUI)
        {
            if (enableStartShow)
            {
                if (startShow != -1)
                {
                    Show();
                }
            }
        }
    }


    void Update()
    {
        // Recomputed every frame because HP can change at any time; HideStatus and HideAll read
        // the cached result.
        exitStatus = CheckPartyData();
        if (sideMenuButtonLock != null)
        {
            sideMenuButtonLock.interactable = exitStatus;
        }
        if (inventoryPanel != null)
        {
            // The inventory panel's delayed activation is polled here every frame.
            inventoryPanel.CheckDelayActive();
        }
    }


    /// <summary>
    /// Holds a character data index (a value from PlayerPartyData.member), not a party slot; -1
    /// means none. SetSelect turns a slot into an index, and the coroutines turn it back into a
    /// slot with FindIndex.
    /// </summary>
    public static int selectId = 0;
    /// <summary>
    /// Applies the startShow mode and starts motion 0; only the member view is left active, and the
    /// other panels stay inactive until a member is chosen.
    /// </summary>
    public void Show()
    {
        SetStatusMode(startShow);

        SetStatusState(0);
        if (membersview != null) { membersview.gameObject.SetActive(true); }
        if (StatusPanel != null) { StatusPanel.gameObject.SetActive(false); }
        if (SkillEditPanel != null) { SkillEditPanel.gameObject.SetActive(false); }
        if (EnchantPanel != null) { EnchantPanel.gameObject.SetActive(false); }
        if (inventoryPanel != null) { inventoryPanel.gameObject.SetActive(false); }
        if (selectControl != null) { selectControl.gameObject.SetActive(false); }

    }
    /// <summary>
    /// Uses the same flags as mode 0 but does not change statusMode, keeps the inventory panel
    /// active, and starts initMotion0d directly instead of going through SetStatusState.
    /// inventoryPanel must be assigned, because SetMode is called on it before any null check.
    /// </summary>
    public void ShowDungeon()
    {
        viewModeMember = 0;
        SetEnableStatusView(true);
        enableExchange = true;
        enableSkillEdit = true;
        enableOpenInventory = true;
        enableItemUse = true;
        enableItemExchange = true;
        inventoryPanelSetMode = 0;
        inventoryPanel.SetMode(inventoryPanelSetMode);

        if (membersview != null) { membersview.gameObject.SetActive(true); }
        if (StatusPanel != null) { StatusPanel.gameObject.SetActive(false); }
        if (SkillEditPanel != null) { SkillEditPanel.gameObject.SetActive(false); }
        if (EnchantPanel != null) { EnchantPanel.gameObject.SetActive(false); }
        if (inventoryPanel != null) { inventoryPanel.gameObject.SetActive(true); }
        if (selectControl != null) { selectControl.gameObject.SetActive(false); }

        StartCoroutine(initMotion0d());

    }
    /// <summary>
    /// Maps a mode number to a set of permission flags. For example, mode 1 uses member-view mode
    /// 1, forbids opening the inventory and uses inventory mode 1. Mode 9 is the only one that
    /// turns the status view off. Mode 3 leaves enableOpenInventory at whatever the previous mode
    /// set.
    /// </summary>
    public void SetStatusMode(int n)
    {
        statusMode = n;
        switch (statusMode)
        {
            case 0:
                {
                    viewModeMember = 0;
                    SetEnableStatusView(true);
                    enableExchange = true;
                    enableSkillEdit = true;
                    enableOpenInventory = true;
                    enableItemUse = true;
                    enableItemExchange = true;
                    inventoryPanelSetMode = 0;
                }
                break;
            case 1:
                {
                    viewModeMember = 1;
                    SetEnableStatusView(true);
                    enableExchange = true;
                    enableSkillEdit = true;
                    enableOpenInventory = false;
                    enableItemUse = true;
                    enableItemExchange = true;
                    inventoryPanelSetMode = 1;
                }
                break;
            case 2:
                {
                    viewModeMember = 0;
                    SetEnableStatusView(true);
                    enableExchange = true;
                    enableSkillEdit = false;
                    enableOpenInventory = false;
                    enableItemUse = false;
                    enableItemExchange = false;
                    inventoryPanelSetMode = 1;
                }
                break;
            case 3:
                {
                    viewModeMember = 0;
                    SetEnableStatusView(true);
                    enableExchange = false;
                    enableSkillEdit = false;
                    enableItemUse = true;
                    enableItemExchange = false;
                    inventoryPanelSetMode = 1;
                }
                break;
            case 4:
                {
                    viewModeMember = 0;
                    SetEnableStatusView(true);
                    enableExchange = false;
                    enableSkillEdit = false;
                    enableOpenInventory = false;
                    enableItemUse = false;
                    enableItemExchange = false;
                    inventoryPanelSetMode = 0;
                }
                break;
            case 7:
                {
                    viewModeMember = 1;
                    SetEnableStatusView(true);
                    enableExchange = true;
                    enableSkillEdit = true;
                    enableOpenInventory = true;
                    enableItemUse = true;
                    enableItemExchange = true;
                    inventoryPanelSetMode = 1;
                }
                break;
            case 8:
                {
                    viewModeMember = 0;
                    SetEnableStatusView(true);
                    enableExchange = true;
                    enableSkillEdit = true;
                    enableOpenInventory = true;
                    enableItemUse = false;
                    enableItemExchange = true;
                    inventoryPanelSetMode = 0;
                }
                break;
            case 9:
                {
                    viewModeMember = 0;
                    SetEnableStatusView(false);
                    enableExchange = false;
                    enableSkillEdit = false;
                    enableOpenInventory = true;
                    enableItemUse = false;
                    enableItemExchange = false;
                    inventoryPanelSetMode = 0;
                }
                break;
            case 10:
                {
                    viewModeMember = 0;
                    SetEnableStatusView(true);
                    enableExchange = false;
                    enableSkillEdit = false;
                    enableOpenInventory = true;
                    enableItemUse = false;
                    enableItemExchange = true;
                    inventoryPanelSetMode = 0;
                }
                break;
            default:
                break;
        }
        // This runs for every n, including unlisted ones, so the inventory mode is applied again
        // from its current value and the selectable mode always returns to 0.
        if (inventoryPanel != null)
        {
            inventoryPanel.SetMode(inventoryPanelSetMode);
        }
        if (selectControl != null)
        {
            selectControl.SetSelectableMode(0);
        }
    }



    public void SetEnableStatusView(bool b)
    {
        if (membersview != null)
        {
            membersview.SetEnableStatusView(b);
        }

    }


    /// <summary>
    /// Besides forwarding n, this turns off the member list's status view while a selection is on
    /// screen.
    /// </summary>
    public void SetSelectbleShow(int n)
    {

        if (selectControl != null)
        {
            selectControl.SetSelectbleShow(n);
        }
        if (membersview != null)
        {
            membersview.SetEnableStatusView(false);
        }


    }

    public void SetSelectedSetup(UnityEngine.Events.UnityAction<string, object> c, GameObject[] o)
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
    public void OnCancellSelect()
    {
        if (selectControl != null)
        {
            selectControl.OnCancellSelect();
        }
    }
    /// <summary>
    /// Returns null when selectControl is missing, so callers must handle a null list.
    /// </summary>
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

    /// <summary>
    /// n is a party slot from 0 to 5, or -1 to clear. For example, if slot 2 holds character 14,
    /// selectId becomes 14. membersview is then refreshed, so it must be assigned.
    /// </summary>
    public void SetSelect(int n)
    {
        if (n == -1)
        {
            selectId = -1;
        }
        else
        {
            selectId = gameDatas.Instance.userData.PlayerPartyData.member[n];
        }
        membersview.SetSelectUpdate();
    }


    /// <summary>
    /// Looks at the six party slots, skips empty ones (-1) and collects the characters whose HP is
    /// not 0. It returns false only when none remain. For example, with slots [3,-1,5,-1,-1,-1],
    /// character 3 at 0 HP and character 5 at 12 HP, the result is true. The member list must have
    /// at least six entries.
    /// </summary>
    public static bool CheckPartyData()
    {
        List<int> _playerParty = gameDatas.Instance.userData.PlayerPartyData.member;
        List<CharaDataSet> allives = new List<CharaDataSet>();
        for (int i = 0; i < 6; i++)
        {
            if (_playerParty[i] != -1 && gameDatas.Instance.userData.CharaData[_playerParty[i]].HP != 0)
            {
                allives.Add(gameDatas.Instance.userData.CharaData[_playerParty[i]]);
            }
        }
        if (allives.Count == 0)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// A toggle: the first call enters exchange mode (motion 2). The next call leaves it (motion 3)
    /// only if some party member is alive; otherwise isExchange stays true and nothing animates.
    /// </summary>
    public void onExchengeMode()
    {
        if (isExchange == true)
        {
            List<int> _playerParty = gameDatas.Instance.userData.PlayerPartyData.member;
            if (CheckPartyData())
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

    /// <summary>
    /// cn is a party slot; -1 picks the first occupied slot. The slot's character is shown on the
    /// status panel, and the inventory is opened with -1 when enableOpenInventory is set.
    /// unitBlockControl.selectUnitsMode is turned on even if nothing was shown.
    /// </summary>
    public void ShowStatus(int cn)
    {
        PlayerPartyDataSet iPlayerPartyData = gameDatas.Instance.userData.PlayerPartyData;
        if (cn == -1)
        {
            for (int i = 0; i < 6; i++)
            {
                if (iPlayerPartyData.member[i] != -1)
                {
                    cn = i;
                    break;
                }
            }
        }

        //	バトルパーティにメンバーがいるかをチェック
        if (iPlayerPartyData.member[cn] != -1 && StatusPanel != null)
        {
            CharaDataSet itemdatas = gameDatas.Instance.userData.CharaData[iPlayerPartyData.member[cn]];

            StatusPanel.Show(itemdatas);

            if (enableOpenInventory)
            {
                if (inventoryPanel != null)
                {
                    inventoryPanel.Show(-1);
                }
            }
        }

        unitBlockControl.selectUnitsMode = true;
    }
    /// <summary>
    /// Runs motion 4 only when some member is alive and a status panel exists.
    /// </summary>
    public void HideStatus()
    {
        if (exitStatus)
        {
            if (StatusPanel != null)
            {
                SetStatusState(4);
            }
        }
    }

    /// <summary>
    /// Runs the full close (motion 5) only while some party member is alive.
    /// </summary>
    public void HideAll()
    {
        if (exitStatus)
        {
            SetStatusState(5);
        }
    }


    /// <summary>
    /// Only left clicks that are not part of a drag count. The clicked object's DragData is read as
    /// a party slot. Clicking the member who is already selected does nothing. Otherwise the new
    /// member is selected, motion 1 runs, and the skill, enchant and inventory panels are told to
    /// redraw by prefab name.
    /// </summary>
    public void OnPointerClickEvent(CoreSystem.coreButtonEventData ev)
    {
        if (!ev.eventData.dragging && ev.eventData.button == PointerEventData.InputButton.Left)
        {
            int dno = (int)ev.selectTarget.GetComponent<CoreSystem.coreDrugExpander>().DragData;
            int mno = gameDatas.Instance.userData.PlayerPartyData.member[dno];
            if (selectId != mno)
            {
                SetSelect(dno);
                SetStatusState(1);

                DrawUpdateHandler.CallDrawUpdate("SkillEditPanelPrefab");
                DrawUpdateHandler.CallDrawUpdate("EnchantPanelPrefab");
                DrawUpdateHandler.CallDrawUpdate("inventoryPanelPrefab");
            }
        }

    }

    /// <summary>
    /// Every motion here follows one pattern: isMotion is set, raycasts are blocked and
    /// pixel-perfect rendering is turned off during the animation, and both are restored
    /// afterwards. Motion 0 clears the selection and plays view mode 0.
    /// </summary>
    protected override IEnumerator initMotion0()
    {
        isMotion = true;
        // Blocking raycasts keeps clicks from starting another transition in the middle of the
        // animation.
        canvasGroup.blocksRaycasts = false;
        this.gameObject.GetComponent<Canvas>().pixelPerfect = false;
        List<int> _playerParty = gameDatas.Instance.userData.PlayerPartyData.member;

        selectId = -1;
        membersview.onViewMode(0);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));

        this.gameObject.GetComponent<Canvas>().pixelPerfect = true;
        membersview.onViewModeend(0);
        showStateChangeEnd("Show");
        canvasGroup.blocksRaycasts = true;
        isMotion = false;


    }

    /// <summary>
    /// Restores the selection from selectId by turning it back into a slot. If selectId is 14 and
    /// character 14 is in slot 2, mem is 2, slot 2's status is shown and the selection is applied
    /// again. If the character is not in the party, mem is -1: ShowStatus falls back to the first
    /// occupied slot, and SetSelect(-1) clears selectId.
    /// </summary>
    private IEnumerator initMotion0d()
    {
        isMotion = true;
        canvasGroup.blocksRaycasts = false;
        this.gameObject.GetComponent<Canvas>().pixelPerfect = false;


        if (sideMenuPanel != null)
        {
            sideMenuPanel.Show();
        }

        int mem = gameDatas.Instance.userData.PlayerPartyData.member.FindIndex(a => a == selectId);
        ShowStatus(mem);
        membersview.onViewModeend(2);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));
        
        this.gameObject.GetComponent<Canvas>().pixelPerfect = true;
        SetSelect(mem);
        showStateChangeEnd("ShowDungeon");
        canvasGroup.blocksRaycasts = true;
        isMotion = false;


    }



    /// <summary>
    /// cn comes from selectId, which the click handler has just set. If the status panel is hidden,
    /// ShowStatus runs between the opening and closing halves of view mode 2; if it is already
    /// visible, the content is swapped at once with no wait.
    /// </summary>
    protected override IEnumerator initMotion1()
    {
        isMotion = true;
        canvasGroup.blocksRaycasts = false;
        this.gameObject.GetComponent<Canvas>().pixelPerfect = false;

        membersview.viewMode = 1;
        int cn = gameDatas.Instance.userData.PlayerPartyData.member.FindIndex(a => a == selectId);
        if (!StatusPanel.isShow)
        {

            membersview.onViewMode(2);
            yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));
            ShowStatus(cn);
            membersview.onViewModeend(2);
            yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));
        }
        else
        {
            ShowStatus(cn);
        }
        showStateChangeEnd("ShowStatus");

        this.gameObject.GetComponent<Canvas>().pixelPerfect = true;
        canvasGroup.blocksRaycasts = true;
        isMotion = false;
    }



    /// <summary>
    /// Entering exchange mode only plays view mode 2; the panels are left as they are.
    /// </summary>
    protected override IEnumerator initMotion2()
    {
        isMotion = true;
        canvasGroup.blocksRaycasts = false;
        this.gameObject.GetComponent<Canvas>().pixelPerfect = false;

        membersview.onViewMode(2);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));


        membersview.onViewModeend(2);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));


        showStateChangeEnd("ShowStatusExchange");

        this.gameObject.GetComponent<Canvas>().pixelPerfect = true;
        canvasGroup.blocksRaycasts = true;
        isMotion = false;
    }


    /// <summary>
    /// Leaving exchange mode plays view mode 3 to return the member list to its selected state.
    /// </summary>
    protected override IEnumerator initMotion3()
    {
        isMotion = true;
        canvasGroup.blocksRaycasts = false;
        this.gameObject.GetComponent<Canvas>().pixelPerfect = false;

        membersview.onViewMode(3);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));


        membersview.onViewModeend(3);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));

        this.gameObject.GetComponent<Canvas>().pixelPerfect = true;
        showStateChangeEnd("HideStatusExchange");
        canvasGroup.blocksRaycasts = true;
        isMotion = false;
    }


    /// <summary>
    /// Hides the status and inventory panels, and the side menu only when viewModeMember is 1. It
    /// then turns off unit selection and clears selectId before the first wait, so clicks made
    /// during the animation see no selected member.
    /// </summary>
    protected override IEnumerator initMotion4()
    {
        isMotion = true;
        canvasGroup.blocksRaycasts = false;
        this.gameObject.GetComponent<Canvas>().pixelPerfect = false;



        membersview.onViewMode(3);
        StatusPanel.Hide();
        if (inventoryPanel != null)
        {
            inventoryPanel.Hide();
        }
        if (sideMenuPanel != null)
        {
            if(viewModeMember==1)
            sideMenuPanel.Hide();
        }
        unitBlockControl.selectUnitsMode = false;
        SetSelect(-1);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));

        membersview.onViewModeend(3);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));

        this.gameObject.GetComponent<Canvas>().pixelPerfect = true;
        showStateChangeEnd("HideStatus");
        canvasGroup.blocksRaycasts = true;
        isMotion = false;

    }

    /// <summary>
    /// Hides every panel, then reports "HideAll" to OnStateEvent and afterwards to OnEndEvent, so
    /// the end listener runs after the state listeners.
    /// </summary>
    protected override IEnumerator initMotion5()
    {
        isMotion = true;
        canvasGroup.blocksRaycasts = false;
        this.gameObject.GetComponent<Canvas>().pixelPerfect = false;

        membersview.onViewMode(5);

        if (membersview != null) { membersview.Hide(); }
        if (StatusPanel != null) { StatusPanel.Hide(); }
        if (SkillEditPanel != null) { SkillEditPanel.Hide(); }
        if (EnchantPanel != null) { EnchantPanel.Hide(); }
        if (inventoryPanel != null) { inventoryPanel.Hide(); }
        if (sideMenuPanel != null) { sideMenuPanel.Hide(); }

        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));

        showStateChangeEnd("HideAll");
        if (OnEndEvent != null)
        {
            this.OnEndEvent("HideAll");
        }
        canvasGroup.blocksRaycasts = true;


    }

}
