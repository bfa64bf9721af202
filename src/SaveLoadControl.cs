/*
 * Runs the save/load screen as a modal panel: it builds eleven slot buttons once in Awake, and
 * Show/ShowDn animate the panel in. ShowEnd then calls OnPageMove, whose Draws fills the buttons
 * from gameDatas.Instance.savedataList for the current page. Button clicks and the delete button
 * go through queued yes/no dialogs whose callbacks read the chosen slot from m_targetNumber
 * through m_saveNumber, so the current page must not change between click and callback. A
 * screenshot taken by snapScreen is downscaled into the shared texture shot, which is stored with
 * each manual save and quick save. Quick save and quick load always use slot 0, which button 0
 * displays.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using Resource;
using UnityEngine.EventSystems;
using CoreSystem;
using CoreSystem.ModalSet;

/// <summary>
/// セーブ・ロードシナリオ
/// </summary>
public class SaveLoadControl : ComponentsControlBase
{
    /// <summary>
    /// セーブ・ロードかの判別用
    /// </summary>
    public enum ModeType
    {
        Save,
        Load,
    }
    /// <summary>
    /// Set by ShowExec before drawing; Draws and OnSaveLoad use it to choose slot visibility,
    /// interactability and which dialog to open.
    /// </summary>
    ModeType m_mode;

    /// <summary>
    /// Reference to the save list captured by Draws; OnSaveLoad reads it to decide between the
    /// new-save and overwrite prompts.
    /// </summary>
    List<gameDatas.SaveLoadAttach> prev;

    /// <summary>ボタンプレハブ.</summary>
    public GameObject ButtonPrefab;
    /// <summary>セーブ背景.</summary> // Save Screen Background
    [SerializeField]
    private Sprite m_saveBackImage;
    /// <summary>ロード背景.</summary>s // Load Screen Background
    [SerializeField]
    private Sprite m_loadBackImage;

    /// <summary>セーブ・ロード背景.</summary> // Save/Loadscreen Background
    [SerializeField]
    private Image m_backPanel;
    /// <summary>セーブ・ロードオブジェクト親.</summary> // Save/Load Object Parent
    [SerializeField]
    private GameObject m_ButtonPanel;
    /// <summary>セーブ・ロード操作親.</summary> // Save/Load manipulation parent
    [SerializeField]
    private RectTransform m_backButtonPanel;
    /// <summary>セーブ・ロード枠全体.</summary> // Save/Load frame the whole
    [SerializeField]
    private RectTransform m_saveloadBackPanel;
    /// <summary>プレイ時間.</summary> // PlayTime
    [SerializeField]
    private Text m_playTimeText;

    [SerializeField]
    private ToggleGroup m_pageButton;

    /// <summary>
    /// 160x90 thumbnail created on the first capture and then reused, so each snapScreen call
    /// overwrites the previous image.
    /// </summary>
    Texture2D shot;

    /// <summary>
    /// セーブ・ロードコンポーネントリセット
    /// </summary> // Save and load component reset
    public override void ResetControlComponents()
    {
        // Every reference is cleared first so that SetControlComponents looks each one up again
        // instead of keeping the old value.
        m_saveBackImage = null;
        m_loadBackImage = null;
        m_backPanel = null;
        m_backButtonPanel = null;
        m_ButtonPanel = null;
        ButtonPrefab = null;
        m_saveloadBackPanel = null;
        m_playTimeText = null;
        m_pageButton = null;

        SetControlComponents();
    }

    /// <summary>
    /// セーブ・ロードコンポーネント設定
    /// </summary> // Save Load Component setting
    public override void SetControlComponents()
    {
        // 背景 // Background
        m_saveBackImage = CheckAttachSprite(m_saveBackImage, "uiSaveLoad_bg01a");
        m_loadBackImage = CheckAttachSprite(m_loadBackImage, "uiSaveLoad_bg02a");
        m_backPanel = CheckComponents(m_backPanel, "saveload_backPanel");

        // 操作系 // Save and Load Buttons
        m_backButtonPanel = CheckComponents(m_backButtonPanel, "saveload_backPanel/saveload_defPanel");
        m_ButtonPanel = CheckGameObjects(m_ButtonPanel, "saveload_backPanel/ButtonPanel");
        m_saveloadBackPanel = CheckComponents(m_saveloadBackPanel, "saveload_backPanel");
        ButtonPrefab = CheckAttachPrefab(ButtonPrefab, "saveload_ButtonPrefab");

        // 付加情報 // Time Played
        m_playTimeText = CheckComponents(m_playTimeText, "saveload_backPanel/ButtonPanel/PlayTimes");

        m_pageButton = CheckComponents(m_pageButton, "saveload_backPanel/ButtonPanel/Tab");
    }
    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        //10ボタンすべて作る
        // Make all 10 buttons
        float[] basepos = new float[] {
            95f, 281,
            95f, 160,
            95f, 50,
            95f, -60,
            95f, -170,
            95f, -280,
            645, 160,
            645, 50,
            645, -60,
            645, -170,
            645, -280,
        };

        // basepos holds eleven x,y pairs, and j steps by 2, so button i sits at (basepos[2i],
        // basepos[2i+1]). Button 0 is at (95,281), buttons 1-5 form the left column at x 95 and
        // buttons 6-10 the right column at x 645.
        int j=0;
        for (int i = 0; i < 11; i++)
        {
            pageButtons [i]= GameObject.Instantiate(ButtonPrefab) as GameObject;
			//ボタンを拡張しているのでparent変更に対応します
			// We are extending the button, and so we can change the parent.
			pageButtons [i].transform.SetParent (m_backButtonPanel);
            pageButtons[i].name = "save" + i;

            pageButtons[i].transform.localScale = Vector3.one;
            pageButtons[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(basepos[j], basepos[j+1]);

            // 拡張クリック取得
            // Extended Click Acquisition
            coreButtonExpander buton = pageButtons[i].GetComponent<coreButtonExpander>();
            buton.AddClick(OnSaveLoad);
            // The button index is stored as DragData; OnSaveLoad and OnDeletSaveLoad cast it back
            // to int to know which button was clicked.
            buton.DragData = i;
            buton.RightClickCaster = gameObject;

            // The delete button carries the same index as its slot button, so both paths resolve
            // to the same slot through m_saveNumber.
            coreButtonExpander del = pageButtons[i].GetComponent<saveloadButtonControl>().DeleteButton;
            del.AddClick(OnDeletSaveLoad);
            del.RightClickCaster = gameObject;
            del.DragData = i;

            j += 2;
        }
        isShow = false;

        // ページ切り替え用ボタンの最大値数をセットする
        Toggle[] toggleGroup = m_pageButton.GetComponentsInChildren<Toggle>();
        // All toggles are cleared and then the first is turned on, so page tab 0 starts selected
        // and the panel stays hidden until Show.
        foreach (Toggle toggle in toggleGroup)
        {
            toggle.isOn = false;
        }
        toggleGroup[0].isOn = true;
        m_saveloadBackPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 起動
    /// </summary>
    void Start()
    {
    }

    void Update()
    {
        if (m_saveloadBackPanel.gameObject.activeSelf)
        {
            // プレイ時間の表示
            // Play time display
            long tickr = System.DateTime.Now.Ticks - gameDatas.Instance.startPlayTimes.Ticks + gameDatas.Instance.gamePlayTimes;
            System.TimeSpan tikt = new System.TimeSpan(tickr);
            m_playTimeText.text = string.Format("Play time: {0}:{1:00}:{2:00}", (tikt.Days * 24 + tikt.Hours), tikt.Minutes, tikt.Seconds);

            if (CoreModal.checkModal(this) && m_isShow)
            {
                /// 右クリックのクイックセーブシステム メニュー呼び出し　ファイルがなければボタン全体が呼び出せないので作り直しています
                /// Right-click quick save system menu call If you do not have the file you can not call the whole button . Re-create
                if (!Input.GetMouseButton(0) && Input.GetMouseButtonDown(1) && EventSystem.current != null)
                {
                    PointerEventData data = new PointerEventData(EventSystem.current);
                    data.button = PointerEventData.InputButton.Left;

                    ExecuteEvents.Execute( transform.Find("saveload_backPanel/ButtonPanel/saveload_ButtonR").gameObject, data, ExecuteEvents.pointerClickHandler);
                }
            }

            // 前ページへ
            if (CoreModal.checkModal(this) && m_isShow && UIMod.HotKeys.PrevSavePage())
            {
                int t = gameDatas.Instance.systemData.currentUserPage - 1;
                if (t < 0){ t = 10; }
                OnPageMove(t);
            }
            // 次ページへ
            if (CoreModal.checkModal(this) && m_isShow && UIMod.HotKeys.NextSavePage())
            {
                int t = gameDatas.Instance.systemData.currentUserPage + 1;
                if (t > 10) { t = 0; }
                OnPageMove(t);
            }
        }
    }

    void OnDisable()
    {
    }


    /// <summary>
    /// スロットの描画❅
    /// </summary> // Slot Drawing
    public void Draws()
    {
        prev = gameDatas.Instance.savedataList;       
        // An empty list leaves the buttons as they were drawn last time.
        if (prev.Count == 0)
        {
            return;
        }

        // オートセーブ // Auto Save
        if (prev[0] != null)
        {
            pageButtons[0].GetComponent<saveloadButtonControl>().DataDraw(0, prev[0], false);
        }
        else
        {
            pageButtons[0].GetComponent<saveloadButtonControl>().DataDrawInit(0);
        }
        // オートセーブ不可
        if (prev[0] != null && m_mode == ModeType.Load)
        {
            // Button 0 shows slot 0. It can only be clicked in Load mode and only when that slot
            // holds data, so it can never be picked as a save target.
            pageButtons[0].GetComponent<Button>().interactable = true;
        }
        else
        {
            pageButtons[0].GetComponent<Button>().interactable = false;
        }


        for (int i = 1; i < 11; i++)
        {
            // Maps button i to a list index for the page: on page 2, button 3 reads prev[23]. The
            // last argument to DataDraw flags the slot equal to newUserNo.
            int j = ((gameDatas.Instance.systemData.currentUserPage * 10) + i);
            if (prev[j] != null)
            {
                pageButtons[i].SetActive(true);
                pageButtons[i].GetComponent<saveloadButtonControl>().DataDraw(j, prev[j], ( gameDatas.Instance.systemData.newUserNo == j ));
            }
            else
            {
                switch (m_mode)
                {
                    case ModeType.Save:
                        {
                            pageButtons[i].SetActive(true);
                            pageButtons[i].GetComponent<saveloadButtonControl>().DataDrawInit(j);
                        }
                        break;

                    case ModeType.Load:
                        {
                            // Empty slots are hidden in Load mode, so OnSaveLoad's load branch is
                            // only reachable for filled slots.
                            pageButtons[i].SetActive(false);
                        }
                        break;
                }
            }

            // セーブ可能か？
            switch (m_mode)
            {
                case ModeType.Save:
                    // オートセーブ中なら禁止
                    if (gameDatas.Instance.systemData.currentUserPage == 10)
                    {
                        pageButtons[i].GetComponent<Button>().interactable = false;
                    }
                    else
                    {
                        pageButtons[i].GetComponent<Button>().interactable = true;
                    }
                    break;

                case ModeType.Load:
                    pageButtons[i].GetComponent<Button>().interactable = true;
                    break;
            }
        }
    }

    public void OnSaveShow()
    {
        Show(ModeType.Save);
    }

    public void OnSaveShow(coreButtonEventData ev)
    {
        Show(ModeType.Save);
    }
    /// <summary>
    /// The Dn variant goes through ShowDn, which skips the screenshot, so the last captured
    /// thumbnail stays in shot.
    /// </summary>
    public void OnSaveShowDn(coreButtonEventData ev)
    {
        ShowDn(ModeType.Save);
    }

    public void OnLoadShow(coreButtonEventData ev)
    {
        Show(ModeType.Load);
    }

    public void SnapScreenCall()
    {
        // The object is activated first because StartCoroutine needs an active GameObject.
        gameObject.SetActive(true);
        StartCoroutine(snapScreen());
    }

    IEnumerator SnapScreenCallExec()
    {
        yield return StartCoroutine(snapScreen());
    }

    public void Show(ModeType md)
    {
		// setModal is called before the panel is shown; HideEnd calls restorModal to release it.
		// Update's hotkeys only run while checkModal passes for this object.
		CoreModal.setModal (this);
		m_saveloadBackPanel.gameObject.SetActive (true);
		ShowInit ();
        StartCoroutine(ShowExec(md));
    }

    public void ShowDn(ModeType md)
    {
        CoreModal.setModal(this);
        m_saveloadBackPanel.gameObject.SetActive(true);
        ShowInit();
        StartCoroutine(ShowExec(md,false));
    }
    /// <summary>
    /// When sp is true, the capture finishes before the buttons are hidden and the panel animates.
    /// When sp is false, the existing shot is kept.
    /// </summary>
    IEnumerator ShowExec(ModeType md,bool sp=true)
    {
        if(sp)
        {
            yield return StartCoroutine(snapScreen());
        }
        for (int i = 0; i < 11; i++)
        {
            // All slot buttons stay hidden during the opening tween; Draws makes the needed ones
            // visible again after ShowEnd.
            pageButtons[i].SetActive(false);
        }
        m_mode = md;
        switch (m_mode)
        {
            case ModeType.Save:
                m_backPanel.sprite = m_saveBackImage;
                break;

            case ModeType.Load:
                m_backPanel.sprite = m_loadBackImage;
                break;
        }
        // Waits one frame after the sprite swap before the tween starts.
        yield return 0;
        // Pixel-perfect rendering is turned off while the panel scales and turned back on in
        // ShowEnd and HideEnd.
        GetComponent<Canvas>().pixelPerfect = false;
        //Show
        m_saveloadBackPanel.anchoredPosition = new Vector2(0, 0);
        // The panel grows from a squashed 0.9 x 0.5 to full scale while the canvas fades in, and
        // ShowEnd runs once the sequence finishes.
        m_saveloadBackPanel.localScale = new Vector3(0.9f, 0.5f, 1f);
        canvasGroup.alpha = 0f;
        m_backButtonPanel.GetComponent<CanvasGroup>().alpha = 0f;
        Sequence seq = DOTween.Sequence();
        seq.Append(m_saveloadBackPanel.DOScale(1f, UIMod.Settings.Instance.Duration(0.4f))
            .SetEase(Ease.OutCubic)
        );
        seq.Join(canvasGroup.DOFade(1.0f, UIMod.Settings.Instance.Duration(0.2f)).SetEase(Ease.Linear));
        seq.AppendCallback(ShowEnd);
        seq.Play();
    }

    protected void ShowEnd()
    {
        GetComponent<Canvas>().pixelPerfect = true;
        // Redraws the saved page, selects its tab, then fades in the slot buttons.
        OnPageMove(gameDatas.Instance.systemData.currentUserPage);
        m_backButtonPanel.GetComponent<CanvasGroup>().DOFade(1.0f, UIMod.Settings.Instance.Duration(0.1f)).SetEase(Ease.Linear);
        ShowEndInit();
    }

    public void Hide()
    {
        // HideInit runs before the tween, and HideEndInit runs only after it in HideEnd.
        HideInit();
        GetComponent<Canvas>().pixelPerfect = false;
        m_saveloadBackPanel.anchoredPosition = new Vector2(0, 0);
        m_saveloadBackPanel.localScale = new Vector3(1f, 1f, 1f);
        Sequence seq = DOTween.Sequence();
        seq.Append(m_saveloadBackPanel.DOScaleX(0.9f, UIMod.Settings.Instance.Duration(0.2f))
            .SetEase(Ease.OutCubic)
            );
        // The Y scale collapses to 0 while X shrinks to 0.9, giving a vertical close effect, with
        // a fade at the same time.
        seq.Join(m_saveloadBackPanel.DOScaleY(0f, UIMod.Settings.Instance.Duration(0.2f))
            .SetEase(Ease.OutCubic)
            );
        seq.Join(canvasGroup.DOFade(0f, UIMod.Settings.Instance.Duration(0.2f)).SetEase(Ease.Linear)
            );
        seq.AppendCallback(HideEnd);
        seq.Play();

        // 読みバック履歴の大きさ設定を残そうと思いました
        // Hopefully you want to keep the size of the caption history Settings
        gameDatas.Instance.saveSystemDatas();
    }

    protected void HideEnd()
    {
        // The panel is moved off to the left and deactivated, which also stops Update's play-time
        // and hotkey handling.
        m_saveloadBackPanel.anchoredPosition = new Vector2(-1280, 0);
        GetComponent<Canvas>().pixelPerfect = true;
        HideEndInit();
        m_saveloadBackPanel.gameObject.SetActive(false);
        CoreModal.restorModal(this);
        OnHide?.Invoke();
    }

    public event System.Action OnHide;

    public void OnDeletSaveLoad(coreButtonEventData ev)
    {
        if (!ev.eventData.dragging && ev.eventData.button == PointerEventData.InputButton.Left)
        {
            // The index is stored now; the slot number is worked out later from the current page
            // when the dialog callbacks run.
            m_targetNumber = (int)ev.selectTarget.GetComponent<coreButtonExpander>().DragData;
            dialogcontrol.QueueDialog("Delete save data?", DeletSaveCallback, dialogControl.Mode.YesNo);
        }
    }

    public void DeletSaveCallback(bool n)
    {
        if (n)
        {
            // Deletion happens only in the callback of this second dialog, which is queued with
            // 0f.
            dialogcontrol.QueueDialog("Save data deleted.", DeletSaveCallbackExec,0f);
        }
        else
        {
            // -1 means no slot is selected; m_saveNumber then returns -1.
            m_targetNumber = -1;
        }
    }

    public void DeletSaveCallbackExec(bool b)
    {
        gameDatas.Instance.deleteSaveUserDatas(m_saveNumber);
        // The list entry is also set to null, so Draws shows the slot as empty right away.
        gameDatas.Instance.savedataList[m_saveNumber] = null;
        Draws();
        m_targetNumber = -1;
    }

    /// <summary>
    /// セーブ・ロード処理
    /// </summary> // Save and load processing
    public void OnSaveLoad(coreButtonEventData ev)
    {
        // Drags and non-left buttons are ignored, so only a plain left click selects a slot.
        if (ev.eventData.dragging || ev.eventData.button != PointerEventData.InputButton.Left)
        {
            return;
        }
        m_targetNumber = (int)ev.selectTarget.GetComponent<coreButtonExpander>().DragData;

        switch (m_mode)
        {
            case ModeType.Save:
                {
                    string dialog = "Save in this slot?";
                    // Uses the list captured by the last Draws, so an occupied slot gets the
                    // overwrite prompt.
                    if (prev[m_saveNumber] != null)
                    {
                        dialog = "Overwrite this save file?";
                    }
                    dialogcontrol.QueueDialog(dialog, userSaveCallback, dialogControl.Mode.YesNo);
                }
                break;
            case ModeType.Load:
                dialogcontrol.QueueDialog("Load this save file?", userLoadCallback, dialogControl.Mode.YesNo);
                break;
        }
    }
    /// <summary>
    /// ロード処理
    /// </summary> // Loading
    public void userLoadCallback(bool n)
    {
        if (n)
        {
            dialogcontrol.QueueDialog("Loading...", userLoadExecCallback,0f);
        }
    }

    public void userLoadExecCallback(bool b)
    {
        SoundManager5.Instance.StopBgmFadeCut();
        // The BGM is stopped before loading. m_targetNumber is not reset on this path.
        gameDatas.Instance.loadProcess(m_saveNumber);
    }

    public void userSaveCallback(bool n)
    {
        if (n)
        {
            dialogcontrol.QueueDialog("Saving...", userSaveExecCallback,0f);
        }
        else
        {
            m_targetNumber = -1;
        }
    }

    public void userSaveExecCallback(bool b)
    {
        // Saves with the current thumbnail, registers the slot, persists system data, then redraws
        // so the new data appears at once.
        gameDatas.Instance.saveUserDatas(m_saveNumber, shot);
        gameDatas.Instance.saveloadUserCheckAdd(m_saveNumber);
        gameDatas.Instance.saveSystemDatas();
        Draws();
        m_targetNumber = -1;
    }

    /// <summary>
    /// ゲーム中のクイック・セーブ
    /// </summary> // Quick save in the game
    public void OnQuickSave(coreButtonEventData ev)
    {
        if (!ev.eventData.dragging && ev.eventData.button == PointerEventData.InputButton.Left)
        {
            StartCoroutine(OnQuickSaveShow());
        }
    }

    public void OnQuickSaveCall()
    {
        StartCoroutine(OnQuickSaveShow());
    }

    public void OnQuickSaveDn(coreButtonEventData ev)
    {
        if (!ev.eventData.dragging && ev.eventData.button == PointerEventData.InputButton.Left)
        {
            StartCoroutine(OnQuickSaveShow(false));
        }
    }

    IEnumerator OnQuickSaveShow(bool sp=true)
    {
        // The screenshot is taken before any dialog is queued, so the thumbnail shows the game
        // screen rather than the prompt.
        if (sp)
        {
            yield return StartCoroutine(snapScreen());
        }

        // When the option is off, the confirmation is skipped and the save goes straight to the
        // Saving... dialog.
        if (gameDatas.Instance.optoinData.defaultOption.quickSaveDialog)
        {
            dialogcontrol.QueueDialog("Would you like to quicksave?", OnQuickSaveShowCallback, dialogControl.Mode.YesNo);
        }
        else
        {
            OnQuickSaveShowCallback(true);
        }
    }

    public void OnQuickSaveShowCallback(bool b)
    {
        if (b)
        {
            dialogcontrol.QueueDialog("Saving...", OnQuickSaveShowCallbackExec,0f);
        }
    }

    public void OnQuickSaveShowCallbackExec(bool b)
    {
        // Quick save always writes slot 0, the slot that button 0 displays.
        gameDatas.Instance.saveUserDatas(0, shot);
        gameDatas.Instance.saveloadUserCheckAdd(0);
        gameDatas.Instance.saveSystemDatas();
    }

    public void OnQuickLoad(coreButtonEventData ev)
    {
        if (!ev.eventData.dragging && ev.eventData.button == PointerEventData.InputButton.Left)
        {
            if (gameDatas.Instance.optoinData.defaultOption.quickLoadDialog)
            {
                dialogcontrol.QueueDialog("Would you like to quickload?", OnQuickLoadCallback, dialogControl.Mode.YesNo);
            }
            else
            {
                OnQuickLoadCallback(true);
            }
        }
    }

    public void OnQuickLoadCall()
    {
        if (gameDatas.Instance.optoinData.defaultOption.quickLoadDialog)
        {
            dialogcontrol.QueueDialog("Would you like to quickload?", OnQuickLoadCallback, dialogControl.Mode.YesNo);
        }
        else
        {
            OnQuickLoadCallback(true);
        }
    }

    public void OnQuickLoadCallback(bool b)
    {
        if (b)
        {
            // Quick load always reads slot 0.
            gameDatas.Instance.loadProcess(0);
        }
    }

    /// <summary>
    /// ページ送りボタン処理
    /// </summary> // Page feed button processing
    public void OnPageMove(int n)
    {
        gameDatas.Instance.systemData.currentUserPage = n;
        Toggle[] toggleGroup = m_pageButton.GetComponentsInChildren<Toggle>();
        // n indexes the tab toggles directly, so there must be at least 11 toggles for pages 0-10.
        toggleGroup[n].isOn = true;
        Draws();
    }

    IEnumerator snapScreen()
    {
        // Waits for end of frame so the frame has finished rendering before ReadPixels reads it.
        yield return new WaitForEndOfFrame();
        Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        { // temporary scaling code
            // http://forum.unity3d.com/threads/downscaling-a-texture-with-point-filtering-the-good-way.65991/ 
            Color[] oldpix = screenShot.GetPixels();
            Color[] newpix = new Color[160 * 90];
            // Point sampling by integer steps: at 1920x1080 both steps are 12, so pixel (x=1,y=1)
            // reads oldpix[1*12*1920+12] = oldpix[23052]. Any leftover width or height beyond
            // 160*step or 90*step is skipped.
            int stepX = screenShot.width / 160;
            int stepY = screenShot.height / 90;
            int u = 0;
            for (var y = 0; y < 90; y++)
            {
                for (var x = 0; x < 160; x++)
                {
                    newpix[u] = oldpix[(y * stepY * screenShot.width) + (x * stepX)];
                    u++;
                }
            }
            if (shot == null)
            {
                shot = new Texture2D(160, 90, TextureFormat.RGB24, false);
            }
            shot.SetPixels(newpix);
            shot.Apply();
        }
        // Only the full-size capture is destroyed; the reduced copy stays in shot.
        Destroy(screenShot);
    }
    public void OnTitleGobback()
    {
        dialogcontrol.QueueDialog("Return to the title screen?", OnTitleGobbackCallback, dialogControl.Mode.YesNo);
    }

    public void OnTitleGobbackCallback( bool b )
    {
        if (b)
        {
			Application.LoadLevel ("title2scene");
        }
    }

    public void onQuit()
    {
        dialogcontrol.quitDialog();
    }

	/// <summary>
	/// Index 0 is the slot-0 button and indexes 1-10 are the page slots, matching the eleven
	/// positions built in Awake.
	/// </summary>
	GameObject[] pageButtons = new GameObject[11];

    int m_targetNumber = -1;
    /// <summary>
    /// Turns a button index into a save-list index: -1 stays -1, 0 stays 0, and on page 3 button 7
    /// gives 37.
    /// </summary>
    int m_saveNumber {
        get {
            if (m_targetNumber == -1)
            {
                return -1;
            }
            else if (m_targetNumber == 0)
            {
                return 0;
            }
            else
            {
                return (gameDatas.Instance.systemData.currentUserPage * 10) + m_targetNumber;
            }
        }
    }
}
