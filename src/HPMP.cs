/*
 * A current and maximum pair for HP or MP. Additions are capped at max. Sub stops at 0, and Sub1
 * and Sub1Per stop at 1, so those two never reduce the value to zero.
 */
using UnityEngine;
using System;
using LitJson;
using CoreSystem;
using CodeStage.AntiCheat.ObscuredTypes;


[System.Serializable]
public class HPMP 
{
	public int now;		//HP現在値
	public int max;		//MAX値

	public HPMP()
	{
		now = 0;
		max = 0;
	}
	public HPMP(HPMP dat)
	{
		now = dat.now;
		max = dat.max;
	}
	public void Set(HPMP dat)
	{
		now = dat.now;
		max = dat.max;
	}

	//nowがMaxを上回らないように調整
	public int CompNowMax()
	{
		// Needed after max is lowered, because AddMax and SetMax do not touch now.
		return this.now = now <= max ? now : max;
	}

	//HP直接設定
	public int SetNow(int val)
	{
		// Values above max are capped, but negative values are stored as they are.
		return now = (val <= max) ? val : max;
	}

	//ステータス用　maxステータスのみ設定
	public int SetMax(int val)
	{
		return this.max = val;
	}

	/// <summary>
	/// Returns 0 and changes nothing when already full; otherwise it adds up to max and returns 1.
	/// With now 95, max 100 and val 10, now becomes 100 and the result is 1.
	/// </summary>
	public int TurnAdd (int val){
		if (this.now == this.max) {
			return 0;
		} else {
			this.now = this.now + val <= this.max ? this.now + val : this.max;
			return 1;
		}
	}

	//加算
	public int Add(int val)
	{
		this.now = this.now + val <= this.max ? this.now + val : this.max;
		return this.now;
	}

	public int AddMax(int val)
	{
		return this.max += val;
	}

	//減算
	public int Sub(int val)
	{
		this.now = this.now - val > 0 ? this.now - val : 0;
		return this.now;
	}

	//減算（1を下回らない）
	public int Sub1(int val)
	{
		this.now = this.now - val <= 1 ? 1 : this.now - val;
		return this.now;
	}

	public int Sub1Per(int per)
	{
		// Subtracts per percent of max, truncated. With max 250 and per 10 it subtracts 25, and
		// never goes below 1.
		this.now = this.now - (int)(this.max * (per / 100f)) <= 1 ? 1 : this.now - (int)(this.max * (per / 100f));
		return this.now;
	}
	//判定 HPが指定値以上なら真
	public bool Check(int val)
	{
		return this.now >= val;
	}

	//判定 HPが一以上なら真
	public bool Check()
	{
		return this.now > 0;
	}

	//最大値に達しているか
	public bool CheckMax()
	{
		return this.now == this.max;
	}

	//maxの値をnowに入れて帰す
	public int Max()
	{
		return this.now = this.max;
	}
	//nowのパーセント
	public float Per()
	{
		// Float division, so a max of 0 gives NaN or infinity instead of throwing.
		return (float)this.now / this.max;
	}
	//maxのパーセント
	public float GetPerMax(int per)
	{
		// max * per is an integer product and is only then divided: 250 * 30 / 100f = 75.
		return this.max * per / 100f;
	}
}
