/*
 * Tracks a limit gauge from 0 to 100, stored limit points and a break counter. Filling the gauge
 * to 100 while no break is active adds one point, capped at limitPointMax, and starts a three-step
 * counter. DecLimitBreak counts that down, and at zero it resets the gauge if it is still full.
 */
using UnityEngine;

[System.Serializable]
public class LimitBreak
{
    public int limitGauge;
    public int limitPoint;
    public int limitPointMax;
    public int breakCounter;

    public LimitBreak ()
    {
        limitGauge = 0;
        limitPoint = 0;
        limitPointMax = 3;
        breakCounter = 0;
    }

    public LimitBreak (LimitBreak dat)
    {
        limitGauge = dat.limitGauge;
        limitPoint = dat.limitPoint;
        limitPointMax = dat.limitPointMax;
        breakCounter = dat.breakCounter;
    }

    public void Set (LimitBreak dat)
    {
        limitGauge = dat.limitGauge;
        limitPoint = dat.limitPoint;
        limitPointMax = dat.limitPointMax;
        breakCounter = dat.breakCounter;
    }

    public void SubLimitPoint(int val)
    {
        // Floors at 0: 2 points minus 5 leaves 0.
        limitPoint = limitPoint - val > 0 ? limitPoint - val : 0;
    }

    public void IncLimitPoint ()
    {
        limitPoint = limitPoint >= limitPointMax ? limitPointMax : limitPoint + 1;
    }

    public bool CheckLimitBreak()
    {
        return breakCounter > 0;
    }

    public void StartBreakCounter()
    {
        breakCounter = 3;
    }

    public void EndLimitBreak()
    {
        if (limitGauge == 100) { limitGauge = 0; }
    }

    public void DecLimitBreak()
    {
        if (CheckLimitBreak())
        {
            // Only counts while a break is active: the counter goes 3, 2, 1, and the third call
            // ends the break.
            if (--breakCounter == 0)
            {
                EndLimitBreak();
            }
        }
    }

    public int SubLimitGauge(int val)
    {
        // Returns the new gauge value, floored at 0: 30 minus 50 gives 0.
        return limitGauge = limitGauge - val > 0 ? limitGauge - val : 0;
    }

    public int AddLimitGauge(int val)
    {
        // Caps at 100: 90 plus 25 gives 100. Filling again during an active break adds no extra
        // point.
        limitGauge = limitGauge + val < 100 ? limitGauge + val : 100;
        if (limitGauge == 100 && !CheckLimitBreak())
        {
            IncLimitPoint();
            StartBreakCounter();
        }
        return limitGauge;
    }

    public void ClearBreakCounter()
    {
        breakCounter = 0;
    }

    public void ClearLimitGauge()
    {
        limitGauge = 0;
    }

    public void ClearLimitBreak()
    {
        ClearBreakCounter();
        ClearLimitGauge();
    }

    public void Init(int addMax)
    {
        limitGauge = 0;
        limitPoint = 0;
        // Uses integer division: addMax 250 gives 2 + 3 = 5, and 400 gives 7, which is capped at
        // 6.
        limitPointMax = addMax / 100 + 3 <= 6 ? addMax / 100 + 3 : 6;
        breakCounter = 0;
    }

    public void SetLimitPointMax()
    {
        float f = gameDatas.Instance.userData.PlayerPartyData.GetMstoneEffect(Mstone.Types.LimitPoint);
        limitPointMax = (int)(f / 100) + 3 <= 6 ? (int)(f / 100) + 3 : 6;
        // Cuts back any points held above the new maximum.
        limitPoint = limitPoint <= limitPointMax ? limitPoint : limitPointMax;
    }
}
