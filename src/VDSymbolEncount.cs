/// <summary>
/// Battle goal of a quest (NTQuestData.victory): the symbol enemy on floor mapNo with action
/// offset offset, endFlg once it is beaten. A mapNo of -1 is no goal.
/// </summary>
[System.Serializable]
public class VDSymbolEncount
{
    public int mapNo;
    public int offset;
    public bool endFlg;

    public VDSymbolEncount()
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
