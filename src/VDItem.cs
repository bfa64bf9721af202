/// <summary>
/// Item goal of a quest (NTQuestData.victory): count of item no to gather, gets gathered so far.
/// A count of 0 is no goal.
/// </summary>
[System.Serializable]
public class VDItem
{
    public int no;
    public int count;
    public int gets;

    public VDItem()
    {
        no = -1;
        count = 0;
        gets = 0;
    }

    public void AddGets(int n)
    {
        gets += n;
    }
}
