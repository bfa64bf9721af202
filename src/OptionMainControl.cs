/*
 * Connects the main options page's controls to two shared data sets, avgOption and defaultOption,
 * each taken lazily from gameDatas.Instance.optoinData. The on* handlers write each control's new
 * value straight into those sets. SetOptionViewValue copies stored values back into the controls,
 * and SetOptionValueSet applies the window alpha to the scene's message window if it exists.
 * ResetOptionValue chains a reset of both sets, a view refresh and that application. Update keeps
 * the full-screen toggle matched to the real screen state.
 */
using UnityEngine;

using UnityEngine.UI;
using CoreSystem;

public class OptionMainControl : ComponentsControlBase
{
    [SerializeField]
    private Slider                m_TextAuto = null;
    [SerializeField]
    private Text                  m_TextAutoText = null;
    [SerializeField]
    private ToggleGroup           m_FullScreen = null;
    [SerializeField]
    private ToggleGroup           m_TextSpeed = null;
    [SerializeField]
    private Slider                m_TextSpeed2 = null;
    [SerializeField]
    private ToggleGroup           m_TextSkip = null;
	[SerializeField]
	private ToggleGroup			  m_TextSkipSelect = null;
	[SerializeField]
	private ToggleGroup			  m_TextSkipScene = null;
	[SerializeField]
	private Slider                m_WindowAlpha = null;
	[SerializeField]
	private ToggleGroup			  m_SceneSkip = null;
	[SerializeField]
	private ToggleGroup			  m_SceneHSkip = null;
	[SerializeField]
	private ToggleGroup			  m_SceneHSkipEx = null;
	[SerializeField]			 
	private Toggle				  m_Toggle0 = null;
	[SerializeField]			 
	private Toggle				  m_Toggle1 = null;
	[SerializeField]			 
	private Toggle				  m_Toggle2 = null;
	[SerializeField]			 
	private Toggle				  m_Toggle3 = null;
	[SerializeField]			 
	private Toggle				  m_Toggle4 = null;

	[SerializeField]
	private Image				  m_windowImage = null;
    [SerializeField]
    private ToggleGroup           m_backVoice = null;
    [SerializeField]
    private ToggleGroup           m_viceCut = null;
    [SerializeField]
    private ToggleGroup           m_moveAction = null;
    [SerializeField]
    private ToggleGroup           m_Qsetting = null;

    /// <summary>
    /// Fetched on first access and cached, so if optoinData later holds a different avgOption
    /// object, this property keeps returning the first one.
    /// </summary>
    private AvgOptionDataSet      m_avgOption;
	public AvgOptionDataSet avgOption {
		get {
			if (m_avgOption == null) {
				m_avgOption = gameDatas.Instance.optoinData.avgOption;
			}
			return m_avgOption;
		}
	}
	/// <summary>
	/// Cached on first access the same way as avgOption.
	/// </summary>
	private DefaultDataSet		 m_defaultOption;
	public DefaultDataSet defaultOption {
		get {
			if (m_defaultOption == null) {
				m_defaultOption = gameDatas.Instance.optoinData.defaultOption;
			}
			return m_defaultOption;
		}
	}

    /// <summary>
    /// Clears every control reference so SetControlComponents receives null for each.
    /// </summary>
    public override void ResetControlComponents()
    {
        m_FullScreen = null;
        m_TextAuto = null;
        m_TextAutoText = null;
        m_TextSpeed = null;
		m_TextSpeed2 = null;
        m_TextSkip = null;
		m_TextSkipSelect = null;
		m_TextSkipScene = null;
		m_WindowAlpha = null;
		m_windowImage = null;
		m_SceneSkip = null;
		m_SceneHSkip = null;
		m_SceneHSkipEx = null;
		m_Toggle0 = null;
		m_Toggle1 = null;
		m_Toggle2 = null;
		m_Toggle3 = null;
        m_Toggle4 = null;
        m_backVoice = null;
        m_viceCut = null;
        m_moveAction = null;
        m_Qsetting = null;
        SetControlComponents();
    }

