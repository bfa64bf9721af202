/*
 * Search action record: an NTActHeader plus an NTActSearchMember holding key and direction values,
 * an event type, a drop list number and a list of NTGetItem drops. The copying constructor and Set
 * both take the drop list through CloneObj.CloneObject and turn a null source list into an empty
 * one, so data.dropItem is never null after either. DropItemSet then replaces the drops with a
 * single item and count.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class NTActSearch
{
	public NTActHeader head;
	public NTActSearchMember data;

	/// <summary>
	/// The drop list starts empty rather than null, which DropItemSet depends on since it calls
	/// Clear first.
	/// </summary>
	public  NTActSearch()
	{
		head = new NTActHeader();
		data = new NTActSearchMember();
		head.actionIndex	= -1;
		head.actionOffset	= -1;
		head.actionType		= 5;
		data.playerAnimFlg	= false;
		data.actionPosition = new NTPosition(0,0);
		data.actionActive	= true;
		data.keyFlg			= true;
		data.actionDir		= 15;
		data.eventType		= 0;
		data.dropListNo		= -1;
		data.dropItem		= new List<NTGetItem>();
		data.endFlg			= false;
		data.initType		= 1;
	}
	public NTActSearch(NTActSearch sh)
	{
		head = new NTActHeader();
		data = new NTActSearchMember();
		head.actionIndex	= sh.head.actionIndex;
		head.actionOffset	= sh.head.actionOffset;
		head.actionType		= sh.head.actionType;
		data.playerAnimFlg	= sh.data.playerAnimFlg;
		data.actionPosition	= sh.data.actionPosition;
		data.actionActive	= sh.data.actionActive;
		data.keyFlg			= sh.data.keyFlg;
		data.actionDir		= sh.data.actionDir;
		data.eventType 		= sh.data.eventType;
		data.dropListNo 	= sh.data.dropListNo;
		data.dropItem 		= (sh.data.dropItem==null) ? new List<NTGetItem>() : CloneObj.CloneObject(sh.data.dropItem);
		data.endFlg			= sh.data.endFlg;
		data.initType		= sh.data.initType;
	}
	
	/// <summary>
	/// Writes into the existing head and data, so both must already exist; only dropItem is
	/// reassigned, to a new list or the clone result.
	/// </summary>
	public void Set(NTActSearch sh)
	{
		head.actionIndex	= sh.head.actionIndex;
		head.actionOffset	= sh.head.actionOffset;
		head.actionType		= sh.head.actionType;
		data.playerAnimFlg	= sh.data.playerAnimFlg;
		data.actionPosition	= sh.data.actionPosition;
		data.actionActive	= sh.data.actionActive;
		data.keyFlg			= sh.data.keyFlg;
		data.actionDir		= sh.data.actionDir;
		data.eventType 		= sh.data.eventType;
		data.dropListNo 	= sh.data.dropListNo;
		data.dropItem 		= (sh.data.dropItem==null) ? new List<NTGetItem>() : CloneObj.CloneObject(sh.data.dropItem);
		data.endFlg			= sh.data.endFlg;
		data.initType		= sh.data.initType;
	}
	
	/// <summary>
	/// Whatever drops were listed are discarded; afterwards the list has exactly one entry, e.g. id
	/// 7 and cnt 2 gives one NTGetItem with getItem 7 and getItemCount 2.
	/// </summary>
	public void DropItemSet(int id, int cnt)
	{
		data.dropItem.Clear();
		data.dropItem.Add( new NTGetItem() );
		data.dropItem[0].getItem = id;
		data.dropItem[0].getItemCount = cnt;
	}
	
	public void ActStart(){
		data.endFlg				= false;
	}
	
	public void ActEnd(){
		data.endFlg				= true;
	}
	
	public bool EndFlg(){
		return data.endFlg;
	}
}
[System.Serializable]
public class NTActSearchMember
{
	public int 			actionIndex;
	public int			actionOffset;
	public int			actionType;
	public bool 		playerAnimFlg;
	public NTPosition 	actionPosition;
	public bool			actionActive;
	public bool			keyFlg;
	public int			actionDir;
	public int 			eventType;
	public int			dropListNo;
	public List<NTGetItem> dropItem;
	public bool 		endFlg;
	public int			initType;
}
