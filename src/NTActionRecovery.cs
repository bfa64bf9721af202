/*
 * Recovery action record with an NTActHeader and an NTActRecoveryMember holding a play limit and
 * count, healing type, mode and point, and the end flag. Callers ask CheckRecovery whether
 * recovery may run now, call CountUp after each use, and can test for healing type 10 with
 * CheckSP. A new record is active and not ended, so it passes CheckRecovery at once.
 */
using UnityEngine;

[System.Serializable]
public class NTActRecovery
{
	public NTActHeader head;
	public NTActRecoveryMember data;

	public NTActRecovery()
	{
		head = new NTActHeader();
		data = new NTActRecoveryMember();
		head.actionIndex	= -1;
		head.actionOffset	= -1;
		head.actionType		= 12;
		data.playerAnimFlg	= false;
		data.actionPosition = new NTPosition(0,0);
		data.actionActive	= true;
		data.keyFlg			= false;
		data.actionDir		= 0;
		data.playMax		= -1;
		data.playCount		= 0;
		data.healingType	= 1;
		data.healingMode	= 1;
		data.healingPoint	= 100;
		data.endFlg			= false;
		data.initType		= 1;
	}
	public NTActRecovery(NTActRecovery ar)
	{
		head = new NTActHeader();
		data = new NTActRecoveryMember();
		head.actionIndex	= ar.head.actionIndex;
		head.actionOffset	= ar.head.actionOffset;
		head.actionType		= ar.head.actionType;
		data.playerAnimFlg	= ar.data.playerAnimFlg;
		data.actionPosition	= ar.data.actionPosition;
		data.actionActive	= ar.data.actionActive;
		data.keyFlg			= ar.data.keyFlg;
		data.actionDir		= ar.data.actionDir;
		data.playMax		= ar.data.playMax;
		data.playCount		= ar.data.playCount;
		data.healingType	= ar.data.healingType;
		data.healingMode	= ar.data.healingMode;
		data.healingPoint	= ar.data.healingPoint;
		data.endFlg			= ar.data.endFlg;
		data.initType		= ar.data.initType;
	}
	/// <summary>
	/// Unlike the Set methods of the other action records, this replaces head and data with new
	/// objects, so references to the old ones stop tracking this record.
	/// </summary>
	public void  Set(NTActRecovery ar)
	{
		head = new NTActHeader();
		data = new NTActRecoveryMember();
		head.actionIndex	= ar.head.actionIndex;
		head.actionOffset	= ar.head.actionOffset;
		head.actionType		= ar.head.actionType;
		data.playerAnimFlg	= ar.data.playerAnimFlg;
		data.actionPosition	= ar.data.actionPosition;
		data.actionActive	= ar.data.actionActive;
		data.keyFlg			= ar.data.keyFlg;
		data.actionDir		= ar.data.actionDir;
		data.playMax		= ar.data.playMax;
		data.playCount		= ar.data.playCount;
		data.healingType	= ar.data.healingType;
		data.healingMode	= ar.data.healingMode;
		data.healingPoint	= ar.data.healingPoint;
		data.endFlg			= ar.data.endFlg;
		data.initType		= ar.data.initType;
	}
	
	public bool CheckSP(){
		bool ret = false;
		if(data.healingType == 10) ret = true;
		return ret;
		
	}
	/// <summary>
	/// Needs endFlg false, actionActive true, and either playMax -1 for no limit or playCount below
	/// playMax. With playMax 3, counts 0 to 2 pass and the third CountUp makes it fail.
	/// </summary>
	public bool CheckRecovery()
	{
		bool ret = false;
		if((data.endFlg == false) && (data.actionActive == true)){
			if((data.playMax==-1)||(data.playCount < data.playMax)){
				ret = true;
			}
		}
		return ret;
	}
	/// <summary>
	/// Pre-increments, so the value returned is the count including this use.
	/// </summary>
	public int CountUp()
	{
        return ++data.playCount;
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
public class NTActRecoveryMember
{
	public bool 	playerAnimFlg;
	public NTPosition	actionPosition;
	public bool		actionActive;
	public bool		keyFlg;
	public int		actionDir;
	public int		playMax;
	public int		playCount;
	public int		healingType;
	public int		healingMode;
	public int		healingPoint;
	public bool 	endFlg;
	public int		initType;
}
