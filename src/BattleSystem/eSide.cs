namespace BattleSystem
{
	/// <summary>
	/// InitiativeListData.side.
	/// </summary>
	public enum eSide
	{
		Player = 0,
		Monster = 1
	}
}
