/*
 * Drives the text window's control and system button groups from the current play mode. SetModes
 * records the mode and, for each ModeType, sets the Skip and Auto toggles along with the
 * interactable and raycast flags of the control buttons, system buttons and lock panel. Awake
 * disables the save and load buttons when AvgDataControl is in scene recollection mode. Any
 * reference not set in the Inspector is found by child path through SetControlComponents.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

namespace AvgSystem{
// AVGで通常ステージの文字枠のクラス
public class AvgCanvasUIHandler : ComponentsControlBase {
	/// <summary>
	/// SetModes handles all six values; any other value only updates mode and leaves the toggles
	/// and groups as they were.
	/// </summary>
	public enum ModeType{
		Text	= 0,
		Skip	= 1,
		Auto	= 2,
		Select	= 3,
		Wait	= 4,
		None	= 5,
	}
	public coreToggleExpander	SkipButton;
	public coreToggleExpander	AutoButton;
	GameObject					SkipMarkImage;
	GameObject					AutoMarkImage;
	[SerializeField]	CanvasGroup		m_ControlButtons;
	public				CanvasGroup		ControlButtons	{ get{ return m_ControlButtons; }}
	[SerializeField]	CanvasGroup		m_SystemButtons;
	public				CanvasGroup		SystemButtons	{ get{ return m_SystemButtons; }}
	[SerializeField]	Button			m_SaveButton;
	[SerializeField]	Button			m_LoadButton;
	[SerializeField]	Button			m_QSaveButton;
	[SerializeField]	Button			m_QLoadButton;
	public CanvasGroup		m_Lockpanel;
	public ModeType				mode			= ModeType.Text;

	public void selectReset(){
	}
	// "ControlButton"の"scrollLog"コンポーネント取得
	public override void ResetControlComponents(){
		SkipButton				= null;
		AutoButton				= null;
		SkipMarkImage			= null;
		AutoMarkImage			= null;
		m_ControlButtons		= null;
		m_SystemButtons			= null;
		m_Lockpanel				= null;
		m_SaveButton			= null;
		m_LoadButton			= null;
		m_QSaveButton			= null;
		m_QLoadButton			= null;
		SetControlComponents();
	}
	/// <summary>
	/// "ControlButton"の"scrollLog"コンポーネント設定
	/// </summary>
	public override void	SetControlComponents() {
		SkipButton				= CheckComponents<coreToggleExpander>(SkipButton, "ControlButton/SkipToggle");
		AutoButton				= CheckComponents<coreToggleExpander>(AutoButton, "ControlButton/AutoToggle");
		SkipMarkImage			= CheckGameObjects(SkipMarkImage, "SkipMarkImage");
		AutoMarkImage			= CheckGameObjects(AutoMarkImage, "AutoMarkImage");
		m_ControlButtons		= CheckComponents<CanvasGroup>(m_ControlButtons, "ControlButton");
		m_SystemButtons			= CheckComponents<CanvasGroup>(m_SystemButtons, "SystemButton");
		m_Lockpanel				= CheckComponents<CanvasGroup>(m_Lockpanel, "LockPanel");
		m_SaveButton			= CheckComponents<Button>(m_SaveButton, "SystemButton/SaveButton");
		m_LoadButton			= CheckComponents<Button>(m_LoadButton, "SystemButton/LoadButton");
		m_QSaveButton			= CheckComponents<Button>(m_QSaveButton, "SystemButton/QSaveButton");
		m_QLoadButton			= CheckComponents<Button>(m_QLoadButton, "SystemButton/QLoadButton");
	}
	/// <summary>
	/// The four save and load Button components are disabled while
	/// AvgDataControl.sceneRecollectionMode is true and enabled otherwise; they must be assigned by
	/// the time Awake runs.
	/// </summary>
	void Awake() {
		bool isRecollection		= AvgDataControl.sceneRecollectionMode;
		m_SaveButton.enabled	= !isRecollection;
		m_LoadButton.enabled	= !isRecollection;
		m_QSaveButton.enabled	= !isRecollection;
		m_QLoadButton.enabled	= !isRecollection;
	}
	void Start () {
	}
	void Update () {
	}
	public void SetModes( ModeType m ){
		mode		= m;
		switch( mode ) {
		// None: both groups are off and the lock panel stops blocking raycasts.
		case ModeType.None:
			SkipButton.isOn				= false;
			AutoButton.isOn				= false;
			m_ControlButtons.interactable	= false;
			m_ControlButtons.blocksRaycasts	= false;
			m_SystemButtons.interactable	= false;
			m_SystemButtons.blocksRaycasts	= false;
			m_Lockpanel.blocksRaycasts	= false;
			break;
		// Text: both groups are off while the lock panel blocks raycasts.
		case ModeType.Text:
			SkipButton.isOn				= false;
			AutoButton.isOn				= false;
			m_ControlButtons.interactable	= false;
			m_ControlButtons.blocksRaycasts	= false;
			m_SystemButtons.interactable	= false;
			m_SystemButtons.blocksRaycasts	= false;
			m_Lockpanel.blocksRaycasts	= true;
			break;
		// Wait: both groups are usable and receive raycasts, with both toggles off.
		case ModeType.Wait:
			SkipButton.isOn				= false;
			AutoButton.isOn				= false;
			m_ControlButtons.interactable	= true;
			m_ControlButtons.blocksRaycasts	= true;
			m_SystemButtons.interactable	= true;
			m_SystemButtons.blocksRaycasts	= true;
			m_Lockpanel.blocksRaycasts	= true;
			break;
		// Skip and Auto each turn only their own toggle on; control buttons stay interactable but
		// stop blocking raycasts, and system buttons are off.
		case ModeType.Skip:
			SkipButton.isOn				= true;
			AutoButton.isOn				= false;
			m_ControlButtons.interactable	= true;
			m_ControlButtons.blocksRaycasts	= false;
			m_SystemButtons.interactable	= false;
			m_SystemButtons.blocksRaycasts	= false;
			m_Lockpanel.blocksRaycasts	= true;
			break;
		case ModeType.Auto:
			SkipButton.isOn				= false;
			AutoButton.isOn				= true;
			m_ControlButtons.interactable	= true;
			m_ControlButtons.blocksRaycasts	= false;
			m_SystemButtons.interactable	= false;
			m_SystemButtons.blocksRaycasts	= false;
			m_Lockpanel.blocksRaycasts	= true;
			break;
		// Select: control buttons are off, system buttons are usable, and the lock panel stops
		// blocking raycasts.
		case ModeType.Select:
			SkipButton.isOn				= false;
			AutoButton.isOn				= false;
			m_ControlButtons.interactable	= false;
			m_ControlButtons.blocksRaycasts	= false;
			m_SystemButtons.interactable	= true;
			m_SystemButtons.blocksRaycasts	= true;
			m_Lockpanel.blocksRaycasts	= false;
			break;
		default:
			break;
			}
	}
}
}
