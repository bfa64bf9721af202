/*
 * Put action record inheriting its fields from NTActPutMember: position, key and direction values,
 * a play count, item references, an event file name and the end flag. A new record starts ended
 * with no event file name, and ActStart, ActEnd and EndFlg manage the end flag.
 */
using UnityEngine;

[System.Serializable]
public class NTActPut : NTActPutMember
{
	public NTActPut()
	{
		actionIndex			= -1;
		actionOffset		= -1;
		actionType			= 11;
		playerAnimFlg		= false;
		actionPosition		= new NTPosition(0,0);
		actionActive		= false;
		keyFlg				= true;
		actionDir			= 15;
		playCount			= 0;
		itemNo				= -1;
		itemUsage			= -1;
		eventFileName		= null;
		endFlg				= true;
		initType			= 1;
	}
	/// <summary>
	/// Copies every field, taking eventFileName from the source as is, including a null one.
	/// </summary>
	public NTActPut(NTActPut ap)
	{
		actionIndex			= ap.actionIndex;
		actionOffset		= ap.actionOffset;
		actionType			= ap.actionType;
		playerAnimFlg		= ap.playerAnimFlg;
		actionPosition		= ap.actionPosition;
		actionActive		= ap.actionActive;
		keyFlg				= ap.keyFlg;
		actionDir			= ap.actionDir;
		playCount			= ap.playCount;
		itemNo				= ap.itemNo;
		itemUsage			= ap.itemUsage;
		eventFileName		= ap.eventFileName;
		endFlg				= ap.endFlg;
		initType			= ap.initType;
	}

	public void ActStart()
	{
		endFlg = false;
	}
	public void ActEnd()
	{
		endFlg = true;
	}
	public bool EndFlg()
	{
		return endFlg;
	}
}
[System.Serializable]
public class NTActPutMember
{
	public int actionIndex;
	public int actionOffset;
	public int actionType;
	public bool playerAnimFlg;
	public NTPosition actionPosition;
	public bool actionActive;
	public bool keyFlg;
	public int actionDir;
	public int playCount;
	public int itemNo;
	public int itemUsage;
	public string eventFileName;
	public bool endFlg;
	public int initType;
}
