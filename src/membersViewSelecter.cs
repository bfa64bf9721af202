/*
 * Builds and drives a party display of six front unit panels and fifteen back panels, all cloned
 * from one prefab; the back panels sit under a separate status strip. The current selection lives
 * in the static memberStatusControl.selectId. Clicks, AutoSelect and SetSelect write it, and
 * SetSelectUpdate passes the matching flag to every panel's unitBlockControl. SetViewMode
 * configures each panel's click, drag and alpha settings. updateStatus and updateDrugStatus fill
 * the panels from the shared gameDatas party list, and updateDrugStatus first rewrites that list
 * through setBackMember. onViewMode and onViewModeend run the DOTween slide and resize animations
 * for each mode change.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CoreSystem;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
public class membersViewSelecter : ComponentsControlBase, IDrawUpdateHandler
{
	public UnityEngine.GameObject[] panels
	{
		get
		{
			return m_panels;
		}
	}

	public UnityEngine.GameObject[] spanels
	{
		get
		{
			return m_spanels;
		}
	}

	public UnityEngine.GameObject statusUp
	{
		get
		{
			return m_memberStatusUp;
		}
	}


	/// <summary>
	/// フィールドや部分クラス、スタティック含めた宣言、定義する場合はこの上に記入
	/// フィールド等の初期化 & Setはこの下
	/// </summary>

	protected UnityEngine.GameObject[] m_panels = new UnityEngine.GameObject[6];
	/// <summary>
	/// Back-row panels; their drag data runs from 6 to 20, continuing after the six front slots, so
	/// each value indexes the party member list directly.
	/// </summary>
	protected UnityEngine.GameObject[] m_spanels = new UnityEngine.GameObject[15];

	[UnityEngine.SerializeField] protected UnityEngine.GameObject m_prefabs = null;
	[UnityEngine.SerializeField] protected UnityEngine.GameObject m_memberStatusUp = null;
	/// <summary>
	/// Last mode passed to onViewMode or onViewModeend; starts at -1 until one of them runs.
	/// </summary>
	public int viewMode = -1;
	// 表示中フラグ
	public int viewModeMember = 0;
	// 表示モード

	[UnityEngine.SerializeField] private bool m_interactable = true;	// インタラクターなのか？
	/// <summary>
	/// When set, Awake switches straight to view mode 2.
	/// </summary>
	[UnityEngine.SerializeField] private bool m_fix = false;			/// 固定された表示モード

	public bool isExchange = false;
	public GameObject RightClickCaster = null;

	//入れ替え時
	public bool autoSelect = false;

	/// \en::Instance Event  \enden
	/// \ja::インスタンスイベント \endja
	public coreButtonEvent		PointerClick;											///< クリック押下
	public ComponentsControlBase.CallBakEndEvent EndPointerClick;						///< クリック押下終了

	public ComponentsControlBase.CallBakEndEvent				OnEndEvent;				///< コールバック

	public bool interactable
	{
		get
		{
			return m_interactable;
		}
	}

	/// <summary>
	/// Passes null into both lookups so SetControlComponents resolves the prefab and the status
	/// strip again by name.
	/// </summary>
	public override void ResetControlComponents()
	{
		m_prefabs = null;
		m_memberStatusUp = null;

		SetControlComponents();
	}

	public override void SetControlComponents()
	{
		m_prefabs = CheckAttachPrefab(m_prefabs, "unitBlockPrefab");
		m_memberStatusUp = CheckGameObjects(m_memberStatusUp, "memberStatusUp");
	}

	/// <summary>
	/// Needs m_prefabs and m_memberStatusUp already assigned, since every clone and the back-row
	/// parent come from them.
	/// </summary>
	void Awake()
	{
		for ( int i = 0; i < 6; i++ )
		{
			m_panels[i] = GameObject.Instantiate( m_prefabs ) as GameObject;
			m_panels[i].transform.SetParent( this.gameObject.transform );
			m_panels[i].transform.localScale = UnityEngine.Vector3.one ;
			m_panels[i].name = "front"+i;
			// Front slots are spaced 210 apart from x 115, so slot 0 sits at 115 and slot 5 at
			// 1165, all at y -160.
			m_panels[i].GetComponent<RectTransform>().anchoredPosition = new UnityEngine.Vector2( 115.0f + ( 210.0f * (float)i ), -160.0f );
			m_panels[i].GetComponent<unitBlockControl>().enableEvent = true;
			m_panels[i].GetComponent<unitBlockControl>().allReset();
			// ドラックオブジェクトに格納しているストック用変数
			coreDrugExpander drug = m_panels[i].GetComponent<coreDrugExpander>();
			// The slot index stored here is what OnPointerClickEvent reads back to find the
			// clicked party member.
			drug.DragData = i;
			drug.enableDrag = false;
			drug.enableEnter = false;
			drug.enableExit = false;
			drug.enableClick = true;
			drug.dragLockType = coreDrugExpander.LockType.horizontal;
		}
		for ( int i = 0; i < m_spanels.Length; i++ )
		{
			m_spanels[i] = GameObject.Instantiate( m_prefabs ) as GameObject;
			// Back panels are children of the status strip, so showing, hiding or resizing the
			// strip affects all of them together.
			m_spanels[i].transform.SetParent( m_memberStatusUp.transform );
			m_spanels[i].transform.localScale = UnityEngine.Vector3.one ;
			m_spanels[i].name = "back"+i;
			m_spanels[i].GetComponent<unitBlockControl>().enableEvent = true;
			m_spanels[i].GetComponent<unitBlockControl>().allReset();
			// ドラックオブジェクトに格納しているストック用変数
			coreDrugExpander drug = m_spanels[i].GetComponent<coreDrugExpander>();
			drug.DragData = i + 6;
			drug.enableDrag = false;
			drug.enableEnter = false;
			drug.enableExit = false;
			drug.enableClick = true;
			drug.retrunPos = false;
		}
		// The strip starts hidden; unitSubMoveUp is what shows it again.
		m_memberStatusUp.SetActive(false);
		if ( m_fix )
		{
			SetViewMode( 2 );
		}

	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Each draw update refills the front row and hides every back panel.
	/// </summary>
	public void OnDrawUpdate()
	{
		updateStatus();
	}
	/// \en::Setting event  \enden
	/// \ja::イベントを設定 \endja
	public void SetEndEvent(CallBakEndEvent om )
	{
		OnEndEvent = om;
	}
	/// \en::Selected unit automatic \enden
	/// \ja::選択状態にあるユニットを自動選択 \endja
	public void AutoSelect()
	{
		// Takes the first party entry that is not -1; if every entry is -1, selectId keeps its old
		// value.
		foreach ( var id in gameDatas.Instance.userData.PlayerPartyData.member )
		{
			if ( id != -1 )
			{
				memberStatusControl.selectId = id;
				break;
			}
		}
		SetSelectUpdate();
	}
	/// \en::Selection settings  \enden
	/// \ja::選択状態を設定 \endja
	public void SetSelect( int n )
	{
		// 空欄をタッチしていたら-1
		if ( n == -1 )
		{
			memberStatusControl.selectId = -1;
		}
		else
		{
			// 何かあるのならそのIDナンバー
			memberStatusControl.selectId = gameDatas.Instance.userData.PlayerPartyData.member[n];
		}
		SetSelectUpdate();
	}
	/// \en::Update [function] \enden
	/// \ja::選択状態をアップデート \endja
	public void SetSelectUpdate()
	{
		// With no selection, every panel is flagged selected; otherwise only panels whose
		// chardataId equals the selected id are.
		if ( memberStatusControl.selectId != -1 )
		{
			for ( int i = 0; i < m_panels.Length; i++ )
			{
				unitBlockControl unit = m_panels[i].GetComponent<unitBlockControl>();
				if ( unit.chardataId == memberStatusControl.selectId )
				{
					unit.selectUnits = true;
				}
				else
				{
					unit.selectUnits = false;
				}

				unit.SetViewMode();
			}
			for ( int i = 0; i < m_spanels.Length; i++ )
			{
				unitBlockControl unit = m_spanels[i].GetComponent<unitBlockControl>();
				if ( unit.chardataId == memberStatusControl.selectId )
				{
					unit.selectUnits = true;
				}
				else
				{
					unit.selectUnits = false;
				}
				unit.SetViewMode();
			}
		}
		else
		{
			for ( int i = 0; i < m_panels.Length; i++ )
			{
				unitBlockControl unit = m_panels[i].GetComponent<unitBlockControl>();
				unit.selectUnits = true;
				unit.SetViewMode();
			}
			for ( int i = 0; i < m_spanels.Length; i++ )
			{
				unitBlockControl unit = m_spanels[i].GetComponent<unitBlockControl>();
				unit.selectUnits = true;
				unit.SetViewMode();
			}
		}
	}
	/// \en::Use interaction Interactable  \enden
	/// \ja::インタラクト可能に設定 \endja
	public void SetInteractable( bool b )
	{
		m_interactable = b;
		// The front loop is fixed at six, matching the size of m_panels.
		for ( int i = 0; i < 6; i++ )
		{
			m_panels[i].GetComponent<coreDrugExpander>().interactable = m_interactable;
		}
		for ( int i = 0; i < m_spanels.Length; i++ )
		{
			m_spanels[i].GetComponent<coreDrugExpander>().interactable = m_interactable;
		}
	}

	/// <summary>
	/// 編成を起動する場合はこちらを使用
	/// 飛び出し無し
	/// </summary>
	/// <param name="md">表示モード</param>
	public void SetViewMode( int md )
	{
		// Any value other than 0, 1 or 2 changes nothing.
		switch ( md )
		{
			// Mode 0 makes the front images transparent and keeps clicks, gives the panels
			// unitBlockControl mode 1, moves the strip to y -50 and hides the back row through
			// updateStatus.
			case 0: // 陣営編成のみ表示
				{
					for ( int i = 0; i < 6; i++ )
					{
						{
							Color color = m_panels[i].GetComponent<Image>().color;
							color.a = 0.0f;
							m_panels[i].GetComponent<Image>().color = color;
							coreDrugExpander drug = m_panels[i].GetComponent<coreDrugExpander>();
							drug.enableDrag = false;
							drug.enableEnter = false;
							drug.enableExit = false;
							drug.enableClick = true;
							drug.dragLockType = coreDrugExpander.LockType.horizontal;
							drug.SetSnapPos();
							drug.interactable = m_interactable;
							drug.RightClickCaster = RightClickCaster;
							drug.SetClick( OnPointerClickEvent );
							m_panels[i].GetComponent<unitBlockControl>().SetViewMode( 1 );
						}
					}
					unitBlockControl.selectUnitsMode = false;
					m_memberStatusUp.GetComponent<RectTransform>().anchoredPosition = new UnityEngine.Vector2( 0.0f, -50.0f );
					updateStatus();
				}
				break;
			// Mode 1 makes both rows clickable with no drag lock, gives the front and back panels
			// unitBlockControl modes 2 and 3, raises the strip to y 105 and refills the back row.
			case 1:
				{
					for ( int i = 0; i < 6; i++ )
					{
						{
							Color color = m_spanels[i].GetComponent<Image>().color;
							color.a = 1.0f;
							m_panels[i].GetComponent<Image>().color = color;
							coreDrugExpander drug = m_panels[i].GetComponent<coreDrugExpander>();
							drug.enableDrag = false;
							drug.enableEnter = false;
							drug.enableExit = false;
							drug.enableClick = true;
							drug.dragLockType = coreDrugExpander.LockType.none;
							drug.SetSnapPos();
							drug.interactable = m_interactable;
							drug.SetClick( OnPointerClickEvent );

							m_panels[i].GetComponent<unitBlockControl>().SetViewMode( 2 );
						}
					}
					for ( int i = 0; i < m_spanels.Length; i++ )
					{
						{
							Color color = m_spanels[i].GetComponent<Image>().color;
							color.a = 1.0f;
							m_spanels[i].GetComponent<Image>().color = color;
							coreDrugExpander drug = m_spanels[i].GetComponent<coreDrugExpander>();
							drug.enableDrag = false;
							drug.enableEnter = false;
							drug.enableExit = false;
							drug.enableClick = true;
							drug.dragLockType = coreDrugExpander.LockType.none;
							drug.interactable = m_interactable;
							drug.SetClick( OnPointerClickEvent );
							m_spanels[i].GetComponent<unitBlockControl>().SetViewMode( 3 );
						}
					}
					unitBlockControl.selectUnitsMode = true;
					m_memberStatusUp.GetComponent<RectTransform>().anchoredPosition = new UnityEngine.Vector2( 0.0f, 105.0f );
					// This call also rewrites the shared party list through setBackMember.
					updateDrugStatus();
				}
				break;
			// Mode 2 is like mode 0, but front clicks are turned off and each front panel is moved
			// to y 0, keeping its x.
			case 2:
				{
					for ( int i = 0; i < 6; i++ )
					{
						{
							Color color = m_panels[i].GetComponent<Image>().color;
							color.a = 0.0f;
							m_panels[i].GetComponent<Image>().color = color;
							coreDrugExpander drug = m_panels[i].GetComponent<coreDrugExpander>();
							drug.enableDrag = false;
							drug.enableEnter = false;
							drug.enableExit = false;
							drug.enableClick = false;
							drug.dragLockType = coreDrugExpander.LockType.horizontal;
							drug.SetSnapPos();
							drug.interactable = m_interactable;
							drug.RightClickCaster = RightClickCaster;
							drug.SetClick( OnPointerClickEvent );
							RectTransform rep = m_panels[i].GetComponent<RectTransform>();
							UnityEngine.Vector2 pos = rep.anchoredPosition;
							pos.y = 0.0f;
							rep.anchoredPosition = pos;
						}
					}
					unitBlockControl.selectUnitsMode = false;
					m_memberStatusUp.GetComponent<RectTransform>().anchoredPosition = new UnityEngine.Vector2( 0.0f, -50.0f );
					updateStatus();
				}
				break;
		}
	}
	/// <summary>
	/// Rebuilds the party list as the first six slots unchanged, followed by every character with
	/// state above 0 that is not among those six. For example, with slots [3,-1,-1,-1,-1,-1] and
	/// characters 3, 5 and 7 all in state 1, the result is [3,-1,-1,-1,-1,-1,5,7].
	/// </summary>
	public void setBackMember()
	{
		var charaInfos = gameDatas.Instance.userData.CharaData;
		//パーティ編成
		var members = gameDatas.Instance.userData.PlayerPartyData.member;
		// 新規リラクターパーティ配列
		var NewCharMemberList = new List<int>();

		// 手前６体をNewCharMemberListに移す。
		for ( int i = 0; i < 6; i++ )
		{
			NewCharMemberList.Add( members[i] );
		}

		// Membership is checked against this copy of the first six, so ids appended in the loop
		// below do not change the check.
		var checkMemberList = new List<int>( NewCharMemberList ); // C#のリスト型はこれで値とコピーができる。

		for ( int i = 0; i < charaInfos.Count; i++ )
		{
			// リラクター配列の配列要素IDをみているのではなく、
			// リラクター配列の配列要素が持ってるIDをみていることが重要！

			if ( !checkMemberList.Contains( charaInfos[ i ].id ) )
			{
				if ( charaInfos[ i ].state > 0 )   //基本は０
				{
					NewCharMemberList.Add( charaInfos[ i ].id );
				}
			}
		}
		// リラクター配列を最新のに書き換える.
		gameDatas.Instance.userData.PlayerPartyData.member = NewCharMemberList;
	}

	/// <summary>
	/// 下に配置されているユニットの　処理関数
	/// 編成画面上ではない
	/// </summary>
	public void updateDrugStatus()
	{
		setBackMember();
		PlayerPartyDataSet memberParty = gameDatas.Instance.userData.PlayerPartyData;

		for ( int i = 0; i < 6; i++ )
		{
			if ( memberParty.member[i] != -1 )   // 手前６体まではすでに配置されているから、-1 配列は当然配置されているのだろう
			{
				// Party entries are used directly as indexes into CharaData.
				CharaDataSet charStatus = gameDatas.Instance.userData.CharaData[memberParty.member[i]];

				m_panels[i].GetComponent<unitBlockControl>().show( charStatus ,memberParty.limitBreak );
			}
			else
			{
				m_panels[i].GetComponent<unitBlockControl>().hide();
			}
		}
		// 空白を整理しまくる。
		int count = 0;
		// Counts the filled entries after the six front slots; this count sets the width used to
		// center the back row.
		for ( int i = 6; i < memberParty.member.Count; i++ )
		{
			if ( memberParty.member[i] != -1 )
			{
				count++;
			}
		}

		int eg = 6;
		for ( int i = 0; i < m_spanels.Length; i++ )
		{
			if ( m_spanels[i] != null )
			{
				if ( eg < memberParty.member.Count )
				{
					// Centers the filled panels across 1280 units, 80 apart, in integer
					// arithmetic. With 5 filled entries the row starts at (1280-400)/2 = 440, and
					// panel 4 lands at 760.
					var centerpos = ( ( 1280 - ( 80 * count ) ) / 2 ) + ( 80 * i );

					m_spanels[i].GetComponent<unitBlockControl>().anchoredPosition = new UnityEngine.Vector2( centerpos, 2.5f );

					CharaDataSet charStatus = gameDatas.Instance.userData.CharaData[memberParty.member[eg]];
					m_spanels[i].GetComponent<unitBlockControl>().show( charStatus ,memberParty.limitBreak );
					m_spanels[i].SetActive( true );
				}
				else
				{
					m_spanels[i].SetActive( false );
				}
			}
			// eg advances on every pass, so it always equals i + 6 and pairs back panel i with
			// party entry i + 6; entries past 20 are never shown.
			eg++;
		}
	}
	/// <summary>
	/// 上に配置されているユニットの 処理.
	/// 編成画面
	/// </summary>
	public void updateStatus()
	{
		PlayerPartyDataSet memberParty = gameDatas.Instance.userData.PlayerPartyData;

		for ( int i = 0; i < 6; i++ )
		{
			if ( memberParty.member[i] != -1 )
			{
				CharaDataSet charStatus = gameDatas.Instance.userData.CharaData[memberParty.member[i]];

				m_panels[i].GetComponent<unitBlockControl>().show( charStatus ,memberParty.limitBreak );
			}
			else
			{
				m_panels[i].GetComponent<unitBlockControl>().hide();
			}
		}

		for ( int i = 0; i < m_spanels.Length; i++ )
		{
			m_spanels[i].SetActive( false );
		}
	}
	/// <summary> 
	/// 下から上への移動
	/// </summary>
	public void unitMoveUp()
	{
		RectTransform screen = null;

		for ( int i = 0; i < 6; i++ )
		{
			screen = m_panels[i].GetComponent<RectTransform>();

			{
				var a = screen.anchoredPosition;
				var b = screen.anchoredPosition;
				// Each front panel starts one panel-height below its place and eases up to y 0.
				// The delay grows by 0.05 per slot, so slot 5 starts 0.25 later than slot 0.
				a.y = -screen.sizeDelta.y;
				screen.anchoredPosition = a;
				b.y = 0.0f;
				screen.DOAnchorPos( b, UIMod.Settings.Instance.Duration( 0.5f), false ).SetDelay( 0.05f * (float)i).SetEase( Ease.OutCubic );
			}
		}

	}
	/// <summary>
	/// 上から下への移動
	/// </summary>
	public void unitMoveDown()
	{
		RectTransform screen = null;


		for ( int i = 0; i < 6; i++ )
		{
			screen = m_panels[i].GetComponent<RectTransform>();

			{
				var a = screen.anchoredPosition;
				var b = screen.anchoredPosition;
				var c = screen.sizeDelta;
				a.y = 0.0f;
				screen.anchoredPosition = a;
				b.y = -c.y;
				// The reverse slide is linear and has no per-slot delay.
				screen.DOAnchorPos( b, UIMod.Settings.Instance.Duration( 0.2f), false ).SetEase( Ease.Linear );
			}

		}
	}

	/// <summary>
	/// 陣形を入れ替えた画面の　表示全てが不透明に
	/// </summary>
	public void unitSubMoveUp()
	{
		m_memberStatusUp.SetActive( true );
		RectTransform retTrans = m_memberStatusUp.GetComponent<RectTransform>();

		// The strip grows from height 0 to 70 at a fixed width of 1280.
		retTrans.sizeDelta = new UnityEngine.Vector2( 1280.0f, 0.0f );

		UnityEngine.Vector2 to = new UnityEngine.Vector2( 1280.0f, 70.0f );
		{
			retTrans.DOSizeDelta( to, UIMod.Settings.Instance.Duration( 1.0f ), false ).SetEase( Ease.OutCubic );
		}
	}
	/// <summary>
	/// 陣形を入れ替えた画面の　表示全てが透明になる
	/// </summary>
	public void unitSubMoveDown()
	{
		// Does nothing while the strip is inactive. Otherwise it shrinks the strip from 70 to 0
		// and then hides it through unitSubMoveEnd.
		if ( m_memberStatusUp.activeSelf )
		{
			RectTransform retTrans = m_memberStatusUp.GetComponent<RectTransform>();
			retTrans.sizeDelta = new UnityEngine.Vector2( 1280.0f, 70.0f );
			UnityEngine.Vector2 to = new UnityEngine.Vector2( 1280.0f, 0.0f );
			{
				retTrans.DOSizeDelta( to, UIMod.Settings.Instance.Duration( 0.2f ), false ).SetEase( Ease.Linear ).OnComplete( unitSubMoveEnd );
			}
		}
	}

	public void unitSubMoveEnd()
	{
		m_memberStatusUp.SetActive( false );
	}

	IEnumerator initMotion0()
	{
		// Raycasts stay blocked while the slide-in plays and are restored after the scaled 1.2
		// wait, with any auto-selection done first.
		canvasGroup.blocksRaycasts = false;
		updateDrugStatus();
		SetViewMode( viewModeMember );
		unitSubMoveDown();
		unitMoveUp();
		isExchange = false;
		yield return new WaitForSeconds( UIMod.Settings.Instance.Duration( 1.2f ) );
		if ( autoSelect )
		{
			AutoSelect();
		}
		canvasGroup.blocksRaycasts = true;
	}
	IEnumerator initMotion1()
	{
		// Same sequence as initMotion0, but it shows the front row only, forces mode 1 and opens
		// the strip instead of closing it.
		canvasGroup.blocksRaycasts = false;
		updateStatus();
		SetViewMode( 1 );
		unitSubMoveUp();
		unitMoveUp();
		isExchange = false;
		yield return new WaitForSeconds( UIMod.Settings.Instance.Duration( 1.2f ) );
		if ( autoSelect )
		{
			AutoSelect();
		}
		canvasGroup.blocksRaycasts = true;
	}
	IEnumerator initMotion5()
	{
		unitSubMoveDown();
		unitMoveDown();
		isExchange = false;
		yield break;
	}


	/// <summary>
	/// Modes 0 and 1 run their coroutines; mode 5 closes the strip and slides the front row down at
	/// once; modes 2 to 4 only record the value.
	/// </summary>
	public void onViewMode( int m )
	{
		viewMode = m;

		switch( viewMode )
		{
			case 0:
				{
					StartCoroutine( initMotion0() );
				}
				break;
			case 1:
				{
					StartCoroutine( initMotion1() );
				}
				break;
			case 2:
				break;
			case 3:
				break;
			case 4:
				break;
			case 5:
				{
					unitSubMoveDown();
					unitMoveDown();
					isExchange = false;
				}
				break;
		}
	}

	public void onViewModeend( int m )
	{
		viewMode = m;

		switch( viewMode )
		{
			case 0:
				{
					if ( autoSelect )
					{
						AutoSelect();
					}
				}
				break;
			// Switches to the exchange layout, with both rows clickable and the strip opened, and
			// marks the screen as exchanging.
			case 2:
				{
					SetViewMode( 1 );
					unitSubMoveUp();
					unitMoveUp();
					isExchange = true;
				}
				break;
			case 3:
				{
					SetViewMode( 0 );
					unitSubMoveEnd();
					unitMoveUp();
					// Mode 3 returns to layout 0 and hides the strip at once without animation,
					// then records viewMode as 1.
					viewMode = 1;
					isExchange = false;
				}
				break;
			case 4:
				{
					if ( viewModeMember != 0 )
					{
						SetViewMode( viewModeMember );
						unitSubMoveEnd();
						unitMoveUp();
					}
					isExchange = false;
				}
				break;
			case 1:
				break;
		}
	}
	// pointerがclick状態になったとき
	public void OnPointerClickEvent( coreButtonEventData ev )
	{
		// Acts only on a left click that did not end a drag.
		if ( ev.eventData.dragging == false && ev.eventData.button == PointerEventData.InputButton.Left )
		{
			var membrNo = (int)( ev.selectTarget.GetComponent<coreDrugExpander>().DragData );
			int memberId = gameDatas.Instance.userData.PlayerPartyData.member[membrNo];
			// Clicking the member that is already selected does nothing and raises no PointerClick
			// event.
			if ( memberStatusControl.selectId != memberId )
			{
				SetSelect( membrNo );
				PointerClick.Invoke( ev );
			}
		}
	}
}
