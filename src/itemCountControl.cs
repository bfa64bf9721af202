/*
 * Provides a modal three-digit count picker whose ones, tens and hundreds digits each wrap 0–9.
 * Show makes it modal, loads the data's count into the digits and adds the caller's listener.
 * OnCountSubmin writes the digits back into that data and invokes the listener, then Hide moves
 * the panel off screen, drops the data, clears all listeners and restores the modal state. A right
 * click while it is shown sends a left click to the cancel button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class itemCountControl : ComponentsControlBase
{
    [SerializeField]
    private CoreSystem.valueControl m_TextCount1;

    [SerializeField]
    private CoreSystem.valueControl m_TextCount2;

    [SerializeField]
    private CoreSystem.valueControl m_TextCount3;

    [SerializeField]
    private CanvasGroup m_back;

    /// <summary>
    /// Hide removes every listener, so a callback added in Show fires at most once per submit.
    /// </summary>
    private itemCountControl.UnityEventCallBak callBack = new itemCountControl.UnityEventCallBak();

    private itemCountControl.itemCountData callBackData;

    /// <summary>
    /// Only valid between Show and Hide, because Hide sets callBackData to null.
    /// </summary>
    public int nowCount
    {
        get
        {
            return this.callBackData.count;
        }
        set
        {
            this.callBackData.count = value;
        }
    }

    public override void ResetControlComponents()
    {
        this.m_TextCount1 = (CoreSystem.valueControl)null;
        this.m_TextCount2 = (CoreSystem.valueControl)null;
        this.m_TextCount3 = (CoreSystem.valueControl)null;
        this.m_back = (CanvasGroup)null;
        this.SetControlComponents();
    }

    public override void SetControlComponents()
    {
        this.m_TextCount1 = this.CheckComponents<CoreSystem.valueControl>(this.m_TextCount1, "PanelBack/PanelMain/Text1");
        this.m_TextCount2 = this.CheckComponents<CoreSystem.valueControl>(this.m_TextCount2, "PanelBack/PanelMain/Text10");
        this.m_TextCount3 = this.CheckComponents<CoreSystem.valueControl>(this.m_TextCount3, "PanelBack/PanelMain/Text100");
        this.m_back = this.CheckComponents<CanvasGroup>(this.m_back, "PanelBack");
    }

    private void Awake()
    {
        // Starts the panel off screen at y -720 with no data or listeners.
        this.Hide();
    }

    private void Start()
    {
    }

    private void Update()
    {
        // Proceeds only when this is the current modal and is shown, the left button is not held,
        // the right button went down this frame, and an event system exists.
        if (!CoreModal.checkModal((MonoBehaviour)this) || !this.m_isShow || Input.GetMouseButton(0) || !Input.GetMouseButtonDown(1) || (Object)EventSystem.current == (Object)null)
            return;
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.button = PointerEventData.InputButton.Left;
        ExecuteEvents.Execute<IPointerClickHandler>(GameObject.Find("PanelBack/PanelMain/ButtonCan"), (BaseEventData)eventData, ExecuteEvents.pointerClickHandler);
    }

    private void SetViewCount(int n)
    {
        // Splits the count into digits: 357 becomes 7, 5 and 3.
        this.m_TextCount1.Set((double)Mathf.Floor((float)(n % 10)));
        this.m_TextCount2.Set((double)Mathf.Floor((float)(n % 100 / 10)));
        this.m_TextCount3.Set((double)Mathf.Floor((float)(n / 100)));
    }

    private int GetViewCount()
    {
        // Rebuilds the count from the three digits, the inverse of SetViewCount.
        return (int)this.m_TextCount1.value1 + (int)this.m_TextCount2.value1 * 10 + (int)this.m_TextCount3.value1 * 100;
    }

    public void Show(itemCountControl.itemCountData co, UnityEngine.Events.UnityAction<itemCountControl.itemCountData> call)
    {
        CoreModal.setModal((MonoBehaviour)this);
        this.callBackData = co;
        this.SetViewCount(this.callBackData.count);
        this.callBack.AddListener(call);
        this.m_back.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    public void Hide()
    {
        this.m_back.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -720f);
        this.callBackData = (itemCountControl.itemCountData)null;
        this.callBack.RemoveAllListeners();
        CoreModal.restorModal((MonoBehaviour)this);
    }

    /// <summary>
    /// 0 loads min and 1 loads max; any other value only redraws the current count. Only this
    /// method reads min and max.
    /// </summary>
    public void OnReset(int n)
    {
        switch (n)
        {
            case 0:
                this.callBackData.count = this.callBackData.min;
                break;
            case 1:
                this.callBackData.count = this.callBackData.max;
                break;
        }
        this.SetViewCount(this.callBackData.count);
    }

    /// <summary>
    /// n selects the digit: 0 (default) is the ones, 1 the tens and 2 the hundreds. A 9 wraps to 0.
    /// If every digit ends at zero, the value becomes 001, so 900 plus a hundreds step gives 000
    /// and then 1.
    /// </summary>
    public void OnCountUP(int n)
    {
        CoreSystem.valueControl valueControl = this.m_TextCount1;
        switch (n)
        {
            case 1:
                valueControl = this.m_TextCount2;
                break;
            case 2:
                valueControl = this.m_TextCount3;
                break;
        }
        float num = (float)valueControl.value1 + 1f;
        if ((double)num > 9.0)
            num = 0.0f;
        valueControl.Set((double)num);
        if ((double)this.m_TextCount1.value1 != 0.0 || (double)this.m_TextCount2.value1 != 0.0 || (double)this.m_TextCount3.value1 != 0.0)
            return;
        this.m_TextCount1.value1 = 1f;
        this.m_TextCount2.value1 = 0.0f;
        this.m_TextCount3.value1 = 0.0f;
    }

    /// <summary>
    /// A 0 wraps to 9. If every digit ends at zero, the ones digit becomes 9, so 001 minus a ones
    /// step gives 000 and then 9.
    /// </summary>
    public void OnCountDown(int n)
    {
        CoreSystem.valueControl valueControl = this.m_TextCount1;
        switch (n)
        {
            case 1:
                valueControl = this.m_TextCount2;
                break;
            case 2:
                valueControl = this.m_TextCount3;
                break;
        }
        float num = (float)valueControl.value1 - 1f;
        if ((double)num < 0.0)
            num = 9f;
        valueControl.Set((double)num);
        if ((double)this.m_TextCount1.value1 != 0.0 || (double)this.m_TextCount2.value1 != 0.0 || (double)this.m_TextCount3.value1 != 0.0)
            return;
        this.m_TextCount1.value1 = 9f;
        this.m_TextCount2.value1 = 0.0f;
        this.m_TextCount3.value1 = 0.0f;
    }

    public void OnCountSubmin()
    {
        // Order matters: the count is written before the listener runs, and Hide then clears both
        // the listener and the data.
        this.callBackData.count = this.GetViewCount();
        this.callBack.Invoke(this.callBackData);
        this.Hide();
    }

    public class itemCountData
    {
        public int count;
        public int min;
        public int max;
        /// <summary>
        /// Caller's payload, handed back unchanged through the callback.
        /// </summary>
        public object objects;

        public itemCountData(int i, int n, int m, object o)
        {
            this.count = i;
            this.min = n;
            this.max = m;
            this.objects = o;
        }

        /// <summary>
        /// Defaults the range to 1..999, the span of three digits without zero.
        /// </summary>
        public itemCountData(int i, object o)
        {
            this.count = i;
            this.min = 1;
            this.max = 999;
            this.objects = o;
        }
    }

    [System.Serializable]
    private class UnityEventCallBak : UnityEngine.Events.UnityEvent<itemCountControl.itemCountData>
    {
    }
}
