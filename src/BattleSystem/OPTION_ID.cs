namespace BattleSystem
{
	/// <summary>
	/// Scope masks (SkillDataSet.ScopeDisp bits) handed to ActiveM.SelectHeal by the monster AI:
	/// O118 for healing itself, O013 for one ally, O015 for the whole group.
	/// </summary>
	public enum OPTION_ID
	{
		O013 = 0x013,
		O015 = 0x015,
		O118 = 0x118
	}
}
