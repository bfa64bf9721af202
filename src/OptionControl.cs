/*
 * Runs an options screen with three sub-panels (main, battle, audio), one shown at a time by an
 * integer mode and a tab toggle group. Show makes this control modal, loads the current values
 * into all three sub-panels, selects the main tab and plays a grow-and-fade-in sequence that ends
 * in ShowEnd. Hide applies the main panel's values, plays a collapse-and-fade-out sequence ending
 * in HideEnd, and saves system data at once. HideEnd stops the sound test, parks the panel,
 * deactivates the object and calls CoreModal.restorModal. While modal and shown, a right-click is
 * turned into a click on the return button, and reset and return-to-title both go through yes/no
 * dialogs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CoreSystem;
using DG.Tweening;

public class OptionControl : ComponentsControlBase
{
	[SerializeField]
	private RectTransform				m_BackPanel = null;

	[SerializeField]
	private GameObject					m_MainPanel = null;
	[SerializeField]
	private GameObject					m_BattlePanel = null;
	[SerializeField]
	private GameObject					m_AudioPanel = null;
	[SerializeField]
	private ToggleGroup					m_TopBottom = null;

	/// <summary>
	/// Index of the visible sub-panel: 0 main, 1 battle, 2 audio. Other values are stored but
	/// change no panel's visibility.
	/// </summary>
	public int							IsMode = 0;

	/************************************************************/
	public override void ResetControlComponents()
	{
		// Nulling each reference first means SetControlComponents gets null for every field
		// instead of the serialized value.
		m_BackPanel = null;
		m_MainPanel = null;
		m_BattlePanel = null;
		m_AudioPanel = null;
		m_TopBottom = null;
		SetControlComponents();
	}

	public override void SetControlComponents()
	{
		// The three sub-panels and the tab group are all looked up under BackPanel.
		m_BackPanel = CheckComponents<RectTransform>(m_BackPanel, "BackPanel");
		m_MainPanel = CheckGameObjects(m_MainPanel, "BackPanel/MainPanel");
		m_BattlePanel = CheckGameObjects(m_BattlePanel, "BackPanel/BattlePanel");
		m_AudioPanel = CheckGameObjects(m_AudioPanel, "BackPanel/AudioPanel");
		m_TopBottom = CheckComponents<ToggleGroup>(m_TopBottom, "BackPanel/ButtonPanels");
	}


	void Awake () {
		// The audio panel's stored values are applied once, and the object then starts hidden
		// until Show activates it.
		isShow = false;
        m_AudioPanel.GetComponent<VolumeControl>().SetOptionValueSet();
		gameObject.SetActive(false);
	}

	void Start () {
    }

	void Update () {
		// Reacts only while this control is the current modal and is shown.
		if(CoreModal.checkModal(this) && m_isShow){
			// A right-click made while the left button is held is ignored. Otherwise a left-button
			// pointer event is sent to ReturnButton's click handler, so right-click acts like
			// pressing Return.
			if(!Input.GetMouseButton(0)){
				if(Input.GetMouseButtonDown(1)){
					if(EventSystem.current != null){
						PointerEventData pointer = new PointerEventData(EventSystem.current);
                        pointer.button = PointerEventData.InputButton.Left;
						ExecuteEvents.Execute<IPointerClickHandler>(transform.Find("BackPanel/ButtonPanels/ReturnButton").gameObject,pointer,ExecuteEvents.pointerClickHandler);
                    }
				}
			}
		}
	}

	public void OnResetSetting()
	{
		// The dialog is only queued here, and the user's answer arrives later in
		// OnResetSettingCallback.
		dialogcontrol.QueueDialog("Reset settings to default state?",OnResetSettingCallback, dialogControl.Mode.YesNo);
	}
	public void OnResetSettingCallback(bool b)
	{
		// On yes, each of the three sub-panels resets its own values. On no, nothing changes.
		if (b == true) {
			m_MainPanel.GetComponent<OptionMainControl>().ResetOptionValue();
			m_BattlePanel.GetComponent<OptionBattleControl>().ResetOptionValue();
			m_AudioPanel.GetComponent<VolumeControl>().ResetOptionValue();
		}
	}

	public void OnTitleGobback()
	{
		dialogcontrol.QueueDialog("Return to the title screen?",OnTitleGobbackCallback, dialogControl.Mode.YesNo);
	}
	public void OnTitleGobbackCallback(bool b)
	{
		if (b == true) {
			// Loads the scene by name, so "title2scene" must be a scene in the build.
			Application.LoadLevel("title2scene");
		}
	}

	public void onQuit()
	{
		dialogcontrol.quitDialog();
	}

	/************************************************************/
	public void ShowMode(int md)
	{
		// Exactly one panel is active for 0, 1 or 2. For example, ShowMode(1) hides main and audio
		// and shows battle.
		IsMode = md;
		switch (IsMode)
		{
		case 0:
			m_MainPanel.SetActive(true);
			m_BattlePanel.SetActive(false);
			m_AudioPanel.SetActive(false);
			break;
		case 1:
			m_MainPanel.SetActive(false);
			m_BattlePanel.SetActive(true);
			m_AudioPanel.SetActive(false);
			break;
		case 2:
			m_MainPanel.SetActive(false);
			m_BattlePanel.SetActive(false);
			m_AudioPanel.SetActive(true);
			break;
		}
	}

	/************************************************************/

	public void Show()
	{
		// The control is made modal before the object is activated, so Update's checkModal test
		// can pass at once. All three sub-panels are refreshed even though only the main one is
		// then shown.
		CoreModal.setModal(this);
        gameObject.SetActive(true);
        ShowInit();
		m_MainPanel.GetComponent<OptionMainControl>().SetOptionViewValue();
		m_BattlePanel.GetComponent<OptionBattleControl>().SetOptionViewValue();
        m_AudioPanel.GetComponent<VolumeControl>().inOptionValueSet();
        ShowMode(0);
		// Puts the tab group on its first toggle so it matches ShowMode(0).
		CoreSystem.coreToggleExpander.SetToggleGroup(m_TopBottom, 0);

		// Pixel-perfect stays off while the panel scales and is turned back on in ShowEnd.
		GetComponent<Canvas>().pixelPerfect = false;
		m_BackPanel.anchoredPosition = new Vector2(0.0f,0.0f);
		// Starts at 0.9×0.5 scale with alpha 0. The scale to 1 over Duration(0.4) and the fade
		// over Duration(0.2) start together, and ShowEnd runs after the longer one.
		m_BackPanel.localScale = new Vector3(0.9f,0.5f,1.0f);
		canvasGroup.alpha = 0.0f;
		Sequence seq = DOTween.Sequence();
		seq.Append(m_BackPanel.DOScale (1.0f,UIMod.Settings.Instance.Duration(0.4f)).SetEase(Ease.OutCubic));
		seq.Join (canvasGroup.DOFade (1.0f,UIMod.Settings.Instance.Duration(0.2f)).SetEase(Ease.Linear));
		seq.AppendCallback(ShowEnd);
	}
	protected void ShowEnd() {
        GetComponent<Canvas>().pixelPerfect = true;
		ShowEndInit();
	}

	public void Hide()
	{
        // The main panel pushes its window alpha to the scene's message window before the close
        // animation starts.
        HideInit();
		m_MainPanel.GetComponent<OptionMainControl>().SetOptionValueSet();

		GetComponent<Canvas>().pixelPerfect = false;
		m_BackPanel.anchoredPosition = new Vector2(0.0f,0.0f);
		// Starts from full scale, then X shrinks to 0.9 and Y to 0 while alpha fades to 0, all
		// over Duration(0.2). HideEnd runs when the sequence finishes, but the save below runs
		// immediately.
		m_BackPanel.localScale = new Vector3(1.0f,1.0f,1.0f);
		Sequence seq = DOTween.Sequence();
		seq.Append(m_BackPanel.DOScaleX (0.9f,UIMod.Settings.Instance.Duration(0.2f)).SetEase(Ease.OutCubic));
		seq.Join(m_BackPanel.DOScaleY (0.0f,UIMod.Settings.Instance.Duration(0.2f)).SetEase(Ease.OutCubic));
		seq.Join (canvasGroup.DOFade (0.0f,UIMod.Settings.Instance.Duration(0.2f)).SetEase(Ease.Linear));
		seq.AppendCallback(HideEnd);

        //すべてのデータを書き込む
        gameDatas.Instance.saveSystemDatas();
    }
    protected void HideEnd() {
        // Stops the sound test, reapplies the audio values and parks the panel at x 1280 with
        // 0.8×0 scale. It then deactivates the object, and hands modal state back last.
        soundManager.StopTest();
        m_AudioPanel.GetComponent<VolumeControl>().SetOptionValueSet();
        m_BackPanel.anchoredPosition = new Vector2(1280.0f, 0.0f);
        m_BackPanel.localScale = new Vector3(0.8f, 0.0f, 1.0f);
        GetComponent<Canvas>().pixelPerfect = true;
        HideEndInit();
        gameObject.SetActive(false);
		CoreModal.restorModal(this);
	}
}
