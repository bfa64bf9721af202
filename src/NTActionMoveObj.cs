/*
 * Move-object action record that inherits its fields straight from NTActMoveObjMember instead of
 * holding a header and data pair. It keeps a start position, two move area positions, a play limit
 * and count, and a change mode. The copying constructor takes over every field value from another
 * record; ActStart, ActEnd and EndFlg drive the end flag, which starts true.
 */
using UnityEngine;

[System.Serializable]
public class NTActMoveObj : NTActMoveObjMember
{
	/// <summary>
	/// Index and offset default to -1 and playMax to -1, with playCount starting at 0.
	/// </summary>
	public NTActMoveObj()
	{
		actionIndex 		= -1;
		actionOffset		= -1;
		actionType			= 10;
		playerAnimFlg		= false;
		actionPosition		= new NTPosition(0,0);
		actionActive		= false;
		keyFlg				= true;
		actionDir			= 15;
		startPosition		= new NTPosition(0,0);
		moveArea1			= new NTPosition(0,0);
		moveArea2			= new NTPosition(0,0);
		playMax				= -1;
		playCount			= 0;
		changeMode			= 0;
		endFlg				= true;
		initType			= 1;
	}
	public NTActMoveObj(NTActMoveObj mo)
	{
		actionIndex 		= mo.actionIndex;
		actionOffset		= mo.actionOffset;
		actionType			= mo.actionType;
		playerAnimFlg		= mo.playerAnimFlg;
		actionPosition		= mo.actionPosition;
		actionActive		= mo.actionActive;
		keyFlg				= mo.keyFlg;
		actionDir			= mo.actionDir;
		startPosition		= mo.startPosition;
		moveArea1			= mo.moveArea1;
		moveArea2			= mo.moveArea2;
		playMax				= mo.playMax;
		playCount			= mo.playCount;
		changeMode			= mo.changeMode;
		endFlg				= mo.endFlg;
		initType			= mo.initType;
	}

	// アクションの終了管理処理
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
public class NTActMoveObjMember
{
	public int actionIndex;
	public int actionOffset;
	public int actionType;
	public bool playerAnimFlg;
	public NTPosition actionPosition;
	public bool actionActive;
	public bool keyFlg;
	public int actionDir;
	public NTPosition startPosition;
	public NTPosition moveArea1;
	public NTPosition moveArea2;
	public int playMax;
	public int playCount;
	public int changeMode;
	public bool endFlg;
	public int initType;
}
