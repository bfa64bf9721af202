namespace BattleSystem
{
	/// <summary>
	/// Codes written into DamageGroup.killer. The counter and reflection codes pick their own plate,
	/// any other positive code shows the killer (slayer) plate.
	/// </summary>
	public static class Call
	{
		public enum EffectType
		{
			Counter = 1,		// BU001 カウンター
			AutoCounter = 2,	// パッシブによる反撃
			Reflection = 3,		// BU004 反射
			Killer = 4			// スレイヤー（種族・大きさ特効）
		}
	}
}
