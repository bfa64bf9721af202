/// <summary>
/// Serializable wrapper holding a fixed-length array of 2500 NTMapData entries.
/// </summary>
[System.Serializable]
public class LNTMapData
{
    public NTMapData[] l = new NTMapData[2500];
}
