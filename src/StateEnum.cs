
/// <summary>
/// CharaDataSet.state of characters who belong to the guild and can be put in the party.
/// </summary>
public enum StateEnum
{
    ギルド出勤1 = 1,
    ギルド出勤2 = 2
}
