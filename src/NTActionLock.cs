/*
 * Lock action record made of an NTActHeader and an NTActLockMember with positions, key and
 * direction values, play and lock types, item and map references and the end flag. A new record
 * starts with endFlg false, so EndFlg reports it unfinished until ActEnd runs. The copying
 * constructor allocates its own head and data, while Set copies every field into the head and data
 * this record already holds. Both copy the same field set, including playerAnimFlg.
 */
using UnityEngine;


[System.Serializable]
public class NTActLock
{
	public NTActHeader head;
	public NTActLockMember data;

	/// <summary>
	/// Index, offset, item and map references default to -1; playType and lockType default to 1.
	/// </summary>
	public NTActLock()
	{
		head = new NTActHeader();
		data = new NTActLockMember();
		head.actionIndex	= -1;
		head.actionOffset	= -1;
		head.actionType		= 14;
		data.playerAnimFlg	= false;
		data.actionPosition = new NTPosition(0,0);
		data.actionActive	= false;
		data.targetPosition	= new NTPosition(0,0);
		data.keyFlg			= false;
		data.actionDir		= 0;
		data.playType		= 1;
		data.lockType		= 1;
		data.lockDir		= 0;
		data.itemNo			= -1;
		data.itemUsage		= -1;
		data.mapNo			= -1;
		data.mapActionIndex	= -1;
		data.endFlg			= false;
		data.initType		= 1;
	}
	/// <summary>
	/// Builds a new record whose head and data are separate objects from lc's, then copies each
	/// field across.
	/// </summary>
	public NTActLock (NTActLock lc)
	{
		head = new NTActHeader();
		data = new NTActLockMember();
		head.actionIndex	= lc.head.actionIndex;
		head.actionOffset	= lc.head.actionOffset;
		head.actionType		= lc.head.actionType;
		data.playerAnimFlg	= lc.data.playerAnimFlg;
		data.actionPosition	= lc.data.actionPosition;
		data.actionActive	= lc.data.actionActive;
		data.targetPosition	= lc.data.targetPosition;
		data.keyFlg			= lc.data.keyFlg;
		data.actionDir		= lc.data.actionDir;
		data.playType		= lc.data.playType;
		data.lockType		= lc.data.lockType;
		data.lockDir		= lc.data.lockDir;
		data.itemNo			= lc.data.itemNo;
		data.itemUsage		= lc.data.itemUsage;
		data.mapNo			= lc.data.mapNo;
		data.mapActionIndex	= lc.data.mapActionIndex;
		data.endFlg			= lc.data.endFlg;
		data.initType		= lc.data.initType;
	}
	/// <summary>
	/// Requires head and data to be non-null, which both constructors guarantee; the position
	/// fields are assigned from the source directly.
	/// </summary>
	public void Set(NTActLock lc)
	{
		head.actionIndex	= lc.head.actionIndex;
		head.actionOffset	= lc.head.actionOffset;
		head.actionType		= lc.head.actionType;
		data.playerAnimFlg	= lc.data.playerAnimFlg;
		data.actionPosition	= lc.data.actionPosition;
		data.actionActive	= lc.data.actionActive;
		data.targetPosition	= lc.data.targetPosition;
		data.keyFlg			= lc.data.keyFlg;
		data.actionDir		= lc.data.actionDir;
		data.playType		= lc.data.playType;
		data.lockType		= lc.data.lockType;
		data.lockDir		= lc.data.lockDir;
		data.itemNo			= lc.data.itemNo;
		data.itemUsage		= lc.data.itemUsage;
		data.mapNo			= lc.data.mapNo;
		data.mapActionIndex	= lc.data.mapActionIndex;
		data.endFlg			= lc.data.endFlg;
		data.initType		= lc.data.initType;
	}

	/// <summary>
	/// ActStart clears endFlg and ActEnd sets it; EndFlg returns the current value.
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
public class NTActLockMember
{
	public bool playerAnimFlg;
	public NTPosition actionPosition;
	public bool actionActive;
	public NTPosition targetPosition;
	public bool keyFlg;
	public int actionDir;
	public int playType;
	public int lockType;
	public int lockDir;
	public int itemNo;
	public int itemUsage;
	public int mapNo;
	public int mapActionIndex;
	public bool endFlg;
	public int initType;
}
