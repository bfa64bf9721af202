
/// <summary>
/// Indexes into GameDataSet.avgFlags that the scripts test by name.
/// </summary>
public enum GlobalFlag
{
    ﾚﾍﾞﾙを99に固定 = 19
}
