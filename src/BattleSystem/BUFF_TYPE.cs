namespace BattleSystem
{
	/// <summary>
	/// Buff numbers for MonsterDataSet.FindBuff ("BU" + number). While either is on, every skill
	/// costs three times its MP, as CheckRate reports.
	/// </summary>
	public enum BUFF_TYPE
	{
		NO_MAGIC = 13,		// BU013
		NO_MAGIC_BUF = 14	// BU014
	}
}
