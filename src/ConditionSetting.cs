
/// <summary>
/// SkillDataSet.movement.condition: 0 always, 1 while in the battle party (the first six slots),
/// 2 while in reserve.
/// </summary>
public enum ConditionSetting
{
    None = 0,
    BattleTurn = 1
}
