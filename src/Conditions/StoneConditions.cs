/*
 * Gives crafting recipes for stone items by id and checks whether the player can pay for them.
 * GetConditions returns an array whose element 0 is the gold cost and whose later elements are
 * item id and count pairs. Each recipe only appears once the guild's magicians count reaches a
 * per-recipe threshold, unless the debug level is 1 or higher. GetSource checks those pairs,
 * multiplied by a craft count, against the user's items. ErrorCheck runs the gold check and then
 * GetSource for the menu, returning a message or an empty string.
 */
using System;
using System.Collections.Generic;

namespace Conditions {
	//精霊石のレシピ
	class StoneConditions {
		List<ItemDataSet> qd;
		gameDatas gd;

		/// <summary>
		/// Keeps the given data object and its user item list.
		/// </summary>
		public StoneConditions( gameDatas i ) {
			gd = i;
			qd = gd.userData.userItem;
		}

		/// <summary>
		/// 精霊石の条件を取得します
		/// 　※0番目の要素には必要なゴールドが入る。
		/// 　※以降に必要なアイテムとその個数が入る。
		/// </summary>
		/// <param name="id"></param>
		public int[] GetConditions( int id ) {
			// Stays null when the id has no case or its threshold is not met, so callers must
			// check for null before using the array.
			int [] failed = null;

			int ma = gameDatas.Instance.userData.GuildData.magicians;
			int debugC = 0;

			// A debug level of 1 or more makes every magicians threshold below pass.
			if( gameDatas.Instance.userData.debugLevel >= 1 ) {
				debugC = 1;
			}

			switch(id){
			//-----------------------------------------------------
			// 初級鉄鉱石
			//-----------------------------------------------------
			case 767:
				// A threshold of 0 passes whenever the magicians count is not negative.
				if (ma >= 0 || debugC == 1) {
					int gold767 = 500;
					failed = new int [] { gold767, 788, 1 };
				}
				break;

			case 768:
				if (ma >= 0 || debugC == 1) {
					int gold768 = 500;
					failed = new int [] { gold768, 788, 1 };
				}
				break;
				
			case 769:
				if (ma >= 0 || debugC == 1) {
					int gold769 = 500;
					failed = new int [] { gold769, 788, 1 };
				}
				break;
				
			case 770:
				if (ma >= 0 || debugC == 1) {
					int gold770 = 500;
					failed = new int [] { gold770, 788, 1 };
				}
				break;
				
			case 771:
				if (ma >= 1 || debugC == 1) {
					int gold771 = 500;
					failed = new int [] { gold771, 788, 1 };
				}
				break;
				
			case 772:
				if (ma >= 1 || debugC == 1) {
					int gold772 = 500;
					failed = new int [] { gold772, 788, 1 };
				}
				break;
				
			case 773:
				if (ma >= 2 || debugC == 1) {
					int gold773 = 1000;
					failed = new int [] { gold773, 767, 2 };
				}
				break;
				
			case 774:
				if (ma >= 2 || debugC == 1) {
					int gold774 = 1000;
					failed = new int [] { gold774, 770, 2 };
				}
				break;
				
			case 775:
				if (ma >= 3 || debugC == 1) {
					int gold775 = 1000;
					failed = new int [] { gold775, 772, 2 };
				}
				break;
				
			case 776:
				if (ma >= 3 || debugC == 1) {
					int gold776 = 1000;
					failed = new int [] { gold776, 771, 2 };
				}
				break;
				
			case 777:
				if (ma >= 3 || debugC == 1) {
					int gold777 = 1000;
					failed = new int [] { gold777, 769, 2 };
				}
				break;
				
			case 778:
				if (ma >= 3 || debugC == 1) {
					int gold778 = 1000;
					failed = new int [] { gold778, 768, 2 };
				}
				break;
				
			//-----------------------------------------------------
			// 中級鉄鉱石
			//-----------------------------------------------------
			case 779:
				if (ma >= 2 || debugC == 1) {
					int gold779 = 1000;
					// For example, 779 with at least 2 magicians gives {1000, 767, 1, 788, 1}:
					// 1000 gold, one of item 767 and one of item 788.
					failed = new int [] { gold779, 767, 1, 788, 1 };
				}
				break;
				
			case 780:
				if (ma >= 3 || debugC == 1) {
					int gold780 = 1500;
					failed = new int [] { gold780, 767, 1, 779, 2 };
				}
				break;
				
			case 781:
				if (ma >= 4 || debugC == 1) {
					int gold781 = 2000;
					failed = new int [] { gold781, 767, 1, 780, 2 };
				}
				break;
				
			case 782:
				if (ma >= 5 || debugC == 1) {
					int gold782 = 2500;
					failed = new int [] { gold782, 767, 1, 781, 2 };
				}
				break;
				
			case 783:
				// With 8 magicians and no debug level this stays null, and with 9 it gives {10000,
				// 775, 1, 776, 1, 782, 1}.
				if (ma >= 9 || debugC == 1) {
					int gold783 = 10000;
					failed = new int [] { gold783, 775, 1, 776, 1, 782, 1 };
				}
				break;
				
			case 784:
				if (ma >= 4 || debugC == 1) {
					int gold784 = 3000;
					failed = new int [] { gold784, 774, 1, 780, 1 };
				}
				break;
				
			case 785:
				if (ma >= 3 || debugC == 1) {
					int gold785 = 2500;
					failed = new int [] { gold785, 767, 1, 779, 2 };
				}
				break;
				
			case 786:
				if (ma >= 4 || debugC == 1) {
					int gold786 = 3000;
					failed = new int [] { gold786, 769, 1, 780, 1 };
				}
				break;
				
			case 787:
				if (ma >= 10 || debugC == 1) {
					int gold787 = 10000;
					failed = new int [] { gold787, 777, 1, 778, 1, 782, 1 };
				}
				break;
				
			//-----------------------------------------------------
			// 上級鉄鉱石
			//-----------------------------------------------------
			case 788:
				if (ma >= 3 || debugC == 1) {
					int gold788 = 1000;
					failed = new int [] { gold788, 768, 1, 769, 1, 770, 1 };
				}
				break;
				
			case 789:
				if (ma >= 3 || debugC == 1) {
					int gold789 = 1500;
					failed = new int [] { gold789, 767, 2 };
				}
				break;
				
			case 790:
				if (ma >= 3 || debugC == 1) {
					int gold790 = 2000;
					failed = new int [] { gold790, 772, 2, 788, 2 };
				}
				break;
				
			case 791:
				if (ma >= 3 || debugC == 1) {
					int gold791 = 2500;
					failed = new int [] { gold791, 771, 2, 788, 2 };
				}
				break;
				
			case 792:
				if (ma >= 5 || debugC == 1) {
					int gold792 = 5000;
					failed = new int [] { gold792, 790, 2, 791, 2 };
				}
				break;
				
			case 793:
				if (ma >= 8 || debugC == 1) {
					int gold793 = 6000;
					failed = new int [] { gold793, 789, 2, 792, 2, 797, 2 };
				}
				break;
				
			case 794:
				if (ma >= 13 || debugC == 1) {
					int gold794 = 20000;
					failed = new int [] { gold794, 778, 1, 797, 1, 798, 1 };
				}
				break;
				
			case 795:
				if (ma >= 6 || debugC == 1) {
					int gold795 = 40000;
					failed = new int [] { gold795, 782, 1, 793, 1 };
				}
				break;
				
			case 796:
				if (ma >= 7 || debugC == 1) {
					int gold796 = 100000;
					failed = new int [] { gold796, 793, 2, 795, 1 };
				}
				break;
				
			case 797:
				if (ma >= 4 || debugC == 1) {
					int gold797 = 6000;
					failed = new int [] { gold797, 773, 1, 774, 1 };
				}
				break;
				
			case 798:
				if (ma >= 5 || debugC == 1) {
					int gold798 = 30000;
					failed = new int [] { gold798, 784, 1, 793, 1, 797, 1 };
				}
				break;
				
			//-----------------------------------------------------
			// 賢者の石
			//-----------------------------------------------------
			case 799:
				if( ma >= 3 || debugC == 1 ){
					int gold799 = 1500;
					failed = new int[]{ gold799, 788, 1, 777, 1 };
				}
				break;
			}

			// An id outside 767 to 799 always gives null.
			return failed;
		}

