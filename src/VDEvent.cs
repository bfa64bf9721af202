/// <summary>
/// Event goal of a quest (NTQuestData.victory): the event on floor mapNo with action offset
/// offset, endFlg once it has run. A mapNo of -1 is no goal.
/// </summary>
[System.Serializable]
public class VDEvent
{
    public int mapNo;
    public int offset;
    public bool endFlg;

    public VDEvent()
    {
        mapNo = -1;
        offset = -1;
        endFlg = false;
    }

    public void SetFlg()
    {
        endFlg = true;
    }
}