    public override void SetControlComponents()
    {
        m_FullScreen = CheckComponents<ToggleGroup>(m_FullScreen, "FullScreen");
        m_TextAuto = CheckComponents<Slider>(m_TextAuto, "TextAuto/Slider");
        m_TextAutoText = CheckComponents<Text>(m_TextAutoText, "TextAuto/waitText");
        m_TextSpeed = CheckComponents<ToggleGroup>(m_TextSpeed, "TextSpeed");
		m_TextSpeed2 = CheckComponents<Slider>(m_TextSpeed2,"TextSpeed2/Slider");
        m_TextSkip = CheckComponents<ToggleGroup>(m_TextSkip, "TextSkip");
		m_TextSkipSelect = CheckComponents<ToggleGroup>(m_TextSkipSelect, "TextSkipSelect");
		m_TextSkipScene = CheckComponents<ToggleGroup>(m_TextSkipScene, "TextSkipScene");
		m_WindowAlpha = CheckComponents<Slider>(m_WindowAlpha, "WindowAlpha/Slider");
		m_windowImage = CheckComponents<Image>(m_windowImage, "windowImageBak/windowImage");
		m_SceneSkip = CheckComponents<ToggleGroup>(m_SceneSkip, "SceneSkip");
		m_SceneHSkip = CheckComponents<ToggleGroup>(m_SceneHSkip, "SceneHSkip");
		m_SceneHSkipEx = CheckComponents<ToggleGroup>(m_SceneHSkipEx, "SceneHSkipEx");
		m_Toggle0 = CheckComponents<Toggle>(m_Toggle0, "Confirmation/Toggle0");
		m_Toggle1 = CheckComponents<Toggle>(m_Toggle1, "Confirmation/Toggle1");
		m_Toggle2 = CheckComponents<Toggle>(m_Toggle2, "Confirmation/Toggle2");
		m_Toggle3 = CheckComponents<Toggle>(m_Toggle3, "Confirmation/Toggle3");
		m_Toggle4 = CheckComponents<Toggle>(m_Toggle4, "Confirmation/Toggle4");
        m_backVoice = CheckComponents<ToggleGroup>(m_backVoice, "BackVoice");
        m_viceCut = CheckComponents<ToggleGroup>(m_viceCut, "viceCut");
        m_moveAction = CheckComponents<ToggleGroup>(m_moveAction, "moveAction");
        m_Qsetting = CheckComponents<ToggleGroup>(m_Qsetting, "Qsetting");
    }


	void Start () {
    }

	void Update () {
	    // Checked every frame, so a full-screen change made outside this page still shows up in
	    // the toggle group.
	    if(Screen.fullScreen != CoreSystem.coreToggleExpander.GetToggleGroupBool(m_FullScreen))
			CoreSystem.coreToggleExpander.SetToggleGroup(m_FullScreen, Screen.fullScreen);
	}

	public void ResetOptionValue()
	{
	    // Order matters: both sets are reset first, then the controls show the defaults, then the
	    // window alpha reaches the scene window.
	    defaultOption.ResetValue();
        avgOption.ResetValue();
        SetOptionViewValue();
        SetOptionValueSet();
        return;
	}

	public void callbackOptionValue()
	{
		SetOptionValueSet();
	}

	public void onTextAuto(float b)
	{
		avgOption.autoModeTime = b;
		// Shows one decimal place, so 3 becomes "3.0s" and 0.5 becomes "0.5s".
		m_TextAutoText.text = string.Format("{0:0.0}s",avgOption.autoModeTime);
	}
    
	public void onTextSpeed(float b)
	{
		avgOption.textSpeeds = b;
	}
    
	public void onTextSkip(bool b)
	{
		avgOption.skipModeType = b;
	}

	public void onTextSkipSelect(bool b)
	{
		avgOption.skipModeSelect = b;
	}

	public void onTextSkipScene(bool b)
	{
		avgOption.skipModeScene = b;
	}

	public void onWindowAlpha(float b)
	{
		avgOption.windowAlpha = b;
		// Only the preview image is tinted here, white with alpha b. The scene window changes only
		// through SetOptionValueSet.
		m_windowImage.color = new Color(1.0f,1.0f,1.0f,b);
	}

	public void onSceneSkip(int b)
	{
		avgOption.sceneSkipS = b;
	}
	public void onSceneHSkip(int b)
	{
		avgOption.sceneSkipH = b;
	}
	public void onSceneHSkipEx(bool b)
	{
		avgOption.sceneSkipT = b;
	}

	public void onBackVoice(bool b)
	{
		avgOption.backVoiceEnable = b;
		// Turning back voice off stops voice playback only when soundManager.voice.next is true.
		// Turning it on starts nothing.
		if (avgOption.backVoiceEnable == false && soundManager.voice.next) {
			soundManager.StopVoice();
		}
	}

	public void onViceCut(bool b)
	{
		avgOption.VoiceCutEnable = b;
	}

