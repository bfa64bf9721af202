/*
 * Animates a UI panel between its laid-out position and a hidden state that is either off-screen
 * or scaled, and reports each finished change through a bool UnityEvent. At Start the target
 * RectTransform's anchored position and size are captured, and every later move is an offset from
 * that snapshot. Show and Hide stop any running animation, then either snap straight to the end
 * state or start a per-frame coroutine that eases the offset. A static counter shared by all
 * panels tracks running animations, and the coroutines reactivate the event system only when no
 * panel is still animating.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PanelEasing : MonoBehaviour
{
    /// <summary>
    /// Falls back in Start to a scene object named eventSystem; it is deactivated while a
    /// transition runs and reactivated when the transition ends.
    /// </summary>
    [SerializeField]
    private GameObject m_eventSystem;
    public GameObject targetObject;
    /// <summary>
    /// Optional object whose Image is enabled only while the panel is shown or showing.
    /// </summary>
    public GameObject targetObject2;

    /// <summary>
    /// Snapshots taken in Start, so the panel's layout position at that moment is what showPos
    /// later restores.
    /// </summary>
    private TagetData m_target;
    private TagetData m_target2;

    /// <summary>
    /// Sets the direction or zoom style; none, or a duration of 0 or less, makes Show and Hide
    /// switch instantly.
    /// </summary>
    public EasingMoveSide mode;

    /// <summary>
    /// イン->表示状態にする専用
    /// </summary>
    public float inTime = 0.5f;
    public EasingMoveType inTypeMv = EasingMoveType.EaseOut;
    public EasingUtil.EasingType inTypeEs = EasingUtil.EasingType.Cubic;

    /// <summary>
    /// アウト->表示から非表示にする専用
    /// </summary>
    public float outTime = 0.3f;
    public EasingMoveType outTypeMv = EasingMoveType.EaseOut;
    public EasingUtil.EasingType outTypeEs = EasingUtil.EasingType.Cubic;
    /// <summary>
    /// When true, Show and Hide deactivate the event system for the length of the transition.
    /// </summary>
    public bool IsEventActiveShow = true;

    /// <summary>
    /// Follows the last Show or Hide call so that ShowHide can toggle. The hidePos in Start does
    /// not set it, so it starts false.
    /// </summary>
    bool m_switchPanel;               //初期状態    false
    public bool IsStartShow;

    /// <summary>
    /// Set when Show or Hide is called, not when the animation finishes.
    /// </summary>
    public bool IsShow;

    /// <summary>
    /// Shared by every instance. Each running ShowExec or HideExec adds one, and it is decremented
    /// either when the coroutine finishes or when Show or Hide stops it early.
    /// </summary>
    public static int PanelEasingCount;

    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
    }

    void Start()
    {
        if (m_eventSystem == null)
        {
            m_eventSystem = GameObject.Find("eventSystem");
        }
        if(targetObject != null)
        {
            m_target = new TagetData(targetObject);
        }
        if (targetObject2 != null)
        {
            m_target2 = new TagetData(targetObject2);
        }

        // A panel that does not start shown is placed in its hidden state without animation or
        // callback.
        if (IsStartShow)
        {
            Show();
        }
        else
        {
            hidePos();
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// 表示
    /// </summary>
    public void Show()
    {
        m_switchPanel = true;
        if (IsEventActiveShow)
        {
            m_eventSystem.SetActive(false);
        }

        // A running animation is stopped before a new one starts, and its share of
        // PanelEasingCount is given back here.
        if (m_panelmove != null)
        {
            StopCoroutine(m_panelmove);
            PanelEasingCount--;
        }
        m_panelmove = null;

        // Instant path: hidePos runs first so that showPos then re-enables the second image and
        // resets position and scale. The event system is reactivated here regardless of
        // IsEventActiveShow or the shared counter.
        if ((mode == EasingMoveSide.none)||(inTime <= 0))
        {
            hidePos();
            showPos();
            callback.Invoke(true);
            m_eventSystem.SetActive(true);
        }
        else
        {
            m_panelmove = ShowExec();
            StartCoroutine(m_panelmove);
        }
        IsShow = true;
    }

    /// <summary>
    /// 非表示
    /// </summary>
    public void Hide()
    {
        m_switchPanel = false;
        if (IsEventActiveShow)
        {
            m_eventSystem.SetActive(false);
        }

        if (m_panelmove != null)
        {
            StopCoroutine(m_panelmove);
            PanelEasingCount--;
        }
        m_panelmove = null;
        if ((mode == EasingMoveSide.none)||(outTime <= 0))
        {
            // Instant hide: running showPos then hidePos leaves the panel hidden with the second
            // image disabled.
            showPos();
            hidePos();
            callback.Invoke(false);
            m_eventSystem.SetActive(true);
        }
        else
        {
            m_panelmove = HideExec();
            StartCoroutine(m_panelmove);
        }
        IsShow = false;
    }

    /// <summary>
    /// 切り替え
    /// </summary>
    public void ShowHide()
    {
        m_switchPanel = !m_switchPanel;
        if (m_switchPanel)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    private void showPos()
    {
        if (m_target2 != null)
        {
            m_target2.image.enabled = true;
        }
        // Restores the exact position captured in Start, replacing whatever the last eased frame
        // left.
        m_target.transform.anchoredPosition = new Vector3(m_target.position.x, m_target.position.y, m_target.position.z);
        m_target.transform.localScale = new Vector3(1, 1, 1);
    }


    private void hidePos()
    {
        if (m_target2 != null)
        {
            m_target2.image.enabled = false;
        }
        //パネルを画面外に移動
        m_target.transform.localScale = new Vector3(1, 1, 1);
        // Example: captured position (0, 0) with size (400, 300) moves to (400, 0) in Right mode
        // and to (0, -300) in Down mode. The zoom modes move up by a fixed 720 and change the
        // scale instead.
        switch (mode)
        {
            case EasingMoveSide.Up:
                m_target.transform.anchoredPosition = new Vector3(m_target.position.x, m_target.position.y + m_target.size.y, m_target.position.z);
                break;
            case EasingMoveSide.Right:
                m_target.transform.anchoredPosition = new Vector3(m_target.position.x + m_target.size.x, m_target.position.y, m_target.position.z);
                break;
            case EasingMoveSide.Down:
                m_target.transform.anchoredPosition = new Vector3(m_target.position.x, m_target.position.y - m_target.size.y, m_target.position.z);
                break;
            case EasingMoveSide.Left:
                m_target.transform.anchoredPosition = new Vector3(m_target.position.x - m_target.size.x, m_target.position.y, m_target.position.z);
                break;
            case EasingMoveSide.ZoomIn:
                m_target.transform.anchoredPosition = new Vector3(m_target.position.x, m_target.position.y + (720), m_target.position.z);
                m_target.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                break;
            case EasingMoveSide.ZoomIn2:
                m_target.transform.anchoredPosition = new Vector3(m_target.position.x, m_target.position.y + (720), m_target.position.z);
                m_target.transform.localScale = new Vector3(1, 0, 1);
                break;
            case EasingMoveSide.none:
                m_target.transform.anchoredPosition = new Vector3(m_target.position.x, m_target.position.y + m_target.size.y, m_target.position.z);
                break;
        }
    }

    /// <summary>
    /// Captures the target's layout once, at construction, with z always set to 0. image is null
    /// when the object has no Image component.
    /// </summary>
    private class TagetData
    {
        public RectTransform transform;
        public Image image;
        public Vector3 position;
        public Vector2 size;

        public TagetData(GameObject obj)
        {
            transform = obj.GetComponent<RectTransform>();
            image = obj.GetComponent<Image>();
            position = new Vector3(transform.anchoredPosition.x, transform.anchoredPosition.y, 0);
            size = new Vector2(transform.sizeDelta.x, transform.sizeDelta.y);
        }
    }

    /// <summary>
    /// Any move type not listed returns 1, which puts the panel at the end of its motion on every
    /// frame.
    /// </summary>
    private float getMoveEasing(float t, EasingMoveType mt, EasingUtil.EasingType et)
    {
        float ret;
        switch (mt)
        {
            case EasingMoveType.EaseIn:
                ret = (float)EasingUtil.Easing.EaseIn(t,et);
                break;
            case EasingMoveType.EaseOut:
                ret = (float)EasingUtil.Easing.EaseOut(t,et);
                break;
            case EasingMoveType.EaseInOut:
                ret = (float)EasingUtil.Easing.EaseInOut(t, et);
                break;
            default:
                ret = 1f;
                break;
        }
        return ret;
    }
    /// <summary>
    /// Handle of the running ShowExec or HideExec, kept so that a new Show or Hide can stop it;
    /// null when no animation is running.
    /// </summary>
    private IEnumerator m_panelmove;

    /// <summary>
    /// パネル表示
    /// </summary>
    private IEnumerator ShowExec()
    {
        // Counted before the first yield, so a Show or Hide that stops this coroutine early can
        // balance the count.
        PanelEasingCount++;

        // Starts from the hidden state, so the in-animation always begins there, even if a hide
        // was cut short.
        hidePos();
        if (m_target2 != null)
        {
            m_target2.image.enabled = true;
        }

        float time = 0;

        // 基準になる時刻
        yield return 0;
        //対象が表示位置になるまで
        while (time <= inTime)
        {
            // Example: inTime 0.5 with 0.2 s frames gives time 0.2, 0.4 and 0.6, and param 0.4,
            // 0.8 and then 1 after clamping. The loop exits once time passes inTime.
            time += Time.deltaTime;
            float param = time / inTime;
            if (param > 1) { param = 1; }
            movePos(0, param, getMoveEasing(param, inTypeMv, inTypeEs));

            yield return 0;
        }
        //最終位置
        showPos();
        // Cleared before the callback, so a Show or Hide called from a listener does not stop this
        // finished coroutine or decrement the counter for it.
        m_panelmove = null;
        PanelEasingCount--;
        callback.Invoke(true);
        // Re-enables input only when no other panel is still animating.
        if ((IsEventActiveShow)&&(PanelEasingCount <= 0))
        {
            m_eventSystem.SetActive(true);
        }
    }

    /// <summary>
    /// パネル非表示
    /// </summary>
    private IEnumerator HideExec()
    {
        // Unlike ShowExec, no starting position is set; the first frame moves outward from the
        // captured shown position.
        PanelEasingCount++;

        float time = 0;

        // 基準になる時刻
        yield return 0;
        //対象が非表示位置になるまで
        while (time <= outTime)
        {
            time += Time.deltaTime;
            float param = time / outTime;
            if(param > 1) { param = 1; }
            movePos(1, param, getMoveEasing(param, outTypeMv, outTypeEs));

            yield return 0;
        }
        //最終位置
        hidePos();
        // hidePos is what disables the second image, so that image stays visible for the whole
        // out-animation.
        m_panelmove = null;
        PanelEasingCount--;
        callback.Invoke(false);
        if ((IsEventActiveShow) && (PanelEasingCount <= 0))
        {
            m_eventSystem.SetActive(true);
        }
    }

    /// <summary>
    /// 指定位置へ移動
    /// </summary>
    private void movePos(int md,float par,float rate)
    {
        // md 0 is the in-motion, where the offset shrinks from the panel size to 0, and md 1 is
        // the out-motion, where it grows from 0 to the size. rate is the eased progress. Example:
        // Left mode, size.x 400, md 0 and rate 0.25 give px 300, so x is the captured x minus 300.
        float px = 0;
        float py = 0;
        float sc = 0;

        switch (md)
        {
            case 0:
                px = Mathf.Lerp(m_target.size.x, 0, rate);
                py = Mathf.Lerp(m_target.size.y, 0, rate);
                break;
            case 1:
                px = Mathf.Lerp(0, m_target.size.x, rate);
                py = Mathf.Lerp(0, m_target.size.y, rate);
                break;
        }
        switch (mode)
        {
            case EasingMoveSide.Up:
                m_target.transform.anchoredPosition = new Vector3(m_target.position.x, m_target.position.y + py, m_target.position.z);
                break;
            case EasingMoveSide.Right:
                m_target.transform.anchoredPosition = new Vector3(m_target.position.x + px, m_target.position.y, m_target.position.z);
                break;
            case EasingMoveSide.Down:
                m_target.transform.anchoredPosition = new Vector3(m_target.position.x, m_target.position.y - py, m_target.position.z);
                break;
            case EasingMoveSide.Left:
                m_target.transform.anchoredPosition = new Vector3(m_target.position.x - px, m_target.position.y, m_target.position.z);
                break;

            // Zoom modes keep the captured position, so the 720 offset set by hidePos is replaced
            // on the first frame. ZoomIn scales from 0.9 to 1 when coming in and from 1 to 1.1
            // when going out.
            case EasingMoveSide.ZoomIn:
                switch (md)
                {
                    case 0:
                        sc = Mathf.Lerp(0.9f, 1f, rate);
                        break;
                    case 1:
                        sc = Mathf.Lerp(1f, 1.1f, rate);
                        break;
                }
                m_target.transform.anchoredPosition = new Vector3(m_target.position.x, m_target.position.y, m_target.position.z);
                m_target.transform.localScale = new Vector3(sc, sc, 1);
                break;
            // Scales only the y axis, from 0 to 1 when coming in and from 1 to 0 when going out.
            case EasingMoveSide.ZoomIn2:
                switch (md)
                {
                    case 0:
                        sc = Mathf.Lerp(0, 1f, rate);
                        break;
                    case 1:
                        sc = Mathf.Lerp(1f, 0, rate);
                        break;
                }
                m_target.transform.anchoredPosition = new Vector3(m_target.position.x, m_target.position.y, m_target.position.z);
                m_target.transform.localScale = new Vector3(1, sc, 1);
                break;
        }
    }

    /// <summary>
    /// 移動方向
    /// </summary>
    public enum EasingMoveSide
    {
        Up,
        Right,
        Down,
        Left,
        ZoomIn,
        ZoomIn2,

        /// <summary>
        /// Show and Hide check for none to skip animation, and movePos has no case for it.
        /// </summary>
        none = 99,
    };

    public enum EasingMoveType
    {
        EaseIn,
        EaseOut,
        EaseInOut
    };

    /// <summary>
    /// コールバック
    /// 引数はパネルの表示(true)と非表示(false)
    /// </summary>
    [System.Serializable]
    public class PanelEasingEvent : UnityEngine.Events.UnityEvent<bool> { }
    /// <summary>
    /// Invoked with true after a show and false after a hide, on both the instant and the animated
    /// paths; it is not invoked when Start hides the panel.
    /// </summary>
    public PanelEasingEvent callback;
}
