/*
 * Modal help viewer that pages through a list of help images. ShowHelp stores the image names and
 * sets the page range, and Show makes this the modal window and draws the current page. DataDraw
 * loads "helpimage/<name>.png" for the page held by the page object. Every frame, a right-click
 * sends a left-button click to the hide button, so it closes the viewer the same way.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using CoreSystem;

//ヘルプ画面
public class HelpControl : ComponentsControlBase {

	[SerializeField]
	private PageObject2Handler	m_PageObject2;
	[SerializeField]
	private RawImage m_RawImage;
	[SerializeField]
	private GameObject m_HideButton;

	public UnityEngine.Events.UnityEvent OnShow;
	public UnityEngine.Events.UnityEvent OnHide;

	string[] HelpImages;

	///<summary> Reset Control </summary>
	public override void ResetControlComponents()
	{
		m_PageObject2 = null;
		m_RawImage = null;
		m_HideButton = null;
		SetControlComponents();
	}

	///<summary> コンポーネント検索ヘルパー </summary>
	public override void SetControlComponents()
	{
		m_PageObject2 = CheckComponents(m_PageObject2,"PageObject2");
		m_RawImage = CheckComponents(m_RawImage,"RawImage");
		m_HideButton = CheckGameObjects(m_HideButton,"HideButton");
	}

	void Awake()
	{
		// Resets the position and starts hidden; the view appears only through Show.
		this.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		this.gameObject.SetActive(false);
		m_isShow = false;
	}

	void OnDestroy()
	{
	}

	// Use this for initialization
	void Start () {
	}

	public void ShowHelp(string[] lp)
	{
		HelpImages = lp;
		m_PageObject2.pages = 0;
		// An empty list gives pageMax -1, and DataDraw would then index past the end of the array.
		m_PageObject2.pageMax = HelpImages.Length - 1;
		Show();
	}

	//ウィンドウ表示
	public void Show()
	{
		// Registers as the modal before showing; Hide calls restorModal after deactivating, in the
		// reverse order.
		CoreModal.setModal(this);

		m_isShow = true;
		DataDraw();
		this.gameObject.SetActive(true);
	}
	//ウィンドウを隠す
	public void Hide()
	{
		this.gameObject.SetActive(false);
		m_isShow = false;
		CoreModal.restorModal(this);
	}

	//表示
	public void DataDraw()
	{
		// The image is loaded only when this method is called, so a page change needs another call
		// to show the new image.
		m_RawImage.texture = binaryLoad.Load<Texture2D>("helpimage/" + HelpImages[m_PageObject2.pages] + ".png");
	}

	// Update is called once per frame
	void Update () {
		//モーダルがあるかどうか・表示中かどうか・マウスがクリックされていなか・右クリックされたか・イベントシステムがあるかどうか
		if (CoreModal.checkModal(this) && m_isShow && !Input.GetMouseButton(0) && Input.GetMouseButtonDown(1) && EventSystem.current != null)
		{
			//ポインターイベントデータを作る
			PointerEventData data = new PointerEventData(EventSystem.current);
			//ポインターイベントデータに左ボタンを設定
			data.button = PointerEventData.InputButton.Left;

			//hideで指定したGameObjectに対して、OnPointerClick命令を要請
			ExecuteEvents.Execute<IPointerClickHandler>(m_HideButton, data, ExecuteEvents.pointerClickHandler);
		}
	}
}
