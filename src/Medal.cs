using System;

/// <summary>
/// Medal a quest asks for: count of the item with index id (800-810).
/// </summary>
[Serializable]
public class Medal
{
    public int id;
    public int count;

    public Medal()
    {
        id = -1;
        count = 0;
    }
}
