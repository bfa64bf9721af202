/*
 * Drives the title screen. On Start it fills the version labels, restarts the title music and
 * plays an entry animation: a full-screen black image fades out, the camera glides from z 48 to
 * the origin and the menu bar opens. Each menu handler locks input and runs the reverse animation.
 * When the black image has faded back in, a callback starts a load or switches scene. The fields
 * must be resolved by SetControlComponents before Start, because Show and every handler use them
 * without checks.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;
using DG.Tweening;
using RootManagers;
using AvgSystem;

public class TitleControl :  ComponentsControlBase 
{
    /// <summary>
    /// Full-screen image whose alpha covers the scene; it is black at entry and faded in again
    /// before every exit.
    /// </summary>
    [SerializeField] private Image m_Front;
    [SerializeField] private RectTransform m_UiPanel;
    [SerializeField] private Text m_GameText;
    [SerializeField] private Text m_SystemText;
    [SerializeField] private GameObject m_MainCamera = null;
    [SerializeField] private AudioClip m_opneSound = null;
    [SerializeField] private AudioClip StartMusic = null;
    [SerializeField] private int m_DebugStart;

    //継承方法
    public override void ResetControlComponents()
    {
        // Clears the cached references so SetControlComponents resolves them again; the two audio
        // clips and m_DebugStart keep their values.
        m_Front = null;
        m_UiPanel = null;
        m_GameText = null;
        m_SystemText = null;
        m_MainCamera = null;
        SetControlComponents();
    }
    //継承方法
    public override void SetControlComponents()
    {
        m_Front = CheckComponents(m_Front,"Front");
        m_UiPanel = CheckComponents(m_UiPanel,"Title_Panel/UiPanel"); 
        m_GameText = CheckComponents(m_GameText, "Title_Panel/UiPanel/GameText");
        m_SystemText = CheckComponents(m_SystemText, "Title_Panel/UiPanel/SystemText");
        
        // Looked up by object name in the whole scene, not through CheckComponents as the other
        // references are.
        m_MainCamera = GameObject.Find("MainCamera");
    }
//**********************************************************************************

    void Start()
    {

        // A non-empty patch version takes precedence, so with patchVersion "1.2" the label reads
        // "Game Version 1.2" and gameVersion is not shown.
        if (gameDatas.Instance.patchVersion != string.Empty)
        {
            m_GameText.text = "Game Version " + gameDatas.Instance.patchVersion;}
        else
        {
            m_GameText.text = "Game Version " + gameDatas.Instance.gameVersion;
        }
        m_SystemText.text = "System Version " + gameDatas.Instance.systemVersion;


        // Stops every sound before the title music starts, so nothing from the previous scene
        // carries over; with no StartMusic assigned the title stays silent.
        soundManager.StopAll();
        if (StartMusic != null)
        {
            soundManager.PlayBgm(StartMusic);
        }
        Show();
        AvgSystem.AvgDataControl.sceneRecollectionMode = false;
    }
    
    void Update()
    {
    }
    //***********************************************

    public void onInitStart()
    {
        // Input stays locked from here on; the load started in the callback is what leaves the
        // screen.
        coreButtonExpander.LockEventSystem();
        // Undoes Show: the camera returns to z 48 over 3 s while the bar collapses to height 0 in
        // 0.5 s.
        m_MainCamera.transform.DOLocalMove(new Vector3(0, 0, 48), 3).SetEase(Ease.InQuint);
        m_UiPanel.DOSizeDelta(new Vector2(1280, 0), 0.5f).SetEase(Ease.InCubic);
        soundManager.SetFadeOutPlayBgm(1);
        soundManager.PlaySystem(string.Empty, m_opneSound, 0);

        // The fade waits 1 s and lasts 2 s, so it ends at 3 s together with the camera move, and
        // only then is the load started.
        m_Front.DOFade(1f, 2f).SetDelay(1).SetEase(Ease.Linear).OnComplete(onInitStartCallback);
    }
    public void onInitStartCallback()
    {
        AvgSystem.AvgDataControl.sceneRecollectionMode = false;
        // Starts loading with the fixed value 888; onDebugStart runs the same sequence but uses
        // the inspector value m_DebugStart instead.
        gameDatas.Instance.loadProcessStart(888);
    }
    public void onDebugStart()
    {
        coreButtonExpander.LockEventSystem();
        m_MainCamera.transform.DOLocalMove(new Vector3(0, 0, 48), 3).SetEase(Ease.InQuint);
        m_UiPanel.DOSizeDelta(new Vector2(1280, 0), 0.5f).SetEase(Ease.InCubic);
        soundManager.SetFadeOutPlayBgm(1);
        soundManager.PlaySystem(string.Empty, m_opneSound, 0);

        m_Front.DOFade(1f, 2f).SetDelay(1).SetEase(Ease.Linear).OnComplete(onDebugStartEnd);
    }
    public void onDebugStartEnd()
    {
        AvgSystem.AvgDataControl.sceneRecollectionMode = false;
        gameDatas.Instance.loadProcessStart(m_DebugStart);
    }
    public void onSceneRecollection()
    {
        coreButtonExpander.LockEventSystem();
        m_UiPanel.DOSizeDelta(new Vector2(1280, 0), 0.5f).SetEase(Ease.InCubic);
        // There is no camera move here, so the exit takes 1 s with no delay.
        m_Front.DOFade(1f, 1f).SetEase(Ease.Linear).OnComplete(onSceneRecollectionEnd);
    }
    public void onSceneRecollectionEnd()
    {
        // Resets the extra screen's mode and page to 0 and turns recollection mode on;
        // onInitStart, onDebugStart and onSceneTutorial turn it off again.
        ExtraControl.modes = 0;
        ExtraControl.pages = 0;
        AvgSystem.AvgDataControl.sceneRecollectionMode = true;
        Application.LoadLevel("ExtraScene");
    }
    public void onSceneTutorial()
    {
        coreButtonExpander.LockEventSystem();
        m_UiPanel.DOSizeDelta(new Vector2(1280, 0), 0.5f).SetEase(Ease.InCubic);
        m_Front.DOFade(1f, 1f).SetEase(Ease.Linear).OnComplete(onSceneTutorialEnd);
    }
    public void  onSceneTutorialEnd()
    {
        AvgSystem.AvgDataControl.sceneRecollectionMode = false;
        // Sets the root manager id to 1500 before loading the RootManagerStart scene.
        gameDatas.Instance.rootManagerSave.id = 1500;
        Application.LoadLevel("RootManagerStart");
    }
    public void onQuit()
    {
        GameObject.Find("dialogPrefab").GetComponent<dialogControl>().quitDialog();
    }
    //********************************************************
    /// <summary>
    /// 入場
    /// </summary>
    public void Show()
    {
        ShowInit();
        // Starts fully black. The fade to transparent begins after 1 s, together with the camera
        // move, and the bar opens only at 2.5 s, so the menu appears last.
        m_Front.color = new Color(0, 0, 0, 1);
        m_Front.DOFade(0f, 1f).SetDelay(1).SetEase(Ease.Linear);
        m_MainCamera.transform.localPosition = new Vector3(0, 0, 48);
        m_MainCamera.transform.DOLocalMove(Vector3.zero, 3).SetDelay(1).SetEase(Ease.OutQuint);
        // Example timeline: the bar height grows from 0 to 80 between 2.5 s and 3.5 s, and ShowEnd
        // runs at 3.5 s.
        m_UiPanel.sizeDelta = new Vector2(1280, 0);
        m_UiPanel.DOSizeDelta(new Vector2(1280, 80), 1.0f).SetDelay(2.5f).SetEase(Ease.OutCubic).OnComplete(ShowEnd);
    }
    protected void ShowEnd()
    {
        ShowEndInit();
    }
    /// <summary>
    /// 退場
    /// </summary>
    public void Hide()
    {
        HideInit();
    }
    protected void HideEnd()
    {
        HideEndInit();
    }

    public void OnInitSaveSave()
    {
        // ユーザーデータをリセットします
        gameDatas.Instance.userData.OnDataReset();
        // Because the user data is reset first, the save made with 888 holds freshly reset data.
        gameDatas.Instance.saveInitUserDatas(888);
    }

    //********************************************************

}
