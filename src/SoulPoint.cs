/*
 * Tracks a soul point gauge: basic is the base cap, max the current cap and now the current value.
 * The SetMax and AddMax overloads clamp max to at most 8. SetNow and Add clamp now to at most max,
 * and Sub keeps now from going below 0.
 */
using System;
using UnityEngine;

using CoreSystem;

[Serializable]
public class SoulPoint
{
    public int basic;
    public int max;
    public int now;

    //  デフォルトコンストラクタ
    public SoulPoint()
    {
        basic = 0;
        max = 0;
        now = 0;
    }

    //  コンストラクタ
    public SoulPoint( SoulPoint dat )
    {
        basic = dat.basic;
        max = dat.max;
        now = dat.now;
    }

    //  データ代入
    public void Set( SoulPoint dat )
    {
        basic = dat.basic;
        max = dat.max;
        now = dat.now;
    }

    public void SetNow( int val )
    {
        // Only the upper bound is enforced, so a negative val is stored as given.
        now = val <= max ? val : max;
    }

    public void SetMax( int val )
    {
        max = val <= 8 ? val : 8;
    }

    public void Max()
    {
        now = max;
    }

    public void Add( int val )
    {
        now = now + val <= max ? now + val : max;
    }

    public void SetMax( float st, int ps )
    {
        // st is truncated: basic 3, ps 2 and st 4.7 give 9, which clamps to 8.
        max = basic + ps + ( int )st <= 8 ? basic + ps + ( int )st : 8;
    }

    public void AddMax( int val )
    {
        // The result is relative to basic, not to the current max: basic 5 and val 2 give 7 every
        // time.
        max = basic + val <= 8 ? basic + val : 8;
    }

    public void Sub( int val )
    {
        // now 3 minus 5 gives 0.
        now = now - val > 0 ? now - val : 0;
    }

    //  SP は十分か
    public bool Check( int val )
    {
        return now >= val;
    }

    public void Clear()
    {
        ClearNow();
        ClearMax();
    }

    public void ClearNow()
    {
        now = 0;
    }

    public void ClearMax()
    {
        max = basic;
    }
}
