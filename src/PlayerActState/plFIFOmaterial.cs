namespace PlayerActState
{
    /// <summary>
    /// Looks of the screen effects of EffPanel. BTLControl passes a type as the blink count of
    /// the battle-start effect, so its value is that count (3, EffPanel's own default).
    /// </summary>
    public class plFIFOmaterial
    {
        public enum materialType
        {
            BTLSTART = 3,
        }
    }
}
