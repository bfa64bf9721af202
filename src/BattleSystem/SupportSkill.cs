namespace BattleSystem
{
	/// <summary>
	/// One support effect (ST###) of the skill being used, with the strength SkillDataSet gives it.
	/// BattleCalc.CheckSupport fills the list and SetBuff stretches the granted buffs by it.
	/// </summary>
	[System.Serializable]
	public class SupportSkill
	{
		public string id;
		public int power;

		public SupportSkill()
		{
			id = string.Empty;
			power = 0;
		}

		public SupportSkill(string sid, int pow)
		{
			id = sid;
			power = pow;
		}
	}
}
