using System.Collections.Generic;

/// <summary>
/// Clear conditions of a quest (NTQuestData): type is a bit set, 1 events, 2 items, 4 battles,
/// and the goals of each kind.
/// </summary>
[System.Serializable]
public class VictoryData
{
    public int type;
    public List<VDEvent> evt;
    public List<VDItem> item;
    public List<VDSymbolEncount> senc;

    public VictoryData()
    {
        type = 0;
        evt = new List<VDEvent>();
        item = new List<VDItem>();
        senc = new List<VDSymbolEncount>();
    }
}
