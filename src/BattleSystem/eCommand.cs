namespace BattleSystem
{
	/// <summary>
	/// CommandCategory.type: a skill id or an item index.
	/// </summary>
	public enum eCommand
	{
		Skill = 0,
		Item = 1
	}
}
