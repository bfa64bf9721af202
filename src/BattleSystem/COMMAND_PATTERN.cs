namespace BattleSystem
{
	/// <summary>
	/// CommandInput.pattern: which side acts and which side receives. GetAttack gives 0 for
	/// 0 and 10, GetTarget gives 0 for 1 and 10.
	/// </summary>
	public enum COMMAND_PATTERN
	{
		PLAYER_M_TARGET = 0,			// プレイヤー → モンスター
		MONSTER_M_TARGET = 1,			// モンスター → プレイヤー
		PLAYER_P_TARGET = 10,			// プレイヤー → プレイヤー
		MONSTER_P_TARGET_ITEM = 11		// モンスター → モンスター
	}
}