	public void onMoveAction(bool b)
	{
		avgOption.MoveActionEnable = b;
	}

	/// <summary>
	/// Toggle0 to Toggle4 map in order to the quick-load, quick-save, quit, sleep and battle-start
	/// dialog flags in defaultOption.
	/// </summary>
	public void onToggle0(bool b)
	{
		defaultOption.quickLoadDialog = b;
	}
	public void onToggle1(bool b)
	{
		defaultOption.quickSaveDialog = b;
	}
	public void onToggle2(bool b)
	{
		defaultOption.quitDialog = b;
	}
	public void onToggle3(bool b)
	{
		defaultOption.sleepDialog = b;
	}
	public void onToggle4(bool b)
	{
		defaultOption.battleStartDialog = b;
	}

	public void onFullScreen(bool b)
	{
		// Changes the screen mode directly. This handler does not write systemData.fullScreen,
		// which SetOptionViewValue reads.
		Screen.fullScreen = b;
	}

    public void onQSetting(int i)
    {
        // Passing true applies the level's expensive changes, such as anti-aliasing, at once.
        QualitySettings.SetQualityLevel(i, true);
    }

    public void SetOptionViewValue()
	{
		// An exception in any step skips the remaining assignments and calls
		// coreButtonExpander.UnlockEventSystem.
		try {
			CoreSystem.coreToggleExpander.SetToggleGroup(m_FullScreen, gameDatas.Instance.systemData.fullScreen);
			m_TextAuto.value = avgOption.autoModeTime;
			m_TextAutoText.text = string.Format("{0:0.0}s",avgOption.autoModeTime);
			// Only whichever text-speed control is active gets updated. The toggle group picks
			// index 1 for any speed above 0, so 0.5 gives 1 and 0 gives 0.
			if (m_TextSpeed.gameObject.activeSelf) {
				CoreSystem.coreToggleExpander.SetToggleGroup(m_TextSpeed, avgOption.textSpeeds > 0.0f ? 1 : 0);
			}
			if (m_TextSpeed2.gameObject.activeSelf) {
				m_TextSpeed2.value = avgOption.textSpeeds;
			}
			CoreSystem.coreToggleExpander.SetToggleGroup(m_TextSkip, avgOption.skipModeType);
			CoreSystem.coreToggleExpander.SetToggleGroup(m_TextSkipSelect, avgOption.skipModeSelect);
			CoreSystem.coreToggleExpander.SetToggleGroup(m_TextSkipScene, avgOption.skipModeScene);
			m_WindowAlpha.value = avgOption.windowAlpha;
			CoreSystem.coreToggleExpander.SetToggleGroup(m_SceneSkip, avgOption.sceneSkipS);
			CoreSystem.coreToggleExpander.SetToggleGroup(m_SceneHSkip, avgOption.sceneSkipH);
			CoreSystem.coreToggleExpander.SetToggleGroup(m_SceneHSkipEx, avgOption.sceneSkipT);
			m_Toggle0.isOn = defaultOption.quickLoadDialog;
			m_Toggle1.isOn = defaultOption.quickSaveDialog;
			m_Toggle2.isOn = defaultOption.quitDialog;
			m_Toggle3.isOn = defaultOption.sleepDialog;
			// Lets Toggle3's label run past its width instead of wrapping.
			m_Toggle3.transform.GetComponentInChildren<Text>().horizontalOverflow = HorizontalWrapMode.Overflow;
			m_Toggle4.isOn = defaultOption.battleStartDialog;

            CoreSystem.coreToggleExpander.SetToggleGroup(m_backVoice, avgOption.backVoiceEnable);
            CoreSystem.coreToggleExpander.SetToggleGroup(m_viceCut, avgOption.VoiceCutEnable);
            CoreSystem.coreToggleExpander.SetToggleGroup(m_moveAction, avgOption.MoveActionEnable);
            // Selects the toggle for the current quality level index through SetToggleGroup2.
            CoreSystem.coreToggleExpander.SetToggleGroup2(m_Qsetting, QualitySettings.GetQualityLevel());
        } catch {
			coreButtonExpander.UnlockEventSystem();
		}
	}

	public void SetOptionValueSet()
	{
		// GameObject.Find only returns active objects, so the alpha is applied only while that
		// window exists and is active. Otherwise nothing happens.
		GameObject go = GameObject.Find("avgPrefab/UiControl/WindowHandler/windowImage");
		if (go != null) {
			go.GetComponent<Image>().color = new Color(1.0f,1.0f,1.0f,avgOption.windowAlpha);
		}
	}
}
