namespace BattleSystem
{
	/// <summary>
	/// Skill types of the fixed palette commands, beyond the SKILL_TYPE range: guarding and
	/// scolding always count as a hit.
	/// </summary>
	public enum eSkill
	{
		G_Defense = 7,		// 防御
		G_Scold = 8			// 奮戦
	}
}
