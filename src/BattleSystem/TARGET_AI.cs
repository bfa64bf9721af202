namespace BattleSystem
{
	/// <summary>
	/// Target choice for PlayerPartyDataSet.GetAITarget (MonsterDataSet.targetSelector uses the
	/// same numbers).
	/// </summary>
	public enum TARGET_AI
	{
		RANDOM = 0,			// 生存者からランダム
		HP_LOW = 1,			// HP割合が一番低い
		SUPPORT = 2,		// 支援先（一番HP割合の高い者）
		HEALTHY = 3,		// 行動不能でない生存者からランダム
		HATE = 4			// ヘイトが一番高い
	}
}