		/// <summary>
		/// 条件にある素材を持っているのかをチェック
		/// </summary>
		/// <returns><c>true</c>, if source was gotten, <c>false</c> otherwise.</returns>
		/// <param name="so">素材</param>
		/// <param name="c">作成数</param>
		public bool GetSource(int[] so, int c ) {
			List<ItemDataSet> it = gameDatas.Instance.userData.userItem;


			ItemDataSet iData;
			// Starts at 1 and steps by 2, skipping the gold at index 0 and reading so[i] as an
			// item id and so[i+1] as its per-unit count. The recipe arrays have odd lengths, so
			// i+1 stays in range. so must not be null.
			for( int i=1; i<so.Length; i+=2 ){
				int _iIndex = i;
				// Find returns the first user item whose id equals the value ItemDataSet.getItemId
				// gives for the recipe id, or null when none matches.
				iData = it.Find( delegate( ItemDataSet a ) {
					return a.id == ItemDataSet.getItemId(so[_iIndex]);
				} );

				// Having none of a required item fails at once.
				if( iData == null ){
					return false;
				}
				
				// The per-unit count is multiplied by the craft count. For example, {1500, 767, 1,
				// 779, 2} with c = 3 needs count[1] of at least 3 for 767 and at least 6 for 779.
				if( iData.count[1] < so[i+1] * c ){
					return false;
				}
			}

			// Reached only when every pair passed; an array holding only the gold cost also
			// returns true.
			return true;
		}

		#region メニューUI側でのエラー用

		public string ErrorCheck(object obj){
			// Throws InvalidCastException if obj is not an ExStoneControl.
			var exSC = (ExStoneControl)obj;

			// Gold is checked first, so when both gold and materials are short, only the money
			// message is returned.
			if (gameDatas.Instance.userData.GameData.gold < exSC.priceTotalCount)return "Insufficient money.";
			// Uses the control's total craft count as the multiplier for every required material.
			if (!GetSource(exSC.sourceItem, exSC.TotalCount))return "Insufficient materials.";

			// An empty string means both checks passed.
			return String.Empty;
		}

		#endregion
	}
}
