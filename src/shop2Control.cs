/*
 * Controls an item-upgrade shop screen. An item chosen by drag-and-drop or by SetItem becomes
 * selectItem, while testItem is a clone that the operation panels can change freely. SetBaseUpdate
 * tells each active panel to reload its data, and SetExecItem commits testItem into the player's
 * item list. Both fields are static, so panels reach them without a reference, and Hide clears
 * them.
 */
using UnityEngine;
using CoreSystem;

public class shop2Control : SceneControlBase,IDrawUpdateHandler
{
    public static ItemDataSet selectItem;
    public static ItemDataSet testItem;

    [SerializeField]
    GameObject m_BreakItemControl;
    [SerializeField]
    GameObject m_AddPrefixControl;
    [SerializeField]
    GameObject m_opneSocketsControl;
    [SerializeField]
    GameObject m_AddStoneControl;
    [SerializeField]
    GameObject m_ExStoneControl;

    private CartShopPanelHandler m_cartShopPanelHandler;

    [SerializeField]
    itemInfoViewBase m_itemInfo;
    [SerializeField]
    UnityEngine.UI.Image m_ImageDrop;
    [SerializeField]
    valueControl m_goldText;

    public override void ResetControlComponents()
    {
        SetControlComponents();
    }

    public override void SetControlComponents()
    {
        m_BreakItemControl = SetCheckGameObjects("Panel/BreakItem");
        m_AddPrefixControl = SetCheckGameObjects("Panel/AddPrefix");
        m_opneSocketsControl = SetCheckGameObjects("Panel/opneSockets");
        m_AddStoneControl = SetCheckGameObjects("Panel/AddStone");
        m_ExStoneControl = SetCheckGameObjects("Panel/ExStone");
    }

    /// <summary>
    /// Runs before Start and uses the serialized references directly, so the panel fields must
    /// already be assigned in the inspector.
    /// </summary>
    void Awake()
    {
        memberStatusControl.selectId = -1;
        m_BreakItemControl.SetActive(false);
        m_opneSocketsControl.SetActive(false);
        m_AddStoneControl.SetActive(false);
        m_ExStoneControl.SetActive(false);
        m_itemInfo.DataClear();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetBaseItem(coreButtonEventData drugEvent)
    {
        // Drops that land on nothing are ignored.
        if (drugEvent.selectTargetDrop == null) return;
        ItemDataSet T_item = drugEvent.selectTarget.GetComponent<itemCView>().itemData;

        // Accepts only drops on the object named ImageDrop and items whose category is 0 through
        // 21; any other drop leaves the current selection unchanged.
        if (drugEvent.selectTargetDrop.name.Equals("ImageDrop")
            && T_item.category >= 0 && T_item.category <= 21)
        {
            selectItem = drugEvent.selectTarget.GetComponent<itemCView>().itemData;
            testItem = CloneObj.CloneObject<ItemDataSet>(selectItem);
            // The icon path comes from the first image name; for example, "sword" gives
            // icons/sword.png.
            string url = "icons/" + testItem.image[0] + ".png";
            m_ImageDrop.overrideSprite = binaryLoad.Load<Sprite>(url);

            m_itemInfo.DataDraw(testItem);
            SetBaseUpdate();
        }
    }

    /// <summary>
    /// Clears the selection and the info view; the event argument is not read.
    /// </summary>
    public void ReetBaseItem(coreButtonEventData drugEvent)
    {
        m_itemInfo.DataClear();
        selectItem = null;
        testItem = null;
    }

    public void SetBaseUpdate()
    {
        // Only visible panels refresh; hidden ones are skipped.
        if (m_AddStoneControl.gameObject.activeSelf == true)
        {
            m_AddStoneControl.GetComponent<shop2ControlDataSetHandler>().SetData();
        }
        if (m_BreakItemControl.gameObject.activeSelf == true)
        {
            m_BreakItemControl.GetComponent<shop2ControlDataSetHandler>().SetData();
        }
        if (m_AddPrefixControl.gameObject.activeSelf == true)
        {
            m_AddPrefixControl.GetComponent<shop2ControlDataSetHandler>().SetData();
        }
        if (m_opneSocketsControl.gameObject.activeSelf == true)
        {
            m_opneSocketsControl.GetComponent<shop2ControlDataSetHandler>().SetData();
        }
    }

    public static void SetExecItem()
    {
        // The index is looked up by selectItem's id before selectItem is replaced, so it points at
        // the stored entry for the chosen item.
        int index = gameDatas.Instance.userData.userItem.FindIndex(delegate (ItemDataSet a)
        {
            return a.id == selectItem.id;
        });

        // The edited clone becomes the selected item and a fresh clone is made, so later previews
        // do not change the item just stored in the list.
        selectItem = testItem;
        testItem = CloneObj.CloneObject<ItemDataSet>(selectItem);
        gameDatas.Instance.userData.userItem[index] = selectItem;
        DrawUpdateHandler.CallDrawUpdate("ItemPanelGuild");
    }

    public void OnDrawUpdate()
    {
        DrawUpdateHandler.CallDrawUpdate("ItemPanelGuild");
    }

    public override void Show()
    {
        m_isShow = true;
    }

    public override void ShowEnd()
    {
    }

    public override void Hide()
    {
        selectItem = null;
        testItem = null;
        m_isShow = false;
    }

    public override void HideEnd()
    {
    }

    /// <summary>
    /// Follows the same path as SetBaseItem without the drop checks; items outside categories 0 to
    /// 21 are ignored.
    /// </summary>
    public void SetItem(ItemDataSet item)
    {
        if (item.category >= 0 && item.category <= 21)
        {
            selectItem = item;
            testItem = CloneObj.CloneObject<ItemDataSet>(selectItem);
            string url = "icons/" + testItem.image[0] + ".png";
            m_ImageDrop.overrideSprite = binaryLoad.Load<Sprite>(url);

            m_itemInfo.DataDraw(testItem);
            SetBaseUpdate();
        }
    }
}
