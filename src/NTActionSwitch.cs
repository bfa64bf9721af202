/*
 * Switch action record inheriting its fields from NTActSwitchMember. SwitchLock changes lockFlg
 * when the given direction matches actionDir and the loop limit allows, SwitchCheck reports
 * lockFlg or lockDirFlg according to lockType, and ActInit restores whichever flag lockType
 * selects from its Init copy and zeroes playCount.
 */
using UnityEngine;

[System.Serializable]
public class NTActSwitch : NTActSwitchMember
{
	public NTActSwitch()
	{
		actionIndex = -1;
		actionOffset = -1;
		actionType = 2;
		playerAnimFlg = false;
		actionPosition = new NTPosition(0,0);
		actionActive = false;
		targetPosition = new NTPosition(0,0);
		keyFlg = true;
		actionDir = 0;
		lockType = 1;
		lockFlg = false;
		lockFlgInit = false;
		lockDirFlg = false;
		lockDirFlgInit = false;
		lockDir = 0;
		loopCount = -1;
		playCount = 0;
		itemNo = -1;
		itemUsage = -1;
		endFlg = false;
		initType = 1;
	}
	public NTActSwitch(NTActSwitch st)
	{
		actionIndex = st.actionIndex;
		actionOffset = st.actionOffset;
		actionType = st.actionType;
		playerAnimFlg = st.playerAnimFlg;
		actionPosition = st.actionPosition;
		actionActive = st.actionActive;
		targetPosition = st.targetPosition;
		keyFlg = st.keyFlg;
		actionDir = st.actionDir;
		lockType = st.lockType;
		lockFlg = st.lockFlg;
		lockFlgInit = st.lockFlgInit;
		lockDirFlg = st.lockDirFlg;
		lockDirFlgInit = st.lockDirFlgInit;
		lockDir = st.lockDir;
		loopCount = st.loopCount;
		playCount = st.playCount;
		itemNo = st.itemNo;
		itemUsage = st.itemUsage;
		endFlg = st.endFlg;
		initType = st.initType;
	}
	/// <summary>
	/// lc 1 locks, 2 unlocks and any other value toggles. loopCount -1 means no limit; with
	/// loopCount 2, the first two matching calls act and the third is ignored because playCount has
	/// reached 2. A mismatched pd changes nothing, not even the count.
	/// </summary>
	public void SwitchLock(int pd, int lc)
	{
		if(pd == actionDir){

			if(loopCount == -1 || loopCount > playCount){
				switch(lc){
					case 1: lockFlg = true;break;
					case 2: lockFlg = false;break;
					default: lockFlg = !lockFlg; break;
				}
				playCount++;
			}
		}
	}
	/// <summary>
	/// SwitchLock only writes lockFlg, so when lockType is not 1 it has no effect on this result.
	/// </summary>
	public bool SwitchCheck()
	{
		if(lockType == 1){
			return lockFlg;
		} else {
			return lockDirFlg;
		}
	}
	public int ItemCheck()
	{
		return itemNo;
	}
	public int InitType(){
		return initType;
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
	/// <summary>
	/// Zeroing playCount lets a loop-limited switch be operated again.
	/// </summary>
	public void ActInit()
	{
		if(lockType == 1){
			lockFlg = lockFlgInit;
		} else {
			lockDirFlg = lockDirFlgInit;
		}
		playCount = 0;
	}
}
[System.Serializable]
public class NTActSwitchMember{
	public int actionIndex;
	public int actionOffset;
	public int actionType;
	public bool playerAnimFlg;
	public NTPosition actionPosition;
	public bool actionActive;
	public NTPosition targetPosition;
	public bool keyFlg;
	public int actionDir;
	public int lockType;
	public bool lockFlg;
	public bool lockFlgInit;
	public bool lockDirFlg;
	public bool lockDirFlgInit;
	public int lockDir;
	public int loopCount;
	public int playCount;
	public int itemNo;
	public int itemUsage;
	public bool endFlg;
	public int initType;
}
