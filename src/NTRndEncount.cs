/// <summary>
/// Tracks random-encounter odds. Each BattleCheck rolls against the current rate plus a boost,
/// clamped to 0 to 100. On a hit it resets the movement count and starts a wait of rndEncWait
/// checks, during which no battle can occur.
/// </summary>
[System.Serializable]
public class NTRndEncount
{
	public bool rndEncFlg;
	public bool rndEncBattleFlg;
	public int encListNo;
	public int rndEncRateMin;
	public int rndEncRateMax;
	public int rndEncRateUp;
	public int rndEncWait;

	public int rndEncRate;
	public int rndEncMoveCount;
	public int rndEncRateBoost;
	public int rndEncWaitCount;

	public NTRndEncount()
	{
		rndEncFlg = true;
		rndEncBattleFlg = false;
		encListNo = 0;
		rndEncRateMin = 0;
		rndEncRateMax = 100;
		rndEncRateUp = 1;
		rndEncWait = 3;

		rndEncRate = 0;
		rndEncMoveCount = 0;
		rndEncRateBoost = 0;
		rndEncWaitCount = 0;
	}

	public bool ListNoCheck(int lno)
	{
		if(encListNo != lno)
		{
			// A changed list number is stored and reported as false, while the same number returns
			// true.
			encListNo = lno;
			return false;
		}

		return true;
	}

	public void EncFlgSet(bool ef)
	{
		rndEncFlg = ef;
	}

	public void RateSet(int min, int max, int up, int wait)
	{
		rndEncRateMin = min;
		rndEncRateMax = max;
		rndEncRateUp = up;
		rndEncWait = wait;
	}

	public void RateReset()
	{
		rndEncRate = rndEncRateMin;
	}

	public void RateUp(int up)
	{
		rndEncRate = (rndEncRate + up <= 100) ? rndEncRate + up : 100;
	}

	private int RateCheck()
	{
		if(rndEncRate + rndEncRateBoost > 100)
		{
			return 100;
		}
		else if(rndEncRate + rndEncRateBoost < 0)
		{
			return 0;
		}

		return rndEncRate + rndEncRateBoost;
	}

	public void BoostSet(int bst)
	{
		rndEncRateBoost = bst;
	}

	public void CountUpdate()
	{
		rndEncMoveCount++;

		if(rndEncWaitCount > 0)
		{
			rndEncWaitCount--;
		}
	}

	public void CountReset()
	{
		rndEncMoveCount = 0;
		rndEncWaitCount = rndEncWait;
	}

	public bool BattleCheck()
	{
		// Range(0, 100) gives 0 to 99, so a rate of 30 hits on 30 of 100 rolls, 100 always hits
		// and 0 never does.
		if(rndEncFlg == true && rndEncWaitCount == 0 &&
			RateCheck() > UnityEngine.Random.Range(0, 100))
		{
			rndEncBattleFlg = true;
			CountReset();
		}
		else
		{
			rndEncBattleFlg = false;
			CountUpdate();
		}

		return rndEncBattleFlg;
	}
}
