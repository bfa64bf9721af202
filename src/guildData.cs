/// <summary>
/// Names for the box numbers that GuildDataSet.FGRMaxCount and inventoryControl.itemMaxCount take.
/// </summary>
public static class guildData
{
    /// <summary>
    /// GUILD_BOX is count[1], the guild box whose size grows with the fighters' guild rank.
    /// </summary>
    public enum FGR
    {
        GUILD_BOX = 1
    }
}
