/*
 * Player start-state action record: an NTActHeader plus an NTActPlayerInitMember holding the start
 * and current target position and direction, damage and a light value. The copying constructor
 * builds a standalone record, while Set overwrites an existing one in place, so Set needs head,
 * data and its three positions already built. Callers read the start point with GetStartPosition,
 * record the live position with SetNowPosition or reset it with ClearNowPosition, and route damage
 * work through the held NTDamage.
 */
using UnityEngine;

[System.Serializable]
public class NTActPlayerInit
{
	public NTActHeader head;
	public NTActPlayerInitMember data;
	
	public NTActPlayerInit(){
		head = new NTActHeader();
		data = new NTActPlayerInitMember();
		head.actionIndex		= -1;
		head.actionOffset		= -1;
		head.actionType			= 900;
		data.actionPosition		= new NTPosition(0,0);
		data.actionActive		= true;
		data.startPosition		= new NTPosition(0,0);
		data.targetPosition		= new NTPosition(0,0);
		data.startDir			= 1;
		data.targetDir			= 0;
		data.damage				= new NTDamage();
		data.dirLight			= 0;
	}
	/// <summary>
	/// Positions are rebuilt through the NTPosition copy constructor, whereas damage is assigned
	/// directly from the source.
	/// </summary>
	public NTActPlayerInit(NTActPlayerInit pi)
	{
		head 					= new NTActHeader();
		data 					= new NTActPlayerInitMember();
		head.actionIndex		= pi.head.actionIndex;
		head.actionOffset		= pi.head.actionOffset;
		head.actionType			= pi.head.actionType;
		data.actionPosition		= new NTPosition(pi.data.actionPosition);
		data.actionActive		= pi.data.actionActive;
		data.startPosition		= new NTPosition(pi.data.startPosition);
		data.targetPosition		= new NTPosition(pi.data.targetPosition);
		data.startDir			= pi.data.startDir;
		data.targetDir			= pi.data.targetDir;
		data.damage				= pi.data.damage;
		data.dirLight			= pi.data.dirLight;
	}
	/// <summary>
	/// Writes into the existing position objects through NTPSet rather than assigning new ones.
	/// </summary>
	public void Set(NTActPlayerInit pi)
	{
		head.actionIndex		= pi.head.actionIndex;
		head.actionOffset		= pi.head.actionOffset;
		head.actionType			= pi.head.actionType;
		data.actionPosition.NTPSet(pi.data.actionPosition);
		data.actionActive		= pi.data.actionActive;
		data.startPosition.NTPSet(pi.data.startPosition);
		data.targetPosition.NTPSet(pi.data.targetPosition);
		data.startDir			= pi.data.startDir;
		data.targetDir			= pi.data.targetDir;
		data.damage				= pi.data.damage;
		data.dirLight			= pi.data.dirLight;
	}
	/// <summary>
	/// Fills the caller's sttpos with the start position and returns the start direction, so one
	/// call yields both.
	/// </summary>
	public int GetStartPosition(NTPosition sttpos)
	{
		sttpos.NTPSet(data.startPosition);
		return data.startDir;
	}
	public void SetNowPosition(NTPosition wk, int dr)
	{
		data.targetPosition.NTPSet(wk);
		data.targetDir = dr;
	}
	public void ClearNowPosition()
	{
		data.targetPosition.XZSet2(0, 0);
		data.targetDir = 0;
	}
	/// <summary>
	/// Passes hp to the held NTDamage and returns its result.
	/// </summary>
	public int GetDamegePoint(int hp)
	{
		return data.damage.DamagePoint(hp);
	}
	public void SetDamagePoint(NTDamage wk)
	{
		data.damage.Set(wk);
	}
	public void SetDamagePoint(int damageType, int damageMode, int damagePoint)
	{
		data.damage.Set(damageType, damageMode, damagePoint);
	}
	public void ClearDamegePoint()
	{
		data.damage.Clear();
	}
}
[System.Serializable]
public class NTActPlayerInitMember
{
	public NTPosition actionPosition;
	public bool			actionActive;
	public NTPosition startPosition;
	public NTPosition	targetPosition;
	public int			startDir;
	public int			targetDir;
	public NTDamage		damage;
	public int			dirLight;
}
