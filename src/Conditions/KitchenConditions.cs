/*
 * Holds the recipe table for kitchen items 670 to 699 and checks whether a cooking order can go
 * ahead. GetConditions returns a recipe as item-index and per-unit amount pairs, unlocking most
 * recipes only when FindCount sees enough of certain items in count[3]; GetMakingPrice gives each
 * recipe's price. ErrorCheck then tests a kitchenControl order for ingredients, gold and inventory
 * room in that order, where GetSource scales each per-unit amount by the order size and reads
 * count[1].
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using CoreSystem;

namespace Conditions
{
	internal class KitchenConditions
	{
	    private gameDatas gd;
	
	    private List<ItemDataSet> qd;

		public KitchenConditions(gameDatas i, List <ItemDataSet> q)
		{
			gd = i;
			qd = q;
		}

		/// <summary>
		/// Returns null for an id outside 670 to 699 or for a recipe whose unlock condition fails,
		/// so callers must treat null as unavailable.
		/// </summary>
		public int[] GetConditions(int id)
		{
            int[] a = null;

            switch (id)
            {
                // Recipe 670 is the only one without an unlock condition.
                case 670: a = new int[] { 757,1, 761,1 };break;
                // For 671, count[3] of item 761 must be at least 5; the recipe then needs one 759
                // and two 760 per unit.
                case 671: if (FindCount(761, 5)) { a = new int[] { 759,1, 760,2 }; } break;
                case 672: if (FindCount(760, 5)) { a = new int[] { 757,1, 760,2 }; } break;
                case 673: if (FindCount(759, 10)) { a = new int[] { 759,1, 761,2 }; } break;
                case 674: if (FindCount(757, 20)) { a = new int[] { 757,1, 758,2, 761,1 }; } break;
                case 675: if (FindCount(758, 20)) { a = new int[] { 758,2, 759,1, 762,1 }; } break;
                case 676: if (FindCount(757, 30) && FindCount(759, 30)) { a = new int[] { 757, 2, 759,2, 761,1 }; } break;
                case 677: if (FindCount(758, 40) && FindCount(762, 10)) { a = new int[] { 758,2, 760,1, 762,2 }; } break;
                case 678: if (FindCount(757, 50) && FindCount(762, 20)) { a = new int[] { 757,2, 759,2, 762,1 }; } break;
                case 679: if (FindCount(760, 40)) { a = new int[] { 760,2, 761,1, 762,1 }; } break;
                case 680: if (FindCount(761, 20)) { a = new int[] { 760,3, 762,1, 763,1 }; } break;
                case 681: if (FindCount(757, 60)) { a = new int[] { 757,3, 761,1, 762,1 }; } break;
                case 682: if (FindCount(759, 60)) { a = new int[] { 758,1, 759,3, 763,1 }; } break;
                case 683: if (FindCount(763, 10)) { a = new int[] { 758,3, 760,1, 764,1 }; } break;
                case 684: if (FindCount(762, 30)) { a = new int[] { 760,1, 762,3, 763,1 }; } break;
                case 685: if (FindCount(763, 20)) { a = new int[] { 758,1, 761,2, 763,2 }; } break;
                case 686: if (FindCount(761, 30)) { a = new int[] { 761,2, 764,1, 765,1 }; } break;
                case 687: if (FindCount(762, 40) && FindCount(765, 10)) { a = new int[] { 762,2, 763,1, 765,1 }; } break;
                case 688: if (FindCount(757, 80) && FindCount(761,80)) { a = new int[] { 757,5, 761,2, 762,1 }; } break;
                case 689: if (FindCount(759, 80) && FindCount(764, 10)) { a = new int[] { 759,5, 760,1, 764,1 }; } break;
                case 690: if (FindCount(758, 80) && FindCount(760, 80)) { a = new int[] { 758,2, 759,1, 760,5, 762,1 }; } break;
                case 691: if (FindCount(758, 100) && FindCount(765, 20)) { a = new int[] { 758,5, 759,2, 764,1, 765,1 }; } break;
                case 692: if (FindCount(763, 30) && FindCount(764, 30)) { a = new int[] { 758,1, 761,1, 763,2, 764,2 }; } break;
                case 693: if (FindCount(762, 100) && FindCount(765, 30)) { a = new int[] { 759,2, 762,2, 765,2 }; } break;
                case 694: if (FindCount(757,100) && FindCount(759, 100) && FindCount(760,100)) { a = new int[] { 757,6, 758,6, 759,6, 760,6, 761,6, 762,6 }; } break;
                case 695: if (FindCount(763, 40) && FindCount(764, 40) && FindCount(765, 40)) { a = new int[] { 758,3, 759,3, 760,3, 763,3, 764,3, 765,3 }; } break;
                case 696: if (FindCount(761, 150) && FindCount(762, 150)) { a = new int[] { 757,1, 758,1, 759,1, 761,5, 762,5, 765,2, 766,1 }; } break;
                case 697: if (FindCount(766, 10)) { a = new int[] { 760,3, 763,3, 764,3, 766,2 }; } break;
                case 698: if (FindCount(761, 240) && FindCount(762, 240) && FindCount(766, 30)) { a = new int[] { 761,9, 762,9, 766,3 }; } break;
                // Recipe 699 needs seven items at 240 and item 766 at 60 in count[3], and eight
                // ingredients at up to nine per unit.
                case 699: if (FindCount(757, 240) && FindCount(758, 240) && FindCount(759, 240) && FindCount(760, 240) && FindCount(763, 240) && FindCount(764, 240) && FindCount(765, 240) && FindCount(766, 60)) { a = new int[] { 757,9, 758,9, 759,9, 760,9, 763,9, 764,9, 765,9, 766,3 }; } break;
            }

            return a;
		}

	    /// <summary>
	    /// Price per recipe; any id not listed gives 0.
	    /// </summary>
	    public int GetMakingPrice(int id)
	    {
	        int p = 0;
	        switch (id)
	        {
	            case 670: p = 200; break;
	            case 671: p = 200; break;
	            case 672: p = 400; break;
	            case 673: p = 400; break;
	            case 674: p = 400; break;
	            case 675: p = 400; break;
	            case 676: p = 400; break;
	            case 677: p = 600; break;
	            case 678: p = 600; break;
	            case 679: p = 600; break;
	            case 680: p = 600; break;
	            case 681: p = 600; break;
	            case 682: p = 600; break;
	            case 683: p = 800; break;
	            case 684: p = 800; break;
	            case 685: p = 1000; break;
	            case 686: p = 1000; break;
	            case 687: p = 1000; break;
	            case 688: p = 1600; break;
	            case 689: p = 1600; break;
	            case 690: p = 1600; break;
	            case 691: p = 2400; break;
	            case 692: p = 2400; break;
	            case 693: p = 4800; break;
	            case 694: p = 4800; break;
	            case 695: p = 9600; break;
	            case 696: p = 16000; break;
	            case 697: p = 16000; break;
	            case 698: p = 32000; break;
	            case 699: p = 64000; break;
	        }
	        return p;
	    }

		/// <summary>
		/// Reads count[3], a different slot from the count[1] stock that GetSource checks; a
		/// missing item counts as not reached.
		/// </summary>
		public bool FindCount(int id, int c)
		{
			ItemDataSet it = gameDatas.Instance.userData.userItem.FirstOrDefault(a => a.index == id);
			if (it == null) {return false;}
			if (it.count[3] < c) {return false;}
			return true;
		}

		/// <summary>
		/// Returns false for every id.
		/// </summary>
		public bool GetClear(int id)
		{
			return false;
		}

		/// <summary>
		/// tl is the number of units ordered: recipe 672 with tl 3 needs count[1] of at least 3 for
		/// 757 and 6 for 760.
		/// </summary>
		public bool GetSource(int[] so, int tl)
		{
			List<ItemDataSet> qt = gameDatas.Instance.userData.userItem;
			for (int i = 0; i < so.Length; i += 2)
			{
                // Unlike the index lookups elsewhere, the match here is on id, after converting
                // the index with ItemDataSet.getItemId.
                ItemDataSet it = qt.Find(a => a.id == ItemDataSet.getItemId(so[i]));
				if (it == null) { return false; }
				if (it.count[1] < so[i + 1] * tl) { return false; }
			}
			return true;
		}

		/// <summary>
		/// Only the first failing check's message is returned; an empty string means the order can
		/// proceed.
		/// </summary>
		public string ErrorCheck(kitchenControl sd)
		{
			userDataSet ud = gameDatas.Instance.userData;
            if (!GetSource(sd.sourceItem,sd.TotalCount))
            {
                return "Insufficient ingredients.";
            }
            // Gold is compared with the order's priceTotalCount, not with GetMakingPrice directly.
            if (ud.GameData.gold < sd.priceTotalCount)
            {
                return "Insufficient money.";
            }
			// The order fails when the inventory count from itemMaxCount(1) plus the units ordered
			// would exceed the guild's FGRMaxCount(1), e.g. 95 plus 6 against 100.
			if (inventoryControl.itemMaxCount(1) + sd.TotalCount > ud.GuildData.FGRMaxCount(1))
			{
				return "Your inventory is full.";
			}
            return string.Empty;


		}
	}
}
