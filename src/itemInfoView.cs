using UnityEngine;

/// <summary>
/// The shared item detail popup ("ItemInfoPrefab"). The object stays active so GameObject.Find
/// keeps finding it; Show and Hide switch its "Panel" child.
/// </summary>
public class itemInfoView : itemInfoViewBase
{
    public GameObject Panel;

    public override void ResetControlComponents()
    {
        Panel = null;
        base.ResetControlComponents();
    }

    public override void SetControlComponents()
    {
        Panel = CheckGameObjects(Panel, "Panel");
        base.SetControlComponents();
    }

    void Start()
    {
        Hide();
    }

    public void Show()
    {
        Panel.SetActive(true);
        m_isShow = true;
    }

    public void Hide()
    {
        Panel.SetActive(false);
        m_isShow = false;
    }
}
