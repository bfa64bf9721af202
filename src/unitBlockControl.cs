using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

/// <summary>
/// One member card of the party views ("unitBlockPrefab"): face, name, level and HP/MP bars of the
/// character shown. The card object itself stays active when empty, so it can still take drops;
/// show and hide switch its "Panel" child.
/// </summary>
public class unitBlockControl : ComponentsControlBase
{
    /// <summary>
    /// While true only the selected cards are drawn bright and the others greyed.
    /// </summary>
    public static bool selectUnitsMode = false;

    public bool enableEvent = false;            // 選択表示を受け付ける
    public bool selectUnits = true;             // 選択中
    public int chardataId = -1;                 // 表示中のキャラID(-1:空)
    public int viewMode = 1;                    // 1:前列 2:入替中の前列 3:控え

    public GameObject Panel;                    // 中身
    public GameObject StatusPanel;              // 名前・レベル・HP/MP(控えでは隠す)
    public GameObject LimitBreakMark;           // リミットブレイク中
    public Text TextName;
    public Text TextLevel;
    public valueBarControl hpImage;
    public valueBarControl mpImage;
    public Image ImageFace;

    private CharaDataSet m_chara = null;
    private int m_face = -1;

    public Vector2 anchoredPosition
    {
        get { return GetComponent<RectTransform>().anchoredPosition; }
        set { GetComponent<RectTransform>().anchoredPosition = value; }
    }

    public override void ResetControlComponents()
    {
        Panel = null;
        StatusPanel = null;
        LimitBreakMark = null;
        TextName = null;
        TextLevel = null;
        hpImage = null;
        mpImage = null;
        ImageFace = null;
        SetControlComponents();
    }

    public override void SetControlComponents()
    {
        Panel = CheckGameObjects(Panel, "Panel");
        StatusPanel = CheckGameObjects(StatusPanel, "Panel/Status");
        LimitBreakMark = CheckGameObjects(LimitBreakMark, "Panel/LimitBreak");
        TextName = CheckComponents<Text>(TextName, "Panel/Status/TextName");
        TextLevel = CheckComponents<Text>(TextLevel, "Panel/Status/TextLevel");
        hpImage = CheckComponents<valueBarControl>(hpImage, "Panel/Status/hpImage");
        mpImage = CheckComponents<valueBarControl>(mpImage, "Panel/Status/mpImage");
        ImageFace = CheckComponents<Image>(ImageFace, "Panel/ImageFace");
    }

    /// <summary>
    /// Back to an empty, selected card in front-row mode with the normal face.
    /// </summary>
    public void allReset()
    {
        selectUnits = true;
        viewMode = 1;
        m_face = -1;
        hide();
        SetViewMode();
    }

    /// <summary>
    /// Greys the face when selection is shown and this card is not the selected one.
    /// </summary>
    public void SetViewMode()
    {
        bool bright = !enableEvent || !selectUnitsMode || selectUnits;
        ImageFace.color = bright ? Color.white : Color.gray;
    }

    /// <summary>
    /// Reserve cards (3) show the face only; front cards (1, 2) also name, level and bars.
    /// </summary>
    public void SetViewMode(int md)
    {
        viewMode = md;
        StatusPanel.SetActive(viewMode != 3);
        SetViewMode();
    }

    /// <summary>
    /// Shows face image n of the character (memberface/), -1 for the normal one (image[0]).
    /// </summary>
    public void SetFaceSwap(int n)
    {
        m_face = n;
        DrawFace();
    }

    public void show(CharaDataSet ch, LimitBreak lb)
    {
        m_chara = ch;
        chardataId = ch.id;
        Panel.SetActive(true);
        StatusPanel.SetActive(viewMode != 3);
        TextName.text = ch.name;
        TextLevel.text = ch.level.ToString();
        hpImage.Set(ch.status.hp.now, ch.status.hp.max);
        mpImage.Set(ch.status.mp.now, ch.status.mp.max);
        LimitBreakMark.SetActive(lb.CheckLimitBreak());
        DrawFace();
        SetViewMode();
    }

    public void hide()
    {
        m_chara = null;
        chardataId = -1;
        Panel.SetActive(false);
    }

    void DrawFace()
    {
        if (m_chara == null)
        {
            ImageFace.sprite = null;
            return;
        }
        int n = (m_face >= 0 && m_face < m_chara.image.Count) ? m_face : 0;
        ImageFace.sprite = m_chara.image.Count > 0 ? binaryLoad.Load<Sprite>("memberface/" + m_chara.image[n] + ".png") : null;
    }
}
