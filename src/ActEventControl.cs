/*
 * Runs a map event when the player reaches its cell. Entering locks the cell and marks the dungeon
 * busy, then the trigger waits for moveFlg2 to clear. The event then goes to the player motor,
 * whose callback starts a scripted event or sets actionEventSwitch, and unlocks the cell. procNo
 * tracks the stages: 0 idle, 1 waiting for movement to end, 2 handed off.
 */
using UnityEngine;

[System.Serializable]
public class ActEventControl : MonoBehaviour
{
	private	GameObject		dc;
	private	DCData			dCData;
	private	GameObject		player;
	private	P_Motor6		pm6;
	private	DGData			dGData;

	private	NTDirConvert	playerDir = new NTDirConvert();

	public	GameObject particleIcon;
	public	NTActEvent		actEvent;

	private	bool			initFlg;
	private	int				procNo = 0;

	private	GameObject		parent;

	private	AnimatorStateInfo stateInfo;

	public	void ActionInit()
	{
		// An event that has already ended deactivates its object here, so its triggers don't run.
		if( actEvent.EndFlg() == false )
		{
			initFlg = true;

			dc = GameObject.Find("DungeonControl");
			dCData = dc.GetComponent<DCData>();
			dGData = dCData.dGData;
			player = dGData.playerObject;
			pm6 = player.GetComponent<P_Motor6>();

			initFlg = false;
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public	void	EventEndProc()
	{
		if( actEvent.data.eventType == 1 )
		{
			dCData.inputDGMNC.StartEvent( actEvent.data.eventFileName, actEvent.data.idName );
		}
		else
		{
			dGData.actionEventSwitch = 2;
		}
		dCData.pm6.myAnimator.SetFloat("Speed", 0f );
		dCData.pm6.actionEndFlg = true;
		dCData.pm6.actionType = dGData.actionType = 0;
		dCData.OffLock( dCData.currentMapNo, actEvent.data.actionPosition.xz.XZ2No() );
		// When CheckEvent reports no further runs, the event is ended and the object hidden.
		// Otherwise procNo stays 2 until the player leaves the trigger.
		if( actEvent.CheckEvent() == false )
		{
			actEvent.ActEnd();
			procNo = 0;
			gameObject.SetActive( false );
		}
		dGData.actionFlgInput = false;
	}

	void EventProc()
	{
		if( particleIcon != null )
		{
			particleIcon.SetActive(false);
		}

		dGData.actionFlg = true;
		dGData.actionType = actEvent.head.actionType;
		dGData.actionEventSwitch = actEvent.data.eventType;
		if( actEvent.data.eventType != 1 )
		{
			dGData.actionEventNode = actEvent.data.eventFileName;
		}
		if( initFlg == true )
		{
			dGData.actionPlayerAnim = false;
		}
		else
		{
			dGData.actionPlayerAnim = true;
		}
		pm6.ActionEvent( EventEndProc );
	}


	void OnTriggerEnter(Collider other)
	{
		if( dGData == null || dGData.actionFlg == true || dGData.inputWaitFlg == true )
		{
			return;
		}

		parent = other.gameObject;
		if( parent != player )
		{
			return;
		}

		// Same setup as the idle branch of OnTriggerStay, plus locking the cell. The Stay path
		// catches a player already inside when the conditions become true, but it does not lock
		// the cell.
		if( dGData.battleInfo.CheckBattle() == false && dGData.inputMode == 0 && actEvent.CheckEvent() == true )
		{
			dCData.OnLock( dCData.currentMapNo, actEvent.data.actionPosition.xz.XZ2No() );
			dGData.actionFlgInput = true;
			actEvent.CountUp();
			dGData.autoMoveEndType = 3;
			dGData.actionType = actEvent.head.actionType;
			dGData.actionFlg = true;
			procNo = 1;
		}
	}

	void OnTriggerStay( Collider other )
	{
		if( dGData == null )
		{
			return;
		}
		if( procNo == 0 )
		{
			if( dGData.actionFlg == true || dGData.inputWaitFlg == true )
			{
				return;
			}

			parent = other.gameObject;
			if( parent != player )
			{
				return;
			}

			if( dGData.battleInfo.CheckBattle() == false && dGData.inputMode == 0 && actEvent.CheckEvent() == true )
			{
				dGData.actionFlgInput = true;
				actEvent.CountUp();
				dGData.autoMoveEndType = 3;
				dGData.actionType = actEvent.head.actionType;
				dGData.actionFlg = true;
				procNo = 1;
			}

			return;
		}
		
		if( procNo == 1 )
		{
			// The handoff waits for moveFlg2 to clear, so EventProc runs once, after that flag
			// drops.
			if( dGData.moveFlg2 == false )
			{
				procNo = 2;
				EventProc();
			}

			return;
		}
	}
	
	void OnTriggerExit( Collider other )
	{
		parent = other.gameObject;
		if( parent == player )
		{
			// Leaving re-arms the trigger and shows the icon again if the event can still run.
			procNo = 0;
			if( particleIcon != null && actEvent.CheckEvent() == true )
			{
				particleIcon.SetActive(true);
			}
		}
	}
}
