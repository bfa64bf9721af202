/*
 * Slides the side menu panel in and out with DOTween and forwards refresh requests to its status
 * and clock handlers. Show activates the object, refreshes both handlers, then tweens the panel
 * from x -180 to 0; Hide tweens it back, and the completion callbacks set isShow.
 */
using UnityEngine;
using DG.Tweening;

using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SideMenuHandler : ComponentsControlBase, IDrawUpdateHandler
{
	[SerializeField]
	private SideMenuDataHandler	m_SideMenuData;		//ステータスデータ
	[SerializeField]
	private SideMenuClockHandler m_SideMenuClock;	//時計
	[SerializeField]
	private RectTransform m_menuPanel;				//操作パネル

	public override void ResetControlComponents ()
	{
		m_menuPanel = null;

		SetControlComponents ();
	}

	public override void SetControlComponents()
	{
		// サイドメニュー
		m_SideMenuData = this.SetCheckComponents<SideMenuDataHandler>(m_SideMenuData, "Datas");
		m_SideMenuClock = this.SetCheckComponents<SideMenuClockHandler>(m_SideMenuClock, "clock");
		m_menuPanel = this.GetComponent<RectTransform>();
	}

	void Awake()
	{
		this.gameObject.SetActive(true);
	}

	void Start ()
	{
	}
	

	void Update ()
	{
	}

	public void Show()
	{
		// オープンしたらアクティブに
		this.gameObject.SetActive(true);
		m_SideMenuData.updateStatus();
		m_SideMenuClock.updateStatus();

		m_menuPanel.anchoredPosition = new Vector2(-180, 0);
		m_menuPanel.DOAnchorPos(new Vector2(0, 0), UIMod.Settings.Instance.Duration(0.5f), false).SetEase(Ease.OutCubic).OnComplete(this.ShowEnd);
	}

	public void ShowEnd() {
        isShow = true;
	}


	public void Hide()
	{
		// This changes DOTween's global default ease for every later tween that sets none; this
		// tween sets InCubic itself.
		DOTween.defaultEaseType = Ease.OutCubic;
		m_menuPanel.anchoredPosition = new Vector2(0, 0);
		m_menuPanel.DOAnchorPos(new Vector2(-180, 0), UIMod.Settings.Instance.Duration(0.3f), false).SetEase(Ease.InCubic).OnComplete(this.HideEnd);
	}
		
	public void HideEnd()
	{
		// Leaves the object active rather than hiding it; only the position at x -180 puts it out
		// of view.
		m_menuPanel.anchoredPosition = new Vector2(-180, 0);
		isShow = false;
		this.gameObject.SetActive(true);
	}

	public void OnDrawUpdate(){
		m_SideMenuData.updateStatus();
		m_SideMenuClock.updateStatus();
	}



}
