/*
 * Light-switch action record pairing an NTActHeader with an NTActLightMember. The current lighting
 * and lock flags sit beside Init copies, and OnOff and LockSet change only the current ones. A new
 * record starts with endFlg true, so EndFlg reports it finished until ActStart clears the flag;
 * ActEnd sets it again. The copying constructor fills fresh head and data objects, while Set
 * writes into the ones this record already owns.
 */
using UnityEngine;

[System.Serializable]
public class NTActLight
{
	public NTActHeader head;
	public NTActLightMember data;

	/// <summary>
	/// Defaults: header index and offset -1, map and item references -1, light and lock off,
	/// lockTurn 0.
	/// </summary>
	public  NTActLight()
	{
		head = new NTActHeader();
		data = new NTActLightMember();
		head.actionIndex	= -1;
		head.actionOffset	= -1;
		head.actionType		= 3;
		data.playerAnimFlg	= false;
		data.actionPosition = new NTPosition(0,0);
		data.actionActive	= false;
		data.lightingFlg	= false;
		data.lightingFlgInit= false;
		data.lockFlg		= false;
		data.lockFlgInit	= false;
		data.lockTurn		= 0;
		data.mapNo			= -1;
		data.mapActionIndex	= -1;
		data.itemNo			= -1;
		data.itemUsage		= -1;
		data.endFlg			= true;
		data.initType 		= 1;
	}
	public NTActLight(NTActLight lt)
	{
		head = new NTActHeader();
		data = new NTActLightMember();
		head.actionIndex	= lt.head.actionIndex;
		head.actionOffset	= lt.head.actionOffset;
		head.actionType		= lt.head.actionType;
		data.playerAnimFlg	= lt.data.playerAnimFlg;
		data.actionPosition	= lt.data.actionPosition;
		data.actionActive	= lt.data.actionActive;
		data.lightingFlg	= lt.data.lightingFlg;
		data.lightingFlgInit= lt.data.lightingFlgInit;
		data.lockFlg		= lt.data.lockFlg;
		data.lockFlgInit	= lt.data.lockFlgInit;
		data.lockTurn		= lt.data.lockTurn;
		data.mapNo			= lt.data.mapNo;
		data.mapActionIndex	= lt.data.mapActionIndex;
		data.itemNo			= lt.data.itemNo;
		data.itemUsage		= lt.data.itemUsage;
		data.endFlg			= lt.data.endFlg;
		data.initType		= lt.data.initType;
	}

	/// <summary>
	/// Needs head and data already built, as by either constructor; it assigns into them instead of
	/// allocating.
	/// </summary>
	public void Set(NTActLight lt)
	{
		head.actionIndex	= lt.head.actionIndex;
		head.actionOffset	= lt.head.actionOffset;
		head.actionType		= lt.head.actionType;
		data.actionPosition	= lt.data.actionPosition;
		data.actionActive	= lt.data.actionActive;
		data.lightingFlg	= lt.data.lightingFlg;
		data.lightingFlgInit= lt.data.lightingFlgInit;
		data.lockFlg		= lt.data.lockFlg;
		data.lockFlgInit	= lt.data.lockFlgInit;
		data.lockTurn		= lt.data.lockTurn;
		data.mapNo			= lt.data.mapNo;
		data.mapActionIndex	= lt.data.mapActionIndex;
		data.itemNo			= lt.data.itemNo;
		data.itemUsage		= lt.data.itemUsage;
		data.endFlg			= lt.data.endFlg;
		data.initType		= lt.data.initType;
	}
	
	/// <summary>
	/// Sets both flags together; LockSet alone leaves lightingFlg as it is.
	/// </summary>
	public void OnOff(bool onoff, bool lockflg)
	{
		data.lightingFlg = onoff;
		data.lockFlg = lockflg;
	}
	public void LockSet(bool lockflg)
	{
		data.lockFlg = lockflg;
	}
	/// <summary>
	/// ActStart, ActEnd and EndFlg form the end-state handshake: start clears endFlg, end sets it,
	/// and EndFlg reads it.
	/// </summary>
	public void ActStart()
	{
		data.endFlg = false;
	}
	public void ActEnd()
	{
		data.endFlg = true;
	}
	public bool EndFlg()
	{
		return data.endFlg;
	}
	
}
[System.Serializable]
public class NTActLightMember
{
	public bool playerAnimFlg;
	public NTPosition actionPosition;
	public bool actionActive;
	public bool lightingFlg;
	public bool lightingFlgInit;
	public bool lockFlg;
	public bool lockFlgInit;
	public int lockTurn;
	public int itemNo;
	public int itemUsage;
	public int mapNo;
	public int mapActionIndex;
	public bool endFlg;
	public int initType;
}
