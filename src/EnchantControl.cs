/*
 * Modal panel that shows the enchantment text of the character chosen by
 * memberStatusControl.selectId, split into left and right columns inside a scroll view that it
 * builds on first use. Awake stores the panel position, fills the text and hides the panel. Show
 * registers the panel as modal, activates it, redraws and moves it to a fixed spot. Hide restores
 * the stored position and the previous modal. While the panel is the shown modal, a right click
 * with the left button up triggers its CloseButton.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class EnchantControl : ComponentsControlBase, IDrawUpdateHandler
{
	[SerializeField]
	private Text m_LeftText;

	[SerializeField]
	private Text m_RightText;

	public override void ResetControlComponents()
	{
		SetControlComponents();
	}

	public override void SetControlComponents()
	{
		m_LeftText = CheckComponents<Text>(m_LeftText, "LeftText");
		m_RightText = CheckComponents<Text>(m_RightText, "RightText");
	}

	void Awake()
	{
        StorPosition();
        OnDrawUpdate();
		gameObject.SetActive(false);
	}

	void Start()
	{

	}

	void Update()
	{
		if (CoreModal.checkModal(this) && m_isShow)
		{
			if (!Input.GetMouseButton(0) && Input.GetMouseButtonDown(1) && EventSystem.current != null)
				CoreModal.rightClickButtonEvent(gameObject, "CloseButton");
		}
	}

	public void OnDrawUpdate()
	{
		if (memberStatusControl.selectId != -1)
		{
			string cbst = gameDatas.Instance.userData.CharaData[memberStatusControl.selectId].EnchantList();
			// The text before the first '@' goes to the left column and the next piece to the
			// right column; an empty list leaves the previous text in place.
			if (cbst != string.Empty)
			{
				string[] cbsts = cbst.Split('@');
				m_LeftText.text = cbsts[0];
				m_RightText.text = cbsts[1];
                AddScroll();
			}
		}
	}

    public void Show()
	{
		CoreModal.setModal(this);
		gameObject.SetActive(true);
		m_isShow = true;
        OnDrawUpdate();
        rectTransform.anchoredPosition = new Vector2(-60f, 72.5f);
    }

    public void Hide()
	{
		m_isShow = false;
        RestorPosition();
		gameObject.SetActive(false);
		CoreModal.restorModal(this);
    }

    void AddScroll()
    {
        // Only the first child is checked for the scroll view. A new scroll view is placed as the
        // first sibling so this lookup finds it next time, and the texts are moved into its
        // content only once.
        ScrollRect scrollview = transform.GetChild(0).GetComponent<ScrollRect>();

        if (scrollview == null)
        {
            scrollview = UIMod.Utilities.CreateScrollRect("EnchantScrollRect", transform);
            RectTransform scrollviewrt = scrollview.transform as RectTransform;
            scrollviewrt.anchoredPosition = new Vector2(0, -70);
            scrollviewrt.sizeDelta = new Vector2(0, 0-100f);
            scrollviewrt.SetAsFirstSibling();

            RectTransform ltx = m_LeftText.transform as RectTransform;
            UIMod.Utilities.SetAnchorsAndPivot(ltx);

            RectTransform rtx = m_RightText.transform as RectTransform;
            UIMod.Utilities.SetAnchorsAndPivot(rtx);

            ltx.SetParent(scrollview.content, false);
            // Both texts are raised 50 units after reparenting into the scroll content.
            ltx.anchoredPosition = new Vector2(ltx.anchoredPosition.x, ltx.anchoredPosition.y + 50);

            rtx.SetParent(scrollview.content, false);
            rtx.anchoredPosition = new Vector2(rtx.anchoredPosition.x, rtx.anchoredPosition.y + 50);
        }

        m_LeftText.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_LeftText.preferredHeight);
        m_RightText.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_RightText.preferredHeight);

        // Content height follows the taller column plus 20, so texts 300 and 180 high give content
        // 320.
        float len = Mathf.Max(m_LeftText.preferredHeight, m_RightText.preferredHeight);
        scrollview.content.sizeDelta = new Vector2(0f, len + 20);
    }
}
