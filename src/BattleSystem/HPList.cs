/*
 * Keeps, for each of three groups, the monsters whose HP percentage is at or below a threshold,
 * and picks the lowest of them across groups. Each pick is removed, so repeated calls return the
 * candidates from lowest HP upward until none remain.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BattleSystem {
	[System.Serializable]
	public class HPData
	{
		/// <summary>
		/// Slot index of the monster within its group, and its HP percentage at the time it was
		/// recorded.
		/// </summary>
		public int gno;
		public int hpper;

		public HPData() {
			gno = -1;
			hpper = 0;
		}

		public HPData(int wkgno,int hpnow) {
			gno = wkgno;
			hpper = hpnow;
		}
	}

	[System.Serializable]
	public class HPGroup
	{
		public List<HPData>	gp;
		public HPGroup() {
			gp = new List<HPData>();
		}
		public void Add(MonsterDataSet md,int gno,int per)
		{
			// A monster is listed only when per >= its HPPer, so a threshold of 30 keeps monsters
			// at 30 or below.
			if (per >= md.HPPer)
			{
				gp.Add (new HPData (gno,(int)md.HPPer));
			}
		}
	}

	[System.Serializable]
	public class HPList
	{
		public List<HPGroup> hpdat;
		public HPList() {
			hpdat = new List<HPGroup> {new HPGroup(),new HPGroup(),new HPGroup()};
		}

		public void SetHPList(MonsterPartyDataSet mp,int per)
		{
			for (int i=0;i<mp.member.Count;i++)
			{
				SetHPList (mp, i,per);
			}
		}

		/// <summary>
		/// Clears the group's list and recalculates each monster's status with the limit break
		/// counter before reading HPPer; groups beyond the three lists are ignored.
		/// </summary>
		public void SetHPList(MonsterPartyDataSet mp,int no,int per)
		{
			if (no < mp.member.Count && no < hpdat.Count)
			{
				hpdat [no].gp.Clear ();
				for (int i=0;i<mp.member [no].monsterData.Count;i++)
				{
					mp.member [no].monsterData [i].SetAllStatus (mp.limitBreak.breakCounter);
					hpdat [no].Add (mp.member [no].monsterData [i],i,per);
				}
			}
		}

		public List<int> SelectHPList()
		{
			List<int>	ret = new List<int> () {-1,-1};
			int	sum = 0;


			for (int i=0;i<3;i++)
			{
				if (hpdat [i].gp.Count > 0) {
					hpdat [i].gp.Sort((a, b) => a.hpper - b.hpper);
					// Builds a bitmask of non-empty groups; for example, groups 0 and 2 give 5,
					// and the case then compares their lowest entries.
					sum |= 1 << i;
				}
			}

			switch (sum)
			{
			case 1:
				ret [0] = 0;
				ret [1] = hpdat [0].gp [0].gno;
				break;
			case 2:
				ret [0] = 1;
				ret [1] = hpdat [1].gp [0].gno;
				break;
			case 3:
				// Ties go to the lower group index.
				if (hpdat [0].gp [0].hpper <= hpdat [1].gp [0].hpper)
				{
					ret [0] = 0;
					ret [1] = hpdat [0].gp [0].gno;
				}
				else
				{
					ret [0] = 1;
					ret [1] = hpdat [1].gp [0].gno;
				}
				break;
			case 4:
				ret [0] = 2;
				ret [1] = hpdat [2].gp [0].gno;
				break;
			case 5:
				if (hpdat [0].gp [0].hpper <= hpdat [2].gp [0].hpper)
				{
					ret [0] = 0;
					ret [1] = hpdat [0].gp [0].gno;
				}
				else
				{
					ret [0] = 2;
					ret [1] = hpdat [2].gp [0].gno;
				}
				break;
			case 6:
				if (hpdat [1].gp [0].hpper <= hpdat [2].gp [0].hpper)
				{
					ret [0] = 1;
					ret [1] = hpdat [1].gp [0].gno;
				}
				else
				{
					ret [0] = 2;
					ret [1] = hpdat [2].gp [0].gno;
				}
				break;
			case 7:
				if (hpdat [0].gp [0].hpper <= hpdat [1].gp [0].hpper)
				{
					if (hpdat [0].gp [0].hpper <= hpdat [2].gp [0].hpper)
					{
						ret [0] = 0;
						ret [1] = hpdat [0].gp [0].gno;
					}
					else
					{
						ret [0] = 2;
						ret [1] = hpdat [2].gp [0].gno;
					}
				}
				else
				{
					if (hpdat [1].gp [0].hpper <= hpdat [2].gp [0].hpper)
					{
						ret [0] = 1;
						ret [1] = hpdat [1].gp [0].gno;
					}
					else
					{
						ret [0] = 2;
						ret [1] = hpdat [2].gp [0].gno;
					}
				}
				break;
			}

			// Returns {group, slot}; when every list is empty it returns {-1, -1} and nothing is
			// removed.
			if (ret[0] > -1) {
				hpdat [ret [0]].gp.RemoveAt (0);
			}

			return ret;
		}
	}
}
