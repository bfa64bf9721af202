/*
 * Keeps game time as a count of five-minute steps within a day or night half of 144 steps, plus a
 * day total. Inc and Add advance count and flip day or night on overflow. SetTime then derives
 * hour and minute from count, so it has to run after any change to count or dayFlg.
 */
using UnityEngine;
using System;

[Serializable]
public class NTTurnCount
{
	public int count;
	public bool dayFlg;		// Dayのときtrue
	public int hour;		// 6時(day)〜18時(night)
	public int minute;
	public int totalDay;	// 経過日数のカウント

	public NTTurnCount()
	{
		count = 0;
		dayFlg = true;
		totalDay = 0;
		hour = 6;
		minute = 0;
	}

	public NTTurnCount(NTTurnCount dat)
	{
		count = dat.count;
		dayFlg = dat.dayFlg;
		totalDay = dat.totalDay;
		hour = dat.hour;
		minute = dat.minute;
	}

	public NTTurnCount(int t, bool f)
	{
		count = t;
		dayFlg = f;
	}

	public void Set(NTTurnCount dat)
	{
		count = dat.count;
		dayFlg = dat.dayFlg;
		totalDay = dat.totalDay;
		hour = dat.hour;
		minute = dat.minute;
	}

	public void Set(int t, bool f)
	{
		count = t;
		dayFlg = f;
		SetTime();
	}

	public double[] GetTime()
	{
		return new double[]{ totalDay, hour, minute, (dayFlg == true) ? 1 : 2, count / 144.0f };
	}

	public void UpTurn(int cnt, int sw)
	{
		for(int n = 0; n < cnt; n++)
		{
			ChangeDayNight();
		}

		// After the cnt flips, sw 1 forces day and sw 2 forces night.
		if((sw == 1 && dayFlg == false) ||
		   (sw == 2 && dayFlg == true)
		){
			ChangeDayNight();
		}

		count = 0;
		SetTime();
	}

	public void ChangeDayNight()
	{
			dayFlg = !dayFlg;

			if(dayFlg == true)
			{
				// The day total only grows when night turns to day, and it stops at 99999.
				totalDay = (totalDay < 99999) ? ++totalDay : totalDay = 99999;
			}
	}

	public void SetTime()
	{
		// Day starts at 6:00 and night at 18:00. At night, count 100 gives 18 + 8 = 26, which
		// wraps to hour 2, and the minute is (100 % 12) * 5 = 20.
		int hr = (dayFlg == false) ? count / 12 + 18 : count / 12 + 6;
		hour = (hr <= 23) ? hr : hr - 24;
		minute = (count % 12) * 5  ;
	}

	public void Inc()
	{
		if(count < 143)
		{
			count++;
		}
		else
		{
			ChangeDayNight();
			count = 0;
		}

		SetTime();
	}

	public void Add(int ad)
	{
		if(count + ad > 143)
		{
			ChangeDayNight();
			// Only one wrap is done: count 140 plus 10 flips the half and leaves count 6.
			count = count + ad - 144;
		}
		else
		{
			count += ad;
		}

		SetTime();
	}

	public int GetTurn()
	{
		return count;
	}

	public bool GetDay()
	{
		return dayFlg;
	}

	public bool Comp(NTTurnCount dat)
	{
		if(dayFlg == dat.dayFlg &&
			count == dat.count)
		{
			return true;
		}

		return false;
	}
}
