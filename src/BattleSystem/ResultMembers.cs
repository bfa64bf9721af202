using System.Collections.Generic;

namespace BattleSystem
{
	/// <summary>
	/// The six member rows of the result screen, in party slot order.
	/// </summary>
	[System.Serializable]
	public class ResultMembers
	{
		public List<ResultItems> Member = new List<ResultItems>
		{
			new ResultItems(), new ResultItems(), new ResultItems(),
			new ResultItems(), new ResultItems(), new ResultItems()
		};
	}
}
