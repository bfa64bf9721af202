/*
 * Performs weighted random draws over a list of NTRSDat, where each entry's chance is its val
 * divided by the sum of all vals. PositionCheck maps a roll onto the list using running totals.
 * The Gets overloads either pick one id and keep the entry, or pick several and remove each entry
 * as it is drawn.
 */
using System.Collections.Generic;

[System.Serializable]
public class NTRandomSelect
{
	public List<NTRSDat> dat;

	public NTRandomSelect()
	{
		dat = new List<NTRSDat>();
	}

	public NTRandomSelect(NTRandomSelect dt)
	{
		// The new list holds the same NTRSDat objects, but removals made by Gets no longer touch
		// the source list.
		dat = new List<NTRSDat>(dt.dat);
	}

	public void Set(NTRandomSelect dt)
	{
		dat = new List<NTRSDat>(dt.dat);
	}

	public void AllClear()
	{
		dat.Clear();
	}

	public void Add(int v)
	{
		// The id is the list size plus one, so a list filled only through this overload holds ids
		// 1, 2, 3 and so on.
		dat.Add(new NTRSDat(dat.Count + 1, v));
	}

	public void Add(int i, int v)
	{
		dat.Add(new NTRSDat(i, v));
	}

	public void Add(int i, int v, int u)
	{
		dat.Add(new NTRSDat(i, v, u));
	}

	public int PositionCheck(int v)
	{
		int i = 0;
		int n = 0;
		
		// Returns the first index whose running total exceeds v, or dat.Count if none does. With
		// vals 3, 5, 2 and v 4, the totals are 3 and then 8, giving index 1.
		for(; n < dat.Count; n++)
		{
			i += dat[n].val;

			if(i > v)
			{
				break;
			}
		}

		return n;
	}

	public List<int> Gets(int sel)
	{
		List<int> ret = new List<int>();

		if(dat.Count > 0)
		{
			for(int n = 0; n < sel; n++)
			{
				if(dat.Count <= 0)
				{
					break;
				}

				int allVal = 0;
				int selVal;
				int position;
				for(int i = 0; i < dat.Count; i++)
				{
					allVal += dat[i].val;
				}

				if(allVal <= 0)
				{
					break;
				}

				selVal = UnityEngine.Random.Range(0, allVal);
	
				position = PositionCheck(selVal);
	
				ret.Add(dat[position].id);
				// Removing the pick keeps the same id from coming back in later rounds of this
				// call, and it also shrinks the list for the caller.
				dat.RemoveAt(position);
			}
		}

		return ret;
	}

	public int Gets()
	{
		int allVal = 0;
		int ret = -1;

		if(dat.Count > 0)
		{
			for(int i = 0; i < dat.Count; i++)
			{
				allVal += dat[i].val;
			}

			// When every weight is zero, Range(0, 0) returns 0, PositionCheck then returns
			// dat.Count, and the method gives -1.
			int selVal = UnityEngine.Random.Range(0, allVal);
			
			int position = PositionCheck(selVal);

			if(position < dat.Count)
			{
				ret = dat[position].id;
			}
		}

		return ret;
	}

	/// <summary>
	/// Draws are weighted only over entries with use at most nowmp, and only those can be chosen.
	/// </summary>
	public List<int> Gets(int sel, int nowmp)
	{
		List<int> ret = new List<int>();
		bool chk = false;

		if(dat.Count > 0)
		{
			for(int n = 0; n < sel; n++)
			{
				if(dat.Count <= 0)
				{
					break;
				}

				int allVal = 0;
				int i;
				chk = false;

				for(i = 0; i < dat.Count; i++)
				{
					if(dat[i].use <= nowmp)
					{
						allVal += dat[i].val;
						chk = true;
					}
				}

				if(chk == false)
				{
					break;
				}

				int selVal = UnityEngine.Random.Range(0, allVal);
				
				int position = dat.Count;
				int acc = 0;

				for(i = 0; i < dat.Count; i++)
				{
					if(dat[i].use <= nowmp)
					{
						acc += dat[i].val;

						if(acc > selVal)
						{
							position = i;
							break;
						}
					}
				}
	
				// position stays dat.Count when no running total passes selVal, which would
				// index past the end.
				if(dat.Count <= position)
				{
					break;
				}

				ret.Add(dat[position].id);
				// Later rounds only consider entries whose use fits within what is left of nowmp
				// after this pick.
				nowmp -= dat[position].use;
				dat.RemoveAt(position);
			}
        }
		return ret;
	}
}
