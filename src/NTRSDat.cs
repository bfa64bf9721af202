/*
 * One entry for NTRandomSelect: id is what a draw returns, val is its weight and use is the cost
 * compared against nowmp; id -1 marks an unset entry.
 */
using System;

[Serializable]
public class NTRSDat
{
	public int id;
	public int val;
	public int use;
	public NTRSDat()
	{
		id = -1;
		val = 0;
		use = 0;
	}

	public NTRSDat(NTRSDat dat)
	{
		id = dat.id;
		val = dat.val;
		use = dat.use;
	}

	public NTRSDat(int i, int v)
	{
		id = i;
		val = v;
		use = 0;
	}

	public NTRSDat(int i, int v, int u)
	{
		id = i;
		val = v;
		use = u;
	}
}
