
/// <summary>
/// Magic stone effect numbers for GetMstoneEffect.
/// </summary>
public static class Mstone
{
    public static class Types
    {
        public const int LimitPoint = 52;     // リミットブレイク強化
    }
}
