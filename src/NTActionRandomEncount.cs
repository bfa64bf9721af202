/*
 * Random encounter roller whose fields come from NTActRandomEncountMember. Each EncountCheck first
 * burns down a wait counter, then rolls against a rate that climbs after every miss and drops to
 * the minimum after a hit, when the wait is refilled from rndEncountLimit.
 */
using UnityEngine;

[System.Serializable]
public class NTActRandomEncount : NTActRandomEncountMember
{
	
	public NTActRandomEncount(){
		actionIndex				= -1;
		actionOffset			= -1;
		actionType				= 101;
		playerAnimFlg			= false;
		actionPosition			= new NTPosition(0,0);
		actionActive			= false;
		rndEncountFlg			= true;
		rndEncountRate			= 100;
		rndEncountRateMin		= 0;
		rndEncountRateMax		= 80;
		rndEncountRateUp		= 5;
		rndEncountRateBoost		= 0;
		rndEncountWait			= 6;
		rndEncountLimit			= 6;
		endFlg					= true;
		initType				= 1;
	}
	public NTActRandomEncount(NTActRandomEncount re)
	{
		actionIndex				= re.actionIndex;
		actionOffset			= re.actionOffset;
		actionType				= re.actionType;
		playerAnimFlg			= re.playerAnimFlg;
		actionPosition			= re.actionPosition;
		actionActive			= re.actionActive;
		rndEncountFlg			= re.rndEncountFlg;
		rndEncountRate			= re.rndEncountRate;
		rndEncountRateMin		= re.rndEncountRateMin;
		rndEncountRateMax		= re.rndEncountRateMax;
		rndEncountRateUp		= re.rndEncountRateUp;
		rndEncountRateBoost		= re.rndEncountRateBoost;
		rndEncountWait			= re.rndEncountWait;
		rndEncountLimit			= re.rndEncountLimit;
		endFlg					= re.endFlg;
		initType				= re.initType;
	}
	
	/// <summary>
	/// With defaults, calls one to six return false while wait runs from 6 down to 0; call seven
	/// rolls rate 100 against 0 to 99 and hits, resetting rate to 0 and wait to 6. At rate 5, rolls
	/// 0 to 5 hit, six chances in 100.
	/// </summary>
	public bool EncountCheck()
	{
		bool boRet = false;
		int rate = rndEncountRate + rndEncountRateBoost;
		int now = Random.Range(0,100);
		
		if(WaitCheck()){
			// A cleared rndEncountFlg never hits but still raises the rate, and the wait stays at
			// zero.
			if((rndEncountFlg)&&(rate >= now)){
				boRet = true;
				RateReset();
			} else {
				RateUp();
			}
		}
		return boRet;
	}

	public void RateUp()
	{
		rndEncountRate += rndEncountRateUp;
		// Only the base rate is capped; rndEncountRateBoost is added on top in EncountCheck, so
		// the tested rate can pass the maximum.
		if(rndEncountRate > rndEncountRateMax){
			rndEncountRate = rndEncountRateMax;
		}
	}

	public bool WaitCheck()
	{
		bool boRet = false;
		if(rndEncountWait == 0){
			boRet = true;
		} else {
			rndEncountWait--;
		}
		return boRet;
	}

	public void RateReset()
	{
		rndEncountRate = rndEncountRateMin;
		rndEncountWait = rndEncountLimit;
	}
	
}
[System.Serializable]
public class NTActRandomEncountMember
{
	public int		actionIndex;
	public int		actionOffset;
	public int		actionType;
	public bool 	playerAnimFlg;
	public NTPosition	actionPosition;
	public bool		actionActive;
	public bool		rndEncountFlg;
	public int		rndEncountRate;
	public int		rndEncountRateMin;
	public int		rndEncountRateMax;
	public int		rndEncountRateUp;
	public int		rndEncountRateBoost;
	public int		rndEncountWait;
	public int		rndEncountLimit;
	public bool		endFlg;
	public int		initType;
}
