/*
 * Shows the scrolling backlog of past lines. Awake builds a fixed pool of lineMax panels under the
 * back panel, and DrawLog fills them from a static history list that SetLog appends to and trims.
 * Because that list is static, every instance of the class shares the same history. Show and Hide
 * open and close the window, register and release it with CoreModal, and start or stop voice
 * playback through soundManager. While the window is open, a right click in Update presses the
 * logButton child.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CoreSystem;
using FileLoader;
using static binaryLoad;

namespace AvgSystem
{
	/// <summary>
	/// AVGでLOG画面表示のクラス
	/// </summary>
	public class AvgCanvasLogControl : ComponentsControlBase {
		/// <summary>
		/// ログ表示用パネル生成数
		/// </summary>
		[SerializeField]private	int					lineMax		= 50;
		private	avgDataControlUser					controlData;

		[SerializeField]private GameObject				m_logPanel;
		[SerializeField]private GameObject				m_logObject;
		/// <summary>
		/// Pool built in Awake; SetLog and DrawLog both use its length, so Awake has to run before
		/// either is called.
		/// </summary>
		private GameObject[]							m_logPanels;
		[SerializeField]private RectTransform			m_logBackPanel;
		[SerializeField]private Scrollbar				m_logScrollbar;
		/// <summary>
		/// ログ情報の保管用リスト
		/// </summary>
		private static	List<LogControlData>			backLog				= new List<LogControlData>();
		public  bool									logWindowEnable;
		public class LogControlData{
			public string	text					= string.Empty;
			public string	voice					= string.Empty;
			public string	name					= string.Empty;
			public LogControlData(){}
			public LogControlData(string nm, string tx, string vc){
				SetData( nm, tx, vc );
			}
			//	ログリストのデータを保管
			public void	SetData(string nm, string tx, string vc){
				text					= tx;
				voice					= vc;
				name 					= nm;
			}
		}
		// "LogObject"の"panel"コンポーネント取得
		public override void ResetControlComponents(){
			m_logBackPanel		= null;
			m_logScrollbar		= null;
			m_logObject			= null;
			SetControlComponents();
		}
		/// <summary>
		/// "LogObject"の"panel"コンポーネント設定
		/// </summary>
		public override void	SetControlComponents() {
            m_logBackPanel		= CheckComponents<RectTransform>(m_logBackPanel, "logObject/logPanel/Panel");
            m_logScrollbar		= CheckComponents<Scrollbar>(m_logScrollbar, "logObject/logScrollbar");
			m_logObject			= CheckGameObjects(m_logObject, "logObject");
		}

		void Awake(){
			m_logPanels			= new GameObject[lineMax];
			bool bg				= false;
			// Panels are placed 80 units apart upward from y 0 and alternate their colour through
			// SetColor, starting with false.
			for( int i = 0 ; i < lineMax; i++ ){
				m_logPanels[i]		= GameObject.Instantiate(m_logPanel);
				m_logPanels[i].transform.SetParent( m_logBackPanel.gameObject.transform );
				m_logPanels[i].transform.localScale					= Vector3.one;
				m_logPanels[i].GetComponent<RectTransform>().anchoredPosition=new Vector2(0, (i*80));
				m_logPanels[i].GetComponent<AvgLogPanelHandler>().SetColor(bg);
				bg = !bg;
			}

			// Draws once so the panels match any history already in the static list, then hides
			// the window until Show is called.
			DrawLog();
			m_logObject.SetActive(false);
			canvasGroup.blocksRaycasts	= false;
		}
		void Start() {
		}
		void Update() {
			// When checkModal accepts this object, the log is shown, the left button is not held
			// and the right button went down this frame, a left-button click is sent to the
			// logButton child, so a right click acts like pressing that button.
			if( CoreModal.checkModal( this ) 
				&& m_isShow 
				&& !Input.GetMouseButton(0)
				&& Input.GetMouseButtonDown( 1 ) 
				&& EventSystem.current != null ){
				PointerEventData p						= new PointerEventData( EventSystem.current );
				p.button								= PointerEventData.InputButton.Left;
				ExecuteEvents.Execute( transform.Find( "logObject/logButton" ).gameObject, p, ExecuteEvents.pointerClickHandler );
			}
		}

		/// <summary>
		/// リストにログ情報を更新
		/// </summary>
		public void SetLog(string nm, string tx, string vc){
			//	新規ログ保存時
			if( tx != string.Empty ){
				// Once the count exceeds the panel count the oldest entry is dropped, so the list
				// never holds more entries than there are panels.
				backLog.Add( new LogControlData( nm, tx, vc ));
				if( backLog.Count > m_logPanels.Length ) 
					backLog.RemoveAt( 0 );
				DrawLog();
			}
		}

		/// <summary>
		/// ログ画面の表示
		/// </summary>
		public void Show(){
			//	ログ画面の開始
			if( !m_isShow ){
				// The m_isShow check makes a second Show while the window is open do nothing.
				m_isShow					= true;
				CoreModal.setModal( this );
                canvasGroup.blocksRaycasts	= true;

				m_logObject.SetActive(true);

				//	ログの位置を設定
				soundManager.StorVoice();
				// Scroll value 0 and anchored position (0, 0) reset the view each time it opens.
				m_logScrollbar.value		= 0;
				rectTransform.anchoredPosition
											=new Vector2( 0, 0 );
				ShowEnd();
			}
		}
		// 表示起動完了時、起動後やる処理をここにかく
		protected void ShowEnd(){
		}
		/// <summary>
		/// ログ画面の消去
		/// </summary>
		public void Hide(){
			soundManager.StopVoice();
			HideEnd();
		}
		// 消し画面が閉じた時、について
		protected void HideEnd(){
			rectTransform.anchoredPosition	=new Vector2(1280, 720);
			logWindowEnable					= false;
			canvasGroup.blocksRaycasts		= false;
			m_logObject.SetActive(false);
			m_isShow						= false;
			CoreModal.restorModal( this );
		}

		public void DrawLog(){
			int lineY						= 0;
			// Walks the history from newest to oldest, so panel 0 holds the latest line; panels
			// beyond the history length are hidden.
			int i							= backLog.Count-1;
			for( int j = 0; j < m_logPanels.Length; j++ ){
				if( i >= 0 ){
					m_logPanels[j].GetComponent<AvgLogPanelHandler>().SetLogView(backLog[i]);
					m_logPanels[j].SetActive(true);
					lineY			+= 80;
				}else{
					m_logPanels[j].SetActive(false);
				}
				i--;
			}
			// Content height is 80 per shown line but never below 720; for example, 3 lines give
			// 240, raised to 720, while 12 lines give 960.
			if( lineY < 720 ){
				lineY				= (int)720;
			}
			m_logBackPanel.sizeDelta
								= new Vector2( 1280, lineY );
		}
	}
}
