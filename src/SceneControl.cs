/*
 * Runs scene transitions. On Start, ShowMotion locks button input, reveals the scene's parts and
 * slides the panel from y 575 to 0. It also starts an endless back-and-forth camera turn, fades
 * the front image out, and unlocks after 0.8 scaled seconds. Hide runs the reverse: it fades the
 * front image in and stops the camera. It then records the previous and new scene names in static
 * fields and either goes through RootManager or loads the scene by name. HideMotion does not
 * unlock input; the only unlock here is at the end of ShowMotion.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using CoreSystem;
using Resource;
/// <summary>
/// シーン切り替え
/// </summary>
public class SceneControl : ComponentsControlBase
{
    /// <summary>移動先シーン名.</summary>
    public string jumpscene = string.Empty;

    /// <summary>正面に着たフェード用画像.</summary>
    public Image frontImage;
    /// <summary>カメラオブジェクト.</summary>
    public GameObject mainCamera;
    /// <summary>今のシーンのオブジェクト.</summary>
    [SerializeField]
    private SceneControlBase m_sceneControl;

    [SerializeField]
    private float rotateAng = 20;

    [SerializeField]
    private GameObject panelControl;
    [SerializeField]
    private GameObject m_memberView;
    [SerializeField]
    private GameObject m_ItemPanel;
    [SerializeField]
    private GameObject m_ItemPanel2;
    [SerializeField]
    private GameObject m_memberViewTop;
    /// <summary>
    /// Passed to onViewMode when showing; HideMotion always passes 5 instead.
    /// </summary>
    [SerializeField]
    private int viewshift = 0;

    /// <summary>
    /// Both are static, so they keep their values across scene loads; HideMotion shifts
    /// currentScene into LastScene before storing the new name.
    /// </summary>
    public static string currentScene;
    public static string LastScene;

    /// <summary>
    /// コンポーネント登録リセット
    /// </summary>
    public override void ResetControlComponents()
    {
        m_sceneControl = null;
        frontImage = null;
        mainCamera = null;

        SetControlComponents();
    }

    /// <summary>
    /// コンポーネント登録
    /// </summary>
    public override void SetControlComponents()
    {
        m_sceneControl = CheckComponents<SceneControlBase>(m_sceneControl);
        frontImage = CheckComponents(frontImage, "frontImage");
        // 本来は不要のハズですけどね。まあ安全のために
        // It's not necessary in the original, though. After all, it's for safety
        mainCamera = GameObject.Find("Main Camera");
    }
    void Start()
    {
        Show();
    }

    public void Show()
    {
        StartCoroutine(ShowMotion());
    }

    IEnumerator ShowMotion()
    {
        //ぷー押し不可。シーンが切り替わっているときに次のシーンをロードするのもどうか
        // Cannot push . While the scene changes Do not load the next scene .
        coreButtonExpander.LockEventSystem();

        if (m_sceneControl != null)
        {
            m_sceneControl.Show();
        }
        if(m_memberView!=null)
        {
            m_memberView.GetComponent<membersViewSelecter>().onViewMode(viewshift);
        }
        if (m_ItemPanel != null)
        {
            m_ItemPanel.GetComponent<IShowHideHandler>().Show();
        }
        if (panelControl != null && m_sceneControl != null)
        {
            RectTransform rectPanelControl = panelControl.GetComponent<RectTransform>();
            Vector2 rp = rectPanelControl.anchoredPosition;
            // The panel is moved to y 575 and then tweened to y 0; HideMotion sends it back to
            // 575.
            rp.y = 575f;
            rectPanelControl.anchoredPosition = rp;

            rectPanelControl.DOAnchorPos(new Vector2(rp.x, 0), UIMod.Settings.Instance.Duration(0.8f))
                .SetEase(Ease.OutCubic);
        }

        // Adds 45 degrees around Y over 240 seconds and then reverses, repeating with no end until
        // HideMotion kills the tween.
        mainCamera.transform.DOLocalRotate(new Vector3(0, 45, 0), 240, RotateMode.LocalAxisAdd)
            .SetEase(Ease.Linear)
            .SetLoops(-1, LoopType.Yoyo);

        // フェードインはいかに処理した方がオーケー
        // How fade-in handle S OK
        frontImage.gameObject.SetActive(true);
        frontImage.DOFade(0.0f, UIMod.Settings.Instance.Duration(0.5f))
            .SetEase(Ease.Linear);

        // The wait is longer than the 0.5 fade, so the image is fully clear before it is disabled.
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.8f));
        frontImage.gameObject.SetActive(false);
        if (m_sceneControl != null)
        {
            m_sceneControl.ShowEnd();
        }
        coreButtonExpander.UnlockEventSystem();
    }

    public void Hide(string nm,bool b)
    {
        StartCoroutine( HideMotion(nm,b) );
    }

    public bool jumptype = false;
    IEnumerator HideMotion(string nm, bool b)
    {
        //ぷー押し不可。シーンが切り替わっているときに次のシーンをロードするのもどうか
        // Cannot push . While the scene changes Do not load the next scene .
        coreButtonExpander.LockEventSystem();

        jumpscene = nm;
        jumptype = b;

        // Stops any running fade on the front image so the fade-in below is not fought by an
        // earlier tween.
        frontImage.DOKill(false);

        if (m_sceneControl != null)
        {
            m_sceneControl.Hide();
        }
        if (m_memberView != null)
        {
            m_memberView.GetComponent<membersViewSelecter>().onViewMode(5);
        }
        if (m_ItemPanel != null)
        {
            m_ItemPanel.GetComponent<IShowHideHandler>().Hide();
        }
        if (m_ItemPanel2 != null)
        {
            m_ItemPanel2.GetComponent<IShowHideHandler>().Hide();
        }
        if (m_memberViewTop != null)
        {
            m_memberViewTop.GetComponent<memberStatusControl>().HideAll();
        }
        if (panelControl != null && m_sceneControl != null)
        {
            RectTransform rectPanelControl = panelControl.GetComponent<RectTransform>();
            rectPanelControl.DOAnchorPos(new Vector2(rectPanelControl.anchoredPosition.x, 575f), UIMod.Settings.Instance.Duration(0.5f))
                .SetEase(Ease.InCubic);
        }

        frontImage.gameObject.SetActive(true);
        frontImage.DOFade(1.0f, UIMod.Settings.Instance.Duration(0.5f))
            .SetEase(Ease.Linear);

        // The wait outlasts the 0.5 fade-in, so the screen is fully covered before the camera
        // stops and the scene changes.
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.6f));

        mainCamera.transform.DOKill(false);

        if (m_sceneControl != null)
        {
            m_sceneControl.HideEnd();
        }

        LastScene = currentScene;
        currentScene = jumpscene;

        // true routes through RootManager's next node; false loads the scene named in currentScene
        // directly.
        if( jumptype )
        {
            RootManagers.RootManager.nextRootNode(jumpscene);
            RootManagers.RootManager.goRootNode();
        }
        else
        {
            Application.LoadLevel(currentScene);
        }
    }

    public void OnLoadLevelCallbak(bool nm)
    {
        // Reloads currentScene only when given false.
        if (!nm)
        {
            Application.LoadLevel( currentScene );
        }
    }

    void Update()
    {
    }
}
