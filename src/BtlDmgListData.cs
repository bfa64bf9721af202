/*
 * Pairs a switch with a value. Set keeps val at 0 unless the switch is positive, e.g. Set(0, 50)
 * leaves val 0.
 */
using System;

[Serializable]
public class BtlDmgListData
{
	public int sw;
	public int val;

	public BtlDmgListData ()
	{
		sw = 0;
		val = 0;
	}

	public void Set (int s, int va)
	{
		val = ( sw = s ) > 0 ? va : 0;
	}

	public void CheckLimit (int limit)
	{
		val = val > limit ? limit : val;
	}
	
	public void Clear ()
	{
		sw = 0;
		val = 0;
	}
}
