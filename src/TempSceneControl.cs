/*
 * Drives a guild item panel and a temporary item panel that move items into the guild box. Opening
 * shows both panels, and closing hides them and then calls HideMenu with "Hide". Each of these
 * runs as a coroutine that locks the event system until its wait ends. OnAllMove, OnAllDelet and
 * drops from OnEndDragGetbox change the temporary panel's items and redraw both panels. The bulk
 * actions always close the panels afterwards, while a drop closes them only once the temporary
 * panel is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CoreSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TempSceneControl : ComponentsControlBase 
{
	[SerializeField] ItemPanelHandlerGuild m_ItemPanel = null;
	[SerializeField] ItemTempPanelHandler m_ItemTempPanel = null;
	/// <summary>
	/// Called with "Hide" after the panels close, with no null check, so it must be assigned before
	/// a close runs.
	/// </summary>
	public		CallBakEndEvent			HideMenu;
	
		public override void ResetControlComponents()
		{
						SetControlComponents();
		}
				
		public override void SetControlComponents()
		{
						m_ItemTempPanel = SetCheckComponents<ItemTempPanelHandler>( m_ItemTempPanel, "ItemTempPanel" );
						m_ItemPanel = SetCheckComponents<ItemPanelHandlerGuild>( m_ItemPanel, "ItemPanelGuild" );
		}

	// Use this for initialization
	void Start ()
	{
						SetControlComponents();
						Show();
	}

	public void Show()
	{
	}
	
	/// <summary>
	/// Runs the same steps as CloseItemBox.
	/// </summary>
	public void Hide()
	{
						StartCoroutine( initMotion2() );
	}

	public void OpenItemBox()
	{
						StartCoroutine( initMotion1() );
	}

	public void CloseItemBox()
	{
						StartCoroutine( initMotion1b() );
	}

	public void OnLoadLevelCallbak( bool nm )
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void OnAllDelet()
	{
			m_ItemTempPanel.OnAllDelet();
						
						m_ItemPanel.OnDrawUpdate();
						m_ItemTempPanel.OnDrawUpdate();
					StartCoroutine( initMotion1b() );
	}
	public void OnAllMove()
	{
						// A guild box at or over its limit, for example 50 of 50, shows the dialog
						// and moves nothing.
						if ( inventoryControl.itemMaxCount( (int) guildData.FGR.GUILD_BOX) >= gameDatas.Instance.userData.GuildData.FGRMaxCount((int)guildData.FGR.GUILD_BOX) )
						{
										dialogcontrol.QueueDialog( "Your inventory is full.", null, dialogControl.Mode.Check );
										return;
						}
						m_ItemTempPanel.OnAllMove();
						
						m_ItemPanel.OnDrawUpdate();
						m_ItemTempPanel.OnDrawUpdate();
					StartCoroutine( initMotion1b() );
	}

	public void OnEndDragGetbox( coreButtonEventData ev )
	{
		// A drop is ignored when it has no target or the guild box is full; unlike OnAllMove, no
		// dialog is shown.
		if ( ev.selectTargetDrop != null )
					if ( inventoryControl.itemMaxCount( (int) guildData.FGR.GUILD_BOX) < gameDatas.Instance.userData.GuildData.FGRMaxCount((int)guildData.FGR.GUILD_BOX) )
						{
										// Accepts a target named ItemBox or one whose name begins
										// with inv, such as inv3. A name like myinv fails because
										// IndexOf must return 0.
										if ( ev.selectTargetDrop.name.Equals("ItemBox") || ev.selectTargetDrop.name.IndexOf("inv") == 0 )
										{
																		itemCView temp = ev.selectTarget.GetComponent<itemCView>();
																		m_ItemTempPanel.SetItemMove( temp.itemData );
																		// Once the last item has left the temporary panel,
																		// the panels are closed as well as redrawn.
																		if ( m_ItemTempPanel.items.Count == 0 )
																		{
																			
																						m_ItemPanel.OnDrawUpdate();
																						m_ItemTempPanel.OnDrawUpdate();
																					StartCoroutine( initMotion1b() );
																		}
																		else
																		{
																						m_ItemPanel.OnDrawUpdate();
																						m_ItemTempPanel.OnDrawUpdate();
																		}
										}
						}
	}
	
	IEnumerator initMotion0()
	{
						CoreSystem.coreButtonExpander.LockEventSystem();
						// Waits are passed through UIMod.Settings.Instance.Duration, and input
						// stays locked until the wait is over.
						yield return new WaitForSeconds( UIMod.Settings.Instance.Duration(1.2f) );
						CoreSystem.coreButtonExpander.UnlockEventSystem();
	}

	IEnumerator initMotion1()
	{
						CoreSystem.coreButtonExpander.LockEventSystem();
						if ( m_ItemPanel != null )
							m_ItemPanel.Show();
						if ( m_ItemTempPanel != null )
							m_ItemTempPanel.Show();
						yield return new WaitForSeconds( UIMod.Settings.Instance.Duration(0.5f) );
						CoreSystem.coreButtonExpander.UnlockEventSystem();
	}
	
	IEnumerator initMotion1b()
	{
						CoreSystem.coreButtonExpander.LockEventSystem();
						if ( m_ItemPanel != null )
							m_ItemPanel.Hide();
						if ( m_ItemTempPanel != null )
							m_ItemTempPanel.Hide();
						yield return new WaitForSeconds( UIMod.Settings.Instance.Duration( 0.3f ) );
						// HideMenu runs before the unlock, while input is still blocked.
						HideMenu( "Hide" );
						CoreSystem.coreButtonExpander.UnlockEventSystem();
	}
	
	IEnumerator initMotion2()
	{
						CoreSystem.coreButtonExpander.LockEventSystem();
						if ( m_ItemPanel != null )
							m_ItemPanel.Hide();
						if ( m_ItemTempPanel != null )
							m_ItemTempPanel.Hide();
						yield return new WaitForSeconds( UIMod.Settings.Instance.Duration(0.3f) );
						HideMenu( "Hide" );
						CoreSystem.coreButtonExpander.UnlockEventSystem();
	}
}
