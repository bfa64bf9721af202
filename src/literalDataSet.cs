/// <summary>
/// Holds the DifficultyType enum, from Easy = 1 to Crazy = 5.
/// </summary>
public class literalDataSet
{
    public enum DifficultyType { Easy = 1, Normal = 2, Hard, VeryHard, Crazy };

    public literalDataSet ()
    {
    }
}
