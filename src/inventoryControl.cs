/*
 * Drives the inventory panel, which shows either an item panel or a skill panel. SetMode picks
 * swap rights, a category lock and which of the two panels is visible. Show activates the object,
 * applies a mode for the visit, slides to the origin and fires OnShow. Hide slides back to
 * m_storPosition, restores the mode saved at Show, fires OnHide and deactivates, so overrideMode
 * carries the mode across one show-and-hide pair. The status panel and member selector come from
 * the memberStatusControl above this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using CoreSystem;

public class inventoryControl : ComponentsControlBase, IDrawUpdateHandler
{
    #region protected members

    /// <summary>
    /// Found among the parents in Awake; SetControlComponents copies its StatusPanel and
    /// selectControl only when it exists.
    /// </summary>
    private memberStatusControl m_msc;

    public midStatusControl StatusPanel;
    public memberSelectControl selectControl;

    public ItemPanelHandler ItemPanel;
    public ItemTempPanelHandler ItemTempPanel;
    public SkillSetPanelHandler SkillPanel;

    [SerializeField]
    private GameObject m_ShowBakButton;

    [SerializeField]
    private GameObject m_HideBakButton;
    #endregion

    #region public members

    public int mode = 0;
    public bool enableItem = true;
    public bool enableItemBack = true;
    public bool enableSkill = true;
    public bool skillView = false;

    public coreButtonEvent OnShow;
    public coreButtonEvent OnHide;
    #endregion

    #region public methods

    public override void ResetControlComponents()
    {
        ItemPanel = null;
        SkillPanel = null;
		m_ShowBakButton = null;
		m_HideBakButton = null;
        SetControlComponents();
    }

    public override void SetControlComponents()
    {
        ItemPanel = this.CheckComponents<ItemPanelHandler>(ItemPanel, "ItemPanel");
        SkillPanel = CheckComponents<SkillSetPanelHandler>(SkillPanel, "SkillPanel");

		//BackButtonComponent
        this.m_ShowBakButton = CheckGameObjects(this.m_ShowBakButton, "ItemPanel/bakButton");
        this.m_HideBakButton = CheckGameObjects(this.m_HideBakButton, "ItemPanel/retButton");

        if (m_msc != null)
        {
            StatusPanel = m_msc.StatusPanel;
            selectControl = m_msc.selectControl;
        }
    }
    #endregion

    #region private methods

    void Awake()
    {
        m_msc = GetComponentInParent<memberStatusControl>();
        StorPosition();
    }

    private void OnEnable()
    {
        
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnDrawUpdate()
    {
        ItemPanel.OnDrawUpdate();
        SkillPanel.OnDrawUpdate();
    }

    /// <summary>
    /// The mode in force before the last Show, restored at hide; -1 means no mode is saved.
    /// </summary>
    private int overrideMode = -1;

    public void SetMode(int n)
    {
        // A negative n keeps the current mode and reapplies its settings, so a hide with no saved
        // mode leaves the mode unchanged.
        if (n >= 0)
        {
            this.mode = n;
        }

        // Modes 0 and 1 allow swapping with no category lock and keep the current view. Mode 2
        // locks items to category 3 and shows items, mode 3 shows skills and mode 4 shows items,
        // all three without swapping. Any other mode changes nothing but the stored number.
        switch (mode)
        {
            case 0:
                ItemPanel.enableSwap = true;
                ItemPanel.lockCategory = -1;
                SetSkillView(this.skillView);
                break;
            case 1:
                ItemPanel.enableSwap = true;
                ItemPanel.lockCategory = -1;
                SetSkillView(this.skillView);
                break;
            case 2:
                ItemPanel.enableSwap = false;
                ItemPanel.lockCategory = 3;
                SetSkillView(false);
                break;
            case 3:
                ItemPanel.enableSwap = false;
                ItemPanel.lockCategory = -1;
                SetSkillView(true);
                break;
            case 4:
                ItemPanel.enableSwap = false;
                ItemPanel.lockCategory = -1;
                SetSkillView(false);
                break;
        }
    }

    public void SetSkillView(bool b)
    {
        this.skillView = b;
        if (this.skillView)
        {
            ItemPanel.Hide();
            SkillPanel.Show();
        }
        else
        {
            ItemPanel.Show();
            SkillPanel.Hide();
        }
    }

    public void Show()
    {
        Show(mode);
    }

    public void Show(int n)
    {
        // Ignored while already shown, so a second Show during the slide does not restart it.
        if (!m_isShow)
        {
            gameObject.SetActive(true);
            m_isShow = true;
            StartCoroutine(ShowMotion(n));
        }
    }

    public void ShowEnd()
    {
        OnShow.Invoke(new coreButtonEventData());
    }

    private IEnumerator ShowMotion(int n)
    {
        // Example: with mode 0, Show(2) saves 0 here and switches to mode 2, and the hide then
        // calls SetMode(0) to return.
        overrideMode = this.mode;
        SetMode(n);
        GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 0), UIMod.Settings.Instance.Duration( 0.5f)).SetEase(Ease.OutCubic);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration( 0.5f));

        OnShow.Invoke(new coreButtonEventData());
    }

    public void Hide()
    {
        // Needs both flags, so Hide on an inactive or already hidden panel does nothing.
        if (gameObject.activeSelf && m_isShow)
        {
            this.StartCoroutine(HideMotion());
        }
    }

    /// <summary>
    /// Does the closing work of HideMotion at once, without the slide or the frame waits.
    /// </summary>
    public void HideEnd()
    {
        ItemPanel.Hide();
        SkillPanel.Hide();
        m_ShowBakButton.SetActive(true);
        m_HideBakButton.SetActive(false);
        GetComponent<Image>().enabled = false;
        SetMode(overrideMode);
        overrideMode = -1;
        OnHide.Invoke(new coreButtonEventData());
        m_isShow = false;
        gameObject.SetActive(false);
    }

    private IEnumerator HideMotion()
    {
        GetComponent<RectTransform>().DOAnchorPos(m_storPosition, UIMod.Settings.Instance.Duration(0.3f)).SetEase(Ease.OutCubic);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.3f));
        ItemPanel.Hide();
        SkillPanel.Hide();
        if (m_ShowBakButton)
        {
            m_ShowBakButton.SetActive(true);
        }
        if (m_HideBakButton)
        {
            m_HideBakButton.SetActive(false);
        }
        GetComponent<Image>().enabled = false;

        SetMode(overrideMode);
        overrideMode = -1;
        // OnHide runs one frame after the mode is restored and deactivation one frame after that,
        // with m_isShow still true until then.
        yield return null;

        OnHide.Invoke(new coreButtonEventData());

        yield return null;

        m_isShow = false;
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Called every frame by memberStatusControl, which keeps running while this panel is off: a
    /// panel switched off from outside (the screen's Show) or in the middle of its
    /// hide motion is no longer shown, so the next Show opens it again.
    /// </summary>
    public void CheckDelayActive()
    {
        if (m_isShow && !gameObject.activeSelf)
        {
            m_isShow = false;
        }
    }

    public static int itemMaxCount(int n)
    {
        // Counts user items whose count at slot n is above zero and whose category is below 24; n
        // must be a valid index into each item's count array.
        return gameDatas.Instance.userData.userItem.FindAll(a => a.count[n] > 0 && a.category < 24).Count;
    }
    #endregion
}
