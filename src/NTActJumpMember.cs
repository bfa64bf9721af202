/*
 * Serializable data holder for a jump action: positions, key and direction values, play counters,
 * item use, and end and init flags.
 */
using UnityEngine;

[System.Serializable]
public class NTActJumpMember
{
	public bool 		playerAnimFlg;
	public NTPosition	actionPosition;
	public bool			actionActive;
	public NTPosition	targetPosition;
	public bool 		keyFlg;
	public int 			actionDir;
	public int 			turnUsage;
	public int 			playMax;
	public int 			playCount;
	public int 			itemNo;
	public int 			itemUsage;
	public bool 		endFlg;
	public int			initType;
}
