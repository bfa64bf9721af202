namespace BattleSystem
{
	/// <summary>
	/// Skill types as stored in SkillDataSet.type. They go in pairs: 0-1 attack, 2-3 support,
	/// 4-5 recovery, and 6 the other (OT) effects.
	/// </summary>
	public enum SKILL_TYPE
	{
		ELEMENTAL = 0,		// 攻撃（物理）
		DEBUFF = 1,			// 攻撃（魔法）
		BUFF = 2,			// 支援
		REDEBUFF = 3,		// 弱体
		HEAL = 4,			// 回復
		RESCUE = 5,			// 蘇生
		OTHER = 6			// その他（逃走・援軍）
	}
}
