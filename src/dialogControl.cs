/*
 * Modal dialog box that can be driven by mouse or keyboard. Callers queue requests with
 * QueueDialog; Update shows the next one whenever none is on screen, ShowDialog lays out the
 * buttons for the mode, and Show plays a short scale-and-fade before ShowEnd. onButtonEvent
 * forwards the answer through the callback UnityEvent and hides the dialog; Info dialogs answer
 * true themselves and close after their time. CoreModal is set in Show and restored in HideEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CoreSystem;
using Talmevia.uGUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// 物理キーボードも使えるようにしたダイアログ 
/// </summary>
public class dialogControl : ComponentsControlBase, IPointerClickHandler {
    /// <summary>
    /// Pending requests, shown one at a time in arrival order.
    /// </summary>
    Queue<DialogQueueData>DialogQueue = new  Queue<DialogQueueData>();

    [SerializeField]
    private GameObject m_dialog_dialogPanel = null;
    [SerializeField]
    private GameObject m_dialog_dialogPanelBk = null;
    [SerializeField]
    private Text m_dialog_dialogText = null;
    [SerializeField]
    private Text m_dialog_dialogText2 = null;
    [SerializeField]
    private Button m_dialog_yesButton = null;
    [SerializeField]
    private Button m_dialog_noButton = null;
    [SerializeField]
    private Button m_dialog_okButton = null;

    /// <summary>
    /// Yes uses the YesNo layout but passes only a true answer on; Quit ignores the request's text
    /// and callback.
    /// </summary>
    public enum Mode
    {
        YesNo=0,Check,Quit,Info,Yes
    }


    /// <summary>
    /// キューに入れるデータ
    /// </summary>
    public class DialogQueueData
    {
        public string text = "";
        public UnityAction<bool> callback = null; //YesやNoを押したときに呼ばれるコールバック
        public Mode mode = Mode.Check;
        /// <summary>
        /// Seconds an Info dialog stays up after answering; 0 or less hides it right away.
        /// </summary>
        public float time;

        public DialogQueueData(string t, UnityAction<bool> c, Mode m, float o)
        {
            text = t;
            callback = c;
            mode = m;
            time = o;

        }



    }
    /// <summary>
    /// Receives the current request's callback; its listeners are cleared on every show and hide.
    /// </summary>
    public UnityEventDialog callback;
    /// <summary>
    /// Request now on screen; null after Hide, so onButtonEvent and ShowEnd need a dialog showing.
    /// </summary>
    public DialogQueueData execQueue;


    /// <summary>
    /// 実行中かどうかの物理的なフラグ
    /// </summary>
    public bool isDialog = false;


    /// <summary>
    /// Clears every reference first so SetControlComponents resolves each one again by its child
    /// path.
    /// </summary>
    public override void ResetControlComponents()
	{
		m_dialog_dialogText = null;
		m_dialog_dialogText2 = null;
		m_dialog_yesButton = null;
		m_dialog_noButton = null;
		m_dialog_okButton = null;
        m_dialog_dialogPanel = null;
        m_dialog_dialogPanelBk = null;

        SetControlComponents();
	}
	public override void SetControlComponents()
	{
		m_dialog_dialogText = this.CheckComponents(m_dialog_dialogText, "dialogPanelBk/dialog_dialogPanel/dialog_dialogText");
		m_dialog_dialogText2 = this.CheckComponents(m_dialog_dialogText2, "dialogPanelBk/dialog_dialogPanel/dialog_dialogText2");
		m_dialog_yesButton = this.CheckComponents(m_dialog_yesButton, "dialogPanelBk/dialog_dialogPanel/dialog_yesButton");
		m_dialog_noButton = this.CheckComponents(m_dialog_noButton, "dialogPanelBk/dialog_dialogPanel/dialog_noButton");
		m_dialog_okButton = this.CheckComponents(m_dialog_okButton, "dialogPanelBk/dialog_dialogPanel/dialog_okButton");
        m_dialog_dialogPanel = CheckGameObjects(m_dialog_dialogPanel, "dialogPanelBk/dialog_dialogPanel");
        m_dialog_dialogPanelBk = CheckGameObjects(m_dialog_dialogPanelBk, "dialogPanelBk");
    }

    private void Awake()
    {
        m_isShow = false;  //やらないつもりやけど一応な
        isDialog = false;
        // Awake uses m_dialog_dialogPanelBk directly, so it must be assigned before Awake; hiding
        // it here keeps the dialog invisible until the first show.
        m_dialog_dialogPanelBk.SetActive(false);

    }
    // Use this for initialization
    void Start () {
    }

    void OnDestroy() {
    }
	
    /// <summary>
    /// ダイアログが出ているか、キューにたまっているかどうかをチェックする
    /// </summary>
    /// <returns></returns>
    public bool CheckDialog()
    {
        return (DialogQueue.Count > 0 || m_isShow);
    }

    /// <summary>
    /// ダイアログをキューに入れる
    /// </summary>
    /// <param name="t"></param>
    /// <param name="c"></param>
    public void QueueDialog(string t, UnityAction<bool> c=null, Mode m=Mode.Check)
    {
        // isDialog turns true on enqueue and is cleared in HideEnd only once the queue is empty.
        isDialog = true;
        DialogQueue.Enqueue(new DialogQueueData(t, c, m, 0));

    }

    //Showで時間制限をつける。
    public void QueueDialog(string t, UnityAction<bool> c, float o)
    {
        // Timed form: always Info mode with no buttons, closed after o seconds.
        isDialog = true;
        DialogQueue.Enqueue(new DialogQueueData(t, c, Mode.Info, o));
    }



    /// <summary>
    /// ダイアログを出す（見た目だけ、普通はQDXXXを使うと良い）
    /// </summary>
    /// <param name="txt"></param>
    /// <param name="cb"></param>
    public void ShowDialog(String txt, UnityAction<bool> cb, Mode m)
    {
        // Bypasses the queue and shows at once.
        ShowDialog(new DialogQueueData(txt, cb, m, 0));

    }
    
    public void ShowDialog(DialogQueueData eq)
    {
        m_dialog_dialogPanelBk.SetActive(true);
        execQueue = eq;
        m_isShow = true;

        // Drops any override sprite left on the buttons from earlier use.
        m_dialog_yesButton.image.overrideSprite = null;
        m_dialog_noButton.image.overrideSprite = null;
        m_dialog_okButton.image.overrideSprite = null;

        switch (execQueue.mode)
        {
            case Mode.YesNo:
            case Mode.Yes:
                m_dialog_yesButton.gameObject.SetActive(true);
                m_dialog_noButton.gameObject.SetActive(true);
                m_dialog_okButton.gameObject.SetActive(false);
                showTextSetter(execQueue.text);
                break;

            case Mode.Check:
                m_dialog_yesButton.gameObject.SetActive(false);
                m_dialog_noButton.gameObject.SetActive(false);
                m_dialog_okButton.gameObject.SetActive(true);
                showTextSetter(execQueue.text);

                break;
            case Mode.Info:
                m_dialog_yesButton.gameObject.SetActive(false);
                m_dialog_noButton.gameObject.SetActive(false);
                m_dialog_okButton.gameObject.SetActive(false);
                showTextSetter(execQueue.text);
                break;
            case Mode.Quit:
                m_dialog_yesButton.gameObject.SetActive(true);
                m_dialog_noButton.gameObject.SetActive(true);
                m_dialog_okButton.gameObject.SetActive(false);
                // Quit replaces any caller callback with onEndExec, so a yes saves and quits.
                execQueue.callback = onEndExec;
                m_dialog_dialogText.text = "Are you sure you want to quit?";
                m_dialog_dialogText2.text = "Unsaved data will be lost.";
                break;
        }
        // Only the current request's callback stays subscribed; a null callback leaves the event
        // with no listeners.
        this.callback.RemoveAllListeners();
        if (execQueue.callback != null)
        {
            this.callback.AddListener(execQueue.callback);
        }
        Show();

    }

    //###################
    //アニメーションをつけて登場させるときはoverride
    //###################
    public void Show()
    {
        //表示するならShow以降の動作に対するモーダルを開く。
        CoreModal.setModal(this);

        this.ShowInit(); //必要ならshowの前に行う初期化

        //表示時にちょっとアニメーションを伴いたい時はここに書く。
        GetComponent<Canvas>().pixelPerfect = false;
        // The panel starts squashed to 0.8 × 0.5 and transparent; the sequence grows it to full
        // size while fading in over 0.1 seconds, then calls ShowEnd.
        m_dialog_dialogPanel.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.5f, 1f);
        m_dialog_dialogPanelBk.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        GetComponent<CanvasGroup>().alpha = 0;

        Sequence s = DOTween.Sequence();
        s.Append(m_dialog_dialogPanel.GetComponent<RectTransform>().DOScale(new Vector3(1, 1, 1), 0.1f).SetEase(Ease.OutCubic));
        s.Join(GetComponent<CanvasGroup>().DOFade(1f, 0.1f).SetEase(Ease.Linear));
        s.AppendCallback(this.ShowEnd);
        


    }

    protected void ShowEnd()
    {
        //見やすくするため
        GetComponent<Canvas>().pixelPerfect = true;

        this.ShowEndInit();

        //Infoかどうか
        if (execQueue.mode == Mode.Info)
        {
            //時間経過を後にやる。
            StartCoroutine(infoCallback());
        }
    }




    IEnumerator infoCallback()
    {
        // Answers true one frame later, then keeps the text up for time seconds before hiding.
        yield return null;
        callback.Invoke(true);
        //指定時間分内容が見られるようにindoならすぐ閉じる。
        if (execQueue.time > 0)
        {
            yield return new WaitForSeconds(execQueue.time);
        }
        Hide();
        
        yield return null;
    }

    //###################
    //アニメーションをつけて登場させるときはoverride
    //###################
    public  void Hide()
    {

        //必要ならhideの前に行う初期化
        HideInit();

        // Listeners and the current request are cleared before the panel moves off screen to y 720
        // and is deactivated.
        this.callback.RemoveAllListeners();
        execQueue = null;

        //画面外に移動させるときはここに記述する
        m_dialog_dialogPanelBk.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 720);

        HideEnd();
    }

    protected void HideEnd()
    {
        m_dialog_dialogPanelBk.SetActive(false);
        // isDialog stays true while requests remain queued.
        if (DialogQueue.Count == 0)
        {
            isDialog = false;
        }
        //継続的な処理（動作停止など）は必要無ければここに書く
        HideEndInit();

        //表示を終了するなら終了する前に表示設定に開いたモーダルを戻しておく
        CoreModal.restorModal(this);
    }




    /// <summary>
    /// テストメソッド
    /// </summary>
    public void testshow()
    {
        // Shows the quit confirmation directly; Quit mode supplies its own text and callback.
        ShowDialog(string.Empty, null, Mode.Quit);
    }
    /// <summary>
    /// テストメソッド
    /// </summary>
    public void quitDialog()
    {
        ShowDialog("", null, Mode.Quit);
    }

    void showTextSetter(string txt)
    {
        // Text before the first ';' fills the main line and each later part becomes its own line
        // in the second text: "Save?;Slot 1;Slot 2" gives "Save?" and "Slot 1\nSlot 2\n". Without
        // ';' the second text is empty.
        string[] param = txt.Split(';');
        m_dialog_dialogText.text = param[0];
        string tempText = string.Empty;
        for (int i = 1; i < param.Length; i++)
        {
            tempText += param[i] + "\n";
        }
        m_dialog_dialogText2.text = tempText;
    }

    /// <summary>
    /// クイック実行
    /// </summary>
    /// <param name="b"></param>
    public void onEndExec(bool b)
    {
        // Only a yes saves the system data and quits; a no does nothing.
        if (b == true)
        {
            gameDatas.Instance.saveSystemDatas();
            Application.Quit();
        }
    }

    public void onButtonEvent(bool b)
    {
        // In Yes mode a no answer is swallowed and the dialog simply closes; other modes pass the
        // answer through.
        if (execQueue.mode == Mode.Yes)
        {
            if (b == true)
            {
                callback.Invoke(true);
            }
        }
        else
        {
            callback.Invoke(b);
        }
        Hide();
    }



    // Update is called once per frame
    void Update () {
        // Keyboard shortcuts act only while this dialog holds the modal and is showing.
        if (CoreModal.checkModal(this) && m_isShow)
        {
        
            if (Input.GetKeyUp(KeyCode.Escape) || 
                Input.GetKeyUp(KeyCode.Backspace))
            {
                // Escape and Backspace press the No button.
                ExecuteEvents.Execute<IPointerClickHandler>(m_dialog_noButton.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            }
            else if (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter) || Input.GetKeyUp(KeyCode.Space))
            {
                // Enter or Space sends a click to both OK and Yes; at most one of them is active
                // in any mode.
                ExecuteEvents.Execute<IPointerClickHandler>(m_dialog_okButton.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
                ExecuteEvents.Execute<IPointerClickHandler>(m_dialog_yesButton.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            }
            else
            {
                // A right click with the left button up sends a left click to No and OK, acting as
                // cancel or close.
                if (!Input.GetMouseButton(0) && Input.GetMouseButtonDown(1))
                {
                    if (EventSystem.current != null)
                    {
                        PointerEventData ped = new PointerEventData(EventSystem.current);
                        ped.button = PointerEventData.InputButton.Left;
                        ExecuteEvents.Execute<IPointerClickHandler>(m_dialog_noButton.gameObject, ped, ExecuteEvents.pointerClickHandler);
                        ExecuteEvents.Execute<IPointerClickHandler>(m_dialog_okButton.gameObject, ped, ExecuteEvents.pointerClickHandler);
                    }
                }
            }
        }


        //もし自分がアクティブではないのにキューに残ってたら出す。
        if (DialogQueue.Count > 0 && !m_isShow)
        {
            // Dequeues only when nothing is showing, so requests appear one after another.
            m_isShow = true;
            DialogQueueData dq = DialogQueue.Dequeue();
            ShowDialog(dq);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        //左ボタンならOK
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            // A left click anywhere on the dialog presses OK.
            ExecuteEvents.Execute<IPointerClickHandler>(m_dialog_okButton.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }
    }
    
}
