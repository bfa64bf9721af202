namespace BattleSystem
{
	/// <summary>
	/// ItemDataSet.type of the items that can be used in battle through their article.effect skill.
	/// </summary>
	public enum eItem
	{
		Emblem = 1
	}
}
