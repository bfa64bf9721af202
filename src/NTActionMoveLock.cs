/*
 * Move-lock action record: an NTActHeader plus an NTActMoveLockMember with lock state and its Init
 * copy, switch type, play limit and count, lock wait, item and map references, two process switch
 * values, an on-off counter and the end flag. The copying constructor gives the copy its own head
 * and data, and Set copies the same fields into the head and data already present. Only the end
 * flag has behaviour here: ActStart clears it, ActEnd sets it and EndFlg reads it, with a new
 * record starting unfinished. The other fields are stored for callers to read and update.
 */
using UnityEngine;

[System.Serializable]
public class NTActMoveLock
{
	public NTActHeader head;
	public NTActMoveLockMember data;

	/// <summary>
	/// Unlike the lock and light records, this one starts with playerAnimFlg, actionActive and
	/// keyFlg all true, actionDir 15, and playMax and lockWait at -1.
	/// </summary>
	public NTActMoveLock()
	{
		head = new NTActHeader();
		data = new NTActMoveLockMember();
		head.actionIndex	= -1;
		head.actionOffset	= -1;
		head.actionType		= 6;
		data.playerAnimFlg	= true;
		data.actionPosition = new NTPosition(0,0);
		data.actionActive	= true;
		data.keyFlg			= true;
		data.actionDir		= 15;
		data.lockFlg		= false;
		data.lockFlgInit	= false;
		data.switchType		= 0;
		data.playMax		= -1;
		data.playCount		= 0;
		data.lockWait		= -1;
		data.itemNo			= -1;
		data.itemUsage		= -1;
		data.mapNo			= -1;
		data.mapActionIndex	= -1;
		data.procSwitch		= 0;
		data.procSwitch2	= 0;
		data.onoffCount		= 0;
		data.endFlg			= false;
		data.initType		= 1;
	}
	/// <summary>
	/// Copies all twenty-three header and data values, so a field added to NTActMoveLockMember must
	/// also be added here and in Set.
	/// </summary>
	public NTActMoveLock(NTActMoveLock ml)
	{
		head = new NTActHeader();
		data = new NTActMoveLockMember();
		head.actionIndex	= ml.head.actionIndex;
		head.actionOffset	= ml.head.actionOffset;
		head.actionType		= ml.head.actionType;
		data.playerAnimFlg	= ml.data.playerAnimFlg;
		data.actionPosition	= ml.data.actionPosition;
		data.actionActive	= ml.data.actionActive;
		data.keyFlg			= ml.data.keyFlg;
		data.actionDir		= ml.data.actionDir;
		data.lockFlg		= ml.data.lockFlg;
		data.lockFlgInit	= ml.data.lockFlgInit;
		data.switchType		= ml.data.switchType;
		data.playMax		= ml.data.playMax;
		data.playCount		= ml.data.playCount;
		data.lockWait		= ml.data.lockWait;
		data.itemNo			= ml.data.itemNo;
		data.itemUsage		= ml.data.itemUsage;
		data.mapNo			= ml.data.mapNo;
		data.mapActionIndex	= ml.data.mapActionIndex;
		data.procSwitch		= ml.data.procSwitch;
		data.procSwitch2	= ml.data.procSwitch2;
		data.onoffCount		= ml.data.onoffCount;
		data.endFlg			= ml.data.endFlg;
		data.initType		= ml.data.initType;
	}
	/// <summary>
	/// Leaves head and data as the same objects and overwrites their fields, so head and data must
	/// not be null.
	/// </summary>
	public void Set(NTActMoveLock ml)
	{
		head.actionIndex	= ml.head.actionIndex;
		head.actionOffset	= ml.head.actionOffset;
		head.actionType		= ml.head.actionType;
		data.playerAnimFlg	= ml.data.playerAnimFlg;
		data.actionPosition	= ml.data.actionPosition;
		data.actionActive	= ml.data.actionActive;
		data.keyFlg			= ml.data.keyFlg;
		data.actionDir		= ml.data.actionDir;
		data.lockFlg		= ml.data.lockFlg;
		data.lockFlgInit	= ml.data.lockFlgInit;
		data.switchType		= ml.data.switchType;
		data.playMax		= ml.data.playMax;
		data.playCount		= ml.data.playCount;
		data.lockWait		= ml.data.lockWait;
		data.itemNo			= ml.data.itemNo;
		data.itemUsage		= ml.data.itemUsage;
		data.mapNo			= ml.data.mapNo;
		data.mapActionIndex	= ml.data.mapActionIndex;
		data.procSwitch		= ml.data.procSwitch;
		data.procSwitch2	= ml.data.procSwitch2;
		data.onoffCount		= ml.data.onoffCount;
		data.endFlg			= ml.data.endFlg;
		data.initType		= ml.data.initType;
	}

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
public class NTActMoveLockMember
{
	public bool playerAnimFlg;
	public NTPosition actionPosition;
	public bool actionActive;
	public bool keyFlg;
	public int actionDir;
	public bool lockFlg;
	public bool lockFlgInit;
	public int switchType;
	public int playMax;
	public int playCount;
	public int lockWait;
	public int itemNo;
	public int itemUsage;
	public int mapNo;
	public int mapActionIndex;
	public int procSwitch;
	public int procSwitch2;
	public int onoffCount;
	public bool endFlg;
	public int initType;
}
