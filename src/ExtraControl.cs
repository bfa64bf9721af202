/*
 * Is the root of the extra scene. The static modes and pages fields are shared with the sub-pages
 * that implement IExtraHandler. Because they are static, the last selection persists across scene
 * loads. Init activates the page for the current mode, runs its Init and marks its toggle. The
 * other methods leave the scene through SceneEasyControl.
 */
using AvgSystem;
using CoreSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ExtraControl : SceneControlBase, IPointerClickHandler
{
	public static int modes = 0;
	[SerializeField]
	private GameObject[] m_Mode;			//Modeページ
	[SerializeField]
	private ToggleGroup m_PagesButton;	//ページ選択ボタン
	public static int pages = 0;	//page

	//＝＝＝ SceneControlBase ＝＝＝
	public override void ResetControlComponents()
	{
		m_PagesButton = null;
		SetControlComponents ();
	}

	public override void SetControlComponents()
	{
		m_PagesButton = CheckComponents(m_PagesButton,"Panel/Main/Pages");

	}

	//＝＝＝ MonoBehaviour ＝＝＝
	void Start()
	{
		Init ();
	}

	void Update()
	{
	}

	void OnDisable()
	{

	}

	//＝＝＝ Original ＝＝＝
	public void Init()
	{
		m_Mode[modes].SetActive (true);
		m_Mode[modes].GetComponent<IExtraHandler>().Init ();
		// Mode toggles are named from zero (Toggle0), unlike the sub-pages' page toggles, which
		// start at Toggle1.
		coreToggleExpander.SetToggleGroup (m_PagesButton, "Toggle" + modes);
	}

	public void SetPages(int n)
	{
		pages = n;
	}

	public void SetMode(int n)
	{
		modes = n;
		// Changing the mode always returns to the first page.
		pages = 0;
	}


	public void GoNodes(int n)
	{
		GetComponent<SceneEasyControl> ().Hide (n.ToString(), SceneEasyControl.JUMPTYPE.Node);
	}

	public void OnReturnTitle()
	{
		AvgDataControl.sceneRecollectionMode = false;
		GetComponent<SceneEasyControl> ().Hide("title2scene", SceneEasyControl.JUMPTYPE.Scene);
	}

	//ビューワに遷移
	public void OnViewScene(coreButtonEventData ev)
	{
		// The viewer's images are passed through a static field before the scene changes, using
		// the image log for the clicked button's name.
		ImageViewerControl.Images = gameDatas.Instance.systemData.avgDataControl.GetImageLog2(ev.selectTarget.name).ToArray();
		GetComponent<SceneEasyControl> ().Hide("ImageViewer", SceneEasyControl.JUMPTYPE.Scene);
	}

	//＝＝＝ SceneControlBase ＝＝＝
	public override void Show(){
		m_isShow = true;
	}
	public override void ShowEnd(){}
	public override void Hide(){
		//SE FADEOUT
		SoundManager5.Instance.SetFadeOutPlayBgm(1f);
		SoundManager5.Instance.StopAllwoBgm();
		m_isShow = false;
	}
	public override void HideEnd(){}
	public void OnPointerClick(PointerEventData eventData)
	{
		if (eventData.button == PointerEventData.InputButton.Right)
		{
			// A right click acts as a click on the return button, which is found by its path.
			ExecuteEvents.Execute<IPointerClickHandler>(GameObject.Find("Main/ButtonRet"), new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
		}
	}
}
