/*
 * Drives a side menu that switches between dungeon and home buttons and forwards scene changes to
 * SceneControl. It also runs a sleep sequence. During sleep, input is locked and the screen fades
 * to black. Party members recover, the turn advances, and the screen fades back in.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;
using System.Collections;
using DG.Tweening;

public class SideMenuControl : ComponentsControlBase
{
	[SerializeField]
	private SideMenuHandler sideMenu;

	[SerializeField]
	private GameObject	m_dungeon_Button;

	[SerializeField]
	private GameObject	m_home_Button;

	[SerializeField]
	private Image		m_frontImage;

	/// <summary>
	/// When true, Start opens the menu right away; otherwise a caller must call Show.
	/// </summary>
	public bool			startShow = true;

	public	AudioClip	SleepSound;

	public override void ResetControlComponents()
	{
		sideMenu			=	new SideMenuHandler();
		m_dungeon_Button	=	null;
		m_home_Button		=	null;
		SetControlComponents();
	}

	public override void SetControlComponents()
	{
		sideMenu			=	GetComponent<SideMenuHandler>();
		m_dungeon_Button	=	CheckGameObjects(m_dungeon_Button,	"ButtonPanel/Top/dungeon_Button");
		m_home_Button		=	CheckGameObjects(m_home_Button,		"ButtonPanel/Top/home_Button");
	}

	// Use this for initialization
	void Awake ()
	{
		if( m_dungeon_Button != null ) {
			// The dungeon button is disabled while questIndex is -1 and enabled for any other
			// value.
			m_dungeon_Button.GetComponent<Button>().interactable = ( gameDatas.Instance.userData.GameData.questIndex == -1 ) ? false : true;
		}
	}

	void Start ()
	{
		if( startShow ) {
			Show();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void OnHomeEx( int nm )
	{
		// 0 shows the home button and hides the dungeon button, 1 does the reverse, and any other
		// value changes nothing.
		switch( nm ) {

		case 0:
			m_dungeon_Button.SetActive(false);
			m_home_Button.SetActive(true);
			break;

		case 1:
			m_dungeon_Button.SetActive(true);
			m_home_Button.SetActive(false);
			break;

		}
	}

	/// <summary>
	/// OnLoadLevel and OnLoadRoots both hide the menu first; they differ only in the flag passed to
	/// SceneControl.Hide, false here and true in OnLoadRoots.
	/// </summary>
	public void OnLoadLevel( string nm )
	{
		sideMenu.Hide();
		FindObjectOfType<SceneControl>().Hide(nm,false);
	}

	public void OnLoadRoots( string nm )
	{
		sideMenu.Hide();
		FindObjectOfType<SceneControl>().Hide(nm, true);
	}

	public void Show()
	{
		sideMenu.Show();
	}

	public void Hide()
	{
		sideMenu.Hide();
	}


	/// <summary>
	/// OnBreakTime and OnSleepEvent start the same coroutine.
	/// </summary>
	public void OnBreakTime()
	{
		StartCoroutine(sleepEvent() );
	}

	public void OnCancelQuest()
	{
		// The answer goes to OnCancelQuestExec, which acts only on yes.
		dialogcontrol.QueueDialog("Give up this quest?;Your data will be reset to the point before you accepted the quest.", OnCancelQuestExec, dialogControl.Mode.YesNo );
	}
	public void OnCancelQuestExec( bool b )
	{
		if( b ) {
			SoundManager5.Instance.StopBgmFadeCut();
			// The BGM is stopped before RecallProcess, which goes back to the data saved before
			// the quest.
			gameDatas.Instance.RecallProcess();
		}
	}

	public void OnSleepEvent()
	{
		StartCoroutine(sleepEvent() );
	}

	IEnumerator sleepEvent()
	{
		// Input stays locked from here until UnlockEventSystem at the end, so no button can act
		// during the fade or the recovery steps.
		coreButtonExpander.LockEventSystem();
		soundManager.PlaySystem( "sleep", SleepSound ,0);
		m_frontImage.gameObject.SetActive( true );
		m_frontImage.DOFade( 1f, 1f );
		// The 3 seconds cover the 1-second fade-in, so the recovery below runs while the screen is
		// black.
		yield return new WaitForSeconds( 3.0f );

		PlayerPartyDataSet	p = gameDatas.Instance.userData.PlayerPartyData;
		for(int i=0;i< p.member.Count;i++) {
			// A slot value of -1 is an empty slot and is skipped; any other value indexes
			// CharaData.
			if( p.member[i] != -1 ) {
				CharaDataSet	cd = gameDatas.Instance.userData.CharaData[p.member[i]];
				cd.SubEquipstatus2(7);
				cd.Recovery(true);
			}
		}
		ItemPanelHandler.fixCuisineInv();
		// The turn advances after recovery, and the two panels are redrawn after that so they show
		// the new state.
		gameDatas.Instance.userData.GameData.turn.UpTurn( 1, 0 );

		DrawUpdateHandler.CallDrawUpdate("unitStatusPanelPrefab");
		DrawUpdateHandler.CallDrawUpdate("memberPanelPrefab");
		m_frontImage.DOFade( 0f, 0.5f );
		yield return new WaitForSeconds( 0.5f );
		m_frontImage.gameObject.SetActive( false );
		coreButtonExpander.UnlockEventSystem();
	}
}
